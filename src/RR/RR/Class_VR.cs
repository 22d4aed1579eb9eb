namespace RR
{
    public class Class_VR//Класс необходимый для описания Вида расходов
    {
        /// <summary>
        /// Unset rows read as 0, never null.
        /// </summary>
        public int ID_ROW;//ID строки
        public string CODE_VID;//Код вида расходов
        public string F_NAME_VID;//Полное имя
        public string S_NAME_VID;//Краткое имя
        /// <summary>
        /// Text flag, so compare with the string "1".
        /// </summary>
        public string SIGN_DELETE;//Признак удаления (1-удален)
    }
}
