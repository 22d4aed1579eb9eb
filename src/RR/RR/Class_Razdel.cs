namespace RR
{
    public class Class_Razdel//Класс описывающий Разделы
    {
        /// <summary>
        /// Unset rows read as 0, never null.
        /// </summary>
        public int ID_ROW;//ID строки
        public string CODE_RAZDEL;//Код раздела
        public string F_NAME_RAZDEL;//Полное имя
        public string S_NAME_RAZDEL;//Краткое имя
        /// <summary>
        /// Text flag, so compare with the string "1".
        /// </summary>
        public string SIGN_DELETE;//Признак удаления (1-удален)
    }
}
