/*
 * A dialog that imports a pipe-delimited text file into database tables through OleDb. The Open
 * button picks the file and SpravControl chooses a mode from its extension: "AP" or "INF". The
 * Load button then reads the file line by line and branches on the first field. An APRC line
 * builds a header record in the shared R01LookRu.GRRINFO object and saves it with RR_Info_Add.
 * APBASTR and APLBOSTR lines insert amount rows that take their Id_RR from GRRINFO._ID_RR, so each
 * row joins the header loaded before it. GRRINFO._Code_return acts as the shared error flag
 * between the steps. In INF mode, the row amounts are also summed into form fields, and
 * EditAPRCINF writes those sums back to the header.
 */
namespace RR
{
    using System;
    using System.IO;
    using System.ComponentModel;
    using System.Drawing;
    using System.Text;
    using System.Windows.Forms;
    using System.Data.OleDb;


    /// <summary>
    /// функци¤ загузки расходного расписани¤ из текстового файла
    /// 
    /// ѕредусловие
    /// 1. установленна соединение с базой данных
    /// 2. установленна рабоча¤ директори¤
    /// 3. заполнен массив глобальных характеристик
    /// 4. считан справочник —ED
    /// 
    /// </summary>
	public class R06LoadRR : System.Windows.Forms.Form
	{
        #region
		private System.Windows.Forms.TextBox TbError;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button btnOpen;
		private System.Windows.Forms.Button btnLoad;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.ProgressBar Pb;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label Lbpb;
		private System.Windows.Forms.OpenFileDialog OpFile;

		/// <summary>
		/// Created anew on every Open click; its _MacError array, indexed by _Ierr, holds the
		/// messages shown in TbError, and _ERROR carries the result of SpravControl.
		/// </summary>
		private ClSpravCED GSprav;					//объект загрузки —D	

		/// <summary>
		/// Scratch value reused by LoadARC to build each date before it is stored as text.
		/// </summary>
		private System.DateTime InfoDD;				//рабоча¤ объект даты
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Full path picked in the Open dialog; btnLoad_Click reads this file.
		/// </summary>
		private string _PathLoad = "";
		/// <summary>
		/// Import mode set by SpravControl: "AP" for a file whose extension starts with AP, "INF"
		/// for one starting with IN; any other value makes btnLoad_Click skip every record type.
		/// </summary>
		private string _Rash = "";
		/// <summary>
		/// BAe1..BAe3 are running sums of the three yearly BA amounts of the current INF header's
		/// APBASTR rows; EditAPRCINF stores them and sets them back to zero.
		/// </summary>
		private decimal BAe1 = 0;
		private decimal BAe2 = 0;
		private decimal BAe3 = 0;

		/// <summary>
		/// Lboe1..Lboe3 are the matching running sums for APLBOSTR rows in INF mode, flushed and
		/// zeroed by EditAPRCINF together with the BA sums.
		/// </summary>
		private decimal Lboe1 = 0;
		private decimal Lboe2 = 0;
		private decimal Lboe3 = 0;
        #endregion
		#region
		public R06LoadRR()
		{
            
			InitializeComponent();
		}
        #endregion
        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.TbError = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnOpen = new System.Windows.Forms.Button();
            this.btnLoad = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.Pb = new System.Windows.Forms.ProgressBar();
            this.label1 = new System.Windows.Forms.Label();
            this.Lbpb = new System.Windows.Forms.Label();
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
            this.btnClose.Click += new System.EventHandler(this.button3_Click);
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
            // Lbpb
            // 
            this.Lbpb.AutoSize = true;
            this.Lbpb.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Lbpb.ForeColor = System.Drawing.Color.Maroon;
            this.Lbpb.Location = new System.Drawing.Point(94, 341);
            this.Lbpb.Name = "Lbpb";
            this.Lbpb.Size = new System.Drawing.Size(0, 13);
            this.Lbpb.TabIndex = 8;
            // 
            // OpFile
            // 
            this.OpFile.FileName = "092091S08071503.exe";
            this.OpFile.RestoreDirectory = true;
            // 
            // R06LoadRR
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(628, 408);
            this.Controls.Add(this.Lbpb);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.Pb);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnLoad);
            this.Controls.Add(this.btnOpen);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(750, 430);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(634, 430);
            this.Name = "R06LoadRR";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = " Загрузка РР из текстовых файлов";
            this.Load += new System.EventHandler(this.R04LoadKazna_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
		#region Function
		private void button3_Click(object sender, EventArgs e)
		{    
			Close();  
		}

		/// <summary>
		/// Load stays disabled until a file has been chosen, because btnLoad_Click depends on the
		/// GSprav object and the path that btnOpen_Click sets up.
		/// </summary>
		private void R04LoadKazna_Load(object sender, EventArgs e)
		{
			btnLoad.Enabled = false;
		}
		
		/// <summary>
		/// Lets the user pick a file, records its path, enables Load and checks the file name with
		/// SpravControl; a failed check only shows a warning.
		/// </summary>
		private void btnOpen_Click(object sender, EventArgs e)
		{
			TbError.ResetText();

			// A fresh GSprav resets the message list and the error code before each new choice.
			GSprav = new ClSpravCED();
			
			this.OpFile.Filter = "";   
			this.OpFile.InitialDirectory = "";
			this.OpFile.FileName = "";
			this.OpFile.DefaultExt = "";  
           
			// On Cancel the method returns before the path and the Load button are touched.
			if(this.OpFile.ShowDialog() == DialogResult.Cancel)return;        
			TbError.ResetText();

			this._PathLoad = OpFile.FileName;
			btnLoad.Enabled = true;
			
			// The chosen path becomes message 0; btnLoad_Click later resets _Ierr to 0 and appends
			// after it.
			GSprav._Ierr = 0;
			GSprav._MacError[GSprav._Ierr] = "Путь к справочнику - " + _PathLoad;
			this.TbError.Lines = GSprav._MacError;
			this.TbError.Refresh();

			SpravControl (OpFile.FileName);

            // SpravControl sets _ERROR to -1 for an unknown extension or, in AP mode, a file name
            // that does not start with the current chapter code.
            if (GSprav._ERROR == -1)//неверно выбран файл
			    MessageBox.Show("Не верно выбран файл!","Внимание!",MessageBoxButtons.OK, MessageBoxIcon.Stop);
		}
		
		/// <summary>
		/// Runs the import. It disables all three buttons, reads every line and hands each one to
		/// the loader for its record type and mode. The buttons are enabled again at the end or on
		/// each early return. The first field decides the record type: FROM is checked against the
		/// current chapter, APRC starts a header, and APBASTR and APLBOSTR add rows to that header.
		/// </summary>
		private void btnLoad_Click(object sender, EventArgs e)
		{
			
            this.btnLoad.Enabled = false;
			this.btnOpen.Enabled = false;
			this.btnClose.Enabled = false;

			FileInfo F = new FileInfo(_PathLoad);
			GSprav._PUTH = _PathLoad; 

			// The bar rises by one per line and stops at 800, so a file with more lines shows a
			// full bar until the end.
			Pb.Minimum=0;
			Pb.Maximum=800;
            
			string PStrLine;
			// "0" until the first APRC line met with _Code_return 0 in INF mode; after that, each
			// such APRC line first flushes the totals of the header before it.
			string IDRASP = "0";
			GSprav._Ierr = 0;
			// The shared error flag starts clean; loaders set it to -1 when a lookup fails.
			R01LookRu.GRRINFO._Code_return = 0;

			//открыть файл -- читаем все строки
			StreamReader Rest = new StreamReader (GSprav._PUTH,System.Text.Encoding.Default);

			//цикл перебора построчный
			while (!Rest.EndOfStream)
			{	
				if (Pb.Value < Pb.Maximum)
					Pb.Value = Pb.Value + 1;
				Pb.Refresh();
				PStrLine = Rest.ReadLine();

                // Every record is split on '|'; field 0 is the record type, and the loaders split
                // the same line again for their own fields.
                string[] strarr = PStrLine.Split('|');
				

				//контроль соответствию кодов гл ав файла и программы
				if (strarr[0]=="FROM")
				{
					// Field 4 of a FROM line must equal "00" followed by the current chapter code,
					// for example "00" + "123" gives "00123"; a mismatch closes the file and stops
					// the import in either mode.
					if (strarr[4] != "00"+FStart.GGlava._Code_Glava)
					{
                        MessageBox.Show("Код Главы в текстовом файле не совпадает с кодом текущей Главы!","Внимание!",MessageBoxButtons.OK, MessageBoxIcon.Stop);												
						Rest.Close();
						btnLoad.Enabled = true;
						btnOpen.Enabled = true;
						btnClose.Enabled = true;
						
						return;				
					}
				}

				
				//загрузка с расходного расписани¤
				if (this._Rash == "AP")
				{
					//загрузка вид по срокам
					if (strarr[0]=="APRC")
						LoadARC(PStrLine);
					// This check runs after every AP line, not only APRC lines; once LoadARC fails
					// the account lookup, the import stops and the messages are cleared.
					if(R01LookRu.GRRINFO._Code_return == -1)
					{
						Rest.Close();
						Pb.Value = 0;
						TbError.ResetText();

						btnLoad.Enabled = true;
						btnOpen.Enabled = true;
						btnClose.Enabled = true;
						
						return;
					}
				}

				//загрузка с —водной бюджетной росписи
				if (this._Rash == "INF")
				{
					//загрузка вид по срокам
					if (strarr[0]=="APRC")
					{
						// EditAPRCINF must run before LoadARCINF, because LoadARCINF resets
						// GRRINFO and would lose the _ID_RR of the previous header that the totals
						// belong to.
						if (R01LookRu.GRRINFO._Code_return == 0)
						{
							if (IDRASP == "1")
								EditAPRCINF();
							IDRASP = "1";
						}
						// The flag is cleared so that a failed header earlier in the file does not
						// block this one.
						R01LookRu.GRRINFO._Code_return = 0;
						
						LoadARCINF(PStrLine);
						

                        // A header whose account could not be resolved ends processing of this
                        // line; its error text was already shown by LoadARCINF, and the ResetText
                        // call here clears it from the box.
                        if (R01LookRu.GRRINFO._Code_return == -1)
                        {
                            TbError.ResetText();
								
                            continue;
                        }
							
					}
				}


				//расходное расписание
				if (this._Rash == "AP")
				{
					// In AP mode, rows are inserted with the amounts as given; no totals are kept,
					// since the APRC line carries its own totals.
					if (strarr[0]=="APBASTR")
						LoadAPBASTR(PStrLine);
					
					if (strarr[0]=="APLBOSTR")
						LoadAPLBOSTR(PStrLine);
				}


				//сводна¤ бюджетна¤ роспись
				if (this._Rash == "INF")
				{
					// While the last INF header failed, its rows are skipped until the next APRC
					// line clears the flag.
					if(R01LookRu.GRRINFO._Code_return == -1)
					{
						continue;
					}

					if (strarr[0]=="APBASTR")
					{
						LoadAPBASTRINF(PStrLine);
					}
					if (strarr[0]=="APLBOSTR")
					{
						LoadAPLBOSTRINF(PStrLine);
                       
					}          
				}
			}







			//закрыть файл
			Rest.Close();
			
			// The header read last has no following APRC line to trigger its flush, so its totals
			// are written here if it loaded cleanly.
			if (this._Rash == "INF")
			{
				if (R01LookRu.GRRINFO._Code_return == 0)
				{
					EditAPRCINF();
				}
			}
			
			
			Pb.Value = 0;
		
            
			//контроль загрузки
			GSprav._Ierr += 1;
			// The completion message is appended after any lookup messages written during the
			// import.
			GSprav._MacError[GSprav._Ierr] = "Текстовый файл расходных расписаний загружен!";	
			this.TbError.Lines = GSprav._MacError;
			this.TbError.Refresh();


			btnLoad.Enabled = true;
			btnOpen.Enabled = true;
			btnClose.Enabled = true;
		}




		
		
		/// <summary>
		/// Builds a header from an AP-mode APRC line. It takes fields 2–5, 8, 11, 12 and 14–19,
		/// fills GRRINFO, resolves the account in field 8 and saves the header with RR_Info_Add. If
		/// the account is not found, it shows a message and returns before saving; btnLoad_Click
		/// then stops the import.
		/// </summary>
		private void LoadARC(string PStrLine)
		{
            R01LookRu.GRRINFO.Reset();
			//настройка на строку
            string[] strarr = PStrLine.Split('|');

			
			//номер расписани¤
			R01LookRu.GRRINFO._NUM_RR = strarr[2];
			

			//дата расходного расписани¤
			if (strarr[3].Trim().Length != 0)
			{
				// Dates are read by position as two-digit day at 0, two-digit month at 3 and
				// four-digit year at 6, so the separator characters are ignored; an empty field
				// stores null.
				InfoDD = new DateTime(Convert.ToInt16(strarr[3].Substring(6,4)),Convert.ToInt16(strarr[3].Substring(3,2)),Convert.ToInt16(strarr[3].Substring(0,2)));
				R01LookRu.GRRINFO._DATE_RR = InfoDD.ToString();
			}
			else
				R01LookRu.GRRINFO._DATE_RR = null;



			//дата исполнени¤ расходного расписани¤
			if (strarr[4].Trim().Length != 0)
			{
				InfoDD = new DateTime(Convert.ToInt16(strarr[4].Substring(6,4)),Convert.ToInt16(strarr[4].Substring(3,2)),Convert.ToInt16(strarr[4].Substring(0,2)));
				R01LookRu.GRRINFO._DATE_ACTIVE_RR = InfoDD.ToString();
			}
			else
				R01LookRu.GRRINFO._DATE_ACTIVE_RR = null;


			// Field 5 must be an integer in Int16 range; an empty or non-numeric value makes
			// Convert throw.
			R01LookRu.GRRINFO._ID_SECRET = Convert.ToInt16(strarr[5]);





			//лицевой счет    
			R01LookRu.GRRINFO._NUM_ACCOUNT_BP = strarr[8]; 

			// LoadLicChtet fills the BP, TOFK and account ids from field 8 or sets _Code_return to
			// -1.
			LoadLicChtet(strarr[8]);
			if (R01LookRu.GRRINFO._Code_return == -1)
			{
				MessageBox.Show("В базе данных отсутствуют необходимые лицевые счета! Загрузка невозможна!","Внимание!",MessageBoxButtons.OK, MessageBoxIcon.Stop);
				return;
			}


			R01LookRu.GRRINFO._NAME_SPEC_DIRECTIVE = strarr[11];
            R01LookRu.GRRINFO._CODE_SPEC_DIRECTIVE = strarr[12];
			// The type code defaults to "03" and is overwritten by each check in turn, so the last
			// match wins: "0103" contains "01", giving "01", and then "03", giving "04".
			R01LookRu.GRRINFO._CODE_TYPE_RR = "03";
			if (strarr[12].IndexOf("01") != -1) R01LookRu.GRRINFO._CODE_TYPE_RR = "01";
			if (strarr[12].IndexOf("03") != -1) R01LookRu.GRRINFO._CODE_TYPE_RR = "04";
			if (strarr[12].IndexOf("05") != -1) R01LookRu.GRRINFO._CODE_TYPE_RR = "05";
		

			
			// Both '.' and ',' are turned into the separator of FStart.GCultureInfo, so "1500.25"
			// and "1500,25" both give 1500.25.
			if (strarr[14].Trim().Length != 0)
			{
				strarr[14] = strarr[14].Replace(".",FStart.GCultureInfo.NumberFormat.NumberDecimalSeparator);
				strarr[14] = strarr[14].Replace(",",FStart.GCultureInfo.NumberFormat.NumberDecimalSeparator);                 
				R01LookRu.GRRINFO._BA_ITOGO_YEAR1 = Convert.ToDecimal(strarr[14]);
			}
			else R01LookRu.GRRINFO._BA_ITOGO_YEAR1 = 0;
				
			if (strarr[15].Trim().Length != 0)
			{
				strarr[15] = strarr[15].Replace(".",FStart.GCultureInfo.NumberFormat.NumberDecimalSeparator);
				strarr[15] = strarr[15].Replace(",",FStart.GCultureInfo.NumberFormat.NumberDecimalSeparator);
				R01LookRu.GRRINFO._BA_ITOGO_YEAR2 = Convert.ToDecimal(strarr[15]);
			}
			else R01LookRu.GRRINFO._BA_ITOGO_YEAR2 = 0;
				
			if (strarr[16].Trim().Length != 0)
			{
				strarr[16] = strarr[16].Replace(".",FStart.GCultureInfo.NumberFormat.NumberDecimalSeparator);
				strarr[16] = strarr[16].Replace(",",FStart.GCultureInfo.NumberFormat.NumberDecimalSeparator);
				R01LookRu.GRRINFO._BA_ITOGO_YEAR3 = Convert.ToDecimal(strarr[16]);
			}
			else R01LookRu.GRRINFO._BA_ITOGO_YEAR3 = 0;
				
			if (strarr[17].Trim().Length != 0)
			{
				strarr[17] = strarr[17].Replace(".",FStart.GCultureInfo.NumberFormat.NumberDecimalSeparator);
				strarr[17] = strarr[17].Replace(",",FStart.GCultureInfo.NumberFormat.NumberDecimalSeparator);
				R01LookRu.GRRINFO._LBO_ITOGO_YEAR1 = Convert.ToDecimal(strarr[17]);
			}
			else R01LookRu.GRRINFO._LBO_ITOGO_YEAR1 = 0;
				
			if (strarr[18].Trim().Length != 0)
			{
				strarr[18] = strarr[18].Replace(".",FStart.GCultureInfo.NumberFormat.NumberDecimalSeparator);
				strarr[18] = strarr[18].Replace(",",FStart.GCultureInfo.NumberFormat.NumberDecimalSeparator);
				R01LookRu.GRRINFO._LBO_ITOGO_YEAR2 = Convert.ToDecimal(strarr[18]);
			}
			else R01LookRu.GRRINFO._LBO_ITOGO_YEAR2 = 0;
				
			if (strarr[19].Trim().Length != 0)
			{
				strarr[19] = strarr[19].Replace(".",FStart.GCultureInfo.NumberFormat.NumberDecimalSeparator);
				strarr[19] = strarr[19].Replace(",",FStart.GCultureInfo.NumberFormat.NumberDecimalSeparator);
				R01LookRu.GRRINFO._LBO_ITOGO_YEAR3 = Convert.ToDecimal(strarr[19]);
			}
			else R01LookRu.GRRINFO._LBO_ITOGO_YEAR3 = 0;				



			// The executor fields come from the logged-in user held in FStart.GUser.
			R01LookRu.GRRINFO._ID_STATUS = 1;
			R01LookRu.GRRINFO._FIO_EXECUTOR = FStart.GUser._Fio;
			R01LookRu.GRRINFO._POST_EXECUTOR = FStart.GUser._Dolg; 
			R01LookRu.GRRINFO._PHONE_EXECUTOR = FStart.GUser._Num_Phone;

			R01LookRu.GRRINFO._NUM_RR_INT = 0;

			R01LookRu.GRRINFO.RR_Info_Add();
		}
		/// <summary>
		/// Inserts one AP-mode BA row into RR_ROW_BA for the current header. Field 1 is a budget
		/// code; fields 3–5 hold the three yearly amounts, and an empty amount counts as 0. Field 2
		/// is the purpose code.
		/// </summary>
		private void LoadAPBASTR(string PStrLine)
		{
            string[] strarr = PStrLine.Split('|');

			// Field 1 must be at least 20 characters long and is cut into lengths 3, 4, 7, 3 and
			// 3, at offsets 0, 3, 7, 14 and 17; a shorter code makes Substring throw.
			string aa = strarr[1].Substring(0,3);
			string bb = strarr[1].Substring(3,4);
			string cc = strarr[1].Substring(7,7);
			string dd = strarr[1].Substring(14,3);
			string ee = strarr[1].Substring(17,3);

			string pp = strarr[2];


			decimal SumYer1;
			if (strarr[3].Trim().Length != 0)
			{
				// Both separators become the culture separator before parsing, so "12.5" and
				// "12,5" each give 12.5.
				strarr[3] = strarr[3].Replace(",",FStart.GCultureInfo.NumberFormat.NumberDecimalSeparator);
				strarr[3] = strarr[3].Replace(".",FStart.GCultureInfo.NumberFormat.NumberDecimalSeparator);
				SumYer1 = Convert.ToDecimal(strarr[3]);
			}
			else 
			{
				SumYer1 = 0;
			}
            
			decimal SumYer2;
			if (strarr[4].Trim().Length != 0)
			{
				strarr[4] = strarr[4].Replace(",",FStart.GCultureInfo.NumberFormat.NumberDecimalSeparator);
				strarr[4] = strarr[4].Replace(".",FStart.GCultureInfo.NumberFormat.NumberDecimalSeparator);
				SumYer2 = Convert.ToDecimal(strarr[4]);
			}
			else 
			{
				SumYer2 = 0;
			}
            
			decimal SumYer3;
			if (strarr[5].Trim().Length != 0)
			{
				strarr[5] = strarr[5].Replace(",",FStart.GCultureInfo.NumberFormat.NumberDecimalSeparator);
				strarr[5] = strarr[5].Replace(".",FStart.GCultureInfo.NumberFormat.NumberDecimalSeparator);
				SumYer3 = Convert.ToDecimal(strarr[5]);
			}
			else 
			{
				SumYer3 = 0;
			}
            
            string strsql;
			strsql =" INSERT INTO  RR_ROW_BA(Id_RR,CODE_GLAVA,CODE_RAZDEL,CODE_STATIA, ";
			strsql +="CODE_VID,CODE_KOSGU,BA_YEAR1,BA_YEAR2,BA_YEAR3,CODE_PUPOSE)";
			strsql +=" VALUES(?,?,?,?,?,?,?,?,?,?)";
		
			OleDbCommand myCommand = new OleDbCommand(strsql,FStart.Gds._OleCon2007);
			try
			{
				// OleDb binds '?' placeholders by position, so these parameters must be added in
				// the column order of the VALUES list; the names only serve the lookups below.
				myCommand.Parameters.Add(new OleDbParameter("?o", OleDbType.BigInt));
				myCommand.Parameters.Add(new OleDbParameter("?a", OleDbType.VarChar));
				myCommand.Parameters.Add(new OleDbParameter("?b", OleDbType.VarChar));
				myCommand.Parameters.Add(new OleDbParameter("?c", OleDbType.VarChar));
				myCommand.Parameters.Add(new OleDbParameter("?d", OleDbType.VarChar));
				myCommand.Parameters.Add(new OleDbParameter("?e", OleDbType.VarChar));
				myCommand.Parameters.Add(new OleDbParameter("?u", OleDbType.Decimal));
				myCommand.Parameters.Add(new OleDbParameter("?t", OleDbType.Decimal));
				myCommand.Parameters.Add(new OleDbParameter("?r", OleDbType.Decimal));
				myCommand.Parameters.Add(new OleDbParameter("?l", OleDbType.VarChar));

				myCommand.Parameters["?o"].Value = R01LookRu.GRRINFO._ID_RR;
				myCommand.Parameters["?a"].Value = aa;
				myCommand.Parameters["?b"].Value = bb;
				myCommand.Parameters["?c"].Value = cc;
				myCommand.Parameters["?d"].Value = dd;
				myCommand.Parameters["?e"].Value = ee;
				myCommand.Parameters["?u"].Value = SumYer1;
				myCommand.Parameters["?t"].Value = SumYer2;
				myCommand.Parameters["?r"].Value = SumYer3;
			
				// A blank purpose code is stored as a single space instead of an empty string.
				if (pp.Trim().Length == 0)
					myCommand.Parameters["?l"].Value = " ";
				else
					myCommand.Parameters["?l"].Value = pp;
				myCommand.ExecuteNonQuery();
			}
			finally
			{
				myCommand.Dispose();
			}
			
		}
		
		/// <summary>
		/// Same as LoadAPBASTR, but the three amounts go to the LBO columns of RR_ROW_LBO.
		/// </summary>
		private void LoadAPLBOSTR(string PStrLine)
		{
            string[] strarr = PStrLine.Split('|');

			string aa = strarr[1].Substring(0,3);
			string bb = strarr[1].Substring(3,4);
			string cc = strarr[1].Substring(7,7);
			string dd = strarr[1].Substring(14,3);
			string ee = strarr[1].Substring(17,3);

			string pp = strarr[2];


			decimal SumYer1;
			if (strarr[3].Trim().Length != 0)
			{
				strarr[3] = strarr[3].Replace(",",FStart.GCultureInfo.NumberFormat.NumberDecimalSeparator);
				strarr[3] = strarr[3].Replace(".",FStart.GCultureInfo.NumberFormat.NumberDecimalSeparator);
				SumYer1 = Convert.ToDecimal(strarr[3]);
			}
			else 
			{
				SumYer1 = 0;
			}
            
			decimal SumYer2;
			if (strarr[4].Trim().Length != 0)
			{
				strarr[4] = strarr[4].Replace(",",FStart.GCultureInfo.NumberFormat.NumberDecimalSeparator);
				strarr[4] = strarr[4].Replace(".",FStart.GCultureInfo.NumberFormat.NumberDecimalSeparator);
				SumYer2 = Convert.ToDecimal(strarr[4]);
			}
			else 
			{
				SumYer2 = 0;
			}
            
			decimal SumYer3;
			if (strarr[5].Trim().Length != 0)
			{
				strarr[5] = strarr[5].Replace(",",FStart.GCultureInfo.NumberFormat.NumberDecimalSeparator);
				strarr[5] = strarr[5].Replace(".",FStart.GCultureInfo.NumberFormat.NumberDecimalSeparator);
				SumYer3 = Convert.ToDecimal(strarr[5]);
			}
			else 
			{
				SumYer3 = 0;
			}
            
            string strsql;
			strsql =" INSERT INTO  RR_ROW_LBO(Id_RR,CODE_GLAVA,CODE_RAZDEL,CODE_STATIA, ";
			strsql +="CODE_VID,CODE_KOSGU,LBO_YEAR1,LBO_YEAR2,LBO_YEAR3,CODE_PUPOSE)";
			strsql +=" VALUES(?,?,?,?,?,?,?,?,?,?)";
		
			
			OleDbCommand myCommand = new OleDbCommand(strsql,FStart.Gds._OleCon2007);
			try
			{
				myCommand.Parameters.Add(new OleDbParameter("?o", OleDbType.BigInt));
				myCommand.Parameters.Add(new OleDbParameter("?a", OleDbType.VarChar));
				myCommand.Parameters.Add(new OleDbParameter("?b", OleDbType.VarChar));
				myCommand.Parameters.Add(new OleDbParameter("?c", OleDbType.VarChar));
				myCommand.Parameters.Add(new OleDbParameter("?d", OleDbType.VarChar));
				myCommand.Parameters.Add(new OleDbParameter("?e", OleDbType.VarChar));
				myCommand.Parameters.Add(new OleDbParameter("?u", OleDbType.Decimal));
				myCommand.Parameters.Add(new OleDbParameter("?t", OleDbType.Decimal));
				myCommand.Parameters.Add(new OleDbParameter("?r", OleDbType.Decimal));
				myCommand.Parameters.Add(new OleDbParameter("?l", OleDbType.VarChar));

				myCommand.Parameters["?o"].Value = R01LookRu.GRRINFO._ID_RR;
				myCommand.Parameters["?a"].Value = aa;
				myCommand.Parameters["?b"].Value = bb;
				myCommand.Parameters["?c"].Value = cc;
				myCommand.Parameters["?d"].Value = dd;
				myCommand.Parameters["?e"].Value = ee;
				myCommand.Parameters["?u"].Value = SumYer1;
				myCommand.Parameters["?t"].Value = SumYer2;
				myCommand.Parameters["?r"].Value = SumYer3;
			
				if (pp.Trim().Length == 0)
					myCommand.Parameters["?l"].Value = " ";
				else
					myCommand.Parameters["?l"].Value = pp;
				myCommand.ExecuteNonQuery();
			}
			finally
			{
				myCommand.Dispose();
			}
			
		}
		
		/// <summary>
		/// Checks the chosen file name and sets _Rash; GSprav._ERROR ends at 0 when the name is
		/// accepted and -1 when it is not.
		/// </summary>
		private void SpravControl(string Lname)
		{
			GSprav._ERROR = 0 ; //присваимаем ошибки
			string FOLD = "";
			// Built from the file path itself, so Dir.Name is the file's own name with its
			// extension, not the name of its folder.
			DirectoryInfo Dir = new DirectoryInfo(Lname);
			FileInfo F = new FileInfo (Lname);
			// Characters 2–3 of the extension, upper-cased: ".ap5" gives "AP" and ".inf" gives
			// "IN"; an extension of fewer than three characters gives "" and falls to the error
			// case.
			string LExtension = F.Extension.Length >= 3 ? F.Extension.Substring(1,2).ToUpper() : "";

			switch (LExtension)
			{
				case "AP":	//расходное расписание
					_Rash = "AP";
					break;
				// INF files return here, so only AP files reach the chapter check on the file
				// name.
				case "IN":	//сводна¤ бюджетна¤ роспись
					_Rash = "INF";
					return;
				default:
					GSprav._ERROR = -1;	
					return;
			}
			FOLD = Dir.Name;
			// The first five characters of the file name must equal "00" plus the trimmed chapter
			// code; the name must therefore be at least five characters long.
			if( FOLD.Substring(0,5) != "00"+FStart.GGlava._Code_Glava.Trim()) 
				GSprav._ERROR = -1;	//файл загружаетс¤ не дл¤ выбранной √лавы	
		}

		/// <summary>
		/// Looks up an account by its number in spr_ACCOUNT and copies its BP, TOFK and account ids
		/// into GRRINFO. If several rows match, the last one read wins; if none match, _Code_return
		/// becomes -1. It never sets the flag back to 0.
		/// </summary>
		private void LoadLicChtet(string LLicChet)
		{
			string strsql;
			strsql = " Select Id_bp,Id_tofk,ID_ACCOUNT  from spr_ACCOUNT";
			strsql = strsql + " Where Num_Account =  ?";

			using(OleDbCommand myCommand = new OleDbCommand(strsql, FStart.Gds._OleCon2007))
			{
				myCommand.Parameters.Add(new OleDbParameter("?n", OleDbType.VarChar));
				myCommand.Parameters["?n"].Value = LLicChet;
				OleDbDataReader myReader = myCommand.ExecuteReader();
				if (myReader.HasRows)
				{
					while(myReader.Read())
					{
						R01LookRu.GRRINFO._ID_BP = Convert.ToInt32(myReader["Id_bp"]);
						R01LookRu.GRRINFO._ID_TOFK = Convert.ToInt32(myReader["ID_Tofk"]);
						R01LookRu.GRRINFO._ID_ACCOUNT = Convert.ToInt32(myReader["ID_ACCOUNT"]);
					}
				}
				else R01LookRu.GRRINFO._Code_return = -1;		//лицевой счет не найден 
				myReader.Close();
			}
		}

		/// <summary>
		/// Builds a header from an INF-mode APRC line. It resolves the BP code in field 1, requires
		/// exactly one account for that BP, and only then saves a header with fixed defaults, the
		/// current time as its date and zero totals. If the account check fails, it adds a message
		/// and saves nothing; the flag stays -1, and btnLoad_Click skips the rows that follow.
		/// </summary>
		private void LoadARCINF(string PStrLine)
		{
            R01LookRu.GRRINFO.Reset();

			//настройка на строку
            string[] strarr = PStrLine.Split('|');



			//код Ѕѕ
			lid_bp(strarr[1]);

			// lid_LicChet sets _Code_return again from its own count check, so its result decides
			// whether the header is saved.
			lid_LicChet();

			if (R01LookRu.GRRINFO._Code_return == -1)//проверка на наличие л.с
			{
				GSprav._Ierr += 1;
				GSprav._MacError[GSprav._Ierr] = "В базе данных  лицевой счет отсутствует  или определен неоднозначно";	
				this.TbError.Lines = GSprav._MacError;
				this.TbError.Refresh();
			}
			else
			{
				R01LookRu.GRRINFO._ID_RRR = 0;
				R01LookRu.GRRINFO._NUM_RR = "0";
				R01LookRu.GRRINFO._NUM_RR_INT = 0;
				R01LookRu.GRRINFO._ID_STATUS = 1;
				R01LookRu.GRRINFO._ID_SECRET = 0;
				R01LookRu.GRRINFO._DATE_RR = System.DateTime.Now.ToString ();
				R01LookRu.GRRINFO._DATE_ACTIVE_BA = null;
				R01LookRu.GRRINFO._DATE_ACTIVE_LBO = null;
				R01LookRu.GRRINFO._DATE_ACTIVE_OF = null;

                R01LookRu.GRRINFO._CODE_SPEC_DIRECTIVE = strarr[5];
                R01LookRu.GRRINFO._NAME_SPEC_DIRECTIVE = strarr[4];
				R01LookRu.GRRINFO._CODE_TYPE_RR = "03";
                if (strarr[5].IndexOf("01") != -1) R01LookRu.GRRINFO._CODE_TYPE_RR = "01";
                if (strarr[5].IndexOf("03") != -1) R01LookRu.GRRINFO._CODE_TYPE_RR = "04";
                if (strarr[5].IndexOf("05") != -1) R01LookRu.GRRINFO._CODE_TYPE_RR = "05";

				//накатка RR_ROW_BA
				R01LookRu.GRRINFO._BA_ITOGO_YEAR1 = 0;
				// The totals start at zero; EditAPRCINF later replaces them with the sums of this
				// header's rows and also sets NUM_RR.
				R01LookRu.GRRINFO._BA_ITOGO_YEAR2 = 0;
				R01LookRu.GRRINFO._BA_ITOGO_YEAR3 = 0;

				R01LookRu.GRRINFO._LBO_ITOGO_YEAR1 = 0;
				R01LookRu.GRRINFO._LBO_ITOGO_YEAR2 = 0;
				R01LookRu.GRRINFO._LBO_ITOGO_YEAR3 = 0;


				R01LookRu.GRRINFO._FIO_EXECUTOR = FStart.GUser._Fio;
				R01LookRu.GRRINFO._POST_EXECUTOR = FStart.GUser._Dolg; 
				R01LookRu.GRRINFO._PHONE_EXECUTOR = FStart.GUser._Num_Phone;

				R01LookRu.GRRINFO._NUM_RR_INT = 0;
				R01LookRu.GRRINFO.RR_Info_Add();
			}

			
		}

		/// <summary>
		/// Inserts one INF-mode BA row and adds its three amounts to BAe1..BAe3. Here the amounts
		/// sit in fields 2–4, one place earlier than in the AP layout, because this layout has no
		/// purpose field.
		/// </summary>
		private void LoadAPBASTRINF(string PStrLine)
		{
            string[] strarr = PStrLine.Split('|');

			string aa = strarr[1].Substring(0,3);
			string bb = strarr[1].Substring(3,4);
			string cc = strarr[1].Substring(7,7);
			string dd = strarr[1].Substring(14,3);
			string ee = strarr[1].Substring(17,3);

			// INF rows carry no purpose code, so a single space is always stored.
			string pp = " ";
			

			decimal SumYer1;
			if (strarr[2].Trim().Length != 0)
			{
				strarr[2] = strarr[2].Replace(",",FStart.GCultureInfo.NumberFormat.NumberDecimalSeparator);
				strarr[2] = strarr[2].Replace(".",FStart.GCultureInfo.NumberFormat.NumberDecimalSeparator);
				SumYer1 = Convert.ToDecimal(strarr[2]);
			}
			else 
			{
				SumYer1 = 0;
			}
			// For example, two rows with 100 and 50 in the first year leave BAe1 at 150, the value
			// EditAPRCINF later writes to BA_ITOGO_YEAR1.
			BAe1 = BAe1 + SumYer1;
			


			decimal SumYer2;
			if (strarr[3].Trim().Length != 0)
			{
				strarr[3] = strarr[3].Replace(",",FStart.GCultureInfo.NumberFormat.NumberDecimalSeparator);
				strarr[3] = strarr[3].Replace(".",FStart.GCultureInfo.NumberFormat.NumberDecimalSeparator);
				SumYer2 = Convert.ToDecimal(strarr[3]);
			}
			else 
			{
				SumYer2 = 0;
			}
			BAe2 = BAe2 + SumYer2;
			


			decimal SumYer3;
			if (strarr[4].Trim().Length != 0)
			{
				strarr[4] = strarr[4].Replace(",",FStart.GCultureInfo.NumberFormat.NumberDecimalSeparator);
				strarr[4] = strarr[4].Replace(".",FStart.GCultureInfo.NumberFormat.NumberDecimalSeparator);
				SumYer3 = Convert.ToDecimal(strarr[4]);
			}
			else 
			{
				SumYer3 = 0;
			}
			BAe3 = BAe3 + SumYer3;
			
			
			string strsql;
			strsql =" INSERT INTO  RR_ROW_BA(Id_RR,CODE_GLAVA,CODE_RAZDEL,CODE_STATIA, ";
			strsql +="CODE_VID,CODE_KOSGU,BA_YEAR1,BA_YEAR2,BA_YEAR3,CODE_PUPOSE)";
			strsql +=" VALUES(?,?,?,?,?,?,?,?,?,?)";
		
			OleDbCommand myCommand = new OleDbCommand(strsql,FStart.Gds._OleCon2007);
			try
			{
				myCommand.Parameters.Add(new OleDbParameter("?o", OleDbType.BigInt));
				myCommand.Parameters.Add(new OleDbParameter("?a", OleDbType.VarChar));
				myCommand.Parameters.Add(new OleDbParameter("?b", OleDbType.VarChar));
				myCommand.Parameters.Add(new OleDbParameter("?c", OleDbType.VarChar));
				myCommand.Parameters.Add(new OleDbParameter("?d", OleDbType.VarChar));
				myCommand.Parameters.Add(new OleDbParameter("?e", OleDbType.VarChar));
				myCommand.Parameters.Add(new OleDbParameter("?u", OleDbType.Decimal));
				myCommand.Parameters.Add(new OleDbParameter("?t", OleDbType.Decimal));
				myCommand.Parameters.Add(new OleDbParameter("?r", OleDbType.Decimal));
				myCommand.Parameters.Add(new OleDbParameter("?l", OleDbType.VarChar));

				myCommand.Parameters["?o"].Value = R01LookRu.GRRINFO._ID_RR;
				myCommand.Parameters["?a"].Value = aa;
				myCommand.Parameters["?b"].Value = bb;
				myCommand.Parameters["?c"].Value = cc;
				myCommand.Parameters["?d"].Value = dd;
				myCommand.Parameters["?e"].Value = ee;
				myCommand.Parameters["?u"].Value = SumYer1;
				myCommand.Parameters["?t"].Value = SumYer2;
				myCommand.Parameters["?r"].Value = SumYer3;
			
				if (pp.Trim().Length == 0)
					myCommand.Parameters["?l"].Value = " ";
				else
					myCommand.Parameters["?l"].Value = pp;
				myCommand.ExecuteNonQuery();
			}
			finally
			{
				myCommand.Dispose();
			}
					
			
		}

		/// <summary>
		/// Inserts one INF-mode LBO row into RR_ROW_LBO and adds its amounts from fields 2–4 to
		/// Lboe1..Lboe3.
		/// </summary>
		private void LoadAPLBOSTRINF(string PStrLine)
		{
            // Writes the raw line to the debug output only; it has no effect on the import.
            System.Diagnostics.Debug.WriteLine(PStrLine);

            string[] strarr = PStrLine.Split('|');

			string aa = strarr[1].Substring(0,3);
			string bb = strarr[1].Substring(3,4);
			string cc = strarr[1].Substring(7,7);
			string dd = strarr[1].Substring(14,3);
			string ee = strarr[1].Substring(17,3);

			string pp = " ";
			

			decimal SumYer1;
			if (strarr[2].Trim().Length != 0)
			{
				strarr[2] = strarr[2].Replace(",",FStart.GCultureInfo.NumberFormat.NumberDecimalSeparator);
				strarr[2] = strarr[2].Replace(".",FStart.GCultureInfo.NumberFormat.NumberDecimalSeparator);
				SumYer1 = Convert.ToDecimal(strarr[2]);
			}
			else 
			{
				SumYer1 = 0;
			}
			Lboe1 = Lboe1 + SumYer1;
			


			decimal SumYer2;
			if (strarr[3].Trim().Length != 0)
			{
				strarr[3] = strarr[3].Replace(",",FStart.GCultureInfo.NumberFormat.NumberDecimalSeparator);
				strarr[3] = strarr[3].Replace(".",FStart.GCultureInfo.NumberFormat.NumberDecimalSeparator);
				SumYer2 = Convert.ToDecimal(strarr[3]);
			}
			else 
			{
				SumYer2 = 0;
			}
			Lboe2 = Lboe2 + SumYer2;
			


			decimal SumYer3;
			if (strarr[4].Trim().Length != 0)
			{
				strarr[4] = strarr[4].Replace(",",FStart.GCultureInfo.NumberFormat.NumberDecimalSeparator);
				strarr[4] = strarr[4].Replace(".",FStart.GCultureInfo.NumberFormat.NumberDecimalSeparator);
				SumYer3 = Convert.ToDecimal(strarr[4]);
			}
			else 
			{
				SumYer3 = 0;
			}
			Lboe3 = Lboe3 + SumYer3;
			
			
			string strsql;
			strsql =" INSERT INTO  RR_ROW_LBO(Id_RR,CODE_GLAVA,CODE_RAZDEL,CODE_STATIA, ";
			strsql +="CODE_VID,CODE_KOSGU,LBO_YEAR1,LBO_YEAR2,LBO_YEAR3,CODE_PUPOSE)";
			strsql +=" VALUES(?,?,?,?,?,?,?,?,?,?)";
		
			OleDbCommand myCommand = new OleDbCommand(strsql,FStart.Gds._OleCon2007);

			try
			{
				myCommand.Parameters.Add(new OleDbParameter("?o", OleDbType.BigInt));
				myCommand.Parameters.Add(new OleDbParameter("?a", OleDbType.VarChar));
				myCommand.Parameters.Add(new OleDbParameter("?b", OleDbType.VarChar));
				myCommand.Parameters.Add(new OleDbParameter("?c", OleDbType.VarChar));
				myCommand.Parameters.Add(new OleDbParameter("?d", OleDbType.VarChar));
				myCommand.Parameters.Add(new OleDbParameter("?e", OleDbType.VarChar));
				myCommand.Parameters.Add(new OleDbParameter("?u", OleDbType.Decimal));
				myCommand.Parameters.Add(new OleDbParameter("?t", OleDbType.Decimal));
				myCommand.Parameters.Add(new OleDbParameter("?r", OleDbType.Decimal));
				myCommand.Parameters.Add(new OleDbParameter("?l", OleDbType.VarChar));

				myCommand.Parameters["?o"].Value = R01LookRu.GRRINFO._ID_RR;
				myCommand.Parameters["?a"].Value = aa;
				myCommand.Parameters["?b"].Value = bb;
				myCommand.Parameters["?c"].Value = cc;
				myCommand.Parameters["?d"].Value = dd;
				myCommand.Parameters["?e"].Value = ee;
				myCommand.Parameters["?u"].Value = SumYer1;
				myCommand.Parameters["?t"].Value = SumYer2;
				myCommand.Parameters["?r"].Value = SumYer3;
			
				if (pp.Trim().Length == 0)
					myCommand.Parameters["?l"].Value = " ";
				else
					myCommand.Parameters["?l"].Value = pp;
				myCommand.ExecuteNonQuery();
			}
			finally
			{
				myCommand.Dispose();
			}
			
			
		}

		/// <summary>
		/// Writes the six running totals to the RR_info row of the current GRRINFO._ID_RR and sets
		/// NUM_RR to that id as text, then zeroes the totals for the next header. It must be called
		/// before GRRINFO is reset for a new header.
		/// </summary>
		private void EditAPRCINF()
		{
			string strsql;
			strsql = " Update RR_info Set ";
            // The id is placed directly into the SQL text, while the six totals are bound as
            // positional parameters in the order of the SET list.
            strsql = strsql + " NUM_RR = '" + R01LookRu.GRRINFO._ID_RR.ToString().Trim() + "', ";
			strsql += " BA_ITOGO_YEAR1 = ?,";
			strsql += " BA_ITOGO_YEAR2 = ?,";
			strsql += " BA_ITOGO_YEAR3 = ?,";
			strsql += " LBO_ITOGO_YEAR1 = ?,";
			strsql += " LBO_ITOGO_YEAR2 = ?,";
			strsql += " LBO_ITOGO_YEAR3 = ? ";

			strsql = strsql + " Where Id_rr =  " + Convert.ToInt32(R01LookRu.GRRINFO._ID_RR);

			using(System.Data.OleDb.OleDbCommand myCommand = new System.Data.OleDb.OleDbCommand(strsql,FStart.Gds._OleCon2007))
			{
				myCommand.Parameters.Add(new OleDbParameter("?a", OleDbType.Decimal));
				myCommand.Parameters.Add(new OleDbParameter("?s", OleDbType.Decimal));
				myCommand.Parameters.Add(new OleDbParameter("?d", OleDbType.Decimal));
				myCommand.Parameters.Add(new OleDbParameter("?f", OleDbType.Decimal));
				myCommand.Parameters.Add(new OleDbParameter("?g", OleDbType.Decimal));
				myCommand.Parameters.Add(new OleDbParameter("?h", OleDbType.Decimal));


				myCommand.Parameters["?a"].Value = BAe1;
				myCommand.Parameters["?s"].Value = BAe2;
				myCommand.Parameters["?d"].Value = BAe3;
				myCommand.Parameters["?f"].Value = Lboe1;
				myCommand.Parameters["?g"].Value = Lboe2;
				myCommand.Parameters["?h"].Value = Lboe3;

				myCommand.ExecuteNonQuery();

				// The totals are zeroed only after ExecuteNonQuery returns; if it throws, the sums
				// remain for the next call.
				BAe1 = 0;
				BAe2 = 0;
				BAe3 = 0;
				Lboe1 = 0 ;
				Lboe2 = 0;
				Lboe3 = 0;
			}
		}
		
		/// <summary>
		/// Finds the Id_bp of a BP code among rows whose SIGN_DELETE is 'W'; if several rows match,
		/// the last one wins, and if none match, _Code_return becomes -1 and _ID_BP is left as it
		/// was.
		/// </summary>
		private void lid_bp (string pCodebp)
		{
			string strsql;

			strsql = " Select Id_bp from spr_bp";
			strsql += " Where  ";
			strsql += " SIGN_DELETE = 'W' ";
			strsql = strsql + " and Code_bp = ?";


			using(OleDbCommand myCommand = new OleDbCommand(strsql, FStart.Gds._OleCon2007))
			{
				myCommand.Parameters.Add(new OleDbParameter("?c", OleDbType.VarChar));
				myCommand.Parameters["?c"].Value = pCodebp;
				OleDbDataReader myReader = myCommand.ExecuteReader();

				if (myReader.HasRows)
				{
					
					while(myReader.Read())
					{
						R01LookRu.GRRINFO._ID_BP = Convert.ToInt32(myReader["Id_bp"]);
					}
				}
				else R01LookRu.GRRINFO._Code_return = -1;		//книга пользований не найдена кода 
				myReader.Close();
			}
		}

		/// <summary>
		/// Requires exactly one spr_ACCOUNT row for GRRINFO._ID_BP. With a count of 0 or 2 or more,
		/// it sets _Code_return to -1 and returns; otherwise it sets the flag to 0 and copies that
		/// row's account number and TOFK id into GRRINFO.
		/// </summary>
		private void lid_LicChet()
		{
			//проверка на количетсво
			string strsql;
			strsql = " Select Count(*)  from spr_ACCOUNT";
			strsql = strsql + " Where Id_bp = " + Convert.ToInt32(R01LookRu.GRRINFO._ID_BP);

			using(OleDbCommand myCommand = new OleDbCommand(strsql, FStart.Gds._OleCon2007))
			{

				Int16 LKol;
				LKol = Convert.ToInt16 (myCommand.ExecuteScalar());
                
				if (LKol != 1)
				{
					R01LookRu.GRRINFO._Code_return = -1;		//л.с не найден кода 
					return;
				}
			}
			// Here the count was exactly one, so the flag is cleared, and the second query reads
			// that single row.
			R01LookRu.GRRINFO._Code_return = 0;
			//запись
			strsql = " Select Num_Account,Id_tofk  from spr_ACCOUNT";
			strsql = strsql + " Where Id_bp = " + Convert.ToInt32(R01LookRu.GRRINFO._ID_BP);

			using(OleDbCommand myCommand = new OleDbCommand(strsql, FStart.Gds._OleCon2007))
			{
				OleDbDataReader myReader = myCommand.ExecuteReader();

				if (myReader.HasRows)
				{
					while(myReader.Read())
					{
						R01LookRu.GRRINFO._NUM_ACCOUNT_BP = myReader["Num_Account"].ToString();
						R01LookRu.GRRINFO._ID_TOFK = Convert.ToInt32(myReader["Id_tofk"]);
					}
				}
				else R01LookRu.GRRINFO._Code_return = -1;		//л.с не найден кода 
				myReader.Close();
			}
		}
        #endregion

	}
}
