/*
 * Loads, lists, deletes and exports Spravka 9 records kept in SPRAVKA_9_INFO and its BA and LBO
 * row tables, all through the shared connection FStart.Gds._OleCon2007. Create prepares a new
 * draft in CurrentSpravka, while FillList rebuilds ListSpr with header-only objects that
 * Delete_Spr later removes from the tables and from the list. Read assembles one full Spravka from
 * three queries and hands it back to the caller. MakeXML takes a list of ids, numbers the export
 * through T_UNLOAD_SPRAVKA, calls Read for each id and writes the results as Windows-1251 XML to a
 * file picked in a save dialog.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data.OleDb;
using System.IO;
using System.Text;
using System.Reflection;

namespace RR
{
    /// <summary>
    /// All state sits in the two static fields, so every caller in the process shares the same
    /// current Spravka and the same list.
    /// </summary>
    public static class Spravka_9
    {
        /// <summary>
        /// Replaced by Create with a fresh draft; Read never sets it and returns its result to the
        /// caller instead.
        /// </summary>
        public static Class_Spravka_9 CurrentSpravka;

        /// <summary>
        /// Stays null until FillList first runs; FillList then replaces it wholesale and Delete_Spr
        /// removes entries from it.
        /// </summary>
        public static List<Class_Spravka_9> ListSpr;


        /// <summary>
        /// Sets up a new draft in CurrentSpravka: year and print date come from the clock, status
        /// is 1 with the name Черновик, and department, change kind and basis fields start as empty
        /// strings rather than null. Always returns true.
        /// </summary>
        public static Boolean Create()
        {
            CurrentSpravka = new Class_Spravka_9();

            CurrentSpravka.CURRENT_YEAR = DateTime.Now.Year;
            CurrentSpravka.DATE_FORPRINT = DateTime.Now;
            CurrentSpravka.ID_STATUS = 1;
            CurrentSpravka.NAME_STATUS = "Черновик";
            CurrentSpravka.CODE_DEP = "";
            CurrentSpravka.CODE_VIDIZM = "";
            CurrentSpravka.OSNOVANIE = "";
            CurrentSpravka.NUM_OSNOVANIE = "";

            return true;
        }

        /// <summary>
        /// Runs three queries in turn: the head row joined to the status, department and
        /// change-kind name tables, then the BA rows, then the LBO rows. Returns null when no head
        /// row has this ID_SPRAVKA.
        /// </summary>
        public static Class_Spravka_9 Read(int ID_SPRAVKA)
        {
            OleDbDataReader DR;
            Class_Spravka_9 _Class_9 = null;

            // LEFT JOINs keep the head row even when its status, department or change-kind code
            // has no match; the missing name then comes back as DBNull, which ToString turns into
            // an empty string.
            string strQ = "SELECT Head.NUM_SPRAVKA, Head.ID_STATUS, Head.CURRENT_YEAR, Head.CODE_GLAVA, Head.CODE_DEP, Head.DATE_FORPRINT, Head.DATE_CHANGE_STATUS, Head.FIO_EXECUTOR_CREATE, Head.POST_EXECUTOR_CREATE, Head.FIO_CHIEF, Head.POST_CHIEF, Head.FIO_MAIN_CHIEF, Head.POST_MAIN_CHIEF, Head.FIO_EXECUTOR_CHANGE, Head.POST_EXECUTOR_CHANGE, Head.OSNOVANIE, Head.CODE_VIDIZM, Head.DATE_OSNOVANIE, Head.NUM_OSNOVANIE, Head.BA_ITOGO_YEAR1, Head.BA_ITOGO_YEAR2, Head.BA_ITOGO_YEAR3, Head.LBO_ITOGO_YEAR1, Head.LBO_ITOGO_YEAR2, Head.LBO_ITOGO_YEAR3, SPR_STATUS_SPRAVKA.NAME_STATUS, KLK_DEP.F_NAME_DEP AS NAME_DEP, KLK_VIDIZM.F_NAME_VIDIZM AS NAME_VIDIZM FROM (((SPRAVKA_9_INFO AS Head LEFT JOIN SPR_STATUS_SPRAVKA ON Head.ID_STATUS = SPR_STATUS_SPRAVKA.ID_STATUS) LEFT JOIN KLK_DEP ON Head.CODE_DEP = KLK_DEP.CODE_DEP) LEFT JOIN KLK_VIDIZM ON Head.CODE_VIDIZM = KLK_VIDIZM.CODE_VIDIZM) WHERE Head.ID_SPRAVKA = " + ID_SPRAVKA.ToString();
            OleDbCommand olecmd;
            using (olecmd = new OleDbCommand(strQ, FStart.Gds._OleCon2007))
            {
                //Шапка
                DR = olecmd.ExecuteReader();
                // The result object is created only when a head row exists, which is what makes an
                // unknown id return null.
                if (DR.HasRows)
                {
                    _Class_9 = new Class_Spravka_9();
                    // If several head rows shared the id, each pass would overwrite the fields and
                    // the last row would win.
                    while (DR.Read())
                    {
                        _Class_9.ID_SPRAVKA = ID_SPRAVKA;
                        // Convert.ToInt16 throws OverflowException for values outside
                        // -32768..32767 and InvalidCastException on DBNull.
                        _Class_9.NUM_SPRAVKA = Convert.ToInt16(DR["NUM_SPRAVKA"]);
                        _Class_9.ID_STATUS = Convert.ToInt16(DR["ID_STATUS"]);
                        _Class_9.NAME_STATUS = DR["NAME_STATUS"].ToString();
                        // Status 1 is the draft status Create assigns; any other status marks the
                        // Spravka as view-only.
                        if (_Class_9.ID_STATUS != 1)
                            _Class_9.flgOnlyView = true;
                        else
                            _Class_9.flgOnlyView = false;
                        _Class_9.CODE_GLAVA = DR["CODE_GLAVA"].ToString();
                        _Class_9.CURRENT_YEAR = Convert.ToInt16(DR["CURRENT_YEAR"]);
                        _Class_9.CODE_DEP = DR["CODE_DEP"].ToString();
                        _Class_9.NAME_DEP = DR["NAME_DEP"].ToString();
                        // The direct cast needs a stored date; a DBNull here throws
                        // InvalidCastException.
                        _Class_9.DATE_FORPRINT = (DateTime)DR["DATE_FORPRINT"];
                        _Class_9.FIO_EXECUTOR_CREATE = DR["FIO_EXECUTOR_CREATE"].ToString();
                        _Class_9.POST_EXECUTOR_CREATE = DR["POST_EXECUTOR_CREATE"].ToString();
                        _Class_9.FIO_CHIEF = DR["FIO_CHIEF"].ToString();
                        _Class_9.POST_CHIEF = DR["POST_CHIEF"].ToString();
                        _Class_9.FIO_MAIN_CHIEF = DR["FIO_MAIN_CHIEF"].ToString();
                        _Class_9.POST_MAIN_CHIEF = DR["POST_MAIN_CHIEF"].ToString();
                        _Class_9.FIO_EXECUTOR_CHANGE = DR["FIO_EXECUTOR_CHANGE"].ToString();
                        _Class_9.POST_EXECUTOR_CHANGE = DR["POST_EXECUTOR_CHANGE"].ToString();
                        _Class_9.CODE_VIDIZM = DR["CODE_VIDIZM"].ToString();
                        _Class_9.NAME_VIDIZM = DR["NAME_VIDIZM"].ToString();
                        _Class_9.OSNOVANIE = DR["OSNOVANIE"].ToString();
                        // A NULL column reads as DBNull, whose ToString is empty, so an empty
                        // string is the test for a missing decision date, stored as null.
                        if (DR["DATE_OSNOVANIE"].ToString() != "")
                            _Class_9.DATE_OSNOVANIE = (DateTime)DR["DATE_OSNOVANIE"];
                        else
                            _Class_9.DATE_OSNOVANIE = null;
                        _Class_9.NUM_OSNOVANIE = DR["NUM_OSNOVANIE"].ToString();
                        _Class_9.BA_ITOGO_YEAR1 = Convert.ToDecimal(DR["BA_ITOGO_YEAR1"]);
                        _Class_9.BA_ITOGO_YEAR2 = Convert.ToDecimal(DR["BA_ITOGO_YEAR2"]);
                        _Class_9.BA_ITOGO_YEAR3 = Convert.ToDecimal(DR["BA_ITOGO_YEAR3"]);
                        _Class_9.LBO_ITOGO_YEAR1 = Convert.ToDecimal(DR["LBO_ITOGO_YEAR1"]);
                        _Class_9.LBO_ITOGO_YEAR2 = Convert.ToDecimal(DR["LBO_ITOGO_YEAR2"]);
                        _Class_9.LBO_ITOGO_YEAR3 = Convert.ToDecimal(DR["LBO_ITOGO_YEAR3"]);
                    }
                }
                // The reader is closed before the next query reuses the same connection.
                DR.Close();
            }
            //Бюджетные ассигнования
            strQ = "SELECT * FROM SPRAVKA_9_ROW_BA WHERE ID_SPRAVKA = "+ID_SPRAVKA.ToString();
            using (olecmd = new OleDbCommand(strQ, FStart.Gds._OleCon2007))
            {
                DR = olecmd.ExecuteReader();
                if (DR.HasRows)
                {
                    // ListDataBA is created here only when BA rows exist, which is why MakeXML
                    // checks it for null before writing section 1.
                    _Class_9.ListDataBA = new List<Class_Spravka_Data_R>();
                    _Class_9.ListDataBA.Clear();
                    while (DR.Read())
                    {
                        Class_Spravka_Data_R _TabS = new Class_Spravka_Data_R();
                        _TabS.ID_ROW = Convert.ToInt16(DR["ID_ROW"]);
                        _TabS.ID_SPRAVKA = Convert.ToInt16(DR["ID_SPRAVKA"]);
                        _TabS.CODE_GLAVA = DR["CODE_GLAVA"].ToString();
                        _TabS.CODE_KOSGU = DR["CODE_KOSGU"].ToString();
                        // Razdel and podrazdel codes are joined into one string, e.g. 01 and 04
                        // give 0104; MakeXML splits it back with Substring(0, 2) and Substring(2,
                        // 2), so the export needs at least four characters here.
                        _TabS.CODE_RAZDEL = DR["CODE_RAZDEL"].ToString() + DR["CODE_PODRAZDEL"].ToString();
                        _TabS.CODE_STATIA = DR["CODE_STATIA"].ToString();
                        _TabS.CODE_VID = DR["CODE_VID"].ToString();
                        _TabS.COMMENT = DR["COMMENT"].ToString();
                        _TabS.SUM_YEAR1 = Convert.ToDecimal(DR["SUM_YEAR1"]);
                        _TabS.SUM_YEAR2 = Convert.ToDecimal(DR["SUM_YEAR2"]);
                        _TabS.SUM_YEAR3 = Convert.ToDecimal(DR["SUM_YEAR3"]);
                        _Class_9.ListDataBA.Add(_TabS);
                    }
                }
                DR.Close();
            }
            //ЛБО
            strQ = "SELECT * FROM SPRAVKA_9_ROW_LBO WHERE ID_SPRAVKA = "+ID_SPRAVKA.ToString();
            using (olecmd = new OleDbCommand(strQ, FStart.Gds._OleCon2007))
            {
                DR = olecmd.ExecuteReader();
                if (DR.HasRows)
                {
                    _Class_9.ListDataLBO= new List<Class_Spravka_Data_R>();
                    _Class_9.ListDataLBO.Clear();
                    while (DR.Read())
                    {
                        Class_Spravka_Data_R _TabS = new Class_Spravka_Data_R();
                        _TabS.ID_ROW = Convert.ToInt16(DR["ID_ROW"]);
                        _TabS.ID_SPRAVKA = Convert.ToInt16(DR["ID_SPRAVKA"]);
                        _TabS.CODE_GLAVA = DR["CODE_GLAVA"].ToString();
                        _TabS.CODE_KOSGU = DR["CODE_KOSGU"].ToString();
                        _TabS.CODE_RAZDEL = DR["CODE_RAZDEL"].ToString() + DR["CODE_PODRAZDEL"].ToString();
                        _TabS.CODE_STATIA = DR["CODE_STATIA"].ToString();
                        _TabS.CODE_VID = DR["CODE_VID"].ToString();
                        _TabS.COMMENT = DR["COMMENT"].ToString();
                        _TabS.SUM_YEAR1 = Convert.ToDecimal(DR["SUM_YEAR1"]);
                        _TabS.SUM_YEAR2 = Convert.ToDecimal(DR["SUM_YEAR2"]);
                        _TabS.SUM_YEAR3 = Convert.ToDecimal(DR["SUM_YEAR3"]);
                        _Class_9.ListDataLBO.Add(_TabS);
                    }
                }
                DR.Close();
            }

            return _Class_9;
        }

        /// <summary>
        /// Replaces ListSpr with one object per SPRAVKA_9_INFO row, with no filter and no ORDER BY.
        /// Only the list columns are filled; head fields such as CODE_GLAVA and OSNOVANIE and the
        /// BA and LBO rows are not loaded, so callers that need a full Spravka must call Read.
        /// </summary>
        public static void FillList()
        {
            ListSpr = new List<Class_Spravka_9>();
            ListSpr.Clear();

            string strQ = "SELECT Head_Spr.ID_SPRAVKA,Head_Spr.NUM_SPRAVKA,Head_Spr.DATE_FORPRINT,Head_Spr.DATE_CHANGE_STATUS,Head_Spr.CODE_DEP,Head_Spr.FIO_EXECUTOR_CHANGE,Head_Spr.CODE_VIDIZM,Head_Spr.BA_ITOGO_YEAR1,Head_Spr.BA_ITOGO_YEAR2,Head_Spr.BA_ITOGO_YEAR3,Head_Spr.LBO_ITOGO_YEAR1,Head_Spr.LBO_ITOGO_YEAR2,Head_Spr.LBO_ITOGO_YEAR3,SPR_STATUS_SPRAVKA.ID_STATUS,SPR_STATUS_SPRAVKA.NAME_STATUS FROM SPRAVKA_9_INFO as Head_Spr LEFT JOIN SPR_STATUS_SPRAVKA on SPR_STATUS_SPRAVKA.ID_STATUS = Head_Spr.ID_STATUS ";
            OleDbCommand olecmd = new OleDbCommand(strQ, FStart.Gds._OleCon2007);
            OleDbDataReader DR = olecmd.ExecuteReader();
            while (DR.Read())
            {
                Class_Spravka_9 _Class_9 = new Class_Spravka_9();
                _Class_9.ID_SPRAVKA = Convert.ToInt16(DR["ID_SPRAVKA"]);
                _Class_9.NUM_SPRAVKA = Convert.ToInt16(DR["NUM_SPRAVKA"]);
                _Class_9.DATE_FORPRINT = (DateTime)DR["DATE_FORPRINT"];
                // A NULL status-change date reads as DBNull, whose ToString is empty, and is
                // stored as null.
                if (DR["DATE_CHANGE_STATUS"].ToString() != "")
                    _Class_9.DATE_CHANGE_STATUS = (DateTime)DR["DATE_CHANGE_STATUS"];
                else
                    _Class_9.DATE_CHANGE_STATUS = null;
                _Class_9.CODE_DEP = DR["CODE_DEP"].ToString();
                _Class_9.FIO_EXECUTOR_CHANGE = DR["FIO_EXECUTOR_CHANGE"].ToString();
                _Class_9.CODE_VIDIZM = DR["CODE_VIDIZM"].ToString();
                _Class_9.BA_ITOGO_YEAR1 = Convert.ToDecimal(DR["BA_ITOGO_YEAR1"]);
                _Class_9.BA_ITOGO_YEAR2 = Convert.ToDecimal(DR["BA_ITOGO_YEAR2"]);
                _Class_9.BA_ITOGO_YEAR3 = Convert.ToDecimal(DR["BA_ITOGO_YEAR3"]);
                _Class_9.LBO_ITOGO_YEAR1 = Convert.ToDecimal(DR["LBO_ITOGO_YEAR1"]);
                _Class_9.LBO_ITOGO_YEAR2 = Convert.ToDecimal(DR["LBO_ITOGO_YEAR2"]);
                _Class_9.LBO_ITOGO_YEAR3 = Convert.ToDecimal(DR["LBO_ITOGO_YEAR3"]);
                // The status id comes from SPR_STATUS_SPRAVKA, not the head table, and is unboxed
                // with (int), which needs an Int32 value; a head row with no matching status gives
                // DBNull, and the cast throws InvalidCastException.
                _Class_9.ID_STATUS = (int)DR["ID_STATUS"];
                _Class_9.NAME_STATUS = DR["NAME_STATUS"].ToString();

                ListSpr.Add(_Class_9);
            }
            DR.Close();
        }
        /// <summary>
        /// Удаление заполненной справки
        /// </summary>
        /// <param name="_Class_Spr"></param>
        public static void Delete_Spr(Class_Spravka_9 _Class_Spr)
        {
            // Each delete runs as its own command; if one throws, the deletes after it do not run
            // and the object stays in ListSpr.
            string strQ = "Delete From SPRAVKA_9_INFO Where ID_SPRAVKA = " + _Class_Spr.ID_SPRAVKA;
            OleDbCommand olecmd = new OleDbCommand(strQ, FStart.Gds._OleCon2007);
            olecmd.ExecuteNonQuery();
            strQ = "Delete From SPRAVKA_9_ROW_BA Where ID_SPRAVKA = " + _Class_Spr.ID_SPRAVKA;
            olecmd = new OleDbCommand(strQ, FStart.Gds._OleCon2007);
            olecmd.ExecuteNonQuery();
            strQ = "Delete From SPRAVKA_9_ROW_LBO Where ID_SPRAVKA = " + _Class_Spr.ID_SPRAVKA;
            olecmd = new OleDbCommand(strQ, FStart.Gds._OleCon2007);
            olecmd.ExecuteNonQuery();

            // ListSpr must not be null here, so FillList has to have run; Remove matches with
            // Equals and does nothing when no equal entry is in the list.
            ListSpr.Remove(_Class_Spr);
        }

        /// <summary>
        /// Формирование XML
        /// </summary>
        public static Boolean MakeXML(List<int> ListNumSpr, string _CODE_DEP)
        {
            // Becomes true once at least one requested id reads to a Spravka. It stays false when
            // none do, or when an error is caught before any is written.
            Boolean Ret = false;
            try
            {
                // The name is glava code, department code, two-digit year and two-digit month,
                // completed below by day, unload number and 09; e.g. month 3 gives 03 and unload
                // number 2 gives 02.
                string NameFile = "";
                NameFile =  FStart.GGlava._Code_Glava;
                NameFile+= _CODE_DEP;
                NameFile+= DateTime.Now.Year.ToString().Substring(2, 2);
                NameFile+= DateTime.Now.Month.ToString("00");
                // Gets today's highest unload number for Spravka 9; the date goes in en-US short
                // form (M/d/yyyy) between # signs, the date literal form this SQL expects.
                string strQ = "SELECT MAX(NUMBER_UNLOAD) AS NUM FROM T_UNLOAD_SPRAVKA WHERE SIGN_SPRAVKA = '9' AND DATE_UNLOAD = #" + DateTime.Now.ToString("d", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) + "#";
                OleDbCommand olecmd = new OleDbCommand(strQ, FStart.Gds._OleCon2007);
                OleDbDataReader DR = olecmd.ExecuteReader();
                int NumUnload = 0;
                // MAX over no rows still returns one row holding NULL, so this loop runs once.
                // NULL means no unload yet today and number 0 is inserted; otherwise the stored
                // number plus one is written back, e.g. 2 becomes 3. The count is saved before the
                // dialog opens, so a cancelled save still uses up a number.
                while (DR.Read())
                {
                    if (DR["NUM"].ToString() != "")
                    {
                        NumUnload = Convert.ToInt16(DR["NUM"]) + 1;
                        strQ = "UPDATE T_UNLOAD_SPRAVKA SET NUMBER_UNLOAD =  " + NumUnload + ", FIO_UNLOAD = ? WHERE SIGN_SPRAVKA = '9' AND DATE_UNLOAD = #" + DateTime.Now.ToString("d", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) + "#";
                        olecmd = new OleDbCommand(strQ, FStart.Gds._OleCon2007);
                        // OLE DB binds ? placeholders by position, not by the @ name; a null user
                        // name is sent as an empty string.
                        olecmd.Parameters.AddWithValue("@FIO_UNLOAD", FStart.GUser._Fio ?? "");
                        olecmd.ExecuteNonQuery();
                    }
                    else
                    {
                        NumUnload = 0;
                        strQ = "INSERT INTO T_UNLOAD_SPRAVKA(SIGN_SPRAVKA,DATE_UNLOAD,NUMBER_UNLOAD,FIO_UNLOAD) VALUES('9',#" + DateTime.Now.ToString("d", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) + "#, " + NumUnload + ", ?)";
                        olecmd = new OleDbCommand(strQ, FStart.Gds._OleCon2007);
                        olecmd.Parameters.AddWithValue("@FIO_UNLOAD", FStart.GUser._Fio ?? "");
                        olecmd.ExecuteNonQuery();
                    }
                }
                DR.Close();
                // Day and unload number can only be appended now that the number is known; 09 is a
                // fixed suffix.
                NameFile+= DateTime.Now.Day.ToString("00");
                NameFile+= NumUnload.ToString("00");
                NameFile += "09";
                SaveFileDialog SaveFileD;
                FileInfo NewFile_2;
                string f;
                FileStream fs;
                StreamWriter sw;

                SaveFileD = new SaveFileDialog();
                SaveFileD.FileName = NameFile;
                SaveFileD.DefaultExt = "xml";
                SaveFileD.Filter = "Файлы XML (*.xml)|*.xml";
                if (SaveFileD.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    NewFile_2 = new FileInfo(SaveFileD.FileName);
                    // Only the folder of the chosen path is used: the file is always created there
                    // as NameFile.xml, whatever name the user typed.
                    f = NewFile_2.Directory + @"\" + NameFile + ".xml";
                    // File.Create overwrites an existing file of the same name.
                    fs = File.Create(f);
                    // Открываем текстовый файл на запись с кодировкой Windows-1251
                    sw = new StreamWriter(fs, Encoding.GetEncoding(1251));
                    try
                    {
                        // The XML is written as plain text lines, not through an XML writer; the
                        // encoding named in the declaration matches the StreamWriter's code page
                        // 1251.
                        sw.WriteLine("<?xml version=\"1.0\" encoding=\"WINDOWS-1251\" standalone=\"yes\"?>");
                        // The SOFTWARE_PRODUCT_VERSION attribute takes the running assembly's
                        // version string.
                        sw.WriteLine("<PACKET_ED xmlns=\"urn:mfrf-ru:ed:v2.0\" FORMAT_VERSION=\"2009.01\" SOFTWARE_PRODUCT=\"ГРС_СПРАВКИ\" SOFTWARE_PRODUCT_VERSION=\"" + Assembly.GetExecutingAssembly().GetName().Version.ToString().Trim() + "\">");
                        // Ids for which Read returns null are skipped without notice; each found
                        // id becomes one UVDM element.
                        foreach (int i in ListNumSpr)
                        {
                            Class_Spravka_9 _Class_9 = Read(i);
                            if (_Class_9 != null)
                            {
                                // Head elements follow in a fixed order. KONTR_SUM is the result
                                // of Class_CRC16.CalcCRC16 over the string form of MakeKsSpravka's
                                // result, and a null DATE_OSNOVANIE produces an empty element.
                                sw.WriteLine("<UVDM>");
                                /* идентификатор учреждения*/
                                sw.WriteLine("<CODE_GRBS>" + _Class_9.CODE_GLAVA.ToString() + "</CODE_GRBS>");
                                /* дата получения информации */
                                sw.WriteLine("<DATE_FORM>" + _Class_9.DATE_FORPRINT.ToString("yyyy-MM-dd") + "</DATE_FORM>");
                                /* финансовый год */
                                sw.WriteLine("<FIN_YEAR>" + _Class_9.CURRENT_YEAR.ToString() + "</FIN_YEAR>");
                                /* № УВДМ */
                                sw.WriteLine("<NUM_UVDM>" + _Class_9.NUM_SPRAVKA.ToString() + "</NUM_UVDM>");
                                /* код ГРБС */
                                sw.WriteLine("<CODE_DEP>" + _Class_9.CODE_DEP.ToString() + "</CODE_DEP>");
                                /* код вида изменений */
                                sw.WriteLine("<CODE_IZM>" + _Class_9.CODE_VIDIZM.ToString() + "</CODE_IZM>");
                                /* основание для внесения изменений */
                                sw.WriteLine("<OSNOV_IZM>" + Spravka_5.ReplaceToXML(_Class_9.OSNOVANIE) + "</OSNOV_IZM>");
                                /* дата решения */
                                if (_Class_9.DATE_OSNOVANIE != null)
                                    sw.WriteLine("<DATE_OSNOV_IZM>" + _Class_9.DATE_OSNOVANIE.Value.ToString("yyyy-MM-dd") + "</DATE_OSNOV_IZM>");
                                else
                                    sw.WriteLine("<DATE_OSNOV_IZM></DATE_OSNOV_IZM>");
                                /* номер решения */
                                sw.WriteLine("<NUM_OSNOV_IZM>" + Spravka_5.ReplaceToXML(_Class_9.NUM_OSNOVANIE) + "</NUM_OSNOV_IZM>");
                                /* Контрольная сумма справки */
                                sw.WriteLine("<KONTR_SUM>" + Class_CRC16.CalcCRC16(_Class_9.MakeKsSpravka().ToString()).ToString() + "</KONTR_SUM>");
                                //Бюджетные ассигнования
                                if (_Class_9.ListDataBA!=null && _Class_9.ListDataBA.Count >0)
                                {
                                    // Section 1 holds the BA rows and is written only when there
                                    // are any; IDSTR numbers rows from 1 in list order.
                                    sw.WriteLine("<RAZDEL IDRAZDEL=\"1\">");
                                    for (int j = 0; j < _Class_9.ListDataBA.Count; j++)
                                    {
                                        sw.WriteLine("<STR IDSTR=\"" + Convert.ToString(j + 1) + "\">");
                                        Class_Spravka_Data_R _Tab = _Class_9.ListDataBA[j];
                                        // Substring throws when CODE_RAZDEL has fewer than four
                                        // characters; the outer catch then shows its message, and
                                        // whatever was already written stays in the file.
                                        sw.WriteLine("<CODE_RD>" + _Tab.CODE_RAZDEL.Substring(0,2) + "</CODE_RD>");
                                        sw.WriteLine("<CODE_PRD>" + _Tab.CODE_RAZDEL.Substring(2, 2) + "</CODE_PRD>");
                                        sw.WriteLine("<CODE_CS>" + _Tab.CODE_STATIA + "</CODE_CS>");
                                        sw.WriteLine("<CODE_VR>" + _Tab.CODE_VID + "</CODE_VR>");
                                        // Each sum is multiplied by 10 and printed with no
                                        // decimals, e.g. 12.34 becomes 123.4 and prints as 123,
                                        // while 0 prints as 0 because the last 0 in ##0 forces a
                                        // digit.
                                        sw.WriteLine("<SUM_GOD>" + (_Tab.SUM_YEAR1 * 10).ToString("##0") + "</SUM_GOD>");
                                        sw.WriteLine("<SUM_GOD1>" + (_Tab.SUM_YEAR2 * 10).ToString("##0") + "</SUM_GOD1>");
                                        sw.WriteLine("<SUM_GOD2>" + (_Tab.SUM_YEAR3 * 10).ToString("##0") + "</SUM_GOD2>");
                                        sw.WriteLine("</STR>");
                                    }
                                    sw.WriteLine("</RAZDEL>");
                                }
                                //ЛБО
                                if (_Class_9.ListDataLBO != null && _Class_9.ListDataLBO.Count > 0)
                                {
                                    // Section 2 holds the LBO rows, in the same layout as section
                                    // 1 plus CODE_KOSGU.
                                    sw.WriteLine("<RAZDEL IDRAZDEL=\"2\">");
                                    for (int j = 0; j < _Class_9.ListDataLBO.Count; j++)
                                    {
                                        sw.WriteLine("<STR IDSTR=\"" + Convert.ToString(j + 1) + "\">");
                                        Class_Spravka_Data_R _Tab = _Class_9.ListDataLBO[j];
                                        sw.WriteLine("<CODE_RD>" + _Tab.CODE_RAZDEL.Substring(0, 2) + "</CODE_RD>");
                                        sw.WriteLine("<CODE_PRD>" + _Tab.CODE_RAZDEL.Substring(2, 2) + "</CODE_PRD>");
                                        sw.WriteLine("<CODE_CS>" + _Tab.CODE_STATIA + "</CODE_CS>");
                                        sw.WriteLine("<CODE_VR>" + _Tab.CODE_VID + "</CODE_VR>");
                                        sw.WriteLine("<CODE_KOSGU>" + _Tab.CODE_KOSGU + "</CODE_KOSGU>");
                                        sw.WriteLine("<SUM_GOD>" + (_Tab.SUM_YEAR1 * 10).ToString("##0") + "</SUM_GOD>");
                                        sw.WriteLine("<SUM_GOD1>" + (_Tab.SUM_YEAR2 * 10).ToString("##0") + "</SUM_GOD1>");
                                        sw.WriteLine("<SUM_GOD2>" + (_Tab.SUM_YEAR3 * 10).ToString("##0") + "</SUM_GOD2>");
                                        sw.WriteLine("</STR>");
                                    }
                                    sw.WriteLine("</RAZDEL>");
                                }
                                sw.WriteLine("</UVDM>");
                                if(Ret==false)
                                    Ret = true;
                            }
                        }
                        /* Инфо о составителе */
                        sw.WriteLine("<EXECUTOR>");
                        // These user fields must not be null: Trim on null throws
                        // NullReferenceException, which ends in the generic error message below.
                        sw.WriteLine("<POST>" + FStart.GUser._Dolg.Trim() + "</POST>");
                        sw.WriteLine("<FIO>" + FStart.GUser._Fio.Trim() + "</FIO>");
                        sw.WriteLine("<PHONE>" + FStart.GUser._Num_Phone.Trim() + "</PHONE>");
                        sw.WriteLine("</EXECUTOR>");
                        //end
                        sw.WriteLine("</PACKET_ED>");
                        // Close flushes the buffered text before the success message; the Dispose
                        // in finally also runs when writing throws, so text already buffered still
                        // reaches the file.
                        sw.Close();
                        fs.Close();
                        MessageBox.Show("Файл с именем <<" + NameFile + ".xml>> выгружен!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                    }
                    finally {
                        if (sw != null) ((IDisposable)sw).Dispose();
                    }

                }
            }
            catch
            {
                // Any exception, whether from the queries, the dialog or the writing, ends here
                // with one generic message. Ret keeps its value, so it can be true if a UVDM
                // element was written before the failure.
                MessageBox.Show("Произошла ошибка!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // False also covers the case where the user cancels the dialog.
            return Ret;
        }

    }
}
