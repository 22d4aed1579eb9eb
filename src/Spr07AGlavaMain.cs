/*
 * Lists the active heads from KLK_GLAVA and writes the one the user picks as a new SPR_GLAVA_MAIN
 * row. Only the code and the load date are taken from input; the other columns get fixed values.
 * The button and a double-click on the list run the same handler. That handler reloads
 * FStart.GGlava after the insert and closes with OK, while Выход closes with Cancel.
 */
using System;
using System.Data.OleDb;
using System.Windows.Forms;

namespace RR
{
    /// <summary>
    /// Выбор главы учреждения из классификатора глав (KLK_GLAVA) и запись единственной строки SPR_GLAVA_MAIN.
    /// Открывается из Spr01LoadSpr, когда SPR_GLAVA_MAIN пуст.
    /// </summary>
    public class Spr07AGlavaMain : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Single selection, so SelectedItems[0] in the handler is the only picked row.
        /// </summary>
        private System.Windows.Forms.ListView LvGlava;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.Button btnSelect;
        private System.Windows.Forms.Button btnClose;
        private System.ComponentModel.IContainer components = null;

        public Spr07AGlavaMain()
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

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.LvGlava = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.btnSelect = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(200, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Выберите главу учреждения";
            // 
            // LvGlava
            // 
            this.LvGlava.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
            this.LvGlava.FullRowSelect = true;
            this.LvGlava.GridLines = true;
            this.LvGlava.HideSelection = false;
            this.LvGlava.Location = new System.Drawing.Point(12, 30);
            this.LvGlava.MultiSelect = false;
            this.LvGlava.Name = "LvGlava";
            this.LvGlava.Size = new System.Drawing.Size(660, 300);
            this.LvGlava.TabIndex = 1;
            this.LvGlava.UseCompatibleStateImageBehavior = false;
            this.LvGlava.View = System.Windows.Forms.View.Details;
            this.LvGlava.DoubleClick += new System.EventHandler(this.btnSelect_Click);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Код главы";
            this.columnHeader1.Width = 80;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Полное наименование главы";
            this.columnHeader2.Width = 400;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Краткое наименование";
            this.columnHeader3.Width = 150;
            // 
            // btnSelect
            // 
            this.btnSelect.Location = new System.Drawing.Point(516, 340);
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.Size = new System.Drawing.Size(75, 23);
            this.btnSelect.TabIndex = 2;
            this.btnSelect.Text = "Выбрать";
            this.btnSelect.UseVisualStyleBackColor = true;
            this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(597, 340);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 3;
            this.btnClose.Text = "Выход";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // Spr07AGlavaMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(684, 375);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnSelect);
            this.Controls.Add(this.LvGlava);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Spr07AGlavaMain";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Глава учреждения";
            this.Load += new System.EventHandler(this.Spr07AGlavaMain_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Действующие главы классификатора
        /// </summary>
        private void Spr07AGlavaMain_Load(object sender, EventArgs e)
        {
            // Only rows marked 'W' in SIGN_DELETE are listed, in code order.
            string str = " Select CODE_GLAVA, F_NAME_GLAVA, S_NAME_GLAVA From KLK_GLAVA ";
            str += " Where SIGN_DELETE = 'W' Order by CODE_GLAVA ";
            using (OleDbCommand cmd = new OleDbCommand(str, FStart.Gds._OleCon2007))
            {
                OleDbDataReader rr = cmd.ExecuteReader();
                while (rr.Read())
                {
                    // The code goes into the item's Text, which is the value later inserted.
                    LvGlava.Items.Add(new ListViewItem(new string[] { rr["CODE_GLAVA"].ToString().Trim(), rr["F_NAME_GLAVA"].ToString().Trim(), rr["S_NAME_GLAVA"].ToString().Trim() }));
                }
                rr.Close();
            }
            // Preselecting the first row lets Выбрать work without a click; with an empty list
            // nothing is selected and the handler warns.
            if (LvGlava.Items.Count > 0) LvGlava.Items[0].Selected = true;
        }

        /// <summary>
        /// Запись выбранной главы в SPR_GLAVA_MAIN; ТОФК проставит загрузка справочника ТОФК, счет - первое КУ
        /// </summary>
        private void btnSelect_Click(object sender, EventArgs e)
        {
            if (LvGlava.SelectedItems.Count == 0)
            {
                MessageBox.Show("Не выбрана глава!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            string str = "INSERT INTO SPR_GLAVA_MAIN";
            str += "( CODE_GLAVA,ID_TOFK_GRBS,ID_TOFK_BP_VAL,NUM_ACCOUNT_R,DATE_LOAD) ";
            str += " VALUES (?,0,0,' ',?)";
            using (OleDbCommand cmd = new OleDbCommand(str, FStart.Gds._OleCon2007))
            {
                // OleDb binds '?' by position, not by name, so these must be added in the order
                // code, then date.
                cmd.Parameters.Add(new OleDbParameter("?a", OleDbType.VarChar));
                cmd.Parameters.Add(new OleDbParameter("?d", OleDbType.Date));
                cmd.Parameters["?a"].Value = LvGlava.SelectedItems[0].Text;
                // Date drops the time part, so only the current day is stored.
                cmd.Parameters["?d"].Value = DateTime.Now.Date;
                cmd.ExecuteNonQuery();
            }
            FStart.GGlava.ZagrGlava();
            // OK tells the caller a row was written.
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
