/*
 * Drives the RR edit form R02EditRu, opened from the list R01LookRu on a draft imported from an
 * .AP file, and checks what its lists, labels and boxes show and what saving, deleting or refusing
 * leaves in RR_INFO, RR_ROW_BA and RR_ROW_LBO. Draft reuses RRTests.Seed, WriteAp and ImportAp and
 * adds classifier codes; Edit opens the form and runs the test's action once no message box is
 * open. Set, Rows and N fill text boxes, flatten list rows and format sums the way the form shows
 * them. Texts shown by the form use comma decimals, while database values read back with a point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using static RR.Tests.Ui;

namespace RR.Tests
{
    /// <summary>
    /// Expenditure schedules (РР): the RR form R02EditRu opened from the list R01LookRu — view, edit a draft's rows.
    /// </summary>
    public class RRFormTests
    {
        /// <summary>
        /// Arguments are name and text pairs taken two at a time; an odd count throws
        /// IndexOutOfRangeException on the last name. Boxes left out keep their earlier text.
        /// </summary>
        static void Set(Form f, params string[] boxesAndTexts)
        {
            for (int i = 0; i < boxesAndTexts.Length; i += 2)
                Get<TextBox>(f, boxesAndTexts[i]).Text = boxesAndTexts[i + 1];
        }

        /// <summary>
        /// Each row becomes all its subitem texts joined with '|', starting with the item text,
        /// e.g. "0113|1234567|244|226|400,00|0,00|0,00|0101|к".
        /// </summary>
        static string[] Rows(Form f, string lv)
        {
            return Get<ListView>(f, lv).Items.Cast<ListViewItem>()
                .Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))).ToArray();
        }

        /// <summary>
        /// Formats with FStart.GCultureInfo and N2, so expected sums match the form whatever group
        /// separator that culture uses; this is why 1000 and 1500.5 go through N while "400,00" is
        /// written out.
        /// </summary>
        static string N(decimal d) { return string.Format(FStart.GCultureInfo, "{0:N2}", d); }

        /// <summary>Reference rows and a draft imported from the .AP file (BA 1000.00, LBO 400.00 on 0113 1234567 244 226)</summary>
        static void Draft(TestDb db)
        {
            // RRTests.Seed gives the glava, BP, account and KOSGU 226; the classifier rows below
            // mark codes 0113, 1234567, 244, 226 and 225 valid, which the refusal test relies on
            // when it types 0199 and 999.
            RRTests.Seed(db);
            db.Exec("INSERT INTO KLK_RAZDEL (CODE_RAZDEL, SIGN_DELETE) VALUES ('0113', 'W')");
            db.Exec("INSERT INTO KLK_STATIA (CODE_STATIA, SIGN_DELETE) VALUES ('1234567', 'W')");
            db.Exec("INSERT INTO KLK_VID (CODE_VID, SIGN_DELETE) VALUES ('244', 'W')");
            db.Exec("INSERT INTO KLK_KOSGU (CODE_KOSGU, SIGN_DELETE) VALUES ('226', 'W')");
            db.Exec("INSERT INTO KLK_KOSGU (CODE_KOSGU, SIGN_DELETE) VALUES ('225', 'W')");
            // An empty message list means the import went through without any message.
            Assert.Empty(RRTests.ImportAp(RRTests.WriteAp(db.Folder)));
        }

        /// <summary>Opens the RR through the list's Просмотр/Редактирование; act works in the form (it must close it)</summary>
        static List<string> Edit(Action<Form> act)
        {
            // The list selects its first RR and opens the form through BtnEdit; the list is closed
            // once that click returns.
            return Ui.Run(() =>
            {
                R01LookRu lst = new R01LookRu(new ToolStripStatusLabel());
                lst.Show();
                Get<ListView>(lst, "lvRR").Items[0].Selected = true;
                Click(lst, "BtnEdit");
                lst.Close();
            }, f =>
            {
                if (!(f is R02EditRu)) return false;
                // the form may be handed over while its Load still waits on a message box: act once none is open
                var t = new System.Windows.Forms.Timer { Interval = 50 };
                // The timer ticks on the UI thread every 50 ms; it is stopped before act so act
                // runs exactly once.
                t.Tick += (s, e) =>
                {
                    // Any open form for which Ui.MessageText gives a text counts as a message box
                    // still waiting.
                    if (Application.OpenForms.Cast<Form>().Any(o => Ui.MessageText(o) != null)) return;
                    t.Stop();
                    act(f);
                    // act may already have closed the form by saving or cancelling; otherwise it
                    // is closed here so Ui.Run can finish.
                    if (f.Visible) f.Close();
                };
                t.Start();
                // Only R02EditRu is claimed; every other form gets false.
                return true;
            });
        }

        /// <summary>
        /// Secret, purpose and comment are set first so the test can see them shown and kept
        /// through a save.
        /// </summary>
        [Fact]
        public void DraftShowsItsRowsAndSavesAChangedSumAndAnAddedLboRowWithNewTotals()
        {
            using (var db = new TestDb())
            {
                Draft(db);
                db.Exec("UPDATE RR_INFO SET ID_SECRET = 1");
                db.Exec("UPDATE RR_ROW_LBO SET CODE_PUPOSE = '0101', COMMENT = 'к'");
                string[] ba = null, lbo = null, header = null;
                object lockDuring = null;
                List<string> msgs = Edit(f =>
                {
                    ba = Rows(f, "LvBa");
                    lbo = Rows(f, "LvLbo");
                    header = new[] { "tbNum", "tbDate", "tbBP", "tbAccount", "TbSpec", "tb_Fio", "tbTelef" }.Select(n => Get<TextBox>(f, n).Text)
                        .Concat(new[] { Get<ComboBox>(f, "CbSecret").Text, Get<Label>(f, "LbBA1").Text }).ToArray();
                    // Read while the form is open: opening a draft is expected to take the lock
                    // with value 1.
                    lockDuring = db.Scalar("SELECT ID_USER_LOCK FROM RR_INFO");

                    Get<ListView>(f, "LvBa").Items[0].Selected = true;
                    // The BA sum is typed with a comma and the new LBO sum with a point; both are
                    // accepted, and the empty year-2 box is accepted too.
                    Set(f, "tbGod1", "1500,5");
                    Click(f, "BtnE");
                    // The LBO tab is selected before filling the boxes, so BtnA adds the row to
                    // LvLbo.
                    Get<TabControl>(f, "Tbcontrol").SelectedIndex = 1;
                    Set(f, "tbRazdel", "0113", "tbStatia", "1234567", "tbVid", "244", "TBKosgu", "225", "tbGod1", "250.25", "tbGod2", "", "tbGod3", "3");
                    Click(f, "BtnA");
                    Click(f, "btnSave1");
                });
                Assert.Equal(new[] { "0113|1234567|244|226|" + N(1000) + "|0,00|0,00| |" }, ba);
                Assert.Equal(new[] { "0113|1234567|244|226|400,00|0,00|0,00|0101|к" }, lbo);
                Assert.Equal(new[] { "1", "01.02.2025", "00100 Департамент бюджетной политики", "03921000010", "01 Уточнение",
                    "Иванов И.И.", "(495) 123-45-67", "Для служебного пользования", N(1000) }, header);
                Assert.Equal(1L, Convert.ToInt64(lockDuring));
                Assert.Equal(new[] { "Расходное расписание сохранено!" }, msgs);

                // Worked totals: BA year 1 becomes 1500.5; LBO year 1 is 400 + 250.25 = 650.25 and
                // year 3 is 0 + 3 = 3; the new LBO row gets a blank purpose and comment.
                Assert.Equal("1500.5|0|0", db.Scalar("SELECT BA_YEAR1||'|'||BA_YEAR2||'|'||BA_YEAR3 FROM RR_ROW_BA"));
                Assert.Equal("226|400|0|0101|к;225|250.25|3| | ", db.Scalar("SELECT group_concat(CODE_KOSGU||'|'||LBO_YEAR1||'|'||LBO_YEAR3||'|'||IFNULL(CODE_PUPOSE,'')||'|'||IFNULL(COMMENT,''), ';') FROM RR_ROW_LBO"));
                // After saving, the secret stays 1 and the lock is back to 0.
                Assert.Equal("1500.5|650.25|3|1|0|092", db.Scalar("SELECT BA_ITOGO_YEAR1||'|'||LBO_ITOGO_YEAR1||'|'||LBO_ITOGO_YEAR3||'|'||ID_SECRET||'|'||ID_USER_LOCK||'|'||(SELECT MIN(CODE_GLAVA) FROM RR_ROW_LBO) FROM RR_INFO"));

                string[] totals = null;
                // Reopening shows the saved values, and saving again without changes must keep the
                // same totals.
                Edit(f =>
                {
                    ba = Rows(f, "LvBa");
                    lbo = Rows(f, "LvLbo");
                    totals = new[] { "LbBA1", "LbLBO1", "LbLBO3" }.Select(n => Get<Label>(f, n).Text).Concat(new[] { Get<TextBox>(f, "tbDate").Text }).ToArray();
                    Click(f, "btnSave1");
                });
                // After the first save the BA row's last field reads " " where it was empty on
                // first display.
                Assert.Equal(new[] { "0113|1234567|244|226|" + N(1500.5m) + "|0,00|0,00| | " }, ba);
                Assert.Equal(2, lbo.Length);
                Assert.Equal(new[] { N(1500.5m), "650,25", "3,00", "01.02.2025" }, totals);
                Assert.Equal("1500.5|650.25|1500.5", db.Scalar("SELECT BA_ITOGO_YEAR1||'|'||LBO_ITOGO_YEAR1||'|'||(SELECT BA_YEAR1 FROM RR_ROW_BA) FROM RR_INFO"));
            }
        }

        /// <summary>
        /// btnD removes the only LBO row and the label drops to 0,00; leaving through button2
        /// without btnSave1 still finds the row gone and LBO_ITOGO_YEAR1 at 0 in the database,
        /// while the BA row and its 1000 stay.
        /// </summary>
        [Fact]
        public void DeletedRowLeavesTheDraftWithItsTotals()
        {
            using (var db = new TestDb())
            {
                Draft(db);
                string total = null;
                Edit(f =>
                {
                    Get<TabControl>(f, "Tbcontrol").SelectedIndex = 1;
                    Get<ListView>(f, "LvLbo").Items[0].Selected = true;
                    Click(f, "btnD");
                    total = Get<Label>(f, "LbLBO1").Text;
                    Click(f, "button2");
                });
                Assert.Equal("0,00", total);
                Assert.Equal("0|1|0|1000", db.Scalar("SELECT (SELECT COUNT(*) FROM RR_ROW_LBO)||'|'||(SELECT COUNT(*) FROM RR_ROW_BA)||'|'||LBO_ITOGO_YEAR1||'|'||BA_ITOGO_YEAR1 FROM RR_INFO"));
            }
        }

        /// <summary>
        /// Each Set changes only the named boxes, so every BtnA reuses the other codes and sums
        /// from earlier steps; the messages follow the clicks in order.
        /// </summary>
        [Fact]
        public void RowWithUnknownCodeOrNonNumericSumIsRefused()
        {
            using (var db = new TestDb())
            {
                Draft(db);
                string[] lbo = null;
                List<string> msgs = Edit(f =>
                {
                    Get<TabControl>(f, "Tbcontrol").SelectedIndex = 1;
                    // KOSGU 999 has no classifier entry.
                    Set(f, "tbRazdel", "0113", "tbStatia", "1234567", "tbVid", "244", "TBKosgu", "999", "tbGod1", "10");
                    Click(f, "BtnA");
                    // Razdel 0199 has no classifier entry; KOSGU 225 would now pass.
                    Set(f, "tbRazdel", "0199", "TBKosgu", "225");
                    Click(f, "BtnA");
                    // "1 000" and then "12a" are both refused as sums.
                    Set(f, "tbRazdel", "0113", "tbGod1", "1 000");
                    Click(f, "BtnA");
                    Set(f, "tbGod1", "12a");
                    Click(f, "BtnA");
                    // With both boxes empty the missing KOSGU is what gets reported.
                    Set(f, "tbGod1", "", "TBKosgu", "");
                    Click(f, "BtnA");
                    // Code 226 with razdel 0113, statia 1234567 and vid 244 is the row already
                    // imported, so it is refused as a duplicate and LvLbo keeps one row.
                    Set(f, "tbGod1", "5", "TBKosgu", "226");
                    Click(f, "BtnA");
                    lbo = Rows(f, "LvLbo");
                    Click(f, "btnSave1");
                });
                Assert.Equal(new[] { "Данный код КОСГУ отсутствует в классификаторе!", "Данный раздел/подраздел отсутствует в классификаторе!",
                    "Неверно введена сумма!", "Неверно введена сумма!", "Не заполнено поле 'КОСГУ'", "Данная бюджетная классификация уже присутствует!",
                    "Расходное расписание сохранено!" }, msgs);
                Assert.Single(lbo);
                // Only the imported row is saved: one row, year-1 sum 400.
                Assert.Equal("1|400", db.Scalar("SELECT COUNT(*)||'|'||SUM(LBO_YEAR1) FROM RR_ROW_LBO"));
            }
        }

        /// <summary>
        /// Status 2 with a number and an activation date makes the form read-only: group box, save
        /// button and secret combo are disabled, the title and tbNum show the number, and no lock
        /// is taken.
        /// </summary>
        [Fact]
        public void FormedRrOpensReadOnlyWithoutTakingTheLock()
        {
            using (var db = new TestDb())
            {
                Draft(db);
                db.Exec("UPDATE RR_INFO SET ID_STATUS = 2, NUM_RR = '092/00100/001', DATE_ACTIV_RR = '2025-02-03'");
                bool[] enabled = null;
                string[] seen = null;
                object lockDuring = null;
                List<string> msgs = Edit(f =>
                {
                    enabled = new[] { Get<GroupBox>(f, "groupBox2").Enabled, Get<Button>(f, "btnSave1").Enabled, Get<ComboBox>(f, "CbSecret").Enabled };
                    seen = new[] { f.Text, Get<TextBox>(f, "tbNum").Text, Get<TextBox>(f, "tbDateAct").Text, Rows(f, "LvBa").Length.ToString() };
                    lockDuring = db.Scalar("SELECT ID_USER_LOCK FROM RR_INFO");
                    Click(f, "button2");
                });
                Assert.Equal(new[] { false, false, false }, enabled);
                Assert.Equal(new[] { "Просмотр расходного расписания № 092/00100/001", "092/00100/001", "03.02.2025", "1" }, seen);
                Assert.Equal(0L, Convert.ToInt64(lockDuring));
                Assert.Empty(msgs);
            }
        }

        /// <summary>
        /// A draft whose ID_USER_LOCK is already 1 gets the lock message, a disabled btnSave1, and
        /// keeps its lock after closing.
        /// </summary>
        [Fact]
        public void DraftLockedByAUserOpensReadOnlyAndKeepsTheLock()
        {
            using (var db = new TestDb())
            {
                Draft(db);
                db.Exec("UPDATE RR_INFO SET ID_USER_LOCK = 1");
                bool saveEnabled = true;
                List<string> msgs = Edit(f => { saveEnabled = Get<Button>(f, "btnSave1").Enabled; Click(f, "button2"); });
                Assert.Equal(new[] { "Документ заблокирован пользователем - Иванов И.И." }, msgs);
                Assert.False(saveEnabled);
                Assert.Equal(1L, Convert.ToInt64(db.Scalar("SELECT ID_USER_LOCK FROM RR_INFO")));
            }
        }
    }
}
