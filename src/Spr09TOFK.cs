/*
 * Shows the spr_tofk table in a list view, one row per record: its code, short name, full name, a
 * status text built from sign_delete, and its load date. On load, and whenever the checkbox
 * changes, the list is queried again with the filter held in Ldel, and its first row is selected,
 * which fills the two name labels under the list. Clicking a column header sorts the rows already
 * loaded, without a new query. With the box unchecked only rows whose sign_delete is 'W' appear;
 * checking it clears the filter so rows of every sign_delete value are listed.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Linq;
using SD = System.Drawing;


namespace RR
{
    public class Spr09TOFK : Form
    {
        /// <summary>
        /// WHERE clause appended to the query in LoadTofk; an empty string lists every row.
        /// </summary>
        string Ldel = "Where  sign_delete = 'W'";

        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Обязательный метод для поддержки конструктора - не изменяйте
        /// содержимое данного метода при помощи редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.button1 = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.BsBudget = new System.Windows.Forms.BindingSource(this.components);
            this.LbBpnaimMin = new System.Windows.Forms.Label();
            this.LbBpnaimMax = new System.Windows.Forms.Label();
            this.LvTofk = new System.Windows.Forms.ListView();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.Chbox = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.BsBudget)).BeginInit();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button1.Location = new System.Drawing.Point(720, 505);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 0;
            this.button1.Text = "Выход";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // label6
            // 
            this.label6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(8, 414);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(125, 13);
            this.label6.TabIndex = 314;
            this.label6.Text = "Полное наимен. ТОФК";
            // 
            // label7
            // 
            this.label7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(8, 469);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(132, 13);
            this.label7.TabIndex = 316;
            this.label7.Text = "Краткое наимен.  ТОФК";
            // 
            // LbBpnaimMin
            // 
            this.LbBpnaimMin.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.LbBpnaimMin.BackColor = System.Drawing.Color.White;
            this.LbBpnaimMin.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.LbBpnaimMin.Location = new System.Drawing.Point(147, 463);
            this.LbBpnaimMin.Name = "LbBpnaimMin";
            this.LbBpnaimMin.Size = new System.Drawing.Size(646, 28);
            this.LbBpnaimMin.TabIndex = 321;
            // 
            // LbBpnaimMax
            // 
            this.LbBpnaimMax.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.LbBpnaimMax.BackColor = System.Drawing.Color.White;
            this.LbBpnaimMax.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.LbBpnaimMax.Location = new System.Drawing.Point(147, 410);
            this.LbBpnaimMax.Name = "LbBpnaimMax";
            this.LbBpnaimMax.Size = new System.Drawing.Size(646, 46);
            this.LbBpnaimMax.TabIndex = 320;
            // 
            // LvTofk
            // 
            this.LvTofk.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.LvTofk.BackColor = System.Drawing.Color.Gainsboro;
            this.LvTofk.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader4,
            this.columnHeader5,
            this.columnHeader8,
            this.columnHeader6,
            this.columnHeader7});
            this.LvTofk.FullRowSelect = true;
            this.LvTofk.GridLines = true;
            this.LvTofk.HideSelection = false;
            this.LvTofk.Location = new System.Drawing.Point(7, 36);
            this.LvTofk.MultiSelect = false;
            this.LvTofk.Name = "LvTofk";
            this.LvTofk.Size = new System.Drawing.Size(787, 360);
            this.LvTofk.TabIndex = 323;
            this.LvTofk.UseCompatibleStateImageBehavior = false;
            this.LvTofk.View = System.Windows.Forms.View.Details;
            this.LvTofk.SelectedIndexChanged += new System.EventHandler(this.LvTofk_SelectedIndexChanged);
            this.LvTofk.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.LvBudget_ColumnClick);
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Код ТОФК";
            this.columnHeader4.Width = 80;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "Краткое наимен.ТОФК";
            this.columnHeader5.Width = 140;
            // 
            // columnHeader8
            // 
            this.columnHeader8.Text = "Полное наименование ТОФК";
            this.columnHeader8.Width = 355;
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "Приз.удаления";
            this.columnHeader6.Width = 100;
            // 
            // columnHeader7
            // 
            this.columnHeader7.Text = "Дата ввода";
            this.columnHeader7.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeader7.Width = 90;
            // 
            // Chbox
            // 
            this.Chbox.AutoSize = true;
            this.Chbox.Location = new System.Drawing.Point(9, 12);
            this.Chbox.Name = "Chbox";
            this.Chbox.Size = new System.Drawing.Size(109, 17);
            this.Chbox.TabIndex = 14;
            this.Chbox.Text = "Недействующие";
            this.Chbox.UseVisualStyleBackColor = true;
            this.Chbox.CheckedChanged += new System.EventHandler(this.Chbox_CheckedChanged);
            // 
            // Spr09TOFK
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button1;
            this.ClientSize = new System.Drawing.Size(807, 538);
            this.Controls.Add(this.LvTofk);
            this.Controls.Add(this.Chbox);
            this.Controls.Add(this.LbBpnaimMin);
            this.Controls.Add(this.LbBpnaimMax);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.button1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MinimumSize = new System.Drawing.Size(813, 563);
            this.Name = "Spr09TOFK";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Справочник ТОФКов";
            this.Load += new System.EventHandler(this.U01SprBudget_Load);
            ((System.ComponentModel.ISupportInitialize)(this.BsBudget)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Button button1;
        private Label label6;
        private Label label7;
        private BindingSource BsBudget;
        private Label LbBpnaimMin;
        private Label LbBpnaimMax;
        private ListView LvTofk;
        private ColumnHeader columnHeader4;
        private ColumnHeader columnHeader5;
        private ColumnHeader columnHeader6;
        private ColumnHeader columnHeader7;
        private CheckBox Chbox;
        private ColumnHeader columnHeader8;

        public Spr09TOFK()
        {
            InitializeComponent();
            
        }


        private void button1_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Also called from Chbox_CheckedChanged to requery; selecting the first item raises
        /// SelectedIndexChanged, which refreshes the name labels.
        /// </summary>
        private void U01SprBudget_Load(object sender, EventArgs e)
        {

            LoadTofk();
            LvTofk.Focus(); LvTofk.Select();
            if (LvTofk.Items.Count > 0) LvTofk.Items[0].Selected = true;


        }

        /// <summary>
        /// Clears the list and refills it from spr_tofk, ordered by CODE_TOFK.
        /// </summary>
        void LoadTofk()
        {
            LvTofk.Items.Clear();

            String Ls = " Select CODE_TOFK,F_name_tofk, ";
            Ls += "s_name_tofk,sign_delete,date_load";
            Ls += " From  spr_tofk ";
            Ls += Ldel;
            Ls += " Order by  CODE_TOFK ";

            using (OleDbCommand Ocom = new OleDbCommand(Ls, FStart.Gds._OleCon2007))
            {
                OleDbDataReader Dr1 = Ocom.ExecuteReader();

                // One array is refilled for each row; each new ListViewItem builds its subitems
                // from the array's current strings, so later rows do not alter earlier items.
                String[] Ss = new String[5];


                while (Dr1.Read())
                {

                    // Array order is code, short name, full name, status, date, matching the
                    // column headers; the query lists the full name before the short name, but the
                    // reader looks them up by name.
                    Ss[0] = Dr1["CODE_TOFK"].ToString();
                    Ss[1] = Dr1["S_name_tofk"].ToString();
                    Ss[2] = Dr1["F_name_tofk"].ToString();
                    // 'W' and 'D' become readable status texts; any other code is shown as stored.
                    Ss[3] = Dr1["sign_delete"].ToString();
                    if (Dr1["sign_delete"].ToString() == "W") Ss[3] = "Действующий";
                    if (Dr1["sign_delete"].ToString() == "D") Ss[3] = "Недействующий";
                    // Dates are shown as dd.MM.yyyy, the same pattern the date-column sort parses
                    // back.
                    Ss[4] = Ss[4] = Convert.ToDateTime(Dr1["date_load"]).ToString("dd.MM.yyyy");
                    ListViewItem El = new ListViewItem(Ss);
                    LvTofk.Items.Add(El);

                }
                Dr1.Close();
            }
        }

        /// <summary>
        /// Sorts the loaded items ascending by the clicked column by clearing the list and adding
        /// the same items back in the new order; LINQ OrderBy keeps rows with equal keys in their
        /// current order.
        /// </summary>
        private void LvBudget_ColumnClick(object sender, ColumnClickEventArgs e)
        {

            switch (e.Column)
            {

                case 0:
                    var Lvar1 = new List<ListViewItem>();
                    Lvar1 = LvTofk.Items.Cast<ListViewItem>().OrderBy(srt => srt.Text)
                                      .ToList();
                    LvTofk.Items.Clear();
                    foreach (var El in Lvar1)
                    {
                       ListViewItem It = El ;
                        LvTofk.Items.Add(It);
                    }

                    break;

                case 1:
                    var Lvar2 = new List<ListViewItem>();
                    Lvar2 = LvTofk.Items.Cast<ListViewItem>().OrderBy(srt => srt.SubItems[1].Text)
                                      .ToList();
                    LvTofk.Items.Clear();

                    foreach (var El in Lvar2)
                    {
                        ListViewItem It = El;
                        LvTofk.Items.Add(It);
                    }

                    break;

                case 2:

                    var Lvar3 = new List<ListViewItem>();
                    Lvar3 = LvTofk.Items.Cast<ListViewItem>().OrderBy(srt => srt.SubItems[2].Text)
                                      .ToList();
                    LvTofk.Items.Clear();
                    foreach (var El in Lvar3)
                    {
                        ListViewItem It = El;
                        LvTofk.Items.Add(It);
                    }
                    break;

                case 3:// удален

                    var Lvar4 = new List<ListViewItem>();
                    Lvar4 = LvTofk.Items.Cast<ListViewItem>().OrderBy(srt => srt.SubItems[3].Text)
                                                                  .ToList();
                    LvTofk.Items.Clear();
                    foreach (var El in Lvar4)
                    {
                        ListViewItem It = El;
                        LvTofk.Items.Add(It);
                    }

                    break;

                // Text is parsed back to DateTime so rows sort by calendar order; sorting the
                // day-first text itself would order by day before month and year.
                case 4://дата ввода
                    var Lvar5 = new List<ListViewItem>();
                    Lvar5 = LvTofk.Items.Cast<ListViewItem>().OrderBy(srt => DateTime.ParseExact(srt.SubItems[4].Text, "dd.MM.yyyy", System.Globalization.CultureInfo.InvariantCulture))
                                                      .ToList();
                    LvTofk.Items.Clear();
                    foreach (var El in Lvar5)
                    {
                        ListViewItem It = El;
                        LvTofk.Items.Add(It);
                    }
                    break;

            }

            // After each sort the first row is selected, which refreshes the name labels.
            LvTofk.Focus(); LvTofk.Select();
            if (LvTofk.Items.Count > 0) LvTofk.Items[0].Selected = true;

        }


        /// <summary>
        /// With MultiSelect off the loop runs at most once; when the selection is cleared it does
        /// not run, so the labels keep their last text.
        /// </summary>
        private void LvTofk_SelectedIndexChanged(object sender, EventArgs e)
        {
            foreach (ListViewItem lvi in LvTofk.SelectedItems)
            {
                LbBpnaimMax.Text = lvi.SubItems[2].Text.Trim();
                LbBpnaimMin.Text = lvi.SubItems[1].Text.Trim();
            }
        }

        /// <summary>
        /// Unchecked restores the 'W' filter, checked removes it, and the load handler then
        /// requeries and reselects the first row.
        /// </summary>
        private void Chbox_CheckedChanged(object sender, EventArgs e)
        {
            if (!Chbox.Checked)
                Ldel = "Where  sign_delete = 'W'";
            else
                Ldel = "";
            U01SprBudget_Load(sender, e);
        }
    }
}
