/*
 * Lets the user choose the database file, check it and store its path. On Load the text box is
 * filled from DSN\INIT.ini under the startup folder, and the "..." button can replace it from an
 * open-file dialog. Accept checks the path in turn: it must contain "mdb", the file must exist, a
 * Jet OLE DB connection must open, and a count query on nva_rr_grs must run. Only when all of
 * these pass is INIT.ini rewritten, FStart.Gds._Code_return set to 0 and the form closed with OK.
 * Each failure shows a message, sets _Code_return to -1 and leaves the form open.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.OleDb;
using System.IO;

namespace RR
{
    public partial class F02Connect : System.Windows.Forms.Form
    {

       /// <summary>
       /// Startup folder captured when the form is built; btnsave_Click builds the INIT.ini path
       /// from it.
       /// </summary>
       private string TecDir = Application.StartupPath;
        /// <summary>
        /// Конструктор класса F02Connect
        /// </summary>
        public F02Connect()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Wired to Load. Each line read overwrites tbPuth, so the last line of INIT.ini is what is
        /// shown, and an empty file leaves the box blank.
        /// </summary>
        private void R00UserLogin_Load(object sender, EventArgs e)
        {
            string TecDir = Application.StartupPath;
            FStart.Gds._Code_return = 0;
          
            //Cтрока подключения к INI файлу
            StreamReader sr = new StreamReader(Application.StartupPath + "\\DSN\\INIT.ini", System.Text.Encoding.Default);
            //Чтение file.ini
            while (sr.EndOfStream != true)
            {
                //путь к файлу базы данных
                tbPuth.Text = sr.ReadLine();
            }
            sr.Close();
            sr = null;
            // Puts the caret in the path box so the user can edit it at once.
            tbPuth.Select();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Cancel always reports -1 to the caller.
            FStart.Gds._Code_return = -1;
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void btnsave_Click(object sender, EventArgs e)
        {
            // Case-sensitive substring test anywhere in the text: "D:\base.mdb" passes,
            // "D:\base.MDB" fails here.
            if (tbPuth.Text.IndexOf("mdb") == -1)
            {
                MessageBox.Show("Выбранный файл не является файлом базы данных!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                FStart.Gds._Code_return = -1;
            }
            else
                if (!File.Exists(tbPuth.Text.Trim()))
                {
                    // Existence is tested on the trimmed text, but the connection string and
                    // INIT.ini use the text as typed.
                    MessageBox.Show("Указан неверный путь к файлу базы данных!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    FStart.Gds._Code_return = -1;
                }
                else
                {
                   // Assigned before the connection is tried, so _ConnectStr keeps this path even
                   // when a later check fails.
                   FStart.Gds._ConnectStr = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source = " + tbPuth.Text;
                    using (OleDbConnection tec_connect = new OleDbConnection(FStart.Gds._ConnectStr))
                    {
                        try
                        {
                            tec_connect.Open();
                            string strSQL;
                            try
                            {
                                // The count is only a probe: its result is discarded, and a
                                // missing table throws into the inner catch.
                                strSQL = " select Count(*) from nva_rr_grs";
                                using (OleDbCommand olecmd = new OleDbCommand(strSQL, tec_connect))
                                {
                                    olecmd.ExecuteNonQuery();
                                }
                            }
                            catch
                            {
                                //////  Отлавливаем ошибку при отсутствии таблицы в базе данных
                                MessageBox.Show("Неккоректная  база данных!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                FStart.Gds._Code_return = -1;
                                // Returning inside the using block still disposes the connection.
                                return;
                            }
                            tec_connect.Close();

                            // Deleting first means the append-mode writer leaves a single line,
                            // the new path. Any exception here is caught by the outer catch and
                            // shown with the connection message.
                            File.Delete(TecDir + "\\DSN\\INIT.ini");
                            StreamWriter sw = new StreamWriter(TecDir + "\\DSN\\INIT.ini",true, System.Text.Encoding.Default);
                            sw.WriteLine(tbPuth.Text);
                            sw.Close();
                            sw = null;
                        }
                        catch
                        {
                            // Отлавливам ошибку при невозможности подключения к файлу базы данных
                            MessageBox.Show("Невозможно подключиться к файлу базы данных!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            FStart.Gds._Code_return = -1;
                            return;
                        }

                        FStart.Gds._Code_return = 0;
                        DialogResult = DialogResult.OK;
                        Close();
                    }
                }
        }

        /// <summary>
        /// Only an OK from the dialog changes the path; cancelling keeps the typed text.
        /// </summary>
        private void btnOpen_Click(object sender, EventArgs e)
        {
            if (Opfile.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                tbPuth.Text = Opfile.FileName;
            }
        }
    }
}
