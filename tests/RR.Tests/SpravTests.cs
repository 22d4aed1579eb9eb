/*
 * Drives the reference-book forms end to end against a fresh TestDb. Each test builds its input
 * files: zip archives under the Минфин name for Spr01LoadSpr, or pipe-separated treasury files for
 * R04LoadKazna. It then opens the form, answers its file dialog through AnswerFile and clicks the
 * buttons. It checks the log lines in TbError, the messages Ui.Run collects, the database rows and
 * the session chapter in FStart.GGlava. SeedGlava puts a chosen chapter in place and reloads
 * FStart.GGlava, which the treasury and account forms need before they open.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using static RR.Tests.Ui;

namespace RR.Tests
{
    /// <summary>
    /// Reference books: the Минфин classifier archive (Spr01LoadSpr + rar's stand-in), the chapter choice (Spr07AGlavaMain),
    /// the treasury files (R04LoadKazna), accounts (Spr05Chet) and treasury bodies (Spr09TOFK).
    /// No real RAR can be made here (no rar package), so the archives are zip files under the Минфин name 092091S….exe: unar reads both.
    /// </summary>
    public class SpravTests
    {
        /// <summary>
        /// Turns the single value of a COUNT query into an int so it can be compared with int
        /// literals.
        /// </summary>
        static int Count(TestDb db, string sql)
        {
            return Convert.ToInt32(db.Scalar(sql));
        }

        /// <summary>
        /// Builds one record in the loaders' format: fields joined by '|' with a trailing '|', so
        /// Line("092", "x") gives "092|x|".
        /// </summary>
        static string Line(params string[] w)
        {
            return string.Join("|", w) + "|";
        }

        static string Write(string folder, string name, params string[] lines)
        {
            string p = Path.Combine(folder, name);
            // Written in Encoding.Default, the same encoding the CHC export is read back with in
            // Accounts_AddedAccountIsExportedInChcFormat_ThenDeleted.
            File.WriteAllLines(p, lines, Encoding.Default);
            return p;
        }

        /// <summary>A classifier archive named as the Минфин set names it; its files as name → lines</summary>
        static string Archive(string folder, string name, Dictionary<string, string[]> files)
        {
            // The files go into their own src- folder and zip runs with that folder as its working
            // directory, so the archive entries carry bare file names.
            string src = Path.Combine(folder, "src-" + name);
            Directory.CreateDirectory(src);
            foreach (var kv in files)
                Write(src, kv.Key, kv.Value);
            string arc = Path.Combine(folder, name);
            // WaitForExit makes sure the archive is complete before the form is asked to open it.
            using (Process p = Process.Start(new ProcessStartInfo("zip", "-q \"" + arc + "\" " + string.Join(" ", files.Keys)) { WorkingDirectory = src, UseShellExecute = false }))
                p.WaitForExit();
            return arc;
        }

        /// <summary>Открыть → rar unpacks into TempSprav → Загрузить; onGlava answers Spr07AGlavaMain</summary>
        static List<string> LoadArchive(string arc, int files, Func<Form, bool> onGlava, out string[] log)
        {
            // The log is captured through a local, because an out parameter cannot be assigned
            // inside the lambda.
            string[] lines = null;
            var msgs = Ui.Run(() =>
            {
                using (Spr01LoadSpr f = new Spr01LoadSpr())
                {
                    f.Show();
                    Click(f, "btnOpen");
                    string temp = Path.Combine(Application.StartupPath, "TempSprav");
                    // Polls TempSprav until it holds more than `files` entries, at most 100 times
                    // 100 ms (10 s); after the limit it goes on without failing.
                    for (int i = 0; i < 100 && Directory.GetFiles(temp).Length < files + 1; i++)
                        Thread.Sleep(100);
                    Thread.Sleep(300);
                    Click(f, "btnLoad");
                    lines = Get<TextBox>(f, "TbError").Lines;
                    // Loading must remove the unpack folder again.
                    Assert.False(Directory.Exists(temp));
                }
            }, d => AnswerFile(d, arc) || (onGlava != null && onGlava(d)));
            log = lines;
            return msgs;
        }

        /// <summary>
        /// Two chapter records, 092 and 093, both current (W). The first load, the chapter choice
        /// and the versioning load all use them.
        /// </summary>
        static readonly string[] Glava1 = { Line("092", "Министерство финансов Российской Федерации", "Минфин России", "W", "01.03.2020"), Line("093", "Федеральное казначейство", "Казначейство России", "W", "01.03.2020") };

        [Fact]
        public void ClassifierArchive_LoadsKlkAndSpr_SecondLoadVersionsChangedRow()
        {
            using (var db = new TestDb())
            {
                // The chosen chapter is already in SPR_GLAVA_MAIN, so this test passes no onGlava.
                // GlavaMain_ChoiceGivesSprGlavaMainAndSessionTheChapter starts without the row and
                // answers Spr07AGlavaMain.
                db.Exec("INSERT INTO SPR_GLAVA_MAIN (CODE_GLAVA, ID_TOFK_GRBS, ID_TOFK_BP_VAL, NUM_ACCOUNT_R, DATE_LOAD) VALUES ('092', 0, 0, ' ', '2020-01-01')");
                string[] log;
                // Four TXT files, so the helper waits for more than 4 entries in TempSprav.
                var msgs = LoadArchive(Archive(db.Folder, "092091S15032001.exe", new Dictionary<string, string[]> {
                    { "09209101.TXT", Glava1 },
                    { "09209102.TXT", new[] { Line("0100", "Общегосударственные вопросы", "ОГВ", "W", "15.03.2020"), Line("0106", "Старый подраздел", "Старый", "D", "15.03.2020") } },
                    { "09209114.TXT", new[] { "200|N|900|S", "210|N|200|", "211|Y|210|", "212|N|" } },   // a line short of fields is passed over
                    { "09209127.TXT", new[] { "0010000|N|", "0010001|Y|0010000", "0010002|Y" } } }), 4, null, out log);
                Assert.Equal(new[] { "Обработка справочников завершена!" }, msgs);
                Assert.Contains("Классификатор глав обработан. Загружено - 2 записей", log);
                // Of the four KOSGU lines only three are counted, because the short "212|N|" is
                // skipped.
                Assert.Contains("Справочник КОСГУ обработан. Загружено - 3 записей", log);
                Assert.Equal(2, Count(db, "SELECT COUNT(*) FROM KLK_GLAVA WHERE SIGN_DELETE = 'W'"));
                Assert.Equal("Общегосударственные вопросы", db.Scalar("SELECT F_NAME_RAZDEL FROM KLK_RAZDEL WHERE CODE_RAZDEL = '0100'"));
                Assert.Equal(1, Count(db, "SELECT COUNT(*) FROM KLK_RAZDEL"));   // a line marked D is not loaded
                // Fields of a KOSGU line map as code, SIGN_TERM, parent code, SIGN_SVOD:
                // "200|N|900|S" gives CODE_KOSGU 200, CODE_KOSGU_H 900.
                Assert.Equal("900", db.Scalar("SELECT CODE_KOSGU_H FROM SPR_KOSGU WHERE CODE_KOSGU = '200' AND SIGN_TERM = 'N' AND SIGN_SVOD = 'S'"));
                Assert.Equal("0010000", db.Scalar("SELECT CODE_STATIA_H FROM SPR_STATIA WHERE CODE_STATIA = '0010001' AND SIGN_TERM = 'Y'"));

                // Second set, dated later in its name. 092 is repeated unchanged, while 093 comes
                // with a new full name and date 01.04.2020.
                LoadArchive(Archive(db.Folder, "092091S01042001.exe", new Dictionary<string, string[]> {
                    { "09209101.TXT", new[] { Glava1[0], Line("093", "Федеральное казначейство (Казначейство России)", "Казначейство России", "W", "01.04.2020") } } }), 1, null, out log);
                // The log still counts both records read, even though only one of them changed.
                Assert.Contains("Классификатор глав обработан. Загружено - 2 записей", log);
                // The changed chapter keeps its old row, now marked D, and gets a new W row
                // carrying the new name and load date: 2 + 1 = 3 rows in all.
                Assert.Equal("D", db.Scalar("SELECT SIGN_DELETE FROM KLK_GLAVA WHERE F_NAME_GLAVA = 'Федеральное казначейство'"));
                Assert.Equal("W", db.Scalar("SELECT SIGN_DELETE FROM KLK_GLAVA WHERE F_NAME_GLAVA = 'Федеральное казначейство (Казначейство России)'"));
                Assert.Equal(new DateTime(2020, 4, 1), db.Scalar("SELECT DATE_LOAD FROM KLK_GLAVA WHERE CODE_GLAVA = '093' AND SIGN_DELETE = 'W'"));
                Assert.Equal(3, Count(db, "SELECT COUNT(*) FROM KLK_GLAVA"));   // 092 unchanged: no new version
            }
        }

        [Fact]
        public void ClassifierLoad_RefusesFileNotNamedAsTheMinfinSet()
        {
            using (var db = new TestDb())
            {
                // "092091S01.zip" has the chapter prefix but not the set's name pattern, so the
                // form rejects it on opening.
                string wrong = Write(db.Folder, "092091S01.zip", "x");
                var msgs = Ui.Run(() =>
                {
                    using (Spr01LoadSpr f = new Spr01LoadSpr())
                    {
                        f.Show();
                        Click(f, "btnOpen");
                        // After the refusal Загрузить stays disabled, so nothing can be loaded
                        // from the wrong file.
                        Assert.False(Get<Button>(f, "btnLoad").Enabled);
                    }
                }, d => AnswerFile(d, wrong));
                Assert.Equal(new[] { "Не верно выбран файл!" }, msgs);
            }
        }

        [Fact]
        public void GlavaMain_ChoiceGivesSprGlavaMainAndSessionTheChapter()
        {
            using (var db = new TestDb())
            {
                List<string> listed = null;
                string[] log;
                LoadArchive(Archive(db.Folder, "092091S15032001.exe", new Dictionary<string, string[]> { { "09209101.TXT", Glava1 } }), 1, d =>
                {
                    // Only the chapter choice is answered; returning false leaves other dialogs to
                    // the file answer.
                    if (!(d is Spr07AGlavaMain)) return false;
                    ListView lv = Get<ListView>(d, "LvGlava");
                    // Each entry is the code plus the third column, the short name, as the list
                    // shows it.
                    listed = lv.Items.Cast<ListViewItem>().Select(i => i.Text + " " + i.SubItems[2].Text).ToList();
                    lv.Items[0].Selected = false;
                    // The first row is deselected before the second is chosen, so only 093 is
                    // handed back.
                    lv.Items[1].Selected = true;
                    Click(d, "btnSelect");
                    return true;
                }, out log);
                Assert.Equal(new[] { "092 Минфин России", "093 Казначейство России" }, listed);
                Assert.Equal("093", db.Scalar("SELECT CODE_GLAVA FROM SPR_GLAVA_MAIN"));
                // The new SPR_GLAVA_MAIN row starts with zero treasury ids and a blank account,
                // which the treasury loads fill in later.
                Assert.Equal(1, Count(db, "SELECT COUNT(*) FROM SPR_GLAVA_MAIN WHERE ID_TOFK_GRBS = 0 AND ID_TOFK_BP_VAL = 0 AND TRIM(NUM_ACCOUNT_R) = ''"));
                Assert.Equal(DateTime.Today, db.Scalar("SELECT DATE_LOAD FROM SPR_GLAVA_MAIN"));
                // The session object is set too, with the full name taken from KLK_GLAVA.
                Assert.Equal("093", FStart.GGlava._Code_Glava);
                Assert.Equal("Федеральное казначейство", FStart.GGlava._FName_Glava);
            }
        }

        /// <summary>
        /// Seeds a current chapter and its SPR_GLAVA_MAIN row with zero treasury ids. ZagrGlava
        /// then reloads the session so the forms see that chapter.
        /// </summary>
        static void SeedGlava(TestDb db, string code)
        {
            db.Exec("INSERT INTO KLK_GLAVA (CODE_GLAVA, F_NAME_GLAVA, S_NAME_GLAVA, SIGN_DELETE, DATE_LOAD) VALUES ('" + code + "', 'Министерство финансов Российской Федерации', 'Минфин России', 'W', '2020-01-01')");
            db.Exec("INSERT INTO SPR_GLAVA_MAIN (CODE_GLAVA, ID_TOFK_GRBS, ID_TOFK_BP_VAL, NUM_ACCOUNT_R, DATE_LOAD) VALUES ('" + code + "', 0, 0, ' ', '2020-01-01')");
            FStart.GGlava.ZagrGlava();
        }

        /// <summary>Открыть → Загрузить in R04LoadKazna; returns the messages, the control lines in log</summary>
        static List<string> LoadKazna(string file, out string[] log)
        {
            string[] lines = null;
            var msgs = Ui.Run(() =>
            {
                using (R04LoadKazna f = new R04LoadKazna())
                {
                    f.Show();
                    Click(f, "btnOpen");
                    Click(f, "btnLoad");
                    // Empty lines are dropped so that log.Last() is the final summary line.
                    lines = Get<TextBox>(f, "TbError").Lines.Where(l => l != "").ToArray();
                }
            }, d => AnswerFile(d, file));
            log = lines;
            return msgs;
        }

        /// <summary>
        /// A BBRL record of 28 fields, all empty except the ones set here. Slot 2 becomes CODE_BP,
        /// slots 3 and 4 the full and short names, and the date goes into slots 21 and 26.
        /// </summary>
        static string[] Bbrl(string code, string fname, string sname, string date)
        {
            string[] w = Enumerable.Repeat("", 28).ToArray();
            w[0] = "BBRL"; w[2] = code; w[3] = fname; w[4] = sname; w[7] = "092"; w[8] = "00092"; w[21] = date; w[25] = "1"; w[26] = date;
            return w;
        }

        [Fact]
        public void TreasuryFiles_LoadBodiesRecipientsAndAccounts()
        {
            using (var db = new TestDb())
            {
                SeedGlava(db, "092");
                string[] log;
                // Two TFST lines, 9500 and 7300.
                LoadKazna(Write(db.Folder, "TOFK.TF1",
                    Line("TFST", "", "", "9500", "Управление Федерального казначейства по г. Москве", "УФК по г. Москве", "", "", "", "", "", "15.03.2020"),
                    Line("TFST", "", "", "7300", "Управление Федерального казначейства по Ульяновской области", "УФК по Ульяновской области", "", "", "", "", "", "15.03.2020")), out log);
                Assert.Equal("Справочник ТОФК обработан. Загружено - 2 записей", log.Last());
                // Loading the bodies also sets the session's treasury body to 9500 and writes its
                // ID_TOFK into the chapter's ID_TOFK_BP_VAL.
                Assert.Equal("9500", FStart.GGlava._Code_TOFK);
                Assert.Equal(db.Scalar("SELECT ID_TOFK FROM SPR_TOFK WHERE CODE_TOFK = '9500'"), db.Scalar("SELECT ID_TOFK_BP_VAL FROM SPR_GLAVA_MAIN"));

                // The TO line addresses 00092; the two BBRL lines become SPR_BP rows 00112 and
                // 00113.
                LoadKazna(Write(db.Folder, "BP.BP1", Line("TO", "1", "00092"),
                    Line(Bbrl("00112", "Федеральное бюджетное учреждение", "ФБУ", "15.03.2020")),
                    Line(Bbrl("00113", "Федеральное казенное учреждение", "ФКУ", "15.03.2020"))), out log);
                Assert.Equal("Справочник участников бюджетного процесса обработан. Загружено - 2 записей", log.Last());
                Assert.Equal("ФКУ", db.Scalar("SELECT S_NAME_BP FROM SPR_BP WHERE CODE_BP = '00113' AND SIGN_DELETE = 'W'"));

                // Five CHSTR lines, of which two are loaded. 00092 is the chapter's own account,
                // 00112/03 sits beside 00112/01, and 00114 has no SPR_BP row, which logs the
                // "Отсутствует БП" line.
                LoadKazna(Write(db.Folder, "CH.CH1", Line("FK", "TXCH"), Line("FROM", "", "", "1", "9500"), Line("TO", "1", "00092"), Line("CH", "", "", "1", "092"),
                    Line("CHSTR", "", "00092", "01", "01951000920", "", "", "9500", "", "", "15.03.2020"),   // the chapter's own account: skipped
                    Line("CHSTR", "", "00112", "01", "01951001120", "", "", "9500", "", "", "15.03.2020"),
                    Line("CHSTR", "", "00112", "03", "03951001120", "", "", "9500", "", "", "15.03.2020"),   // 03 beside 01: dropped
                    Line("CHSTR", "", "00113", "03", "03731001130", "", "", "7300", "", "", "15.03.2020"),
                    Line("CHSTR", "", "00114", "03", "03951001140", "", "", "9500", "", "", "15.03.2020")), out log);
                Assert.Contains("Лицевой счет № 03951001140 не загружен. Отсутствует БП -00114", log);
                Assert.Equal("Справочник лицевых счетов обработан. Загружено - 2 записей", log.Last());
                // Each loaded account keeps the TOFK named in its own line, so 00113 goes to 7300
                // while the others go to 9500.
                Assert.Equal(new[] { "01951001120 00112 9500 W", "03731001130 00113 7300 W" }, Accounts(db));
                Assert.Equal(new DateTime(2020, 3, 15), db.Scalar("SELECT DATE_LOAD FROM SPR_ACCOUNT WHERE NUM_ACCOUNT = '03731001130'"));
            }
        }

        [Fact]
        public void TreasuryFile_RefusedThenGoodInTheSameWindow_GoodOneLoaded()
        {
            using (var db = new TestDb())
            {
                SeedGlava(db, "092");
                // Builds a VERL record of 20 fields with the code in slot 2, the name "Учреждение
                // <code>" in slot 3 and the date in slot 18.
                Func<string, string> verl = code => { string[] w = Enumerable.Repeat("", 20).ToArray(); w[0] = "VERL"; w[2] = code; w[3] = "Учреждение " + code; w[4] = code; w[7] = "00092"; w[18] = "15.03.2020"; return Line(w); };
                // The same code twice makes the whole file be refused.
                string bad = Write(db.Folder, "DUP.VE1", Line("TO", "1", "00092"), verl("00112"), verl("00112"));
                string good = Write(db.Folder, "GOOD.VE1", Line("TO", "1", "00092"), verl("00113"));
                R04LoadKazna f = null;
                string[] refused = null, loaded = null;
                Ui.Run(() =>
                {
                    // The form is created outside a using block so the second run can reuse the
                    // same window, and the using there disposes it.
                    f = new R04LoadKazna();
                    f.Show();
                    Click(f, "btnOpen");
                    Click(f, "btnLoad");
                    refused = Get<TextBox>(f, "TbError").Lines;
                }, d => AnswerFile(d, bad));
                Ui.Run(() =>
                {
                    using (f)
                    {
                        Click(f, "btnOpen");
                        Click(f, "btnLoad");
                        loaded = Get<TextBox>(f, "TbError").Lines.Where(l => l != "").ToArray();
                    }
                }, d => AnswerFile(d, good));
                Assert.Contains("Справочник VE не загружен!", refused);
                // After the refusal the same window still loads a good file.
                Assert.Equal("Справочник VE обработан. Загружено - 1 записей", loaded.Last());
                Assert.Equal("Учреждение 00113", db.Scalar("SELECT F_NAME_BP FROM SPR_BP WHERE CODE_BP = '00113' AND SIGN_DELETE = 'W'"));
            }
        }

        static string[] Accounts(TestDb db)
        {
            // Each row is "account BP TOFK sign", ordered by account number, joined with ',' and
            // split again. This needs at least one joined row, since on none the cast gives null.
            return ((string)db.Scalar("SELECT group_concat(R, ',') FROM (SELECT A.NUM_ACCOUNT || ' ' || B.CODE_BP || ' ' || T.CODE_TOFK || ' ' || A.SIGN_DELETE AS R FROM (SPR_ACCOUNT A INNER JOIN SPR_BP B ON A.ID_BP = B.ID_BP) INNER JOIN SPR_TOFK T ON A.ID_TOFK = T.ID_TOFK ORDER BY A.NUM_ACCOUNT)")).Split(',');
        }

        [Fact]
        public void TreasuryAccounts_ForAnotherChapter_Refused()
        {
            using (var db = new TestDb())
            {
                SeedGlava(db, "092");
                string[] log;
                // The file names chapter 093 (TO 00093, CH 093) while the session chapter is 092.
                var msgs = LoadKazna(Write(db.Folder, "CH.CH1", Line("FK", "TXCH"), Line("TO", "1", "00093"), Line("CH", "", "", "1", "093"),
                    Line("CHSTR", "", "00112", "03", "03951001120", "", "", "9500", "", "", "15.03.2020")), out log);
                Assert.Equal(new[] { "Неверен код главы" }, msgs);
                Assert.Equal("Справочник лицевых счетов не загружен!", log.Last());
                // A refused file writes no account at all.
                Assert.Equal(0, Count(db, "SELECT COUNT(*) FROM SPR_ACCOUNT"));
            }
        }

        [Fact]
        public void Accounts_AddedAccountIsExportedInChcFormat_ThenDeleted()
        {
            using (var db = new TestDb())
            {
                db.Exec("INSERT INTO SPR_TOFK (CODE_TOFK, F_NAME_TOFK, S_NAME_TOFK, SIGN_DELETE, DATE_LOAD) VALUES ('9500', 'Управление Федерального казначейства по г. Москве', 'УФК по г. Москве', 'W', '2020-01-01')");
                db.Exec("INSERT INTO SPR_BP (CODE_BP, F_NAME_BP, S_NAME_BP, SIGN_DELETE, DATE_LOAD) VALUES ('00112', 'Федеральное бюджетное учреждение', 'ФБУ', 'W', '2020-01-01')");
                SeedGlava(db, "092");
                // The chapter is pointed at treasury id 1 for both fields and ZagrGlava is called
                // again, since the session keeps the values read before.
                db.Exec("UPDATE SPR_GLAVA_MAIN SET ID_TOFK_GRBS = 1, ID_TOFK_BP_VAL = 1");
                FStart.GGlava.ZagrGlava();
                // The path the export's save dialog is answered with.
                string chc = Path.Combine(db.Folder, "00092.CHC");
                int listed = -1;
                var msgs = Ui.Run(() =>
                {
                    using (Spr05Chet f = new Spr05Chet())
                    {
                        f.Show();
                        Click(f, "btnadd");
                        Get<MaskedTextBox>(f, "mTyp").Text = "03";
                        Get<MaskedTextBox>(f, "mTofk").Text = "9500";
                        // lvBp is reached as a field of the form, not by name.
                        f.lvBp.Items[0].Selected = true;
                        Click(f, "btnsave");
                        // The count after saving: the single added account.
                        listed = f.LvChet.Items.Count;
                        Click(f, "btnUnload");
                        // The same account is then deleted and saved, which must leave both the
                        // list and SPR_LICCHET empty.
                        f.LvChet.Items[0].Selected = true;
                        Click(f, "btndel");
                        Click(f, "btnsave");
                        Assert.Empty(f.LvChet.Items);
                    }
                }, d => AnswerFile(d, chc));
                Assert.Equal(1, listed);
                Assert.Equal(new[] { "Текстовый файл сформирован!" }, msgs);
                // The CHC layout: FK header, FROM with the chapter's BP code and full name, TO
                // with the TOFK code and name, CH with the chapter, and one CHSTR per account.
                // Today's date is in dd.MM.yyyy form.
                Assert.Equal(new[] {
                    "FK|TXAP090101|ГРС_РР|01|",
                    "FROM|||1|00092|Министерство финансов Российской Федерации|",
                    "TO|9500|Управление Федерального казначейства по г. Москве|1|||",
                    "CH||Федеральный бюджет|1|092|||||",
                    "CHSTR||00112|03|03951001120|||9500|||" + DateTime.Today.ToString("dd.MM.yyyy") + "|" }, File.ReadAllLines(chc, Encoding.Default));
                Assert.Equal(0, Count(db, "SELECT COUNT(*) FROM SPR_LICCHET"));
            }
        }

        [Fact]
        public void Tofk_DeletedBodiesHiddenUntilBoxChecked()
        {
            using (var db = new TestDb())
            {
                // Two bodies with the same code: an older one marked D and the current W one.
                db.Exec("INSERT INTO SPR_TOFK (CODE_TOFK, F_NAME_TOFK, S_NAME_TOFK, SIGN_DELETE, DATE_LOAD) VALUES ('9500', 'Управление по г. Москве (старое)', 'УФК старое', 'D', '2019-01-01')");
                db.Exec("INSERT INTO SPR_TOFK (CODE_TOFK, F_NAME_TOFK, S_NAME_TOFK, SIGN_DELETE, DATE_LOAD) VALUES ('9500', 'Управление Федерального казначейства по г. Москве', 'УФК по г. Москве', 'W', '2020-03-15')");
                string[] shown = null, all = null;
                Ui.Run(() =>
                {
                    using (Spr09TOFK f = new Spr09TOFK())
                    {
                        f.Show();
                        ListView lv = Get<ListView>(f, "LvTofk");
                        Func<string[]> rows = () => lv.Items.Cast<ListViewItem>().Select(i => string.Join(";", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))).ToArray();
                        shown = rows();
                        // The label shows the full name of the current body.
                        Assert.Equal("Управление Федерального казначейства по г. Москве", Get<Label>(f, "LbBpnaimMax").Text);
                        // Checking Chbox adds the deleted rows to the list.
                        Get<CheckBox>(f, "Chbox").Checked = true;
                        all = rows();
                    }
                });
                // Columns are code, short name, full name, status word and load date in
                // dd.MM.yyyy; SIGN_DELETE W is shown as Действующий and D as Недействующий.
                Assert.Equal(new[] { "9500;УФК по г. Москве;Управление Федерального казначейства по г. Москве;Действующий;15.03.2020" }, shown);
                Assert.Equal(2, all.Length);
                Assert.Contains("9500;УФК старое;Управление по г. Москве (старое);Недействующий;01.01.2019", all);
            }
        }
    }
}
