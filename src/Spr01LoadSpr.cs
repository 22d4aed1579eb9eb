using System;
using System.Windows.Forms;
using System.IO;
using System.Data.OleDb;
namespace RR
{
    public partial class Spr01LoadSpr : Form
    {
        public static ClSprav GSprav;
        /// <summary>
        /// This array is replaced with the entries of the temp folder when loading starts.
        /// </summary>
        private string[] itms = new string[90];
        private string _PathLoad = "";
        private string _CurPath = Application.StartupPath;
        private string DrNameOtKuda;
        private short Ierr = 0;
        /// <summary>
        /// These are 150 empty lines for the log box. Ierr is incremented before each write, so
        /// slot 0 always stays blank and at most 149 messages fit. The 150th increment indexes past
        /// the end. Ierr is never reset, so messages from several loads in one form instance
        /// accumulate.
        /// </summary>
        private string[] MacError = Array.ConvertAll(new string[150], s => "");
        private OpenFileDialog OpFile;

        public Spr01LoadSpr()
        {
            InitializeComponent();
        }

        private void button3_Click(object sender, EventArgs e)
        {
            Close();
        }
        private void R04LoadKazna_Load(object sender, EventArgs e)
        {
            // Showing the blank lines up front keeps the log box the same size as it fills.
            // Loading stays disabled until an archive has been checked and unpacked.
            TbError.Lines = MacError;
            btnLoad.Enabled = false;
        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            // A fresh ClSprav is created on every open, so _Error and the other fields from a
            // previous archive do not carry over.
            GSprav = new ClSprav();
            OpFile = new OpenFileDialog();
            if (OpFile.ShowDialog() == DialogResult.Cancel)
            {
                return;
            }
            else
            {
                TbError.ResetText();
                TbError.Clear();
                TbError.Refresh();

                // The archive is accepted only if its file name starts with "092091S" and its
                // extension is .exe in any letter case. Otherwise _Error becomes -1.
                SpravControl(OpFile.FileName);
                if (GSprav._Error == -1)
                {
                    MessageBox.Show("Не верно выбран файл!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                else
                {
                    if (Directory.Exists(_CurPath + @"\TempSprav"))
                    {
                        // This leaves the process current directory at the startup folder, so the
                        // current directory is not inside TempSprav when the folder is deleted.
                        Directory.SetCurrentDirectory(_CurPath + @"\TempSprav");
                        Directory.SetCurrentDirectory(Application.StartupPath);
                        Directory.Delete(_CurPath + @"\TempSprav", true);
                    }
                    // The temp folder is recreated empty, so the later scan sees only this archive
                    // and what it unpacks.
                    Directory.CreateDirectory(_CurPath + @"\TempSprav");
                    DrNameOtKuda = OpFile.FileName;
                    Ierr++;
                    MacError[Ierr] = "Путь к файлу - " + DrNameOtKuda;
                    TbError.Lines = MacError;
                    TbError.Refresh();
                    FileInfo F = new FileInfo(DrNameOtKuda);
                    // The DirectoryInfo is used only for Name, which is the file name part of the
                    // chosen path.
                    DirectoryInfo D = new DirectoryInfo(DrNameOtKuda);
                    F.CopyTo(_CurPath + @"\TempSprav\" + D.Name, true);
                    _PathLoad = _CurPath + @"\TempSprav";
                    string ltstrfilein = D.Name;
                    string prg = _CurPath + @"\rar.exe";
                    // rar "e" extracts all files into the target folder without their stored
                    // paths, and "-y" answers yes to every prompt, so existing files are
                    // overwritten. Both paths are quoted so that spaces survive. Example: e -y
                    // "<start>\TempSprav\092091S1.exe" "<start>\TempSprav".
                    string p1_ = " e -y " + "\"" + _PathLoad + @"\" + ltstrfilein + "\"" + " " + "\"" + _PathLoad + "\"";
                    // The wait ensures the extracted files exist before loading is enabled.
                    using (System.Diagnostics.Process pr = System.Diagnostics.Process.Start(prg, p1_)) { pr.WaitForExit(); }
                    F = null;
                    btnLoad.Enabled = true;
                }
            }

        }

        private void btnLoad_Click(object sender, EventArgs e)
        {
            // All buttons are disabled so that a second load, open or close cannot start while the
            // tables are being read.
            btnLoad.Enabled = false;
            btnOpen.Enabled = false;
            btnClose.Enabled = false;

            Pb.Minimum = 0;
            Pb.Maximum = 20;
            itms = Directory.GetFileSystemEntries(_PathLoad);
            string its;
            FileInfo F;
            foreach (string it in itms)
            {
                its = it;
                F = new FileInfo(its);
                // The prefix is blanked for every file, so a file with no matching case does not
                // reuse the previous table's prefix.
                GSprav._PREFIKS = "       ";
                GSprav._PUTH = F.FullName;
                // Characters 7 and 8 of the file name select the target table. For example, a name
                // like "ABCDEF05.txt" gives "05", which is klk_Kosgu. The copied archive itself
                // yields "S" plus its next character and falls through to default. Names shorter
                // than 8 characters make Substring throw. Codes 07, 13 and 15 have no case and are
                // skipped.
                switch (F.Name.Substring(6, 2))
                {
                    case "01": // классификатор глав
                        GSprav._PREFIKS = "klk_Glava";
                        GSprav.ReadKlk(Pb);
                        Ierr++;
                        MacError[Ierr] = "Классификатор глав обработан. Загружено - " + GSprav._KOL_RECORD.ToString() + " записей";
                        TbError.Lines = MacError;
                        TbError.Refresh();
                        break;
                    case "02": // классификатор разделов/подразделов
                        GSprav._PREFIKS = "klk_Razdel";
                        GSprav.ReadKlk(Pb);
                        Ierr++;
                        MacError[Ierr] = "Классификатор разделов/подразделов обработан. Загружено - " + GSprav._KOL_RECORD.ToString() + " записей";
                        TbError.Lines = MacError;
                        TbError.Refresh();
                        break;
                    case "03": // классификатор целевых статей
                        GSprav._PREFIKS = "klk_Statia";
                        GSprav.ReadKlk(Pb);
                        Ierr++;
                        MacError[Ierr] = "Классификатор целевых статей обработан. Загружено - " + GSprav._KOL_RECORD.ToString() + " записей";
                        TbError.Lines = MacError;
                        TbError.Refresh();
                        break;
                    case "04": // классификатор видов расходов
                        GSprav._PREFIKS = "klk_vid";
                        GSprav.ReadKlk(Pb);
                        Ierr++;
                        MacError[Ierr] = "Классификатор видов расходов обработан. Загружено - " + GSprav._KOL_RECORD.ToString() + " записей";
                        TbError.Lines = MacError;
                        TbError.Refresh();
                        break;
                    case "05": // классификатор КОСГУ
                        GSprav._PREFIKS = "klk_Kosgu";
                        GSprav.ReadKlk(Pb);
                        Ierr++;
                        MacError[Ierr] = "Классификатор КОСГУ обработан. Загружено - " + GSprav._KOL_RECORD.ToString() + " записей";
                        TbError.Lines = MacError;
                        TbError.Refresh();
                        break;
                    case "06": // классификатор источников внутреннего финансирования бюджета
                        GSprav._PREFIKS = "klk_Istvnu";
                        GSprav.ReadKlk(Pb);
                        Ierr++;
                        MacError[Ierr] = "Классификатор источников внутреннего финансирования дефицита ФБ обработан. Загружено - " + GSprav._KOL_RECORD.ToString() + " записей";
                        TbError.Lines = MacError;
                        TbError.Refresh();
                        break;
                    case "08": // классификатор источников внешнего финансирования бюджета
                        GSprav._PREFIKS = "klk_Istvne";
                        GSprav.ReadKlk(Pb);
                        Ierr++;
                        MacError[Ierr] = "Классификатор источников внешнего финансирования дефицита ФБ обработан. Загружено - " + GSprav._KOL_RECORD.ToString() + " записей";
                        TbError.Lines = MacError;
                        TbError.Refresh();
                        break;
                    case "09": // классификатор видов изменений
                        GSprav._PREFIKS = "klk_Vidizm";
                        GSprav.ReadKlk(Pb);
                        Ierr++;
                        MacError[Ierr] = "Классификатор видов изменений обработан. Загружено - " + GSprav._KOL_RECORD.ToString() + " записей";
                        TbError.Lines = MacError;
                        TbError.Refresh();
                        break;
                    case "10": // классификатор структурных подразделений Минфина России
                        GSprav._PREFIKS = "klk_Dep";
                        Ierr++;
                        GSprav.ReadKlk(Pb);
                        MacError[Ierr] = "Классификатор структурных подразделений Минфина России обработан. Загружено - " + GSprav._KOL_RECORD.ToString() + " записей";
                        TbError.Lines = MacError;
                        TbError.Refresh();
                        break;
                    case "16": // классификатор <По вопросу>
                        GSprav._PREFIKS = "klk_Question";
                        GSprav.ReadKlk(Pb);
                        Ierr++;
                        MacError[Ierr] = "Классификатор <По вопросу> обработан. Загружено - " + GSprav._KOL_RECORD.ToString() + " записей";
                        TbError.Lines = MacError;
                        TbError.Refresh();
                        break;
                    case "17": // проектный классификатор глав
                        GSprav._PREFIKS = "klk_Glava_P";
                        GSprav.ReadKlk(Pb);
                        Ierr++;
                        MacError[Ierr] = "Проектный классификатор глав обработан. Загружено - " + GSprav._KOL_RECORD.ToString() + " записей";
                        TbError.Lines = MacError;
                        TbError.Refresh();
                        break;
                    case "18": // классификатор разделов/подразделов
                        GSprav._PREFIKS = "klk_Razdel_P";
                        GSprav.ReadKlk(Pb);
                        Ierr++;
                        MacError[Ierr] = "Проектный классификатор разделов/подразделов обработан. Загружено - " + GSprav._KOL_RECORD.ToString() + " записей";
                        TbError.Lines = MacError;
                        TbError.Refresh();
                        break;
                    case "19": // классификатор целевых статей
                        GSprav._PREFIKS = "klk_Statia_P";
                        GSprav.ReadKlk(Pb);
                        Ierr++;
                        MacError[Ierr] = "Проектный классификатор целевых статей обработан. Загружено - " + GSprav._KOL_RECORD.ToString() + " записей";
                        TbError.Lines = MacError;
                        TbError.Refresh();
                        break;
                    case "20": // классификатор видов расходов
                        GSprav._PREFIKS = "klk_Vid_P";
                        GSprav.ReadKlk(Pb);
                        Ierr++;
                        MacError[Ierr] = "Проектный классификатор видов расходов обработан. Загружено - " + GSprav._KOL_RECORD.ToString() + " записей";
                        TbError.Lines = MacError;
                        TbError.Refresh();
                        break;
                    case "21": // классификатор КОСГУ
                        GSprav._PREFIKS = "klk_Kosgu_P";
                        GSprav.ReadKlk(Pb);
                        Ierr++;
                        MacError[Ierr] = "Проектный класификатор КОСГУ обработан. Загружено - " + GSprav._KOL_RECORD.ToString() + " записей";
                        TbError.Lines = MacError;
                        TbError.Refresh();
                        break;
                    case "22": // классификатор источников внутреннего финансирования бюджета
                        GSprav._PREFIKS = "klk_Istvnu_P";
                        GSprav.ReadKlk(Pb);
                        Ierr++;
                        MacError[Ierr] = "Проектный классификатор источников внутреннего финансирования дефицита ФБ обработан. Загружено - " + GSprav._KOL_RECORD.ToString() + " записей";
                        TbError.Lines = MacError;
                        TbError.Refresh();
                        break;
                    case "23": // классификатор источников внешнего финансирования бюджета
                        GSprav._PREFIKS = "klk_Istvne_P";
                        GSprav.ReadKlk(Pb);
                        Ierr++;
                        MacError[Ierr] = "Проектный классификатор источников внешнего финансирования дефицита ФБ обработан. Загружено - " + GSprav._KOL_RECORD.ToString() + " записей";
                        TbError.Lines = MacError;
                        TbError.Refresh();
                        break;
                    case "14": // справочник КОСГУ
                        // The Spr_ prefixes without a suffix are read by ReadSpr. The ones below
                        // that also set _PREFIKS0 go through ReadSpr_0.
                        GSprav._PREFIKS = "Spr_Kosgu";
                        GSprav.ReadSpr();
                        Ierr++;
                        MacError[Ierr] = "Справочник КОСГУ обработан. Загружено - " + GSprav._KOL_RECORD.ToString() + " записей";
                        TbError.Lines = MacError;
                        TbError.Refresh();
                        break;
                    case "24": // проектный справочник КОСГУ
                        GSprav._PREFIKS = "Spr_Kosgu_P";
                        GSprav.ReadSpr();
                        Ierr++;
                        MacError[Ierr] = "Проектный справочник КОСГУ обработан. Загружено - " + GSprav._KOL_RECORD.ToString() + " записей";
                        TbError.Lines = MacError;
                        TbError.Refresh();
                        break;
                    case "29": // классификатор источников финансирования дефицита федерального бюджета
                        GSprav._PREFIKS = "klk_Ist";
                        GSprav.ReadKlk(Pb);
                        Ierr++;
                        MacError[Ierr] = "Классификатор источников финансирования дефицита ФБ обработан. Загружено - " + GSprav._KOL_RECORD.ToString() + " записей";
                        TbError.Lines = MacError;
                        TbError.Refresh();
                        break;
                    case "30": // проектный классификатор источников финансирования дефицита федерального бюджета
                        GSprav._PREFIKS = "klk_Ist_P";
                        GSprav.ReadKlk(Pb);
                        Ierr++;
                        MacError[Ierr] = "Проектный классификатор источников финансирования дефицита ФБ обработан. Загружено - " + GSprav._KOL_RECORD.ToString() + " записей";
                        TbError.Lines = MacError;
                        TbError.Refresh();
                        break;
                    case "12": // справочник источников внешнего финансирования дефицитов бюджета
                        GSprav._PREFIKS = "Spr_ISTVNE";
                        // _PREFIKS0 is not cleared between files, so every ReadSpr_0 case must set
                        // it itself. Project and non-project variants share the same value.
                        GSprav._PREFIKS0 = "_ISTVNE";
                        GSprav.ReadSpr_0();
                        Ierr++;
                        MacError[Ierr] = "Справочник источников внешнего финансирования дефицитов бюджета обработан. Загружено - " + GSprav._KOL_RECORD.ToString() + " записей";
                        TbError.Lines = MacError;
                        TbError.Refresh();
                        break;
                    case "11": // справочник источников внутреннего финансирования дефицитов бюджета
                        GSprav._PREFIKS = "Spr_ISTVNU";
                        GSprav._PREFIKS0 = "_ISTVNU";
                        GSprav.ReadSpr_0();
                        Ierr++;
                        MacError[Ierr] = "Справочник источников внутреннего финансирования дефицитов бюджета обработан. Загружено - " + GSprav._KOL_RECORD.ToString() + " записей";
                        TbError.Lines = MacError;
                        TbError.Refresh();
                        break;
                    case "26": // проектный справочник источников внешнего финансирования дефицитов бюджета
                        GSprav._PREFIKS = "Spr_ISTVNE_P";
                        GSprav._PREFIKS0 = "_ISTVNE";
                        GSprav.ReadSpr_0();
                        Ierr++;
                        MacError[Ierr] = "Проектный справочник источников внешнего финансирования дефицитов бюджета обработан. Загружено - " + GSprav._KOL_RECORD.ToString() + " записей";
                        TbError.Lines = MacError;
                        TbError.Refresh();
                        break;
                    case "25": // проектный справочник источников внутреннего финансирования дефицитов бюджета
                        GSprav._PREFIKS = "Spr_ISTVNU_P";
                        GSprav._PREFIKS0 = "_ISTVNU";
                        GSprav.ReadSpr_0();
                        Ierr++;
                        MacError[Ierr] = "Проектный справочник источников внутреннего финансирования дефицитов бюджета обработан. Загружено - " + GSprav._KOL_RECORD.ToString() + " записей";
                        TbError.Lines = MacError;
                        TbError.Refresh();
                        break;
                    case "31": // справочник источников финансирования дефицитов бюджета
                        GSprav._PREFIKS = "Spr_IST";
                        GSprav._PREFIKS0 = "_IST";
                        GSprav.ReadSpr_0();
                        Ierr++;
                        MacError[Ierr] = "Cправочник источников  финансирования дефицитов бюджета обработан. Загружено - " + GSprav._KOL_RECORD.ToString() + " записей";
                        TbError.Lines = MacError;
                        TbError.Refresh();
                        break;
                    case "32": // проектный справочник источников финансирования дефицитов бюджета
                        GSprav._PREFIKS = "Spr_IST_P";
                        GSprav._PREFIKS0 = "_IST";
                        GSprav.ReadSpr_0();
                        Ierr++;
                        MacError[Ierr] = "Проектный справочник источников финансирования дефицитов бюджета обработан. Загружено - " + GSprav._KOL_RECORD.ToString() + " записей";
                        TbError.Lines = MacError;
                        TbError.Refresh();
                        break;
                    case "27": // справочник целевых статей (расходов)
                        GSprav._PREFIKS = "Spr_STATIA";
                        GSprav._PREFIKS0 = "_STATIA";
                        GSprav.ReadSpr_0();
                        Ierr++;
                        MacError[Ierr] = "Cправочник целевых статей обработан. Загружено - " + GSprav._KOL_RECORD.ToString() + " записей";
                        TbError.Lines = MacError;
                        TbError.Refresh();
                        break;
                    case "28": // проектный справочник целевых статей (расходов)
                        GSprav._PREFIKS = "Spr_STATIA_P";
                        GSprav._PREFIKS0 = "_STATIA";
                        GSprav.ReadSpr_0();
                        Ierr++;
                        MacError[Ierr] = "Проектный справочник целевых статей обработан. Загружено - " + GSprav._KOL_RECORD.ToString() + " записей";
                        TbError.Lines = MacError;
                        TbError.Refresh();
                        break;
                    default:
                        break;
                }
            }
            // The scan array is released, and the next open creates a new dialog.
            OpFile = null;
            itms = null;

            // The current directory is moved out of the temp folder before the folder is deleted
            // with everything it contains.
            Directory.SetCurrentDirectory(_CurPath);
            Directory.Delete(_PathLoad, true);
            // This must run after all tables are loaded. It sets _CODE_GLAVA_MAIN from
            // Spr_glava_main, or to "XXXXX" when that table is empty.
            TestGlava();
            // если главный код главы не найден, заполняем спец справочник
            if (GSprav._CODE_GLAVA_MAIN == "XXXXX")
            {
                using (Spr07AGlavaMain FGlavaMain = new Spr07AGlavaMain())
                {
                    // The user fills the main chapter code here when the table held no rows.
                    FGlavaMain.ShowDialog();
                }
            }
            // Loading stays off because the temp folder is gone, so a new archive has to be opened
            // first.
            btnLoad.Enabled = false;
            btnOpen.Enabled = true;
            btnClose.Enabled = true;
            MessageBox.Show("Обработка справочников завершена!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
        /// <summary>
        /// This reads every row of Spr_glava_main, and the last row read wins. It needs the shared
        /// connection FStart.Gds._OleCon2007 to be open already.
        /// </summary>
        private void TestGlava()
        {
            // проверяем наличие справочника
            string sqlstr = " Select CODE_GLAVA from Spr_glava_main ";
            using (OleDbCommand cmdstr = new OleDbCommand(sqlstr, FStart.Gds._OleCon2007))
            {
                OleDbDataReader rrdr = cmdstr.ExecuteReader();
                if (rrdr.HasRows)
                {
                    while (rrdr.Read())
                    {
                        GSprav._CODE_GLAVA_MAIN = rrdr["CODE_GLAVA"].ToString().Trim();
                    }
                    rrdr.Close();
                }
                else { GSprav._CODE_GLAVA_MAIN = "XXXXX"; rrdr.Close(); }
            }
        }
        private void SpravControl(string Lname)
        {
            GSprav._Error = 0;
            string FaktName = "";
            DirectoryInfo D = new DirectoryInfo(Lname);
            FaktName = D.Name.ToString();
            // The length check comes first so that Substring is never called on a name shorter
            // than 7 characters.
            if (FaktName.Length < 7 || FaktName.Substring(0, 7) != "092091S")
                GSprav._Error = -1;
            else
            {
                FileInfo F = new FileInfo(Lname);
                // The extension comparison ignores case, so ".exe" and ".EXE" both pass.
                if (F.Extension.ToUpper() != ".EXE") GSprav._Error = -1;
            }
        }

    }
}
