namespace RR
{
    public class Class_QUESTION//Класс необходимый для описания Мероприятий
    {
        /// <summary>
        /// Unset rows read as 0, never null.
        /// </summary>
        public int ID_ROW;//ID строки
        public string CODE_QUESTION;//Код мероприятия
        public string F_NAME_QUESTION;//Полное имя
        public string S_NAME_QUESTION;//Краткое имя
        /// <summary>
        /// Text flag, so compare with the string "1".
        /// </summary>
        public string SIGN_DELETE;//Признак удаления (1-удален)
    }
}
