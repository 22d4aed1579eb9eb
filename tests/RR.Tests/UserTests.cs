/*
 * Drives the R01SprDolg form on Ui's thread, setting fields and clicking buttons through
 * reflection on its private controls, then checks the list rows, the spr_* tables and
 * FStart.GUser. Set, Select and Row find controls by field name and rows by first-column text;
 * Single throws if the text is missing or repeated. SeedPetrov inserts a second employee with a
 * login before the form opens, so the form loads it. Ui.Run records confirmation boxes and answers
 * Yes, so each delete test sees one question and the deletion goes ahead.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using static RR.Tests.Ui;

namespace RR.Tests
{
    /// <summary>Справочник сотрудников (R01SprDolg): должности, сотрудники и вход в программу через ClUser</summary>
    public class UserTests
    {
        /// <summary>
        /// Typed as Control, so text boxes and other fields such as mCode are set the same way.
        /// </summary>
        static void Set(Form form, string field, string text) { Get<Control>(form, field).Text = text; }

        /// <summary>Выбор строки списка по тексту первой колонки</summary>
        static void Select(Form form, string list, string text)
        {
            // Selecting the item makes the form fill its edit fields for that employee, as the
            // tbLogin check in DeleteLogin_FindLogRefuses shows.
            Get<ListView>(form, list).Items.Cast<ListViewItem>().Single(i => i.Text == text).Selected = true;
        }

        static string[] Row(Form form, string list, string text)
        {
            ListViewItem itm = Get<ListView>(form, list).Items.Cast<ListViewItem>().Single(i => i.Text == text);
            // Includes the first column, so index 0 is the FIO, then post, room and phone.
            return itm.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray();
        }

        static R01SprDolg Open()
        {
            R01SprDolg f = new R01SprDolg();
            // Shown modeless, so the test keeps running while it is open; only the message boxes
            // it raises are modal and answered by Ui.
            f.Show();
            return f;
        }

        /// <summary>Сотрудник Петров П.П. (код 2) со входом petrov/pw</summary>
        static void SeedPetrov(TestDb db)
        {
            // ID_USER 2 follows the seeded admin's id 1; ID_POST 1 is the single post the seed
            // holds, as the count in EmptyPostName_RefusedByClUserChecks shows.
            db.Exec("INSERT INTO SPR_USER (ID_USER, FAM, IM, OT, FIO, NUM_ROOM, NUM_PHONE, ID_POST) VALUES (2, 'Петров', 'Петр', 'Петрович', 'Петров П.П.', '7', '111', 1)");
            // DeleteLogin_FindLogRefuses logs in with these values, petrov and pw.
            db.Exec("INSERT INTO SPR_LOGIN (ID_USER, LOGIN, CODE_ACCESS, PASS_WORD) VALUES (2, 'petrov', 2, 'pw')");
        }

        [Fact]
        public void AddPostEmployeeAndLogin_ThenLogsIn()
        {
            using (var db = new TestDb())
            {
                string[] row = null;
                var msgs = Ui.Run(() =>
                {
                    using (R01SprDolg f = Open())
                    {
                        // The post is added first so that cbDolg can offer it for the new
                        // employee.
                        Set(f, "tbDolg", "Бухгалтер");
                        Click(f, "btnAddDolg");
                        Set(f, "tbFam", "Сидоров");
                        Set(f, "tbIm", "Семен");
                        Set(f, "tbOt", "Саввич");
                        Set(f, "tbRoom", "12");
                        Set(f, "tbPhone", "222-33-44");
                        Get<ComboBox>(f, "cbDolg").SelectedItem = "Бухгалтер";
                        Click(f, "btnAddUser");
                        row = Row(f, "lvUser", "Сидоров С.С.");
                        // Adding the employee leaves the new row selected, and the login added
                        // next goes to that row.
                        Assert.True(Get<ListView>(f, "lvUser").Items.Cast<ListViewItem>().Single(i => i.Text == "Сидоров С.С.").Selected);
                        Set(f, "tbLogin", "sidorov");
                        Set(f, "tbPass", "secret");
                        Set(f, "mCode", "2");
                        Click(f, "btnAddLogin");
                    }
                });
                Assert.Empty(msgs);
                Assert.Equal(new[] { "Сидоров С.С.", "Бухгалтер", "12", "222-33-44" }, row.Take(4));
                // The admin, id 1, still has one login, so the new login was not attached to it.
                Assert.Equal(1L, Convert.ToInt64(db.Scalar("SELECT count(*) FROM spr_login WHERE id_user = 1")));

                db.Login("sidorov", "secret");
                Assert.Equal(0, FStart.GUser._Code_return);
                Assert.Equal("Сидоров С.С.", FStart.GUser._Fio);
                Assert.Equal("Бухгалтер", FStart.GUser._Dolg);
                Assert.Equal("222-33-44", FStart.GUser._Num_Phone);
                // Access code 2 is the mCode value entered on the form.
                Assert.Equal(2, FStart.GUser._Code_acces);

                // логин, набранный с пробелами, находит и сотрудника, а не только вход
                db.Login(" sidorov ", "secret");
                Assert.Equal("Сидоров С.С.", FStart.GUser._Fio);
            }
        }

        [Fact]
        public void ChangePhone_ReadBackAndExecutorReRead()
        {
            using (var db = new TestDb())
            {
                string[] row = null;
                Ui.Run(() =>
                {
                    using (R01SprDolg f = Open())
                    {
                        Select(f, "lvUser", "Иванов И.И.");
                        Set(f, "tbPhone", "(495) 765-43-21");
                        // Only the phone changes; the room check below expects the seeded 101, so
                        // the edit keeps the other fields loaded on selection.
                        Click(f, "btnEditUser");
                        row = Row(f, "lvUser", "Иванов И.И.");
                    }
                });
                Assert.Equal("(495) 765-43-21", row[3]);
                Assert.Equal("(495) 765-43-21", db.Scalar("SELECT Num_Phone FROM spr_user WHERE id_user = 1"));
                Assert.Equal("101", db.Scalar("SELECT Num_room FROM spr_user WHERE id_user = 1"));
                // The edited employee is the logged-in admin, so FStart.GUser shows the new phone
                // without a new login.
                Assert.Equal("(495) 765-43-21", FStart.GUser._Num_Phone);
            }
        }

        [Fact]
        public void DeleteLogin_FindLogRefuses()
        {
            using (var db = new TestDb())
            {
                SeedPetrov(db);
                string login = null;
                var msgs = Ui.Run(() =>
                {
                    using (R01SprDolg f = Open())
                    {
                        Select(f, "lvUser", "Петров П.П.");
                        Assert.Equal("petrov", Get<TextBox>(f, "tbLogin").Text);
                        // The confirmation is answered Yes; the login box is read afterwards to
                        // see it cleared.
                        Click(f, "btnDelLogin");
                        login = Get<TextBox>(f, "tbLogin").Text;
                    }
                });
                Assert.Equal(new[] { "Удалить вход в программу сотрудника Петров П.П.?" }, msgs);
                Assert.Equal("", login);
                // The employee row stays and only its login goes, so FindLog with petrov/pw then
                // returns -1.
                Assert.Equal(1L, Convert.ToInt64(db.Scalar("SELECT count(*) FROM spr_user WHERE id_user = 2")));
                db.Login("petrov", "pw");
                Assert.Equal(-1, FStart.GUser._Code_return);
            }
        }

        [Fact]
        public void EmptyPostName_RefusedByClUserChecks()
        {
            using (var db = new TestDb())
            {
                string error = null;
                var msgs = Ui.Run(() =>
                {
                    using (R01SprDolg f = Open())
                    {
                        Set(f, "tbDolg", "");
                        Click(f, "btnAddDolg");
                        // An empty name sets this ErrorProvider text and also shows it in a
                        // message box; the whitespace-only name then gets a second, differently
                        // worded message.
                        error = Get<ErrorProvider>(f, "errorProvider1").GetError(Get<TextBox>(f, "tbDolg"));
                        Set(f, "tbDolg", "   ");
                        Click(f, "btnAddDolg");
                    }
                });
                Assert.Equal("Не заполнено поле 'Наименование должности'", error);
                Assert.Equal(new[] { "Не заполнено поле 'Наименование должности'", "Внимание! Поле 'Наименование должности' не заполнено" }, msgs);
                // Only the seeded post remains, so neither refused click inserted a row.
                Assert.Equal(1L, Convert.ToInt64(db.Scalar("SELECT count(*) FROM spr_post")));
            }
        }

        [Fact]
        public void SecondLoginForEmployee_Refused()
        {
            using (var db = new TestDb())
            {
                SeedPetrov(db);
                var msgs = Ui.Run(() =>
                {
                    using (R01SprDolg f = Open())
                    {
                        Select(f, "lvUser", "Петров П.П.");
                        Set(f, "tbLogin", "petrov2");
                        // The selected employee already has a login, so the second is refused; the
                        // total of 2 is admin's login plus this employee's.
                        Click(f, "btnAddLogin");
                    }
                });
                Assert.Equal(new[] { "Пользователь уже введен" }, msgs);
                Assert.Equal("petrov", db.Scalar("SELECT Login FROM spr_login WHERE id_user = 2"));
                Assert.Equal(2L, Convert.ToInt64(db.Scalar("SELECT count(*) FROM spr_login")));
            }
        }

        [Fact]
        public void DeleteEmployee_DeletesLogin()
        {
            using (var db = new TestDb())
            {
                SeedPetrov(db);
                var msgs = Ui.Run(() =>
                {
                    using (R01SprDolg f = Open())
                    {
                        Select(f, "lvUser", "Петров П.П.");
                        // After the Yes answer the list is reloaded with only the seeded admin
                        // row.
                        Click(f, "btnDelUser");
                        Assert.Equal(new[] { "Иванов И.И." }, Get<ListView>(f, "lvUser").Items.Cast<ListViewItem>().Select(i => i.Text));
                    }
                });
                Assert.Equal(new[] { "Удалить сотрудника Петров П.П.?" }, msgs);
                // Deleting the employee also removed its spr_login row.
                Assert.Equal(0L, Convert.ToInt64(db.Scalar("SELECT count(*) FROM spr_login WHERE id_user = 2")));
            }
        }

        [Fact]
        public void ChangeOwnPassword_LoggedInUserFollows()
        {
            using (var db = new TestDb())
            {
                Ui.Run(() =>
                {
                    using (R01SprDolg f = Open())
                    {
                        // With no row selected by the test, the change lands on id 1, the
                        // logged-in admin, as the check below shows.
                        Set(f, "tbPass", "new");
                        Click(f, "btnEditLogin");
                    }
                });
                Assert.Equal("new", db.Scalar("SELECT Pass_word FROM spr_login WHERE id_user = 1"));
                // GUser is re-read with the new password and still counts as found, while the old
                // admin/admin login is now refused with -1.
                Assert.Equal(0, FStart.GUser._Code_return);
                Assert.Equal("Иванов И.И.", FStart.GUser._Fio);
                db.Login("admin", "admin");
                Assert.Equal(-1, FStart.GUser._Code_return);
            }
        }
    }
}
