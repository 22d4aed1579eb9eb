/*
 * Tests the RR list R01LookRu and the jobs its buttons start: loading an .AP file through
 * R06LoadRR, opening R02EditRu, forming through R05Formir, writing the treasury file, applying
 * answers and deleting. Seed fills reference tables, WriteAp writes a one-RR file and Answer
 * returns a dialog handler that gives file dialogs a path and drives R06LoadRR; Draft joins them
 * through the list's BtnLoad. Open leaves the list open across several Ui.Run calls, and Do
 * selects a row, clicks a button and returns the messages shown. Status and lock are read back
 * from RR_INFO, which holds a single RR in most tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Xunit;
using static RR.Tests.Ui;

namespace RR.Tests
{
    /// <summary>
    /// Expenditure schedules (РР): the list R01LookRu and the jobs it starts (load, form, send, answers, delete).
    /// </summary>
    public class RRTests
    {
        /// <summary>
        /// BK is the 20-character budget code of the file's rows: glava 092, razdel 0113, statia
        /// 1234567, vid 244 and KOSGU 226, the same split the RR_ROW_BA check reads back.
        /// </summary>
        const string Acc = "03921000010";
        const string BK = "09201131234567244226";

        // ---------- helpers (also for other tests that need a draft RR: Seed, WriteAp, ImportAp) ----------

        /// <summary>Glava 092 with TOFK 9500, BP 00100 with account 03921000010, KOSGU 226; reloads FStart.GGlava</summary>
        public static void Seed(TestDb db)
        {
            db.Exec("INSERT INTO SPR_TOFK (ID_TOFK, CODE_TOFK, F_NAME_TOFK, S_NAME_TOFK, SIGN_DELETE) VALUES (1, '9500', 'Федеральное казначейство', 'ФК', 'W')");
            db.Exec("INSERT INTO KLK_GLAVA (CODE_GLAVA, F_NAME_GLAVA, S_NAME_GLAVA, SIGN_DELETE) VALUES ('092', 'Министерство финансов Российской Федерации', 'Минфин России', 'W')");
            db.Exec("INSERT INTO SPR_GLAVA_MAIN (CODE_GLAVA, ID_TOFK_GRBS, ID_TOFK_BP_VAL, NUM_ACCOUNT_R) VALUES ('092', 1, 1, '03921000001')");
            db.Exec("INSERT INTO SPR_BP (ID_BP, CODE_BP, F_NAME_BP, S_NAME_BP, SIGN_DELETE) VALUES (1, '00100', 'Департамент бюджетной политики', 'ДБП', 'W')");
            db.Exec("INSERT INTO SPR_ACCOUNT (ID_ACCOUNT, ID_BP, ID_TOFK, NUM_ACCOUNT, SIGN_DELETE) VALUES (1, 1, 1, '" + Acc + "', 'W')");
            db.Exec("INSERT INTO SPR_KOSGU (CODE_KOSGU, SIGN_TERM, CODE_KOSGU_H, SIGN_SVOD) VALUES ('226', 'N', '900', '')");
            // ZagrGlava runs after the inserts so the loaded glava data includes them; calling it
            // earlier would miss them.
            FStart.GGlava.ZagrGlava();
        }

        /// <summary>Writes a small .AP file (one RR: BA 1000.00, LBO 400.00 on one BK) named as the program names it</summary>
        public static string WriteAp(string folder, string glava = "092", string account = Acc, string directive = "01")
        {
            // The name is fixed, so every call writes over the same file; the import test relies
            // on this when it loads three variants in turn.
            string path = Path.Combine(folder, "00092101.AP1");
            // Fields are split by '|'; glava goes into the FROM line after "00", account and
            // directive into the APRC line, whose totals 1000.00 and 400.00 match the single BA
            // and LBO lines. Encoding.Default is also used when the exported file is read.
            File.WriteAllLines(path, new[] {
                "FK|TXAP090101|ГРС_РР|1.0.0.0||",
                "FROM|||1|00" + glava + "|Министерство финансов Российской Федерации|",
                "TO|9500|ФК|1|||",
                "AP||||||092|Министерство финансов Российской Федерации|||||||||||||",
                "APRC||7|01.02.2025||0|00100|Департамент бюджетной политики|" + account + "|||Уточнение|" + directive + "|10|1000.00|0.00|0.00|400.00|0.00|0.00|0.00|||||||",
                "APBASTR|" + BK + "||1000.00|0.00|0.00||",
                "APLBOSTR|" + BK + "||400.00|0.00|0.00||" }, Encoding.Default);
            return path;
        }

        /// <summary>Answers the program's file dialogs with path and drives R06LoadRR: Открыть, Загрузить, Выход</summary>
        public static Func<Form, bool> Answer(string path, Func<Form, bool> other = null)
        {
            // File dialogs of any form get the path first; R06LoadRR gets three posted clicks, and
            // any other form goes to other, or is refused when other is null.
            return f =>
            {
                if (AnswerFile(f, path))
                    return true;
                if (f is R06LoadRR)
                    f.BeginInvoke(new Action(() => { Click(f, "btnOpen"); Click(f, "btnLoad"); Click(f, "btnClose"); }));
                else
                    return other != null && other(f);
                return true;
            };
        }

        /// <summary>Imports the .AP file through R06LoadRR (R01LookRu.GRRINFO made if the list is not open)</summary>
        public static List<string> ImportAp(string path)
        {
            // The dialog is disposed when ShowDialog returns; the returned list holds the messages
            // shown during the import.
            return Ui.Run(() =>
            {
                if (R01LookRu.GRRINFO == null)
                    R01LookRu.GRRINFO = new Cl_RRINFO();
                using (Form f = new R06LoadRR())
                    f.ShowDialog();
            }, Answer(path));
        }

        /// <summary>R05Formir: ticks the forming date and the activation date (both today, as the form opens), then Сформировать (Выход if it stays open)</summary>
        static bool Formir(Form f, Action during = null)
        {
            // Returns false for other forms so it can sit inside a larger handler; during runs
            // while R05Formir is open but before btnForm, which is where the lock is read.
            if (!(f is R05Formir))
                return false;
            f.BeginInvoke(new Action(() =>
            {
                Get<DateTimePicker>(f, "dtForm_RR").Checked = true;
                Get<DateTimePicker>(f, "dtAct_RR").Checked = true;
                if (during != null) during();
                Click(f, "btnForm");
                // btnCancel is pressed only if forming left the form open, which happens on a
                // refusal.
                if (f.Visible) Click(f, "btnCancel");
            }));
            return true;
        }

        /// <summary>
        /// The list is created and shown inside one Ui.Run and stays open for later calls until
        /// Close.
        /// </summary>
        static R01LookRu Open()
        {
            R01LookRu lst = null;
            Ui.Run(() => { lst = new R01LookRu(new ToolStripStatusLabel()); lst.Show(); });
            return lst;
        }

        static ListView Lv(R01LookRu lst) { return Get<ListView>(lst, "lvRR"); }

        /// <summary>
        /// Clearing the selection before selecting the row makes the selection change even when
        /// that row was already selected; row defaults to the first item.
        /// </summary>
        static List<string> Do(R01LookRu lst, string button, Func<Form, bool> onDialog = null, int row = 0)
        {
            return Ui.Run(() =>
            {
                Lv(lst).SelectedItems.Cast<ListViewItem>().ToList().ForEach(i => i.Selected = false);
                Lv(lst).Items[row].Selected = true;
                Click(lst, button);
            }, onDialog);
        }

        /// <summary>
        /// Returns the status of the first RR_INFO row as text, which with one RR is that RR's
        /// status.
        /// </summary>
        static string Status(TestDb db) { return Convert.ToString(db.Scalar("SELECT ID_STATUS FROM RR_INFO")); }

        /// <summary>A draft imported through the list's Загрузить</summary>
        static R01LookRu Draft(TestDb db, string directive = "01")
        {
            // The list is open before BtnLoad so the loaded draft appears in it; directive goes
            // into the file and ends up as the type.
            R01LookRu lst = Open();
            Ui.Run(() => Click(lst, "BtnLoad"), Answer(WriteAp(db.Folder, directive: directive)));
            return lst;
        }

        static void Close(R01LookRu lst) { Ui.Run(() => lst.Close()); }

        // ---------- one test per job ----------

        [Fact]
        public void ListFiltersByStatusEnablesButtonsAndReleasesMenusOnClose()
        {
            using (var db = new TestDb())
            {
                Seed(db);
                // A draft numbered '5' with status 1 and a formed RR with status 2; both have BA
                // 10 and LBO 4.
                db.Exec("INSERT INTO RR_INFO (ID_BP, NUM_RR, DATE_RR, ID_STATUS, ID_TOFK, ID_SECRET, BA_ITOGO_YEAR1, BA_ITOGO_YEAR2, BA_ITOGO_YEAR3, LBO_ITOGO_YEAR1, LBO_ITOGO_YEAR2, LBO_ITOGO_YEAR3) VALUES (1, '5', '2025-02-01', 1, 1, 0, 10, 0, 0, 4, 0, 0)");
                db.Exec("INSERT INTO RR_INFO (ID_BP, NUM_RR, DATE_RR, ID_STATUS, ID_TOFK, ID_SECRET, BA_ITOGO_YEAR1, BA_ITOGO_YEAR2, BA_ITOGO_YEAR3, LBO_ITOGO_YEAR1, LBO_ITOGO_YEAR2, LBO_ITOGO_YEAR3) VALUES (1, '092/00100/001', '2025-02-01', 2, 1, 0, 10, 0, 0, 4, 0, 0)");
                FStart.ReadMenuRR.Enabled = false;
                R01LookRu lst = Open();
                ListView lv = Lv(lst);
                Assert.Equal(2, lv.Items.Count);
                // Subitem 0 is the number, 2 the status text, 3 the BP code, 5 the date and 12 the
                // BA total.
                Assert.Equal(new[] { "5", "Черновик", "00100", "01.02.2025", "10.00", "1", "1" },
                    new[] { 0, 2, 3, 5, 12, 18, 19 }.Select(i => lv.Items[0].SubItems[i].Text));

                // checkBox2 narrows the list to the formed RR; unticking it brings both back.
                Ui.Run(() => Get<CheckBox>(lst, "checkBox2").Checked = true);
                Assert.Equal("092/00100/001", lv.Items.Cast<ListViewItem>().Single().Text);
                // Deselecting and reselecting raises a selection change, after which the buttons
                // follow the formed status: delete and form disabled, export enabled.
                Ui.Run(() => { lv.Items[0].Selected = false; lv.Items[0].Selected = true; });
                Assert.False(Get<Button>(lst, "BtnDelete").Enabled);
                Assert.False(Get<Button>(lst, "btnFormir").Enabled);
                Assert.True(Get<Button>(lst, "btnOuttext").Enabled);
                Ui.Run(() => Get<CheckBox>(lst, "checkBox2").Checked = false);
                Assert.Equal(2, lv.Items.Count);

                // Closing the list clears GRRINFO and enables the menu item that was disabled
                // above.
                Close(lst);
                Assert.Null(R01LookRu.GRRINFO);
                Assert.True(FStart.ReadMenuRR.Enabled);
            }
        }

        [Fact]
        public void LoadFromApFileGivesDraftWithItsRows()
        {
            using (var db = new TestDb())
            {
                Seed(db);
                R01LookRu lst = Draft(db);
                Assert.Equal("Черновик", Lv(lst).Items.Cast<ListViewItem>().Single().SubItems[2].Text);
                // The draft gets status 1, type 01 from the directive, BP 1 and account 1, with
                // totals 1000 and 400 from the APRC line.
                Assert.Equal("1|01|1|1|1000|400", db.Scalar("SELECT ID_STATUS||'|'||CODE_TYPE_RR||'|'||ID_BP||'|'||ID_ACCOUNT||'|'||CAST(BA_ITOGO_YEAR1 AS INT)||'|'||CAST(LBO_ITOGO_YEAR1 AS INT) FROM RR_INFO"));
                Assert.Equal("092|0113|1234567|244|226|1000", db.Scalar("SELECT CODE_GLAVA||'|'||CODE_RAZDEL||'|'||CODE_STATIA||'|'||CODE_VID||'|'||CODE_KOSGU||'|'||CAST(BA_YEAR1 AS INT) FROM RR_ROW_BA"));
                Assert.Equal(400L, Convert.ToInt64(db.Scalar("SELECT SUM(LBO_YEAR1) FROM RR_ROW_LBO")));
                Close(lst);
            }
        }

        [Fact]
        public void ViewEditOpensTheRrFormOnTheSelectedRr()
        {
            using (var db = new TestDb())
            {
                Seed(db);
                R01LookRu lst = Draft(db);
                string seen = null;
                Do(lst, "BtnEdit", f =>
                {
                    if (!(f is R02EditRu)) return false;
                    // Read inside the handler while R02EditRu is open: GRRINFO holds the selected
                    // RR's id and account; setting DialogResult ends the modal form.
                    seen = R01LookRu.GRRINFO._ID_RR + " " + R01LookRu.GRRINFO._NUM_ACCOUNT_BP;
                    f.DialogResult = DialogResult.Cancel;
                    return true;
                });
                Assert.Equal("1 " + Acc, seen);
                Close(lst);
            }
        }

        [Fact]
        public void FormingGivesStatus2AndNumberAndLocksMeanwhile()
        {
            using (var db = new TestDb())
            {
                Seed(db);
                R01LookRu lst = Draft(db);
                object lockDuring = null;
                // The lock is read with R05Formir open and must already be 1.
                List<string> msgs = Do(lst, "btnFormir", f => Formir(f, () => lockDuring = db.Scalar("SELECT ID_USER_LOCK FROM RR_INFO")));
                Assert.Equal(1L, Convert.ToInt64(lockDuring));
                // After forming: status 2, number 092/00100/001 made of glava, BP code and a
                // sequence whose integer form NUM_RR_INT holds 1, and the lock released to 0.
                Assert.Equal("2|092/00100/001|1|0", db.Scalar("SELECT ID_STATUS||'|'||NUM_RR||'|'||NUM_RR_INT||'|'||ID_USER_LOCK FROM RR_INFO"));
                // No cash notices are seeded, and the test expects a message about the КУ check.
                Assert.Contains(msgs, m => m.Contains("не пройден контроль с КУ"));
                Assert.Equal("Сформировано", Lv(lst).Items[0].SubItems[2].Text);
                Close(lst);
            }
        }

        [Fact]
        public void SendWritesTheTreasuryApFileAndSetsStatus3()
        {
            using (var db = new TestDb())
            {
                Seed(db);
                R01LookRu lst = Draft(db);
                Do(lst, "btnFormir", f => Formir(f));
                string outDir = Path.Combine(db.Folder, "out");
                Directory.CreateDirectory(outDir);
                // The save dialog is answered with x.AP, but the file must carry a name of the
                // program's own pattern, so the test finds it as the only file in the folder.
                List<string> msgs = Do(lst, "btnOuttext", Answer(Path.Combine(outDir, "x.AP")));
                Assert.Contains("Текстовый файл сформирован!", msgs);
                string file = Directory.GetFiles(outDir).Single();
                Assert.Matches(@"^00092[1-9A-V]01\.AP[1-9A-C]$", Path.GetFileName(file));
                string[] l = File.ReadAllLines(file, Encoding.Default);
                // Forming ticked today's dates, so the APRC line's two dates and the AP line's end
                // date are today.
                string d = DateTime.Today.ToString("dd.MM.yyyy");
                Assert.Equal(7, l.Length);
                Assert.Equal("FK|TXAP090101|ГРС_РР|1.0.0.0||", l[0]);
                Assert.Equal("FROM|||1|00092|Министерство финансов Российской Федерации|", l[1]);
                Assert.Equal("TO|9500|ФК|1|||", l[2]);
                Assert.StartsWith("AP||||||092|Министерство финансов Российской Федерации|03921000001|9500|ФК|Федеральный бюджет|", l[3]);
                Assert.EndsWith("|Иванов И.И.|(495) 123-45-67|" + d + "||", l[3]);
                // Unlike the imported file, the APRC line carries the formed number and today's
                // dates in place of 7 and the file's date; sums keep two decimals with a point.
                Assert.Equal("APRC||092/00100/001|" + d + "|" + d + "|0|00100|Департамент бюджетной политики|" + Acc + "|||Уточнение|01|10|1000.00|0.00|0.00|400.00|0.00|0.00|0.00||||||", l[4]);
                Assert.Equal("APBASTR|" + BK + "||1000.00|0.00|0.00||", l[5]);
                Assert.Equal("APLBOSTR|" + BK + "||400.00|0.00|0.00||", l[6]);
                // Writing the file moves the RR to status 3 and records one export with NUM_EXPORT
                // 1.
                Assert.Equal("3", Status(db));
                Assert.Equal(1L, Convert.ToInt64(db.Scalar("SELECT NUM_EXPORT FROM RR_EXPORT")));
                Close(lst);
            }
        }

        [Fact]
        public void TreasuryAnswersConfirmAnnulRecall()
        {
            using (var db = new TestDb())
            {
                Seed(db);
                R01LookRu lst = Draft(db);
                // The RR is set to status 3 with a number and activation dates directly in the
                // database, and checkBox3 is ticked and unticked before the answer buttons are
                // used.
                db.Exec("UPDATE RR_INFO SET ID_STATUS = 3, NUM_RR = '092/00100/001', DATE_ACTIV_RR = '2025-02-03', DATE_ACTIV_BA = '2025-02-03', DATE_ACTIV_LBO = '2025-02-03'");
                Ui.Run(() => { Get<CheckBox>(lst, "checkBox3").Checked = true; Get<CheckBox>(lst, "checkBox3").Checked = false; });
                // btnPodtver moves status 3 to 4; btnAnulir moves 4 to 5; btnPodtver on 5 gives 4
                // again.
                Assert.Contains("Подтверждение расходных расписаний завершено!", Do(lst, "btnPodtver"));
                Assert.Equal("4", Status(db));
                Do(lst, "btnAnulir");
                Assert.Equal("5", Status(db));
                Do(lst, "btnPodtver");
                Assert.Equal("4", Status(db));
                Do(lst, "btnOtozv");
                // btnOtozv returns the RR to status 1, turns the slashes of its number into dashes
                // and clears all three activation dates.
                Assert.Equal("1|092-00100-001|||", db.Scalar("SELECT ID_STATUS||'|'||NUM_RR||'|'||IFNULL(DATE_ACTIV_RR,'')||'|'||IFNULL(DATE_ACTIV_BA,'')||'|'||IFNULL(DATE_ACTIV_LBO,'') FROM RR_INFO"));
                Do(lst, "btnPodtver");
                // btnPodtver leaves a draft with status 1 unchanged.
                Assert.Equal("1", Status(db));
                Close(lst);
            }
        }

        [Fact]
        public void DeleteRemovesADraftWithItsRowsAndRefusesAFormedOrLockedOne()
        {
            using (var db = new TestDb())
            {
                Seed(db);
                R01LookRu lst = Draft(db);
                db.Exec("UPDATE RR_INFO SET ID_STATUS = 2");
                // A formed RR (status 2) is refused and its row stays.
                Assert.Contains("Удалить можно только черновик расходного расписания!", Do(lst, "BtnDelete"));
                Assert.Equal(1L, Convert.ToInt64(db.Scalar("SELECT COUNT(*) FROM RR_ROW_BA")));
                db.Exec("UPDATE RR_INFO SET ID_STATUS = 1, ID_USER_LOCK = 1");
                // A locked draft is refused with the lock message only, without the question.
                Assert.Equal(new[] { "Документ заблокирован пользователем - Иванов И.И." }, Do(lst, "BtnDelete"));
                db.Exec("UPDATE RR_INFO SET ID_USER_LOCK = 0");
                // An unlocked draft asks the question, then its header, BA and LBO rows all go and
                // the list empties.
                Assert.Contains("Удалить расходное расписание № 1?", Do(lst, "BtnDelete"));
                Assert.Equal(0L, Convert.ToInt64(db.Scalar("SELECT (SELECT COUNT(*) FROM RR_INFO)+(SELECT COUNT(*) FROM RR_ROW_BA)+(SELECT COUNT(*) FROM RR_ROW_LBO)")));
                Assert.Empty(Lv(lst).Items);
                Close(lst);
            }
        }

        // ---------- rules the jobs rest on ----------

        [Fact]
        public void ImportRefusesAnotherGlavaAndAnUnknownAccountThenLoadsTheNextFile()
        {
            using (var db = new TestDb())
            {
                Seed(db);
                R01LookRu lst = Open();
                // Each import writes over the same file: first with glava 093, then with an
                // account not in SPR_ACCOUNT; both are refused and RR_INFO stays empty, and the
                // unchanged file then loads.
                Assert.Contains("Код Главы в текстовом файле не совпадает с кодом текущей Главы!", ImportAp(WriteAp(db.Folder, glava: "093")));
                Assert.Contains("В базе данных отсутствуют необходимые лицевые счета! Загрузка невозможна!", ImportAp(WriteAp(db.Folder, account: "03921000099")));
                Assert.Equal(0L, Convert.ToInt64(db.Scalar("SELECT COUNT(*) FROM RR_INFO")));
                Assert.Empty(ImportAp(WriteAp(db.Folder)));
                Assert.Equal(1L, Convert.ToInt64(db.Scalar("SELECT COUNT(*) FROM RR_ROW_BA")));
                Close(lst);
            }
        }

        [Fact]
        public void FormingRefusesUserWithoutPhoneAndALockedRr()
        {
            using (var db = new TestDb())
            {
                Seed(db);
                R01LookRu lst = Draft(db);
                db.Exec("UPDATE SPR_USER SET NUM_PHONE = ''");
                // An executor without a phone stops forming; status stays 1 and the lock is not
                // left behind.
                Assert.Contains("В справочнике сотрудников не указан номер телефона исполнителя! Формирование невозможно!", Do(lst, "btnFormir", f => Formir(f)));
                Assert.Equal("1|0", db.Scalar("SELECT ID_STATUS||'|'||ID_USER_LOCK FROM RR_INFO"));

                db.Exec("UPDATE SPR_USER SET NUM_PHONE = '123'");
                db.Exec("UPDATE RR_INFO SET ID_USER_LOCK = 1");
                bool opened = false;
                // opened records whether R05Formir ever appeared; a locked RR must be refused
                // before that form opens.
                Assert.Contains("Документ заблокирован пользователем - Иванов И.И.", Do(lst, "btnFormir", f => { opened |= f is R05Formir; return Formir(f); }));
                Assert.False(opened);
                Assert.Equal("1", Status(db));
                Close(lst);
            }
        }

        [Fact]
        public void FormingChecksTheAccountAndTakesTheValidOneOfTheSameNumber()
        {
            using (var db = new TestDb())
            {
                Seed(db);
                R01LookRu lst = Draft(db);
                // With the only account marked 'D' forming is refused and the RR stays a draft.
                db.Exec("UPDATE SPR_ACCOUNT SET SIGN_DELETE = 'D'");
                Assert.Contains(" Лицевой счет недействителен. Формирование невозможно", Do(lst, "btnFormir", f => Formir(f)));
                Assert.Equal("1", Status(db));

                // A second valid account with the same number lets forming succeed, and the RR is
                // switched to ID_ACCOUNT 2.
                db.Exec("INSERT INTO SPR_ACCOUNT (ID_ACCOUNT, ID_BP, ID_TOFK, NUM_ACCOUNT, SIGN_DELETE) VALUES (2, 1, 1, '" + Acc + "', 'W')");
                Do(lst, "btnFormir", f => Formir(f));
                Assert.Equal("2|2", db.Scalar("SELECT ID_STATUS||'|'||ID_ACCOUNT FROM RR_INFO"));
                Close(lst);
            }
        }

        [Fact]
        public void FormingRefusesAnLboKosguWhoseParentAFormedRrHolds_AlsoWhenALaterRowIsNotInThatRr()
        {
            using (var db = new TestDb())
            {
                Seed(db);
                // KOSGU 226 now has parent 220, and RR 100, already formed for the same account,
                // holds an LBO row on 220 under vid 244.
                db.Exec("UPDATE SPR_KOSGU SET CODE_KOSGU_H = '220'");
                db.Exec("INSERT INTO SPR_KOSGU (CODE_KOSGU, SIGN_TERM, CODE_KOSGU_H, SIGN_SVOD) VALUES ('220', 'N', '900', '')");
                db.Exec("INSERT INTO RR_INFO (ID_RR, ID_STATUS, NUM_ACCOUNT_BP) VALUES (100, 2, '" + Acc + "')");
                db.Exec("INSERT INTO RR_ROW_LBO (ID_RR, CODE_GLAVA, CODE_RAZDEL, CODE_STATIA, CODE_VID, CODE_KOSGU, LBO_YEAR1, LBO_YEAR2, LBO_YEAR3) VALUES (100, '092', '0113', '1234567', '244', '220', 5, 0, 0)");
                R01LookRu lst = Open();
                string ap = WriteAp(db.Folder);
                // An eighth line adds an LBO row under vid 245, a code RR 100 does not hold; the
                // draft is still refused for its earlier 244/226 row.
                File.AppendAllLines(ap, new[] { "APLBOSTR|09201131234567245226||100.00|0.00|0.00||" }, Encoding.Default);
                Ui.Run(() => Click(lst, "BtnLoad"), Answer(ap));
                Assert.Contains("В РР № 101 для БП 00100 в разделе ЛБО присутствует недопустимая БК 0113 1234567 244 226", Do(lst, "btnFormir", f => Formir(f)));
                // The refused draft, the only RR other than 100, stays at status 1.
                Assert.Equal(1L, Convert.ToInt64(db.Scalar("SELECT ID_STATUS FROM RR_INFO WHERE ID_RR <> 100")));
                Close(lst);
            }
        }

        [Fact]
        public void FormingType05SkipsTheCashNoticeChecks()
        {
            using (var db = new TestDb())
            {
                Seed(db);
                // Directive 05 gives type 05; forming reaches status 2 without any message
                // mentioning КУ.
                R01LookRu lst = Draft(db, "05");
                List<string> msgs = Do(lst, "btnFormir", f => Formir(f));
                Assert.DoesNotContain(msgs, m => m.Contains("КУ"));
                Assert.Equal("2|05", db.Scalar("SELECT ID_STATUS||'|'||CODE_TYPE_RR FROM RR_INFO"));
                Close(lst);
            }
        }
    }
}
