/*
 * Sets up and carries out the forming step for RR records picked in a list view passed in by the
 * caller, working through the shared R01LookRu.GRRINFO object. On load, R04Formir_Load makes sure
 * table Nva_rr_Grs has a Fio_ruc column and a row, shows the current user as executor, and fills
 * the chief combo box. btnForm_Click checks the dates, then runs a fixed chain of Test* calls for
 * each selected record with status 1, numbers it, sets status 2 and saves it. Every step reports
 * through GRRINFO._Code_return, where 0 means passed and negative values mean failures. The same
 * field is also the flag that decides whether the column is added. All SQL runs on
 * FStart.Gds._OleCon2007, which must already be open, because no method here opens it.
 */
namespace RR
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Data.OleDb;
    using System.Drawing;
    using System.Resources;
    using System.Windows.Forms;

    public class R05Formir : Form
    {
        private Button btnCancel;
        private Button btnForm;
        private ComboBox cbRuc;
        private IContainer components = null;
        private DateTimePicker dtAct_RR;
        private DateTimePicker dtBA_RR;
        private DateTimePicker dtForm_RR;
        private DateTimePicker dtLbo_RR;
        /// <summary>
        /// Filled by FillRuc with one row per user and post, and bound as the data source of cbRuc.
        /// </summary>
        private DataTable dtRuc = new DataTable();
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private Label label6;
        private Label label7;
        private Label lbIsp;
        private Label lbTele;
        /// <summary>
        /// List supplied by the caller. Only its selected items are processed, and subitem 0x13
        /// (index 19) of each must hold the numeric record id.
        /// </summary>
        private ListView Lgr;

        /// <summary>
        /// The list is stored before InitializeComponent. It is read later, when the form button is
        /// clicked.
        /// </summary>
        public R05Formir(ListView Pgr)
        {
            this.Lgr = Pgr;
            this.InitializeComponent();
        }

        /// <summary>
        /// Adds column Fio_ruc and then inserts a single row holding a space. Any error from ALTER
        /// TABLE propagates to the caller after the command is disposed.
        /// </summary>
        public void AddFieldNva_rr_Grs()
        {
            string SQL = "ALTER TABLE Nva_rr_Grs ADD COLUMN Fio_ruc CHAR(20) ";
            OleDbCommand Com = new OleDbCommand(SQL, FStart.Gds._OleCon2007);
            try
            {
                Com.ExecuteNonQuery();
            }
            finally
            {
                if (Com != null)
                {
                    Com.Dispose();
                }
            }
            // Without this row, the unfiltered UPDATE in EditFieldNva_rr_Grs would change nothing
            // and FillRuc would read no value.
            SQL = "Insert INTO  Nva_rr_Grs (Fio_ruc) VALUES(' ') ";
            Com = new OleDbCommand(SQL, FStart.Gds._OleCon2007);
            try
            {
                Com.ExecuteNonQuery();
            }
            finally
            {
                if (Com != null)
                {
                    Com.Dispose();
                }
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Validates the date pickers once, then forms each selected record in turn. Any failed
        /// check returns at once. Records handled before the failing one have already been saved
        /// through RR_Info_Edit and stay saved.
        /// </summary>
        private void btnForm_Click(object sender, EventArgs e)
        {
            // The formation date is required in every case, because every later date is compared
            // with it.
            if (!this.dtForm_RR.Checked)
            {
                MessageBox.Show("Необходимо указать дату формирования!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            else if (this.dtAct_RR.Checked && this.dtLbo_RR.Checked)
            {
                // The general date dtAct_RR and the separate BA/LBO dates exclude each other.
                // Ticking it together with either one gives the same message.
                MessageBox.Show("Невозможно одновременное указание общей даты ввода  и дат ввода в действие БА и ЛБО!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            else if (this.dtAct_RR.Checked && this.dtBA_RR.Checked)
            {
                MessageBox.Show("Невозможно одновременное указание общей даты ввода  и дат ввода в действие БА и ЛБО!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            else
            {
                // With no general date, both the BA and LBO dates are required. Neither may be
                // earlier than the formation date. Only .Date is compared, so a BA of 10 March
                // 09:00 passes against a formation date of 10 March 14:00.
                if (!this.dtAct_RR.Checked)
                {
                    if (!this.dtBA_RR.Checked || !this.dtLbo_RR.Checked)
                    {
                        MessageBox.Show("Необходимо указать даты ввода в действие БА и ЛБО!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return;
                    }
                    if (this.dtBA_RR.Value.Date < this.dtForm_RR.Value.Date)
                    {
                        MessageBox.Show("Дата ввода в действие БА не может быть меньше даты формирования!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return;
                    }
                    if (this.dtLbo_RR.Value.Date < this.dtForm_RR.Value.Date)
                    {
                        MessageBox.Show("Дата ввода в действие ЛБО не может быть меньше даты формирования!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return;
                    }
                    // Stored with the current culture's DateTime.ToString format. The loop writes
                    // the same values again for each record.
                    R01LookRu.GRRINFO._DATE_ACTIVE_BA = this.dtBA_RR.Value.ToString();
                    R01LookRu.GRRINFO._DATE_ACTIVE_LBO = this.dtLbo_RR.Value.ToString();
                }
                else
                {
                    R01LookRu.GRRINFO._DATE_ACTIVE_RR = this.dtAct_RR.Value.ToString();
                }
                // This check runs after _DATE_ACTIVE_RR has already been assigned, so a rejected
                // date is still left in GRRINFO.
                if (this.dtAct_RR.Checked)
                {
                    if (this.dtAct_RR.Value.Date < this.dtForm_RR.Value.Date)
                    {
                        MessageBox.Show("Дата ввода в действие не может быть меньше даты формирования!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return;
                    }
                }
                // The record id is read from the row, and Select_ID_RR_Info loads that record into
                // GRRINFO. Rows whose status is not 1 are skipped with no message.
                foreach (ListViewItem item in this.Lgr.SelectedItems)
                {
                    // Convert.ToInt32 throws if the subitem text is not an integer.
                    R01LookRu.GRRINFO._ID_RR = Convert.ToInt32(item.SubItems[0x13].Text);
                    R01LookRu.GRRINFO.Select_ID_RR_Info();
                    if (R01LookRu.GRRINFO._ID_STATUS != 1)
                    {
                        continue;
                    }
                    // TestId_Bp_2 runs only when TestId_Bp_1 returned -1. If both return -1, the
                    // form closes without showing a message and without calling
                    // EditFieldNva_rr_Grs.
                    R01LookRu.GRRINFO.TestId_Bp_1();
                    if (R01LookRu.GRRINFO._Code_return == -1)
                    {
                        R01LookRu.GRRINFO.TestId_Bp_2();
                    }
                    if (R01LookRu.GRRINFO._Code_return == -1)
                    {
                        this.Close();
                        return;
                    }
                    // Each Test* call overwrites _Code_return, so these checks must stay in this
                    // order. The message takes the BP and code fields from whatever GRRINFO holds
                    // after the test.
                    R01LookRu.GRRINFO.TestRRBa();
                    if (R01LookRu.GRRINFO._Code_return == -1)
                    {
                        string messs = "В РР № " + R01LookRu.GRRINFO._NUM_RR.ToString() + " для БП ";
                        messs = messs + R01LookRu.GRRINFO._CODE_BP + " в разделе БА по БК ";
                        messs = messs + R01LookRu.GRRINFO._CODE_RAZDEL + " ";
                        messs = messs + R01LookRu.GRRINFO._CODE_STATIA + " ";
                        messs = messs + R01LookRu.GRRINFO._CODE_VID + " ";
                        messs = messs + R01LookRu.GRRINFO._CODE_KOSGU;
                        messs = messs + " сумма с начала года меньше нуля ";
                        MessageBox.Show(messs, "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return;
                    }
                    R01LookRu.GRRINFO.TestRRLbo();
                    if (R01LookRu.GRRINFO._Code_return == -1)
                    {
                        string messs = "В РР № " + R01LookRu.GRRINFO._NUM_RR.ToString() + " для БП ";
                        messs = messs + R01LookRu.GRRINFO._CODE_BP + " в разделе ЛБО по БК ";
                        messs = messs + R01LookRu.GRRINFO._CODE_RAZDEL + " ";
                        messs = messs + R01LookRu.GRRINFO._CODE_STATIA + " ";
                        messs = messs + R01LookRu.GRRINFO._CODE_VID + " ";
                        messs = messs + R01LookRu.GRRINFO._CODE_KOSGU;
                        messs = messs + " сумма с начала года меньше нуля ";
                        MessageBox.Show(messs, "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return;
                    }
                    // The KOSGU checks have two failure codes. -1 means a code that is not
                    // allowed, and -2 means the KOSGU reference is empty.
                    R01LookRu.GRRINFO.TestRRLboKOSGU();
                    if (R01LookRu.GRRINFO._Code_return == -1)
                    {
                        string messs = "В РР № " + R01LookRu.GRRINFO._NUM_RR.ToString() + " для БП ";
                        messs = messs + R01LookRu.GRRINFO._CODE_BP + " в разделе ЛБО присутствует недопустимая БК ";
                        messs = messs + R01LookRu.GRRINFO._CODE_RAZDEL + " ";
                        messs = messs + R01LookRu.GRRINFO._CODE_STATIA + " ";
                        messs = messs + R01LookRu.GRRINFO._CODE_VID + " ";
                        messs = messs + R01LookRu.GRRINFO._CODE_KOSGU;
                        MessageBox.Show(messs, "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return;
                    }
                    if (R01LookRu.GRRINFO._Code_return == -2)
                    {
                        MessageBox.Show("Не заполнен справочник КОСГУ!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return;
                    }
                    R01LookRu.GRRINFO.TestRRBAKOSGU();
                    if (R01LookRu.GRRINFO._Code_return == -1)
                    {
                        string messs = "В РР № " + R01LookRu.GRRINFO._NUM_RR.ToString() + " для БП ";
                        messs = messs + R01LookRu.GRRINFO._CODE_BP + " в разделе БА присутствует недопустимая БК ";
                        messs = messs + R01LookRu.GRRINFO._CODE_RAZDEL + " ";
                        messs = messs + R01LookRu.GRRINFO._CODE_STATIA + " ";
                        messs = messs + R01LookRu.GRRINFO._CODE_VID + " ";
                        messs = messs + R01LookRu.GRRINFO._CODE_KOSGU;
                        MessageBox.Show(messs, "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return;
                    }
                    if (R01LookRu.GRRINFO._Code_return == -2)
                    {
                        MessageBox.Show("Не заполнен справочник КОСГУ!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return;
                    }
                    // For RR type "05" the KU tests are skipped, and _Code_return keeps its value
                    // from TestRRBAKOSGU. That value was neither -1 nor -2, so the branches below
                    // do not fire.
                    if (R01LookRu.GRRINFO._CODE_TYPE_RR != "05")
                    {
                        R01LookRu.GRRINFO.TestKUBa();
                    }
                    // A KU failure can be overridden. No stops the whole run. Yes resets
                    // _Code_return to 0, so the LBO check below does not react to this stale
                    // value.
                    if (R01LookRu.GRRINFO._Code_return == -1)
                    {
                        string messs = "В РР № " + R01LookRu.GRRINFO._NUM_RR.ToString() + " для БП ";
                        messs = messs + R01LookRu.GRRINFO._CODE_BP + " в разделе БА по БК ";
                        messs = messs + R01LookRu.GRRINFO._CODE_RAZDEL + " ";
                        messs = messs + R01LookRu.GRRINFO._CODE_STATIA + " ";
                        messs = messs + R01LookRu.GRRINFO._CODE_VID;
                        messs = messs + " не пройден контроль с КУ. Продолжить формирование?";
                        DialogResult result1 = DialogResult.None;
                        result1 = MessageBox.Show(messs, "Внимание!", MessageBoxButtons.YesNo, MessageBoxIcon.Hand);
                        switch (result1)
                        {
                            case DialogResult.No:
                                return;

                            case DialogResult.Yes:
                                R01LookRu.GRRINFO._Code_return = 0;
                                break;
                        }
                    }
                    if (R01LookRu.GRRINFO._CODE_TYPE_RR != "05")
                    {
                        R01LookRu.GRRINFO.TestKULboFull();
                    }
                    // TestKULboFull can report -1 (a bad code), -2 (an empty KOSGU reference) or
                    // -3 (no KU of this RR's type). Only -2 is a hard stop.
                    if (R01LookRu.GRRINFO._Code_return == -1)
                    {
                        string messs = "В РР № " + R01LookRu.GRRINFO._NUM_RR.ToString() + " для БП ";
                        messs = messs + R01LookRu.GRRINFO._CODE_BP + " в разделе ЛБО по БК ";
                        messs = messs + R01LookRu.GRRINFO._CODE_RAZDEL + " ";
                        messs = messs + R01LookRu.GRRINFO._CODE_STATIA + " ";
                        messs = messs + R01LookRu.GRRINFO._CODE_VID + " ";
                        messs = messs + R01LookRu.GRRINFO._CODE_KOSGU;
                        messs = messs + " не пройден контроль с КУ. Продолжить формирование?";
                        DialogResult result2 = DialogResult.None;
                        result2 = MessageBox.Show(messs, "Внимание!", MessageBoxButtons.YesNo, MessageBoxIcon.Hand);
                        switch (result2)
                        {
                            case DialogResult.No:
                                return;

                            case DialogResult.Yes:
                                R01LookRu.GRRINFO._Code_return = 0;
                                break;
                        }
                    }
                    else if (R01LookRu.GRRINFO._Code_return == -2)
                    {
                        MessageBox.Show("Не заполнен справочник КОСГУ!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return;
                    }
                    else if (R01LookRu.GRRINFO._Code_return == -3)
                    {
                        string messs = "В РР № " + R01LookRu.GRRINFO._NUM_RR.ToString() + " для БП ";
                        messs = messs + R01LookRu.GRRINFO._CODE_BP + " в разделе ЛБО не пройден контроль с КУ, т.к.  ";
                        messs = messs + " отсутствуют КУ с типом, соответствующим данному РР. Продолжить формирование?";
                        DialogResult result3 = DialogResult.None;
                        result3 = MessageBox.Show(messs, "Внимание!", MessageBoxButtons.YesNo, MessageBoxIcon.Hand);
                        switch (result3)
                        {
                            case DialogResult.No:
                                return;

                            case DialogResult.Yes:
                                R01LookRu.GRRINFO._Code_return = 0;
                                break;
                        }
                    }
                    // The new number is built from _NUM_RR_INT as it stands after NUMRR_MaxNom. It
                    // is formed as glava code/BP code/padded integer: glava "801", BP "12" and 7
                    // give "801/12/007". The "000" format pads to at least three digits, so 1234
                    // stays "1234".
                    R01LookRu.GRRINFO.NUMRR_MaxNom();
                    R01LookRu.GRRINFO._ID_STATUS = 2;
                    // This overwrites the old _NUM_RR, which the error messages above had used.
                    R01LookRu.GRRINFO._NUM_RR = FStart.GGlava._Code_Glava + "/";
                    Cl_RRINFO rrInfo = R01LookRu.GRRINFO;
                    rrInfo._NUM_RR = rrInfo._NUM_RR + R01LookRu.GRRINFO._CODE_BP + "/" + R01LookRu.GRRINFO._NUM_RR_INT.ToString("000");
                    // The display text (Fio) becomes the chief's name and the bound value
                    // (Name_Post) becomes the post. A chief must be selected in cbRuc.
                    R01LookRu.GRRINFO._FIO_CHIEF = this.cbRuc.Text;
                    R01LookRu.GRRINFO._POST_CHIEF = this.cbRuc.SelectedValue.ToString();
                    // The active dates are copied again for each record, in the same way as before
                    // the loop.
                    if (!this.dtAct_RR.Checked)
                    {
                        if (!this.dtBA_RR.Checked || !this.dtLbo_RR.Checked)
                        {
                            MessageBox.Show("Необходимо указать даты ввода в действие БА и ЛБО!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            return;
                        }
                        R01LookRu.GRRINFO._DATE_ACTIVE_BA = this.dtBA_RR.Value.ToString();
                        R01LookRu.GRRINFO._DATE_ACTIVE_LBO = this.dtLbo_RR.Value.ToString();
                    }
                    else
                    {
                        R01LookRu.GRRINFO._DATE_ACTIVE_RR = this.dtAct_RR.Value.ToString();
                    }
                    // The formation date and the current user as executor are stored, and
                    // RR_Info_Edit then writes the record back.
                    R01LookRu.GRRINFO._DATE_RR = this.dtForm_RR.Value.ToString();
                    R01LookRu.GRRINFO._FIO_EXECUTOR = FStart.GUser._Fio;
                    R01LookRu.GRRINFO._POST_EXECUTOR = FStart.GUser._Dolg;
                    R01LookRu.GRRINFO.RR_Info_Edit();
                }
                // Reached only if no record failed. The chosen chief is saved as the default for
                // the next time the form opens.
                R01LookRu.GRRINFO._Code_return = 0;
                this.EditFieldNva_rr_Grs(this.cbRuc.Text);
                this.Close();
            }
        }

        /// <summary>
        /// The UPDATE has no WHERE clause, so every row of Nva_rr_Grs receives the trimmed name.
        /// OleDb binds the "?" by position, so the parameter name is not used for matching.
        /// </summary>
        public void EditFieldNva_rr_Grs(string Pfio)
        {
            string SQL = "Update  Nva_rr_Grs  Set  Fio_ruc = ?";
            using (OleDbCommand Com = new OleDbCommand(SQL, FStart.Gds._OleCon2007))
            {
                Com.Parameters.AddWithValue("@Fio_ruc", Pfio.Trim());
                Com.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Disposes the designer container when the form is disposed, then calls the base Form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed-size dialog. All four date pickers start unchecked with a checkbox, so
        /// the user must tick each date they give. btnCancel is the CancelButton, so Esc closes the
        /// form. The Load event is wired to R04Formir_Load.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnCancel = new Button();
            this.label1 = new Label();
            this.cbRuc = new ComboBox();
            this.label2 = new Label();
            this.dtAct_RR = new DateTimePicker();
            this.dtBA_RR = new DateTimePicker();
            this.dtLbo_RR = new DateTimePicker();
            this.label3 = new Label();
            this.label4 = new Label();
            this.label5 = new Label();
            this.btnForm = new Button();
            this.label6 = new Label();
            this.lbIsp = new Label();
            this.lbTele = new Label();
            this.label7 = new Label();
            this.dtForm_RR = new DateTimePicker();
            base.SuspendLayout();
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(260, 0x123);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(0x4b, 0x17);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Выход";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            this.label1.AutoSize = true;
            this.label1.Location = new Point(5, 0x13);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0x75, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "Ф.И.О. Руководителя";
            this.cbRuc.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbRuc.FormattingEnabled = true;
            this.cbRuc.Location = new Point(0xb7, 0x11);
            this.cbRuc.Name = "cbRuc";
            this.cbRuc.Size = new Size(160, 0x15);
            this.cbRuc.TabIndex = 5;
            this.label2.AutoSize = true;
            this.label2.Location = new Point(0x16, 0xec);
            this.label2.Name = "label2";
            this.label2.Size = new Size(0x6f, 13);
            this.label2.TabIndex = 6;
            this.label2.Text = "Ф.И.О. исполнителя";
            this.dtAct_RR.Checked = false;
            this.dtAct_RR.Location = new Point(0xb7, 96);
            this.dtAct_RR.Name = "dtAct_RR";
            this.dtAct_RR.ShowCheckBox = true;
            this.dtAct_RR.Size = new Size(160, 20);
            this.dtAct_RR.TabIndex = 8;
            this.dtBA_RR.Checked = false;
            this.dtBA_RR.Location = new Point(0xb7, 0x83);
            this.dtBA_RR.Name = "dtBA_RR";
            this.dtBA_RR.ShowCheckBox = true;
            this.dtBA_RR.Size = new Size(160, 20);
            this.dtBA_RR.TabIndex = 9;
            this.dtLbo_RR.Checked = false;
            this.dtLbo_RR.Location = new Point(0xb7, 0xa6);
            this.dtLbo_RR.Name = "dtLbo_RR";
            this.dtLbo_RR.ShowCheckBox = true;
            this.dtLbo_RR.Size = new Size(160, 20);
            this.dtLbo_RR.TabIndex = 10;
            this.label3.AutoSize = true;
            this.label3.Location = new Point(5, 0x61);
            this.label3.Name = "label3";
            this.label3.Size = new Size(0x8e, 13);
            this.label3.TabIndex = 11;
            this.label3.Text = "Дата ввода в действие РР";
            this.label4.AutoSize = true;
            this.label4.Location = new Point(5, 0x87);
            this.label4.Name = "label4";
            this.label4.Size = new Size(0x8e, 13);
            this.label4.TabIndex = 12;
            this.label4.Text = "Дата ввода в действие БА";
            this.label5.AutoSize = true;
            this.label5.Location = new Point(5, 0xad);
            this.label5.Name = "label5";
            this.label5.Size = new Size(0x97, 13);
            this.label5.TabIndex = 13;
            this.label5.Text = "Дата ввода в действие ЛБО";
            this.btnForm.Location = new Point(0x7a, 0x124);
            this.btnForm.Name = "btnForm";
            this.btnForm.Size = new Size(0x5b, 0x16);
            this.btnForm.TabIndex = 14;
            this.btnForm.Text = "Сформировать";
            this.btnForm.UseVisualStyleBackColor = true;
            this.btnForm.Click += new EventHandler(this.btnForm_Click);
            this.label6.AutoSize = true;
            this.label6.Location = new Point(220, 0xec);
            this.label6.Name = "label6";
            this.label6.Size = new Size(0x7b, 13);
            this.label6.TabIndex = 15;
            this.label6.Text = "Телефон исполнителя ";
            this.lbIsp.BackColor = Color.White;
            this.lbIsp.BorderStyle =BorderStyle.Fixed3D;
            this.lbIsp.Location = new Point(7, 0x101);
            this.lbIsp.Name = "lbIsp";
            this.lbIsp.Size = new Size(0xc5, 0x16);
            this.lbIsp.TabIndex = 0x10;
            this.lbIsp.Text = " ";
            this.lbIsp.TextAlign = ContentAlignment.MiddleCenter;
            this.lbTele.BackColor = Color.White;
            this.lbTele.BorderStyle =BorderStyle.Fixed3D;
            this.lbTele.Location = new Point(0xe2, 0x101);
            this.lbTele.Name = "lbTele";
            this.lbTele.Size = new Size(110, 0x16);
            this.lbTele.TabIndex = 0x11;
            this.lbTele.Text = " ";
            this.lbTele.TextAlign = ContentAlignment.MiddleCenter;
            this.label7.AutoSize = true;
            this.label7.Location = new Point(5, 0x41);
            this.label7.Name = "label7";
            this.label7.Size = new Size(0x81, 13);
            this.label7.TabIndex = 0x13;
            this.label7.Text = "Дата формирования РР";
            this.dtForm_RR.Checked = false;
            this.dtForm_RR.Location = new Point(0xb6, 0x3d);
            this.dtForm_RR.Name = "dtForm_RR";
            this.dtForm_RR.ShowCheckBox = true;
            this.dtForm_RR.Size = new Size(160, 20);
            this.dtForm_RR.TabIndex = 0x12;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.CancelButton = this.btnCancel;
            base.ClientSize = new Size(0x165, 0x142);
            base.Controls.Add(this.label7);
            base.Controls.Add(this.dtForm_RR);
            base.Controls.Add(this.lbTele);
            base.Controls.Add(this.lbIsp);
            base.Controls.Add(this.label6);
            base.Controls.Add(this.btnForm);
            base.Controls.Add(this.label5);
            base.Controls.Add(this.label4);
            base.Controls.Add(this.label3);
            base.Controls.Add(this.dtLbo_RR);
            base.Controls.Add(this.dtBA_RR);
            base.Controls.Add(this.dtAct_RR);
            base.Controls.Add(this.label2);
            base.Controls.Add(this.cbRuc);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.btnCancel);
            base.FormBorderStyle = FormBorderStyle.FixedSingle;
            base.MaximizeBox = false;
            this.MaximumSize = new Size(0x16b, 0x15b);
            base.MinimizeBox = false;
            this.MinimumSize = new Size(0x16b, 0x15b);
            base.Name = "R05Formir";
            base.ShowIcon = false;
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Сформировать";
            base.Load += new EventHandler(this.R04Formir_Load);
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// Runs when the form loads. It prepares table Nva_rr_Grs, shows the executor, and either
        /// fills the chief list or closes the form.
        /// </summary>
        private void R04Formir_Load(object sender, EventArgs e)
        {
            this.TestFieldNva_rr_Grs();
            // -1 from TestFieldNva_rr_Grs leads to adding the column and the blank row.
            if (R01LookRu.GRRINFO._Code_return == -1)
            {
                this.AddFieldNva_rr_Grs();
            }
            // After FindLog, the user's _Fio and _Num_Phone are shown as the executor's name and
            // phone.
            FStart.GUser.FindLog();
            this.lbIsp.Text = FStart.GUser._Fio;
            this.lbTele.Text = FStart.GUser._Num_Phone;
            // A blank or whitespace phone blocks forming. It leaves -1 in _Code_return and closes
            // the form before the chief list is filled.
            if (this.lbTele.Text.Trim().Length == 0)
            {
                R01LookRu.GRRINFO._Code_return = -1;
                MessageBox.Show("В справочнике сотрудников не указан номер телефона исполнителя! Формирование невозможно!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                this.Close();
            }
            else
            {
                FillRuc(this.dtRuc, this.cbRuc);
            }
        }

        /// <summary>
        /// Список руководителей (сотрудники с должностями), выбран последний руководитель из Nva_rr_Grs
        /// </summary>
        public static void FillRuc(DataTable dtRuc, ComboBox cbRuc)
        {
            // The default stays " " if Nva_rr_Grs has no rows, and it is trimmed when a row is
            // read.
            string SQL = " ";
            string LFioRuc = " ";
            SQL = " SELECT Fio_Ruc";
            SQL = SQL + " FROM Nva_rr_Grs ";
            using (OleDbCommand Com = new OleDbCommand(SQL, FStart.Gds._OleCon2007))
            {
                OleDbDataReader Read = Com.ExecuteReader();
                // The loop keeps only the last row's Fio_Ruc as the chief to preselect.
                while (Read.Read())
                {
                    LFioRuc = Read["Fio_Ruc"].ToString().Trim();
                }
                Read.Close();
            }
            // Users are joined to their posts through Id_post, and users with no matching post are
            // left out. Rows are ordered by name.
            SQL = " SELECT A.Fio,";
            SQL = SQL + " A.Num_Phone,B.Name_Post ";
            SQL = SQL + " FROM spr_user A, Spr_post B ";
            SQL = SQL + " Where A.Id_post = B.Id_post ";
            SQL = SQL + " Order by A.Fio ";
            using (OleDbDataAdapter da = new OleDbDataAdapter(SQL, FStart.Gds._OleCon2007))
            {
                // Fill appends to dtRuc, so calling this twice with the same table would add the
                // rows again.
                da.Fill(dtRuc);
                cbRuc.DataSource = dtRuc;
                cbRuc.DisplayMember = "Fio";
                cbRuc.ValueMember = "Name_Post";
                // Setting Text after binding selects the item whose Fio matches the saved name, if
                // there is one.
                cbRuc.Text = LFioRuc;
            }
        }

        /// <summary>
        /// Sets _Code_return to 0 if Fio_Ruc can be read and the table has a row. It sets -1 on any
        /// exception, which covers both a missing column and an empty table.
        /// </summary>
        public void TestFieldNva_rr_Grs()
        {
            string SQL = "Select Fio_Ruc   From Nva_rr_Grs ";

            using (OleDbCommand Com = new OleDbCommand(SQL, FStart.Gds._OleCon2007))
            {
                try
                {
                    Com.ExecuteScalar().ToString();   // пустая таблица (null) - исключение
                    R01LookRu.GRRINFO._Code_return = 0;
                }
                catch
                {
                    R01LookRu.GRRINFO._Code_return = -1;
                }
            }
        }
    }
}
