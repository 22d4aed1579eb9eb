/*
 * Reads, lists, deletes and exports to XML Spravka_5 records stored in an OLE DB database. Each
 * record is a header row in SPRAVKA_5_INFO plus detail rows in SPRAVKA_5_ROW_BA, SPRAVKA_5_ROW_LBO
 * and SPRAVKA_5_ROW_IST, all linked by ID_SPRAVKA. Create prepares a blank draft in
 * CurrentSpravka, FillList rebuilds ListSpr from header rows only, Read assembles one full record
 * with its three row lists, and Delete_Spr removes a record from the tables and from ListSpr.
 * MakeXML re-reads each requested ID through Read and writes all of them into one Windows-1251 XML
 * packet. Every query runs on the shared connection FStart.Gds._OleCon2007, which must already be
 * open.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace RR
{
    /// <summary>
    /// Static holder for the Spravka_5 working state; both fields below are shared by every caller
    /// in the process.
    /// </summary>
    public static class Spravka_5
    {
        /// <summary>
        /// Record being edited; Create replaces it with a fresh draft and nothing in this class
        /// reads it back.
        /// </summary>
        public static Class_Spravka_5 CurrentSpravka = null;
        /// <summary>
        /// Header summaries for the list view; null until FillList runs, and Delete_Spr depends on
        /// it being filled.
        /// </summary>
        public static List<Class_Spravka_5> ListSpr = null;
        //-------------------------------------------------------------------------------------------
        
        public static String ReplaceToXML(string buf)
        {
            // Ampersand must be escaped first: if it ran after the other replacements, "&gt;"
            // would become "&amp;gt;". Example: "A<B & C" gives "A&lt;B &amp; C".
            buf = buf.Replace("&", "&amp;");
            buf = buf.Replace(">", "&gt;");
            buf = buf.Replace("<", "&lt;");
            buf = buf.Replace("\"", "&quot;");
            // Only a doubled apostrophe is turned into an entity, as one &apos; for the pair; a
            // single apostrophe passes through unchanged.
            buf = buf.Replace("''", "&apos;");
            buf = buf.Replace("`", "&apos;");
            return buf;
        }
        //-------------------------------------------------------------------------------------------
        //создание справки
        public static Boolean Create()
        {
           // The draft is built only in memory; nothing is written to the database here, and the
           // method always returns true.
           CurrentSpravka = new Class_Spravka_5();
           CurrentSpravka.CURRENT_YEAR = System.DateTime.Now.Year;
           CurrentSpravka.DATE_FORPRINT = System.DateTime.Now;
           // Status 1 is the editable state: Read sets flgOnlyView for any other status, so a new
           // record starts editable.
           CurrentSpravka.ID_STATUS = 1;
           CurrentSpravka.NAME_STATUS = "Черновик";
           // Codes start as empty strings rather than null, so code that concatenates or calls
           // ToString on them does not meet a null.
           CurrentSpravka.CODE_DEP = "";
           CurrentSpravka.CODE_QUESTION = "";
           CurrentSpravka.CODE_VIDIZM = "";
           CurrentSpravka.CODE_DOP_INFO = "";
           return true;
        }
        //-------------------------------------------------------------------------------------------
        //чтение справки
        public static Class_Spravka_5 Read(int ID_SPRAVKA)
        {
            // Stays null when no header row matches, which is the value callers such as MakeXML
            // test for.
            Class_Spravka_5 _Cl = null;
            // Header joined to four lookup tables that supply display names (NAME_DEP,
            // NAME_VIDIZM, NAME_QUESTION, NAME_DOP_INFO) and to the status table for NAME_STATUS.
            // LEFT JOIN keeps the header even when a code has no lookup match; the name then reads
            // as an empty string.
            String _Query = "SELECT Head.NUM_SPRAVKA, Head.ID_STATUS, Head.CURRENT_YEAR,Head.CODE_GLAVA, Head.CODE_DEP,Head.DATE_FORPRINT,Head.DATE_CHANGE_STATUS,Head.FIO_EXECUTOR_CREATE,Head.POST_EXECUTOR_CREATE,Head.FIO_CHIEF,Head.POST_CHIEF,Head.FIO_MAIN_CHIEF,Head.POST_MAIN_CHIEF,Head.FIO_EXECUTOR_CHANGE,Head.POST_EXECUTOR_CHANGE,Head.OSNOVANIE,Head.CODE_VIDIZM,Head.DATE_OSNOVANIE,Head.NUM_OSNOVANIE,Head.CODE_QUESTION,Head.CODE_DOP_INFO,Head.BA_ITOGO_YEAR1,Head.BA_ITOGO_YEAR2,Head.BA_ITOGO_YEAR3,Head.LBO_ITOGO_YEAR1,Head.LBO_ITOGO_YEAR2,Head.LBO_ITOGO_YEAR3,Head.IST_ITOGO_YEAR1,Head.IST_ITOGO_YEAR2,Head.IST_ITOGO_YEAR3,SPR_STATUS_SPRAVKA.NAME_STATUS,KLK_DEP.F_NAME_DEP AS NAME_DEP,KLK_VIDIZM.F_NAME_VIDIZM AS NAME_VIDIZM,KLK_QUESTION.F_NAME_QUESTION AS NAME_QUESTION,KLK_DOP_INFO.F_NAME_DOP_INFO AS NAME_DOP_INFO ";
            // Access-style SQL needs each additional join wrapped in parentheses, which is why the
            // FROM clause opens with four of them.
            _Query += "FROM ((((SPRAVKA_5_INFO as Head LEFT JOIN SPR_STATUS_SPRAVKA ON Head.ID_STATUS = SPR_STATUS_SPRAVKA.ID_STATUS) ";
            _Query += "LEFT JOIN KLK_DEP ON Head.CODE_DEP = KLK_DEP.CODE_DEP)  ";
            _Query += "LEFT JOIN KLK_VIDIZM ON Head.CODE_VIDIZM = KLK_VIDIZM.CODE_VIDIZM) ";
            _Query += "LEFT JOIN KLK_QUESTION ON Head.CODE_QUESTION = KLK_QUESTION.CODE_QUESTION)  ";
            _Query += "LEFT JOIN KLK_DOP_INFO ON Head.CODE_DOP_INFO = KLK_DOP_INFO.CODE_DOP_INFO ";
            // The integer ID is appended as text; being an Int32 it can only produce digits and an
            // optional minus sign.
            _Query += "WHERE Head.ID_SPRAVKA = " + ID_SPRAVKA.ToString();
            // Выполняем запрос к базе данных
            using (OleDbCommand _Comm = new OleDbCommand(_Query, FStart.Gds._OleCon2007))
            {
                OleDbDataReader _Read = _Comm.ExecuteReader();
                if (_Read.HasRows == true)
                {
                    _Cl = new Class_Spravka_5();
                    // Each row overwrites the same object, so if the joins produced several rows,
                    // the values of the last one remain.
                    while (_Read.Read())
                    {
                        _Cl.ID_SPRAVKA = ID_SPRAVKA;
                        // Direct casts like this throw if the column is DBNull, so these header
                        // columns must always be filled.
                        _Cl.NUM_SPRAVKA = (Int32)_Read["NUM_SPRAVKA"];

                        _Cl.ID_STATUS = (Int32)_Read["ID_STATUS"];
                        _Cl.NAME_STATUS = _Read["NAME_STATUS"].ToString();
                        // Any status other than 1 makes the loaded record view-only.
                        if (_Cl.ID_STATUS != 1) _Cl.flgOnlyView = true; else _Cl.flgOnlyView = false;

                        _Cl.CODE_GLAVA = _Read["CODE_GLAVA"].ToString();
                        _Cl.CURRENT_YEAR = (Int32)_Read["CURRENT_YEAR"];
                        _Cl.CODE_DEP = _Read["CODE_DEP"].ToString();
                        _Cl.NAME_DEP = _Read["NAME_DEP"].ToString();
                        _Cl.DATE_FORPRINT = (DateTime)_Read["DATE_FORPRINT"];
                        _Cl.FIO_EXECUTOR_CREATE = _Read["FIO_EXECUTOR_CREATE"].ToString();
                        _Cl.POST_EXECUTOR_CREATE = _Read["POST_EXECUTOR_CREATE"].ToString();
                        _Cl.FIO_CHIEF = _Read["FIO_CHIEF"].ToString();
                        _Cl.POST_CHIEF = _Read["POST_CHIEF"].ToString();
                        _Cl.FIO_MAIN_CHIEF = _Read["FIO_MAIN_CHIEF"].ToString();
                        _Cl.POST_MAIN_CHIEF = _Read["POST_MAIN_CHIEF"].ToString();
                        _Cl.FIO_EXECUTOR_CHANGE = _Read["FIO_EXECUTOR_CHANGE"].ToString();
                        _Cl.POST_EXECUTOR_CHANGE = _Read["POST_EXECUTOR_CHANGE"].ToString();
                        _Cl.CODE_VIDIZM = _Read["CODE_VIDIZM"].ToString();
                        _Cl.NAME_VIDIZM = _Read["NAME_VIDIZM"].ToString();
                        _Cl.OSNOVANIE = _Read["OSNOVANIE"].ToString();
                        // DBNull turns into an empty string through ToString, which is how a
                        // missing date is detected and stored as null.
                        if (_Read["DATE_OSNOVANIE"].ToString() != "") _Cl.DATE_OSNOVANIE = (DateTime)_Read["DATE_OSNOVANIE"]; else _Cl.DATE_OSNOVANIE = null;
                        _Cl.NUM_OSNOVANIE = _Read["NUM_OSNOVANIE"].ToString();
                        _Cl.CODE_QUESTION = _Read["CODE_QUESTION"].ToString();
                        _Cl.NAME_QUESTION = _Read["NAME_QUESTION"].ToString();
                        _Cl.CODE_DOP_INFO = _Read["CODE_DOP_INFO"].ToString();
                        // Convert.ToDecimal accepts any numeric column type the provider returns,
                        // for example Double or Currency.
                        _Cl.BA_ITOGO_YEAR1 = Convert.ToDecimal(_Read["BA_ITOGO_YEAR1"]);
                        _Cl.BA_ITOGO_YEAR2 = Convert.ToDecimal(_Read["BA_ITOGO_YEAR2"]);
                        _Cl.BA_ITOGO_YEAR3 = Convert.ToDecimal(_Read["BA_ITOGO_YEAR3"]); ;
                        _Cl.LBO_ITOGO_YEAR1 = Convert.ToDecimal(_Read["LBO_ITOGO_YEAR1"]);
                        _Cl.LBO_ITOGO_YEAR2 = Convert.ToDecimal(_Read["LBO_ITOGO_YEAR2"]);
                        _Cl.LBO_ITOGO_YEAR3 = Convert.ToDecimal(_Read["LBO_ITOGO_YEAR3"]); ;
                        _Cl.IST_ITOGO_YEAR1 = Convert.ToDecimal(_Read["IST_ITOGO_YEAR1"]);
                        _Cl.IST_ITOGO_YEAR2 = Convert.ToDecimal(_Read["IST_ITOGO_YEAR2"]);
                        _Cl.IST_ITOGO_YEAR3 = Convert.ToDecimal(_Read["IST_ITOGO_YEAR3"]);
                    }
                }
                _Read.Close();
            }

            // получим данные по разделу 2 
            _Query = "SELECT * FROM SPRAVKA_5_ROW_BA WHERE ID_SPRAVKA = " + ID_SPRAVKA.ToString();
            using (OleDbCommand _Comm = new OleDbCommand(_Query, FStart.Gds._OleCon2007))
            {
                OleDbDataReader _Read2 = _Comm.ExecuteReader();
                // The list is created only when rows exist, so a section with no rows leaves
                // ListDataBA null and MakeXML skips it.
                if (_Read2.HasRows == true)
                {
                    Class_Spravka_Data_R _Class;
                    _Cl.ListDataBA = new List<Class_Spravka_Data_R>();
                    _Cl.ListDataBA.Clear();

                    while (_Read2.Read())
                    {
                        _Class = new Class_Spravka_Data_R();
                        _Class.ID_ROW = (Int32)_Read2["ID_ROW"];
                        _Class.ID_SPRAVKA = (Int32)_Read2["ID_SPRAVKA"];
                        _Class.CODE_GLAVA = _Read2["CODE_GLAVA"].ToString();
                        _Class.CODE_KOSGU = _Read2["CODE_KOSGU"].ToString();
                        // Section and subsection codes are joined into one string; MakeXML splits
                        // it back with Substring(0,2) and Substring(2,2). Example: "01" + "04"
                        // gives "0104", exported as CODE_RD 01 and CODE_PRD 04.
                        _Class.CODE_RAZDEL = _Read2["CODE_RAZDEL"].ToString() + _Read2["CODE_PODRAZDEL"].ToString();
                        _Class.CODE_STATIA = _Read2["CODE_STATIA"].ToString();
                        _Class.CODE_VID = _Read2["CODE_VID"].ToString();
                        _Class.COMMENT = _Read2["COMMENT"].ToString();
                        _Class.SUM_YEAR1 = Convert.ToDecimal(_Read2["SUM_YEAR1"]);
                        _Class.SUM_YEAR2 = Convert.ToDecimal(_Read2["SUM_YEAR2"]);
                        _Class.SUM_YEAR3 = Convert.ToDecimal(_Read2["SUM_YEAR3"]);
                        _Cl.ListDataBA.Add(_Class);
                    }
                }
                _Read2.Close();
            }
            // получим данные по разделу 3 
            _Query = "SELECT * FROM SPRAVKA_5_ROW_LBO WHERE ID_SPRAVKA = " + ID_SPRAVKA.ToString();
            using (OleDbCommand _Comm = new OleDbCommand(_Query, FStart.Gds._OleCon2007))
            {
                OleDbDataReader _Read2 = _Comm.ExecuteReader();
                if (_Read2.HasRows == true)
                {
                    Class_Spravka_Data_R _Class;
                    _Cl.ListDataLBO = new List<Class_Spravka_Data_R>();
                    _Cl.ListDataLBO.Clear();

                    while (_Read2.Read())
                    {
                        _Class = new Class_Spravka_Data_R();
                        _Class.ID_ROW = (Int32)_Read2["ID_ROW"];
                        _Class.ID_SPRAVKA = (Int32)_Read2["ID_SPRAVKA"];
                        _Class.CODE_GLAVA = _Read2["CODE_GLAVA"].ToString();
                        _Class.CODE_KOSGU = _Read2["CODE_KOSGU"].ToString();
                        _Class.CODE_RAZDEL = _Read2["CODE_RAZDEL"].ToString() + _Read2["CODE_PODRAZDEL"].ToString();
                        _Class.CODE_STATIA = _Read2["CODE_STATIA"].ToString();
                        _Class.CODE_VID = _Read2["CODE_VID"].ToString();
                        _Class.COMMENT = _Read2["COMMENT"].ToString();
                        _Class.SUM_YEAR1 = Convert.ToDecimal(_Read2["SUM_YEAR1"]);
                        _Class.SUM_YEAR2 = Convert.ToDecimal(_Read2["SUM_YEAR2"]);
                        _Class.SUM_YEAR3 = Convert.ToDecimal(_Read2["SUM_YEAR3"]);
                        _Cl.ListDataLBO.Add(_Class);
                    }
                }
                _Read2.Close();
            }
            // получим данные по разделу 4 
            _Query = "SELECT * FROM SPRAVKA_5_ROW_IST WHERE ID_SPRAVKA = " + ID_SPRAVKA.ToString();
            using (OleDbCommand _Comm = new OleDbCommand(_Query, FStart.Gds._OleCon2007))
            {
                OleDbDataReader _Read2 = _Comm.ExecuteReader();
                if (_Read2.HasRows == true)
                {
                    Class_Spravka_Data_IST _Class;
                    _Cl.ListDataIST = new List<Class_Spravka_Data_IST>();
                    _Cl.ListDataIST.Clear();

                    while (_Read2.Read())
                    {
                        _Class = new Class_Spravka_Data_IST();
                        _Class.ID_ROW = (Int32)_Read2["ID_ROW"];
                        _Class.ID_SPRAVKA = (Int32)_Read2["ID_SPRAVKA"];
                        _Class.CODE_GLAVA = _Read2["CODE_GLAVA"].ToString();
                        _Class.CODE_IST = _Read2["CODE_IST"].ToString();
                        _Class.COMMENT = _Read2["COMMENT"].ToString();
                        _Class.SUM_YEAR1 = Convert.ToDecimal(_Read2["SUM_YEAR1"]);
                        _Class.SUM_YEAR2 = Convert.ToDecimal(_Read2["SUM_YEAR2"]);
                        _Class.SUM_YEAR3 = Convert.ToDecimal(_Read2["SUM_YEAR3"]);
                        _Cl.ListDataIST.Add(_Class);
                    }
                }
                _Read2.Close();
            }
            // The returned object has the header and any non-empty row lists; lists for sections
            // without rows stay null.
            return _Cl;
        }
        //------------------------------------------------------------------------------------------------------------
        //заполнение списка справок
        public static void FillList()
        {
            // A new list is created on every call, so references previously taken to ListSpr no
            // longer follow later changes.
            ListSpr = new List<Class_Spravka_5>();
            ListSpr.Clear();

            // Only the columns the list view needs are selected; CURRENT_YEAR, names of lookups
            // and detail rows are not loaded here.
            string _Query = "SELECT Head_Spr.ID_SPRAVKA,Head_Spr.NUM_SPRAVKA,Head_Spr.DATE_FORPRINT,Head_Spr.DATE_CHANGE_STATUS, ";
            _Query += "Head_Spr.CODE_DEP,Head_Spr.FIO_EXECUTOR_CHANGE,Head_Spr.CODE_VIDIZM,Head_Spr.BA_ITOGO_YEAR1, ";
            _Query += "Head_Spr.BA_ITOGO_YEAR2,Head_Spr.BA_ITOGO_YEAR3,Head_Spr.LBO_ITOGO_YEAR1,Head_Spr.LBO_ITOGO_YEAR2, ";
            _Query += "Head_Spr.LBO_ITOGO_YEAR3,Head_Spr.IST_ITOGO_YEAR1,Head_Spr.IST_ITOGO_YEAR2,Head_Spr.IST_ITOGO_YEAR3, ";
            _Query += "SPR_STATUS_SPRAVKA.ID_STATUS,SPR_STATUS_SPRAVKA.NAME_STATUS ";
            // No WHERE clause: every header row in the table becomes one list entry.
            _Query += "FROM SPRAVKA_5_INFO as Head_Spr LEFT JOIN SPR_STATUS_SPRAVKA on SPR_STATUS_SPRAVKA.ID_STATUS = Head_Spr.ID_STATUS ";

            OleDbCommand _Comm = new OleDbCommand(_Query, FStart.Gds._OleCon2007);
            OleDbDataReader _Read = _Comm.ExecuteReader();
            while (_Read.Read())
            {
                Class_Spravka_5 _Cl = new Class_Spravka_5();
                _Cl.ID_SPRAVKA = (Int32)_Read["ID_SPRAVKA"];
                _Cl.NUM_SPRAVKA = (Int32)_Read["NUM_SPRAVKA"];
                _Cl.DATE_FORPRINT = (DateTime)_Read["DATE_FORPRINT"];
                // Same empty-string test as in Read, giving null for a record whose status has
                // never changed.
                if (_Read["DATE_CHANGE_STATUS"].ToString() != "") _Cl.DATE_CHANGE_STATUS = (DateTime)_Read["DATE_CHANGE_STATUS"]; else _Cl.DATE_CHANGE_STATUS = null;
                _Cl.CODE_DEP = _Read["CODE_DEP"].ToString();
                _Cl.FIO_EXECUTOR_CHANGE = _Read["FIO_EXECUTOR_CHANGE"].ToString();
                _Cl.CODE_VIDIZM = _Read["CODE_VIDIZM"].ToString();
                _Cl.BA_ITOGO_YEAR1 = Convert.ToDecimal(_Read["BA_ITOGO_YEAR1"]);
                _Cl.BA_ITOGO_YEAR2 = Convert.ToDecimal(_Read["BA_ITOGO_YEAR2"]);
                _Cl.BA_ITOGO_YEAR3 = Convert.ToDecimal(_Read["BA_ITOGO_YEAR3"]);
                _Cl.LBO_ITOGO_YEAR1 = Convert.ToDecimal(_Read["LBO_ITOGO_YEAR1"]);
                _Cl.LBO_ITOGO_YEAR2 = Convert.ToDecimal(_Read["LBO_ITOGO_YEAR2"]);
                _Cl.LBO_ITOGO_YEAR3 = Convert.ToDecimal(_Read["LBO_ITOGO_YEAR3"]);
                _Cl.IST_ITOGO_YEAR1 = Convert.ToDecimal(_Read["IST_ITOGO_YEAR1"]);
                _Cl.IST_ITOGO_YEAR2 = Convert.ToDecimal(_Read["IST_ITOGO_YEAR2"]);
                _Cl.IST_ITOGO_YEAR3 = Convert.ToDecimal(_Read["IST_ITOGO_YEAR3"]);
                // Status ID comes from the joined status table rather than the header, so the cast
                // needs a matching status row.
                _Cl.ID_STATUS = (Int32)_Read["ID_STATUS"];
                _Cl.NAME_STATUS = _Read["NAME_STATUS"].ToString();

                ListSpr.Add(_Cl);
            }
            _Read.Close();
        }
        //-------------------------------------------------------------------------------------------------------
        //удаление справки с расходами
        public static void Delete_Spr(Class_Spravka_5 _Class_Spr)
        {
            // Header is deleted first, then the three detail tables; each statement runs as its
            // own command in this order.
            string _Query = "Delete From SPRAVKA_5_INFO Where ID_SPRAVKA = " + _Class_Spr.ID_SPRAVKA;
            OleDbCommand _Comm = new OleDbCommand(_Query, FStart.Gds._OleCon2007);
            _Comm.ExecuteNonQuery();

            _Query = "Delete From SPRAVKA_5_ROW_BA Where ID_SPRAVKA = " + _Class_Spr.ID_SPRAVKA;
            _Comm = new OleDbCommand(_Query, FStart.Gds._OleCon2007);
            _Comm.ExecuteNonQuery();

            _Query = "Delete From SPRAVKA_5_ROW_LBO Where ID_SPRAVKA = " + _Class_Spr.ID_SPRAVKA;
            _Comm = new OleDbCommand(_Query, FStart.Gds._OleCon2007);
            _Comm.ExecuteNonQuery();

            _Query = "Delete From SPRAVKA_5_ROW_IST Where ID_SPRAVKA = " + _Class_Spr.ID_SPRAVKA;
            _Comm = new OleDbCommand(_Query, FStart.Gds._OleCon2007);
            _Comm.ExecuteNonQuery();

            // List.Remove locates the entry through Equals; if none matches, ListSpr is left
            // unchanged. ListSpr must already exist, as built by FillList.
            ListSpr.Remove(_Class_Spr);
        }
       
        //-------------------------------------------------------------------------------------------------------
        //генерация выгрузки XML

        public static Boolean MakeXML(List<Int32> ListNumSpr, String _CODE_DEP)
        {
            // Becomes true only after at least one record is written; a cancelled dialog, no
            // readable IDs, or an early exception all leave it false.
            Boolean _flag = false;
            try
            {
                String _Str, _NameXML;
                // File name is built as chief code + department code + two-digit year + two-digit
                // month, with day, sequence number and "05" appended later. Substring(2,2) keeps
                // the last two digits of a four-digit year.
                _NameXML = FStart.GGlava._Code_Glava;
                _NameXML += _CODE_DEP;
                _NameXML += DateTime.Now.Year.ToString().Substring(2, 2);
                _NameXML += DateTime.Now.Month.ToString("00");

                // MAX always returns one row; NUM is DBNull when no export of this kind has been
                // logged for today yet.
                _Str = "SELECT MAX(NUMBER_UNLOAD) AS NUM FROM T_UNLOAD_SPRAVKA WHERE SIGN_SPRAVKA = '5' ";
                // en-US short date gives month/day/year, the order Access expects inside #...#
                // literals regardless of the machine's locale.
                _Str += "AND DATE_UNLOAD = #" + System.DateTime.Now.ToString("d", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) + "#";
                OleDbCommand _comm = new OleDbCommand(_Str, FStart.Gds._OleCon2007);
                OleDbDataReader _CurRow = _comm.ExecuteReader();
                Int32 _Number = 0;
                while (_CurRow.Read())
                {
                    if (_CurRow["NUM"].ToString() != "")
                    {
                       // Next number is the previous maximum plus one, so the exports of one day
                       // are numbered 0, 1, 2 and so on. Convert.ToInt16 limits the stored value
                       // to 32767.
                       _Number = Convert.ToInt16(_CurRow["NUM"]) + 1;
                       // The user name is passed as a positional ? parameter; OLE DB binds by
                       // position, so the "@FIO_UNLOAD" name has no effect. A null name is sent as
                       // an empty string.
                       _Str = "UPDATE T_UNLOAD_SPRAVKA SET NUMBER_UNLOAD =  " + _Number.ToString() + ", FIO_UNLOAD = ?";
                       _Str += " WHERE SIGN_SPRAVKA = '5' ";
                       _Str += "AND DATE_UNLOAD = #" + System.DateTime.Now.ToString("d", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) + "#";
                       _comm = new OleDbCommand(_Str, FStart.Gds._OleCon2007);
                       _comm.Parameters.AddWithValue("@FIO_UNLOAD", (object)FStart.GUser._Fio ?? "");
                       _comm.ExecuteNonQuery();
                    }
                    else
                    {
                        // First export of the day inserts the log row with number 0.
                        _Number = 0;
                        _Str = "INSERT INTO T_UNLOAD_SPRAVKA(SIGN_SPRAVKA,DATE_UNLOAD,NUMBER_UNLOAD,FIO_UNLOAD) VALUES('5',#";
                        _Str += System.DateTime.Now.ToString("d", System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));
                        _Str += "#, " + _Number.ToString() + ", ?)";
                        _comm = new OleDbCommand(_Str, FStart.Gds._OleCon2007);
                        _comm.Parameters.AddWithValue("@FIO_UNLOAD", (object)FStart.GUser._Fio ?? "");
                        _comm.ExecuteNonQuery();
                    }
                }
                // The counter is saved before the dialog opens, so cancelling the dialog still
                // uses up that day's number.
                _CurRow.Close();             

                _NameXML += DateTime.Now.Day.ToString("00");
                // Two-digit sequence; example: the third export of a day has number 2 and adds
                // "02".
                _NameXML += _Number.ToString("00");
                _NameXML += "05"; //Определяет создается справка __05__508010000.xml
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.FileName = _NameXML;
                sfd.DefaultExt = "xml";
                sfd.Filter = "Файлы XML (*.xml)|*.xml";                             
                
                // Only the folder chosen in the dialog is used: the file is always saved under
                // _NameXML, whatever name the user typed.
                if (sfd.ShowDialog() == DialogResult.OK)
                {                                       
                    FileInfo FInfo = new FileInfo(sfd.FileName);
                    _Str = FInfo.Directory + "\\" + _NameXML + ".xml";
                    // File.Create overwrites an existing file of the same name without asking.
                    FileStream _fstr = File.Create(_Str);
                    // Code page 1251 matches the encoding declared in the XML header written next,
                    // so Cyrillic text is read back correctly.
                    using (StreamWriter _sw = new StreamWriter(_fstr, Encoding.GetEncoding(1251)))
                    {
                        _sw.WriteLine("<?xml version=\"1.0\" encoding=\"WINDOWS-1251\" standalone=\"yes\"?>");
                        // SOFTWARE_PRODUCT_VERSION is filled from the running assembly's version.
                        _sw.WriteLine("<PACKET_ED xmlns=\"urn:mfrf-ru:ed:v2.0\" FORMAT_VERSION=\"2009.01\" SOFTWARE_PRODUCT=\"ГРС_СПРАВКИ\" SOFTWARE_PRODUCT_VERSION=\"" + Assembly.GetExecutingAssembly().GetName().Version.ToString().Trim() + "\">");
                        foreach (Int32 _IdSpr in ListNumSpr)
                        {
                            // Each ID is re-read in full from the database; IDs with no header row
                            // come back null and are silently skipped.
                            Class_Spravka_5 _CurSpr = Spravka_5.Read(_IdSpr);
                            if (_CurSpr != null)
                            {
                                _sw.WriteLine("<SPR>");
                                // Codes are written without ReplaceToXML; only OSNOVANIE and
                                // NUM_OSNOVANIE go through escaping.
                                _sw.WriteLine("<CODE_GRBS>" + _CurSpr.CODE_GLAVA.ToString() + "</CODE_GRBS>");
                                _sw.WriteLine("<DATE_FORM>" + _CurSpr.DATE_FORPRINT.ToString("yyyy-MM-dd") + "</DATE_FORM>");
                                _sw.WriteLine("<FIN_YEAR>" + _CurSpr.CURRENT_YEAR.ToString() + "</FIN_YEAR>");
                                _sw.WriteLine("<NUM_SPR>" + _CurSpr.NUM_SPRAVKA.ToString() + "</NUM_SPR>");
                                _sw.WriteLine("<CODE_DEP>" + _CurSpr.CODE_DEP.ToString() + "</CODE_DEP>");
                                _sw.WriteLine("<CODE_IZM>" + _CurSpr.CODE_VIDIZM.ToString() + "</CODE_IZM>");
                                _sw.WriteLine("<OSNOV_IZM>" + ReplaceToXML(_CurSpr.OSNOVANIE) + "</OSNOV_IZM>");
                                if (_CurSpr.DATE_OSNOVANIE != null)
                                    _sw.WriteLine("<DATE_OSNOV_IZM>" + _CurSpr.DATE_OSNOVANIE.Value.ToString("yyyy-MM-dd") + "</DATE_OSNOV_IZM>");
                                else
                                    _sw.WriteLine("<DATE_OSNOV_IZM></DATE_OSNOV_IZM>");
                                _sw.WriteLine("<NUM_OSNOV_IZM>" + ReplaceToXML(_CurSpr.NUM_OSNOVANIE) + "</NUM_OSNOV_IZM>");
                                _sw.WriteLine("<CODE_QUESTION>" + _CurSpr.CODE_QUESTION.ToString() + "</CODE_QUESTION>");
                                _sw.WriteLine("<CODE_DOP_INF>" + _CurSpr.CODE_DOP_INFO.ToString() + "</CODE_DOP_INF>");
                                // Checksum is Class_CRC16.CalcCRC16 applied to the text from
                                // MakeKsSpravka on the record just read.
                                _sw.WriteLine("<KONTR_SUM>" + Class_CRC16.CalcCRC16(_CurSpr.MakeKsSpravka().ToString()).ToString() + "</KONTR_SUM>");

                                if (_CurSpr.ListDataBA != null && _CurSpr.ListDataBA.Count > 0)
                                {                                   
                                    // IDRAZDEL 1 holds BA rows, 2 holds LBO rows and 3 holds IST
                                    // rows; IDSTR restarts at 1 in every section.
                                    _sw.WriteLine("<RAZDEL IDRAZDEL=\"1\">");
                                    for (int i = 0; i < _CurSpr.ListDataBA.Count; i++)
                                    {
                                        _sw.WriteLine("<STR IDSTR=\"" + (i + 1).ToString() + "\">");
                                        Class_Spravka_Data_R _CurData = _CurSpr.ListDataBA[i];                                      
                                        // CODE_RAZDEL must have at least four characters, or
                                        // Substring throws and the catch below shows the error
                                        // box.
                                        _sw.WriteLine("<CODE_RD>" + _CurData.CODE_RAZDEL.Substring(0,2) + "</CODE_RD>");
                                        _sw.WriteLine("<CODE_PRD>" + _CurData.CODE_RAZDEL.Substring(2,2) + "</CODE_PRD>");
                                        _sw.WriteLine("<CODE_CS>" + _CurSpr.ListDataBA[i].CODE_STATIA + "</CODE_CS>");
                                        _sw.WriteLine("<CODE_VR>" + _CurSpr.ListDataBA[i].CODE_VID + "</CODE_VR>");
                                        // Sums are multiplied by 10 and rounded to a whole number
                                        // with no separators. Example: 12.34 becomes 123.4 and is
                                        // written as "123"; 0 is written as "0" because of the
                                        // final 0 in the format.
                                        _sw.WriteLine("<SUM_GOD>" + (_CurData.SUM_YEAR1 * 10).ToString("##0") + "</SUM_GOD>");
                                        _sw.WriteLine("<SUM_GOD1>" + (_CurData.SUM_YEAR2 * 10).ToString("##0") + "</SUM_GOD1>");
                                        _sw.WriteLine("<SUM_GOD2>" + (_CurData.SUM_YEAR3 * 10).ToString("##0") + "</SUM_GOD2>");
                                        _sw.WriteLine("</STR>");                                                                            
                                    }
                                    _sw.WriteLine("</RAZDEL>");
                                }

                                if (_CurSpr.ListDataLBO != null && _CurSpr.ListDataLBO.Count > 0)
                                {
                                    _sw.WriteLine("<RAZDEL IDRAZDEL=\"2\">");
                                    for (int i = 0; i < _CurSpr.ListDataLBO.Count; i++)
                                    {
                                        _sw.WriteLine("<STR IDSTR=\"" + (i + 1).ToString() + "\">");
                                        Class_Spravka_Data_R _CurData = _CurSpr.ListDataLBO[i];
                                        _sw.WriteLine("<CODE_RD>" + _CurData.CODE_RAZDEL.Substring(0, 2) + "</CODE_RD>");
                                        _sw.WriteLine("<CODE_PRD>" + _CurData.CODE_RAZDEL.Substring(2, 2) + "</CODE_PRD>");
                                        _sw.WriteLine("<CODE_CS>" + _CurSpr.ListDataLBO[i].CODE_STATIA + "</CODE_CS>");
                                        _sw.WriteLine("<CODE_VR>" + _CurSpr.ListDataLBO[i].CODE_VID + "</CODE_VR>");
                                        // CODE_KOSGU appears only in this section; BA rows carry
                                        // the code too but it is not exported.
                                        _sw.WriteLine("<CODE_KOSGU>" + _CurData.CODE_KOSGU + "</CODE_KOSGU>");
                                        _sw.WriteLine("<SUM_GOD>" + (_CurData.SUM_YEAR1 * 10).ToString("##0") + "</SUM_GOD>");
                                        _sw.WriteLine("<SUM_GOD1>" + (_CurData.SUM_YEAR2 * 10).ToString("##0") + "</SUM_GOD1>");
                                        _sw.WriteLine("<SUM_GOD2>" + (_CurData.SUM_YEAR3 * 10).ToString("##0") + "</SUM_GOD2>");
                                        _sw.WriteLine("</STR>");                                        
                                    }
                                    _sw.WriteLine("</RAZDEL>");
                                }

                                if (_CurSpr.ListDataIST != null && _CurSpr.ListDataIST.Count > 0)
                                {
                                    _sw.WriteLine("<RAZDEL IDRAZDEL=\"3\">");
                                    for (int i = 0; i < _CurSpr.ListDataIST.Count; i++)
                                    {
                                        _sw.WriteLine("<STR IDSTR=\"" + (i+1).ToString() + "\">");
                                        Class_Spravka_Data_IST _CurData = _CurSpr.ListDataIST[i];
                                        // IST rows carry only the source code and the three yearly
                                        // sums.
                                        _sw.WriteLine("<CODE_IST>" + _CurData.CODE_IST + "</CODE_IST>");
                                        _sw.WriteLine("<SUM_GOD>" + (_CurData.SUM_YEAR1 * 10).ToString("##0") + "</SUM_GOD>");
                                        _sw.WriteLine("<SUM_GOD1>" + (_CurData.SUM_YEAR2 * 10).ToString("##0") + "</SUM_GOD1>");
                                        _sw.WriteLine("<SUM_GOD2>" + (_CurData.SUM_YEAR3 * 10).ToString("##0") + "</SUM_GOD2>");
                                        _sw.WriteLine("</STR>");
                                    }
                                    _sw.WriteLine("</RAZDEL>");
                                }
                                _sw.WriteLine("</SPR>");
                                // Setting the flag here means the result reports that at least one
                                // record reached the file.
                                if (_flag == false) _flag = true;
                            }                     
                        }
                        //Информация об ИСПОЛНИТЕЛЕ
                        _sw.WriteLine("<EXECUTOR>");
                        // Executor details come from the logged-in user in FStart.GUser and are
                        // written once per packet, after all records.
                        _sw.WriteLine("<POST>" + FStart.GUser._Dolg.Trim() + "</POST>");
                        _sw.WriteLine("<FIO>" + FStart.GUser._Fio.Trim() + "</FIO>");
                        _sw.WriteLine("<PHONE>" + FStart.GUser._Num_Phone.Trim() + "</PHONE>");
                        _sw.WriteLine("</EXECUTOR>" );
                        _sw.WriteLine("</PACKET_ED>");
                        // Closing the writer also flushes the buffered text, so the file is
                        // complete before the success message appears.
                        _sw.Close();
                        _fstr.Close();
                        MessageBox.Show("Файл с именем <<" + _NameXML + ".xml>> выгружен!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                }
  
            }
            catch
            {
                // Every exception, from the database, the file or a bad code length, ends here
                // with one generic message; _flag keeps whatever value it had reached.
                MessageBox.Show("Произошла ошибка!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Error);            
            }
            return _flag;
        }         
    }
}
