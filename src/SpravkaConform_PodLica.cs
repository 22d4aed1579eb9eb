namespace RR
{
    /// <summary>
    /// These are the same four signer fields that Read loads from SPRAVKA_5_INFO.
    /// </summary>
    public class SpravkaConform_PodLica//Подписанты при согласовании справки
    {
        public string FIO_CHIEF;//ФИО руководителя подразделения
        public string POST_CHIEF;//Должность руководителя подразделения
        public string FIO_MAIN_CHIEF;//ФИО руководителя учреждения
        public string POST_MAIN_CHIEF;//Должность руководителя учреждения
    }
}
