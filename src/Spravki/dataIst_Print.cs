namespace RR
{
    public class dataIst_Print//Строка печати справки (источники)
    {
        public string CODE_IST;//Код источника
        public string NAME_IST;//Наименование
        public string TREE;//Путь в иерархии источников
        public decimal SUM_YEAR1;//Сумма 1-го года
        public decimal SUM_YEAR2;//Сумма 2-го года
        public decimal SUM_YEAR3;//Сумма 3-го года
    }
}
