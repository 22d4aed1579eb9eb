namespace RR
{
    public class TKOSGU//Элемент иерархии КОСГУ (SPR_KOSGU)
    {
        public string CODE_KOSGU;//Код КОСГУ
        public string CODE_KOSGU_H;//Код вышестоящего КОСГУ
        public string SIGN_TERM;//Признак конечного элемента
    }
}
