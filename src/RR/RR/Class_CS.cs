namespace RR
{
    public class Class_CS//Класс необходимый для описания Целевой статьи расходов
    {
        /// <summary>
        /// Unset rows read as 0, never null.
        /// </summary>
        public int ID_ROW;//ID строки
        public string CODE_STATIA;//Код статьи
        public string F_NAME_STATIA;//Полное наименование
        public string S_NAME_STATIA;//Краткое наименование
        /// <summary>
        /// Text flag, so compare with the string "1".
        /// </summary>
        public string SIGN_DELETE;//Признак удаления (1-удален)
    }
}
