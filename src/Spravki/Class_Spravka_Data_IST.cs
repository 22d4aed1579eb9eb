/*
 * A plain data holder for one Spravka row keyed by glava and IST codes, with three yearly sums and
 * an empty default comment.
 */
namespace RR
{
    /// <summary>
    ///  Данные 
    /// </summary>
    public class Class_Spravka_Data_IST
    {
        public int ID_ROW;
        public int ID_SPRAVKA;
        public string CODE_GLAVA;
        public string CODE_IST;
        public decimal SUM_YEAR1;
        public decimal SUM_YEAR2;
        public decimal SUM_YEAR3;
        public string COMMENT = "";

        public Class_Spravka_Data_IST()
        {
        }
    }
}
