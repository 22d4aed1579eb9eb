/*
 * Lets the user set the special directive code and name of the current cash notice, either typed
 * or picked from pairs already stored in KU_INFO. Load prefills the boxes from U02LookKu.GKUINFO.
 * The select button writes the trimmed code, the name and a notice kind from VidKu back into that
 * object and closes with OK. Cancel closes without writing anything, and the form needs GKUINFO to
 * be non-null.
 */
using System;
using System.Windows.Forms;
using System.Data.OleDb;

namespace RR
{
    /// <summary>
    /// Специальное указание кассового уведомления: код и наименование вводятся или берутся
    /// из уже использованных в KU_INFO; результат передается только через U02LookKu.GKUINFO
    /// </summary>
    public class U04SpecUkaz : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbCode;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbName;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ListView lvSpec;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.Button BtnOk;
        private System.Windows.Forms.Button BtnCancel;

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
            this.label1 = new System.Windows.Forms.Label();
            this.tbCode = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbName = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.lvSpec = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.BtnOk = new System.Windows.Forms.Button();
            this.BtnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(26, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Код";
            // 
            // tbCode
            // 
            this.tbCode.Location = new System.Drawing.Point(110, 12);
            this.tbCode.MaxLength = 50;
            this.tbCode.Name = "tbCode";
            this.tbCode.Size = new System.Drawing.Size(150, 20);
            this.tbCode.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 41);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(83, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Наименование";
            // 
            // tbName
            // 
            this.tbName.Location = new System.Drawing.Point(110, 38);
            this.tbName.Multiline = true;
            this.tbName.Name = "tbName";
            this.tbName.Size = new System.Drawing.Size(400, 46);
            this.tbName.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 94);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(250, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Указания, ранее использованные в уведомлениях";
            // 
            // lvSpec
            // 
            this.lvSpec.BackColor = System.Drawing.Color.Gainsboro;
            this.lvSpec.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.lvSpec.FullRowSelect = true;
            this.lvSpec.GridLines = true;
            this.lvSpec.HideSelection = false;
            this.lvSpec.Location = new System.Drawing.Point(12, 112);
            this.lvSpec.MultiSelect = false;
            this.lvSpec.Name = "lvSpec";
            this.lvSpec.Size = new System.Drawing.Size(498, 140);
            this.lvSpec.TabIndex = 5;
            this.lvSpec.UseCompatibleStateImageBehavior = false;
            this.lvSpec.View = System.Windows.Forms.View.Details;
            this.lvSpec.SelectedIndexChanged += new System.EventHandler(this.lvSpec_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Код";
            this.columnHeader1.Width = 100;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Наименование";
            this.columnHeader2.Width = 390;
            // 
            // BtnOk
            // 
            this.BtnOk.Location = new System.Drawing.Point(310, 262);
            this.BtnOk.Name = "BtnOk";
            this.BtnOk.Size = new System.Drawing.Size(97, 23);
            this.BtnOk.TabIndex = 6;
            this.BtnOk.Text = "Выбрать";
            this.BtnOk.UseVisualStyleBackColor = true;
            this.BtnOk.Click += new System.EventHandler(this.BtnOk_Click);
            // 
            // BtnCancel
            // 
            this.BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.BtnCancel.Location = new System.Drawing.Point(413, 262);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.Size = new System.Drawing.Size(97, 23);
            this.BtnCancel.TabIndex = 7;
            this.BtnCancel.Text = "Отмена";
            this.BtnCancel.UseVisualStyleBackColor = true;
            // 
            // U04SpecUkaz
            // 
            this.AcceptButton = this.BtnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.BtnCancel;
            this.ClientSize = new System.Drawing.Size(522, 297);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tbCode);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.tbName);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.lvSpec);
            this.Controls.Add(this.BtnOk);
            this.Controls.Add(this.BtnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "U04SpecUkaz";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Специальное указание";
            this.Load += new System.EventHandler(this.U04SpecUkaz_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        public U04SpecUkaz()
        {
            InitializeComponent();
        }

        private void U04SpecUkaz_Load(object sender, System.EventArgs e)
        {
            // Указания, уже использованные в уведомлениях
            string lsql = " SELECT DISTINCT CODE_SPEC_DIRECTIVE, NAME_SPEC_DIRECTIVE FROM KU_INFO ";
            // Blank or space-only codes are left out; DISTINCT covers both columns, so one code
            // stored with two names gives two rows.
            lsql += " WHERE Trim(CODE_SPEC_DIRECTIVE) <> '' ";
            lsql += " ORDER BY CODE_SPEC_DIRECTIVE ";

            using (OleDbCommand lcom = new OleDbCommand(lsql, FStart.Gds._OleCon2007))
            {
                // ExecuteReader needs FStart.Gds._OleCon2007 to be open already; this form does
                // not open it.
                OleDbDataReader Lrd = lcom.ExecuteReader();
                while (Lrd.Read())
                {
                    lvSpec.Items.Add(new ListViewItem(new String[] { Lrd["CODE_SPEC_DIRECTIVE"].ToString(), Lrd["NAME_SPEC_DIRECTIVE"].ToString() }));
                }
                Lrd.Close();
            }

            // The boxes are prefilled after the list is filled, so the current values show until
            // the user picks a row.
            tbCode.Text = U02LookKu.GKUINFO._CODE_SPEC_DIRECTIVE.Trim();
            tbName.Text = U02LookKu.GKUINFO._NAME_SPEC_DIRECTIVE.Trim();
        }

        private void lvSpec_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // A selection only copies into the boxes; clearing the selection leaves what was
            // typed.
            foreach (ListViewItem item in lvSpec.SelectedItems)
            {
                tbCode.Text = item.SubItems[0].Text;
                tbName.Text = item.SubItems[1].Text;
            }
        }

        private void BtnOk_Click(object sender, System.EventArgs e)
        {
            // A -1 in _Code_return stops here, leaving the dialog open and GKUINFO's code and name
            // unchanged.
            U02LookKu.GKUINFO.ProvText("Не заполнено поле 'Код'", tbCode, out U02LookKu.GKUINFO._Code_return);
            if (U02LookKu.GKUINFO._Code_return == -1) return;

            U02LookKu.GKUINFO.ProvText("Не заполнено поле 'Наименование'", tbName, out U02LookKu.GKUINFO._Code_return);
            if (U02LookKu.GKUINFO._Code_return == -1) return;

            U02LookKu.GKUINFO._CODE_SPEC_DIRECTIVE = tbCode.Text.Trim();
            U02LookKu.GKUINFO._NAME_SPEC_DIRECTIVE = tbName.Text.Trim();
            // The kind is derived from the trimmed code just stored, so it matches the saved code.
            U02LookKu.GKUINFO._ID_VID_KU = VidKu(U02LookKu.GKUINFO._CODE_SPEC_DIRECTIVE);

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Вид КУ по коду специального указания. Тип РР выводится из кода указания так же,
        /// как при загрузке РР (R06LoadRR); вид КУ сопоставлен типу РР так,
        /// как их сочетают проверки РР по КУ (Cl_RRINFO.TestKUBa, TestKULbo): тип 04 - вид 3,
        /// типы 01 и 03 - виды 0, 1, 2 (берется 0); тип 05 проверки не отбирают
        /// </summary>
        private static int VidKu(string PCode)
        {
            // Later checks override earlier ones, so their order decides overlaps: "0103" becomes
            // 01, then 04, and gives 3; "0305" ends as 05 and gives 0; a code with none of the
            // three stays 03.
            string LType = "03";
            if (PCode.IndexOf("01") != -1) LType = "01";
            if (PCode.IndexOf("03") != -1) LType = "04";
            if (PCode.IndexOf("05") != -1) LType = "05";

            // Only type 04, meaning a code that contains "03" but not "05", yields kind 3; every
            // other code yields 0.
            if (LType == "04") return 3;
            return 0;
        }
    }
}
