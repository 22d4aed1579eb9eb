/*
 * Marks the registry drafts selected in the caller's list as formed. On load it reads the current
 * user as the executor and refuses to continue if that user has no phone number. It then fills the
 * chief list through R05Formir.FillRuc. On confirm it checks both dates and writes the dates,
 * chief, executor and status 2 onto each selected row whose status is 1, using one shared ClReestr
 * object. Finally it stores the chosen chief name through R05Formir and closes.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;

namespace RR
{
    /// <summary>
    /// Формирование отмеченных в списке реестров (черновиков): даты, руководитель, исполнитель, статус "Сформировано".
    /// </summary>
    public class RRR04Formir : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox cbRuc;
        private System.Windows.Forms.DateTimePicker dtForm_RRR;
        private System.Windows.Forms.DateTimePicker dtAct_RRR;
        private System.Windows.Forms.Label lbIsp;
        private System.Windows.Forms.Label lbTele;
        private System.Windows.Forms.Button btnForm;
        private System.Windows.Forms.Button btnCancel;

        /// <summary>
        /// Given to R05Formir.FillRuc with cbRuc; later the combo's text is written as the chief's
        /// name and its SelectedValue as the chief's post.
        /// </summary>
        private DataTable dtRuc = new DataTable();
        /// <summary>
        /// The caller's list view: only its selected items are processed, and it is also handed to
        /// R05Formir when the chief is saved.
        /// </summary>
        private ListView Lgr;

        /// <summary>
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public RRR04Formir(ListView Pgr)
        {
            this.Lgr = Pgr;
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
            this.cbRuc = new System.Windows.Forms.ComboBox();
            this.dtForm_RRR = new System.Windows.Forms.DateTimePicker();
            this.dtAct_RRR = new System.Windows.Forms.DateTimePicker();
            this.lbIsp = new System.Windows.Forms.Label();
            this.lbTele = new System.Windows.Forms.Label();
            this.btnForm = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(5, 19);
            this.label1.Name = "label1";
            this.label1.Text = "Ф.И.О. Руководителя";
            // 
            // cbRuc
            // 
            this.cbRuc.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbRuc.FormattingEnabled = true;
            this.cbRuc.Location = new System.Drawing.Point(183, 17);
            this.cbRuc.Name = "cbRuc";
            this.cbRuc.Size = new System.Drawing.Size(160, 21);
            this.cbRuc.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(5, 65);
            this.label2.Name = "label2";
            this.label2.Text = "Дата формирования реестра";
            // 
            // dtForm_RRR
            // 
            this.dtForm_RRR.Checked = false;
            this.dtForm_RRR.Location = new System.Drawing.Point(183, 61);
            this.dtForm_RRR.Name = "dtForm_RRR";
            this.dtForm_RRR.ShowCheckBox = true;
            this.dtForm_RRR.Size = new System.Drawing.Size(160, 20);
            this.dtForm_RRR.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(5, 97);
            this.label3.Name = "label3";
            this.label3.Text = "Дата ввода в действие";
            // 
            // dtAct_RRR
            // 
            this.dtAct_RRR.Checked = false;
            this.dtAct_RRR.Location = new System.Drawing.Point(183, 93);
            this.dtAct_RRR.Name = "dtAct_RRR";
            this.dtAct_RRR.ShowCheckBox = true;
            this.dtAct_RRR.Size = new System.Drawing.Size(160, 20);
            this.dtAct_RRR.TabIndex = 2;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(22, 140);
            this.label4.Name = "label4";
            this.label4.Text = "Ф.И.О. исполнителя";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(220, 140);
            this.label5.Name = "label5";
            this.label5.Text = "Телефон исполнителя ";
            // 
            // lbIsp
            // 
            this.lbIsp.BackColor = System.Drawing.Color.White;
            this.lbIsp.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lbIsp.Location = new System.Drawing.Point(7, 160);
            this.lbIsp.Name = "lbIsp";
            this.lbIsp.Size = new System.Drawing.Size(197, 22);
            this.lbIsp.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lbTele
            // 
            this.lbTele.BackColor = System.Drawing.Color.White;
            this.lbTele.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lbTele.Location = new System.Drawing.Point(226, 160);
            this.lbTele.Name = "lbTele";
            this.lbTele.Size = new System.Drawing.Size(117, 22);
            this.lbTele.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnForm
            // 
            this.btnForm.Location = new System.Drawing.Point(122, 200);
            this.btnForm.Name = "btnForm";
            this.btnForm.Size = new System.Drawing.Size(91, 22);
            this.btnForm.TabIndex = 3;
            this.btnForm.Text = "Сформировать";
            this.btnForm.UseVisualStyleBackColor = true;
            this.btnForm.Click += new System.EventHandler(this.btnForm_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(260, 200);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Выход";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // RRR04Formir
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(357, 236);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cbRuc);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.dtForm_RRR);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.dtAct_RRR);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.lbIsp);
            this.Controls.Add(this.lbTele);
            this.Controls.Add(this.btnForm);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RRR04Formir";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Сформировать реестр";
            this.Load += new System.EventHandler(this.RRR04Formir_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private void RRR04Formir_Load(object sender, EventArgs e)
        {
            // Must run before _Fio and _Num_Phone are read, since those fields are read straight
            // after it.
            FStart.GUser.FindLog();
            this.lbIsp.Text = FStart.GUser._Fio;
            this.lbTele.Text = FStart.GUser._Num_Phone;
            // Trim makes a phone of only spaces count as missing; the form then closes before the
            // chief list is filled.
            if (this.lbTele.Text.Trim().Length == 0)
            {
                MessageBox.Show("В справочнике сотрудников не указан номер телефона исполнителя! Формирование невозможно!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                this.Close();
                return;
            }

            // Руководитель: список сотрудников, последний выбранный - из Nva_rr_Grs
            R05Formir.FillRuc(this.dtRuc, this.cbRuc);
        }

        private void btnForm_Click(object sender, EventArgs e)
        {
            // Both pickers start unchecked with a check box shown, so the user has to tick each
            // one before a date counts as given.
            if (!this.dtForm_RRR.Checked)
            {
                MessageBox.Show("Необходимо указать дату формирования!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            if (!this.dtAct_RRR.Checked)
            {
                MessageBox.Show("Необходимо указать дату ввода в действие!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            // Only the date parts are compared, so two values on the same day with different times
            // pass.
            if (this.dtAct_RRR.Value.Date < this.dtForm_RRR.Value.Date)
            {
                MessageBox.Show("Дата ввода в действие не может быть меньше даты формирования!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            // One shared object is reused for every row; each pass overwrites its id and fields
            // before updating.
            ClReestr rrr = RRR01LookRu.GlReestr;
            foreach (ListViewItem item in this.Lgr.SelectedItems)
            {
                // [6] ID_STATUS, [7] ID_RRR (ClDs.FillRRR_INFO1)
                if (item.SubItems[6].Text != "1")
                    continue;
                // The id has to be set before Select_RRR_Info, which takes no arguments; for
                // selected rows with statuses 1, 2, 1 only the first and third are updated.
                rrr._ID_RRR = Convert.ToInt32(item.SubItems[7].Text);
                rrr.Select_RRR_Info();

                // ToShortDateString follows the current culture, so the stored text uses the
                // machine's date format.
                rrr._DATE_RRR = this.dtForm_RRR.Value.ToShortDateString();
                rrr._DATE_ACTIVE_RRR = this.dtAct_RRR.Value.ToShortDateString();
                rrr._FIO_CHIEF = this.cbRuc.Text;
                rrr._POST_CHIEF = this.cbRuc.SelectedValue.ToString();
                rrr._FIO_EXECUTOR = FStart.GUser._Fio;
                rrr._POST_EXECUTOR = FStart.GUser._Dolg;
                rrr._PHONE_EXECUTOR = FStart.GUser._Num_Phone;
                // A row moved to 2 no longer passes the status check above, so running the form
                // again skips it.
                rrr._ID_STATUS = 2;
                rrr.Update_RRR_Info();
            }

            // Запомнить руководителя, как при формировании РР
            using (R05Formir f = new R05Formir(this.Lgr))
            {
                // Runs even when no selected row had status 1.
                f.EditFieldNva_rr_Grs(this.cbRuc.Text);
            }
            this.Close();
        }
    }
}
