namespace RR
{
    public class Class_IST
    {
        /// <summary>
        /// Unset rows read as 0, never null.
        /// </summary>
        public int ID_ROW;//ID строки
        public string CODE_IST;
        public string F_NAME_IST;//Полное имя
        public string S_NAME_IST;//Краткое имя
        /// <summary>
        /// Text flag, so compare with the string "1".
        /// </summary>
        public string SIGN_DELETE;//Признак удаления (1-удален)
    }
}
