namespace RR
{
    public class Class_KOSGU//Класс описывающий КОСГУ
    {
        /// <summary>
        /// Unset rows read as 0, never null.
        /// </summary>
        public int ID_ROW;//ID строки
        public string CODE_KOSGU;//КОСГУ
        public string F_NAME_KOSGU;//Полное имя
        public string S_NAME_KOSGU;//Краткое имя
        /// <summary>
        /// Text flag, so compare with the string "1".
        /// </summary>
        public string SIGN_DELETE;//Признак удаления (1-удален)
    }
}
