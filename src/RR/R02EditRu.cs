/*
 * Shows one expense schedule held in R01LookRu.GRRINFO and, if it is a draft, lets the user edit
 * its budget-allocation (BA) and obligation-limit (LBO) rows. Load fills the header, the six
 * totals and both row lists from GRRINFO. It takes a record lock through FStart.Gds only when the
 * status is 1 and the lock check does not return -1, and FormClosed releases the lock only if this
 * form took it. Row edits change only the two ListViews and the totals kept in GRRINFO: Kontrol
 * and Klk validate each row against the classifier tables, and Itogo recounts the totals. Save
 * then calls RR_Info_Edit, RR_ROW_LBO_BA_delete and RR_ROW_BA_LBO_Add in that order.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;

namespace RR
{
    /// <summary>
    /// Просмотр расходного расписания (R01LookRu.GRRINFO) и редактирование строк БА и ЛБО черновика
    /// </summary>
    public class R02EditRu : System.Windows.Forms.Form
    {
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbNum;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbDate;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tbDateAct;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tbBP;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox tbAccount;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox CbSecret;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox TbSpec;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox tb_Fio;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox tbDolg;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox tbTelef;
        private System.Windows.Forms.TabControl Tbcontrol;
        private System.Windows.Forms.TabPage tp1;
        private System.Windows.Forms.TabPage tp2;
        private System.Windows.Forms.ListView LvBa;
        private System.Windows.Forms.ListView LvLbo;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label LbBA1;
        private System.Windows.Forms.Label LbBA2;
        private System.Windows.Forms.Label LbBA3;
        private System.Windows.Forms.Label LbLBO1;
        private System.Windows.Forms.Label LbLBO2;
        private System.Windows.Forms.Label LbLBO3;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox tbRazdel;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox tbStatia;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox tbVid;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox TBKosgu;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox tbGod1;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.TextBox tbGod2;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.TextBox tbGod3;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.TextBox tbCel;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.TextBox tbPrim;
        private System.Windows.Forms.Button BtnA;
        private System.Windows.Forms.Button BtnE;
        private System.Windows.Forms.Button btnD;
        private System.Windows.Forms.Button btnSave1;
        private System.Windows.Forms.Button button2;
        /// <summary>
        /// Secrecy-level rows (Name_secret, ID_secret) loaded once in Load and bound to CbSecret,
        /// so the combo's SelectedValue is an ID_secret.
        /// </summary>
        private DataTable TbSecret = new DataTable();
        /// <summary>
        /// Черновик открыт на редактирование (запись заблокирована этой формой)
        /// </summary>
        private bool _Edit = false;

        /// <summary>
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public R02EditRu()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором форм Windows

        /// <summary>
        /// Besides layout, this sets the nine-column order of LvBa and LvLbo: codes at 0–3, the
        /// three yearly amounts at 4–6, the target code at 7 and the comment at 8.
        /// Lv_SelectedIndexChanged, AddEditSumm, Kontrol and Itogo all use these subitem indices,
        /// so any column change must be mirrored there.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tbNum = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbDate = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbDateAct = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.tbBP = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tbAccount = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.CbSecret = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.TbSpec = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.tb_Fio = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.tbDolg = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.tbTelef = new System.Windows.Forms.TextBox();
            this.Tbcontrol = new System.Windows.Forms.TabControl();
            this.tp1 = new System.Windows.Forms.TabPage();
            this.tp2 = new System.Windows.Forms.TabPage();
            this.LvBa = new System.Windows.Forms.ListView();
            this.LvLbo = new System.Windows.Forms.ListView();
            this.label19 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.LbBA1 = new System.Windows.Forms.Label();
            this.LbBA2 = new System.Windows.Forms.Label();
            this.LbBA3 = new System.Windows.Forms.Label();
            this.LbLBO1 = new System.Windows.Forms.Label();
            this.LbLBO2 = new System.Windows.Forms.Label();
            this.LbLBO3 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label11 = new System.Windows.Forms.Label();
            this.tbRazdel = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.tbStatia = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.tbVid = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.TBKosgu = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.tbGod1 = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.tbGod2 = new System.Windows.Forms.TextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.tbGod3 = new System.Windows.Forms.TextBox();
            this.label20 = new System.Windows.Forms.Label();
            this.tbCel = new System.Windows.Forms.TextBox();
            this.label21 = new System.Windows.Forms.Label();
            this.tbPrim = new System.Windows.Forms.TextBox();
            this.BtnA = new System.Windows.Forms.Button();
            this.BtnE = new System.Windows.Forms.Button();
            this.btnD = new System.Windows.Forms.Button();
            this.btnSave1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.Tbcontrol.SuspendLayout();
            this.tp1.SuspendLayout();
            this.tp2.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.tbNum);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.tbDate);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.tbDateAct);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.tbBP);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.tbAccount);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.CbSecret);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.TbSpec);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.tb_Fio);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.tbDolg);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.tbTelef);
            this.groupBox1.Location = new System.Drawing.Point(12, 8);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(952, 140);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Расходное расписание";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 24);
            this.label1.Name = "label1";
            this.label1.Text = "Номер";
            // 
            // tbNum
            // 
            this.tbNum.Location = new System.Drawing.Point(110, 21);
            this.tbNum.Name = "tbNum";
            this.tbNum.ReadOnly = true;
            this.tbNum.Size = new System.Drawing.Size(170, 21);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(300, 24);
            this.label2.Name = "label2";
            this.label2.Text = "Дата формирования";
            // 
            // tbDate
            // 
            this.tbDate.Location = new System.Drawing.Point(440, 21);
            this.tbDate.Name = "tbDate";
            this.tbDate.ReadOnly = true;
            this.tbDate.Size = new System.Drawing.Size(90, 21);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(550, 24);
            this.label3.Name = "label3";
            this.label3.Text = "Дата ввода в действие";
            // 
            // tbDateAct
            // 
            this.tbDateAct.Location = new System.Drawing.Point(710, 21);
            this.tbDateAct.Name = "tbDateAct";
            this.tbDateAct.ReadOnly = true;
            this.tbDateAct.Size = new System.Drawing.Size(90, 21);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(10, 52);
            this.label4.Name = "label4";
            this.label4.Text = "Получатель";
            // 
            // tbBP
            // 
            this.tbBP.Location = new System.Drawing.Point(110, 49);
            this.tbBP.Name = "tbBP";
            this.tbBP.ReadOnly = true;
            this.tbBP.Size = new System.Drawing.Size(500, 21);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(630, 52);
            this.label5.Name = "label5";
            this.label5.Text = "Лицевой счет";
            // 
            // tbAccount
            // 
            this.tbAccount.Location = new System.Drawing.Point(740, 49);
            this.tbAccount.Name = "tbAccount";
            this.tbAccount.ReadOnly = true;
            this.tbAccount.Size = new System.Drawing.Size(200, 21);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(10, 80);
            this.label6.Name = "label6";
            this.label6.Text = "Гриф";
            // 
            // CbSecret
            // 
            this.CbSecret.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CbSecret.Location = new System.Drawing.Point(110, 77);
            this.CbSecret.Name = "CbSecret";
            this.CbSecret.Size = new System.Drawing.Size(220, 21);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(350, 80);
            this.label7.Name = "label7";
            this.label7.Text = "Спец. указание";
            // 
            // TbSpec
            // 
            this.TbSpec.Location = new System.Drawing.Point(470, 77);
            this.TbSpec.Name = "TbSpec";
            this.TbSpec.ReadOnly = true;
            this.TbSpec.Size = new System.Drawing.Size(470, 21);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(10, 108);
            this.label8.Name = "label8";
            this.label8.Text = "Исполнитель";
            // 
            // tb_Fio
            // 
            this.tb_Fio.Location = new System.Drawing.Point(110, 105);
            this.tb_Fio.Name = "tb_Fio";
            this.tb_Fio.ReadOnly = true;
            this.tb_Fio.Size = new System.Drawing.Size(220, 21);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(350, 108);
            this.label9.Name = "label9";
            this.label9.Text = "Должность";
            // 
            // tbDolg
            // 
            this.tbDolg.Location = new System.Drawing.Point(470, 105);
            this.tbDolg.Name = "tbDolg";
            this.tbDolg.ReadOnly = true;
            this.tbDolg.Size = new System.Drawing.Size(250, 21);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(740, 108);
            this.label10.Name = "label10";
            this.label10.Text = "Телефон";
            // 
            // tbTelef
            // 
            this.tbTelef.Location = new System.Drawing.Point(810, 105);
            this.tbTelef.Name = "tbTelef";
            this.tbTelef.ReadOnly = true;
            this.tbTelef.Size = new System.Drawing.Size(130, 21);
            // 
            // Tbcontrol
            // 
            this.Tbcontrol.Controls.Add(this.tp1);
            this.Tbcontrol.Controls.Add(this.tp2);
            this.Tbcontrol.Location = new System.Drawing.Point(12, 156);
            this.Tbcontrol.Name = "Tbcontrol";
            this.Tbcontrol.SelectedIndex = 0;
            this.Tbcontrol.Size = new System.Drawing.Size(952, 220);
            this.Tbcontrol.TabIndex = 1;
            this.Tbcontrol.SelectedIndexChanged += new System.EventHandler(this.Tbcontrol_SelectedIndexChanged);
            // 
            // tp1
            // 
            this.tp1.Controls.Add(this.LvBa);
            this.tp1.Name = "tp1";
            this.tp1.Text = "Бюджетные ассигнования";
            this.tp1.UseVisualStyleBackColor = true;
            // 
            // tp2
            // 
            this.tp2.Controls.Add(this.LvLbo);
            this.tp2.Name = "tp2";
            this.tp2.Text = "Лимиты бюджетных обязательств";
            this.tp2.UseVisualStyleBackColor = true;
            // 
            // LvBa
            // 
            this.LvBa.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LvBa.FullRowSelect = true;
            this.LvBa.GridLines = true;
            this.LvBa.HideSelection = false;
            this.LvBa.MultiSelect = false;
            this.LvBa.Name = "LvBa";
            this.LvBa.View = System.Windows.Forms.View.Details;
            this.LvBa.SelectedIndexChanged += new System.EventHandler(this.Lv_SelectedIndexChanged);
            // 
            // LvLbo
            // 
            this.LvLbo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LvLbo.FullRowSelect = true;
            this.LvLbo.GridLines = true;
            this.LvLbo.HideSelection = false;
            this.LvLbo.MultiSelect = false;
            this.LvLbo.Name = "LvLbo";
            this.LvLbo.View = System.Windows.Forms.View.Details;
            this.LvLbo.SelectedIndexChanged += new System.EventHandler(this.Lv_SelectedIndexChanged);
            foreach (System.Windows.Forms.ListView lv in new System.Windows.Forms.ListView[] { this.LvBa, this.LvLbo })
            {
                lv.Columns.Add("РдПрд", 60);
                lv.Columns.Add("ЦС", 80, System.Windows.Forms.HorizontalAlignment.Center);
                lv.Columns.Add("ВР", 50, System.Windows.Forms.HorizontalAlignment.Center);
                lv.Columns.Add("КОСГУ", 60, System.Windows.Forms.HorizontalAlignment.Center);
                lv.Columns.Add("Текущий фин.год (руб.)", 150, System.Windows.Forms.HorizontalAlignment.Right);
                lv.Columns.Add("На первый год (руб.)", 140, System.Windows.Forms.HorizontalAlignment.Right);
                lv.Columns.Add("На второй год (руб.)", 140, System.Windows.Forms.HorizontalAlignment.Right);
                lv.Columns.Add("Код цели", 80);
                lv.Columns.Add("Комментарии", 160);
            }
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(12, 382);
            this.label19.Name = "label19";
            this.label19.Text = "ИТОГО Бюджетные ассигнования";
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(500, 382);
            this.label17.Name = "label17";
            this.label17.Text = "ИТОГО Лимиты бюджетных обязательств";
            // 
            // LbBA1, LbBA2, LbBA3, LbLBO1, LbLBO2, LbLBO3
            // 
            this.LbBA1.Location = new System.Drawing.Point(12, 402);
            this.LbBA1.Name = "LbBA1";
            this.LbBA2.Location = new System.Drawing.Point(162, 402);
            this.LbBA2.Name = "LbBA2";
            this.LbBA3.Location = new System.Drawing.Point(312, 402);
            this.LbBA3.Name = "LbBA3";
            this.LbLBO1.Location = new System.Drawing.Point(500, 402);
            this.LbLBO1.Name = "LbLBO1";
            this.LbLBO2.Location = new System.Drawing.Point(650, 402);
            this.LbLBO2.Name = "LbLBO2";
            this.LbLBO3.Location = new System.Drawing.Point(800, 402);
            this.LbLBO3.Name = "LbLBO3";
            foreach (System.Windows.Forms.Label lb in new System.Windows.Forms.Label[] { this.LbBA1, this.LbBA2, this.LbBA3, this.LbLBO1, this.LbLBO2, this.LbLBO3 })
            {
                lb.BackColor = System.Drawing.Color.White;
                lb.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
                lb.ForeColor = System.Drawing.Color.Maroon;
                lb.Size = new System.Drawing.Size(135, 23);
                lb.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            }
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label11);
            this.groupBox2.Controls.Add(this.tbRazdel);
            this.groupBox2.Controls.Add(this.label12);
            this.groupBox2.Controls.Add(this.tbStatia);
            this.groupBox2.Controls.Add(this.label13);
            this.groupBox2.Controls.Add(this.tbVid);
            this.groupBox2.Controls.Add(this.label14);
            this.groupBox2.Controls.Add(this.TBKosgu);
            this.groupBox2.Controls.Add(this.label15);
            this.groupBox2.Controls.Add(this.tbGod1);
            this.groupBox2.Controls.Add(this.label16);
            this.groupBox2.Controls.Add(this.tbGod2);
            this.groupBox2.Controls.Add(this.label18);
            this.groupBox2.Controls.Add(this.tbGod3);
            this.groupBox2.Controls.Add(this.label20);
            this.groupBox2.Controls.Add(this.tbCel);
            this.groupBox2.Controls.Add(this.label21);
            this.groupBox2.Controls.Add(this.tbPrim);
            this.groupBox2.Controls.Add(this.BtnA);
            this.groupBox2.Controls.Add(this.BtnE);
            this.groupBox2.Controls.Add(this.btnD);
            this.groupBox2.Location = new System.Drawing.Point(12, 434);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(952, 110);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Строка расписания";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(10, 20);
            this.label11.Name = "label11";
            this.label11.Text = "РдПрд";
            // 
            // tbRazdel
            // 
            this.tbRazdel.Location = new System.Drawing.Point(10, 40);
            this.tbRazdel.MaxLength = 4;
            this.tbRazdel.Name = "tbRazdel";
            this.tbRazdel.Size = new System.Drawing.Size(60, 21);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(80, 20);
            this.label12.Name = "label12";
            this.label12.Text = "ЦС";
            // 
            // tbStatia
            // 
            this.tbStatia.Location = new System.Drawing.Point(80, 40);
            this.tbStatia.MaxLength = 7;
            this.tbStatia.Name = "tbStatia";
            this.tbStatia.Size = new System.Drawing.Size(80, 21);
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(170, 20);
            this.label13.Name = "label13";
            this.label13.Text = "ВР";
            // 
            // tbVid
            // 
            this.tbVid.Location = new System.Drawing.Point(170, 40);
            this.tbVid.MaxLength = 3;
            this.tbVid.Name = "tbVid";
            this.tbVid.Size = new System.Drawing.Size(50, 21);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(230, 20);
            this.label14.Name = "label14";
            this.label14.Text = "КОСГУ";
            // 
            // TBKosgu
            // 
            this.TBKosgu.Location = new System.Drawing.Point(230, 40);
            this.TBKosgu.MaxLength = 3;
            this.TBKosgu.Name = "TBKosgu";
            this.TBKosgu.Size = new System.Drawing.Size(50, 21);
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(290, 20);
            this.label15.Name = "label15";
            this.label15.Text = "Текущий фин.год";
            // 
            // tbGod1
            // 
            this.tbGod1.Location = new System.Drawing.Point(290, 40);
            this.tbGod1.Name = "tbGod1";
            this.tbGod1.Size = new System.Drawing.Size(120, 21);
            this.tbGod1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(420, 20);
            this.label16.Name = "label16";
            this.label16.Text = "На первый год";
            // 
            // tbGod2
            // 
            this.tbGod2.Location = new System.Drawing.Point(420, 40);
            this.tbGod2.Name = "tbGod2";
            this.tbGod2.Size = new System.Drawing.Size(120, 21);
            this.tbGod2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(550, 20);
            this.label18.Name = "label18";
            this.label18.Text = "На второй год";
            // 
            // tbGod3
            // 
            this.tbGod3.Location = new System.Drawing.Point(550, 40);
            this.tbGod3.Name = "tbGod3";
            this.tbGod3.Size = new System.Drawing.Size(120, 21);
            this.tbGod3.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(680, 20);
            this.label20.Name = "label20";
            this.label20.Text = "Код цели";
            // 
            // tbCel
            // 
            this.tbCel.Location = new System.Drawing.Point(680, 40);
            this.tbCel.Name = "tbCel";
            this.tbCel.Size = new System.Drawing.Size(80, 21);
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(770, 20);
            this.label21.Name = "label21";
            this.label21.Text = "Комментарий";
            // 
            // tbPrim
            // 
            this.tbPrim.Location = new System.Drawing.Point(770, 40);
            this.tbPrim.Name = "tbPrim";
            this.tbPrim.Size = new System.Drawing.Size(170, 21);
            // 
            // BtnA
            // 
            this.BtnA.Location = new System.Drawing.Point(10, 74);
            this.BtnA.Name = "BtnA";
            this.BtnA.Size = new System.Drawing.Size(100, 24);
            this.BtnA.Text = "Добавить";
            this.BtnA.UseVisualStyleBackColor = true;
            this.BtnA.Click += new System.EventHandler(this.BtnA_Click);
            // 
            // BtnE
            // 
            this.BtnE.Location = new System.Drawing.Point(120, 74);
            this.BtnE.Name = "BtnE";
            this.BtnE.Size = new System.Drawing.Size(100, 24);
            this.BtnE.Text = "Изменить";
            this.BtnE.UseVisualStyleBackColor = true;
            this.BtnE.Click += new System.EventHandler(this.BtnE_Click);
            // 
            // btnD
            // 
            this.btnD.Location = new System.Drawing.Point(230, 74);
            this.btnD.Name = "btnD";
            this.btnD.Size = new System.Drawing.Size(100, 24);
            this.btnD.Text = "Удалить";
            this.btnD.UseVisualStyleBackColor = true;
            this.btnD.Click += new System.EventHandler(this.btnD_Click);
            // 
            // btnSave1
            // 
            this.btnSave1.Location = new System.Drawing.Point(780, 555);
            this.btnSave1.Name = "btnSave1";
            this.btnSave1.Size = new System.Drawing.Size(87, 24);
            this.btnSave1.TabIndex = 3;
            this.btnSave1.Text = "Сохранить";
            this.btnSave1.UseVisualStyleBackColor = true;
            this.btnSave1.Click += new System.EventHandler(this.btnSave1_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(877, 555);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(87, 24);
            this.button2.TabIndex = 4;
            this.button2.Text = "Выход";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // R02EditRu
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(976, 590);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.Tbcontrol);
            this.Controls.Add(this.label19);
            this.Controls.Add(this.label17);
            this.Controls.Add(this.LbBA1);
            this.Controls.Add(this.LbBA2);
            this.Controls.Add(this.LbBA3);
            this.Controls.Add(this.LbLBO1);
            this.Controls.Add(this.LbLBO2);
            this.Controls.Add(this.LbLBO3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.btnSave1);
            this.Controls.Add(this.button2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "R02EditRu";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Расходное расписание";
            this.Load += new System.EventHandler(this.R02EditRu_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.R02EditRu_FormClosed);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.Tbcontrol.ResumeLayout(false);
            this.tp1.ResumeLayout(false);
            this.tp2.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private void R02EditRu_Load(object sender, EventArgs e)
        {
            // Ordering by ID_secret makes the combo list the levels in ID order.
            string spr = " SELECT Name_secret,ID_secret FROM spr_secrecy ";
            spr = spr + " Order by ID_secret ";
            using (OleDbDataAdapter cmd4 = new OleDbDataAdapter(spr, FStart.Gds._OleCon2007))
            {
                cmd4.Fill(TbSecret);
                CbSecret.DataSource = TbSecret;
                CbSecret.DisplayMember = "Name_secret";
                CbSecret.ValueMember = "ID_secret";
            }

            // Заголовок
            tbNum.Text = R01LookRu.GRRINFO._NUM_RR;
            // Dates are kept as strings. An empty one leaves its box blank; otherwise
            // Convert.ToDateTime parses it with the current culture and it is shown as dd.MM.yyyy.
            if (R01LookRu.GRRINFO._DATE_RR.Length != 0)
                tbDate.Text = Convert.ToDateTime(R01LookRu.GRRINFO._DATE_RR).ToString("dd.MM.yyyy");
            if (R01LookRu.GRRINFO._DATE_ACTIVE_RR.Length != 0)
                tbDateAct.Text = Convert.ToDateTime(R01LookRu.GRRINFO._DATE_ACTIVE_RR).ToString("dd.MM.yyyy");
            tbBP.Text = R01LookRu.GRRINFO._CODE_BP + " " + R01LookRu.GRRINFO._F_NAME_BP;
            tbAccount.Text = R01LookRu.GRRINFO._NUM_ACCOUNT_BP;
            // This must follow the binding above, because SelectedValue is matched against the
            // ID_secret values in TbSecret.
            CbSecret.SelectedValue = Convert.ToInt32(R01LookRu.GRRINFO._ID_SECRET);
            TbSpec.Text = R01LookRu.GRRINFO._CODE_SPEC_DIRECTIVE + " " + R01LookRu.GRRINFO._NAME_SPEC_DIRECTIVE;
            tb_Fio.Text = R01LookRu.GRRINFO._FIO_EXECUTOR;
            tbDolg.Text = R01LookRu.GRRINFO._POST_EXECUTOR;
            tbTelef.Text = R01LookRu.GRRINFO._PHONE_EXECUTOR;
            // Итого
            LbBA1.Text = String.Format("{0:N2}", R01LookRu.GRRINFO._BA_ITOGO_YEAR1);
            LbBA2.Text = String.Format("{0:N2}", R01LookRu.GRRINFO._BA_ITOGO_YEAR2);
            LbBA3.Text = String.Format("{0:N2}", R01LookRu.GRRINFO._BA_ITOGO_YEAR3);
            LbLBO1.Text = String.Format("{0:N2}", R01LookRu.GRRINFO._LBO_ITOGO_YEAR1);
            LbLBO2.Text = String.Format("{0:N2}", R01LookRu.GRRINFO._LBO_ITOGO_YEAR2);
            LbLBO3.Text = String.Format("{0:N2}", R01LookRu.GRRINFO._LBO_ITOGO_YEAR3);
            // Строки
            R01LookRu.GRRINFO.RR_ROW_BA_LBO_Select(LvBa, LvLbo);

            // Редактируется только черновик, не открытый другим пользователем
            if (R01LookRu.GRRINFO._ID_STATUS == 1)
            {
                // Status 1 marks a draft. LookLockRR reports through FStart.Gds._Code_return, and
                // a -1 there leaves the form in view mode.
                FStart.Gds.LookLockRR();
                if (FStart.Gds._Code_return != -1)
                {
                    // Sets the lock with 1. _Edit records that this form owns the lock, so
                    // FormClosed releases it with 0.
                    FStart.Gds.RecordLockRR(1);
                    _Edit = true;
                }
            }
            // _Edit also drives the caption and the enabled controls. In view mode the grif, the
            // row editor and Save are disabled, leaving only browsing and Exit.
            Text = (_Edit ? "Редактирование" : "Просмотр") + " расходного расписания № " + R01LookRu.GRRINFO._NUM_RR;
            CbSecret.Enabled = _Edit;
            groupBox2.Enabled = _Edit;
            btnSave1.Enabled = _Edit;
        }

        private void R02EditRu_FormClosed(object sender, FormClosedEventArgs e)
        {
            // A form opened for viewing never set the lock, so it does not clear it.
            if (_Edit)
                FStart.Gds.RecordLockRR(0);
        }

        /// <summary>
        /// Список строк открытой закладки (БА или ЛБО)
        /// </summary>
        private ListView Lv
        {
            // Tab index 0 is the BA page and any other index gives the LBO list. Every row action
            // goes through this property, so it acts on whichever tab is visible.
            get { return Tbcontrol.SelectedIndex == 0 ? LvBa : LvLbo; }
        }

        private void Tbcontrol_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The fields are cleared first because the new tab may have no selected row. They are
            // then refilled from that list's current selection, if there is one.
            foreach (TextBox tb in new TextBox[] { tbRazdel, tbStatia, tbVid, TBKosgu, tbGod1, tbGod2, tbGod3, tbCel, tbPrim })
                tb.ResetText();
            Lv_SelectedIndexChanged(Lv, e);
        }

        private void Lv_SelectedIndexChanged(object sender, EventArgs e)
        {
            // MultiSelect is off, so the loop runs at most once. When the selection is cleared it
            // does not run, and the fields keep the previous row's text.
            foreach (ListViewItem eachItem in ((ListView)sender).SelectedItems)
            {
                tbRazdel.Text = eachItem.SubItems[0].Text;
                tbStatia.Text = eachItem.SubItems[1].Text;
                tbVid.Text = eachItem.SubItems[2].Text;
                TBKosgu.Text = eachItem.SubItems[3].Text;
                tbGod1.Text = eachItem.SubItems[4].Text;
                tbGod2.Text = eachItem.SubItems[5].Text;
                tbGod3.Text = eachItem.SubItems[6].Text;
                tbCel.Text = eachItem.SubItems[7].Text;
                tbPrim.Text = eachItem.SubItems[8].Text;
            }
        }

        private void BtnA_Click(object sender, EventArgs e)
        {
            // Passing null makes AddEditSumm append a new row.
            AddEditSumm(null);
        }

        private void BtnE_Click(object sender, EventArgs e)
        {
            // Edit needs a selected row on the visible tab; Add does not.
            if (Lv.SelectedItems.Count == 0)
            {
                MessageBox.Show("Не выбрана строка!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            AddEditSumm(Lv.SelectedItems[0]);
        }

        private void btnD_Click(object sender, EventArgs e)
        {
            // Delete asks for no confirmation and does nothing without a selection. Removal
            // changes only the list, and Itogo refreshes the totals.
            if (Lv.SelectedItems.Count == 0)
                return;
            Lv.SelectedItems[0].Remove();
            Itogo();
        }

        /// <summary>
        /// Добавление (Pitem = null) или изменение строки Pitem из полей ввода
        /// </summary>
        private void AddEditSumm(ListViewItem Pitem)
        {
            // Kontrol fills this array. A blank year field is skipped there and stays 0, so the
            // row shows 0.00 for that year.
            decimal[] sum = new decimal[3];
            if (!Kontrol(Pitem, sum))
                return;
            // A ListViewItem built over a nine-element string array gets nine subitems, so indices
            // 0–8 below exist.
            if (Pitem == null)
                Pitem = Lv.Items.Add(new ListViewItem(new string[9]));
            Pitem.SubItems[0].Text = tbRazdel.Text.Trim();
            Pitem.SubItems[1].Text = tbStatia.Text.Trim();
            Pitem.SubItems[2].Text = tbVid.Text.Trim();
            Pitem.SubItems[3].Text = TBKosgu.Text.Trim();
            // Amounts are written from the validated decimals rather than the raw text, so edited
            // rows hold N2-formatted values that Itogo later parses back.
            Pitem.SubItems[4].Text = String.Format("{0:N2}", sum[0]);
            Pitem.SubItems[5].Text = String.Format("{0:N2}", sum[1]);
            Pitem.SubItems[6].Text = String.Format("{0:N2}", sum[2]);
            Pitem.SubItems[7].Text = tbCel.Text.Trim();
            Pitem.SubItems[8].Text = tbPrim.Text.Trim();
            // Selecting the row raises Lv_SelectedIndexChanged, which reloads the fields with the
            // formatted values.
            Pitem.Selected = true;
            Itogo();
        }

        /// <summary>
        /// Контроль строки: обязательные поля, суммы, классификаторы, дубль классификации
        /// </summary>
        private bool Kontrol(ListViewItem Pitem, decimal[] Psum)
        {
            // Checks run in this order and stop at the first failure: four required codes, at
            // least one amount, amount format, four classifier lookups, then duplicates. Each
            // ProvText call writes GRRINFO._Code_return through its out argument, so that field is
            // tested right after each call.
            R01LookRu.GRRINFO.ProvText("Не заполнено поле 'РдПрд'", tbRazdel, out R01LookRu.GRRINFO._Code_return);
            if (R01LookRu.GRRINFO._Code_return == -1) return false;
            R01LookRu.GRRINFO.ProvText("Не заполнено поле 'ЦС'", tbStatia, out R01LookRu.GRRINFO._Code_return);
            if (R01LookRu.GRRINFO._Code_return == -1) return false;
            R01LookRu.GRRINFO.ProvText("Не заполнено поле 'ВР'", tbVid, out R01LookRu.GRRINFO._Code_return);
            if (R01LookRu.GRRINFO._Code_return == -1) return false;
            R01LookRu.GRRINFO.ProvText("Не заполнено поле 'КОСГУ'", TBKosgu, out R01LookRu.GRRINFO._Code_return);
            if (R01LookRu.GRRINFO._Code_return == -1) return false;
            TextBox[] god = { tbGod1, tbGod2, tbGod3 };
            // All three amounts blank is rejected; filling any one of them is enough.
            if (god[0].Text.Trim().Length == 0 && god[1].Text.Trim().Length == 0 && god[2].Text.Trim().Length == 0)
            {
                MessageBox.Show("Не введена ни одна сумма!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
            for (int i = 0; i < 3; i++)
            {
                if (god[i].Text.Trim().Length == 0)
                    continue;
                // ConvInt writes straight into Psum[i]. The code treats a _Code_return of -1
                // afterwards as an unreadable amount and moves focus to that field.
                R01LookRu.GRRINFO.ConvInt(god[i].Text.Trim(), out Psum[i]);
                if (R01LookRu.GRRINFO._Code_return == -1)
                {
                    MessageBox.Show("Неверно введена сумма!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    god[i].Select();
                    return false;
                }
            }
            // The database lookups run only after the cheaper checks pass, with one query per
            // code.
            if (!Klk("Klk_Razdel", "Code_razdel", tbRazdel, "Данный раздел/подраздел отсутствует в классификаторе!")) return false;
            if (!Klk("Klk_Statia", "Code_Statia", tbStatia, "Данная целевая статья отсутствует в классификаторе!")) return false;
            if (!Klk("Klk_vid", "Code_vid", tbVid, "Данный вид расходов отсутствует в классификаторе!")) return false;
            if (!Klk("Klk_KOSGU", "Code_KOSGU", TBKosgu, "Данный код КОСГУ отсутствует в классификаторе!")) return false;
            // Контроль на дубль классификации
            foreach (ListViewItem Ps in Lv.Items)
            {
                // Compares the four codes joined together, skipping the row being edited so it
                // cannot match itself. For example, 0102, 1234567, 121 and 211 give
                // 01021234567121211. Only the visible tab's list is searched, so the same
                // classification can appear once in BA and once in LBO.
                if (Ps != Pitem && Ps.SubItems[0].Text + Ps.SubItems[1].Text + Ps.SubItems[2].Text + Ps.SubItems[3].Text ==
                    tbRazdel.Text.Trim() + tbStatia.Text.Trim() + tbVid.Text.Trim() + TBKosgu.Text.Trim())
                {
                    MessageBox.Show("Данная бюджетная классификация уже присутствует!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    tbRazdel.Select();
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Наличие кода из поля Ptb в классификаторе Ptable
        /// </summary>
        private bool Klk(string Ptable, string Pcolumn, TextBox Ptb, string Pmes)
        {
            // The table and column names are joined into the SQL text, while the code value is
            // passed as a positional ? parameter (VarChar, size 10).
            string sc1 = " select  Count(*) ";
            sc1 = sc1 + " from " + Ptable;
            sc1 = sc1 + " where " + Pcolumn + " =? ";
            using (OleDbCommand cmd1 = new OleDbCommand(sc1, FStart.Gds._OleCon2007))
            {
                cmd1.Parameters.Add(new OleDbParameter("?a", OleDbType.VarChar, 10));
                cmd1.Parameters["?a"].Value = Ptb.Text.Trim();
                // Any non-zero Count(*) means the code exists in the classifier.
                if (Convert.ToInt16(cmd1.ExecuteScalar()) != 0)
                    return true;
            }
            // Reached only when the count is zero; the message is shown and focus moves to the
            // field that failed.
            MessageBox.Show(Pmes, "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            Ptb.Select();
            return false;
        }

        /// <summary>
        /// Итоги БА и ЛБО по строкам
        /// </summary>
        private void Itogo()
        {
            // s[0..2] hold the BA totals for years one to three, and s[3..5] hold the LBO totals.
            decimal[] s = new decimal[6];
            decimal d;
            foreach (ListViewItem item in LvBa.Items)
                for (int i = 0; i < 3; i++)
                {
                    // Parses the text of subitems 4–6 back into numbers. For example, BA rows with
                    // 1000.00 and 250.50 in column 4 add up to s[0] = 1250.50.
                    R01LookRu.GRRINFO.ConvInt(item.SubItems[4 + i].Text, out d);
                    s[i] += d;
                }
            foreach (ListViewItem item in LvLbo.Items)
                for (int i = 0; i < 3; i++)
                {
                    R01LookRu.GRRINFO.ConvInt(item.SubItems[4 + i].Text, out d);
                    s[3 + i] += d;
                }
            // The totals go into GRRINFO as well as the labels, so the values RR_Info_Edit saves
            // come from this recount.
            R01LookRu.GRRINFO._BA_ITOGO_YEAR1 = s[0];
            R01LookRu.GRRINFO._BA_ITOGO_YEAR2 = s[1];
            R01LookRu.GRRINFO._BA_ITOGO_YEAR3 = s[2];
            R01LookRu.GRRINFO._LBO_ITOGO_YEAR1 = s[3];
            R01LookRu.GRRINFO._LBO_ITOGO_YEAR2 = s[4];
            R01LookRu.GRRINFO._LBO_ITOGO_YEAR3 = s[5];
            Label[] lb = { LbBA1, LbBA2, LbBA3, LbLBO1, LbLBO2, LbLBO3 };
            for (int i = 0; i < 6; i++)
                lb[i].Text = String.Format("{0:N2}", s[i]);
        }

        private void btnSave1_Click(object sender, EventArgs e)
        {
            // Saving requires at least one row in either list.
            if (LvBa.Items.Count == 0 && LvLbo.Items.Count == 0)
            {
                MessageBox.Show("Не введена ни одна сумма!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            // The chosen grif is copied into GRRINFO before the header update.
            R01LookRu.GRRINFO._ID_SECRET = Convert.ToInt16(CbSecret.SelectedValue);
            // Recounts so that the stored totals match the lists even when no row was edited.
            Itogo();
            R01LookRu.GRRINFO.RR_Info_Edit();
            // Rows are replaced, not merged: the stored rows are deleted and both lists are added
            // back in full. A row removed with Delete therefore disappears from storage only here.
            R01LookRu.GRRINFO.RR_ROW_LBO_BA_delete();
            R01LookRu.GRRINFO.RR_ROW_BA_LBO_Add(LvBa, LvLbo);
            MessageBox.Show("Расходное расписание сохранено!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            Close();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            // In edit mode, Yes saves, and the save closes the form unless it rejects empty lists.
            // No, or view mode, closes without saving, and FormClosed then releases any lock this
            // form holds.
            if (_Edit && MessageBox.Show("Сохранить изменения?", "Внимание!", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes)
                btnSave1_Click(sender, e);
            else
                Close();
        }
    }
}
