using System.Text;

namespace RR
{
    /// <summary>
    /// Контрольная сумма KONTR_SUM выгрузки справок.
    /// Вариант CRC-16 в исходных текстах не назван: взят распространенный CRC-16/ARC
    /// (полином 0x8005, в отраженной форме 0xA001, начальное значение 0) над байтами строки в кодировке Windows-1251.
    /// </summary>
    public static class Class_CRC16
    {
        public static int CalcCRC16(string str)
        {
            int crc = 0;
            foreach (byte b in Encoding.GetEncoding(1251).GetBytes(str))
            {
                crc ^= b;
                for (int i = 0; i < 8; i++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xA001 : crc >> 1;
            }
            return crc;
        }
    }
}
