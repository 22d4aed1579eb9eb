/*
 * Loads document lists from an Access database through OLE DB into WinForms ListViews, finds the
 * database path, and sets and checks per-document edit locks. The fill methods read through the
 * _OleCon2007 field, which must already be open. They take the selected KU or RR id and the list
 * filter from static state held by other classes, and each list ends with its first row selected.
 * LoadConnect reads the database path from DSN\INIT.ini or asks for it through the connect dialog,
 * then tests a connection. The lock methods write the current user's id into ID_USER_LOCK and read
 * it back, using the connection string in FStart.Gds._ConnectStr. _Code_return reports -1 for a
 * cancelled connection or a lock found.
 */
using System;
using System.Text;
using System.Data.OleDb;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using System.IO;
using System.Diagnostics;


namespace RR
{
    public class ClDs
    {

        /// <summary>
        /// Rebuilds the list from every KU_INFO row, in whatever order the database returns, since
        /// the query has no ORDER BY. Subitem 11 carries ID_KU. DATE_KU and DATE_ACTIV_KU go
        /// through Convert.ToDateTime with no empty check, so every row needs both dates.
        /// </summary>
        public void FillKU_INFO_lv(ListView PlvKU)
        {
         
         
            PlvKU.Items.Clear();

          


            string lsql = " SELECT ID_KU, NUM_KU, DATE_KU, DATE_ACTIV_KU, NAME_SPEC_DIRECTIVE, BA_ITOGO_YEAR1, BA_ITOGO_YEAR2, BA_ITOGO_YEAR3, ";
            lsql += " LBO_ITOGO_YEAR1, LBO_ITOGO_YEAR2, LBO_ITOGO_YEAR3, OF_ITOGO_YEAR1, OF_ITOGO_YEAR2, OF_ITOGO_YEAR3, SIGN_LOAD";
            lsql += " FROM  KU_INFO ";

            using (OleDbCommand lcom = new OleDbCommand(lsql, _OleCon2007))
            {
                OleDbDataReader Lrd = lcom.ExecuteReader();
                // One array is refilled for every row. Each ListViewItem copies the strings into
                // its own subitems when it is built, so rows already added are not affected.
                String[] LRow = new String[12];

                if (Lrd.HasRows == true)
                {
                    while (Lrd.Read())
                    {
                        LRow[0] = Lrd["NUM_KU"].ToString();
                        LRow[1] = Convert.ToDateTime(Lrd["DATE_KU"]).ToString("dd.MM.yyyy");
                        LRow[2] = Convert.ToDateTime(Lrd["DATE_ACTIV_KU"]).ToString("dd.MM.yyyy");
                        LRow[3] = Lrd["NAME_SPEC_DIRECTIVE"].ToString();
                        // The format keeps at least one integer digit, exactly two decimals and no
                        // group separators. Replace turns a comma decimal separator into a dot:
                        // 1234.5 under a comma culture gives "1234,50" and then "1234.50".
                        LRow[4] = Convert.ToDecimal(Lrd["BA_ITOGO_YEAR1"]).ToString("#################0.00").Replace(",", ".");
                        LRow[5] = Convert.ToDecimal(Lrd["BA_ITOGO_YEAR2"]).ToString("#################0.00").Replace(",", ".");
                        LRow[6] = Convert.ToDecimal(Lrd["BA_ITOGO_YEAR3"]).ToString("#################0.00").Replace(",", ".");
                        LRow[7] = Convert.ToDecimal(Lrd["LBO_ITOGO_YEAR1"]).ToString("#################0.00").Replace(",", ".");
                        LRow[8] = Convert.ToDecimal(Lrd["LBO_ITOGO_YEAR2"]).ToString("#################0.00").Replace(",", ".");
                        LRow[9] = Convert.ToDecimal(Lrd["LBO_ITOGO_YEAR3"]).ToString("#################0.00").Replace(",", ".");
                        LRow[10] = Lrd["SIGN_LOAD"].ToString();
                        LRow[11] = Lrd["ID_KU"].ToString();
                        ListViewItem lit = new ListViewItem(LRow);
                        PlvKU.Items.Add(lit);
                    }
                }
                Lrd.Close();

                // Focuses the list and selects the first row; an empty list is left with nothing
                // selected.
                PlvKU.Select();
                if (PlvKU.Items.Count > 0)
                    PlvKU.Items[0].Selected = true;
            }
        }

        /// <summary>
        /// Fills the two detail lists for the KU whose id is in U02LookKu.GKUINFO._ID_KU: BA rows
        /// go into PLvBA and LBO rows into PLvLBO, each sorted by its code parts. Both lists are
        /// cleared first, so a KU with no rows leaves them empty.
        /// </summary>
        public void KU_ROW_BA_LBO_Select(ListView PLvBA, ListView PLvLBO)
        {
            PLvBA.Items.Clear();
            String lsql;

            // The code parts are joined with single spaces into one display key, so parts "01",
            // "02" and "100" become "01 02 100".
            lsql = " Select CODE_RAZDEL+' '+ CODE_STATIA +' '+  ";
            lsql += "CODE_VID as BA,BA_YEAR1,BA_YEAR2,BA_YEAR3, Comment";
            lsql = lsql + " From  KU_ROW_BA ";
            lsql = lsql + " Where Id_KU= ?";
            lsql = lsql + " Order by CODE_RAZDEL,CODE_STATIA,CODE_VID ";

            using (OleDbCommand com1 = new OleDbCommand(lsql, _OleCon2007))
            {
                // OLE DB binds each ? placeholder by position, so this name is only a label; the
                // value is the KU id.
                com1.Parameters.AddWithValue("@ID_KU", U02LookKu.GKUINFO._ID_KU);
                OleDbDataReader rd;
                String[] LRow;
                ListViewItem lit;
                rd = com1.ExecuteReader();
                if (rd.HasRows == true)
                {
                    LRow = new String[4];
                    while (rd.Read())
                    {
                        LRow[0] = rd["BA"].ToString();
                        LRow[1] = Convert.ToDecimal(rd["BA_YEAR1"]).ToString("#################0.00").Replace(",", ".");
                        LRow[2] = Convert.ToDecimal(rd["BA_YEAR2"]).ToString("#################0.00").Replace(",", ".");
                        LRow[3] = Convert.ToDecimal(rd["BA_YEAR3"]).ToString("#################0.00").Replace(",", ".");
                        lit = new ListViewItem(LRow);
                        PLvBA.Items.Add(lit);
                    }
                }
                rd.Close();
            }

            PLvLBO.Items.Clear();
            // The LBO key adds a fourth part, CODE_KOSGU, joined and sorted the same way.
            lsql = " Select CODE_RAZDEL +' '+CODE_STATIA+' '+ CODE_VID +' '+ CODE_KOSGU as LBO, ";
            lsql += " LBO_YEAR1,LBO_YEAR2,LBO_YEAR3, Comment";
            lsql = lsql + " From  KU_ROW_LBO ";
            lsql = lsql + " Where Id_KU= ?";
            lsql = lsql + " Order by CODE_RAZDEL,CODE_STATIA,CODE_VID,CODE_KOSGU ";

            using (OleDbCommand com2 = new OleDbCommand(lsql, _OleCon2007))
            {
                com2.Parameters.AddWithValue("@ID_KU", U02LookKu.GKUINFO._ID_KU);
                OleDbDataReader rd;
                String[] LRow;
                ListViewItem lit;
                rd = com2.ExecuteReader();
                if (rd.HasRows == true)
                {
                    LRow = new String[4];
                    while (rd.Read())
                    {
                        LRow[0] = rd["LBO"].ToString();
                        LRow[1] = Convert.ToDecimal(rd["LBO_YEAR1"]).ToString("#################0.00").Replace(",", ".");
                        LRow[2] = Convert.ToDecimal(rd["LBO_YEAR2"]).ToString("#################0.00").Replace(",", ".");
                        LRow[3] = Convert.ToDecimal(rd["LBO_YEAR3"]).ToString("#################0.00").Replace(",", ".");
                        lit = new ListViewItem(LRow);
                        PLvLBO.Items.Add(lit);
                    }
                }
                rd.Close();
            }
        }

        /// <summary>
        /// Lists RR documents with their linked RRR number and their status, BP, secrecy and TOFK
        /// names, ordered by ID_RR. Subitems 18 and 19 carry the raw status id and ID_RR.
        /// </summary>
        public void FillRR_INFO1(ListView PlvRR)
        {
            String lsql;
            PlvRR.Items.Clear();

            lsql = " SELECT RR_INFO.ID_RR,";
            lsql = lsql + "       RR_INFO.NUM_RR,";
            lsql = lsql + "       RR_INFO.DATE_RR,";
            lsql = lsql + "       RR_INFO.DATE_ACTIV_RR,";
            lsql = lsql + "       RR_INFO.DATE_ACTIV_BA, ";
            lsql = lsql + "       RR_INFO.DATE_ACTIV_LBO, ";
            lsql = lsql + "       RR_INFO.Fio_EXECUTOR, ";
            lsql = lsql + "       RR_INFO.POST_CHIEF, ";
            lsql = lsql + "       RR_INFO.BA_ITOGO_YEAR1,";
            lsql = lsql + "       RR_INFO.BA_ITOGO_YEAR2, ";
            lsql = lsql + "       RR_INFO.BA_ITOGO_YEAR3, ";
            lsql = lsql + "       RR_INFO.LBO_ITOGO_YEAR1,";
            lsql = lsql + "       RR_INFO.LBO_ITOGO_YEAR2,";
            lsql = lsql + "       RR_INFO.LBO_ITOGO_YEAR3, ";
            lsql = lsql + "       RRR_INFO.NUM_RRR,";
            lsql = lsql + "       SPR_BP.CODE_BP, ";
            lsql = lsql + "       SPR_BP.S_NAME_BP, ";
            lsql = lsql + "       SPR_SECRECY.NAME_SECRET,";
            lsql = lsql + "       RR_INFO.ID_STATUS,";
            lsql = lsql + "       SPR_TOFK.CODE_TOFK,";

            lsql = lsql + "       SPR_BP.F_NAME_BP, ";
            lsql = lsql + " SPR_TOFK.F_NAME_TOFK, ";
            lsql = lsql + " SPR_STATUS_RR.NAME_STATUS ";

            // Jet SQL needs each extra join wrapped in its own parentheses. The LEFT JOIN keeps RR
            // rows that have no RRR. The INNER JOINs drop any RR row whose BP, secrecy, TOFK or
            // status id has no match in its lookup table.
            lsql = lsql + " FROM        (((((RR_INFO LEFT JOIN ";
            lsql = lsql + "                     RRR_INFO ON RR_INFO.ID_RRR = RRR_INFO.ID_RRR) INNER JOIN ";
            lsql = lsql + "                    SPR_BP ON RR_INFO.ID_BP = SPR_BP.ID_BP) INNER JOIN ";
            lsql = lsql + "                    SPR_SECRECY ON RR_INFO.ID_SECRET = SPR_SECRECY.ID_SECRET) INNER JOIN ";
            lsql = lsql + "                    SPR_TOFK ON RR_INFO.ID_TOFK = SPR_TOFK.ID_TOFK) INNER JOIN ";
            lsql = lsql + "                    SPR_STATUS_RR ON RR_INFO.ID_STATUS = SPR_STATUS_RR.ID_STATUS) ";
            // The shared filter text sits between the joins and ORDER BY, so it must be empty or a
            // complete WHERE clause over these tables.
            lsql = lsql + FStart.Gds._STRFILTER;
            lsql = lsql + " Order by RR_INFO.Id_rr";

            using (OleDbCommand lcom = new OleDbCommand(lsql, _OleCon2007))
            {
                OleDbDataReader Lrd = lcom.ExecuteReader();
                String[] LRow = new String[20];
                if (Lrd.HasRows == true)
                {
                    while (Lrd.Read())
                    {
                        LRow[0] = Lrd["NUM_RR"].ToString();
                        LRow[1] = Lrd["NUM_RRR"].ToString();
                        // The reader falls back to a case-insensitive name match, so "Name_status"
                        // finds NAME_STATUS.
                        LRow[2] = Lrd["Name_status"].ToString();
                        LRow[3] = Lrd["Code_Bp"].ToString();
                        LRow[4] = Lrd["S_Name_Bp"].ToString();
                        // A DBNull value turns into an empty string, so this check leaves the cell
                        // blank for a missing date instead of passing it to Convert.ToDateTime.
                        if (Lrd["DATE_rr"].ToString().Trim().Length != 0)
                            LRow[5] = Convert.ToDateTime(Lrd["DATE_rr"]).ToString("dd.MM.yyyy");
                        else
                            LRow[5] = "";

                        if (Lrd["DATE_ACTIV_rr"].ToString().Trim().Length != 0)
                            LRow[6] = Convert.ToDateTime(Lrd["DATE_ACTIV_rr"]).ToString("dd.MM.yyyy");
                        else
                            LRow[6] = "";

                        if (Lrd["DATE_ACTIV_BA"].ToString().Trim().Length != 0)
                            LRow[7] = Convert.ToDateTime(Lrd["DATE_ACTIV_BA"]).ToString("dd.MM.yyyy");
                        else
                            LRow[7] = "";

                        if (Lrd["DATE_ACTIV_LBO"].ToString().Trim().Length != 0)
                            LRow[8] = Convert.ToDateTime(Lrd["DATE_ACTIV_LBO"]).ToString("dd.MM.yyyy");
                        else
                            LRow[8] = "";


                        LRow[9] = Lrd["NAME_SECRET"].ToString();
                        LRow[10] = Lrd["CODE_TOFK"].ToString();
                        LRow[11] = Lrd["FIO_EXECUTOR"].ToString();

                        LRow[12] = Convert.ToDecimal(Lrd["BA_ITOGO_YEAR1"]).ToString("#################0.00").Replace(",", ".");
                        LRow[13] = Convert.ToDecimal(Lrd["BA_ITOGO_YEAR2"]).ToString("#################0.00").Replace(",", ".");
                        LRow[14] = Convert.ToDecimal(Lrd["BA_ITOGO_YEAR3"]).ToString("#################0.00").Replace(",", ".");
                        LRow[15] = Convert.ToDecimal(Lrd["LBO_ITOGO_YEAR1"]).ToString("#################0.00").Replace(",", ".");
                        LRow[16] = Convert.ToDecimal(Lrd["LBO_ITOGO_YEAR2"]).ToString("#################0.00").Replace(",", ".");
                        LRow[17] = Convert.ToDecimal(Lrd["LBO_ITOGO_YEAR3"]).ToString("#################0.00").Replace(",", ".");
                        LRow[18] = Lrd["Id_status"].ToString();
                        LRow[19] = Lrd["ID_rr"].ToString();

                        ListViewItem lit = new ListViewItem(LRow);
                        // Rows already tied to an RRR document are tinted LemonChiffon. Rows
                        // without one get an empty NUM_RRR from the LEFT JOIN and keep the default
                        // color.
                        if (LRow[1] != "")
                            lit.BackColor = Color.LemonChiffon;
                        PlvRR.Items.Add(lit);
                    }
                }
                Lrd.Close();

                PlvRR.Focus();
                PlvRR.Select();
                if (PlvRR.Items.Count > 0)
                    PlvRR.Items[0].Selected = true;
            }
        }

        /// <summary>
        /// Lists RRR documents with their status and secrecy names; with no ORDER BY, the row order
        /// is whatever the database returns. Both joins are inner, so an RRR whose status or
        /// secrecy id has no lookup match is left out. On an empty result the loop never runs and
        /// the list stays empty.
        /// </summary>
        public void FillRRR_INFO1(ListView PlvRRR)
        {
            String lsql;

            PlvRRR.Items.Clear();

            lsql = " SELECT  RRR_INFO.ID_RRR, RRR_INFO.NUM_RRR, RRR_INFO.ID_STATUS, RRR_INFO.DATE_RRR, RRR_INFO.DATE_ACTIV_RRR, RRR_INFO.Fio_EXECUTOR, ";
            lsql = lsql + "           RRR_INFO.POST_EXECUTOR, RRR_INFO.PHONE_EXECUTOR, RRR_INFO.Fio_CHIEF, RRR_INFO.POST_CHIEF, SPR_STATUS_RR.NAME_STATUS, ";
            lsql = lsql + "           SPR_SECRECY.NAME_SECRET ";
            lsql = lsql + " FROM         ((RRR_INFO INNER JOIN ";
            lsql = lsql + "      SPR_STATUS_RR ON RRR_INFO.ID_STATUS = SPR_STATUS_RR.ID_STATUS) INNER JOIN ";
            lsql = lsql + "      SPR_SECRECY ON RRR_INFO.ID_SECRET = SPR_SECRECY.ID_SECRET) ";
            // This is the same shared filter as in the RR list, so any WHERE clause in it must
            // name columns that also exist in these joined tables.
            lsql = lsql + FStart.Gds._STRFILTER;

            using (OleDbCommand lcom = new OleDbCommand(lsql, _OleCon2007))
            {
                OleDbDataReader Lrd = lcom.ExecuteReader();
                String[] LRow = new String[8];

                while (Lrd.Read())
                {

                    LRow[0] = Lrd["NUM_RRR"].ToString();

                    LRow[1] = Lrd["Name_status"].ToString();
                    if (Lrd["DATE_rrr"].ToString().Trim().Length != 0)
                        LRow[2] = Convert.ToDateTime(Lrd["DATE_rrr"]).ToString("dd.MM.yyyy");
                    else
                        LRow[2] = "";

                    if (Lrd["DATE_ACTIV_rrr"].ToString().Trim().Length != 0)
                        LRow[3] = Convert.ToDateTime(Lrd["DATE_ACTIV_rrr"]).ToString("dd.MM.yyyy");
                    else
                        LRow[3] = "";

                    LRow[4] = Lrd["NAME_SECRET"].ToString();
                    LRow[5] = Lrd["Fio_EXECUTOR"].ToString();

                    LRow[6] = Lrd["Id_status"].ToString();
                    LRow[7] = Lrd["ID_rrR"].ToString();
                    ListViewItem lit = new ListViewItem(LRow);
                    PlvRRR.Items.Add(lit);
                }
                Lrd.Close();
            }
            PlvRRR.Focus();
            PlvRRR.Select();
            if (PlvRRR.Items.Count > 0)
                PlvRRR.Items[0].Selected = true;
        }

        /// <summary>
        /// Loops until a test connection opens or the user cancels the connect dialog.
        /// </summary>
        public void LoadConnect()
        {
            String STR = "";
            TestFile();

            // ************** Проверка корректности пути
            StreamReader strmFileReader = new StreamReader(Application.StartupPath + "\\DSN\\INIT.ini", Encoding.Default);
            // Reads to the end and keeps only the last line as the database file path. An empty
            // file leaves STR empty, which sends the loop to the connect dialog.
            while (strmFileReader.EndOfStream != true)
            {
                STR = strmFileReader.ReadLine();
            }
            strmFileReader.Close();

            do
            {

                // The dialog appears when no path is known or FStart.Gds._Priz_Load_Connect is 1.
                // Cancel sets _Code_return to -1 and leaves the loop, so callers must check that
                // flag. OK also ends the loop if _Code_return is already -1. Any other result goes
                // on to test FStart.Gds._ConnectStr below.
                if (STR.Trim() == "" || FStart.Gds._Priz_Load_Connect == 1)
                {
                    using (Form f2 = new F02Connect())
                    {
                        f2.ShowDialog();
                        if (f2.DialogResult == DialogResult.Cancel)
                        {
                            _Code_return = -1;
                            break;
                        }
                        if (f2.DialogResult == DialogResult.OK)
                            if (_Code_return == -1)
                                break;
                    }
                }
                // строка соединения для Access
                else FStart.Gds._ConnectStr = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source = " + STR;
                // Opens and closes a throwaway connection to check that the connection string
                // reaches a usable database.
                using (OleDbConnection TestCon2007 = new OleDbConnection(FStart.Gds._ConnectStr))
                {

                    try
                    {
                        TestCon2007.Open();
                        TestCon2007.Close();
                    }
                    catch
                    {
                        //Скинул в файл инициализации директорию, но файла базы данных там нет - просим
                        // указать путь
                        if (_Priz_Load_Connect == 0)
                            MessageBox.Show("Необходимо указать путь к файлу базы данных!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        // Clearing STR makes the next pass open the connect dialog. The warning
                        // above depends on this instance's _Priz_Load_Connect, not on the
                        // FStart.Gds field tested at the top of the loop.
                        STR = "";
                        continue;
                    }
                }
                // Reached only after a successful test open; this break leaves the do loop.
                break;
            } while (true);
        }


        /// <summary>
        /// Sets the edit lock on the KU in U02LookKu.GKUINFO._ID_KU when LprLock is 1 and clears it
        /// when LprLock is 0. It opens its own connection from FStart.Gds._ConnectStr. Only the
        /// values 0 and 1 build a SET clause.
        /// </summary>
        public void RecordLockKU(Int16 LprLock)
        {
            string lsql;
            lsql = " UPdate KU_INFO ";

            if (LprLock == 0)
            {
                lsql = lsql + " Set ID_USER_LOCK =0, ";
                lsql = lsql + " Date_Lock = Null ";
            }
            if (LprLock == 1)
            {
                lsql = lsql + " Set ID_USER_LOCK = ? , ";
                // The date goes in as a quoted literal in the en-US short form, month first as
                // M/d/yyyy, which is the order Jet reads date text in.
                lsql = lsql + " Date_Lock = '" + DateTime.Now.ToString("d", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) + "'";
            }

            lsql = lsql + "  Where ID_KU = ?";

            using (OleDbConnection con = new OleDbConnection(FStart.Gds._ConnectStr))
            {
                con.Open();
                {
                    using (OleDbCommand lcom = new OleDbCommand(lsql, con))
                    {
                        // Parameters must be added in placeholder order: the user id fills the
                        // first ? only when locking, and ID_KU always fills the last one.
                        if (LprLock == 1)
                            lcom.Parameters.AddWithValue("@ID_USER_LOCK", FStart.GUser._Id_user);
                        lcom.Parameters.AddWithValue("@ID_KU", U02LookKu.GKUINFO._ID_KU);
                        lcom.ExecuteNonQuery();
                    }
                }
                con.Close();
            }
        }


        /// <summary>
        /// _Code_return ends as -1 when ID_USER_LOCK is non-zero and as 0 otherwise, including when
        /// no row matches. Any non-zero lock counts, even one held by the current user. The
        /// holder's Fio from Spr_user is shown in a warning.
        /// </summary>
        public void LookLockKU()
        {
            string lsql, lsqlFio;
            Int32 LIdUserLock;

            _Code_return = 0;
            LIdUserLock = 0;

            lsql = " Select ID_USER_LOCK  From KU_INFO ";

            lsql = lsql + "  Where ID_KU = ?";

            using (OleDbConnection con = new OleDbConnection(FStart.Gds._ConnectStr))
            {
                con.Open();
                OleDbCommand lcom = new OleDbCommand(lsql, con);
                lcom.Parameters.AddWithValue("@ID_KU", U02LookKu.GKUINFO._ID_KU);
                OleDbDataReader Lrd;
                using (lcom)
                {
                    Lrd = lcom.ExecuteReader();
                    while (Lrd.Read())
                    {
                        if (Convert.ToInt16(Lrd["ID_USER_LOCK"]) != 0)
                        {
                            LIdUserLock = Convert.ToInt32(Lrd["ID_USER_LOCK"]);
                            _Code_return = -1;
                        }
                    }
                    Lrd.Close();
                }

                if (_Code_return == -1)
                {
                    lsqlFio = " Select Fio  From Spr_user ";
                    // The id is the integer read above, appended to the SQL as text.
                    lsqlFio = lsqlFio + "  Where ID_User = " + LIdUserLock;
                    lcom = new OleDbCommand(lsqlFio, con);
                    using (lcom)
                    {
                        Lrd = lcom.ExecuteReader();

                        while (Lrd.Read())
                        {
                            // Shows one message per matching user row. No message appears when the
                            // lock id is missing from Spr_user, but _Code_return stays -1.
                            MessageBox.Show("Документ заблокирован пользователем - " + Lrd["Fio"].ToString(),
                                            "Внимание!",
                                            MessageBoxButtons.OK,
                                            MessageBoxIcon.Hand);
                        }
                        Lrd.Close();
                    }
                }
                con.Close();
            }
        }

        /// <summary>
        /// Does the same lock write as RecordLockKU for the RR in R01LookRu.GRRINFO._ID_RR, with
        /// two differences. It runs through the shared FStart.Gds._OleCon2007, which must already
        /// be open. It stores the full invariant date and time, which renders as MM/dd/yyyy
        /// HH:mm:ss.
        /// </summary>
        public void RecordLockRR(Int16 LprLock)
        {
            string lsql;
            lsql = " UPdate RR_INFO ";

            if (LprLock == 0)
            {
                lsql = lsql + " Set ID_USER_LOCK =0, ";
                lsql = lsql + " Date_Lock = Null ";
            }

            if (LprLock == 1)
            {
                lsql = lsql + " Set ID_USER_LOCK = ? , ";
                lsql = lsql + " Date_Lock = '" + DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture) + "'";
            }

            lsql = lsql + "  Where ID_RR = ?";

            OleDbCommand lcom = new OleDbCommand(lsql, FStart.Gds._OleCon2007);
            using (lcom)
            {
                // Same positional order as in RecordLockKU: user id first, then ID_RR.
                if (LprLock == 1)
                    lcom.Parameters.AddWithValue("@ID_USER_LOCK", FStart.GUser._Id_user);
                lcom.Parameters.AddWithValue("@ID_RR", R01LookRu.GRRINFO._ID_RR);
                lcom.ExecuteNonQuery();
            }
        }


        /// <summary>
        /// Does the same as LookLockKU for RR_INFO and the id in R01LookRu.GRRINFO._ID_RR, and
        /// gives _Code_return the same meaning.
        /// </summary>
        public void LookLockRR()
        {
            string lsql, lsqlFio;
            Int32 LIdUserLock;

            _Code_return = 0;
            LIdUserLock = 0;

            lsql = " Select ID_USER_LOCK  From RR_INFO ";

            lsql = lsql + "  Where ID_Rr = ?";

            using (OleDbConnection con = new OleDbConnection(FStart.Gds._ConnectStr))
            {
                con.Open();
                OleDbCommand lcom = new OleDbCommand(lsql, con);
                lcom.Parameters.AddWithValue("@ID_RR", R01LookRu.GRRINFO._ID_RR);
                OleDbDataReader Lrd;
                using (lcom)
                {
                    Lrd = lcom.ExecuteReader();
                    while (Lrd.Read())
                    {
                        // Debug.WriteLine is compiled only into builds with DEBUG defined and does
                        // not affect the result.
                        Debug.WriteLine(Lrd["ID_USER_LOCK"]);
                        Debug.WriteLine(Lrd["ID_USER_LOCK"].ToString());
                        if (Convert.ToInt16(Lrd["ID_USER_LOCK"]) != 0)
                        {
                            LIdUserLock = Convert.ToInt32(Lrd["ID_USER_LOCK"]);
                            _Code_return = -1;
                        }
                    }
                    Lrd.Close();
                }

                if (_Code_return == -1)
                {
                    lsqlFio = " Select Fio  From Spr_user ";
                    lsqlFio = lsqlFio + "  Where ID_User = " + LIdUserLock;
                    lcom = new OleDbCommand(lsqlFio, con);
                    using (lcom)
                    {
                        Lrd = lcom.ExecuteReader();

                        while (Lrd.Read())
                        {
                            MessageBox.Show("Документ заблокирован пользователем - " + Lrd["Fio"].ToString(),
                                            "Внимание!",
                                            MessageBoxButtons.OK,
                                            MessageBoxIcon.Hand);
                        }
                        Lrd.Close();
                    }
                }
                con.Close();
            }
        }

        public void RecordLockRRR()
        {
            MessageBox.Show("Необходимо указать путь к файлу базы данных!",
                            "Внимание!",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Hand);
        }

        /// <summary>
        /// Creates an empty INIT.ini when it is missing, so LoadConnect can read it and go on to
        /// the connect dialog. Close releases the handle that File.Create returns, which would
        /// otherwise block the StreamReader. The DSN folder is not created here, so File.Create
        /// throws if it is absent.
        /// </summary>
        public void TestFile()
        {
            if (!File.Exists(Application.StartupPath + "\\DSN\\INIT.ini"))
            {
                File.Create(Application.StartupPath + "\\DSN\\INIT.ini").Close();
            }
        }



        public DataTable _TbKU_INFO = new DataTable();
        /// <summary>
        /// Result flag set by LoadConnect and the lock checks, where -1 means a cancelled
        /// connection or a lock found. The lock checks reset it to 0 first; LoadConnect does not.
        /// </summary>
        public Int16 _Code_return;

        public DataTable _TbRR_INFO = new DataTable();
        public DataTable _TbRRR_INFO = new DataTable();
        /// <summary>
        /// When this is 0, LoadConnect shows a warning after a failed test open before asking for a
        /// path again.
        /// </summary>
        public Int16 _Priz_Load_Connect = 0;
        public String _Order = " Order by Num_KU";
        /// <summary>
        /// The Jet provider prefix without a path. LoadConnect builds its full string into
        /// FStart.Gds._ConnectStr, not into this field.
        /// </summary>
        public String _ConnectStr = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source = ";
        /// <summary>
        /// The list fill methods and KU_ROW_BA_LBO_Select read through this connection. It must be
        /// open before they run, and none of them closes it.
        /// </summary>
        public OleDbConnection _OleCon2007;
        public string _STRFILTER;
    }
}
