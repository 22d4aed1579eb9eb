/*
 * Builds pipe-delimited text records and keeps a per-day export counter, all through the shared
 * OLE DB connection FStart.Gds._OleCon2007. OutFileAP writes one AP line from _NUM_RRR,
 * RRR01LookRu.GlReestr and FStart.GGlava. OutFileAPRC writes one APRC line from
 * RRR01LookRu.GRRINFO, then calls the three Select methods, which add detail lines for the record
 * GRRINFO._ID_RR. ProcSecret reads and advances a counter row in RR_Export for today's date and a
 * 0/1 flag, and returns a sequence string, using the base-36 helpers for flag 1. MyDay and MyMonth
 * turn today's date into one-character codes; the LoadTb methods fill caller-supplied DataTables.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;


namespace RR
{
    /// <summary>
    /// The public fields are set by callers; of them, only _NUM_RRR is read by the shown code (in
    /// OutFileAP). The private fields hold state for ProcSecret between its read and its write.
    /// </summary>
    class ClOutTextRRR
    {
        public string    _FILE_NAME;
        public string    _FK;
        public string    _FROM;
        public string    _TO;
        public string    _APREORG;
        public string    _PUTHFILE;

        /// <summary>
        /// Initialized to empty strings so the Trim call in OutFileAP does not meet null if no
        /// caller sets _NUM_RRR.
        /// </summary>
        public string    _NUM_RRR = "";
        public string _DATE_RRR = "";
        public string _DATE_ACTIV_RRR = "";

        /// <summary>
        /// Reset at the start of every ProcSecret call; _id staying 0 after the query is how
        /// ProcSecret detects that no RR_Export row exists for today.
        /// </summary>
        private int     _id;
        private string  _date_export;
        private string _id_secret;
        private int     _num_export;

        public ClOutTextRRR()
        {
        }

    
        /// <summary>
        /// Encodes today's day of month as one character: days 1–9 map to '1'–'9', and days 10–31
        /// map to 'A'–'V'. For example, day 10 gives 'A' and day 31 gives 'V'.
        /// </summary>
        public void  MyDay(out  char   Pday)
        {
          Pday = ' ';

          // The table has 31 entries, one per possible day, so index Day − 1 always lies between 0
          // and 30.
          char[] dnn = new char[31];
          dnn[0] = '1';
          dnn[1] = '2';
          dnn[2] = '3';
          dnn[3] = '4';
          dnn[4] = '5';

          dnn[5] = '6';
          dnn[6] = '7';
          dnn[7] = '8';
          dnn[8] = '9';
          dnn[9] = 'A';

          dnn[10] = 'B';
          dnn[11] = 'C';
          dnn[12] = 'D';
          dnn[13] = 'E';
          dnn[14] = 'F';

          dnn[15] = 'G';
          dnn[16] = 'H';
          dnn[17] = 'I';
          dnn[18] = 'J';
          dnn[19] = 'K';

          dnn[20] = 'L';
          dnn[21] = 'M';
          dnn[22] = 'N';
          dnn[23] = 'O';
          dnn[24] = 'P';

          dnn[25] = 'Q';
          dnn[26] = 'R';
          dnn[27] = 'S';
          dnn[28] = 'T';
          dnn[29] = 'U';

          dnn[30] = 'V';

          // Uses the local clock, so a call just before and a call just after midnight give
          // different characters.
          int id_day = DateTime.Now.Day;
          Pday = dnn[id_day - 1];
        

        }

        /// <summary>
        /// Encodes today's month the same way as MyDay: months 1–9 map to '1'–'9', and October,
        /// November and December map to 'A', 'B' and 'C'.
        /// </summary>
        public void MyMonth(out char PMonth)
        {
            PMonth = ' ';
            char[] dnn = new char[12];

            dnn[0] = '1';
            dnn[1] = '2';
            dnn[2] = '3';
            dnn[3] = '4';
            dnn[4] = '5';

            dnn[5] = '6';
            dnn[6] = '7';
            dnn[7] = '8';
            dnn[8] = '9';
            dnn[9] = 'A';

            dnn[10] = 'B';
            dnn[11] = 'C';
       
            // DateTime.Month is 1 to 12, so Month − 1 always indexes the 12-entry table.
            int id_month = DateTime.Now.Month;
            PMonth = dnn[id_month - 1];


        }

      

        // ==========    Создать  пустую  таблицу ============
        public void LoadTbPusto(DataTable _PtbPusto)
        {
            string sql;

            // The filter value is meant to match nothing, so Fill normally gives the table the
            // RR_INFO columns and no rows. If a row did carry that NUM_RR, it would be loaded.
            sql = " Select Id_RR,NUM_RR,ID_Secret From RR_INFO ";
            sql = sql + " Where NUM_RR = 'XXXXXXXXX'";

            using (OleDbDataAdapter da = new OleDbDataAdapter(sql, FStart.Gds._OleCon2007))
            {

                // Clearing first drops rows from earlier loads; the existing columns stay, and
                // Fill adds only the ones that are missing.
                _PtbPusto.Rows.Clear();
                // DataAdapter.Fill opens the connection itself if it is closed and restores that
                // state afterwards. This method therefore works whatever state the connection is
                // in, unlike the reader-based methods below.
                da.Fill(_PtbPusto);

            }
        }

        // ==========  Создать  пустую  таблицу  RRR ============
        public void LoadTbPustoRRR(DataTable _PtbPusto)
        {
            string sql;

            // Same placeholder technique as LoadTbPusto, applied to RRR_INFO, including its two
            // date columns.
            sql = " Select Id_RRR,NUM_RRR,ID_Secret,DATE_RRR,DATE_ACTIV_RRR From RRR_INFO ";
            sql = sql + " Where NUM_RRR = 'XXXXXXXXX'";

            using (OleDbDataAdapter da = new OleDbDataAdapter(sql, FStart.Gds._OleCon2007))
            {

                _PtbPusto.Rows.Clear();
                da.Fill(_PtbPusto);

            }
        }

        // ==============           Загрузка  данных  о   ставке                   ========
        public void LoadRR(int Pid_RRR, DataTable _PtbPusto)
        {
            string sql;

            // Joins each RR_INFO row to its parent RRR_INFO row by ID_RRR, so one RRR_INFO record
            // with N linked RR_INFO rows yields N result rows.
            sql = " Select A.Id_RRR, A.NUM_RRR, A.ID_Secret, A.DATE_RRR, A.DATE_ACTIV_RRR, ";
            sql = sql + " B.Id_RR, B.NUM_RR ";
            sql = sql + " From RRR_INFO A ,RR_INFO B";
            sql = sql + " Where A.ID_RRR = B.ID_RRR and A.ID_RRR =  " + Pid_RRR;

            using (OleDbDataAdapter da = new OleDbDataAdapter(sql, FStart.Gds._OleCon2007))
            {

                // No Rows.Clear here, unlike the LoadTb methods: the rows are appended to whatever
                // the table already holds.
                da.Fill(_PtbPusto);

            }
        }



        //   Сопровод   ======================================================
        public void ProcSecret(string PidSecret, out String Pnn)
        {
            // "0" is returned only if an exception leaves the method early; every completed path
            // assigns Pnn again below.
            Pnn = "0";

            _id = 0;
            _date_export = "";
            _id_secret = "";
            _num_export = 0;

            DateTime today = DateTime.Now;
            // In a custom format, "/" is replaced by the current culture's date separator. On a
            // culture that uses '.', the result is "05.31.2024"-style text, and the Replace turns
            // it back into slashes for the #...# date literal.
            string Sdate = today.ToString("MM/dd/yyyy");
            Sdate = Sdate.Replace('.', '/');


            // A PidSecret below 2 selects counter flag 0, and any other value selects flag 1.
            // PidSecret must parse as a 16-bit number, or Convert.ToInt16 throws.
            if (Convert.ToInt16(PidSecret) < 2)
                _id_secret = "0";
            else
                _id_secret = "1";
           
            string strcom;

            // Получить состояние RR_Export
            strcom = " Select Id_row, Date_Export,Id_Secret,Num_Export From RR_Export ";
            strcom = strcom + " Where Date_Export = #" + Sdate + "#";
            strcom = strcom + " and Id_Secret = " + _id_secret;

            // ExecuteReader, unlike DataAdapter.Fill, needs the connection already open.
            using (OleDbCommand olecom = new OleDbCommand(strcom, RR.FStart.Gds._OleCon2007))
            using (OleDbDataReader drrr = olecom.ExecuteReader())
            {

                if (drrr.HasRows)
                {
                    // If several rows match the date and flag, the loop keeps the values of the
                    // last one read. _id_secret is overwritten with the column text, but it is not
                    // read again in this method.
                    while (drrr.Read())
                    {
                        _id = Convert.ToInt32(drrr["Id_row"]);
                        _date_export = drrr["date_export"].ToString();
                        _id_secret = drrr["id_secret"].ToString();
                        _num_export = Convert.ToInt16(drrr["num_export"]);
                    }
                }
            }

            // No counter row exists for today and this flag, so one is created with Num_Export 1.
            if (_id == 0)
            {
                if (Convert.ToInt16(PidSecret) < 2)
                {
                    strcom = " INSERT INTO  RR_Export ( Date_Export,Id_Secret,Num_Export )";
                    // The inserted date comes from ToShortDateString, which follows the current
                    // culture's short date pattern, while the lookup above uses the MM/dd/yyyy
                    // literal. For the next call to find this row, both must resolve to the same
                    // stored date.
                    strcom = strcom + " VALUES('" + System.DateTime.Now.ToShortDateString() + "',0,1)";
                    Pnn = "1";
                }
                else
                {
                    long iddec;
                    string idval;

                    // The flag-1 result is an offset from the base-36 value of "S0". The first
                    // export of the day returns that value plus one, re-encoded in base 36.
                    iddec = Convert36ToDecimal("S0");
                    iddec = iddec + 1;
                    idval = ConvertDecimalTo36(iddec);

                    strcom = " INSERT INTO  RR_Export ( Date_Export,Id_Secret,Num_Export )";
                    strcom = strcom + " VALUES('" + System.DateTime.Now.ToShortDateString() + "',1,1)";
                    Pnn = idval;
                }

                using (OleDbCommand olecom2 = new OleDbCommand(strcom, RR.FStart.Gds._OleCon2007))
                {
                    olecom2.ExecuteNonQuery();
                }

            }
            else
            {
                if (Convert.ToInt16(PidSecret) < 2)
                {
                    // The existing counter is incremented. For flag 0, Pnn is the new count in
                    // decimal, so the third export of the day returns "3".
                    _num_export = _num_export + 1;
                    Pnn = Convert.ToString(_num_export);

                    strcom = " Update RR_Export Set Num_Export =" + _num_export;
                    strcom = strcom + " Where id_row = " + _id;
                }
                else
                {
                    long iddec;
                    string idval;
                    _num_export = _num_export + 1;
                    // This decimal count is overwritten at the end of the block by the base-36
                    // string.
                    Pnn = Convert.ToString(_num_export);

                    iddec = Convert36ToDecimal("S0");
                    // The new count is added to the "S0" base value, so successive flag-1 exports
                    // on one day return consecutive base-36 strings.
                    iddec = iddec + _num_export;
                    idval = ConvertDecimalTo36(iddec);

                    strcom = " Update RR_Export Set Num_Export =" + _num_export;
                    strcom = strcom + " Where id_row = " + _id;
                    Pnn = idval;
                }

                // The update or insert runs after the reader block has been disposed, so the
                // connection is not still busy with an open reader.
                using (OleDbCommand olecom3 = new OleDbCommand(strcom, RR.FStart.Gds._OleCon2007))
                {
                    olecom3.ExecuteNonQuery();
                }

            }
       
        }


        //  ===============  Обработка  секрета  ==================================
        public static string ConvertDecimalTo36(long _value)
        {
            // Converts a non-negative number to base-36 text with digits 0–9 then A–Z. For
            // example, 71 gives 71 % 36 = 35 → 'Z', then 71 / 36 = 1 → '1', so the result is "1Z".
            Int64 decValue = 0;
            String hexValue = "";

            // Each pass takes the lowest remaining digit and prepends it, building the string from
            // right to left. The last digit, which is below 36, is handled after the loop.
            while (_value >= 36)
            {
                decValue = _value % 36;
                _value = _value / 36;
                // Если наибольшее 9, то
                if (decValue > 9)
                {
                    // A remainder from 10 to 35 maps to a letter by offset from 'A': 10 becomes
                    // 'A' and 35 becomes 'Z'.
                    hexValue = char.ConvertFromUtf32((int)(char.ConvertToUtf32("A", 0) + decValue - 10)) + hexValue;
                }
                else
                    hexValue = decValue.ToString() + hexValue;
            }
            // Если наибольшее 9, то
            if (_value > 9)
                hexValue = char.ConvertFromUtf32(char.ConvertToUtf32("A", 0) + int.Parse(_value.ToString()) - 10) + hexValue;
            else
                hexValue = _value.ToString() + hexValue;
            // Results are at least two characters long: 5 gives "05" and 0 gives "00". Longer
            // results are not padded.
            if (hexValue.Length == 1)
                return "0" + hexValue;
            else
                return hexValue;
        }

        /// <summary>
        /// Parses base-36 text back to a number, case-insensitively after trimming. For example,
        /// "1z" becomes "1Z", which is 35 × 1 + 1 × 36 = 71. An empty string returns 0.
        /// </summary>
        public static Int64 Convert36ToDecimal(string _Value)
        {
            _Value = _Value.Trim().ToUpper();
            string sDigits = "0123456789";
            string sHexAbc = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            Int64 Res = 0;
            if (_Value.Length > 0)
            {
                // Walks from the rightmost character, whose weight is 36^0, leftward; each step
                // raises the exponent by one.
                for (int i = _Value.Length - 1; i > -1; i--)
                {
                    // The exponent equals the character's distance from the right end. It is
                    // computed through Math.Pow and string parsing, so the weight relies on the
                    // double result formatting as a plain integer.
                    double Base = double.Parse((_Value.Length - (i + 1)).ToString());
                    Int64 IntBase = Int64.Parse(Math.Pow(36, Base).ToString());
                    // A character that is neither a digit nor a Latin letter adds nothing but
                    // still occupies a position, so it shifts the weight of every character to its
                    // left.
                    if (sDigits.IndexOf(_Value[i]) > -1)
                    {
                        Res = Res + IntBase * (Int64.Parse(_Value[i].ToString()));
                    }
                    else
                        if (sHexAbc.IndexOf(_Value[i]) > -1)
                        {
                            // Выделяет  букву
                            Int64 ReplaceInt = Int64.Parse((10 + char.ConvertToUtf32(_Value[i].ToString(), 0) - char.ConvertToUtf32("A", 0)).ToString());
                            // The letter's value is its code-point offset from 'A' plus 10, so 'S'
                            // contributes 28 times its positional weight.
                            Res = Res + IntBase * ReplaceInt;

                        }
                }
            }
            return Res;
        }



       

        // ================================ ЗАПИСЬ  ФАЙЛОВ  ======================
        // ==========================   Данные о реестре ставок ======================
        public void OutFileAP(System.IO.StreamWriter Pfr)
        {
            string output;

            // Every field ends with "|", and the empty fields after the record tag and the dates
            // keep the column count fixed for the reader of the file.
            output = "AP||" + _NUM_RRR.Trim() + "|";
            // Convert.ToDateTime parses these string dates with the current culture and throws on
            // empty or unparsable text. Unlike OutFileAPRC, this method writes no empty-field
            // fallback.
            output = output + System.Convert.ToDateTime(RRR01LookRu.GlReestr._DATE_RRR).ToString("dd.MM.yyyy") + "|||";
            
            // BP - Сведения о БП
            output = output + FStart.GGlava._Code_Glava.Trim() + "|";
            output = output + FStart.GGlava._FName_Glava.Trim() + "|";
            // For type code "05", the account and both TOFK fields are written as three empty
            // fields, so the record keeps the same number of columns in both branches.
            if (RRR01LookRu.GRRINFO._CODE_TYPE_RR == "05")
                output = output + "|||";
            else
            {
                output = output + FStart.GGlava._NUM_ACCount_R.Trim() + "|";
                output = output + FStart.GGlava._Code_TOFK.Trim() + "|";
                output = output + FStart.GGlava._SName_TOFK.Trim() + "|";
            }

            // These two fields are constant text, identical on every AP line.
            output = output + "Федеральный бюджет|";
            output = output + "Министерство финансов Российской Федерации|";
            output = output + RRR01LookRu.GlReestr._POST_CHIEF.Trim() + "|";
            output = output + RRR01LookRu.GlReestr._FIO_CHIEF.Trim() + "|";
            output = output + RRR01LookRu.GlReestr._POST_EXECUTOR.Trim() + "|";
            output = output + RRR01LookRu.GlReestr._FIO_EXECUTOR.Trim() + "|";
            output = output + RRR01LookRu.GlReestr._PHONE_EXECUTOR.Trim() + "|";
            // The header carries two dates, one from GRRINFO and one from GlReestr, both as
            // dd.MM.yyyy regardless of culture.
            output = output + System.Convert.ToDateTime(RRR01LookRu.GRRINFO._DATE_RR).ToString("dd.MM.yyyy") + "|";
            output = output + System.Convert.ToDateTime(RRR01LookRu.GlReestr._DATE_ACTIVE_RRR).ToString("dd.MM.yyyy") + "|";

            Pfr.WriteLine(output);
        }

        // ==========================   Данные о  ставках  реестра  ======================
        public void OutFileAPRC(System.IO.StreamWriter Pfr)
        {
            string output;

            // Unlike OutFileAP, these GRRINFO values are written without Trim, so any stored
            // padding goes into the file.
            output = "APRC||" + RRR01LookRu.GRRINFO._NUM_RR + "|";
            output = output + System.Convert.ToDateTime(RRR01LookRu.GRRINFO._DATE_RR).ToString("dd.MM.yyyy") + "|";
            
            // An empty date string produces an empty field instead of a parse attempt. The same
            // rule is applied to the BA, LBO and OF dates below.
            if (RRR01LookRu.GRRINFO._DATE_ACTIVE_RR != "")
                output = output + System.Convert.ToDateTime(RRR01LookRu.GRRINFO._DATE_ACTIVE_RR).ToString("dd.MM.yyyy") + "|";
            else
                output = output + "|";
            
            output = output + RRR01LookRu.GRRINFO._ID_SECRET.ToString() + "|";
            output = output + RRR01LookRu.GRRINFO._CODE_BP + "|";
            output = output + RRR01LookRu.GRRINFO._F_NAME_BP + "|";
            output = output + RRR01LookRu.GRRINFO._NUM_ACCOUNT_BP + "|";
            output = output + RRR01LookRu.GRRINFO._CODE_TOFK + "|";
            output = output + RRR01LookRu.GRRINFO._S_NAME_TOFK + "|";

            string Spec;
            // Joins the two directive names with a space; if both are blank, the trimmed result is
            // empty and an empty field is written.
            Spec = RRR01LookRu.GRRINFO._NAME_SPEC_DIRECTIVE_FOR_PRINT + " " + RRR01LookRu.GRRINFO._NAME_SPEC_DIRECTIVE;
            if (Spec.Trim().Length != 0)
                output = output + Spec.Trim() + "|";
            else
                output = output + "|";

            output = output + RRR01LookRu.GRRINFO._CODE_SPEC_DIRECTIVE.Trim() + "|";
            // This field is always the constant "10".
            output = output + "10|";

            // The format "#################0.00" gives at least one integer digit, exactly two
            // decimals and no group separators. The Replace forces a dot where the culture uses a
            // comma, so 1234.5 becomes "1234.50" on any culture.
            output = output + RRR01LookRu.GRRINFO._BA_ITOGO_YEAR1.ToString("#################0.00").Replace(",", ".") + "|";
            output = output + RRR01LookRu.GRRINFO._BA_ITOGO_YEAR2.ToString("#################0.00").Replace(",", ".") + "|";
            output = output + RRR01LookRu.GRRINFO._BA_ITOGO_YEAR3.ToString("#################0.00").Replace(",", ".") + "|";

            output = output + RRR01LookRu.GRRINFO._LBO_ITOGO_YEAR1.ToString("#################0.00").Replace(",", ".") + "|";
            output = output + RRR01LookRu.GRRINFO._LBO_ITOGO_YEAR2.ToString("#################0.00").Replace(",", ".") + "|";
            output = output + RRR01LookRu.GRRINFO._LBO_ITOGO_YEAR3.ToString("#################0.00").Replace(",", ".") + "|";

            // Only the first-year OF total is written; the two "|" that follow leave the second-
            // and third-year OF fields empty.
            output = output + RRR01LookRu.GRRINFO._OF_ITOGO_YEAR1.ToString("#################0.00").Replace(",", ".") + "|||";

            if (RRR01LookRu.GRRINFO._DATE_ACTIVE_BA != "")
                output = output + System.Convert.ToDateTime(RRR01LookRu.GRRINFO._DATE_ACTIVE_BA).ToString("dd.MM.yyyy") + "|";
            else
                output = output + "|";

            if (RRR01LookRu.GRRINFO._DATE_ACTIVE_LBO != "")
                output = output + System.Convert.ToDateTime(RRR01LookRu.GRRINFO._DATE_ACTIVE_LBO).ToString("dd.MM.yyyy") + "|";
            else
                output = output + "|";

            if (RRR01LookRu.GRRINFO._DATE_ACTIVE_OF != "")
                output = output + System.Convert.ToDateTime(RRR01LookRu.GRRINFO._DATE_ACTIVE_OF).ToString("dd.MM.yyyy") + "|";
            else
                output = output + "|";

            // Detail lines are written right after this APRC line and in a fixed order: all BA
            // rows, then all LBO rows, then all OF rows. All three use GRRINFO._ID_RR, so that
            // value must be set before this call.
            Pfr.WriteLine(output);

            //    Выбор   строк    базовых  расходов    ================================================
            SelectRRBA(Pfr);
            //    Выбор   строк    лимитных  обязательств    ============================================
            SelectRRLBO(Pfr);
            //    Выбор   строк    не   программных  расходов    ========================================
            SelectRROF(Pfr);
        }


        //    Выбор   строк    базовых  расходов    ========================================================
        public void SelectRRBA(System.IO.StreamWriter POfr)
        {
            // Writes one APBASTR line per RR_row_ba row of the current record; if there are no
            // rows, nothing is written.
            string strcom;

            strcom = " Select  ";
            strcom = strcom + " A.Code_glava, ";
            strcom = strcom + " A.Code_razdel, ";
            strcom = strcom + " A.Code_statia, ";

            strcom = strcom + " A.Code_vid, ";
            strcom = strcom + " A.Code_kosgu, ";
            strcom = strcom + " A.Code_pupose, ";
            strcom = strcom + " A.Comment, ";

            strcom = strcom + " A.Ba_year1, ";
            strcom = strcom + " A.Ba_year2, ";
            strcom = strcom + " A.Ba_year3 ";
            strcom = strcom + " From RR_row_ba A ";
            // The id is concatenated into the SQL as text, so GRRINFO._ID_RR must render as a
            // valid numeric literal.
            strcom = strcom + " Where Id_RR = " + RRR01LookRu.GRRINFO._ID_RR;

            using (OleDbCommand olecom = new OleDbCommand(strcom, FStart.Gds._OleCon2007))
            {

                // Needs an open connection. The reader is closed explicitly at the end instead of
                // through a using block.
                OleDbDataReader drrr = olecom.ExecuteReader();

                if (drrr.HasRows)
                {
                    while (drrr.Read())
                    { 
                        string output;
                        output = "APBASTR|";
                      
                        // The five classification codes are trimmed and joined with no separator,
                        // so they form a single field. For example, codes "075", "01", "02", "100"
                        // and "200" become "07501021002 00" without spaces, i.e. "075010210 0200"
                        // joined as one string.
                        output = output + drrr["Code_glava"].ToString().Trim();
                        output = output + drrr["Code_razdel"].ToString().Trim();
                        output = output + drrr["Code_statia"].ToString().Trim();

                        output = output + drrr["Code_vid"].ToString().Trim();
                        output = output + drrr["Code_kosgu"].ToString().Trim() + "|";
                        // The purpose code gets its own field after the joined classification
                        // field.
                        output = output + drrr["Code_pupose"].ToString().Trim() + "|";

                        // Amounts use the same culture-independent format as OutFileAPRC. A DBNull
                        // amount makes Convert.ToDecimal throw.
                        output = output + System.Convert.ToDecimal(drrr["Ba_year1"]).ToString("#################0.00").Replace(",", ".") + "|";
                        output = output + System.Convert.ToDecimal(drrr["Ba_year2"]).ToString("#################0.00").Replace(",", ".") + "|";
                        output = output + System.Convert.ToDecimal(drrr["Ba_year3"]).ToString("#################0.00").Replace(",", ".") + "|";
                        
                        // Comment is selected before the amounts but written as the last field of
                        // the line.
                        output = output + drrr["Comment"].ToString().Trim() + "|";
                        
                        
                        POfr.WriteLine(output);
                    }
                }

                // Closing the reader frees the connection for the next Select method that
                // OutFileAPRC calls.
                drrr.Close();
            }

         }
        //    Выбор   строк    лимитных  обязательств    ========================================================
        public void SelectRRLBO(System.IO.StreamWriter POfr)
        {
            // Same layout as SelectRRBA, with the APLBOSTR tag and amounts from RR_row_LBO.
            string strcom;

            strcom = " Select  ";
            strcom = strcom + " A.Code_glava, ";
            strcom = strcom + " A.Code_razdel, ";
            strcom = strcom + " A.Code_statia, ";

            strcom = strcom + " A.Code_vid, ";
            strcom = strcom + " A.Code_kosgu, ";
            strcom = strcom + " A.Code_pupose, ";
            strcom = strcom + " A.Comment, ";

            strcom = strcom + " A.LBO_YEAR1, ";
            strcom = strcom + " A.LBO_YEAR2, ";
            strcom = strcom + " A.LBO_YEAR3 ";
            strcom = strcom + " From RR_row_LBO A ";
            // Filters on the same GRRINFO._ID_RR as the BA rows, so these lines belong to the same
            // APRC record.
            strcom = strcom + " Where Id_RR = " + RRR01LookRu.GRRINFO._ID_RR;

            using (OleDbCommand olecom = new OleDbCommand(strcom, FStart.Gds._OleCon2007))
            {

                OleDbDataReader drrr = olecom.ExecuteReader();

                if (drrr.HasRows)
                {
                    while (drrr.Read())
                    {
                        string output;
                        output = "APLBOSTR|";

                        // The codes are joined exactly as in SelectRRBA, so the classification
                        // fields of the three line types line up.
                        output = output + drrr["Code_glava"].ToString().Trim();
                        output = output + drrr["Code_razdel"].ToString().Trim();
                        output = output + drrr["Code_statia"].ToString().Trim();

                        output = output + drrr["Code_vid"].ToString().Trim();
                        output = output + drrr["Code_kosgu"].ToString().Trim() + "|";
                        output = output + drrr["Code_pupose"].ToString().Trim() + "|";

                        output = output + System.Convert.ToDecimal(drrr["LBO_YEAR1"]).ToString("#################0.00").Replace(",", ".") + "|";
                        output = output + System.Convert.ToDecimal(drrr["LBO_YEAR2"]).ToString("#################0.00").Replace(",", ".") + "|";
                        output = output + System.Convert.ToDecimal(drrr["LBO_YEAR3"]).ToString("#################0.00").Replace(",", ".") + "|";

                        output = output + drrr["Comment"].ToString().Trim() + "|";


                        POfr.WriteLine(output);
                    }
                }

                // Must be closed before SelectRROF runs its own reader on the same connection.
                drrr.Close();
            }

         }

             
        //    Выбор   строк    не   программных  расходов    ========================================================
        public void SelectRROF(System.IO.StreamWriter POfr)
        {
            // Same layout as the other two Select methods, with the APPOFSTR tag and amounts from
            // RR_row_Of.
            string strcom;

            strcom = " Select  ";
            strcom = strcom + " A.Code_glava, ";
            strcom = strcom + " A.Code_razdel, ";
            strcom = strcom + " A.Code_statia, ";

            strcom = strcom + " A.Code_vid, ";
            strcom = strcom + " A.Code_kosgu, ";
            strcom = strcom + " A.Code_pupose, ";
            strcom = strcom + " A.Comment, ";

            strcom = strcom + " A.Of_Year1, ";
            strcom = strcom + " A.OF_Year2, ";
            strcom = strcom + " A.OF_Year3 ";
            strcom = strcom + " From RR_row_Of A ";
            // Filters on the same record id as the BA and LBO rows; these lines are written last,
            // after the LBO lines.
            strcom = strcom + " Where Id_RR = " + RRR01LookRu.GRRINFO._ID_RR;

            using (OleDbCommand olecom = new OleDbCommand(strcom, FStart.Gds._OleCon2007))
            {

                OleDbDataReader drrr = olecom.ExecuteReader();

                if (drrr.HasRows)
                {
                    while (drrr.Read())
                    {
                        string output;
                        // The tag APPOFSTR differs from the table name RR_row_Of; the reader of
                        // the file tells the OF rows apart by this tag.
                        output = "APPOFSTR|";

                        output = output + drrr["Code_glava"].ToString().Trim();
                        output = output + drrr["Code_razdel"].ToString().Trim();
                        output = output + drrr["Code_statia"].ToString().Trim();

                        output = output + drrr["Code_vid"].ToString().Trim();
                        output = output + drrr["Code_kosgu"].ToString().Trim() + "|";
                        output = output + drrr["Code_pupose"].ToString().Trim() + "|";

                        output = output + System.Convert.ToDecimal(drrr["Of_Year1"]).ToString("#################0.00").Replace(",", ".") + "|";
                        output = output + System.Convert.ToDecimal(drrr["Of_Year2"]).ToString("#################0.00").Replace(",", ".") + "|";
                        output = output + System.Convert.ToDecimal(drrr["Of_Year3"]).ToString("#################0.00").Replace(",", ".") + "|";

                        output = output + drrr["Comment"].ToString().Trim() + "|";


                        POfr.WriteLine(output);
                    }
                }

                // After this close, the connection has no open reader when OutFileAPRC returns to
                // its caller.
                drrr.Close();
            }

         }

     
    }
}
