/*
 * Holds the fields of one packet as public values that callers set after construction; the
 * constructor only gives each field a starting value.
 */
namespace FennoVik
{
    public class mbNAndLMBPack//формализация ответа master'a
    {
        public byte numberSlaveRes;
        public byte typeMBComandRes;
        public string adresMBCellRes;
        public string safeCommadRes;
        public int cntByteData;
        public string data;
        public int lengMBPack;
        public string sourceCommandRes;                   // недоработерный вариант источника если принято решение нераспознать комманду
        
        /// <summary>
        /// Numeric fields start at 0 and string fields at null; only sourceCommandRes starts with a
        /// non-null value.
        /// </summary>
        public mbNAndLMBPack(int n)
        {
            numberSlaveRes = 0;
            typeMBComandRes = 0;
            adresMBCellRes = null;
            safeCommadRes = null;
            cntByteData = 0;
            data = null;
            lengMBPack = 0;
            sourceCommandRes = "incognito";
        }
    }
}
