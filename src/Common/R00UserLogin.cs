/*
 * A login dialog that checks the typed user name and password through the shared FStart.GUser and
 * closes with OK only when the check succeeds.
 */
using System;
using System.Windows.Forms;

namespace RR
{
    public partial class R00UserLogin : System.Windows.Forms.Form
    {
        /// <summary>
        /// Конструктор класса R00UserLogin
        /// </summary>
        public R00UserLogin()
        {
            InitializeComponent();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // The typed values go straight into the shared GUser, so FindLog checks them and its
            // result stays there for the rest of the program.
            FStart.GUser._Login = tbLogin.Text;
            FStart.GUser._Pass_word = tbPass.Text;
            FStart.GUser.FindLog();
            // The dialog stays open on failure, the password is cleared and focus returns to the
            // login box for another try.
            if (FStart.GUser._Code_return == -1)
            {
                MessageBox.Show("Неверное имя пользователя или пароль!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                tbPass.Clear();
                tbLogin.Select();
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
