/*
 * Builds a separate database per test and points the application's statics at it. The constructor
 * runs the sqlite3 tool to execute RR.sql from the output folder into RR.mdb in a new temporary
 * folder, sets ru-RU, recreates the FStart objects, sets the Jet connection string and opens it,
 * then logs in admin/admin and loads ZagrGlava and the reference lists. Exec and Scalar run raw
 * SQL on FStart.Gds._OleCon2007; Dispose closes that connection and deletes the folder.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Data.OleDb;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RR.Tests
{
    /// <summary>
    /// A fresh database made from db/RR.sql in a temporary folder, opened as the start opens it
    /// (FStart.Connect's culture and statics, then FStart.OpenBase), with the seeded user logged in,
    /// the chapter and the reference lists loaded as Main loads them.
    /// </summary>
    public class TestDb : IDisposable
    {
        public readonly string Folder;
        public readonly string Path;

        public TestDb()
        {
            Folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "rrtest-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            Path = System.IO.Path.Combine(Folder, "RR.mdb");
            string sql = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RR.sql");
            // WaitForExit blocks until the script has run, so the file exists before OpenBase
            // opens it.
            using (Process p = Process.Start(new ProcessStartInfo("sqlite3", "\"" + Path + "\" \".read '" + sql + "'\"") { UseShellExecute = false }))
                p.WaitForExit();

            // Ui.Run copies FStart.GCultureInfo onto its own thread, so code there also formats
            // and parses with ru-RU.
            FStart.GCultureInfo = new CultureInfo("ru-RU");
            Thread.CurrentThread.CurrentCulture = FStart.GCultureInfo;
            FStart.Gds = new ClDs();
            FStart.GDostup = new ClDostup();
            FStart.GGlava = new ClGlava();
            FStart.GUser = new ClUser();
            FStart.ReadMenuKU = new ToolStripMenuItem();
            FStart.ReadMenuRR = new ToolStripMenuItem();
            FStart.ReadMenuRRR = new ToolStripMenuItem();
            FStart.ReadMenuSpravki = new ToolStripMenuItem();
            FStart.ReadPuthBaza = new ToolStripMenuItem();
            FStart.Gds._ConnectStr = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source = " + Path;
            FStart.OpenBase();
            Login("admin", "admin");
            FStart.GGlava.ZagrGlava();
            CollectionSpr.FillListSpr();
        }

        public void Login(string login, string password)
        {
            // A fresh ClUser each call keeps no field from an earlier login; FindLog leaves its
            // outcome in fields such as _Code_return, read by the tests as 0 for found and -1 for
            // refused.
            FStart.GUser = new ClUser();
            FStart.GUser._Login = login;
            FStart.GUser._Pass_word = password;
            FStart.GUser.FindLog();
        }

        public int Exec(string sql)
        {
            using (OleDbCommand c = new OleDbCommand(sql, FStart.Gds._OleCon2007))
                return c.ExecuteNonQuery();
        }

        public object Scalar(string sql)
        {
            using (OleDbCommand c = new OleDbCommand(sql, FStart.Gds._OleCon2007))
                return c.ExecuteScalar();
        }

        public void Dispose()
        {
            FStart.Gds._OleCon2007.Close();
            // A failed delete is ignored, so a folder that cannot be removed does not fail the
            // test.
            try { Directory.Delete(Folder, true); } catch { }
        }
    }
}
