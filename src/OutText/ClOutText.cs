/*
 * Builds a pipe-delimited text export of a budget-allocation document and keeps a per-day export
 * counter in the RR_Export table. ProcSecret picks the next number for today, separately for each
 * secrecy group, and gives it in base 36 when the group is secret. OutFileAP writes the AP header
 * line from the chapter data in FStart.GGlava. OutFileAPRC writes the APRC line from
 * R01LookRu.GRRINFO and then the BA, LBO and OF detail lines in that order. The load methods fill
 * DataTables from the same OleDb connection. The single-character day and month codes come from
 * MyDay and MyMonth.
 */
using FastReport;
using System;
using System.Data;
using System.Data.OleDb;
using System.IO;







namespace RR
{
    class ClOutText
    {

        public string _FILE_NAME;
        public string _FK;
        public string _FROM;
        public string _TO;
        public string _APREORG;
        public string _NUM_RRR = "";
        public string _DATE_RRR = "";
        public string _DATE_ACTIV_RRR = "";
        public string _PUTHFILE;

        private int _id;
        private string _date_export;
        private string _id_secret;
        private int _num_export;



        /// <summary>
        /// Maps the current day of the month to one character: 1–9 give '1'–'9', 10 gives 'A' and
        /// 31 gives 'V'. The array has exactly 31 entries.
        /// </summary>
        public void MyDay(out char Pday)
        {
            Pday = ' ';
            char[] allowableCharacters = { '1', '2', '3', '4', '5', '6', '7', '8', '9', 'A', 'B', 
            'C','D', 'E', 'F', 'G', 'H', 'I', 'J', 'K', 'L', 'M', 'N', 'O', 'P', 'Q', 'R', 'S', 'T', 'U', 'V' };

            int day = DateTime.Now.Day;

            Pday = allowableCharacters[day - 1];
        }

        /// <summary>
        /// Maps the current month to one character: 1–9 give digits, 10 gives 'A' and 12 gives 'C'.
        /// </summary>
        public void MyMonth(out char PMonth)
        {
            PMonth = ' ';
            char[] allowableCharacters = { '1', '2', '3', '4', '5', '6', '7', '8', '9', 'A', 'B', 'C' };
            int day = DateTime.Now.Month;
            PMonth = allowableCharacters[day - 1];
        }

        /// <summary>
        /// Clears the caller's table, then fills it with the three RR_INFO columns, keeping only
        /// rows whose number equals the literal in the query.
        /// </summary>
        public void LoadTbPusto(DataTable _PtbPusto)
        {
            string sQLB = " Select Id_RR,NUM_RR,ID_Secret From RR_INFO ";
            sQLB += " Where NUM_RR = 'XXXXXXXXX'";

            using (OleDbDataAdapter _myAdapterRRR = new OleDbDataAdapter(sQLB, FStart.Gds._OleCon2007))
            {
                _PtbPusto.Rows.Clear();
                _myAdapterRRR.Fill(_PtbPusto);
            }
        }

        /// <summary>
        /// Same as LoadTbPusto, but for RRR_INFO with its five columns, including both dates.
        /// </summary>
        public void LoadTbPustoRRR(DataTable _PtbPusto)
        {
            string sQLB = " Select Id_RRR,NUM_RRR,ID_Secret,DATE_RRR,DATE_ACTIV_RRR From RRR_INFO ";
            sQLB += " Where NUM_RRR = 'XXXXXXXXX'";

            using (OleDbDataAdapter _myAdapterRRR = new OleDbDataAdapter(sQLB, FStart.Gds._OleCon2007))
            {
                _PtbPusto.Rows.Clear();
                _myAdapterRRR.Fill(_PtbPusto);
            }
        }

        /// <summary>
        /// Joins each RR_INFO row to its RRR_INFO parent for one id. The table is not cleared
        /// first, so repeated calls add rows to the same table.
        /// </summary>
        public void LoadRR(int Pid_RRR, DataTable _PtbPusto)
        {
            string sQLB = " Select A.Id_RRR, A.NUM_RRR, A.ID_Secret, A.DATE_RRR, A.DATE_ACTIV_RRR, ";
            sQLB += " B.Id_RR, B.NUM_RR ";
            sQLB += " From RRR_INFO A ,RR_INFO B";
            sQLB += " Where A.ID_RRR = B.ID_RRR and A.ID_RRR =  " + Pid_RRR;

            using (OleDbDataAdapter _myAdapterRRR = new OleDbDataAdapter(sQLB, FStart.Gds._OleCon2007))
            {
                _myAdapterRRR.Fill(_PtbPusto);
            }
        }

        /// <summary>
        /// Returns in Pnn the next export number for today and stores it. The number is kept as one
        /// counter per day for each secrecy group. PidSecret must be numeric, or Convert.ToInt16
        /// throws. Values below 2 form the open group (flag 0), and all others form the secret
        /// group (flag 1).
        /// </summary>
        public void ProcSecret(string PidSecret, out string Pnn)
        {
            Pnn = "0";
            _id = 0;
            _date_export = "";
            _id_secret = "";
            _num_export = 0; ;

            string sQLB;



            // The "/" in a custom format string is replaced by the culture's date separator, which
            // can be '.'. The Replace restores '/' so the #...# literal reads as month/day/year.
            string NowDate = DateTime.Now.ToString("MM/dd/yyyy");
            NowDate = NowDate.Replace('.', '/');

            if (Convert.ToInt16(PidSecret) < 2)
                _id_secret = "0";
            else
                _id_secret = "1";

            sQLB = " Select Id_row, Date_Export,Id_Secret,Num_Export From RR_Export ";
            sQLB = sQLB + " Where Date_Export = #" + NowDate + "#";
            sQLB = sQLB + " and Id_Secret = " + _id_secret;



            using (OleDbCommand _OleCmdP = new OleDbCommand(sQLB, FStart.Gds._OleCon2007))
            {
                OleDbDataReader myReaderP = _OleCmdP.ExecuteReader();
                if (myReaderP.HasRows)
                {
                    // If several rows match, the last one read wins. _id stays 0 when none exist,
                    // and that is what triggers the insert branch below.
                    while (myReaderP.Read())
                    {
                        _id = Convert.ToInt32(myReaderP["Id_row"]);
                        _date_export = myReaderP["date_export"].ToString();
                        _id_secret = myReaderP["id_secret"].ToString();
                        _num_export = Convert.ToInt16(myReaderP["num_export"]);
                    }
                }
                myReaderP.Close();
            }

            // With no row for today, a new row is inserted with Num_Export 1. The open group
            // returns "1". The secret group returns the base-36 form of "S0" plus one: 28*36 =
            // 1008, plus 1 = 1009, which gives "S1".
            if (_id == 0)
            {
                if (Convert.ToInt16(PidSecret) < 2)
                {
                    sQLB = " INSERT INTO  RR_Export ( Date_Export,Id_Secret,Num_Export )";
                    sQLB = sQLB + " VALUES('" + DateTime.Now.ToShortDateString() + "',0,1)";
                    Pnn = "1";
                }
                else
                {
                    long _Long = Convert36ToDecimal("S0");
                    _Long++;
                    string _sS = ConvertDecimalTo36(_Long);

                    sQLB = " INSERT INTO  RR_Export ( Date_Export,Id_Secret,Num_Export )";
                    sQLB = sQLB + " VALUES('" + DateTime.Now.ToShortDateString() + "',1,1)";
                    Pnn = _sS;
                }

                using (OleDbCommand _OleCmdP = new OleDbCommand(sQLB, FStart.Gds._OleCon2007))
                {
                    _OleCmdP.ExecuteNonQuery();
                }
            }
            else
            {

                // With a row already there, the counter goes up by one and is written back by
                // id_row. For the secret group, the number is added to 1008 ("S0"). For example, 2
                // gives 1010, which is "S2", and 10 gives 1018, which is "SA".
                if (Convert.ToInt16(PidSecret) < 2)
                {

                    _num_export++;
                    Pnn = Convert.ToString(_num_export);
                    sQLB = " Update RR_Export Set Num_Export =" + _num_export;
                    sQLB = sQLB + " Where id_row = " + _id;
                }
                else
                {
                    _num_export++;
                    Pnn = Convert.ToString(_num_export);

                    long _Long = Convert36ToDecimal("S0");
                    _Long = _Long + _num_export;
                    string _sS = ConvertDecimalTo36(_Long);


                    sQLB = " Update RR_Export Set Num_Export =" + _num_export;
                    sQLB = sQLB + " Where id_row = " + _id;
                    Pnn = _sS;
                }

                using (OleDbCommand _OleCmdP = new OleDbCommand(sQLB, FStart.Gds._OleCon2007))
                {
                    _OleCmdP.ExecuteNonQuery();
                }
            }


        }

        /// <summary>
        /// Converts a non-negative number to base 36 using the digits 0–9 and then A–Z. It takes
        /// remainders of repeated division by 36, least significant first, and puts each one in
        /// front of the result. For example, 1009 = 28*36 + 1 gives "S1".
        /// </summary>
        public static string ConvertDecimalTo36(long _value)
        {
            long _residue = 0;
            string _returnValue = "";

            while (_value >= 36)
            {
                _residue = _value % 36;
                _value /= 36;

                if (_residue > 9)
                    _returnValue = char.ConvertFromUtf32(
                        char.ConvertToUtf32("A", 0) + int.Parse(_residue.ToString()) - 10) + _returnValue;
                else
                    _returnValue = _residue.ToString() + _returnValue;
            }

            // After the loop, the remaining quotient (0–35) becomes the leading digit.
            if (_value > 9)
                _returnValue = char.ConvertFromUtf32(
                char.ConvertToUtf32("A", 0) + int.Parse(_value.ToString()) - 10) + _returnValue;
            else
                _returnValue = _value.ToString() + _returnValue;


            // Pads to at least two characters, so 5 gives "05", 35 gives "0Z" and 36 gives "10".
            if (_returnValue.Length == 1)
            {
                return "0" + _returnValue;
            }
            else
            {
                return _returnValue;
            }

        }

        /// <summary>
        /// Parses a base-36 string without regard to case or surrounding spaces. It walks from the
        /// rightmost character, whose weight is 36^0, to the left. Digits count their value and
        /// letters count 10 + their offset from 'A'. Any other character adds nothing but still
        /// takes up a position. An empty string gives 0. For example, "S0" = 28*36 + 0 = 1008.
        /// </summary>
        public static long Convert36ToDecimal(string _Value)
        {
            _Value = _Value.Trim().ToUpper();
            string _Digital = "0123456789";
            string _Letters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            long _Result = 0;
            if (_Value.Length > 0)
            {
                for (int i = _Value.Length - 1; i > -1; i--)
                {
                    // The exponent is the character's distance from the right end: 0 for the last
                    // character and 1 for the one before it.
                    double ii = double.Parse((_Value.Length - (i + 1)).ToString());
                    long _Power = long.Parse(Math.Pow(36, ii).ToString());
                    if (_Digital.IndexOf(_Value[i]) > -1)
                        _Result += _Power * long.Parse(_Value[i].ToString());
                    else
                        if (_Letters.IndexOf(_Value[i]) > -1)
                    {
                        long _b = long.Parse(
                            (10 + char.ConvertToUtf32(_Value[i].ToString(), 0) -
                            char.ConvertToUtf32("A", 0)).ToString());
                        _Result += _Power * _b;
                    }
                }
            }
            return _Result;
        }

        /// <summary>
        /// Writes one AP line built from this object's number and date, the chapter fields in
        /// FStart.GGlava and the signer data in R01LookRu.GRRINFO. Each field is followed by '|'.
        /// Empty fields appear as adjacent pipes, so field positions stay fixed.
        /// </summary>
        public void OutFileAP(StreamWriter Pfr)
        {
            string _S;

            _S = "AP||" + _NUM_RRR.Trim() + "|";
            _S = _S + _DATE_RRR + "|||";
            _S = _S + FStart.GGlava._Code_Glava.Trim() + "|";
            _S = _S + FStart.GGlava._FName_Glava.Trim() + "|";


            // For type "05", the account, treasury code and treasury name become three empty
            // fields. This keeps the same field count as the other branch.
            if (R01LookRu.GRRINFO._CODE_TYPE_RR == "05")
                _S = _S + "|||";
            else
            {
                _S = _S + FStart.GGlava._NUM_ACCount_R.Trim() + "|";
                _S = _S + FStart.GGlava._Code_TOFK.Trim() + "|";
                _S = _S + FStart.GGlava._SName_TOFK.Trim() + "|";
            }

            _S = _S + "Федеральный бюджет|Министерство финансов Российской Федерации|";

            _S = _S + R01LookRu.GRRINFO._POST_CHIEF.Trim() + "|";
            _S = _S + R01LookRu.GRRINFO._FIO_CHIEF.Trim() + "|";
            _S = _S + R01LookRu.GRRINFO._POST_EXECUTOR.Trim() + "|";
            _S = _S + R01LookRu.GRRINFO._FIO_EXECUTOR.Trim() + "|";
            _S = _S + R01LookRu.GRRINFO._PHONE_EXECUTOR.Trim() + "|";
            // Convert.ToDateTime parses _DATE_RR with the current culture, then writes it as
            // dd.MM.yyyy. An unparsable value throws.
            _S = _S + Convert.ToDateTime(R01LookRu.GRRINFO._DATE_RR).
                ToString("dd.MM.yyyy") + "||";

            Pfr.WriteLine(_S);
        }

        /// <summary>
        /// Writes the APRC header line and then its detail lines. The BA, LBO and OF sections
        /// follow in that fixed order, each section coming from its own query.
        /// </summary>
        public void OutFileAPRC(StreamWriter Pfr)
        {
            string _S;

            _S = "APRC||" + R01LookRu.GRRINFO._NUM_RR + "|";
            _S = _S + Convert.ToDateTime(R01LookRu.GRRINFO._DATE_RR).
                ToString("dd.MM.yyyy") + "|";

            // An empty active date gives an empty field instead of a parse attempt.
            if (R01LookRu.GRRINFO._DATE_ACTIVE_RR != "")
                _S = _S + Convert.ToDateTime(R01LookRu.GRRINFO._DATE_ACTIVE_RR).
                ToString("dd.MM.yyyy") + "|";
            else
                _S += "|";

            _S = _S + R01LookRu.GRRINFO._ID_SECRET.ToString() + "|";
            _S = _S + R01LookRu.GRRINFO._CODE_BP + "|";
            _S = _S + R01LookRu.GRRINFO._F_NAME_BP + "|";
            _S = _S + R01LookRu.GRRINFO._NUM_ACCOUNT_BP + "|";

            // Treasury code "9500" blanks the code and name fields, unless the type is "05", in
            // which case the values are written.
            if (R01LookRu.GRRINFO._CODE_TOFK == "9500"
                && R01LookRu.GRRINFO._CODE_TYPE_RR != "05")
                _S += "||";
            else
            {
                _S = _S + R01LookRu.GRRINFO._CODE_TOFK + "|";
                _S = _S + R01LookRu.GRRINFO._S_NAME_TOFK + "|";
            }

            // Joins the two directive names with a space. If both are blank after Trim, only an
            // empty field is written.
            string _SS = R01LookRu.GRRINFO._NAME_SPEC_DIRECTIVE_FOR_PRINT + " "
                + R01LookRu.GRRINFO._NAME_SPEC_DIRECTIVE;

            if (_SS.Trim().Length != 0)
                _S = _S + _SS.Trim() + "|";
            else
                _S += "|";

            _S = _S + R01LookRu.GRRINFO._CODE_SPEC_DIRECTIVE.Trim() + "|";
            _S += "10|";

            // Amounts use the integer part and exactly two decimals, and a culture comma is
            // changed to a dot. For example, 1234.5 is written as "1234.50". Only the first OF
            // total is written, followed by two empty fields.
            _S = _S + R01LookRu.GRRINFO._BA_ITOGO_YEAR1.ToString("#################0.00").Replace(",", ".") + "|";
            _S = _S + R01LookRu.GRRINFO._BA_ITOGO_YEAR2.ToString("#################0.00").Replace(",", ".") + "|";
            _S = _S + R01LookRu.GRRINFO._BA_ITOGO_YEAR3.ToString("#################0.00").Replace(",", ".") + "|";
            _S = _S + R01LookRu.GRRINFO._LBO_ITOGO_YEAR1.ToString("#################0.00").Replace(",", ".") + "|";
            _S = _S + R01LookRu.GRRINFO._LBO_ITOGO_YEAR2.ToString("#################0.00").Replace(",", ".") + "|";
            _S = _S + R01LookRu.GRRINFO._LBO_ITOGO_YEAR3.ToString("#################0.00").Replace(",", ".") + "|";
            _S = _S + R01LookRu.GRRINFO._OF_ITOGO_YEAR1.ToString("#################0.00").Replace(",", ".") + "|||";

            if (R01LookRu.GRRINFO._DATE_ACTIVE_BA != "")
                _S = _S + Convert.ToDateTime(R01LookRu.GRRINFO._DATE_ACTIVE_BA).ToString("dd.MM.yyyy") + "|";
            else
                _S += "|";

            if (R01LookRu.GRRINFO._DATE_ACTIVE_LBO != "")
                _S = _S + Convert.ToDateTime(R01LookRu.GRRINFO._DATE_ACTIVE_LBO).ToString("dd.MM.yyyy") + "|";
            else
                _S += "|";

            if (R01LookRu.GRRINFO._DATE_ACTIVE_OF != "")
                _S = _S + Convert.ToDateTime(R01LookRu.GRRINFO._DATE_ACTIVE_OF).ToString("dd.MM.yyyy") + "|";
            else
                _S += "|";

            Pfr.WriteLine(_S);


            // The detail lines go to the same writer, directly after the header, and depend on
            // GRRINFO._ID_RR to select their rows.
            SelectRRBA(Pfr);
            SelectRRLBO(Pfr);
            SelectRROF(Pfr);
        }

        /// <summary>
        /// Writes one APBASTR line for each RR_row_ba row of the current document. The chapter,
        /// section, article and kind codes are concatenated with the KOSGU code into one field
        /// without separators, followed by the purpose, the three yearly amounts and the comment.
        /// Convert.ToDecimal throws on a DBNull amount.
        /// </summary>
        public void SelectRRBA(StreamWriter POfr)
        {
            string sQLB = " Select  ";
            sQLB += " A.Code_glava, ";
            sQLB += " A.Code_razdel, ";
            sQLB += " A.Code_statia, ";
            sQLB += " A.Code_vid, ";
            sQLB += " A.Code_kosgu, ";
            sQLB += " A.Code_pupose, ";
            sQLB += " A.Comment, ";
            sQLB += " A.Ba_year1, ";
            sQLB += " A.Ba_year2, ";
            sQLB += " A.Ba_year3 ";

            sQLB += " From RR_row_ba A ";
            sQLB = sQLB + " Where Id_RR = " + R01LookRu.GRRINFO._ID_RR;

            using (OleDbCommand _OleCmdY = new OleDbCommand(sQLB, FStart.Gds._OleCon2007))
            {
                // The reader is closed explicitly, because the using block disposes only the
                // command.
                OleDbDataReader myReaderY = _OleCmdY.ExecuteReader();
                if (myReaderY.HasRows)
                {
                    while (myReaderY.Read())
                    {

                        string _Str = "APBASTR|";
                        _Str += myReaderY["Code_glava"].ToString().Trim();
                        _Str += myReaderY["Code_razdel"].ToString().Trim();
                        _Str += myReaderY["Code_statia"].ToString().Trim();
                        _Str += myReaderY["Code_vid"].ToString().Trim();
                        _Str = _Str + myReaderY["Code_kosgu"].ToString().Trim() + "|";
                        _Str = _Str + myReaderY["Code_pupose"].ToString().Trim() + "|";
                        _Str = _Str + Convert.ToDecimal(myReaderY["Ba_year1"]).
                            ToString("#################0.00").Replace(",", ".") + "|";
                        _Str = _Str + Convert.ToDecimal(myReaderY["Ba_year2"]).
                            ToString("#################0.00").Replace(",", ".") + "|";
                        _Str = _Str + Convert.ToDecimal(myReaderY["Ba_year3"]).
                            ToString("#################0.00").Replace(",", ".") + "|";
                        _Str = _Str + myReaderY["Comment"].ToString().Trim() + "|";
                        POfr.WriteLine(_Str);

                    }
                }
                myReaderY.Close();
            }
        }

        /// <summary>
        /// Same layout as SelectRRBA, but reads RR_row_LBO and tags each line APLBOSTR. The codes
        /// are again joined into one field.
        /// </summary>
        public void SelectRRLBO(StreamWriter POfr)
        {
            string sQLB = " Select  ";
            sQLB += " A.Code_glava, ";
            sQLB += " A.Code_razdel, ";
            sQLB += " A.Code_statia, ";
            sQLB += " A.Code_vid, ";
            sQLB += " A.Code_kosgu, ";
            sQLB += " A.Code_pupose, ";
            sQLB += " A.Comment, ";
            sQLB += " A.LBO_YEAR1, ";
            sQLB += " A.LBO_YEAR2, ";
            sQLB += " A.LBO_YEAR3 ";
            sQLB += " From RR_row_LBO A ";
            sQLB = sQLB + " Where Id_RR = " + R01LookRu.GRRINFO._ID_RR;

            using (OleDbCommand _OleCmdY = new OleDbCommand(sQLB, FStart.Gds._OleCon2007))
            {
                OleDbDataReader myReaderY = _OleCmdY.ExecuteReader();
                if (myReaderY.HasRows)
                {
                    while (myReaderY.Read())
                    {

                        string _Str = "APLBOSTR|";
                        _Str += myReaderY["Code_glava"].ToString().Trim();
                        _Str += myReaderY["Code_razdel"].ToString().Trim();
                        _Str += myReaderY["Code_statia"].ToString().Trim();
                        _Str += myReaderY["Code_vid"].ToString().Trim();
                        _Str = _Str + myReaderY["Code_kosgu"].ToString().Trim() + "|";
                        _Str = _Str + myReaderY["Code_pupose"].ToString().Trim() + "|";
                        _Str = _Str + Convert.ToDecimal(myReaderY["LBO_YEAR1"]).
                            ToString("#################0.00").Replace(",", ".") + "|";
                        _Str = _Str + Convert.ToDecimal(myReaderY["LBO_YEAR2"]).
                            ToString("#################0.00").Replace(",", ".") + "|";
                        _Str = _Str + Convert.ToDecimal(myReaderY["LBO_YEAR3"]).
                            ToString("#################0.00").Replace(",", ".") + "|";
                        _Str = _Str + myReaderY["Comment"].ToString().Trim() + "|";
                        POfr.WriteLine(_Str);

                    }
                }
                myReaderY.Close();
            }
        }

        /// <summary>
        /// Writes APPOFSTR lines from RR_row_Of. Unlike the BA and LBO lines, each of the six code
        /// parts here is its own pipe-separated field. The line then carries the three yearly
        /// amounts and the comment.
        /// </summary>
        public void SelectRROF(StreamWriter POfr)
        {
            string sQLB = " Select  ";
            sQLB += " A.Code_glava, ";
            sQLB += " A.Code_razdel, ";
            sQLB += " A.Code_statia, ";
            sQLB += " A.Code_vid, ";
            sQLB += " A.Code_kosgu, ";
            sQLB += " A.Code_pupose, ";
            sQLB += " A.Comment, ";
            sQLB += " A.Of_Year1, ";
            sQLB += " A.OF_Year2, ";
            sQLB += " A.OF_Year3 ";
            sQLB += " From RR_row_Of A ";
            sQLB = sQLB + " Where Id_RR = " + R01LookRu.GRRINFO._ID_RR;

            using (OleDbCommand _OleCmdY = new OleDbCommand(sQLB, FStart.Gds._OleCon2007))
            {
                OleDbDataReader myReaderY = _OleCmdY.ExecuteReader();
                if (myReaderY.HasRows)
                {
                    while (myReaderY.Read())
                    {

                        string _Str = "APPOFSTR|";
                        _Str = _Str + myReaderY["Code_glava"].ToString().Trim() + "|";
                        _Str = _Str + myReaderY["Code_razdel"].ToString().Trim() + "|";
                        _Str = _Str + myReaderY["Code_statia"].ToString().Trim() + "|";
                        _Str = _Str + myReaderY["Code_vid"].ToString().Trim() + "|";
                        _Str = _Str + myReaderY["Code_kosgu"].ToString().Trim() + "|";
                        _Str = _Str + myReaderY["Code_pupose"].ToString().Trim() + "|";
                        // Amounts are formatted the same way as the header totals, with two
                        // decimals and a dot as the separator.
                        _Str = _Str + Convert.ToDecimal(myReaderY["Of_Year1"]).
                            ToString("#################0.00").Replace(",", ".") + "|";
                        _Str = _Str + Convert.ToDecimal(myReaderY["Of_Year2"]).
                            ToString("#################0.00").Replace(",", ".") + "|";
                        _Str = _Str + Convert.ToDecimal(myReaderY["Of_Year3"]).
                            ToString("#################0.00").Replace(",", ".") + "|";
                        _Str = _Str + myReaderY["Comment"].ToString().Trim() + "|";
                        POfr.WriteLine(_Str);
                    }
                }
                myReaderY.Close();
            }
        }
    }
}
