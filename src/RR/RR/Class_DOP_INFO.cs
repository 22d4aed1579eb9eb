namespace RR
{
    public class Class_DOP_INFO//Класс описывающий Дополнительную информацию
    {
        /// <summary>
        /// Unset rows read as 0, never null.
        /// </summary>
        public int ID_ROW;//ID строки
        public string CODE_DOP_INFO;//Код информации
        public string F_NAME_DOP_INFO;//Полное имя
        public string S_NAME_DOP_INFO;//Краткое имя
        /// <summary>
        /// Text flag, so compare with the string "1".
        /// </summary>
        public string SIGN_DELETE;//Признак удаления (1-удален)
    }
}
