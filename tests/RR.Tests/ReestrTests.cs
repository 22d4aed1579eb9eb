/*
 * Drives the registry list form and its add, edit, formation, send, unload and print actions
 * through the WinForms UI against a temporary database. Each test creates a TestDb, seeds the 092
 * glava and one budget recipient with Seed, then inserts registries with RRR and schedules with
 * RR. It opens RRR01LookRu inside Ui.Run, selects rows by registry id with Select, and clicks
 * buttons. Dialogs that open are passed to the second delegate of Ui.Run, which returns false for
 * forms it does not handle. Results are checked in the database tables, the list texts, the
 * collected message texts and the written .AP file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using static RR.Tests.Ui;

namespace RR.Tests
{
    /// <summary>
    /// Реестры расходных расписаний: список RRR01LookRu и его формы RRR02Add, RRR03Edit, RRR04Formir.
    /// </summary>
    public class ReestrTests
    {
        /// <summary>Нажать кнопку диалога, на которую он отвечает сообщением и остается открытым, затем закрыть его
        /// (из цикла сообщений диалога, чтобы сообщение получило ответ)</summary>
        static void ClickThenClose(Form d, string button)
        {
            // BeginInvoke queues the click to run inside the dialog's own message loop and returns
            // at once, so the handler can finish. Close follows the click because, per the
            // summary, the dialog is still open after the button's message.
            d.BeginInvoke((Action)(() => { Click(d, button); d.Close(); }));
        }

        /// <summary>Глава 092 с ТОФК 9500, один БП</summary>
        static void Seed(TestDb db)
        {
            // Seed ids are fixed at 1 for the TOFK and the BP, so RR and the expected file lines
            // can refer to ID_TOFK 1, ID_BP 1, code 9500 and code 00101 directly.
            db.Exec("INSERT INTO SPR_TOFK (ID_TOFK, CODE_TOFK, F_NAME_TOFK, S_NAME_TOFK, SIGN_DELETE) VALUES (1, '9500', 'Межрегиональное операционное УФК', 'МОУ ФК', 'W')");
            db.Exec("INSERT INTO KLK_GLAVA (CODE_GLAVA, F_NAME_GLAVA, S_NAME_GLAVA, SIGN_DELETE) VALUES ('092', 'Министерство финансов Российской Федерации', 'Минфин России', 'W')");
            db.Exec("INSERT INTO SPR_GLAVA_MAIN (CODE_GLAVA, ID_TOFK_GRBS, ID_TOFK_BP_VAL, NUM_ACCOUNT_R) VALUES ('092', 1, 1, '03951000920')");
            db.Exec("INSERT INTO SPR_BP (ID_BP, CODE_BP, F_NAME_BP, S_NAME_BP, SIGN_DELETE) VALUES (1, '00101', 'Федеральное казенное учреждение', 'ФКУ', 'W')");
            // ZagrGlava is called only after the inserts, so it reads the 092 rows just written.
            FStart.GGlava.ZagrGlava();
        }

        /// <summary>РР с данным статусом, секретностью и реестром (0 - вне реестра)</summary>
        static int RR(TestDb db, int status, int secret, int rrr = 0)
        {
            // n is the current row count plus one, so in an empty table the first schedule gets
            // NUM_RR '092/00101/001' with NUM_RR_INT 1, and the second gets '092/00101/002'. Every
            // row has BA year-one total 1000.50 and LBO year-one total 700, which the file test
            // expects back as 1000.50 and 700.00.
            int n = Convert.ToInt32(db.Scalar("SELECT COUNT(*) FROM RR_INFO")) + 1;
            db.Exec("INSERT INTO RR_INFO (ID_RRR, ID_BP, NUM_RR, NUM_RR_INT, DATE_RR, DATE_ACTIV_RR, ID_STATUS, CODE_TYPE_RR, ID_TOFK, ID_SECRET, ID_ACCOUNT, NUM_ACCOUNT_BP, " +
                "BA_ITOGO_YEAR1, BA_ITOGO_YEAR2, BA_ITOGO_YEAR3, LBO_ITOGO_YEAR1, LBO_ITOGO_YEAR2, LBO_ITOGO_YEAR3) VALUES (" + rrr + ", 1, '092/00101/00" + n + "', " + n +
                ", '2024-03-01', '2024-03-04', " + status + ", '01', 1, " + secret + ", 0, '03951000101', 1000.50, 0, 0, 700, 0, 0)");
            // The new ID_RR is read back as the largest id, not taken from the insert.
            return Convert.ToInt32(db.Scalar("SELECT MAX(ID_RR) FROM RR_INFO"));
        }

        /// <summary>Реестр с данным статусом и секретностью</summary>
        static int RRR(TestDb db, int status, int secret)
        {
            // Every registry gets the same executor and chief, registry date 2024-03-05 and
            // activation date 2024-03-11, which later assertions compare against.
            db.Exec("INSERT INTO RRR_INFO (ID_STATUS, ID_SECRET, DATE_RRR, DATE_ACTIV_RRR, FIO_EXECUTOR, POST_EXECUTOR, PHONE_EXECUTOR, FIO_CHIEF, POST_CHIEF) VALUES (" +
                status + ", " + secret + ", '2024-03-05', '2024-03-11', 'Иванов И.И.', 'Главный бухгалтер', '(495) 123-45-67', 'Петров П.П.', 'Директор')");
            int id = Convert.ToInt32(db.Scalar("SELECT MAX(ID_RRR) FROM RRR_INFO"));
            // NUM_RRR is set equal to ID_RRR, so the registry number shown in the list and written
            // after "AP||" in the file is the id returned here.
            db.Exec("UPDATE RRR_INFO SET NUM_RRR = ID_RRR WHERE ID_RRR = " + id);
            return id;
        }

        /// <summary>
        /// Opens the list form non-modally with a fresh status label, so it runs inside the message
        /// loop of Ui.Run.
        /// </summary>
        static RRR01LookRu Open()
        {
            RRR01LookRu f = new RRR01LookRu(new ToolStripStatusLabel());
            f.Show();
            return f;
        }

        /// <summary>Отметить в списке реестры с данными ID_RRR (колонка [7])</summary>
        static void Select(RRR01LookRu f, params int[] ids)
        {
            // Column 7 of lvRRR holds ID_RRR, so ids selects registries by id whatever the display
            // order. All items are deselected in the first pass before any is selected in the
            // second.
            ListView lv = Get<ListView>(f, "lvRRR");
            foreach (ListViewItem item in lv.Items)
                item.Selected = false;
            foreach (ListViewItem item in lv.Items)
                item.Selected = ids.Contains(Convert.ToInt32(item.SubItems[7].Text));
        }

        static List<string> ListTexts(RRR01LookRu f, int column)
        {
            // Returns one column of every visible row, in list order, for example column 1 for the
            // status text or column 7 for the id.
            return Get<ListView>(f, "lvRRR").Items.Cast<ListViewItem>().Select(i => i.SubItems[column].Text).ToList();
        }

        [Fact]
        public void Create_AttachesCheckedFormedRRsOfOneSecrecy()
        {
            using (TestDb db = new TestDb())
            {
                Seed(db);
                // Two formed open schedules, one formed secret schedule and one draft; only the
                // first two may be offered for a new open registry.
                int rr1 = RR(db, 2, 0), rr2 = RR(db, 2, 0), rrSecret = RR(db, 2, 1), rrDraft = RR(db, 1, 0);
                int offered = -1;
                List<string> list = null;
                // Clicking BtnAdd opens RRR02Add, which the handler fills in; the list's status
                // column is read after the dialog has closed and the list has been refreshed.
                Ui.Run(() =>
                {
                    RRR01LookRu f = Open();
                    Click(f, "BtnAdd");
                    list = ListTexts(f, 1);
                    f.Close();
                }, d =>
                {
                    if (!(d is RRR02Add)) return false;
                    ListView lv = Get<ListView>(d, "lvRR");
                    // offered counts the rows before any are checked, so it shows what the dialog
                    // chose to list.
                    offered = lv.Items.Count;
                    foreach (ListViewItem item in lv.Items) item.Checked = true;
                    Click(d, "btnAdd");
                    return true;
                });

                Assert.Equal(2, offered);   // ни черновик, ни РР другой секретности не предлагаются
                int id = Convert.ToInt32(db.Scalar("SELECT MAX(ID_RRR) FROM RRR_INFO"));
                // A newly created registry shows as a draft.
                Assert.Equal(new List<string> { "Черновик" }, list);
                // The number equals the new id, status is 1 and secrecy is 0, taken from the
                // checked schedules; the executor fields are the same as those in Seed-era
                // registries, so they come from existing data and not from input typed in this
                // test.
                Assert.Equal(id + "|1|0|Иванов И.И.|Главный бухгалтер|(495) 123-45-67",
                    db.Scalar("SELECT NUM_RRR || '|' || ID_STATUS || '|' || ID_SECRET || '|' || FIO_EXECUTOR || '|' || POST_EXECUTOR || '|' || PHONE_EXECUTOR FROM RRR_INFO"));
                // DATE_RRR of a new registry is today's date.
                Assert.Equal(DateTime.Today, (DateTime)db.Scalar("SELECT DATE_RRR FROM RRR_INFO"));
                // Only rr1 and rr2 end up attached: the expected string is "id,id,0,0".
                Assert.Equal(id + "," + id + ",0,0", string.Join(",", new[] { rr1, rr2, rrSecret, rrDraft }.Select(r => db.Scalar("SELECT ID_RRR FROM RR_INFO WHERE ID_RR = " + r))));
            }
        }

        [Fact]
        public void Edit_ChangesFieldsAndRRsOfDraftRegistry()
        {
            using (TestDb db = new TestDb())
            {
                Seed(db);
                int id = RRR(db, 1, 0);
                // rr1 and rr2 are attached to the draft; rr3 is formed and free, so the edit
                // dialog can offer it.
                int rr1 = RR(db, 2, 0, id), rr2 = RR(db, 2, 0, id), rr3 = RR(db, 2, 0);
                Ui.Run(() =>
                {
                    RRR01LookRu f = Open();
                    Select(f, id);
                    Click(f, "BtnEdit");
                    f.Close();
                }, d =>
                {
                    if (!(d is RRR03Edit)) return false;
                    Get<TextBox>(d, "tbPhone").Text = "(495) 765-43-21";
                    Get<DateTimePicker>(d, "dtRRR").Value = new DateTime(2024, 4, 2);
                    foreach (ListViewItem item in Get<ListView>(d, "lvRR").Items)
                        item.Checked = item.SubItems[19].Text != rr2.ToString();
                    Click(d, "btnSave");
                    return true;
                });

                Assert.Equal("(495) 765-43-21", db.Scalar("SELECT PHONE_EXECUTOR FROM RRR_INFO"));
                Assert.Equal(new DateTime(2024, 4, 2), (DateTime)db.Scalar("SELECT DATE_RRR FROM RRR_INFO"));
                // The activation date is expected to keep the 2024-03-11 seed value after the
                // edit.
                Assert.Equal(new DateTime(2024, 3, 11), (DateTime)db.Scalar("SELECT DATE_ACTIV_RRR FROM RRR_INFO"));
                // Expected "id,0,id": rr1 stays, rr2 is released, rr3 joins.
                Assert.Equal(id + "," + 0 + "," + id, string.Join(",", new[] { rr1, rr2, rr3 }.Select(r => db.Scalar("SELECT ID_RRR FROM RR_INFO WHERE ID_RR = " + r))));
            }
        }

        [Fact]
        public void Edit_RefusesRRsOfOtherSecrecy_AndIsReadOnlyOnceFormed()
        {
            using (TestDb db = new TestDb())
            {
                Seed(db);
                // A draft with status 1 and a registry with status 3, each with one schedule of
                // secrecy 0.
                int draft = RRR(db, 1, 0), sent = RRR(db, 3, 0);
                RR(db, 2, 0, draft);
                RR(db, 3, 0, sent);
                bool saveEnabled = true;
                List<string> msgs = Ui.Run(() =>
                {
                    RRR01LookRu f = Open();
                    // Both edits run in one list session; the handler is called once for each
                    // RRR03Edit.
                    Select(f, draft);
                    Click(f, "BtnEdit");
                    Select(f, sent);
                    Click(f, "BtnEdit");
                    f.Close();
                }, d =>
                {
                    if (!(d is RRR03Edit)) return false;
                    // The handler tells the two dialogs apart through RRR01LookRu.GlReestr, the
                    // static state that holds the selected registry's status while its edit form
                    // is open.
                    if (RRR01LookRu.GlReestr._ID_STATUS == 3)
                    {
                        saveEnabled = Get<Button>(d, "btnSave").Enabled;
                        d.Close();
                        return true;
                    }
                    ComboBox cb = Get<ComboBox>(d, "cbSecret");
                    cb.SelectedValue = 1;   // РР реестра остаются отмеченными, но у них секретность 0
                    // Setting SelectedValue in code does not raise SelectionChangeCommitted in
                    // WinForms, so the private handler is called by reflection as a user choice
                    // would call it.
                    d.GetType().GetMethod("cbSecret_SelectionChangeCommitted", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(d, new object[] { cb, EventArgs.Empty });
                    // Save is expected to answer with a message and leave the dialog open, so it
                    // is clicked and then closed from the dialog's loop.
                    ClickThenClose(d, "btnSave");
                    return true;
                });

                Assert.Contains("Реестр может содержать только расходные расписания одного вида секретности!", msgs);
                // The refused save leaves the stored secrecy at 0.
                Assert.Equal(0, Convert.ToInt32(db.Scalar("SELECT ID_SECRET FROM RRR_INFO WHERE ID_RRR = " + draft)));
                // For the status 3 registry the save button is disabled.
                Assert.False(saveEnabled);
            }
        }

        [Fact]
        public void Form_SetsDatesChiefExecutorAndStatus2()
        {
            using (TestDb db = new TestDb())
            {
                Seed(db);
                int id = RRR(db, 1, 0);
                // Blanking the chief and the activation date shows that formation fills them in
                // rather than keeping earlier values.
                db.Exec("UPDATE RRR_INFO SET FIO_CHIEF = '', POST_CHIEF = '', DATE_ACTIV_RRR = NULL");
                RR(db, 2, 0, id);
                RR(db, 2, 0, id);
                List<string> list = null;
                Ui.Run(() =>
                {
                    RRR01LookRu f = Open();
                    Select(f, id);
                    Click(f, "btnFormir");
                    list = ListTexts(f, 1);
                    f.Close();
                }, d =>
                {
                    if (!(d is RRR04Formir)) return false;
                    DateTimePicker form = Get<DateTimePicker>(d, "dtForm_RRR"), act = Get<DateTimePicker>(d, "dtAct_RRR");
                    form.Value = new DateTime(2024, 5, 6);
                    // Checked is set after Value on both pickers, so each date counts as given.
                    form.Checked = true;
                    act.Value = new DateTime(2024, 5, 8);
                    act.Checked = true;
                    Click(d, "btnForm");
                    return true;
                });

                Assert.Equal(new List<string> { "Сформировано" }, list);
                // Formation sets status 2 and, with an empty chief, copies the executor's name and
                // post into the chief fields.
                Assert.Equal("2|Иванов И.И.|Главный бухгалтер|Иванов И.И.|(495) 123-45-67",
                    db.Scalar("SELECT ID_STATUS || '|' || FIO_CHIEF || '|' || POST_CHIEF || '|' || FIO_EXECUTOR || '|' || PHONE_EXECUTOR FROM RRR_INFO"));
                Assert.Equal(new DateTime(2024, 5, 6), (DateTime)db.Scalar("SELECT DATE_RRR FROM RRR_INFO"));
                Assert.Equal(new DateTime(2024, 5, 8), (DateTime)db.Scalar("SELECT DATE_ACTIV_RRR FROM RRR_INFO"));
                // NVA_RR_GRS is read as FIO_RUC and trimmed, so padding around the stored name
                // does not affect the comparison.
                Assert.Equal("Иванов И.И.", db.Scalar("SELECT FIO_RUC FROM NVA_RR_GRS").ToString().Trim());
            }
        }

        /// <summary>Отправить ФК выбранные реестры; файл пишется в папку теста</summary>
        static List<string> Send(TestDb db, params int[] ids)
        {
            // btnOuttext sends the registries and btnUnloadRRR only unloads them; both write a
            // file through the save dialog.
            return Send(db, "btnOuttext", ids);
        }

        /// <summary>Отправить ФК (btnOuttext) или выгрузить в файл (btnUnloadRRR) выбранные реестры</summary>
        static List<string> Send(TestDb db, string button, params int[] ids)
        {
            // Every dialog of this run goes to SaveInFolder; the message texts collected by Ui.Run
            // are returned to the test.
            return Ui.Run(() =>
            {
                RRR01LookRu f = Open();
                Select(f, ids);
                Click(f, button);
                f.Close();
            }, d => SaveInFolder(db, d));
        }

        // SaveFileDialog (в Mono - форма): предложенное программой имя файла - в папке теста, "Save"
        static bool SaveInFolder(TestDb db, Form d)
        {
            // Message boxes are not handled here, so Ui.Run keeps their texts.
            if (Ui.MessageText(d) != null) return false;
            // The file name box is taken as the last control whose type is exactly ComboBox;
            // derived combo box types do not match.
            ComboBox name = d.Controls.OfType<ComboBox>().Last(c => c.GetType() == typeof(ComboBox));
            // The proposed name is kept and only the test folder is put in front of it, so the
            // file stays in db.Folder.
            name.Text = Path.Combine(db.Folder, name.Text);
            // Save is clicked through BeginInvoke, after this handler has returned true.
            d.BeginInvoke((Action)(() => d.Controls.OfType<Button>().First(b => b.Text == "Save").PerformClick()));
            return true;
        }

        [Fact]
        public void Send_WritesApFileAndSetsStatus3()
        {
            using (TestDb db = new TestDb())
            {
                Seed(db);
                int id = RRR(db, 2, 0);
                RR(db, 2, 0, id);
                RR(db, 2, 0, id);
                List<string> msgs = Send(db, id);

                Assert.Contains("Текстовый файл сформирован!", msgs);
                // The file name begins with 00092 and has an extension starting with AP; exactly
                // one such file is written.
                string[] files = Directory.GetFiles(db.Folder, "00092*.AP*");
                Assert.Single(files);
                string[] lines = File.ReadAllLines(files[0]);
                Assert.StartsWith("FK|TXAP090101|ГРС_РР|", lines[0]);
                Assert.Equal("FROM|||1|00092|Министерство финансов Российской Федерации|", lines[1]);
                Assert.Equal("TO|9500|МОУ ФК|1|||", lines[2]);
                // Dates are written as dd.MM.yyyy: 2024-03-05 becomes 05.03.2024. The registry's
                // own dates, chief and executor fields come after the budget name.
                string ap = "AP||" + id + "|05.03.2024|||092|Министерство финансов Российской Федерации|03951000920|9500|МОУ ФК|Федеральный бюджет|" +
                    "Министерство финансов Российской Федерации|Директор|Петров П.П.|Главный бухгалтер|Иванов И.И.|(495) 123-45-67|01.03.2024|11.03.2024|";
                // The AP line is repeated for each schedule and is the same both times.
                Assert.Equal(new[] { ap, ap }, lines.Where(l => l.StartsWith("AP|")));
                Assert.StartsWith("APRC||092/00101/001|01.03.2024|04.03.2024|0|00101|Федеральное казенное учреждение|03951000101|9500|МОУ ФК|||10|1000.50|0.00|0.00|700.00|", lines[4]);
                Assert.StartsWith("APRC||092/00101/002|", lines[6]);
                // Sending moves the registry and all its schedules to status 3.
                Assert.Equal(0, Convert.ToInt32(db.Scalar("SELECT COUNT(*) FROM RR_INFO WHERE ID_STATUS <> 3")));
                Assert.Equal(3, Convert.ToInt32(db.Scalar("SELECT ID_STATUS FROM RRR_INFO")));
            }
        }

        [Fact]
        public void Unload_ConfirmedAndAnnulledRegistries_WritesFileAndKeepsTheirStatuses()
        {
            using (TestDb db = new TestDb())
            {
                Seed(db);
                int confirmed = RRR(db, 4, 0), annulled = RRR(db, 5, 0);
                RR(db, 4, 0, confirmed);
                RR(db, 5, 0, annulled);
                // Unloading statuses 4 and 5 produces the same success message as sending.
                Assert.Contains("Текстовый файл сформирован!", Send(db, "btnUnloadRRR", confirmed, annulled));

                Assert.Equal(2, File.ReadAllLines(Directory.GetFiles(db.Folder, "00092*.AP*").Single()).Count(l => l.StartsWith("AP|")));
                // Unloading leaves the registry statuses at 4 and 5, in id order.
                Assert.Equal("4,5", db.Scalar("SELECT group_concat(ID_STATUS) FROM (SELECT ID_STATUS FROM RRR_INFO ORDER BY ID_RRR)"));
                Assert.Equal("4,5", db.Scalar("SELECT group_concat(ID_STATUS) FROM (SELECT ID_STATUS FROM RR_INFO ORDER BY ID_RR)"));
            }
        }

        [Fact]
        public void Send_TwoRegistries_EachApLineCarriesItsOwnRegistry()
        {
            using (TestDb db = new TestDb())
            {
                Seed(db);
                int first = RRR(db, 2, 0), second = RRR(db, 2, 0);
                // Only the second registry gets different dates and chief, so each AP line can be
                // traced to its own registry.
                db.Exec("UPDATE RRR_INFO SET DATE_RRR = '2024-03-06', DATE_ACTIV_RRR = '2024-03-12', FIO_CHIEF = 'Сидоров С.С.' WHERE ID_RRR = " + second);
                RR(db, 2, 0, first);
                RR(db, 2, 0, second);
                Send(db, first, second);

                string[] ap = File.ReadAllLines(Directory.GetFiles(db.Folder, "00092*.AP*").Single()).Where(l => l.StartsWith("AP|")).ToArray();
                // AP lines follow the registry order: the first line carries the first id,
                // 05.03.2024, Petrov and 11.03.2024.
                Assert.StartsWith("AP||" + first + "|05.03.2024|", ap[0]);
                Assert.Contains("|Петров П.П.|", ap[0]);
                Assert.EndsWith("|11.03.2024|", ap[0]);
                Assert.StartsWith("AP||" + second + "|06.03.2024|", ap[1]);
                Assert.Contains("|Сидоров С.С.|", ap[1]);
                Assert.EndsWith("|12.03.2024|", ap[1]);
            }
        }

        [Fact]
        public void Send_RefusesRegistriesOfMixedSecrecy()
        {
            using (TestDb db = new TestDb())
            {
                Seed(db);
                int open = RRR(db, 2, 0), dsp = RRR(db, 2, 1);
                RR(db, 2, 0, open);
                RR(db, 2, 1, dsp);
                List<string> msgs = Send(db, open, dsp);

                Assert.Contains("Невозможна одновременная выгрузка реестров расходных расписаний, имеющих разний вид секретности!", msgs);
                // A refusal writes no .AP file at all.
                Assert.Empty(Directory.GetFiles(db.Folder, "*.AP*"));
                // Both registries stay at status 2.
                Assert.Equal(0, Convert.ToInt32(db.Scalar("SELECT COUNT(*) FROM RRR_INFO WHERE ID_STATUS <> 2")));
            }
        }

        [Fact]
        public void ConfirmAnnulRecall_MoveRegistryAndItsRRs()
        {
            using (TestDb db = new TestDb())
            {
                Seed(db);
                int id = RRR(db, 3, 0);
                RR(db, 3, 0, id);
                RR(db, 3, 0, id);
                // statuses gives the registry status, a colon and the schedule statuses joined in
                // row order, for example "4:4,4".
                Func<string> statuses = () => db.Scalar("SELECT ID_STATUS FROM RRR_INFO") + ":" + db.Scalar("SELECT group_concat(ID_STATUS) FROM RR_INFO");
                List<string> seen = new List<string>();
                Ui.Run(() =>
                {
                    RRR01LookRu f = Open();
                    // Confirm, annul and recall are run in this order on one registry, and the
                    // registry is selected again before each button.
                    foreach (string button in new[] { "btnPodtver", "btnAnulir", "btnOtozv" })
                    {
                        Select(f, id);
                        Click(f, button);
                        seen.Add(statuses());
                    }
                    f.Close();
                });

                // Starting from status 3, confirmation gives 4, annulment gives 5 and recall gives
                // 1, and both schedules follow the registry each time.
                Assert.Equal(new List<string> { "4:4,4", "5:5,5", "1:1,1" }, seen);
                // After recall the schedule numbers appear with dashes in place of slashes.
                Assert.Equal("092-00101-001,092-00101-002", db.Scalar("SELECT group_concat(NUM_RR) FROM RR_INFO"));
                // Recall clears DATE_ACTIV_RR on every schedule.
                Assert.Equal(0, Convert.ToInt32(db.Scalar("SELECT COUNT(*) FROM RR_INFO WHERE DATE_ACTIV_RR IS NOT NULL")));
                // The recalled schedules stay attached to the registry.
                Assert.Equal(2, Convert.ToInt32(db.Scalar("SELECT COUNT(*) FROM RR_INFO WHERE ID_RRR = " + id)));
            }
        }

        [Fact]
        public void Delete_RemovesRegistryAndDetachesItsRRs()
        {
            using (TestDb db = new TestDb())
            {
                Seed(db);
                int keep = RRR(db, 1, 0), id = RRR(db, 1, 0);
                RR(db, 2, 0, keep);
                RR(db, 2, 0, id);
                RR(db, 2, 0, id);
                List<string> msgs = Ui.Run(() =>
                {
                    RRR01LookRu f = Open();
                    Select(f, id);
                    Click(f, "BtnDelete");
                    f.Close();
                });

                // Deletion asks for confirmation, and the test expects it to go ahead.
                Assert.Contains("Удалить реестр расходных расписаний?", msgs);
                // Only keep remains: group_concat of one row returns its id alone, which converts
                // back to an int.
                Assert.Equal(keep, Convert.ToInt32(db.Scalar("SELECT group_concat(ID_RRR) FROM RRR_INFO")));
                // The kept schedule still points to keep, and both schedules of the deleted
                // registry have ID_RRR 0.
                Assert.Equal(keep + ",0,0", db.Scalar("SELECT group_concat(ID_RRR) FROM RR_INFO"));
            }
        }

        [Fact]
        public void FilterByStatus_ShowsOnlyCheckedStatuses()
        {
            using (TestDb db = new TestDb())
            {
                Seed(db);
                RRR(db, 1, 0);
                int formed = RRR(db, 2, 0);
                RRR(db, 4, 0);
                List<string> ids = null, left = null;
                Ui.Run(() =>
                {
                    RRR01LookRu f = Open();
                    // With checkBox2 checked, only the status 2 registry is listed out of statuses
                    // 1, 2 and 4.
                    Get<CheckBox>(f, "checkBox2").Checked = true;
                    ids = ListTexts(f, 7);
                    // the registry sent leaves the list filtered by its former status
                    Select(f, formed);
                    Click(f, "btnOuttext");
                    left = ListTexts(f, 7);
                    f.Close();
                }, d => SaveInFolder(db, d));

                // Column 7 holds the registry id, so only formed is expected.
                Assert.Equal(new List<string> { formed.ToString() }, ids);
                Assert.Empty(left);
            }
        }

        [Fact]
        public void Print_HandsReportTheRegistryAndSecrecyMark()
        {
            using (TestDb db = new TestDb())
            {
                Seed(db);
                // A second registry in the list makes sure Select picks the status 3 one by id.
                RRR(db, 2, 0);
                int id = RRR(db, 3, 2);
                FastReport.Report shown = null;
                // ShowHandler catches the report instead of showing it; the finally block clears
                // the static hook so later tests show reports normally.
                FastReport.Report.ShowHandler = r => shown = r;
                try
                {
                    Ui.Run(() =>
                    {
                        RRR01LookRu f = Open();
                        Select(f, id);
                        Get<CheckBox>(f, "checkBox6").Checked = true;
                        // checkBox6 and the copy count "2" are set before BtnPrint so they reach
                        // the report parameters.
                        Get<TextBox>(f, "tbNumEkz").Text = "2";
                        Click(f, "BtnPrint");
                        f.Close();
                    });
                }
                finally
                {
                    FastReport.Report.ShowHandler = null;
                }

                Assert.Equal(id, shown.ParameterValues["ID_RRR"]);
                // Sign_Secret is passed as the text of the registry's secrecy value, 2.
                Assert.Equal("2", shown.ParameterValues["Sign_Secret"]);
                Assert.Equal("2", shown.ParameterValues["NumEkz"]);
                // The report's first connection uses the program's connection string.
                Assert.Equal(FStart.Gds._ConnectStr, shown.Dictionary.Connections[0].ConnectionString);
            }
        }
    }
}
