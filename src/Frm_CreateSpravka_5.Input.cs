/*
 * Handles user input on this form: Enter-key navigation, type-ahead lookup in the code combo
 * boxes, entry of the three yearly sums per group, and the checks made when a tab is picked or the
 * form closes. Most change handlers end by calling ControlSave, and FormClosing uses its bool
 * result with ControlSameData to decide whether to offer saving. The nested static ClassControls
 * holds flags that tabControl_Selecting reads to veto tab switches. Being static, the flags are
 * shared by every instance of the form; SetDefault, called when the form closes, puts most of them
 * back.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace RR
{
    public partial class Frm_CreateSpravka_5 : Form
    {
        /// <summary>
        /// настройки доступности элементов формы
        /// </summary>
        static class ClassControls
        {
            /// <summary>
            /// метод инициализации всех настроек
            /// </summary>
            public static void SetDefault()
            {
                // Restores the same values the field initializers give, except BaWithLbo and BA,
                // which keep whatever was last assigned across closings.
                EnBA = false;
                EnLBO = false;
                EnIST = false;
                MakeR = false;
                MakeIST = false;
                EnStrings = false;
                // These two flags start as true, while the others start as false.
                EnVopr501 = true;
                EnVidIzm111 = true;
            }

            /// <summary>
            /// доступность вода показателей в бюджетные ассигнования
            /// </summary>
            public static bool EnBA = false;

            /// <summary>
            /// доступность ввода показателей в лимиты бюджетных оязательств
            /// </summary>
            public static bool EnLBO = false;

            /// <summary>
            /// доступность ввода показателей в источники
            /// </summary>
            public static bool EnIST = false;

            /// <summary>
            /// запрет увеличить объемы в Р, при уменьшении в ИФ ,очищается при закрытии формы
            /// </summary>
            public static bool MakeR = false;

            /// <summary>
            /// запрет увеличить объемы в ИФ, при уменьшении в Р очищается при закрытии формы
            /// </summary>
            public static bool MakeIST = false;

            /// <summary>
            /// видимость бюджетных ассигнований по строкам  очищается при закрытии формы
            /// </summary>
            public static bool EnStrings = false;

            /// <summary>
            /// отвечает за передачу в спецТаблицу признака заполнения ВР раздела 2
            /// </summary>
            public static bool BaWithLbo = false;

            /// <summary>
            /// отвечает за разрешение на существование документоов вопроса 50.1 одновременно , очищается при закрытии формы
            /// </summary>
            public static bool EnVopr501 = true;

            /// <summary>
            /// отвечает за сохранение и загрузку возможного объема финансирования 111 графы из xml
            /// переменная используется для разрешения или запрещения отображения этой графы,
            /// если она пуста, это интепретируется как target
            /// </summary>
            public static bool EnVidIzm111 = true;

            /// <summary>
            /// бюджетные ассигнования
            /// </summary>
            public static int BA = 0;
        }

        /// <summary>
        /// Frm_Spr is given List_DOP_INFO, and its Tag is read back once InitForm returns. A
        /// non-null Tag is kept on txtDopInfo and shown as "code - name", while null clears the
        /// text.
        /// </summary>
        private void btnDopInfo_Click(object sender, EventArgs e)
        {
            Frm_Spr DopInfo = new Frm_Spr();
            DopInfo.InitForm(CollectionSpr.List_DOP_INFO);
            txtDopInfo.Tag = DopInfo.Tag;
            if (DopInfo.Tag != null)
            {
                txtDopInfo.Text = ((Class_DOP_INFO)txtDopInfo.Tag).CODE_DOP_INFO + " - " + ((Class_DOP_INFO)txtDopInfo.Tag).F_NAME_DOP_INFO;
            }
            else txtDopInfo.Text = "";
            // Runs after txtDopInfo's Tag and Text are set, so both calls run with the new choice
            // already in place.
            AnalizeVidIzm();
            ControlSave();
        }

        /// <summary>
        /// Enter opens the picker, and every other key is swallowed, so this box can be filled only
        /// through the picker.
        /// </summary>
        private void txtDopInfo_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar.ToString() == Convert.ToChar(13).ToString())
            {
                btnDopInfo_Click(sender, e);
            }
            else e.Handled = true;
        }

        /// <summary>
        /// The three headers of each group get year Y, Y+1 and Y+2 from the combo text; for Y taken
        /// from the list, the second and third headers show Y+1 and Y+2. The text must parse as a
        /// short. With no selection the headers keep their old text.
        /// </summary>
        private void cmbYear_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbYear.SelectedIndex != -1)
            {

                grpBoxSumm1_BA.Text = "на " + cmbYear.Text + " год (тыс. руб.)";
                grpBoxSumm2_BA.Text = "на " + (Convert.ToInt16(cmbYear.Text) + 1).ToString() + " год (тыс. руб.)";
                grpBoxSumm3_BA.Text = "на " + (Convert.ToInt16(cmbYear.Text) + 2).ToString() + " год (тыс. руб.)";

                grpBoxSumm1_LBO.Text = "на " + cmbYear.Text + " год (тыс. руб.)";
                grpBoxSumm2_LBO.Text = "на " + (Convert.ToInt16(cmbYear.Text) + 1).ToString() + " год (тыс. руб.)";
                grpBoxSumm3_LBO.Text = "на " + (Convert.ToInt16(cmbYear.Text) + 2).ToString() + " год (тыс. руб.)";

                grpBoxSumm1_IST.Text = "на " + cmbYear.Text + " год (тыс. руб.)";
                grpBoxSumm2_IST.Text = "на " + (Convert.ToInt16(cmbYear.Text) + 1).ToString() + " год (тыс. руб.)";
                grpBoxSumm3_IST.Text = "на " + (Convert.ToInt16(cmbYear.Text) + 2).ToString() + " год (тыс. руб.)";
            }
            ControlSave();
        }

        private void cmbYear_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar.ToString() == Convert.ToChar(13).ToString())
            {
                txtDep.Focus();
            }
        }

        /// <summary>
        /// Enter moves focus along dtCreate, cmbYear, txtDep; the comment chain runs txtComment,
        /// txtOsn, dtOsn, txtNumOsn, txtQuestion.
        /// </summary>
        private void dtCreate_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar.ToString() == Convert.ToChar(13).ToString())
            {
                cmbYear.Focus();
            }
        }

        private void dtCreate_ValueChanged(object sender, EventArgs e)
        {
            ControlSave();
        }

        private void txtComment_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar.ToString() == Convert.ToChar(13).ToString())
            {
                txtOsn.Focus();
            }
        }

        private void txtComment_TextChanged(object sender, EventArgs e)
        {
            ControlSave();
        }

        private void txtOsn_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar.ToString() == Convert.ToChar(13).ToString())
            {
                dtOsn.Focus();
            }
            // An apostrophe is never inserted. Enter does not set Handled, so it still reaches the
            // text box after focus moves.
            if (e.KeyChar.ToString() == "'") e.Handled = true;
        }
        private void txtOsn_TextChanged(object sender, EventArgs e)
        {
            ControlSave();
        }

        private void dtOsn_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar.ToString() == Convert.ToChar(13).ToString())
            {
                txtNumOsn.Focus();
            }
        }

        /// <summary>
        /// For dtOsn, ControlSave is tied to releasing the mouse button.
        /// </summary>
        private void dtOsn_MouseUp(object sender, MouseEventArgs e)
        {
            ControlSave();
        }

        private void txtNumOsn_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar.ToString() == Convert.ToChar(13).ToString())
            {
                txtQuestion.Focus();
            }
            // Same apostrophe block as txtOsn.
            if (e.KeyChar.ToString() == "'") e.Handled = true;
        }

        private void txtNumOsn_TextChanged(object sender, EventArgs e)
        {
            ControlSave();
        }

        /// <summary>
        /// ControlSave runs first. Then, on tab 0 or 1, the list view's selection handler is
        /// replayed when an item is selected, so the tab shows that item. Tab 2 and an empty
        /// selection replay nothing.
        /// </summary>
        private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            ControlSave();
            switch (tabControl.SelectedIndex)
            {
                case 0:
                    if (listViewBA.SelectedItems.Count > 0)
                    {
                        listViewBA_SelectedIndexChanged(sender, e);
                    }
                    break;
                case 1:
                    if (listViewLBO.SelectedItems.Count > 0)
                    {
                        listViewLBO_SelectedIndexChanged(sender, e);
                    }
                    break;
            }
        }

        /// <summary>
        /// Type-ahead: Backspace gets default handling and Enter moves on to the section combo. Any
        /// other key forms a prefix from the text before the caret plus the key, then selects the
        /// first matching item and highlights the rest. For items "0101" and "0102", typing "010"
        /// picks "0101" with "1" highlighted, and a further "2" picks "0102".
        /// </summary>
        private void cmbNewRdPr_BA_KeyPress(object sender, KeyPressEventArgs e)
        {
            switch (e.KeyChar.ToString())
            {
                case "\b":
                    return;
                case "\r":
                    this.cmbNewCS_BA.Focus();
                    return;
            }
            string s = cmbNewRdPr_BA.Text.Substring(0, cmbNewRdPr_BA.SelectionStart) + e.KeyChar;
            int index = cmbNewRdPr_BA.FindString(s);
            if (index != -1)
            {
                cmbNewRdPr_BA.SelectedIndex = index;
                cmbNewRdPr_BA.SelectionStart = s.Length;
                cmbNewRdPr_BA.SelectionLength = cmbNewRdPr_BA.Text.Length;
                Application.DoEvents();
            }
            // Set for every other key, so typed characters never go into the text directly, and
            // keys with no match are ignored.
            e.Handled = true;

        }

        private void cmbNewRdPr_BA_SelectedIndexChanged(object sender, EventArgs e)
        {
            ControlSave();
        }

        /// <summary>
        /// Same type-ahead; Enter moves on to the VR combo.
        /// </summary>
        private void cmbNewCS_BA_KeyPress(object sender, KeyPressEventArgs e)
        {
            switch (e.KeyChar.ToString())
            {
                case "\b":
                    return;
                case "\r":
                    this.cmbNewVR_BA.Focus();
                    return;
            }
            string s = cmbNewCS_BA.Text.Substring(0, cmbNewCS_BA.SelectionStart) + e.KeyChar;
            int index = cmbNewCS_BA.FindString(s);
            if (index != -1)
            {
                cmbNewCS_BA.SelectedIndex = index;
                cmbNewCS_BA.SelectionStart = s.Length;
                cmbNewCS_BA.SelectionLength = cmbNewCS_BA.Text.Length;
                Application.DoEvents();
            }
            e.Handled = true;
        }

        private void cmbNewCS_BA_SelectedIndexChanged(object sender, EventArgs e)
        {
            ControlSave();
        }

        /// <summary>
        /// Same type-ahead; Enter moves to the first BA sum, which completes the new-code part of
        /// the BA chain.
        /// </summary>
        private void cmbNewVR_BA_KeyPress(object sender, KeyPressEventArgs e)
        {
            switch (e.KeyChar.ToString())
            {
                case "\b":
                    return;
                case "\r":
                    this.txtSummBA1.Focus();
                    return;
            }
            string s = cmbNewVR_BA.Text.Substring(0, cmbNewVR_BA.SelectionStart) + e.KeyChar;
            int index = cmbNewVR_BA.FindString(s);
            if (index != -1)
            {
                cmbNewVR_BA.SelectedIndex = index;
                cmbNewVR_BA.SelectionStart = s.Length;
                cmbNewVR_BA.SelectionLength = cmbNewVR_BA.Text.Length;
                Application.DoEvents();
            }
            e.Handled = true;
        }

        private void cmbNewVR_BA_SelectedIndexChanged(object sender, EventArgs e)
        {
            ControlSave();
        }

        /// <summary>
        /// Filtering is left to txtKeyPress. The Enter check still runs whatever that call did to
        /// e.Handled.
        /// </summary>
        private void txtSummBA1_KeyPress(object sender, KeyPressEventArgs e)
        {
            txtKeyPress(txtSummBA1, e, 1); //0 - вводятся положительные, 1 - отрицательные
            if (e.KeyChar == 13)
            {
                txtSummBA2.Select();
            }
        }

        /// <summary>
        /// Key-down handling of each sum box is left to the shared txtKeyDown.
        /// </summary>
        private void txtSummBA1_KeyDown(object sender, KeyEventArgs e)
        {
            txtKeyDown(txtSummBA1, e);
        }

        private void txtSummBA2_KeyPress(object sender, KeyPressEventArgs e)
        {
            txtKeyPress(txtSummBA2, e, 1); //0 - вводятся положительные, 1 - отрицательные
            if (e.KeyChar == 13)
            {
                txtSummBA3.Select();
            }
        }

        private void txtSummBA2_KeyDown(object sender, KeyEventArgs e)
        {
            txtKeyDown(txtSummBA2, e);
        }

        private void txtSummBA3_KeyPress(object sender, KeyPressEventArgs e)
        {
            txtKeyPress(txtSummBA3, e, 1); //0 - вводятся положительные, 1 - отрицательные
            if (e.KeyChar == 13)
            {
                // Enter on the last BA sum goes to Add if it is enabled, otherwise to Refresh, and
                // stays put if neither is enabled.
                if (btnAddBA.Enabled) btnAddBA.Focus();
                else if (btnRefreshBA.Enabled) btnRefreshBA.Focus();
            }
        }

        private void txtSummBA3_KeyDown(object sender, KeyEventArgs e)
        {
            txtKeyDown(txtSummBA3, e);
        }

        /// <summary>
        /// LBO chain: RdPr, CS, VR, KOSGU, then the three LBO sums.
        /// </summary>
        private void cmbNewRdPr_LBO_KeyPress(object sender, KeyPressEventArgs e)
        {
            switch (e.KeyChar.ToString())
            {
                case "\b":
                    return;
                case "\r":
                    this.cmbNewCS_LBO.Focus();
                    return;
            }
            string s = cmbNewRdPr_LBO.Text.Substring(0, cmbNewRdPr_LBO.SelectionStart) + e.KeyChar;
            int index = cmbNewRdPr_LBO.FindString(s);
            if (index != -1)
            {
                cmbNewRdPr_LBO.SelectedIndex = index;
                cmbNewRdPr_LBO.SelectionStart = s.Length;
                cmbNewRdPr_LBO.SelectionLength = cmbNewRdPr_LBO.Text.Length;
                Application.DoEvents();
            }
            e.Handled = true;
        }

        private void cmbNewRdPr_LBO_SelectedIndexChanged(object sender, EventArgs e)
        {
            ControlSave();
        }

        private void cmbNewCS_LBO_KeyPress(object sender, KeyPressEventArgs e)
        {
            switch (e.KeyChar.ToString())
            {
                case "\b":
                    return;
                case "\r":
                    this.cmbNewVR_LBO.Focus();
                    return;
            }
            string s = cmbNewCS_LBO.Text.Substring(0, cmbNewCS_LBO.SelectionStart) + e.KeyChar;
            int index = cmbNewCS_LBO.FindString(s);
            if (index != -1)
            {
                cmbNewCS_LBO.SelectedIndex = index;
                cmbNewCS_LBO.SelectionStart = s.Length;
                cmbNewCS_LBO.SelectionLength = cmbNewCS_LBO.Text.Length;
                Application.DoEvents();
            }
            e.Handled = true;
        }

        private void cmbNewCS_LBO_SelectedIndexChanged(object sender, EventArgs e)
        {
            ControlSave();
        }

        private void cmbNewVR_LBO_KeyPress(object sender, KeyPressEventArgs e)
        {
            switch (e.KeyChar.ToString())
            {
                case "\b":
                    return;
                case "\r":
                    this.cmbNewKOSGU_LBO.Focus();
                    return;
            }
            string s = cmbNewVR_LBO.Text.Substring(0, cmbNewVR_LBO.SelectionStart) + e.KeyChar;
            int index = cmbNewVR_LBO.FindString(s);
            if (index != -1)
            {
                cmbNewVR_LBO.SelectedIndex = index;
                cmbNewVR_LBO.SelectionStart = s.Length;
                cmbNewVR_LBO.SelectionLength = cmbNewVR_LBO.Text.Length;
                Application.DoEvents();
            }
            e.Handled = true;
        }

        /// <summary>
        /// Last combo of the LBO chain; Enter jumps to the first LBO sum.
        /// </summary>
        private void cmbNewKOSGU_LBO_KeyPress(object sender, KeyPressEventArgs e)
        {
            switch (e.KeyChar.ToString())
            {
                case "\b":
                    return;
                case "\r":
                    this.txtSummLBO1.Focus();
                    return;
            }
            string s = cmbNewKOSGU_LBO.Text.Substring(0, cmbNewKOSGU_LBO.SelectionStart) + e.KeyChar;
            int index = cmbNewKOSGU_LBO.FindString(s);
            if (index != -1)
            {
                cmbNewKOSGU_LBO.SelectedIndex = index;
                cmbNewKOSGU_LBO.SelectionStart = s.Length;
                cmbNewKOSGU_LBO.SelectionLength = cmbNewKOSGU_LBO.Text.Length;
                Application.DoEvents();
            }
            e.Handled = true;
        }

        private void cmbNewVR_LBO_SelectedIndexChanged(object sender, EventArgs e)
        {
            ControlSave();
        }

        private void cmbNewKOSGU_LBO_SelectedIndexChanged(object sender, EventArgs e)
        {
            ControlSave();
        }

        private void txtSummLBO1_KeyPress(object sender, KeyPressEventArgs e)
        {
            txtKeyPress(txtSummLBO1, e, 1); //0 - вводятся положительные, 1 - отрицательные
            if (e.KeyChar == 13)
            {
                txtSummLBO2.Select();
            }
        }

        private void txtSummLBO1_KeyDown(object sender, KeyEventArgs e)
        {
            txtKeyDown(txtSummLBO1, e);
        }

        private void txtSummLBO2_KeyPress(object sender, KeyPressEventArgs e)
        {
            txtKeyPress(txtSummLBO2, e, 1); //0 - вводятся положительные, 1 - отрицательные
            if (e.KeyChar == 13)
            {
                txtSummLBO3.Select();
            }
        }

        private void txtSummLBO2_KeyDown(object sender, KeyEventArgs e)
        {
            txtKeyDown(txtSummLBO2, e);
        }

        private void txtSummLBO3_KeyPress(object sender, KeyPressEventArgs e)
        {
            txtKeyPress(txtSummLBO3, e, 1); //0 - вводятся положительные, 1 - отрицательные
            if (e.KeyChar == 13)
            {
                // Unlike the BA and IST ends, there is no Enabled check here, and selecting a
                // disabled button leaves focus where it is.
                btnAddLBO.Select();
            }
        }

        private void txtSummLBO3_KeyDown(object sender, KeyEventArgs e)
        {
            txtKeyDown(txtSummLBO3, e);
        }

        private void txtSummIST1_KeyPress(object sender, KeyPressEventArgs e)
        {
            txtKeyPress(txtSummIST1, e, 1); //0 - вводятся положительные, 1 - отрицательные
            if (e.KeyChar == 13)
            {
                txtSummIST2.Select();
            }
        }

        private void txtSummIST1_KeyDown(object sender, KeyEventArgs e)
        {
            txtKeyDown(txtSummIST1, e);
        }

        private void txtSummIST2_KeyPress(object sender, KeyPressEventArgs e)
        {
            txtKeyPress(txtSummIST2, e, 1); //0 - вводятся положительные, 1 - отрицательные
            if (e.KeyChar == 13)
            {
                txtSummIST3.Select();
            }
        }

        private void txtSummIST2_KeyDown(object sender, KeyEventArgs e)
        {
            txtKeyDown(txtSummIST2, e);
        }

        private void txtSummIST3_KeyPress(object sender, KeyPressEventArgs e)
        {
            txtKeyPress(txtSummIST3, e, 1); //0 - вводятся положительные, 1 - отрицательные
            if (e.KeyChar == 13)
            {
                // Same Add-then-Refresh choice as the BA group.
                if (btnAddIST.Enabled) btnAddIST.Focus();
                else if (btnRefreshIST.Enabled) btnRefreshIST.Focus();
            }
        }

        private void txtSummIST3_KeyDown(object sender, KeyEventArgs e)
        {
            txtKeyDown(txtSummIST3, e);
        }

        /// <summary>
        /// Releasing a key in the first sum box of each group reruns ControlSave.
        /// </summary>
        private void txtSummBA1_KeyUp(object sender, KeyEventArgs e)
        {
            ControlSave();
        }

        private void txtSummLBO1_KeyUp(object sender, KeyEventArgs e)
        {
            ControlSave();
        }

        private void txtSummIST1_KeyUp(object sender, KeyEventArgs e)
        {
            ControlSave();
        }

        /// <summary>
        /// Unlike the other type-ahead handlers this uses break, so ControlSave runs after every
        /// key, Backspace and Enter included.
        /// </summary>
        private void cmbIST_KeyPress(object sender, KeyPressEventArgs e)
        {
            switch (e.KeyChar.ToString())
            {
                case "\b":
                    break;
                case "\r":
                    this.txtSummIST1.Focus();
                    break;
                default:
                    string s = cmbIST.Text.Substring(0, cmbIST.SelectionStart) + e.KeyChar;
                    int index = cmbIST.FindString(s);
                    if (index != -1)
                    {
                        cmbIST.SelectedIndex = index;
                        cmbIST.SelectionStart = s.Length;
                        cmbIST.SelectionLength = cmbIST.Text.Length;
                        Application.DoEvents();
                    }
                    e.Handled = true;
                    break;
            }
            ControlSave();
        }

        /// <summary>
        /// Picking a source blanks all three IST sums. The name is read from ListIST at the combo's
        /// own index, so the combo items must keep ListIST's order; a blank name or no selection
        /// shows the placeholder text.
        /// </summary>
        private void cmbIST_SelectedIndexChanged(object sender, EventArgs e)
        {
            txtSummIST1.Text = "";
            txtSummIST2.Text = "";
            txtSummIST3.Text = "";
            if (cmbIST.SelectedIndex != -1)
            {
                if (CollectionSpr.ListIST[cmbIST.SelectedIndex].F_NAME_IST.Trim() != "") txtIst.Text = CollectionSpr.ListIST[cmbIST.SelectedIndex].F_NAME_IST;
                else txtIst.Text = "расшифровка данного кода отсутствует";
            }
            else txtIst.Text = "расшифровка данного кода отсутствует";
            ControlSave();
        }

        /// <summary>
        /// Checked switches to entering a new code from parts, clearing and locking the
        /// existing-code combo; unchecked does the reverse and clears the parts.
        /// </summary>
        private void checkNewBK_BA_CheckedChanged(object sender, EventArgs e)
        {
            if (checkNewBK_BA.Checked)
            {
                // Clearing a selected index fires cmbBK_BA_SelectedIndexChanged, which blanks the
                // BA sums.
                cmbBK_BA.SelectedIndex = -1;
                cmbBK_BA.Enabled = false;
                cmbNewRdPr_BA.Enabled = true;
                cmbNewCS_BA.Enabled = true;
                cmbNewVR_BA.Enabled = true;
            }
            else
            {
                cmbBK_BA.Enabled = true;
                cmbNewRdPr_BA.Enabled = false;
                cmbNewCS_BA.Enabled = false;
                cmbNewVR_BA.Enabled = false;
                // Each reset that changes an index fires that combo's handler, so ControlSave can
                // run several times before the final call.
                cmbNewRdPr_BA.SelectedIndex = -1;
                cmbNewCS_BA.SelectedIndex = -1;
                cmbNewVR_BA.SelectedIndex = -1;
            }
            ControlSave();
        }

        /// <summary>
        /// Same switch as the BA version, with KOSGU as a fourth part.
        /// </summary>
        private void checkNewBK_LBO_CheckedChanged(object sender, EventArgs e)
        {
            if (checkNewBK_LBO.Checked)
            {
                cmbBK_LBO.SelectedIndex = -1;
                cmbBK_LBO.Enabled = false;
                cmbNewRdPr_LBO.Enabled = true;
                cmbNewCS_LBO.Enabled = true;
                cmbNewVR_LBO.Enabled = true;
                cmbNewKOSGU_LBO.Enabled = true;
            }
            else
            {
                cmbBK_LBO.Enabled = true;
                cmbNewRdPr_LBO.Enabled = false;
                cmbNewCS_LBO.Enabled = false;
                cmbNewVR_LBO.Enabled = false;
                cmbNewKOSGU_LBO.Enabled = false;
                cmbNewRdPr_LBO.SelectedIndex = -1;
                cmbNewCS_LBO.SelectedIndex = -1;
                cmbNewVR_LBO.SelectedIndex = -1;
                cmbNewKOSGU_LBO.SelectedIndex = -1;
            }
            ControlSave();
        }

        /// <summary>
        /// A different budget code starts with empty sums, so amounts typed for one code do not
        /// carry over to another.
        /// </summary>
        private void cmbBK_BA_SelectedIndexChanged(object sender, EventArgs e)
        {
            txtSummBA1.Text = "";
            txtSummBA2.Text = "";
            txtSummBA3.Text = "";
            ControlSave();
        }

        /// <summary>
        /// Same type-ahead, but Enter jumps straight to the first sum and no ControlSave is called
        /// here.
        /// </summary>
        private void cmbBK_BA_KeyPress(object sender, KeyPressEventArgs e)
        {
            switch (e.KeyChar.ToString())
            {
                case "\b":
                    break;
                case "\r":
                    this.txtSummBA1.Focus();
                    break;
                default:
                    string s = cmbBK_BA.Text.Substring(0, cmbBK_BA.SelectionStart) + e.KeyChar;
                    int index = cmbBK_BA.FindString(s);
                    if (index != -1)
                    {
                        cmbBK_BA.SelectedIndex = index;
                        cmbBK_BA.SelectionStart = s.Length;
                        cmbBK_BA.SelectionLength = cmbBK_BA.Text.Length;
                        Application.DoEvents();
                    }
                    e.Handled = true;
                    break;
            }
        }

        private void cmbBK_LBO_SelectedIndexChanged(object sender, EventArgs e)
        {
            txtSummLBO1.Text = "";
            txtSummLBO2.Text = "";
            txtSummLBO3.Text = "";
            ControlSave();
        }

        private void cmbBK_LBO_KeyPress(object sender, KeyPressEventArgs e)
        {
            switch (e.KeyChar.ToString())
            {
                case "\b":
                    break;
                case "\r":
                    this.txtSummLBO1.Focus();
                    break;
                default:
                    string s = cmbBK_LBO.Text.Substring(0, cmbBK_LBO.SelectionStart) + e.KeyChar;
                    int index = cmbBK_LBO.FindString(s);
                    if (index != -1)
                    {
                        cmbBK_LBO.SelectedIndex = index;
                        cmbBK_LBO.SelectionStart = s.Length;
                        cmbBK_LBO.SelectionLength = cmbBK_LBO.Text.Length;
                        Application.DoEvents();
                    }
                    e.Handled = true;
                    break;
            }
        }

        private void Frm_CreateSpravka_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The question is asked only when ControlSave returns true and ControlSameData returns
            // false. Cancel aborts the close outright, skipping the two calls below.
            if (this.ControlSave() && !this.ControlSameData())
            {
                switch (MessageBox.Show("Сохранить изменения?", "Внимание", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Asterisk))
                {
                    case DialogResult.Cancel:
                        e.Cancel = true;
                        return;
                    case DialogResult.Yes:
                        // Yes saves and then lets the close go on. No closes without saving.
                        this.btnSave_Click(sender, e);
                        break;
                }
            }
            // Reached on every close that is not cancelled.
            Spravka_5.CurrentSpravka.RecordLock(0);
            // Resets the shared flags so the next opening of the form starts from the defaults.
            ClassControls.SetDefault();

        }

        private void tabControl_Selecting(object sender, TabControlCancelEventArgs e)
        {
            // Tabs are vetoed only while MakeR or MakeIST is set. For example, with MakeR true,
            // EnBA true, EnLBO false and EnIST true, tab 0 opens while tabs 1 and 2 are blocked.
            // Tabs past index 2 are never blocked.
            if (ClassControls.MakeR || ClassControls.MakeIST)
            {
                if (e.TabPageIndex == 0) e.Cancel = !ClassControls.EnBA || ClassControls.MakeIST;
                if (e.TabPageIndex == 1) e.Cancel = !ClassControls.EnLBO || ClassControls.MakeIST;
                if (e.TabPageIndex == 2) e.Cancel = !ClassControls.EnIST || ClassControls.MakeR;
            }
        }

    }
}
