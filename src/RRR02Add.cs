/*
 * Builds a new register of РР. On load it shows the current user's name and phone, fills the
 * secrecy list from spr_secrecy, and lists the formed РР of the selected secrecy that are not yet
 * in any register; choosing another secrecy reruns that listing. On "Создать" it fills the shared
 * RRR01LookRu.GlReestr, saves it with RRR_Info_Add, then stores that register's _ID_RRR on each
 * checked РР through RRR01LookRu.GRRINFO and closes with DialogResult.OK.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;

namespace RR
{
    /// <summary>
    /// Создание реестра расходных расписаний: вид секретности, дата реестра, исполнитель
    /// и сформированные расходные расписания того же вида секретности, не вошедшие в реестры.
    /// </summary>
    public class RRR02Add : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox cbSecret;
        private System.Windows.Forms.DateTimePicker dtRRR;
        private System.Windows.Forms.ListView lvRR;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.Label lbIsp;
        private System.Windows.Forms.Label lbTele;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnCancel;

        /// <summary>
        /// Secrecy lookup rows, with Name_secret shown and ID_secret as the value; filled once in
        /// Load and bound to cbSecret.
        /// </summary>
        private DataTable TbSecret = new DataTable();

        /// <summary>
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public RRR02Add()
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
            this.cbSecret = new System.Windows.Forms.ComboBox();
            this.dtRRR = new System.Windows.Forms.DateTimePicker();
            this.lvRR = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.lbIsp = new System.Windows.Forms.Label();
            this.lbTele = new System.Windows.Forms.Label();
            this.btnAdd = new System.Windows.Forms.Button();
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
            this.label3.Location = new System.Drawing.Point(12, 70);
            this.label3.Name = "label3";
            this.label3.Text = "Сформированные расходные расписания (отметьте включаемые в реестр)";
            // 
            // lvRR
            // 
            this.lvRR.CheckBoxes = true;
            this.lvRR.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader5,
            this.columnHeader6});
            this.lvRR.FullRowSelect = true;
            this.lvRR.GridLines = true;
            this.lvRR.Location = new System.Drawing.Point(12, 88);
            this.lvRR.Name = "lvRR";
            this.lvRR.Size = new System.Drawing.Size(586, 230);
            this.lvRR.TabIndex = 2;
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
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 332);
            this.label4.Name = "label4";
            this.label4.Text = "Ф.И.О. исполнителя";
            // 
            // lbIsp
            // 
            this.lbIsp.BackColor = System.Drawing.Color.White;
            this.lbIsp.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lbIsp.Location = new System.Drawing.Point(150, 328);
            this.lbIsp.Name = "lbIsp";
            this.lbIsp.Size = new System.Drawing.Size(200, 22);
            this.lbIsp.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(362, 332);
            this.label5.Name = "label5";
            this.label5.Text = "Телефон";
            // 
            // lbTele
            // 
            this.lbTele.BackColor = System.Drawing.Color.White;
            this.lbTele.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lbTele.Location = new System.Drawing.Point(428, 328);
            this.lbTele.Name = "lbTele";
            this.lbTele.Size = new System.Drawing.Size(170, 22);
            this.lbTele.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(412, 365);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(90, 23);
            this.btnAdd.TabIndex = 3;
            this.btnAdd.Text = "Создать";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(508, 365);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Выход";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // RRR02Add
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(610, 400);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cbSecret);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.dtRRR);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.lvRR);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.lbIsp);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.lbTele);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RRR02Add";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Создание реестра расходных расписаний";
            this.Load += new System.EventHandler(this.RRR02Add_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private void RRR02Add_Load(object sender, EventArgs e)
        {
            // FindLog runs before _Fio and _Num_Phone are read, so the labels show what it leaves
            // in GUser.
            FStart.GUser.FindLog();
            lbIsp.Text = FStart.GUser._Fio;
            lbTele.Text = FStart.GUser._Num_Phone;

            string spr = " SELECT Name_secret,ID_secret FROM spr_secrecy ";
            spr = spr + " Order by ID_secret ";
            using (OleDbDataAdapter cmd4 = new OleDbDataAdapter(spr, FStart.Gds._OleCon2007))
            {
                cmd4.Fill(TbSecret);
                cbSecret.DataSource = TbSecret;
                cbSecret.DisplayMember = "Name_secret";
                cbSecret.ValueMember = "ID_secret";
            }
            // Binding the DataSource selects the first row, the lowest ID_secret given the Order
            // by. SelectionChangeCommitted fires only on a user choice, so the list must be filled
            // here.
            FillRR();
        }

        private void cbSecret_SelectionChangeCommitted(object sender, EventArgs e)
        {
            FillRR();
        }

        /// <summary>
        /// Сформированные РР выбранного вида секретности, не включенные в реестры
        /// </summary>
        private void FillRR()
        {
            string filter = FStart.Gds._STRFILTER;
            // The shared filter is swapped for this one call and put back afterwards, so other
            // users of FStart.Gds keep theirs. Status 2 with ID_RRR null or 0 selects formed,
            // unassigned РР; e.g. secrecy value 3 ends the clause with "RR_INFO.ID_SECRET = 3".
            FStart.Gds._STRFILTER = " Where RR_INFO.ID_STATUS = 2 and (RR_INFO.ID_RRR is null or RR_INFO.ID_RRR = 0) and RR_INFO.ID_SECRET = " + Convert.ToInt16(cbSecret.SelectedValue);
            FStart.Gds.FillRR_INFO1(lvRR);
            FStart.Gds._STRFILTER = filter;
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // An empty register is refused before anything is written.
            if (lvRR.CheckedItems.Count == 0)
            {
                MessageBox.Show("Не отмечено ни одного расходного расписания!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            RRR01LookRu.GlReestr._ID_SECRET = Convert.ToInt16(cbSecret.SelectedValue);
            // The date is stored as a short date string in the current culture.
            RRR01LookRu.GlReestr._DATE_RRR = dtRRR.Value.ToShortDateString();
            RRR01LookRu.GlReestr._FIO_EXECUTOR = FStart.GUser._Fio;
            RRR01LookRu.GlReestr._POST_EXECUTOR = FStart.GUser._Dolg;
            RRR01LookRu.GlReestr._PHONE_EXECUTOR = FStart.GUser._Num_Phone;
            // The header is saved first, and the loop below reads GlReestr._ID_RRR only after this
            // call to link each РР to the register.
            RRR01LookRu.GlReestr.RRR_Info_Add();

            // Включить отмеченные РР в реестр
            foreach (ListViewItem item in lvRR.CheckedItems)
            {
                // The РР id is read from subitem 19, so FillRR_INFO1 must fill at least 20
                // subitems per row.
                RRR01LookRu.GRRINFO._ID_RR = Convert.ToInt32(item.SubItems[19].Text);
                RRR01LookRu.GRRINFO.Select_ID_RR_Info();
                RRR01LookRu.GRRINFO._ID_RRR = RRR01LookRu.GlReestr._ID_RRR;
                RRR01LookRu.GRRINFO.RR_Info_Edit();
            }

            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
