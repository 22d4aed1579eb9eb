/*
 * Checks start-up against a fresh TestDb: the R00UserLogin dialog driven through Ui.Run, dates and
 * decimals written by Cl_RRINFO and ClReestr and read back with raw SQL, and the row text ClDs
 * builds from KU_ROW_BA. Each test owns its TestDb, which sets the FStart statics and logs in
 * admin/admin, and disposes it at the end.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using static RR.Tests.Ui;

namespace RR.Tests
{
    /// <summary>The start: the database through the stand-in, the login dialog, and the Jet behaviours the sources rely on</summary>
    public class StartTests
    {
        [Fact]
        public void LoginDialog_RefusesWrongPassword_AcceptsSeededLogin()
        {
            using (TestDb db = new TestDb())
            {
                // Replaces the user that TestDb already logged in, so the FIO and phone asserted
                // below come from the dialog's own login.
                FStart.GUser = new ClUser();
                DialogResult result = DialogResult.None;
                // The first callback runs on Ui's thread and blocks in ShowDialog; the second gets
                // each modal form and returns false for all but the login form, so message boxes
                // get Ui's default answer.
                var messages = Ui.Run(() =>
                {
                    using (Form f = new R00UserLogin())
                        result = f.ShowDialog();
                }, f =>
                {
                    if (!(f is R00UserLogin))
                        return false;
                    Get<TextBox>(f, "tbLogin").Text = "admin";
                    Get<TextBox>(f, "tbPass").Text = "wrong";
                    Get<Button>(f, "btnOk").PerformClick();
                    // The wrong password must keep the dialog open; the refusal box it raises is
                    // answered and recorded by Ui.
                    Assert.True(f.Visible);
                    Get<TextBox>(f, "tbPass").Text = "admin";
                    Get<Button>(f, "btnOk").PerformClick();
                    return true;
                });
                // Exactly one recorded message, so the second, correct attempt raised none.
                Assert.Equal(new[] { "Неверное имя пользователя или пароль!" }, messages);
                Assert.Equal(DialogResult.OK, result);
                Assert.Equal("Иванов И.И.", FStart.GUser._Fio.Trim());
                Assert.NotEqual("", FStart.GUser._Num_Phone.Trim());
            }
        }

        [Fact]
        public void DateLiteral_And_DateText_AreStoredAsDates()
        {
            using (TestDb db = new TestDb())
            {
                // Cl_RRINFO.RR_Info_Add writes DATE_RR as a #M/d/yyyy# literal
                Cl_RRINFO rr = new Cl_RRINFO();
                // Day-first ru-RU text for 5 March 2026; both read-backs expect 2026-03-05, so a
                // day-month swap would show as 3 May.
                rr._DATE_RR = "05.03.2026";
                rr._ID_STATUS = 1;
                rr.RR_Info_Add();
                Assert.Equal(new DateTime(2026, 3, 5), db.Scalar("select DATE_RR from RR_INFO where ID_RR = " + rr._ID_RR));

                // ClReestr.RRR_Info_Add binds DATE_RRR as a string parameter
                ClReestr reestr = new ClReestr();
                reestr._DATE_RRR = "05.03.2026";
                reestr.RRR_Info_Add();
                Assert.Equal(new DateTime(2026, 3, 5), db.Scalar("select DATE_RRR from RRR_INFO where ID_RRR = " + reestr._ID_RRR));
                // A Jet #M/d/yyyy# literal finds the row only if DATE_RRR was stored as a date.
                Assert.Equal(1L, Convert.ToInt64(db.Scalar("select count(*) from RRR_INFO where DATE_RRR = #3/5/2026#")));
            }
        }

        [Fact]
        public void DecimalParameterGivenText_IsReadInTheCurrentCulture()
        {
            using (TestDb db = new TestDb())
            {
                Cl_RRINFO rr = new Cl_RRINFO();
                rr._ID_RR = 7;
                ListView ba = new ListView();
                // Under ru-RU the N2 text has a group separator and a decimal comma, and "0,50"
                // uses a comma too; the checks expect 1234.56 and 0.5.
                ba.Items.Add(new ListViewItem(new[] { "0104", "0010001", "121", "211", 1234.56m.ToString("N2"), "0,50", "3", "", "" }));
                rr.RR_ROW_BA_LBO_Add(ba, new ListView());
                Assert.Equal(1234.56m, Convert.ToDecimal(db.Scalar("select BA_YEAR1 from RR_ROW_BA where ID_RR = 7")));
                Assert.Equal(0.5m, Convert.ToDecimal(db.Scalar("select BA_YEAR2 from RR_ROW_BA where ID_RR = 7")));
            }
        }

        [Fact]
        public void StringConcatenation_InTheCashNoticeRows()
        {
            using (TestDb db = new TestDb())
            {
                db.Exec("insert into KU_ROW_BA (ID_KU, CODE_RAZDEL, CODE_STATIA, CODE_VID, BA_YEAR1, BA_YEAR2, BA_YEAR3) values (3, '0104', '0010001', '121', 10, 20, 30)");
                // The static carries ID_KU 3, matching the row inserted above, and is set back to
                // null afterwards.
                U02LookKu.GKUINFO = new Cl_KUINFO();
                U02LookKu.GKUINFO._ID_KU = 3;
                ListView ba = new ListView(), lbo = new ListView();
                FStart.Gds.KU_ROW_BA_LBO_Select(ba, lbo);
                Assert.Equal("0104 0010001 121", ba.Items[0].SubItems[0].Text);
                Assert.Equal("20.00", ba.Items[0].SubItems[2].Text);
                U02LookKu.GKUINFO = null;
            }
        }
    }
}
