/*
 * Lists expense schedules filtered by status and moves them through the statuses draft (1), formed
 * (2), sent (3), confirmed (4) and annulled (5). Each action reads the record id from subitem 19
 * of a selected row into the static GRRINFO and reloads it with Select_ID_RR_Info. It then does
 * its work and ends with Obnov, which refills the list and reselects a row by position.
 * lvRR_SelectedIndexChanged enables only the buttons valid for every selected status. The check
 * boxes rebuild FStart.Gds._STRFILTER, which every refill uses.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Windows.Forms;

namespace RR
{
    /// <summary>
    /// Список расходных расписаний (RR_INFO): отбор по статусам, загрузка, формирование,
    /// отправка в ФК, подтверждение, аннулирование, отзыв и удаление
    /// </summary>
    public class R01LookRu : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Button BtnLoad;
        private System.Windows.Forms.Button BtnEdit;
        private System.Windows.Forms.Button BtnDelete;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Button btnFormir;
        private System.Windows.Forms.Button btnOuttext;
        private System.Windows.Forms.Button btnPodtver;
        private System.Windows.Forms.Button btnAnulir;
        private System.Windows.Forms.Button btnOtozv;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.CheckBox checkBox2;
        private System.Windows.Forms.CheckBox checkBox3;
        private System.Windows.Forms.CheckBox checkBox4;
        private System.Windows.Forms.CheckBox checkBox5;
        private System.Windows.Forms.Button BtnCancel;
        private System.Windows.Forms.ListView lvRR;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.ColumnHeader columnHeader7;
        private System.Windows.Forms.ColumnHeader columnHeader8;
        private System.Windows.Forms.ColumnHeader columnHeader9;
        private System.Windows.Forms.ColumnHeader columnHeader10;
        private System.Windows.Forms.ColumnHeader columnHeader11;
        private System.Windows.Forms.ColumnHeader columnHeader12;
        private System.Windows.Forms.ColumnHeader columnHeader13;
        private System.Windows.Forms.ColumnHeader columnHeader14;
        private System.Windows.Forms.ColumnHeader columnHeader15;
        private System.Windows.Forms.ColumnHeader columnHeader16;
        private System.Windows.Forms.ColumnHeader columnHeader17;
        private System.Windows.Forms.ColumnHeader columnHeader18;

        /// <summary>
        /// Created anew on each export; only the folder of the chosen path is used.
        /// </summary>
        private System.Windows.Forms.SaveFileDialog openD;
        private System.Windows.Forms.ToolStripStatusLabel Lprg;

        /// <summary>
        /// Shared record buffer: set _ID_RR, call Select_ID_RR_Info, then read or change fields and
        /// save with RR_Info_Edit. It is created in Load and set to null in FormClosing.
        /// </summary>
        public static Cl_RRINFO GRRINFO;
        private ClOutText GOutText;

        /// <summary>
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.BtnLoad = new System.Windows.Forms.Button();
            this.BtnEdit = new System.Windows.Forms.Button();
            this.BtnDelete = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.btnFormir = new System.Windows.Forms.Button();
            this.btnOuttext = new System.Windows.Forms.Button();
            this.btnPodtver = new System.Windows.Forms.Button();
            this.btnAnulir = new System.Windows.Forms.Button();
            this.btnOtozv = new System.Windows.Forms.Button();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.checkBox2 = new System.Windows.Forms.CheckBox();
            this.checkBox3 = new System.Windows.Forms.CheckBox();
            this.checkBox4 = new System.Windows.Forms.CheckBox();
            this.checkBox5 = new System.Windows.Forms.CheckBox();
            this.BtnCancel = new System.Windows.Forms.Button();
            this.lvRR = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader9 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader10 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader11 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader12 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader13 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader14 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader15 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader16 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader17 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader18 = new System.Windows.Forms.ColumnHeader();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.SuspendLayout();
            // 
            // BtnLoad
            // 
            this.BtnLoad.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnLoad.Location = new System.Drawing.Point(14, 19);
            this.BtnLoad.Name = "BtnLoad";
            this.BtnLoad.Size = new System.Drawing.Size(154, 23);
            this.BtnLoad.TabIndex = 4;
            this.BtnLoad.Text = "Загрузить";
            this.BtnLoad.UseVisualStyleBackColor = true;
            this.BtnLoad.Click += new System.EventHandler(this.BtnLoad_Click);
            // 
            // BtnEdit
            // 
            this.BtnEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnEdit.Location = new System.Drawing.Point(14, 46);
            this.BtnEdit.Name = "BtnEdit";
            this.BtnEdit.Size = new System.Drawing.Size(154, 23);
            this.BtnEdit.TabIndex = 5;
            this.BtnEdit.Text = "Просмотр/Редактир-ие";
            this.BtnEdit.UseVisualStyleBackColor = true;
            this.BtnEdit.Click += new System.EventHandler(this.BtnEdit_Click);
            // 
            // BtnDelete
            // 
            this.BtnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnDelete.Location = new System.Drawing.Point(14, 73);
            this.BtnDelete.Name = "BtnDelete";
            this.BtnDelete.Size = new System.Drawing.Size(154, 23);
            this.BtnDelete.TabIndex = 6;
            this.BtnDelete.Text = "Удалить";
            this.BtnDelete.UseVisualStyleBackColor = true;
            this.BtnDelete.Click += new System.EventHandler(this.BtnDelete_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.BtnLoad);
            this.groupBox2.Controls.Add(this.BtnEdit);
            this.groupBox2.Controls.Add(this.BtnDelete);
            this.groupBox2.Location = new System.Drawing.Point(713, 12);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(184, 106);
            this.groupBox2.TabIndex = 11;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Операции";
            // 
            // groupBox3
            // 
            this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox3.Controls.Add(this.btnFormir);
            this.groupBox3.Controls.Add(this.btnOuttext);
            this.groupBox3.Controls.Add(this.btnPodtver);
            this.groupBox3.Controls.Add(this.btnAnulir);
            this.groupBox3.Controls.Add(this.btnOtozv);
            this.groupBox3.Location = new System.Drawing.Point(713, 130);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(184, 158);
            this.groupBox3.TabIndex = 12;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Изменение статуса";
            // 
            // btnFormir
            // 
            this.btnFormir.Location = new System.Drawing.Point(12, 23);
            this.btnFormir.Name = "btnFormir";
            this.btnFormir.Size = new System.Drawing.Size(154, 23);
            this.btnFormir.TabIndex = 11;
            this.btnFormir.Text = "Сформировать";
            this.btnFormir.UseVisualStyleBackColor = true;
            this.btnFormir.Click += new System.EventHandler(this.btnFormir_Click);
            // 
            // btnOuttext
            // 
            this.btnOuttext.Location = new System.Drawing.Point(12, 49);
            this.btnOuttext.Name = "btnOuttext";
            this.btnOuttext.Size = new System.Drawing.Size(154, 23);
            this.btnOuttext.TabIndex = 13;
            this.btnOuttext.Text = "Отправить ФК";
            this.btnOuttext.UseVisualStyleBackColor = true;
            this.btnOuttext.Click += new System.EventHandler(this.btnOuttext_Click);
            // 
            // btnPodtver
            // 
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
            this.btnOtozv.Location = new System.Drawing.Point(12, 127);
            this.btnOtozv.Name = "btnOtozv";
            this.btnOtozv.Size = new System.Drawing.Size(154, 23);
            this.btnOtozv.TabIndex = 17;
            this.btnOtozv.Text = "Отозвать";
            this.btnOtozv.UseVisualStyleBackColor = true;
            this.btnOtozv.Click += new System.EventHandler(this.btnOtozv_Click);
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
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.Location = new System.Drawing.Point(16, 27);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(76, 17);
            this.checkBox1.TabIndex = 0;
            this.checkBox1.Text = "Черновик";
            this.checkBox1.UseVisualStyleBackColor = true;
            this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // checkBox2
            // 
            this.checkBox2.AutoSize = true;
            this.checkBox2.Location = new System.Drawing.Point(16, 46);
            this.checkBox2.Name = "checkBox2";
            this.checkBox2.Size = new System.Drawing.Size(103, 17);
            this.checkBox2.TabIndex = 1;
            this.checkBox2.Text = "Сформировано";
            this.checkBox2.UseVisualStyleBackColor = true;
            this.checkBox2.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // checkBox3
            // 
            this.checkBox3.AutoSize = true;
            this.checkBox3.Location = new System.Drawing.Point(16, 65);
            this.checkBox3.Name = "checkBox3";
            this.checkBox3.Size = new System.Drawing.Size(117, 17);
            this.checkBox3.TabIndex = 2;
            this.checkBox3.Text = "Отправлено в ФК";
            this.checkBox3.UseVisualStyleBackColor = true;
            this.checkBox3.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // checkBox4
            // 
            this.checkBox4.AutoSize = true;
            this.checkBox4.Location = new System.Drawing.Point(16, 83);
            this.checkBox4.Name = "checkBox4";
            this.checkBox4.Size = new System.Drawing.Size(131, 17);
            this.checkBox4.TabIndex = 3;
            this.checkBox4.Text = "Подтверждено в ФК";
            this.checkBox4.UseVisualStyleBackColor = true;
            this.checkBox4.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // checkBox5
            // 
            this.checkBox5.AutoSize = true;
            this.checkBox5.Location = new System.Drawing.Point(16, 103);
            this.checkBox5.Name = "checkBox5";
            this.checkBox5.Size = new System.Drawing.Size(119, 17);
            this.checkBox5.TabIndex = 4;
            this.checkBox5.Text = "Аннулировано ФК";
            this.checkBox5.UseVisualStyleBackColor = true;
            this.checkBox5.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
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
            // lvRR
            // 
            this.lvRR.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvRR.BackColor = System.Drawing.Color.Gainsboro;
            this.lvRR.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader5,
            this.columnHeader6,
            this.columnHeader7,
            this.columnHeader8,
            this.columnHeader9,
            this.columnHeader10,
            this.columnHeader11,
            this.columnHeader12,
            this.columnHeader13,
            this.columnHeader14,
            this.columnHeader15,
            this.columnHeader16,
            this.columnHeader17,
            this.columnHeader18});
            this.lvRR.FullRowSelect = true;
            this.lvRR.GridLines = true;
            this.lvRR.HideSelection = false;
            this.lvRR.Location = new System.Drawing.Point(12, 15);
            this.lvRR.Name = "lvRR";
            this.lvRR.Size = new System.Drawing.Size(695, 527);
            this.lvRR.TabIndex = 315;
            this.lvRR.UseCompatibleStateImageBehavior = false;
            this.lvRR.View = System.Windows.Forms.View.Details;
            this.lvRR.SelectedIndexChanged += new System.EventHandler(this.lvRR_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Номер РР";
            this.columnHeader1.Width = 100;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Номер реестра";
            this.columnHeader2.Width = 60;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Статус";
            this.columnHeader3.Width = 100;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Код БП";
            this.columnHeader4.Width = 60;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "Наименование БП";
            this.columnHeader5.Width = 120;
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "Дата формирования";
            this.columnHeader6.Width = 80;
            // 
            // columnHeader7
            // 
            this.columnHeader7.Text = "Дата ввода в действие";
            this.columnHeader7.Width = 80;
            // 
            // columnHeader8
            // 
            this.columnHeader8.Text = "Дата ввода БА";
            this.columnHeader8.Width = 80;
            // 
            // columnHeader9
            // 
            this.columnHeader9.Text = "Дата ввода ЛБО";
            this.columnHeader9.Width = 80;
            // 
            // columnHeader10
            // 
            this.columnHeader10.Text = "Вид секретности";
            this.columnHeader10.Width = 100;
            // 
            // columnHeader11
            // 
            this.columnHeader11.Text = "Код ТОФК";
            this.columnHeader11.Width = 60;
            // 
            // columnHeader12
            // 
            this.columnHeader12.Text = "Ф.И.О. исполнителя";
            this.columnHeader12.Width = 100;
            // 
            // columnHeader13
            // 
            this.columnHeader13.Text = "БА 1-й год";
            this.columnHeader13.Width = 90;
            // 
            // columnHeader14
            // 
            this.columnHeader14.Text = "БА 2-й год";
            this.columnHeader14.Width = 90;
            // 
            // columnHeader15
            // 
            this.columnHeader15.Text = "БА 3-й год";
            this.columnHeader15.Width = 90;
            // 
            // columnHeader16
            // 
            this.columnHeader16.Text = "ЛБО 1-й год";
            this.columnHeader16.Width = 90;
            // 
            // columnHeader17
            // 
            this.columnHeader17.Text = "ЛБО 2-й год";
            this.columnHeader17.Width = 90;
            // 
            // columnHeader18
            // 
            this.columnHeader18.Text = "ЛБО 3-й год";
            this.columnHeader18.Width = 90;
            // 
            // R01LookRu
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.BtnCancel;
            this.ClientSize = new System.Drawing.Size(908, 554);
            this.Controls.Add(this.lvRR);
            this.Controls.Add(this.BtnCancel);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MinimumSize = new System.Drawing.Size(914, 579);
            this.Name = "R01LookRu";
            this.ShowIcon = false;
            this.Text = "Расходные расписания";
            this.Load += new System.EventHandler(this.R01LookRu_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.R01LookRu_FormClosing);
            this.groupBox2.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        public R01LookRu(System.Windows.Forms.ToolStripStatusLabel Pnaimprog)
        {
            // Kept so that FormClosing can clear the caller's status label.
            Lprg = Pnaimprog;

            InitializeComponent();
        }

        private void R01LookRu_Load(object sender, System.EventArgs e)
        {
            // ГО
            GRRINFO = new Cl_RRINFO();

            // Resets the filter that FillRR_INFO1 reads before the first fill; the check boxes
            // replace it later.
            FStart.Gds._STRFILTER = " ";
            FStart.Gds.FillRR_INFO1(lvRR);
            // Sets the button states for the freshly filled list.
            lvRR_SelectedIndexChanged(this, EventArgs.Empty);
        }

        private void R01LookRu_FormClosing(object sender, FormClosingEventArgs e)
        {
            Lprg.Text = "";
            // ГО
            GRRINFO = null;
            GOutText = null;

            // The main form's menu items are re-enabled here, whatever way the form is closed.
            FStart.ReadMenuKU.Enabled = true;
            FStart.ReadMenuRR.Enabled = true;
            FStart.ReadMenuRRR.Enabled = true;
            FStart.ReadPuthBaza.Enabled = true;
        }

        private void BtnCancel_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Перечитать список и выделить строку с индексом Pindex (или последнюю)
        /// </summary>
        private void Obnov(int Pindex)
        {
            FStart.Gds.FillRR_INFO1(lvRR);

            if (lvRR.Items.Count > 0)
            {
                // Item 0 is cleared in case the refill left it selected, so that only the target
                // row ends up selected.
                lvRR.Items[0].Selected = false;
                // Clamps to the last row: with 10 rows, Pindex 12 or int.MaxValue selects index 9.
                // This keeps the position valid after a delete or when the filtered list has
                // shrunk.
                lvRR.Items[Math.Min(Pindex, lvRR.Items.Count - 1)].Selected = true;
            }
        }

        private void BtnLoad_Click(object sender, System.EventArgs e)
        {
            using (Form f3 = new R06LoadRR())
            {
                f3.ShowDialog();
            }

            // int.MaxValue selects the last row after loading.
            Obnov(int.MaxValue);
        }

        private void BtnEdit_Click(object sender, System.EventArgs e)
        {
            if (lvRR.SelectedItems.Count != 1)
                return;

            int index = lvRR.SelectedItems[0].Index;
            // Subitem 19 holds the record id and subitem 18 the status code; both lie past the 18
            // visible columns.
            GRRINFO._ID_RR = Convert.ToInt32(lvRR.SelectedItems[0].SubItems[19].Text);
            GRRINFO.Select_ID_RR_Info();

            using (Form f3 = new R02EditRu())
            {
                f3.ShowDialog();
            }

            // Reselects the same position after the edit dialog closes.
            Obnov(index);
        }

        private void BtnDelete_Click(object sender, System.EventArgs e)
        {
            if (lvRR.SelectedItems.Count != 1)
                return;

            int index = lvRR.SelectedItems[0].Index;
            GRRINFO._ID_RR = Convert.ToInt32(lvRR.SelectedItems[0].SubItems[19].Text);
            GRRINFO.Select_ID_RR_Info();

            // The status is taken from the reloaded record, not from the list row.
            if (GRRINFO._ID_STATUS != 1)
            {
                MessageBox.Show("Удалить можно только черновик расходного расписания!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            // Документ открыт другим пользователем
            FStart.Gds.LookLockRR();
            // A return code of -1 from LookLockRR ends the delete without asking.
            if (FStart.Gds._Code_return == -1)
                return;

            DialogResult Result = MessageBox.Show("Удалить расходное расписание № " + GRRINFO._NUM_RR + "?", "Внимание!", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            if (Result == DialogResult.Yes)
            {
                // The rows are deleted before the header record.
                GRRINFO.RR_ROW_LBO_BA_delete();
                GRRINFO.RR_Info_delete();

                // The same position now holds the following row, or the last row when the deleted
                // one was last.
                Obnov(index);
            }
        }

        private void btnFormir_Click(object sender, System.EventArgs e)
        {
            if (lvRR.SelectedItems.Count == 0)
                return;

            int index = lvRR.SelectedItems[0].Index;

            // Проверка блокировки отмеченных черновиков
            List<int> lid = new List<int>();
            foreach (ListViewItem item in lvRR.SelectedItems)
            {
                // Only drafts are lock-checked and locked here; other selected rows reach
                // R05Formir without a lock.
                if (item.SubItems[18].Text != "1")
                    continue;

                GRRINFO._ID_RR = Convert.ToInt32(item.SubItems[19].Text);
                FStart.Gds.LookLockRR();
                // Any locked draft aborts the whole action before any lock is taken, so no draft
                // is left locked by a half-finished pass.
                if (FStart.Gds._Code_return == -1)
                    return;

                lid.Add(GRRINFO._ID_RR);
            }

            // Блокировка на время формирования
            foreach (int id in lid)
            {
                GRRINFO._ID_RR = id;
                // Each draft is locked with flag 1 while R05Formir runs and released with flag 0
                // after it closes.
                FStart.Gds.RecordLockRR(1);
            }

            using (Form f3 = new R05Formir(lvRR))
            {
                f3.ShowDialog();
            }

            foreach (int id in lid)
            {
                GRRINFO._ID_RR = id;
                FStart.Gds.RecordLockRR(0);
            }

            Obnov(index);
        }

        private void btnOuttext_Click(object sender, System.EventArgs e)
        {
            if (lvRR.SelectedItems.Count == 0)
                return;

            int index = lvRR.SelectedItems[0].Index;

            // Создание объекта ClOutText
            GOutText = new ClOutText();

            char day = ' ';
            char monthf = ' ';
            string proc = "";

            // Таблица отмеченных сформированных расписаний
            System.Data.DataTable tblRR = new System.Data.DataTable();
            // LoadTbPusto gives the table its columns but no rows.
            GOutText.LoadTbPusto(tblRR);

            foreach (ListViewItem item in lvRR.SelectedItems)
            {
                GRRINFO._ID_RR = Convert.ToInt32(item.SubItems[19].Text);
                GRRINFO.Select_ID_RR_Info();

                // Only records in status 2 are exported; other selected rows are skipped without a
                // message.
                if (GRRINFO._ID_STATUS == 2)
                {
                    System.Data.DataRow dr = tblRR.NewRow();
                    dr["Id_RR"] = GRRINFO._ID_RR;
                    dr["NUM_RR"] = GRRINFO._NUM_RR;
                    dr["Id_Secret"] = GRRINFO._ID_SECRET;
                    tblRR.Rows.Add(dr);
                }
            }

            // Если ни одно расписание не отмечено
            if (tblRR.Rows.Count == 0)
            {
                MessageBox.Show("Внимание!Выгрузка невозможна.Не сформировано ни одной записи!", "Внимание!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                return;
            }

            // Проверка: если расписания имеют разный вид секретности, то ошибка
            DataRow dr1 = tblRR.Rows[0];
            foreach (DataRow dr in tblRR.Rows)
            {
                // Every exported record must have the first record's secrecy id, compared as
                // trimmed text.
                if (dr["Id_Secret"].ToString().Trim() != dr1["Id_Secret"].ToString().Trim())
                {
                    MessageBox.Show("Невозможна одновременная выгрузка расходных расписаний, имеющих разный вид секретности!", "Внимание!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                    return;
                }
            }

            // Формирование имени файла
            GOutText._FILE_NAME = "00";
            // The name is built as "00", then _Code_Glava, the day character, the secrecy part,
            // ".AP" and the month character.
            GOutText._FILE_NAME += FStart.GGlava._Code_Glava;

            GOutText.MyDay(out day);
            GOutText._FILE_NAME += day.ToString();

            GOutText.ProcSecret(dr1["Id_Secret"].ToString().Trim(), out proc);
            GOutText.MyMonth(out monthf);

            // Above 1, the ProcSecret text is appended as it is. Otherwise it is parsed as a
            // number and padded to two digits, so "5" becomes "05".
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

            if (openD.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
            {
                openD = null;
                return;
            }

            System.IO.FileInfo FileInfo1 = new System.IO.FileInfo(openD.FileName);
            // Only the folder of the chosen path is kept; the file is always written under the
            // generated name, whatever name the user typed.
            GOutText._PUTHFILE = FileInfo1.Directory + @"\" + GOutText._FILE_NAME;

            // Overwrites any existing file and writes in the system's default ANSI code page.
            System.IO.StreamWriter sw = new System.IO.StreamWriter(GOutText._PUTHFILE, false, System.Text.Encoding.Default);

            // The header lines FK, FROM and TO are pipe-separated, and FK carries the running
            // assembly's version.
            GOutText._FK = "FK|" + "TXAP090101|" + "ГРС_РР|" + Assembly.GetExecutingAssembly().GetName().Version.ToString().Trim() + "||";
            sw.WriteLine(GOutText._FK);
            GOutText._FROM = "FROM|||1|00" + FStart.GGlava._Code_Glava.Trim() + "|" + FStart.GGlava._FName_Glava.Trim() + "|";
            sw.WriteLine(GOutText._FROM);
            GOutText._TO = "TO|" + FStart.GGlava._Code_TOFK.Trim() + "|" + FStart.GGlava._SName_TOFK.Trim() + "|1|||";
            sw.WriteLine(GOutText._TO);

            foreach (DataRow dr in tblRR.Rows)
            {
                GRRINFO._ID_RR = Convert.ToInt32(dr["ID_RR"]);
                // Reloaded so that GRRINFO holds this record while its lines are written.
                GRRINFO.Select_ID_RR_Info();

                // AP, APRC и строки БА, ЛБО, ОФ
                GOutText.OutFileAP(sw);
                GOutText.OutFileAPRC(sw);

                // The APREORG line is written only when _REORG_CODE_RBS is not empty, and it ends
                // with a trailing pipe.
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

                // Each record is marked sent (3) right after its lines are written, before the
                // file is closed.
                GRRINFO._ID_STATUS = 3;
                GRRINFO.RR_Info_Edit();
            }
            sw.Close();

            MessageBox.Show("Текстовый файл сформирован!", "Внимание!", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);

            Obnov(index);
        }

        /// <summary>
        /// Смена статуса отмеченных расписаний со статусами Pold на Pst
        /// </summary>
        private void Smena(int Pst, string Pmess, params int[] Pold)
        {
            if (lvRR.SelectedItems.Count == 0)
                return;

            int index = lvRR.SelectedItems[0].Index;

            foreach (ListViewItem item in lvRR.SelectedItems)
            {
                GRRINFO._ID_RR = Convert.ToInt32(item.SubItems[19].Text);
                GRRINFO.Select_ID_RR_Info();

                // Records whose current status is not in Pold are skipped, so a mixed selection
                // changes only the eligible ones. The message below is shown even when no record
                // changed.
                if (Array.IndexOf(Pold, GRRINFO._ID_STATUS) < 0)
                    continue;

                GRRINFO._ID_STATUS = Pst;
                // Recalling to draft clears the three activation dates and replaces '/' in the
                // number with '-', so "12/3" becomes "12-3".
                if (Pst == 1)
                {
                    GRRINFO._DATE_ACTIVE_RR = "";
                    GRRINFO._DATE_ACTIVE_BA = "";
                    GRRINFO._DATE_ACTIVE_LBO = "";

                    GRRINFO._NUM_RR = GRRINFO._NUM_RR.Replace('/', '-');
                }

                GRRINFO.RR_Info_Edit();
            }

            MessageBox.Show(Pmess, "Внимание!", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);

            Obnov(index);
        }

        private void btnPodtver_Click(object sender, System.EventArgs e)
        {
            // Sent (3) or annulled (5) become confirmed (4).
            Smena(4, "Подтверждение расходных расписаний завершено!", 3, 5);
        }

        private void btnAnulir_Click(object sender, System.EventArgs e)
        {
            // Sent (3) or confirmed (4) become annulled (5).
            Smena(5, "Аннулирование расходных расписаний завершено!", 3, 4);
        }

        private void btnOtozv_Click(object sender, System.EventArgs e)
        {
            // Any non-draft status goes back to draft (1).
            Smena(1, "Отзыв расходных расписаний завершен!", 2, 3, 4, 5);
        }

        private void lvRR_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Edit and delete need exactly one selected row; the status actions need at least one.
            BtnEdit.Enabled = lvRR.SelectedItems.Count == 1;
            BtnDelete.Enabled = lvRR.SelectedItems.Count == 1;
            btnFormir.Enabled = lvRR.SelectedItems.Count > 0;
            btnOuttext.Enabled = lvRR.SelectedItems.Count > 0;
            btnPodtver.Enabled = lvRR.SelectedItems.Count > 0;
            btnAnulir.Enabled = lvRR.SelectedItems.Count > 0;
            btnOtozv.Enabled = lvRR.SelectedItems.Count > 0;

            // Each selected status only turns buttons off, so a mixed selection keeps just the
            // actions allowed for all of them. A draft plus a sent row leaves every button off,
            // and Edit is off too because two rows are selected.
            foreach (ListViewItem item in lvRR.SelectedItems)
            {
                // The buttons left on match Smena's source lists. Formed keeps send and recall;
                // sent keeps confirm, annul and recall; confirmed keeps annul and recall; annulled
                // keeps confirm and recall.
                switch (item.SubItems[18].Text)
                {
                    case "1":
                        btnOuttext.Enabled = false;
                        btnPodtver.Enabled = false;
                        btnAnulir.Enabled = false;
                        btnOtozv.Enabled = false;
                        break;

                    case "2":
                        BtnDelete.Enabled = false;
                        btnFormir.Enabled = false;
                        btnPodtver.Enabled = false;
                        btnAnulir.Enabled = false;
                        break;

                    case "3":
                        BtnDelete.Enabled = false;
                        btnFormir.Enabled = false;
                        btnOuttext.Enabled = false;
                        break;

                    case "4":
                        BtnDelete.Enabled = false;
                        btnFormir.Enabled = false;
                        btnOuttext.Enabled = false;
                        btnPodtver.Enabled = false;
                        break;

                    case "5":
                        BtnDelete.Enabled = false;
                        btnFormir.Enabled = false;
                        btnOuttext.Enabled = false;
                        btnAnulir.Enabled = false;
                        break;
                }
            }
        }

        private void checkBox1_CheckedChanged(object sender, System.EventArgs e)
        {
            // All five boxes share this handler, and box i+1 stands for status i+1.
            CheckBox[] lch = { checkBox1, checkBox2, checkBox3, checkBox4, checkBox5 };

            FStart.Gds._STRFILTER = "";
            for (int i = 0; i < lch.Length; i++)
            {
                if (lch[i].Checked)
                    FStart.Gds._STRFILTER += " OR ( RR_INFO.ID_Status =" + (i + 1) + " ) ";
            }

            if (FStart.Gds._STRFILTER.Length > 0)
                FStart.Gds._STRFILTER = " Where (" + FStart.Gds._STRFILTER.Substring(3) + ")";

            FStart.Gds.FillRR_INFO1(lvRR);
            // Button states are recomputed for whatever selection the refill leaves.
            lvRR_SelectedIndexChanged(this, EventArgs.Empty);
        }
    }
}
