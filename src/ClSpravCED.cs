/*
 * Loads pipe-delimited reference files into an OLE DB database and keeps the account directory (CH
 * lines), the BP directory (BBRL and VERL lines) and the TOFK directory (TFST lines) in step with
 * the file. Each public Read method is an entry point: it reads the file at _PUTH, checks TO
 * headers against the current glava code, stages rows in memory or in a _TMP table, then compares
 * them with the rows marked 'W' in the live table. Changed directory entries are not edited in
 * place: the old row is set to 'D' and a new 'W' row is inserted, and dependent SPR_Account rows
 * are re-pointed the same way. The Update, Add and EditLicChet helpers pass ids through the shared
 * _Id_BpOld and _Id_BpNew fields, so they must run in that order. Progress goes to the passed
 * ProgressBar, and per-record failures are appended to _MacError and shown in a TextBox.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;

using System.Text;

using System.Security.Principal;
using System.Security.AccessControl;
using System.Globalization;

namespace RR
{
    /// <summary>
    /// Holds the state of one import run: the file path, a status code, line and write counters,
    /// and the error list, all exposed as public fields next to the Read entry points.
    /// </summary>
    class ClSpravCED
    {
        /// <summary>
        /// 0 after a clean step and -1 when a TO header carries the wrong glava code or a staging
        /// check finds a repeated code; ReadCH resets it, while ReadBP, ReadTF and ReadVE test it
        /// to stop early.
        /// </summary>
        public short _ERROR;
        /// <summary>
        /// In-memory staging table for account lines, given its columns by SelectCH and filled by
        /// ReadCH; ReadCH sets it to null when done, so SelectCH and AnalizCH only work when called
        /// from inside ReadCH.
        /// </summary>
        private DataTable _DT;
        /// <summary>
        /// Full path of the input file; every Read method opens it, so it must be set before any of
        /// them is called.
        /// </summary>
        public string _PUTH;

        /// <summary>
        /// Error box for the account import, set by ReadCH and written by EditCH and AddCH.
        /// </summary>
        private TextBox PTbError;
        /// <summary>
        /// Set by SelectTOFK9500: 0 when an active TOFK with the searched code exists, -1
        /// otherwise; ReadTF skips UpdateGlava on -1.
        /// </summary>
        public short _Return = 0;

        /// <summary>
        /// ProgressBar handed to the current Read call; each Read method sets its own Minimum and
        /// Maximum.
        /// </summary>
        private ProgressBar Ppb;
        /// <summary>
        /// Error box for the BP, TOFK and VE flows, written by the repeated-code checks in
        /// SelectTOFK and SelectEV.
        /// </summary>
        private TextBox Ltb;
        /// <summary>
        /// Message list assigned to the error boxes' Lines; it starts as 10000 empty strings rather
        /// than nulls, and because _Ierr is raised before each write the first message lands at
        /// index 1.
        /// </summary>
        public string[] _MacError = Array.ConvertAll(new string[10000], s => "");
        /// <summary>
        /// Index of the last message in _MacError; nothing here resets it, so messages from several
        /// calls on the same instance accumulate.
        /// </summary>
        public short _Ierr = 0;
        /// <summary>
        /// Count of file lines read; it grows in exactly one pass per Read method: the filling loop
        /// in ReadCH, the header pass in ReadBP and ReadVE, and SelectTOFK for ReadTF.
        /// </summary>
        public int _KolRec = 0;
        /// <summary>
        /// Count of directory rows written by EditCH, AddCH and the Add and Update helpers;
        /// UpdateEV, DelBp, EditLicChetBP and the EditLicChet re-pointing helpers do not add to it.
        /// </summary>
        public int _KolRecLoad = 0;
        /// <summary>
        /// Scratch date used while turning a dd.MM.yyyy field from the file into a parameter value.
        /// </summary>
        private DateTime InfoDD;
        /// <summary>
        /// Id of the active TOFK found by SelectTOFK9500, written into SPR_Glava_main by
        /// UpdateGlava.
        /// </summary>
        private int _ID_TOFK = 0;
        private DataTable dtLic = new DataTable();
        /// <summary>
        /// 1 while the current CH block in the file belongs to the current glava code; only CHSTR
        /// lines under such a block are staged.
        /// </summary>
        private short LprizLicChet = 0;

        /// <summary>
        /// Imports accounts in three steps: stage matching CHSTR lines into _DT, drop type 03 rows
        /// of any BP whose group starts with a type 01 row, then let AnalizCH add or re-point
        /// accounts in SPR_Account. A wrong glava code in a TO header shows a message, sets _ERROR
        /// to -1 and returns before anything is written to the database.
        /// </summary>
        public void ReadCH(ProgressBar Lpb, TextBox LTbError)
        {
            Ppb = Lpb; PTbError = LTbError;
            StreamReader sr = new StreamReader(_PUTH, System.Text.Encoding.Default);
            _ERROR = 0;
            _DT = new DataTable();
            // Must run before the filling loop, because it gives _DT the columns that the rows
            // below are written into.
            SelectCH();                   //select check
            ///////filling
            string LLine;
            StreamReader LsR = new StreamReader(_PUTH, System.Text.Encoding.Default);
            // Every line is counted in _KolRec, whatever its record type, before the type is
            // checked.
            while (!LsR.EndOfStream)
            {
                _KolRec += 1;
                LLine = LsR.ReadLine();
                string[] Words = LLine.Split('|');
                // Only TO lines whose Words[1] is 1 are checked; Words[2] must equal the glava
                // code with 00 in front, so a glava code of 123 expects 00123.
                if (Words[0] == "TO")
                {
                    if (Words[1] != "1") continue;
                    if (Words[2] != ("00" + FStart.GGlava._Code_Glava))
                    {
                        _ERROR = -1;
                        MessageBox.Show("Неверен код главы", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error); return;
                    }
                }
                // A CH line opens a block: the flag is cleared and set to 1 only when Words[4]
                // equals the glava code, so each CHSTR line belongs to the last CH line seen
                // before it.
                if (Words[0] == "CH") { LprizLicChet = 0; if (Words[4] == FStart.GGlava._Code_Glava) LprizLicChet = 1; };
                if (Words[0] == "CHSTR" && LprizLicChet == 1)
                {
                    // Lines whose BP code is the glava's own prefixed code with type 01 are
                    // skipped, as are types 06 to 09; every other type is staged.
                    if (Words[2] == "00" + FStart.GGlava._Code_Glava && Words[3] == "01")
                    {
                        continue;
                    }
                    if (Words[3] == "06" || Words[3] == "07" || Words[3] == "08" || Words[3] == "09") continue;
                    DataRow dr = _DT.NewRow();
                    // Words[4] is the account number, Words[3] the type, Words[2] the BP code,
                    // Words[7] the TOFK code, and the first ten characters of Words[10] the load
                    // date.
                    dr["NUM_ACCOUNT"] = Words[4]; dr["ID_TYPE"] = Words[3]; dr["Code_Bp"] = Words[2]; dr["Code_Tofk"] = Words[7]; dr["Date_load"] = Words[10].Substring(0, 10);
                    _DT.Rows.Add(dr);
                }
            }
            LsR.Close();
            // Sorting by BP code and then type puts each BP's 01 row, if it has one, first in its
            // group, which the loop below relies on.
            DataRow[] rows = _DT.Select(null, "Code_Bp,ID_TYPE");
            string L = "";
            string K = " ";
            // Example: a BP with rows typed 01, 03, 03 keeps only the 01 row; one typed 02, 03
            // keeps both because its group did not start with 01. The loop walks the array
            // returned by Select, so deleting rows does not disturb it.
            foreach (DataRow dr in rows)
            {
                // A new BP code starts a group, and K records whether that group's first row is
                // type 01.
                if (L != dr["Code_Bp"].ToString().Trim())
                {
                    L = dr["Code_Bp"].ToString();
                    if (dr["ID_TYPE"].ToString() == "01") K = dr["ID_TYPE"].ToString(); else K = " ";
                }
                else
                {
                    // Only type 03 rows are removed; a type 02 row in a group led by 01 stays.
                    if (dr["ID_TYPE"].ToString() == "03" && K == "01") dr.Delete();
                }
            }
            // The rows were all added in memory, so Delete already detached the removed ones;
            // AcceptChanges then marks the remaining rows unchanged.
            _DT.AcceptChanges();
            /////filling///	
            Ppb.Minimum = 0;
            // AnalizCH adds one step per staged row, and ten extra steps give slack above that
            // count.
            Ppb.Maximum = _DT.Rows.Count + 10;
            AnalizCH();
            Ppb.Value = 0;
            // Resets the status and drops the staging table, so a later ReadCH starts from a fresh
            // table.
            _ERROR = 0; _DT = null;
        }

        /// <summary>
        /// Compares each staged row with active SPR_Account rows by account number: unknown numbers
        /// go to AddCH, known numbers whose file date is not earlier than the stored one get their
        /// TOFK code checked, and a differing code sends the staged and stored rows to EditCH.
        /// Older file dates leave the account untouched.
        /// </summary>
        private void AnalizCH()
        {
            DataTable dtL = new DataTable();
            string str = " Select Id_Account,Id_BP, Id_TOFK, NUM_ACCOUNT, date_load  From SPR_account  ";
            str += " Where  sign_delete = 'W'";

            using (OleDbDataAdapter da = new OleDbDataAdapter(str, FStart.Gds._OleCon2007))
            {
                dtL.Rows.Clear(); da.Fill(dtL);
                // Keying on NUM_ACCOUNT lets Find look up by number; setting the key throws if two
                // active rows share a number.
                dtL.PrimaryKey = new DataColumn[1] { dtL.Columns["NUM_ACCOUNT"] };
            }
            DataRow drr;
            foreach (DataRow dr in _DT.Rows)
            {
                // One step per staged row, refreshed at once so the bar moves while the loop runs
                // on the UI thread.
                Ppb.Value += 1;
                Ppb.Refresh();
                // Find uses the trimmed staged number; inserted numbers are trimmed too, so both
                // sides compare without padding.
                drr = dtL.Rows.Find(dr["NUM_ACCOUNT"].ToString().Trim());
                if (drr == null)
                { //я не нашел счета
                    AddCH(dr);
                }
                else
                { //нашел счет
                    // Only the TOFK is compared here; an account whose TOFK code already matches
                    // keeps its stored row even if the BP code in the file differs.
                    if (Convert.ToDateTime(dr["date_load"]) >= Convert.ToDateTime(drr["date_load"]))
                    {  //загружаемый счет не ранее загруженного               		
                        //дата коректна обновляем счет и проверяем код ТОФК						
                        string Lcod = "";
                        // ReadCHTF turns the stored TOFK id into its code so it can be compared
                        // with the code from the file.
                        ReadCHTF(Convert.ToInt32(drr["id_tofk"]), out Lcod);
                        if (dr["code_tofk"].ToString() != Lcod.ToString())
                        {  //ТОФК не соответствует обновляем ТОФК
                            EditCH(dr, drr);
                        }
                    }
                    else
                    {  // не правильный файл по дате
                        continue; //не обновляем счет
                    }
                }
            }
        }

        /// <summary>
        /// Fills _DT from SPR_account_TMP to give it the columns ID_TYPE, Id_BP, Id_TOFK,
        /// NUM_ACCOUNT, Code_BP, Code_TOFK and date_load; ID_TYPE, Code_BP and Code_TOFK come in as
        /// blank literals, and only rows with Id_Account 0 are loaded.
        /// </summary>
        private void SelectCH()
        {
            string str = " Select ' ' as ID_TYPE, Id_BP, Id_TOFK, ";
            str += " NUM_ACCOUNT, ' ' as Code_BP, ' ' as Code_TOFK,date_load  from ";
            str += " SPR_account_TMP   Where  Id_Account =0";
            using (OleDbDataAdapter da = new OleDbDataAdapter(str, FStart.Gds._OleCon2007))
            {
                _DT.Rows.Clear(); da.Fill(_DT);
            }
        }

        /// <summary>
        /// Looks up a TOFK code by id regardless of sign_delete; Lcod stays empty when no row
        /// matches and ends with the last row's code when several do.
        /// </summary>
        private void ReadCHTF(int Pid, out string Lcod)
        {
            Lcod = "";

            string str = "  Select Code_tofk ";
            str += " From SPR_tofk ";
            str += " Where  Id_tofk = " + Pid + "";

            using (OleDbCommand cmd = new OleDbCommand(str, FStart.Gds._OleCon2007))
            {
                OleDbDataReader rL = cmd.ExecuteReader();
                while (rL.Read())
                {
                    Lcod = rL["Code_tofk"].ToString().Trim();
                }
                rL.Close();
            }
        }

        /// <summary>
        /// Re-points an existing account (Prd) to the TOFK code from the file (PdrL): finds the
        /// active TOFK with that code, inserts a copy of the account with the new TOFK id, then
        /// marks the old row 'D'. If no active TOFK has the code, nothing is written and an error
        /// line is shown instead.
        /// </summary>
        private void EditCH(DataRow PdrL, DataRow Prd)
        {
            int Lid = 0;
            string str = "  Select Id_Tofk ";                          //найти id_TOFK для записи счетов
            str += " From SPR_tofk ";
            str += " Where  Code_tofk = ? and sign_delete = 'W'";

            using (OleDbCommand cmd = new OleDbCommand(str, FStart.Gds._OleCon2007))
            {
                // The code is passed as a parameter, and the sign_delete filter makes only active
                // TOFK rows count; the last matching row wins.
                cmd.Parameters.Add(new OleDbParameter("?a", OleDbType.VarChar)); cmd.Parameters["?a"].Value = PdrL["Code_tofk"].ToString();
                OleDbDataReader rL = cmd.ExecuteReader();
                while (rL.Read())
                {
                    Lid = Convert.ToInt32(rL["ID_tofk"]);
                }
                rL.Close();
            }
            // Lid stays 0 when no active TOFK matched, which sends the account to the error
            // branch.
            if (Lid != 0)
            {
                str = "INSERT INTO SPR_Account";
                str += "( Id_BP,Id_tofk,Num_Account,sign_delete,date_load) ";
                str += " VALUES (?,?,?,'W',?)";
                using (OleDbCommand cmd = new OleDbCommand(str, FStart.Gds._OleCon2007))
                {
                    cmd.Parameters.Add(new OleDbParameter("?a", OleDbType.BigInt));
                    cmd.Parameters.Add(new OleDbParameter("?b", OleDbType.BigInt));
                    cmd.Parameters.Add(new OleDbParameter("?c", OleDbType.VarChar));
                    cmd.Parameters.Add(new OleDbParameter("?d", System.Data.OleDb.OleDbType.Char, 10));
                    // BP id, number and date come from the stored row, so the new row differs from
                    // the old one only in its TOFK id.
                    cmd.Parameters["?a"].Value = Convert.ToInt32(Prd["Id_bp"]);
                    cmd.Parameters["?b"].Value = Lid;
                    cmd.Parameters["?c"].Value = Prd["Num_account"].ToString().Trim();
                    // The date is written as an en-US short date (month/day/year), which fits the
                    // 10-character parameter.
                    cmd.Parameters["?d"].Value = System.DateTime.Parse(Prd["date_load"].ToString()).ToString("d", CultureInfo.CreateSpecificCulture("en-US"));
                    _KolRecLoad += 1;
                    cmd.ExecuteNonQuery();
                }
                // The old row is marked only after the insert has run, so an insert that throws
                // leaves the existing account active.
                str = "Update SPR_Account Set sign_delete = 'D'";
                str += "Where Id_account = " + Convert.ToInt32(Prd["ID_account"]);
                using (OleDbCommand cmd = new OleDbCommand(str, FStart.Gds._OleCon2007))
                {
                    cmd.ExecuteNonQuery();
                }
            }
            else
            {
                _Ierr += 1;
                // _Ierr is raised before the write, and the whole array is reassigned to Lines so
                // the box shows every message so far.
                _MacError[_Ierr] = "Лицевой счет № " + Prd["NUM_ACCOUNT"].ToString().Trim() + " не загружен. Отсутствует ТОФК -" + PdrL["Code_tofk"].ToString(); PTbError.Lines = _MacError; PTbError.Refresh();
            }
        }

        /// <summary>
        /// Adds an account that SPR_Account does not hold yet: resolves the BP code and then the
        /// TOFK code to ids and inserts a 'W' row. A code with no match stops the insert and adds
        /// an error line; because the BP lookup comes first, an account missing both reports only
        /// the BP.
        /// </summary>
        private void AddCH(DataRow PdrL)
        {   //добавляем счет
            int Lid_Bp = 0; int Lid_Tofk = 0;
            string str = "  Select Id_BP ";                          //найти id_BP
            str += " From SPR_Bp ";
            // Neither lookup filters on sign_delete, so a code that also has rows marked 'D' takes
            // the id of whichever matching row the reader returns last.
            str += " Where  Code_bp = ?";
            OleDbDataReader rr;
            using (OleDbCommand cmdd = new OleDbCommand(str, FStart.Gds._OleCon2007))
            {
                cmdd.Parameters.Add(new OleDbParameter("?a", OleDbType.VarChar)); cmdd.Parameters["?a"].Value = PdrL["Code_bp"].ToString();
                rr = cmdd.ExecuteReader();
                while (rr.Read())
                {
                    Lid_Bp = Convert.ToInt32(rr["ID_bp"]);
                }
                rr.Close();
            }
            //////////
            if (Lid_Bp != 0)
            {
                str = "  Select Id_Tofk ";                          //найти id_TOFK для записи счетов
                str += " From SPR_Tofk ";
                str += " Where  Code_Tofk = ?";
                using (OleDbCommand cmdd = new OleDbCommand(str, FStart.Gds._OleCon2007))
                {
                    cmdd.Parameters.Add(new OleDbParameter("?a", OleDbType.VarChar)); cmdd.Parameters["?a"].Value = PdrL["Code_tofk"].ToString();
                    rr = cmdd.ExecuteReader();
                    while (rr.Read())
                    {
                        Lid_Tofk = Convert.ToInt32(rr["ID_Tofk"]);
                    }
                    rr.Close();
                }
                //////счета
                if (Lid_Tofk != 0)
                {
                    str = "INSERT INTO SPR_Account";
                    str += "( Id_BP,Id_tofk,NUM_ACCOUNT,sign_delete,date_load) ";
                    str += " VALUES (?,?,?,'W',?)";
                    using (OleDbCommand cmdd = new OleDbCommand(str, FStart.Gds._OleCon2007))
                    {
                        cmdd.Parameters.Add(new OleDbParameter("?a", OleDbType.BigInt));
                        cmdd.Parameters.Add(new OleDbParameter("?b", OleDbType.BigInt));
                        cmdd.Parameters.Add(new OleDbParameter("?c", OleDbType.VarChar));
                        cmdd.Parameters.Add(new OleDbParameter("?d", System.Data.OleDb.OleDbType.Char, 10));
                        cmdd.Parameters["?a"].Value = Lid_Bp;
                        cmdd.Parameters["?b"].Value = Lid_Tofk;
                        cmdd.Parameters["?c"].Value = PdrL["NUM_ACCOUNT"].ToString().Trim();
                        // The staged date text is parsed back and written as an en-US short date,
                        // the same format EditCH uses.
                        cmdd.Parameters["?d"].Value = System.DateTime.Parse(PdrL["date_load"].ToString()).ToString("d", CultureInfo.CreateSpecificCulture("en-US"));
                        _KolRecLoad += 1;
                        cmdd.ExecuteNonQuery();
                    }
                }
                else
                {
                    _Ierr += 1;
                    _MacError[_Ierr] = "Лицевой счет № " + PdrL["NUM_ACCOUNT"].ToString().Trim() + " не загружен. Отсутствует ТОФК -" + PdrL["Code_tofk"].ToString(); PTbError.Lines = _MacError; PTbError.Refresh();
                }
            }
            else
            {
                _Ierr += 1;
                _MacError[_Ierr] = "Лицевой счет № " + PdrL["NUM_ACCOUNT"].ToString().Trim() + " не загружен. Отсутствует БП -" + PdrL["Code_bp"].ToString(); PTbError.Lines = _MacError; PTbError.Refresh();
            }
        }

        /// <summary>
        /// Imports BP entries from BBRL lines. A first pass over the whole file only checks TO
        /// headers and counts lines; then SelectBP stages entries, AnalizBP applies them and
        /// retires codes absent from the file, and AnalizBPTemp runs the comparison again on a
        /// fresh snapshot. The bar advances one step per stage up to its maximum of 4, then resets.
        /// </summary>
        public void ReadBP(ProgressBar Lpb, TextBox Ptb)
        {
            Ppb = Lpb; Ltb = Ptb;
            Ppb.Minimum = 0; Ppb.Maximum = 4;
            string LLine;
            StreamReader LsR = new StreamReader(_PUTH, System.Text.Encoding.Default);
            Ppb.Value += 1;
            while (!LsR.EndOfStream)
            {
                Ppb.Refresh();
                _KolRec += 1;
                LLine = LsR.ReadLine();
                string[] Words = LLine.Split('|');
                // Same header rule as ReadCH; a mismatch shows a message, clears the bar and
                // returns before the staging table is touched.
                if (Words[0] == "TO")
                {
                    if (Words[1] != "1") continue;
                    if (Words[2] != ("00" + FStart.GGlava._Code_Glava))
                    {
                        _ERROR = -1;
                        MessageBox.Show("Неверен код главы", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        Ppb.Value = 0;
                        return;
                    }
                }
            }
            LsR.Close();
            Ppb.Value += 1;
            // Staging reads the file a second time, now with the header already known to be valid.
            SelectBP();
            if (_ERROR == -1) return;
            Ppb.Value += 1;
            AnalizBP();
            Ppb.Value += 1;
            AnalizBPTemp();
            Ppb.Value = 0;
        }

        /// <summary>
        /// Rebuilds SPR_BP_TMP from BBRL lines that pass three filters: Words[8] is 00000 or the
        /// prefixed glava code, Words[25] is neither 4 nor 5, and Words[7] equals the glava code.
        /// Every staged row starts with Prizn 0; afterwards each Code_BP is reduced to a single
        /// Prizn 0 row.
        /// </summary>
        public void SelectBP()
        {
            _ERROR = 0;
            string str = "delete from SPR_BP_TMP";
            using (OleDbCommand cmd = new OleDbCommand(str, FStart.Gds._OleCon2007))
            {
                cmd.ExecuteNonQuery();
            }
            str = "INSERT INTO SPR_BP_TMP";
            str += "( Code_BP,F_name_bp,S_name_bp,sign_delete,date_load,date_t,prizn) ";
            str += " VALUES (?,?,?,'W',?,?,0)";
            using (OleDbCommand cmd = new OleDbCommand(str, FStart.Gds._OleCon2007))
            {
                // The five parameters are created once and refilled for each matching line, in the
                // order of the placeholders in the insert.
                cmd.Parameters.Add(new OleDbParameter("?a", OleDbType.VarChar)); cmd.Parameters.Add(new OleDbParameter("?b", OleDbType.VarChar)); cmd.Parameters.Add(new OleDbParameter("?c", OleDbType.VarChar)); cmd.Parameters.Add(new OleDbParameter("?d", System.Data.OleDb.OleDbType.Char, 10)); cmd.Parameters.Add(new OleDbParameter("?l", System.Data.OleDb.OleDbType.Char, 10));
                string LLine;
                StreamReader LsR = new StreamReader(_PUTH, System.Text.Encoding.Default);
                while (!LsR.EndOfStream)
                {
                    LLine = LsR.ReadLine();
                    string[] Words = LLine.Split('|');
                    if (Words[0] == "BBRL")
                    {
                        if (Words[8] == "00000" || Words[8] == ("00" + FStart.GGlava._Code_Glava))
                        {
                            if (Words[25] != "4" && Words[25] != "5")
                            {
                                if (Words[7] == FStart.GGlava._Code_Glava)
                                {
                                    // Words[2] is the code, Words[3] and Words[4] the full and
                                    // short names.
                                    cmd.Parameters["?a"].Value = Words[2].ToString().Trim();
                                    cmd.Parameters["?b"].Value = Words[3].ToString().Trim();
                                    cmd.Parameters["?c"].Value = Words[4].ToString().Trim();
                                    // Dates are read by position as dd.MM.yyyy: day from
                                    // characters 0-1, month from 3-4, year from 6-9; the load date
                                    // comes from Words[26].
                                    InfoDD = new DateTime(Convert.ToInt16(Words[26].ToString().Substring(6, 4)), Convert.ToInt16(Words[26].ToString().Substring(3, 2)), Convert.ToInt16(Words[26].ToString().Substring(0, 2)));
                                    cmd.Parameters["?d"].Value = InfoDD.ToString("d", CultureInfo.CreateSpecificCulture("en-US"));
                                    // An empty Words[21] is replaced by a fixed default date so
                                    // the positional parse of Date_T does not fail.
                                    if (Words[21].ToString() == "") Words[21] = "01.01.1900";
                                    InfoDD = new DateTime(Convert.ToInt16(Words[21].ToString().Substring(6, 4)), Convert.ToInt16(Words[21].ToString().Substring(3, 2)), Convert.ToInt16(Words[21].ToString().Substring(0, 2)));
                                    cmd.Parameters["?l"].Value = InfoDD.ToString("d", CultureInfo.CreateSpecificCulture("en-US"));
                                    cmd.ExecuteNonQuery();
                                }
                            }
                        }
                    }
                }
                LsR.Close();
            }
            ////удаление дубликатов
            str = "Select Id_bp,Code_BP,Prizn,Date_T  From SPR_BP_TMP";
            str += " Order by Code_BP,Date_T Desc ";
            using (OleDbCommand cmd = new OleDbCommand(str, FStart.Gds._OleCon2007))
            {
                OleDbDataReader rr = cmd.ExecuteReader();
                string L = "";
                while (rr.Read())
                {
                    if (L == rr["Code_BP"].ToString().Trim())
                        DelBp(Convert.ToInt32(rr["Id_BP"])); else L = rr["Code_BP"].ToString().Trim();
                }
                rr.Close();
            }
        }

        /// <summary>
        /// Applies staged BP rows with Prizn 0 to active SPR_BP rows keyed by Code_BP: a new code
        /// is inserted; a known code whose file date is not earlier than the stored one and whose
        /// full or short name differs is replaced; equal names or an older file date leave it as
        /// is. A replacement marks the old row 'D', inserts the new one and moves its active
        /// accounts to the new id through EditLicChet.
        /// </summary>
        public void AnalizBP()  //проверка справочника
        {
            DataTable dtL = new DataTable();
            string str = " Select Id_bp,Code_BP,F_name_bp,S_name_bp,sign_delete,date_load from SPR_BP ";
            str += " Where sign_delete = 'W'";
            using (OleDbDataAdapter da = new OleDbDataAdapter(str, FStart.Gds._OleCon2007))
            {

                // dtL is a snapshot of the active rows taken before any change; setting the key
                // throws if two active rows share a code.
                dtL.Rows.Clear(); da.Fill(dtL); dtL.PrimaryKey = new DataColumn[1] { dtL.Columns["Code_BP"] };
            }
            str = " Select Code_BP,F_name_bp,S_name_bp,sign_delete,date_load from SPR_BP_tmp";
            str += " Where  Prizn ='0'";
            using (OleDbCommand cmd = new OleDbCommand(str, FStart.Gds._OleCon2007))
            {
                OleDbDataReader rr = cmd.ExecuteReader();
                while (rr.Read())
                {
                    DataRow drr = dtL.Rows.Find(rr["Code_BP"].ToString().Trim());
                    if (drr == null)
                    {
                        AddBp(rr, out _Id_BpNew);
                    }
                    else
                    {
                        // A file date equal to the stored one still counts as current, so a
                        // same-day reload can change names.
                        if (Convert.ToDateTime(rr["date_load"]) >= Convert.ToDateTime(drr["date_load"]))
                        {
                            // Names are compared after trimming; when both match nothing changed
                            // and no new version is created.
                            if (rr["F_name_bp"].ToString().Trim() == drr["F_name_bp"].ToString().Trim() &&
                                rr["s_name_bp"].ToString().Trim() == drr["s_name_bp"].ToString().Trim()) { continue; }
                            //дата коректна обновляем БП проверяем   версию						
                            //существующий элемент справочника помечаем как не действующий
                            UpdateBp(drr, out _Id_BpOld);
                            // UpdateBp has just set _Id_BpOld and AddBp sets _Id_BpNew;
                            // EditLicChet reads both fields, so these three calls must stay in
                            // this order.
                            AddBp(rr, out _Id_BpNew);
                            //добавляем новый элемент в справочник
                            //используем в лицевых счетах новый id  _Id_Bp для загружаемого кода БП
                            //ставим пометку на удаление старым счетам
                            EditLicChet();
                        }
                        else
                        {  // не правильный файл по дате
                            continue;
                        }
                    }
                }
                rr.Close();
            }
            // Second pass: every code that was active before the loop but has no Prizn 0 row in
            // the staging table is marked 'D', together with all of its active accounts.
            DataTable dtIn = new DataTable();
            string strIn = " Select Id_BP,Code_bp from SPR_BP_tmp";
            strIn += " Where  Prizn ='0'"; //только действующие 
            using (OleDbDataAdapter da = new OleDbDataAdapter(strIn, FStart.Gds._OleCon2007))
            {

                dtIn.Rows.Clear(); da.Fill(dtIn); dtIn.PrimaryKey = new DataColumn[1] { dtIn.Columns["Code_BP"] };
            }
            // dtL still holds the pre-loop snapshot, so it includes rows replaced above; their
            // codes are in dtIn and are therefore skipped here.
            foreach (DataRow dr in dtL.Rows)
            {
                DataRow drIn = dtIn.Rows.Find(dr["Code_BP"].ToString().Trim());
                if (drIn == null)
                { //нашли коды не действующие в новой загрузке
                    UpdateBp(dr, out _Id_BpOld);
                    EditLicChetBP(Convert.ToInt32(dr["Id_bp"]));
                }
            }
        }

        /// <summary>
        /// Marks every active account of the given BP id 'D' without creating replacements, unlike
        /// EditLicChet.
        /// </summary>
        private void EditLicChetBP(int Pid_bp)
        {
            string str = " Update  SPR_Account Set  SIGN_DELETE = 'D' ";
            str += " Where  SIGN_DELETE = 'W' and Id_BP = " + Pid_bp + "";
            using (OleDbCommand cmd = new OleDbCommand(str, FStart.Gds._OleCon2007))
            {
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Moves accounts from the old BP id to the new one: each active account of _Id_BpOld is
        /// marked 'D' and re-inserted as a 'W' row with _Id_BpNew, keeping its TOFK id, number and
        /// date. Both ids must be set before the call, and if _Id_BpOld has no active accounts
        /// nothing is written.
        /// </summary>
        private void EditLicChet()
        {
            DataTable dtL = new DataTable(); //таблица со счетами
            string str = " Select ID_ACCOUNT,ID_BP,ID_TOFK,NUM_ACCOUNT,Date_load From   SPR_Account    ";
            str += " Where  SIGN_DELETE = 'W' and ID_BP = " + _Id_BpOld + "";
            ////апдейт
            string Sta = " Update  SPR_Account Set  SIGN_DELETE = 'D' ";
            Sta += " Where  Id_Account = ? ";
            ///инсерт
            string Ins = "INSERT INTO SPR_Account";
            Ins += "( ID_BP,ID_TOFK,NUM_ACCOUNT,sign_delete,date_load) ";
            Ins += " VALUES (?,?,?,'W',?)";
            // All matching accounts are loaded before any change, so the rows inserted in the loop
            // are never picked up again.
            using (OleDbDataAdapter da = new OleDbDataAdapter(str, FStart.Gds._OleCon2007))
            {
                da.Fill(dtL);
            }
            foreach (DataRow dr in dtL.Rows)
            {
                // The account is marked before its copy is inserted, one pair of statements per
                // account.
                using (OleDbCommand cmd = new OleDbCommand(Sta, FStart.Gds._OleCon2007))//апдейт счетов
                {
                    cmd.Parameters.Add(new OleDbParameter("?a", OleDbType.BigInt)); cmd.Parameters["?a"].Value = Convert.ToInt32(dr["Id_account"]);
                    cmd.ExecuteNonQuery();
                }
                using (OleDbCommand cmd = new OleDbCommand(Ins, FStart.Gds._OleCon2007))// вставка счетов
                {
                    cmd.Parameters.Add(new OleDbParameter("?a", OleDbType.BigInt));
                    cmd.Parameters.Add(new OleDbParameter("?b", OleDbType.BigInt));
                    cmd.Parameters.Add(new OleDbParameter("?c", OleDbType.VarChar));
                    cmd.Parameters.Add(new OleDbParameter("?d", System.Data.OleDb.OleDbType.Char, 10));
                    cmd.Parameters["?a"].Value = _Id_BpNew;
                    cmd.Parameters["?b"].Value = Convert.ToInt32(dr["ID_Tofk"]);
                    cmd.Parameters["?c"].Value = dr["NUM_ACCOUNT"].ToString().Trim();
                    cmd.Parameters["?d"].Value = System.DateTime.Parse(dr["date_load"].ToString()).ToString("d", CultureInfo.CreateSpecificCulture("en-US"));
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Ids handed from an Update or Add helper to the EditLicChet variant that follows it;
        /// AnalizTOFK stores TOFK ids in the same two fields.
        /// </summary>
        Int32 _Id_BpOld = 0; Int32 _Id_BpNew = 0;

        /// <summary>
        /// Marks one SPR_Bp row 'D' by its Id_bp, counts it, and returns that id so EditLicChet can
        /// find the accounts still pointing at it.
        /// </summary>
        private void UpdateBp(DataRow dr, out Int32 Pid)
        {
            string str = " Update  SPR_Bp Set  SIGN_DELETE = 'D' ";
            str += " Where  Id_Bp = " + Convert.ToInt32(dr["Id_bp"]) + "";
            using (OleDbCommand cmd = new OleDbCommand(str, FStart.Gds._OleCon2007))
            {
                cmd.ExecuteNonQuery();
            }
            _KolRecLoad += 1;
            Pid = Convert.ToInt32(dr["Id_bp"]);
        }

        /// <summary>
        /// Sets Prizn to 1 on a staged row, which removes it from the Prizn 0 queries in AnalizBP
        /// and AnalizBPTemp.
        /// </summary>
        private void DelBp(int Pid)
        {
            string str = " Update  SPR_Bp_Tmp Set  PRizn = '1' ";
            str += " Where  Id_Bp = " + Pid + "";
            using (OleDbCommand cmd = new OleDbCommand(str, FStart.Gds._OleCon2007))
            {
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Inserts a 'W' SPR_BP row from the staging reader's current row and returns the largest
        /// ID_bp as the new row's id; that id is right only as long as each insert gets a higher id
        /// than every existing row.
        /// </summary>
        public void AddBp(OleDbDataReader rr, out Int32 Pid)
        {
            Pid = 0;
            string str = "INSERT INTO SPR_BP";
            str += "( Code_BP,F_name_bp,S_name_bp,sign_delete,date_load) ";
            str += " VALUES (?,?,?,'W',?)";
            using (OleDbCommand cmd = new OleDbCommand(str, FStart.Gds._OleCon2007))
            {
                cmd.Parameters.Add(new OleDbParameter("?a", OleDbType.VarChar));
                cmd.Parameters.Add(new OleDbParameter("?b", OleDbType.VarChar));
                cmd.Parameters.Add(new OleDbParameter("?c", OleDbType.VarChar));
                cmd.Parameters.Add(new OleDbParameter("?d", System.Data.OleDb.OleDbType.Char, 10));
                cmd.Parameters["?a"].Value = rr["Code_bp"].ToString().Trim();
                cmd.Parameters["?b"].Value = rr["F_name_bp"].ToString().Trim();
                cmd.Parameters["?c"].Value = rr["s_name_bp"].ToString().Trim();
                // The staged date_load is parsed back and written as an en-US short date into the
                // 10-character parameter.
                cmd.Parameters["?d"].Value = System.DateTime.Parse(rr["date_load"].ToString()).ToString("d", CultureInfo.CreateSpecificCulture("en-US"));
                _KolRecLoad += 1;
                cmd.ExecuteNonQuery();
            }
            str = "Select max(ID_bp) as Id_bp From SPR_BP";
            using (OleDbCommand cmd = new OleDbCommand(str, FStart.Gds._OleCon2007))
            {
                OleDbDataReader r = cmd.ExecuteReader();
                while (r.Read())
                {
                    Pid = Convert.ToInt32(r["Id_bp"]);
                }
                r.Close();
            }
        }

        /// <summary>
        /// Repeats the first half of AnalizBP on a freshly loaded snapshot of active SPR_BP rows,
        /// without the second pass that retires missing codes. A code whose active row already
        /// carries the staged names is skipped, as is one whose file date is older than the stored
        /// one.
        /// </summary>
        public void AnalizBPTemp()  //проверка справочника
        {
            DataTable dtL = new DataTable();
            string str = " Select Id_bp,Code_BP,F_name_bp,S_name_bp,sign_delete,date_load from SPR_BP ";
            str += " Where sign_delete = 'W'";
            using (OleDbDataAdapter da = new OleDbDataAdapter(str, FStart.Gds._OleCon2007))
            {

                dtL.Rows.Clear(); da.Fill(dtL); dtL.PrimaryKey = new DataColumn[1] { dtL.Columns["Code_BP"] };
            }
            str = " Select Code_BP,F_name_bp,S_name_bp,sign_delete,date_load from SPR_BP_tmp";
            str += " Where  Prizn ='0'";
            using (OleDbCommand cmd = new OleDbCommand(str, FStart.Gds._OleCon2007))
            {
                OleDbDataReader rr = cmd.ExecuteReader();
                while (rr.Read())
                {
                    DataRow drr = dtL.Rows.Find(rr["Code_BP"].ToString().Trim());
                    if (drr == null)
                    {
                        AddBp(rr, out _Id_BpNew);
                    }
                    else
                    {
                        if (Convert.ToDateTime(rr["date_load"]) >= Convert.ToDateTime(drr["date_load"]))
                        {
                            if (rr["F_name_bp"].ToString().Trim() == drr["F_name_bp"].ToString().Trim() &&
                                rr["s_name_bp"].ToString().Trim() == drr["s_name_bp"].ToString().Trim()) { continue; }
                            //дата коректна обновляем БП проверяем   версию						
                            //существующий элемент справочника помечаем как не действующий
                            UpdateBp(drr, out _Id_BpOld);
                            AddBp(rr, out _Id_BpNew);
                            //добавляем новый элемент в справочник
                            //используем в лицевых счетах новый id  _Id_Bp для загружаемого кода БП
                            //ставим пометку на удаление старым счетам
                            EditLicChet();
                        }
                        else
                        {  // не правильный файл по дате
                            continue;
                        }
                    }
                }
                rr.Close();
            }
        }

        /// <summary>
        /// Imports TOFK entries: SelectTOFK stages TFST lines and checks for repeated codes,
        /// AnalizTOFK applies them, SelectTOFK9500 looks up one fixed code, and UpdateGlava runs
        /// only when that lookup found a row. Unlike ReadBP and ReadVE, there is no TO header
        /// check.
        /// </summary>
        public void ReadTF(ProgressBar Lpb, TextBox Ptb)
        {
            Ppb = Lpb; Ltb = Ptb;
            Ppb.Minimum = 0; Ppb.Maximum = 6;
            Ppb.Value += 1; Ppb.Refresh();
            SelectTOFK();
            // When SelectTOFK has found a repeated code, _ERROR is -1 and the import stops before
            // anything reaches SPR_TOFK.
            if (_ERROR == -1) return;
            Ppb.Value += 1; Ppb.Refresh();
            AnalizTOFK();
            Ppb.Value += 1; Ppb.Refresh();
            SelectTOFK9500();
            Ppb.Value += 1; Ppb.Refresh();
            // _Return comes from SelectTOFK9500, which runs after AnalizTOFK so that it sees any
            // TOFK rows just inserted.
            if (_Return != -1) UpdateGlava();
            Ppb.Value = 0; Ppb.Refresh();
        }

        /// <summary>
        /// Rebuilds SPR_TOFK_TMP from every TFST line, with no glava filter: Words[3] is the code,
        /// Words[4] and Words[5] the names, and Words[11] the load date read as dd.MM.yyyy. It then
        /// walks the codes in sorted order and reports each repeat; a code present three times
        /// gives two messages. Repeats are only reported through _ERROR = -1, not removed.
        /// </summary>
        public void SelectTOFK()
        {
            _Return = 0;
            string str = "delete from SPR_TOFK_TMP";
            using (OleDbCommand cmd = new OleDbCommand(str, FStart.Gds._OleCon2007))
            {
                cmd.ExecuteNonQuery();
            }
            str = "INSERT INTO SPR_TOFK_TMP";
            str += "( Code_TOFK,F_name_TOFK,S_name_TOFK,sign_delete,date_load) ";
            str += " VALUES (?,?,?,'W',?)";
            using (OleDbCommand cmd = new OleDbCommand(str, FStart.Gds._OleCon2007))
            {
                cmd.Parameters.Add(new OleDbParameter("?a", OleDbType.VarChar));
                cmd.Parameters.Add(new OleDbParameter("?b", OleDbType.VarChar));
                cmd.Parameters.Add(new OleDbParameter("?c", OleDbType.VarChar));
                cmd.Parameters.Add(new OleDbParameter("?d", System.Data.OleDb.OleDbType.Char, 10));
                string LLine;
                StreamReader LsR = new StreamReader(_PUTH, System.Text.Encoding.Default);
                while (!LsR.EndOfStream)
                {
                    _KolRec += 1;
                    LLine = LsR.ReadLine();
                    string[] Words = LLine.Split('|');
                    if (Words[0] == "TFST")
                    {
                        cmd.Parameters["?a"].Value = Words[3].ToString().Trim();
                        cmd.Parameters["?b"].Value = Words[4].ToString().Trim();
                        cmd.Parameters["?c"].Value = Words[5].ToString().Trim();
                        InfoDD = new DateTime(Convert.ToInt16(Words[11].ToString().Substring(6, 4)), Convert.ToInt16(Words[11].ToString().Substring(3, 2)), Convert.ToInt16(Words[11].ToString().Substring(0, 2)));
                        cmd.Parameters["?d"].Value = InfoDD.ToString("d", CultureInfo.CreateSpecificCulture("en-US"));
                        cmd.ExecuteNonQuery();
                    }
                }
                LsR.Close();
                //проверка для дублирования кодов ТОФК
                str = "Select Code_TOFK  From SPR_TOFK_TMP";
                str += " Order by Code_TOFK ";
                using (OleDbCommand cmdd = new OleDbCommand(str, FStart.Gds._OleCon2007))
                {
                    OleDbDataReader rr = cmdd.ExecuteReader();
                    string L = "";
                    while (rr.Read())
                    {
                        // Sorted order puts equal codes next to each other, so comparing with the
                        // previous code finds every repeat.
                        if (L == rr["Code_TOFK"].ToString().Trim())
                        {
                            _Ierr += 1;
                            _MacError[_Ierr] = "Некорректный справочник.Дублирование кода ТОФК - " + L;
                            Ltb.Lines = _MacError;
                            Ltb.Refresh();
                            _ERROR = -1;
                        }
                        else L = rr["Code_TOFK"].ToString().Trim();
                    }
                    rr.Close();
                }
            }
        }

        /// <summary>
        /// Same comparison as AnalizBP, applied to TOFK entries over all staged rows: new codes are
        /// inserted, and changed names with a file date not earlier than the stored one create a
        /// new version and move accounts through EditLicChetTOFK. Codes absent from the file stay
        /// active.
        /// </summary>
        public void AnalizTOFK()
        {
            DataTable dtL = new DataTable();
            string str = " Select Id_TOFK,Code_TOFK,F_name_TOFK,S_name_TOFK,sign_delete,date_load from SPR_TOFK ";
            str += " Where sign_delete = 'W'";
            using (OleDbDataAdapter da = new OleDbDataAdapter(str, FStart.Gds._OleCon2007))
            {

                // Setting the key on Code_TOFK throws if two active rows share a code.
                dtL.Rows.Clear(); da.Fill(dtL); dtL.PrimaryKey = new DataColumn[1] { dtL.Columns["Code_TOFK"] };
            }
            str = "Select Code_TOFK,F_name_TOFK,S_name_TOFK,sign_delete,date_load from SPR_TOFK_tmp";
            using (OleDbCommand cmd = new OleDbCommand(str, FStart.Gds._OleCon2007))
            {
                OleDbDataReader rr = cmd.ExecuteReader();
                while (rr.Read())
                {
                    DataRow drr = dtL.Rows.Find(rr["Code_TOFK"].ToString().Trim());
                    if (drr == null)
                    {
                        AddTOFK(rr, out _Id_BpNew);
                    }
                    else
                    {
                        if (Convert.ToDateTime(rr["date_load"]) >= Convert.ToDateTime(drr["date_load"]))
                        {
                            if (rr["F_name_TOFK"].ToString().Trim() == drr["F_name_TOFK"].ToString().Trim() &&
                                rr["s_name_TOFK"].ToString().Trim() == drr["s_name_TOFK"].ToString().Trim()) { continue; }
                            //дата коректна обновляем ТОФК проверяем   версию						
                            //существующий элемент справочника помечаем как не действующий
                            UpdateTOFK(drr, out _Id_BpOld);
                            // The TOFK ids pass through _Id_BpOld and _Id_BpNew, which
                            // EditLicChetTOFK reads, so UpdateTOFK, AddTOFK and EditLicChetTOFK
                            // must run in this order.
                            AddTOFK(rr, out _Id_BpNew);
                            //добавляем новый элемент в справочник
                            //ставим пометку на удаление старым счетам
                            EditLicChetTOFK();
                        }
                        else
                        {  // не правильный файл по дате
                            continue;
                        }
                    }
                }
                rr.Close();
            }
        }

        /// <summary>
        /// Marks one SPR_TOFK row 'D', counts it, and returns its id for EditLicChetTOFK.
        /// </summary>
        private void UpdateTOFK(DataRow dr, out Int32 Pid)
        {
            string str = " Update  SPR_TOFK Set  SIGN_DELETE = 'D' ";
            str += " Where  Id_TOFK = " + Convert.ToInt32(dr["Id_TOFK"]) + "";
            using (OleDbCommand cmd = new OleDbCommand(str, FStart.Gds._OleCon2007))
            {
                cmd.ExecuteNonQuery();
            }
            _KolRecLoad += 1;
            Pid = Convert.ToInt32(dr["Id_TOFK"]);
        }

        /// <summary>
        /// Inserts a 'W' SPR_TOFK row from the staging reader and returns the largest ID_TOFK as
        /// its id, relying like AddBp on new ids being the highest. The date parameter is VarChar
        /// rather than Char but receives the same en-US short date.
        /// </summary>
        public void AddTOFK(OleDbDataReader rr, out Int32 Pid)
        {
            Pid = 0;
            string str = "INSERT INTO SPR_TOFK";
            str += "( Code_TOFK,F_name_TOFK,S_name_TOFK,sign_delete,date_load) ";
            str += " VALUES (?,?,?,'W',?)";
            using (OleDbCommand cmd = new OleDbCommand(str, FStart.Gds._OleCon2007))
            {
                cmd.Parameters.Add(new OleDbParameter("?a", OleDbType.VarChar));
                cmd.Parameters.Add(new OleDbParameter("?b", OleDbType.VarChar));
                cmd.Parameters.Add(new OleDbParameter("?c", OleDbType.VarChar));
                cmd.Parameters.Add(new OleDbParameter("?d", System.Data.OleDb.OleDbType.VarChar, 10));
                cmd.Parameters["?a"].Value = rr["Code_TOFK"].ToString().Trim();
                cmd.Parameters["?b"].Value = rr["F_name_TOFK"].ToString().Trim();
                cmd.Parameters["?c"].Value = rr["s_name_TOFK"].ToString().Trim();
                cmd.Parameters["?d"].Value = System.DateTime.Parse(rr["date_load"].ToString()).ToString("d", CultureInfo.CreateSpecificCulture("en-US"));
                cmd.ExecuteNonQuery();
                _KolRecLoad += 1;
            }
            str = "Select max(ID_TOFK) as Id_TOFK From SPR_TOFK";
            using (OleDbCommand cmd = new OleDbCommand(str, FStart.Gds._OleCon2007))
            {
                OleDbDataReader r = cmd.ExecuteReader();
                while (r.Read())
                {
                    Pid = Convert.ToInt32(r["Id_TOFK"]);
                }
                r.Close();
            }
        }

        /// <summary>
        /// Looks for an active TOFK with code 9500; with a match, _ID_TOFK ends up with the last
        /// matching id and _Return stays 0, while no match sets _Return to -1 and leaves _ID_TOFK
        /// unchanged.
        /// </summary>
        public void SelectTOFK9500()
        {
            _Return = 0;
            string str = " Select  Id_TOFK from  SPR_TOFK  ";
            str += " Where  Code_TOFK ='9500'  and SIGN_DELETE = 'W'";
            using (OleDbCommand cmd = new OleDbCommand(str, FStart.Gds._OleCon2007))
            {
                OleDbDataReader rr = cmd.ExecuteReader();
                if (rr.HasRows)
                {
                    while (rr.Read())
                    {
                        _ID_TOFK = Convert.ToInt32(rr["Id_TOFK"]);
                        _Return = 0;
                    }
                }
                else _Return = -1;
                rr.Close();
            }
        }

        /// <summary>
        /// Writes _ID_TOFK into both TOFK columns of SPR_Glava_main; the statement has no Where
        /// clause, so every row of that table gets the same values.
        /// </summary>
        public void UpdateGlava()
        {
            string st;
            st = " Update  SPR_Glava_main Set  Id_Tofk_GRBS = " + _ID_TOFK + "";
            st += ", Id_Tofk_BP_val =" + _ID_TOFK + "";
            using (OleDbCommand cmd11 = new OleDbCommand(st, FStart.Gds._OleCon2007))
            {
                cmd11.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// TOFK counterpart of EditLicChet: each active account with TOFK id _Id_BpOld is marked
        /// 'D' and re-inserted with TOFK id _Id_BpNew, keeping its BP id, number and date.
        /// </summary>
        private void EditLicChetTOFK()
        {
            DataTable dtL = new DataTable(); //таблица со счетами
            string str = " Select ID_ACCOUNT,ID_BP,ID_TOFK,NUM_ACCOUNT,Date_load From   SPR_Account    ";
            str += " Where  SIGN_DELETE = 'W' and ID_TOFK = " + _Id_BpOld + "";
            ////апдейт
            string Sta = " Update  SPR_Account Set  SIGN_DELETE = 'D' ";
            Sta += " Where  Id_Account = ? ";
            ///инсерт
            string Ins = "INSERT INTO SPR_Account";
            Ins += "( ID_BP,ID_TOFK,NUM_ACCOUNT,sign_delete,date_load) ";
            Ins += " VALUES (?,?,?,'W',?)";
            using (OleDbDataAdapter da = new OleDbDataAdapter(str, FStart.Gds._OleCon2007))
            {
                da.Fill(dtL);
            }
            foreach (DataRow dr in dtL.Rows)
            {
                using (OleDbCommand cmd = new OleDbCommand(Sta, FStart.Gds._OleCon2007))//апдейт счетов
                {
                    cmd.Parameters.Add(new OleDbParameter("?a", OleDbType.BigInt)); cmd.Parameters["?a"].Value = Convert.ToInt32(dr["Id_account"]);
                    cmd.ExecuteNonQuery();
                }
                using (OleDbCommand cmd = new OleDbCommand(Ins, FStart.Gds._OleCon2007))// вставка счетов
                {
                    cmd.Parameters.Add(new OleDbParameter("?a", OleDbType.BigInt));
                    cmd.Parameters.Add(new OleDbParameter("?b", OleDbType.BigInt));
                    cmd.Parameters.Add(new OleDbParameter("?c", OleDbType.VarChar));
                    cmd.Parameters.Add(new OleDbParameter("?d", System.Data.OleDb.OleDbType.Char, 10));
                    cmd.Parameters["?a"].Value = Convert.ToInt32(dr["ID_BP"]);
                    cmd.Parameters["?b"].Value = _Id_BpNew;
                    cmd.Parameters["?c"].Value = dr["NUM_ACCOUNT"].ToString().Trim();
                    // Prints the stored date text to the debug output before it is parsed again.
                    System.Diagnostics.Debug.WriteLine(dr["date_load"].ToString());
                    cmd.Parameters["?d"].Value = System.DateTime.Parse(dr["date_load"].ToString()).ToString("d", CultureInfo.CreateSpecificCulture("en-US"));
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Imports BP entries from VERL lines into the same SPR_BP table that ReadBP fills: a
        /// header pass checks the glava code and counts lines, SelectEV stages rows and checks for
        /// repeated codes, and AnalizEV applies the changes only when no repeat was found.
        /// </summary>
        public void ReadVE(ProgressBar Lpb, TextBox Ptb)
        {
            Ppb = Lpb; Ltb = Ptb;
            Ppb.Minimum = 0; Ppb.Maximum = 4;
            string LLine;
            StreamReader LsR = new StreamReader(_PUTH, System.Text.Encoding.Default);
            Ppb.Value += 1;
            while (!LsR.EndOfStream)
            {
                Ppb.Refresh();
                _KolRec += 1;
                LLine = LsR.ReadLine();
                string[] Words = LLine.Split('|');
                if (Words[0] == "TO")
                {
                    if (Words[1] != "1") continue;
                    if (Words[2] != ("00" + FStart.GGlava._Code_Glava))
                    {
                        _ERROR = -1;
                        MessageBox.Show("Неверен код главы", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        Ppb.Value = 0;
                        return;
                    }
                }
            }
            LsR.Close();
            Ppb.Value += 1;
            SelectEV();
            // A repeated code found by SelectEV stops the import before SPR_BP is changed.
            if (_ERROR == -1) return;
            Ppb.Value += 1;
            AnalizEV();
            Ppb.Value = 0;
        }

        /// <summary>
        /// Rebuilds SPR_BP_TMP, the staging table SelectBP also uses, from VERL lines whose
        /// Words[7] is 00000 or the prefixed glava code, taking the load date from Words[18]. Prizn
        /// and Date_T get no values here. Repeated codes are reported and set _ERROR to -1 instead
        /// of being reduced to one row.
        /// </summary>
        public void SelectEV()
        {
            _ERROR = 0;
            string str = "delete from SPR_BP_TMP";
            using (OleDbCommand cmd = new OleDbCommand(str, FStart.Gds._OleCon2007))
            {
                cmd.ExecuteNonQuery();
            }
            str = "INSERT INTO SPR_BP_TMP";
            str += "( Code_BP,F_name_bp,S_name_bp,sign_delete,date_load) ";
            str += " VALUES (?,?,?,'W',?)";
            using (OleDbCommand cmd = new OleDbCommand(str, FStart.Gds._OleCon2007))
            {
                cmd.Parameters.Add(new OleDbParameter("?a", OleDbType.VarChar)); cmd.Parameters.Add(new OleDbParameter("?b", OleDbType.VarChar)); cmd.Parameters.Add(new OleDbParameter("?c", OleDbType.VarChar)); cmd.Parameters.Add(new OleDbParameter("?d", System.Data.OleDb.OleDbType.Char, 10));
                string LLine;
                StreamReader LsR = new StreamReader(_PUTH, System.Text.Encoding.Default);
                while (!LsR.EndOfStream)
                {
                    LLine = LsR.ReadLine();
                    string[] Words = LLine.Split('|');
                    if (Words[0] == "VERL")
                    {
                        if (Words[7] == "00000" || Words[7] == ("00" + FStart.GGlava._Code_Glava))
                        {
                            cmd.Parameters["?a"].Value = Words[2].ToString().Trim();
                            cmd.Parameters["?b"].Value = Words[3].ToString().Trim();
                            cmd.Parameters["?c"].Value = Words[4].ToString().Trim();
                            // Same positional dd.MM.yyyy parse as in SelectBP: day, month and year
                            // are cut out of fixed character ranges.
                            InfoDD = new DateTime(Convert.ToInt16(Words[18].ToString().Substring(6, 4)), Convert.ToInt16(Words[18].ToString().Substring(3, 2)), Convert.ToInt16(Words[18].ToString().Substring(0, 2)));
                            cmd.Parameters["?d"].Value = InfoDD.ToString("d", CultureInfo.CreateSpecificCulture("en-US"));
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
                LsR.Close();
            }
            ////проверка дубликатов
            str = "Select Code_BP  From SPR_BP_TMP";
            str += " Order by Code_BP ";
            using (OleDbCommand cmd = new OleDbCommand(str, FStart.Gds._OleCon2007))
            {
                OleDbDataReader rr = cmd.ExecuteReader();
                string L = "";
                while (rr.Read())
                {
                    // Codes are sorted, so a code equal to the previous one is a repeat; each
                    // extra occurrence adds one message.
                    if (L == rr["Code_BP"].ToString().Trim())
                    {
                        _Ierr += 1;
                        _MacError[_Ierr] = "Некорректный справочник.Дублирование кода БП - " + L;
                        Ltb.Lines = _MacError;
                        Ltb.Refresh();
                        _ERROR = -1;
                    }
                    else L = rr["Code_BP"].ToString().Trim();
                }
                rr.Close();
            }
        }


        /// <summary>
        /// Same logic as the first half of AnalizBP, but it reads every staged row with no Prizn
        /// filter and uses AddEV, UpdateEV and EditLicChet_EV; codes absent from the file stay
        /// active.
        /// </summary>
        public void AnalizEV()  //проверка справочника
        {
            DataTable dtL = new DataTable();
            string str = " Select Id_bp,Code_BP,F_name_bp,S_name_bp,sign_delete,date_load from SPR_BP ";
            str += " Where sign_delete = 'W'";
            using (OleDbDataAdapter da = new OleDbDataAdapter(str, FStart.Gds._OleCon2007))
            {
                dtL.Rows.Clear(); da.Fill(dtL); dtL.PrimaryKey = new DataColumn[1] { dtL.Columns["Code_BP"] };
            }
            str = "Select Code_BP,F_name_bp,S_name_bp,sign_delete,date_load from SPR_BP_tmp";
            using (OleDbCommand cmd = new OleDbCommand(str, FStart.Gds._OleCon2007))
            {
                OleDbDataReader rr = cmd.ExecuteReader();
                while (rr.Read())
                {
                    DataRow drr = dtL.Rows.Find(rr["Code_BP"].ToString().Trim());
                    if (drr == null)
                    {
                        AddEV(rr, out _Id_BpNew);
                    }
                    else
                    {
                        if (Convert.ToDateTime(rr["date_load"]) >= Convert.ToDateTime(drr["date_load"]))
                        {
                            if (rr["F_name_bp"].ToString().Trim() == drr["F_name_bp"].ToString().Trim() &&
                                rr["s_name_bp"].ToString().Trim() == drr["s_name_bp"].ToString().Trim()) { continue; }
                            //дата коректна обновляем БП проверяем   версию						
                            //существующий элемент справочника помечаем как не действующий
                            UpdateEV(drr, out _Id_BpOld);
                            // UpdateEV has just set _Id_BpOld and AddEV sets _Id_BpNew, both read
                            // by EditLicChet_EV, so the order of these three calls matters.
                            AddEV(rr, out _Id_BpNew);
                            //добавляем новый элемент в справочник
                            //используем в лицевых счетах новый id  _Id_Bp для загружаемого кода БП
                            //ставим пометку на удаление старым счетам
                            EditLicChet_EV();
                        }
                        else
                        {  // не правильный файл по дате
                            continue;
                        }
                    }
                }
                rr.Close();
            }
        }

        /// <summary>
        /// Same as EditLicChet: each active account of _Id_BpOld is marked 'D' and re-inserted with
        /// _Id_BpNew, keeping its TOFK id, number and date.
        /// </summary>
        private void EditLicChet_EV()
        {
            DataTable dtL = new DataTable(); //таблица со счетами
            string str = " Select ID_ACCOUNT,ID_BP,ID_TOFK,NUM_ACCOUNT,Date_load From   SPR_Account    ";
            str += " Where  SIGN_DELETE = 'W' and ID_BP = " + _Id_BpOld + "";
            ////апдейт
            string Sta = " Update  SPR_Account Set  SIGN_DELETE = 'D' ";
            Sta += " Where  Id_Account = ? ";
            ///инсерт
            string Ins = "INSERT INTO SPR_Account";
            Ins += "( ID_BP,ID_TOFK,NUM_ACCOUNT,sign_delete,date_load) ";
            Ins += " VALUES (?,?,?,'W',?)";
            using (OleDbDataAdapter da = new OleDbDataAdapter(str, FStart.Gds._OleCon2007))
            {
                da.Fill(dtL);
            }
            foreach (DataRow dr in dtL.Rows)
            {
                using (OleDbCommand cmd = new OleDbCommand(Sta, FStart.Gds._OleCon2007))//апдейт счетов
                {
                    cmd.Parameters.Add(new OleDbParameter("?a", OleDbType.BigInt)); cmd.Parameters["?a"].Value = Convert.ToInt32(dr["Id_account"]);
                    cmd.ExecuteNonQuery();
                }
                using (OleDbCommand cmd = new OleDbCommand(Ins, FStart.Gds._OleCon2007))// вставка счетов
                {
                    cmd.Parameters.Add(new OleDbParameter("?a", OleDbType.BigInt));
                    cmd.Parameters.Add(new OleDbParameter("?b", OleDbType.BigInt));
                    cmd.Parameters.Add(new OleDbParameter("?c", OleDbType.VarChar));
                    cmd.Parameters.Add(new OleDbParameter("?d", System.Data.OleDb.OleDbType.Char, 10));
                    cmd.Parameters["?a"].Value = _Id_BpNew;
                    cmd.Parameters["?b"].Value = Convert.ToInt32(dr["ID_Tofk"]);
                    cmd.Parameters["?c"].Value = dr["NUM_ACCOUNT"].ToString().Trim();
                    cmd.Parameters["?d"].Value = System.DateTime.Parse(dr["date_load"].ToString()).ToString("d", CultureInfo.CreateSpecificCulture("en-US"));
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Same as UpdateBp, marking the SPR_Bp row 'D' and returning its id, except that it does
        /// not add to _KolRecLoad.
        /// </summary>
        private void UpdateEV(DataRow dr, out Int32 Pid)
        {
            string str = " Update  SPR_Bp Set  SIGN_DELETE = 'D' ";
            str += " Where  Id_Bp = " + Convert.ToInt32(dr["Id_bp"]) + "";
            using (OleDbCommand cmd = new OleDbCommand(str, FStart.Gds._OleCon2007))
            {
                cmd.ExecuteNonQuery();
            }

            Pid = Convert.ToInt32(dr["Id_bp"]);
        }

        /// <summary>
        /// Same as AddBp: inserts the staged row into SPR_BP and returns the largest ID_bp as the
        /// new id; here the counter is raised after the insert has run.
        /// </summary>
        public void AddEV(OleDbDataReader rr, out Int32 Pid)
        {
            Pid = 0;
            string str = "INSERT INTO SPR_BP";
            str += "( Code_BP,F_name_bp,S_name_bp,sign_delete,date_load) ";
            str += " VALUES (?,?,?,'W',?)";
            using (OleDbCommand cmd = new OleDbCommand(str, FStart.Gds._OleCon2007))
            {
                cmd.Parameters.Add(new OleDbParameter("?a", OleDbType.VarChar)); cmd.Parameters.Add(new OleDbParameter("?b", OleDbType.VarChar)); cmd.Parameters.Add(new OleDbParameter("?c", OleDbType.VarChar)); cmd.Parameters.Add(new OleDbParameter("?d", System.Data.OleDb.OleDbType.Char, 10));
                cmd.Parameters["?a"].Value = rr["Code_bp"].ToString().Trim();
                cmd.Parameters["?b"].Value = rr["F_name_bp"].ToString().Trim();
                cmd.Parameters["?c"].Value = rr["s_name_bp"].ToString().Trim();
                cmd.Parameters["?d"].Value = System.DateTime.Parse(rr["date_load"].ToString()).ToString("d", CultureInfo.CreateSpecificCulture("en-US"));
                cmd.ExecuteNonQuery();
                _KolRecLoad += 1;
            }
            str = "Select max(ID_bp) as Id_bp From SPR_BP";
            using (OleDbCommand cmd = new OleDbCommand(str, FStart.Gds._OleCon2007))
            {
                OleDbDataReader r = cmd.ExecuteReader();
                while (r.Read())
                {
                    Pid = Convert.ToInt32(r["Id_bp"]);
                }
                r.Close();
            }
        }
    }
}
