/*
 * Loads the main chapter record joined with its chapter names and its treasury-body details into
 * public fields, and checks the chapter code against the user's allowed list in
 * FStart.GDostup._USERMIN. ZagrGlava resets every field, reads the rows and stops at the first row
 * whose code appears in that list. _Error ends as 0 on a match or when there are no rows, and -1
 * when rows exist but none matched.
 */
using System;
using System.Diagnostics;
using System.Data.OleDb;

namespace RR
{
    public class ClGlava
    {
        public string _Code_TOFK;
        public string _Code_Glava;
        public string _Name_Glava;
        public string _FName_Glava;
        public string _SName_TOFK;
        public string _FName_TOFK;
        public int _Id_Tofk_GrBS;
        public int _Id_TOFK_BP_Val;
        public string _NUM_ACCount_R;
        public string _Date_Load;
        public Int16 _Error;

        /// <summary>
        /// Resets the fields so a call with no rows leaves blanks rather than values from an
        /// earlier load.
        /// </summary>
        public void ZagrGlava()
        {
            Debug.WriteLine(FStart.GDostup._USERMIN[0]);
            _SName_TOFK = " ";
            _FName_TOFK = " ";
            _Code_TOFK = " ";

            _Code_Glava = " ";
            _Name_Glava = " ";
            _FName_Glava = " ";

            _Id_Tofk_GrBS = 0;
            _Id_TOFK_BP_Val = 0;
            _NUM_ACCount_R = " ";
            _Date_Load = null;
            _Error = 0;

            string _sQLB = "   SELECT SPR_GLAVA_MAIN.DATE_LOAD, SPR_GLAVA_MAIN.CODE_GLAVA, SPR_GLAVA_MAIN.ID_TOFK_GRBS, SPR_GLAVA_MAIN.ID_TOFK_BP_VAL, SPR_GLAVA_MAIN.NUM_ACCOUNT_R, KLK_GLAVA.F_NAME_GLAVA, KLK_GLAVA.S_NAME_GLAVA, SPR_TOFK.CODE_TOFK, SPR_TOFK.F_NAME_TOFK, SPR_TOFK.S_NAME_TOFK, SPR_GLAVA_MAIN.CODE_GLAVA, SPR_GLAVA_MAIN.CODE_GLAVA, SPR_GLAVA_MAIN.CODE_GLAVA, SPR_GLAVA_MAIN.CODE_GLAVA";
            _sQLB += " FROM (SPR_GLAVA_MAIN LEFT JOIN KLK_GLAVA ON SPR_GLAVA_MAIN.CODE_GLAVA = KLK_GLAVA.CODE_GLAVA) LEFT JOIN SPR_TOFK ON SPR_GLAVA_MAIN.ID_TOFK_GRBS = SPR_TOFK.ID_TOFK";

            using (OleDbCommand _OleCmdY = new OleDbCommand(_sQLB, FStart.Gds._OleCon2007))
            {
                OleDbDataReader myReaderY = _OleCmdY.ExecuteReader();
                if (myReaderY.HasRows)
                {
                    while (myReaderY.Read())
                    {
                        _Code_Glava = myReaderY["Code_Glava"].ToString();
                        // Convert.ToInt32 throws if the column holds DBNull, so both id columns
                        // must be filled.
                        _Id_Tofk_GrBS = Convert.ToInt32(myReaderY["Id_Tofk_GrBS"]);
                        _Id_TOFK_BP_Val = Convert.ToInt32(myReaderY["Id_TOFK_BP_Val"]);
                        _NUM_ACCount_R = myReaderY["NUM_ACCount_R"].ToString();
                        _Date_Load = myReaderY["Date_Load"].ToString();
                        _Name_Glava = myReaderY["S_name_Glava"].ToString();
                        _FName_Glava = myReaderY["F_name_Glava"].ToString();

                        _SName_TOFK = myReaderY["S_Name_TOFK"].ToString();
                        _FName_TOFK = myReaderY["F_Name_TOFK"].ToString();
                        _Code_TOFK = myReaderY["Code_TOFK"].ToString();

                        //  Проверка

                        for (int i = 0; i < FStart.GDostup._USERMIN.Length; i++)
                        {
                            // Checks the current row's code against every allowed entry, so _Error
                            // is -1 only if no entry matched. A later row can still clear it.
                            if (_Code_Glava != FStart.GDostup._USERMIN[i])
                            {
                                _Error = -1;
                            }
                            else
                            {
                                _Error = 0;
                                // Closes the reader before the early return, because the using
                                // block disposes only the command.
                                myReaderY.Close();
                                return;
                            }

                        }

                    }
                }
                myReaderY.Close();

            }
        }
    }
}
