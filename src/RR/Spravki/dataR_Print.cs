namespace RR
{
    public class dataR_Print//Строка печати справки (расходы)
    {
        public string CODE_RAZDEL;//Код раздела
        public string CODE_PODRAZDEL;//Код подраздела
        public string CODE_STATIA;//Код целевой статьи
        public string CODE_VID;//Код вида расходов
        public string CODE_KOSGU;//Код КОСГУ
        public string NAME;//Наименование
        public decimal SUM_YEAR1;//Сумма 1-го года
        public decimal SUM_YEAR2;//Сумма 2-го года
        public decimal SUM_YEAR3;//Сумма 3-го года
    }
}
