/*
 * Loads one record from the shared U02LookKu.GKUINFO object into the form, lets the user edit it,
 * and writes it back. On Load, a secrecy-kind combo is filled from spr_secrecy, the header fields
 * and stored totals are copied from GKUINFO, and GKUINFO fills two detail lists: LvBa with seven
 * columns and LvLbo with eight, adding a КОСГУ code. The selected tab of Tbcontrol decides which
 * list the shared edit fields, the Add/Update/Delete buttons and Kontrol work on. Selecting a row
 * copies it into the edit fields and records its position in _IndexLv, which delete, update and
 * the duplicate check then use. BtnA and BtnE set _regimSumm before calling AddEditSumm, and each
 * add, update or delete recomputes the three yearly totals in the LbBA/LbLBO labels. Saving
 * validates the header, writes everything into GKUINFO, calls Ku_Info_Edit, then deletes and
 * re-adds the detail rows before closing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Data;
using System.Drawing;

namespace RR
{

    /// <summary>
    /// Has no constructor parameters: everything it shows and saves passes through the static
    /// U02LookKu.GKUINFO and FStart objects, so the form displays whatever those hold when Load
    /// runs.
    /// </summary>
    public class U05EditKu1 : Form 
    {
        /// <summary>
        /// Row built or fetched by AddEditSumm; it stays a field between calls, while btnD_Click
        /// declares its own local itm that hides it.
        /// </summary>
        private ListViewItem itm;
        /// <summary>
        /// Position of the last row selected in whichever list is active; set only by the two
        /// SelectedIndexChanged handlers, shared by both lists, and used by btnD_Click, by
        /// AddEditSumm in update mode and by Kontrol to index the active list.
        /// </summary>
        private Int32 _IndexLv;
        /// <summary>
        /// 0 for adding a new row, 1 for updating the row at _IndexLv; set by BtnA_Click or
        /// BtnE_Click just before AddEditSumm, and read by both AddEditSumm and Kontrol.
        /// </summary>
        private int _regimSumm;

        private GroupBox groupBox1;
        private Button button1;
        private Label label2;
        private Label label1;
        private Label label5;
        private TextBox TbOtdel;
        private Label label4;
        private Label label3;
        private TextBox tbRuc;
        private TextBox tbTelef;
        private Label label7;
        private TextBox tbDolg;
        private Label label9;
        private Label label10;
        private TextBox tb_Fio;
        private DateTimePicker Dtp2;
        private DateTimePicker Dtp1;
        private Label label6;
        private GroupBox groupBox2;

        private Label label12;
        private TextBox tbVid;
        private Label label11;
        private TextBox tbStatia;
        private Label label8;
        private TextBox tbRazdel;
        private Label label15;
        private TextBox tbGod3;
        private Label label14;
        private TextBox tbGod2;
        private Label label13;
        private TextBox tbGod1;
        private Label label16;
        private TextBox tbPrim;
        private Button button2;
        private TabControl Tbcontrol;
        private TabPage tp1;
        private TabPage tp2;
        private Label label19;
        private Label label17;
        private Button btnSave1;
        /// <summary>
        /// The six total labels hold the per-year sums as text; they are rewritten after each add,
        /// update or delete, and btnSave1_Click parses them back with ConvInt, so the saved totals
        /// come from these labels and not from the rows directly.
        /// </summary>
        private Label LbBA1;
        private Label LbBA2;
        private Label LbBA3;
        private Label LbLBO3;
        private Label LbLBO2;
        private Label LbLBO1;
        private DateTimePicker Dtp3;
        private Label label25;
        private Button btnD;
        private Button BtnE;
        private Button BtnA;
        /// <summary>
        /// Bound on Load to TbSecret: it shows Name_secret and yields ID_secret as SelectedValue,
        /// which save converts into _ID_SECRET.
        /// </summary>
        private ComboBox CbSecret;
        private Label label18;
        /// <summary>
        /// Budget-allocation rows: subitems 0-2 hold the РдПрд, ЦС and ВР codes, 3-5 the three
        /// yearly amounts as dot-separated text, and 6 the comment.
        /// </summary>
        private ListView LvBa;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.ColumnHeader columnHeader7;
        /// <summary>
        /// Limit rows use the same layout with the КОСГУ code inserted at subitem 3, so the amounts
        /// move to 4-6 and the comment to 7; every index from the amounts on is one higher than for
        /// LvBa.
        /// </summary>
        private ListView LvLbo;
        private ColumnHeader columnHeader8;
        private ColumnHeader columnHeader9;
        private ColumnHeader columnHeader10;
        private ColumnHeader columnHeader11;
        private ColumnHeader columnHeader12;
        private ColumnHeader columnHeader13;
        private ColumnHeader columnHeader14;
        /// <summary>
        /// A Label, not a text box: its text changes only in button1_Click and Load, and save uses
        /// it only to test for blank.
        /// </summary>
        private Label TbSpec;
        private Label label20;
        private TextBox TBKosgu;
        private ColumnHeader columnHeader15;
        private TextBox tbKU;
        /// <summary>
        /// Filled once in Load and then kept as the combo's data source for the life of the form.
        /// </summary>
        private DataTable TbSecret = new DataTable(); 
       

        /// <summary>
        /// Only builds the controls; the data arrive later in the Load handler U03AddKu_Load.
        /// </summary>
        public U05EditKu1()
        {
            InitializeComponent();
        }
        //=======================================
        private void button1_Click(object sender, System.EventArgs e)
        {
            // Shows U04SpecUkaz modally, then puts into TbSpec whatever
            // GKUINFO._NAME_SPEC_DIRECTIVE holds after it closes, so that shared field carries the
            // choice back to this form.
            using (Form f = new U04SpecUkaz())
            {
                f.ShowDialog();
                TbSpec.Text = U02LookKu.GKUINFO._NAME_SPEC_DIRECTIVE;
            }
        }
        //-----------------------------------------------------------------
        private void btnSave1_Click(object sender, System.EventArgs e)
        {

            // проверка обязательных полей
            U02LookKu.GKUINFO.ProvText ("Не заполнено поле '№ КУ'", tbKU, out U02LookKu.GKUINFO._Code_return);
            // ProvText reports through _Code_return, and -1 means the field failed, so the save
            // stops with the form still open. The same pattern repeats for each required field
            // below, so checks run in a fixed order and only the first failure is reported.
            if (U02LookKu.GKUINFO._Code_return == -1) return;

            // With ShowCheckBox on, a DateTimePicker reports Checked false while its box is
            // cleared; Load sets all three to true, so these messages appear only after the user
            // clears a box.
            if (Dtp1.Checked == false)
            {
                MessageBox.Show("Не заполнено поле 'Дата формирования'", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            if (Dtp2.Checked == false)
            {
                MessageBox.Show("Не заполнено поле 'Дата ввода в действия'", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            if (Dtp3.Checked == false)
            {
                MessageBox.Show("Не заполнено поле 'Дата подписи КУ'", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            U02LookKu.GKUINFO.ProvText ("Не заполнено поле 'Руководитель'", tbRuc, out U02LookKu.GKUINFO._Code_return);
            if (U02LookKu.GKUINFO._Code_return == -1) return;

            U02LookKu.GKUINFO.ProvText("Не заполнено поле 'Начальник отдела'", TbOtdel, out U02LookKu.GKUINFO._Code_return);
            if (U02LookKu.GKUINFO._Code_return == -1) return;

            U02LookKu.GKUINFO.ProvText("Не заполнено поле 'Ф.И.О. исполнителя'", tb_Fio, out U02LookKu.GKUINFO._Code_return);
            if (U02LookKu.GKUINFO._Code_return == -1) return;
        
            U02LookKu.GKUINFO.ProvText("Не заполнено поле 'Должность исполнителя'", tbDolg, out U02LookKu.GKUINFO._Code_return);
            if (U02LookKu.GKUINFO._Code_return == -1) return;

            U02LookKu.GKUINFO.ProvText("Не заполнено поле 'Телефон исполнителя'", tbTelef, out U02LookKu.GKUINFO._Code_return);
            if (U02LookKu.GKUINFO._Code_return == -1) return;

             // At least one row is needed in either list; neither list has to have rows on its
             // own.
             if (LvBa.Items.Count==0 && LvLbo.Items.Count==0)
            {
                MessageBox.Show("Не введена ни одна сумма!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            // Строка  таблицы
            U02LookKu.GKUINFO._SIGN_LOAD = "R";
            // These assignments overwrite what Load read, so GKUINFO holds the edited record by
            // the time Ku_Info_Edit runs; _SIGN_LOAD is set to "R" just above.
            U02LookKu.GKUINFO._NOM_KU = tbKU.Text.Trim();
            // DateTime.ToString() uses the current culture's general date-and-time format, so the
            // saved text follows the machine's regional settings.
            U02LookKu.GKUINFO._DATE_KU = Dtp1.Value.ToString();
            U02LookKu.GKUINFO._DATE_ACTIV_KU = Dtp2.Value.ToString();
            U02LookKu.GKUINFO._DATE_SIGNATURE_KU = Dtp3.Value.ToString();
            // The glava code and account come from FStart.GGlava, not from any field on this form,
            // so they replace whatever the record had.
            U02LookKu.GKUINFO._CODE_GLAVA = FStart.GGlava._Code_Glava;
            U02LookKu.GKUINFO._NUM_ACCOUNT = FStart.GGlava._NUM_ACCount_R;
            // SelectedValue is the ID_secret of the chosen row; Convert.ToInt32 turns a null value
            // into 0.
            U02LookKu.GKUINFO._ID_SECRET = Convert.ToInt32(CbSecret.SelectedValue);
            U02LookKu.GKUINFO._FIO_EXECUTOR = tb_Fio.Text.Trim();
            U02LookKu.GKUINFO._POST_EXECUTOR = tbDolg.Text.Trim();
            U02LookKu.GKUINFO._PHONE_EXECUTOR = tbTelef.Text.Trim();
            U02LookKu.GKUINFO._FIO_CHIEF = TbOtdel.Text.Trim();
            // The two posts are fixed strings; only the names come from the form.
            U02LookKu.GKUINFO._POST_CHIEF = "Начальник отдела";
            U02LookKu.GKUINFO._FIO_MAIN_CHIEF = tbRuc.Text.Trim();
            U02LookKu.GKUINFO._POST_MAIN_CHIEF = "Руководитель";
            // _DATE_LOAD is the moment of saving, written in the same current-culture text form as
            // the dates above.
            U02LookKu.GKUINFO._DATE_LOAD = DateTime.Now.ToString(); 
            // A blank special-directive label resets the kind to 0 and the code and name to a
            // single space; otherwise those three fields keep whatever GKUINFO already holds.
            if (TbSpec.Text.Trim().Length==0)
            {
                U02LookKu.GKUINFO._ID_VID_KU = 0;
                U02LookKu.GKUINFO._CODE_SPEC_DIRECTIVE = " ";
                U02LookKu.GKUINFO._NAME_SPEC_DIRECTIVE = " ";
            }
            // ConvInt parses each total label into _Return_Double; a result of -1 is treated as
            // unparsable, and that total is saved as 0.
            U02LookKu.GKUINFO.ConvInt(LbBA1.Text, out U02LookKu.GKUINFO._Return_Double);
            if (U02LookKu.GKUINFO._Return_Double == -1) U02LookKu.GKUINFO._BA_ITOGO_YEAR1 = 0; else U02LookKu.GKUINFO._BA_ITOGO_YEAR1=U02LookKu.GKUINFO._Return_Double;
            U02LookKu.GKUINFO.ConvInt(LbBA2.Text, out U02LookKu.GKUINFO._Return_Double);
            if (U02LookKu.GKUINFO._Return_Double == -1) U02LookKu.GKUINFO._BA_ITOGO_YEAR2 = 0; else U02LookKu.GKUINFO._BA_ITOGO_YEAR2=U02LookKu.GKUINFO._Return_Double;
            U02LookKu.GKUINFO.ConvInt(LbBA3.Text, out U02LookKu.GKUINFO._Return_Double);
            if (U02LookKu.GKUINFO._Return_Double == -1) U02LookKu.GKUINFO._BA_ITOGO_YEAR3 = 0; else U02LookKu.GKUINFO._BA_ITOGO_YEAR3=U02LookKu.GKUINFO._Return_Double;
            U02LookKu.GKUINFO.ConvInt(LbLBO1.Text, out U02LookKu.GKUINFO._Return_Double);
            if (U02LookKu.GKUINFO._Return_Double == -1) U02LookKu.GKUINFO._LBO_ITOGO_YEAR1 = 0; else U02LookKu.GKUINFO._LBO_ITOGO_YEAR1=U02LookKu.GKUINFO._Return_Double;
            U02LookKu.GKUINFO.ConvInt(LbLBO2.Text, out U02LookKu.GKUINFO._Return_Double);
            if (U02LookKu.GKUINFO._Return_Double == -1) U02LookKu.GKUINFO._LBO_ITOGO_YEAR2 = 0; else U02LookKu.GKUINFO._LBO_ITOGO_YEAR2=U02LookKu.GKUINFO._Return_Double;
            U02LookKu.GKUINFO.ConvInt(LbLBO3.Text, out U02LookKu.GKUINFO._Return_Double);
            if (U02LookKu.GKUINFO._Return_Double == -1) U02LookKu.GKUINFO._LBO_ITOGO_YEAR3 = 0; else U02LookKu.GKUINFO._LBO_ITOGO_YEAR3=U02LookKu.GKUINFO._Return_Double;
            // The OF totals are not edited on this form and are always saved as 0.
            U02LookKu.GKUINFO._OF_ITOGO_YEAR1 = 0;
            U02LookKu.GKUINFO._OF_ITOGO_YEAR2 = 0;
            U02LookKu.GKUINFO._OF_ITOGO_YEAR3 = 0;
            // Order matters: the header is written first, then the stored rows are deleted and
            // every row of both lists is added again, so what LvBa and LvLbo show is what gets
            // written after the delete.
            U02LookKu.GKUINFO.Ku_Info_Edit();

            U02LookKu.GKUINFO.Ku_ROW_LBO_BA_delete();
            U02LookKu.GKUINFO.KU_ROW_BA_LBO_Add(LvBa, LvLbo);
            MessageBox.Show("Казначейское уведомление сохранено!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            // Close runs only after a complete save; every failed check above returns earlier and
            // leaves the form open.
            Close();
            
        }
        //------------------------------------------------------------------
        private void button2_Click(object sender, System.EventArgs e)
        {
            // Yes saves through btnSave1_Click, which closes the form only when every check
            // passes; No closes without saving.
            DialogResult result=MessageBox.Show("Сохранить изменения?", "Внимание!", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
            if (result == DialogResult.No) Close(); else btnSave1_Click(sender, e);
        }
        //--------------------------------------------------------------
        private void Tbcontrol_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Switching tabs retargets the shared edit fields. The first row of the new list is
            // selected and its handler is called directly, because setting Selected raises no
            // event when that row is already selected. The group caption and the КОСГУ box follow
            // the tab.
            switch (Tbcontrol.SelectedIndex)
            {
                case 0:
                    if (LvBa.Items.Count != 0)
                    {
                        LvBa.Select();
                        LvBa.Items[0].Selected = true;
                        LvBa_SelectedIndexChanged(sender, e);
                    } 
                    groupBox2.Text = "Бюджетные ассигнования";
                    // КОСГУ is editable only on the limits tab, and Kontrol requires and looks it
                    // up only there.
                    TBKosgu.Enabled = false;
                    break;
                case 1:
                    if (LvLbo.Items.Count != 0)
                    {
                        LvLbo.Select();
                        LvLbo.Items[0].Selected = true;
                        LvLbo_SelectedIndexChanged(sender, e);
                    } 
                    groupBox2.Text = "Лимиты бюджетных обязательств";
                    TBKosgu.Enabled = true ;
                    break;
            }
        }
        //--------------------------------------------------------------
        private void LvBa_SelectedIndexChanged(object sender, EventArgs e)
        {
            // MultiSelect is off, so the loop runs once for a selected row and not at all while a
            // selection is being cleared; in that case the fields and _IndexLv keep their previous
            // values.
            foreach (ListViewItem eachItem in LvBa.SelectedItems)
            {  
                tbRazdel.Text = eachItem.SubItems[0].Text;
                tbStatia.Text = eachItem.SubItems[1].Text;
                tbVid.Text = eachItem.SubItems[2].Text;
                tbPrim.Text = eachItem.SubItems[6].Text;
                tbGod1.Text = eachItem.SubItems[3].Text;
                tbGod2.Text = eachItem.SubItems[4].Text;
                tbGod3.Text = eachItem.SubItems[5].Text; 
                _IndexLv = eachItem.Index;
            }

        }
        //----------------------------------------------------------------
        private void LvLbo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Same as LvBa_SelectedIndexChanged, with every index from 3 on shifted by one for the
            // КОСГУ column.
            foreach (ListViewItem eachItem in LvLbo.SelectedItems)
            {
                tbRazdel.Text = eachItem.SubItems[0].Text;
                tbStatia.Text = eachItem.SubItems[1].Text;
                tbVid.Text = eachItem.SubItems[2].Text;
                TBKosgu.Text = eachItem.SubItems[3].Text;
                tbPrim.Text = eachItem.SubItems[7].Text;
                tbGod1.Text = eachItem.SubItems[4].Text;
                tbGod2.Text = eachItem.SubItems[5].Text;
                tbGod3.Text = eachItem.SubItems[6].Text;
                _IndexLv = eachItem.Index;
			}
        }
        //----------------------------------------------------
        private void btnD_Click(object sender, System.EventArgs e)
        {
            ListViewItem eachItem;
            decimal s1; decimal s2; decimal s3; ListViewItem itm;
            // Deletes the row at _IndexLv in the active tab's list, then rebuilds the three totals
            // from the remaining rows; an empty list returns before anything changes.
            switch (Tbcontrol.SelectedIndex)
            {
                case 0:
                    //бюджетные ассигнования
                    if (LvBa.Items.Count == 0) return;
                    eachItem= LvBa.Items[_IndexLv];
                    eachItem.Remove();
                    // суммы
                     s1 = 0; s2 = 0; s3 = 0;
                     foreach (ListViewItem Item in LvBa.Items)
                     {
                         itm = Item;
                         // Amounts are stored with a dot, which is swapped for
                         // FStart.GCultureInfo's decimal separator before Convert.ToDecimal parses
                         // the value. For example, "1234.50" under a comma separator becomes
                         // "1234,50" and adds 1234.50 to s1.
                         s1 = s1 + Convert.ToDecimal(itm.SubItems[3].Text.Replace(".", FStart.GCultureInfo.NumberFormat.NumberDecimalSeparator));
                         s2 = s2 + Convert.ToDecimal(itm.SubItems[4].Text.Replace(".", FStart.GCultureInfo.NumberFormat.NumberDecimalSeparator));
                         s3 = s3 + Convert.ToDecimal(itm.SubItems[5].Text.Replace(".", FStart.GCultureInfo.NumberFormat.NumberDecimalSeparator));
                     }
                     // decimal.ToString() writes the totals in the current culture, so these
                     // labels may show a comma even though the rows use a dot. With no rows left,
                     // all three labels show 0.
                     LbBA1.Text = s1.ToString();
                     LbBA2.Text = s2.ToString();
                     LbBA3.Text = s3.ToString();
                     tbGod1.ResetText();
                     tbGod2.ResetText();
                     tbGod3.ResetText();
                     tbPrim.ResetText();
                     // Selecting the last row raises SelectedIndexChanged when the selection
                     // changes, which refills the edit fields and points _IndexLv at that row.
                     // Because the list sorts ascending, the last row is the one with the highest
                     // РдПрд text.
                     if (LvBa.Items.Count > 0)
                     {
                         LvBa.Focus();
                         LvBa.Select();
                         LvBa.Items[LvBa.Items.Count - 1].Selected = true;
                     } 
             
                    break;
                    // лимиты бюджетных обязательства
                case 1:
                    // Same steps for the limits list, summing subitems 4-6 instead of 3-5.
                    if (LvLbo.Items.Count == 0) return;
                    eachItem= LvLbo.Items[_IndexLv];
                    eachItem.Remove();
                    //суммы
                    s1 = 0; s2 = 0; s3 = 0;
                    foreach (ListViewItem Item in LvLbo.Items)
                    {
                        itm = Item;
                        s1 = s1 + Convert.ToDecimal(itm.SubItems[4].Text.Replace(".", FStart.GCultureInfo.NumberFormat.NumberDecimalSeparator));
                        s2 = s2 + Convert.ToDecimal(itm.SubItems[5].Text.Replace(".", FStart.GCultureInfo.NumberFormat.NumberDecimalSeparator));
                        s3 = s3 + Convert.ToDecimal(itm.SubItems[6].Text.Replace(".", FStart.GCultureInfo.NumberFormat.NumberDecimalSeparator));
                    }
                    LbLBO1.Text = s1.ToString();
                    LbLBO2.Text = s2.ToString();
                    LbLBO3.Text = s3.ToString();
                    tbGod1.ResetText();
                    tbGod2.ResetText();
                    tbGod3.ResetText();
                    tbPrim.ResetText();

                    if (LvLbo.Items.Count >0)
                    {
                        LvLbo.Focus();
                        LvLbo.Select();
                        LvLbo.Items[LvLbo.Items.Count - 1].Selected = true;
                    }
                 
                    break;
            }            
        }
        //---------------------------------------------------------------
        private void BtnA_Click(object sender, System.EventArgs e)
        {
            // Add mode needs no existing row, so the list may be empty.
            _regimSumm = 0;  // добавление
            AddEditSumm();
        }
        //-------------------------------------------------------------------------
        private void BtnE_Click(object sender, System.EventArgs e)
        {
            // Update mode needs at least one row in the active list; with none, the click does
            // nothing.
            switch (Tbcontrol.SelectedIndex)
            {
                case 0:
                    if (LvBa.Items.Count != 0)
                    {
                        _regimSumm = 1;  // обновление
                        AddEditSumm();
                    } 
                    break;
                case 1:
                    if (LvLbo.Items.Count != 0)
                    {
                        _regimSumm = 1;  // обновление
                        AddEditSumm();
                    } 
                    break;
            }            
        }
        //---------------------------------------------------------------
        private void AddEditSumm()
        { 
            // Validates the edit fields with Kontrol, then either creates a row (_regimSumm 0) or
            // takes the row at _IndexLv (1). It writes the codes, the comment and the formatted
            // amounts into that row, then recomputes the totals over the whole list.
            Int32 Res;
            String[] LvFull;
            decimal s1; decimal s2; decimal s3; ListViewItem Item;
            switch (Tbcontrol.SelectedIndex)
            {
                case 0:
                   //-- Бюджетные ассигнования

                     Kontrol(out Res);
                    // Res 0 means every check in Kontrol passed; otherwise nothing is written, but
                    // the last-row selection below still runs.
                    if (Res == 0)
                    {
                        if (_regimSumm == 0)
                        {
                            // Seven entries give the new row seven subitems, so indexes 0-6 exist
                            // before they are assigned.
                            LvFull = new string[7];
                            itm = new ListViewItem(LvFull);
                        }
                        else
                        {
                            if (LvBa.Items.Count == 0) return;
                        // In update mode the row object inside the list is edited in place, so it
                        // is not added again below.
                        itm=LvBa.Items[_IndexLv];
                        }

                        itm.SubItems[0].Text = tbRazdel.Text.Trim();
                        itm.SubItems[1].Text = tbStatia.Text.Trim();
                        itm.SubItems[2].Text = tbVid.Text.Trim();
                        itm.SubItems[6].Text = tbPrim.Text.Trim();

                        U02LookKu.GKUINFO.ConvInt(tbGod1.Text, out U02LookKu.GKUINFO._Return_Double);
                        // Amounts are formatted with at least one integer digit, exactly two
                        // decimals and no group separators, and then any comma becomes a dot, so
                        // rows store a dot. For example, 1234.5 becomes "1234.50", also under a
                        // comma-decimal culture.
                        if (U02LookKu.GKUINFO._Code_return == -1) itm.SubItems[3].Text = "0"; else itm.SubItems[3].Text = U02LookKu.GKUINFO._Return_Double.ToString("#################0.00").Replace(",",".");
                        U02LookKu.GKUINFO.ConvInt(tbGod2.Text, out U02LookKu.GKUINFO._Return_Double);
                        if (U02LookKu.GKUINFO._Code_return == -1) itm.SubItems[4].Text = "0"; else itm.SubItems[4].Text = U02LookKu.GKUINFO._Return_Double.ToString("#################0.00").Replace(",", ".");
                        U02LookKu.GKUINFO.ConvInt(tbGod3.Text, out U02LookKu.GKUINFO._Return_Double);
                        if (U02LookKu.GKUINFO._Code_return == -1) itm.SubItems[5].Text = "0"; else itm.SubItems[5].Text = U02LookKu.GKUINFO._Return_Double.ToString("#################0.00").Replace(",", ".");

                        // Only a new row is added; with Sorting on, the list places it by its
                        // РдПрд text rather than at the end.
                        if (_regimSumm == 0)
                        {
                         // добавим строку в список 
                            LvBa.Items.Add(itm);
                        }
                        //Суммы
                        s1 = 0; s2 = 0; s3 = 0;
                        // Totals are recomputed from every row instead of being adjusted, so an
                        // update that changes an amount needs no record of the old value.
                        foreach (ListViewItem Item1 in LvBa.Items)
                        {
                            Item = Item1;
                            s1 = s1 + Convert.ToDecimal(Item.SubItems[3].Text.Replace(".", FStart.GCultureInfo.NumberFormat.NumberDecimalSeparator));
                            s2 = s2 + Convert.ToDecimal(Item.SubItems[4].Text.Replace(".", FStart.GCultureInfo.NumberFormat.NumberDecimalSeparator)); 
                            s3 = s3 + Convert.ToDecimal(Item.SubItems[5].Text.Replace(".", FStart.GCultureInfo.NumberFormat.NumberDecimalSeparator));
                        }
                        LbBA1.Text = s1.ToString();
                        LbBA2.Text = s2.ToString();
                        LbBA3.Text = s3.ToString();
                        // After an add, the amount and comment boxes are cleared for the next row,
                        // while the classification codes stay as typed.
                        if (_regimSumm == 0)
                        { 
                         // готовы ввести  очередную строку
                            tbGod1.ResetText();
                            tbGod2.ResetText();
                            tbGod3.ResetText();
                            tbPrim.ResetText();
                        }
                    }
                    // Runs whether or not Kontrol passed. Selecting the last row raises
                    // SelectedIndexChanged when the selection changes, which refills the edit
                    // fields from that row. With an empty list, focus returns to tbRazdel.
                    if (LvBa.Items.Count > 0)
                    {
                        LvBa.Select();
                        LvBa.Items[LvBa.Items.Count - 1].Selected = true;
                    }
                    else tbRazdel.Select(); 
            
                    break;
                case 1:
                    //-- Лимиты обязательств
                    Kontrol(out Res);
                    if (Res == 0)
                    {
                     // Same flow for the limits list, with eight subitems, КОСГУ at index 3, the
                     // amounts at 4-6 and the comment at 7.
                     if (_regimSumm == 0)
                        {
                            LvFull = new string[8];
                            itm = new ListViewItem(LvFull);
                        }
                        else
                        {
                            if (LvLbo.Items.Count == 0) return;
                       itm=LvLbo.Items[_IndexLv];
                        }

                        itm.SubItems[0].Text = tbRazdel.Text.Trim();
                        itm.SubItems[1].Text = tbStatia.Text.Trim();
                        itm.SubItems[2].Text = tbVid.Text.Trim();
                        itm.SubItems[3].Text = TBKosgu.Text.Trim();
                        itm.SubItems[7].Text = tbPrim.Text.Trim();
                         U02LookKu.GKUINFO.ConvInt(tbGod1.Text, out U02LookKu.GKUINFO._Return_Double);
                        if (U02LookKu.GKUINFO._Code_return == -1) itm.SubItems[4].Text = "0"; else itm.SubItems[4].Text = U02LookKu.GKUINFO._Return_Double.ToString("#################0.00").Replace(",", ".");
                        U02LookKu.GKUINFO.ConvInt(tbGod2.Text, out U02LookKu.GKUINFO._Return_Double);
                        if (U02LookKu.GKUINFO._Code_return == -1) itm.SubItems[5].Text = "0"; else itm.SubItems[5].Text = U02LookKu.GKUINFO._Return_Double.ToString("#################0.00").Replace(",", ".");
                        U02LookKu.GKUINFO.ConvInt(tbGod3.Text, out U02LookKu.GKUINFO._Return_Double);
                        if (U02LookKu.GKUINFO._Code_return == -1) itm.SubItems[6].Text = "0"; else itm.SubItems[6].Text = U02LookKu.GKUINFO._Return_Double.ToString("#################0.00").Replace(",", ".");

                        if (_regimSumm == 0)
                        {
                         // добавим строку в список 
                            LvLbo.Items.Add(itm);
                        }
                        //Суммы
                        s1 = 0; s2 = 0; s3 = 0;
                        foreach (ListViewItem Item1 in LvLbo.Items)
                        {
                            Item = Item1;
                            s1 =s1 + Convert.ToDecimal(Item.SubItems[4].Text.Replace(".", FStart.GCultureInfo.NumberFormat.NumberDecimalSeparator));
                            s2 =s2 + Convert.ToDecimal(Item.SubItems[5].Text.Replace(".", FStart.GCultureInfo.NumberFormat.NumberDecimalSeparator));
                            s3 =s3 + Convert.ToDecimal(Item.SubItems[6].Text.Replace(".", FStart.GCultureInfo.NumberFormat.NumberDecimalSeparator));
                        }
                        LbLBO1.Text = s1.ToString();
                        LbLBO2.Text = s2.ToString();
                        LbLBO3.Text = s3.ToString();
                        if (_regimSumm == 0)
                        {
                            // готовы ввести  очередную строку
                            tbGod1.ResetText();
                            tbGod2.ResetText();
                            tbGod3.ResetText();
                            tbPrim.ResetText();
                        }
                    }

                    if (LvLbo.Items.Count > 0)
                    {
                        LvLbo.Select();
                        LvLbo.Items[LvLbo.Items.Count - 1].Selected = true;
                    }
                    else tbRazdel.Select(); 
                   break;
            }

        }

        //-----------------------------------------
        private void Kontrol(out Int32 Res)
        {
            //Контроль суммы
            Res = 0;
           // проверка обязательных полей
            U02LookKu.GKUINFO.ProvText("Не заполнено поле 'РдПрд'", tbRazdel, out U02LookKu.GKUINFO._Code_return);
           // Kontrol sets Res to 0 when the edit fields may be written and to 1 otherwise,
           // returning at the first failure. The checks run in order: the required codes, at least
           // one amount, each code present in its classifier table, then no duplicate
           // classification in the active list.
           if (U02LookKu.GKUINFO._Code_return == -1)
            { Res = 1; return; }
           U02LookKu.GKUINFO.ProvText("Не заполнено поле 'ЦС'", tbStatia, out U02LookKu.GKUINFO._Code_return);
           if (U02LookKu.GKUINFO._Code_return == -1)
           { Res = 1; return; }
           U02LookKu.GKUINFO.ProvText("Не заполнено поле 'ВР'", tbVid, out U02LookKu.GKUINFO._Code_return);
           if (U02LookKu.GKUINFO._Code_return == -1)
           { Res = 1; return; }
           if (Tbcontrol.SelectedIndex == 1)
           { 
             U02LookKu.GKUINFO.ProvText("Не заполнено поле 'КОСГУ'", TBKosgu, out U02LookKu.GKUINFO._Code_return);
             if (U02LookKu.GKUINFO._Code_return == -1)
             {Res = 1; return; }
           }
           // Only emptiness is tested here; what the amount boxes can contain was limited during
           // typing by txtKeyPress.
           if (tbGod1.Text.Length ==0  && tbGod2.Text.Length == 0 && tbGod3.Text.Length == 0 )
           {
             MessageBox.Show("Не введена ни одна сумма!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            Res = 1; return;
           }
           //-- Контроль РАЗДЕЛ
           String sc1;
           // Each classifier check counts matching rows in its table. OleDb binds ? placeholders
           // by position, so the name "?a" only serves to find the parameter in Parameters. The
           // value sent is the trimmed field text as a VarChar of size 10.
           sc1 = " select  Count(*) ";
           sc1 = sc1 + " from Klk_Razdel";
           sc1 = sc1 + " where Code_razdel =? ";
           // The shared connection FStart.Gds._OleCon2007 is used as it is; ExecuteScalar runs
           // without opening it here, so it must already be open. Only the command is disposed.
           using (OleDbCommand cmd1 = new OleDbCommand(sc1, FStart.Gds._OleCon2007))
           {
              cmd1.Parameters.Add(new OleDbParameter("?a", OleDbType.VarChar, 10));
              cmd1.Parameters["?a"].Value = tbRazdel.Text.Trim();
              // A count of 0 means the code is not in the classifier: Res is set, the message is
              // shown and focus goes to that field.
              if (Convert.ToInt16(cmd1.ExecuteScalar()) == 0)
              {
                  Res = 1;
                  MessageBox.Show("Данный раздел/подраздел отсутствует в классификаторе!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                  tbRazdel.Select();
                  return;
              }
           }
           //-- Контроль Статья
           sc1 = " select  Count(*) ";
           sc1 = sc1 + " from Klk_Statia";
           sc1 = sc1 + " where Code_Statia =? ";
           using (OleDbCommand cmd1 = new OleDbCommand(sc1, FStart.Gds._OleCon2007))
           {
              cmd1.Parameters.Add(new OleDbParameter("?a", OleDbType.VarChar, 10));
              cmd1.Parameters["?a"].Value = tbStatia.Text.Trim();
              if (Convert.ToInt16(cmd1.ExecuteScalar()) == 0)
              {
                  Res = 1;
                  MessageBox.Show("Данная целевая статья отсутствует в классификаторе!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                  tbStatia.Select();
                  return;
              }
           }
           //-- Контроль Вид
           sc1 = " select  Count(*) ";
           sc1 = sc1 + " from Klk_vid";
           sc1 = sc1 + " where Code_vid =? ";
           using (OleDbCommand cmd1 = new OleDbCommand(sc1, FStart.Gds._OleCon2007))
           {
              cmd1.Parameters.Add(new OleDbParameter("?a", OleDbType.VarChar, 10));
              cmd1.Parameters["?a"].Value = tbVid.Text.Trim();
              if (Convert.ToInt16(cmd1.ExecuteScalar()) == 0)
              {
                  Res = 1;
                  MessageBox.Show("Данный вид расходов отсутствует в классификаторе!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                  tbVid.Select();
                  return;
              }
           }
           // The КОСГУ table is consulted only on the limits tab, matching the required-field
           // check above.
           if (Tbcontrol.SelectedIndex == 1)
           {
                //-- Контроль Кдасс КОСГУ
                sc1 = " select  Count(*) ";
                sc1 = sc1 + " from Klk_KOSGU";
                sc1 = sc1 + " where Code_KOSGU =? ";
                using (OleDbCommand cmd1 = new OleDbCommand(sc1, FStart.Gds._OleCon2007))
                {
                    cmd1.Parameters.Add(new OleDbParameter("?a", OleDbType.VarChar, 10));
                    cmd1.Parameters["?a"].Value = TBKosgu.Text.Trim();
                    if (Convert.ToInt16(cmd1.ExecuteScalar()) == 0)
                    {
                        Res = 1;
                        MessageBox.Show("Данный код КОСГУ отсутствует в классификаторе!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        TBKosgu.Select();
                        return;
                    }
                }

            }
           //Контроль на дубль классификации
           ListViewItem Ps; ListViewItem eachItem;
            // The classification key is the plain concatenation of the codes: РдПрд 0102, ЦС
            // 1234567 and ВР 111 give 01021234567111, which is compared with the same
            // concatenation for each row. Entered values are trimmed; row values are compared as
            // stored, and AddEditSumm stores them trimmed.
            switch (Tbcontrol.SelectedIndex)
            {
                case 0:
                    //-- Бюджетные ассигнования
                    if (_regimSumm == 0)
                    {
                       foreach (ListViewItem Item in LvBa.Items)
                       {
                            Ps = Item;
                            if (tbRazdel.Text.Trim() + tbStatia.Text.Trim() + tbVid.Text.Trim() == Ps.SubItems[0].Text + Ps.SubItems[1].Text + Ps.SubItems[2].Text)
                            {
                                MessageBox.Show("Данная бюджетнеая классификация уже присутствует!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                tbRazdel.Select();
                                Res = 1;
                                return;
                            }
                        }
                    }
                    // In update mode, every row whose key equals the key of the row being edited
                    // is skipped, so saving a row under its own unchanged classification is
                    // allowed; any other row with the new key counts as a duplicate.
                    if (_regimSumm == 1)
                    {
                        eachItem = LvBa.Items[_IndexLv];
                        foreach (ListViewItem Item in LvBa.Items)
                        {
                            Ps = Item;
                            if (Ps.SubItems[0].Text + Ps.SubItems[1].Text + Ps.SubItems[2].Text == eachItem.SubItems[0].Text + eachItem.SubItems[1].Text + eachItem.SubItems[2].Text) { }
                            else
                            {
                                if (tbRazdel.Text.Trim() + tbStatia.Text.Trim() + tbVid.Text.Trim() == Ps.SubItems[0].Text + Ps.SubItems[1].Text + Ps.SubItems[2].Text)
                                {
                                    MessageBox.Show("Данная бюджетнеая классификация уже присутствует!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                    tbRazdel.Select();
                                    Res = 1;
                                    return;
                                }
                            }
                        }
                    }
                    break;
                case 1:
                    //-- Лимиты обязательств
                    if (_regimSumm == 0)
                    {
                        // The limits key also includes КОСГУ, so the same three codes may repeat
                        // there with different КОСГУ values.
                        foreach (ListViewItem Item in LvLbo.Items)
                        {
                            Ps = Item;
                            if (tbRazdel.Text.Trim() + tbStatia.Text.Trim() + tbVid.Text.Trim() + TBKosgu.Text.Trim() == Ps.SubItems[0].Text + Ps.SubItems[1].Text + Ps.SubItems[2].Text + Ps.SubItems[3].Text)
                            {
                                MessageBox.Show("Данная бюджетнеая классификация уже присутствует!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                tbRazdel.Select();
                                Res = 1;
                                return;
                            }
                        }
                    }
                    if (_regimSumm == 1)
                    {
                        eachItem = LvLbo.Items[_IndexLv];
                        foreach (ListViewItem Item in LvLbo.Items)
                        {
                            Ps = Item;
                            if (Ps.SubItems[0].Text + Ps.SubItems[1].Text + Ps.SubItems[2].Text + Ps.SubItems[3].Text == eachItem.SubItems[0].Text + eachItem.SubItems[1].Text + eachItem.SubItems[2].Text + eachItem.SubItems[3].Text) { }
                            else
                            {
                            if (tbRazdel.Text.Trim() + tbStatia.Text.Trim() + tbVid.Text.Trim() + TBKosgu.Text.Trim() == Ps.SubItems[0].Text + Ps.SubItems[1].Text + Ps.SubItems[2].Text + Ps.SubItems[3].Text)
                            {
                                MessageBox.Show("Данная бюджетнеая классификация уже присутствует!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                tbRazdel.Select();
                                Res = 1;
                                return;
                            }
                            }
                        }
                    }
                    break;
            }            

        }


      //------------------------------ data -------------------------------
       private void U03AddKu_Load(object sender, EventArgs e)
       {
           // Reads the secrecy kinds, copies the record from GKUINFO into the controls, then has
           // GKUINFO fill both lists. If spr_secrecy is empty, loading stops after the message,
           // leaving the other fields empty and the date boxes unchecked.
           string spr;
           spr = " ";

           spr = " SELECT Name_secret,ID_secret FROM spr_secrecy ";
           spr = spr + " Order by ID_secret "; 
           using (OleDbDataAdapter cmd4 = new OleDbDataAdapter(spr, FStart.Gds._OleCon2007))
           {
               // OleDbDataAdapter.Fill opens the connection itself if it is closed and closes it
               // again afterwards.
               cmd4.Fill(TbSecret);
               if (TbSecret.Rows.Count == 0)
                  {
                      MessageBox.Show("Отсутствует справочник видов секретности!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                      return;
                  }
               // The combo is bound before SelectedValue is assigned further down, so that
               // assignment can match a loaded ID_secret.
               CbSecret.DataSource = TbSecret;
               CbSecret.DisplayMember = "Name_secret";
               CbSecret.ValueMember = "ID_secret";
           }

           tbKU.Text = U02LookKu.GKUINFO._NOM_KU;
           // Convert.ToDateTime parses the stored text with the current culture, the same culture
           // DateTime.ToString() uses when saving.
           Dtp1.Value = Convert.ToDateTime(U02LookKu.GKUINFO._DATE_KU);
           Dtp2.Value = Convert.ToDateTime(U02LookKu.GKUINFO._DATE_ACTIV_KU);
           Dtp3.Value = Convert.ToDateTime(U02LookKu.GKUINFO._DATE_SIGNATURE_KU);
           // даты заданы: в Windows флажки отмечает сама установка Value, в Mono нет
           Dtp1.Checked = Dtp2.Checked = Dtp3.Checked = true;
           // Selects the combo row whose ID_secret equals the stored secrecy value.
           CbSecret.SelectedValue = Convert.ToInt32(U02LookKu.GKUINFO._ID_SECRET);
           TbSpec.Text = U02LookKu.GKUINFO._NAME_SPEC_DIRECTIVE;
           tb_Fio.Text = U02LookKu.GKUINFO._FIO_EXECUTOR;
           tbDolg.Text = U02LookKu.GKUINFO._POST_EXECUTOR;
           tbTelef.Text = U02LookKu.GKUINFO._PHONE_EXECUTOR;
           TbOtdel.Text = U02LookKu.GKUINFO._FIO_CHIEF;
           tbRuc.Text = U02LookKu.GKUINFO._FIO_MAIN_CHIEF;
           //Итого
           LbBA1.Text = U02LookKu.GKUINFO._BA_ITOGO_YEAR1.ToString();
           LbBA2.Text = U02LookKu.GKUINFO._BA_ITOGO_YEAR2.ToString();
           LbBA3.Text = U02LookKu.GKUINFO._BA_ITOGO_YEAR3.ToString();
           LbLBO1.Text = U02LookKu.GKUINFO._LBO_ITOGO_YEAR1.ToString();
           LbLBO2.Text = U02LookKu.GKUINFO._LBO_ITOGO_YEAR2.ToString();
           LbLBO3.Text = U02LookKu.GKUINFO._LBO_ITOGO_YEAR3.ToString();
           // Суммы
            U02LookKu.GKUINFO.RR_ROW_BA_LBO_Select(LvBa, LvLbo);
         

            // Focus starts on the number field. КОСГУ starts disabled because tab 0 is selected
            // from the start and Tbcontrol_SelectedIndexChanged does not run for it.
            tbKU.Select();
            TBKosgu.Enabled = false;
       }
       //-------------------
       private void txtKeyPress(System.Windows.Forms.TextBox _TextBox, System.Windows.Forms.KeyPressEventArgs e, int CountSignAfterPoint)
       {
            //Проверка вводимых символов , где CountSignAfterPoint колличество знаков после запятой 
            //Символ Enter обрабатывается в обработчике на нажатии клавиши
        
            char keyChar = e.KeyChar;
            // Filters a key typed into an amount box and rejects it by setting e.Handled to true;
            // CountSignAfterPoint is the number of fraction digits allowed. Decisions use the text
            // and caret as they are before the key lands, and the separator is the first '.' or
            // ',' found.
            string _TextBox_Text = _TextBox.Text;
            int _TextBox_Text_Length = _TextBox.Text.Length;
            int _TextBox_SelectionStart = _TextBox.SelectionStart;
            char[] Sep = { '.', ',' };
            int IndexSeparator = _TextBox.Text.IndexOfAny(Sep);

        
            switch (keyChar.ToString())
            {
                // A minus is accepted in an empty box, or at the start of text that does not
                // already begin with "-"; anywhere else it is rejected.
                case "-":
                    if (_TextBox_Text_Length > 0)
                    {
                        if (_TextBox_SelectionStart == 0)
                        {
                            if (_TextBox_Text.Substring(0, 1) == "-") e.Handled = true;
                        }
                        else
                        {
                            //Если стоит не в начале строки, то запрет
                            e.Handled = true;
                        }

                    }
                    break;
                // Backspace is never rejected. Two cases first rewrite the text: "0.012" with the
                // caret after the 0 becomes "012", and "-0.12" with the caret after the 0 becomes
                // "12", dropping the minus as well. e.Handled stays false, so the key is then
                // processed on the new text.
                case "\b":
                    //Backspace всегда разрешаем
                    //Проверка если при удалении справа есть разделитель
                    //но не последний, то пользователю уже поздно,
                    //я и так разрешу, но уже часть правой части строки потеряется
                    //п-р 0.012

                    //Если удаление в начале строки
                    if (_TextBox_SelectionStart == 1)
                        if (_TextBox_SelectionStart < _TextBox_Text_Length)
                            if (_TextBox_SelectionStart == IndexSeparator)
                                _TextBox.Text = _TextBox.Text.Substring(2, _TextBox_Text_Length - 2).ToString(System.Globalization.CultureInfo.InvariantCulture);
                    //Или перед - началом целой частью
                    if (_TextBox_SelectionStart == 2 && _TextBox_Text.Substring(0, 1) == "-")
                        if (_TextBox_SelectionStart < _TextBox_Text_Length)
                            if (_TextBox_SelectionStart == IndexSeparator)
                                _TextBox.Text = _TextBox.Text.Substring(3, _TextBox_Text_Length - 3).ToString(System.Globalization.CultureInfo.InvariantCulture);

                    break;

                // A digit is rejected before a leading minus, directly after a leading 0 or "-0",
                // and, once the fraction already has CountSignAfterPoint digits, at or to the
                // right of the separator. For example, with 2 in "12.34" a digit is refused with
                // the caret at 2 to 5 but accepted at 0 or 1.
                case "1":
                case "2":
                case "3":
                case "4":
                case "5":
                case "6":
                case "7":
                case "8":
                case "9":
                case "0":
                    if (_TextBox_Text_Length > 0)
                    {
                        //Если символ первый и первый знак в строке стоит "-"
                        e.Handled = !(_TextBox_SelectionStart != 0 || _TextBox_Text.Substring(0, 1) != "-");
                    }

                    //если в строке уже 1 знак и он нулевой,а вводим туда же тоже символ ноль, то
                    if (_TextBox_Text_Length > 0)
                        if (_TextBox_SelectionStart == 1 && _TextBox_Text.Substring(0, 1) == "0")
                            e.Handled = true;

                    //Если вводим перед - знаков ( в начале строки)
                    //если в строке уже 2 знака и это 0.для отрицательных чисел только
                    if (_TextBox_Text_Length > 1)
                        if (_TextBox_SelectionStart == 2 && _TextBox_Text.Substring(0, 2) == "-0")
                            e.Handled = true;

                    //Если есть разделитель целой и дробной части и колличество знаков после запятой 
                    //уже равно CountSignAfterPoint, то вводить можно только слева от разделителя

                    //если есть разделитель
                    if (IndexSeparator > -1)
                        if (_TextBox_Text_Length - (IndexSeparator + 1) >= CountSignAfterPoint)
                        {
                            if (_TextBox_SelectionStart >= IndexSeparator) e.Handled = true;
                        }

                    break;
                // A separator is accepted only into non-empty text that has none yet, never at the
                // very start, and only where it leaves 0 or CountSignAfterPoint characters after
                // it. For example, with 2, "1234" takes it at caret 4 ("1234.") or 2 ("12.34"),
                // but not at 1 or 3.
                case ".":
                case ",":
                    //Если запятую вводим в начале строки
                    if (_TextBox_Text_Length > 0)
                        if (_TextBox_SelectionStart == 0)
                            e.Handled = true;


                    //Если разделитель уже в строке, запрет
                    if (IndexSeparator > -1)
                        e.Handled = true;

                    //Разделитель можно ввести только в конце строки или перед CountSignAfterPoint знаками

                    int delta;
                    delta = _TextBox_Text_Length - _TextBox_SelectionStart;
                    if ((delta) != CountSignAfterPoint && delta != 0 || _TextBox_Text_Length == 0)
                        e.Handled = true;
                    break;
                // Every other key is rejected, Enter included; the tbGod KeyPress handlers test
                // e.KeyChar for 13 themselves after this call, so focus still moves on Enter.
                default:

                    //если какие-то прочие символы ввели, то запрещаем
                    e.Handled = true;
                    break;
            }

       }
        //-------------------------------
       private void tbGod1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
       { 
         txtKeyDown(tbGod1, e);
       }
        //-------------------------------
    
       private void tbGod3_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
       {
         txtKeyDown(tbGod3, e);
       }
     //---------------------------------
       private void tbGod2_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
       {
         txtKeyDown(tbGod2, e);
       }
       //---------------------------------------
       private void txtKeyDown(System.Windows.Forms.TextBox _TextBox, System.Windows.Forms.KeyEventArgs e)
       {
        //Enter

        string _TextBox_Text = _TextBox.Text;
        // Handles the Delete key, which raises no KeyPress and so never reaches txtKeyPress. Like
        // the Backspace case, it rewrites the text first and leaves e.Handled false; Enter (13) is
        // matched but does nothing.
        int _TextBox_Text_Length = _TextBox.Text.Length;
        int _TextBox_SelectionStart = _TextBox.SelectionStart;
        char[] Sep = { '.', ',' };
        int IndexSeparator = _TextBox.Text.IndexOfAny(Sep);


        //13 - Enter
        //46 - Del
        switch (e.KeyValue)
        {
            case 13:

                break;
            // With "-0.12" and the caret just after the minus, the text becomes ".12". With the
            // separator at index 1 and the caret at 0, as in "5.12", it also becomes ".12".
            case 46:
                //-0.12	- Del удаление разделитель
                if (_TextBox_Text_Length > 0) if (_TextBox_Text.Substring(0, 1) == "-") if (_TextBox_SelectionStart + 1 == IndexSeparator && _TextBox_SelectionStart == 1) _TextBox.Text = _TextBox.Text.Substring(2, _TextBox_Text_Length - 2).ToString(System.Globalization.CultureInfo.InvariantCulture);
                //._12		- Del удаление знака перед разделителем ( есть " ")
                if (_TextBox_SelectionStart == 0) if (_TextBox_SelectionStart + 1 == IndexSeparator && IndexSeparator > -1) _TextBox.Text = _TextBox.Text.Substring(1, _TextBox_Text_Length - 1).ToString(System.Globalization.CultureInfo.InvariantCulture);
                break;
        }
       }
       //---------------------------------------
       // обработка Enter в полях ввода 

       private void tbKU_KeyUp_1(object sender, KeyEventArgs e)
       {
           // Enter moves focus through the header fields in a fixed chain: № КУ, secrecy, the
           // three dates, head, department chief, the executor's name, post and phone, and then
           // the first code box of the amounts section.
           if (e.KeyCode == Keys.Return) CbSecret.Select();
       }
      //-------------------------------------
       private void CbSecret_KeyUp(object sender, KeyEventArgs e)
       {
           if (e.KeyCode == Keys.Return) Dtp1.Focus(); 
           Select();
       }
       //----------------------------------------
       private void Dtp1_KeyUp(object sender, KeyEventArgs e)
       {
           if (e.KeyCode == Keys.Return) Dtp2.Select();
       }
       //----------------------------------------
       private void Dtp2_KeyUp(object sender, KeyEventArgs e)
       {
           if (e.KeyCode == Keys.Return) Dtp3.Select();
       }
       //-----------------------------
       private void Dtp3_KeyUp(object sender, KeyEventArgs e)
       {
           if (e.KeyCode == Keys.Return) tbRuc.Select();
       }
       //-------------------------------------------------------
       private void tbRuc_KeyUp(object sender, KeyEventArgs e)
       {
           if (e.KeyCode == Keys.Return) TbOtdel.Select();
       }
       //----------------------------------------------------------
       private void TbOtdel_KeyUp(object sender, KeyEventArgs e)
       { 
           if (e.KeyCode == Keys.Return) tb_Fio.Select();
       }
       //------------------------------------------------
       private void tb_Fio_KeyUp(object sender, KeyEventArgs e)
       {
           if (e.KeyCode == Keys.Return) tbDolg.Select();
       }
      //--------------------------------------------------
       private void tbDolg_KeyUp(object sender, KeyEventArgs e)
       {
           if (e.KeyCode == Keys.Return) tbTelef.Select();
       }
      //-------------------------------------------------
       private void tbTelef_KeyUp(object sender, KeyEventArgs e)
       {
           if (e.KeyCode == Keys.Return) tbRazdel.Select();
       }
       //----------------------------------------------
       private void LvBa_KeyPress(object sender, KeyPressEventArgs e)
       {
           // Any key typed in the list clears the three amounts and jumps to tbRazdel, leaving the
           // selected row's codes and comment in the fields for the next entry.
           tbGod1.ResetText();
           tbGod2.ResetText();
           tbGod3.ResetText();
           tbRazdel.Select();
       }
     //--------------------------------------------------------
       private void LvLbo_KeyPress(object sender, KeyPressEventArgs e)
       {
           tbGod1.ResetText();
           tbGod2.ResetText();
           tbGod3.ResetText();
           tbRazdel.Select();
       }
      //-----------------------------------------------------
       private void tbRazdel_KeyPress(object sender, KeyPressEventArgs e)
       {
           // Enter moves focus through the amounts section: РдПрд, ЦС, ВР, then КОСГУ on the
           // limits tab, the comment, the three amounts and finally the Add button.
           if (e.KeyChar == 13) tbStatia.Select(); 
       }
        //--------------------------------------------------------
       private void tbStatia_KeyPress(object sender, KeyPressEventArgs e)
       {
           if (e.KeyChar == 13) tbVid.Select();
       }
        //-----------------------------------------------------
       private void tbVid_KeyPress(object sender, KeyPressEventArgs e)
       {
           if (e.KeyChar == 13)
           {
               // On tab 0 КОСГУ is disabled, so Enter in ВР goes straight to the comment.
               if (Tbcontrol.SelectedIndex == 0) tbPrim.Select();
               if (Tbcontrol.SelectedIndex == 1) TBKosgu.Select(); 
               
           }
       }
      //-------------------------------------------------------
       private void TBKosgu_KeyPress(object sender, KeyPressEventArgs e)
       {
           if (e.KeyChar == 13) tbPrim.Select();
       }
       //----------------------------------------------------
       private void tbPrim_KeyPress(object sender, KeyPressEventArgs e)
       {
           if (e.KeyChar == 13) tbGod1.Select();
       }
       //------------------------------------
       private void BtnA_KeyPress(object sender, KeyPressEventArgs e)
       {
           // Any key typed while Add has focus selects the last row of the active list, which
           // refills the edit fields through its SelectedIndexChanged handler; with an empty list,
           // focus returns to tbRazdel instead.
           if (Tbcontrol.SelectedIndex == 0)
           {
               if (LvBa.Items.Count != 0) LvBa.Items[LvBa.Items.Count - 1].Selected = true;
               else tbRazdel.Select(); 
           }
           if (Tbcontrol.SelectedIndex == 1)
           {
               if (LvLbo.Items.Count != 0) LvLbo.Items[LvLbo.Items.Count - 1].Selected = true; 
               else tbRazdel.Select(); 
           }
       }

       //-----------------------------------------------------------------
       private void tbGod1_KeyPress(object sender, KeyPressEventArgs e)
       {
           // Two fraction digits are allowed. The Enter test runs after the filter and still sees
           // KeyChar 13, even though the filter marked the key handled.
           txtKeyPress(tbGod1, e, 2);
           if (e.KeyChar == 13) tbGod2.Select();
       }
       //---------------------------------------------------------
       private void tbGod2_KeyPress(object sender, KeyPressEventArgs e)
       {
           txtKeyPress(tbGod2, e, 2);
           if (e.KeyChar == 13) tbGod3.Select();
       }
       //---------------------------------
       private void tbGod3_KeyPress(object sender, KeyPressEventArgs e)
       {
           txtKeyPress(tbGod3, e, 2);
           if (e.KeyChar == 13)
           {
               // Enter in the last amount box moves focus to Add, where a further Enter presses
               // the button.
               BtnA.Select();
           } 
       }
    
        //---------------------------------------------------------
        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            // components stays null because InitializeComponent creates none, so the work is done
            // by base.Dispose, which also disposes the child controls.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Builds the layout and wires every event handler used above. LvBa has seven columns and
        /// LvLbo eight, in the subitem order the handlers index; both lists sort ascending, allow
        /// single selection and keep the selection visible without focus. The date pickers start
        /// unchecked with check boxes shown. MaxLength caps № КУ at 7, РдПрд at 4, ЦС at 7, ВР and
        /// КОСГУ at 3, and each amount box at 15 characters. КОСГУ has only a KeyPress handler and
        /// no number filter.
        /// </summary>
        private void InitializeComponent()
        {
            groupBox1 = new GroupBox();
            tbKU = new TextBox();
            TbSpec = new Label();
            label18 = new Label();
            CbSecret = new ComboBox();
            Dtp3 = new DateTimePicker();
            label25 = new Label();
            tbTelef = new TextBox();
            label7 = new Label();
            tbDolg = new TextBox();
            label9 = new Label();
            label10 = new Label();
            tb_Fio = new TextBox();
            Dtp2 = new DateTimePicker();
            Dtp1 = new DateTimePicker();
            label6 = new Label();
            label5 = new Label();
            TbOtdel = new TextBox();
            label4 = new Label();
            label3 = new Label();
            tbRuc = new TextBox();
            button1 = new Button();
            label2 = new Label();
            label1 = new Label();
            groupBox2 = new GroupBox();
            label20 = new Label();
            TBKosgu = new TextBox();
            btnD = new Button();
            BtnE = new Button();
            BtnA = new Button();
            label16 = new Label();
            tbPrim = new TextBox();
            label15 = new Label();
            tbGod3 = new TextBox();
            label14 = new Label();
            tbGod2 = new TextBox();
            label13 = new Label();
            tbGod1 = new TextBox();
            label12 = new Label();
            tbVid = new TextBox();
            label11 = new Label();
            tbStatia = new TextBox();
            label8 = new Label();
            tbRazdel = new TextBox();
            button2 = new Button();
            Tbcontrol = new TabControl();
            tp1 = new TabPage();
            LvBa = new ListView();
            columnHeader1 = new ColumnHeader();
            columnHeader2 = new ColumnHeader();
            columnHeader3 = new ColumnHeader();
            columnHeader4 = new ColumnHeader();
            columnHeader5 = new ColumnHeader();
            columnHeader6 = new ColumnHeader();
            columnHeader7 = new ColumnHeader();
            tp2 = new TabPage();
            LvLbo = new ListView();
            columnHeader8 = new ColumnHeader();
            columnHeader9 = new ColumnHeader();
            columnHeader10 = new ColumnHeader();
            columnHeader15 = new ColumnHeader();
            columnHeader11 = new ColumnHeader();
            columnHeader12 = new ColumnHeader();
            columnHeader13 = new ColumnHeader();
            columnHeader14 = new ColumnHeader();
            label19 = new Label();
            label17 = new Label();
            btnSave1 = new Button();
            LbBA1 = new Label();
            LbBA2 = new Label();
            LbBA3 = new Label();
            LbLBO3 = new Label();
            LbLBO2 = new Label();
            LbLBO1 = new Label();
            groupBox1.SuspendLayout();
            groupBox2.SuspendLayout();
            Tbcontrol.SuspendLayout();
            tp1.SuspendLayout();
            tp2.SuspendLayout();
            SuspendLayout();
            // 
            // groupBox1
            // 
            groupBox1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            groupBox1.Controls.Add(tbKU);
            groupBox1.Controls.Add(TbSpec);
            groupBox1.Controls.Add(label18);
            groupBox1.Controls.Add(CbSecret);
            groupBox1.Controls.Add(Dtp3);
            groupBox1.Controls.Add(label25);
            groupBox1.Controls.Add(tbTelef);
            groupBox1.Controls.Add(label7);
            groupBox1.Controls.Add(tbDolg);
            groupBox1.Controls.Add(label9);
            groupBox1.Controls.Add(label10);
            groupBox1.Controls.Add(tb_Fio);
            groupBox1.Controls.Add(Dtp2);
            groupBox1.Controls.Add(Dtp1);
            groupBox1.Controls.Add(label6);
            groupBox1.Controls.Add(label5);
            groupBox1.Controls.Add(TbOtdel);
            groupBox1.Controls.Add(label4);
            groupBox1.Controls.Add(label3);
            groupBox1.Controls.Add(tbRuc);
            groupBox1.Controls.Add(button1);
            groupBox1.Controls.Add(label2);
            groupBox1.Controls.Add(label1);
            groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            groupBox1.ForeColor = Color.Teal;
            groupBox1.Location = new System.Drawing.Point(14, 5);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(962, 171);
            groupBox1.TabIndex = 0;
            groupBox1.TabStop = false;
            groupBox1.Text = "Общая часть";
            // 
            // tbKU
            // 
            tbKU.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            tbKU.Location = new System.Drawing.Point(17, 40);
            tbKU.MaxLength = 7;
            tbKU.Name = "tbKU";
            tbKU.Size = new System.Drawing.Size(78, 21);
            tbKU.TabIndex = 25;
            tbKU.KeyUp += tbKU_KeyUp_1;
            // 
            // TbSpec
            // 
            TbSpec.BackColor = Color.White;
            TbSpec.BorderStyle = BorderStyle.Fixed3D;
            TbSpec.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            TbSpec.ForeColor = Color.Black;
            TbSpec.Location = new System.Drawing.Point(473, 15);
            TbSpec.Name = "TbSpec";
            TbSpec.Size = new System.Drawing.Size(433, 51);
            TbSpec.TabIndex = 24;
            // 
            // label18
            // 
            label18.AutoSize = true;
            label18.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            label18.ForeColor = Color.Black;
            label18.Location = new System.Drawing.Point(107, 18);
            label18.Name = "label18";
            label18.Size = new System.Drawing.Size(106, 15);
            label18.TabIndex = 23;
            label18.Text = "Вид секретности";
            // 
            // CbSecret
            // 
            CbSecret.FormattingEnabled = true;
            CbSecret.Location = new System.Drawing.Point(107, 39);
            CbSecret.Name = "CbSecret";
            CbSecret.Size = new System.Drawing.Size(211, 23);
            CbSecret.TabIndex = 3;
            CbSecret.KeyUp += CbSecret_KeyUp;
            // 
            // Dtp3
            // 
            Dtp3.Checked = false;
            Dtp3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            Dtp3.Location = new System.Drawing.Point(354, 92);
            Dtp3.Name = "Dtp3";
            Dtp3.ShowCheckBox = true;
            Dtp3.Size = new System.Drawing.Size(161, 21);
            Dtp3.TabIndex = 8;
            Dtp3.KeyUp += Dtp3_KeyUp;
            // 
            // label25
            // 
            label25.AutoSize = true;
            label25.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            label25.ForeColor = Color.Black;
            label25.Location = new System.Drawing.Point(354, 69);
            label25.Name = "label25";
            label25.Size = new System.Drawing.Size(107, 15);
            label25.TabIndex = 19;
            label25.Text = "Дата подписи КУ";
            // 
            // tbTelef
            // 
            tbTelef.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            tbTelef.Location = new System.Drawing.Point(764, 139);
            tbTelef.MaxLength = 50;
            tbTelef.Name = "tbTelef";
            tbTelef.Size = new System.Drawing.Size(187, 22);
            tbTelef.TabIndex = 13;
            tbTelef.KeyUp += tbTelef_KeyUp;
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            label7.ForeColor = Color.Black;
            label7.Location = new System.Drawing.Point(764, 116);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(142, 15);
            label7.TabIndex = 17;
            label7.Text = "Телефон  исполнителя";
            // 
            // tbDolg
            // 
            tbDolg.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            tbDolg.Location = new System.Drawing.Point(310, 139);
            tbDolg.MaxLength = 100;
            tbDolg.Name = "tbDolg";
            tbDolg.Size = new System.Drawing.Size(390, 22);
            tbDolg.TabIndex = 12;
            tbDolg.KeyUp += tbDolg_KeyUp;
            // 
            // label9
            // 
            label9.AutoSize = true;
            label9.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            label9.ForeColor = Color.Black;
            label9.Location = new System.Drawing.Point(309, 116);
            label9.Name = "label9";
            label9.Size = new System.Drawing.Size(152, 15);
            label9.TabIndex = 15;
            label9.Text = "Должность исполнителя";
            // 
            // label10
            // 
            label10.AutoSize = true;
            label10.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            label10.ForeColor = Color.Black;
            label10.Location = new System.Drawing.Point(14, 116);
            label10.Name = "label10";
            label10.Size = new System.Drawing.Size(124, 15);
            label10.TabIndex = 14;
            label10.Text = "Ф.И.О. исполнителя";
            // 
            // tb_Fio
            // 
            tb_Fio.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            tb_Fio.Location = new System.Drawing.Point(14, 139);
            tb_Fio.MaxLength = 50;
            tb_Fio.Name = "tb_Fio";
            tb_Fio.Size = new System.Drawing.Size(256, 22);
            tb_Fio.TabIndex = 11;
            tb_Fio.KeyUp += tb_Fio_KeyUp;
            // 
            // Dtp2
            // 
            Dtp2.Checked = false;
            Dtp2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            Dtp2.Location = new System.Drawing.Point(185, 92);
            Dtp2.Name = "Dtp2";
            Dtp2.ShowCheckBox = true;
            Dtp2.Size = new System.Drawing.Size(161, 21);
            Dtp2.TabIndex = 7;
            Dtp2.KeyUp += Dtp2_KeyUp;
            // 
            // Dtp1
            // 
            Dtp1.Checked = false;
            Dtp1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            Dtp1.Location = new System.Drawing.Point(13, 90);
            Dtp1.Name = "Dtp1";
            Dtp1.ShowCheckBox = true;
            Dtp1.Size = new System.Drawing.Size(162, 21);
            Dtp1.TabIndex = 6;
            Dtp1.KeyUp += Dtp1_KeyUp;
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            label6.ForeColor = Color.Black;
            label6.Location = new System.Drawing.Point(186, 69);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(143, 15);
            label6.TabIndex = 10;
            label6.Text = "Дата ввода в действия";
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            label5.ForeColor = Color.Black;
            label5.Location = new System.Drawing.Point(13, 69);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(130, 15);
            label5.TabIndex = 9;
            label5.Text = "Дата формирования";
            // 
            // TbOtdel
            // 
            TbOtdel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            TbOtdel.Location = new System.Drawing.Point(764, 92);
            TbOtdel.MaxLength = 50;
            TbOtdel.Name = "TbOtdel";
            TbOtdel.Size = new System.Drawing.Size(187, 21);
            TbOtdel.TabIndex = 10;
            TbOtdel.KeyUp += TbOtdel_KeyUp;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            label4.ForeColor = Color.Black;
            label4.Location = new System.Drawing.Point(764, 69);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(115, 15);
            label4.TabIndex = 7;
            label4.Text = "Начальник отдела";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            label3.ForeColor = Color.Black;
            label3.Location = new System.Drawing.Point(533, 69);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(89, 15);
            label3.TabIndex = 6;
            label3.Text = "Руководитель";
            // 
            // tbRuc
            // 
            tbRuc.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            tbRuc.Location = new System.Drawing.Point(534, 92);
            tbRuc.MaxLength = 50;
            tbRuc.Name = "tbRuc";
            tbRuc.Size = new System.Drawing.Size(217, 21);
            tbRuc.TabIndex = 9;
            tbRuc.KeyUp += tbRuc_KeyUp;
            // 
            // button1
            // 
            button1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            button1.Location = new System.Drawing.Point(918, 18);
            button1.Name = "button1";
            button1.Size = new System.Drawing.Size(33, 24);
            button1.TabIndex = 4;
            button1.Text = "...";
            button1.UseVisualStyleBackColor = true;
            button1.Click += button1_Click;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            label2.ForeColor = Color.Black;
            label2.Location = new System.Drawing.Point(324, 14);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(142, 15);
            label2.TabIndex = 3;
            label2.Text = "Специальные указания";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            label1.ForeColor = Color.Black;
            label1.Location = new System.Drawing.Point(14, 18);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(38, 15);
            label1.TabIndex = 1;
            label1.Text = "№ КУ";
            // 
            // groupBox2
            // 
            groupBox2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            groupBox2.Controls.Add(label20);
            groupBox2.Controls.Add(TBKosgu);
            groupBox2.Controls.Add(btnD);
            groupBox2.Controls.Add(BtnE);
            groupBox2.Controls.Add(BtnA);
            groupBox2.Controls.Add(label16);
            groupBox2.Controls.Add(tbPrim);
            groupBox2.Controls.Add(label15);
            groupBox2.Controls.Add(tbGod3);
            groupBox2.Controls.Add(label14);
            groupBox2.Controls.Add(tbGod2);
            groupBox2.Controls.Add(label13);
            groupBox2.Controls.Add(tbGod1);
            groupBox2.Controls.Add(label12);
            groupBox2.Controls.Add(tbVid);
            groupBox2.Controls.Add(label11);
            groupBox2.Controls.Add(tbStatia);
            groupBox2.Controls.Add(label8);
            groupBox2.Controls.Add(tbRazdel);
            groupBox2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            groupBox2.ForeColor = Color.Teal;
            groupBox2.Location = new System.Drawing.Point(11, 181);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new System.Drawing.Size(962, 120);
            groupBox2.TabIndex = 1;
            groupBox2.TabStop = false;
            groupBox2.Text = "Бюджетные ассигнования";
            // 
            // label20
            // 
            label20.AutoSize = true;
            label20.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            label20.ForeColor = Color.Black;
            label20.Location = new System.Drawing.Point(375, 20);
            label20.Name = "label20";
            label20.Size = new System.Drawing.Size(47, 15);
            label20.TabIndex = 24;
            label20.Text = "КОСГУ";
            // 
            // TBKosgu
            // 
            TBKosgu.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            TBKosgu.Location = new System.Drawing.Point(374, 47);
            TBKosgu.MaxLength = 3;
            TBKosgu.Name = "TBKosgu";
            TBKosgu.Size = new System.Drawing.Size(87, 21);
            TBKosgu.TabIndex = 23;
            TBKosgu.KeyPress += TBKosgu_KeyPress;
            // 
            // btnD
            // 
            btnD.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            btnD.ForeColor = Color.Black;
            btnD.Location = new System.Drawing.Point(859, 82);
            btnD.Name = "btnD";
            btnD.Size = new System.Drawing.Size(87, 27);
            btnD.TabIndex = 9;
            btnD.Text = "Удалить";
            btnD.UseVisualStyleBackColor = true;
            btnD.Click += btnD_Click;
            // 
            // BtnE
            // 
            BtnE.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            BtnE.ForeColor = Color.Black;
            BtnE.Location = new System.Drawing.Point(763, 82);
            BtnE.Name = "BtnE";
            BtnE.Size = new System.Drawing.Size(87, 27);
            BtnE.TabIndex = 8;
            BtnE.Text = "Обновить";
            BtnE.UseVisualStyleBackColor = true;
            BtnE.Click += BtnE_Click;
            // 
            // BtnA
            // 
            BtnA.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            BtnA.ForeColor = Color.Black;
            BtnA.Location = new System.Drawing.Point(666, 82);
            BtnA.Name = "BtnA";
            BtnA.Size = new System.Drawing.Size(87, 27);
            BtnA.TabIndex = 7;
            BtnA.Text = "Добавить";
            BtnA.UseVisualStyleBackColor = true;
            BtnA.Click += BtnA_Click;
            BtnA.KeyPress += BtnA_KeyPress;
            // 
            // label16
            // 
            label16.AutoSize = true;
            label16.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            label16.ForeColor = Color.Black;
            label16.Location = new System.Drawing.Point(10, 80);
            label16.Name = "label16";
            label16.Size = new System.Drawing.Size(89, 15);
            label16.TabIndex = 22;
            label16.Text = "Комментарии";
            // 
            // tbPrim
            // 
            tbPrim.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            tbPrim.Location = new System.Drawing.Point(110, 85);
            tbPrim.MaxLength = 100;
            tbPrim.Name = "tbPrim";
            tbPrim.Size = new System.Drawing.Size(333, 21);
            tbPrim.TabIndex = 6;
            tbPrim.KeyPress += tbPrim_KeyPress;
            // 
            // label15
            // 
            label15.AutoSize = true;
            label15.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            label15.ForeColor = Color.Black;
            label15.Location = new System.Drawing.Point(800, 20);
            label15.Name = "label15";
            label15.Size = new System.Drawing.Size(123, 15);
            label15.TabIndex = 20;
            label15.Text = "На второй год (руб.)";
            // 
            // tbGod3
            // 
            tbGod3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            tbGod3.Location = new System.Drawing.Point(801, 47);
            tbGod3.MaxLength = 15;
            tbGod3.Name = "tbGod3";
            tbGod3.Size = new System.Drawing.Size(146, 21);
            tbGod3.TabIndex = 5;
            tbGod3.KeyDown += tbGod3_KeyDown;
            tbGod3.KeyPress += tbGod3_KeyPress;
            // 
            // label14
            // 
            label14.AutoSize = true;
            label14.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            label14.ForeColor = Color.Black;
            label14.Location = new System.Drawing.Point(647, 20);
            label14.Name = "label14";
            label14.Size = new System.Drawing.Size(125, 15);
            label14.TabIndex = 18;
            label14.Text = "На первый год (руб.)";
            // 
            // tbGod2
            // 
            tbGod2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            tbGod2.Location = new System.Drawing.Point(648, 47);
            tbGod2.MaxLength = 15;
            tbGod2.Name = "tbGod2";
            tbGod2.Size = new System.Drawing.Size(146, 21);
            tbGod2.TabIndex = 4;
            tbGod2.KeyDown += tbGod2_KeyDown;
            tbGod2.KeyPress += tbGod2_KeyPress;
            // 
            // label13
            // 
            label13.AutoSize = true;
            label13.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            label13.ForeColor = Color.Black;
            label13.Location = new System.Drawing.Point(493, 20);
            label13.Name = "label13";
            label13.Size = new System.Drawing.Size(138, 15);
            label13.TabIndex = 16;
            label13.Text = "Текущий фин.год (руб.)";
            // 
            // tbGod1
            // 
            tbGod1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            tbGod1.Location = new System.Drawing.Point(495, 47);
            tbGod1.MaxLength = 15;
            tbGod1.Name = "tbGod1";
            tbGod1.Size = new System.Drawing.Size(146, 21);
            tbGod1.TabIndex = 3;
            tbGod1.KeyDown += tbGod1_KeyDown;
            tbGod1.KeyPress += tbGod1_KeyPress;
            // 
            // label12
            // 
            label12.AutoSize = true;
            label12.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            label12.ForeColor = Color.Black;
            label12.Location = new System.Drawing.Point(271, 20);
            label12.Name = "label12";
            label12.Size = new System.Drawing.Size(23, 15);
            label12.TabIndex = 7;
            label12.Text = "ВР";
            // 
            // tbVid
            // 
            tbVid.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            tbVid.Location = new System.Drawing.Point(270, 47);
            tbVid.MaxLength = 3;
            tbVid.Name = "tbVid";
            tbVid.Size = new System.Drawing.Size(87, 21);
            tbVid.TabIndex = 2;
            tbVid.KeyPress += tbVid_KeyPress;
            // 
            // label11
            // 
            label11.AutoSize = true;
            label11.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            label11.ForeColor = Color.Black;
            label11.Location = new System.Drawing.Point(117, 20);
            label11.Name = "label11";
            label11.Size = new System.Drawing.Size(24, 15);
            label11.TabIndex = 5;
            label11.Text = "ЦС";
            // 
            // tbStatia
            // 
            tbStatia.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            tbStatia.Location = new System.Drawing.Point(115, 47);
            tbStatia.MaxLength = 7;
            tbStatia.Name = "tbStatia";
            tbStatia.Size = new System.Drawing.Size(138, 21);
            tbStatia.TabIndex = 1;
            tbStatia.KeyPress += tbStatia_KeyPress;
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            label8.ForeColor = Color.Black;
            label8.Location = new System.Drawing.Point(14, 20);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(45, 15);
            label8.TabIndex = 3;
            label8.Text = "РдПрд";
            // 
            // tbRazdel
            // 
            tbRazdel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            tbRazdel.Location = new System.Drawing.Point(14, 47);
            tbRazdel.MaxLength = 4;
            tbRazdel.Name = "tbRazdel";
            tbRazdel.Size = new System.Drawing.Size(75, 21);
            tbRazdel.TabIndex = 0;
            tbRazdel.KeyPress += tbRazdel_KeyPress;
            // 
            // button2
            // 
            button2.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            button2.Location = new System.Drawing.Point(882, 591);
            button2.Name = "button2";
            button2.Size = new System.Drawing.Size(87, 24);
            button2.TabIndex = 1;
            button2.Text = "Выход";
            button2.UseVisualStyleBackColor = true;
            button2.Click += button2_Click;
            // 
            // Tbcontrol
            // 
            Tbcontrol.Controls.Add(tp1);
            Tbcontrol.Controls.Add(tp2);
            Tbcontrol.Location = new System.Drawing.Point(14, 309);
            Tbcontrol.Name = "Tbcontrol";
            Tbcontrol.SelectedIndex = 0;
            Tbcontrol.Size = new System.Drawing.Size(959, 216);
            Tbcontrol.TabIndex = 2;
            Tbcontrol.SelectedIndexChanged += Tbcontrol_SelectedIndexChanged;
            // 
            // tp1
            // 
            tp1.Controls.Add(LvBa);
            tp1.Location = new System.Drawing.Point(4, 24);
            tp1.Name = "tp1";
            tp1.Padding = new Padding(3);
            tp1.Size = new System.Drawing.Size(951, 188);
            tp1.TabIndex = 0;
            tp1.Text = "Бюджетные ассигнования";
            tp1.UseVisualStyleBackColor = true;
            // 
            // LvBa
            // 
            LvBa.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            LvBa.BackColor = System.Drawing.Color.Gainsboro;
            LvBa.Columns.AddRange(new ColumnHeader[] { columnHeader1, columnHeader2, columnHeader3, columnHeader4, columnHeader5, columnHeader6, columnHeader7 });
            LvBa.FullRowSelect = true;
            LvBa.GridLines = true;
            LvBa.HideSelection = false;
            LvBa.Location = new System.Drawing.Point(7, 6);
            LvBa.MultiSelect = false;
            LvBa.Name = "LvBa";
            LvBa.Size = new System.Drawing.Size(930, 177);
            LvBa.Sorting = SortOrder.Ascending;
            LvBa.TabIndex = 0;
            LvBa.UseCompatibleStateImageBehavior = false;
            LvBa.View = View.Details;
            LvBa.SelectedIndexChanged += LvBa_SelectedIndexChanged;
            LvBa.KeyPress += LvBa_KeyPress;
            // 
            // columnHeader1
            // 
            columnHeader1.Text = "РдПрд";
            columnHeader1.Width = 100;
            // 
            // columnHeader2
            // 
            columnHeader2.Text = "ЦС";
            columnHeader2.TextAlign = HorizontalAlignment.Center;
            columnHeader2.Width = 100;
            // 
            // columnHeader3
            // 
            columnHeader3.Text = "ВР";
            columnHeader3.TextAlign = HorizontalAlignment.Center;
            columnHeader3.Width = 100;
            // 
            // columnHeader4
            // 
            columnHeader4.Text = "Текущий фин.год (руб.)";
            columnHeader4.TextAlign = HorizontalAlignment.Right;
            columnHeader4.Width = 150;
            // 
            // columnHeader5
            // 
            columnHeader5.Text = "На первый год (руб.)";
            columnHeader5.TextAlign = HorizontalAlignment.Right;
            columnHeader5.Width = 140;
            // 
            // columnHeader6
            // 
            columnHeader6.Text = "На второй год (руб.)";
            columnHeader6.TextAlign = HorizontalAlignment.Right;
            columnHeader6.Width = 140;
            // 
            // columnHeader7
            // 
            columnHeader7.Text = "Комментарии";
            columnHeader7.Width = 171;
            // 
            // tp2
            // 
            tp2.Controls.Add(LvLbo);
            tp2.Location = new System.Drawing.Point(4, 24);
            tp2.Name = "tp2";
            tp2.Padding = new Padding(3);
            tp2.Size = new System.Drawing.Size(951, 188);
            tp2.TabIndex = 1;
            tp2.Text = "Лимиты бюджетных обязательств";
            tp2.UseVisualStyleBackColor = true;
            // 
            // LvLbo
            // 
            LvLbo.BackColor = System.Drawing.Color.Gainsboro;
            LvLbo.Columns.AddRange(new ColumnHeader[] { columnHeader8, columnHeader9, columnHeader10, columnHeader15, columnHeader11, columnHeader12, columnHeader13, columnHeader14 });
            LvLbo.FullRowSelect = true;
            LvLbo.GridLines = true;
            LvLbo.HideSelection = false;
            LvLbo.Location = new System.Drawing.Point(9, 6);
            LvLbo.MultiSelect = false;
            LvLbo.Name = "LvLbo";
            LvLbo.Size = new System.Drawing.Size(928, 171);
            LvLbo.Sorting = SortOrder.Ascending;
            LvLbo.TabIndex = 316;
            LvLbo.UseCompatibleStateImageBehavior = false;
            LvLbo.View = View.Details;
            LvLbo.SelectedIndexChanged += LvLbo_SelectedIndexChanged;
            LvLbo.KeyPress += LvLbo_KeyPress;
            // 
            // columnHeader8
            // 
            columnHeader8.Text = "РдПрд";
            columnHeader8.Width = 100;
            // 
            // columnHeader9
            // 
            columnHeader9.Text = "ЦС";
            columnHeader9.TextAlign = HorizontalAlignment.Center;
            columnHeader9.Width = 100;
            // 
            // columnHeader10
            // 
            columnHeader10.Text = "ВР";
            columnHeader10.TextAlign = HorizontalAlignment.Center;
            columnHeader10.Width = 100;
            // 
            // columnHeader15
            // 
            columnHeader15.Text = "КОСГУ";
            columnHeader15.Width = 100;
            // 
            // columnHeader11
            // 
            columnHeader11.Text = "Текущий фин.год (руб.)";
            columnHeader11.TextAlign = HorizontalAlignment.Right;
            columnHeader11.Width = 150;
            // 
            // columnHeader12
            // 
            columnHeader12.Text = "На первый год (руб.)";
            columnHeader12.TextAlign = HorizontalAlignment.Right;
            columnHeader12.Width = 140;
            // 
            // columnHeader13
            // 
            columnHeader13.Text = "На второй год (руб.)";
            columnHeader13.TextAlign = HorizontalAlignment.Right;
            columnHeader13.Width = 140;
            // 
            // columnHeader14
            // 
            columnHeader14.Text = "Комментарии";
            columnHeader14.Width = 75;
            // 
            // label19
            // 
            label19.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            label19.AutoSize = true;
            label19.Location = new System.Drawing.Point(10, 531);
            label19.Name = "label19";
            label19.Size = new System.Drawing.Size(207, 15);
            label19.TabIndex = 22;
            label19.Text = "ИТОГО Бюджетные ассигнования ";
            // 
            // label17
            // 
            label17.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            label17.AutoSize = true;
            label17.Location = new System.Drawing.Point(498, 531);
            label17.Name = "label17";
            label17.Size = new System.Drawing.Size(254, 15);
            label17.TabIndex = 27;
            label17.Text = "ИТОГО Лимиты бюджетных обязательств";
            // 
            // btnSave1
            // 
            btnSave1.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnSave1.Location = new System.Drawing.Point(789, 591);
            btnSave1.Name = "btnSave1";
            btnSave1.Size = new System.Drawing.Size(87, 24);
            btnSave1.TabIndex = 0;
            btnSave1.Text = "Сохранить";
            btnSave1.UseVisualStyleBackColor = true;
            btnSave1.Click += btnSave1_Click;
            // 
            // LbBA1
            // 
            LbBA1.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
            LbBA1.BackColor = System.Drawing.Color.White;
            LbBA1.BorderStyle = BorderStyle.Fixed3D;
            LbBA1.ForeColor = System.Drawing.Color.Maroon;
            LbBA1.Location = new System.Drawing.Point(17, 555);
            LbBA1.Name = "LbBA1";
            LbBA1.Size = new System.Drawing.Size(129, 23);
            LbBA1.TabIndex = 31;
            LbBA1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LbBA2
            // 
            LbBA2.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
            LbBA2.BackColor = System.Drawing.Color.White;
            LbBA2.BorderStyle = BorderStyle.Fixed3D;
            LbBA2.ForeColor = System.Drawing.Color.Maroon;
            LbBA2.Location = new System.Drawing.Point(167, 555);
            LbBA2.Name = "LbBA2";
            LbBA2.Size = new System.Drawing.Size(129, 23);
            LbBA2.TabIndex = 32;
            LbBA2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LbBA3
            // 
            LbBA3.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
            LbBA3.BackColor = System.Drawing.Color.White;
            LbBA3.BorderStyle = BorderStyle.Fixed3D;
            LbBA3.ForeColor = System.Drawing.Color.Maroon;
            LbBA3.Location = new System.Drawing.Point(316, 555);
            LbBA3.Name = "LbBA3";
            LbBA3.Size = new System.Drawing.Size(129, 23);
            LbBA3.TabIndex = 32;
            LbBA3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LbLBO3
            // 
            LbLBO3.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
            LbLBO3.BackColor = System.Drawing.Color.White;
            LbLBO3.BorderStyle = BorderStyle.Fixed3D;
            LbLBO3.ForeColor = System.Drawing.Color.Maroon;
            LbLBO3.Location = new System.Drawing.Point(801, 555);
            LbLBO3.Name = "LbLBO3";
            LbLBO3.Size = new System.Drawing.Size(129, 23);
            LbLBO3.TabIndex = 34;
            LbLBO3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LbLBO2
            // 
            LbLBO2.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
            LbLBO2.BackColor = System.Drawing.Color.White;
            LbLBO2.BorderStyle = BorderStyle.Fixed3D;
            LbLBO2.ForeColor = System.Drawing.Color.Maroon;
            LbLBO2.Location = new System.Drawing.Point(652, 555);
            LbLBO2.Name = "LbLBO2";
            LbLBO2.Size = new System.Drawing.Size(129, 23);
            LbLBO2.TabIndex = 35;
            LbLBO2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LbLBO1
            // 
            LbLBO1.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
            LbLBO1.BackColor = System.Drawing.Color.White;
            LbLBO1.BorderStyle = BorderStyle.Fixed3D;
            LbLBO1.ForeColor = System.Drawing.Color.Maroon;
            LbLBO1.Location = new System.Drawing.Point(503, 555);
            LbLBO1.Name = "LbLBO1";
            LbLBO1.Size = new System.Drawing.Size(129, 23);
            LbLBO1.TabIndex = 33;
            LbLBO1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // U05EditKu1
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(976, 620);
            Controls.Add(LbLBO3);
            Controls.Add(LbLBO2);
            Controls.Add(LbLBO1);
            Controls.Add(LbBA3);
            Controls.Add(LbBA2);
            Controls.Add(LbBA1);
            Controls.Add(btnSave1);
            Controls.Add(label17);
            Controls.Add(label19);
            Controls.Add(Tbcontrol);
            Controls.Add(button2);
            Controls.Add(groupBox2);
            Controls.Add(groupBox1);
            Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            KeyPreview = true;
            MinimumSize = new Size(984, 647);
            Name = "U05EditKu1";
            ShowIcon = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Редактирование казначейского уведомления";
            Load += U03AddKu_Load;
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            Tbcontrol.ResumeLayout(false);
            tp1.ResumeLayout(false);
            tp2.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();

        }

        #endregion
    }
}
