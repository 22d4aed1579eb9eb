/*
 * UI tests for certificates of types 5 and 9: each test seeds a fresh database, drives the
 * program's forms through scripted clicks, and then checks database rows, message texts, exported
 * XML or captured reports. Run is the hub. It hands each dialog that appears to a callback:
 * Frm_Spr pickers are answered from the shared picks queue, file dialogs get out.xml in the
 * database folder, and other non-message forms go to the test's script. Scripted steps are posted
 * through Later, so dialogs they open are answered in turn. Any exception in a posted step is
 * stored in failure and rethrown after Ui.Run returns.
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
    /// <summary>Certificates 5 and 9: the list, the create forms, Frm_Spr, Frm_SpravkaConform, export and print</summary>
    public class SpravkiTests
    {
        /// <summary>
        /// DeclaredOnly limits lookups to members declared on the form's own class, so inherited
        /// methods with the same name are not found.
        /// </summary>
        const BindingFlags All = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;

        /// <summary>
        /// Invokes a parameterless method by name, private ones included; Type.EmptyTypes picks the
        /// overload with no parameters.
        /// </summary>
        static void Call(object o, string name) { o.GetType().GetMethod(name, All, null, Type.EmptyTypes, null).Invoke(o, null); }
        /// <summary>
        /// FindStringExact gives -1 when no item matches, and SelectedIndex = -1 then leaves the
        /// combo with no selection instead of throwing.
        /// </summary>
        static void Combo(object o, string combo, string text) { ComboBox c = Get<ComboBox>(o, combo); c.SelectedIndex = c.FindStringExact(text); }
        static void Sums(Form f, string part, params string[] s)
        {
            // Needs at least three strings, one per year; for example, Sums(f, "BA", "100,5",
            // "200", "0") fills txtSummBA1 to txtSummBA3. The sums use a comma as the decimal
            // separator.
            for (int i = 0; i < 3; i++) Get<TextBox>(f, "txtSumm" + part + (i + 1)).Text = s[i];
            // ControlSave is called after all three boxes are filled, so it sees the complete set
            // of sums.
            Call(f, "ControlSave");
        }
        // a code typed in (not chosen from the list) in part BA or LBO, then the sums
        static void NewCode(Form f, string part, params string[] sums)
        {
            // BA is tab 0; any other part is taken to be LBO on tab 1.
            Get<TabControl>(f, "tabControl").SelectedIndex = part == "BA" ? 0 : 1;
            // Ticking this box switches the part to a typed code, so the code combos below are
            // used instead of a row chosen from the list.
            Get<CheckBox>(f, "checkNewBK_" + part).Checked = true;
            Combo(f, "cmbNewRdPr_" + part, "0104"); Combo(f, "cmbNewCS_" + part, "0010001"); Combo(f, "cmbNewVR_" + part, "121");
            // Only the LBO part has a KOSGU code; BA rows leave it empty.
            if (part == "LBO") Combo(f, "cmbNewKOSGU_LBO", "211");
            Sums(f, part, sums);
        }
        static void Select(Form list, params int[] ids)
        {
            // Every item is set explicitly, so items whose ID_SPRAVKA is not among ids are
            // deselected and earlier selections do not linger.
            foreach (ListViewItem it in Get<ListView>(list, "lvSpr").Items) it.Selected = ids.Contains(Get<int>(it.Tag, "ID_SPRAVKA"));
        }

        /// <summary>
        /// Holds the first exception raised in a posted step; later ones are dropped by ??= style
        /// assignment, and Run rethrows it.
        /// </summary>
        Exception failure;
        readonly Queue<string[]> picks = new Queue<string[]>();   // codes tried in each Frm_Spr, in order; none - cancel
        readonly List<string> shown = new List<string>();          // codes each Frm_Spr showed

        // The scripted steps run after the timer tick that saw the dialog, so that dialogs they open are answered too
        bool Later(Form f, Action a)
        {
            // BeginInvoke queues the step until after the current tick returns. On an exception
            // the form is closed so the run can finish instead of waiting on an open dialog. The
            // method returns true in every case, telling the caller the form is handled.
            f.BeginInvoke((Action)(() => { try { a(); } catch (Exception ex) { failure = failure ?? ex; f.Close(); } }));
            return true;
        }

        bool Pick(Form f)
        {
            return Later(f, () =>
            {
                ListView lv = Get<ListView>(f, "lvSpr");
                // Records the codes the picker lists, comma-joined, before any choice is made; the
                // FrmSpr test checks that deleted department 02 is missing.
                shown.Add(string.Join(",", lv.Items.Cast<ListViewItem>().Select(i => i.Text)));
                // Each picker takes exactly one queued array. An empty queue makes Dequeue throw
                // InvalidOperationException, which ends up in failure.
                foreach (string code in picks.Dequeue())
                {
                    foreach (ListViewItem it in lv.Items) it.Selected = it.Text == code;
                    Click(f, "btnOk");
                    // A code that is refused or not listed leaves DialogResult at None, so the
                    // next code in the array is tried. An empty array goes straight to Cancel.
                    if (f.DialogResult != DialogResult.None) return;
                }
                Click(f, "btnCancel");
            });
        }

        List<string> Run(TestDb db, Action action, Func<Form, bool> script)
        {
            List<string> messages = Ui.Run(action, f =>
            {
                // Frm_Spr pickers are always answered from picks, whatever script is given.
                if (f is Frm_Spr) return Pick(f);
                if (AnswerFile(f, Path.Combine(db.Folder, "out.xml")))
                    return true;
                // The script only sees forms for which MessageText gives null. With a null script,
                // such forms are left unanswered here.
                return Ui.MessageText(f) == null && script != null && script(f);
            });
            // Rethrown on the test thread, so a failure inside a posted step fails the test.
            if (failure != null) throw failure;
            return messages;
        }

        static void Seed(TestDb db)
        {
            string[] klk = { "DEP|01|Департамент 1|W", "DEP|02|Департамент 2|D", "VIDIZM|010|Изменение БА|W", "VIDIZM|111|Объем финансирования|W",
                "QUESTION|100|Вопрос 10|W", "QUESTION|501|Вопрос 50.1|W", "DOP_INFO|1|Доп. информация|W", "RAZDEL|0100|Раздел 01|W", "RAZDEL|0104|Подраздел 0104|W",
                "STATIA|0010001|Статья|W", "VID|121|Вид|W", "KOSGU|211|КОСГУ 211|W", "KOSGU|210|КОСГУ 210|W", "IST|01050201|Источник|W" };
            // Each entry splits into a table suffix, a code, a name and a flag.
            // "DEP|01|Департамент 1|W" becomes INSERT INTO KLK_DEP (CODE_DEP, F_NAME_DEP,
            // S_NAME_DEP, SIGN_DELETE) VALUES ('01', 'Департамент 1', 'Департамент 1', 'W'). The
            // string[] is passed as the format's argument array, so {0} is used three times.
            foreach (string[] k in klk.Select(k => k.Split('|')))
                db.Exec(string.Format("INSERT INTO KLK_{0} (CODE_{0}, F_NAME_{0}, S_NAME_{0}, SIGN_DELETE) VALUES ('{1}', '{2}', '{2}', '{3}')", k));
            string sql = @"INSERT INTO SPR_TOFK (ID_TOFK, CODE_TOFK, SIGN_DELETE) VALUES (1, '9500', 'W');
INSERT INTO SPR_GLAVA_MAIN VALUES ('092', 1, 1, '03921000920', NULL);
INSERT INTO SPR_KOSGU VALUES ('211', 'N', '210', 'S'), ('210', 'N', '900', '');
INSERT INTO SPR_IST VALUES ('N', '01050201', '');
INSERT INTO SPR_POST VALUES (2, 'Директор');
INSERT INTO SPR_USER VALUES (2, 'Петров', 'Петр', 'Петрович', 'Петров П.П.', '', '', 2)";
            // Splitting on ';' works only because no seeded value contains a semicolon.
            foreach (string q in sql.Split(';')) db.Exec(q);
            // Called after the inserts, so they read tables that already hold the seeded rows.
            FStart.GGlava.ZagrGlava();
            CollectionSpr.FillListSpr();
        }

        /// <summary>
        /// Every row shares the seeded glava, razdel, statia and vid codes; only KOSGU and the
        /// first-year sum vary. BA rows pass "" for KOSGU.
        /// </summary>
        static Class_Spravka_Data_R Row(string kosgu, decimal sum) { return new Class_Spravka_Data_R { CODE_GLAVA = "092", CODE_RAZDEL = "0104", CODE_STATIA = "0010001", CODE_VID = "121", CODE_KOSGU = kosgu, SUM_YEAR1 = sum }; }

        // A draft saved through the program's class, as the create form saves it
        static int Draft5(bool ist)
        {
            // Create sets up CurrentSpravka, which is read on the next line and filled in.
            Spravka_5.Create();
            Class_Spravka_5 s = Spravka_5.CurrentSpravka;
            s.CODE_DEP = "01"; s.CODE_VIDIZM = "010"; s.CODE_DOP_INFO = "1"; s.OSNOVANIE = "Приказ"; s.NUM_OSNOVANIE = "7";
            // An IST draft carries only an IST row, and a BA/LBO draft only BA and LBO rows. The
            // export test relies on this split.
            if (ist)
                s.ListDataIST = new List<Class_Spravka_Data_IST> { new Class_Spravka_Data_IST { CODE_GLAVA = "092", CODE_IST = "01050201", SUM_YEAR1 = 12.3m } };
            else
            {
                s.ListDataBA = new List<Class_Spravka_Data_R> { Row("", 100.5m) };
                s.ListDataLBO = new List<Class_Spravka_Data_R> { Row("211", 50m) };
            }
            // ID_SPRAVKA is read after Write succeeds, so callers get the saved record's ID.
            Assert.True(s.Write());
            return s.ID_SPRAVKA;
        }

        static int Draft9()
        {
            // The sums are negative because type 9 refuses positive sums, as the Spravka9 create
            // test shows.
            Spravka_9.Create();
            Class_Spravka_9 s = Spravka_9.CurrentSpravka;
            s.CODE_DEP = "01"; s.CODE_VIDIZM = "010";
            s.ListDataBA = new List<Class_Spravka_Data_R> { Row("", -10m) };
            s.ListDataLBO = new List<Class_Spravka_Data_R> { Row("211", -10m) };
            Assert.True(s.Write());
            return s.ID_SPRAVKA;
        }

        [Fact]
        public void Spravka5_CreateWithRows_ReadBack_Edit_LockedByAnother()
        {
            using (TestDb db = new TestDb())
            {
                Seed(db);
                Frm_ListSpravki list = null;
                // This queues six pickers, two rounds of department, change type and additional
                // info. For i = 0..5, Skip(i % 3).Take(1) gives {"01"}, {"010"}, {"1"}, {"01"},
                // {"010"}, {"1"}.
                for (int i = 0; i < 6; i++) picks.Enqueue(new[] { "01", "010", "1" }.Skip(i % 3).Take(1).ToArray());
                bool ist = false;
                List<string> messages = Run(db, () =>
                {
                    list = new Frm_ListSpravki();
                    list.LoadForm(5, new ToolStripStatusLabel());
                    Click(list, "btnAdd");
                    // Set between the two Add clicks, so the first create form gets BA and LBO
                    // rows and the second an IST row, as the row-table asserts below confirm.
                    ist = true;
                    Click(list, "btnAdd");
                }, f => Later(f, () =>
                {
                    // Each of these buttons opens a Frm_Spr and takes the next queued pick.
                    Click(f, "btnDep"); Click(f, "btnVidIzm"); Click(f, "btnDopInfo");
                    if (ist)
                    {
                        Get<TabControl>(f, "tabControl").SelectedIndex = 2;
                        Combo(f, "cmbIST", "01050201"); Sums(f, "IST", "12,3", "0", "0"); Click(f, "btnAddIST");
                    }
                    else
                    {
                        NewCode(f, "BA", "100,5", "200", "0"); Click(f, "btnAddBA");
                        NewCode(f, "LBO", "50", "0", "0"); Click(f, "btnAddLBO");
                    }
                    Click(f, "btnSave"); Click(f, "btnQuit");
                }));
                Assert.Equal(new[] { "Данная справка сохранена!", "Данная справка сохранена!" }, messages);
                // Record 1 has BA 100.5 and LBO 50, with IST 0. Record 2 has only IST 12.3. Both
                // are in status 1.
                Assert.Equal("1|01|010|1|100.5|50|0|1;2|01|010|1|0|0|12.3|1", db.Scalar("select group_concat(NUM_SPRAVKA||'|'||CODE_DEP||'|'||CODE_VIDIZM||'|'||CODE_DOP_INFO||'|'||BA_ITOGO_YEAR1||'|'||LBO_ITOGO_YEAR1||'|'||IST_ITOGO_YEAR1||'|'||ID_STATUS, ';') from SPRAVKA_5_INFO"));
                // The typed code "0104" is stored split into razdel 01 and podrazdel 04. The
                // second-year sum 200 is kept.
                Assert.Equal("01|04|0010001|121|100.5|200", db.Scalar("select CODE_RAZDEL||'|'||CODE_PODRAZDEL||'|'||CODE_STATIA||'|'||CODE_VID||'|'||SUM_YEAR1||'|'||SUM_YEAR2 from SPRAVKA_5_ROW_BA"));
                Assert.Equal("1|211|50", db.Scalar("select ID_SPRAVKA||'|'||CODE_KOSGU||'|'||SUM_YEAR1 from SPRAVKA_5_ROW_LBO"));
                Assert.Equal("2|01050201|12.3", db.Scalar("select ID_SPRAVKA||'|'||CODE_IST||'|'||SUM_YEAR1 from SPRAVKA_5_ROW_IST"));
                // count() skips NULLs, so 0 means neither record is left locked after save and
                // quit.
                Assert.Equal(0, db.Scalar("select count(ID_USER_LOCK) from SPRAVKA_5_INFO"));
                ListView lv = Get<ListView>(list, "lvSpr");
                Assert.Equal("Черновик/", lv.Items[0].SubItems[2].Text);
                // The newly added record, the second item, is left selected; Select then moves the
                // selection to record 1 for editing.
                Assert.True(lv.Items[1].Selected);
                Select(list, 1);

                // edit: the record is locked while open, the rows come back, a sum is changed, the only LBO row deleted
                object lockWhileOpen = null;
                string rowShown = null;
                // The script runs while the edit form is open, so the lock column can be read from
                // inside it.
                Run(db, () => Click(list, "btnEdit"), f => Later(f, () =>
                {
                    lockWhileOpen = db.Scalar("select ID_USER_LOCK from SPRAVKA_5_INFO where ID_SPRAVKA = 1");
                    ListView ba = Get<ListView>(f, "listViewBA");
                    rowShown = string.Join(" ", ba.Items[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));
                    Get<TabControl>(f, "tabControl").SelectedIndex = 0;
                    Sums(f, "BA", "300", "200", "0"); Click(f, "btnRefreshBA");
                    Get<TabControl>(f, "tabControl").SelectedIndex = 1; Get<ListView>(f, "listViewLBO").Items[0].Selected = true; Click(f, "btnDeleteLBO");
                    Click(f, "btnSave"); Click(f, "btnQuit");
                }));
                // While the edit form is open the lock holds user ID 1, which is not the seeded
                // user 2.
                Assert.Equal(1, lockWhileOpen);
                // The double space is the empty KOSGU column of a BA row. Sums are shown with one
                // decimal place and a comma.
                Assert.Equal("0104 0010001 121  100,5 200,0 0,0", rowShown);
                // After the refresh both the row sum and the BA total read 300. The query joins
                // the single BA row with record 1's header.
                Assert.Equal("300|300", db.Scalar("select b.SUM_YEAR1||'|'||i.BA_ITOGO_YEAR1 from SPRAVKA_5_ROW_BA b, SPRAVKA_5_INFO i where i.ID_SPRAVKA = 1"));
                Assert.Equal(0L, Convert.ToInt64(db.Scalar("select count(*) from SPRAVKA_5_ROW_LBO")));
                Assert.Equal(0, db.Scalar("select count(ID_USER_LOCK) from SPRAVKA_5_INFO"));

                // another user's lock refuses editing
                db.Exec("update SPRAVKA_5_INFO set ID_USER_LOCK = 2 where ID_SPRAVKA = 1");
                // Here any form that opens counts as a failure: editing must be refused before the
                // edit form appears, with only the lock message shown.
                messages = Run(db, () => { Select(list, 1); Click(list, "btnEdit"); list.Close(); }, f => { failure = new Exception("form opened: " + f.Text); return Later(f, f.Close); });
                Assert.Equal(new[] { "Документ заблокирован пользователем - Петров П.П." }, messages);
            }
        }

        [Fact]
        public void Spravka9_Create_RefusesPositiveSums_KeepsComment()
        {
            using (TestDb db = new TestDb())
            {
                Seed(db);
                // The department picker takes "01". The change-type picker tries "111", which is
                // refused with the first expected message, and then takes "010".
                picks.Enqueue(new[] { "01" }); picks.Enqueue(new[] { "111", "010" });
                List<string> messages = Run(db, () =>
                {
                    Frm_ListSpravki list = new Frm_ListSpravki();
                    list.LoadForm(9, new ToolStripStatusLabel());
                    Click(list, "btnAdd");
                    Assert.Equal(1, Get<ListView>(list, "lvSpr").Items.Count);
                    list.Close();
                }, f => Later(f, () =>
                {
                    Click(f, "btnDep"); Click(f, "btnVidIzm");
                    // A positive sum of 100 is refused with the positive-sums message, so no BA
                    // row is added.
                    NewCode(f, "BA", "100", "0", "0"); Click(f, "btnAddBA");
                    Sums(f, "BA", "-100,5", "0", "0"); Click(f, "btnAddBA");
                    // The refresh replaces the first-year sum of the row added just before, so the
                    // stored value is -80, not -100.5.
                    Sums(f, "BA", "-80", "0", "0"); Click(f, "btnRefreshBA");
                    NewCode(f, "LBO", "-50", "0", "0"); Click(f, "btnAddLBO");
                    Click(f, "btnSave"); Click(f, "btnQuit");
                }));
                // The list holds one message per refusal and the save confirmation; a refused code
                // does not end the picker.
                Assert.Equal(new[] { "Выбор элемента с кодом 111 при введенных данных невозможен!", "Невозможен ввод положительных сумм!", "Данное уведомление сохранено!" }, messages);
                Assert.Equal("01|010|-80|-50|1", db.Scalar("select CODE_DEP||'|'||CODE_VIDIZM||'|'||BA_ITOGO_YEAR1||'|'||LBO_ITOGO_YEAR1||'|'||ID_STATUS from SPRAVKA_9_INFO"));
                // In SQLite, || with NULL gives NULL. The trailing '|' therefore shows that
                // COMMENT is stored as an empty, non-NULL value.
                Assert.Equal("01|04|-80|", db.Scalar("select CODE_RAZDEL||'|'||CODE_PODRAZDEL||'|'||SUM_YEAR1||'|'||COMMENT from SPRAVKA_9_ROW_BA"));
                Assert.Equal("211|-50", db.Scalar("select CODE_KOSGU||'|'||SUM_YEAR1 from SPRAVKA_9_ROW_LBO"));
            }
        }

        [Fact]
        public void FrmSpr_HandsBackChoice_LeavesOutDeleted_RefusesBlockedSpecial()
        {
            using (TestDb db = new TestDb())
            {
                Seed(db);
                // dep (deleted 02 not offered); vid 111 allowed while no question 501; then 111 blocks question 501;
                // vid 010 frees 501; 501 blocks 111; cancelled choice leaves nothing
                foreach (string[] p in new[] { new[] { "02", "01" }, new[] { "111" }, new[] { "501", "100" }, new[] { "010" }, new[] { "501" }, new[] { "111" }, new string[0] })
                    picks.Enqueue(p);
                string[] texts = null;
                List<string> messages = Run(db, () =>
                {
                    Spravka_5.Create();
                    using (Frm_CreateSpravka_5 f = new Frm_CreateSpravka_5()) f.ShowDialog();
                }, f => Later(f, () =>
                {
                    // Order matters. 501 is refused while vid 111 is set, and 100 is taken
                    // instead. Vid 010 lets 501 through. Then 111 is refused because 501 is set,
                    // and its picker is cancelled. The additional-info picker gets an empty array
                    // and is cancelled.
                    Click(f, "btnDep"); Click(f, "btnVidIzm"); Click(f, "btnQuestion"); Click(f, "btnVidIzm"); Click(f, "btnQuestion"); Click(f, "btnVidIzm"); Click(f, "btnDopInfo");
                    texts = new[] { "txtDep", "txtVidIzm", "txtQuestion", "txtDopInfo" }.Select(t => Get<TextBox>(f, t).Text).ToArray();
                    Click(f, "btnQuit");
                }));
                // Only the department picker's list is checked: "01" alone shows that department
                // 02, flagged 'D', is not offered.
                Assert.Equal("01", shown[0]);
                Assert.Equal(new[] { "Выбор элемента с кодом 501 при введенных данных невозможен!", "Выбор элемента с кодом 111 при введенных данных невозможен!" }, messages);
                // After the refused 111 and the cancel, the change-type text is empty rather than
                // the earlier "010". The additional-info text is also empty.
                Assert.Equal(new[] { "01 - Департамент 1", "", "501 - Вопрос 50.1", "" }, texts);
            }
        }

        [Fact]
        public void Spravka5_Agree_Export_Xml()
        {
            using (TestDb db = new TestDb())
            {
                Seed(db);
                // Draft a has BA and LBO rows, and draft b has an IST row.
                int a = Draft5(false), b = Draft5(true);
                bool chiefEnabled = false;
                List<string> messages = Run(db, () =>
                {
                    Frm_ListSpravki list = new Frm_ListSpravki();
                    list.LoadForm(5, new ToolStripStatusLabel());
                    // Both drafts are reselected before each button, so agree and both exports act
                    // on a and b together.
                    foreach (string button in new[] { "btnConform", "btnUnload", "btnUnload" })
                    {
                        Select(list, a, b);
                        Click(list, button);
                    }
                    list.Close();
                }, f => f is Frm_SpravkaConform && Later(f, () =>
                {
                    // For type 5 the chief combo is enabled, and both signatories are filled in.
                    chiefEnabled = Get<ComboBox>(f, "cbChief").Enabled;
                    Combo(f, "cbMainChief", "Петров П.П."); Combo(f, "cbChief", "Иванов И.И.");
                    Click(f, "btnOk");
                }));
                Assert.True(chiefEnabled);
                // distinct collapses the two records into one string, so both share status 3 and
                // the same signatories after agreement and export.
                Assert.Equal("3|Петров П.П.|Директор|Иванов И.И.|Главный бухгалтер", db.Scalar("select distinct ID_STATUS||'|'||FIO_MAIN_CHIEF||'|'||POST_MAIN_CHIEF||'|'||FIO_CHIEF||'|'||POST_CHIEF from SPRAVKA_5_INFO"));
                Assert.Equal(1, db.Scalar("select NUMBER_UNLOAD from T_UNLOAD_SPRAVKA where SIGN_SPRAVKA = '5'"));
                // The expected file names are built from a fixed prefix, today's date and a suffix
                // that differs between the first and second export.
                string day = "09201" + DateTime.Now.ToString("yyMMdd");
                Assert.Equal(new[] { "Файл с именем <<" + day + "0005.xml>> выгружен!", "Файл с именем <<" + day + "0105.xml>> выгружен!" }, messages);

                string xml = File.ReadAllText(Path.Combine(db.Folder, day + "0005.xml"), Encoding.GetEncoding(1251));
                Assert.StartsWith("<?xml version=\"1.0\" encoding=\"WINDOWS-1251\"", xml);
                System.Xml.Linq.XNamespace ns = "urn:mfrf-ru:ed:v2.0";
                var spr = System.Xml.Linq.XDocument.Parse(xml).Root.Elements(ns + "SPR").ToList();
                // RAZDEL numbering runs on across certificates in one file: a's BA and LBO
                // sections are 1 and 2, and b's IST section is 3.
                Assert.Equal(new[] { "1 2", "3" }, spr.Select(s => string.Join(" ", s.Elements(ns + "RAZDEL").Select(r => (string)r.Attribute("IDRAZDEL")))));
                // The draft sums 100.5, 50 and 12.3 appear as 1005, 500 and 123.
                Assert.Equal(new[] { "1005", "500", "123" }, spr.SelectMany(s => s.Descendants(ns + "SUM_GOD")).Select(e => e.Value));
                Assert.Equal("Приказ|7|010|1", string.Join("|", new[] { "OSNOV_IZM", "NUM_OSNOV_IZM", "CODE_IZM", "CODE_DOP_INF" }.Select(n => spr[0].Element(ns + n).Value)));
                int[] ids = { a, b };
                // Each certificate's KONTR_SUM must equal CRC16 over MakeKsSpravka, computed from
                // an object carrying only that certificate's ID.
                for (int i = 0; i < 2; i++)
                    Assert.Equal(Class_CRC16.CalcCRC16(new Class_Spravka_5 { ID_SPRAVKA = ids[i] }.MakeKsSpravka().ToString()).ToString(), spr[i].Element(ns + "KONTR_SUM").Value);
            }
        }

        [Fact]
        public void Spravka9_Agree_Export_Approve_Annul_BackToDraft_Delete()
        {
            using (TestDb db = new TestDb())
            {
                Seed(db);
                int x = Draft9(), y = Draft9();
                // Both flags start true, so the asserts prove the form and the list actually
                // turned them off.
                bool chiefEnabled = true, deleteEnabled = true;
                List<object> statuses = new List<object>();
                Func<object> status = () => db.Scalar("select group_concat(ID_STATUS) from SPRAVKA_9_INFO");
                List<string> messages = Run(db, () =>
                {
                    Frm_ListSpravki list = new Frm_ListSpravki();
                    list.LoadForm(9, new ToolStripStatusLabel());
                    // These boxes are ticked before the buttons are used.
                    foreach (string c in new[] { "checkConform", "checkUnload", "checkConfirm", "checkAnnual" }) Get<CheckBox>(list, c).Checked = true;
                    // Each click is followed by a status snapshot of both certificates, giving the
                    // sequence checked in the status assertion below.
                    foreach (string button in new[] { "btnConform", "btnUnload", "btnConfirm", "btnAnnual", "btnConfirm", "btnAnnual", "btnRespond", "btnConform" })
                    {
                        Select(list, x);
                        Click(list, button);
                        statuses.Add(status());
                    }
                    Select(list, x);
                    deleteEnabled = Get<Button>(list, "btnDelete").Enabled;
                    // This changes y's status directly in the database while the list still shows
                    // the old status, so the delete check must read the current status.
                    db.Exec("update SPRAVKA_9_INFO set ID_STATUS = 2 where ID_SPRAVKA = " + y);   // agreed meanwhile elsewhere
                    Select(list, y);
                    // The delete question is asked first, then the status refusal follows, as the
                    // message list shows.
                    Click(list, "btnDelete");
                    db.Exec("update SPRAVKA_9_INFO set ID_STATUS = 1 where ID_SPRAVKA = " + y);
                    // Reloads the list so that y is shown again with status 1 before the second
                    // delete.
                    Call(list, "FillListView");
                    Select(list, y);
                    Click(list, "btnDelete");
                    list.Close();
                }, f => f is Frm_SpravkaConform && Later(f, () =>
                {
                    chiefEnabled = Get<ComboBox>(f, "cbChief").Enabled;
                    Combo(f, "cbMainChief", "Петров П.П.");
                    Click(f, "btnOk");
                }));
                // For type 9 the chief combo is disabled, and FIO_CHIEF stays empty.
                Assert.False(chiefEnabled);
                Assert.False(deleteEnabled);
                // x moves 2, 3, 4, 5, then 4 and 5 again, then back to 1 and agreed again to 2. y
                // stays at 1 throughout.
                Assert.Equal(new[] { "2,1", "3,1", "4,1", "5,1", "4,1", "5,1", "1,1", "2,1" }, statuses);
                Assert.Equal("Петров П.П.|Директор|", db.Scalar("select FIO_MAIN_CHIEF||'|'||POST_MAIN_CHIEF||'|'||FIO_CHIEF from SPRAVKA_9_INFO where ID_SPRAVKA = " + x));
                Assert.Equal(new[] { "Файл с именем <<09201" + DateTime.Now.ToString("yyMMdd") + "0009.xml>> выгружен!",
                    "Удалить уведомление(/я)?", "Операция невозможна, т.к. справка № 2 находиться в статусе <<Согласовано>>!", "Удалить уведомление(/я)?" }, messages);
                // Only x remains, so y's delete went through.
                Assert.Equal("2", status());
                // Deleting y also removes its BA rows.
                Assert.Equal(0L, Convert.ToInt64(db.Scalar("select count(*) from SPRAVKA_9_ROW_BA where ID_SPRAVKA = " + y)));
                // The single *09.xml file shows that only one type 9 export was made. The draft's
                // -10 appears as -100.
                string xml = File.ReadAllText(Directory.GetFiles(db.Folder, "*09.xml").Single(), Encoding.GetEncoding(1251));
                Assert.Contains("<SUM_GOD>-100</SUM_GOD>", xml);
            }
        }

        // Печать of the certificate with ID 1 from the list of type 5 or 9; the messages shown
        List<string> Print(TestDb db, int type)
        {
            // A null script: only pickers, file dialogs and messages are expected during printing.
            return Run(db, () =>
            {
                Frm_ListSpravki list = new Frm_ListSpravki();
                list.LoadForm(type, new ToolStripStatusLabel());
                Select(list, 1);
                Click(list, "btnPrint");
                list.Close();
            }, null);
        }

        [Fact]
        public void Print_DraftLockedByAnotherIsRefused_OwnPrintLeavesNoLock()
        {
            using (TestDb db = new TestDb())
            {
                Seed(db);
                Draft5(false);
                Draft9();
                List<FastReport.Report> reports = new List<FastReport.Report>();
                // ShowHandler collects reports instead of displaying them; it is reset in finally
                // so other tests are not affected.
                FastReport.Report.ShowHandler = r => reports.Add(r);
                try
                {
                    foreach (int type in new[] { 5, 9 })
                    {
                        // ifnull maps a NULL lock to 0, so the asserts compare plain numbers.
                        string lockOf = "select ifnull(ID_USER_LOCK, 0) from SPRAVKA_" + type + "_INFO where ID_SPRAVKA = 1";
                        db.Exec("update SPRAVKA_" + type + "_INFO set ID_USER_LOCK = 2");
                        Assert.Equal(new[] { "Документ заблокирован пользователем - Петров П.П." }, Print(db, type));
                        Assert.Empty(reports);
                        // A refused print leaves the other user's lock in place.
                        Assert.Equal(2L, Convert.ToInt64(db.Scalar(lockOf)));
                        db.Exec("update SPRAVKA_" + type + "_INFO set ID_USER_LOCK = NULL");
                        Assert.Empty(Print(db, type));
                        Assert.Single(reports);
                        // A successful print by the current user leaves no lock behind.
                        Assert.Equal(0L, Convert.ToInt64(db.Scalar(lockOf)));
                        reports.Clear();
                        // without rows there is no template to print: nothing is shown, and no crash
                        foreach (string rows in type == 5 ? new[] { "BA", "LBO", "IST" } : new[] { "BA", "LBO" })
                            db.Exec("delete from SPRAVKA_" + type + "_ROW_" + rows);
                        // With every row table emptied, printing shows no report and no message.
                        Assert.Empty(Print(db, type));
                        Assert.Empty(reports);
                    }
                }
                finally { FastReport.Report.ShowHandler = null; }
            }
        }

        [Fact]
        public void Print_Spravka5_And_9_GiveTheTemplateRowsAndParameters()
        {
            using (TestDb db = new TestDb())
            {
                Seed(db);
                int a = Draft5(false);
                Draft9();
                List<FastReport.Report> reports = new List<FastReport.Report>();
                FastReport.Report.ShowHandler = r => reports.Add(r);
                try
                {
                    Print(db, 5);
                    Print(db, 9);
                }
                finally { FastReport.Report.ShowHandler = null; }
                // Each type uses its own template, one report per print.
                Assert.Equal(new[] { "REP_SPR_5_BA_LBO.frx", "REP_SPR_9_BA_LBO.frx" }, reports.Select(r => Path.GetFileName(r.FileName)));
                FastReport.Report rep = reports[0];
                Assert.Equal(new Class_Spravka_5 { ID_SPRAVKA = a }.MakeKsSpravka().ToString(), rep.ParameterValues["KONTR_CHISLO"]);
                // The basis text and its number are joined as "Приказ № 7".
                Assert.Equal("Приказ № 7", rep.ParameterValues["OSN"]);
                // Reads a named data source as NAME=SUM_YEAR1 pairs in table order.
                Func<FastReport.Report, string, string> rows = (r, name) =>
                {
                    var t = r.Dictionary.DataSources.Single(d => d.Name == name).Table;
                    return string.Join(";", Enumerable.Range(0, t.Rows.Count).Select(i => t.Rows[i]["NAME"] + "=" + t.Rows[i]["SUM_YEAR1"]));
                };
                // The BA table starts with an unnamed total row, then one row per level from
                // razdel down to vid, each carrying the row's 100.5.
                Assert.Equal("=100,5;Раздел 01=100,5;Подраздел 0104=100,5;Статья=100,5;Вид=100,5", rows(rep, "BA"));
                // LBO adds KOSGU 210 above 211, matching the seeded SPR_KOSGU row that pairs 211
                // with 210.
                Assert.Equal("=50,0;Раздел 01=50,0;Подраздел 0104=50,0;Статья=50,0;Вид=50,0;КОСГУ 210=50,0;КОСГУ 211=50,0", rows(rep, "LBO"));
                // The DataLBO band must be bound to the second data source object itself, not just
                // one with the same name.
                Assert.Same(rep.Dictionary.DataSources[1], ((FastReport.DataBand)rep.Pages[0].Bands.Single(bd => bd.Name == "DataLBO")).DataSource);
            }
        }
    }
}
