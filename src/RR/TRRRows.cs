namespace RR
{
    public class TRRRows//Строка РР (код БК и суммы по годам) для сверки с КУ
    {
        public string CODE_RAZDEL;//Код раздела
        public string CODE_STATIA;//Код целевой статьи
        public string CODE_VID;//Код вида расходов
        public string CODE_KOSGU;//Код КОСГУ
        public decimal SUM_YEAR1;//Сумма 1-го года
        public decimal SUM_YEAR2;//Сумма 2-го года
        public decimal SUM_YEAR3;//Сумма 3-го года
    }
}
