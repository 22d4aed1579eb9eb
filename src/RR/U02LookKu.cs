/*
 * Shows the cash notices in the upper list and, for the selected one, its allocation and limit
 * rows in the two lower lists. The selection passes through the static GKUINFO: the handler copies
 * the notice id into it before FStart.Gds loads the rows. The edit and delete buttons then work on
 * that same object, checking the notice lock first and refreshing through FillSelect afterwards.
 * GKUINFO is shared with U04SpecUkaz and exists only from Load to FormClosing.
 */
using System;
using System.Windows.Forms;

namespace RR
{
    /// <summary>
    /// Список кассовых уведомлений (KU_INFO) со строками БА и ЛБО выбранного уведомления
    /// </summary>
    public class U02LookKu : System.Windows.Forms.Form
    {
        private System.Windows.Forms.ListView lvKU;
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
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ListView lvBA;
        private System.Windows.Forms.ColumnHeader columnHeader13;
        private System.Windows.Forms.ColumnHeader columnHeader14;
        private System.Windows.Forms.ColumnHeader columnHeader15;
        private System.Windows.Forms.ColumnHeader columnHeader16;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.ListView lvLBO;
        private System.Windows.Forms.ColumnHeader columnHeader17;
        private System.Windows.Forms.ColumnHeader columnHeader18;
        private System.Windows.Forms.ColumnHeader columnHeader19;
        private System.Windows.Forms.ColumnHeader columnHeader20;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button BtnEdit;
        private System.Windows.Forms.Button BtnDelete;
        private System.Windows.Forms.Button BtnCancel;

        private System.Windows.Forms.ToolStripStatusLabel Lprg;

        /// <summary>
        /// Static so that dialogs opened from this form, such as U04SpecUkaz, read and write the
        /// same notice; it is null before Load and after closing, so any use then throws
        /// NullReferenceException.
        /// </summary>
        public static Cl_KUINFO GKUINFO;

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
            this.lvKU = new System.Windows.Forms.ListView();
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
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lvBA = new System.Windows.Forms.ListView();
            this.columnHeader13 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader14 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader15 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader16 = new System.Windows.Forms.ColumnHeader();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.lvLBO = new System.Windows.Forms.ListView();
            this.columnHeader17 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader18 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader19 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader20 = new System.Windows.Forms.ColumnHeader();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.BtnEdit = new System.Windows.Forms.Button();
            this.BtnDelete = new System.Windows.Forms.Button();
            this.BtnCancel = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // lvKU
            // 
            this.lvKU.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvKU.BackColor = System.Drawing.Color.Gainsboro;
            this.lvKU.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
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
            this.columnHeader12});
            this.lvKU.FullRowSelect = true;
            this.lvKU.GridLines = true;
            this.lvKU.HideSelection = false;
            this.lvKU.Location = new System.Drawing.Point(12, 15);
            this.lvKU.MultiSelect = false;
            this.lvKU.Name = "lvKU";
            this.lvKU.Size = new System.Drawing.Size(695, 290);
            this.lvKU.TabIndex = 0;
            this.lvKU.UseCompatibleStateImageBehavior = false;
            this.lvKU.View = System.Windows.Forms.View.Details;
            this.lvKU.SelectedIndexChanged += new System.EventHandler(this.lvKU_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "№ КУ";
            this.columnHeader1.Width = 70;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Дата формирования";
            this.columnHeader2.Width = 80;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Дата ввода в действие";
            this.columnHeader3.Width = 80;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Специальное указание";
            this.columnHeader4.Width = 150;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "БА текущий год";
            this.columnHeader5.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeader5.Width = 100;
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "БА первый год";
            this.columnHeader6.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeader6.Width = 100;
            // 
            // columnHeader7
            // 
            this.columnHeader7.Text = "БА второй год";
            this.columnHeader7.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeader7.Width = 100;
            // 
            // columnHeader8
            // 
            this.columnHeader8.Text = "ЛБО текущий год";
            this.columnHeader8.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeader8.Width = 100;
            // 
            // columnHeader9
            // 
            this.columnHeader9.Text = "ЛБО первый год";
            this.columnHeader9.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeader9.Width = 100;
            // 
            // columnHeader10
            // 
            this.columnHeader10.Text = "ЛБО второй год";
            this.columnHeader10.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeader10.Width = 100;
            // 
            // columnHeader11
            // 
            this.columnHeader11.Text = "Признак загрузки";
            this.columnHeader11.Width = 60;
            // 
            // columnHeader12
            // 
            this.columnHeader12.Text = "";
            this.columnHeader12.Width = 0;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.groupBox1.Controls.Add(this.lvBA);
            this.groupBox1.Location = new System.Drawing.Point(12, 311);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(343, 231);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Бюджетные ассигнования";
            // 
            // lvBA
            // 
            this.lvBA.BackColor = System.Drawing.Color.Gainsboro;
            this.lvBA.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader13,
            this.columnHeader14,
            this.columnHeader15,
            this.columnHeader16});
            this.lvBA.FullRowSelect = true;
            this.lvBA.GridLines = true;
            this.lvBA.Location = new System.Drawing.Point(6, 19);
            this.lvBA.Name = "lvBA";
            this.lvBA.Size = new System.Drawing.Size(331, 206);
            this.lvBA.TabIndex = 0;
            this.lvBA.UseCompatibleStateImageBehavior = false;
            this.lvBA.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader13
            // 
            this.columnHeader13.Text = "РдПрд ЦС ВР";
            this.columnHeader13.Width = 130;
            // 
            // columnHeader14
            // 
            this.columnHeader14.Text = "Текущий год";
            this.columnHeader14.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeader14.Width = 65;
            // 
            // columnHeader15
            // 
            this.columnHeader15.Text = "Первый год";
            this.columnHeader15.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeader15.Width = 65;
            // 
            // columnHeader16
            // 
            this.columnHeader16.Text = "Второй год";
            this.columnHeader16.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeader16.Width = 65;
            // 
            // groupBox3
            // 
            this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.groupBox3.Controls.Add(this.lvLBO);
            this.groupBox3.Location = new System.Drawing.Point(364, 311);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(343, 231);
            this.groupBox3.TabIndex = 2;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Лимиты бюджетных обязательств";
            // 
            // lvLBO
            // 
            this.lvLBO.BackColor = System.Drawing.Color.Gainsboro;
            this.lvLBO.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader17,
            this.columnHeader18,
            this.columnHeader19,
            this.columnHeader20});
            this.lvLBO.FullRowSelect = true;
            this.lvLBO.GridLines = true;
            this.lvLBO.Location = new System.Drawing.Point(6, 19);
            this.lvLBO.Name = "lvLBO";
            this.lvLBO.Size = new System.Drawing.Size(331, 206);
            this.lvLBO.TabIndex = 0;
            this.lvLBO.UseCompatibleStateImageBehavior = false;
            this.lvLBO.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader17
            // 
            this.columnHeader17.Text = "РдПрд ЦС ВР КОСГУ";
            this.columnHeader17.Width = 130;
            // 
            // columnHeader18
            // 
            this.columnHeader18.Text = "Текущий год";
            this.columnHeader18.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeader18.Width = 65;
            // 
            // columnHeader19
            // 
            this.columnHeader19.Text = "Первый год";
            this.columnHeader19.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeader19.Width = 65;
            // 
            // columnHeader20
            // 
            this.columnHeader20.Text = "Второй год";
            this.columnHeader20.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeader20.Width = 65;
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.BtnEdit);
            this.groupBox2.Controls.Add(this.BtnDelete);
            this.groupBox2.Location = new System.Drawing.Point(713, 12);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(184, 80);
            this.groupBox2.TabIndex = 3;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Операции";
            // 
            // BtnEdit
            // 
            this.BtnEdit.Location = new System.Drawing.Point(14, 19);
            this.BtnEdit.Name = "BtnEdit";
            this.BtnEdit.Size = new System.Drawing.Size(154, 23);
            this.BtnEdit.TabIndex = 0;
            this.BtnEdit.Text = "Редактировать";
            this.BtnEdit.UseVisualStyleBackColor = true;
            this.BtnEdit.Click += new System.EventHandler(this.BtnEdit_Click);
            // 
            // BtnDelete
            // 
            this.BtnDelete.Location = new System.Drawing.Point(14, 46);
            this.BtnDelete.Name = "BtnDelete";
            this.BtnDelete.Size = new System.Drawing.Size(154, 23);
            this.BtnDelete.TabIndex = 1;
            this.BtnDelete.Text = "Удалить";
            this.BtnDelete.UseVisualStyleBackColor = true;
            this.BtnDelete.Click += new System.EventHandler(this.BtnDelete_Click);
            // 
            // BtnCancel
            // 
            this.BtnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnCancel.Location = new System.Drawing.Point(727, 519);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.Size = new System.Drawing.Size(154, 23);
            this.BtnCancel.TabIndex = 4;
            this.BtnCancel.Text = "Выход";
            this.BtnCancel.UseVisualStyleBackColor = true;
            this.BtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
            // 
            // U02LookKu
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.BtnCancel;
            this.ClientSize = new System.Drawing.Size(908, 554);
            this.Controls.Add(this.lvKU);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.BtnCancel);
            this.MinimumSize = new System.Drawing.Size(914, 579);
            this.Name = "U02LookKu";
            this.ShowIcon = false;
            this.Text = "Кассовые уведомления";
            this.Load += new System.EventHandler(this.U02LookKu_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.U02LookKu_FormClosing);
            this.groupBox1.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        public U02LookKu(System.Windows.Forms.ToolStripStatusLabel Pnaimprog)
        {
            Lprg = Pnaimprog;

            InitializeComponent();
        }

        private void U02LookKu_Load(object sender, System.EventArgs e)
        {
            // ГО
            GKUINFO = new Cl_KUINFO();

            FStart.Gds.FillKU_INFO_lv(lvKU);
        }

        /// <summary>
        /// Строки БА и ЛБО выбранного уведомления
        /// </summary>
        private void lvKU_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Both lists are emptied first, so with nothing selected they stay empty instead of
            // showing the previous notice's rows.
            lvBA.Items.Clear();
            lvLBO.Items.Clear();
            foreach (ListViewItem item in lvKU.SelectedItems)
            {
                // Column index 11 is the zero-width header that holds the notice id;
                // Convert.ToInt32 throws FormatException if that text is not a whole number.
                // MultiSelect is off, so this body runs at most once.
                GKUINFO.ID_KU = Convert.ToInt32(item.SubItems[11].Text);
                FStart.Gds.KU_ROW_BA_LBO_Select(lvBA, lvLBO);
            }
        }

        private void BtnEdit_Click(object sender, System.EventArgs e)
        {
            if (lvKU.SelectedItems.Count == 0)
            {
                MessageBox.Show("Не выбрано кассовое уведомление!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            // Документ открыт другим пользователем
            FStart.Gds.LookLockKU();
            // A -1 here stops the edit before any lock is taken.
            if (FStart.Gds._Code_return == -1)
                return;

            // The record is marked with 1 while the U05EditKu1 dialog is open and set back to 0
            // after it closes; the using block disposes the dialog in between.
            FStart.Gds.RecordLockKU(1);
            using (Form f3 = new U05EditKu1())
            {
                f3.ShowDialog();
            }
            FStart.Gds.RecordLockKU(0);

            // The list is refilled, so the notice whose id GKUINFO._ID_KU holds is searched for
            // and selected again to reload its rows.
            FillSelect(GKUINFO._ID_KU);
        }

        private void BtnDelete_Click(object sender, System.EventArgs e)
        {
            if (lvKU.SelectedItems.Count == 0)
            {
                MessageBox.Show("Не выбрано кассовое уведомление!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            // Документ открыт другим пользователем
            FStart.Gds.LookLockKU();
            if (FStart.Gds._Code_return == -1)
                return;

            // Any answer but Yes leaves the notice untouched.
            DialogResult Result = MessageBox.Show("Удалить кассовое уведомление № " + GKUINFO._NOM_KU + "?", "Внимание!", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            if (Result != DialogResult.Yes)
                return;

            // The BA and LBO rows are deleted before the notice record itself.
            GKUINFO.Ku_ROW_LBO_BA_delete();
            GKUINFO.Ku_INFO_delete();

            // 0 is passed so no particular notice is reselected once the deleted one is gone.
            FillSelect(0);
        }

        /// <summary>
        /// Обновить список и выбрать в нем уведомление PId_KU (первое, если его нет)
        /// </summary>
        private void FillSelect(int PId_KU)
        {
            FStart.Gds.FillKU_INFO_lv(lvKU);
            // With no notices nothing can be selected, so the handler is called directly to empty
            // lvBA and lvLBO.
            if (lvKU.Items.Count == 0)
                lvKU_SelectedIndexChanged(lvKU, EventArgs.Empty);

            foreach (ListViewItem item in lvKU.Items)
            {
                // Example: for PId_KU 15 and an item whose hidden column reads "15", item 0 is
                // cleared and that item is selected, which raises SelectedIndexChanged and loads
                // its rows; if no item matches, the selection stays as the fill left it.
                if (item.SubItems[11].Text == PId_KU.ToString() && !item.Selected)
                {
                    lvKU.Items[0].Selected = false;
                    item.Selected = true;
                }
            }
        }

        private void BtnCancel_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        private void U02LookKu_FormClosing(object sender, FormClosingEventArgs e)
        {
            Lprg.Text = "";
            // ГО
            GKUINFO = null;

            // The four FStart menu items are turned back on however the form closes: by the exit
            // button, by Esc through CancelButton, or by the window frame.
            FStart.ReadMenuKU.Enabled = true;
            FStart.ReadMenuRR.Enabled = true;
            FStart.ReadMenuRRR.Enabled = true;
            FStart.ReadPuthBaza.Enabled = true;
        }
    }
}
