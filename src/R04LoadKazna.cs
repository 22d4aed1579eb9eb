/*
 * A Windows Forms dialog that loads one treasury reference file through a ClSpravCED object. Open
 * asks for a file, takes the kind from the two characters after the dot in its extension, and
 * enables Load only for CH, BP, TF or VE. Load passes the stored path to the matching ClSpravCED
 * reader, which reports into the progress bar and text box. Both handlers share GSprav's _MacError
 * lines and _Ierr index, so Open must run before Load.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace RR
{
    /// <summary>
    /// Загрузка справочников казначейства (ClSpravCED): вид файла задают первые два знака расширения -
    /// CH лицевые счета (ReadCH), BP участники бюджетного процесса (ReadBP), TF ТОФК (ReadTF), VE (ReadVE)
    /// </summary>
    public class R04LoadKazna : System.Windows.Forms.Form
    {
        private System.Windows.Forms.TextBox TbError;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnOpen;
        private System.Windows.Forms.Button btnLoad;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.ProgressBar Pb;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.OpenFileDialog OpFile;
        private System.ComponentModel.IContainer components = null;

        private ClSpravCED GSprav;                  //объект загрузки справочников казначейства
        private string _PathLoad = "";
        /// <summary>
        /// Set by btnOpen_Click and read by the switch in btnLoad_Click.
        /// </summary>
        private string _Kind = "";

        public R04LoadKazna()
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
            this.TbError = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnOpen = new System.Windows.Forms.Button();
            this.btnLoad = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.Pb = new System.Windows.Forms.ProgressBar();
            this.label1 = new System.Windows.Forms.Label();
            this.OpFile = new System.Windows.Forms.OpenFileDialog();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // TbError
            // 
            this.TbError.Location = new System.Drawing.Point(8, 20);
            this.TbError.Multiline = true;
            this.TbError.Name = "TbError";
            this.TbError.ReadOnly = true;
            this.TbError.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.TbError.Size = new System.Drawing.Size(495, 282);
            this.TbError.TabIndex = 0;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.TbError);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(511, 312);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Контроль загрузки";
            // 
            // btnOpen
            // 
            this.btnOpen.Location = new System.Drawing.Point(544, 30);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new System.Drawing.Size(75, 23);
            this.btnOpen.TabIndex = 3;
            this.btnOpen.Text = "Открыть";
            this.btnOpen.UseVisualStyleBackColor = true;
            this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
            // 
            // btnLoad
            // 
            this.btnLoad.Location = new System.Drawing.Point(544, 59);
            this.btnLoad.Name = "btnLoad";
            this.btnLoad.Size = new System.Drawing.Size(75, 23);
            this.btnLoad.TabIndex = 4;
            this.btnLoad.Text = "Загрузить";
            this.btnLoad.UseVisualStyleBackColor = true;
            this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(544, 360);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 5;
            this.btnClose.Text = "Выход";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // Pb
            // 
            this.Pb.Location = new System.Drawing.Point(14, 363);
            this.Pb.Name = "Pb";
            this.Pb.Size = new System.Drawing.Size(509, 20);
            this.Pb.TabIndex = 6;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label1.Location = new System.Drawing.Point(13, 340);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(118, 13);
            this.label1.TabIndex = 7;
            this.label1.Text = "Обработка данных";
            // 
            // OpFile
            // 
            this.OpFile.RestoreDirectory = true;
            // 
            // R04LoadKazna
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(628, 408);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.Pb);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnLoad);
            this.Controls.Add(this.btnOpen);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "R04LoadKazna";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = " Загрузка справочников казначейства";
            this.Load += new System.EventHandler(this.R04LoadKazna_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void R04LoadKazna_Load(object sender, EventArgs e)
        {
            // Load stays unavailable until Open accepts a file.
            btnLoad.Enabled = false;
        }

        /// <summary>
        /// Выбор файла справочника; вид - по первым двум знакам расширения
        /// </summary>
        private void btnOpen_Click(object sender, EventArgs e)
        {
            TbError.ResetText();
            btnLoad.Enabled = false;
            // A fresh object per selection, so earlier messages and counts do not carry over.
            GSprav = new ClSpravCED();
            // Clearing the name keeps the dialog from preselecting the previous file.
            OpFile.FileName = "";
            if (OpFile.ShowDialog() == DialogResult.Cancel) return;

            _PathLoad = OpFile.FileName;
            string LExt = new FileInfo(_PathLoad).Extension;
            // Extension includes the dot, so ".chx" gives "CH"; an extension shorter than three
            // characters, such as ".c" or none, gives "" and is rejected below.
            _Kind = LExt.Length < 3 ? "" : LExt.Substring(1, 2).ToUpper();
            if (_Kind != "CH" && _Kind != "BP" && _Kind != "TF" && _Kind != "VE")
            {
                MessageBox.Show("Не верно выбран файл!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                // Load stays disabled, so a rejected file cannot be loaded.
                return;
            }
            // _Ierr indexes the last written message: the path goes in slot 0, and the load result
            // goes in slot 1.
            GSprav._Ierr = 0;
            GSprav._MacError[GSprav._Ierr] = "Путь к справочнику - " + _PathLoad;
            TbError.Lines = GSprav._MacError;
            TbError.Refresh();
            btnLoad.Enabled = true;
        }

        /// <summary>
        /// Загрузка выбранного файла методом ClSpravCED его вида
        /// </summary>
        private void btnLoad_Click(object sender, EventArgs e)
        {
            // Every button is off while the read runs on the UI thread; Load is not re-enabled, so
            // each load needs a new Open.
            btnLoad.Enabled = false;
            btnOpen.Enabled = false;
            btnClose.Enabled = false;

            GSprav._PUTH = _PathLoad;
            Pb.Value = 0;   // при отказе (_ERROR = -1) ReadBP/ReadTF/ReadVE не сбрасывают полосу
            string LName = "";
            switch (_Kind)
            {
                case "CH":
                    LName = "Справочник лицевых счетов";
                    GSprav.ReadCH(Pb, TbError);
                    break;
                case "BP":
                    LName = "Справочник участников бюджетного процесса";
                    GSprav.ReadBP(Pb, TbError);
                    break;
                case "TF":
                    LName = "Справочник ТОФК";
                    GSprav.ReadTF(Pb, TbError);
                    FStart.GGlava.ZagrGlava();  // ТОФК главы проставлен UpdateGlava
                    break;
                case "VE":
                    LName = "Справочник VE";
                    GSprav.ReadVE(Pb, TbError);
                    break;
            }
            // Moves past the path line; _ERROR of -1 means failure, and any other value reports
            // _KolRecLoad.
            GSprav._Ierr += 1;
            if (GSprav._ERROR == -1)
                GSprav._MacError[GSprav._Ierr] = LName + " не загружен!";
            else
                GSprav._MacError[GSprav._Ierr] = LName + " обработан. Загружено - " + GSprav._KolRecLoad.ToString() + " записей";
            TbError.Lines = GSprav._MacError;
            TbError.Refresh();

            btnOpen.Enabled = true;
            btnClose.Enabled = true;
        }
    }
}
