/*
 * Starts the program and hosts its main menu. Main runs Connect, which sets the culture, creates
 * the shared static objects and opens the database connection. It then shows the login dialog and,
 * after a successful login, preloads data and runs this form. The connection is closed when the
 * main form closes or the login is cancelled. The shared statics (Gds, GUser, GGlava, GDostup and
 * the ReadMenu items) are reached from other forms through FStart, so Connect has to run before
 * any of them. Each menu handler either opens a modeless list window and disables its own menu
 * items, or shows a modal dialog.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Data.OleDb;

namespace RR
{
    public class FStart : System.Windows.Forms.Form
    {
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem MenuDoc;
        private System.Windows.Forms.ToolStripMenuItem MenuSpravki5;
        private System.Windows.Forms.ToolStripMenuItem MenuSpravki9;
        private System.Windows.Forms.ToolStripMenuItem MenuSprav;
        private System.Windows.Forms.ToolStripMenuItem MenuLoadSpr;
        private System.Windows.Forms.ToolStripMenuItem MenuLoadKazna;
        private System.Windows.Forms.ToolStripMenuItem MenuChet;
        private System.Windows.Forms.ToolStripMenuItem MenuTOFK;
        private System.Windows.Forms.ToolStripMenuItem MenuSprDolg;
        private System.Windows.Forms.ToolStripMenuItem MenuServis;
        private System.Windows.Forms.ToolStripMenuItem MenuExit;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel statusLabel;
        private System.Windows.Forms.ToolStripStatusLabel LbUser;

        /// <summary>
        /// These menu items are public static so other forms can reach them directly. They are
        /// reassigned each time an FStart is constructed in InitializeComponent.
        /// </summary>
        public static ToolStripMenuItem ReadMenuKU;
        public static ToolStripMenuItem ReadMenuRR;
        public static ToolStripMenuItem ReadMenuRRR;
        public static ToolStripMenuItem ReadMenuSpravki;
        public static ToolStripMenuItem ReadPuthBaza;

        /// <summary>
        /// Shared program state: Connect creates these objects and Gds holds the one open OleDb
        /// connection the forms use.
        /// </summary>
        public static ClDs Gds;
        public static CultureInfo GCultureInfo;
        public static ClDostup GDostup;
        public static ClGlava GGlava;
        public static ClUser GUser;

        /// <summary>
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором форм Windows

        private void InitializeComponent()
        {
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.MenuDoc = new System.Windows.Forms.ToolStripMenuItem();
            ReadMenuRR = new System.Windows.Forms.ToolStripMenuItem();
            ReadMenuRRR = new System.Windows.Forms.ToolStripMenuItem();
            ReadMenuKU = new System.Windows.Forms.ToolStripMenuItem();
            ReadMenuSpravki = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuSpravki5 = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuSpravki9 = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuSprav = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuLoadSpr = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuLoadKazna = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuChet = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuTOFK = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuSprDolg = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuServis = new System.Windows.Forms.ToolStripMenuItem();
            ReadPuthBaza = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuExit = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.LbUser = new System.Windows.Forms.ToolStripStatusLabel();
            this.menuStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuDoc,
            this.MenuSprav,
            this.MenuServis});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(784, 24);
            this.menuStrip1.TabIndex = 0;
            // 
            // MenuDoc
            // 
            this.MenuDoc.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            ReadMenuRR,
            ReadMenuRRR,
            ReadMenuKU,
            ReadMenuSpravki});
            this.MenuDoc.Name = "MenuDoc";
            this.MenuDoc.Text = "Документы";
            // 
            // ReadMenuRR
            // 
            ReadMenuRR.Name = "ReadMenuRR";
            ReadMenuRR.Text = "Расходные расписания";
            ReadMenuRR.Click += new System.EventHandler(this.ReadMenuRR_Click);
            // 
            // ReadMenuRRR
            // 
            ReadMenuRRR.Name = "ReadMenuRRR";
            ReadMenuRRR.Text = "Реестры расходных расписаний";
            ReadMenuRRR.Click += new System.EventHandler(this.ReadMenuRRR_Click);
            // 
            // ReadMenuKU
            // 
            ReadMenuKU.Name = "ReadMenuKU";
            ReadMenuKU.Text = "Кассовые уведомления";
            ReadMenuKU.Click += new System.EventHandler(this.ReadMenuKU_Click);
            // 
            // ReadMenuSpravki
            // 
            ReadMenuSpravki.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuSpravki5,
            this.MenuSpravki9});
            ReadMenuSpravki.Name = "ReadMenuSpravki";
            ReadMenuSpravki.Text = "Справки";
            // 
            // MenuSpravki5
            // 
            this.MenuSpravki5.Name = "MenuSpravki5";
            this.MenuSpravki5.Text = "Справка (приложение № 5)";
            this.MenuSpravki5.Click += new System.EventHandler(this.MenuSpravki5_Click);
            // 
            // MenuSpravki9
            // 
            this.MenuSpravki9.Name = "MenuSpravki9";
            this.MenuSpravki9.Text = "Справка (приложение № 9)";
            this.MenuSpravki9.Click += new System.EventHandler(this.MenuSpravki9_Click);
            // 
            // MenuSprav
            // 
            this.MenuSprav.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuLoadSpr,
            this.MenuLoadKazna,
            this.MenuChet,
            this.MenuTOFK,
            this.MenuSprDolg});
            this.MenuSprav.Name = "MenuSprav";
            this.MenuSprav.Text = "Справочники";
            // 
            // MenuLoadSpr
            // 
            this.MenuLoadSpr.Name = "MenuLoadSpr";
            this.MenuLoadSpr.Text = "Загрузка справочников Минфина";
            this.MenuLoadSpr.Click += new System.EventHandler(this.MenuLoadSpr_Click);
            // 
            // MenuLoadKazna
            // 
            this.MenuLoadKazna.Name = "MenuLoadKazna";
            this.MenuLoadKazna.Text = "Загрузка справочников казначейства";
            this.MenuLoadKazna.Click += new System.EventHandler(this.MenuLoadKazna_Click);
            // 
            // MenuChet
            // 
            this.MenuChet.Name = "MenuChet";
            this.MenuChet.Text = "Лицевые счета";
            this.MenuChet.Click += new System.EventHandler(this.MenuChet_Click);
            // 
            // MenuTOFK
            // 
            this.MenuTOFK.Name = "MenuTOFK";
            this.MenuTOFK.Text = "Территориальные органы ФК";
            this.MenuTOFK.Click += new System.EventHandler(this.MenuTOFK_Click);
            // 
            // MenuSprDolg
            // 
            this.MenuSprDolg.Name = "MenuSprDolg";
            this.MenuSprDolg.Text = "Справочник сотрудников";
            this.MenuSprDolg.Click += new System.EventHandler(this.MenuSprDolg_Click);
            // 
            // MenuServis
            // 
            this.MenuServis.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            ReadPuthBaza,
            this.MenuExit});
            this.MenuServis.Name = "MenuServis";
            this.MenuServis.Text = "Сервис";
            // 
            // ReadPuthBaza
            // 
            ReadPuthBaza.Name = "ReadPuthBaza";
            ReadPuthBaza.Text = "Путь к базе данных";
            ReadPuthBaza.Click += new System.EventHandler(this.ReadPuthBaza_Click);
            // 
            // MenuExit
            // 
            this.MenuExit.Name = "MenuExit";
            this.MenuExit.Text = "Выход";
            this.MenuExit.Click += new System.EventHandler(this.MenuExit_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLabel,
            this.LbUser});
            this.statusStrip1.Location = new System.Drawing.Point(0, 540);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(784, 22);
            this.statusStrip1.TabIndex = 1;
            // 
            // statusLabel
            // 
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(300, 17);
            // 
            // LbUser
            // 
            this.LbUser.Name = "LbUser";
            this.LbUser.Spring = true;
            this.LbUser.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // FStart
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 562);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "FStart";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "АРМ \"Расходные расписания\"";
            this.Load += new System.EventHandler(this.FStart_Load);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        public FStart()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Точка входа: подключение к базе, вход пользователя, главное окно
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Connect must succeed before the login dialog, because the login check goes through
            // GUser and needs the open connection.
            if (!Connect())
                return;
            using (Form f = new R00UserLogin())
            {
                if (f.ShowDialog() != DialogResult.OK)
                {
                    // A cancelled login never reaches Application.Run, so the connection is closed
                    // here instead.
                    Gds._OleCon2007.Close();
                    return;
                }
            }
            // Both loads run only after a successful login and before the main form appears, so
            // the forms opened from the menu find their data ready.
            GGlava.ZagrGlava();
            CollectionSpr.FillListSpr();

            Application.Run(new FStart());
            // Runs when the main form closes, since Application.Run blocks until then.
            Gds._OleCon2007.Close();
        }

        /// <summary>
        /// Культура, путь к базе данных (DSN\INIT.ini), открытие соединения
        /// </summary>
        public static bool Connect()
        {
            // The ru-RU culture is set on the current thread before any data is read, so number
            // and date formats follow it everywhere after this point.
            GCultureInfo = new CultureInfo("ru-RU");
            Thread.CurrentThread.CurrentCulture = GCultureInfo;
            Gds = new ClDs();
            GDostup = new ClDostup();
            GGlava = new ClGlava();
            GUser = new ClUser();

            // CreateDirectory does nothing if the folder already exists, so this is safe to repeat
            // on every start.
            Directory.CreateDirectory(Application.StartupPath + "\\DSN");
            Gds.LoadConnect();
            // The code treats -1 as a failed load of the connection settings, and stops before
            // trying to open anything.
            if (Gds._Code_return == -1)
                return false;
            OpenBase();
            return true;
        }

        /// <summary>
        /// Открытие общего соединения с базой данных по строке Gds._ConnectStr
        /// </summary>
        public static void OpenBase()
        {
            // OpenBase is also called when the database path changes, so an earlier connection is
            // closed before it is replaced.
            if (Gds._OleCon2007 != null)
                Gds._OleCon2007.Close();
            Gds._OleCon2007 = new OleDbConnection(Gds._ConnectStr);
            Gds._OleCon2007.Open();
            // LoadMin reads through the new connection, so it has to come after Open.
            GDostup.LoadMin();
        }

        private void FStart_Load(object sender, EventArgs e)
        {
            // GUser was filled during login, so its name and post can be shown here.
            LbUser.Text = GUser._Fio.Trim() + ", " + GUser._Dolg.Trim();
        }

        private void ReadMenuRR_Click(object sender, EventArgs e)
        {
            statusLabel.Text = ReadMenuRR.Text;
            // The list window gets statusLabel, so it can write to the main form's status bar
            // while it is open.
            MenuLock();
            new R01LookRu(statusLabel).Show();
        }

        private void ReadMenuRRR_Click(object sender, EventArgs e)
        {
            statusLabel.Text = ReadMenuRRR.Text;
            MenuLock();
            new RRR01LookRu(statusLabel).Show();
        }

        private void ReadMenuKU_Click(object sender, EventArgs e)
        {
            statusLabel.Text = ReadMenuKU.Text;
            MenuLock();
            new U02LookKu(statusLabel).Show();
        }

        /// <summary>
        /// Списки РР, РРР и КУ пользуются общими Gds._STRFILTER и статическими полями: открыт только один
        /// </summary>
        private void MenuLock()
        {
            ReadMenuKU.Enabled = false;
            ReadMenuRR.Enabled = false;
            ReadMenuRRR.Enabled = false;
            // The database path is locked too, so the connection cannot be replaced while a list
            // window is using it.
            ReadPuthBaza.Enabled = false;
        }

        private void MenuSpravki5_Click(object sender, EventArgs e)
        {
            statusLabel.Text = MenuSpravki5.Text;
            // Both certificate items sit under ReadMenuSpravki, so disabling the parent blocks
            // either of them from opening a second time.
            ReadMenuSpravki.Enabled = false;
            // The number passed to LoadForm (5 or 9) matches the appendix number in the menu text.
            new Frm_ListSpravki().LoadForm(5, statusLabel);
        }

        private void MenuSpravki9_Click(object sender, EventArgs e)
        {
            statusLabel.Text = MenuSpravki9.Text;
            ReadMenuSpravki.Enabled = false;
            new Frm_ListSpravki().LoadForm(9, statusLabel);
        }

        private void MenuLoadSpr_Click(object sender, EventArgs e)
        {
            using (Form f = new Spr01LoadSpr())
                f.ShowDialog();
        }

        private void MenuLoadKazna_Click(object sender, EventArgs e)
        {
            using (Form f = new R04LoadKazna())
                f.ShowDialog();
        }

        private void MenuChet_Click(object sender, EventArgs e)
        {
            using (Form f = new Spr05Chet())
                f.ShowDialog();
        }

        private void MenuTOFK_Click(object sender, EventArgs e)
        {
            using (Form f = new Spr09TOFK())
                f.ShowDialog();
        }

        private void MenuSprDolg_Click(object sender, EventArgs e)
        {
            using (Form f = new R01SprDolg())
                f.ShowDialog();
        }

        private void ReadPuthBaza_Click(object sender, EventArgs e)
        {
            // The flag is 1 only for this call and goes back to 0 right after, so a later
            // LoadConnect call made through Connect sees 0.
            Gds._Priz_Load_Connect = 1;
            Gds.LoadConnect();
            Gds._Priz_Load_Connect = 0;
            // If loading the path fails, the current connection is left open and unchanged.
            if (Gds._Code_return == -1)
                return;
            OpenBase();
            // After the database changes, GGlava is loaded again from the new connection.
            GGlava.ZagrGlava();
        }

        private void MenuExit_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
