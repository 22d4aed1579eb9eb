/*
 * Maintains the SPR_LICCHET table of account numbers through a fixed-size form: on load it fills
 * lvBp from spr_bp and LvChet from SPR_LICCHET, creating the table if that read fails. The Add and
 * Delete buttons only record a mode in Priz and show Save/Undo. Save then validates the inputs and
 * runs ADD_Chet or Delete_Chet, each of which writes to the database and calls LoadChet to rebuild
 * LvChet. Undo clears the mode. Export writes every LvChet row to a pipe-separated text file using
 * values from FStart.GGlava.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Globalization;

namespace RR {
    public class Spr05Chet : Form {

        private  GroupBox groupBox2;
        private  Button btnadd;
        private  Button btndel;
        private  Button btnundo;
        private  Button btnsave;
        private  Button button6;
        private  StatusStrip statusStrip1;
        private  ToolStripStatusLabel toolStripStatusLabel1;
        private  ToolStripStatusLabel LbRegim;
        private  Label label2;
        private  Label label1;
        private  FlowLayoutPanel flowLayoutPanel1;
        /// <summary>
        /// Budget-recipient list; only enabled while adding, and its selected row supplies the
        /// Code_bp for ADD_Chet.
        /// </summary>
        public ListView lvBp;
        private  ColumnHeader columnHeader4;
        private  ColumnHeader columnHeader5;
        /// <summary>
        /// Account list. Each item carries six subitems but only five columns exist, so the sixth
        /// (ID_LICCHET) stays hidden; Delete_Chet reads it as the key.
        /// </summary>
        public ListView LvChet;
        private  ColumnHeader columnHeader1;
        private  MaskedTextBox mTyp;
        private  Label label3;
        private  MaskedTextBox mTofk;
        private  ColumnHeader columnHeader2;
        private  ColumnHeader columnHeader3;
        private  ColumnHeader columnHeader6;
        private  ColumnHeader columnHeader7;
        private  Button btnUnload;
        /// <summary>
        /// Created anew on each export and set back to null when the dialog is cancelled.
        /// </summary>
        private  SaveFileDialog openD;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the form: the input group with the two masked fields and lvBp, the button row,
        /// the Exit button, the status strip whose LbRegim shows the current mode, and LvChet. It
        /// also wires every event handler used below.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.mTofk = new System.Windows.Forms.MaskedTextBox();
            this.mTyp = new System.Windows.Forms.MaskedTextBox();
            this.lvBp = new System.Windows.Forms.ListView();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.btnadd = new System.Windows.Forms.Button();
            this.btndel = new System.Windows.Forms.Button();
            this.btnundo = new System.Windows.Forms.Button();
            this.btnsave = new System.Windows.Forms.Button();
            this.button6 = new System.Windows.Forms.Button();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.LbRegim = new System.Windows.Forms.ToolStripStatusLabel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.btnUnload = new System.Windows.Forms.Button();
            this.LvChet = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.groupBox2.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.BackColor = System.Drawing.SystemColors.Control;
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.mTofk);
            this.groupBox2.Controls.Add(this.mTyp);
            this.groupBox2.Controls.Add(this.lvBp);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Location = new System.Drawing.Point(13, 221);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(760, 327);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Ввести данные";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 68);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(131, 13);
            this.label3.TabIndex = 17;
            this.label3.Text = "Код бюджетополучателя";
            // 
            // mTofk
            // 
            this.mTofk.Location = new System.Drawing.Point(150, 38);
            this.mTofk.Mask = "9999";
            this.mTofk.Name = "mTofk";
            this.mTofk.Size = new System.Drawing.Size(41, 20);
            this.mTofk.TabIndex = 16;
            this.mTofk.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.mTofk_KeyPress);
            // 
            // mTyp
            // 
            this.mTyp.Location = new System.Drawing.Point(18, 38);
            this.mTyp.Mask = "99";
            this.mTyp.Name = "mTyp";
            this.mTyp.Size = new System.Drawing.Size(25, 20);
            this.mTyp.TabIndex = 15;
            this.mTyp.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.mTyp_KeyPress);
            // 
            // lvBp
            // 
            this.lvBp.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader4,
            this.columnHeader5});
            this.lvBp.FullRowSelect = true;
            this.lvBp.GridLines = true;
            this.lvBp.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvBp.HideSelection = false;
            this.lvBp.Location = new System.Drawing.Point(12, 89);
            this.lvBp.MultiSelect = false;
            this.lvBp.Name = "lvBp";
            this.lvBp.Size = new System.Drawing.Size(742, 231);
            this.lvBp.TabIndex = 14;
            this.lvBp.UseCompatibleStateImageBehavior = false;
            this.lvBp.View = System.Windows.Forms.View.Details;
            this.lvBp.SelectedIndexChanged += new System.EventHandler(this.lvBp_SelectedIndexChanged);
            this.lvBp.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.lvBp_KeyPress);
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Код БП";
            this.columnHeader4.Width = 100;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "Наименование БП";
            this.columnHeader5.Width = 619;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(147, 18);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(68, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Код ТОФКа";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(18, 18);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(107, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Тип лицевого счета";
            // 
            // btnadd
            // 
            this.btnadd.Location = new System.Drawing.Point(3, 3);
            this.btnadd.Name = "btnadd";
            this.btnadd.Size = new System.Drawing.Size(75, 23);
            this.btnadd.TabIndex = 3;
            this.btnadd.Text = "Добавить";
            this.btnadd.UseVisualStyleBackColor = true;
            this.btnadd.Click += new System.EventHandler(this.btnadd_Click);
            // 
            // btndel
            // 
            this.btndel.Location = new System.Drawing.Point(84, 3);
            this.btndel.Name = "btndel";
            this.btndel.Size = new System.Drawing.Size(75, 23);
            this.btndel.TabIndex = 5;
            this.btndel.Text = "Удалить";
            this.btndel.UseVisualStyleBackColor = true;
            this.btndel.Click += new System.EventHandler(this.btndel_Click);
            // 
            // btnundo
            // 
            this.btnundo.Location = new System.Drawing.Point(246, 3);
            this.btnundo.Name = "btnundo";
            this.btnundo.Size = new System.Drawing.Size(75, 23);
            this.btnundo.TabIndex = 6;
            this.btnundo.Text = "Отменить";
            this.btnundo.UseVisualStyleBackColor = true;
            this.btnundo.Click += new System.EventHandler(this.btnundo_Click);
            // 
            // btnsave
            // 
            this.btnsave.Location = new System.Drawing.Point(165, 3);
            this.btnsave.Name = "btnsave";
            this.btnsave.Size = new System.Drawing.Size(75, 23);
            this.btnsave.TabIndex = 7;
            this.btnsave.Text = "Сохранить";
            this.btnsave.UseVisualStyleBackColor = true;
            this.btnsave.Click += new System.EventHandler(this.btnsave_Click);
            // 
            // button6
            // 
            this.button6.Location = new System.Drawing.Point(701, 557);
            this.button6.Name = "button6";
            this.button6.Size = new System.Drawing.Size(75, 23);
            this.button6.TabIndex = 8;
            this.button6.Text = "Выход";
            this.button6.UseVisualStyleBackColor = true;
            this.button6.Click += new System.EventHandler(this.button6_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1,
            this.LbRegim});
            this.statusStrip1.Location = new System.Drawing.Point(0, 596);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(785, 22);
            this.statusStrip1.TabIndex = 9;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(101, 17);
            this.toolStripStatusLabel1.Text = "Режим работы       ";
            // 
            // LbRegim
            // 
            this.LbRegim.AutoSize = false;
            this.LbRegim.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.LbRegim.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.LbRegim.ForeColor = System.Drawing.Color.Maroon;
            this.LbRegim.Margin = new System.Windows.Forms.Padding(20, 3, 0, 2);
            this.LbRegim.Name = "LbRegim";
            this.LbRegim.Size = new System.Drawing.Size(100, 17);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.btnadd);
            this.flowLayoutPanel1.Controls.Add(this.btndel);
            this.flowLayoutPanel1.Controls.Add(this.btnsave);
            this.flowLayoutPanel1.Controls.Add(this.btnundo);
            this.flowLayoutPanel1.Controls.Add(this.btnUnload);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(12, 557);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(644, 30);
            this.flowLayoutPanel1.TabIndex = 10;
            // 
            // btnUnload
            // 
            this.btnUnload.Location = new System.Drawing.Point(327, 3);
            this.btnUnload.Name = "btnUnload";
            this.btnUnload.Size = new System.Drawing.Size(189, 23);
            this.btnUnload.TabIndex = 8;
            this.btnUnload.Text = "Выгрузить в текстовый файл";
            this.btnUnload.UseVisualStyleBackColor = true;
            this.btnUnload.Click += new System.EventHandler(this.btnUnload_Click);
            // 
            // LvChet
            // 
            this.LvChet.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader6,
            this.columnHeader7});
            this.LvChet.FullRowSelect = true;
            this.LvChet.GridLines = true;
            this.LvChet.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.LvChet.HideSelection = false;
            this.LvChet.Location = new System.Drawing.Point(12, 3);
            this.LvChet.MultiSelect = false;
            this.LvChet.Name = "LvChet";
            this.LvChet.Size = new System.Drawing.Size(755, 212);
            this.LvChet.TabIndex = 0;
            this.LvChet.UseCompatibleStateImageBehavior = false;
            this.LvChet.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Номер лицев. счета";
            this.columnHeader1.Width = 120;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Код БП";
            this.columnHeader2.Width = 100;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Код ТОФК";
            this.columnHeader3.Width = 100;
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "Тип лицев.счета";
            this.columnHeader6.Width = 100;
            // 
            // columnHeader7
            // 
            this.columnHeader7.Text = "Дата ввода";
            this.columnHeader7.Width = 100;
            // 
            // Spr05Chet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(785, 618);
            this.Controls.Add(this.LvChet);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.button6);
            this.Controls.Add(this.groupBox2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Spr05Chet";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Справочник лицевых счетов";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.R01SprDolg_Load);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        
        System.ComponentModel.IContainer components = null;
        
        /// <summary>
        /// Pending operation, "ADD" or "DELETE", read by btnsave_Click. Any other value makes Save
        /// only reset the buttons.
        /// </summary>
        private String Priz = " ";
        /// <summary>
        /// Budget-recipient code taken from lvBp by ADD_Chet; it is used both inside the account
        /// number and as CODE_BP.
        /// </summary>
        private String Lbp = " ";
        /// <summary>
        /// Set to 1 when reading SPR_LICCHET on load throws, which triggers CreateTableChet.
        /// </summary>
        private Int16 LCreate_return = 0;
        
        public Spr05Chet() {
            InitializeComponent();
        }

        private void button6_Click(object sender, EventArgs e) {
            Close();
        }

        private void R01SprDolg_Load(object sender, EventArgs e) {
           
                    // Starts in browse mode, with Save/Undo hidden and inputs disabled at the end,
                    // until Add or Delete is pressed.
                    LCreate_return = 0;
                    btnsave.Visible = false;
                    btnundo.Visible = false;
                    string vSql = " ";
                    
                    //Заполнение справоника БП
                    vSql = " SELECT Code_bp,S_name_bp FROM spr_bp ";
                    // Only spr_bp rows whose sign_delete is 'W' are offered for selection.
                    vSql += " Where sign_delete = 'W'";
                    vSql += " Order by Code_bp ";
                    using (OleDbCommand VCn1 = new OleDbCommand(vSql, FStart.Gds._OleCon2007))
                    {
                        OleDbDataReader VCn1DT = VCn1.ExecuteReader();
                        // One array is reused for every row; ListViewItem copies the strings into
                        // its own subitems, so overwriting the array on the next read does not
                        // alter earlier items.
                        String[] subitemsBp = new String[2];
                        while (VCn1DT.Read ())  {
                            subitemsBp[0] = VCn1DT ["Code_bp"].ToString ();
                            subitemsBp[1] = VCn1DT ["S_name_bp"].ToString();
                            ListViewItem itm = new ListViewItem(subitemsBp);
                            lvBp.Items.Add(itm);      
                         }
                        VCn1DT.Close();   // закрытие reader-а
                    }
                  
                    // заполнение спрранвочника лицевых счетов
                    vSql = " SELECT NUM_ACCOUNT,Code_bp,Code_Tofk,";
                    vSql += " Code_type_Chet,date_load,ID_LICCHET";
                    vSql += " FROM spr_Licchet ";
                    vSql += " Order by NUM_ACCOUNT ";
                    using (OleDbCommand VCn2 = new OleDbCommand(vSql, FStart.Gds._OleCon2007))
                    {
                     
                        // Any exception while reading is treated as the table being absent; rows
                        // read before the failure stay in the list.
                        try
                        {
                            OleDbDataReader VCn2DT = VCn2.ExecuteReader();
                            String[] subitemsChet = new String[6];

                            while (VCn2DT.Read())
                            {
                                
                                subitemsChet[0] = VCn2DT["NUM_ACCOUNT"].ToString();
                                subitemsChet[1] = VCn2DT["Code_bp"].ToString();
                                subitemsChet[2] = VCn2DT["Code_Tofk"].ToString();
                                subitemsChet[3] = VCn2DT["Code_type_Chet"].ToString();
                                // The date is reformatted as en-US short date (month/day/year);
                                // btnUnload_Click parses this text back with the same culture, so
                                // both places must change together.
                                subitemsChet[4] = DateTime.Parse(VCn2DT["date_load"].ToString()).ToString("d", CultureInfo.CreateSpecificCulture("en-US"));
                                subitemsChet[5] = VCn2DT["ID_LICCHET"].ToString();
                                ListViewItem itm = new ListViewItem(subitemsChet);
                                LvChet.Items.Add(itm);
                            }
                            VCn2DT.Close();   // закрытие reader-а
                            
                        }
                        catch
                        {
                            LCreate_return = 1;  // Не существует таблице SPR_LICCHET. CreateTableChet - создать таблицу
                        }

                          // A table created here is empty, so LvChet stays empty after load.
                          if (LCreate_return == 1)
                                CreateTableChet();   // создать таблицу SPR_LICCHET

                    }
					
                // Selects the first account after loading, whereas LoadChet selects the last one.
                if (LvChet.Items.Count != 0)
                {
                    LvChet.Focus();
                    LvChet.Select();
                    LvChet.Items[0].Selected = true;
                 }
               
                    mTyp.Enabled = false;
                    mTofk.Enabled = false;
                    lvBp.Enabled = false;
        }
        
        // создание таблицы SPR_LICCHET
        private void CreateTableChet() {
            String SQL = "  CREATE TABLE  SPR_LICCHET (";
            SQL += " ID_LICCHET COUNTER PRIMARY KEY, ";
            SQL += " NUM_ACCOUNT TEXT(15),";
            SQL += " CODE_BP TEXT(15),";
            SQL += " CODE_TOFK TEXT(15), ";
            SQL += " Code_type_Chet TEXT(15), ";
            SQL += " DATE_LOAD DATE ";
            SQL += " )";


            using (OleDbCommand VMyCommand = new OleDbCommand(SQL, FStart.Gds._OleCon2007))
            {
                VMyCommand.ExecuteNonQuery();
            }
        }
       
        
        /// <summary>
        /// Enters add mode: the browse buttons are swapped for Save/Undo, the inputs are cleared
        /// and enabled, and focus goes to the type field, where the Enter-key chain begins.
        /// </summary>
        private void btnadd_Click(object sender, EventArgs e) {
            btnsave.Visible = true;
            btnundo.Visible = true;
            btnadd.Visible = false;
            btndel.Visible = false;
            btnUnload.Visible = false;
            mTyp.ResetText();
            mTofk.ResetText();
            Priz = "ADD";
            LbRegim.Text = "ДОБАВИТЬ";
            mTyp.Enabled = true;
            mTofk.Enabled = true;
            mTyp.ResetText();
            mTofk.ResetText();
            lvBp.Enabled = true;
            mTyp.Select();
            mTyp.SelectionStart = 0;
        }
        
        /// <summary>
        /// Only needs a non-empty list; the row actually deleted is whichever is selected when Save
        /// is pressed.
        /// </summary>
        private void btndel_Click(object sender, EventArgs e) {
            if (LvChet.Items.Count == 0) return;
            
            btnsave.Visible = true;
            btnundo.Visible = true;
            btnadd.Visible = false;
            btndel.Visible = false;
            btnUnload.Visible = false;
            Priz = "DELETE";
            LbRegim.Text = "УДАЛИТЬ";
        }
        
        /// <summary>
        /// Leaves add or delete mode without touching the database, restoring the browse buttons
        /// and disabling the inputs.
        /// </summary>
        private void btnundo_Click(object sender, EventArgs e) {
            mTyp.ResetText();
            mTofk.ResetText();
            Priz = "";
            LbRegim.Text = " ";
            btnsave.Visible = false;
            btnundo.Visible = false;
            btnadd.Visible = true;
            btndel.Visible = true;
            btnUnload.Visible = true;
            mTyp.ResetText();
            mTofk.ResetText();
            mTyp.Enabled = false;
            mTofk.Enabled = false;
            lvBp.Enabled = false;
        }

        /// <summary>
        /// Carries out the mode chosen by Add or Delete, then always returns to browse mode. On
        /// failed validation it returns early and stays in the current mode.
        /// </summary>
        private void btnsave_Click(object sender, EventArgs e) {
            switch (Priz) {

                case "ADD":
                    // A trimmed length below the mask width means a digit position is unfilled:
                    // two for the type, four for the TOFK code.
                    if ((mTyp.Text.Trim().Length < 2)) {
                        MessageBox.Show("Не заполнено поле 'Тип лицевого счета'", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        mTyp.Select();
                        return;
                    }
                    if ((mTofk.Text.Trim().Length < 4)) {
                        MessageBox.Show("Не заполнено поле 'код ТОФКа'", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        mTofk.Select();
                        return;
                    }
                    // ADD_Chet takes Lbp from the selected row, so adding without a selection is
                    // refused here.
                    if (lvBp.SelectedItems.Count == 0) {
                        MessageBox.Show("Не выбран код бюджетополучателя", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        lvBp.Select();
                        return;
                    }
                    ADD_Chet();

                    // Although LoadChet selects the last row, selecting item 0 here replaces that,
                    // because MultiSelect is off.
                    if (LvChet.Items.Count > 0) 
                        LvChet.Focus();
                        LvChet.Select();
                        LvChet.Items[0].Selected = true;
                        
                    mTyp.Enabled = false;
                    mTofk.Enabled = false;
                    lvBp.Enabled = false;

                break;
                case "DELETE":
                    Delete_Chet();

                    if (LvChet.Items.Count > 0)
                    {
                        LvChet.Focus();
                        LvChet.Select();
                        LvChet.Items[0].Selected = true;
                    }

                    mTyp.Enabled = false;
                    mTofk.Enabled = false;
                    lvBp.Enabled = false;
                break;

            }
            LbRegim.Text = " ";
            btnsave.Visible = false;
            btnundo.Visible = false;
            btnadd.Visible = true;
            btndel.Visible = true;
            btnUnload.Visible = true;

        }

        /// <summary>
        /// Enter moves focus along the add chain: type, then TOFK code, then the first lvBp row,
        /// then the Save button. Each step is blocked while its field is incomplete.
        /// </summary>
        private void mTyp_KeyPress(object sender, KeyPressEventArgs e) {
            if (e.KeyChar == '\r') {
                if ((mTyp.Text.Trim().Length < 2)) {
                    MessageBox.Show("Ошибка в типе лицевого счета. Должноно быть два знака ", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                mTofk.Select();
            }
        }

        private void mTofk_KeyPress(object sender, KeyPressEventArgs e) {
            if (e.KeyChar == '\r') {
                if ((mTofk.Text.Trim().Length < 4)) {
                    MessageBox.Show("Ошибка в коде ТОФКа. Должноно быть 4 знака ", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                if (lvBp.Items.Count == 0) return;
                lvBp.Focus();
                lvBp.Select();
                lvBp.Items[0].Selected = true;
            }
        }
        private void lvBp_KeyPress(object sender, KeyPressEventArgs e) {
            if (e.KeyChar == '\r') {
                btnsave.Select();
            }
        }

        private void lvBp_SelectedIndexChanged(object sender, EventArgs e) {

        }
        
        private void Delete_Chet() {
            Int32 Ln_id = 0;

            // With MultiSelect off there is at most one selected item; its hidden sixth subitem
            // holds ID_LICCHET.
            foreach (ListViewItem item in LvChet.SelectedItems)
                 Ln_id = Convert.ToInt32(item.SubItems[5].Text);
                 String SQL = "Delete From   SPR_LICCHET " ;
                 // The ID is an Int32, so it is concatenated directly into the statement.
                 SQL += " Where ID_LICCHET = " + Ln_id;
            
            using (OleDbCommand VMyCommand = new OleDbCommand(SQL, FStart.Gds._OleCon2007))
            {
                VMyCommand.ExecuteNonQuery(); 
            }

            // Reloads the list so it matches the table after the delete.
            LoadChet();
        }
        
        private void ADD_Chet() {

           // lvBp allows a single selection, and btnsave_Click guarantees one, so Lbp is that
           // row's code.
           foreach (ListViewItem item in lvBp.SelectedItems) 
                   Lbp = item.SubItems[0].Text.Trim();            

                 // The account number is the type, the first two TOFK digits, "1", the recipient
                 // code, then "0". For type "03", TOFK "7300" and recipient "12345" it is
                 // "03"+"73"+"1"+"12345"+"0" = "03731123450". Substring needs at least two TOFK
                 // characters, which the four-digit check in btnsave_Click ensures.
                 String Lnchet = mTyp.Text.Trim() + mTofk.Text.Trim().Substring(0, 2) + "1";
                             Lnchet = Lnchet + Lbp + "0";
                 String SQL = "  INSERT INTO    SPR_LICCHET (";
                        SQL += " NUM_ACCOUNT,";
                        SQL += " CODE_BP,";
                        SQL += " CODE_TOFK , ";
                        SQL += " Code_type_Chet, ";
                        SQL += " DATE_LOAD  ) ";
                        // OleDb binds ? placeholders by position, so the parameters below must be
                        // added in this column order; their names are not used for matching.
                        SQL += " VALUES(?, ?, ?, ?, ?)";
 
            using (OleDbCommand VMyCommand = new OleDbCommand(SQL, FStart.Gds._OleCon2007))
            {
                VMyCommand.Parameters.AddWithValue("@num_account", Lnchet);
                VMyCommand.Parameters.AddWithValue("@code_bp", Lbp);
                VMyCommand.Parameters.AddWithValue("@code_tofk", mTofk.Text.Trim());
                VMyCommand.Parameters.AddWithValue("@code_type_chet", mTyp.Text.Trim());
                // Typed as Date and given only today's date part, so the stored DATE_LOAD has no
                // time of day.
                VMyCommand.Parameters.Add("@date_load", OleDbType.Date).Value = DateTime.Now.Date;
                VMyCommand.ExecuteNonQuery();
                                                  
            }
            // Reloading picks up the new ID_LICCHET assigned by the COUNTER column, which
            // Delete_Chet needs.
            LoadChet();
        }
        
        /// <summary>
        /// Clears and refills LvChet from SPR_LICCHET, in the same way and order as the load
        /// handler, then focuses the list and selects its last row.
        /// </summary>
        private void LoadChet() {

            LvChet.Items.Clear();
            string vSql = " SELECT NUM_ACCOUNT,Code_bp,Code_Tofk,";
                   vSql += " Code_type_Chet,date_load,ID_LICCHET";
                   vSql += " FROM spr_Licchet ";
                   vSql += " Order by NUM_ACCOUNT ";
            using (OleDbCommand VCn2 = new OleDbCommand(vSql, FStart.Gds._OleCon2007))
            {
                OleDbDataReader VCn2DT = VCn2.ExecuteReader();
                String[] subitemsChet = new String[6];

                while (VCn2DT.Read())
                {
									
                     subitemsChet[0] = VCn2DT["NUM_ACCOUNT"].ToString();
                     subitemsChet[1] = VCn2DT["Code_bp"].ToString();
                     subitemsChet[2] = VCn2DT["Code_Tofk"].ToString();
                     subitemsChet[3] = VCn2DT["Code_type_Chet"].ToString();
                     subitemsChet[4] = DateTime.Parse(VCn2DT ["date_load"].ToString()).ToString("d",CultureInfo.CreateSpecificCulture("en-US"));
                     subitemsChet[5] = VCn2DT["ID_LICCHET"].ToString();
                     ListViewItem itm = new ListViewItem(subitemsChet);
                     LvChet.Items.Add(itm);
                 }
                 VCn2DT.Close();   // закрытие reader-а


            }
            if (LvChet.Items.Count > 0)
            {
                LvChet.Focus();  // курсор в таблицу
                LvChet.Select();
                // Counting from the end selects the last account in NUM_ACCOUNT order.
                LvChet.Items[LvChet.Items.Count-1].Selected = true;

            }
         }

        /// <summary>
        /// Exports rows from LvChet as currently displayed, not from a fresh query. The file starts
        /// with four header lines (FK, FROM, TO, CH), followed by one CHSTR line per account.
        /// </summary>
        private void btnUnload_Click(object sender, EventArgs e) {

            if (LvChet.Items.Count == 0) {
                MessageBox.Show("Нет данных для выгрузки, выгрузка невозможна!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            openD = new SaveFileDialog();

            // The default file name is "00", then the trimmed code from FStart.GGlava, then the
            // .CHC extension; the FROM line repeats the same "00"+code value.
            openD.FileName = "00" + FStart.GGlava._Code_Glava.Trim() + ".CHC";
            if (openD.ShowDialog() == DialogResult.Cancel) {
                openD = null;
                return;
            }

            // Passing false overwrites an existing file. Encoding.Default is the system ANSI code
            // page, which the Cyrillic header text is written in.
            System.IO.StreamWriter objWriter = new System.IO.StreamWriter(openD.FileName, false, System.Text.Encoding.Default);

            objWriter.WriteLine("FK|TXAP090101|ГРС_РР|01|");
            objWriter.WriteLine("FROM|||1|00" + FStart.GGlava._Code_Glava.Trim() + "|" + FStart.GGlava._FName_Glava.Trim() + "|");
            objWriter.WriteLine("TO|" + FStart.GGlava._Code_TOFK.Trim() + "|" + FStart.GGlava._FName_TOFK.Trim() + "|1|||");
            objWriter.WriteLine("CH||Федеральный бюджет|1|" + FStart.GGlava._Code_Glava.Trim() + "|||||");
            DateTime FlDate;
            foreach (ListViewItem itemChet in LvChet.Items) { // itemChet - строка таблицы
                // Reads back the en-US short date stored by the load handler and LoadChet, and
                // writes it as dd.MM.yyyy.
                FlDate = DateTime.Parse(itemChet.SubItems[4].Text, CultureInfo.CreateSpecificCulture("en-US"));
                // Field order in a CHSTR line is recipient code, account type, account number,
                // then TOFK code and date, with empty fields between as the separators show.
                objWriter.WriteLine("CHSTR||" + itemChet.SubItems[1].Text.Trim() + "|" + itemChet.SubItems[3].Text.Trim() + "|" + itemChet.SubItems[0].Text.Trim() + "|||" + itemChet.SubItems[2].Text.Trim() + "|||" + FlDate.ToString("dd.MM.yyyy") + "|");
            }

            objWriter.Close();

            MessageBox.Show("Текстовый файл сформирован!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

    }
}
