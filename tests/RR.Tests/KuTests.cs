/*
 * Drives the cash-notice screens through their WinForms controls against a seeded TestDb and
 * checks both what the forms show and what is left in KU_INFO, KU_ROW_BA and KU_ROW_LBO. Seed
 * inserts two notices with their rows and a few classifier codes, Open shows the list form, and
 * SelectKu picks a row by the notice id held in its subitem 11. Each test runs its UI steps inside
 * Ui.Run, and dialogs are driven from a handler that posts its clicks with BeginInvoke so they run
 * from the dialog's own message loop. The returned message list is then compared with the texts
 * the program showed. Several tests read or preset the static U02LookKu.GKUINFO, which outlives
 * the forms.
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
    /// Кассовые уведомления: список U02LookKu, редактирование U05EditKu1, специальное указание U04SpecUkaz
    /// </summary>
    public class KuTests
    {
        /// <summary>Два уведомления: № 11 (указание 01, строки БА и ЛБО) и № 22 (указание 03)</summary>
        static void Seed(TestDb db)
        {
            // One column list serves both notice inserts, so each VALUES tuple must keep exactly
            // this order; the three BA and three LBO totals come last before SIGN_LOAD.
            const string cols = "INSERT INTO KU_INFO (ID_KU, NUM_KU, DATE_KU, DATE_ACTIV_KU, DATE_SIGNATURE_KU, CODE_GLAVA, NUM_ACCOUNT, ID_SECRET, ID_VID_KU, "
                + "CODE_SPEC_DIRECTIVE, NAME_SPEC_DIRECTIVE, FIO_EXECUTOR, POST_EXECUTOR, PHONE_EXECUTOR, FIO_CHIEF, POST_CHIEF, FIO_MAIN_CHIEF, POST_MAIN_CHIEF, "
                + "DATE_LOAD, BA_ITOGO_YEAR1, BA_ITOGO_YEAR2, BA_ITOGO_YEAR3, LBO_ITOGO_YEAR1, LBO_ITOGO_YEAR2, LBO_ITOGO_YEAR3, SIGN_LOAD) VALUES ";
            // Notice 1 (number '11') has secret 1, vid 0 and directive '01'; its totals 1000 and
            // 700 equal its single BA and LBO rows below, and the list shows them as "1000.00" and
            // "700.00".
            db.Exec(cols + "(1, '11', '2024-01-15', '2024-01-16', '2024-01-17', '092', '03951000920', 1, 0, '01', 'Указание первое', "
                + "'Сидоров С.С.', 'Специалист', '123-45-67', 'Орлов О.О.', 'Начальник отдела', 'Зайцев З.З.', 'Руководитель', '2024-01-18', 1000, 0, 0, 700, 0, 0, 'R')");
            // Notice 2 has directive '03' with vid 3, the pair the edit test later copies onto
            // notice 1 through the directive dialog.
            db.Exec(cols + "(2, '22', '2024-02-10', '2024-02-11', '2024-02-12', '092', '03951000920', 0, 3, '03', 'Указание дорожное', "
                + "'Сидоров С.С.', 'Специалист', '123-45-67', 'Орлов О.О.', 'Начальник отдела', 'Зайцев З.З.', 'Руководитель', '2024-02-13', 500, 0, 0, 0, 0, 0, 'R')");
            // Row tables are filled without a column list, so values are positional: notice id,
            // the four budget codes, three year sums and a comment.
            db.Exec("INSERT INTO KU_ROW_BA VALUES (1, '092', '0104', '0020400', '500', '0', 1000, 0, 0, 'комм БА')");
            // The only LBO row belongs to notice 1; its comment is read back after the edit to
            // show that saving BA changes leaves LBO rows as they were.
            db.Exec("INSERT INTO KU_ROW_LBO VALUES (1, '092', '0104', '0020400', '500', '226', 700, 0, 0, 'комм ЛБО')");
            // Notice 2 has a BA row but no LBO row, so selecting it must leave lvLBO empty rather
            // than keep notice 1's row.
            db.Exec("INSERT INTO KU_ROW_BA VALUES (2, '092', '0409', '3150000', '600', '0', 500, 0, 0, ' ')");
            // Classifier entries for the razdel, statia and vid codes of notice 1's rows, the
            // notice the edit test changes and saves.
            db.Exec("INSERT INTO KLK_RAZDEL (CODE_RAZDEL) VALUES ('0104')");
            db.Exec("INSERT INTO KLK_STATIA (CODE_STATIA) VALUES ('0020400')");
            db.Exec("INSERT INTO KLK_VID (CODE_VID) VALUES ('500')");
        }

        /// <summary>
        /// Shows the list non-modally so the caller keeps control and can click on it; it has to be
        /// called inside Ui.Run, as every caller here does.
        /// </summary>
        static U02LookKu Open()
        {
            U02LookKu f = new U02LookKu(new ToolStripStatusLabel());
            f.Show();
            return f;
        }

        /// <summary>
        /// Assigns Selected on every row, true only where the id column equals idKu, so any earlier
        /// selection is cleared; an id no row carries leaves nothing selected.
        /// </summary>
        static void SelectKu(U02LookKu f, string idKu)
        {
            foreach (ListViewItem item in Get<ListView>(f, "lvKU").Items)
                item.Selected = item.SubItems[11].Text == idKu;
        }

        /// <summary>
        /// Rows come in notice order; dates appear as dd.MM.yyyy and sums with two decimals and a
        /// point.
        /// </summary>
        [Fact]
        public void List_ShowsBothNotices_AndClosingReleasesMenu()
        {
            using (TestDb db = new TestDb())
            {
                Seed(db);
                // The menu item is disabled first so the check after Ui.Run shows that closing the
                // list is what enables it again.
                FStart.ReadMenuKU.Enabled = false;
                Ui.Run(() =>
                {
                    U02LookKu f = Open();
                    ListView lv = Get<ListView>(f, "lvKU");
                    // Subitem 1 is the notice date, 3 the directive name, 4 the BA year-1 total
                    // and 7 the LBO year-1 total.
                    Assert.Equal(new[] { "11", "22" }, lv.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray());
                    ListViewItem first = lv.Items[0];
                    Assert.Equal("15.01.2024", first.SubItems[1].Text);
                    Assert.Equal("Указание первое", first.SubItems[3].Text);
                    Assert.Equal("1000.00", first.SubItems[4].Text);
                    Assert.Equal("700.00", first.SubItems[7].Text);
                    f.Close();
                });
                // Checked after Ui.Run has returned: closing the list also clears the static
                // GKUINFO.
                Assert.True(FStart.ReadMenuKU.Enabled);
                Assert.Null(U02LookKu.GKUINFO);
            }
        }

        /// <summary>
        /// Switching the selection must replace the contents of both row lists, not add to them.
        /// </summary>
        [Fact]
        public void Select_FillsRowsOfTheNotice()
        {
            using (TestDb db = new TestDb())
            {
                Seed(db);
                Ui.Run(() =>
                {
                    U02LookKu f = Open();
                    SelectKu(f, "1");
                    // A BA row's text joins razdel, statia and vid with spaces; an LBO row also
                    // adds the KOSGU code, and its year-1 sum is in subitem 1.
                    Assert.Equal("0104 0020400 500", Get<ListView>(f, "lvBA").Items.Cast<ListViewItem>().Single().Text);
                    ListViewItem lbo = Get<ListView>(f, "lvLBO").Items.Cast<ListViewItem>().Single();
                    Assert.Equal("0104 0020400 500 226", lbo.Text);
                    Assert.Equal("700.00", lbo.SubItems[1].Text);

                    SelectKu(f, "2");
                    Assert.Equal("0409 3150000 600", Get<ListView>(f, "lvBA").Items.Cast<ListViewItem>().Single().Text);
                    Assert.Empty(Get<ListView>(f, "lvLBO").Items);
                    f.Close();
                });
            }
        }

        /// <summary>
        /// The edit form changes BA year 1 of notice 1 from 1000 to 1500.50 and picks the second
        /// directive in U04SpecUkaz; the test expects the list, the row and the header total to
        /// show the new values after saving.
        /// </summary>
        [Fact]
        public void Edit_SumAndDirective_SavedAndReadBack()
        {
            using (TestDb db = new TestDb())
            {
                Seed(db);
                // These are written inside posted dialog actions and read only after Ui.Run has
                // returned.
                List<string> listed = null;
                string spec = null;
                string[] shown = null;
                List<string> msgs = Ui.Run(() =>
                {
                    U02LookKu f = Open();
                    SelectKu(f, "1");
                    Click(f, "BtnEdit");
                    // Read after the edit dialog has closed, so it shows the list row as refreshed
                    // by the save.
                    ListViewItem item = Get<ListView>(f, "lvKU").SelectedItems[0];
                    shown = new[] { item.Text, item.SubItems[3].Text, item.SubItems[4].Text, Get<ListView>(f, "lvBA").Items[0].SubItems[1].Text };
                    f.Close();
                }, d =>
                {
                    // The handler drives the two dialogs this flow opens and returns false for any
                    // other form.
                    if (d is U05EditKu1)
                        d.BeginInvoke(new Action(() =>
                        {
                            // One posted action runs all edit steps; the test expects TbSpec to
                            // hold the name chosen in U04SpecUkaz by the time the click on button1
                            // returns, before btnSave1 is pressed.
                            Get<ListView>(d, "LvBa").Items[0].Selected = true;
                            Get<TextBox>(d, "tbGod1").Text = "1500.50";
                            Click(d, "BtnE");
                            Click(d, "button1");
                            spec = Get<Label>(d, "TbSpec").Text;
                            Click(d, "btnSave1");
                        }));
                    else if (d is U04SpecUkaz)
                        d.BeginInvoke(new Action(() =>
                        {
                            ListView lv = Get<ListView>(d, "lvSpec");
                            listed = lv.Items.Cast<ListViewItem>().Select(i => i.Text + " " + i.SubItems[1].Text).ToList();
                            // Index 1 is the second listed directive, code '03', so its code, name
                            // and vid replace notice 1's values.
                            lv.Items[1].Selected = true;
                            Click(d, "BtnOk");
                        }));
                    else
                        return false;
                    return true;
                });
                // The directive dialog lists the directives of the seeded notices as code and
                // name, in code order.
                Assert.Equal(new[] { "01 Указание первое", "03 Указание дорожное" }, listed);
                Assert.Equal("Указание дорожное", spec);
                Assert.Contains("Казначейское уведомление сохранено!", msgs);
                Assert.Equal(new[] { "11", "Указание дорожное", "1500.50", "1500.50" }, shown);
                // With a single BA row the saved total equals that row: 1500.50 in both the row
                // and KU_INFO.
                Assert.Equal(1500.50m, Convert.ToDecimal(db.Scalar("SELECT BA_YEAR1 FROM KU_ROW_BA WHERE ID_KU = 1")));
                Assert.Equal(1500.50m, Convert.ToDecimal(db.Scalar("SELECT BA_ITOGO_YEAR1 FROM KU_INFO WHERE ID_KU = 1")));
                // Directive code, name and vid come from directive 03, the secret stays 1 and the
                // lock is back to 0 after saving.
                Assert.Equal("03|Указание дорожное|3|1|0", db.Scalar("SELECT CODE_SPEC_DIRECTIVE || '|' || NAME_SPEC_DIRECTIVE || '|' || ID_VID_KU || '|' || ID_SECRET || '|' || ID_USER_LOCK FROM KU_INFO WHERE ID_KU = 1"));
                Assert.Equal("комм ЛБО", db.Scalar("SELECT COMMENT FROM KU_ROW_LBO WHERE ID_KU = 1"));
                Assert.Equal(new DateTime(2024, 1, 15), Convert.ToDateTime(db.Scalar("SELECT DATE_KU FROM KU_INFO WHERE ID_KU = 1")));
            }
        }

        /// <summary>
        /// U04SpecUkaz is fed typed codes with no seeded data; the vid it writes back into GKUINFO
        /// depends on the code's type as the cases list.
        /// </summary>
        [Theory]
        [InlineData("03", 3)]      // тип РР 04
        [InlineData("0105", 0)]    // тип РР 05: "05" проверяется последним
        [InlineData("01", 0)]      // тип РР 01
        public void SpecUkaz_TypedCode_GivesVidOfItsRrType(string code, int vid)
        {
            using (TestDb db = new TestDb())
            {
                // A vid of -1 can only become 0 or 3 through the dialog, so the expected values
                // prove it was written.
                U02LookKu.GKUINFO = new Cl_KUINFO { _CODE_SPEC_DIRECTIVE = "", _NAME_SPEC_DIRECTIVE = "", _ID_VID_KU = -1 };
                // This handler drives whatever form appears and claims every one of them.
                Ui.Run(() => new U04SpecUkaz().ShowDialog(), d =>
                {
                    d.BeginInvoke(new Action(() =>
                    {
                        Get<TextBox>(d, "tbCode").Text = code;
                        Get<TextBox>(d, "tbName").Text = "Указание " + code;
                        Click(d, "BtnOk");
                    }));
                    return true;
                });
                Assert.Equal(code, U02LookKu.GKUINFO._CODE_SPEC_DIRECTIVE);
                Assert.Equal("Указание " + code, U02LookKu.GKUINFO._NAME_SPEC_DIRECTIVE);
                Assert.Equal(vid, U02LookKu.GKUINFO._ID_VID_KU);
            }
        }

        /// <summary>
        /// BtnOk without a name shows one message and leaves the dialog open, so BtnCancel then
        /// closes it; GKUINFO keeps '01' and vid 0 although '03' was typed.
        /// </summary>
        [Fact]
        public void SpecUkaz_WithoutName_RefusedAndNothingHandedBack()
        {
            using (TestDb db = new TestDb())
            {
                U02LookKu.GKUINFO = new Cl_KUINFO { _CODE_SPEC_DIRECTIVE = "01", _NAME_SPEC_DIRECTIVE = "Указание первое", _ID_VID_KU = 0 };
                List<string> msgs = Ui.Run(() => new U04SpecUkaz().ShowDialog(), d =>
                {
                    if (!(d is U04SpecUkaz))
                        return false;
                    d.BeginInvoke(new Action(() =>
                    {
                        Get<TextBox>(d, "tbCode").Text = "03";
                        Get<TextBox>(d, "tbName").Text = "";
                        Click(d, "BtnOk");
                        Click(d, "BtnCancel");
                    }));
                    return true;
                });
                Assert.Equal(new[] { "Не заполнено поле 'Наименование'" }, msgs);
                Assert.Equal("01", U02LookKu.GKUINFO._CODE_SPEC_DIRECTIVE);
                Assert.Equal(0, U02LookKu.GKUINFO._ID_VID_KU);
            }
        }

        /// <summary>
        /// User 2 is inserted so the lock message can name the holder; BtnEdit and BtnDelete must
        /// each refuse with that message without opening the edit form.
        /// </summary>
        [Fact]
        public void EditAndDelete_LockedByAnotherUser_Refused()
        {
            using (TestDb db = new TestDb())
            {
                Seed(db);
                db.Exec("INSERT INTO SPR_USER (ID_USER, FIO) VALUES (2, 'Петров П.П.')");
                db.Exec("UPDATE KU_INFO SET ID_USER_LOCK = 2 WHERE ID_KU = 1");
                bool opened = false;
                List<string> msgs = Ui.Run(() =>
                {
                    U02LookKu f = Open();
                    SelectKu(f, "1");
                    Click(f, "BtnEdit");
                    Click(f, "BtnDelete");
                    f.Close();
                }, d =>
                {
                    if (!(d is U05EditKu1))
                        return false;
                    opened = true;
                    d.Close();
                    return true;
                });
                Assert.False(opened);
                Assert.Equal(new[] { "Документ заблокирован пользователем - Петров П.П.", "Документ заблокирован пользователем - Петров П.П." }, msgs);
                // Refusal changes nothing: the lock stays with user 2 and notice 1's BA row is
                // still there.
                Assert.Equal(2L, Convert.ToInt64(db.Scalar("SELECT ID_USER_LOCK FROM KU_INFO WHERE ID_KU = 1")));
                Assert.Equal(1L, Convert.ToInt64(db.Scalar("SELECT COUNT(*) FROM KU_ROW_BA WHERE ID_KU = 1")));
            }
        }

        /// <summary>
        /// With no row selected BtnEdit refuses with exactly one message.
        /// </summary>
        [Fact]
        public void Edit_WithoutSelection_Refused()
        {
            using (TestDb db = new TestDb())
            {
                Seed(db);
                List<string> msgs = Ui.Run(() =>
                {
                    U02LookKu f = Open();
                    SelectKu(f, "");
                    Click(f, "BtnEdit");
                    f.Close();
                });
                Assert.Equal(new[] { "Не выбрано кассовое уведомление!" }, msgs);
            }
        }

        /// <summary>
        /// The confirmation question is the only message, and the deletion goes ahead after it.
        /// </summary>
        [Fact]
        public void Delete_RemovesNoticeAndItsRows()
        {
            using (TestDb db = new TestDb())
            {
                Seed(db);
                string[] left = null;
                List<string> msgs = Ui.Run(() =>
                {
                    U02LookKu f = Open();
                    SelectKu(f, "1");
                    Click(f, "BtnDelete");
                    // The lists are read after the deletion: lvKU keeps only notice 22 and lvBA
                    // shows the remaining notice's BA row.
                    left = Get<ListView>(f, "lvKU").Items.Cast<ListViewItem>().Select(i => i.Text)
                        .Concat(Get<ListView>(f, "lvBA").Items.Cast<ListViewItem>().Select(i => i.Text)).ToArray();
                    f.Close();
                });
                Assert.Equal(new[] { "Удалить кассовое уведомление № 11?" }, msgs);
                Assert.Equal(new[] { "22", "0409 3150000 600" }, left);
                // The three counts sum to zero only if the header and the rows in both row tables
                // of notice 1 are all gone.
                Assert.Equal(0L, Convert.ToInt64(db.Scalar("SELECT (SELECT COUNT(*) FROM KU_INFO WHERE ID_KU = 1) + (SELECT COUNT(*) FROM KU_ROW_BA WHERE ID_KU = 1) + (SELECT COUNT(*) FROM KU_ROW_LBO WHERE ID_KU = 1)")));
                // Notice 2's BA row must stay.
                Assert.Equal(1L, Convert.ToInt64(db.Scalar("SELECT COUNT(*) FROM KU_ROW_BA WHERE ID_KU = 2")));
            }
        }
    }
}
