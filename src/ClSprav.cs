/*
 * Loads pipe-delimited text files into the table named by _PREFIKS, using the shared connection
 * FStart.Gds._OleCon2007, which none of these methods opens. ReadKlk keeps history: it caches the
 * active 'W' rows through Select_Spr, then for each file line either inserts a row with InsSpr, or
 * marks the current row 'D' with Update_Spr and inserts a replacement. ReadSpr and ReadSpr_0
 * instead empty the table and insert every usable line. Callers set _PUTH and _PREFIKS (and
 * _PREFIKS0 for ReadSpr_0) first and read _KOL_RECORD afterwards.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Data;
using System.Data.OleDb;

namespace RR
{
    public class ClSprav
    {
        public String _INSERT;
        public String _INSPOLE;
        public String _UPDATE;
        public String _PREFIKS;
        public String _PREFIKS0;
        /// <summary>
        /// Holds the active rows only while ReadKlk runs. InsSpr takes column names from it by
        /// position, and Select_Spr clears it, so both need it non-null.
        /// </summary>
        public DataTable _DT;
        public String _PUTH;
        public String _COD;
        public String _FNAME;
        public String _SNAME;
        public String _DATE;
        /// <summary>
        /// Key of the matched row, which Update_Spr writes into its WHERE clause.
        /// </summary>
        public int _ID_ROW;
        public String _CODE_GLAVA;
        public String _F_NAME_GLAVA;
        public String _S_NAME_GLAVA;
        public String _SIGN_DELETE;
        public String _DATE_LOAD;
        public String _CODE_GLAVA_MAIN;
        public String _NUM_ACCOUNT_R;
        public short _Error = 0;
        /// <summary>
        /// ReadKlk counts every line read, skipped ones included; ReadSpr and ReadSpr_0 count only
        /// inserted rows.
        /// </summary>
        public int _KOL_RECORD;
        private DateTime InfoDD;

        /// <summary>
        /// A line is used only if it splits into exactly six '|' fields: code, full name, short
        /// name, field 3 (where "D" skips the line), a date, and an ignored sixth field. Table
        /// columns are used by position: 0 ID_ROW, 1 code, 2 full name, 3 short name, 4
        /// SIGN_DELETE, 5 DATE_LOAD.
        /// </summary>
        public void ReadKlk(ProgressBar _ProgressBar)
        {
            _DT = new DataTable();
            Select_Spr();            
            String _string;
            StreamReader sr = new StreamReader(_PUTH, System.Text.Encoding.Default);
            _KOL_RECORD = 0;                            
            _ProgressBar.Minimum = 0;
            _ProgressBar.Maximum = 3000;            
            while (sr.EndOfStream != true)
            {
                _KOL_RECORD += 1;
                // The bar advances one step per line, stops at 3000, and is reset to 0 after the
                // loop.
                if (_ProgressBar.Value < _ProgressBar.Maximum)
                    _ProgressBar.Value = _ProgressBar.Value + 1;
                _string = sr.ReadLine();
                String[] _mas = _string.Split('|');
                if (_mas.Length != 6) continue;
                if (_mas[3] == ("D")) continue;
                _COD = _mas[0];
                _FNAME = _mas[1];
                _SNAME = _mas[2];
                // The date is cut by character position: day 0-1, month 3-4, year 6-9. So
                // "15.03.2021" gives 15 March 2021 whatever the separator, and a shorter field
                // throws.
                InfoDD = new DateTime(Convert.ToInt16(_mas[4].Substring(6, 4)), Convert.ToInt16(_mas[4].Substring(3, 2)), Convert.ToInt16(_mas[4].Substring(0, 2)));
                _DATE = InfoDD.ToString();

                DataRow[] _DRCH;
                // Quotes are doubled for the filter, so O'K becomes 'O''K'. _DT is not refreshed
                // inside the loop, so a new code listed twice in the file is inserted twice.
                _DRCH = _DT.Select(_DT.Columns[1].ColumnName + "  =  " + "'" + _COD.Replace("'", "''") + "'");
                if (_DRCH.Length == 0)
                    InsSpr();                
                else
                {               
                    DataRow _DR = _DRCH[0];                  
                    _ID_ROW = Convert.ToInt32(_DR[_DT.Columns[0].ColumnName]);
                    _CODE_GLAVA = _DR[_DT.Columns[1].ColumnName].ToString();
                    _F_NAME_GLAVA = _DR[_DT.Columns[2].ColumnName].ToString();
                    _S_NAME_GLAVA = _DR[_DT.Columns[3].ColumnName].ToString();
                    _SIGN_DELETE = _DR[_DT.Columns[4].ColumnName].ToString();
                    _DATE_LOAD = _DR[_DT.Columns[5].ColumnName].ToString();
                    // An older file date leaves the row alone. An equal or newer date with the
                    // same trimmed names is skipped. Otherwise the old row becomes 'D' and a new
                    // 'W' row is added.
                    if (Convert.ToDateTime(_DATE) >= Convert.ToDateTime(_DR["DATE_LOAD"]))
                    {
                        if (_F_NAME_GLAVA.Trim() == _FNAME.Trim() && _S_NAME_GLAVA.Trim() == _SNAME.Trim())  continue;
                        Update_Spr();
                        InsSpr();
                    }
                }
            }
            sr.Close();
            _DT = null;
            _ProgressBar.Value = 0;
        }

        /// <summary>
        /// All rows are deleted before the first line is read, so the table ends up holding only
        /// what this file supplies.
        /// </summary>
        public void ReadSpr()
        {
            String _string;
            StreamReader sr = new StreamReader(_PUTH, System.Text.Encoding.Default);
            _INSERT = " Delete from " + _PREFIKS;
            using (OleDbCommand _OlebCom0 = new OleDbCommand(_INSERT, FStart.Gds._OleCon2007))
            {
                _OlebCom0.ExecuteNonQuery();
            }
            _INSERT = "INSERT INTO ";
            _INSERT = _INSERT + _PREFIKS + "( ";
            _INSERT = _INSERT + "CODE_KOSGU, ";
            _INSERT = _INSERT + "SIGN_TERM, ";
            _INSERT = _INSERT + "CODE_KOSGU_H, ";
            _INSERT = _INSERT + "SIGN_SVOD )";
            _INSERT = _INSERT + " VALUES (?,?,?,? )";            
            using (OleDbCommand _OlebCommand = new OleDbCommand(_INSERT, FStart.Gds._OleCon2007))
            {

                // OleDb binds ? placeholders by position, so parameters must be added in column
                // order; the names only serve the lookups below.
                _OlebCommand.Parameters.Add(new OleDbParameter("?o", System.Data.OleDb.OleDbType.VarChar));
                _OlebCommand.Parameters.Add(new OleDbParameter("?a", System.Data.OleDb.OleDbType.VarChar));
                _OlebCommand.Parameters.Add(new OleDbParameter("?b", System.Data.OleDb.OleDbType.VarChar));
                _OlebCommand.Parameters.Add(new OleDbParameter("?d", System.Data.OleDb.OleDbType.VarChar));
                _KOL_RECORD = 0;
                while (sr.EndOfStream != true)
                {
                    _string = sr.ReadLine();
                    // Lines without '|' or with fewer than four fields are skipped, and extra
                    // fields are ignored.
                    if (_string.IndexOf('|') == -1) { continue; }                                            
                    String[] _mas = _string.Split('|');

                    if (_mas.Length < 4) { continue; }
                    _OlebCommand.Parameters["?o"].Value = _mas[0];
                    // An empty value is stored as a single space. Field 3 is trimmed first, so an
                    // all-blank field also becomes a space.
                    if (_mas[1] == "")
                        _OlebCommand.Parameters["?a"].Value = " ";
                    else
                        _OlebCommand.Parameters["?a"].Value = _mas[1];
                    _OlebCommand.Parameters["?b"].Value = _mas[2];
                    if (_mas[3].Trim() == "")
                        _OlebCommand.Parameters["?d"].Value = " ";
                    else
                        _OlebCommand.Parameters["?d"].Value = _mas[3].Trim();
                    _OlebCommand.ExecuteNonQuery();
                    _KOL_RECORD += 1;
                }
            }
            sr.Close();
        }
        /// <summary>
        /// Same delete-then-load scheme for a three-column table whose code columns are named from
        /// _PREFIKS0. For example, "_IST" gives CODE_IST and CODE_IST_H.
        /// </summary>
        public void ReadSpr_0()
        {
            String _string;
            StreamReader sr = new StreamReader(_PUTH, System.Text.Encoding.Default);
            _INSERT = " Delete from " + _PREFIKS;
            using (OleDbCommand _OlebComIst0 = new OleDbCommand(_INSERT, FStart.Gds._OleCon2007))
            {
                _OlebComIst0.ExecuteNonQuery();
            }
            _INSERT = "INSERT INTO ";
            _INSERT = _INSERT + _PREFIKS + "( ";
            _INSERT = _INSERT + "SIGN_TERM, ";
            _INSERT = _INSERT + "CODE" + _PREFIKS0 + ",";
            _INSERT = _INSERT + "CODE" + _PREFIKS0 + "_H )";
            _INSERT = _INSERT + " VALUES (?,?,? )";


            using (OleDbCommand _OlebCommand0 = new OleDbCommand(_INSERT, FStart.Gds._OleCon2007))
            {

                _OlebCommand0.Parameters.Add(new OleDbParameter("?a", System.Data.OleDb.OleDbType.VarChar));
                _OlebCommand0.Parameters.Add(new OleDbParameter("?b", System.Data.OleDb.OleDbType.VarChar));
                _OlebCommand0.Parameters.Add(new OleDbParameter("?d", System.Data.OleDb.OleDbType.VarChar));
                _KOL_RECORD = 0;
                while (sr.EndOfStream != true)
                {
                    _string = sr.ReadLine();                    
                    String[] _mas = _string.Split('|');
                    // File field 1 goes to SIGN_TERM, field 0 to the code column and field 2 to
                    // the _H column. Empty fields 1 and 2 become a space, untrimmed.
                    if (_mas.Length < 3) { continue; }

                    if (_mas[1] == "")
                        _OlebCommand0.Parameters["?a"].Value = " ";
                    else
                        _OlebCommand0.Parameters["?a"].Value = _mas[1];
                    _OlebCommand0.Parameters["?b"].Value = _mas[0];
                    if (_mas[2] == "")
                        _OlebCommand0.Parameters["?d"].Value = " ";
                    else
                        _OlebCommand0.Parameters["?d"].Value = _mas[2];
                    _OlebCommand0.ExecuteNonQuery();
                    _KOL_RECORD += 1;
                }
            }
            sr.Close();
        }


        /// <summary>
        /// Adds _COD, _FNAME, _SNAME and _DATE as a 'W' row, naming columns 1 to 5 from _DT. _DATE
        /// goes in as text.
        /// </summary>
        private void InsSpr()
        {
            _INSERT = "INSERT INTO ";
            _INSERT = _INSERT + _PREFIKS + "( ";
            _INSERT = _INSERT + _DT.Columns[1].ColumnName + ", ";
            _INSERT = _INSERT + _DT.Columns[2].ColumnName + ", ";
            _INSERT = _INSERT + _DT.Columns[3].ColumnName + ", ";
            _INSERT = _INSERT + _DT.Columns[4].ColumnName + ", ";
            _INSERT = _INSERT + _DT.Columns[5].ColumnName + " )";
            _INSERT = _INSERT + " VALUES ( ? , ? , ?, 'W' , ? )";

            using (OleDbCommand _OlebComIst = new OleDbCommand(_INSERT, FStart.Gds._OleCon2007))
            {
                _OlebComIst.Parameters.AddWithValue("?c", _COD);
                _OlebComIst.Parameters.AddWithValue("?f", _FNAME);
                _OlebComIst.Parameters.AddWithValue("?s", _SNAME);
                _OlebComIst.Parameters.AddWithValue("?t", _DATE);
                _OlebComIst.ExecuteNonQuery();
            }
        }
        /// <summary>
        /// Marks row _ID_ROW as 'D'; the integer key is concatenated into the SQL.
        /// </summary>
        public void Update_Spr()
        {
            String ss = " Update " + _PREFIKS + " Set SIGN_DELETE = 'D' ";
            ss = ss + "  Where  ID_ROW = " + _ID_ROW;            
            using (OleDbCommand _OlebCom = new OleDbCommand(ss, FStart.Gds._OleCon2007))
            {
                _OlebCom.ExecuteNonQuery();
            }
        }
        /// <summary>
        /// Only 'W' rows are loaded, so rows marked 'D' never match ReadKlk's lookup.
        /// </summary>
        public void Select_Spr()
        {
            String _select = " Select A.* from ";
            _select = _select + _PREFIKS + " A " + " Where " + " SIGN_DELETE = " + "'W'";            
            using (OleDbDataAdapter _OleDb_Da = new OleDbDataAdapter(_select, FStart.Gds._OleCon2007))
            {
                _DT.Rows.Clear();
                _OleDb_Da.Fill(_DT);
            }
        }
        public void DeleteKlk()
        {
            String _delete = " Delete from " + _PREFIKS;
            using (OleDbCommand _OlebCom = new OleDbCommand(_delete, FStart.Gds._OleCon2007))
            {
                _OlebCom.ExecuteNonQuery();
            }
        }
    }
}
