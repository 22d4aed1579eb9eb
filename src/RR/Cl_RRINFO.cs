/*
 * Holds one RR header (an RR_info row) in public fields and moves it, its BA and LBO detail rows
 * and the checks on them between WinForms controls and the OLE DB connection in
 * FStart.Gds._OleCon2007. Every query method takes its keys from the fields, mostly _ID_RR,
 * _NUM_ACCOUNT_BP and _CODE_TYPE_RR, so those must be filled first, either by Select_ID_RR_Info,
 * by RR_Info_Add or by the caller. The Test* methods report through the shared _Code_return field:
 * 0 means the check passed, and -1 means a code group failed, with its razdel, statia, vid and
 * sometimes KOSGU copied into the matching _CODE_* fields. Some checks also return -2 or -3 when
 * reference or matching data is missing. The header and the detail rows are written by separate
 * methods, and each statement runs on its own with no transaction around them.
 */
using System;
using System.Data.OleDb;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
namespace RR
{
    /// <summary>
    /// Класс по работе с Рассписаниями
    /// </summary>
    public class Cl_RRINFO
    {
        /// <summary>
        /// ID_RR - Id Рипсиисания
        /// </summary>
        public int _ID_RR = 0;
        /// <summary>
        /// ID_BP - Id  бюджетополучателя
        /// </summary>
        public int _ID_BP = 0;
        /// <summary>
        /// ID_RRR - Id головного Рипсиисания
        /// </summary>
        public int _ID_RRR = 0;
        /// <summary>
        /// ID_ACCOUNT - Id лицевого счета
        /// </summary>
        public int _ID_ACCOUNT = 0;
        /// <summary>
        /// NUM_RR - Номер Рипсиисания
        /// </summary>
        public string _NUM_RR = " ";
        /// <summary>
        /// ID_STATUS - Id Статуса Рипсиисания
        /// </summary>
        public int _ID_STATUS = 0;
        /// <summary>
        /// CODE_TYPE_RR - Код типа Рипсиисания
        /// </summary>
        public string _CODE_TYPE_RR = " ";
        /// <summary>
        /// ID_TOFK - Id ТОФК
        /// </summary>
        public int _ID_TOFK = 0;
        /// <summary>
        /// ID_SECRET - Гриф секретности
        /// </summary>
        public Int16 _ID_SECRET = 0;
        /// <summary>
        /// NUM_ACCOUNT_BP - Номер  лицевого счета
        /// </summary>
        public string _NUM_ACCOUNT_BP = "";
        /// <summary>
        /// DATE_RR  - дата формирования Рипсиисания
        /// </summary>
        public string _DATE_RR = "";
        /// <summary>
        /// DATE_ACTIVE_RR - дата ввода в ИС СПД
        /// </summary>
        public string _DATE_ACTIVE_RR = "";
        /// <summary>
        /// DATE_ACTIVE_BA - дата контроля БК по БА
        /// </summary>
        public string _DATE_ACTIVE_BA = "";
        /// <summary>
        /// DATE_ACTIVE_LBO - дата контроля БК по ЛБО
        /// </summary>
        public string _DATE_ACTIVE_LBO = "";
        /// <summary>
        /// DATE_ACTIVE_OF - дата отправления в ТОФК
        /// </summary>
        public string _DATE_ACTIVE_OF = "";
        /// <summary>
        /// CODE_SPEC_DIRECTIVE -  код специальной директивы
        /// </summary>
        public string _CODE_SPEC_DIRECTIVE = "";
        /// <summary>
        /// NAME_SPEC_DIRECTIVE - наименование специальной директивы
        /// </summary>
        public string _NAME_SPEC_DIRECTIVE = "";
        /// <summary>
        /// NAME_SPEC_DIRECTIVE_FOR_PRTNT - наименование  специальной директивы для печати
        /// </summary>
        public string _NAME_SPEC_DIRECTIVE_FOR_PRINT = "";
        /// <summary>
        /// Fio_EXEC - Фамилия исполнителя
        /// </summary>
        public string _FIO_EXECUTOR = "";
        /// <summary>
        /// Post_EXEC - Должность исполнителя
        /// </summary>
        public string _POST_EXECUTOR = "";
        /// <summary>
        /// Phone_EXEC - Телефон исполнителя
        /// </summary>
        public string _PHONE_EXECUTOR = "";
        /// <summary>
        /// FIO_CHIEF - Фамилия  руководителя
        /// </summary>
        public string _FIO_CHIEF = "";
        /// <summary>
        /// POST_CHIEF - должность руководителя
        /// </summary>
        public string _POST_CHIEF = "";
        /// <summary>
        /// NUM_RR_INT - номер рипсиисания  вект числовой формат
        /// </summary>
        public int _NUM_RR_INT = 0;
        /// <summary>
        /// BA_ITOGO - Сумма БА 1-й гад планеирования
        /// </summary>
        public decimal _BA_ITOGO_YEAR1 = 0;
        /// <summary>
        /// BA_ITOGO - Сумма БА 2-й гад планеирования
        /// </summary>
        public decimal _BA_ITOGO_YEAR2 = 0;
        /// <summary>
        /// BA_ITOGO - Сумма БА 3-й гад планеирования
        /// </summary>
        public decimal _BA_ITOGO_YEAR3 = 0;
        /// <summary>
        /// LBO_ITOGO - Сумма ЛБО 1-й гад планеирования
        /// </summary>
        public decimal _LBO_ITOGO_YEAR1 = 0;
        /// <summary>
        /// LBO_ITOGO - Сумма  ЛБО 2-й гад планеирования
        /// </summary>
        public decimal _LBO_ITOGO_YEAR2 = 0;
        /// <summary>
        /// LBO_ITOGO - Сумма  ЛБО 3-й гад планеирования
        /// </summary>
        public decimal _LBO_ITOGO_YEAR3 = 0;
        /// <summary>
        /// OF_ITOGO - Сумма ОФ 1-й год планирования
        /// </summary>
        public decimal _OF_ITOGO_YEAR1 = 0;
        /// <summary>
        /// OF_ITOGO - Сумма ОФ 2-й год планирования
        /// </summary>
        public decimal _OF_ITOGO_YEAR2 = 0;
        /// <summary>
        /// OF_ITOGO - Сумма ОФ 3-й год планирования
        /// </summary>
        public decimal _OF_ITOGO_YEAR3 = 0;
        /// <summary>
        /// REORG_CODE_RBS - идентификационый код ГРБС
        /// </summary>
        public string _REORG_CODE_RBS = "";
        /// <summary>
        /// REORG_CODE_BP - идентификационый код БП
        /// </summary>
        public string _REORG_CODE_BP = "";
        /// <summary>
        /// REORG_NAME_RBS - Краткое наименование ГРБС
        /// </summary>
        public string _REORG_NAME_RBS = "";
        /// <summary>
        /// REORG_NAME_BP - Полное наименование БП
        /// </summary>
        public string _REORG_NAME_BP = "";
        /// <summary>
        /// REORG_CODE_TOFK - Код  казначейства
        /// </summary>
        public string _REORG_CODE_TOFK = "";
        /// <summary>
        /// REORG_NUM_OTR_RR - номер отчетной форме
        /// </summary>
        public string _REORG_NUM_OTR_RR = "";
        /// <summary>
        /// REORG_DATE_OTR_RR - Дата отчетной формы
        /// </summary>
        public string _REORG_DATE_OTR_RR = "";
        /// <summary>
        /// CODE_BP - Код  БП
        /// </summary>
        public string _CODE_BP = "";
        /// <summary>
        /// S_NAME_BP - Краткое  наименование БП
        /// </summary>
        public string _S_NAME_BP = "";
        /// <summary>
        /// F_NAME_BP - Полное наименование БП
        /// </summary>
        public string _F_NAME_BP = "";
        /// <summary>
        /// SIGN_ACCOUNT - сигнал ведения лицевого счетя
        /// </summary>
        public string _SIGN_ACCOUNT = "";
        /// <summary>
        /// SIGN_DELETE - сигнал действительности записей
        /// </summary>
        public string _SIGN_DELETE = "";
        /// <summary>
        /// CODE_TOFK - код ТОФК
        /// </summary>
        public string _CODE_TOFK = "";
        /// <summary>
        /// S_NAME_TOFK - Краткое наименование ТОФК
        /// </summary>
        public string _S_NAME_TOFK = "";
        /// <summary>
        /// F_NAME_TOFK  -  Полное наименование ТОФК
        /// </summary>
        public string _F_NAME_TOFK = "";
        /// <summary>
        /// CODE_RAZDEL - код раздела
        /// </summary>
        public string _CODE_RAZDEL = "";
        /// <summary>
        /// CODE_STATIA - код статьи
        /// </summary>
        public string _CODE_STATIA = "";
        /// <summary>
        /// CODE_VID - код  Вида  расходов
        /// </summary>
        public string _CODE_VID = "";
        /// <summary>
        /// CODE_KOSGU - код  КОСГУ
        /// </summary>
        public string _CODE_KOSGU = "";
        /// <summary>
        /// CODE_COMMENT - заполненность комментариев
        /// </summary>
        public string _CODE_COMMENT;
        /// <summary>
        /// CODE_CELI - код  Целевой статьи
        /// </summary>
        public string _CODE_CELI;
        /// <summary>
        /// Code_return - Код возврата в пп
        /// </summary>
        public Int16 _Code_return = 0;
        /// <summary>
        /// ReturnDouble - Возвращаемое пп значение
        /// </summary>
        public decimal _Return_Double = 0;
        /// <summary>
        /// _Grid_Index - Индекс на Grid
        /// </summary>
        public int _Grid_Index = 0;
        /// <summary>
        /// Delegates to Reset. The values Reset assigns match the field initialisers, so a new
        /// object and a reset object start out alike.
        /// </summary>
        public Cl_RRINFO()
        {
            Reset();
        }
        /// <summary>
        /// Clears the header, account, total, reorganisation and reference fields so the object can
        /// be reused for another record. It leaves _ID_RR, _ID_ACCOUNT, _NUM_RR_INT, _CODE_COMMENT,
        /// _CODE_CELI, _Code_return, _Return_Double and _Grid_Index untouched. After a reset,
        /// queries keyed on _ID_RR still target the previous record, and an old account id or
        /// result code survives. _NUM_RR and _CODE_TYPE_RR get a single space rather than an empty
        /// string, which matches none of the type codes the KU checks test for.
        /// </summary>
        public void Reset()
        {
            _ID_BP = 0;
            _ID_RRR = 0;
            _NUM_RR = " ";
            _ID_STATUS = 0;
            _CODE_TYPE_RR = " ";
            _ID_SECRET = 0;
            _NUM_ACCOUNT_BP = "";
            _DATE_RR = "";
            _DATE_ACTIVE_RR = "";
            _DATE_ACTIVE_BA = "";
            _DATE_ACTIVE_LBO = "";
            _DATE_ACTIVE_OF = "";
            _CODE_SPEC_DIRECTIVE = "";
            _NAME_SPEC_DIRECTIVE = "";
            _NAME_SPEC_DIRECTIVE_FOR_PRINT = "";
            _FIO_EXECUTOR = "";
            _POST_EXECUTOR = "";
            _PHONE_EXECUTOR = "";
            _FIO_CHIEF = "";
            _POST_CHIEF = "";
            _BA_ITOGO_YEAR1 = 0;
            _BA_ITOGO_YEAR2 = 0;
            _BA_ITOGO_YEAR3 = 0;
            _LBO_ITOGO_YEAR1 = 0;
            _LBO_ITOGO_YEAR2 = 0;
            _LBO_ITOGO_YEAR3 = 0;
            _OF_ITOGO_YEAR1 = 0;
            _OF_ITOGO_YEAR2 = 0;
            _OF_ITOGO_YEAR3 = 0;
            _REORG_CODE_RBS = "";
            _REORG_CODE_BP = "";
            _REORG_NAME_RBS = "";
            _REORG_NAME_BP = "";
            _REORG_CODE_TOFK = "";
            _REORG_NUM_OTR_RR = "";
            _REORG_DATE_OTR_RR = "";
            _CODE_RAZDEL = "";
            _CODE_STATIA = "";
            _CODE_VID = "";
            _CODE_KOSGU = "";
            _CODE_BP = "";
            _S_NAME_BP = "";
            _F_NAME_BP = "";
            _SIGN_ACCOUNT = "";
            _SIGN_DELETE = "";
            _ID_TOFK = 0;
            _CODE_TOFK = "";
            _S_NAME_TOFK = "";
            _F_NAME_TOFK = "";
        }
        /// <summary>
        /// Checks that a required input control is not empty. On empty Text it shows Pstr in a
        /// warning box and returns -1; otherwise it returns 0. The result goes only to the out
        /// parameter, which has the same name as the field and hides it inside this method, so the
        /// instance's _Code_return field does not change. Text made only of spaces is not empty
        /// here and passes.
        /// </summary>
        public void ProvText(string Pstr, System.Windows.Forms.Control P_objNew, out Int16 _Code_return)
        {

            _Code_return = 0;
            if (P_objNew.Text == "")
            {
                _Code_return = -1;
                MessageBox.Show(Pstr,"Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            else
                _Code_return = 0;

        }

        /// <summary>
        /// Turns amount text typed by the user into a decimal. The value comes back through
        /// _Return_Decimal, which stays 0 on failure, and the status goes to the _Code_return
        /// field: 0 on success, -1 on failure. Any exception is swallowed into -1, including the
        /// one from calling Replace on a null argument.
        /// </summary>
        public void ConvInt(string P_objNew, out decimal _Return_Decimal)
        {
            _Return_Decimal = 0;
            _Code_return = 0;
            try
            {
                // Both '.' and ',' are rewritten to the decimal separator of FStart.GCultureInfo.
                // When that separator is ',', "12.5" and "12,5" both become "12,5" before parsing.
                P_objNew = P_objNew.Replace(".", FStart.GCultureInfo.NumberFormat.NumberDecimalSeparator);
                P_objNew = P_objNew.Replace(",", FStart.GCultureInfo.NumberFormat.NumberDecimalSeparator);
                // Every space becomes the letter K, which Convert.ToDecimal cannot parse. Text
                // with a space anywhere, such as "1 000", therefore ends in -1 instead of being
                // read as a grouped number.
                P_objNew = P_objNew.Replace(" ", "K");
                // Convert.ToDecimal(string) parses with the thread's current culture, not with
                // FStart.GCultureInfo. The separator rewrite above only yields a parsable number
                // when both cultures use the same decimal separator.
                _Return_Decimal = Convert.ToDecimal(P_objNew);

                _Code_return = 0;
            }
            catch
            {
                _Code_return = -1;
            }
        }
        /// <summary>
        /// Removes every BA detail row and then every LBO detail row stored under _ID_RR; the
        /// RR_info header itself is removed by RR_Info_delete. The id is concatenated as an
        /// integer, so while _ID_RR is still 0 only rows stored under id 0 are hit. The two deletes
        /// are separate statements, so an exception in the second leaves the BA rows already gone.
        /// Calling this and then RR_ROW_BA_LBO_Add replaces the detail rows wholesale rather than
        /// merging them.
        /// </summary>
        public void RR_ROW_LBO_BA_delete()
        {
            String Query = @" Delete  from RR_ROW_BA";
            Query = Query + @" Where Id_RR = " + _ID_RR;
            // The command runs on the shared connection from FStart.Gds, which has to be open at
            // this point. The using block disposes only the command, never the connection.
            OleDbCommand acom = new OleDbCommand(Query, FStart.Gds._OleCon2007);
            using (acom)
            {
                acom.ExecuteNonQuery();
            }

            Query = @" Delete  from  RR_ROW_LBO";
            Query = Query + @" Where Id_RR =  " + _ID_RR;
            acom = new OleDbCommand(Query, FStart.Gds._OleCon2007);
            using (acom)
            {
                acom.ExecuteNonQuery();
            }

        }
        /// <summary>
        /// Writes one RR_ROW_BA row per item of PLvBA and then one RR_ROW_LBO row per item of
        /// PLvLBO, all under _ID_RR and the code in FStart.GGlava._Code_Glava. Each ListView item
        /// needs at least nine subitems in the layout RR_ROW_BA_LBO_Select produces: razdel,
        /// statia, vid, KOSGU, the three yearly amounts, the CODE_PUPOSE value and the comment.
        /// Rows are appended, so rows already stored for the same id stay unless they were deleted
        /// first.
        /// </summary>
        public void RR_ROW_BA_LBO_Add(System.Windows.Forms.ListView PLvBA, System.Windows.Forms.ListView PLvLBO)
        {
            string Query = " INSERT INTO  RR_ROW_BA(Id_RR,CODE_GLAVA,CODE_RAZDEL,CODE_STATIA, ";
            Query = Query + "CODE_VID,CODE_KOSGU,BA_YEAR1,BA_YEAR2,BA_YEAR3,CODE_PUPOSE,COMMENT)";
            Query = Query + " VALUES(?,?,?,?,?,?,?,?,?,?,?)";
            OleDbCommand acom = new OleDbCommand(Query, FStart.Gds._OleCon2007);
            using (acom)
            {
                // OLE DB binds '?' markers by position, not by name, so these eleven parameters
                // must be added in the same order as the column list. The names only serve the
                // lookups inside the loop.
                acom.Parameters.Add(new OleDbParameter("?o", System.Data.OleDb.OleDbType.BigInt));
                acom.Parameters.Add(new OleDbParameter("?a", System.Data.OleDb.OleDbType.VarChar));
                acom.Parameters.Add(new OleDbParameter("?b", System.Data.OleDb.OleDbType.VarChar));
                acom.Parameters.Add(new OleDbParameter("?c", System.Data.OleDb.OleDbType.VarChar));
                acom.Parameters.Add(new OleDbParameter("?d", System.Data.OleDb.OleDbType.VarChar));
                acom.Parameters.Add(new OleDbParameter("?e", System.Data.OleDb.OleDbType.VarChar));
                acom.Parameters.Add(new OleDbParameter("?u", System.Data.OleDb.OleDbType.Decimal));
                acom.Parameters.Add(new OleDbParameter("?t", System.Data.OleDb.OleDbType.Decimal));
                acom.Parameters.Add(new OleDbParameter("?r", System.Data.OleDb.OleDbType.Decimal));
                acom.Parameters.Add(new OleDbParameter("?l", System.Data.OleDb.OleDbType.VarChar));
                acom.Parameters.Add(new OleDbParameter("?m", System.Data.OleDb.OleDbType.VarChar));
                // One command and one parameter set serve every item. Each pass overwrites all
                // eleven values before executing, so nothing carries over from the previous item.
                foreach (System.Windows.Forms.ListViewItem item in PLvBA.Items)
                {
                    // _ID_RR must already hold the saved header's id, for example as set by
                    // RR_Info_Add; with 0 the rows are stored under id 0.
                    acom.Parameters["?o"].Value = _ID_RR;
                    acom.Parameters["?a"].Value = FStart.GGlava._Code_Glava;
                    acom.Parameters["?b"].Value = item.SubItems[0].Text;
                    acom.Parameters["?c"].Value = item.SubItems[1].Text;
                    acom.Parameters["?d"].Value = item.SubItems[2].Text;
                    acom.Parameters["?e"].Value = item.SubItems[3].Text;
                    // The amounts go in as subitem text into Decimal-typed parameters, so the
                    // conversion happens when the command runs. Each item is its own statement, so
                    // a failure partway through the list leaves the earlier items already
                    // inserted.
                    acom.Parameters["?u"].Value = item.SubItems[4].Text;
                    acom.Parameters["?t"].Value = item.SubItems[5].Text;
                    acom.Parameters["?r"].Value = item.SubItems[6].Text;
                    // A blank or whitespace-only purpose code or comment is stored as a single
                    // space instead of empty text. Non-blank values are stored untrimmed.
                    if (item.SubItems[7].Text.Trim().Length == 0)
                        acom.Parameters["?l"].Value = " ";
                    else
                        acom.Parameters["?l"].Value = item.SubItems[7].Text;
                    if (item.SubItems[8].Text.Trim().Length == 0)
                        acom.Parameters["?m"].Value = " ";
                    else
                        acom.Parameters["?m"].Value = item.SubItems[8].Text;
                    acom.ExecuteNonQuery();
                }
            }

            // The LBO insert repeats the BA pattern with the LBO_YEAR columns. It is reached only
            // after every BA item has been written, because an exception above leaves the method.
            Query = " INSERT INTO  RR_ROW_LBO(Id_RR,CODE_GLAVA,CODE_RAZDEL,CODE_STATIA, ";
            Query = Query + "CODE_VID,CODE_KOSGU,LBO_YEAR1,LBO_YEAR2,LBO_YEAR3,CODE_PUPOSE,COMMENT)";
            Query = Query + " VALUES(?,?,?,?,?,?,?,?,?,?,?)";
            acom = new OleDbCommand(Query, FStart.Gds._OleCon2007);
            using (acom)
            {
                acom.Parameters.Add(new OleDbParameter("?o", System.Data.OleDb.OleDbType.BigInt));
                acom.Parameters.Add(new OleDbParameter("?a", System.Data.OleDb.OleDbType.VarChar));
                acom.Parameters.Add(new OleDbParameter("?b", System.Data.OleDb.OleDbType.VarChar));
                acom.Parameters.Add(new OleDbParameter("?c", System.Data.OleDb.OleDbType.VarChar));
                acom.Parameters.Add(new OleDbParameter("?d", System.Data.OleDb.OleDbType.VarChar));
                acom.Parameters.Add(new OleDbParameter("?e", System.Data.OleDb.OleDbType.VarChar));
                acom.Parameters.Add(new OleDbParameter("?u", System.Data.OleDb.OleDbType.Decimal));
                acom.Parameters.Add(new OleDbParameter("?t", System.Data.OleDb.OleDbType.Decimal));
                acom.Parameters.Add(new OleDbParameter("?r", System.Data.OleDb.OleDbType.Decimal));
                acom.Parameters.Add(new OleDbParameter("?l", System.Data.OleDb.OleDbType.VarChar));
                acom.Parameters.Add(new OleDbParameter("?m", System.Data.OleDb.OleDbType.VarChar));
                foreach (System.Windows.Forms.ListViewItem item in PLvLBO.Items)
                {
                    acom.Parameters["?o"].Value = _ID_RR;
                    acom.Parameters["?a"].Value = FStart.GGlava._Code_Glava;
                    acom.Parameters["?b"].Value = item.SubItems[0].Text;
                    acom.Parameters["?c"].Value = item.SubItems[1].Text;
                    acom.Parameters["?d"].Value = item.SubItems[2].Text;
                    acom.Parameters["?e"].Value = item.SubItems[3].Text;
                    acom.Parameters["?u"].Value = item.SubItems[4].Text;
                    acom.Parameters["?t"].Value = item.SubItems[5].Text;
                    acom.Parameters["?r"].Value = item.SubItems[6].Text;
                    // Applies the same blank-to-single-space rule as the BA loop, using the
                    // conditional operator.
                    acom.Parameters["?l"].Value = item.SubItems[7].Text.Trim().Length == 0 ? " " : item.SubItems[7].Text;
                    acom.Parameters["?m"].Value = item.SubItems[8].Text.Trim().Length == 0 ? " " : item.SubItems[8].Text;
                    acom.ExecuteNonQuery();
                }
            }
        }
        /// <summary>
        /// Inserts a new RR_info header from the fields, reads the generated key into _ID_RR, then
        /// renumbers the record so that NUM_RR equals that key. Integer ids and the six totals are
        /// spliced into the SQL text, dates become Access #...# literals, and every string goes
        /// through a '?' parameter collected in Pars. _DATE_RR must parse with DateTime.Parse; an
        /// empty or malformed value throws before anything is written. _ID_RRR, _NUM_RR_INT, the
        /// DATE_ACTIVE fields, the chief fields and the OF totals are not part of this insert.
        /// </summary>
        public void RR_Info_Add()
        {
            // Holds the values for the '?' markers in exactly the order the markers are appended,
            // because OLE DB matches them by position. Each Pars.Add sits next to the marker it
            // fills.
            List<object> Pars = new List<object>();
            string Query = " INSERT INTO  RR_info ";
            Query += " (ID_BP,  ";
            Query += " NUM_RR, ";
            Query += " DATE_RR, ";
            Query += " ID_STATUS, ";
            Query += " CODE_TYPE_RR, ";
            Query += " ID_TOFK, ";
            Query += " ID_SECRET, ";
            Query += " ID_ACCOUNT, ";
            Query += " NUM_ACCOUNT_BP, ";
            Query += " CODE_SPEC_DIRECTIVE, ";
            Query += " NAME_SPEC_DIRECTIVE, ";
            Query += " NAME_SPEC_DIRECTIVE_FOR_PRINT,";
            Query += " Fio_EXECUTOR, ";
            Query += " POST_EXECUTOR, ";
            Query += " PHONE_EXECUTOR, ";
            Query += " BA_ITOGO_YEAR1, ";
            Query += " BA_ITOGO_YEAR2, ";
            Query += " BA_ITOGO_YEAR3, ";
            Query += " LBO_ITOGO_YEAR1, ";
            Query += " LBO_ITOGO_YEAR2, ";
            Query += " LBO_ITOGO_YEAR3, ";
            Query += " REORG_CODE_RBS, ";
            Query += " REORG_CODE_BP, ";
            Query += " REORG_NAME_RBS, ";
            Query += " REORG_NAME_BP, ";
            Query += " REORG_CODE_TOFK, ";
            // REORG_DATE_OTR_RR is listed only when a date was given. The VALUES part below makes
            // the same test on the same unchanged field, so the column list and the value list
            // always have the same length.
            if (_REORG_DATE_OTR_RR != "")
            {
                Query += " REORG_NUM_OTR_RR,";
                Query += " REORG_DATE_OTR_RR)";
            }
            else
                Query += " REORG_NUM_OTR_RR)";
            Query += " VALUES( ";
            // _ID_BP is spliced in as a number. NUM_RR still goes through a parameter even though
            // the update after the insert overwrites it.
            Query = Query + _ID_BP + ",";
            // The '#' opens an Access date literal for DATE_RR. The date is printed in the en-US
            // short form, month first and then day, which is the order Access reads inside #
            // literals whatever the user's locale.
            Query = Query + "?,#";
            Pars.Add(_NUM_RR);
            // _DATE_RR is parsed with the current culture, the same culture in which
            // Select_ID_RR_Info stored it through ToString, so a loaded record round-trips.
            Query = Query + DateTime.Parse(_DATE_RR.ToString()).ToString("d", CultureInfo.CreateSpecificCulture("en-US")) + "#,";
            Query = Query + _ID_STATUS + ",";
            Query = Query + "?,";
            Pars.Add(_CODE_TYPE_RR);
            Query = Query + _ID_TOFK + ",";
            Query = Query + _ID_SECRET + ",";
            Query = Query + _ID_ACCOUNT + ",";
            Query = Query + "?,";
            Pars.Add(_NUM_ACCOUNT_BP);
            Query = Query + "?,";
            Pars.Add(_CODE_SPEC_DIRECTIVE);
            Query = Query + "?,";
            Pars.Add(_NAME_SPEC_DIRECTIVE);
            // A blank print name is replaced in the field itself by a single space before it is
            // bound, so the object keeps the space after the call.
            if (_NAME_SPEC_DIRECTIVE_FOR_PRINT.Trim().Length == 0)
                _NAME_SPEC_DIRECTIVE_FOR_PRINT = " ";
            Query = Query + "?,";
            Pars.Add(_NAME_SPEC_DIRECTIVE_FOR_PRINT);
            Query = Query + "?,";
            Pars.Add(_FIO_EXECUTOR);
            Query = Query + "?,";
            Pars.Add(_POST_EXECUTOR);
            // The "'" after the last string marker opens a quoted literal for BA_ITOGO_YEAR1; each
            // total below closes its quote and opens the next, ending with LBO_ITOGO_YEAR3. The
            // totals use decimal.ToString() in the current culture, so 1500.75 is written as
            // '1500,75' under a comma-decimal culture. RR_Info_Edit, by contrast, forces a dot.
            Query = Query + "?,'";
            Pars.Add(_PHONE_EXECUTOR);
            Query = Query + _BA_ITOGO_YEAR1.ToString() + "','";
            Query = Query + _BA_ITOGO_YEAR2.ToString() + "','";
            Query = Query + _BA_ITOGO_YEAR3.ToString() + "','";
            Query = Query + _LBO_ITOGO_YEAR1.ToString() + "','";
            Query = Query + _LBO_ITOGO_YEAR2.ToString() + "','";
            Query = Query + _LBO_ITOGO_YEAR3.ToString() + "',";
            Query = Query + "?,";
            Pars.Add(_REORG_CODE_RBS);
            Query = Query + "?,";
            Pars.Add(_REORG_CODE_BP);
            Query = Query + "?,";
            Pars.Add(_REORG_NAME_RBS);
            Query = Query + "?,";
            Pars.Add(_REORG_NAME_BP);
            Query = Query + "?,";
            Pars.Add(_REORG_CODE_TOFK);
            // The same date test as the column list decides whether a REORG_DATE_OTR_RR value
            // follows. That date is also spliced as an en-US # literal.
            if (_REORG_DATE_OTR_RR != "")
            {
                Query = Query + "?,#";
                Pars.Add(_REORG_NUM_OTR_RR);
                Query = Query + DateTime.Parse(_REORG_DATE_OTR_RR).ToString("d", CultureInfo.CreateSpecificCulture("en-US")) + "#)";
            }
            else
            {
                Query = Query + "?)";
                Pars.Add(_REORG_NUM_OTR_RR);
            }
      
            OleDbCommand acom = new OleDbCommand(Query, FStart.Gds._OleCon2007);
            // Each collected value becomes one positional parameter, in list order. A null field
            // is sent as an empty string.
            foreach (object Par in Pars)
                acom.Parameters.AddWithValue("?", Par ?? "");
            using (acom)
            {
                acom.ExecuteNonQuery();
            }

            // @@IDENTITY returns the last autonumber generated on this connection. It has to run
            // on the same connection straight after the insert, with no other insert in between,
            // or _ID_RR would pick up another row's key.
            Query = " Select @@IDENTITY";
            acom = new OleDbCommand(Query, FStart.Gds._OleCon2007);
            using (acom)
            {
                // From here on _ID_RR points at the new row, and every later call on this object
                // uses it.
                _ID_RR = Convert.ToInt32(acom.ExecuteScalar());
            }

            // Forces the record number to equal the new key, replacing whatever _NUM_RR held at
            // insert time. For example, a new key of 57 leaves NUM_RR = '57' in the table and
            // _NUM_RR = "57" in the object.
            Query = @" Update  RR_info Set  Num_RR  = Id_RR  Where Id_RR = " + _ID_RR;
            acom = new OleDbCommand(Query, FStart.Gds._OleCon2007);
            using (acom)
            {
                acom.ExecuteNonQuery();
                _NUM_RR = _ID_RR.ToString();
            }
        }
        /// <summary>
        /// Rewrites every column of the RR_info row identified by _ID_RR from the fields, including
        /// ID_RRR, NUM_RR_INT, the activation dates and the chief fields that the insert skips. The
        /// statement mixes spliced literals for ids, dates and totals with positional '?'
        /// parameters for strings. Pars must stay in step with the markers, so each optional branch
        /// adds a value only when it also adds a marker. If no row has that id, nothing is updated
        /// and no error is raised.
        /// </summary>
        public void RR_Info_Edit()
        {
            List<object> Pars = new List<object>();
            string Query = @" Update  RR_info Set ";
            Query = Query + @" ID_BP =  " + _ID_BP + ",";
            Query = Query + @" ID_RRR =  " + _ID_RRR + ",";
            Query = Query + @" NUM_RR =  ?,";
            // NUM_RR and NUM_RR_INT are each written from their own field. A number computed by
            // NUMRR_MaxNom reaches the table here, and nothing in this method keeps the two
            // columns equal.
            Pars.Add(_NUM_RR);
            Query = Query + @" NUM_RR_INT=  " + _NUM_RR_INT + ",";
            // DATE_RR is required, because DateTime.Parse throws on an empty string. The three
            // activation dates below are written as NULL when empty.
            Query = Query + @" DATE_RR=  #" + DateTime.Parse(_DATE_RR.ToString()).ToString("d", CultureInfo.CreateSpecificCulture("en-US")) + "#,";
            // The table columns are spelled DATE_ACTIV_*, while the fields are _DATE_ACTIVE_*.
            // _DATE_ACTIVE_OF is not written by this update.
            if (_DATE_ACTIVE_RR == "")
                Query += @" DATE_ACTIV_RR= null ,";
            else
                Query = Query + @" DATE_ACTIV_RR= #" + DateTime.Parse(_DATE_ACTIVE_RR.ToString()).ToString("d", CultureInfo.CreateSpecificCulture("en-US")) + "#,";
            if (_DATE_ACTIVE_BA == "")
                Query += @" DATE_ACTIV_BA= null ,";
            else
                Query = Query + @" DATE_ACTIV_BA=  #" + DateTime.Parse(_DATE_ACTIVE_BA.ToString()).ToString("d", CultureInfo.CreateSpecificCulture("en-US")) + "#,";
            if (_DATE_ACTIVE_LBO == "")
                Query += @" DATE_ACTIV_LBO= null ,";
            else
                Query = Query + @" DATE_ACTIV_LBO=  #" + DateTime.Parse(_DATE_ACTIVE_LBO.ToString()).ToString("d", CultureInfo.CreateSpecificCulture("en-US")) + "#,";
            Query = Query + @" ID_STATUS=  " + _ID_STATUS + ",";
            Query = Query + @" CODE_TYPE_RR=  ?,";
            Pars.Add(_CODE_TYPE_RR);
            Query = Query + @" ID_TOFK=  " + _ID_TOFK + ",";
            Query = Query + @" ID_SECRET=  " + _ID_SECRET + ",";
            Query = Query + @" ID_ACCOUNT=  " + _ID_ACCOUNT + ",";
            Query = Query + @" NUM_ACCOUNT_BP=  ?,";
            Pars.Add(_NUM_ACCOUNT_BP);
            Query = Query + @" CODE_SPEC_DIRECTIVE=  ?,";
            Pars.Add(_CODE_SPEC_DIRECTIVE);
            Query = Query + @" NAME_SPEC_DIRECTIVE=  ?,";
            Pars.Add(_NAME_SPEC_DIRECTIVE);
            if (_NAME_SPEC_DIRECTIVE_FOR_PRINT.Trim().Length == 0)
                _NAME_SPEC_DIRECTIVE_FOR_PRINT = " ";
            Query = Query + @" NAME_SPEC_DIRECTIVE_FOR_PRINT=  ?,";
            Pars.Add(_NAME_SPEC_DIRECTIVE_FOR_PRINT);
            Query = Query + @" Fio_EXECUTOR=  ?,";
            Pars.Add(_FIO_EXECUTOR);
            Query = Query + @" POST_EXECUTOR=  ?,";
            Pars.Add(_POST_EXECUTOR);
            // An empty chief name, chief post or executor phone is written as the literal ' ' with
            // no '?' marker, so nothing goes into Pars in that case. Adding a value there would
            // shift every later parameter by one position.
            if (_FIO_CHIEF != "")
            {
                Query = Query + " Fio_CHIEF = ?,";
                Pars.Add(_FIO_CHIEF);
            }
            else
                Query += " Fio_CHIEF= ' ',";
            if (_POST_CHIEF != "")
            {
                Query = Query + " POST_CHIEF = ?,";
                Pars.Add(_POST_CHIEF);
            }
            else
                Query += " POST_CHIEF= ' ',";
            if (_PHONE_EXECUTOR != "")
            {
                Query = Query + " PHONE_EXECUTOR= ?,";
                Pars.Add(_PHONE_EXECUTOR);
            }
            else
                Query += " PHONE_EXECUTOR= ' ',";
 
            // Totals are printed with decimal.ToString(), and any comma is replaced by a dot so
            // Access reads a numeric literal. Under a comma-decimal culture 1500,75 becomes
            // 1500.75. The default decimal format prints no group separators, so the comma can
            // only be the decimal separator.
            Query = Query + @" BA_ITOGO_YEAR1=  " + _BA_ITOGO_YEAR1.ToString().Replace(",", ".") + ",";
            Query = Query + @" BA_ITOGO_YEAR2=  " + _BA_ITOGO_YEAR2.ToString().Replace(",", ".") + ",";
            Query = Query + @" BA_ITOGO_YEAR3=  " + _BA_ITOGO_YEAR3.ToString().Replace(",", ".") + ",";
            Query = Query + @" LBO_ITOGO_YEAR1=  " + _LBO_ITOGO_YEAR1.ToString().Replace(",", ".") + ",";
            Query = Query + @" LBO_ITOGO_YEAR2=  " + _LBO_ITOGO_YEAR2.ToString().Replace(",", ".") + ",";
            Query = Query + @" LBO_ITOGO_YEAR3=  " + _LBO_ITOGO_YEAR3.ToString().Replace(",", ".") + ",";
            Query = Query + @" REORG_CODE_RBS=  ?,";
            Pars.Add(_REORG_CODE_RBS);
            Query = Query + @" REORG_CODE_BP=  ?,";
            Pars.Add(_REORG_CODE_BP);
            Query = Query + @" REORG_NAME_RBS=  ?,";
            Pars.Add(_REORG_NAME_RBS);
            Query = Query + @" REORG_NAME_BP=  ?,";
            Pars.Add(_REORG_NAME_BP);
            Query = Query + @" REORG_CODE_TOFK= ?,";
            Pars.Add(_REORG_CODE_TOFK);
            // RR_Info_Add splices REORG_DATE_OTR_RR as a #...# literal, but this branch binds the
            // date text as a string parameter. When the text is empty, the column is left out of
            // the SET list and keeps its stored value.
            if (_REORG_DATE_OTR_RR != "")
            {
                Query = Query + @" REORG_NUM_OTR_RR=  ?,";
                Pars.Add(_REORG_NUM_OTR_RR);
                Query = Query + @" REORG_DATE_OTR_RR=  ?";
                Pars.Add(_REORG_DATE_OTR_RR);
            }
            else
            {
                Query = Query + @" REORG_NUM_OTR_RR=  ?";
                Pars.Add(_REORG_NUM_OTR_RR);
            }
            // The WHERE clause follows the last SET item, which therefore carries no trailing
            // comma in either branch above.
            Query = Query + @" Where Id_RR=  " + _ID_RR;
            OleDbCommand acom = new OleDbCommand(Query, FStart.Gds._OleCon2007);
            foreach (object Par in Pars)
                acom.Parameters.AddWithValue("?", Par ?? "");
            using (acom)
            {
                Int32 _Counter = acom.ExecuteNonQuery();
            }
        }
        /// <summary>
        /// Loads the RR_info row for _ID_RR, joined to its spr_Bp and spr_tofk rows, into the
        /// fields. The FROM list with the join conditions in WHERE acts as an inner join: a header
        /// whose Id_Bp or Id_Tofk has no match returns no row, and the fields keep their previous
        /// values instead of being reset. Dates come back as DateTime text in the current culture,
        /// the form RR_Info_Edit parses again. _DATE_ACTIVE_OF, _SIGN_ACCOUNT and the OF totals are
        /// not loaded.
        /// </summary>
        public void Select_ID_RR_Info()
        {
            string Query = " Select   ";
            // Each column is wrapped in IIF with a 0 or '' fallback and aliased back to its column
            // name. Two aliases carry a leading underscore, _Fio_EXECUTOR and _Fio_CHIEF, and the
            // reader below must use exactly those names.
            Query += " IIF (A.ID_RRR =null,0,A.ID_RRR) as ID_RRR, ";
            Query += " IIF (A.ID_BP =null,0,A.ID_BP) as ID_BP, ";
            Query += " IIF (A.NUM_RR =null,'',A.NUM_RR) as NUM_RR, ";
            Query += " IIF (A.NUM_RR_INT =null,0,A.NUM_RR_INT) as NUM_RR_INT, ";
            Query += " IIF (A.DATE_RR =null,'',A.DATE_RR) as DATE_RR, ";
            Query += " IIF (A.DATE_ACTIV_RR =null,'',A.DATE_ACTIV_RR) as DATE_ACTIV_RR, ";
            Query += " IIF (A.DATE_ACTIV_BA =null,'',A.DATE_ACTIV_BA) as DATE_ACTIV_BA, ";
            Query += " IIF (A.DATE_ACTIV_LBO =null,'',A.DATE_ACTIV_LBO) as DATE_ACTIV_LBO, ";
            Query += " IIF (A.ID_STATUS =null,0,A.ID_STATUS) as ID_STATUS, ";
            Query += " IIF (A.CODE_TYPE_RR =null,'',A.CODE_TYPE_RR) as CODE_TYPE_RR, ";
            Query += " IIF (A.ID_TOFK =null,0,A.ID_TOFK) as ID_TOFK, ";
            Query += " IIF (A.ID_SECRET =null,0,A.ID_SECRET) as ID_SECRET, ";
            Query += " IIF (A.ID_ACCOUNT =null,0,A.ID_ACCOUNT) as ID_ACCOUNT, ";
            Query += " IIF (A.NUM_ACCOUNT_BP =null,'',A.NUM_ACCOUNT_BP) as NUM_ACCOUNT_BP, ";
            Query += " IIF (A.CODE_SPEC_DIRECTIVE =null,'',A.CODE_SPEC_DIRECTIVE) as CODE_SPEC_DIRECTIVE, ";
            Query += " IIF (A.NAME_SPEC_DIRECTIVE =null,'',A.NAME_SPEC_DIRECTIVE) as NAME_SPEC_DIRECTIVE, ";
            Query += " IIF (A.NAME_SPEC_DIRECTIVE_FOR_PRINT =null,'',A.NAME_SPEC_DIRECTIVE_FOR_PRINT) as NAME_SPEC_DIRECTIVE_FOR_PRINT, ";
            Query += " IIF (A.Fio_EXECUTOR =null,'',A.Fio_EXECUTOR) as _Fio_EXECUTOR, ";
            Query += " IIF (A.POST_EXECUTOR =null,'',A.POST_EXECUTOR) as POST_EXECUTOR, ";
            Query += " IIF (A.PHONE_EXECUTOR =null,'',A.PHONE_EXECUTOR) as PHONE_EXECUTOR, ";
            Query += " IIF (A.Fio_CHIEF =null,'',A.Fio_CHIEF) as _Fio_CHIEF, ";
            Query += " IIF (A.POST_CHIEF =null,'',A.POST_CHIEF) as POST_CHIEF, ";
            Query += " IIF (A.BA_ITOGO_YEAR1 =null,0,A.BA_ITOGO_YEAR1) as BA_ITOGO_YEAR1, ";
            Query += " IIF (A.BA_ITOGO_YEAR2 =null,0,A.BA_ITOGO_YEAR2) as BA_ITOGO_YEAR2, ";
            Query += " IIF (A.BA_ITOGO_YEAR3 =null,0,A.BA_ITOGO_YEAR3) as BA_ITOGO_YEAR3, ";
            Query += " IIF (A.LBO_ITOGO_YEAR1 =null,0,A.LBO_ITOGO_YEAR1) as LBO_ITOGO_YEAR1, ";
            Query += " IIF (A.LBO_ITOGO_YEAR2 =null,0,A.LBO_ITOGO_YEAR2) as LBO_ITOGO_YEAR2, ";
            Query += " IIF (A.LBO_ITOGO_YEAR3 =null,0,A.LBO_ITOGO_YEAR3) as LBO_ITOGO_YEAR3, ";
            Query += " IIF (A.REORG_CODE_RBS =null,'',A.REORG_CODE_RBS) as REORG_CODE_RBS, ";
            Query += " IIF (A.REORG_CODE_BP =null,'',A.REORG_CODE_BP) as REORG_CODE_BP, ";
            Query += " IIF (A.REORG_NAME_BP =null,'',A.REORG_NAME_BP) as REORG_NAME_BP, ";
            Query += " IIF (A.REORG_NAME_RBS =null,'',A.REORG_NAME_RBS) as REORG_NAME_RBS, ";
            Query += " IIF (A.REORG_CODE_TOFK =null,'',A.REORG_CODE_TOFK) as REORG_CODE_TOFK, ";
            Query += " IIF (A.REORG_NUM_OTR_RR =null,'',A.REORG_NUM_OTR_RR) as REORG_NUM_OTR_RR, ";
            Query += " IIF (A.REORG_DATE_OTR_RR =null,'',A.REORG_DATE_OTR_RR) as REORG_DATE_OTR_RR, ";
            Query += " IIF (B.CODE_BP =null,'',B.CODE_BP) as CODE_BP, ";
            Query += " IIF (B.S_NAME_BP =null,'',B.S_NAME_BP) as S_NAME_BP, ";
            Query += " IIF (B.F_NAME_BP =null,'',B.F_NAME_BP) as F_NAME_BP, ";
            Query += " IIF (B.SIGN_DELETE =null,'',B.SIGN_DELETE) as SIGN_DELETE, ";
            Query += " IIF (T.CODE_TOFK =null,'',T.CODE_TOFK) as CODE_TOFK, ";
            Query += " IIF (T.S_NAME_TOFK =null,'',T.S_NAME_TOFK) as S_NAME_TOFK, ";
            Query += " IIF (T.F_NAME_TOFK =null,'',T.F_NAME_TOFK) as F_NAME_TOFK ";
            Query += " From RR_info A, spr_Bp B,spr_tofk T ";
            // _ID_RR is spliced as an integer, so it must be set before the call.
            Query = Query + " Where A.Id_rr =  " +_ID_RR;
            Query += " and   A.Id_Bp = B.Id_bp ";
            Query += " and   A.Id_Tofk = T.Id_Tofk ";
            using (OleDbCommand acom = new OleDbCommand(Query, FStart.Gds._OleCon2007))
            {
                OleDbDataReader ardr = acom.ExecuteReader();
                if (ardr.HasRows)
                {
                    // Id_rr identifies one header. If several rows did come back, each would
                    // overwrite the fields and the last one read would win.
                    while (ardr.Read())
                    {
                        _ID_BP= Convert.ToInt32(ardr["ID_BP"]);
                        // ID_RRR is tested for DBNull because Convert.ToInt32 throws on DBNull.
                        // The other numeric reads below have no such test and throw if their
                        // column comes back as DBNull.
                        if (ardr["ID_RRR"] == DBNull.Value)
                            _ID_RRR = 0;
                        else
                            _ID_RRR = Convert.ToInt32(ardr["ID_RRR"]);
                        _NUM_RR_INT = Convert.ToInt32(ardr["NUM_RR_INT"]);
                        _NUM_RR = ardr["NUM_RR"].ToString().Trim();
                        // ID_STATUS and ID_SECRET are read as 16-bit values. _ID_STATUS is an int,
                        // so its Int16 is widened on assignment.
                        _ID_STATUS = Convert.ToInt16(ardr["ID_STATUS"]);
                        _ID_SECRET = Convert.ToInt16(ardr["ID_SECRET"]);
                        _ID_TOFK = Convert.ToInt32(ardr["ID_TOFK"]);
                        _CODE_TYPE_RR = ardr["CODE_TYPE_RR"].ToString().Trim();
                        _ID_ACCOUNT = Convert.ToInt32(ardr["ID_ACCOUNT"]);
                        _NUM_ACCOUNT_BP = ardr["NUM_ACCOUNT_BP"].ToString().Trim();
                        _DATE_RR = ardr["DATE_RR"].ToString().Trim();
                        // Empty activation dates arrive as empty strings, which RR_Info_Edit turns
                        // back into NULL.
                        _DATE_ACTIVE_RR = ardr["DATE_ACTIV_RR"].ToString().Trim();
                        _DATE_ACTIVE_BA = ardr["DATE_ACTIV_BA"].ToString().Trim();
                        _DATE_ACTIVE_LBO = ardr["DATE_ACTIV_LBO"].ToString().Trim();
                        _CODE_SPEC_DIRECTIVE = ardr["CODE_SPEC_DIRECTIVE"].ToString().Trim();
                        _NAME_SPEC_DIRECTIVE_FOR_PRINT = ardr["NAME_SPEC_DIRECTIVE_FOR_PRINT"].ToString().Trim();
                        _NAME_SPEC_DIRECTIVE = ardr["NAME_SPEC_DIRECTIVE"].ToString().Trim();
                        _FIO_EXECUTOR= ardr["_Fio_EXECUTOR"].ToString().Trim();
                        _POST_EXECUTOR= ardr["POST_EXECUTOR"].ToString().Trim();
                        _PHONE_EXECUTOR = ardr["PHONE_EXECUTOR"].ToString().Trim();
                        _FIO_CHIEF= ardr["_Fio_CHIEF"].ToString().Trim();
                        _POST_CHIEF= ardr["POST_CHIEF"].ToString().Trim();
                        _BA_ITOGO_YEAR1 = Convert.ToDecimal(ardr["BA_ITOGO_YEAR1"]);
                        _BA_ITOGO_YEAR2= Convert.ToDecimal(ardr["BA_ITOGO_YEAR2"]);
                        _BA_ITOGO_YEAR3= Convert.ToDecimal(ardr["BA_ITOGO_YEAR3"]);
                        _LBO_ITOGO_YEAR1= Convert.ToDecimal(ardr["LBO_ITOGO_YEAR1"]);
                        _LBO_ITOGO_YEAR2= Convert.ToDecimal(ardr["LBO_ITOGO_YEAR2"]);
                        _LBO_ITOGO_YEAR3= Convert.ToDecimal(ardr["LBO_ITOGO_YEAR3"]);
                        _PHONE_EXECUTOR = ardr["PHONE_EXECUTOR"].ToString().Trim();
                        _REORG_CODE_RBS= ardr["REORG_CODE_RBS"].ToString().Trim();
                        _REORG_CODE_BP= ardr["REORG_CODE_BP"].ToString().Trim();
                        _REORG_NAME_RBS= ardr["REORG_NAME_RBS"].ToString().Trim();
                        _REORG_NAME_BP= ardr["REORG_NAME_BP"].ToString().Trim();
                        _REORG_CODE_TOFK= ardr["REORG_CODE_TOFK"].ToString().Trim();
                        _REORG_NUM_OTR_RR= ardr["REORG_NUM_OTR_RR"].ToString().Trim();
                        _REORG_DATE_OTR_RR = ardr["REORG_DATE_OTR_RR"].ToString().Trim();
                        _CODE_BP= ardr["CODE_BP"].ToString().Trim();
                        _S_NAME_BP= ardr["S_NAME_BP"].ToString().Trim();
                        _F_NAME_BP= ardr["F_NAME_BP"].ToString().Trim();
                        _SIGN_DELETE= ardr["SIGN_DELETE"].ToString().Trim();
                        _CODE_TOFK= ardr["CODE_TOFK"].ToString().Trim();
                        _S_NAME_TOFK= ardr["S_NAME_TOFK"].ToString().Trim();
                        _F_NAME_TOFK= ardr["F_NAME_TOFK"].ToString().Trim();

                    }
                }
                ardr.Close();
            }
        }
        /// <summary>
        /// Fills PLvBA with the RR_ROW_BA rows and PLvLBO with the RR_ROW_LBO rows of _ID_RR, nine
        /// subitems each, in the column order RR_ROW_BA_LBO_Add reads back. Items are appended to
        /// whatever the list views already hold, so showing another record needs the lists emptied
        /// first. Rows come in whatever order the database returns, because the queries have no
        /// ORDER BY.
        /// </summary>
        public void RR_ROW_BA_LBO_Select(System.Windows.Forms.ListView PLvBA, System.Windows.Forms.ListView PLvLBO)
        {
            string Query = " Select CODE_RAZDEL,CODE_STATIA, ";
            Query = Query + "CODE_VID,CODE_KOSGU,Code_Pupose,BA_YEAR1,BA_YEAR2,BA_YEAR3, Comment";
            Query = Query + " From  RR_ROW_BA ";
            Query = Query + " Where Id_RR=? ";
            OleDbCommand acom = new OleDbCommand(Query, FStart.Gds._OleCon2007);
            OleDbDataReader ardr;
            using (acom)
            {
                // Unlike most queries in this class, the id goes in through a BigInt parameter
                // rather than being spliced into the text.
                acom.Parameters.Add(new OleDbParameter("?o", System.Data.OleDb.OleDbType.BigInt));
                acom.Parameters["?o"].Value = _ID_RR;
                ardr = acom.ExecuteReader();
                if (ardr.HasRows)
                {
                    // Every row assigns all nine slots of this array before the item is built, so
                    // no value carries over from a previous row.
                    String[] M_str = new String[9];
                    while (ardr.Read())
                    {
                        // Codes are taken as stored, without trimming, so padded values keep their
                        // spaces in the list view and go back unchanged through RR_ROW_BA_LBO_Add.
                        M_str[0] = ardr["CODE_RAZDEL"].ToString();
                        M_str[1] = ardr["CODE_STATIA"].ToString();
                        M_str[2] = ardr["CODE_VID"].ToString();
                        M_str[3] = ardr["CODE_KOSGU"].ToString();
                        // Amounts are shown with the N2 format: two decimals plus the current
                        // culture's group separators, so 1234.5 becomes "1,234.50" under en-US.
                        // This text is what RR_ROW_BA_LBO_Add later sends to its Decimal
                        // parameters.
                        M_str[4] = String.Format("{0:N2}", ardr["BA_YEAR1"]);
                        M_str[5] = String.Format("{0:N2}", ardr["BA_YEAR2"]);
                        M_str[6] = String.Format("{0:N2}", ardr["BA_YEAR3"]);
                        // Code_Pupose lands in column 7 and Comment in column 8, after the
                        // amounts, even though the SELECT lists Code_Pupose before them. The item
                        // layout follows the array index, not the SELECT order.
                        M_str[7] = ardr["Code_Pupose"].ToString();
                        M_str[8] = ardr["Comment"].ToString();
                        System.Windows.Forms.ListViewItem M_liW = new ListViewItem(M_str);
                        PLvBA.Items.Add(M_liW);
                    }
                }
                ardr.Close();
            }

            Query = " Select CODE_RAZDEL,CODE_STATIA, ";
            Query = Query + "CODE_VID,CODE_KOSGU,Code_Pupose,LBO_YEAR1,LBO_YEAR2,LBO_YEAR3, Comment";
            Query = Query + " From  RR_ROW_LBO ";
            Query = Query + " Where Id_RR=? ";
            // The LBO read repeats the BA read against RR_ROW_LBO and the LBO_YEAR columns, with
            // the same nine-column layout.
            acom = new OleDbCommand(Query, FStart.Gds._OleCon2007);
            using (acom)
            {
                acom.Parameters.Add(new OleDbParameter("?o", System.Data.OleDb.OleDbType.BigInt));
                acom.Parameters["?o"].Value = _ID_RR;
                ardr = acom.ExecuteReader();
                if (ardr.HasRows)
                {
                    String[] M_str = new String[9];
                    while (ardr.Read())
                    {
                        M_str[0] = ardr["CODE_RAZDEL"].ToString();
                        M_str[1] = ardr["CODE_STATIA"].ToString();
                        M_str[2] = ardr["CODE_VID"].ToString();
                        M_str[3] = ardr["CODE_KOSGU"].ToString();
                        M_str[4] = String.Format("{0:N2}", ardr["LBO_YEAR1"]);
                        M_str[5] = String.Format("{0:N2}", ardr["LBO_YEAR2"]);
                        M_str[6] = String.Format("{0:N2}", ardr["LBO_YEAR3"]);
                        M_str[7] = ardr["Code_Pupose"].ToString();
                        M_str[8] = ardr["Comment"].ToString();
                        System.Windows.Forms.ListViewItem M_liW = new ListViewItem(M_str);
                        PLvLBO.Items.Add(M_liW);
                    }
                    ardr.Close();
                }
            }
        }
        /// <summary>
        /// Deletes only the RR_info header for _ID_RR. The BA and LBO detail rows are removed by
        /// RR_ROW_LBO_BA_delete, which this method does not call.
        /// </summary>
        public void RR_Info_delete()
        {
            string Query = " Delete  from RR_info";
            Query = Query + " Where Id_RR =  " + _ID_RR;
            using (OleDbCommand acom = new OleDbCommand(Query, FStart.Gds._OleCon2007))
            {
                Int32 _Counter = acom.ExecuteNonQuery();
            }
        }
        /// <summary>
        /// Checks whether the account in _ID_ACCOUNT is marked 'W' in Spr_Account. It returns 0
        /// when the mark is 'W', -1 for any other mark, and also 0 when no account row exists. When
        /// a row is found, the account number is copied into _NUM_ACCOUNT_BP, the key the sum and
        /// KOSGU checks use. If several rows shared the id, the last one read would decide.
        /// </summary>
        public void TestId_Bp_1()
        {
            string Query = " ";
            Query = " SELECT sign_delete,Num_account";
            Query = Query + " FROM  Spr_Account  ";
            Query = Query + " Where Id_Account =  " + _ID_ACCOUNT;
            using (OleDbCommand acom = new OleDbCommand(Query, FStart.Gds._OleCon2007))
            {
                OleDbDataReader ardr = acom.ExecuteReader();
                if (ardr.HasRows)
                {
                    while (ardr.Read())
                    {
                        // Only the exact text "W" passes. Any other mark, including a NULL that
                        // reads as "", gives -1.
                        if (ardr["sign_delete"].ToString() == "W")
                            _Code_return = 0;
                        else
                            _Code_return = -1;
                        _NUM_ACCOUNT_BP = ardr["Num_account"].ToString();
                    }
                }
                else
                    _Code_return = 0;
                ardr.Close();
            }
        }
        /// <summary>
        /// Looks up a 'W'-marked account by the number in _NUM_ACCOUNT_BP. When found, it copies
        /// that row's Id_bp, id_TOFK and ID_account into the fields and then writes them onto the
        /// RR_info row of _ID_RR. With no such account it shows an error box, sets -1 and returns
        /// before any update, so the header keeps its old ids. If several rows match, the last
        /// row's ids are kept.
        /// </summary>
        public void TestId_Bp_2()
        {
            string Query = " ";
            Query = @" SELECT Id_bp,id_TOFK,ID_account";
            Query = Query + @" FROM  Spr_Account   ";
            Query = Query + @" Where num_account = ?";
            Query = Query + @" and sign_delete = 'W' ";
            OleDbCommand acom = new OleDbCommand(Query, FStart.Gds._OleCon2007);
            // The account number is bound as a parameter; a null number is sent as an empty string
            // and looked up as such.
            acom.Parameters.AddWithValue("?", _NUM_ACCOUNT_BP ?? "");
            using (acom)
            {
                OleDbDataReader ardr = acom.ExecuteReader();
                if (ardr.HasRows)
                {
                    while (ardr.Read())
                    {
                        _ID_BP = Convert.ToInt32(ardr["ID_BP"]);
                        _ID_TOFK = Convert.ToInt32(ardr["ID_TOFK"]);
                        _ID_ACCOUNT = Convert.ToInt32(ardr["ID_ACCOUNT"]);
                        _Code_return = 0;
                    }
                }
                else
                {
                    _Code_return = -1;
                    System.Windows.Forms.MessageBox.Show(" Лицевой счет недействителен. Формирование невозможно","Ошибка",MessageBoxButtons.OK,MessageBoxIcon.Hand);
                    return;
                }
                ardr.Close();
            }
            // The ids are spliced in as integers. _ID_RR must already identify the saved header,
            // for example after RR_Info_Add or Select_ID_RR_Info.
            Query = " Update RR_info Set Id_bp = " + _ID_BP + ",";
            Query = Query + " Id_TOFK = " + _ID_TOFK + ",";
            Query = Query + " ID_ACCOUNT = " + _ID_ACCOUNT;
            Query = Query + " Where Id_RR = " + _ID_RR;
            acom = new OleDbCommand(Query, FStart.Gds._OleCon2007);
            using (acom)
            {
                Int32 _Counter = acom.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Checks that no BA code group for the account in _NUM_ACCOUNT_BP goes negative. It sums
        /// BA_YEAR1..3 per razdel, statia, vid and KOSGU over all headers of that account with
        /// status 2, 3 or 4, plus every row of the current _ID_RR. It sets 0 first, then -1 for
        /// each group with a negative rounded sum in any year, copying that group's codes into the
        /// fields. With several such groups, the last one read is reported.
        /// </summary>
        public void TestRRBa()
        {
            string Query = " SELECT Z.RD, Z.ST, Z.VR,  Z.K,";
            Query = Query + " SUM(Z.BA_YEAR1) AS  SUMBA1, ";
            Query = Query + " SUM(Z.BA_YEAR2) AS  SUMBA2, ";
            Query = Query + " SUM(Z.BA_YEAR3) AS  SUMBA3 ";
            Query = Query + " FROM ( ";
            Query = Query + " SELECT ROW.Code_RAZDEL AS RD,";
            Query = Query + "        ROW.Code_STATIA AS ST, ";
            Query = Query + "        ROW.Code_VID    AS VR, ";
            Query = Query + "        ROW.Code_KOSGU  AS K , ";
            Query = Query + "        ROW.BA_YEAR1, ";
            Query = Query + "        ROW.BA_YEAR2,";
            Query = Query + "        ROW.BA_YEAR3 ";
            Query = Query + " FROM RR_INFO     AS INF, ";
            Query = Query + "      RR_ROW_BA   AS ROW ";
            Query = Query + " Where ";
            Query = Query + "    INF.ID_RR=ROW.ID_RR  and INF.NUM_ACCOUNT_BP = ?";
            Query = Query + "    AND INF.ID_STATUS IN(2,3,4)";
            // UNION ALL keeps duplicate rows, so identical amounts coming from different records
            // are both summed; plain UNION would merge them.
            Query = Query + " UNION ALL ";
            Query = Query + " SELECT ROW.Code_RAZDEL AS RD,";
            Query = Query + "        ROW.Code_STATIA AS ST,";
            Query = Query + "        ROW.Code_VID AS VR, ";
            Query = Query + "        ROW.Code_KOSGU AS K , ";
            Query = Query + "        ROW.BA_YEAR1, ";
            Query = Query + "        ROW.BA_YEAR2,";
            Query = Query + "        ROW.BA_YEAR3 ";
            Query = Query + " FROM   RR_ROW_BA  ROW ";
            // The current record is included by id alone, whatever its status or account.
            Query = Query + " WHERE ROW.ID_RR = " + _ID_RR;
            Query = Query + " ) AS  Z  ";
            Query = Query + " GROUP BY Z.RD,Z.ST,Z.VR,Z.K ";
            _Code_return = 0;
            using (OleDbCommand acom = new OleDbCommand(Query, FStart.Gds._OleCon2007))
            {
                acom.Parameters.AddWithValue("?", _NUM_ACCOUNT_BP ?? "");
                OleDbDataReader ardr = acom.ExecuteReader();
                while (ardr.Read())
                {

                    // Sums are rounded to two decimals before the test, so remainders under half a
                    // hundredth do not count. A sum of -0.004 rounds to 0 and passes. A group with
                    // 100 in earlier records and -150 in the current one sums to -50 and fails.
                    if (Math.Round(Convert.ToDecimal(ardr["SUMBA1"]), 2) < 0 || Math.Round(Convert.ToDecimal(ardr["SUMBA2"]), 2) < 0 || Math.Round(Convert.ToDecimal(ardr["SUMBA3"]), 2) < 0)
                    {
                        _CODE_RAZDEL= ardr["RD"].ToString();
                        // The reader resolves column names case-insensitively when no exact match
                        // exists, so "st", "vr" and "k" find the ST, VR and K aliases.
                        _CODE_STATIA = ardr["st"].ToString();
                        _CODE_VID = ardr["vr"].ToString();
                        _CODE_KOSGU = ardr["k"].ToString();
                        _Code_return = -1;
                    }
                }
                ardr.Close();
            }
        }

        /// <summary>
        /// Runs the same check as TestRRBa on RR_ROW_LBO and the LBO_YEAR columns: a negative
        /// rounded LBO sum for any code group of the account gives -1 and that group's codes. The
        /// sums cover headers with status 2, 3 or 4 plus the current record. The SUMBA aliases are
        /// reused for the LBO sums, so the reader loop is identical.
        /// </summary>
        public void TestRRLbo()
        {
            string Query = " SELECT Z.RD, Z.ST, Z.VR, Z.K,";
            Query = Query + " SUM(Z.LBO_YEAR1) AS  SUMBA1, ";
            Query = Query + " SUM(Z.LBO_YEAR2) AS  SUMBA2, ";
            Query = Query + " SUM(Z.LBO_YEAR3) AS  SUMBA3 ";
            Query = Query + " FROM ( ";
            Query = Query + " SELECT ROW.Code_RAZDEL AS RD,";
            Query = Query + "        ROW.Code_STATIA AS ST, ";
            Query = Query + "        ROW.Code_VID    AS VR, ";
            Query = Query + "        ROW.Code_KOSGU  AS K , ";
            Query = Query + "        ROW.LBO_YEAR1, ";
            Query = Query + "        ROW.LBO_YEAR2,";
            Query = Query + "        ROW.LBO_YEAR3 ";
            Query = Query + " FROM RR_INFO     AS INF, ";
            Query = Query + "      RR_ROW_LBO   AS ROW ";
            Query = Query + " Where ";
            Query = Query + "    INF.ID_RR=ROW.ID_RR  and INF.NUM_ACCOUNT_BP = ?";
            Query = Query + "    AND INF.ID_STATUS IN(2,3,4)";
            Query = Query + " UNION ALL ";
            Query = Query + " SELECT ROW.Code_RAZDEL AS RD,";
            Query = Query + "        ROW.Code_STATIA AS ST,";
            Query = Query + "        ROW.Code_VID AS VR, ";
            Query = Query + "        ROW.Code_KOSGU AS K , ";
            Query = Query + "        ROW.LBO_YEAR1, ";
            Query = Query + "        ROW.LBO_YEAR2,";
            Query = Query + "        ROW.LBO_YEAR3 ";
            Query = Query + " FROM   RR_ROW_LBO  ROW ";
            Query = Query + " WHERE ROW.ID_RR = " + _ID_RR;
            Query = Query + " ) AS  Z  ";
            Query = Query + " GROUP BY Z.RD,Z.ST,Z.VR,Z.K ";
            _Code_return = 0;
            using (OleDbCommand acom = new OleDbCommand(Query, FStart.Gds._OleCon2007))
            {
                acom.Parameters.AddWithValue("?", _NUM_ACCOUNT_BP ?? "");
                OleDbDataReader ardr = acom.ExecuteReader();
                while (ardr.Read())
                {

                    if (Math.Round(Convert.ToDecimal(ardr["SUMBA1"]), 2) < 0 || Math.Round(Convert.ToDecimal(ardr["SUMBA2"]), 2) < 0 || Math.Round(Convert.ToDecimal(ardr["SUMBA3"]), 2) < 0)
                    {
                        _CODE_RAZDEL = ardr["RD"].ToString();
                        _CODE_STATIA = ardr["st"].ToString();
                        _CODE_VID = ardr["vr"].ToString();
                        _CODE_KOSGU = ardr["k"].ToString();
                        _Code_return = -1;
                    }
                }
                ardr.Close();
            }
        }

        /// <summary>
        /// Compares BA in KU records with BA given out in RR records, per razdel, statia and vid,
        /// without KOSGU. KU amounts count as positive and RR amounts as negative. A group whose
        /// rounded remainder is below zero in any year yields -1 with its three codes; the KOSGU
        /// field is not touched. Neither side is limited to _NUM_ACCOUNT_BP, so the sums run over
        /// the whole database. _CODE_TYPE_RR picks which KU kinds and which RR types take part.
        /// </summary>
        public void TestKUBa()
        {
            string Query = " SELECT R.RD, R.ST, R.VR, ";
            Query = Query + " SUM(R.BA_S1) AS  BA_SUMM1, ";
            Query = Query + " SUM(R.BA_S2) AS  BA_SUMM2, ";
            Query = Query + " SUM(R.BA_S3) AS  BA_SUMM3  ";
            Query = Query + " FROM ( ";
            Query = Query + " SELECT KR.Code_RAZDEL AS RD,";
            Query = Query + "        KR.Code_STATIA AS ST, ";
            Query = Query + "        KR.Code_VID    AS VR, ";
            Query = Query + "        KR.BA_YEAR1 as BA_S1, ";
            Query = Query + "        KR.BA_YEAR2 as BA_S2,";
            Query = Query + "        KR.BA_YEAR3 as BA_S3 ";
            Query = Query + " FROM KU_INFO     AS KI, ";
            Query = Query + "      KU_ROW_BA   AS KR ";
            Query = Query + " Where  KR.ID_KU = KI.ID_KU ";
            // Type "01" or "03" takes KU kinds 0, 1 and 2, and "04" takes kind 3. Any other type,
            // "05" included, leaves the KU side unfiltered.
            if (_CODE_TYPE_RR == "01")
                Query += "    AND KI.ID_VID_KU  IN (0,1,2) ";
            if (_CODE_TYPE_RR == "03")
                   Query += "    AND KI.ID_VID_KU  IN (0,1,2) ";
            if (_CODE_TYPE_RR == "04")
                   Query += "    AND KI.ID_VID_KU = 3 ";

            Query = Query + " UNION ALL ";
            Query = Query + " SELECT RR.Code_RAZDEL AS RD,";
            Query = Query + "        RR.Code_STATIA AS ST,";
            Query = Query + "        RR.Code_VID    AS VR, ";
            // RR amounts are negated inside the subquery so that a single SUM yields KU minus RR.
            Query = Query + "       (-1 * RR.BA_YEAR1 ) as BA_S1 , ";
            Query = Query + "       (-1 * RR.BA_YEAR2 ) as BA_S2 , ";
            Query = Query + "       (-1 * RR.BA_YEAR3 ) as BA_S3   ";
            Query = Query + " FROM   RR_ROW_BA  RR, RR_INFO RI ";
            Query = Query + " WHERE RR.ID_RR =RI.ID_RR  ";
            // RR rows count when their header has status 2, 3 or 4 and a matching type, or when
            // they belong to the current record in any status. For BA, types "01" and "03" share
            // one pool. The type clause also closes the first opening parenthesis, so
            // _CODE_TYPE_RR must be "01", "03", "04" or "05". Any other value leaves the SQL with
            // unbalanced parentheses, and ExecuteReader throws.
            Query = Query + "   AND ((RI.ID_STATUS in (2,3,4) ";
            if (_CODE_TYPE_RR == "01")
                Query += "   AND  RI.CODE_TYPE_RR IN ('01','03')) ";
            if (_CODE_TYPE_RR == "03")
                Query += "   AND  RI.CODE_TYPE_RR IN ('01','03')) ";
            if (_CODE_TYPE_RR == "04")
                Query += "   AND  RI.CODE_TYPE_RR = '04') ";
            if (_CODE_TYPE_RR == "05")
                    Query += "   AND  RI.CODE_TYPE_RR = '05') ";
            Query += "   OR  (  RI.ID_RR = " + _ID_RR + ")";
            Query = Query + " )) AS  R  ";
            Query = Query + " GROUP BY R.RD,R.ST,R.VR ";
            _Code_return = 0;
            OleDbCommand acom = new OleDbCommand(Query, FStart.Gds._OleCon2007);
            using (acom)
            {
                OleDbDataReader ardr = acom.ExecuteReader();
                while (ardr.Read())
                {
                    // With KU 1000 for a group, 800 in earlier RR records and 300 in the current
                    // one, the remainder is 1000 - 800 - 300 = -100 and the check fails. With the
                    // current record at 200 the remainder is 0 and it passes.
                    if (Math.Round(Convert.ToDecimal(ardr["BA_SUMM1"]), 2) < 0 || Math.Round(Convert.ToDecimal(ardr["BA_SUMM2"]), 2) < 0 || Math.Round(Convert.ToDecimal(ardr["BA_SUMM3"]), 2) < 0)
                    {
                        _CODE_RAZDEL = ardr["RD"].ToString();
                        _CODE_STATIA = ardr["st"].ToString();
                        _CODE_VID = ardr["vr"].ToString();
                        _Code_return = -1;
                    }
                }
                ardr.Close();
            }
        }
        /// <summary>
        /// LBO counterpart of TestKUBa, with the same KU kind filter, sign convention and
        /// requirement that _CODE_TYPE_RR be one of the four handled codes. Here each RR type forms
        /// its own pool: unlike the BA check, "01" and "03" are not summed together on the RR side.
        /// </summary>
        public void TestKULbo()
        {
            string Query = " SELECT R.RD, R.ST, R.VR,";
            Query = Query + " SUM(R.LBO_S1) AS  LBO_SUMM1, ";
            Query = Query + " SUM(R.LBO_S2) AS  LBO_SUMM2, ";
            Query = Query + " SUM(R.LBO_S3) AS  LBO_SUMM3  ";
            Query = Query + " FROM ( ";
            Query = Query + " SELECT KR.Code_RAZDEL AS RD,";
            Query = Query + "        KR.Code_STATIA AS ST, ";
            Query = Query + "        KR.Code_VID    AS VR, ";
            Query = Query + "        KR.LBO_YEAR1 as LBO_S1, ";
            Query = Query + "        KR.LBO_YEAR2 as LBO_S2,";
            Query = Query + "        KR.LBO_YEAR3 as LBO_S3 ";
            Query = Query + " FROM KU_INFO     AS KI, ";
            Query = Query + "      KU_ROW_LBO   AS KR ";
            Query = Query + " Where  KR.ID_KU = KI.ID_KU ";
            if (_CODE_TYPE_RR == "01")
                Query += "    AND KI.ID_VID_KU  IN (0,1,2) ";
            if (_CODE_TYPE_RR == "03")
                   Query += "    AND KI.ID_VID_KU  IN (0,1,2) ";
            if (_CODE_TYPE_RR == "04")
                   Query += "    AND KI.ID_VID_KU = 3 ";
            
            Query = Query + " UNION ALL ";
            Query = Query + " SELECT RR.Code_RAZDEL AS RD,";
            Query = Query + "        RR.Code_STATIA AS ST,";
            Query = Query + "        RR.Code_VID    AS VR, ";
            Query = Query + "       (-1 * RR.LBO_YEAR1 ) as LBO_S1 , ";
            Query = Query + "       (-1 * RR.LBO_YEAR2 ) as LBO_S2 , ";
            Query = Query + "       (-1 * RR.LBO_YEAR3 ) as LBO_S3   ";
            Query = Query + " FROM   RR_ROW_LBO  RR, RR_INFO RI ";
            Query = Query + " WHERE RR.ID_RR =RI.ID_RR  ";
            Query = Query + "   AND ((RI.ID_STATUS in (2,3,4) ";
            if (_CODE_TYPE_RR == "01")
                Query += "   AND  RI.CODE_TYPE_RR = '01') ";
            if (_CODE_TYPE_RR == "03")
                Query += "   AND  RI.CODE_TYPE_RR = '03') ";
            if (_CODE_TYPE_RR == "04")
                Query += "   AND  RI.CODE_TYPE_RR = '04') ";
            if (_CODE_TYPE_RR == "05")
                Query += "   AND  RI.CODE_TYPE_RR = '05') ";
            Query += "   OR  (  RI.ID_RR = " + _ID_RR + "))";
            Query = Query + " ) AS  R  ";
            Query = Query + " GROUP BY R.RD,R.ST,R.VR ";
            _Code_return = 0;
            OleDbCommand acom = new OleDbCommand(Query, FStart.Gds._OleCon2007);
            using (acom)
            {
                OleDbDataReader ardr = acom.ExecuteReader();
                while (ardr.Read())
                {
                    if (Math.Round(Convert.ToDecimal(ardr["LBO_SUMM1"]), 2) < 0 || Math.Round(Convert.ToDecimal(ardr["LBO_SUMM2"]), 2) < 0 || Math.Round(Convert.ToDecimal(ardr["LBO_SUMM3"]), 2) < 0)
                    {
                        _CODE_RAZDEL = ardr["RD"].ToString();
                        _CODE_STATIA = ardr["st"].ToString();
                        _CODE_VID = ardr["vr"].ToString();
                        _Code_return = -1;
                    }
                }
                ardr.Close();
            }
        }

        /// <summary>
        /// Checks LBO per full code group, KOSGU included, and rolls amounts up the KOSGU hierarchy
        /// of SPR_KOSGU. RR totals per group, each also added to every ancestor KOSGU, are reduced
        /// by the matching KU totals, and a group left above zero in any year after rounding gives
        /// -1. It returns -2 when SPR_KOSGU is empty and -3 when RR rows exist but no KU group
        /// matches any of them. It never writes 0, so on a clean pass _Code_return keeps its value
        /// from before the call.
        /// </summary>
        public void TestKULboFull()
        {
            Hashtable h_KOSGU = new Hashtable();
            List<TKOSGU> lst_KOSGU = new List<TKOSGU>();

            string Query = "SELECT * FROM SPR_KOSGU";
            OleDbCommand acom = new OleDbCommand(Query, FStart.Gds._OleCon2007);
            using (acom)
            {
                OleDbDataReader ardr = acom.ExecuteReader();
                if (ardr.HasRows)
                {
                    while (ardr.Read())
                    {
                        TKOSGU k = new TKOSGU();
                        k.CODE_KOSGU = ardr["CODE_KOSGU"].ToString();
                        // CODE_KOSGU_H holds the parent code. A NULL parent reads as "" through
                        // DBNull.ToString(), which is what ends the upward walks below.
                        k.CODE_KOSGU_H = ardr["CODE_KOSGU_H"].ToString();
                        k.SIGN_TERM = ardr["SIGN_TERM"].ToString();
                        // Hashtable.Add throws on a repeated key, so SPR_KOSGU must hold each code
                        // once and must not contain "900" itself, which is added after the loop.
                        h_KOSGU.Add(k.CODE_KOSGU, k);
                        lst_KOSGU.Add(k);
                    }
                    // The extra "900" entry is a root with an empty parent. It is added only when
                    // SPR_KOSGU returned rows.
                    TKOSGU k_900 = new TKOSGU();
                    k_900.CODE_KOSGU = "900";
                    k_900.CODE_KOSGU_H = "";
                    k_900.SIGN_TERM = "";
                    h_KOSGU.Add(k_900.CODE_KOSGU, k_900);
                    lst_KOSGU.Add(k_900);
                    ardr.Close();
                }
                else
                {
                    // With no KOSGU reference rows the hierarchy cannot be walked, so the method
                    // stops with -2 before any sums are read.
                    _Code_return = -2;
                    return;
                }
            }


            string Query_LBO_RR = " SELECT RR.Code_RAZDEL AS RD,";
            Query_LBO_RR = Query_LBO_RR + "        RR.Code_STATIA AS ST,";
            Query_LBO_RR = Query_LBO_RR + "        RR.Code_VID    AS VR, ";
            Query_LBO_RR = Query_LBO_RR + "        RR.Code_KOSGU  AS KOSGU, ";
            Query_LBO_RR = Query_LBO_RR + "       SUM(RR.LBO_YEAR1) as LBO_YEAR1 , ";
            Query_LBO_RR = Query_LBO_RR + "       SUM(RR.LBO_YEAR2) as LBO_YEAR2 , ";
            Query_LBO_RR = Query_LBO_RR + "       SUM(RR.LBO_YEAR3) as LBO_YEAR3   ";
            Query_LBO_RR = Query_LBO_RR + " FROM   RR_ROW_LBO  RR, RR_INFO RI ";
            Query_LBO_RR = Query_LBO_RR + " WHERE RR.ID_RR =RI.ID_RR  ";
            // On the RR side it takes headers with status 2, 3 or 4 and the same type, plus the
            // current record, summed per four-code group. The type requirement and the parenthesis
            // rule are the same as in TestKULbo.
            Query_LBO_RR = Query_LBO_RR + "   AND ((RI.ID_STATUS in (2,3,4) ";
            if (_CODE_TYPE_RR == "01")
                Query_LBO_RR += "   AND  RI.CODE_TYPE_RR = '01') ";
            if (_CODE_TYPE_RR == "03")
                Query_LBO_RR += "   AND  RI.CODE_TYPE_RR = '03') ";
            if (_CODE_TYPE_RR == "04")
                Query_LBO_RR += "   AND  RI.CODE_TYPE_RR = '04') ";
            if (_CODE_TYPE_RR == "05")
                Query_LBO_RR += "   AND  RI.CODE_TYPE_RR = '05') ";
            Query_LBO_RR += "   OR  (  RI.ID_RR = " + _ID_RR + "))";
            Query_LBO_RR += " GROUP BY RR.Code_RAZDEL, RR.Code_STATIA, RR.Code_VID, RR.Code_KOSGU ";
            OleDbCommand acm_LBO_RR = new OleDbCommand(Query_LBO_RR, FStart.Gds._OleCon2007);
            // These readers are not wrapped in using blocks. On the normal paths, each is closed
            // explicitly before the next command runs.
            OleDbDataReader ardr_LBO_RR = acm_LBO_RR.ExecuteReader();
            if (ardr_LBO_RR.HasRows)
            {

                List<TRRRows> lst_LBO_RR = new List<TRRRows>();

                TRRRows tmp_RR;

                while (ardr_LBO_RR.Read())
                {
                    // A group seen for the first time is added with its own sums. IsBKinUtochRsp
                    // returns -1 for a group not yet in the list.
                    if (IsBKinUtochRsp(ardr_LBO_RR["RD"].ToString(), ardr_LBO_RR["ST"].ToString(), ardr_LBO_RR["VR"].ToString(), ardr_LBO_RR["KOSGU"].ToString(), lst_LBO_RR) == -1)
                    {
                        tmp_RR = new TRRRows();
                        tmp_RR.CODE_KOSGU = ardr_LBO_RR["KOSGU"].ToString();
                        tmp_RR.CODE_RAZDEL = ardr_LBO_RR["RD"].ToString();
                        tmp_RR.CODE_STATIA = ardr_LBO_RR["ST"].ToString();
                        tmp_RR.CODE_VID = ardr_LBO_RR["VR"].ToString();
                        tmp_RR.SUM_YEAR1 = Convert.ToDecimal(ardr_LBO_RR["LBO_YEAR1"]);
                        tmp_RR.SUM_YEAR2 = Convert.ToDecimal(ardr_LBO_RR["LBO_YEAR2"]);
                        tmp_RR.SUM_YEAR3 = Convert.ToDecimal(ardr_LBO_RR["LBO_YEAR3"]);
                        lst_LBO_RR.Add(tmp_RR);
                    }

                    // Every KOSGU read from the rows, and every parent reached from it, must exist
                    // in the Hashtable. A missing code yields null, and the next line throws
                    // NullReferenceException. The parent chain must also end in an empty parent,
                    // because a cycle would loop forever.
                    TKOSGU tk = (TKOSGU)h_KOSGU[ardr_LBO_RR["KOSGU"].ToString()];
                    string KosguH = tk.CODE_KOSGU_H;
                    // Walks from the row's parent up to the root, adding the row's amounts to each
                    // ancestor's entry or creating that entry. With 221 under 220 under 200, a 221
                    // row of 50 adds 50 to the entries for 220 and 200, so each ancestor carries
                    // its descendants' totals.
                    while (KosguH != "")
                    {
                        int idx = IsBKinUtochRsp(ardr_LBO_RR["RD"].ToString(), ardr_LBO_RR["ST"].ToString(), ardr_LBO_RR["VR"].ToString(), KosguH, lst_LBO_RR);
                        if (idx != -1)
                        {
                            lst_LBO_RR[idx].SUM_YEAR1 = lst_LBO_RR[idx].SUM_YEAR1 + Convert.ToDecimal(ardr_LBO_RR["LBO_YEAR1"]);
                            lst_LBO_RR[idx].SUM_YEAR2 = lst_LBO_RR[idx].SUM_YEAR2 + Convert.ToDecimal(ardr_LBO_RR["LBO_YEAR2"]);
                            lst_LBO_RR[idx].SUM_YEAR3 = lst_LBO_RR[idx].SUM_YEAR3 + Convert.ToDecimal(ardr_LBO_RR["LBO_YEAR3"]);
                        }
                        else
                        {
                            tmp_RR = new TRRRows();
                            tmp_RR.CODE_KOSGU = KosguH;
                            tmp_RR.CODE_RAZDEL = ardr_LBO_RR["RD"].ToString();
                            tmp_RR.CODE_STATIA = ardr_LBO_RR["ST"].ToString();
                            tmp_RR.CODE_VID = ardr_LBO_RR["VR"].ToString();
                            tmp_RR.SUM_YEAR1 = Convert.ToDecimal(ardr_LBO_RR["LBO_YEAR1"]);
                            tmp_RR.SUM_YEAR2 = Convert.ToDecimal(ardr_LBO_RR["LBO_YEAR2"]);
                            tmp_RR.SUM_YEAR3 = Convert.ToDecimal(ardr_LBO_RR["LBO_YEAR3"]);
                            lst_LBO_RR.Add(tmp_RR);
                        }
                        tk = (TKOSGU)h_KOSGU[KosguH];
                        KosguH = tk.CODE_KOSGU_H;
                    }

                }
                ardr_LBO_RR.Close();


                // On the KU side it sums KU_ROW_LBO per four-code group, choosing the KU kind by
                // type as in TestKULbo. No parenthesised group is built here.
                string Query_LBO_KU = " SELECT KR.Code_RAZDEL AS RD,";
                Query_LBO_KU = Query_LBO_KU + "        KR.Code_STATIA AS ST, ";
                Query_LBO_KU = Query_LBO_KU + "        KR.Code_VID    AS VR, ";
                Query_LBO_KU = Query_LBO_KU + "        KR.Code_KOSGU    AS KOSGU, ";
                Query_LBO_KU = Query_LBO_KU + "        SUM(KR.LBO_YEAR1) as LBO_YEAR1, ";
                Query_LBO_KU = Query_LBO_KU + "        SUM(KR.LBO_YEAR2) as LBO_YEAR2,";
                Query_LBO_KU = Query_LBO_KU + "        SUM(KR.LBO_YEAR3) as LBO_YEAR3 ";
                Query_LBO_KU = Query_LBO_KU + " FROM KU_INFO     AS KI, ";
                Query_LBO_KU = Query_LBO_KU + "      KU_ROW_LBO   AS KR ";
                Query_LBO_KU = Query_LBO_KU + " Where  KR.ID_KU = KI.ID_KU ";
                if (_CODE_TYPE_RR == "01")
                    Query_LBO_KU += "    AND KI.ID_VID_KU  IN (0,1,2) ";
                if (_CODE_TYPE_RR == "03")
                   Query_LBO_KU += "    AND KI.ID_VID_KU  IN (0,1,2) ";
                if (_CODE_TYPE_RR == "04")
                   Query_LBO_KU += "    AND KI.ID_VID_KU = 3 ";
                Query_LBO_KU += "GROUP BY KR.Code_RAZDEL, KR.Code_STATIA, KR.Code_VID, KR.Code_KOSGU";

                OleDbCommand acm_LBO_KU = new OleDbCommand(Query_LBO_KU, FStart.Gds._OleCon2007);
                OleDbDataReader ardr_LBO_KU = acm_LBO_KU.ExecuteReader();
                List<TRRRows> lst_LBO_KU = new List<TRRRows>();
                if (ardr_LBO_KU.HasRows)
                {
                    while (ardr_LBO_KU.Read())
                    {
                        // Each KU group is subtracted from the RR entry with the same four codes,
                        // ancestor entries included, and its key is remembered in lst_LBO_KU. KU
                        // groups with no RR counterpart are ignored. For example, RR 150 for group
                        // 220 minus KU 100 leaves 50.
                        for (int i = 0; i <= lst_LBO_RR.Count - 1; i++)
                        {
                            TRRRows tmp_KU = new TRRRows();
                            if (lst_LBO_RR[i].CODE_RAZDEL == ardr_LBO_KU["RD"].ToString() && lst_LBO_RR[i].CODE_STATIA == ardr_LBO_KU["ST"].ToString() && lst_LBO_RR[i].CODE_VID == ardr_LBO_KU["VR"].ToString() && lst_LBO_RR[i].CODE_KOSGU == ardr_LBO_KU["KOSGU"].ToString())
                            {
                                lst_LBO_RR[i].SUM_YEAR1 = lst_LBO_RR[i].SUM_YEAR1 - Convert.ToDecimal(ardr_LBO_KU["LBO_YEAR1"]);
                                lst_LBO_RR[i].SUM_YEAR2 = lst_LBO_RR[i].SUM_YEAR2 - Convert.ToDecimal(ardr_LBO_KU["LBO_YEAR2"]);
                                lst_LBO_RR[i].SUM_YEAR3 = lst_LBO_RR[i].SUM_YEAR3 - Convert.ToDecimal(ardr_LBO_KU["LBO_YEAR3"]);
                                tmp_KU.CODE_RAZDEL = ardr_LBO_KU["RD"].ToString();
                                tmp_KU.CODE_STATIA = ardr_LBO_KU["ST"].ToString();
                                tmp_KU.CODE_VID = ardr_LBO_KU["VR"].ToString();
                                tmp_KU.CODE_KOSGU = ardr_LBO_KU["KOSGU"].ToString();
                                lst_LBO_KU.Add(tmp_KU);
                            }
                        }
                    }
                }
                ardr_LBO_KU.Close();
                // RR entries exist but none met a KU group, so the method stops with -3 and skips
                // the per-group test.
                if (lst_LBO_RR.Count() > 0 && lst_LBO_KU.Count() == 0)
                {
                    _Code_return = -3;
                    return;
                }

                // RR entries that no KU group touched are dropped, so only groups with KU amounts
                // are judged. k advances only when an entry is kept, because RemoveAt shifts the
                // next entry into the same index.
                int k = 0;
                while (k < lst_LBO_RR.Count())
                {
                    // Count() runs this query afresh for each entry, scanning the whole KU key
                    // list every time.
                    IEnumerable<TRRRows> FindBK = from _bk in lst_LBO_KU where _bk.CODE_RAZDEL == lst_LBO_RR[k].CODE_RAZDEL && _bk.CODE_STATIA == lst_LBO_RR[k].CODE_STATIA && _bk.CODE_VID == lst_LBO_RR[k].CODE_VID && _bk.CODE_KOSGU == lst_LBO_RR[k].CODE_KOSGU select _bk;
                    if (FindBK.Count() > 0)
                        k += 1;
                    else
                    {
                        lst_LBO_RR.RemoveAt(k);
                    }
                }
                
                foreach (var itm1 in lst_LBO_RR)
                {
                    // A remainder above zero means the RR amounts exceed the KU amounts for that
                    // group. The 50 in the example above fails, while exactly 0 or a negative
                    // remainder passes. The last failing group in list order is the one reported.
                    if (Math.Round(itm1.SUM_YEAR1, 2) > 0 || Math.Round(itm1.SUM_YEAR2, 2) > 0 || Math.Round(itm1.SUM_YEAR3, 2) > 0)
                    {
                        _CODE_RAZDEL = itm1.CODE_RAZDEL;
                        _CODE_STATIA = itm1.CODE_STATIA;
                        _CODE_VID = itm1.CODE_VID;
                        _CODE_KOSGU = itm1.CODE_KOSGU;
                        _Code_return = -1;
                    }
                }
            }
            else
                ardr_LBO_RR.Close();

        }

        /// <summary>
        /// Searches ltRR linearly for an entry whose four codes are all equal to the arguments and
        /// returns the first such index, or -1. The comparison is exact, case-sensitive string
        /// equality, so codes that differ only by padding do not match.
        /// </summary>
        private int IsBKinUtochRsp(string _codeRazdel, string _codeStatia, string _codeVid, string _codeKOSGU, List<TRRRows> ltRR)
        {
            for (int i = 0; i <= ltRR.Count() - 1; i++)
                if (ltRR[i].CODE_RAZDEL == _codeRazdel && ltRR[i].CODE_STATIA == _codeStatia && ltRR[i].CODE_VID == _codeVid && ltRR[i].CODE_KOSGU == _codeKOSGU)
                {
                    return i;
                }
            return -1;
        }

        /// <summary>
        /// For each distinct four-code group in the current record's LBO rows, asks
        /// CheckBKinLastRR_LBO whether earlier records of the account with status 2, 3 or 4 use the
        /// same razdel, statia and vid with a KOSGU above or below this one in the hierarchy. It
        /// starts at 0 and stops at the first group that returns non-zero. On -1 that group's codes
        /// are copied to the fields; on -2 they are not.
        /// </summary>
        public void TestRRLboKOSGU()
        {
            string Query = " SELECT ROW.Code_RAZDEL AS RD,";
            Query = Query + "        ROW.Code_STATIA AS ST,";
            Query = Query + "        ROW.Code_VID AS VR, ";
            Query = Query + "        ROW.Code_KOSGU AS K ";
            Query = Query + " FROM   RR_ROW_LBO  ROW ";
            Query = Query + " WHERE ROW.ID_RR = " + _ID_RR;
            Query = Query + " GROUP BY ROW.Code_RAZDEL,ROW.Code_STATIA,ROW.Code_VID,ROW.Code_KOSGU ";
            _Code_return = 0;
            using (OleDbCommand acom = new OleDbCommand(Query, FStart.Gds._OleCon2007))
            {
                OleDbDataReader ardr = acom.ExecuteReader();
                while (ardr.Read())
                {
                    // CheckBKinLastRR_LBO reports only through _Code_return, and on a clean group
                    // it can leave the field unchanged. That works because the loop continues only
                    // while the field is still 0.
                    CheckBKinLastRR_LBO(_NUM_ACCOUNT_BP, ardr["RD"].ToString(), ardr["st"].ToString(), ardr["vr"].ToString(), ardr["k"].ToString());
                    if (_Code_return == -1)
                    {
                        _CODE_RAZDEL = ardr["RD"].ToString();
                        _CODE_STATIA = ardr["st"].ToString();
                        _CODE_VID = ardr["vr"].ToString();
                        _CODE_KOSGU = ardr["k"].ToString();
                    }
                    if (_Code_return != 0)   // строка с ошибкой: следующие строки не должны сбросить код
                        break;
                }
                ardr.Close();
            }
        }

        /// <summary>
        /// Decides whether a new LBO row's KOSGU clashes with earlier rows that share its razdel,
        /// statia and vid, in records of the account with status 2, 3 or 4. A clash gives -1: an
        /// earlier row uses either a descendant of the KOSGU, found by CheckEachKOSGU, or an
        /// ancestor of it, found by walking the parent chain. An earlier row with the very same
        /// KOSGU is not a clash. With no earlier rows, or none sharing the three codes, it sets 0;
        /// -2 means SPR_KOSGU is empty.
        /// </summary>
        private void CheckBKinLastRR_LBO(string _numAccount, string _codeRazdel, string _codeStatia, string _codeVid, string _codeKOSGU)
        {

            string Query = " SELECT ROW.CODE_RAZDEL, ROW.CODE_STATIA, ROW.CODE_VID, ROW.CODE_KOSGU ";
            Query += " FROM RR_INFO AS INF, ";
            Query += "      RR_ROW_LBO   AS ROW ";
            Query += " Where ";
            Query = Query + "    INF.ID_RR=ROW.ID_RR  and INF.NUM_ACCOUNT_BP = ?";
            Query = Query + "    AND INF.ID_STATUS IN(2,3,4)";
            Query += " GROUP BY ROW.CODE_RAZDEL, ROW.CODE_STATIA, ROW.CODE_VID, ROW.CODE_KOSGU ";
            OleDbCommand acomm = new OleDbCommand(Query, FStart.Gds._OleCon2007);
            acomm.Parameters.AddWithValue("?", _numAccount ?? "");
            OleDbDataReader ardrr = acomm.ExecuteReader();
            if (ardrr.HasRows)
            {
                TRRRows item;
                List<TRRRows> lst_BK = new List<TRRRows>();
                while (ardrr.Read())
                {
                    item = new TRRRows();
                    item.CODE_KOSGU = ardrr["CODE_KOSGU"].ToString();
                    item.CODE_RAZDEL = ardrr["CODE_RAZDEL"].ToString();
                    item.CODE_STATIA = ardrr["CODE_STATIA"].ToString();
                    item.CODE_VID = ardrr["CODE_VID"].ToString();
                    lst_BK.Add(item);
                }
                ardrr.Close();
                // Only the three higher codes are matched here. When no earlier group shares them,
                // there is nothing to compare the KOSGU against.
                IEnumerable<TRRRows> FindBK = from _bk in lst_BK where _bk.CODE_RAZDEL == _codeRazdel && _bk.CODE_STATIA == _codeStatia && _bk.CODE_VID == _codeVid select _bk;

                if (FindBK.Count() > 0)
                {
                    string Query_KOSGU = "SELECT * FROM SPR_KOSGU";
                    OleDbCommand acomKOSGU = new OleDbCommand(Query_KOSGU, FStart.Gds._OleCon2007);
                    OleDbDataReader ardrKOSGU = acomKOSGU.ExecuteReader();
                    if (ardrKOSGU.HasRows)
                    {
                        Hashtable h_KOSGU = new Hashtable();
                        List<TKOSGU> lst_KOSGU = new List<TKOSGU>();
                        while (ardrKOSGU.Read())
                        {
                            TKOSGU k = new TKOSGU();
                            k.CODE_KOSGU = ardrKOSGU["CODE_KOSGU"].ToString();
                            k.CODE_KOSGU_H = ardrKOSGU["CODE_KOSGU_H"].ToString();
                            k.SIGN_TERM = ardrKOSGU["SIGN_TERM"].ToString();
                            h_KOSGU.Add(k.CODE_KOSGU, k);
                            lst_KOSGU.Add(k);
                        }
                        TKOSGU k_900 = new TKOSGU();
                        k_900.CODE_KOSGU = "900";
                        k_900.CODE_KOSGU_H = "";
                        k_900.SIGN_TERM = "";
                        h_KOSGU.Add(k_900.CODE_KOSGU, k_900);
                        lst_KOSGU.Add(k_900);
                        ardrKOSGU.Close();

                        // Descendants are searched first. The row's KOSGU is passed twice: once as
                        // the row's code and once as the starting node of the recursive descent.
                        this.CheckEachKOSGU(_codeRazdel, _codeStatia, _codeVid, _codeKOSGU, _codeKOSGU, lst_KOSGU, lst_BK);
                        if (_Code_return == -1)
                            return;

                        IEnumerable<TRRRows> FindBK2;
                        // Then each ancestor is looked for. With 221 under 220 under 200 and a new
                        // row at 220, an earlier 221 row fails in the descent above, an earlier
                        // 200 row fails here, and an earlier 220 row alone passes.
                        TKOSGU tk = (TKOSGU)h_KOSGU[_codeKOSGU];
                        string KosguH = tk.CODE_KOSGU_H;
                        while (KosguH != "")
                        {
                            FindBK2 = from _bk in lst_BK where _bk.CODE_RAZDEL == _codeRazdel && _bk.CODE_STATIA == _codeStatia && _bk.CODE_VID == _codeVid && _bk.CODE_KOSGU == KosguH select _bk;
                            if (FindBK2.Count() > 0)
                            {
                                // Any match sets -1. The walk still runs on to the root, but the
                                // result stays -1.
                                foreach (TRRRows itm1 in FindBK2)
                                {
                                    item = itm1;
                                    _Code_return = -1;
                                }
                            }
                            tk = (TKOSGU)h_KOSGU[KosguH];
                            KosguH = tk.CODE_KOSGU_H;
                        }

                    }
                    else
                    {
                        ardrKOSGU.Close();
                        _Code_return = -2;  //не получены расшифровки КОСГУ
                    }

                }
                else
                    _Code_return = 0;  //БК НЕ ПРОВЕРЕН. НЕ НАЙДЕНА СТРОКА БК В ПЛАНЕ
            }
            else
            {
                ardrr.Close();
                _Code_return = 0;   // в последнем введённом плане нет строк лбо
            }
        }

        /// <summary>
        /// BA twin of CheckBKinLastRR_LBO that reads RR_ROW_BA instead of RR_ROW_LBO. The clash
        /// rule, the result codes and the reliance on the caller's starting 0 are the same.
        /// </summary>
        private void CheckBKinLastRR_BA(string _numAccount, string _codeRazdel, string _codeStatia, string _codeVid, string _codeKOSGU)
        {
            string Query = " SELECT ROW.CODE_RAZDEL, ROW.CODE_STATIA, ROW.CODE_VID, ROW.CODE_KOSGU ";
            Query += " FROM RR_INFO AS INF, ";
            Query += "      RR_ROW_BA   AS ROW ";
            Query += " Where ";
            Query = Query + "    INF.ID_RR=ROW.ID_RR  and INF.NUM_ACCOUNT_BP = ?";
            Query = Query + "    AND INF.ID_STATUS IN(2,3,4)";
            Query += " GROUP BY ROW.CODE_RAZDEL, ROW.CODE_STATIA, ROW.CODE_VID, ROW.CODE_KOSGU ";
            OleDbCommand acomm = new OleDbCommand(Query, FStart.Gds._OleCon2007);
            acomm.Parameters.AddWithValue("?", _numAccount ?? "");
            OleDbDataReader ardrr = acomm.ExecuteReader();
            if (ardrr.HasRows)
            {
                TRRRows item;
                List<TRRRows> lst_BK = new List<TRRRows>();
                while (ardrr.Read())
                {
                    item = new TRRRows();
                    item.CODE_KOSGU = ardrr["CODE_KOSGU"].ToString();
                    item.CODE_RAZDEL = ardrr["CODE_RAZDEL"].ToString();
                    item.CODE_STATIA = ardrr["CODE_STATIA"].ToString();
                    item.CODE_VID = ardrr["CODE_VID"].ToString();
                    lst_BK.Add(item);
                }
                ardrr.Close();
                IEnumerable<TRRRows> FindBK = from _bk in lst_BK where _bk.CODE_RAZDEL == _codeRazdel && _bk.CODE_STATIA == _codeStatia && _bk.CODE_VID == _codeVid select _bk;

                if (FindBK.Count() > 0)
                {
                    string Query_KOSGU = "SELECT * FROM SPR_KOSGU";
                    OleDbCommand acomKOSGU = new OleDbCommand(Query_KOSGU, FStart.Gds._OleCon2007);
                    OleDbDataReader ardrKOSGU = acomKOSGU.ExecuteReader();
                    if (ardrKOSGU.HasRows)
                    {
                        Hashtable h_KOSGU = new Hashtable();
                        List<TKOSGU> lst_KOSGU = new List<TKOSGU>();
                        while (ardrKOSGU.Read())
                        {
                            TKOSGU k = new TKOSGU();
                            k.CODE_KOSGU = ardrKOSGU["CODE_KOSGU"].ToString();
                            k.CODE_KOSGU_H = ardrKOSGU["CODE_KOSGU_H"].ToString();
                            k.SIGN_TERM = ardrKOSGU["SIGN_TERM"].ToString();
                            h_KOSGU.Add(k.CODE_KOSGU, k);
                            lst_KOSGU.Add(k);
                        }
                        TKOSGU k_900 = new TKOSGU();
                        k_900.CODE_KOSGU = "900";
                        k_900.CODE_KOSGU_H = "";
                        k_900.SIGN_TERM = "";
                        h_KOSGU.Add(k_900.CODE_KOSGU, k_900);
                        lst_KOSGU.Add(k_900);
                        ardrKOSGU.Close();

                        this.CheckEachKOSGU(_codeRazdel, _codeStatia, _codeVid, _codeKOSGU, _codeKOSGU, lst_KOSGU, lst_BK);
                        if (_Code_return == -1)
                            return;

                        IEnumerable<TRRRows> FindBK2;
                        TKOSGU tk = (TKOSGU)h_KOSGU[_codeKOSGU];
                        string KosguH = tk.CODE_KOSGU_H;
                        while (KosguH != "")
                        {
                            FindBK2 = from _bk in lst_BK where _bk.CODE_RAZDEL == _codeRazdel && _bk.CODE_STATIA == _codeStatia && _bk.CODE_VID == _codeVid && _bk.CODE_KOSGU == KosguH select _bk;
                            if (FindBK2.Count() > 0)
                            {
                                foreach (TRRRows itm1 in FindBK2)
                                {
                                    item = itm1;
                                    _Code_return = -1;
                                }
                            }
                            tk = (TKOSGU)h_KOSGU[KosguH];
                            KosguH = tk.CODE_KOSGU_H;
                        }

                    }
                    else
                    {
                        ardrKOSGU.Close();
                        _Code_return = -2;  //не получены расшифровки КОСГУ
                    }

                }
                else
                    _Code_return = 0;  //БК НЕ ПРОВЕРЕН. НЕ НАЙДЕНА СТРОКА БК В ПЛАНЕ
            }
            else
            {
                ardrr.Close();
                _Code_return = 0;   // в последнем введённом плане нет строк ба
            }
        }
        /// <summary>
        /// BA twin of TestRRLboKOSGU: every distinct four-code group of the current record's BA
        /// rows goes through CheckBKinLastRR_BA, starting from 0 and stopping at the first non-zero
        /// result.
        /// </summary>
        public void TestRRBAKOSGU()
        {
            string Query = " SELECT ROW.Code_RAZDEL AS RD,";
            Query = Query + "        ROW.Code_STATIA AS ST,";
            Query = Query + "        ROW.Code_VID AS VR, ";
            Query = Query + "        ROW.Code_KOSGU AS K ";
            Query = Query + " FROM   RR_ROW_BA  ROW ";
            Query = Query + " WHERE ROW.ID_RR = " + _ID_RR;
            Query = Query + " GROUP BY ROW.Code_RAZDEL,ROW.Code_STATIA,ROW.Code_VID,ROW.Code_KOSGU ";
            _Code_return = 0;
            using (OleDbCommand acom = new OleDbCommand(Query, FStart.Gds._OleCon2007))
            {
                OleDbDataReader ardr = acom.ExecuteReader();
                while (ardr.Read())
                {
                    CheckBKinLastRR_BA(_NUM_ACCOUNT_BP, ardr["RD"].ToString(), ardr["st"].ToString(), ardr["vr"].ToString(), ardr["k"].ToString());
                    if (_Code_return == -1)
                    {
                        _CODE_RAZDEL = ardr["RD"].ToString();
                        _CODE_STATIA = ardr["st"].ToString();
                        _CODE_VID = ardr["vr"].ToString();
                        _CODE_KOSGU = ardr["k"].ToString();
                    }
                    if (_Code_return != 0)   // строка с ошибкой: следующие строки не должны сбросить код
                        break;
                }
                ardr.Close();
            }
        }

        /// <summary>
        /// Searches the KOSGU tree depth-first below _codeKOSGUTMP for any descendant code that
        /// appears in ltTmp with the given razdel, statia and vid. It sets -1 and returns on the
        /// first hit; otherwise it leaves _Code_return untouched. _codeKOSGU is only passed along
        /// and never compared. A child whose SIGN_TERM is "N" is still checked against ltTmp, but
        /// its own children are not visited.
        /// </summary>
        private void CheckEachKOSGU(string _codeRazdel, string _codeStatia, string _codeVid, string _codeKOSGU, string _codeKOSGUTMP,
                                       List<TKOSGU> ltKOSGU, List<TRRRows> ltTmp)
        {
            // Children are found by scanning the whole KOSGU list for entries whose parent equals
            // the current node.
            IEnumerable<TKOSGU> FindK_H = from _k in ltKOSGU where _k.CODE_KOSGU_H == _codeKOSGUTMP select _k;
            if (FindK_H.Count() > 0)
            {
                foreach (var itm in FindK_H)
                {
                    if (itm.SIGN_TERM != "N")
                    {
                        // The recursion runs before the child itself is checked, so the deepest
                        // match on the first branch is found first. The early return unwinds every
                        // enclosing level, because each level tests _Code_return right after its
                        // call.
                        this.CheckEachKOSGU(_codeRazdel, _codeStatia, _codeVid, _codeKOSGU, itm.CODE_KOSGU, ltKOSGU, ltTmp);
                        if (_Code_return == -1)
                            return;
                    }

                    IEnumerable<TRRRows> FindBK2 = from _bk in ltTmp where _bk.CODE_RAZDEL == _codeRazdel && _bk.CODE_STATIA == _codeStatia && _bk.CODE_VID == _codeVid && _bk.CODE_KOSGU == itm.CODE_KOSGU select _bk;
                    if (FindBK2.Count() > 0)
                    {
                        foreach (TRRRows itm1 in FindBK2)
                        {
                            _Code_return = -1;
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Works out the next record number for the record's BP code. It first finds the code_bp of
        /// the spr_Bp row linked to _ID_RR, but only if that row is marked 'W'. It then takes the
        /// largest num_rr_int among records with status 2, 3, 4 or 5 of any spr_Bp row with that
        /// code, and stores one more in _NUM_RR_INT. A maximum of 14 gives 15; no numbered record
        /// gives 1. Only the field is set; RR_Info_Edit is what writes NUM_RR_INT to the table.
        /// </summary>
        public void NUMRR_MaxNom()
        {
            string Code_RBS ="";
            string Query = " Select B.code_bp   ";
            Query += " from  RR_info A , Spr_BP B  ";
            Query = Query + " Where A.Id_rr = " + _ID_RR;
            Query += " and  A.id_bp = B.id_bp  and  B.SIGN_DELETE = 'W'";
            OleDbCommand acom = new OleDbCommand(Query, FStart.Gds._OleCon2007);
            OleDbDataReader ardr;
            using (acom)
            {
                ardr = acom.ExecuteReader();
                if (ardr.HasRows)
                {
                    while (ardr.Read())
                    {
                        Code_RBS = ardr["Code_bp"].ToString();
                    }
                }
                ardr.Close();
            }
            // MAX over an empty set returns one row holding NULL, which is the DBNull case below
            // that starts numbering at 1. If the first query found no 'W' row, Code_RBS stays ""
            // and the lookup runs with an empty code.
            Query = " Select max(A.num_rr_int) as MaxNum  ";       
            Query += " from  RR_info A , Spr_BP B  ";
            Query = Query + " Where B.code_bp = ?";
            Query += " and  A.id_bp = B.id_bp  ";
            Query += " and  A.id_status in (2,3,4,5)  ";
            acom = new OleDbCommand(Query, FStart.Gds._OleCon2007);
            // The code is bound as a parameter. Matching is by code rather than by id, so it spans
            // every spr_Bp row sharing that code.
            acom.Parameters.AddWithValue("?", Code_RBS);
            using (acom)
            {
                ardr = acom.ExecuteReader();
                if (ardr.HasRows)
                {
                    while (ardr.Read())
                    {
                        if (ardr["MaxNum"] == DBNull.Value)
                            _NUM_RR_INT = 1;
                        else
                        {
                            int Num = Convert.ToInt32(ardr["MaxNum"]);
                            _NUM_RR_INT = Num + 1;
                        }
                    }
                }
                ardr.Close();
            }
        }
    }
}
