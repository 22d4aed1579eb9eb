/*
 * Lets the user pick the signers of a certificate from users joined with their posts, and returns
 * them as a SpravkaConform_PodLica in Tag. FormLoad queries the users, binds both combo boxes and
 * blocks in ShowDialog. cb_SelectedIndexChanged mirrors each chosen person's post into the label
 * below that box, and btnOk_Click validates the choice and builds the result. Cancel leaves Tag
 * null.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;

namespace RR
{
    /// <summary>
    /// Согласование справки: выбор подписантов. Результат - SpravkaConform_PodLica в Tag, при отказе Tag = null
    /// </summary>
    public class Frm_SpravkaConform : System.Windows.Forms.Form
    {
        private Label label1;
        private ComboBox cbMainChief;
        private Label lblPostMainChief;
        private Label label2;
        private ComboBox cbChief;
        private Label lblPostChief;
        private Button btnOk;
        private Button btnCancel;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public Frm_SpravkaConform()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.cbMainChief = new System.Windows.Forms.ComboBox();
            this.lblPostMainChief = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.cbChief = new System.Windows.Forms.ComboBox();
            this.lblPostChief = new System.Windows.Forms.Label();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Text = "Руководитель учреждения";
            // 
            // cbMainChief
            // 
            this.cbMainChief.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMainChief.Location = new System.Drawing.Point(190, 12);
            this.cbMainChief.Name = "cbMainChief";
            this.cbMainChief.Size = new System.Drawing.Size(220, 21);
            this.cbMainChief.TabIndex = 0;
            this.cbMainChief.SelectedIndexChanged += new System.EventHandler(this.cb_SelectedIndexChanged);
            // 
            // lblPostMainChief
            // 
            this.lblPostMainChief.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblPostMainChief.Location = new System.Drawing.Point(190, 38);
            this.lblPostMainChief.Name = "lblPostMainChief";
            this.lblPostMainChief.Size = new System.Drawing.Size(220, 20);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 73);
            this.label2.Name = "label2";
            this.label2.Text = "Руководитель подразделения";
            // 
            // cbChief
            // 
            this.cbChief.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbChief.Location = new System.Drawing.Point(190, 70);
            this.cbChief.Name = "cbChief";
            this.cbChief.Size = new System.Drawing.Size(220, 21);
            this.cbChief.TabIndex = 1;
            this.cbChief.SelectedIndexChanged += new System.EventHandler(this.cb_SelectedIndexChanged);
            // 
            // lblPostChief
            // 
            this.lblPostChief.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblPostChief.Location = new System.Drawing.Point(190, 96);
            this.lblPostChief.Name = "lblPostChief";
            this.lblPostChief.Size = new System.Drawing.Size(220, 20);
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(214, 132);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(95, 26);
            this.btnOk.TabIndex = 2;
            this.btnOk.Text = "Согласовать";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(315, 132);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(95, 26);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Отмена";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // Frm_SpravkaConform
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(424, 170);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cbMainChief);
            this.Controls.Add(this.lblPostMainChief);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cbChief);
            this.Controls.Add(this.lblPostChief);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Frm_SpravkaConform";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Согласование";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        /// <summary>
        /// Выбор подписантов справки
        /// </summary>
        /// <param name="_chief">true - нужен и руководитель подразделения (справка № 5)</param>
        public void FormLoad(bool _chief)
        {
            // Cleared first so that a cancelled dialog returns null rather than an earlier result.
            Tag = null;
            DataTable _dt = new DataTable();
            string SQL = " SELECT A.Fio, B.Name_Post FROM spr_user A, Spr_post B Where A.Id_post = B.Id_post Order by A.Fio ";
            using (OleDbDataAdapter da = new OleDbDataAdapter(SQL, FStart.Gds._OleCon2007))
            {
                da.Fill(_dt);
            }
            cbMainChief.DisplayMember = "Fio";
            // The post name is the value member, so SelectedValue yields the post that is shown in
            // the label and stored in the result.
            cbMainChief.ValueMember = "Name_Post";
            cbMainChief.DataSource = _dt;
            cbChief.DisplayMember = "Fio";
            cbChief.ValueMember = "Name_Post";
            // The second box is bound to a copy because two controls bound to the same table share
            // one position in the form's BindingContext, and choosing one signer would then move
            // the other.
            cbChief.DataSource = _dt.Copy();
            // When the unit head is not needed, the second box is disabled but still filled.
            // btnOk_Click then skips its check and returns empty strings for it.
            label2.Enabled = _chief;
            cbChief.Enabled = _chief;
            lblPostChief.Enabled = _chief;
            ShowDialog();
        }

        /// <summary>
        /// Показ должности выбранного руководителя
        /// </summary>
        private void cb_SelectedIndexChanged(object sender, EventArgs e)
        {
            lblPostMainChief.Text = Convert.ToString(cbMainChief.SelectedValue);
            lblPostChief.Text = Convert.ToString(cbChief.SelectedValue);
        }

        /// <summary>
        /// Согласование
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            // An empty user table leaves SelectedIndex at -1, so this warning also appears when no
            // users exist.
            if (cbMainChief.SelectedIndex == -1 || (cbChief.Enabled && cbChief.SelectedIndex == -1))
            {
                MessageBox.Show("Не выбраны подписанты справки!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            SpravkaConform_PodLica _pl = new SpravkaConform_PodLica();
            _pl.FIO_MAIN_CHIEF = cbMainChief.Text;
            _pl.POST_MAIN_CHIEF = Convert.ToString(cbMainChief.SelectedValue);
            _pl.FIO_CHIEF = cbChief.Enabled ? cbChief.Text : "";
            _pl.POST_CHIEF = cbChief.Enabled ? Convert.ToString(cbChief.SelectedValue) : "";
            Tag = _pl;
            DialogResult = DialogResult.OK;
        }
    }
}
