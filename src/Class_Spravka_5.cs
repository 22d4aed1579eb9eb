/*
 * Keeps one document in memory and moves it to and from an OleDb database through the shared
 * connection FStart.Gds._OleCon2007: a header row in SPRAVKA_5_INFO plus child rows in
 * SPRAVKA_5_ROW_BA, SPRAVKA_5_ROW_LBO and SPRAVKA_5_ROW_IST, all keyed by ID_SPRAVKA. Read first
 * refuses a record locked by another user, then fills the public fields and the three row lists,
 * and locks a status 1 record that is opened for editing for the current user. Write inserts the
 * header when ID_SPRAVKA is -1 and updates it otherwise, locks it, then replaces all child rows
 * inside one transaction. Print re-reads the record view-only, rolls the rows up into code-level
 * subtotals named from lookup tables, and shows a FastReport template with a CRC of the stored
 * data. The status methods rewrite ID_STATUS and DATE_CHANGE_STATUS directly in the table, while
 * IsLock, RecordLock and CheckStatus read or set the lock and status columns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace RR
{
    public class Class_Spravka_5
    {
        /// <summary>
        /// Visible document number, separate from the ID_SPRAVKA key; Insert assigns it as the
        /// largest stored NUM_SPRAVKA plus one, and Read reloads it.
        /// </summary>
        public int NUM_SPRAVKA;
        /// <summary>
        /// Workflow state as stored in SPRAVKA_5_INFO: Conform moves it from 1 to 2, Unload from 2
        /// to 3, Confirm sets 4, Annual sets 5 and Respond returns the table to 1; Read opens only
        /// status 1 for editing.
        /// </summary>
        public int ID_STATUS;
        public string NAME_STATUS;
        public int ID_BP;
        /// <summary>
        /// Filled by Read from the header; Insert does not write this field but takes the code from
        /// FStart.GGlava._Code_Glava instead.
        /// </summary>
        public string CODE_GLAVA;
        public string CODE_DEP;
        public string NAME_DEP;
        public DateTime DATE_CREATE;
        public DateTime DATE_FORPRINT;
        public DateTime? DATE_CHANGE_STATUS;
        /// <summary>
        /// Insert writes FStart.GUser._Fio and _Dolg into both the creator and the changer columns,
        /// and Update writes them into the changer columns, so these four fields are filled by Read
        /// and never sent back.
        /// </summary>
        public string FIO_EXECUTOR_CREATE;
        public string POST_EXECUTOR_CREATE;
        /// <summary>
        /// The two chief pairs are written by Insert and Update from these fields, set by Conform
        /// from its SpravkaConform_PodLica argument, and blanked in the table by Respond.
        /// </summary>
        public string FIO_CHIEF;
        public string POST_CHIEF;
        public string FIO_MAIN_CHIEF;
        public string POST_MAIN_CHIEF;
        public string FIO_EXECUTOR_CHANGE;
        public string POST_EXECUTOR_CHANGE;
        public string CODE_VIDIZM;
        public string NAME_VIDIZM;
        public string OSNOVANIE;
        public string NUM_OSNOVANIE;
        public string CODE_QUESTION;
        public string NAME_QUESTION;
        public string CODE_DOP_INFO;
        public string NAME_DOP_INFO;
        /// <summary>
        /// Yearly section totals are stored in the header exactly as set here; nothing in this
        /// class sums the row lists into them before Insert or Update writes them.
        /// </summary>
        public decimal BA_ITOGO_YEAR1;
        public decimal BA_ITOGO_YEAR2;
        public decimal BA_ITOGO_YEAR3;
        public decimal LBO_ITOGO_YEAR1;
        public decimal LBO_ITOGO_YEAR2;
        public decimal LBO_ITOGO_YEAR3;
        public decimal IST_ITOGO_YEAR1;
        public decimal IST_ITOGO_YEAR2;
        public decimal IST_ITOGO_YEAR3;
        public string COMMENT;

        // добавить текстовый параметр запроса
        private static void AddText(OleDbCommand _cmd, object _value)
        {
            // Every parameter goes in as text, and null is sent as an empty string; the name "?"
            // carries no meaning because OleDb binds parameters by position, so the calls must
            // follow the order of the ? marks in the SQL.
            _cmd.Parameters.AddWithValue("?", _value == null ? "" : _value.ToString());
        }

        // алгоритм контрольного числа
        // для контроля целостности данных
        // используется алгоритм вычисления crc 
        // находятся все шапка справки, строки расходов 1, 2, 3 уровней, источники
        // и все поля подсчитываются в одну строку
        // после этого вычисляется crc 16 битное
        public int MakeKsSpravka()
        {
            // Builds one string from the stored header, the grouped rows of the three sections and
            // their sums, then hashes it; it reads the database, not the fields, so the result
            // reflects what is stored, and Print calls it after Read.
            string _str = "";
            string _query = "SELECT * FROM SPRAVKA_5_INFO WHERE ID_SPRAVKA = " + ID_SPRAVKA.ToString();
            OleDbCommand ocmd = new OleDbCommand(_query, FStart.Gds._OleCon2007);
            OleDbDataReader r = ocmd.ExecuteReader();
            while (r.Read())
            {
                // The first field is assigned rather than appended, so _str starts from this
                // header row; DBNull values become empty strings through ToString.
                _str = r["CODE_GLAVA"].ToString();
                _str += ((DateTime)r["DATE_FORPRINT"]).ToString("yyyy-MM-dd");
                _str += r["CURRENT_YEAR"].ToString();
                _str += r["NUM_SPRAVKA"].ToString();
                _str += r["CODE_DEP"].ToString();
                _str += r["CODE_VIDIZM"].ToString();
                _str += r["OSNOVANIE"].ToString();
                // An absent basis date reads as DBNull, whose ToString is empty, so the date is
                // skipped instead of failing the DateTime cast; a present date adds its yyyy-MM-dd
                // form.
                if (r["DATE_OSNOVANIE"].ToString() != "")
                    _str += ((DateTime)r["DATE_OSNOVANIE"]).ToString("yyyy-MM-dd");
                _str += r["NUM_OSNOVANIE"].ToString();
                _str += r["CODE_QUESTION"].ToString();
                _str += r["CODE_DOP_INFO"].ToString();
            }
            r.Close();

            // GROUP BY with SUM merges rows that share the same codes, and ORDER BY fixes their
            // sequence, so the checksum text does not depend on how many rows hold a code or in
            // what order they were inserted.
            _query = "SELECT CODE_RAZDEL, CODE_PODRAZDEL, CODE_STATIA, CODE_VID, SUM(SUM_YEAR1) AS SUM_YEAR1, SUM(SUM_YEAR2) AS SUM_YEAR2, SUM(SUM_YEAR3) AS SUM_YEAR3 FROM SPRAVKA_5_ROW_BA WHERE ID_SPRAVKA = " + ID_SPRAVKA.ToString() + @" GROUP BY CODE_RAZDEL, CODE_PODRAZDEL, CODE_STATIA, CODE_VID ORDER BY CODE_RAZDEL, CODE_PODRAZDEL, CODE_STATIA, CODE_VID";
            ocmd = new OleDbCommand(_query, FStart.Gds._OleCon2007);
            r = ocmd.ExecuteReader();
            if (r.HasRows)
            {
                while (r.Read())
                {
                    // Razdel and podrazdel are joined with no separator, the same way Read packs
                    // them into one CODE_RAZDEL string.
                    _str += r["CODE_RAZDEL"].ToString() + r["CODE_PODRAZDEL"].ToString();
                    _str += r["CODE_STATIA"].ToString();
                    _str += r["CODE_VID"].ToString();
                    // Each sum is multiplied by 10 and printed with the current culture; for
                    // example 12.3 becomes 123.0, written with that culture's decimal separator,
                    // so the text and the checksum change with the culture and with the number of
                    // decimal places the value carries.
                    _str += (Convert.ToDecimal(r["SUM_YEAR1"]) * 10).ToString();
                    _str += (Convert.ToDecimal(r["SUM_YEAR2"]) * 10).ToString();
                    _str += (Convert.ToDecimal(r["SUM_YEAR3"]) * 10).ToString();
                }
            }
            r.Close();

            // The LBO section is folded in the same way, with CODE_KOSGU as a fifth grouping key
            // that also goes into the text.
            _query = "SELECT CODE_RAZDEL, CODE_PODRAZDEL, CODE_STATIA, CODE_VID, CODE_KOSGU, SUM(SUM_YEAR1) AS SUM_YEAR1, SUM(SUM_YEAR2) AS SUM_YEAR2, SUM(SUM_YEAR3) AS SUM_YEAR3 FROM SPRAVKA_5_ROW_LBO WHERE ID_SPRAVKA = " + ID_SPRAVKA.ToString() + @" GROUP BY CODE_RAZDEL, CODE_PODRAZDEL, CODE_STATIA, CODE_VID, CODE_KOSGU ORDER BY CODE_RAZDEL, CODE_PODRAZDEL, CODE_STATIA, CODE_VID, CODE_KOSGU";
            ocmd = new OleDbCommand(_query, FStart.Gds._OleCon2007);
            r = ocmd.ExecuteReader();
            if (r.HasRows)
            {
                while (r.Read())
                {
                    _str += r["CODE_RAZDEL"].ToString() + r["CODE_PODRAZDEL"].ToString();
                    _str += r["CODE_STATIA"].ToString();
                    _str += r["CODE_VID"].ToString();
                    _str += r["CODE_KOSGU"].ToString();
                    _str += (Convert.ToDecimal(r["SUM_YEAR1"]) * 10).ToString();
                    _str += (Convert.ToDecimal(r["SUM_YEAR2"]) * 10).ToString();
                    _str += (Convert.ToDecimal(r["SUM_YEAR3"]) * 10).ToString();
                }
            }
            r.Close();

            // Funding sources are grouped by CODE_IST alone, which gives one code and three sums
            // per source.
            _query = "SELECT CODE_IST, SUM(SUM_YEAR1) AS SUM_YEAR1, SUM(SUM_YEAR2) AS SUM_YEAR2, SUM(SUM_YEAR3) AS SUM_YEAR3 FROM SPRAVKA_5_ROW_IST WHERE ID_SPRAVKA = " + ID_SPRAVKA.ToString() + @" GROUP BY CODE_IST ORDER BY CODE_IST";
            ocmd = new OleDbCommand(_query, FStart.Gds._OleCon2007);
            r = ocmd.ExecuteReader();
            if (r.HasRows)
            {
                while (r.Read())
                {
                    _str += r["CODE_IST"].ToString();
                    _str += (Convert.ToDecimal(r["SUM_YEAR1"]) * 10).ToString();
                    _str += (Convert.ToDecimal(r["SUM_YEAR2"]) * 10).ToString();
                    _str += (Convert.ToDecimal(r["SUM_YEAR3"]) * 10).ToString();
                }
            }
            r.Close();

            // The concatenated text goes to Class_CRC16.CalcCRC16, and its int result is the check
            // number that Print passes to the report as KONTR_CHISLO.
            return Class_CRC16.CalcCRC16(_str);
        }
        // вернуть признак - справка загрузилась полностью или нет
        public bool IsFullFill = false;
        // ридонли
        public bool flgOnlyView = false;
        // загрузить данные одной справки
        public bool Read(bool aflgOnlyView)
        {
            // The argument is stored first so that it holds even when the method returns early
            // because another user holds the lock.
            flgOnlyView = aflgOnlyView;
            bool RES = false;
            #region не залочена ли запись
            // A record locked by a different user makes Read return false at once with nothing
            // loaded; IsLock itself shows the message naming that user.
            if (IsLock()) return RES;
            #endregion

            // The header is joined to the lookup tables with LEFT JOINs, so a missing status,
            // department, kind, question or extra-info entry still returns the row, with an empty
            // name.
            string _query = "SELECT Head.NUM_SPRAVKA, Head.ID_STATUS, Head.CURRENT_YEAR, Head.CODE_GLAVA, Head.CODE_DEP, Head.DATE_FORPRINT, Head.DATE_CHANGE_STATUS, Head.FIO_EXECUTOR_CREATE, Head.POST_EXECUTOR_CREATE, Head.FIO_CHIEF, Head.POST_CHIEF, Head.FIO_MAIN_CHIEF, Head.POST_MAIN_CHIEF, Head.FIO_EXECUTOR_CHANGE, Head.POST_EXECUTOR_CHANGE, Head.OSNOVANIE, Head.CODE_VIDIZM, Head.DATE_OSNOVANIE, Head.NUM_OSNOVANIE, Head.CODE_QUESTION, Head.CODE_DOP_INFO, Head.BA_ITOGO_YEAR1, Head.BA_ITOGO_YEAR2, Head.BA_ITOGO_YEAR3, Head.LBO_ITOGO_YEAR1, Head.LBO_ITOGO_YEAR2, Head.LBO_ITOGO_YEAR3, Head.IST_ITOGO_YEAR1, Head.IST_ITOGO_YEAR2, Head.IST_ITOGO_YEAR3, SPR_STATUS_SPRAVKA.NAME_STATUS, KLK_DEP.F_NAME_DEP AS NAME_DEP, KLK_VIDIZM.F_NAME_VIDIZM AS NAME_VIDIZM, KLK_QUESTION.F_NAME_QUESTION AS NAME_QUESTION, KLK_DOP_INFO.F_NAME_DOP_INFO AS NAME_DOP_INFO FROM ((((SPRAVKA_5_INFO AS Head LEFT JOIN SPR_STATUS_SPRAVKA ON Head.ID_STATUS = SPR_STATUS_SPRAVKA.ID_STATUS) LEFT JOIN KLK_DEP ON Head.CODE_DEP = KLK_DEP.CODE_DEP) LEFT JOIN KLK_VIDIZM ON Head.CODE_VIDIZM = KLK_VIDIZM.CODE_VIDIZM) LEFT JOIN KLK_QUESTION ON Head.CODE_QUESTION = KLK_QUESTION.CODE_QUESTION) LEFT JOIN KLK_DOP_INFO ON Head.CODE_DOP_INFO = KLK_DOP_INFO.CODE_DOP_INFO WHERE Head.ID_SPRAVKA=" + ID_SPRAVKA.ToString();
            OleDbCommand ocmd = new OleDbCommand(_query, FStart.Gds._OleCon2007);
            OleDbDataReader r = ocmd.ExecuteReader();
            // RES becomes true only when the header exists; without it the row queries below are
            // skipped and the fields keep their earlier values.
            if (r.HasRows)
            {
                while (r.Read())
                {
                    NUM_SPRAVKA = (int)r["NUM_SPRAVKA"];
                    ID_STATUS = (int)r["ID_STATUS"];
                    NAME_STATUS = r["NAME_STATUS"].ToString();
                    // Any status other than 1 forces view-only mode whatever the caller asked for,
                    // and the lock at the end is then skipped.
                    if (ID_STATUS != 1) flgOnlyView = true;
                    CODE_GLAVA = r["CODE_GLAVA"].ToString();
                    CURRENT_YEAR = (int)r["CURRENT_YEAR"];
                    CODE_DEP = r["CODE_DEP"].ToString();
                    NAME_DEP = r["NAME_DEP"].ToString();
                    DATE_FORPRINT = (DateTime)r["DATE_FORPRINT"];
                    FIO_EXECUTOR_CREATE = r["FIO_EXECUTOR_CREATE"].ToString();
                    POST_EXECUTOR_CREATE = r["POST_EXECUTOR_CREATE"].ToString();
                    FIO_CHIEF = r["FIO_CHIEF"].ToString();
                    POST_CHIEF = r["POST_CHIEF"].ToString();
                    FIO_MAIN_CHIEF = r["FIO_MAIN_CHIEF"].ToString();
                    POST_MAIN_CHIEF = r["POST_MAIN_CHIEF"].ToString();
                    FIO_EXECUTOR_CHANGE = r["FIO_EXECUTOR_CHANGE"].ToString();
                    POST_EXECUTOR_CHANGE = r["POST_EXECUTOR_CHANGE"].ToString();
                    CODE_VIDIZM = r["CODE_VIDIZM"].ToString();
                    NAME_VIDIZM = r["NAME_VIDIZM"].ToString();
                    OSNOVANIE = r["OSNOVANIE"].ToString();
                    // DBNull becomes an empty string through ToString, so an absent basis date
                    // maps to null instead of throwing on the cast.
                    if (r["DATE_OSNOVANIE"].ToString() != "")
                        DATE_OSNOVANIE = (DateTime)r["DATE_OSNOVANIE"];
                    else DATE_OSNOVANIE = null;
                    NUM_OSNOVANIE = r["NUM_OSNOVANIE"].ToString();
                    CODE_QUESTION = r["CODE_QUESTION"].ToString();
                    NAME_QUESTION = r["NAME_QUESTION"].ToString();
                    CODE_DOP_INFO = r["CODE_DOP_INFO"].ToString();
                    NAME_DOP_INFO = r["NAME_DOP_INFO"].ToString();
                    BA_ITOGO_YEAR1 = Convert.ToDecimal(r["BA_ITOGO_YEAR1"]);
                    BA_ITOGO_YEAR2 = Convert.ToDecimal(r["BA_ITOGO_YEAR2"]);
                    BA_ITOGO_YEAR3 = Convert.ToDecimal(r["BA_ITOGO_YEAR3"]);
                    LBO_ITOGO_YEAR1 = Convert.ToDecimal(r["LBO_ITOGO_YEAR1"]);
                    LBO_ITOGO_YEAR2 = Convert.ToDecimal(r["LBO_ITOGO_YEAR2"]);
                    LBO_ITOGO_YEAR3 = Convert.ToDecimal(r["LBO_ITOGO_YEAR3"]);
                    IST_ITOGO_YEAR1 = Convert.ToDecimal(r["IST_ITOGO_YEAR1"]);
                    IST_ITOGO_YEAR2 = Convert.ToDecimal(r["IST_ITOGO_YEAR2"]);
                    IST_ITOGO_YEAR3 = Convert.ToDecimal(r["IST_ITOGO_YEAR3"]);
                }
                r.Close();
                RES = true;
            }
            
            if (RES)
            {
                _query = "SELECT * FROM SPRAVKA_5_ROW_BA WHERE ID_SPRAVKA = " + ID_SPRAVKA.ToString();
                ocmd = new OleDbCommand(_query, FStart.Gds._OleCon2007);
                r = ocmd.ExecuteReader();
                Class_Spravka_Data_R _row;
                if (r.HasRows)
                {
                    // The list is replaced only when the table has rows for this document; with
                    // none, ListDataBA keeps its earlier value, which is null on a fresh object.
                    ListDataBA = new List<Class_Spravka_Data_R>();
                    ListDataBA.Clear();
                    while (r.Read())
                    {
                        _row = new Class_Spravka_Data_R();
                        _row.ID_ROW = (int)r["ID_ROW"];
                        _row.ID_SPRAVKA = (int)r["ID_SPRAVKA"];
                        _row.CODE_GLAVA = r["CODE_GLAVA"].ToString();
                        _row.CODE_KOSGU = r["CODE_KOSGU"].ToString();
                        // Razdel and podrazdel are kept together as one four-character
                        // CODE_RAZDEL, for example "01" and "02" become "0102"; InsertRows and
                        // Print split it back with Substring(0, 2) and Substring(2, 2).
                        _row.CODE_RAZDEL = r["CODE_RAZDEL"].ToString() + r["CODE_PODRAZDEL"].ToString();
                        _row.CODE_STATIA = r["CODE_STATIA"].ToString();
                        _row.CODE_VID = r["CODE_VID"].ToString();
                        _row.COMMENT = r["COMMENT"].ToString();
                        _row.SUM_YEAR1 = Convert.ToDecimal(r["SUM_YEAR1"]);
                        _row.SUM_YEAR2 = Convert.ToDecimal(r["SUM_YEAR2"]);
                        _row.SUM_YEAR3 = Convert.ToDecimal(r["SUM_YEAR3"]);
                        ListDataBA.Add(_row);
                    }
                }
                r.Close();


                _query = "SELECT * FROM SPRAVKA_5_ROW_LBO WHERE ID_SPRAVKA = " + ID_SPRAVKA.ToString();
                ocmd = new OleDbCommand(_query, FStart.Gds._OleCon2007);
                r = ocmd.ExecuteReader();
                if (r.HasRows)
                {
                    ListDataLBO = new List<Class_Spravka_Data_R>();
                    ListDataLBO.Clear();
                    while (r.Read())
                    {
                        _row = new Class_Spravka_Data_R();
                        _row.ID_ROW = (int)r["ID_ROW"];
                        _row.ID_SPRAVKA = (int)r["ID_SPRAVKA"];
                        _row.CODE_GLAVA = r["CODE_GLAVA"].ToString();
                        _row.CODE_KOSGU = r["CODE_KOSGU"].ToString();
                        _row.CODE_RAZDEL = r["CODE_RAZDEL"].ToString() + r["CODE_PODRAZDEL"].ToString();
                        _row.CODE_STATIA = r["CODE_STATIA"].ToString();
                        _row.CODE_VID = r["CODE_VID"].ToString();
                        _row.COMMENT = r["COMMENT"].ToString();
                        _row.SUM_YEAR1 = Convert.ToDecimal(r["SUM_YEAR1"]);
                        _row.SUM_YEAR2 = Convert.ToDecimal(r["SUM_YEAR2"]);
                        _row.SUM_YEAR3 = Convert.ToDecimal(r["SUM_YEAR3"]);
                        ListDataLBO.Add(_row);
                    }
                }
                r.Close();


                // Source rows use Class_Spravka_Data_IST, which carries CODE_IST in place of the
                // razdel, statia, vid and KOSGU codes; the list follows the same
                // replace-only-when-rows-exist rule.
                _query = "SELECT * FROM SPRAVKA_5_ROW_IST WHERE ID_SPRAVKA = " + ID_SPRAVKA.ToString();
                ocmd = new OleDbCommand(_query, FStart.Gds._OleCon2007);
                r = ocmd.ExecuteReader();
                if (r.HasRows)
                {
                    ListDataIST = new List<Class_Spravka_Data_IST>();
                    ListDataIST.Clear();
                    while (r.Read())
                    {
                        Class_Spravka_Data_IST _row_ist = new Class_Spravka_Data_IST();
                        _row_ist.ID_ROW = (int)r["ID_ROW"];
                        _row_ist.ID_SPRAVKA = (int)r["ID_SPRAVKA"];
                        _row_ist.CODE_GLAVA = r["CODE_GLAVA"].ToString();
                        _row_ist.CODE_IST = r["CODE_IST"].ToString();
                        _row_ist.COMMENT = r["COMMENT"].ToString();
                        _row_ist.SUM_YEAR1 = Convert.ToDecimal(r["SUM_YEAR1"]);
                        _row_ist.SUM_YEAR2 = Convert.ToDecimal(r["SUM_YEAR2"]);
                        _row_ist.SUM_YEAR3 = Convert.ToDecimal(r["SUM_YEAR3"]);
                        ListDataIST.Add(_row_ist);
                    }
                }
                r.Close();
            }
            // The lock is taken only for an editable record, meaning status 1 and not view-only,
            // so Print, which calls Read(true), never locks.
            if (ID_STATUS == 1 && !flgOnlyView)
                RecordLock(1);
            
            return RES;
        }
        // Сохранить данные одной справки
        public bool Write()
        {
            // An ID_SPRAVKA of -1 marks a document with no header row yet; Insert replaces it with
            // the new identity, so the lock and the row inserts that follow target the new record.
            if (ID_SPRAVKA == -1)
            {
                if (Insert())
                {
                    // Locking after the header write covers a new record too, since before Insert
                    // there was no row to lock, while Read locks only existing status 1 records.
                    RecordLock(1);
                    return InsertRows();
                }
                else return false;
            }
            else
            {
                // Update returns false when no header row matched ID_SPRAVKA, and then neither the
                // lock nor the rows are touched.
                if (Update())
                {
                    RecordLock(1);
                    return InsertRows();
                }
                else return false;
            }
        }
        // создать
        private bool Insert()
        {
            // The basis date goes into the SQL as a Jet literal between # signs in en-US short
            // form, month/day/year, or as the word null when it is absent.
            string _date = "";
            if (DATE_OSNOVANIE != null)
                _date = "#" + DATE_OSNOVANIE.Value.ToString("d", CultureInfo.CreateSpecificCulture("en-US")) + "#";
            else _date = "null";
            // NUM_SPRAVKA is the current maximum across all documents plus one, so stored numbers
            // 3 and 7 give 8; MAX over an empty table yields DBNull, whose ToString is empty, so
            // the first document gets 1.
            string _query = "SELECT MAX(NUM_SPRAVKA) as ID_SPR FROM SPRAVKA_5_INFO";
            OleDbCommand ocmd = new OleDbCommand(_query, FStart.Gds._OleCon2007);
            OleDbDataReader r = ocmd.ExecuteReader();
            while (r.Read())
            {
                if (r["ID_SPR"].ToString() != "")
                    NUM_SPRAVKA = (int)r["ID_SPR"] + 1;
                else NUM_SPRAVKA = 1;
            }
            r.Close();
            // New records always start with status 1 and a null DATE_CHANGE_STATUS; decimals are
            // printed with the current culture and any comma is swapped for a dot so SQL reads
            // them as numbers, for example 1234,5 becomes 1234.5.
            _query = "INSERT INTO SPRAVKA_5_INFO " +
                "(NUM_SPRAVKA, ID_STATUS, CURRENT_YEAR, CODE_GLAVA, CODE_DEP, DATE_FORPRINT, DATE_CHANGE_STATUS, " +
                "FIO_EXECUTOR_CREATE, POST_EXECUTOR_CREATE, FIO_CHIEF, POST_CHIEF, FIO_MAIN_CHIEF, POST_MAIN_CHIEF, FIO_EXECUTOR_CHANGE, POST_EXECUTOR_CHANGE, " +
                "CODE_VIDIZM, OSNOVANIE, DATE_OSNOVANIE, " +
                "NUM_OSNOVANIE, CODE_QUESTION, CODE_DOP_INFO, " +
                "BA_ITOGO_YEAR1, BA_ITOGO_YEAR2, BA_ITOGO_YEAR3, " +
                "LBO_ITOGO_YEAR1, LBO_ITOGO_YEAR2, LBO_ITOGO_YEAR3, " +
                "IST_ITOGO_YEAR1, IST_ITOGO_YEAR2, IST_ITOGO_YEAR3) " +
            "VALUES " +
                "(" + NUM_SPRAVKA.ToString() + ",1,'" + CURRENT_YEAR.ToString() + "', ?, ?, #" + DATE_FORPRINT.ToString("d", CultureInfo.CreateSpecificCulture("en-US")) + @"#, null, " +
                "?, ?, ?, ?, ?, ?, " +
                "?, ?, " +
                "?, ?, " + _date + @", " +
                "?, ?, ?, " +
                BA_ITOGO_YEAR1.ToString().Replace(",", ".") + "," + BA_ITOGO_YEAR2.ToString().Replace(",", ".") + "," + BA_ITOGO_YEAR3.ToString().Replace(",", ".") + "," +
                LBO_ITOGO_YEAR1.ToString().Replace(",", ".") + "," + LBO_ITOGO_YEAR2.ToString().Replace(",", ".") + "," + LBO_ITOGO_YEAR3.ToString().Replace(",", ".") + "," +
                IST_ITOGO_YEAR1.ToString().Replace(",", ".") + "," + IST_ITOGO_YEAR2.ToString().Replace(",", ".") + "," + IST_ITOGO_YEAR3.ToString().Replace(",", ".") +
                ")";
            ocmd = new OleDbCommand(_query, FStart.Gds._OleCon2007);
            // The statement holds fifteen ? marks, and the fifteen AddText calls follow the column
            // order: glava, department, creator name and post, the two chief pairs, changer name
            // and post, kind, basis, basis number, question and extra info.
            AddText(ocmd, FStart.GGlava._Code_Glava.ToString());
            AddText(ocmd, CODE_DEP);
            // The current user fills both the creator and the changer columns; the FIO_EXECUTOR_*
            // fields of this object are not used here.
            AddText(ocmd, FStart.GUser._Fio);
            AddText(ocmd, FStart.GUser._Dolg);
            AddText(ocmd, FIO_CHIEF);
            AddText(ocmd, POST_CHIEF);
            AddText(ocmd, FIO_MAIN_CHIEF);
            AddText(ocmd, POST_MAIN_CHIEF);
            AddText(ocmd, FStart.GUser._Fio);
            AddText(ocmd, FStart.GUser._Dolg);
            AddText(ocmd, CODE_VIDIZM);
            AddText(ocmd, OSNOVANIE);
            AddText(ocmd, NUM_OSNOVANIE);
            AddText(ocmd, CODE_QUESTION);
            AddText(ocmd, CODE_DOP_INFO);
            // ExecuteReader is used for the INSERT so that RecordsAffected reports the inserted
            // count; zero means nothing was stored, and false is returned.
            r = ocmd.ExecuteReader();
            if (r.RecordsAffected == 0)
            {
                r.Close();
                return false;
            }
            else
            {
                r.Close();
                // @@IDENTITY on the same connection returns the key just generated by the INSERT,
                // and it becomes ID_SPRAVKA; if no row comes back the field is set back to -1.
                _query = "SELECT @@IDENTITY as ID_SPR";
                ocmd = new OleDbCommand(_query, FStart.Gds._OleCon2007);
                r = ocmd.ExecuteReader();
                if (r.Read())
                    ID_SPRAVKA = Convert.ToInt32(r["ID_SPR"]);
                else ID_SPRAVKA = -1;
                r.Close();
                return true;
            }
        }
        // обновить
        private bool Update()
        {
            string _date = "";
            if (DATE_OSNOVANIE != null)
                _date = "#" + DATE_OSNOVANIE.Value.ToString("d", CultureInfo.CreateSpecificCulture("en-US")) + "#";
            else _date = "null";
            // Update leaves CODE_GLAVA, the creator columns and DATE_CHANGE_STATUS untouched, puts
            // the current user into the changer columns, and inlines numbers and dates with the
            // same comma-to-dot and # rules as Insert.
            string _query = "UPDATE SPRAVKA_5_INFO SET " +
                " NUM_SPRAVKA = '" + NUM_SPRAVKA + @"', ID_STATUS = " + ID_STATUS + @", CURRENT_YEAR = " + CURRENT_YEAR + @", CODE_DEP = ?, DATE_FORPRINT = #" + DATE_FORPRINT.ToString("d", CultureInfo.CreateSpecificCulture("en-US")) +
                @"#, FIO_CHIEF = ?, POST_CHIEF = ?, FIO_MAIN_CHIEF = ?, POST_MAIN_CHIEF = ?, " +
                @"FIO_EXECUTOR_CHANGE = ?, POST_EXECUTOR_CHANGE = ?, " +
                @"CODE_VIDIZM = ?, OSNOVANIE = ?" +
                @", DATE_OSNOVANIE = " + _date + ", NUM_OSNOVANIE = ?" +
                @", CODE_QUESTION = ?, CODE_DOP_INFO = ?" +
                @", BA_ITOGO_YEAR1 = " + BA_ITOGO_YEAR1.ToString().Replace(",", ".") + ", BA_ITOGO_YEAR2 = " + BA_ITOGO_YEAR2.ToString().Replace(",", ".") + ", BA_ITOGO_YEAR3 = " + BA_ITOGO_YEAR3.ToString().Replace(",", ".") +
                ", LBO_ITOGO_YEAR1 = " + LBO_ITOGO_YEAR1.ToString().Replace(",", ".") + ", LBO_ITOGO_YEAR2 = " + LBO_ITOGO_YEAR2.ToString().Replace(",", ".") + ", LBO_ITOGO_YEAR3 = " + LBO_ITOGO_YEAR3.ToString().Replace(",", ".") +
                ", IST_ITOGO_YEAR1 = " + IST_ITOGO_YEAR1.ToString().Replace(",", ".") + ", IST_ITOGO_YEAR2 = " + IST_ITOGO_YEAR2.ToString().Replace(",", ".") + ", IST_ITOGO_YEAR3 = " + IST_ITOGO_YEAR3.ToString().Replace(",", ".") +
                " WHERE ID_SPRAVKA = " + ID_SPRAVKA;
            // Twelve ? marks are matched by twelve AddText calls in the same order: department,
            // the two chief pairs, changer name and post, kind, basis, basis number, question and
            // extra info.
            OleDbCommand ocmd = new OleDbCommand(_query, FStart.Gds._OleCon2007);
            AddText(ocmd, CODE_DEP);
            AddText(ocmd, FIO_CHIEF);
            AddText(ocmd, POST_CHIEF);
            AddText(ocmd, FIO_MAIN_CHIEF);
            AddText(ocmd, POST_MAIN_CHIEF);
            AddText(ocmd, FStart.GUser._Fio);
            AddText(ocmd, FStart.GUser._Dolg);
            AddText(ocmd, CODE_VIDIZM);
            AddText(ocmd, OSNOVANIE);
            AddText(ocmd, NUM_OSNOVANIE);
            AddText(ocmd, CODE_QUESTION);
            AddText(ocmd, CODE_DOP_INFO);
            OleDbDataReader r = ocmd.ExecuteReader();
            // Zero affected rows means no header has this ID_SPRAVKA, for example after it was
            // deleted; Write then skips the lock and the rows.
            if (r.RecordsAffected == 0)
            {
                r.Close();
                return false;
            }
            else
            {
                r.Close();
                return true;
            }
        }
        // создать строки справки
        private bool InsertRows()
        {
            // Rewrites all child rows of the document by deleting each section and re-inserting it
            // from its list, so the tables end up matching ListDataBA, ListDataLBO and ListDataIST
            // exactly.
            bool RES = false;
            OleDbTransaction _tr = null;
            try
            {
                // All deletes and inserts share one transaction, so on any exception the rollback
                // restores every section as it was; the header statement from Insert or Update ran
                // outside it and stays written.
                _tr = FStart.Gds._OleCon2007.BeginTransaction();
                string _query = "DELETE FROM SPRAVKA_5_ROW_BA WHERE ID_SPRAVKA = " + ID_SPRAVKA;
                OleDbCommand ocmd = new OleDbCommand(_query, FStart.Gds._OleCon2007, _tr);
                ocmd.ExecuteNonQuery();
                // A null or empty list leaves the section with no rows after the delete above.
                if (ListDataBA != null && ListDataBA.Count > 0)
                    foreach (Class_Spravka_Data_R _r in ListDataBA)
                    {
                        _query = "INSERT INTO SPRAVKA_5_ROW_BA " +
                            "(ID_SPRAVKA, CODE_GLAVA, CODE_RAZDEL, CODE_PODRAZDEL, CODE_STATIA, CODE_VID, CODE_KOSGU, SUM_YEAR1, SUM_YEAR2, SUM_YEAR3, COMMENT) " +
                        "VALUES " +
                            "(" + ID_SPRAVKA + ",?,?,?,?,?,?," + _r.SUM_YEAR1.ToString().Replace(",", ".") + @"," + _r.SUM_YEAR2.ToString().Replace(",", ".") + @"," + _r.SUM_YEAR3.ToString().Replace(",", ".") + @",?)";
                        ocmd = new OleDbCommand(_query, FStart.Gds._OleCon2007, _tr);
                        AddText(ocmd, _r.CODE_GLAVA);
                        // CODE_RAZDEL must hold at least four characters, razdel then podrazdel; a
                        // shorter value makes Substring throw, which rolls the whole transaction
                        // back and returns false. For example "0102" is stored as "01" and "02".
                        AddText(ocmd, _r.CODE_RAZDEL.Substring(0, 2));
                        AddText(ocmd, _r.CODE_RAZDEL.Substring(2, 2));
                        AddText(ocmd, _r.CODE_STATIA);
                        AddText(ocmd, _r.CODE_VID);
                        AddText(ocmd, _r.CODE_KOSGU);
                        AddText(ocmd, _r.COMMENT);
                        ocmd.ExecuteNonQuery();
                    }

                // LBO rows are rewritten the same way, with CODE_KOSGU taken from each row.
                _query = "DELETE FROM SPRAVKA_5_ROW_LBO WHERE ID_SPRAVKA = " + ID_SPRAVKA;
                ocmd = new OleDbCommand(_query, FStart.Gds._OleCon2007, _tr);
                ocmd.ExecuteNonQuery();
                if (ListDataLBO != null && ListDataLBO.Count > 0)
                    foreach (Class_Spravka_Data_R _r in ListDataLBO)
                    {
                        _query = "INSERT INTO SPRAVKA_5_ROW_LBO " +
                            "(ID_SPRAVKA, CODE_GLAVA, CODE_RAZDEL, CODE_PODRAZDEL, CODE_STATIA, CODE_VID, CODE_KOSGU, SUM_YEAR1, SUM_YEAR2, SUM_YEAR3, COMMENT) " +
                        "VALUES " +
                            "(" + ID_SPRAVKA + ",?,?,?,?,?,?," + _r.SUM_YEAR1.ToString().Replace(",", ".") + @"," + _r.SUM_YEAR2.ToString().Replace(",", ".") + @"," + _r.SUM_YEAR3.ToString().Replace(",", ".") + @",?)";
                        ocmd = new OleDbCommand(_query, FStart.Gds._OleCon2007, _tr);
                        AddText(ocmd, _r.CODE_GLAVA);
                        AddText(ocmd, _r.CODE_RAZDEL.Substring(0, 2));
                        AddText(ocmd, _r.CODE_RAZDEL.Substring(2, 2));
                        AddText(ocmd, _r.CODE_STATIA);
                        AddText(ocmd, _r.CODE_VID);
                        AddText(ocmd, _r.CODE_KOSGU);
                        AddText(ocmd, _r.COMMENT);
                        ocmd.ExecuteNonQuery();
                    }

                // Source rows store only CODE_GLAVA, CODE_IST and the comment as text parameters;
                // the three sums are inlined like the others.
                _query = "DELETE FROM SPRAVKA_5_ROW_IST WHERE ID_SPRAVKA = " + ID_SPRAVKA;
                ocmd = new OleDbCommand(_query, FStart.Gds._OleCon2007, _tr);
                ocmd.ExecuteNonQuery();
                if (ListDataIST != null && ListDataIST.Count > 0)
                    foreach (Class_Spravka_Data_IST _r in ListDataIST)
                    {
                        _query = "INSERT INTO SPRAVKA_5_ROW_IST " +
                            "(ID_SPRAVKA, CODE_GLAVA, CODE_IST, SUM_YEAR1, SUM_YEAR2, SUM_YEAR3, COMMENT) " +
                        "VALUES " +
                            "(" + ID_SPRAVKA + ",?,?, " + _r.SUM_YEAR1.ToString().Replace(",", ".") + @"," + _r.SUM_YEAR2.ToString().Replace(",", ".") + @"," + _r.SUM_YEAR3.ToString().Replace(",", ".") + @",?)";
                        ocmd = new OleDbCommand(_query, FStart.Gds._OleCon2007, _tr);
                        AddText(ocmd, _r.CODE_GLAVA);
                        AddText(ocmd, _r.CODE_IST);
                        AddText(ocmd, _r.COMMENT);
                        ocmd.ExecuteNonQuery();
                    }

                // Commit runs only after all three sections succeed; otherwise RES stays false.
                _tr.Commit();
                RES = true;
            }
            catch
            {
                // Any failure, including a bad code split or a database error, rolls back and
                // reports false; no message is shown here.
                if (_tr != null) _tr.Rollback();
                RES = false;
            }
            return RES;
        }

        #region печать справки
        public void Print()
        {
            // Read(true) refreshes from the database without locking; a missing record or one
            // locked by another user prints nothing.
            if (!Read(true)) return;
            // _table ends at the last non-empty section, so the template is picked by priority:
            // any source rows select the IST template, otherwise any LBO rows the LBO one,
            // otherwise BA; with all three empty nothing is shown. For example, BA and LBO rows
            // with no sources give 2.
            int _table = 0;
            string _query = "";
            DataTable _tba = new DataTable("BA");
            _tba.Columns.Add(new DataColumn("NAME"));
            _tba.Columns.Add(new DataColumn("CODE_RAZDEL"));
            _tba.Columns.Add(new DataColumn("CODE_PODRAZDEL"));
            _tba.Columns.Add(new DataColumn("CODE_STATIA"));
            _tba.Columns.Add(new DataColumn("CODE_VID"));
            _tba.Columns.Add(new DataColumn("SUM_YEAR1"));
            _tba.Columns.Add(new DataColumn("SUM_YEAR2"));
            _tba.Columns.Add(new DataColumn("SUM_YEAR3"));
            // _ls_ba collects one entry per distinct level (header, razdel, podrazdel, statia and
            // vid), and each BA row adds its three sums to the entry of every level it belongs to.
            List<dataR_Print> _ls_ba = new List<dataR_Print>();
            if (ListDataBA != null && ListDataBA.Count > 0)
            {
                _table = 1;
                foreach (Class_Spravka_Data_R _ba in ListDataBA)
                {
                    ///////////////////////////////////////////////////////////////////////////////////////
                    //       ЗАГОЛОВОК КОДА 
                    ///////////////////////////////////////////////////////////////////////////////////////
                    int _i = _ls_ba.FindIndex(c => c.CODE_RAZDEL == "00");
                    // The "00" entry is the grand total over all rows and has no codes and no
                    // name.
                    if (_i != -1)
                    {
                        _ls_ba[_i].SUM_YEAR1 += _ba.SUM_YEAR1;
                        _ls_ba[_i].SUM_YEAR2 += _ba.SUM_YEAR2;
                        _ls_ba[_i].SUM_YEAR3 += _ba.SUM_YEAR3;
                    }
                    else
                    {
                        dataR_Print _ls = new dataR_Print();
                        _ls.CODE_RAZDEL = "00";
                        _ls.CODE_PODRAZDEL = "";
                        _ls.CODE_STATIA = "";
                        _ls.CODE_VID = "";
                        _ls.NAME = "";
                        _ls.SUM_YEAR1 = _ba.SUM_YEAR1;
                        _ls.SUM_YEAR2 = _ba.SUM_YEAR2;
                        _ls.SUM_YEAR3 = _ba.SUM_YEAR3;
                        _ls_ba.Add(_ls);
                    }

                    ///////////////////////////////////////////////////////////////////////////////////////
                    //       РАЗДЕЛ
                    ///////////////////////////////////////////////////////////////////////////////////////
                    _i = _ls_ba.FindIndex(c => c.CODE_RAZDEL == _ba.CODE_RAZDEL.Substring(0, 2));
                    // FindIndex returns the first match, and deeper entries of the same razdel
                    // also carry this CODE_RAZDEL, but the razdel entry is always added before
                    // them, so the match is the razdel total. For example, row "0102" adds to the
                    // "01" entry here.
                    if (_i != -1)
                    {
                        _ls_ba[_i].SUM_YEAR1 += _ba.SUM_YEAR1;
                        _ls_ba[_i].SUM_YEAR2 += _ba.SUM_YEAR2;
                        _ls_ba[_i].SUM_YEAR3 += _ba.SUM_YEAR3;
                    }
                    else
                    {
                        dataR_Print _ls = new dataR_Print();
                        _ls.CODE_RAZDEL = _ba.CODE_RAZDEL.Substring(0, 2);
                        _ls.CODE_PODRAZDEL = "";
                        _ls.CODE_STATIA = "";
                        _ls.CODE_VID = "";
                        // Razdel names are looked up in KLK_RAZDEL under a four-character code
                        // with "00" appended, so "01" is looked up as "0100"; an unknown code
                        // gives an empty name, and if several rows come back the last one read
                        // wins.
                        _query = @"SELECT F_NAME_RAZDEL FROM KLK_RAZDEL WHERE CODE_RAZDEL = ?";
                        OleDbCommand ocmd = new OleDbCommand(_query, FStart.Gds._OleCon2007);
                        AddText(ocmd, _ba.CODE_RAZDEL.Substring(0, 2) + "00");
                        OleDbDataReader r = ocmd.ExecuteReader();
                        if (r.HasRows)
                            while (r.Read())
                                _ls.NAME = r["F_NAME_RAZDEL"].ToString();
                        else _ls.NAME = "";
                        r.Close();
                        _ls.SUM_YEAR1 = _ba.SUM_YEAR1;
                        _ls.SUM_YEAR2 = _ba.SUM_YEAR2;
                        _ls.SUM_YEAR3 = _ba.SUM_YEAR3;
                        _ls_ba.Add(_ls);
                    }


                    ///////////////////////////////////////////////////////////////////////////////////////
                    //       ПОДРАЗДЕЛ
                    ///////////////////////////////////////////////////////////////////////////////////////
                    _i = _ls_ba.FindIndex(c => c.CODE_RAZDEL + c.CODE_PODRAZDEL == _ba.CODE_RAZDEL);
                    // The joined razdel and podrazdel codes also match the statia and vid entries
                    // of that pair, but the podrazdel entry was added first, so it is the one
                    // found.
                    if (_i != -1)
                    {
                        _ls_ba[_i].SUM_YEAR1 += _ba.SUM_YEAR1;
                        _ls_ba[_i].SUM_YEAR2 += _ba.SUM_YEAR2;
                        _ls_ba[_i].SUM_YEAR3 += _ba.SUM_YEAR3;
                    }
                    else
                    {
                        dataR_Print _ls = new dataR_Print();
                        _ls.CODE_RAZDEL = _ba.CODE_RAZDEL.Substring(0, 2);
                        _ls.CODE_PODRAZDEL = _ba.CODE_RAZDEL.Substring(2, 2);
                        _ls.CODE_STATIA = "";
                        _ls.CODE_VID = "";
                        // The podrazdel name uses the full four-character code in the same lookup
                        // table.
                        _query = @"SELECT F_NAME_RAZDEL FROM KLK_RAZDEL WHERE CODE_RAZDEL = ?";
                        OleDbCommand ocmd = new OleDbCommand(_query, FStart.Gds._OleCon2007);
                        AddText(ocmd, _ba.CODE_RAZDEL);
                        OleDbDataReader r = ocmd.ExecuteReader();
                        if (r.HasRows)
                            while (r.Read())
                                _ls.NAME = r["F_NAME_RAZDEL"].ToString();
                        else _ls.NAME = "";
                        r.Close();
                        _ls.SUM_YEAR1 = _ba.SUM_YEAR1;
                        _ls.SUM_YEAR2 = _ba.SUM_YEAR2;
                        _ls.SUM_YEAR3 = _ba.SUM_YEAR3;
                        _ls_ba.Add(_ls);
                    }


                    ///////////////////////////////////////////////////////////////////////////////////////
                    //       СТАТЬЯ
                    ///////////////////////////////////////////////////////////////////////////////////////
                    _i = _ls_ba.FindIndex(c => c.CODE_RAZDEL + c.CODE_PODRAZDEL == _ba.CODE_RAZDEL && c.CODE_STATIA == _ba.CODE_STATIA);
                    // A statia entry is keyed by the podrazdel pair plus the statia; its vid
                    // entries also match but come later in the list.
                    if (_i != -1)
                    {
                        _ls_ba[_i].SUM_YEAR1 += _ba.SUM_YEAR1;
                        _ls_ba[_i].SUM_YEAR2 += _ba.SUM_YEAR2;
                        _ls_ba[_i].SUM_YEAR3 += _ba.SUM_YEAR3;
                    }
                    else
                    {
                        dataR_Print _ls = new dataR_Print();
                        _ls.CODE_RAZDEL = _ba.CODE_RAZDEL.Substring(0, 2);
                        _ls.CODE_PODRAZDEL = _ba.CODE_RAZDEL.Substring(2, 2);
                        _ls.CODE_STATIA = _ba.CODE_STATIA;
                        _ls.CODE_VID = "";
                        // Statia and vid names come from KLK_STATIA and KLK_VID by their own code
                        // alone, without the parent codes.
                        _query = @"SELECT F_NAME_STATIA FROM KLK_STATIA WHERE CODE_STATIA = ?";
                        OleDbCommand ocmd = new OleDbCommand(_query, FStart.Gds._OleCon2007);
                        AddText(ocmd, _ba.CODE_STATIA);
                        OleDbDataReader r = ocmd.ExecuteReader();
                        if (r.HasRows)
                            while (r.Read())
                                _ls.NAME = r["F_NAME_STATIA"].ToString();
                        else _ls.NAME = "";
                        r.Close();
                        _ls.SUM_YEAR1 = _ba.SUM_YEAR1;
                        _ls.SUM_YEAR2 = _ba.SUM_YEAR2;
                        _ls.SUM_YEAR3 = _ba.SUM_YEAR3;
                        _ls_ba.Add(_ls);
                    }


                    ///////////////////////////////////////////////////////////////////////////////////////
                    //       ВИД
                    ///////////////////////////////////////////////////////////////////////////////////////
                    _i = _ls_ba.FindIndex(c => c.CODE_RAZDEL + c.CODE_PODRAZDEL == _ba.CODE_RAZDEL && c.CODE_STATIA == _ba.CODE_STATIA && c.CODE_VID == _ba.CODE_VID);
                    // Vid is the finest BA level, so each distinct razdel, podrazdel, statia and
                    // vid combination becomes one detail line with the summed amounts.
                    if (_i != -1)
                    {
                        _ls_ba[_i].SUM_YEAR1 += _ba.SUM_YEAR1;
                        _ls_ba[_i].SUM_YEAR2 += _ba.SUM_YEAR2;
                        _ls_ba[_i].SUM_YEAR3 += _ba.SUM_YEAR3;
                    }
                    else
                    {
                        dataR_Print _ls = new dataR_Print();
                        _ls.CODE_RAZDEL = _ba.CODE_RAZDEL.Substring(0, 2);
                        _ls.CODE_PODRAZDEL = _ba.CODE_RAZDEL.Substring(2, 2);
                        _ls.CODE_STATIA = _ba.CODE_STATIA;
                        _ls.CODE_VID = _ba.CODE_VID;
                        _query = @"SELECT F_NAME_VID FROM KLK_VID WHERE CODE_VID = ?";
                        OleDbCommand ocmd = new OleDbCommand(_query, FStart.Gds._OleCon2007);
                        AddText(ocmd, _ba.CODE_VID);
                        OleDbDataReader r = ocmd.ExecuteReader();
                        if (r.HasRows)
                            while (r.Read())
                                _ls.NAME = r["F_NAME_VID"].ToString();
                        else _ls.NAME = "";
                        r.Close();
                        _ls.SUM_YEAR1 = _ba.SUM_YEAR1;
                        _ls.SUM_YEAR2 = _ba.SUM_YEAR2;
                        _ls.SUM_YEAR3 = _ba.SUM_YEAR3;
                        _ls_ba.Add(_ls);
                    }
                }

                // Each OrderBy sorts the whole list again, so the final order follows the last
                // key, the concatenation of all codes, and earlier keys matter only for ties kept
                // by the stable sort. Empty codes put parents before children: "00", "01", "0102",
                // then "0102" plus the statia, and so on.
                _ls_ba = _ls_ba.OrderBy(c => c.CODE_RAZDEL).
                    OrderBy(c => c.CODE_RAZDEL + c.CODE_PODRAZDEL).
                    OrderBy(c => c.CODE_RAZDEL + c.CODE_PODRAZDEL + c.CODE_STATIA).
                    OrderBy(c => c.CODE_RAZDEL + c.CODE_PODRAZDEL + c.CODE_STATIA + c.CODE_VID).ToList();
                _tba.Rows.Clear();
                foreach (dataR_Print _r in _ls_ba)
                {
                    DataRow _d = _tba.NewRow();
                    // Sums are stored as text with a group separator and one decimal, formatted by
                    // the current culture, because the table columns are untyped; for example
                    // 1234.56 prints as 1,234.6 under en-US.
                    _d.ItemArray = new object[] { _r.NAME, _r.CODE_RAZDEL, _r.CODE_PODRAZDEL, _r.CODE_STATIA, _r.CODE_VID, _r.SUM_YEAR1.ToString("#,##0.0"), _r.SUM_YEAR2.ToString("#,##0.0"), _r.SUM_YEAR3.ToString("#,##0.0") };
                    _tba.Rows.Add(_d);
                }
                
            }


            DataTable _tlbo = new DataTable("LBO");
            _tlbo.Columns.Add(new DataColumn("NAME"));
            _tlbo.Columns.Add(new DataColumn("CODE_RAZDEL"));
            _tlbo.Columns.Add(new DataColumn("CODE_PODRAZDEL"));
            _tlbo.Columns.Add(new DataColumn("CODE_STATIA"));
            _tlbo.Columns.Add(new DataColumn("CODE_VID"));
            _tlbo.Columns.Add(new DataColumn("CODE_KOSGU"));
            _tlbo.Columns.Add(new DataColumn("SUM_YEAR1"));
            _tlbo.Columns.Add(new DataColumn("SUM_YEAR2"));
            _tlbo.Columns.Add(new DataColumn("SUM_YEAR3"));
            // LBO subtotals follow the same five levels as BA and then add a chain of KOSGU
            // entries under each vid.
            List<dataR_Print> _ls_lbo = new List<dataR_Print>();
            if (ListDataLBO != null && ListDataLBO.Count > 0)
            {
                _table = 2;
                foreach (Class_Spravka_Data_R _lbo in ListDataLBO)
                {
                    ///////////////////////////////////////////////////////////////////////////////////////
                    //       ЗАГОЛОВОК КОДА 
                    ///////////////////////////////////////////////////////////////////////////////////////
                    int _i = _ls_lbo.FindIndex(c => c.CODE_RAZDEL == "00");
                    if (_i != -1)
                    {
                        _ls_lbo[_i].SUM_YEAR1 += _lbo.SUM_YEAR1;
                        _ls_lbo[_i].SUM_YEAR2 += _lbo.SUM_YEAR2;
                        _ls_lbo[_i].SUM_YEAR3 += _lbo.SUM_YEAR3;
                    }
                    else
                    {
                        dataR_Print _ls = new dataR_Print();
                        _ls.CODE_RAZDEL = "00";
                        _ls.CODE_PODRAZDEL = "";
                        _ls.CODE_STATIA = "";
                        _ls.CODE_VID = "";
                        _ls.NAME = "";
                        _ls.SUM_YEAR1 = _lbo.SUM_YEAR1;
                        _ls.SUM_YEAR2 = _lbo.SUM_YEAR2;
                        _ls.SUM_YEAR3 = _lbo.SUM_YEAR3;
                        _ls_lbo.Add(_ls);
                    }

                    ///////////////////////////////////////////////////////////////////////////////////////
                    //       РАЗДЕЛ
                    ///////////////////////////////////////////////////////////////////////////////////////
                    _i = _ls_lbo.FindIndex(c => c.CODE_RAZDEL == _lbo.CODE_RAZDEL.Substring(0, 2));
                    if (_i != -1)
                    {
                        _ls_lbo[_i].SUM_YEAR1 += _lbo.SUM_YEAR1;
                        _ls_lbo[_i].SUM_YEAR2 += _lbo.SUM_YEAR2;
                        _ls_lbo[_i].SUM_YEAR3 += _lbo.SUM_YEAR3;
                    }
                    else
                    {
                        dataR_Print _ls = new dataR_Print();
                        _ls.CODE_RAZDEL = _lbo.CODE_RAZDEL.Substring(0, 2);
                        _ls.CODE_PODRAZDEL = "";
                        _ls.CODE_STATIA = "";
                        _ls.CODE_VID = "";
                        _ls.CODE_KOSGU = "";
                        _query = @"SELECT F_NAME_RAZDEL FROM KLK_RAZDEL WHERE CODE_RAZDEL = ?";
                        OleDbCommand ocmd = new OleDbCommand(_query, FStart.Gds._OleCon2007);
                        AddText(ocmd, _lbo.CODE_RAZDEL.Substring(0, 2) + "00");
                        OleDbDataReader r = ocmd.ExecuteReader();
                        if (r.HasRows)
                            while (r.Read())
                                _ls.NAME = r["F_NAME_RAZDEL"].ToString();
                        else _ls.NAME = "";
                        r.Close();
                        _ls.SUM_YEAR1 = _lbo.SUM_YEAR1;
                        _ls.SUM_YEAR2 = _lbo.SUM_YEAR2;
                        _ls.SUM_YEAR3 = _lbo.SUM_YEAR3;
                        _ls_lbo.Add(_ls);
                    }


                    ///////////////////////////////////////////////////////////////////////////////////////
                    //       ПОДРАЗДЕЛ
                    ///////////////////////////////////////////////////////////////////////////////////////
                    _i = _ls_lbo.FindIndex(c => c.CODE_RAZDEL + c.CODE_PODRAZDEL == _lbo.CODE_RAZDEL);
                    if (_i != -1)
                    {
                        _ls_lbo[_i].SUM_YEAR1 += _lbo.SUM_YEAR1;
                        _ls_lbo[_i].SUM_YEAR2 += _lbo.SUM_YEAR2;
                        _ls_lbo[_i].SUM_YEAR3 += _lbo.SUM_YEAR3;
                    }
                    else
                    {
                        dataR_Print _ls = new dataR_Print();
                        _ls.CODE_RAZDEL = _lbo.CODE_RAZDEL.Substring(0, 2);
                        _ls.CODE_PODRAZDEL = _lbo.CODE_RAZDEL.Substring(2, 2);
                        _ls.CODE_STATIA = "";
                        _ls.CODE_VID = "";
                        _ls.CODE_KOSGU = "";
                        _query = @"SELECT F_NAME_RAZDEL FROM KLK_RAZDEL WHERE CODE_RAZDEL = ?";
                        OleDbCommand ocmd = new OleDbCommand(_query, FStart.Gds._OleCon2007);
                        AddText(ocmd, _lbo.CODE_RAZDEL);
                        OleDbDataReader r = ocmd.ExecuteReader();
                        if (r.HasRows)
                            while (r.Read())
                                _ls.NAME = r["F_NAME_RAZDEL"].ToString();
                        else _ls.NAME = "";
                        r.Close();
                        _ls.SUM_YEAR1 = _lbo.SUM_YEAR1;
                        _ls.SUM_YEAR2 = _lbo.SUM_YEAR2;
                        _ls.SUM_YEAR3 = _lbo.SUM_YEAR3;
                        _ls_lbo.Add(_ls);
                    }


                    ///////////////////////////////////////////////////////////////////////////////////////
                    //       СТАТЬЯ
                    ///////////////////////////////////////////////////////////////////////////////////////
                    _i = _ls_lbo.FindIndex(c => c.CODE_RAZDEL + c.CODE_PODRAZDEL == _lbo.CODE_RAZDEL && c.CODE_STATIA == _lbo.CODE_STATIA);
                    if (_i != -1)
                    {
                        _ls_lbo[_i].SUM_YEAR1 += _lbo.SUM_YEAR1;
                        _ls_lbo[_i].SUM_YEAR2 += _lbo.SUM_YEAR2;
                        _ls_lbo[_i].SUM_YEAR3 += _lbo.SUM_YEAR3;
                    }
                    else
                    {
                        dataR_Print _ls = new dataR_Print();
                        _ls.CODE_RAZDEL = _lbo.CODE_RAZDEL.Substring(0, 2);
                        _ls.CODE_PODRAZDEL = _lbo.CODE_RAZDEL.Substring(2, 2);
                        _ls.CODE_STATIA = _lbo.CODE_STATIA;
                        _ls.CODE_VID = "";
                        _ls.CODE_KOSGU = "";
                        _query = @"SELECT F_NAME_STATIA FROM KLK_STATIA WHERE CODE_STATIA = ?";
                        OleDbCommand ocmd = new OleDbCommand(_query, FStart.Gds._OleCon2007);
                        AddText(ocmd, _lbo.CODE_STATIA);
                        OleDbDataReader r = ocmd.ExecuteReader();
                        if (r.HasRows)
                            while (r.Read())
                                _ls.NAME = r["F_NAME_STATIA"].ToString();
                        else _ls.NAME = "";
                        r.Close();
                        _ls.SUM_YEAR1 = _lbo.SUM_YEAR1;
                        _ls.SUM_YEAR2 = _lbo.SUM_YEAR2;
                        _ls.SUM_YEAR3 = _lbo.SUM_YEAR3;
                        _ls_lbo.Add(_ls);
                    }


                    ///////////////////////////////////////////////////////////////////////////////////////
                    //       ВИД
                    ///////////////////////////////////////////////////////////////////////////////////////
                    _i = _ls_lbo.FindIndex(c => c.CODE_RAZDEL + c.CODE_PODRAZDEL == _lbo.CODE_RAZDEL && c.CODE_STATIA == _lbo.CODE_STATIA && c.CODE_VID == _lbo.CODE_VID);
                    if (_i != -1)
                    {
                        _ls_lbo[_i].SUM_YEAR1 += _lbo.SUM_YEAR1;
                        _ls_lbo[_i].SUM_YEAR2 += _lbo.SUM_YEAR2;
                        _ls_lbo[_i].SUM_YEAR3 += _lbo.SUM_YEAR3;
                    }
                    else
                    {
                        dataR_Print _ls = new dataR_Print();
                        _ls.CODE_RAZDEL = _lbo.CODE_RAZDEL.Substring(0, 2);
                        _ls.CODE_PODRAZDEL = _lbo.CODE_RAZDEL.Substring(2, 2);
                        _ls.CODE_STATIA = _lbo.CODE_STATIA;
                        _ls.CODE_VID = _lbo.CODE_VID;
                        _ls.CODE_KOSGU = "";
                        _query = @"SELECT F_NAME_VID FROM KLK_VID WHERE CODE_VID = ?";
                        OleDbCommand ocmd = new OleDbCommand(_query, FStart.Gds._OleCon2007);
                        AddText(ocmd, _lbo.CODE_VID);
                        OleDbDataReader r = ocmd.ExecuteReader();
                        if (r.HasRows)
                            while (r.Read())
                                _ls.NAME = r["F_NAME_VID"].ToString();
                        else _ls.NAME = "";
                        r.Close();
                        _ls.SUM_YEAR1 = _lbo.SUM_YEAR1;
                        _ls.SUM_YEAR2 = _lbo.SUM_YEAR2;
                        _ls.SUM_YEAR3 = _lbo.SUM_YEAR3;
                        _ls_lbo.Add(_ls);
                    }



                    ///////////////////////////////////////////////////////////////////////////////////////
                    //       КОСГУ
                    ///////////////////////////////////////////////////////////////////////////////////////
                    dataR_Print _ls_2 = new dataR_Print();
                    // Unlike the other levels, the row's own KOSGU always gets a new entry with no
                    // FindIndex check, so two rows with identical codes print as two lines; the
                    // parent KOSGU entries added below are merged.
                    _ls_2.CODE_RAZDEL = _lbo.CODE_RAZDEL.Substring(0, 2);
                    _ls_2.CODE_PODRAZDEL = _lbo.CODE_RAZDEL.Substring(2, 2);
                    _ls_2.CODE_STATIA = _lbo.CODE_STATIA;
                    _ls_2.CODE_VID = _lbo.CODE_VID;
                    _ls_2.CODE_KOSGU = _lbo.CODE_KOSGU;
                    _query = @"SELECT F_NAME_KOSGU FROM KLK_KOSGU WHERE CODE_KOSGU = ?";
                    OleDbCommand ocmd_2 = new OleDbCommand(_query, FStart.Gds._OleCon2007);
                    AddText(ocmd_2, _lbo.CODE_KOSGU);
                    OleDbDataReader r_2 = ocmd_2.ExecuteReader();
                    if (r_2.HasRows)
                        while (r_2.Read())
                            _ls_2.NAME = r_2["F_NAME_KOSGU"].ToString();
                    else _ls_2.NAME = "";
                    r_2.Close();
                    _ls_2.SUM_YEAR1 = _lbo.SUM_YEAR1;
                    _ls_2.SUM_YEAR2 = _lbo.SUM_YEAR2;
                    _ls_2.SUM_YEAR3 = _lbo.SUM_YEAR3;
                    _ls_lbo.Add(_ls_2);
                    // Walks up the KOSGU hierarchy in SPR_KOSGU by following CODE_KOSGU_H from
                    // child to parent, and adds this row's sums to each ancestor entry under the
                    // same razdel, podrazdel, statia and vid.
                    bool _flg = true;
                    string _CODE = _lbo.CODE_KOSGU;
                    while (_flg)
                    {
                        _query = @"SELECT SPR_KOSGU.CODE_KOSGU_H, KLK_KOSGU.F_NAME_KOSGU FROM SPR_KOSGU LEFT JOIN KLK_KOSGU ON KLK_KOSGU.CODE_KOSGU = SPR_KOSGU.CODE_KOSGU_H WHERE SPR_KOSGU.CODE_KOSGU = ?";
                        ocmd_2 = new OleDbCommand(_query, FStart.Gds._OleCon2007);
                        AddText(ocmd_2, _CODE);
                        r_2 = ocmd_2.ExecuteReader();
                        if (r_2.HasRows)
                        {
                            while (r_2.Read())
                            {
                                _CODE = r_2["CODE_KOSGU_H"].ToString();
                                // The walk stops without making an entry when the parent code is
                                // "900", or when SPR_KOSGU has no row for the current code.
                                if (_CODE == "900")
                                {
                                    _flg = false;
                                    break;
                                }
                                // Ancestor entries are matched on all four parent codes plus the
                                // KOSGU code, so the same KOSGU under two vids gets two entries; a
                                // new entry takes its name from the joined KLK_KOSGU column, which
                                // is empty when no name exists.
                                _i = _ls_lbo.FindIndex(c => c.CODE_RAZDEL + c.CODE_PODRAZDEL == _lbo.CODE_RAZDEL && c.CODE_STATIA == _lbo.CODE_STATIA && c.CODE_VID == _lbo.CODE_VID && c.CODE_KOSGU == _CODE);
                                if (_i != -1)
                                {
                                    _ls_lbo[_i].SUM_YEAR1 += _lbo.SUM_YEAR1;
                                    _ls_lbo[_i].SUM_YEAR2 += _lbo.SUM_YEAR2;
                                    _ls_lbo[_i].SUM_YEAR3 += _lbo.SUM_YEAR3;
                                }
                                else
                                {
                                    dataR_Print _ls_3 = new dataR_Print();
                                    _ls_3.CODE_RAZDEL = _lbo.CODE_RAZDEL.Substring(0, 2);
                                    _ls_3.CODE_PODRAZDEL = _lbo.CODE_RAZDEL.Substring(2, 2);
                                    _ls_3.CODE_STATIA = _lbo.CODE_STATIA;
                                    _ls_3.CODE_VID = _lbo.CODE_VID;
                                    _ls_3.CODE_KOSGU = _CODE;
                                    _ls_3.NAME = r_2["F_NAME_KOSGU"].ToString();
                                    _ls_3.SUM_YEAR1 = _lbo.SUM_YEAR1;
                                    _ls_3.SUM_YEAR2 = _lbo.SUM_YEAR2;
                                    _ls_3.SUM_YEAR3 = _lbo.SUM_YEAR3;
                                    _ls_lbo.Add(_ls_3);
                                }
                            }
                        }
                        else
                        {
                            _flg = false;
                        }
                        r_2.Close();
                    }
                }

                // The final sort again uses the full code concatenation, which now ends in
                // CODE_KOSGU, so a vid line sorts before its KOSGU lines, and the KOSGU lines
                // under one vid come in ascending code order.
                _ls_lbo = _ls_lbo.OrderBy(c => c.CODE_RAZDEL).
                    OrderBy(c => c.CODE_RAZDEL + c.CODE_PODRAZDEL).
                    OrderBy(c => c.CODE_RAZDEL + c.CODE_PODRAZDEL + c.CODE_STATIA).
                    OrderBy(c => c.CODE_RAZDEL + c.CODE_PODRAZDEL + c.CODE_STATIA + c.CODE_VID).
                    OrderBy(c => c.CODE_RAZDEL + c.CODE_PODRAZDEL + c.CODE_STATIA + c.CODE_VID + c.CODE_KOSGU).ToList();
                _tlbo.Rows.Clear();
                foreach (dataR_Print _r in _ls_lbo)
                {
                    DataRow _d = _tlbo.NewRow();
                    _d.ItemArray = new object[] { _r.NAME, _r.CODE_RAZDEL, _r.CODE_PODRAZDEL, _r.CODE_STATIA, _r.CODE_VID, _r.CODE_KOSGU, _r.SUM_YEAR1.ToString("#,##0.0"), _r.SUM_YEAR2.ToString("#,##0.0"), _r.SUM_YEAR3.ToString("#,##0.0") };
                    _tlbo.Rows.Add(_d);
                }
            }

            // The source table lists each source with its ancestors above it; unlike BA and LBO it
            // is not re-sorted, so the insertion order below is the print order.
            DataTable _tist = new DataTable("IST");
            _tist.Columns.Add(new DataColumn("NAME_IST"));
            _tist.Columns.Add(new DataColumn("CODE_IST"));
            _tist.Columns.Add(new DataColumn("SUM_YEAR1"));
            _tist.Columns.Add(new DataColumn("SUM_YEAR2"));
            _tist.Columns.Add(new DataColumn("SUM_YEAR3"));
            if (ListDataIST != null && ListDataIST.Count > 0)
            {
                _table = 3;
                List<dataIst_Print> _listist = new List<dataIst_Print>();
                int _index = 0;
                foreach (Class_Spravka_Data_IST _ist in ListDataIST)
                {
                    // Each source row starts a new entry even when its code is already in the
                    // list, whether from another row or as an ancestor of an earlier one.
                    dataIst_Print _row_ist = new dataIst_Print();
                    _row_ist.CODE_IST = _ist.CODE_IST;
                    _query = "SELECT F_NAME_IST FROM KLK_IST WHERE CODE_IST = ?";
                    OleDbCommand ocmd = new OleDbCommand(_query, FStart.Gds._OleCon2007);
                    AddText(ocmd, _ist.CODE_IST);
                    OleDbDataReader r = ocmd.ExecuteReader();
                    if (r.HasRows)
                        while (r.Read())
                            _row_ist.NAME_IST = r["F_NAME_IST"].ToString();
                    else _row_ist.NAME_IST = "";
                    r.Close();
                    _row_ist.SUM_YEAR1 = _ist.SUM_YEAR1;
                    _row_ist.SUM_YEAR2 = _ist.SUM_YEAR2;
                    _row_ist.SUM_YEAR3 = _ist.SUM_YEAR3;
                    _row_ist.TREE = _ist.CODE_IST;
                    _listist.Add(_row_ist);
                    // _index is the position of the source just added; every new ancestor is
                    // inserted at this position, pushing the source and earlier ancestors down, so
                    // the root ends up first. For example, source "B" with parent "A" and
                    // grandparent "R" becomes R, A, B.
                    _index = _listist.Count - 1;
                    bool _flg = true;
                    string _CODE = _ist.CODE_IST;
                    string _TREE = _CODE;
                    // The walk follows SPR_IST.CODE_IST_H upward until the parent code is empty or
                    // the current code has no row in SPR_IST.
                    while (_flg)
                    {
                        _query = @"SELECT SPR_IST.CODE_IST_H, KLK_IST.F_NAME_IST FROM SPR_IST LEFT JOIN KLK_IST ON KLK_IST.CODE_IST = SPR_IST.CODE_IST_H WHERE SPR_IST.CODE_IST = ?";
                        ocmd = new OleDbCommand(_query, FStart.Gds._OleCon2007);
                        AddText(ocmd, _CODE);
                        r = ocmd.ExecuteReader();
                        if (r.HasRows)
                        {
                            _row_ist = new dataIst_Print();
                            while (r.Read())
                            {
                                _CODE = r["CODE_IST_H"].ToString();
                                if (_CODE == "")
                                {
                                    _flg = false;
                                    break;
                                }
                                // An ancestor that is already in the list, as a listed source or
                                // from an earlier walk, only gets the sums added and keeps its
                                // position.
                                int _i = _listist.FindIndex(c => c.CODE_IST == r["CODE_IST_H"].ToString());
                                if (_i != -1)
                                {
                                    _listist[_i].SUM_YEAR1 += _ist.SUM_YEAR1;
                                    _listist[_i].SUM_YEAR2 += _ist.SUM_YEAR2;
                                    _listist[_i].SUM_YEAR3 += _ist.SUM_YEAR3;
                                }
                                else
                                {
                                    _row_ist = new dataIst_Print();
                                    _row_ist.NAME_IST = r["F_NAME_IST"].ToString();
                                    _row_ist.CODE_IST = r["CODE_IST_H"].ToString();
                                    _row_ist.SUM_YEAR1 = _ist.SUM_YEAR1;
                                    _row_ist.SUM_YEAR2 = _ist.SUM_YEAR2;
                                    _row_ist.SUM_YEAR3 = _ist.SUM_YEAR3;
                                    // TREE records the path from the ancestor down to the source,
                                    // with each new ancestor prepended before a dash: "A-B", then
                                    // "R-A-B".
                                    _TREE = _row_ist.CODE_IST + "-" + _TREE;
                                    _row_ist.TREE = _TREE;
                                    if (_index >= 0)
                                    {
                                        _listist.Insert(_index, _row_ist);
                                    }
                                    else _listist.Insert(0, _row_ist);
                                }
                            }
                        }
                        else
                        {
                            _flg = false;
                        }
                        r.Close();
                    }
                }

                _tist.Rows.Clear();
                foreach (dataIst_Print _lst in _listist)
                {
                    DataRow _d = _tist.NewRow();
                    _d.ItemArray = new object[] { _lst.NAME_IST, _lst.CODE_IST, _lst.SUM_YEAR1.ToString("#,##0.0"), _lst.SUM_YEAR2.ToString("#,##0.0"), _lst.SUM_YEAR3.ToString("#,##0.0") };
                    _tist.Rows.Add(_d);
                }
            }
            FastReport.Report rep = new FastReport.Report();
            // Templates are read from the Rep folder beside the executable; when no section has
            // rows, the report object is disposed and nothing is shown.
            switch (_table)
            {
                case 1: rep.Load(Application.StartupPath + "\\Rep\\REP_SPR_5_BA.frx"); break;
                case 2: rep.Load(Application.StartupPath + "\\Rep\\REP_SPR_5_BA_LBO.frx"); break;
                case 3: rep.Load(Application.StartupPath + "\\Rep\\REP_SPR_5_IST.frx"); break;
                default: rep.Dispose(); return;
            }
            // The template's first connection gets the application's connection string
            // FStart.Gds._ConnectStr, so any query the template runs itself uses the same
            // database.
            rep.Dictionary.Connections[0].ConnectionString = FStart.Gds._ConnectStr;
            // All three tables are registered even when empty, so each template finds the BA, LBO
            // and IST sources by name.
            rep.RegisterData(_tba, "BA");
            rep.RegisterData(_tlbo, "LBO");
            rep.RegisterData(_tist, "IST");
            FastReport.ReportPage _rep = (FastReport.ReportPage)rep.Pages[0];
            // Bands are bound by name: DataBA, DataLBO and DataIst receive the dictionary data
            // sources at positions 0, 1 and 2, the order in which the tables were registered
            // above.
            for (int _i = 0; _i <= _rep.Bands.Count - 1; _i++)
            {
                if (_rep.Bands[_i].Name == "DataBA")
                {
                    ((FastReport.DataBand)_rep.Bands[_i]).DataSource = rep.Dictionary.DataSources[0];
                }
                if (_rep.Bands[_i].Name == "DataLBO")
                {
                    ((FastReport.DataBand)_rep.Bands[_i]).DataSource = rep.Dictionary.DataSources[1];
                }
                if (_rep.Bands[_i].Name == "DataIst")
                {
                    ((FastReport.DataBand)_rep.Bands[_i]).DataSource = rep.Dictionary.DataSources[2];
                }
            }
            rep.SetParameterValue("ID_SPRAVKA", ID_SPRAVKA);
            // The check number is recomputed from the database at print time, right after Read, so
            // it matches the stored document.
            rep.SetParameterValue("KONTR_CHISLO", MakeKsSpravka().ToString());
            string _OSN = "";
            // The basis line joins the text, then " от " with the date as dd.MM.yyyy, then " № "
            // with the trimmed number, and skips any blank part; with only a number it starts with
            // " № ".
            if (OSNOVANIE.Trim() != "") _OSN = OSNOVANIE;
            if (DATE_OSNOVANIE != null) _OSN = _OSN + " от " + DATE_OSNOVANIE.Value.ToString("dd.MM.yyyy");
            if (NUM_OSNOVANIE.Trim() != "") _OSN = _OSN + " № " + NUM_OSNOVANIE.Trim();
            rep.SetParameterValue("OSN", _OSN);
            rep.Show();
            rep.Dispose();
        }
        #endregion

        #region проверка текущего статуса
        // проверка на возможность внесения изменений
        // выгрузка 1 - заполнение
        // переход в выгрузка
        public void Conform(SpravkaConform_PodLica _pl)
        {
            // Moves a status 1 document to status 2 and stores the signatories from _pl; any other
            // status leaves both the table and ID_STATUS unchanged.
            if (ID_STATUS == 1)
            {
                ID_STATUS = 2;
                // DATE_CHANGE_STATUS gets today's date without a time, in the same en-US # literal
                // form used throughout.
                string _query = "UPDATE SPRAVKA_5_INFO SET " +
                " ID_STATUS =  2, " +
                "DATE_CHANGE_STATUS = #" + DateTime.Now.ToString("d", CultureInfo.CreateSpecificCulture("en-US")) + "#, " +
                "FIO_CHIEF = ?, " +
                "POST_CHIEF = ?, " +
                "FIO_MAIN_CHIEF = ?, " +
                "POST_MAIN_CHIEF = ? " +
                "WHERE ID_SPRAVKA = " + ID_SPRAVKA.ToString();
                OleDbCommand ocmd = new OleDbCommand(_query, FStart.Gds._OleCon2007);
                AddText(ocmd, _pl.FIO_CHIEF);
                AddText(ocmd, _pl.POST_CHIEF);
                AddText(ocmd, _pl.FIO_MAIN_CHIEF);
                AddText(ocmd, _pl.POST_MAIN_CHIEF);
                ocmd.ExecuteNonQuery();
            }
        }
        // выгрузка 2 - выгрузка
        // переход в подготовка к утверд
        public void Unload()
        {
            // Only status 2 moves to 3; any other status leaves everything unchanged.
            if (ID_STATUS == 2)
            {
                ID_STATUS = 3;
                string _query = "UPDATE SPRAVKA_5_INFO SET " +
                " ID_STATUS =  3, " +
                "DATE_CHANGE_STATUS = #" + DateTime.Now.ToString("d", CultureInfo.CreateSpecificCulture("en-US")) + "# " +
                "WHERE ID_SPRAVKA = " + ID_SPRAVKA.ToString();
                OleDbCommand ocmd = new OleDbCommand(_query, FStart.Gds._OleCon2007);
                ocmd.ExecuteNonQuery();
            }
        }
        // подготовка к утверждению - утверждение
        public void Confirm()
        {
            // Unlike Conform and Unload, this sets status 4 whatever the current status is;
            // CheckStatus is the method that tests the stored value.
            ID_STATUS = 4;
            string _query = "UPDATE SPRAVKA_5_INFO SET " +
                " ID_STATUS =  " + ID_STATUS.ToString() + ", " +
                "DATE_CHANGE_STATUS = #" + DateTime.Now.ToString("d", CultureInfo.CreateSpecificCulture("en-US")) + "# " +
                "WHERE ID_SPRAVKA = " + ID_SPRAVKA.ToString();
            OleDbCommand ocmd = new OleDbCommand(_query, FStart.Gds._OleCon2007);
            ocmd.ExecuteNonQuery();
        }
        // утверждение - годовая
        public void Annual()
        {
            // Sets status 5 without checking the current one, as Confirm does.
            ID_STATUS = 5;
            string _query = "UPDATE SPRAVKA_5_INFO SET " +
                " ID_STATUS =  " + ID_STATUS.ToString() + ", " +
                "DATE_CHANGE_STATUS = #" + DateTime.Now.ToString("d", CultureInfo.CreateSpecificCulture("en-US")) + "# " +
                "WHERE ID_SPRAVKA = " + ID_SPRAVKA.ToString();
            OleDbCommand ocmd = new OleDbCommand(_query, FStart.Gds._OleCon2007);
            ocmd.ExecuteNonQuery();
        }
        // выгрузка - заполнение
        public void Respond()
        {
            // Returns the stored document to status 1 and blanks the four signatory columns, but
            // only in the table: ID_STATUS and the signatory fields of this object keep their old
            // values until the next Read.
            string _query = "UPDATE SPRAVKA_5_INFO SET " +
                       " ID_STATUS =  1," +
                       @"FIO_CHIEF = '', 
                    POST_CHIEF = '', 
                    FIO_MAIN_CHIEF = '', 
                    POST_MAIN_CHIEF = '', " +
                       "DATE_CHANGE_STATUS = #" + DateTime.Now.ToString("d", CultureInfo.CreateSpecificCulture("en-US")) + "# " +
                       "WHERE ID_SPRAVKA = " + ID_SPRAVKA.ToString();
            OleDbCommand ocmd = new OleDbCommand(_query, FStart.Gds._OleCon2007);
            ocmd.ExecuteNonQuery();
        }
        #endregion

        #region удаление
        // удаление справки
        public bool Delete()
        {
            try
            {
                // The header and the three row tables are deleted by separate statements with no
                // transaction; if one throws, the deletes already run stay done and false is
                // returned.
                string _query = "Delete From SPRAVKA_5_INFO Where ID_SPRAVKA = " + ID_SPRAVKA;
                OleDbCommand ocmd = new OleDbCommand(_query, FStart.Gds._OleCon2007);
                ocmd.ExecuteNonQuery();
                _query = "Delete From SPRAVKA_5_ROW_BA Where ID_SPRAVKA = " + ID_SPRAVKA;
                ocmd = new OleDbCommand(_query, FStart.Gds._OleCon2007);
                ocmd.ExecuteNonQuery();
                _query = "Delete From SPRAVKA_5_ROW_LBO Where ID_SPRAVKA = " + ID_SPRAVKA;
                ocmd = new OleDbCommand(_query, FStart.Gds._OleCon2007);
                ocmd.ExecuteNonQuery();
                _query = "Delete From SPRAVKA_5_ROW_IST Where ID_SPRAVKA = " + ID_SPRAVKA;
                ocmd = new OleDbCommand(_query, FStart.Gds._OleCon2007);
                ocmd.ExecuteNonQuery();
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion

        #region проверка статуса
        public bool CheckStatus(List<int> _st)
        {
            bool _l = false;
            // The status is read from the table, not from the ID_STATUS field, so a change written
            // by another user is seen; a missing header returns false with no message.
            string _query = @"SELECT SPRAVKA_5_INFO.ID_STATUS, SPR_STATUS_SPRAVKA.NAME_STATUS FROM SPRAVKA_5_INFO LEFT JOIN SPR_STATUS_SPRAVKA ON SPR_STATUS_SPRAVKA.ID_STATUS = SPRAVKA_5_INFO.ID_STATUS WHERE ID_SPRAVKA = " + ID_SPRAVKA;
            OleDbCommand ocmd = new OleDbCommand(_query, FStart.Gds._OleCon2007);
            OleDbDataReader r = ocmd.ExecuteReader();
            if (r.Read())
            {
                if (_st.FindIndex(c => c == (int)r["ID_STATUS"]) != -1)
                {
                    _l = true;
                }
                else
                {
                    // A status outside _st shows a message with NUM_SPRAVKA and the status name,
                    // and the method returns false.
                    MessageBox.Show("Операция невозможна, т.к. справка № " + NUM_SPRAVKA + " находиться в статусе <<" + r["NAME_STATUS"] + ">>!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    _l = false;
                }
            }
            r.Close();
            return _l;
        }
        #endregion

        #region проверка залочена ли запись
        public bool IsLock()
        {
            bool _l = false;
            // The query yields a row only when ID_USER_LOCK is set to another user; an unlocked
            // record or one locked by the current user returns false, so the current user can
            // reopen their own document.
            string _query = @"SELECT SPR_USER.FIO FROM SPRAVKA_5_INFO LEFT JOIN  SPR_USER ON SPR_USER.ID_USER = SPRAVKA_5_INFO.ID_USER_LOCK WHERE ID_SPRAVKA = " + ID_SPRAVKA + " AND (ID_USER_LOCK IS NOT NULL AND ID_USER_LOCK <> " + FStart.GUser._Id_user + ")";
            OleDbCommand ocmd = new OleDbCommand(_query, FStart.Gds._OleCon2007);
            OleDbDataReader r = ocmd.ExecuteReader();
            if (r.Read())
            {
                MessageBox.Show("Документ заблокирован пользователем - " + r["Fio"].ToString(), "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                _l = true;
            }
            r.Close();
            return _l;
        }
        // _lock = 1 запись залочена
        // _lock = 0 запись разлочена
        public void RecordLock(int _lock)
        {
            string _query = @" UPdate SPRAVKA_5_INFO ";
            // Only 0 and 1 add a Set clause; 0 clears both lock columns, and 1 stores
            // FStart.GUser._Id_user and today's date.
            if (_lock == 0)
            {
                _query = _query + " Set ID_USER_LOCK = NULL, ";
                _query = _query + " DATE_LOCK = Null ";
            }
            if (_lock == 1)
            {
                _query = _query + " Set ID_USER_LOCK = " + FStart.GUser._Id_user + " , ";
                _query = _query + " Date_Lock = #" + DateTime.Now.ToString("d", CultureInfo.CreateSpecificCulture("en-US")) + "# ";
            }
            _query = _query + "  Where ID_SPRAVKA = " + ID_SPRAVKA;
            // Only the command is disposed here; the shared connection is not closed.
            using (OleDbCommand _с = new OleDbCommand(_query, FStart.Gds._OleCon2007)) { _с.ExecuteNonQuery(); }
        }
        #endregion

        /// <summary>
        /// A value of -1 means no header row exists yet; Write inserts on -1 and updates otherwise,
        /// and every query in this class filters by this key.
        /// </summary>
        public int ID_SPRAVKA = -1;
        /// <summary>
        /// Read casts the stored value to int, and Insert and Update write it back.
        /// </summary>
        public int CURRENT_YEAR = 0;
        /// <summary>
        /// Nullable so that an absent basis date can round-trip: null is written as SQL null and
        /// skipped in both the checksum and the report's basis line.
        /// </summary>
        public DateTime? DATE_OSNOVANIE = null;
        /// <summary>
        /// The three row lists stay null until Read finds rows for them; InsertRows and Print treat
        /// null and empty alike.
        /// </summary>
        public List<Class_Spravka_Data_R> ListDataBA = null;
        public List<Class_Spravka_Data_R> ListDataLBO = null;
        public List<Class_Spravka_Data_IST> ListDataIST = null;        
    }
}
