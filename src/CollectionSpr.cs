/*
 * Caches reference data from the shared OleDb connection in static lists that other code reads.
 * FillListSpr first makes sure three SPRAVKA_*_INFO tables have lock columns (AddColumn) and
 * clears locks held by the current user. It then replaces each list with a fresh instance loaded
 * from its table or query, and finally sets IsFull. Several queries filter by
 * FStart.GGlava._Code_Glava and the unlock step uses FStart.GUser._Id_user, so both must be set
 * before the call. The Class_ types each hold one row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;

namespace RR
{
    public static class CollectionSpr
    {
        /// <summary>
        /// False until FillListSpr has loaded every list. It is set only as the last step, so an
        /// exception during loading leaves it at its previous value.
        /// </summary>
        public static Boolean IsFull = false;
        /// <summary>
        /// Each FillListSpr call assigns new list instances rather than refilling these. Code that
        /// kept a reference to an earlier list keeps the old items.
        /// </summary>
        public static List<Class_VidIzm> ListVidIzm = new List<Class_VidIzm>();
        public static List<Class_Dep> ListDep = new List<Class_Dep>();
        /// <summary>
        /// ListBK_PUB holds the chapter's KLK_PUB_BA triples and ListBK_LBO all KU_ROW_LBO rows
        /// with KOSGU. The two ListBK_n lists hold KU_ROW_BA triples absent from KLK_PUB_BA; the
        /// second also excludes triples found in KU_ROW_LBO.
        /// </summary>
        public static List<Class_BK> ListBK_PUB = new List<Class_BK>();
        public static List<Class_BK> ListBK_LBO = new List<Class_BK>();
        public static List<Class_BK> ListBK_nPUB_BA = new List<Class_BK>();
        public static List<Class_BK> ListBK_nRASP_BA = new List<Class_BK>();
        public static List<Class_QUESTION> ListQUESTION = new List<Class_QUESTION>();
        public static List<Class_DOP_INFO> List_DOP_INFO = new List<Class_DOP_INFO>();
        public static List<Class_Razdel> ListRazdel = new List<Class_Razdel>();
        public static List<Class_CS> ListCS = new List<Class_CS>();
        public static List<Class_VR> ListVR = new List<Class_VR>();
        public static List<Class_KOSGU> ListKOSGU = new List<Class_KOSGU>();
        public static List<Class_IST> ListIST = new List<Class_IST>();

        /// <summary>
        /// Проверяет есть ли необходимые поля таблиц в справочнках и в случае отсутствия - добавляет
        /// </summary>
        private static void AddColumn()
        {
            String _String;
            OleDbCommand _OlebCommand;
            // Each table's full contents are read into one DataSet only to learn its column names;
            // the rows themselves are not used.
            _String = "SELECT * FROM SPRAVKA_5_INFO";
            _OlebCommand = new OleDbCommand(_String, FStart.Gds._OleCon2007);
            OleDbDataAdapter _OleDb_Da = new OleDbDataAdapter(_OlebCommand);
            DataSet _DS = new DataSet();
            _OleDb_Da.Fill(_DS, "SPRAVKA_5_INFO");

            _String = "SELECT * FROM SPRAVKA_9_INFO";
            _OlebCommand = new OleDbCommand(_String, FStart.Gds._OleCon2007);
            _OleDb_Da = new OleDbDataAdapter(_OlebCommand);
            _OleDb_Da.Fill(_DS, "SPRAVKA_9_INFO");

            _String = "SELECT * FROM SPRAVKA_14_INFO";
            _OlebCommand = new OleDbCommand(_String, FStart.Gds._OleCon2007);
            _OleDb_Da = new OleDbDataAdapter(_OlebCommand);
            _OleDb_Da.Fill(_DS, "SPRAVKA_14_INFO");

            DataTable _DT = _DS.Tables["SPRAVKA_5_INFO"];
            // ID_USER_LOCK is added as LONG and DATE_LOCK as DATETIME, each only when missing.
            // Once both exist, repeated runs change nothing; the same pair of checks follows for
            // tables 9 and 14.
            if (!_DT.Columns.Contains("ID_USER_LOCK"))
            {
                _String = "ALTER TABLE SPRAVKA_5_INFO ADD COLUMN ID_USER_LOCK LONG";
                _OlebCommand = new OleDbCommand(_String, FStart.Gds._OleCon2007);                
                _OlebCommand.ExecuteNonQuery();
            }
            if (!_DT.Columns.Contains("DATE_LOCK"))
            {
                _String = "ALTER TABLE SPRAVKA_5_INFO ADD COLUMN DATE_LOCK DATETIME";
                _OlebCommand = new OleDbCommand(_String, FStart.Gds._OleCon2007);
                _OlebCommand.ExecuteNonQuery();
            }

            _DT = _DS.Tables["SPRAVKA_9_INFO"];
            if (!_DT.Columns.Contains("ID_USER_LOCK"))
            {
                _String = "ALTER TABLE SPRAVKA_9_INFO ADD COLUMN ID_USER_LOCK LONG";
                _OlebCommand = new OleDbCommand(_String, FStart.Gds._OleCon2007);
                _OlebCommand.ExecuteNonQuery();
            }
            if (!_DT.Columns.Contains("DATE_LOCK"))
            {
                _String = "ALTER TABLE SPRAVKA_9_INFO ADD COLUMN DATE_LOCK DATETIME";
                _OlebCommand = new OleDbCommand(_String, FStart.Gds._OleCon2007);
                _OlebCommand.ExecuteNonQuery();
            }

            _DT = _DS.Tables["SPRAVKA_14_INFO"];
            if (!_DT.Columns.Contains("ID_USER_LOCK"))
            {
                _String = "ALTER TABLE SPRAVKA_14_INFO ADD COLUMN ID_USER_LOCK LONG";
                _OlebCommand = new OleDbCommand(_String, FStart.Gds._OleCon2007);
                _OlebCommand.ExecuteNonQuery();
            }
            if (!_DT.Columns.Contains("DATE_LOCK"))
            {
                _String = "ALTER TABLE SPRAVKA_14_INFO ADD COLUMN DATE_LOCK DATETIME";
                _OlebCommand = new OleDbCommand(_String, FStart.Gds._OleCon2007);
                _OlebCommand.ExecuteNonQuery();
            }
        }


        /// <summary>
        /// Заполняет данными заранее подготовленные List<>
        /// </summary>        
        public static void FillListSpr()
        {
            // Must come first, because the updates below name ID_USER_LOCK and DATE_LOCK.
            AddColumn();
            String _String;
            OleDbCommand _OlebCommand;
            OleDbDataReader _OleDb_Re;

            // Every row whose ID_USER_LOCK equals the current user's id gets both lock columns set
            // to NULL; rows locked by other ids are untouched. The next two statements do the same
            // for tables 9 and 14.
            _String = " UPdate SPRAVKA_5_INFO  Set ID_USER_LOCK = NULL,  DATE_LOCK = Null   Where ID_USER_LOCK = ?";
            _OlebCommand = new OleDbCommand(_String, FStart.Gds._OleCon2007);
            _OlebCommand.Parameters.AddWithValue("?u", FStart.GUser._Id_user);
            _OlebCommand.ExecuteNonQuery();
            _String = " UPdate SPRAVKA_9_INFO  Set ID_USER_LOCK = NULL,  DATE_LOCK = Null   Where ID_USER_LOCK = ?";
            _OlebCommand = new OleDbCommand(_String, FStart.Gds._OleCon2007);
            _OlebCommand.Parameters.AddWithValue("?u", FStart.GUser._Id_user);
            _OlebCommand.ExecuteNonQuery();
            _String = " UPdate SPRAVKA_14_INFO  Set ID_USER_LOCK = NULL,  DATE_LOCK = Null   Where ID_USER_LOCK = ?";
            _OlebCommand = new OleDbCommand(_String, FStart.Gds._OleCon2007);
            _OlebCommand.Parameters.AddWithValue("?u", FStart.GUser._Id_user);
            _OlebCommand.ExecuteNonQuery();

            // No SIGN_DELETE filter is applied here. Rows of every flag value are loaded, and the
            // flag is copied into each item as text.
            ListVidIzm = new List<Class_VidIzm>();
            ListVidIzm.Clear();
            _String = "SELECT * FROM KLK_VIDIZM ORDER BY CODE_VIDIZM";
            _OlebCommand = new OleDbCommand(_String, FStart.Gds._OleCon2007);
            _OleDb_Re = _OlebCommand.ExecuteReader();
            if (_OleDb_Re.HasRows)
            {
                Class_VidIzm clas;
                while (_OleDb_Re.Read())
                {
                    clas = new Class_VidIzm();
                    // The direct (int) cast needs ID_ROW to come back as a 32-bit integer. Any
                    // other type, or a NULL, throws InvalidCastException and stops the whole load.
                    clas.ID_ROW = ((int)(_OleDb_Re["ID_ROW"]));
                    clas.CODE_VIDIZM = _OleDb_Re["CODE_VIDIZM"].ToString();
                    clas.S_NAME_VIDIZM = _OleDb_Re["S_NAME_VIDIZM"].ToString();
                    clas.F_NAME_VIDIZM = _OleDb_Re["F_NAME_VIDIZM"].ToString();
                    clas.SIGN_DELETE = _OleDb_Re["SIGN_DELETE"].ToString();
                    ListVidIzm.Add(clas);                    
                }
            }
            // Each reader is closed before the next command runs on the same connection; the same
            // pattern repeats for every list below.
            _OleDb_Re.Close();

            // Departments load exactly like measurement kinds, ordered by code with no SIGN_DELETE
            // filter.
            ListDep = new List<Class_Dep>();
            ListDep.Clear();            
            _String = "SELECT * FROM KLK_DEP ORDER BY CODE_DEP";
            _OlebCommand = new OleDbCommand(_String, FStart.Gds._OleCon2007);
            _OleDb_Re = _OlebCommand.ExecuteReader();
            if (_OleDb_Re.HasRows)
            {
                Class_Dep clas;
                while (_OleDb_Re.Read())
                {
                    clas = new Class_Dep();
                    clas.ID_ROW = ((int)(_OleDb_Re["ID_ROW"]));
                    clas.CODE_DEP = _OleDb_Re["CODE_DEP"].ToString();
                    clas.S_NAME_DEP = _OleDb_Re["S_NAME_DEP"].ToString();
                    clas.F_NAME_DEP = _OleDb_Re["F_NAME_DEP"].ToString();
                    clas.SIGN_DELETE = _OleDb_Re["SIGN_DELETE"].ToString();
                    ListDep.Add(clas);                    
                }
            }
            _OleDb_Re.Close();

            ListBK_nPUB_BA = new List<Class_BK>();
            ListBK_nPUB_BA.Clear();
            // Gives distinct (GROUP BY) RAZDEL/STATIA/VID triples from KU_ROW_BA that are not
            // listed in KLK_PUB_BA for the current chapter. Matching uses the concatenated text,
            // so ("01","02","100") is compared as "0102100". Any triple whose parts join to the
            // same string counts as present.
            _String = "SELECT KU_ROW_BA.CODE_RAZDEL, KU_ROW_BA.CODE_STATIA, KU_ROW_BA.CODE_VID " +
                "FROM KU_ROW_BA WHERE KU_ROW_BA.CODE_RAZDEL+KU_ROW_BA.CODE_STATIA+KU_ROW_BA.CODE_VID " +
                "not in  ( select  KLK_PUB_BA.CODE_RAZDEL+KLK_PUB_BA.CODE_STATIA+  KLK_PUB_BA.CODE_VID  from   KLK_PUB_BA WHERE KLK_PUB_BA.CODE_GLAVA = ? )"+                 
                "GROUP BY KU_ROW_BA.CODE_RAZDEL, KU_ROW_BA.CODE_STATIA, KU_ROW_BA.CODE_VID "+
                "ORDER BY KU_ROW_BA.CODE_RAZDEL, KU_ROW_BA.CODE_STATIA, KU_ROW_BA.CODE_VID ";
            _OlebCommand = new OleDbCommand(_String, FStart.Gds._OleCon2007);
            // The chapter code is passed as a string, whatever type _Code_Glava holds.
            _OlebCommand.Parameters.AddWithValue("?g", Convert.ToString(FStart.GGlava._Code_Glava));
            _OleDb_Re = _OlebCommand.ExecuteReader();
            if (_OleDb_Re.HasRows)
            {
                Class_BK clas;
                while (_OleDb_Re.Read())
                {
                    clas = new Class_BK();
                    clas.CODE_RAZDEL = _OleDb_Re["CODE_RAZDEL"].ToString();
                    clas.CODE_STATIA = _OleDb_Re["CODE_STATIA"].ToString();
                    clas.CODE_VID = _OleDb_Re["CODE_VID"].ToString();
                    // BA triples carry no KOSGU code, so it is set to "". BK_STR_BA joins the
                    // three parts with spaces, e.g. "01 02 100", and BK_STR_LBO stays null.
                    clas.CODE_KOSGU = "";
                    clas.BK_STR_BA = _OleDb_Re["CODE_RAZDEL"].ToString() + " " + _OleDb_Re["CODE_STATIA"].ToString() + " " + _OleDb_Re["CODE_VID"].ToString();
                    ListBK_nPUB_BA.Add(clas);                    
                }
            }
            _OleDb_Re.Close();

            ListBK_nRASP_BA = new List<Class_BK>();
            ListBK_nRASP_BA.Clear();
            // Same as ListBK_nPUB_BA, but it also drops triples present in KU_ROW_LBO. That
            // subquery has no chapter filter and ignores KOSGU, so a triple used in any KU_ROW_LBO
            // row is excluded.
            _String = "SELECT KU_ROW_BA.CODE_RAZDEL, KU_ROW_BA.CODE_STATIA, KU_ROW_BA.CODE_VID " +
                "FROM KU_ROW_BA WHERE KU_ROW_BA.CODE_RAZDEL+KU_ROW_BA.CODE_STATIA+KU_ROW_BA.CODE_VID " +
                "not in  ( select  KLK_PUB_BA.CODE_RAZDEL+KLK_PUB_BA.CODE_STATIA+  KLK_PUB_BA.CODE_VID  from   KLK_PUB_BA WHERE KLK_PUB_BA.CODE_GLAVA = ?) AND "+                 
                " KU_ROW_BA.CODE_RAZDEL+KU_ROW_BA.CODE_STATIA+KU_ROW_BA.CODE_VID NOT IN (select  KU_ROW_LBO.CODE_RAZDEL+ KU_ROW_LBO.CODE_STATIA+  KU_ROW_LBO.CODE_VID  from   KU_ROW_LBO) "+
                "GROUP BY KU_ROW_BA.CODE_RAZDEL, KU_ROW_BA.CODE_STATIA, KU_ROW_BA.CODE_VID "+
                "ORDER BY KU_ROW_BA.CODE_RAZDEL, KU_ROW_BA.CODE_STATIA, KU_ROW_BA.CODE_VID ";
            _OlebCommand = new OleDbCommand(_String, FStart.Gds._OleCon2007);
            _OlebCommand.Parameters.AddWithValue("?g", Convert.ToString(FStart.GGlava._Code_Glava));
            _OleDb_Re = _OlebCommand.ExecuteReader();
            if (_OleDb_Re.HasRows)
            {
                Class_BK clas;
                while (_OleDb_Re.Read())
                {
                    clas = new Class_BK();
                    clas.CODE_RAZDEL = _OleDb_Re["CODE_RAZDEL"].ToString();
                    clas.CODE_STATIA = _OleDb_Re["CODE_STATIA"].ToString();
                    clas.CODE_VID = _OleDb_Re["CODE_VID"].ToString();
                    clas.CODE_KOSGU = "";
                    clas.BK_STR_BA = _OleDb_Re["CODE_RAZDEL"].ToString() + " " + _OleDb_Re["CODE_STATIA"].ToString() + " " + _OleDb_Re["CODE_VID"].ToString();
                    
                    ListBK_nRASP_BA.Add(clas);                
                }
            }
            _OleDb_Re.Close();

            ListBK_PUB = new List<Class_BK>();
            ListBK_PUB.Clear();
            // Not grouped, so a triple stored twice for the chapter appears twice in the list.
            _String = "SELECT CODE_RAZDEL, CODE_STATIA, CODE_VID FROM KLK_PUB_BA WHERE KLK_PUB_BA.CODE_GLAVA = ? ORDER BY CODE_RAZDEL, CODE_STATIA, CODE_VID";
            _OlebCommand = new OleDbCommand(_String, FStart.Gds._OleCon2007);
            _OlebCommand.Parameters.AddWithValue("?g", Convert.ToString(FStart.GGlava._Code_Glava));
            _OleDb_Re = _OlebCommand.ExecuteReader();
            if (_OleDb_Re.HasRows)
            {
                Class_BK clas;
                while (_OleDb_Re.Read())
                {
                    clas = new Class_BK();
                    clas.CODE_RAZDEL = _OleDb_Re["CODE_RAZDEL"].ToString();
                    clas.CODE_STATIA = _OleDb_Re["CODE_STATIA"].ToString();
                    clas.CODE_VID = _OleDb_Re["CODE_VID"].ToString();
                    clas.CODE_KOSGU = "";
                    clas.BK_STR_BA = _OleDb_Re["CODE_RAZDEL"].ToString() + " " + _OleDb_Re["CODE_STATIA"].ToString() + " " + _OleDb_Re["CODE_VID"].ToString();
                    ListBK_PUB.Add(clas);                    
                }
            }
            _OleDb_Re.Close();

            ListBK_LBO = new List<Class_BK>();
            ListBK_LBO.Clear();
            // No chapter filter here. BK_STR_LBO joins all four parts with spaces, e.g. "01 02 100
            // 211", and BK_STR_BA stays null.
            _String = "SELECT CODE_RAZDEL, CODE_STATIA, CODE_VID, CODE_KOSGU FROM KU_ROW_LBO ORDER BY CODE_RAZDEL, CODE_STATIA, CODE_VID, CODE_KOSGU";
            _OlebCommand = new OleDbCommand(_String, FStart.Gds._OleCon2007);
            _OleDb_Re = _OlebCommand.ExecuteReader();
            if (_OleDb_Re.HasRows)
            {
                Class_BK clas;
                while (_OleDb_Re.Read())
                {
                    clas = new Class_BK();
                    clas.CODE_RAZDEL = _OleDb_Re["CODE_RAZDEL"].ToString();
                    clas.CODE_STATIA = _OleDb_Re["CODE_STATIA"].ToString();
                    clas.CODE_VID = _OleDb_Re["CODE_VID"].ToString();
                    clas.CODE_KOSGU = _OleDb_Re["CODE_KOSGU"].ToString();
                    clas.BK_STR_LBO = _OleDb_Re["CODE_RAZDEL"].ToString() + " " + _OleDb_Re["CODE_STATIA"].ToString() + " " + _OleDb_Re["CODE_VID"].ToString() + " " + _OleDb_Re["CODE_KOSGU"].ToString();
                    ListBK_LBO.Add(clas);                    
                }
            }
            _OleDb_Re.Close();

            ListQUESTION = new List<Class_QUESTION>();
            ListQUESTION.Clear();
            // Questions, additional-info codes, statia codes and vid codes below load the same
            // way: whole table ordered by code, ID_ROW cast to int, SIGN_DELETE copied without
            // filtering.
            _String = "SELECT * FROM KLK_QUESTION ORDER BY CODE_QUESTION";
            _OlebCommand = new OleDbCommand(_String, FStart.Gds._OleCon2007);
            _OleDb_Re = _OlebCommand.ExecuteReader();
            if (_OleDb_Re.HasRows)
            {
                Class_QUESTION clas;
                while (_OleDb_Re.Read())
                {
                    clas = new Class_QUESTION();
                    clas.ID_ROW = ((int)(_OleDb_Re["ID_ROW"]));
                    clas.CODE_QUESTION = _OleDb_Re["CODE_QUESTION"].ToString();
                    clas.S_NAME_QUESTION = _OleDb_Re["S_NAME_QUESTION"].ToString();
                    clas.F_NAME_QUESTION = _OleDb_Re["F_NAME_QUESTION"].ToString();
                    clas.SIGN_DELETE = _OleDb_Re["SIGN_DELETE"].ToString();
                    ListQUESTION.Add(clas);                    
                }
            }
            _OleDb_Re.Close();

            List_DOP_INFO = new List<Class_DOP_INFO>();
            List_DOP_INFO.Clear();
            _String = "SELECT * FROM KLK_DOP_INFO ORDER BY CODE_DOP_INFO";
            _OlebCommand = new OleDbCommand(_String, FStart.Gds._OleCon2007);
            _OleDb_Re = _OlebCommand.ExecuteReader();
            if (_OleDb_Re.HasRows)
            {
                Class_DOP_INFO clas;
                while (_OleDb_Re.Read())
                {
                    clas = new Class_DOP_INFO();
                    clas.ID_ROW = ((int)(_OleDb_Re["ID_ROW"]));
                    clas.CODE_DOP_INFO = _OleDb_Re["CODE_DOP_INFO"].ToString();
                    clas.S_NAME_DOP_INFO = _OleDb_Re["S_NAME_DOP_INFO"].ToString();
                    clas.F_NAME_DOP_INFO = _OleDb_Re["F_NAME_DOP_INFO"].ToString();
                    clas.SIGN_DELETE = _OleDb_Re["SIGN_DELETE"].ToString();
                    List_DOP_INFO.Add(clas);
                }
            }
            _OleDb_Re.Close();

            ListRazdel = new List<Class_Razdel>();
            ListRazdel.Clear();
            // RIGHT(CODE_RAZDEL,2) <> '00' leaves out codes ending in "00". For example, "0100" is
            // excluded and "0102" is kept.
            _String = "SELECT * FROM KLK_RAZDEL WHERE RIGHT(CODE_RAZDEL,2) <> '00' ORDER BY CODE_RAZDEL";
            _OlebCommand = new OleDbCommand(_String, FStart.Gds._OleCon2007);
            _OleDb_Re = _OlebCommand.ExecuteReader();
            if (_OleDb_Re.HasRows)
            {
                Class_Razdel clas;
                while (_OleDb_Re.Read())
                {
                    clas = new Class_Razdel();
                    clas.ID_ROW = ((int)(_OleDb_Re["ID_ROW"]));
                    clas.CODE_RAZDEL = _OleDb_Re["CODE_RAZDEL"].ToString();
                    clas.S_NAME_RAZDEL = _OleDb_Re["S_NAME_RAZDEL"].ToString();
                    clas.F_NAME_RAZDEL = _OleDb_Re["F_NAME_RAZDEL"].ToString();
                    clas.SIGN_DELETE = _OleDb_Re["SIGN_DELETE"].ToString();
                    ListRazdel.Add(clas);
                }
            }
            _OleDb_Re.Close();

            ListCS = new List<Class_CS>();
            ListCS.Clear();
            _String = "SELECT * FROM KLK_STATIA ORDER BY CODE_STATIA";
            _OlebCommand = new OleDbCommand(_String, FStart.Gds._OleCon2007);
            _OleDb_Re = _OlebCommand.ExecuteReader();
            if (_OleDb_Re.HasRows)
            {
                Class_CS clas;
                while (_OleDb_Re.Read())
                {
                    clas = new Class_CS();
                    clas.ID_ROW = ((int)(_OleDb_Re["ID_ROW"]));
                    clas.CODE_STATIA = _OleDb_Re["CODE_STATIA"].ToString();
                    clas.S_NAME_STATIA = _OleDb_Re["S_NAME_STATIA"].ToString();
                    clas.F_NAME_STATIA = _OleDb_Re["F_NAME_STATIA"].ToString();
                    clas.SIGN_DELETE = _OleDb_Re["SIGN_DELETE"].ToString();
                    ListCS.Add(clas);                    
                }
            }
            _OleDb_Re.Close();

            ListVR = new List<Class_VR>();
            ListVR.Clear();
            _String = "SELECT * FROM KLK_VID ORDER BY CODE_VID";
            _OlebCommand = new OleDbCommand(_String, FStart.Gds._OleCon2007);
            _OleDb_Re = _OlebCommand.ExecuteReader();
            if (_OleDb_Re.HasRows)
            {
                Class_VR clas;
                while (_OleDb_Re.Read())
                {
                    clas = new Class_VR();
                    clas.ID_ROW = ((int)(_OleDb_Re["ID_ROW"]));
                    clas.CODE_VID = _OleDb_Re["CODE_VID"].ToString();
                    clas.S_NAME_VID = _OleDb_Re["S_NAME_VID"].ToString();
                    clas.F_NAME_VID = _OleDb_Re["F_NAME_VID"].ToString();
                    clas.SIGN_DELETE = _OleDb_Re["SIGN_DELETE"].ToString();
                    ListVR.Add(clas);
                }
            }
            _OleDb_Re.Close();

            ListKOSGU = new List<Class_KOSGU>();
            ListKOSGU.Clear();
            // Only SPR_KOSGU rows with SIGN_SVOD = 'S' are taken. The LEFT JOIN keeps codes that
            // have no KLK_KOSGU entry; their names come back NULL, which ToString turns into "".
            _String = "SELECT SPR_KOSGU.CODE_KOSGU, KLK_KOSGU.S_NAME_KOSGU, KLK_KOSGU.F_NAME_KOSGU " +
                    "FROM SPR_KOSGU LEFT JOIN KLK_KOSGU ON SPR_KOSGU.CODE_KOSGU = KLK_KOSGU.CODE_KOSGU " +
                    "WHERE SPR_KOSGU.SIGN_SVOD = 'S' ORDER BY SPR_KOSGU.CODE_KOSGU";
            _OlebCommand = new OleDbCommand(_String, FStart.Gds._OleCon2007);
            _OleDb_Re = _OlebCommand.ExecuteReader();
            if (_OleDb_Re.HasRows)
            {
                Class_KOSGU clas;
                while (_OleDb_Re.Read())
                {
                    clas = new Class_KOSGU();                    
                    clas.CODE_KOSGU = _OleDb_Re["CODE_KOSGU"].ToString();
                    clas.S_NAME_KOSGU = _OleDb_Re["S_NAME_KOSGU"].ToString();
                    clas.F_NAME_KOSGU = _OleDb_Re["F_NAME_KOSGU"].ToString();
                    ListKOSGU.Add(clas);                    
                }
            }
            _OleDb_Re.Close();

            ListIST = new List<Class_IST>();
            ListIST.Clear();
            // Uses the same join pattern for SPR_IST rows with SIGN_TERM = 'N'. Names come from
            // KLK_IST, or "" when no entry matches.
            _String = "SELECT S.CODE_IST, K.S_NAME_IST, K.F_NAME_IST "+
                    "FROM SPR_IST AS S LEFT JOIN KLK_IST AS K ON S.CODE_IST = K.CODE_IST "+
                    "WHERE S.SIGN_TERM = 'N' ORDER BY S.CODE_IST";

            using (_OlebCommand = new OleDbCommand(_String, FStart.Gds._OleCon2007))
            {
                _OleDb_Re = _OlebCommand.ExecuteReader();
            }
            if (_OleDb_Re.HasRows)
            {
                Class_IST clas;
                while (_OleDb_Re.Read())
                {
                    clas = new Class_IST();                    
                    clas.CODE_IST = _OleDb_Re["CODE_IST"].ToString();
                    clas.S_NAME_IST = _OleDb_Re["S_NAME_IST"].ToString();
                    clas.F_NAME_IST = _OleDb_Re["F_NAME_IST"].ToString();
                    ListIST.Add(clas);                   
                }
            }
            _OleDb_Re.Close();

            // Reached only after every list has loaded without an exception.
            IsFull = true;
        }
    }
    /// <summary>
    /// One KLK_VIDIZM row, with every column except ID_ROW stored as text.
    /// </summary>
    public class Class_VidIzm
    {
        public int ID_ROW;
        public String CODE_VIDIZM;
        public String F_NAME_VIDIZM;
        public String S_NAME_VIDIZM;
        public String SIGN_DELETE;
    }
    /// <summary>
    /// One KLK_DEP row, shaped like Class_VidIzm.
    /// </summary>
    public class Class_Dep
    {
        public int ID_ROW;
        public String CODE_DEP;
        public String F_NAME_DEP;
        public String S_NAME_DEP;
        public String SIGN_DELETE;
    }
    /// <summary>
    /// One code row shared by the four ListBK lists. BA and PUB rows fill BK_STR_BA and leave
    /// CODE_KOSGU as "". LBO rows fill CODE_KOSGU and BK_STR_LBO, so the other string stays null.
    /// </summary>
    public class Class_BK
    {
        public String CODE_GLAVA;
        public String CODE_RAZDEL;
        public String CODE_STATIA;
        public String CODE_VID;        
        public String CODE_KOSGU;
        public String BK_STR_BA;
        public String BK_STR_LBO;
    }
}
