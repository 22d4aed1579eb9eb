/*
 * Holds one row of a Spravka table: row and Spravka ids, budget codes, a comment defaulting to
 * empty, and three yearly sums; Spravka_9 fills it.
 */
namespace RR
{
    /// <summary>
    ///  Данные 
    /// </summary>
    public class Class_Spravka_Data_R
    {
        public int ID_ROW;
        public int ID_SPRAVKA;
        public string CODE_GLAVA;
        public string CODE_RAZDEL;
        public string CODE_STATIA;
        public string CODE_VID;
        public string CODE_KOSGU;
        public decimal SUM_YEAR1;
        public decimal SUM_YEAR2;
        public decimal SUM_YEAR3;
        public string COMMENT = "";

        public Class_Spravka_Data_R()
        {
        }
    }
}
