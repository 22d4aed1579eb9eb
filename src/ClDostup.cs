/*
 * Holds a fixed table of three-digit code strings for an access check. LoadMin writes 45 of them
 * into slots 0 to 44 of the public _USERMIN array, and the other 55 slots stay null. Call LoadMin
 * before searching the array, because a new instance holds only nulls.
 */
namespace RR
{
    public class ClDostup 
    {
        /// <summary>
        /// Writes by fixed index, so calling it again rewrites the same slots instead of appending.
        /// A new code takes the next free index, now 45, which must stay below 100.
        /// </summary>
        public void LoadMin()
        //Коды бюджетополучателей которые должны видеть все справочники
        {
            // Codes are stored as strings so that leading zeros are kept.
            _USERMIN[0] = "092";
            _USERMIN[1] = "049";
            _USERMIN[2] = "054";
            _USERMIN[3] = "060";
            _USERMIN[4] = "089";
            _USERMIN[5] = "108";
            _USERMIN[6] = "157";
            _USERMIN[7] = "177";
            _USERMIN[8] = "187";
            _USERMIN[9] = "188";
            _USERMIN[10] = "202";
            _USERMIN[11] = "279";
            _USERMIN[12] = "319";
            _USERMIN[13] = "321";
            _USERMIN[14] = "322";
            _USERMIN[15] = "401";
            _USERMIN[16] = "437";
            _USERMIN[17] = "494";
            _USERMIN[18] = "724";
            _USERMIN[19] = "318";
            _USERMIN[20] = "587";
            _USERMIN[21] = "022";
            _USERMIN[22] = "386";
            _USERMIN[23] = "425";
            _USERMIN[24] = "190";
            _USERMIN[25] = "077";
            _USERMIN[26] = "424";
            _USERMIN[27] = "573";
            _USERMIN[28] = "161";
            _USERMIN[29] = "436";

            _USERMIN[30] = "677";
            _USERMIN[31] = "423";
            _USERMIN[32] = "721";
            _USERMIN[33] = "204";
            _USERMIN[34] = "498";

            _USERMIN[35] = "109";
            _USERMIN[36] = "141";
            _USERMIN[37] = "182";
            _USERMIN[38] = "521";
            _USERMIN[39] = "093";
            _USERMIN[40] = "055";

            _USERMIN[41] = "186";

            _USERMIN[42] = "409";

            _USERMIN[43] = "076";


            _USERMIN[44] = "260";


        }

        /// <summary>
        /// Any search over this array must skip the null entries after index 44.
        /// </summary>
        public string[] _USERMIN = new string[100];
    }
}
