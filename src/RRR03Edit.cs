/*
 * Views or edits the register held in RRR01LookRu.GlReestr. Load fills the secrecy list and header
 * fields from that object, and only status 1 unlocks editing. FillRR lists the register's own РР
 * and, when editable, the formed unassigned ones of the selected secrecy, checking those already
 * in the register. Saving requires at least one checked row and one secrecy for all of them,
 * writes the header with Update_RRR_Info, then moves each changed row into or out of the register
 * through RRR01LookRu.GRRINFO and closes with DialogResult.OK.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;

namespace RR
{
    /// <summary>
    /// Просмотр/редактирование реестра расходных расписаний (RRR01LookRu.GlReestr):
    /// для черновика можно изменить реквизиты реестра и состав его РР, в других статусах - только просмотр.
    /// </summary>
    public class RRR03Edit : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.ComboBox cbSecret;
        private System.Windows.Forms.DateTimePicker dtRRR;
        private System.Windows.Forms.Label lbActiv;
        private System.Windows.Forms.TextBox tbFio;
        private System.Windows.Forms.TextBox tbPost;
        private System.Windows.Forms.TextBox tbPhone;
        private System.Windows.Forms.Label lbRuc;
        private System.Windows.Forms.ListView lvRR;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnCancel;

        private DataTable TbSecret = new DataTable();

        /// <summary>
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public RRR03Edit()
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

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.cbSecret = new System.Windows.Forms.ComboBox();
            this.dtRRR = new System.Windows.Forms.DateTimePicker();
            this.lbActiv = new System.Windows.Forms.Label();
            this.tbFio = new System.Windows.Forms.TextBox();
            this.tbPost = new System.Windows.Forms.TextBox();
            this.tbPhone = new System.Windows.Forms.TextBox();
            this.lbRuc = new System.Windows.Forms.Label();
            this.lvRR = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Text = "Вид секретности";
            // 
            // cbSecret
            // 
            this.cbSecret.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSecret.Location = new System.Drawing.Point(150, 12);
            this.cbSecret.Name = "cbSecret";
            this.cbSecret.Size = new System.Drawing.Size(220, 21);
            this.cbSecret.TabIndex = 0;
            this.cbSecret.SelectionChangeCommitted += new System.EventHandler(this.cbSecret_SelectionChangeCommitted);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 43);
            this.label2.Name = "label2";
            this.label2.Text = "Дата реестра";
            // 
            // dtRRR
            // 
            this.dtRRR.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtRRR.Location = new System.Drawing.Point(150, 40);
            this.dtRRR.Name = "dtRRR";
            this.dtRRR.Size = new System.Drawing.Size(120, 20);
            this.dtRRR.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(290, 43);
            this.label3.Name = "label3";
            this.label3.Text = "Дата ввода в действие";
            // 
            // lbActiv
            // 
            this.lbActiv.BackColor = System.Drawing.Color.White;
            this.lbActiv.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lbActiv.Location = new System.Drawing.Point(428, 40);
            this.lbActiv.Name = "lbActiv";
            this.lbActiv.Size = new System.Drawing.Size(100, 20);
            this.lbActiv.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 71);
            this.label4.Name = "label4";
            this.label4.Text = "Ф.И.О. исполнителя";
            // 
            // tbFio
            // 
            this.tbFio.Location = new System.Drawing.Point(150, 68);
            this.tbFio.Name = "tbFio";
            this.tbFio.Size = new System.Drawing.Size(220, 20);
            this.tbFio.TabIndex = 2;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 97);
            this.label5.Name = "label5";
            this.label5.Text = "Должность исполнителя";
            // 
            // tbPost
            // 
            this.tbPost.Location = new System.Drawing.Point(150, 94);
            this.tbPost.Name = "tbPost";
            this.tbPost.Size = new System.Drawing.Size(220, 20);
            this.tbPost.TabIndex = 3;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(380, 71);
            this.label6.Name = "label6";
            this.label6.Text = "Телефон";
            // 
            // tbPhone
            // 
            this.tbPhone.Location = new System.Drawing.Point(440, 68);
            this.tbPhone.Name = "tbPhone";
            this.tbPhone.Size = new System.Drawing.Size(158, 20);
            this.tbPhone.TabIndex = 4;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(12, 123);
            this.label7.Name = "label7";
            this.label7.Text = "Руководитель";
            // 
            // lbRuc
            // 
            this.lbRuc.BackColor = System.Drawing.Color.White;
            this.lbRuc.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lbRuc.Location = new System.Drawing.Point(150, 120);
            this.lbRuc.Name = "lbRuc";
            this.lbRuc.Size = new System.Drawing.Size(448, 20);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(12, 150);
            this.label8.Name = "label8";
            this.label8.Text = "Расходные расписания реестра";
            // 
            // lvRR
            // 
            this.lvRR.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader5,
            this.columnHeader6});
            this.lvRR.FullRowSelect = true;
            this.lvRR.GridLines = true;
            this.lvRR.Location = new System.Drawing.Point(12, 168);
            this.lvRR.Name = "lvRR";
            this.lvRR.Size = new System.Drawing.Size(586, 200);
            this.lvRR.TabIndex = 5;
            this.lvRR.UseCompatibleStateImageBehavior = false;
            this.lvRR.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Номер РР";
            this.columnHeader1.Width = 120;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Номер реестра";
            this.columnHeader2.Width = 90;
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
            this.columnHeader6.Text = "Дата РР";
            this.columnHeader6.Width = 80;
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(412, 380);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(90, 23);
            this.btnSave.TabIndex = 6;
            this.btnSave.Text = "Сохранить";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(508, 380);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 23);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "Выход";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // RRR03Edit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(610, 415);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cbSecret);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.dtRRR);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.lbActiv);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.tbFio);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.tbPost);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.tbPhone);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.lbRuc);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.lvRR);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RRR03Edit";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Реестр расходных расписаний";
            this.Load += new System.EventHandler(this.RRR03Edit_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private void RRR03Edit_Load(object sender, EventArgs e)
        {
            ClReestr rrr = RRR01LookRu.GlReestr;
            this.Text = "Реестр расходных расписаний № " + rrr._NUM_RRR;

            string spr = " SELECT Name_secret,ID_secret FROM spr_secrecy ";
            spr = spr + " Order by ID_secret ";
            using (OleDbDataAdapter cmd4 = new OleDbDataAdapter(spr, FStart.Gds._OleCon2007))
            {
                cmd4.Fill(TbSecret);
                cbSecret.DataSource = TbSecret;
                cbSecret.DisplayMember = "Name_secret";
                cbSecret.ValueMember = "ID_secret";
            }
            // Selects the register's own secrecy in the freshly bound list.
            cbSecret.SelectedValue = Convert.ToInt32(rrr._ID_SECRET);

            // Empty date strings are skipped so Convert.ToDateTime is not called on them; dtRRR
            // then keeps its default value and lbActiv stays blank.
            if (rrr._DATE_RRR != "")
                dtRRR.Value = Convert.ToDateTime(rrr._DATE_RRR);
            if (rrr._DATE_ACTIVE_RRR != "")
                lbActiv.Text = Convert.ToDateTime(rrr._DATE_ACTIVE_RRR).ToString("dd.MM.yyyy");
            tbFio.Text = rrr._FIO_EXECUTOR;
            tbPost.Text = rrr._POST_EXECUTOR;
            tbPhone.Text = rrr._PHONE_EXECUTOR;
            // Trim drops the joining space when either part is empty, e.g. an empty name with post
            // "X" shows "X".
            lbRuc.Text = (rrr._FIO_CHIEF + " " + rrr._POST_CHIEF).Trim();

            // Изменять можно только черновик
            bool edit = rrr._ID_STATUS == 1;
            cbSecret.Enabled = edit;
            dtRRR.Enabled = edit;
            tbFio.ReadOnly = !edit;
            tbPost.ReadOnly = !edit;
            tbPhone.ReadOnly = !edit;
            // CheckBoxes also serves as the edit flag that FillRR reads, so it must be set before
            // FillRR runs.
            lvRR.CheckBoxes = edit;
            btnSave.Enabled = edit;
            FillRR();
        }

        private void cbSecret_SelectionChangeCommitted(object sender, EventArgs e)
        {
            FillRR();
        }

        /// <summary>
        /// РР реестра (отмечены), для черновика еще и сформированные РР выбранного вида секретности, не включенные в реестры
        /// </summary>
        private void FillRR()
        {
            string filter = FStart.Gds._STRFILTER;
            FStart.Gds._STRFILTER = " Where RR_INFO.ID_RRR = " + RRR01LookRu.GlReestr._ID_RRR;
            // For drafts the filter gets an or-clause; e.g. register id 5 and secrecy 2 give
            // "Where RR_INFO.ID_RRR = 5 or (RR_INFO.ID_STATUS = 2 and (...) and RR_INFO.ID_SECRET
            // = 2)", listing both the register's own РР and free formed ones.
            if (lvRR.CheckBoxes)
                FStart.Gds._STRFILTER += " or (RR_INFO.ID_STATUS = 2 and (RR_INFO.ID_RRR is null or RR_INFO.ID_RRR = 0) and RR_INFO.ID_SECRET = " + Convert.ToInt16(cbSecret.SelectedValue) + ")";
            FStart.Gds.FillRR_INFO1(lvRR);
            FStart.Gds._STRFILTER = filter;

            // Rows whose subitem 1 equals the register number start checked; the unassigned extras
            // start unchecked.
            foreach (ListViewItem item in lvRR.Items)
                item.Checked = item.SubItems[1].Text.Trim() == RRR01LookRu.GlReestr._NUM_RRR;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            if (lvRR.CheckedItems.Count == 0)
            {
                MessageBox.Show("Не отмечено ни одного расходного расписания!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            // Subitem 9 of each checked row must equal the combo's displayed secrecy name. After a
            // secrecy switch the register's own rows are reloaded still checked, so any whose
            // subitem 9 differs block saving until unchecked.
            foreach (ListViewItem item in lvRR.CheckedItems)
            {
                if (item.SubItems[9].Text != cbSecret.Text)
                {
                    MessageBox.Show("Реестр может содержать только расходные расписания одного вида секретности!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
            }

            ClReestr rrr = RRR01LookRu.GlReestr;
            rrr._ID_SECRET = Convert.ToInt16(cbSecret.SelectedValue);
            rrr._DATE_RRR = dtRRR.Value.ToShortDateString();
            rrr._FIO_EXECUTOR = tbFio.Text.Trim();
            rrr._POST_EXECUTOR = tbPost.Text.Trim();
            rrr._PHONE_EXECUTOR = tbPhone.Text.Trim();
            rrr.Update_RRR_Info();

            // Включить отмеченные РР в реестр, исключить снятые
            foreach (ListViewItem item in lvRR.Items)
            {
                // Only rows whose check state differs from their current membership are written:
                // checked but not in this register gets _ID_RRR, unchecked but in it gets 0, all
                // others are skipped. The header is already saved by then, even if no row changes.
                if (item.Checked == (item.SubItems[1].Text.Trim() == rrr._NUM_RRR))
                    continue;
                // Each РР is reloaded by its id from subitem 19 before its register id is changed
                // and saved.
                RRR01LookRu.GRRINFO._ID_RR = Convert.ToInt32(item.SubItems[19].Text);
                RRR01LookRu.GRRINFO.Select_ID_RR_Info();
                RRR01LookRu.GRRINFO._ID_RRR = item.Checked ? rrr._ID_RRR : 0;
                RRR01LookRu.GRRINFO.RR_Info_Edit();
            }

            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
