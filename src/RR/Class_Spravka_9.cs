/*
 * Loads, saves, moves through statuses, checksums and prints one budget reference document. The
 * document is a header row in SPRAVKA_9_INFO plus detail rows in SPRAVKA_9_ROW_BA and
 * SPRAVKA_9_ROW_LBO, all reached through the shared connection FStart.Gds._OleCon2007. Read fills
 * the public fields and the two row lists, and the caller edits them and calls Write, which
 * inserts or updates the header and then replaces all rows in one transaction. IsLock and
 * RecordLock keep a per-user lock in ID_USER_LOCK: Read checks it first, and Read and Write set
 * it. Conform, Unload, Confirm, Annual and Respond change ID_STATUS and stamp DATE_CHANGE_STATUS,
 * while Print reloads the document, builds hierarchical totals and passes them with a
 * MakeKsSpravka check number to a FastReport template.
 */
using System;
using System.Windows.Forms;
using FastReport;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Globalization;
using System.Data.OleDb;

namespace RR
{
    //Справка КС-9 БА и ИФ
    public class Class_Spravka_9
    {

        public bool IsFullFill = false;

        /// <summary>
        /// Read sets this from its argument and forces it to true whenever the status is not 1;
        /// when it is true, Read takes no record lock.
        /// </summary>
        public bool flgOnlyView = false;

        /// <summary>
        /// -1 marks a document that is not stored yet: Write then inserts it and replaces this
        /// value with the new key. Any other value makes Write update the header row with that key.
        /// </summary>
        public int ID_SPRAVKA = -1;

        /// <summary>
        /// Year the document belongs to; it stays 0 until Read or the caller sets it, and Insert
        /// and Update write it back to the header.
        /// </summary>
        public int CURRENT_YEAR = 0;

        //Порядковый номер
        public int NUM_SPRAVKA;
        
        //Статус документа
        public int ID_STATUS;

        //Наименование
        public string NAME_STATUS;

        //Номер БП
        public int ID_BP;

        //Код ПБС
        public string CODE_GLAVA;

		//Код Управления
        public string CODE_DEP;

        //Наименование Управления
        public string NAME_DEP;

        //Дата формирования
        public DateTime DATE_CREATE;

        //Дата оформления справки
        public DateTime DATE_FORPRINT;

        //Дата последнего изменения статуса
        public Nullable<DateTime> DATE_CHANGE_STATUS;

        //ФИО сотрудника, создавшего документ
        public string FIO_EXECUTOR_CREATE;

        //Должность сотрудника, создавшего документ
        public string POST_EXECUTOR_CREATE;

        //Руководитель структурного подразделения 
        public string FIO_CHIEF;

        //Должность руководителя стурктурного подразделения
        public string POST_CHIEF;

        //Руководитель ПБС
        public string FIO_MAIN_CHIEF;

        //Должность руководителя ПБС
        public string POST_MAIN_CHIEF;

        //ФИО сотрудника, внесшего изменения
        public string FIO_EXECUTOR_CHANGE;

        //Должность сотрудника, внесшего изменения
        public string POST_EXECUTOR_CHANGE;

        //Вид изменения
        public string CODE_VIDIZM;

        //Наименование вида изменения
        public string NAME_VIDIZM;

        //Основание внесения изменений бюджетной росписи
        public string OSNOVANIE;

        //Дата основания
        public Nullable<DateTime> DATE_OSNOVANIE = null;
        
        //Номер основания
        public string NUM_OSNOVANIE;

        //Код причины внесения изменений
        public string CODE_QUESTION;

        //Наименование причины внесения изменений
        public string NAME_QUESTION;

        //Код доп.информации
        public string CODE_DOP_INFO;

        //Наименование доп.информации
        public string NAME_DOP_INFO;

        //Сумма БА текущий год
        public decimal BA_ITOGO_YEAR1;

        //Сумма БА окщирук год
        public decimal BA_ITOGO_YEAR2;

        //Сумма БА плановый год
        public decimal BA_ITOGO_YEAR3;

        //Сумма ЛБО текущий год
        public decimal LBO_ITOGO_YEAR1;

        //Сумма ЛБО окщирук год
        public decimal LBO_ITOGO_YEAR2;

        //Сумма ЛБО плановый год
        public decimal LBO_ITOGO_YEAR3;

        //Сумма ИФ текущий год
        public decimal IST_ITOGO_YEAR1;

        //Сумма ИФ окщирук год
        public decimal IST_ITOGO_YEAR2;

        //Сумма ИФ плановый год
        public decimal IST_ITOGO_YEAR3;

        //Комментраий
        public string COMMENT;

        /// <summary>
        /// Detail rows for the BA table. Each row's CODE_RAZDEL holds section and subsection joined
        /// into four characters, e.g. "01" and "02" give "0102", which InsertRows and Print split
        /// back with Substring(0, 2) and Substring(2, 2). Null or empty means the document has no
        /// BA rows.
        /// </summary>
        public List<Class_Spravka_Data_R> ListDataBA = null;
        
        /// <summary>
        /// Detail rows for the LBO table, with the same layout as ListDataBA plus a CODE_KOSGU that
        /// is stored on save and drives the KOSGU levels in Print.
        /// </summary>
        public List<Class_Spravka_Data_R> ListDataLBO = null;

        //Сформировано
        public void Conform(SpravkaConform_PodLica _pl)
        {
            // Moves the document only from status 1 to 2; from any other status the call does
            // nothing. The chief's name and post from _pl are stored together with the new status.
            if (ID_STATUS == 1)
            {
                // The field changes before the UPDATE runs, so if ExecuteNonQuery throws, the
                // object already reports status 2.
                ID_STATUS = 2;
                // Today's date goes in as a #-delimited literal in the en-US short pattern
                // (month/day/year), so the SQL text does not depend on the machine's culture.
                String STRSEL = "UPDATE SPRAVKA_9_INFO SET ID_STATUS =  2, " +
                                "DATE_CHANGE_STATUS = #" + DateTime.Now.ToString("d", CultureInfo.CreateSpecificCulture("en-US")) + "#, " +
                                "FIO_MAIN_CHIEF = ?, " +
                                "POST_MAIN_CHIEF = ? " +
                                "WHERE ID_SPRAVKA = " + ID_SPRAVKA.ToString();
                OleDbCommand _OleDb = new OleDbCommand(STRSEL,FStart.Gds._OleCon2007);
                // OleDb binds ? placeholders by position, so these two calls must stay in the same
                // order as FIO_MAIN_CHIEF and POST_MAIN_CHIEF in the statement.
                AddParam(_OleDb, _pl.FIO_MAIN_CHIEF);
                AddParam(_OleDb, _pl.POST_MAIN_CHIEF);
                _OleDb.ExecuteNonQuery();
            }
        }

        //На кодировании
        public void Unload()
        {
            // Moves the document only from status 2 to 3; any other status is left untouched both
            // in memory and in the table.
            if (ID_STATUS == 2)
            {
                ID_STATUS = 3;
                String STRSEL = "UPDATE SPRAVKA_9_INFO SET ID_STATUS =  3, " +
                                "DATE_CHANGE_STATUS = #" + DateTime.Now.ToString("d", CultureInfo.CreateSpecificCulture("en-US")) + "# " +
                                "WHERE ID_SPRAVKA = " + ID_SPRAVKA.ToString();
                OleDbCommand _OleDb = new OleDbCommand(STRSEL, FStart.Gds._OleCon2007);
                _OleDb.ExecuteNonQuery();
            }
        }

        //Подтверждена
        public void Confirm()
        {
            // Unlike Conform and Unload, this does not check the current status: status 4 is
            // written whatever ID_STATUS held. CheckStatus is the method in this class that reads
            // the stored status for such a check.
            ID_STATUS = 4;
            String STRSEL = "UPDATE SPRAVKA_9_INFO SET ID_STATUS =  " + ID_STATUS.ToString() + ", " +
                            "DATE_CHANGE_STATUS = #" + DateTime.Now.ToString("d", CultureInfo.CreateSpecificCulture("en-US")) + "# " +
                            "WHERE ID_SPRAVKA = " + ID_SPRAVKA.ToString();
            OleDbCommand _OleDb = new OleDbCommand(STRSEL, FStart.Gds._OleCon2007);
            _OleDb.ExecuteNonQuery();
        }

        //Внесена изменения
        public void Annual()
        {
            // Writes status 5 without checking the current status, in the same way as Confirm.
            ID_STATUS = 5;
            String STRSEL = "UPDATE SPRAVKA_9_INFO SET ID_STATUS =  " + ID_STATUS.ToString() + ", " +
                            "DATE_CHANGE_STATUS = #" + DateTime.Now.ToString("d", CultureInfo.CreateSpecificCulture("en-US")) + "# " +
                            "WHERE ID_SPRAVKA = " + ID_SPRAVKA.ToString();
            OleDbCommand _OleDb = new OleDbCommand(STRSEL, FStart.Gds._OleCon2007);
            _OleDb.ExecuteNonQuery();
        }

        //Вернуть
        public void Respond()
        {
            // Sends the document back to status 1 and blanks both signatures in the table. The
            // in-memory ID_STATUS and chief fields are not touched, so the object keeps showing
            // the old values until Read runs again.
            String STRSEL = "UPDATE SPRAVKA_9_INFO SET ID_STATUS =  1," +
                            "FIO_CHIEF = '', " +
                            "POST_CHIEF = '', " +
                            "FIO_MAIN_CHIEF = '', " +
                            "POST_MAIN_CHIEF = '', " +
                            "DATE_CHANGE_STATUS = #" + DateTime.Now.ToString("d", CultureInfo.CreateSpecificCulture("en-US")) + "# " +
                            "WHERE ID_SPRAVKA = " + ID_SPRAVKA.ToString();
            OleDbCommand _OleDb = new OleDbCommand(STRSEL, FStart.Gds._OleCon2007);
            _OleDb.ExecuteNonQuery();
        }

        //Удалить
        public bool Delete()
        {
            // The three deletes run one after another on the shared connection without a
            // transaction. Any exception returns false, and the deletes that already ran stay in
            // effect.
            try
            {
                String STRSEL = "Delete From SPRAVKA_9_INFO Where ID_SPRAVKA = " + ID_SPRAVKA;
                OleDbCommand _OleDb = new OleDbCommand(STRSEL,FStart.Gds._OleCon2007);
                _OleDb.ExecuteNonQuery();
                
                STRSEL = "Delete From SPRAVKA_9_ROW_BA Where ID_SPRAVKA = " + ID_SPRAVKA;
                _OleDb = new OleDbCommand(STRSEL, FStart.Gds._OleCon2007);
                _OleDb.ExecuteNonQuery();
                
                STRSEL = "Delete From SPRAVKA_9_ROW_LBO Where ID_SPRAVKA = " + ID_SPRAVKA;
                _OleDb = new OleDbCommand(STRSEL, FStart.Gds._OleCon2007);
                _OleDb.ExecuteNonQuery();
                return true;
            }
            catch
            {
                return false;
            }
        }

        //чтение
        public bool Read(Boolean aflgOnlyView)
        {
            // The caller's choice is stored first, and the header status checked below can still
            // raise it to true.
            flgOnlyView = aflgOnlyView;
            Boolean _IsFind = false;
            // Returns false before any query when another user holds the lock; IsLock has already
            // shown the message, and every field keeps its previous value.
            if (IsLock()) return _IsFind;
            // The left joins keep the header even when its status, department or change-type code
            // has no match in the lookup table; NAME_STATUS, NAME_DEP or NAME_VIDIZM then read as
            // empty strings.
            String STRSEL = "SELECT Head.NUM_SPRAVKA, Head.ID_STATUS, Head.CURRENT_YEAR, Head.CODE_GLAVA, Head.CODE_DEP, Head.DATE_FORPRINT, " +
                            "Head.DATE_CHANGE_STATUS, " +
                            "Head.FIO_EXECUTOR_CREATE, Head.POST_EXECUTOR_CREATE, " +
                            "Head.FIO_CHIEF, Head.POST_CHIEF, " +
                            "Head.FIO_MAIN_CHIEF, Head.POST_MAIN_CHIEF, " +
                            "Head.FIO_EXECUTOR_CHANGE, Head.POST_EXECUTOR_CHANGE, " +
                            "Head.OSNOVANIE, " +
                            "Head.CODE_VIDIZM, " +
                            "Head.DATE_OSNOVANIE, Head.NUM_OSNOVANIE, " +
                            "Head.BA_ITOGO_YEAR1, Head.BA_ITOGO_YEAR2, Head.BA_ITOGO_YEAR3, Head.LBO_ITOGO_YEAR1, Head.LBO_ITOGO_YEAR2, Head.LBO_ITOGO_YEAR3, " +
                            "SPR_STATUS_SPRAVKA.NAME_STATUS, " +
                            "KLK_DEP.F_NAME_DEP AS NAME_DEP, " +
                            "KLK_VIDIZM.F_NAME_VIDIZM AS NAME_VIDIZM " +
                            "FROM (((SPRAVKA_9_INFO AS Head " +
                            "LEFT JOIN SPR_STATUS_SPRAVKA ON Head.ID_STATUS = SPR_STATUS_SPRAVKA.ID_STATUS) " +
                            "LEFT JOIN KLK_DEP ON Head.CODE_DEP = KLK_DEP.CODE_DEP) " +
                            "LEFT JOIN KLK_VIDIZM ON Head.CODE_VIDIZM = KLK_VIDIZM.CODE_VIDIZM)";
            STRSEL += " WHERE Head.ID_SPRAVKA=" + ID_SPRAVKA.ToString();
            OleDbCommand _OleDb = new OleDbCommand(STRSEL, FStart.Gds._OleCon2007);
            OleDbDataReader _OleDr = _OleDb.ExecuteReader();
            // Only one header is expected, and if several rows matched, the values of the last one
            // read would remain. _IsFind becomes true only when at least one row came back, and it
            // gates loading the detail rows.
            if (_OleDr.HasRows)
            {
                while (_OleDr.Read())
                {
                    // Convert.ToInt16 limits the sequence number and the status to the Int16
                    // range; larger stored values throw OverflowException.
                    NUM_SPRAVKA = Convert.ToInt16(_OleDr["NUM_SPRAVKA"]);
                    ID_STATUS = Convert.ToInt16(_OleDr["ID_STATUS"]);
                    NAME_STATUS = _OleDr["NAME_STATUS"].ToString();
                    // Only a status-1 document can be edited; any other status forces view-only
                    // mode, which also keeps the lock at the end from being taken.
                    if (ID_STATUS != 1) flgOnlyView = true;
                    CODE_GLAVA = _OleDr["CODE_GLAVA"].ToString();
                    // Unboxing needs CURRENT_YEAR to come back as a 32-bit integer; any other
                    // stored type throws InvalidCastException.
                    CURRENT_YEAR = (Int32)_OleDr["CURRENT_YEAR"];
                    CODE_DEP = _OleDr["CODE_DEP"].ToString();
                    NAME_DEP = _OleDr["NAME_DEP"].ToString();
                    DATE_FORPRINT = (DateTime)_OleDr["DATE_FORPRINT"];
                    
                    FIO_EXECUTOR_CREATE = _OleDr["FIO_EXECUTOR_CREATE"].ToString();
                    POST_EXECUTOR_CREATE = _OleDr["POST_EXECUTOR_CREATE"].ToString();
                    FIO_CHIEF = _OleDr["FIO_CHIEF"].ToString();
                    POST_CHIEF = _OleDr["POST_CHIEF"].ToString();
                    FIO_MAIN_CHIEF = _OleDr["FIO_MAIN_CHIEF"].ToString();
                    POST_MAIN_CHIEF = _OleDr["POST_MAIN_CHIEF"].ToString();
                    FIO_EXECUTOR_CHANGE = _OleDr["FIO_EXECUTOR_CHANGE"].ToString();
                    POST_EXECUTOR_CHANGE = _OleDr["POST_EXECUTOR_CHANGE"].ToString();
                    CODE_VIDIZM = _OleDr["CODE_VIDIZM"].ToString();
                    NAME_VIDIZM = _OleDr["NAME_VIDIZM"].ToString();
                    OSNOVANIE = _OleDr["OSNOVANIE"].ToString();
                    // DBNull.ToString() gives an empty string, which is how a missing basis date
                    // is detected here before the cast.
                    if (_OleDr["DATE_OSNOVANIE"].ToString() != "") DATE_OSNOVANIE = (DateTime)_OleDr["DATE_OSNOVANIE"];
                    else DATE_OSNOVANIE = null;
                    NUM_OSNOVANIE = _OleDr["NUM_OSNOVANIE"].ToString();
                    
                    // Convert.ToDecimal throws on DBNull, so all six total columns must be filled
                    // in the header row for Read to succeed.
                    BA_ITOGO_YEAR1 = Convert.ToDecimal(_OleDr["BA_ITOGO_YEAR1"]);
                    BA_ITOGO_YEAR2 = Convert.ToDecimal(_OleDr["BA_ITOGO_YEAR2"]);
                    BA_ITOGO_YEAR3 = Convert.ToDecimal(_OleDr["BA_ITOGO_YEAR3"]);

                    LBO_ITOGO_YEAR1 = Convert.ToDecimal(_OleDr["LBO_ITOGO_YEAR1"]);
                    LBO_ITOGO_YEAR2 = Convert.ToDecimal(_OleDr["LBO_ITOGO_YEAR2"]);
                    LBO_ITOGO_YEAR3 = Convert.ToDecimal(_OleDr["LBO_ITOGO_YEAR3"]);
                    
                } _OleDr.Close(); _IsFind = true;
            }

            if (_IsFind)
            {

                //БА
                STRSEL = "SELECT * FROM SPRAVKA_9_ROW_BA WHERE ID_SPRAVKA = " + ID_SPRAVKA.ToString();
                _OleDb = new OleDbCommand(STRSEL, FStart.Gds._OleCon2007);
                _OleDr = _OleDb.ExecuteReader();
                // A new list is created only when rows exist; with no rows, ListDataBA keeps
                // whatever it held before, which is null on a fresh object.
                if (_OleDr.HasRows)
                {
                    ListDataBA = new List<Class_Spravka_Data_R>();
                    ListDataBA.Clear();
                    while (_OleDr.Read())
                    {
                        Class_Spravka_Data_R _Row = new Class_Spravka_Data_R();

                        _Row.ID_ROW = (Int32)_OleDr["ID_ROW"];
                        _Row.ID_SPRAVKA = (Int32)_OleDr["ID_SPRAVKA"];
                        _Row.CODE_GLAVA = _OleDr["CODE_GLAVA"].ToString();
                        _Row.CODE_KOSGU = _OleDr["CODE_KOSGU"].ToString();
                        // Section and subsection are joined into one four-character code, e.g.
                        // "01" and "02" give "0102"; InsertRows and Print split it back the same
                        // way.
                        _Row.CODE_RAZDEL = _OleDr["CODE_RAZDEL"].ToString()+ _OleDr["CODE_PODRAZDEL"].ToString();
                        _Row.CODE_STATIA = _OleDr["CODE_STATIA"].ToString();
                        _Row.CODE_VID = _OleDr["CODE_VID"].ToString();
                        _Row.COMMENT = _OleDr["COMMENT"].ToString();
                        _Row.SUM_YEAR1 = Convert.ToDecimal(_OleDr["SUM_YEAR1"]);
                        _Row.SUM_YEAR2 = Convert.ToDecimal(_OleDr["SUM_YEAR2"]);
                        _Row.SUM_YEAR3 = Convert.ToDecimal(_OleDr["SUM_YEAR3"]);
                        ListDataBA.Add(_Row);
                    }
                }
                _OleDr.Close();

                //ЛБО
                STRSEL = "SELECT * FROM SPRAVKA_9_ROW_LBO WHERE ID_SPRAVKA = " + ID_SPRAVKA.ToString();
                _OleDb = new OleDbCommand(STRSEL, FStart.Gds._OleCon2007);
                _OleDr = _OleDb.ExecuteReader();
                // Same loading as for BA, but from the LBO table, whose rows also carry the
                // CODE_KOSGU read below.
                if (_OleDr.HasRows)
                {
                    ListDataLBO = new List<Class_Spravka_Data_R>();
                    ListDataLBO.Clear();
                    while (_OleDr.Read())
                    {
                        Class_Spravka_Data_R _Row = new Class_Spravka_Data_R();

                        _Row.ID_ROW = (Int32)_OleDr["ID_ROW"];
                        _Row.ID_SPRAVKA = (Int32)_OleDr["ID_SPRAVKA"];
                        _Row.CODE_GLAVA = _OleDr["CODE_GLAVA"].ToString();
                        _Row.CODE_KOSGU = _OleDr["CODE_KOSGU"].ToString();
                        _Row.CODE_RAZDEL = _OleDr["CODE_RAZDEL"].ToString()+ _OleDr["CODE_PODRAZDEL"].ToString();
                        _Row.CODE_STATIA = _OleDr["CODE_STATIA"].ToString();
                        _Row.CODE_VID = _OleDr["CODE_VID"].ToString();
                        _Row.COMMENT = _OleDr["COMMENT"].ToString();
                        _Row.SUM_YEAR1 = Convert.ToDecimal(_OleDr["SUM_YEAR1"]);
                        _Row.SUM_YEAR2 = Convert.ToDecimal(_OleDr["SUM_YEAR2"]);
                        _Row.SUM_YEAR3 = Convert.ToDecimal(_OleDr["SUM_YEAR3"]);
                        ListDataLBO.Add(_Row);
                    }
                }
                _OleDr.Close();
            }
            // The lock is taken only for an editable status-1 document, so Print, which passes
            // true, never locks.
            if (ID_STATUS == 1 && !flgOnlyView) RecordLock(1);
            return _IsFind;
        }

        //Сохранить справку
        public bool Write()
        {
            // -1 means the document is not stored yet: Insert writes a new header and fills
            // ID_SPRAVKA. Otherwise Update rewrites the existing header.
            if (ID_SPRAVKA == -1)
            {
                if (Insert())
                {
                    // The lock is set for the current user before the rows are replaced. The
                    // header write and the row replacement are separate steps, so a failure in
                    // InsertRows rolls back only the row changes, and the header stays as already
                    // written.
                    RecordLock(1);
                    return InsertRows();
                }
                else return false;
            }
            else
            {
                if (Update())
                {
                    RecordLock(1);
                    return InsertRows();
                }
                else return false;
            }
        }

        //Внести новую справку в таблицу
        private bool Insert()
        {
            // DATE_OSNOVANIE is optional: a date becomes a #-delimited en-US literal, and no date
            // becomes the SQL keyword null placed straight into the statement.
            String FLD_DATE_OSNOVANIE = "";
            if (DATE_OSNOVANIE != null) FLD_DATE_OSNOVANIE = "#" + DATE_OSNOVANIE.Value.ToString("d", CultureInfo.CreateSpecificCulture("en-US")) + "#";
            else FLD_DATE_OSNOVANIE = "null";

            // The next sequence number is one more than the largest in the whole table, e.g. 41
            // gives 42. MAX over an empty table returns null, which reads as an empty string, so
            // the first document gets 1.
            String _str = "SELECT MAX(NUM_SPRAVKA) as ID_SPR FROM SPRAVKA_9_INFO";
            OleDbCommand _OleDb = new OleDbCommand(_str, FStart.Gds._OleCon2007);
            OleDbDataReader _OleDr = _OleDb.ExecuteReader();
            // Convert.ToInt16 keeps the number within the Int16 range; a larger maximum throws
            // OverflowException.
            while (_OleDr.Read()) { if (_OleDr["ID_SPR"].ToString() != "") NUM_SPRAVKA = Convert.ToInt16(_OleDr["ID_SPR"]) + 1; else NUM_SPRAVKA = 1; }
            _OleDr.Close();
            // VALUES mixes literals with placeholders: the status is always 1, DATE_CHANGE_STATUS
            // is null and the totals are inlined, with the current culture's comma replaced by a
            // point, so 1234,5 becomes 1234.5. The 13 ? placeholders are matched in order by the
            // 13 AddParam calls below.
            String STRSEL = "INSERT INTO SPRAVKA_9_INFO " +
                            "(NUM_SPRAVKA, ID_STATUS, CURRENT_YEAR, CODE_GLAVA, CODE_DEP, DATE_FORPRINT, DATE_CHANGE_STATUS, " +
                            "FIO_EXECUTOR_CREATE, POST_EXECUTOR_CREATE, " +
                            "FIO_CHIEF, POST_CHIEF, " +
                            "FIO_MAIN_CHIEF, POST_MAIN_CHIEF, " +
                            "FIO_EXECUTOR_CHANGE, POST_EXECUTOR_CHANGE, " +
                            "CODE_VIDIZM, " +
                            "OSNOVANIE, DATE_OSNOVANIE, NUM_OSNOVANIE, " +
                            "BA_ITOGO_YEAR1, BA_ITOGO_YEAR2, BA_ITOGO_YEAR3, LBO_ITOGO_YEAR1, LBO_ITOGO_YEAR2, LBO_ITOGO_YEAR3) " +
                            "VALUES (" + "" +
                                    NUM_SPRAVKA.ToString() + ",1," +
                                    "'" + CURRENT_YEAR.ToString() + "', " +
                                    "?, " +
                                    "?, " +
                                    "#" + DATE_FORPRINT.ToString("d", CultureInfo.CreateSpecificCulture("en-US")) + "#, " +
                                    "null, " +
                                    "?," +
                                          "?," +
                                    "?,?, " +
                                    "?, " +
                                    "?, " +
                                    "?, " +
                                    "?, " +
                                    "?, " +
                                    "?, " +
                                    FLD_DATE_OSNOVANIE + ", " +
                                    "?, " +
                                    BA_ITOGO_YEAR1.ToString().Replace(",", ".") + ", " + BA_ITOGO_YEAR2.ToString().Replace(",", ".") + ", " + BA_ITOGO_YEAR3.ToString().Replace(",", ".") + ", " +
                                    LBO_ITOGO_YEAR1.ToString().Replace(",", ".") + ", " + LBO_ITOGO_YEAR2.ToString().Replace(",", ".") + ", " + LBO_ITOGO_YEAR3.ToString().Replace(",", ".") + ")";

            _OleDb = new OleDbCommand(STRSEL, FStart.Gds._OleCon2007);
            // CODE_GLAVA is taken from FStart.GGlava, not from the CODE_GLAVA field, and both the
            // creator and the last changer are recorded as the current user from FStart.GUser.
            AddParam(_OleDb, FStart.GGlava._Code_Glava.ToString());
            AddParam(_OleDb, CODE_DEP);
            AddParam(_OleDb, FStart.GUser._Fio);
            AddParam(_OleDb, FStart.GUser._Dolg);
            AddParam(_OleDb, FIO_CHIEF);
            AddParam(_OleDb, POST_CHIEF);
            AddParam(_OleDb, FIO_MAIN_CHIEF);
            AddParam(_OleDb, POST_MAIN_CHIEF);
            AddParam(_OleDb, FStart.GUser._Fio);
            AddParam(_OleDb, FStart.GUser._Dolg);
            AddParam(_OleDb, CODE_VIDIZM);
            AddParam(_OleDb, OSNOVANIE);
            AddParam(_OleDb, NUM_OSNOVANIE);
            // ExecuteReader is used so that RecordsAffected can report whether the INSERT stored a
            // row; zero returns false with ID_SPRAVKA still -1.
            _OleDr = _OleDb.ExecuteReader();
            if (_OleDr.RecordsAffected == 0) { _OleDr.Close(); return false; }
            else
            {
                _OleDr.Close();
                // @@IDENTITY returns the last autonumber produced on this connection, so it has to
                // run right after the INSERT and on the same connection to return this document's
                // key.
                _str = "SELECT @@IDENTITY as ID_SPR";
                _OleDb = new OleDbCommand(_str, FStart.Gds._OleCon2007);
                _OleDr = _OleDb.ExecuteReader();
                // If this query returns no row, ID_SPRAVKA is set to -1, and the method still
                // returns true.
                if (_OleDr.Read()) ID_SPRAVKA = Convert.ToInt32(_OleDr["ID_SPR"]); else ID_SPRAVKA = -1;
                _OleDr.Close();
            }
            return true;
        }

        //Обновить справку
        private bool Update()
        {

            // The optional basis date is handled the same way as in Insert, as a literal or the
            // keyword null.
            String FLD_DATE_OSNOVANIE = "";
            if (DATE_OSNOVANIE != null) FLD_DATE_OSNOVANIE = "#" + DATE_OSNOVANIE.Value.ToString("d", CultureInfo.CreateSpecificCulture("en-US")) + "#";
            else FLD_DATE_OSNOVANIE = "null";

            // The key, CODE_GLAVA and the creator columns stay unchanged. ID_STATUS and
            // NUM_SPRAVKA are written back from the fields, and the current user from FStart.GUser
            // becomes the last changer. The ten ? placeholders match the ten AddParam calls in
            // order.
            String STRSEL = "UPDATE SPRAVKA_9_INFO SET " +
                            "NUM_SPRAVKA = '" + NUM_SPRAVKA + "', " +
                            "ID_STATUS = " + ID_STATUS + ", " +
                            "CURRENT_YEAR = " + CURRENT_YEAR + ", " +
                            "CODE_DEP = ?, " +
                            "DATE_FORPRINT = #" + DATE_FORPRINT.ToString("d", CultureInfo.CreateSpecificCulture("en-US")) + "#, " +
                            "FIO_CHIEF = ?, " +
                            "POST_CHIEF = ?, " +
                            "FIO_MAIN_CHIEF = ?, " +
                            "POST_MAIN_CHIEF = ?, " +
                            "FIO_EXECUTOR_CHANGE = ?, " +
                            "POST_EXECUTOR_CHANGE = ?, " +
                            "CODE_VIDIZM = ?, " +
                            "OSNOVANIE = ?, " +
                            "DATE_OSNOVANIE = " + FLD_DATE_OSNOVANIE + ", " +
                            "NUM_OSNOVANIE = ?, " +
                            "BA_ITOGO_YEAR1 = " + BA_ITOGO_YEAR1.ToString().Replace(",", ".") + ", " +
                              "BA_ITOGO_YEAR2 = " + BA_ITOGO_YEAR2.ToString().Replace(",", ".") + ", " +
                              "BA_ITOGO_YEAR3 = " + BA_ITOGO_YEAR3.ToString().Replace(",", ".") + ", " +
                              "LBO_ITOGO_YEAR1 = " + LBO_ITOGO_YEAR1.ToString().Replace(",", ".") + ", " +
                              "LBO_ITOGO_YEAR2 = " + LBO_ITOGO_YEAR2.ToString().Replace(",", ".") + ", " +
                              "LBO_ITOGO_YEAR3 = " + LBO_ITOGO_YEAR3.ToString().Replace(",", ".") + " " +
                            "WHERE ID_SPRAVKA = " + ID_SPRAVKA;
            OleDbCommand _OleDb = new OleDbCommand(STRSEL, FStart.Gds._OleCon2007);
            AddParam(_OleDb, CODE_DEP);
            AddParam(_OleDb, FIO_CHIEF);
            AddParam(_OleDb, POST_CHIEF);
            AddParam(_OleDb, FIO_MAIN_CHIEF);
            AddParam(_OleDb, POST_MAIN_CHIEF);
            AddParam(_OleDb, FStart.GUser._Fio);
            AddParam(_OleDb, FStart.GUser._Dolg);
            AddParam(_OleDb, CODE_VIDIZM);
            AddParam(_OleDb, OSNOVANIE);
            AddParam(_OleDb, NUM_OSNOVANIE);
            OleDbDataReader _OleDr = _OleDb.ExecuteReader();
            // Zero affected rows, for instance when no header has this ID_SPRAVKA, makes the
            // method return false, and Write then skips the lock and the rows.
            if (_OleDr.RecordsAffected == 0) { _OleDr.Close(); return false; } else { _OleDr.Close(); return true; }
        }

        /// <summary>
        /// Replaces every BA and LBO row of the document with the contents of ListDataBA and
        /// ListDataLBO inside one transaction: each table is cleared for ID_SPRAVKA, then each list
        /// entry is inserted. Any exception, such as a CODE_RAZDEL shorter than four characters
        /// making Substring throw, rolls back all row changes and returns false. A null or empty
        /// list leaves that table empty for this document.
        /// </summary>
        private bool InsertRows()
        {
            Boolean _IsFind = false;
            OleDbTransaction _tr = null;
            try
            {
                // Every command below receives _tr; while a local transaction is open on the
                // connection, an OleDbCommand without it throws InvalidOperationException.
                _tr = FStart.Gds._OleCon2007.BeginTransaction();

                //УДАЛЕНИЕ СТРОКИ БА

                String STRSEL = "DELETE FROM SPRAVKA_9_ROW_BA WHERE ID_SPRAVKA = " + ID_SPRAVKA;
                OleDbCommand _OleDb = new OleDbCommand(STRSEL, FStart.Gds._OleCon2007, _tr);
                // The old rows are deleted first, so saving the same list twice leaves one copy of
                // each row, not two.
                _OleDb.ExecuteNonQuery();

                // Строки БА

                if (ListDataBA != null && ListDataBA.Count > 0)
                {
                    foreach (Class_Spravka_Data_R _Row in ListDataBA)
                    {
                        Class_Spravka_Data_R _dr = _Row;
                        // Splits the four-character code built in Read, e.g. "0102" into section
                        // "01" and subsection "02".
                        String _razdel = _dr.CODE_RAZDEL.Substring(0, 2);
                        String _podrazdel = _dr.CODE_RAZDEL.Substring(2, 2);
                        // BA rows store CODE_KOSGU as an empty string literal, so five
                        // placeholders come before COMMENT, and the six AddParam calls follow that
                        // order.
                        STRSEL = "INSERT INTO SPRAVKA_9_ROW_BA " +
                                 "(ID_SPRAVKA, CODE_GLAVA, CODE_RAZDEL, CODE_PODRAZDEL, CODE_STATIA, CODE_VID, CODE_KOSGU, SUM_YEAR1, SUM_YEAR2, SUM_YEAR3, COMMENT) VALUES (" +
                                 ID_SPRAVKA + "," +
                                  "?," +
                                  "?," +
                                  "?," +
                                  "?," +
                                  "?,''," +
                                  _dr.SUM_YEAR1.ToString().Replace(",", ".") + "," +
                                  _dr.SUM_YEAR2.ToString().Replace(",", ".") + "," +
                                  _dr.SUM_YEAR3.ToString().Replace(",", ".") + "," +
                                  "?)";
                        _OleDb = new OleDbCommand(STRSEL, FStart.Gds._OleCon2007, _tr);   
                        AddParam(_OleDb, _dr.CODE_GLAVA);
                        AddParam(_OleDb, _razdel);
                        AddParam(_OleDb, _podrazdel);
                        AddParam(_OleDb, _dr.CODE_STATIA);
                        AddParam(_OleDb, _dr.CODE_VID);
                        AddParam(_OleDb, _dr.COMMENT);
                        _OleDb.ExecuteNonQuery();
                    }
                }

                //УДАЛЕНИЕ СТРОКИ ЛБО

                STRSEL = "DELETE FROM SPRAVKA_9_ROW_LBO WHERE ID_SPRAVKA = " + ID_SPRAVKA;
                // This table is cleared even when ListDataLBO is empty, so saving with no LBO rows
                // removes the stored ones.
                _OleDb = new OleDbCommand(STRSEL, FStart.Gds._OleCon2007, _tr);
                _OleDb.ExecuteNonQuery();
                // Строки ЛБО
                if (ListDataLBO != null && ListDataLBO.Count > 0)
                {
                    foreach (Class_Spravka_Data_R _Row in ListDataLBO)
                    {
                        Class_Spravka_Data_R _dr = _Row;
                        String _razdel = _dr.CODE_RAZDEL.Substring(0, 2);
                        String _podrazdel = _dr.CODE_RAZDEL.Substring(2, 2);
                        // LBO rows bind CODE_KOSGU as a parameter, which gives seven placeholders,
                        // matched in order by the seven AddParam calls.
                        STRSEL = "INSERT INTO SPRAVKA_9_ROW_LBO ("+
                                 "ID_SPRAVKA, CODE_GLAVA, CODE_RAZDEL, CODE_PODRAZDEL, CODE_STATIA, CODE_VID, CODE_KOSGU, SUM_YEAR1, SUM_YEAR2, SUM_YEAR3, COMMENT) VALUES (" +
                                 ID_SPRAVKA + "," +
                                  "?," +
                                  "?," +
                                  "?," +
                                  "?," +
                                  "?," +
                                  "?," +
                                  _dr.SUM_YEAR1.ToString().Replace(",", ".") + "," +
                                  _dr.SUM_YEAR2.ToString().Replace(",", ".") + "," +
                                  _dr.SUM_YEAR3.ToString().Replace(",", ".")+ "," +
                                  "?)";
                        _OleDb = new OleDbCommand(STRSEL, FStart.Gds._OleCon2007, _tr);
                        AddParam(_OleDb, _dr.CODE_GLAVA);
                        AddParam(_OleDb, _razdel);
                        AddParam(_OleDb, _podrazdel);
                        AddParam(_OleDb, _dr.CODE_STATIA);
                        AddParam(_OleDb, _dr.CODE_VID);
                        AddParam(_OleDb, _dr.CODE_KOSGU);
                        AddParam(_OleDb, _dr.COMMENT);
                        _OleDb.ExecuteNonQuery();
                    }
                }
                // The commit makes the deletes and inserts of both tables take effect together.
                _tr.Commit();
                _IsFind = true;
            }
            catch
            {
                // _tr is null only when BeginTransaction itself failed, and then there is nothing
                // to roll back.
                if (_tr != null) _tr.Rollback();
                _IsFind = false;
            }
            return _IsFind;
        }

        /// <summary>
        /// Builds a check number from the stored rows, not from the in-memory fields. Header
        /// values, BA sums grouped by section, subsection, article and type, and LBO sums grouped
        /// by those codes plus KOSGU are joined into one string in a fixed order. The string is
        /// passed to Class_CRC16.CalcCRC16, so any change to a stored value, the grouping or the
        /// ordering changes the result.
        /// </summary>
        public int MakeKsSpravka()
        {
            String str = "";
            // головная часть
            String STRSEL = "SELECT * FROM SPRAVKA_9_INFO WHERE ID_SPRAVKA = " + ID_SPRAVKA.ToString();
            OleDbCommand _OleDb = new OleDbCommand(STRSEL, FStart.Gds._OleCon2007);
            OleDbDataReader _OleDr = _OleDb.ExecuteReader();
            while (_OleDr.Read())
            {
                str = _OleDr["CODE_GLAVA"].ToString();
                // Dates use the fixed yyyy-MM-dd pattern so they do not depend on the culture; a
                // missing basis date adds nothing to the string.
                str += ((DateTime)_OleDr["DATE_FORPRINT"]).ToString("yyyy-MM-dd");
                str += _OleDr["CURRENT_YEAR"].ToString();
                str += _OleDr["NUM_SPRAVKA"].ToString();
                str += _OleDr["CODE_DEP"].ToString();
                str += _OleDr["CODE_VIDIZM"].ToString();
                str += _OleDr["OSNOVANIE"].ToString();
                if (_OleDr["DATE_OSNOVANIE"].ToString() != "") str+= ((DateTime)_OleDr["DATE_OSNOVANIE"]).ToString("yyyy-MM-dd");
                str+= _OleDr["NUM_OSNOVANIE"].ToString();
            } _OleDr.Close();

            // БА
            STRSEL = "SELECT CODE_RAZDEL, CODE_PODRAZDEL, CODE_STATIA, CODE_VID, SUM(SUM_YEAR1) AS SUM_YEAR1, SUM(SUM_YEAR2) AS SUM_YEAR2, SUM(SUM_YEAR3) AS SUM_YEAR3 ";
            STRSEL += "FROM SPRAVKA_9_ROW_BA WHERE ID_SPRAVKA = " + ID_SPRAVKA.ToString();
            // GROUP BY merges rows that share the same codes, and ORDER BY fixes their sequence,
            // so the string does not depend on the order in which rows were entered.
            STRSEL += " GROUP BY CODE_RAZDEL, CODE_PODRAZDEL, CODE_STATIA, CODE_VID";
            STRSEL += " ORDER BY CODE_RAZDEL, CODE_PODRAZDEL, CODE_STATIA, CODE_VID";
            _OleDb = new OleDbCommand(STRSEL, FStart.Gds._OleCon2007);
            _OleDr = _OleDb.ExecuteReader();
            if (_OleDr.HasRows)
            {
                while (_OleDr.Read())
                {
                    str += _OleDr["CODE_RAZDEL"].ToString() + _OleDr["CODE_PODRAZDEL"].ToString();
                    str += _OleDr["CODE_STATIA"].ToString();
                    str += _OleDr["CODE_VID"].ToString();
                    // Sums are multiplied by 10 and formatted with the current culture, so the
                    // text also depends on the decimal scale returned and on the culture's
                    // separator; e.g. 12.5 becomes 125.0 under a culture that uses a point.
                    str += (Convert.ToDecimal(_OleDr["SUM_YEAR1"]) * 10).ToString();
                    str += (Convert.ToDecimal(_OleDr["SUM_YEAR2"]) * 10).ToString();
                    str += (Convert.ToDecimal(_OleDr["SUM_YEAR3"]) * 10).ToString();
                }
            }_OleDr.Close();

            // ЛБО
            STRSEL = "SELECT CODE_RAZDEL, CODE_PODRAZDEL, CODE_STATIA, CODE_VID, CODE_KOSGU, SUM(SUM_YEAR1) AS SUM_YEAR1, SUM(SUM_YEAR2) AS SUM_YEAR2, SUM(SUM_YEAR3) AS SUM_YEAR3 ";
            STRSEL += "FROM SPRAVKA_9_ROW_LBO WHERE ID_SPRAVKA = " + ID_SPRAVKA.ToString();
            STRSEL += " GROUP BY CODE_RAZDEL, CODE_PODRAZDEL, CODE_STATIA, CODE_VID, CODE_KOSGU";
            STRSEL += " ORDER BY CODE_RAZDEL, CODE_PODRAZDEL, CODE_STATIA, CODE_VID, CODE_KOSGU";
            _OleDb = new OleDbCommand(STRSEL, FStart.Gds._OleCon2007);
            _OleDr = _OleDb.ExecuteReader();
            if (_OleDr.HasRows)
            {
                while (_OleDr.Read())
                {
                    // Each LBO group also includes the KOSGU code, so rows that differ only in
                    // KOSGU stay separate in the string.
                    str += _OleDr["CODE_RAZDEL"].ToString() + _OleDr["CODE_PODRAZDEL"].ToString();
                    str += _OleDr["CODE_STATIA"].ToString();
                    str += _OleDr["CODE_VID"].ToString();
                    str += _OleDr["CODE_KOSGU"].ToString();
                    str += (Convert.ToDecimal(_OleDr["SUM_YEAR1"]) * 10).ToString();
                    str += (Convert.ToDecimal(_OleDr["SUM_YEAR2"]) * 10).ToString();
                    str += (Convert.ToDecimal(_OleDr["SUM_YEAR3"]) * 10).ToString();
                }
            }_OleDr.Close();
            return Class_CRC16.CalcCRC16(str);
        }

        /// <summary>
        /// Reloads the document in view-only mode and builds two tables of hierarchical totals from
        /// ListDataBA and ListDataLBO. It picks a FastReport template by which lists have rows,
        /// binds the tables and parameters, and shows the report. Nothing is shown when Read fails
        /// or both lists are empty.
        /// </summary>
        public void Print()
        {
            Report _Rep = new Report();

            
            // Read(true) refreshes every field from the table and never takes the record lock;
            // when another user holds the lock or the document is not found, nothing is printed.
            if (!Read(true)) return;

            // 0 means no rows, 1 means BA rows only, and 2 means LBO rows are present, with or
            // without BA rows; the value selects the template below.
            Int32 _table = 0;

            String _str;
            OleDbCommand _OleDb;
            OleDbDataReader _OleDr;

            // The columns are created without a type, so they hold strings, and the sums are added
            // already formatted.
            DataTable _table0 = new DataTable("BA");
            _table0.Columns.Add(new DataColumn("NAME"));
            _table0.Columns.Add(new DataColumn("CODE_RAZDEL"));
            _table0.Columns.Add(new DataColumn("CODE_PODRAZDEL"));
            _table0.Columns.Add(new DataColumn("CODE_STATIA"));
            _table0.Columns.Add(new DataColumn("CODE_VID"));
            _table0.Columns.Add(new DataColumn("SUM_YEAR1"));
            _table0.Columns.Add(new DataColumn("SUM_YEAR2"));
            _table0.Columns.Add(new DataColumn("SUM_YEAR3"));
            // Each entry adds its sums to up to five rows: a grand total with CODE_RAZDEL "00",
            // its section, its subsection, its CODE_STATIA and its CODE_VID. For example, entries
            // 0102/A/X with 10 and 0102/A/Y with 5 give 00=15, 01=15, 0102=15, A=15, X=10 and Y=5.
            List<dataR_Print> _list = new List<dataR_Print>();

            //БА
            if (ListDataBA != null && ListDataBA.Count > 0)
            {
                _table = 1;
                foreach (Class_Spravka_Data_R _ba in ListDataBA)
                {
                    // A single unnamed grand-total row collects the sums of every entry.
                    Int32 _index = _list.FindIndex(c => c.CODE_RAZDEL == "00");
                    if (_index != -1)
                    {
                        _list[_index].SUM_YEAR1 += _ba.SUM_YEAR1;
                        _list[_index].SUM_YEAR2 += _ba.SUM_YEAR2;
                        _list[_index].SUM_YEAR3 += _ba.SUM_YEAR3;
                    }
                    else 
                    { 
                        dataR_Print dr = new dataR_Print(); 
                        dr.CODE_RAZDEL = "00";
                        dr.CODE_PODRAZDEL = "";
                        dr.CODE_STATIA = "";
                        dr.CODE_VID = "";
                        dr.NAME = "";
                        dr.SUM_YEAR1 = _ba.SUM_YEAR1;
                        dr.SUM_YEAR2 = _ba.SUM_YEAR2;
                        dr.SUM_YEAR3 = _ba.SUM_YEAR3;
                        _list.Add(dr);
                    }

                    // Matching on CODE_RAZDEL alone finds the section row because, for each
                    // section, that row is added before any deeper row with the same code, and
                    // FindIndex returns the first match. The deeper lookups below rely on the same
                    // order of insertion.
                    _index = _list.FindIndex(c => c.CODE_RAZDEL == _ba.CODE_RAZDEL.Substring(0, 2));
                    if (_index != -1)
                    {
                        _list[_index].SUM_YEAR1 += _ba.SUM_YEAR1;
                        _list[_index].SUM_YEAR2 += _ba.SUM_YEAR2;
                        _list[_index].SUM_YEAR3 += _ba.SUM_YEAR3;
                    }
                    else
                    {
                        dataR_Print dr = new dataR_Print();
                        dr.CODE_RAZDEL = _ba.CODE_RAZDEL.Substring(0, 2);
                        dr.CODE_PODRAZDEL = "";
                        dr.CODE_STATIA = "";
                        dr.CODE_VID = "";

                        _str = "SELECT F_NAME_RAZDEL FROM KLK_RAZDEL WHERE CODE_RAZDEL = ?";
                        _OleDb = new OleDbCommand(_str, FStart.Gds._OleCon2007);
                        // The section name is looked up under the section code padded with "00",
                        // e.g. "0102" is looked up as "0100". With no match, NAME stays empty.
                        AddParam(_OleDb, _ba.CODE_RAZDEL.Substring(0, 2) + "00");
                        _OleDr = _OleDb.ExecuteReader();
                        if (_OleDr.HasRows) while (_OleDr.Read()) { dr.NAME = _OleDr["F_NAME_RAZDEL"].ToString(); } else dr.NAME = "";
                        _OleDr.Close();

                        dr.SUM_YEAR1 = _ba.SUM_YEAR1;
                        dr.SUM_YEAR2 = _ba.SUM_YEAR2;
                        dr.SUM_YEAR3 = _ba.SUM_YEAR3;
                        _list.Add(dr);
                    }

                    _index = _list.FindIndex(c => c.CODE_RAZDEL + c.CODE_PODRAZDEL == _ba.CODE_RAZDEL);
                    if (_index != -1)
                    {
                        _list[_index].SUM_YEAR1 += _ba.SUM_YEAR1;
                        _list[_index].SUM_YEAR2 += _ba.SUM_YEAR2;
                        _list[_index].SUM_YEAR3 += _ba.SUM_YEAR3;
                    }
                    else
                    {
                        dataR_Print dr = new dataR_Print();
                        dr.CODE_RAZDEL = _ba.CODE_RAZDEL.Substring(0, 2);
                        dr.CODE_PODRAZDEL = _ba.CODE_RAZDEL.Substring(2, 2);
                        dr.CODE_STATIA = "";
                        dr.CODE_VID = "";

                        _str = "SELECT F_NAME_RAZDEL FROM KLK_RAZDEL WHERE CODE_RAZDEL = ?";
                        _OleDb = new OleDbCommand(_str, FStart.Gds._OleCon2007);
                        // The subsection name is looked up under the full four-character code in
                        // the same KLK_RAZDEL table.
                        AddParam(_OleDb, _ba.CODE_RAZDEL);
                        _OleDr = _OleDb.ExecuteReader();
                        if (_OleDr.HasRows) while (_OleDr.Read()) { dr.NAME = _OleDr["F_NAME_RAZDEL"].ToString(); } else dr.NAME = "";
                        _OleDr.Close();

                        dr.SUM_YEAR1 = _ba.SUM_YEAR1;
                        dr.SUM_YEAR2 = _ba.SUM_YEAR2;
                        dr.SUM_YEAR3 = _ba.SUM_YEAR3;
                        _list.Add(dr);
                    }

                    _index = _list.FindIndex(c => c.CODE_RAZDEL + c.CODE_PODRAZDEL == _ba.CODE_RAZDEL && c.CODE_STATIA == _ba.CODE_STATIA);
                    if (_index != -1)
                    {
                        _list[_index].SUM_YEAR1 += _ba.SUM_YEAR1;
                        _list[_index].SUM_YEAR2 += _ba.SUM_YEAR2;
                        _list[_index].SUM_YEAR3 += _ba.SUM_YEAR3;
                    }
                    else
                    {
                        dataR_Print dr = new dataR_Print();
                        dr.CODE_RAZDEL = _ba.CODE_RAZDEL.Substring(0, 2);
                        dr.CODE_PODRAZDEL = _ba.CODE_RAZDEL.Substring(2, 2);
                        dr.CODE_STATIA = _ba.CODE_STATIA;
                        dr.CODE_VID = "";

                        // Article and type names come from KLK_STATIA and KLK_VID by their own
                        // code alone, without the section.
                        _str = "SELECT F_NAME_STATIA FROM KLK_STATIA WHERE CODE_STATIA = ?";
                        _OleDb = new OleDbCommand(_str, FStart.Gds._OleCon2007);
                        AddParam(_OleDb, _ba.CODE_STATIA);
                        _OleDr = _OleDb.ExecuteReader();
                        if (_OleDr.HasRows) while (_OleDr.Read()) { dr.NAME = _OleDr["F_NAME_STATIA"].ToString(); } else dr.NAME = "";
                        _OleDr.Close();

                        dr.SUM_YEAR1 = _ba.SUM_YEAR1;
                        dr.SUM_YEAR2 = _ba.SUM_YEAR2;
                        dr.SUM_YEAR3 = _ba.SUM_YEAR3;
                        _list.Add(dr);
                    }

                    _index = _list.FindIndex(c => c.CODE_RAZDEL + c.CODE_PODRAZDEL == _ba.CODE_RAZDEL && c.CODE_STATIA == _ba.CODE_STATIA && c.CODE_VID == _ba.CODE_VID);
                    if (_index != -1)
                    {
                        _list[_index].SUM_YEAR1 += _ba.SUM_YEAR1;
                        _list[_index].SUM_YEAR2 += _ba.SUM_YEAR2;
                        _list[_index].SUM_YEAR3 += _ba.SUM_YEAR3;
                    }
                    else
                    {
                        dataR_Print dr = new dataR_Print();
                        dr.CODE_RAZDEL = _ba.CODE_RAZDEL.Substring(0, 2);
                        dr.CODE_PODRAZDEL = _ba.CODE_RAZDEL.Substring(2, 2);
                        dr.CODE_STATIA = _ba.CODE_STATIA;
                        dr.CODE_VID = _ba.CODE_VID;

                        _str = "SELECT F_NAME_VID FROM KLK_VID WHERE CODE_VID = ?";
                        _OleDb = new OleDbCommand(_str, FStart.Gds._OleCon2007);
                        AddParam(_OleDb, _ba.CODE_VID);
                        _OleDr = _OleDb.ExecuteReader();
                        if (_OleDr.HasRows) while (_OleDr.Read()) { dr.NAME = _OleDr["F_NAME_VID"].ToString(); } else dr.NAME = "";
                        _OleDr.Close();

                        dr.SUM_YEAR1 = _ba.SUM_YEAR1;
                        dr.SUM_YEAR2 = _ba.SUM_YEAR2;
                        dr.SUM_YEAR3 = _ba.SUM_YEAR3;
                        _list.Add(dr);
                    }
                }
                // Each OrderBy replaces the previous primary key, and since LINQ's OrderBy is
                // stable, the earlier keys only break ties. The effective order is the full
                // concatenated code, where a prefix sorts before its extensions, e.g. "00", "01",
                // "0102", "0102A", "0102AX", so each total comes before its parts.
                _list = _list.OrderBy(c => c.CODE_RAZDEL).
                             OrderBy(c => c.CODE_RAZDEL + c.CODE_PODRAZDEL).
                             OrderBy(c => c.CODE_RAZDEL + c.CODE_PODRAZDEL + c.CODE_STATIA).
                             OrderBy(c => c.CODE_RAZDEL + c.CODE_PODRAZDEL + c.CODE_STATIA+ c.CODE_VID).ToList();
                _table0.Rows.Clear();
                foreach (dataR_Print _rep in _list)
                {
                    dataR_Print lv = _rep;
                    DataRow _row = _table0.NewRow();
                    // Sums are formatted with "#,##0.0", rounded to one decimal with the current
                    // culture's group separator, e.g. 1234.56 gives 1,234.6 under en-US.
                    _row.ItemArray = new Object[]{ 
                                                  lv.NAME, 
                                                  lv.CODE_RAZDEL,
									              lv.CODE_PODRAZDEL, 
                                                  lv.CODE_STATIA, 
                                                  lv.CODE_VID,
                                                  lv.SUM_YEAR1.ToString("#,##0.0"),
                                                  lv.SUM_YEAR2.ToString("#,##0.0"),
                                                  lv.SUM_YEAR3.ToString("#,##0.0")};

                    _table0.Rows.Add(_row);
                }
                
            }



            DataTable _table1 = new DataTable("LBO");
            _table1.Columns.Add(new DataColumn("NAME"));
            _table1.Columns.Add(new DataColumn("CODE_RAZDEL"));
            _table1.Columns.Add(new DataColumn("CODE_PODRAZDEL"));
            _table1.Columns.Add(new DataColumn("CODE_STATIA"));
            _table1.Columns.Add(new DataColumn("CODE_VID"));
            _table1.Columns.Add(new DataColumn("CODE_KOSGU"));
            _table1.Columns.Add(new DataColumn("SUM_YEAR1"));
            _table1.Columns.Add(new DataColumn("SUM_YEAR2"));
            _table1.Columns.Add(new DataColumn("SUM_YEAR3"));
            
            // The same list variable is reused for LBO and starts empty, so BA totals never mix
            // into it.
            _list = new List<dataR_Print>();

            if (ListDataLBO != null && ListDataLBO.Count > 0)
            {
                _table = 2;
                foreach (Class_Spravka_Data_R _lbo in ListDataLBO)
                {

                    // LBO entries build the same five levels as BA, then add a KOSGU row and the
                    // rows of its parent KOSGU codes below it.
                    Int32 _index = _list.FindIndex(c => c.CODE_RAZDEL == "00");
                    if (_index != -1)
                    {
                        _list[_index].SUM_YEAR1 += _lbo.SUM_YEAR1;
                        _list[_index].SUM_YEAR2 += _lbo.SUM_YEAR2;
                        _list[_index].SUM_YEAR3 += _lbo.SUM_YEAR3;
                    }
                    else
                    {
                        dataR_Print dr = new dataR_Print();
                        dr.CODE_RAZDEL = "00";
                        dr.CODE_PODRAZDEL = "";
                        dr.CODE_STATIA = "";
                        dr.CODE_VID = "";
                        dr.NAME = "";

                        dr.SUM_YEAR1 = _lbo.SUM_YEAR1;
                        dr.SUM_YEAR2 = _lbo.SUM_YEAR2;
                        dr.SUM_YEAR3 = _lbo.SUM_YEAR3;
                        _list.Add(dr);
                    }


                    _index = _list.FindIndex(c => c.CODE_RAZDEL == _lbo.CODE_RAZDEL.Substring(0, 2));
                    if (_index != -1)
                    {
                        _list[_index].SUM_YEAR1 += _lbo.SUM_YEAR1;
                        _list[_index].SUM_YEAR2 += _lbo.SUM_YEAR2;
                        _list[_index].SUM_YEAR3 += _lbo.SUM_YEAR3;
                    }
                    else
                    {
                        dataR_Print dr = new dataR_Print();
                        dr.CODE_RAZDEL = _lbo.CODE_RAZDEL.Substring(0, 2);
                        dr.CODE_PODRAZDEL = "";
                        dr.CODE_STATIA = "";
                        dr.CODE_VID = "";
                        // An empty CODE_KOSGU on the coarser levels keeps them ahead of the KOSGU
                        // rows in the final ordering and out of the KOSGU parent match below.
                        dr.CODE_KOSGU = "";

                        _str = "SELECT F_NAME_RAZDEL FROM KLK_RAZDEL WHERE CODE_RAZDEL = ?";
                        _OleDb = new OleDbCommand(_str, FStart.Gds._OleCon2007);
                        AddParam(_OleDb, _lbo.CODE_RAZDEL.Substring(0, 2) + "00");
                        _OleDr = _OleDb.ExecuteReader();
                        if (_OleDr.HasRows) while (_OleDr.Read()) { dr.NAME = _OleDr["F_NAME_RAZDEL"].ToString(); } else dr.NAME = "";
                        _OleDr.Close();

                        dr.SUM_YEAR1 = _lbo.SUM_YEAR1;
                        dr.SUM_YEAR2 = _lbo.SUM_YEAR2;
                        dr.SUM_YEAR3 = _lbo.SUM_YEAR3;
                        _list.Add(dr);
                    }

                    _index = _list.FindIndex(c => c.CODE_RAZDEL + c.CODE_PODRAZDEL == _lbo.CODE_RAZDEL);
                    if (_index != -1)
                    {
                        _list[_index].SUM_YEAR1 += _lbo.SUM_YEAR1;
                        _list[_index].SUM_YEAR2 += _lbo.SUM_YEAR2;
                        _list[_index].SUM_YEAR3 += _lbo.SUM_YEAR3;
                    }
                    else
                    {
                        dataR_Print dr = new dataR_Print();
                        dr.CODE_RAZDEL = _lbo.CODE_RAZDEL.Substring(0, 2);
                        dr.CODE_PODRAZDEL = _lbo.CODE_RAZDEL.Substring(2, 2);
                        dr.CODE_STATIA = "";
                        dr.CODE_VID = "";
                        dr.CODE_KOSGU = "";

                        _str = "SELECT F_NAME_RAZDEL FROM KLK_RAZDEL WHERE CODE_RAZDEL = ?";
                        _OleDb = new OleDbCommand(_str, FStart.Gds._OleCon2007);
                        AddParam(_OleDb, _lbo.CODE_RAZDEL);
                        _OleDr = _OleDb.ExecuteReader();
                        if (_OleDr.HasRows) while (_OleDr.Read()) { dr.NAME = _OleDr["F_NAME_RAZDEL"].ToString(); } else dr.NAME = "";
                        _OleDr.Close();

                        dr.SUM_YEAR1 = _lbo.SUM_YEAR1;
                        dr.SUM_YEAR2 = _lbo.SUM_YEAR2;
                        dr.SUM_YEAR3 = _lbo.SUM_YEAR3;
                        _list.Add(dr);
                    }

                    _index = _list.FindIndex(c => c.CODE_RAZDEL + c.CODE_PODRAZDEL == _lbo.CODE_RAZDEL && c.CODE_STATIA == _lbo.CODE_STATIA);
                    if (_index != -1)
                    {
                        _list[_index].SUM_YEAR1 += _lbo.SUM_YEAR1;
                        _list[_index].SUM_YEAR2 += _lbo.SUM_YEAR2;
                        _list[_index].SUM_YEAR3 += _lbo.SUM_YEAR3;
                    }
                    else
                    {
                        dataR_Print dr = new dataR_Print();
                        dr.CODE_RAZDEL = _lbo.CODE_RAZDEL.Substring(0, 2);
                        dr.CODE_PODRAZDEL = _lbo.CODE_RAZDEL.Substring(2, 2);
                        dr.CODE_STATIA = _lbo.CODE_STATIA;
                        dr.CODE_VID = "";
                        dr.CODE_KOSGU = "";

                        _str = "SELECT F_NAME_STATIA FROM KLK_STATIA WHERE CODE_STATIA = ?";
                        _OleDb = new OleDbCommand(_str, FStart.Gds._OleCon2007);
                        AddParam(_OleDb, _lbo.CODE_STATIA);
                        _OleDr = _OleDb.ExecuteReader();
                        if (_OleDr.HasRows) while (_OleDr.Read()) { dr.NAME = _OleDr["F_NAME_STATIA"].ToString(); } else dr.NAME = "";
                        _OleDr.Close();

                        dr.SUM_YEAR1 = _lbo.SUM_YEAR1;
                        dr.SUM_YEAR2 = _lbo.SUM_YEAR2;
                        dr.SUM_YEAR3 = _lbo.SUM_YEAR3;
                        _list.Add(dr);
                    }

                    _index = _list.FindIndex(c => c.CODE_RAZDEL + c.CODE_PODRAZDEL == _lbo.CODE_RAZDEL && c.CODE_STATIA == _lbo.CODE_STATIA && c.CODE_VID == _lbo.CODE_VID);
                    if (_index != -1)
                    {
                        _list[_index].SUM_YEAR1 += _lbo.SUM_YEAR1;
                        _list[_index].SUM_YEAR2 += _lbo.SUM_YEAR2;
                        _list[_index].SUM_YEAR3 += _lbo.SUM_YEAR3;
                    }
                    else
                    {
                        dataR_Print dr = new dataR_Print();
                        dr.CODE_RAZDEL = _lbo.CODE_RAZDEL.Substring(0, 2);
                        dr.CODE_PODRAZDEL = _lbo.CODE_RAZDEL.Substring(2, 2);
                        dr.CODE_STATIA = _lbo.CODE_STATIA;
                        dr.CODE_VID = _lbo.CODE_VID;
                        dr.CODE_KOSGU = "";

                        _str = "SELECT F_NAME_VID FROM KLK_VID WHERE CODE_VID = ?";
                        _OleDb = new OleDbCommand(_str, FStart.Gds._OleCon2007);
                        AddParam(_OleDb, _lbo.CODE_VID);
                        _OleDr = _OleDb.ExecuteReader();
                        if (_OleDr.HasRows) while (_OleDr.Read()) { dr.NAME = _OleDr["F_NAME_VID"].ToString(); } else dr.NAME = "";
                        _OleDr.Close();

                        dr.SUM_YEAR1 = _lbo.SUM_YEAR1;
                        dr.SUM_YEAR2 = _lbo.SUM_YEAR2;
                        dr.SUM_YEAR3 = _lbo.SUM_YEAR3;
                        _list.Add(dr);
                    }

                    // A KOSGU row is added for each entry without a search for an existing one, so
                    // two entries with the same codes and KOSGU give two separate rows.
                    dataR_Print _dr = new dataR_Print();
                    _dr.CODE_RAZDEL = _lbo.CODE_RAZDEL.Substring(0, 2);
                    _dr.CODE_PODRAZDEL = _lbo.CODE_RAZDEL.Substring(2, 2);
                    _dr.CODE_STATIA = _lbo.CODE_STATIA;
                    _dr.CODE_VID = _lbo.CODE_VID;
                    _dr.CODE_KOSGU = _lbo.CODE_KOSGU;

                    _str = "SELECT F_NAME_KOSGU FROM KLK_KOSGU WHERE CODE_KOSGU = ?";
                    _OleDb = new OleDbCommand(_str, FStart.Gds._OleCon2007);
                    AddParam(_OleDb, _lbo.CODE_KOSGU);
                    _OleDr = _OleDb.ExecuteReader();
                    if (_OleDr.HasRows) while (_OleDr.Read()) { _dr.NAME = _OleDr["F_NAME_KOSGU"].ToString(); } else _dr.NAME = "";
                    _OleDr.Close();

                    _dr.SUM_YEAR1 = _lbo.SUM_YEAR1;
                    _dr.SUM_YEAR2 = _lbo.SUM_YEAR2;
                    _dr.SUM_YEAR3 = _lbo.SUM_YEAR3;
                    _list.Add(_dr);
                    // Walks up the KOSGU hierarchy in SPR_KOSGU, starting from the entry's own
                    // code. Each step reads the parent CODE_KOSGU_H and stops when the parent is
                    // "900" or no mapping row exists. Otherwise it adds the entry's sums to that
                    // parent's row under the same section, article and type, creating the row with
                    // its name from KLK_KOSGU when needed.
                    Boolean _flgKosFind = true;
                    String _CODE = _lbo.CODE_KOSGU; 
                    while (_flgKosFind)
                    {
                        _str = "SELECT SPR_KOSGU.CODE_KOSGU_H, KLK_KOSGU.F_NAME_KOSGU " +
                                "FROM SPR_KOSGU LEFT JOIN KLK_KOSGU ON KLK_KOSGU.CODE_KOSGU = SPR_KOSGU.CODE_KOSGU_H " +
                                "WHERE SPR_KOSGU.CODE_KOSGU = ?";
                        _OleDb = new OleDbCommand(_str, FStart.Gds._OleCon2007);
                        AddParam(_OleDb, _CODE);
                        _OleDr = _OleDb.ExecuteReader();
                        if (_OleDr.HasRows)
                        {
                            // When several mapping rows exist for one code, each of them is
                            // processed, and the walk continues from the last parent read.
                            while (_OleDr.Read())
                            {
                                _CODE = _OleDr["CODE_KOSGU_H"].ToString();
                                // Example: with mappings K1 to K2 and K2 to "900", an entry with
                                // K1 has its own K1 row from above and gets its sums added to a K2
                                // row, and the walk then ends.
                                if (_CODE == "900")
                                {
                                    _flgKosFind = false;
                                    break;
                                }
                                else
                                {
                                    // The parent row is matched on the full set of codes, so one
                                    // parent shared by several entries with the same section,
                                    // article and type collects all of their sums.
                                    _index = _list.FindIndex(c => c.CODE_RAZDEL + c.CODE_PODRAZDEL == _lbo.CODE_RAZDEL && c.CODE_STATIA == _lbo.CODE_STATIA && c.CODE_VID == _lbo.CODE_VID && c.CODE_KOSGU == _CODE);
                                    if (_index != -1)
                                    {
                                        _list[_index].SUM_YEAR1 += _lbo.SUM_YEAR1;
                                        _list[_index].SUM_YEAR2 += _lbo.SUM_YEAR2;
                                        _list[_index].SUM_YEAR3 += _lbo.SUM_YEAR3;
                                    }
                                    else
                                    {
                                        dataR_Print dr = new dataR_Print();
                                        dr.CODE_RAZDEL = _lbo.CODE_RAZDEL.Substring(0, 2);
                                        dr.CODE_PODRAZDEL = _lbo.CODE_RAZDEL.Substring(2, 2);
                                        dr.CODE_STATIA = _lbo.CODE_STATIA;
                                        dr.CODE_VID = _lbo.CODE_VID;
                                        dr.CODE_KOSGU = _CODE;
                                        // The name comes from the KLK_KOSGU left join, so a parent
                                        // code without an entry there gets an empty NAME.
                                        dr.NAME = _OleDr["F_NAME_KOSGU"].ToString();

                                        dr.SUM_YEAR1 = _lbo.SUM_YEAR1;
                                        dr.SUM_YEAR2 = _lbo.SUM_YEAR2;
                                        dr.SUM_YEAR3 = _lbo.SUM_YEAR3;
                                        _list.Add(dr);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // With no mapping row for the current code the walk ends, e.g. an
                            // entry whose KOSGU is not in SPR_KOSGU gets only its own row.
                            _flgKosFind = false;
                        }
                        _OleDr.Close();
                    }
                }

                // Same stable-sort effect as for BA, now ending with CODE_KOSGU. KOSGU rows follow
                // their type row, whose empty KOSGU makes it a prefix, and sort among themselves
                // by their KOSGU code.
                _list = _list.OrderBy(c => c.CODE_RAZDEL).
                              OrderBy(c => c.CODE_RAZDEL + c.CODE_PODRAZDEL).
                              OrderBy(c => c.CODE_RAZDEL + c.CODE_PODRAZDEL + c.CODE_STATIA).
                              OrderBy(c => c.CODE_RAZDEL + c.CODE_PODRAZDEL + c.CODE_STATIA + c.CODE_VID).
                              OrderBy(c => c.CODE_RAZDEL + c.CODE_PODRAZDEL + c.CODE_STATIA + c.CODE_VID + c.CODE_KOSGU).ToList();
                _table1.Rows.Clear();
                foreach (dataR_Print _rep in _list)
                {
                    dataR_Print lv = _rep;
                    DataRow _row = _table1.NewRow();
                    _row.ItemArray = new Object[]{ 
                                                  lv.NAME, 
                                                  lv.CODE_RAZDEL,
									              lv.CODE_PODRAZDEL, 
                                                  lv.CODE_STATIA, 
                                                  lv.CODE_VID,
                                                  lv.CODE_KOSGU,
                                                  lv.SUM_YEAR1.ToString("#,##0.0"),
                                                  lv.SUM_YEAR2.ToString("#,##0.0"),
                                                  lv.SUM_YEAR3.ToString("#,##0.0")};

                    _table1.Rows.Add(_row);
                }

            }

            // Only a BA-only template and a BA-with-LBO template are chosen here; with no rows at
            // all, the report is disposed without being shown.
            switch (_table)
            {
                case 1:
                    _Rep.Load(Application.StartupPath + "\\Rep\\REP_SPR_9_BA.frx");
                    break;
                case 2:
                    _Rep.Load(Application.StartupPath + "\\Rep\\REP_SPR_9_BA_LBO.frx");
                    break;
                default:
                    _Rep.Dispose();
                    return;
            }

            // The template needs at least one connection, and this points it at the same database
            // the application uses.
            _Rep.Dictionary.Connections[0].ConnectionString = FStart.Gds._ConnectStr;
            // Both tables are registered even when one of them is empty, so either template finds
            // both data sources.
            _Rep.RegisterData(_table0, "BA");
            _Rep.RegisterData(_table1, "LBO");

            ReportPage _page = _Rep.Pages[0] as ReportPage;
            // Bands are bound by name, and this assumes the first two dictionary data sources are
            // the BA and LBO tables registered above, in that order.
            for (int i = 0; i <= _page.Bands.Count - 1; i++)
            {
                if (_page.Bands[i].Name == "DataBA")
                {
                    (_page.Bands[i] as DataBand).DataSource = _Rep.Dictionary.DataSources[0];
                }
                if (_page.Bands[i].Name == "DataLBO")
                {
                    (_page.Bands[i] as DataBand).DataSource = _Rep.Dictionary.DataSources[1];
                }
            }
            _Rep.SetParameterValue("ID_SPRAVKA", ID_SPRAVKA);
            // The check number is computed again from the stored data at print time.
            _Rep.SetParameterValue("KONTR_CHISLO", MakeKsSpravka().ToString());
            String _OSN = "";
            // After Read these fields hold strings, since DBNull becomes empty. The result is the
            // basis text, then " от " with the date as dd.MM.yyyy, then " № " with the trimmed
            // number, and each part is left out when it is empty.
            if (OSNOVANIE.Trim() != "") _OSN = OSNOVANIE;
            if (DATE_OSNOVANIE != null) _OSN = _OSN + " от " + DATE_OSNOVANIE.Value.ToString("dd.MM.yyyy");
            if (NUM_OSNOVANIE.Trim() != "") _OSN = _OSN + " № " + NUM_OSNOVANIE.Trim();
            _Rep.SetParameterValue("OSN", _OSN);
            _Rep.Show();
            _Rep.Dispose();
        }
        
        //наименования статусов
        public Boolean CheckStatus(List<int> _st)
        {
            // Checks the stored status, not ID_STATUS, and returns true only when it is in _st.
            // For example, _st {1, 2} with a stored status of 3 shows an error naming that status
            // and returns false. With no matching header it returns false without a message, and
            // an empty list always fails.
            Boolean _ret = false;
            String _sel = "SELECT SPRAVKA_9_INFO.ID_STATUS, SPR_STATUS_SPRAVKA.NAME_STATUS FROM SPRAVKA_9_INFO " +
                          "LEFT JOIN SPR_STATUS_SPRAVKA ON SPR_STATUS_SPRAVKA.ID_STATUS = SPRAVKA_9_INFO.ID_STATUS " + 
                          "WHERE ID_SPRAVKA = " + ID_SPRAVKA;
            OleDbCommand _OleDb = new OleDbCommand(_sel, FStart.Gds._OleCon2007);
            OleDbDataReader _OleDr = _OleDb.ExecuteReader();
            if (_OleDr.Read())
            {
                // Unboxing needs ID_STATUS to come back as Int32; any other stored type throws
                // InvalidCastException.
                int _stat = (int)_OleDr["ID_STATUS"];
                if (_st.FindIndex(c => c == _stat) != -1)
                {
                        _ret = true;
                    
                }
                else { MessageBox.Show("Операция невозможна, т.к. справка № " + NUM_SPRAVKA + " находиться в статусе <<" + _OleDr["NAME_STATUS"] + ">>!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Error); _ret= false; }
            }
            _OleDr.Close();
            return _ret;
        }

        /// <summary>
        /// Returns true only when another user has locked the document, after showing that user's
        /// name. An unlocked document, or one locked by the current user, returns false. The lock
        /// is not taken here; Read and Write take it through RecordLock.
        /// </summary>
        public Boolean IsLock()
        {
            Boolean _ret = false;
            String _sel = "SELECT SPR_USER.FIO FROM SPRAVKA_9_INFO LEFT JOIN  SPR_USER ON SPR_USER.ID_USER = SPRAVKA_9_INFO.ID_USER_LOCK WHERE ID_SPRAVKA = "+ID_SPRAVKA+
                " AND (ID_USER_LOCK IS NOT NULL AND ID_USER_LOCK <> "+FStart.GUser._Id_user + ")";

            OleDbCommand _OleDb = new OleDbCommand(_sel, FStart.Gds._OleCon2007);
            OleDbDataReader _OleDr = _OleDb.ExecuteReader();
            if (_OleDr.Read())
            {
				 // The query selects FIO, and the reader's name lookup falls back to a
				 // case-insensitive match, so "Fio" still finds it.
				 MessageBox.Show("Документ заблокирован пользователем - " + _OleDr["Fio"].ToString(), "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                 _ret = true;
            }
            _OleDr.Close();
            return _ret;
        }

        /// <summary>
        /// With _lock 1 the current user and today's date go into ID_USER_LOCK and DATE_LOCK, and 0
        /// clears both. Locking again as the same user only overwrites the date.
        /// </summary>
        public void RecordLock(int _lock)
        {
            String _sql = " UPdate SPRAVKA_9_INFO ";
            if (_lock == 0)
            {
                _sql += " Set ID_USER_LOCK = NULL, ";
                _sql += " DATE_LOCK = Null ";
            }
            if (_lock == 1)
            {
                _sql += " Set ID_USER_LOCK = " + FStart.GUser._Id_user + " , ";
                _sql += " Date_Lock = #" + DateTime.Now.ToString("d", CultureInfo.CreateSpecificCulture("en-US")) + "# ";
            }
            _sql = _sql + "  Where ID_SPRAVKA = " + ID_SPRAVKA;
            using (OleDbCommand _OleCom = new OleDbCommand(_sql, FStart.Gds._OleCon2007))
            {
                _OleCom.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Adds a positional parameter, and its name "?" plays no part in binding, because OleDb
        /// matches placeholders by order. Null becomes an empty string, so a text column receives
        /// '' rather than DBNull.
        /// </summary>
        private static void AddParam(OleDbCommand _cmd, String _value)
        {
            _cmd.Parameters.AddWithValue("?", _value ?? "");
        }

    }

}
