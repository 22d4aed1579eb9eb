/*
 * Loads, inserts, edits and deletes one Ku_info record and its child rows (Ku_ROW_BA, Ku_ROW_LBO,
 * Ku_ROW_OF, Ku_file), all through the shared connection FStart.Gds._OleCon2007, which no method
 * here opens or closes. The public fields serve as the single shared state: callers fill them,
 * then call an Add or Edit method, and Select_KU_ID_KU writes query results back into them. _ID_KU
 * ties the parts together, because every child insert, select and delete is keyed on it. A typical
 * new record therefore calls Ku_Info_Add first, which sets _ID_KU from the new identity, and only
 * then calls the row or file inserts. The ListView methods read and write rows in one fixed column
 * layout shared between KU_ROW_BA_LBO_Add and RR_ROW_BA_LBO_Select. ProvText, ProvInt and ConvInt
 * are input checks that report failure as -1 rather than throwing.
 */
using System;
using System.Data.OleDb;
using System.Windows.Forms;

namespace RR
{
    public class Cl_KUINFO
    {

        /// <summary>
        /// Key of the current Ku_info row; every query below filters or links on it, and
        /// Ku_Info_Add overwrites it with the new identity value.
        /// </summary>
        public int _ID_KU;
        public string _NOM_KU;
        public string _DATE_KU;
        public string _DATE_ACTIV_KU;
        public string _DATE_SIGNATURE_KU;
        public string _CODE_GLAVA;
        public string _NUM_ACCOUNT;
        public int _ID_SECRET;
        public int _ID_VID_KU;
        public string _CODE_SPEC_DIRECTIVE;
        public string _NAME_SPEC_DIRECTIVE;
        public string _FIO_EXECUTOR;
        public string _POST_EXECUTOR;
        public string _PHONE_EXECUTOR;
        public string _FIO_CHIEF;
        public string _POST_CHIEF;
        public string _FIO_MAIN_CHIEF;
        public string _POST_MAIN_CHIEF;
        public string _FIO_EXECUTOR_LOAD;
        public string _DATE_LOAD;
        public string _SIGN_LOAD;
        /// <summary>
        /// Header totals per year; Select_KU_ID_KU fills the BA and LBO groups, and Ku_Info_Add and
        /// Ku_Info_Edit write them back.
        /// </summary>
        public decimal _BA_ITOGO_YEAR1;
        public decimal _BA_ITOGO_YEAR2;
        public decimal _BA_ITOGO_YEAR3;
        public decimal _LBO_ITOGO_YEAR1;
        public decimal _LBO_ITOGO_YEAR2;
        public decimal _LBO_ITOGO_YEAR3;
        public decimal _OF_ITOGO_YEAR1;
        public decimal _OF_ITOGO_YEAR2;
        public decimal _OF_ITOGO_YEAR3;


        /// <summary>
        /// Per-row codes and amounts used only by the single-row inserts Ku_ROW_PF_Add,
        /// Ku_ROW_LBO_Add and Ku_ROW_BA_Add; the caller sets them again before each call.
        /// </summary>
        public string _CODE_RAZDEL;
        public string _CODE_STATJA;
        public string _CODE_VID;
        public string _CODE_KOSGU;
        public decimal _BA_YEAR1;
        public decimal _BA_YEAR2;
        public decimal _BA_YEAR3;
        public decimal _LBO_YEAR1;
        public decimal _LBO_YEAR2;
        public decimal _LBO_YEAR3;
        public string _COMMENT;
        public decimal _FO_YEAR1;

        public string _File_content;  //Содержимое файла
        public string _File_name_full;  //Имя файла
        public string _File_name_short;  //Сокращенное имя
        public string _Date_load;   //Дата загрузки
        public string _Fio_load;   //Фио выполнившего загрузку

        public int _Grid_Index;
            

        /// <summary>
        /// Assigns the field directly rather than the ID_KU property, so constructing an object
        /// runs no query.
        /// </summary>
        public Cl_KUINFO()
        {
            _ID_KU = 0;
          


        }

        /// <summary>
        /// Setting the value immediately reloads the header fields from the database, so the
        /// connection must be usable at assignment time; reading the value runs no query.
        /// </summary>
        public int ID_KU
        {
            set
            {
                _ID_KU = value;
                Select_KU_ID_KU();
            }
            get
            {
                return _ID_KU;
            }

        }

        /// <summary>
        /// Set by ConvInt; ProvText and ProvInt have an out parameter of the same name that hides
        /// this field, so they leave it unchanged.
        /// </summary>
        public short _Code_return;
        public decimal _Return_Double;

        /// <summary>
        /// Copies one Ku_info row selected by _ID_KU into the header fields. If no row matches, the
        /// loop never runs and the fields keep their previous values; if several rows match, the
        /// last one read wins.
        /// </summary>
        public void Select_KU_ID_KU()
        {
            string P_sql = " Select ";
            P_sql += " num_ku,";
            P_sql += "date_ku,";
            P_sql += "date_activ_ku,";
            P_sql += "date_signature_ku,";
            P_sql += "code_glava,";
            P_sql += "num_account,";
            P_sql += "id_secret,";
            P_sql += "id_vid_ku,";
            P_sql += "code_spec_directive,";
            P_sql += "name_spec_directive,";
            P_sql += "fio_executor,";
            P_sql += "post_executor,";
            P_sql += "phone_executor,";
            P_sql += "fio_chief,";
            P_sql += "post_chief,";
            P_sql += "fio_main_chief,";
            P_sql += "post_main_chief,";
            P_sql += "date_load,";
            P_sql += "ba_itogo_Year1,";
            P_sql += "ba_itogo_Year2,";
            P_sql += "ba_itogo_Year3,";
            P_sql += "lbo_itogo_Year1,";
            P_sql += "lbo_itogo_Year2,";
            P_sql += "lbo_itogo_Year3,";
            P_sql += "of_itogo_Year1,";
            P_sql += "of_itogo_Year2,";
            P_sql += "of_itogo_Year3 ";
            P_sql += " From Ku_info ";
            P_sql += " Where id_ku = ? ";

            // OLE DB binds ? placeholders by position, not by name, so the parameter name serves
            // only for the lookup on the following line.
            using (var Cmd = new OleDbCommand(P_sql, FStart.Gds._OleCon2007))
            {
                Cmd.Parameters.Add(new OleDbParameter("?ku", OleDbType.BigInt));
                Cmd.Parameters["?ku"].Value = _ID_KU;

                using (var poRead = Cmd.ExecuteReader())
                {
                    while (poRead.Read())
                    {
                        // The reader resolves column names case-insensitively when an exact match
                        // fails, so the mixed case here still finds num_ku.
                        _NOM_KU = poRead["NuM_KU"].ToString();
                        _DATE_KU = poRead["date_ku"].ToString();
                        _DATE_ACTIV_KU = poRead["date_activ_ku"].ToString();
                        _DATE_SIGNATURE_KU = poRead["date_signature_ku"].ToString();
                        _CODE_GLAVA = poRead["code_glava"].ToString();
                        _NUM_ACCOUNT = poRead["num_account"].ToString();
                        // Convert.ToInt16 throws on DBNull and on values outside the Int16 range,
                        // so a NULL or oversized id_secret or id_vid_ku aborts the whole load
                        // partway through, leaving earlier fields already overwritten.
                        _ID_SECRET = Convert.ToInt16(poRead["id_secret"]);
                        _ID_VID_KU = Convert.ToInt16(poRead["id_vid_ku"]);
                        _CODE_SPEC_DIRECTIVE = poRead["code_spec_directive"].ToString();
                        _NAME_SPEC_DIRECTIVE = poRead["name_spec_directive"].ToString();
                        _FIO_EXECUTOR = poRead["fio_executor"].ToString();
                        _POST_EXECUTOR = poRead["post_executor"].ToString();
                        _PHONE_EXECUTOR = poRead["phone_executor"].ToString();
                        _FIO_CHIEF = poRead["fio_chief"].ToString();
                        _POST_CHIEF = poRead["post_chief"].ToString();
                        _FIO_MAIN_CHIEF = poRead["fio_main_chief"].ToString();
                        _POST_MAIN_CHIEF = poRead["post_main_chief"].ToString();

                        // Convert.ToDecimal also throws on DBNull, so a NULL total stops the load
                        // here.
                        _BA_ITOGO_YEAR1 = Convert.ToDecimal(poRead["ba_itogo_Year1"]);
                        _BA_ITOGO_YEAR2 = Convert.ToDecimal(poRead["ba_itogo_Year2"]);
                        _BA_ITOGO_YEAR3 = Convert.ToDecimal(poRead["ba_itogo_Year3"]);

                        _LBO_ITOGO_YEAR1 = Convert.ToDecimal(poRead["lbo_itogo_Year1"]);
                        _LBO_ITOGO_YEAR2 = Convert.ToDecimal(poRead["lbo_itogo_Year2"]);
                        _LBO_ITOGO_YEAR3 = Convert.ToDecimal(poRead["lbo_itogo_Year3"]);


                    }
                    poRead.Close();
                }
            }
        }
        /// <summary>
        /// Inserts the header fields as a new Ku_info row, then stores the generated key in _ID_KU
        /// so that later child inserts link to it. The date strings must parse under the current
        /// culture; DateTime.Parse throws otherwise, and a null date field throws before the insert
        /// runs.
        /// </summary>
        public void Ku_Info_Add()
        {

            string P_sql = " INSERT INTO  Ku_info";
            P_sql += "(num_ku,";
            P_sql += "date_ku,";
            P_sql += "date_activ_ku,";
            P_sql += "date_signature_ku,";
            P_sql += "code_glava,";
            P_sql += "num_account,";
            P_sql += "id_secret,";
            P_sql += "id_vid_ku,";
            P_sql += "code_spec_directive,";
            P_sql += "name_spec_directive,";
            P_sql += "fio_executor,";
            P_sql += "post_executor,";
            P_sql += "phone_executor,";
            P_sql += "fio_chief,";
            P_sql += "post_chief,";
            P_sql += "fio_main_chief,";
            P_sql += "post_main_chief,";
            P_sql += "date_load,";
            P_sql += "ba_itogo_Year1,";
            P_sql += "ba_itogo_Year2,";
            P_sql += "ba_itogo_Year3,";
            P_sql += "lbo_itogo_Year1,";
            P_sql += "lbo_itogo_Year2,";
            P_sql += "lbo_itogo_Year3,";
            P_sql += "of_itogo_Year1,";
            P_sql += "SIGN_LOAD) ";
            P_sql += " VALUES(?,";
            P_sql += "?,";
            P_sql += "?,";
            P_sql += "?,";
            P_sql += "?,";
            P_sql += "?,";
            P_sql += "?,";
            P_sql += "?,";
            P_sql += "?,";
            P_sql += "?,";
            P_sql += "?,";
            P_sql += "?,";
            P_sql += "?,";
            P_sql += "?,";
            P_sql += "?,";
            P_sql += "?,";
            P_sql += "?,";
            P_sql += "?,";
            P_sql += "?,";
            P_sql += "?,";
            P_sql += "?,";
            P_sql += "?,";
            P_sql += "?,";
            P_sql += "?,";
            P_sql += "?)";

            // The parameters below are added in the same order as the column list, because OLE DB
            // matches them to the ? marks by position; reordering either list shifts values into
            // the wrong columns.
            using (var Cmd = new OleDbCommand(P_sql, FStart.Gds._OleCon2007))
            {
                Cmd.Parameters.Add(new OleDbParameter("?num_ku", OleDbType.VarChar, 20));
                Cmd.Parameters.Add(new OleDbParameter("?date_ku", OleDbType.VarChar, 10));
                Cmd.Parameters.Add(new OleDbParameter("?date_activ_ku", OleDbType.VarChar, 10));
                Cmd.Parameters.Add(new OleDbParameter("?date_signature_ku", OleDbType.VarChar, 10));
                Cmd.Parameters.Add(new OleDbParameter("?code_glava", OleDbType.VarChar, 10));
                Cmd.Parameters.Add(new OleDbParameter("?num_account", OleDbType.VarChar, 20));
                Cmd.Parameters.Add(new OleDbParameter("?id_secret", OleDbType.Integer));
                Cmd.Parameters.Add(new OleDbParameter("?id_vid_ku", OleDbType.Integer));
                Cmd.Parameters.Add(new OleDbParameter("?code_spec_directive", OleDbType.VarChar, 50));
                Cmd.Parameters.Add(new OleDbParameter("?name_spec_directive", OleDbType.VarChar));
                Cmd.Parameters.Add(new OleDbParameter("?fio_executor", OleDbType.VarChar, 250));
                Cmd.Parameters.Add(new OleDbParameter("?post_executor", OleDbType.VarChar, 250));
                Cmd.Parameters.Add(new OleDbParameter("?phone_executor", OleDbType.VarChar, 250));
                Cmd.Parameters.Add(new OleDbParameter("?fio_chief", OleDbType.VarChar, 250));
                Cmd.Parameters.Add(new OleDbParameter("?post_chief", OleDbType.VarChar, 250));
                Cmd.Parameters.Add(new OleDbParameter("?fio_main_chief", OleDbType.VarChar, 250));
                Cmd.Parameters.Add(new OleDbParameter("?post_main_chief", OleDbType.VarChar, 250));
                Cmd.Parameters.Add(new OleDbParameter("?date_load", OleDbType.VarChar, 10));
                Cmd.Parameters.Add(new OleDbParameter("?ba_itogo_Year1", OleDbType.Decimal));
                Cmd.Parameters.Add(new OleDbParameter("?ba_itogo_Year2", OleDbType.Decimal));
                Cmd.Parameters.Add(new OleDbParameter("?ba_itogo_Year3", OleDbType.Decimal));
                Cmd.Parameters.Add(new OleDbParameter("?lbo_itogo_Year1", OleDbType.Decimal));
                Cmd.Parameters.Add(new OleDbParameter("?lbo_itogo_Year2", OleDbType.Decimal));
                Cmd.Parameters.Add(new OleDbParameter("?lbo_itogo_Year3", OleDbType.Decimal));
                Cmd.Parameters.Add(new OleDbParameter("?of_itogo_Year1", OleDbType.Decimal));
                Cmd.Parameters.Add(new OleDbParameter("?SIGN_LOAD", OleDbType.Char, 1));
                Cmd.Parameters["?num_ku"].Value = _NOM_KU;
                // Each date is parsed with the current culture and rewritten in the en-US short
                // form, month/day/year with no leading zeros, into a 10-character string, so the
                // stored text has one fixed order whatever the user's locale is.
                Cmd.Parameters["?date_ku"].Value = DateTime.Parse(_DATE_KU.ToString()).ToString("d", System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));
                Cmd.Parameters["?date_activ_ku"].Value = DateTime.Parse(_DATE_ACTIV_KU.ToString()).ToString("d", System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));
                Cmd.Parameters["?date_signature_ku"].Value = DateTime.Parse(_DATE_SIGNATURE_KU.ToString()).ToString("d", System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));
                Cmd.Parameters["?code_glava"].Value = _CODE_GLAVA;
                Cmd.Parameters["?num_account"].Value = _NUM_ACCOUNT;
                Cmd.Parameters["?id_secret"].Value = _ID_SECRET;
                Cmd.Parameters["?id_vid_ku"].Value = _ID_VID_KU;
                Cmd.Parameters["?code_spec_directive"].Value = _CODE_SPEC_DIRECTIVE;
                Cmd.Parameters["?name_spec_directive"].Value = _NAME_SPEC_DIRECTIVE;
                Cmd.Parameters["?fio_executor"].Value = _FIO_EXECUTOR;
                Cmd.Parameters["?post_executor"].Value = _POST_EXECUTOR;
                Cmd.Parameters["?phone_executor"].Value = _PHONE_EXECUTOR;
                Cmd.Parameters["?Fio_chief"].Value = _FIO_CHIEF;
                Cmd.Parameters["?post_chief"].Value = _POST_CHIEF;
                Cmd.Parameters["?fio_main_chief"].Value = _FIO_MAIN_CHIEF;
                Cmd.Parameters["?post_main_chief"].Value = _POST_MAIN_CHIEF;
                Cmd.Parameters["?date_load"].Value = DateTime.Parse(_DATE_LOAD.ToString()).ToString("d", System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));
                Cmd.Parameters["?ba_itogo_Year1"].Value = _BA_ITOGO_YEAR1;
                Cmd.Parameters["?ba_itogo_Year2"].Value = _BA_ITOGO_YEAR2;
                Cmd.Parameters["?ba_itogo_Year3"].Value = _BA_ITOGO_YEAR3;
                Cmd.Parameters["?lbo_itogo_Year1"].Value = _LBO_ITOGO_YEAR1;
                Cmd.Parameters["?lbo_itogo_Year2"].Value = _LBO_ITOGO_YEAR2;
                Cmd.Parameters["?lbo_itogo_Year3"].Value = _LBO_ITOGO_YEAR3;
                Cmd.Parameters["?of_itogo_Year1"].Value = _OF_ITOGO_YEAR1;
                // _SIGN_LOAD is never assigned anywhere in this class, so the caller must set it
                // before the insert.
                Cmd.Parameters["?SIGN_LOAD"].Value = _SIGN_LOAD;
                Cmd.ExecuteNonQuery();
            }

            // @@IDENTITY returns the last identity generated on this connection, so it must run on
            // the same connection directly after the insert; any other insert in between would
            // return that insert's key instead.
            P_sql = " Select @@IDENTITY";
            using (var Cmd = new OleDbCommand(P_sql, FStart.Gds._OleCon2007))
            {
                _ID_KU = Convert.ToInt32(Cmd.ExecuteScalar());
            }
        }


        /// <summary>
        /// Validation helper: reports -1 and shows Pstr in an error box when the control's text is
        /// exactly empty, otherwise 0. Text consisting only of spaces counts as filled.
        /// </summary>
        public void ProvText(string Pstr, Control P_objNew, out short _Code_return)
        {
            _Code_return = 0;

            if (P_objNew.Text == "")
            {
                _Code_return = -1;
                MessageBox.Show(Pstr, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
                _Code_return = 0;
        }


        /// <summary>
        /// Checks that a string converts to a decimal after normalising it, showing Pstr and
        /// returning -1 if it does not. The converted value is discarded; only the code is
        /// returned. Any failure, including a null string (Trim throws), lands in the catch.
        /// </summary>
        public void ProvInt(string Pstr, string P_objNew, out short _Code_return)
        {
            _Code_return = 0;

            try
            {

                // Both '.' and ',' are mapped to the separator of FStart.GCultureInfo, so "12.5"
                // and "12,5" are treated alike; with ',' as the separator, both become "12,5".
                P_objNew = P_objNew
                    .Trim()
                    .Replace(".", FStart.GCultureInfo.NumberFormat.NumberDecimalSeparator);
                P_objNew = P_objNew
                    .Trim()
                    .Replace(",", FStart.GCultureInfo.NumberFormat.NumberDecimalSeparator);
                // After trimming, any remaining inner space becomes "K", which is not numeric, so
                // "1 234" turns into "1K234" and fails; grouped numbers with spaces are therefore
                // rejected.
                P_objNew = P_objNew
                    .Trim()
                    .Replace(" ", "K");

                // Convert.ToDecimal(string) parses with the current thread culture, so the
                // normalisation above only works when that culture's separator matches
                // FStart.GCultureInfo. An empty string throws FormatException and yields -1.
                Convert.ToDecimal(P_objNew);
                _Code_return = 0;
            }
            catch
            {
                _Code_return = -1;
                MessageBox.Show(Pstr, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }



        /// <summary>
        /// Inserts the file fields as a Ku_file row for the current _ID_KU. The load date is taken
        /// from DateTime.Now and the user name from FStart.GUser._Fio, not from _Date_load or
        /// _Fio_load.
        /// </summary>
        public void Ku_FILE_Add()
        {

            string P_sql = " INSERT INTO  Ku_file(Id_ku,file_content,File_name_full,File_name_short, ";
            P_sql += "date_load,fio_load)";
            P_sql += " VALUES(?,?,?,?,?,?)";
            using (var Cmd = new OleDbCommand(P_sql, FStart.Gds._OleCon2007))
            {
                Cmd.Parameters.Add(new OleDbParameter("?o", OleDbType.BigInt));
                Cmd.Parameters.Add(new OleDbParameter("?a", OleDbType.LongVarChar));
                Cmd.Parameters.Add(new OleDbParameter("?b", OleDbType.VarChar));
                Cmd.Parameters.Add(new OleDbParameter("?c", OleDbType.VarChar));
                Cmd.Parameters.Add(new OleDbParameter("?d", OleDbType.Date));
                Cmd.Parameters.Add(new OleDbParameter("?e", OleDbType.VarChar));

                Cmd.Parameters["?o"].Value = _ID_KU;
                Cmd.Parameters["?a"].Value = _File_content;
                Cmd.Parameters["?b"].Value = _File_name_full;
                Cmd.Parameters["?c"].Value = _File_name_short;
                Cmd.Parameters["?d"].Value = DateTime.Now;
                Cmd.Parameters["?e"].Value = FStart.GUser._Fio;


                Cmd.ExecuteNonQuery();
            }

        }


        /// <summary>
        /// Inserts one row into Ku_ROW_OF from _CODE_GLAVA, the row code fields and _FO_YEAR1;
        /// _ID_KU must already hold the parent key.
        /// </summary>
        public void Ku_ROW_PF_Add()

        {

            string P_sql = " INSERT INTO  Ku_ROW_OF(Id_ku,CODE_GLAVA,CODE_RAZDEL,CODE_STATIA, ";
            P_sql += "CODE_VID,CODE_KOSGU,OF_YEAR1)";
            P_sql += " VALUES(?,?,?,?,?,?,?)";
            using (var Cmd = new OleDbCommand(P_sql, FStart.Gds._OleCon2007))
            {
                Cmd.Parameters.Add(new OleDbParameter("?o", OleDbType.BigInt));
                Cmd.Parameters.Add(new OleDbParameter("?a", OleDbType.VarChar));
                Cmd.Parameters.Add(new OleDbParameter("?b", OleDbType.VarChar));
                Cmd.Parameters.Add(new OleDbParameter("?c", OleDbType.VarChar));
                Cmd.Parameters.Add(new OleDbParameter("?d", OleDbType.VarChar));
                Cmd.Parameters.Add(new OleDbParameter("?e", OleDbType.VarChar));
                Cmd.Parameters.Add(new OleDbParameter("?u", OleDbType.Decimal));

                Cmd.Parameters["?o"].Value = _ID_KU;
                Cmd.Parameters["?a"].Value = _CODE_GLAVA;
                Cmd.Parameters["?b"].Value = _CODE_RAZDEL;
                Cmd.Parameters["?c"].Value = _CODE_STATJA;
                Cmd.Parameters["?d"].Value = _CODE_VID;
                Cmd.Parameters["?e"].Value = _CODE_KOSGU;
                Cmd.Parameters["?u"].Value = _FO_YEAR1;

                Cmd.ExecuteNonQuery();
            }

        }

        /// <summary>
        /// Inserts one Ku_ROW_LBO row for _ID_KU from the row code fields and the three _LBO_YEAR
        /// values.
        /// </summary>
        public void Ku_ROW_LBO_Add()

        {

            string P_sql = " INSERT INTO  Ku_ROW_LBO(Id_ku,CODE_GLAVA,CODE_RAZDEL,CODE_STATIA, ";
            P_sql += "CODE_VID,CODE_KOSGU,LBO_YEAR1,LBO_YEAR2,LBO_YEAR3)";
            P_sql += " VALUES(?,?,?,?,?,?,?,?,?)";
            using (var Cmd = new OleDbCommand(P_sql, FStart.Gds._OleCon2007))
            {
                Cmd.Parameters.Add(new OleDbParameter("?o", OleDbType.BigInt));
                Cmd.Parameters.Add(new OleDbParameter("?a", OleDbType.VarChar));
                Cmd.Parameters.Add(new OleDbParameter("?b", OleDbType.VarChar));
                Cmd.Parameters.Add(new OleDbParameter("?c", OleDbType.VarChar));
                Cmd.Parameters.Add(new OleDbParameter("?d", OleDbType.VarChar));
                Cmd.Parameters.Add(new OleDbParameter("?e", OleDbType.VarChar));
                Cmd.Parameters.Add(new OleDbParameter("?u", OleDbType.Decimal));
                Cmd.Parameters.Add(new OleDbParameter("?t", OleDbType.Decimal));
                Cmd.Parameters.Add(new OleDbParameter("?r", OleDbType.Decimal));

                Cmd.Parameters["?o"].Value = _ID_KU;
                Cmd.Parameters["?a"].Value = _CODE_GLAVA;
                Cmd.Parameters["?b"].Value = _CODE_RAZDEL;
                Cmd.Parameters["?c"].Value = _CODE_STATJA;
                Cmd.Parameters["?d"].Value = _CODE_VID;
                Cmd.Parameters["?e"].Value = _CODE_KOSGU;
                Cmd.Parameters["?u"].Value = _LBO_YEAR1;
                Cmd.Parameters["?t"].Value = _LBO_YEAR2;
                Cmd.Parameters["?r"].Value = _LBO_YEAR3;

                Cmd.ExecuteNonQuery();
            }

        }
        /// <summary>
        /// Same pattern as the LBO insert, but Ku_ROW_BA gets no CODE_KOSGU value here, so
        /// _CODE_KOSGU is ignored.
        /// </summary>
        public void Ku_ROW_BA_Add()

        {

            string P_sql = " INSERT INTO  Ku_ROW_BA(Id_ku,CODE_GLAVA,CODE_RAZDEL,CODE_STATIA, ";
            P_sql += "CODE_VID,BA_YEAR1,BA_YEAR2,BA_YEAR3)";
            P_sql += " VALUES(?,?,?,?,?,?,?,?)";
            using (var Cmd = new OleDbCommand(P_sql, FStart.Gds._OleCon2007))
            {
                Cmd.Parameters.Add(new OleDbParameter("?o", OleDbType.BigInt));
                Cmd.Parameters.Add(new OleDbParameter("?a", OleDbType.VarChar));
                Cmd.Parameters.Add(new OleDbParameter("?b", OleDbType.VarChar));
                Cmd.Parameters.Add(new OleDbParameter("?c", OleDbType.VarChar));
                Cmd.Parameters.Add(new OleDbParameter("?d", OleDbType.VarChar));
                Cmd.Parameters.Add(new OleDbParameter("?u", OleDbType.Decimal));
                Cmd.Parameters.Add(new OleDbParameter("?t", OleDbType.Decimal));
                Cmd.Parameters.Add(new OleDbParameter("?r", OleDbType.Decimal));


                Cmd.Parameters["?o"].Value = _ID_KU;
                Cmd.Parameters["?a"].Value = _CODE_GLAVA;
                Cmd.Parameters["?b"].Value = _CODE_RAZDEL;
                Cmd.Parameters["?c"].Value = _CODE_STATJA;
                Cmd.Parameters["?d"].Value = _CODE_VID;
                Cmd.Parameters["?u"].Value = _BA_YEAR1;
                Cmd.Parameters["?t"].Value = _BA_YEAR2;
                Cmd.Parameters["?r"].Value = _BA_YEAR3;


                Cmd.ExecuteNonQuery();
            }

        }

        /// <summary>
        /// Same normalisation as ProvInt but without Trim and without a message box: on success it
        /// returns the decimal and sets the field _Code_return to 0; on failure it returns 0 and
        /// sets _Code_return to -1. Because there is no Trim, even a leading or trailing space
        /// becomes "K", so " 5" turns into "K5" and fails. A return value of 0 alone cannot tell a
        /// parsed zero from a failure; check _Code_return.
        /// </summary>
        public void ConvInt(string P_objNew, out decimal _Return_Decimal)

        {
            _Return_Decimal = 0;

            try
            {

                P_objNew = P_objNew
                    .Replace(".", FStart.GCultureInfo.NumberFormat.NumberDecimalSeparator);
                P_objNew = P_objNew
                    .Replace(",", FStart.GCultureInfo.NumberFormat.NumberDecimalSeparator);
                P_objNew = P_objNew
                    .Replace(" ", "K");
                _Return_Decimal = Convert.ToDecimal(P_objNew);
                _Code_return = 0;
            }
            catch
            {
                _Code_return = -1;
            }
        }



        /// <summary>
        /// Writes every item of both ListViews as child rows of _ID_KU. The column layout it
        /// expects is the one RR_ROW_BA_LBO_Select produces: BA items have subitems 0–2 for the
        /// codes, 3–5 for the years and 6 for the comment; LBO items have 0–3 for the codes
        /// including KOSGU, 4–6 for the years and 7 for the comment. Each row is executed
        /// separately, so a failure midway leaves the rows already inserted.
        /// </summary>
        public void KU_ROW_BA_LBO_Add(ListView PLvBA, ListView PLvLBO)
        {


            string P_sql = " INSERT INTO  KU_ROW_BA(Id_KU,CODE_GLAVA,CODE_RAZDEL,CODE_STATIA, ";
            P_sql += "CODE_VID,CODE_KOSGU,BA_YEAR1,BA_YEAR2,BA_YEAR3,Comment)";
            P_sql += " VALUES(?,?,?,?,?,?,?,?,?,?)";
            using (var Cmd = new OleDbCommand(P_sql, FStart.Gds._OleCon2007))
            {
                // The parameter objects are created once and reused for every item; only their
                // values change inside the loop.
                Cmd.Parameters.Add(new OleDbParameter("?o", OleDbType.BigInt));
                Cmd.Parameters.Add(new OleDbParameter("?a", OleDbType.VarChar));
                Cmd.Parameters.Add(new OleDbParameter("?b", OleDbType.VarChar));
                Cmd.Parameters.Add(new OleDbParameter("?c", OleDbType.VarChar));
                Cmd.Parameters.Add(new OleDbParameter("?d", OleDbType.VarChar));
                Cmd.Parameters.Add(new OleDbParameter("?e", OleDbType.VarChar));
                Cmd.Parameters.Add(new OleDbParameter("?u", OleDbType.Decimal));
                Cmd.Parameters.Add(new OleDbParameter("?t", OleDbType.Decimal));
                Cmd.Parameters.Add(new OleDbParameter("?r", OleDbType.Decimal));
                Cmd.Parameters.Add(new OleDbParameter("?m", OleDbType.VarChar));


                foreach (ListViewItem item in PLvBA.Items)
                {
                    Cmd.Parameters["?o"].Value = _ID_KU;
                    // The head code comes from the global FStart.GGlava, not from _CODE_GLAVA, so
                    // every row takes the currently selected head code.
                    Cmd.Parameters["?a"].Value = FStart.GGlava._Code_Glava;
                    Cmd.Parameters["?b"].Value = item.SubItems[0].Text;
                    Cmd.Parameters["?c"].Value = item.SubItems[1].Text;
                    Cmd.Parameters["?d"].Value = item.SubItems[2].Text;
                    // The BA list has no KOSGU column, so the constant "0" is stored for every BA
                    // row.
                    Cmd.Parameters["?e"].Value = "0";
                    // Amounts are passed as text, with '.' turned into the culture separator, and
                    // the provider converts them to decimal; text that does not convert makes
                    // ExecuteNonQuery throw for that row.
                    Cmd.Parameters["?u"].Value = item.SubItems[3].Text.Replace(".", FStart.GCultureInfo.NumberFormat.NumberDecimalSeparator);
                    Cmd.Parameters["?t"].Value = item.SubItems[4].Text.Replace(".", FStart.GCultureInfo.NumberFormat.NumberDecimalSeparator);
                    Cmd.Parameters["?r"].Value = item.SubItems[5].Text.Replace(".", FStart.GCultureInfo.NumberFormat.NumberDecimalSeparator);
                    // An empty comment is stored as a single space rather than an empty string.
                    if (item.SubItems[6].Text == "") Cmd.Parameters["?m"].Value = " ";
                    else Cmd.Parameters["?m"].Value = item.SubItems[6].Text;
                    Cmd.ExecuteNonQuery();

                }
            }

            P_sql = " INSERT INTO  Ku_ROW_LBO(Id_ku,CODE_GLAVA,CODE_RAZDEL,CODE_STATIA, ";
            P_sql += "CODE_VID,CODE_KOSGU,LBO_YEAR1,LBO_YEAR2,LBO_YEAR3,Comment)";
            P_sql += " VALUES(?,?,?,?,?,?,?,?,?,?)";
            using (var Cmd = new OleDbCommand(P_sql, FStart.Gds._OleCon2007))
            {
                Cmd.Parameters.Add(new OleDbParameter("?o", OleDbType.BigInt));
                Cmd.Parameters.Add(new OleDbParameter("?a", OleDbType.VarChar));
                Cmd.Parameters.Add(new OleDbParameter("?b", OleDbType.VarChar));
                Cmd.Parameters.Add(new OleDbParameter("?c", OleDbType.VarChar));
                Cmd.Parameters.Add(new OleDbParameter("?d", OleDbType.VarChar));
                Cmd.Parameters.Add(new OleDbParameter("?e", OleDbType.VarChar));
                Cmd.Parameters.Add(new OleDbParameter("?u", OleDbType.Decimal));
                Cmd.Parameters.Add(new OleDbParameter("?t", OleDbType.Decimal));
                Cmd.Parameters.Add(new OleDbParameter("?r", OleDbType.Decimal));
                Cmd.Parameters.Add(new OleDbParameter("?m", OleDbType.VarChar));


                foreach (ListViewItem item in PLvLBO.Items)
                {
                    Cmd.Parameters["?o"].Value = _ID_KU;
                    Cmd.Parameters["?a"].Value = FStart.GGlava._Code_Glava;
                    Cmd.Parameters["?b"].Value = item.SubItems[0].Text;
                    Cmd.Parameters["?c"].Value = item.SubItems[1].Text;
                    Cmd.Parameters["?d"].Value = item.SubItems[2].Text;
                    Cmd.Parameters["?e"].Value = item.SubItems[3].Text;
                    Cmd.Parameters["?u"].Value = item.SubItems[4].Text.Replace(".", FStart.GCultureInfo.NumberFormat.NumberDecimalSeparator);
                    Cmd.Parameters["?t"].Value = item.SubItems[5].Text.Replace(".", FStart.GCultureInfo.NumberFormat.NumberDecimalSeparator);
                    Cmd.Parameters["?r"].Value = item.SubItems[6].Text.Replace(".", FStart.GCultureInfo.NumberFormat.NumberDecimalSeparator);
                    // As in the BA loop, an empty comment becomes one space; here the comment sits
                    // one column further right because of the KOSGU column.
                    if (item.SubItems[7].Text == "") Cmd.Parameters["?m"].Value = " ";
                    else Cmd.Parameters["?m"].Value = item.SubItems[7].Text;
                    Cmd.ExecuteNonQuery();

                }
            }

        }


        /// <summary>
        /// Updates the Ku_info row for _ID_KU from the header fields. The dates, id_secret,
        /// id_vid_ku and the key are written directly into the SQL text, while the other values go
        /// through ? parameters. DateTime.Parse throws on an unparsable date before anything is
        /// sent.
        /// </summary>
        public void Ku_Info_Edit()
        {


            string P_sql = " Update   Ku_info Set ";
            P_sql += "num_ku = ?,";
            P_sql += "date_ku = '" + DateTime.Parse(_DATE_KU.ToString()).ToString("d", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) + "',";
            P_sql += "date_activ_ku = '" + DateTime.Parse(_DATE_ACTIV_KU.ToString()).ToString("d", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) + "',";
            P_sql += "date_signature_ku =  '" + DateTime.Parse(_DATE_SIGNATURE_KU.ToString()).ToString("d", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) + "',";
            P_sql += "code_glava =  ?,";
            P_sql += "num_account=  ?,";
            P_sql += "id_secret=  " + _ID_SECRET + ",";
            P_sql += "id_vid_ku=  " + _ID_VID_KU + ",";
            P_sql += "code_spec_directive=  ?,";
            P_sql += "name_spec_directive=  ?,";
            P_sql += "fio_executor=   ?,";
            P_sql += "post_executor=   ?,";
            P_sql += "phone_executor=  ?,";
            P_sql += "fio_chief=    ?,";
            P_sql += "post_chief=   ?,";
            P_sql += "fio_main_chief=   ?,";
            P_sql += "post_main_chief=   ?,";
            P_sql += "ba_itogo_Year1= ? , ";
            P_sql += "ba_itogo_Year2= ? ,";
            P_sql += "ba_itogo_Year3= ?, ";
            P_sql += "lbo_itogo_Year1= ?,  ";
            P_sql += "lbo_itogo_Year2= ?, ";
            P_sql += "lbo_itogo_Year3= ? ";
            // The key is appended as a literal, so this statement has no placeholder for it and no
            // matching parameter.
            P_sql += " Where id_ku =   " + _ID_KU;
            using (var Cmd = new OleDbCommand(P_sql, FStart.Gds._OleCon2007))
            {
                // Parameters must follow the order of the ? marks in the SET list above, since OLE
                // DB binds by position.
                Cmd.Parameters.Add(new OleDbParameter("?num_ku", OleDbType.VarChar));
                Cmd.Parameters.Add(new OleDbParameter("?code_glava", OleDbType.VarChar));
                Cmd.Parameters.Add(new OleDbParameter("?num_account", OleDbType.VarChar));
                Cmd.Parameters.Add(new OleDbParameter("?code_spec_directive", OleDbType.VarChar));
                Cmd.Parameters.Add(new OleDbParameter("?name_spec_directive", OleDbType.VarChar));
                Cmd.Parameters.Add(new OleDbParameter("?fio_executor", OleDbType.VarChar));
                Cmd.Parameters.Add(new OleDbParameter("?post_executor", OleDbType.VarChar));
                Cmd.Parameters.Add(new OleDbParameter("?phone_executor", OleDbType.VarChar));
                Cmd.Parameters.Add(new OleDbParameter("?fio_chief", OleDbType.VarChar));
                Cmd.Parameters.Add(new OleDbParameter("?post_chief", OleDbType.VarChar));
                Cmd.Parameters.Add(new OleDbParameter("?fio_main_chief", OleDbType.VarChar));
                Cmd.Parameters.Add(new OleDbParameter("?post_main_chief", OleDbType.VarChar));
                Cmd.Parameters.Add(new OleDbParameter("?ba_itogo_Year1", OleDbType.Decimal));
                Cmd.Parameters.Add(new OleDbParameter("?ba_itogo_Year2", OleDbType.Decimal));
                Cmd.Parameters.Add(new OleDbParameter("?ba_itogo_Year3", OleDbType.Decimal));
                Cmd.Parameters.Add(new OleDbParameter("?lbo_itogo_Year1", OleDbType.Decimal));
                Cmd.Parameters.Add(new OleDbParameter("?lbo_itogo_Year2", OleDbType.Decimal));
                Cmd.Parameters.Add(new OleDbParameter("?lbo_itogo_Year3", OleDbType.Decimal));
                Cmd.Parameters.Add(new OleDbParameter("?of_itogo_Year1", OleDbType.Decimal));
                // The ?? "" fallbacks make every string placeholder receive a value even when a
                // field was never assigned.
                Cmd.Parameters["?num_ku"].Value = _NOM_KU ?? "";
                Cmd.Parameters["?code_glava"].Value = _CODE_GLAVA ?? "";
                Cmd.Parameters["?num_account"].Value = _NUM_ACCOUNT ?? "";
                Cmd.Parameters["?code_spec_directive"].Value = _CODE_SPEC_DIRECTIVE ?? "";
                Cmd.Parameters["?name_spec_directive"].Value = _NAME_SPEC_DIRECTIVE ?? "";
                Cmd.Parameters["?fio_executor"].Value = _FIO_EXECUTOR ?? "";
                Cmd.Parameters["?post_executor"].Value = _POST_EXECUTOR ?? "";
                Cmd.Parameters["?phone_executor"].Value = _PHONE_EXECUTOR ?? "";
                Cmd.Parameters["?fio_chief"].Value = _FIO_CHIEF ?? "";
                Cmd.Parameters["?post_chief"].Value = _POST_CHIEF ?? "";
                Cmd.Parameters["?fio_main_chief"].Value = _FIO_MAIN_CHIEF ?? "";
                Cmd.Parameters["?post_main_chief"].Value = _POST_MAIN_CHIEF ?? "";
                Cmd.Parameters["?ba_itogo_Year1"].Value = _BA_ITOGO_YEAR1;
                Cmd.Parameters["?ba_itogo_Year2"].Value = _BA_ITOGO_YEAR2;
                Cmd.Parameters["?ba_itogo_Year3"].Value = _BA_ITOGO_YEAR3;
                Cmd.Parameters["?lbo_itogo_Year1"].Value = _LBO_ITOGO_YEAR1;
                Cmd.Parameters["?lbo_itogo_Year2"].Value = _LBO_ITOGO_YEAR2;
                Cmd.Parameters["?lbo_itogo_Year3"].Value = _LBO_ITOGO_YEAR3;
                Cmd.Parameters["?of_itogo_Year1"].Value = _OF_ITOGO_YEAR1;
                Cmd.ExecuteNonQuery();
            }
        }



        /// <summary>
        /// Removes only the Ku_info row for _ID_KU; its child rows are left for
        /// Ku_ROW_LBO_BA_delete and any other cleanup.
        /// </summary>
        public void Ku_INFO_delete()
        {

            string P_sql = " Delete  from Ku_info";
            P_sql += " Where Id_ku = ? ";

            using (var Cmd = new OleDbCommand(P_sql, FStart.Gds._OleCon2007))
            {
                Cmd.Parameters.Add(new OleDbParameter("?o", OleDbType.BigInt));
                Cmd.Parameters["?o"].Value = _ID_KU;
                Cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Deletes the BA rows and then the LBO rows for _ID_KU, as two separate statements;
        /// Ku_ROW_OF and Ku_file rows are not affected.
        /// </summary>
        public void Ku_ROW_LBO_BA_delete()
        {

            string P_sql = " Delete  from Ku_ROW_BA";
            P_sql += " Where Id_ku = ? ";

            using (var Cmd = new OleDbCommand(P_sql, FStart.Gds._OleCon2007))
            {
                Cmd.Parameters.Add(new OleDbParameter("?o", OleDbType.BigInt));
                Cmd.Parameters["?o"].Value = _ID_KU;
                Cmd.ExecuteNonQuery();
            }

            P_sql = " Delete  from  Ku_ROW_LBO";
            P_sql += " Where Id_ku = ? ";

            using (var Cmd = new OleDbCommand(P_sql, FStart.Gds._OleCon2007))
            {
                Cmd.Parameters.Add(new OleDbParameter("?o", OleDbType.BigInt));
                Cmd.Parameters["?o"].Value = _ID_KU;
                Cmd.ExecuteNonQuery();
            }
        }


        /// <summary>
        /// Saves _NUM_ACCOUNT to NUM_ACCOUNT_R only while that column is still blank in every
        /// Spr_Glava_main row. The first non-blank value found ends the method with no update, and
        /// the using blocks still dispose the reader and command.
        /// </summary>
        public void GlavaACCount_Edit()
        {

            string P_sql = " Select NUM_ACCOUNT_R From Spr_Glava_main ";


            using (OleDbCommand Cmd = new OleDbCommand(P_sql, FStart.Gds._OleCon2007))
            {
                using (var poRead = Cmd.ExecuteReader())
                {
                    while (poRead.Read())
                    {
                        if (poRead["NUM_ACCOUNT_R"].ToString().Trim() != "") return;
                    }
                    poRead.Close();
                }
            }


            // With no WHERE clause, this update writes the account to every row of Spr_Glava_main.
            // If the table is empty, the check loop above never runs and the update changes
            // nothing.
            P_sql = " Update   Spr_Glava_main Set ";
            P_sql += "NUM_ACCOUNT_R = ?";

            using (var Cmd = new OleDbCommand(P_sql, FStart.Gds._OleCon2007))
            {
                Cmd.Parameters.Add(new OleDbParameter("?acc", OleDbType.VarChar));
                Cmd.Parameters["?acc"].Value = _NUM_ACCOUNT ?? "";
                Cmd.ExecuteNonQuery();
            }

        }


        /// <summary>
        /// Appends the BA and LBO rows of _ID_KU to the two ListViews without clearing them first,
        /// so calling it twice shows duplicates unless the caller empties the lists. NULL columns
        /// show as empty strings, and amounts use the current culture's ToString format.
        /// </summary>
        public void RR_ROW_BA_LBO_Select(ListView PLvBA, ListView PLvLBO)
        {
            string P_sql = " Select CODE_RAZDEL,CODE_STATIA, ";
            P_sql += "CODE_VID,CODE_KOSGU,BA_YEAR1,BA_YEAR2,BA_YEAR3, Comment";
            P_sql += " From  KU_ROW_BA ";
            P_sql += " Where Id_KU=? ";




            using (var Cmd = new OleDbCommand(P_sql, FStart.Gds._OleCon2007))
            {

                Cmd.Parameters.Add(new OleDbParameter("?o", OleDbType.BigInt));
                Cmd.Parameters["?o"].Value = _ID_KU;


                using (var poReader = Cmd.ExecuteReader())
                {
                    if (poReader.HasRows)
                    {
                        while (poReader.Read())
                        {

                            // Seven cells match the BA layout that KU_ROW_BA_LBO_Add reads back;
                            // CODE_KOSGU is selected but not shown, since that layout has no KOSGU
                            // cell.
                            String[] Stroka = new String[7];

                            Stroka[0] = poReader["CODE_RAZDEL"].ToString();
                            Stroka[1] = poReader["CODE_STATIA"].ToString();
                            Stroka[2] = poReader["CODE_VID"].ToString();
                            Stroka[3] = poReader["BA_YEAR1"].ToString();
                            Stroka[4] = poReader["BA_YEAR2"].ToString();
                            Stroka[5] = poReader["BA_YEAR3"].ToString();
                            Stroka[6] = poReader["Comment"].ToString();


                            ListViewItem pItem = new ListViewItem(Stroka);

                            PLvBA.Items.Add(pItem);

                        }
                    }
                    poReader.Close();

                }
            }

            P_sql = " Select CODE_RAZDEL,CODE_STATIA, ";
            P_sql += "CODE_VID,CODE_KOSGU,LBO_YEAR1,LBO_YEAR2,LBO_YEAR3, Comment";
            P_sql += " From  KU_ROW_LBO ";
            P_sql += " Where Id_KU=? ";
            using (var Cmd = new OleDbCommand(P_sql, FStart.Gds._OleCon2007))
            {
                Cmd.Parameters.Add(new OleDbParameter("?o", OleDbType.BigInt));
                Cmd.Parameters["?o"].Value = _ID_KU;
                using (var poReader = Cmd.ExecuteReader())
                {
                    if (poReader.HasRows)
                    {
                        while (poReader.Read())
                        {

                            // Eight cells, with KOSGU in cell 3, match the LBO layout that
                            // KU_ROW_BA_LBO_Add expects.
                            String[] Stroka = new String[8];

                            Stroka[0] = poReader["CODE_RAZDEL"].ToString();
                            Stroka[1] = poReader["CODE_STATIA"].ToString();
                            Stroka[2] = poReader["CODE_VID"].ToString();
                            Stroka[3] = poReader["CODE_KOSGU"].ToString();
                            Stroka[4] = poReader["LBO_YEAR1"].ToString();
                            Stroka[5] = poReader["LBO_YEAR2"].ToString();
                            Stroka[6] = poReader["LBO_YEAR3"].ToString();
                            Stroka[7] = poReader["Comment"].ToString();

                            ListViewItem pItem = new ListViewItem(Stroka);
                            PLvLBO.Items.Add(pItem);
                        }
                        poReader.Close();

                    }
                }
            }
        }

    }
}
