/*
 * Shows the registers from RRR_INFO in a list and lets the user create, view, edit and delete
 * them, move them and their linked RR_INFO rows between numbered statuses, filter and sort the
 * list, print through FastReport, and export selected registers to a pipe-delimited text file. The
 * public static GlReestr and GRRINFO act as the shared current records: a handler sets an id,
 * calls a Select_ method to load the rest, changes fields, and saves with Update_RRR_Info or
 * RR_Info_Edit. After every change the list is rebuilt with FStart.Gds.FillRRR_INFO1 and a row is
 * reselected. That reselection raises lvRRR_SelectedIndexChanged, which reloads GlReestr from the
 * row and enables the buttons that fit its status.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using System.Data;
using System.IO;
using System.Data.OleDb;
using System.Globalization;
using System.Reflection;

using System.Linq;
using System.Collections.Generic;

using FastReport;
using FastReport.Data;

namespace RR
{
    /// <summary>
    /// The caller passes in a status label, which this form clears on exit; while it is open, the
    /// four FStart menu items re-enabled on close are expected to be disabled elsewhere.
    /// </summary>
    public class RRR01LookRu : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Button BtnAdd;
        private System.Windows.Forms.Button BtnPrint;
        private System.Windows.Forms.Button BtnDelete;
        private System.Windows.Forms.Button BtnEdit;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Button btnFormir;

        private System.Windows.Forms.Button btnOuttext;
        private System.Windows.Forms.Button btnPodtver;
        private System.Windows.Forms.Button btnAnulir;
        private System.Windows.Forms.Button btnOtozv;
        private System.Windows.Forms.CheckBox checkBox5;
        private System.Windows.Forms.CheckBox checkBox4;
        private System.Windows.Forms.CheckBox checkBox3;
        private System.Windows.Forms.CheckBox checkBox2;
        private System.Windows.Forms.Button BtnCancel;
        private System.Windows.Forms.CheckBox checkBox1;
        /// <summary>
        /// The register id is read from sub-item 7 of each row, beyond the six visible column
        /// headers; every handler that acts on a register converts that text to an integer.
        /// </summary>
        private System.Windows.Forms.ListView lvRRR;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        /// <summary>
        /// This button shares btnOuttext_Click with btnOuttext, and the handler tells the two apart
        /// by the button's Name.
        /// </summary>
        private System.Windows.Forms.Button btnUnloadRRR;

        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tbNumEkz;
        private System.Windows.Forms.CheckBox checkBox6;

        /// <summary>
        /// A new dialog is created on every export, and the reference is dropped on cancel.
        /// </summary>
        private System.Windows.Forms.SaveFileDialog openD;
        /// <summary>
        /// This label belongs to the caller and is only written here, cleared when the form is left
        /// with the exit button.
        /// </summary>
        private System.Windows.Forms.ToolStripStatusLabel Lprg;

        /// <summary>
        /// This is the current register, shared by static reference; most handlers overwrite its
        /// _ID_RRR and reload it, so its contents depend on the last handler that ran.
        /// </summary>
        public static ClReestr GlReestr;
        /// <summary>
        /// This is the current RR_INFO row, loaded and saved one id at a time by the cascade loops
        /// and the export.
        /// </summary>
        public static Cl_RRINFO GRRINFO;
        /// <summary>
        /// It is created fresh at the start of each export and nulled on exit.
        /// </summary>
        private ClOutTextRRR GOutText;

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
        /// Требуемый метод для поддержки конструктора - не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.BtnAdd = new System.Windows.Forms.Button();
            this.BtnPrint = new System.Windows.Forms.Button();
            this.BtnDelete = new System.Windows.Forms.Button();
            this.BtnEdit = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.btnPodtver = new System.Windows.Forms.Button();
            this.btnAnulir = new System.Windows.Forms.Button();
            this.btnOtozv = new System.Windows.Forms.Button();
            this.btnFormir = new System.Windows.Forms.Button();
            this.btnOuttext = new System.Windows.Forms.Button();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.checkBox5 = new System.Windows.Forms.CheckBox();
            this.checkBox4 = new System.Windows.Forms.CheckBox();
            this.checkBox3 = new System.Windows.Forms.CheckBox();
            this.checkBox2 = new System.Windows.Forms.CheckBox();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.BtnCancel = new System.Windows.Forms.Button();
            this.lvRRR = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.btnUnloadRRR = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.tbNumEkz = new System.Windows.Forms.TextBox();
            this.checkBox6 = new System.Windows.Forms.CheckBox();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.SuspendLayout();
            // 
            // BtnAdd
            // 
            this.BtnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnAdd.Location = new System.Drawing.Point(14, 19);
            this.BtnAdd.Name = "BtnAdd";
            this.BtnAdd.Size = new System.Drawing.Size(154, 23);
            this.BtnAdd.TabIndex = 4;
            this.BtnAdd.Text = "Создать";
            this.BtnAdd.UseVisualStyleBackColor = true;
            this.BtnAdd.Click += new System.EventHandler(this.BtnAdd_Click);
            // 
            // BtnPrint
            // 
            this.BtnPrint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnPrint.Location = new System.Drawing.Point(14, 100);
            this.BtnPrint.Name = "BtnPrint";
            this.BtnPrint.Size = new System.Drawing.Size(154, 23);
            this.BtnPrint.TabIndex = 6;
            this.BtnPrint.Text = "Печать";
            this.BtnPrint.UseVisualStyleBackColor = true;
            this.BtnPrint.Click += new System.EventHandler(this.BtnPrint_Click);
            // 
            // BtnDelete
            // 
            this.BtnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnDelete.Location = new System.Drawing.Point(14, 73);
            this.BtnDelete.Name = "BtnDelete";
            this.BtnDelete.Size = new System.Drawing.Size(154, 23);
            this.BtnDelete.TabIndex = 7;
            this.BtnDelete.Text = "Удалить";
            this.BtnDelete.UseVisualStyleBackColor = true;
            this.BtnDelete.Click += new System.EventHandler(this.BtnDelete_Click);
            // 
            // BtnEdit
            // 
            this.BtnEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnEdit.Location = new System.Drawing.Point(14, 46);
            this.BtnEdit.Name = "BtnEdit";
            this.BtnEdit.Size = new System.Drawing.Size(154, 23);
            this.BtnEdit.TabIndex = 9;
            this.BtnEdit.Text = "Просмотр/Редактир-ие";
            this.BtnEdit.UseVisualStyleBackColor = true;
            this.BtnEdit.Click += new System.EventHandler(this.BtnLook_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.BtnAdd);
            this.groupBox2.Controls.Add(this.BtnEdit);
            this.groupBox2.Controls.Add(this.BtnDelete);
            this.groupBox2.Controls.Add(this.BtnPrint);
            this.groupBox2.Location = new System.Drawing.Point(713, 12);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(184, 133);
            this.groupBox2.TabIndex = 11;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Операции";
            // 
            // groupBox3
            // 
            this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox3.Controls.Add(this.btnPodtver);
            this.groupBox3.Controls.Add(this.btnAnulir);
            this.groupBox3.Controls.Add(this.btnOtozv);
            this.groupBox3.Controls.Add(this.btnFormir);
            this.groupBox3.Controls.Add(this.btnOuttext);
            this.groupBox3.Location = new System.Drawing.Point(713, 198);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(184, 158);
            this.groupBox3.TabIndex = 12;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Изменение статуса";
            // 
            // btnPodtver
            // 
            this.btnPodtver.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPodtver.Location = new System.Drawing.Point(12, 77);
            this.btnPodtver.Name = "btnPodtver";
            this.btnPodtver.Size = new System.Drawing.Size(154, 23);
            this.btnPodtver.TabIndex = 16;
            this.btnPodtver.Text = "Подтвердить ФК";
            this.btnPodtver.UseVisualStyleBackColor = true;
            this.btnPodtver.Click += new System.EventHandler(this.btnPodtver_Click);
            // 
            // btnAnulir
            // 
            this.btnAnulir.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAnulir.Location = new System.Drawing.Point(12, 101);
            this.btnAnulir.Name = "btnAnulir";
            this.btnAnulir.Size = new System.Drawing.Size(154, 23);
            this.btnAnulir.TabIndex = 15;
            this.btnAnulir.Text = "Аннулировать";
            this.btnAnulir.UseVisualStyleBackColor = true;
            this.btnAnulir.Click += new System.EventHandler(this.btnAnulir_Click);
            // 
            // btnOtozv
            // 
            this.btnOtozv.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOtozv.Location = new System.Drawing.Point(12, 127);
            this.btnOtozv.Name = "btnOtozv";
            this.btnOtozv.Size = new System.Drawing.Size(154, 23);
            this.btnOtozv.TabIndex = 17;
            this.btnOtozv.Text = "Отозвать";
            this.btnOtozv.UseVisualStyleBackColor = true;
            this.btnOtozv.Click += new System.EventHandler(this.btnOtozv_Click);
            // 
            // btnFormir
            // 
            this.btnFormir.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnFormir.Location = new System.Drawing.Point(12, 23);
            this.btnFormir.Name = "btnFormir";
            this.btnFormir.Size = new System.Drawing.Size(154, 23);
            this.btnFormir.TabIndex = 11;
            this.btnFormir.Text = "Сформировать";
            this.btnFormir.UseVisualStyleBackColor = true;
            this.btnFormir.Click += new System.EventHandler(this.button5_Click);
            // 
            // btnOuttext
            // 
            this.btnOuttext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOuttext.Location = new System.Drawing.Point(12, 49);
            this.btnOuttext.Name = "btnOuttext";
            this.btnOuttext.Size = new System.Drawing.Size(154, 23);
            this.btnOuttext.TabIndex = 13;
            this.btnOuttext.Text = "Отправить ФК";
            this.btnOuttext.UseVisualStyleBackColor = true;
            this.btnOuttext.Click += new System.EventHandler(this.btnOuttext_Click);
            // 
            // groupBox4
            // 
            this.groupBox4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox4.Controls.Add(this.checkBox5);
            this.groupBox4.Controls.Add(this.checkBox4);
            this.groupBox4.Controls.Add(this.checkBox3);
            this.groupBox4.Controls.Add(this.checkBox2);
            this.groupBox4.Controls.Add(this.checkBox1);
            this.groupBox4.Location = new System.Drawing.Point(713, 387);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(184, 128);
            this.groupBox4.TabIndex = 13;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Отбор по статусам";
            // 
            // checkBox5
            // 
            this.checkBox5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkBox5.AutoSize = true;
            this.checkBox5.Location = new System.Drawing.Point(16, 103);
            this.checkBox5.Name = "checkBox5";
            this.checkBox5.Size = new System.Drawing.Size(119, 17);
            this.checkBox5.TabIndex = 4;
            this.checkBox5.Text = "Аннулировано ФК";
            this.checkBox5.UseVisualStyleBackColor = true;
            this.checkBox5.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // checkBox4
            // 
            this.checkBox4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkBox4.AutoSize = true;
            this.checkBox4.Location = new System.Drawing.Point(16, 83);
            this.checkBox4.Name = "checkBox4";
            this.checkBox4.Size = new System.Drawing.Size(131, 17);
            this.checkBox4.TabIndex = 3;
            this.checkBox4.Text = "Подтверждено в ФК";
            this.checkBox4.UseVisualStyleBackColor = true;
            this.checkBox4.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // checkBox3
            // 
            this.checkBox3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkBox3.AutoSize = true;
            this.checkBox3.Location = new System.Drawing.Point(16, 65);
            this.checkBox3.Name = "checkBox3";
            this.checkBox3.Size = new System.Drawing.Size(117, 17);
            this.checkBox3.TabIndex = 2;
            this.checkBox3.Text = "Отправлено в ФК";
            this.checkBox3.UseVisualStyleBackColor = true;
            this.checkBox3.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // checkBox2
            // 
            this.checkBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkBox2.AutoSize = true;
            this.checkBox2.Location = new System.Drawing.Point(16, 46);
            this.checkBox2.Name = "checkBox2";
            this.checkBox2.Size = new System.Drawing.Size(103, 17);
            this.checkBox2.TabIndex = 1;
            this.checkBox2.Text = "Сформировано";
            this.checkBox2.UseVisualStyleBackColor = true;
            this.checkBox2.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // checkBox1
            // 
            this.checkBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkBox1.AutoSize = true;
            this.checkBox1.Location = new System.Drawing.Point(16, 27);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(76, 17);
            this.checkBox1.TabIndex = 0;
            this.checkBox1.Text = "Черновик";
            this.checkBox1.UseVisualStyleBackColor = true;
            this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // BtnCancel
            // 
            this.BtnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.BtnCancel.Location = new System.Drawing.Point(725, 520);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.Size = new System.Drawing.Size(154, 23);
            this.BtnCancel.TabIndex = 314;
            this.BtnCancel.Text = "Выход";
            this.BtnCancel.UseVisualStyleBackColor = true;
            this.BtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
            // 
            // lvRRR
            // 
            this.lvRRR.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvRRR.BackColor = System.Drawing.Color.Gainsboro;
            this.lvRRR.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader5,
            this.columnHeader6});
            this.lvRRR.FullRowSelect = true;
            this.lvRRR.GridLines = true;
            this.lvRRR.Location = new System.Drawing.Point(12, 15);
            this.lvRRR.Name = "lvRRR";
            this.lvRRR.Size = new System.Drawing.Size(695, 527);
            this.lvRRR.TabIndex = 315;
            this.lvRRR.UseCompatibleStateImageBehavior = false;
            this.lvRRR.View = System.Windows.Forms.View.Details;
            this.lvRRR.SelectedIndexChanged += new System.EventHandler(this.lvRRR_SelectedIndexChanged);
            this.lvRRR.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvRRR_ColumnClick);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Номер реестра";
            this.columnHeader1.Width = 100;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Статус";
            this.columnHeader2.Width = 100;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Дата формирования";
            this.columnHeader3.Width = 120;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Дата ввода в действие";
            this.columnHeader4.Width = 120;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "Вид секретности";
            this.columnHeader5.Width = 100;
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "Ф.И.О. исполнителя";
            this.columnHeader6.Width = 100;
            // 
            // btnUnloadRRR
            // 
            this.btnUnloadRRR.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnUnloadRRR.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnUnloadRRR.Location = new System.Drawing.Point(725, 360);
            this.btnUnloadRRR.Name = "btnUnloadRRR";
            this.btnUnloadRRR.Size = new System.Drawing.Size(154, 23);
            this.btnUnloadRRR.TabIndex = 316;
            this.btnUnloadRRR.Text = "Выгрузить реестр в файл";
            this.btnUnloadRRR.UseVisualStyleBackColor = true;
            this.btnUnloadRRR.Click += new System.EventHandler(this.btnOuttext_Click);
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label3.Enabled = false;
            this.label3.Location = new System.Drawing.Point(722, 176);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(85, 14);
            this.label3.TabIndex = 325;
            this.label3.Text = "№ экземпляра";
            // 
            // tbNumEkz
            // 
            this.tbNumEkz.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tbNumEkz.Enabled = false;
            this.tbNumEkz.Location = new System.Drawing.Point(813, 173);
            this.tbNumEkz.MaxLength = 2;
            this.tbNumEkz.Name = "tbNumEkz";
            this.tbNumEkz.Size = new System.Drawing.Size(29, 20);
            this.tbNumEkz.TabIndex = 324;
            // 
            // checkBox6
            // 
            this.checkBox6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkBox6.Location = new System.Drawing.Point(721, 151);
            this.checkBox6.Name = "checkBox6";
            this.checkBox6.Size = new System.Drawing.Size(175, 19);
            this.checkBox6.TabIndex = 323;
            this.checkBox6.Text = "Печать грифа секретности";
            this.checkBox6.UseVisualStyleBackColor = true;
            this.checkBox6.CheckedChanged += new System.EventHandler(this.checkBox6_CheckedChanged);
            // 
            // RRR01LookRu
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.BtnCancel;
            this.ClientSize = new System.Drawing.Size(908, 554);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.tbNumEkz);
            this.Controls.Add(this.checkBox6);
            this.Controls.Add(this.btnUnloadRRR);
            this.Controls.Add(this.lvRRR);
            this.Controls.Add(this.BtnCancel);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MinimumSize = new System.Drawing.Size(914, 579);
            this.Name = "RRR01LookRu";
            this.ShowIcon = false;
            this.Text = "Реестры расходных расписаний";
            this.Load += new System.EventHandler(this.R05LookKu_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RRR01LookRu_FormClosing);
            this.groupBox2.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Data.DataTable tblRRR = new System.Data.DataTable();

        /// <summary>
        /// Holds the current register id across a modal dialog or list refill, so it can be written
        /// back into GlReestr afterwards.
        /// </summary>
        private int Lid_RRR = 0;
        private int Lstatus = 0;
        private int Lst = 0;
        private int Lpriz = 0;
        private int LvIndex = 0;
        /// <summary>
        /// Set by the selection handler to the index of the last item in SelectedItems; handlers
        /// read it after a refill to select a row at the same position again.
        /// </summary>
        private int LvIndexMulti = 0;
                                         
        /// <summary>
        /// The label is stored before InitializeComponent, but no control event that reads it can
        /// run until the form is shown.
        /// </summary>
        public RRR01LookRu(System.Windows.Forms.ToolStripStatusLabel Pnaimprog)
        {
            Lprg = Pnaimprog;

            InitializeComponent();
        }

        /// <summary>
        /// Exit clears the caller's label, drops the three shared objects and re-enables the main
        /// menu items. FormClosing repeats the menu step, so closing the window another way also
        /// restores the menus.
        /// </summary>
        private void BtnCancel_Click(object sender, System.EventArgs e)
        {
            Lprg.Text = "";
            // ГО
            GlReestr = null;
            GRRINFO = null;
            GOutText = null;

            FStart.ReadMenuKU.Enabled = true;
            FStart.ReadMenuRR.Enabled = true;
            FStart.ReadMenuRRR.Enabled = true;
            FStart.ReadPuthBaza.Enabled = true;

            this.Close();
        }

        /// <summary>
        /// The shared objects must exist before the first fill, because selecting a row afterwards
        /// calls methods on GlReestr.
        /// </summary>
        private void R05LookKu_Load(object sender, System.EventArgs e)
        {
          // ГО
          GlReestr = new ClReestr();
          GRRINFO = new Cl_RRINFO();

            // The filter is reset to a blank string here; checkBox1_CheckedChanged is the only
            // other place in this form that writes it.
            FStart.Gds._STRFILTER = " ";
            FStart.Gds.FillRRR_INFO1(lvRRR);
        }

        /// <summary>
        /// RRR02Add runs modally, so the lines after it run only once it has closed.
        /// GlReestr._ID_RRR is then saved, the list is rebuilt, the id is written back and its
        /// fields are reloaded with Select_RRR_Info.
        /// </summary>
        private void BtnAdd_Click(object sender, System.EventArgs e)
        {
            using (Form f3 = new RRR02Add())
            {
                f3.ShowDialog();
            }
            Lid_RRR = GlReestr._ID_RRR;

            FStart.Gds.FillRRR_INFO1(lvRRR);

            GlReestr._ID_RRR = Lid_RRR;
            GlReestr.Select_RRR_Info();

            // The first row is deselected and the last one selected. A change of selection raises
            // lvRRR_SelectedIndexChanged, which reloads GlReestr from the newly selected row when
            // exactly one is selected and sets the buttons.
            if (lvRRR.Items.Count > 0)
            {
                lvRRR.Items[0].Selected = false;
                this.lvRRR.Focus();
                this.lvRRR.Select();
                lvRRR.Items[lvRRR.Items.Count - 1].Selected = true;
            }
        }

        /// <summary>
        /// With an empty list there is no current register, so the dialog is not opened at all.
        /// </summary>
        private void BtnLook_Click(object sender, System.EventArgs e)
        {
            if (lvRRR.Items.Count == 0)
                return;

            // The id comes from the row that the selection handler last loaded into GlReestr; it
            // is restored after the refill in the same way as in BtnAdd_Click.
            Lid_RRR = GlReestr._ID_RRR;   

            using (Form f3 = new RRR03Edit())
            {
                f3.ShowDialog();
            }

            FStart.Gds.FillRRR_INFO1(lvRRR);

            GlReestr._ID_RRR = Lid_RRR;
            GlReestr.Select_RRR_Info();

            if (lvRRR.Items.Count > 0)
            {
                lvRRR.Items[0].Selected = false;
                this.lvRRR.Focus();
                this.lvRRR.Select();
                lvRRR.Items[lvRRR.Items.Count - 1].Selected = true;
            }
        }

        /// <summary>
        /// After a Yes, each RR_INFO row linked to the register is detached by setting its _ID_RRR
        /// to 0 and saving it, and only then is the register row deleted. With this order, no
        /// RR_INFO row is left pointing at a register id that no longer exists.
        /// </summary>
        private void BtnDelete_Click(object sender, System.EventArgs e)
        {
            if (lvRRR.Items.Count == 0)
                return;  

            DialogResult Result = MessageBox.Show("Удалить реестр расходных расписаний?", "Внимание!", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            if (Result == DialogResult.Yes)
            {
                // Заполнить строку
                string strFilter = " ";

                strFilter = "  SELECT  A.Id_RR";

                strFilter = strFilter + " FROM RR_INFO AS A";
                // The register id is an integer, appended directly to the query text.
                strFilter = strFilter + " WHERE A.id_RRR = " + GlReestr._ID_RRR;

                System.Data.DataTable tblR = new System.Data.DataTable();
                using (System.Data.OleDb.OleDbDataAdapter oleRR = new System.Data.OleDb.OleDbDataAdapter(strFilter, FStart.Gds._OleCon2007))
                {
                    tblR.Rows.Clear();
                    oleRR.Fill(tblR);

                    foreach (System.Data.DataRow dr in tblR.Rows)
                    {
                        // Select_ID_RR_Info loads the row's other fields first, so the save writes
                        // them back together with the cleared register link.
                        GRRINFO._ID_RR = Convert.ToInt32(dr["ID_RR"]);
                        GRRINFO.Select_ID_RR_Info();
                        GRRINFO._ID_RRR = 0;

                        GRRINFO.RR_Info_Edit();                       
                    }
                }


                // RRR_Rec_DELETE acts on GlReestr, whose id the loop above does not change.
                GlReestr.RRR_Rec_DELETE();

                FStart.Gds.FillRRR_INFO1(lvRRR);

                if (lvRRR.Items.Count > 0)
                {
                    lvRRR.Items[0].Selected = false;
                    this.lvRRR.Focus();
                    this.lvRRR.Select();
                    lvRRR.Items[lvRRR.Items.Count - 1].Selected = true;
                }

                tblR = null;
            }

            // Add is re-enabled here because a multi-row selection turns it off in the selection
            // handler.
            BtnAdd.Enabled = true;
        }

        /// <summary>
        /// RRR04Formir receives the list itself and runs modally. Afterwards the list is rebuilt
        /// and the row at LvIndexMulti is selected again, clamped to the new last index. For
        /// example, a saved index of 7 with only 5 rows left selects index 4.
        /// </summary>
        private void button5_Click(object sender, System.EventArgs e)
        {
            if (lvRRR.Items.Count == 0)
                return;

            using (Form f3 = new RRR04Formir(lvRRR))
            {
                f3.ShowDialog();
            }
            int  i = 0;
            
            // The index is read before the refill.
            i =  LvIndexMulti;
           

            FStart.Gds.FillRRR_INFO1(lvRRR);

            if (lvRRR.Items.Count > 0)
            {
                this.lvRRR.Focus();
                this.lvRRR.Select();
                lvRRR.Items[0].Selected = false;
                lvRRR.Items[Math.Min(i, lvRRR.Items.Count - 1)].Selected = true;
            }
        }

        /// <summary>
        /// For each selected register in status 3 or 5, every linked RR_INFO row that is also in 3
        /// or 5 is set to 4 and saved, and then the register itself is set to 4. A selected
        /// register in any other status is skipped without a message. For example, with registers
        /// in statuses 2, 3 and 4 selected, only the one in status 3 changes.
        /// </summary>
        private void btnPodtver_Click(object sender, System.EventArgs e)
        {
            if (lvRRR.Items.Count == 0)
                return;

            Lid_RRR = GlReestr._ID_RRR;   

            string strFilter;
            System.Data.DataTable tblR = new System.Data.DataTable();

            foreach (ListViewItem item in lvRRR.SelectedItems)
            {
                // Loading the register here fills _ID_STATUS, which the status check below depends
                // on.
                GlReestr._ID_RRR =  Convert.ToInt32(item.SubItems[7].Text);
                GlReestr.Select_RRR_Info();

                if (GlReestr._ID_STATUS != 3 && GlReestr._ID_STATUS != 5)
                    continue;

                strFilter = "  SELECT  A.Id_RR";

                strFilter = strFilter + " FROM RR_INFO AS A";
                strFilter = strFilter + " WHERE A.id_RRR = " + GlReestr._ID_RRR;

                using (System.Data.OleDb.OleDbDataAdapter oleRR = new System.Data.OleDb.OleDbDataAdapter(strFilter, FStart.Gds._OleCon2007))
                {
                    // One table is reused for every register, so it is emptied before each Fill;
                    // otherwise rows of the previous register would be processed again.
                    tblR.Rows.Clear();
                    oleRR.Fill(tblR);

                    foreach (System.Data.DataRow dr in tblR.Rows)
                    {
                        GRRINFO._ID_RR = Convert.ToInt32(dr["ID_RR"]);
                        GRRINFO.Select_ID_RR_Info();

                        if (GRRINFO._ID_STATUS != 3 && GRRINFO._ID_STATUS != 5)
                            continue;

                        GRRINFO._ID_STATUS = 4;

                        GRRINFO.RR_Info_Edit();
                    }


                    GlReestr._ID_STATUS = 4;
                    GlReestr.Update_RRR_Info();
                }
            }

            // This message is shown whether or not any register actually changed.
            MessageBox.Show("Подтверждение реестра расходных расписаний завершено!", "Внимание!", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
             FStart.Gds.FillRRR_INFO1(lvRRR);

             if (lvRRR.Items.Count > 0)
             {
                 int index1 = 0;
                 // The saved index comes from the selection as it was before the refill, and the
                 // row at that position is selected again.
                 index1 = LvIndexMulti;
                 this.lvRRR.Focus();
                 this.lvRRR.Select();
               
                 lvRRR.Items[0].Selected = false;
                 lvRRR.Items[index1].Selected = true;
             }

            tblR = null;
        }

        /// <summary>
        /// This handler mirrors btnPodtver_Click with different statuses: registers and RR_INFO
        /// rows in status 3 or 4 are moved to 5, and all others are skipped.
        /// </summary>
        private void btnAnulir_Click(object sender, System.EventArgs e)
        {
            if (lvRRR.Items.Count == 0)
                return;

            Lid_RRR = GlReestr._ID_RRR;   

            string strFilter;
            System.Data.DataTable tblR = new System.Data.DataTable();

            foreach (ListViewItem item in lvRRR.SelectedItems)
            {
                GlReestr._ID_RRR =  Convert.ToInt32(item.SubItems[7].Text);
                GlReestr.Select_RRR_Info();

                if (GlReestr._ID_STATUS != 3 && GlReestr._ID_STATUS != 4)
                    continue;

                strFilter = "  SELECT  A.Id_RR";

                strFilter = strFilter + " FROM RR_INFO AS A";
                strFilter = strFilter + " WHERE A.id_RRR = " + GlReestr._ID_RRR;

                using (System.Data.OleDb.OleDbDataAdapter oleRR = new System.Data.OleDb.OleDbDataAdapter(strFilter, FStart.Gds._OleCon2007))
                {
                    tblR.Rows.Clear();
                    oleRR.Fill(tblR);

                    foreach (System.Data.DataRow dr in tblR.Rows)
                    {
                        GRRINFO._ID_RR = Convert.ToInt32(dr["ID_RR"]);
                        GRRINFO.Select_ID_RR_Info();

                        if (GRRINFO._ID_STATUS != 3 && GRRINFO._ID_STATUS != 4)
                            continue;

                        GRRINFO._ID_STATUS = 5;

                        GRRINFO.RR_Info_Edit();
                    }


                    GlReestr._ID_STATUS = 5;
                    GlReestr.Update_RRR_Info();
                }
            }

            MessageBox.Show("Аннулирование расходных расписаний завершено!", "Внимание!", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
            
            FStart.Gds.FillRRR_INFO1(lvRRR);

            if (lvRRR.Items.Count > 0)
            {
                int index1 = 0;
                index1 = LvIndexMulti;
                this.lvRRR.Focus();
                this.lvRRR.Select();
               
                lvRRR.Items[0].Selected = false;
                lvRRR.Items[index1].Selected = true;
            }

            tblR = null;
        }

        /// <summary>
        /// Every selected register not already in status 1 is returned to status 1, together with
        /// each of its RR_INFO rows that is not in status 1.
        /// </summary>
        private void btnOtozv_Click(object sender, System.EventArgs e)
        {
            if (lvRRR.Items.Count == 0)
                return;

            Lid_RRR = GlReestr._ID_RRR;   

            string strFilter;
            System.Data.DataTable tblR = new System.Data.DataTable();

            foreach (ListViewItem item in lvRRR.SelectedItems)
            {
                GlReestr._ID_RRR =  Convert.ToInt32(item.SubItems[7].Text);
                GlReestr.Select_RRR_Info();

                if (GlReestr._ID_STATUS == 1)
                    continue;

                strFilter = "  SELECT  A.Id_RR";

                strFilter = strFilter + " FROM RR_INFO AS A";
                strFilter = strFilter + " WHERE A.id_RRR = " + GlReestr._ID_RRR;

                using (System.Data.OleDb.OleDbDataAdapter oleRR = new System.Data.OleDb.OleDbDataAdapter(strFilter, FStart.Gds._OleCon2007))
                {
                    tblR.Rows.Clear();
                    oleRR.Fill(tblR);

                    foreach (System.Data.DataRow dr in tblR.Rows)
                    {
                        GRRINFO._ID_RR = Convert.ToInt32(dr["ID_RR"]);
                        GRRINFO.Select_ID_RR_Info();

                        if (GRRINFO._ID_STATUS == 1)
                            continue;

                        GRRINFO._ID_STATUS = 1;
                        // Clearing the three activation dates and setting the status to 1 is
                        // applied only to RR_INFO rows; the register record gets only its status
                        // changed.
                        GRRINFO._DATE_ACTIVE_RR = "";
                        GRRINFO._DATE_ACTIVE_BA = "";
                        GRRINFO._DATE_ACTIVE_LBO = "";

                        // Slashes in the number become hyphens, for example 12/3 becomes 12-3.
                        GRRINFO._NUM_RR = GRRINFO._NUM_RR.Replace('/','-');
                     

                        GRRINFO.RR_Info_Edit();
                    }


                    GlReestr._ID_STATUS = 1;
                    GlReestr.Update_RRR_Info();
                }
            }

            MessageBox.Show("Отзыв реестра расходных расписаний завершен!", "Внимание!", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
          
            FStart.Gds.FillRRR_INFO1(lvRRR);

            if (lvRRR.Items.Count > 0)
            {
                int index1 = 0;
                index1 = LvIndexMulti;
                this.lvRRR.Focus();
                this.lvRRR.Select();
               
                lvRRR.Items[0].Selected = false;
                lvRRR.Items[index1].Selected = true;
            }

            tblR = null;
        }

        /// <summary>
        /// With an empty list, only Add is enabled. Otherwise every status button is first enabled,
        /// and then the status of the current register switches some of them off again.
        /// </summary>
        private void lvRRR_SelectedIndexChanged(object sender, System.EventArgs e)
        {

            if (lvRRR.Items.Count == 0)
            {
                BtnAdd.Enabled = true;
                BtnEdit.Enabled = false;
                BtnDelete.Enabled = false;
                btnFormir.Enabled = false;
                btnOuttext.Enabled = false;
                btnAnulir.Enabled = false;
                btnPodtver.Enabled = false;
                btnUnloadRRR.Enabled = false;
                btnOtozv.Enabled = false;

                return;
            }

            BtnAdd.Enabled = true;
            BtnEdit.Enabled = true;
            BtnDelete.Enabled = true;
            btnFormir.Enabled = true;
            btnOuttext.Enabled = true;
            btnAnulir.Enabled = true;
            btnPodtver.Enabled = true;
            btnOtozv.Enabled = true;


            foreach (ListViewItem item in lvRRR.SelectedItems)
            {
                // After this loop, LvIndexMulti holds the index of the last item in SelectedItems.
                LvIndexMulti = item.Index;
            }


            foreach (ListViewItem item in lvRRR.SelectedItems)
            {
                LvIndex = item.Index;
 
                // GlReestr is reloaded only when exactly one row is selected. With several rows
                // selected, the switch below uses whatever status GlReestr already held.
                if (lvRRR.SelectedItems.Count == 1)
                {
                    GlReestr._ID_RRR = Convert.ToInt32(item.SubItems[7].Text);
                    GlReestr.Select_RRR_Info();
                }

                // The buttons left enabled for each status are: 1 leaves Add, Edit, Delete and
                // Formir; 2 leaves Add, Edit, Send and Recall; 3 and 5 leave Add, Edit, Confirm
                // and Recall; 4 leaves Add, Edit, Annul and Recall; 6 disables nothing.
                switch (GlReestr._ID_STATUS)
                {
                    case 1:
                        btnOuttext.Enabled = false;
                        btnAnulir.Enabled = false;
                        btnPodtver.Enabled = false;
                        btnOtozv.Enabled = false;
                        break;
                        
                    case 2:
                        BtnDelete.Enabled = false;
                        btnFormir.Enabled = false;
                        btnAnulir.Enabled = false;
                        btnPodtver.Enabled = false;
                        break;

                    case 3:
                        BtnDelete.Enabled = false;
                        btnOuttext.Enabled = false;
                        btnFormir.Enabled = false;
                        btnAnulir.Enabled = false;
                        break;

                    case 4:
                        BtnDelete.Enabled = false;
                        btnOuttext.Enabled = false;
                        btnFormir.Enabled = false;
                         btnPodtver.Enabled = false;
                        break;

                    case 5:
                        btnOuttext.Enabled = false;
                        BtnDelete.Enabled = false;
                        btnFormir.Enabled = false;
                        btnAnulir.Enabled = false;
                        break;

                    case 6:
                        break;

                }
                // With several rows selected, Add, Edit and Delete are turned off and the method
                // returns after the first item, so the switch runs only once.
                if (lvRRR.SelectedItems.Count > 1)
                {
                    BtnAdd.Enabled = false;
                    BtnEdit.Enabled = false;
                    BtnDelete.Enabled = false;

                    BtnEdit.Enabled = false;
                    return;
                }

            }
        }

        /// <summary>
        /// Builds a WHERE clause for FillRRR_INFO1 from the five status boxes, one box per status 1
        /// to 5. For example, with the second and fourth boxes checked, the text " OR (
        /// RRR_INFO.ID_Status =2 )  OR ( RRR_INFO.ID_Status =4 ) " becomes " Where ( (
        /// RRR_INFO.ID_Status =2 )  OR ( RRR_INFO.ID_Status =4 ) )".
        /// </summary>
        private void checkBox1_CheckedChanged(object sender, System.EventArgs e)
        {
            FStart.Gds._STRFILTER = ""; 
            // With no boxes checked, or all five checked, the list is reloaded without a filter.
            // The early return happens only when rows come back; otherwise control falls through
            // to the clause building below.
            if (!checkBox1.Checked && !checkBox2.Checked && !checkBox3.Checked && !checkBox4.Checked && !checkBox5.Checked)
            {
                FStart.Gds._STRFILTER = "";
                FStart.Gds.FillRRR_INFO1(lvRRR);
                if (lvRRR.Items.Count > 0)
                {
                    lvRRR.Focus();
                    lvRRR.Select();
                    lvRRR.Items[0].Selected = true;
                    return;
                }
            }
            if (checkBox1.Checked && checkBox2.Checked && checkBox3.Checked && checkBox4.Checked && checkBox5.Checked)
            {
                FStart.Gds._STRFILTER = "";
                FStart.Gds.FillRRR_INFO1(lvRRR);
                if (lvRRR.Items.Count > 0)
                {
                    lvRRR.Focus();
                    lvRRR.Select();
                    lvRRR.Items[0].Selected = true;
                    return;
                }
            }

            if (checkBox1.Checked)
                FStart.Gds._STRFILTER += " OR ( RRR_INFO.ID_Status =1 ) ";
            if (checkBox2.Checked)
                FStart.Gds._STRFILTER += " OR ( RRR_INFO.ID_Status =2 ) ";
            if (checkBox3.Checked)
                FStart.Gds._STRFILTER += " OR ( RRR_INFO.ID_Status =3 ) ";
            if (checkBox4.Checked)
                FStart.Gds._STRFILTER += " OR ( RRR_INFO.ID_Status =4 ) ";
            if (checkBox5.Checked)
                FStart.Gds._STRFILTER += " OR ( RRR_INFO.ID_Status =5 ) ";

            // An empty clause means no box is checked; the method returns here without another
            // refill.
            if (FStart.Gds._STRFILTER.Trim().Length == 0)
                return;
            // Substring(3) removes the leading " OR" of the first clause, so the joined text
            // starts with an opening parenthesis.
            FStart.Gds._STRFILTER = " Where (" + FStart.Gds._STRFILTER.Substring(3);
            FStart.Gds._STRFILTER += ")";


            FStart.Gds.FillRRR_INFO1(lvRRR);
            if (lvRRR.Items.Count > 0)
            {
                lvRRR.Focus();
                lvRRR.Select();
                lvRRR.Items[0].Selected = true;
            }

        }

     
        /// <summary>
        /// Handles both the send button and the unload button. Send writes only registers in status
        /// 2 and then moves them and their RR_INFO rows to status 3. Unload writes registers in
        /// status 3, 4 or 5 and changes no status. The shared objects are replaced with fresh
        /// instances here, so the ones created in Load are discarded.
        /// </summary>
        private void btnOuttext_Click(object sender, System.EventArgs e)
        {
            if (lvRRR.SelectedItems.Count == 0)
                return;

            Button myButton = (Button)sender;
         
            // Создание объекта Cl_OUTTEXTRRR
            GlReestr = new ClReestr();
            GRRINFO = new Cl_RRINFO();
            GOutText = new ClOutTextRRR();
           

            char day = ' ';
            char monthf = ' ';
            string proc = "";

            // Таблица
            System.Data.DataTable tblRRR = new System.Data.DataTable();
            System.Data.DataTable tblRRR_RR = new System.Data.DataTable();
            // This has to run before NewRow is called, because the loop below writes to named
            // columns of tblRRR.
            GOutText.LoadTbPustoRRR(tblRRR);


            foreach (ListViewItem item in lvRRR.SelectedItems)
            {
                GlReestr._ID_RRR = Convert.ToInt32(item.SubItems[7].Text);
                GlReestr.Select_RRR_Info();

                // A selected register that matches neither button's status set adds no row and is
                // left out of the file.
                if (myButton.Name == "btnOuttext" && GlReestr._ID_STATUS == 2)
                {
                    System.Data.DataRow dr = tblRRR.NewRow();
                    dr["Id_rrr"] = GlReestr._ID_RRR;

                    dr["NUM_RRR"] = GlReestr._NUM_RRR;
                    dr["Id_Secret"] = GlReestr._ID_SECRET;
                    dr["DATE_RRR"] = GlReestr._DATE_RRR;
                    dr["DATE_ACTIV_RRR"] = GlReestr._DATE_ACTIVE_RRR;
                    tblRRR.Rows.Add(dr);
                }

                if (myButton.Name == "btnUnloadRRR" && (GlReestr._ID_STATUS == 3 || GlReestr._ID_STATUS == 4 || GlReestr._ID_STATUS == 5))
                {
                    System.Data.DataRow dr = tblRRR.NewRow();
                    dr["Id_rrr"] = GlReestr._ID_RRR;

                    dr["NUM_RRR"] = GlReestr._NUM_RRR;
                    dr["Id_Secret"] = GlReestr._ID_SECRET;
                    dr["DATE_RRR"] = GlReestr._DATE_RRR;
                    dr["DATE_ACTIV_RRR"] = GlReestr._DATE_ACTIVE_RRR;
                    tblRRR.Rows.Add(dr);
                }
            }
       
            // Если ни одно расписание не отмечено
            if (tblRRR.Rows.Count == 0)
            {
                // Nothing qualifies, so the method stops before any file is written or any status
                // is changed.
                MessageBox.Show("Внимание!Выгрузка невозможна.Не сформировано ни одной записи!", "Внимание!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                return;
            }


            // Проверка  если  расписания имеют разный вид  сегнетности  то ошибка
            DataRow dr1 = tblRRR.Rows[0];
            // Every row is compared with the first as trimmed text, so registers with different
            // Id_Secret values cannot be exported together.
            foreach (DataRow dr in tblRRR.Rows)
            {
                if (dr["Id_Secret"].ToString().Trim() != dr1["Id_Secret"].ToString().Trim())
                {
                    MessageBox.Show("Невозможна одновременная выгрузка реестров расходных расписаний, имеющих разний вид секретности!", "Внимание!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                    return;
                }
            }
      
            // Загрузить таблицу
            tblRRR_RR.Rows.Clear();
            // LoadRR appends the RR rows of each register to the same table, giving one table for
            // the whole export.
            foreach (DataRow dr in tblRRR.Rows)
            {
                GOutText.LoadRR(Convert.ToInt32(dr["ID_RRR"]), tblRRR_RR);
            }

            // Integer copies are added after loading; Convert.ToInt32 throws if NUM_RRR holds text
            // that is not a number.
            tblRRR_RR.Columns.Add("NUM_RRR_s", Type.GetType("System.Int32"));
            tblRRR_RR.Columns.Add("NUM_RR_s", Type.GetType("System.Int32"));

            foreach (System.Data.DataRow dr in tblRRR_RR.Rows)
            {
                dr["NUM_RRR_s"] = Convert.ToInt32(dr["NUM_RRR"]);
                dr["NUM_RR_s"] = Convert.ToInt32(dr["NUM_RRR"]);
            }

            // Формирование имени файла
            GOutText._FILE_NAME = "00";
            GOutText._FILE_NAME += FStart.GGlava._Code_Glava;

            GOutText.MyDay(out day);
            GOutText._FILE_NAME += day.ToString();

            GOutText.ProcSecret(dr1["Id_Secret"].ToString().Trim(), out proc);
            GOutText.MyMonth(out monthf);

            if (Convert.ToInt16(dr1["Id_Secret"]) > 1)
            {
                GOutText._FILE_NAME = GOutText._FILE_NAME + proc + ".AP" + monthf;
            }
            else
            {
                GOutText._FILE_NAME = GOutText._FILE_NAME + Convert.ToInt16(proc).ToString("00") + ".AP" + monthf;
            }

            // ==  Имя файла  ==================================================
          
            openD = new System.Windows.Forms.SaveFileDialog();
            openD.FileName = GOutText._FILE_NAME;

            // On cancel, no file is written and no status is changed.
            if (openD.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
            {
                openD = null;
            }
            else 
            {
            
                System.IO.FileInfo FileInfo1 = new System.IO.FileInfo(openD.FileName);
                // Only the folder is taken from the dialog; the file always gets the generated
                // name, even if the user typed a different one.
                GOutText._PUTHFILE = FileInfo1.Directory + @"\" + GOutText._FILE_NAME;

                // The file is overwritten and not appended to, and it is written in
                // Encoding.Default, which on .NET Framework is the system ANSI code page.
                System.IO.StreamWriter sw = new System.IO.StreamWriter(GOutText._PUTHFILE, false, System.Text.Encoding.Default);


                // The FK, FROM and TO header lines are written once, in this order, before any
                // records; the FK line carries the executing assembly's version.
                GOutText._FK = "FK|" + "TXAP090101|" + "ГРС_РР|" + Assembly.GetExecutingAssembly().GetName().Version.ToString().Trim() + "||";
                sw.WriteLine(GOutText._FK);
                    GOutText._FROM = "FROM|||1|00" + FStart.GGlava._Code_Glava.Trim() + "|" + FStart.GGlava._FName_Glava.Trim() + "|";
                sw.WriteLine(GOutText._FROM);

                    GOutText._TO = "TO|" + FStart.GGlava._Code_TOFK.Trim() + "|" + FStart.GGlava._SName_TOFK.Trim() + "|1|||";

                sw.WriteLine(GOutText._TO);
                    // Rows with Id_RR of 0 or below are skipped, and the rest are written in the
                    // order given by the NUM_RRR and NUM_RR columns.
                    DataRow[] rows = tblRRR_RR.Select("Id_RR >0", "NUM_RRR,NUM_RR ASC");
                    foreach (DataRow dr in rows)
                    {
                        // Both the RR_INFO row and its register are loaded, so GOutText's writers
                        // and the reorganisation line below read the matching records.
                        GRRINFO._ID_RR = Convert.ToInt32(dr["ID_RR"]);
                        GRRINFO.Select_ID_RR_Info();
                        GlReestr._ID_RRR = Convert.ToInt32(dr["ID_RRR"]);
                        GlReestr.Select_RRR_Info();

                        GOutText._NUM_RRR = dr["NUM_RRR"].ToString().Trim();
                         // The date is parsed with the current culture and written as a two-digit
                         // day, two-digit month and four-digit year, separated by dots.
                         GOutText._DATE_RRR = DateTime.Parse(dr["DATE_RRR"].ToString()).ToString("dd.MM.yyyy",
                        CultureInfo.CreateSpecificCulture("en-US"));

                        GOutText._DATE_ACTIV_RRR = DateTime.Parse(dr["DATE_ACTIV_RRR"].ToString()).ToString("dd.MM.yyyy",
                        CultureInfo.CreateSpecificCulture("en-US"));
                        GOutText.OutFileAP(sw);
                        GOutText.OutFileAPRC(sw);

                        // The APREORG line is written only when the reorganisation code is not
                        // empty. It has seven trimmed fields, each preceded by a bar, and ends
                        // with a bar.
                        if (GRRINFO._REORG_CODE_RBS != "")
                        {
                            GOutText._APREORG = "APREORG|" + GRRINFO._REORG_CODE_RBS.Trim();
                            GOutText._APREORG += "|" + GRRINFO._REORG_NAME_RBS.Trim();
                            GOutText._APREORG += "|" + GRRINFO._REORG_CODE_BP.Trim();
                            GOutText._APREORG += "|" + GRRINFO._REORG_NAME_BP.Trim();
                            GOutText._APREORG += "|" + GRRINFO._REORG_CODE_TOFK.Trim();
                            GOutText._APREORG += "|" + GRRINFO._REORG_NUM_OTR_RR.Trim();
                            GOutText._APREORG += "|" + GRRINFO._REORG_DATE_OTR_RR.Trim();
                            GOutText._APREORG += "|";
                            sw.WriteLine(GOutText._APREORG);
                        }

                        // The RR_INFO row's status is changed only on the send path, and only
                        // after its lines have been written.
                        if (myButton.Name == "btnOuttext")
                        {
                            GRRINFO._ID_STATUS = 3;
                            GRRINFO.RR_Info_Edit();
                        }
                    }
                    // The writer is closed before the register statuses are changed, so the file
                    // is complete first.
                    sw.Close();



                    // Registers are moved to status 3 only on the send path, after all their
                    // RR_INFO rows have been written.
                    foreach (DataRow dr in tblRRR.Rows)
                    {
                        GlReestr._ID_RRR = Convert.ToInt32(dr["ID_RRR"]);
                        GlReestr.Select_RRR_Info();

                        if (myButton.Name == "btnOuttext")
                        {
                            GlReestr._ID_STATUS = 3;
                            GlReestr.Update_RRR_Info();
                        }
                    
                    }

                int index1 = 0;
                index1 = LvIndexMulti;
                MessageBox.Show("Текстовый файл сформирован!", "Внимание!", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);

                FStart.Gds.FillRRR_INFO1(lvRRR);


                this.lvRRR.Focus();
                this.lvRRR.Select();
                if (lvRRR.Items.Count > 0)
                {
                    lvRRR.Items[0].Selected = false;
                    // The saved index is clamped to the new row count, because on the send path
                    // the refill can return fewer rows under an active status filter.
                    lvRRR.Items[Math.Min(index1, lvRRR.Items.Count - 1)].Selected = true;
                }
            }
        }

        /// <summary>
        /// Loads the template from the Rep folder under the startup path and points its first
        /// connection at the application's connection string. Then, for each selected register, it
        /// sets the parameters and shows the report.
        /// </summary>
        private void BtnPrint_Click(object sender, System.EventArgs e)
        {
            // Отчет
            BtnPrint.Enabled = false;


            FastReport.Report Rep1 = new FastReport.Report();
            Rep1.Load(Application.StartupPath + "\\Rep\\REP_RRR.frx");
            Rep1.Dictionary.Connections[0].ConnectionString = FStart.Gds._ConnectStr;  // "Данные" ConnectionString

                foreach (ListViewItem item in lvRRR.SelectedItems)
                {
                    Rep1.SetParameterValue("ID_RRR", Convert.ToInt32(item.SubItems[7].Text));

                    // When the box is checked, Sign_Secret is "2" and the copy number is taken
                    // from the text box; otherwise Sign_Secret is "1" and the copy number is "0".
                    if (checkBox6.Checked)
                    {
                        Rep1.SetParameterValue("Sign_Secret", "2");
                        Rep1.SetParameterValue("NumEkz", tbNumEkz.Text.Trim());
                    }
                    else
                    {
                        Rep1.SetParameterValue("Sign_Secret", "1");
                        Rep1.SetParameterValue("NumEkz", "0");
                    }

                    Rep1.Show();

                    BtnPrint.Enabled = true;
                }
        }

        // ключ сортировки даты dd.MM.yyyy: yyyyMMdd (пустая дата - пустой ключ)
        private static string DateKey(string PDate)
        {
            // The text is split on dots and the parts are joined in reverse order, so keys compare
            // in calendar order only when day and month have two digits. An empty string gives an
            // empty key, which sorts first.
            return string.Concat(PDate.Split('.').Reverse());
        }

        /// <summary>
        /// A single flag, C0, alternates ascending and descending for every column. Clicking column
        /// 2 after a first click on column 0 therefore sorts descending. Columns 2 and 3 sort by
        /// DateKey; the other columns sort by their plain text.
        /// </summary>
        private void lvRRR_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            if (e.Column == 0)
            {
                if (C0 == false)
                {
                    List<ListViewItem> topS = new List<ListViewItem>();
                    topS = lvRRR.Items.Cast<ListViewItem>().OrderBy(srt => srt.Text).ToList();
                    // The same item objects are put back in the new order. They must be removed
                    // first, because a ListView item cannot be added while it already belongs to a
                    // list.
                    lvRRR.Items.Clear();
                    foreach (ListViewItem srt11 in topS)
                    {
                        ListViewItem nItem2 = srt11;
                        lvRRR.Items.Add(nItem2);
                    }

                    C0 = true;
                }
                else
                {
                    List<ListViewItem> topS = new List<ListViewItem>();
                    topS = lvRRR.Items.Cast<ListViewItem>().OrderByDescending(srt => srt.Text).ToList();
                    lvRRR.Items.Clear();
                    foreach (ListViewItem srt11 in topS)
                    {
                        ListViewItem nItem2 = srt11;
                        lvRRR.Items.Add(nItem2);
                    }

                        C0 = false;
                }
            }

            if (e.Column == 1)
            {
                if (C0 == false)
                {
                    List<ListViewItem> topS = new List<ListViewItem>();
                    topS = lvRRR.Items.Cast<ListViewItem>().OrderBy(srt => srt.SubItems[1].Text).ToList();
                    lvRRR.Items.Clear();
                    foreach (ListViewItem srt11 in topS)
                    {
                        ListViewItem nItem2 = srt11;
                        lvRRR.Items.Add(nItem2);
                    }

                    C0 = true;
                }
                else
                {
                    List<ListViewItem> topS = new List<ListViewItem>();
                    topS = lvRRR.Items.Cast<ListViewItem>().OrderByDescending(srt => srt.SubItems[1].Text).ToList();
                    lvRRR.Items.Clear();
                    foreach (ListViewItem srt11 in topS)
                    {
                        ListViewItem nItem2 = srt11;
                        lvRRR.Items.Add(nItem2);
                    }

                    C0 = false;
                }
            }

            if (e.Column == 2)
            {
                if (C0 == false)
                {
                    List<ListViewItem> topS = new List<ListViewItem>();
                    topS = lvRRR.Items.Cast<ListViewItem>().OrderBy(srt => DateKey(srt.SubItems[2].Text)).ToList();
                    lvRRR.Items.Clear();
                    foreach (ListViewItem srt11 in topS)
                    {
                        ListViewItem nItem2 = srt11;
                        lvRRR.Items.Add(nItem2);
                    }

                    C0 = true;
                }
                else
                {
                    List<ListViewItem> topS = new List<ListViewItem>();
                    topS = lvRRR.Items.Cast<ListViewItem>().OrderByDescending(srt => DateKey(srt.SubItems[2].Text)).ToList();
                    lvRRR.Items.Clear();
                    foreach (ListViewItem srt11 in topS)
                    {
                        ListViewItem nItem2 = srt11;
                        lvRRR.Items.Add(nItem2);
                    }

                    C0 = false;
                }
            }
            if (e.Column == 3)
            {
                if (C0 == false)
                {
                    List<ListViewItem> topS = new List<ListViewItem>();
                    topS = lvRRR.Items.Cast<ListViewItem>().OrderBy(srt => DateKey(srt.SubItems[3].Text)).ToList();
                    lvRRR.Items.Clear();
                    foreach (ListViewItem srt11 in topS)
                    {
                        ListViewItem nItem2 = srt11;
                        lvRRR.Items.Add(nItem2);
                    }

                    C0 = true;
                }
                else
                {
                    List<ListViewItem> topS = new List<ListViewItem>();
                    topS = lvRRR.Items.Cast<ListViewItem>().OrderByDescending(srt => DateKey(srt.SubItems[3].Text)).ToList();
                    lvRRR.Items.Clear();
                    foreach (ListViewItem srt11 in topS)
                    {
                        ListViewItem nItem2 = srt11;
                        lvRRR.Items.Add(nItem2);
                    }

                    C0 = false;
                }
            }
            if (e.Column == 4)
            {
                if (C0 == false)
                {
                    List<ListViewItem> topS = new List<ListViewItem>();
                    topS = lvRRR.Items.Cast<ListViewItem>().OrderBy(srt => srt.SubItems[4].Text).ToList();
                    lvRRR.Items.Clear();
                    foreach (ListViewItem srt11 in topS)
                    {
                        ListViewItem nItem2 = srt11;
                        lvRRR.Items.Add(nItem2);
                    }

                    C0 = true;
                }
                else
                {
                    List<ListViewItem> topS = new List<ListViewItem>();
                    topS = lvRRR.Items.Cast<ListViewItem>().OrderByDescending(srt => srt.SubItems[4].Text).ToList();
                    lvRRR.Items.Clear();
                    foreach (ListViewItem srt11 in topS)
                    {
                        ListViewItem nItem2 = srt11;
                        lvRRR.Items.Add(nItem2);
                    }

                    C0 = false;
                }
            }

            if (e.Column == 5)
            {
                if (C0 == false)
                {
                    List<ListViewItem> topS = new List<ListViewItem>();
                    topS = lvRRR.Items.Cast<ListViewItem>().OrderBy(srt => srt.SubItems[5].Text).ToList();
                    lvRRR.Items.Clear();
                    foreach (ListViewItem srt11 in topS)
                    {
                        ListViewItem nItem2 = srt11;
                        lvRRR.Items.Add(nItem2);
                    }

                    C0 = true;
                }
                else
                {
                    List<ListViewItem> topS = new List<ListViewItem>();
                    topS = lvRRR.Items.Cast<ListViewItem>().OrderByDescending(srt => srt.SubItems[5].Text).ToList();
                    lvRRR.Items.Clear();
                    foreach (ListViewItem srt11 in topS)
                    {
                        ListViewItem nItem2 = srt11;
                        lvRRR.Items.Add(nItem2);
                    }

                    C0 = false;
                }
            }
        }
        /// <summary>
        /// False means the next click on any column sorts ascending.
        /// </summary>
        private bool C0 = false;

        /// <summary>
        /// The copy-number box is enabled only while the secrecy box is checked, and printing reads
        /// the box only in that case.
        /// </summary>
        private void checkBox6_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBox6.Checked)
            {
                label3.Enabled = true;
                tbNumEkz.Enabled = true;
            }
            else
            {
                label3.Enabled = false;
                tbNumEkz.Enabled = false;
            }
        }

        /// <summary>
        /// This also runs when BtnCancel_Click calls Close, so both ways of leaving the form
        /// re-enable the same four menu items.
        /// </summary>
        private void RRR01LookRu_FormClosing(object sender, FormClosingEventArgs e)
        {
            FStart.ReadMenuKU.Enabled = true;
            FStart.ReadMenuRR.Enabled = true;
            FStart.ReadMenuRRR.Enabled = true;
            FStart.ReadPuthBaza.Enabled = true;
        }
    }
}
