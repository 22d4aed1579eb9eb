/*
 * Edits one notification held in Spravka_9.CurrentSpravka: a header (date, financial year,
 * department, kind of change, basis) and two lists of rows with sums for three consecutive years.
 * BA rows are keyed by section, target article and expense kind, and LBO rows add KOSGU as a
 * fourth key. FillSprInform copies the stored data into the controls on load. Each ListView item
 * keeps its row object in Tag; Add_R, Refresh_R and Delete_R change the lists and CalcItogo
 * recomputes the totals. Nearly every edit event ends in ControlSave, which validates the form,
 * writes the first problem to labelSost and decides which row buttons and the save button are
 * enabled. FillClassSpravka copies everything back before Write, and on closing ControlSameData
 * decides whether to offer saving before the static ClassControls flags are reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace RR
{
    public partial class Frm_CreateSpravka_9 : Form
    {
        /// <summary>
        /// Flags shared by every instance of this form because the class is static. They decide
        /// which row groups are enabled and which tabs may be selected. AnalizeVidIzm, FillCmb_BK
        /// and CalcItogo set them, and the FormClosing handler resets them through SetDefault so
        /// that the next form opened does not inherit this one's state.
        /// </summary>
        private static class ClassControls
        {
            /// <summary>
            /// Restores the start values of most flags. BaWithLbo and PubBA are not touched here;
            /// AnalizeVidIzm clears those itself each time the kind of change is analysed.
            /// </summary>
            public static void SetDefault()
            {
                EnBA = false;
                EnLBO = false;
                EnIST = false;
                MakeR = false;
                MakeIST = false;
                EnStrings = false;
                EnVopr501 = true;
                EnVidIzm111 = true;
            }
            /// <summary>
            /// Set true by AnalizeVidIzm once a kind of change is chosen. ControlSave needs it,
            /// together with EnStrings, to enable the BA group, and tabControl_Selecting checks it
            /// before allowing tab 0.
            /// </summary>
            public static bool EnBA = false;
            /// <summary>
            /// Set true by AnalizeVidIzm once a kind of change is chosen. It is the LBO counterpart
            /// of EnBA: it gates the LBO group in ControlSave and tab 1 in tabControl_Selecting.
            /// </summary>
            public static bool EnLBO = false;
            /// <summary>
            /// In this form only tabControl_Selecting reads it, and only for a tab with index 2.
            /// </summary>
            public static bool EnIST = false;
            /// <summary>
            /// CalcItogo sets it to true whenever either list has rows and to false otherwise.
            /// While it is true, tabControl_Selecting applies the EnBA and EnLBO checks.
            /// </summary>
            public static bool MakeR = false;
            public static bool MakeIST = false;
            /// <summary>
            /// FillCmb_BK sets it after the reference code combos are filled. Both row groups stay
            /// disabled in ControlSave until then.
            /// </summary>
            public static bool EnStrings = false;
            /// <summary>
            /// When true, the BA group is disabled and BA rows cannot be deleted directly. Deleting
            /// an LBO row then rebuilds the whole BA list from LBO through AddRef_R_BA.
            /// AnalizeVidIzm sets it to false.
            /// </summary>
            public static bool BaWithLbo = false;

            public static bool EnVopr501 = true;
            public static bool EnVidIzm111 = true;
            public static bool PubBA = false;
        }

        /// <summary>
        /// The list selection handlers set these flags when the selected row's codes cannot be
        /// found in any code combo. ControlSave then keeps the matching update button disabled, so
        /// such a row can only be deleted.
        /// </summary>
        bool flgOnlyDelBA = false;
        bool flgOnlyDelLBO = false;
        /// <summary>
        /// True while FillSprInform fills the controls. Selections made there fire handlers that
        /// call ControlSave, and ControlSave returns at once while this flag is set.
        /// </summary>
        bool flgLoading = false;

        public Frm_CreateSpravka_9()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Field-by-field copies of the stored BA and LBO rows, so list items never share objects
        /// with CurrentSpravka's lists, which ControlSameData later compares against. Each stays
        /// null when the corresponding stored list is null.
        /// </summary>
        List<Class_Spravka_Data_R> _tmpListBA = null;
        List<Class_Spravka_Data_R> _tmpListLBO = null;

        //При добавлении из ЛБО записи о РзПр+ЦС+ВР+КОСГУ в список БА
        private void AddRef_R_BA(Class_Spravka_Data_R _data)
        {
            // Rebuilds the BA list from the LBO list. The LBO row objects are gathered, grouped by
            // section, article and expense kind, and each group becomes one BA row with summed
            // yearly amounts and an empty KOSGU. Example: LBO rows (R, S, V, K1, -3) and (R, S, V,
            // K2, -2) give one BA row (R, S, V, "", -5).
            List<Class_Spravka_Data_R> _tmp = new List<Class_Spravka_Data_R>();
            foreach (ListViewItem li in listViewLBO.Items)
            {
                _tmp.Add((Class_Spravka_Data_R)li.Tag);
            }
            // Rebuilt rows get ID_ROW and ID_SPRAVKA 0 and the glava code of FStart.GGlava rather
            // than values from the LBO rows. Groups come out in order of first appearance in the
            // LBO list, not sorted as Add_R would sort them.
            List<Class_Spravka_Data_R> SumElements = (from c in _tmp
                                                      group c by new { c.CODE_RAZDEL, c.CODE_STATIA, c.CODE_VID } into g
                                                      select new Class_Spravka_Data_R
                                                      {
                                                          ID_ROW = 0,
                                                          ID_SPRAVKA = 0,
                                                          COMMENT = "",
                                                          CODE_GLAVA = FStart.GGlava._Code_Glava,
                                                          CODE_RAZDEL = g.Key.CODE_RAZDEL,
                                                          CODE_STATIA = g.Key.CODE_STATIA,
                                                          CODE_VID = g.Key.CODE_VID,
                                                          CODE_KOSGU = "",
                                                          SUM_YEAR1 = g.Sum(c => c.SUM_YEAR1),
                                                          SUM_YEAR2 = g.Sum(c => c.SUM_YEAR2),
                                                          SUM_YEAR3 = g.Sum(c => c.SUM_YEAR3)
                                                      }).ToList();
            // Existing BA rows are discarded entirely, so afterwards the BA list holds only what
            // the LBO rows sum to.
            listViewBA.Items.Clear();
            System.Windows.Forms.ListViewItem lvi;
            foreach (Class_Spravka_Data_R li in SumElements)
            {
                lvi = new ListViewItem();
                lvi.Tag = li;
                lvi.SubItems[0].Text = li.CODE_RAZDEL;
                lvi.SubItems.Add(li.CODE_STATIA);
                lvi.SubItems.Add(li.CODE_VID);
                lvi.SubItems.Add(li.CODE_KOSGU);
                lvi.SubItems.Add(li.SUM_YEAR1.ToString("#,##0.0"));
                lvi.SubItems.Add(li.SUM_YEAR2.ToString("#,##0.0"));
                lvi.SubItems.Add(li.SUM_YEAR3.ToString("#,##0.0"));
                listViewBA.Items.Add(lvi);
            }
            // _data is the deleted LBO row. Rebuilt rows carry an empty KOSGU and FindDataR also
            // compares KOSGU, so a row gets selected only when _data.CODE_KOSGU is empty too.
            int indexParr = FindDataR(ref listViewBA, _data);
            if (indexParr != -1)
                listViewBA.Items[indexParr].Selected = true;
            // With no rows left, no selection event will refill the BA edit fields, so the code
            // combo and the sums are cleared here.
            if (listViewBA.Items.Count == 0)
            {
                cmbBK_BA.SelectedIndex = -1;
                txtSummBA1.Text = "";
                txtSummBA2.Text = "";
                txtSummBA3.Text = "";
            }
            CalcItogo();
        }

        #region Общие функции

        /// <summary>
        /// Adds a row to lv, then re-sorts the whole list by the texts of its first four columns
        /// (section, article, expense kind, KOSGU) by rebuilding the item collection. It then
        /// selects the added row and recomputes the totals. Both the BA and the LBO tabs use it.
        /// </summary>
        void Add_R(ref ListView lv, Class_Spravka_Data_R _data)
        {
            ListViewItem li = new ListViewItem();
            li.Tag = _data;
            li.SubItems[0].Text = _data.CODE_RAZDEL;
            li.SubItems.Add(_data.CODE_STATIA);
            li.SubItems.Add(_data.CODE_VID);
            li.SubItems.Add(_data.CODE_KOSGU);
            li.SubItems.Add(_data.SUM_YEAR1.ToString("#,##0.0"));
            li.SubItems.Add(_data.SUM_YEAR2.ToString("#,##0.0"));
            li.SubItems.Add(_data.SUM_YEAR3.ToString("#,##0.0"));
            lv.Items.Add(li);
            List<ListViewItem> ListSort = new List<ListViewItem>();            
            // The sorted sequence is materialised with ToList before Items.Clear. The query reads
            // lv.Items lazily, so clearing first would leave nothing to sort.
            ListSort = (from srt in lv.Items.Cast<ListViewItem>()
                       orderby srt.Text, srt.SubItems[1].Text, srt.SubItems[2].Text, srt.SubItems[3].Text
                       select srt).ToList();
            lv.Items.Clear();
            foreach (ListViewItem li2 in ListSort)
            {
                lv.Items.Add(li2);
            }
            // FindDataR returns the first item whose four codes match. The row was just added, so
            // a match exists. Selecting it fires the list's SelectedIndexChanged handler, which
            // loads it into the edit area.
            lv.Items[FindDataR(ref lv, _data)].Selected = true;
            CalcItogo();
        }

        /// <summary>
        /// Locates the row whose four codes match _data and gives it the sums parsed from the three
        /// text boxes. The Tag is replaced by a new object carrying the old row's codes, glava and
        /// comment. ID_ROW and ID_SPRAVKA are not copied, so the replacement holds whatever a new
        /// Class_Spravka_Data_R starts with. When no row matches, nothing changes.
        /// </summary>
        void Refresh_R(ref TextBox txt1, ref TextBox txt2, ref TextBox txt3, ref ListView lv, Class_Spravka_Data_R _data)
        {
            int i = FindDataR(ref lv, _data);
            if (i != -1)
            {
                Class_Spravka_Data_R _tmp = new Class_Spravka_Data_R();
                _tmp.CODE_GLAVA = ((Class_Spravka_Data_R)lv.Items[i].Tag).CODE_GLAVA;
                _tmp.CODE_KOSGU = ((Class_Spravka_Data_R)lv.Items[i].Tag).CODE_KOSGU;
                _tmp.CODE_RAZDEL = ((Class_Spravka_Data_R)lv.Items[i].Tag).CODE_RAZDEL;
                _tmp.CODE_STATIA = ((Class_Spravka_Data_R)lv.Items[i].Tag).CODE_STATIA;
                _tmp.CODE_VID = ((Class_Spravka_Data_R)lv.Items[i].Tag).CODE_VID;
                _tmp.COMMENT = ((Class_Spravka_Data_R)lv.Items[i].Tag).COMMENT;
                _tmp.SUM_YEAR1 = StrToDec(txt1.Text);
                _tmp.SUM_YEAR2 = StrToDec(txt2.Text);
                _tmp.SUM_YEAR3 = StrToDec(txt3.Text);
                lv.Items[i].Tag = _tmp;
                // Only sum columns 4 to 6 are rewritten. The code columns already equal _data's
                // codes because that is how the row was found.
                lv.Items[i].SubItems[4].Text = _tmp.SUM_YEAR1.ToString("#,##0.0");
                lv.Items[i].SubItems[5].Text = _tmp.SUM_YEAR2.ToString("#,##0.0");
                lv.Items[i].SubItems[6].Text = _tmp.SUM_YEAR3.ToString("#,##0.0");
                lv.Items[i].Selected = true;
                CalcItogo();
            }
        }

        /// <summary>
        /// Removes the row matching _data's four codes and recomputes the totals. When no row
        /// matches, nothing happens.
        /// </summary>
        void Delete_R(ref ListView lv, Class_Spravka_Data_R _data)
        {
            int i = FindDataR(ref lv, _data);
            if (i != -1)
            {
                lv.Items[i].Remove();
                CalcItogo();
                // The first remaining row is selected, which refills the edit area through the
                // list's selection handler. With no rows left, the sum boxes are cleared instead.
                if (lv.Items.Count > 0)
                {
                    lv.Items[0].Selected = true;
                }
                else
                {
                    // The boxes to clear are chosen by the currently shown tab, not by which list
                    // lv is.
                    if (tabControl.SelectedIndex == 0)
                    {
                        txtSummBA1.Text = "";
                        txtSummBA2.Text = "";
                        txtSummBA3.Text = "";
                    }
                    else
                    {
                        txtSummLBO1.Text = "";
                        txtSummLBO2.Text = "";
                        txtSummLBO3.Text = "";
                    }
                }
            }
        }

        /// <summary>
        /// Loads the selected BA row into the edit area. It first looks for the combined code among
        /// the reference entries of cmbBK_BA and uses reference mode if found. Otherwise it
        /// switches to new-code mode and looks up each part in its own combo.
        /// </summary>
        private void listViewBA_SelectedIndexChanged(object sender, EventArgs e)
        {
            // With no single selection, for example while Add_R clears and refills the list, only
            // ControlSave runs and the edit fields keep their values.
            if (listViewBA.SelectedItems.Count == 1)
            {
                flgOnlyDelBA = false;
                // The search key joins the parts with single spaces, e.g. "RRRR CCCCCCC VVV". This
                // is the same layout that FillStringBA cuts apart by position.
                int i = cmbBK_BA.FindStringExact(((Class_Spravka_Data_R)listViewBA.SelectedItems[0].Tag).CODE_RAZDEL +
                                            " " + ((Class_Spravka_Data_R)listViewBA.SelectedItems[0].Tag).CODE_STATIA + 
                                            " " + ((Class_Spravka_Data_R)listViewBA.SelectedItems[0].Tag).CODE_VID);
                if (i != -1)
                {
                    // Unchecking fires checkNewBK_BA_CheckedChanged, which resets the new-code
                    // combos. Selecting the cmbBK_BA entry afterwards fires
                    // cmbBK_BA_SelectedIndexChanged, which empties the sum boxes. This is why the
                    // sums are written only at the end of the method.
                    checkNewBK_BA.Checked = false;
                    cmbBK_BA.Enabled = true;
                    cmbBK_BA.SelectedIndex = i;
                    cmbNewRdPr_BA.Enabled = false;
                    cmbNewCS_BA.Enabled = false;
                    cmbNewVR_BA.Enabled = false;
                    cmbNewRdPr_BA.SelectedIndex = -1;
                    cmbNewCS_BA.SelectedIndex = -1;
                    cmbNewVR_BA.SelectedIndex = -1;
                }
                else
                {
                    // flg stays true only if all three parts are found in their combos. The
                    // expense kind is selected only when the section and article were both found
                    // as well.
                    bool flg = true;
                    checkNewBK_BA.Checked = true;
                    cmbBK_BA.SelectedIndex = -1;
                    cmbBK_BA.Enabled = false;
                    i = cmbNewRdPr_BA.FindStringExact(((Class_Spravka_Data_R)listViewBA.SelectedItems[0].Tag).CODE_RAZDEL);
                    if (i != -1)
                        cmbNewRdPr_BA.SelectedIndex = i;
                    else
                        flg = false;

                    i = cmbNewCS_BA.FindStringExact(((Class_Spravka_Data_R)listViewBA.SelectedItems[0].Tag).CODE_STATIA);
                    if (i != -1)
                        cmbNewCS_BA.SelectedIndex = i;
                    else
                        flg = false;
                    i = cmbNewVR_BA.FindStringExact(((Class_Spravka_Data_R)listViewBA.SelectedItems[0].Tag).CODE_VID);
                    if ((flg == true) && (i != -1))
                        cmbNewVR_BA.SelectedIndex = i;
                    else
                        flg = false;
                    // If any part is missing, the combos show a placeholder text and are locked.
                    // flgOnlyDelBA then makes ControlSave keep the update button off, so the row
                    // can only be deleted.
                    if (!flg)
                    {
                        checkNewBK_BA.Enabled = false;
                        cmbNewRdPr_BA.Text = "не определен";
                        cmbNewRdPr_BA.Enabled = false;
                        cmbNewCS_BA.Text = "не определен";
                        cmbNewCS_BA.Enabled = false;
                        cmbNewVR_BA.Text = "не определен";
                        cmbNewVR_BA.Enabled = false;
                        flgOnlyDelBA = true;
                    }
                    else
                    {
                        checkNewBK_BA.Enabled = true;
                        cmbNewRdPr_BA.Enabled = true;
                        cmbNewCS_BA.Enabled = true;
                        cmbNewVR_BA.Enabled = true;
                    }
                }
                // The sums are written after all combo changes above, since those changes clear
                // the sum boxes through their handlers.
                txtSummBA1.Text = ((Class_Spravka_Data_R)listViewBA.SelectedItems[0].Tag).SUM_YEAR1.ToString("#,##0.0");
                txtSummBA2.Text = ((Class_Spravka_Data_R)listViewBA.SelectedItems[0].Tag).SUM_YEAR2.ToString("#,##0.0");
                txtSummBA3.Text = ((Class_Spravka_Data_R)listViewBA.SelectedItems[0].Tag).SUM_YEAR3.ToString("#,##0.0");
            }
            ControlSave();
        }
        #endregion

        #region Кнопки управления записями правой части справки

        /// <summary>
        /// Builds a row from the current codes and sums and adds it, but only when none of the
        /// three sums is positive. Any positive sum shows a warning and nothing is added.
        /// </summary>
        private void btnAddBA_Click(object sender, EventArgs e)
        {
            Class_Spravka_Data_R _tmp = FillStringBA();
            decimal sum1, sum2, sum3;
            // TryParse uses the current culture on the raw text and leaves 0 on failure, so
            // unparsable text passes the check as 0. Example: "-12,5" under a comma culture gives
            // -12.5 and is accepted, while "3" is refused.
            decimal.TryParse(txtSummBA1.Text, out sum1);
            decimal.TryParse(txtSummBA2.Text, out sum2);
            decimal.TryParse(txtSummBA3.Text, out sum3);
            if (sum1 <= 0 && sum2 <= 0 && sum3 <= 0)
            {
                Add_R(ref listViewBA, _tmp);
                ControlSave();
            }
            else
            {
                MessageBox.Show("Невозможен ввод положительных сумм!", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);                
            }            
        }

        /// <summary>
        /// Applies the same rule that no sum may be positive. It then overwrites the sums of the
        /// row whose codes match the current code selection; Refresh_R ignores the request when no
        /// row matches.
        /// </summary>
        private void btnRefreshBA_Click(object sender, EventArgs e)
        {
            Class_Spravka_Data_R _tmp = FillStringBA();
            decimal sum1, sum2, sum3;
            decimal.TryParse(txtSummBA1.Text, out sum1);
            decimal.TryParse(txtSummBA2.Text, out sum2);
            decimal.TryParse(txtSummBA3.Text, out sum3);
            if (sum1 <= 0 && sum2 <= 0 && sum3 <= 0)
            {
                Refresh_R(ref txtSummBA1, ref txtSummBA2, ref txtSummBA3, ref listViewBA, _tmp);
                ControlSave();
            }
            else
            {
                MessageBox.Show("Невозможен ввод положительных сумм!", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);                           
            }                        
        }

        /// <summary>
        /// Deletes the selected row only when BaWithLbo is off, since in that mode the BA list is
        /// derived from LBO. ControlSave runs in either case to refresh the buttons.
        /// </summary>
        private void btnDeleteBA_Click(object sender, EventArgs e)
        {
            if (listViewBA.SelectedItems.Count == 1)
            {
                Class_Spravka_Data_R _tmp = (Class_Spravka_Data_R)listViewBA.SelectedItems[0].Tag;
                if (!ClassControls.BaWithLbo)
                {
                    Delete_R(ref listViewBA, _tmp);
                }
                ControlSave();
            }
        }

        #endregion

        #region Кнопки управления записями левой части справки

        /// <summary>
        /// LBO counterpart of listViewBA_SelectedIndexChanged, with KOSGU as a fourth code part. It
        /// also resets the edit area when the selection is lost.
        /// </summary>
        private void listViewLBO_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listViewLBO.SelectedItems.Count == 1)
            {
                flgOnlyDelLBO = false;
                // The key has four space-separated parts, e.g. "RRRR CCCCCCC VVV KKK", matching
                // the layout FillStringLBO reads by position.
                int i = cmbBK_LBO.FindStringExact(((Class_Spravka_Data_R)listViewLBO.SelectedItems[0].Tag).CODE_RAZDEL +
                                            " " + ((Class_Spravka_Data_R)listViewLBO.SelectedItems[0].Tag).CODE_STATIA +
                                            " " + ((Class_Spravka_Data_R)listViewLBO.SelectedItems[0].Tag).CODE_VID +
                                            " " + ((Class_Spravka_Data_R)listViewLBO.SelectedItems[0].Tag).CODE_KOSGU);
                if (i != -1)
                {
                    checkNewBK_LBO.Checked = false;
                    cmbBK_LBO.Enabled = true;
                    cmbBK_LBO.SelectedIndex = i;
                    cmbNewRdPr_LBO.Enabled = false;
                    cmbNewCS_LBO.Enabled = false;
                    cmbNewVR_LBO.Enabled = false;
                    cmbNewKOSGU_LBO.Enabled = false;
                    cmbNewRdPr_LBO.SelectedIndex = -1;
                    cmbNewCS_LBO.SelectedIndex = -1;
                    cmbNewVR_LBO.SelectedIndex = -1;
                    cmbNewKOSGU_LBO.SelectedIndex = -1;
                }
                else
                {
                    bool flg = true;
                    checkNewBK_LBO.Checked = true;
                    cmbBK_LBO.SelectedIndex = -1;
                    cmbBK_LBO.Enabled = false;
                    i = cmbNewRdPr_LBO.FindStringExact(((Class_Spravka_Data_R)listViewLBO.SelectedItems[0].Tag).CODE_RAZDEL);
                    if (i != -1)
                        cmbNewRdPr_LBO.SelectedIndex = i;
                    else
                        flg = false;

                    i = cmbNewCS_LBO.FindStringExact(((Class_Spravka_Data_R)listViewLBO.SelectedItems[0].Tag).CODE_STATIA);
                    if (i != -1)
                        cmbNewCS_LBO.SelectedIndex = i;
                    else
                        flg = false;

                    i = cmbNewVR_LBO.FindStringExact(((Class_Spravka_Data_R)listViewLBO.SelectedItems[0].Tag).CODE_VID);
                    if ((flg == true) && (i != -1))
                        cmbNewVR_LBO.SelectedIndex = i;
                    else
                        flg = false;

                    // KOSGU is selected only if section, article and expense kind were all found
                    // before it.
                    i = cmbNewKOSGU_LBO.FindStringExact(((Class_Spravka_Data_R)listViewLBO.SelectedItems[0].Tag).CODE_KOSGU);
                    if ((flg == true) && (i != -1))
                        cmbNewKOSGU_LBO.SelectedIndex = i;
                    else
                        flg = false;

                    if (!flg)
                    {
                        checkNewBK_LBO.Enabled = false;
                        cmbNewRdPr_LBO.Text = "не определен";
                        cmbNewRdPr_LBO.Enabled = false;
                        cmbNewCS_LBO.Text = "не определен";
                        cmbNewCS_LBO.Enabled = false;
                        cmbNewVR_LBO.Text = "не определен";
                        cmbNewVR_LBO.Enabled = false;
                        cmbNewKOSGU_LBO.Text = "не определен";
                        cmbNewKOSGU_LBO.Enabled = false;
                        flgOnlyDelLBO = true;
                    }
                    else
                    {
                        checkNewBK_LBO.Enabled = true;
                        cmbNewRdPr_LBO.Enabled = true;
                        cmbNewCS_LBO.Enabled = true;
                        cmbNewVR_LBO.Enabled = true;
                        cmbNewKOSGU_LBO.Enabled = true;
                    }
                }
                txtSummLBO1.Text = ((Class_Spravka_Data_R)listViewLBO.SelectedItems[0].Tag).SUM_YEAR1.ToString("#,##0.0");
                txtSummLBO2.Text = ((Class_Spravka_Data_R)listViewLBO.SelectedItems[0].Tag).SUM_YEAR2.ToString("#,##0.0");
                txtSummLBO3.Text = ((Class_Spravka_Data_R)listViewLBO.SelectedItems[0].Tag).SUM_YEAR3.ToString("#,##0.0");
            }
            else
            {
                // When no single row is selected, the code area is unlocked and the new-code
                // combos are emptied. The checkbox is cleared first, and its handler disables
                // those combos. They still end up enabled because they are enabled again after it.
                cmbBK_LBO.Enabled = true;
                checkNewBK_LBO.Enabled = true;
                checkNewBK_LBO.Checked = false;
                cmbNewRdPr_LBO.Enabled = true;
                cmbNewRdPr_LBO.Text = "";
                cmbNewCS_LBO.Enabled = true;
                cmbNewCS_LBO.Text = "";
                cmbNewVR_LBO.Enabled = true;
                cmbNewVR_LBO.Text = "";
                cmbNewKOSGU_LBO.Enabled = true;
                cmbNewKOSGU_LBO.Text = "";
            }
            ControlSave();
        }

        /// <summary>
        /// Adds an LBO row under the same rule as btnAddBA_Click: no sum may be positive, otherwise
        /// a warning is shown and nothing is added.
        /// </summary>
        private void btnAddLBO_Click(object sender, EventArgs e)
        {
            Class_Spravka_Data_R _tmp = FillStringLBO();
            decimal sum1, sum2, sum3;
            decimal.TryParse(txtSummLBO1.Text, out sum1);
            decimal.TryParse(txtSummLBO2.Text, out sum2);
            decimal.TryParse(txtSummLBO3.Text, out sum3);
            if (sum1 <= 0 && sum2 <= 0 && sum3 <= 0)
            {
                Add_R(ref listViewLBO, _tmp);
                ControlSave();
            }
            else
            {
                MessageBox.Show("Невозможен ввод положительных сумм!", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1); 
            }
        }

        /// <summary>
        /// Updates the sums of the LBO row matching the current four codes, refusing positive sums
        /// just like btnRefreshBA_Click.
        /// </summary>
        private void btnRefreshLBO_Click(object sender, EventArgs e)
        {
            Class_Spravka_Data_R _tmp = FillStringLBO();
            decimal sum1, sum2, sum3;
            decimal.TryParse(txtSummLBO1.Text, out sum1);
            decimal.TryParse(txtSummLBO2.Text, out sum2);
            decimal.TryParse(txtSummLBO3.Text, out sum3);
            if (sum1 <= 0 && sum2 <= 0 && sum3 <= 0)
            {
                Refresh_R(ref txtSummLBO1, ref txtSummLBO2, ref txtSummLBO3, ref listViewLBO, _tmp);
                ControlSave();
            }
            else
            {
                MessageBox.Show("Невозможен ввод положительных сумм!", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1); 
            }
        }

        /// <summary>
        /// When BaWithLbo is set, the BA list is rebuilt from the remaining LBO rows after the
        /// deletion, so BA stays the grouped sum of LBO.
        /// </summary>
        private void btnDeleteLBO_Click(object sender, EventArgs e)
        {
            if (listViewLBO.SelectedItems.Count == 1)
            {
                Class_Spravka_Data_R _tmp = (Class_Spravka_Data_R)listViewLBO.SelectedItems[0].Tag;
                if (ClassControls.BaWithLbo)
                {
                    Delete_R(ref listViewLBO, _tmp);
                    AddRef_R_BA(_tmp);
                }
                else
                {
                    Delete_R(ref listViewLBO, _tmp);
                }
                ControlSave();
            }
        }
        #endregion

        /// <summary>
        /// Copies CurrentSpravka into the controls when the form loads: years, date, department,
        /// kind of change, code combos, header texts, stored totals, basis date and both row lists.
        /// flgLoading stops ControlSave while the selections made here fire events, and ControlSave
        /// runs once at the end.
        /// </summary>
        private void FillSprInform()
        {
            flgLoading = true;
            txtDep.Tag = null;
            txtVidIzm.Tag = null;
            cmbYear.Items.Clear();
            // Years run from 2009 to CURRENT_YEAR + 2 and the stored year is selected by index.
            // Example: for 2012 the items are 2009 to 2014 and index 3 is selected. If nothing
            // matched, the first year is taken.
            for (int i = 2009; i <= (Spravka_9.CurrentSpravka.CURRENT_YEAR + 2); i++)
            {
                cmbYear.Items.Add(i.ToString());
                if (cmbYear.Items[i - 2009].ToString() == Spravka_9.CurrentSpravka.CURRENT_YEAR.ToString())
                    cmbYear.SelectedIndex = i - 2009;
            }
            if (cmbYear.SelectedIndex == -1)
                cmbYear.SelectedIndex = 0;
            dtCreate.Value = Spravka_9.CurrentSpravka.DATE_FORPRINT;

            List<Class_Dep> lstDep;
            // A department becomes txtDep.Tag only when exactly one entry not marked deleted
            // (SIGN_DELETE not "D") has the stored code. Otherwise the code is shown with a
            // deleted mark and the Tag stays null, so ControlSave reports the department as
            // missing until a new one is picked.
            if (Spravka_9.CurrentSpravka.CODE_DEP != "")
            {
                lstDep = (from ActList in CollectionSpr.ListDep
                           where ActList.CODE_DEP == Spravka_9.CurrentSpravka.CODE_DEP
                              && ActList.SIGN_DELETE != "D"
                           select ActList).ToList();
                if (lstDep.Count == 1)
                {
                    txtDep.Tag = lstDep[0];
                    txtDep.Text = lstDep[0].CODE_DEP + " - " + lstDep[0].F_NAME_DEP;
                }
                else
                {
                    lstDep = (from ActList in CollectionSpr.ListDep
                               where ActList.CODE_DEP == Spravka_9.CurrentSpravka.CODE_DEP
                               select ActList).ToList();
                    if (lstDep.Count > 0)
                        txtDep.Text = lstDep[0].CODE_DEP + " - " + lstDep[0].S_NAME_DEP + " - (Удален)";
                    else
                        txtDep.Text = Spravka_9.CurrentSpravka.CODE_DEP + " - (Удален)";
                }
            }

            // The kind of change is resolved the same way: the Tag is set only when exactly one
            // active entry matches, otherwise a deleted mark is shown.
            List<Class_VidIzm> ListVidIzma;
            if (Spravka_9.CurrentSpravka.CODE_VIDIZM != "")
            {
                ListVidIzma = (from ActList in CollectionSpr.ListVidIzm
                               where ActList.CODE_VIDIZM == Spravka_9.CurrentSpravka.CODE_VIDIZM
                                  && ActList.SIGN_DELETE != "D"
                               select ActList).ToList();
                if (ListVidIzma.Count == 1)
                {
                    txtVidIzm.Tag = ListVidIzma[0];
                    txtVidIzm.Text = ListVidIzma[0].CODE_VIDIZM + " - " + ListVidIzma[0].F_NAME_VIDIZM;
                }
                else
                {
                    ListVidIzma = (from ActList in CollectionSpr.ListVidIzm
                                   where ActList.CODE_VIDIZM == Spravka_9.CurrentSpravka.CODE_VIDIZM
                                   select ActList).ToList();
                    if (ListVidIzma.Count > 0)
                        txtVidIzm.Text = ListVidIzma[0].CODE_VIDIZM + " - " + ListVidIzma[0].S_NAME_VIDIZM + " - (Удален)";
                    else
                        txtVidIzm.Text = Spravka_9.CurrentSpravka.CODE_VIDIZM + " - (Удален)";
                }
            }
            // Called after txtVidIzm.Tag is settled, because AnalizeVidIzm derives the group flags
            // and the reference combos from that Tag.
            AnalizeVidIzm();
            // Разделы
            cmbNewRdPr_BA.Items.Clear();
            cmbNewRdPr_LBO.Items.Clear();
            // The BA and LBO new-code combos receive the same section, article and expense kind
            // lists. KOSGU is filled only for LBO.
            for (int j = 0; j < CollectionSpr.ListRazdel.Count; j++)
            {
                cmbNewRdPr_BA.Items.Add(CollectionSpr.ListRazdel[j].CODE_RAZDEL);
                cmbNewRdPr_LBO.Items.Add(CollectionSpr.ListRazdel[j].CODE_RAZDEL);
            }
            cmbNewRdPr_BA.SelectedIndex = -1;
            cmbNewRdPr_LBO.SelectedIndex = -1;
            // Целевые Статьи
            cmbNewCS_BA.Items.Clear();
            cmbNewCS_LBO.Items.Clear();
            for (int j = 0; j < CollectionSpr.ListCS.Count; j++)
            {
                cmbNewCS_BA.Items.Add(CollectionSpr.ListCS[j].CODE_STATIA);
                cmbNewCS_LBO.Items.Add(CollectionSpr.ListCS[j].CODE_STATIA);
            }
            cmbNewCS_BA.SelectedIndex = -1;
            cmbNewCS_LBO.SelectedIndex = -1;
            // Виды Расходов
            cmbNewVR_BA.Items.Clear();
            cmbNewVR_LBO.Items.Clear();
            for (int j = 0; j < CollectionSpr.ListVR.Count; j++)
            {
                cmbNewVR_BA.Items.Add(CollectionSpr.ListVR[j].CODE_VID);
                cmbNewVR_LBO.Items.Add(CollectionSpr.ListVR[j].CODE_VID);
            }
            cmbNewVR_BA.SelectedIndex = -1;
            cmbNewVR_LBO.SelectedIndex = -1;
            // КОСГУ
            cmbNewKOSGU_LBO.Items.Clear();
            for (int j = 0; j < CollectionSpr.ListKOSGU.Count; j++)
            {
                cmbNewKOSGU_LBO.Items.Add(CollectionSpr.ListKOSGU[j].CODE_KOSGU);
            }
            cmbNewKOSGU_LBO.SelectedIndex = -1;
            // Заголовочные данные
            lblStatus.Text = Spravka_9.CurrentSpravka.NAME_STATUS;
            // The executor label shows the current user from FStart.GUser, not a value stored in
            // CurrentSpravka.
            lblExecutor.Text = FStart.GUser._Fio;
            txtNumOsn.Text = Spravka_9.CurrentSpravka.NUM_OSNOVANIE;
            txtOsn.Text = Spravka_9.CurrentSpravka.OSNOVANIE;

            // The totals shown are the stored ones. They are recomputed only when CalcItogo runs
            // after a list change.
            txtSummBA1_itogo.Text = Spravka_9.CurrentSpravka.BA_ITOGO_YEAR1.ToString("#,##0.0");
            txtSummBA2_itogo.Text = Spravka_9.CurrentSpravka.BA_ITOGO_YEAR2.ToString("#,##0.0");
            txtSummBA3_itogo.Text = Spravka_9.CurrentSpravka.BA_ITOGO_YEAR3.ToString("#,##0.0");
            txtSummLBO1_itogo.Text = Spravka_9.CurrentSpravka.LBO_ITOGO_YEAR1.ToString("#,##0.0");
            txtSummLBO2_itogo.Text = Spravka_9.CurrentSpravka.LBO_ITOGO_YEAR2.ToString("#,##0.0");
            txtSummLBO3_itogo.Text = Spravka_9.CurrentSpravka.LBO_ITOGO_YEAR3.ToString("#,##0.0");
            // DATE_OSNOVANIE is nullable. When it is null, the picker keeps its designer state
            // with the checkbox unticked.
            if (Spravka_9.CurrentSpravka.DATE_OSNOVANIE != null)
            {
                dtOsn.Value = (DateTime)Spravka_9.CurrentSpravka.DATE_OSNOVANIE;
                dtOsn.Checked = true;
            }
            #region Зарезервированы для правой части
            // Each stored row is copied field by field, so list items never share objects with
            // CurrentSpravka.ListDataBA.
            if (Spravka_9.CurrentSpravka.ListDataBA != null)
            {
                _tmpListBA = new List<Class_Spravka_Data_R>();
                foreach (Class_Spravka_Data_R li in Spravka_9.CurrentSpravka.ListDataBA)
                {
                    Class_Spravka_Data_R _tmp1 = li;
                    Class_Spravka_Data_R _tmp2 = new Class_Spravka_Data_R();
                    _tmp2.ID_ROW = _tmp1.ID_ROW;
                    _tmp2.ID_SPRAVKA = _tmp1.ID_SPRAVKA;
                    _tmp2.CODE_GLAVA = _tmp1.CODE_GLAVA;
                    _tmp2.CODE_KOSGU = _tmp1.CODE_KOSGU;
                    _tmp2.CODE_RAZDEL = _tmp1.CODE_RAZDEL;
                    _tmp2.CODE_STATIA = _tmp1.CODE_STATIA;
                    _tmp2.CODE_VID = _tmp1.CODE_VID;
                    _tmp2.COMMENT = _tmp1.COMMENT;
                    _tmp2.SUM_YEAR1 = _tmp1.SUM_YEAR1;
                    _tmp2.SUM_YEAR2 = _tmp1.SUM_YEAR2;
                    _tmp2.SUM_YEAR3 = _tmp1.SUM_YEAR3;
                    _tmpListBA.Add(_tmp2);
                }
            }
            // _tmpListBA is null only when the stored list was null, and then the BA list view
            // stays empty.
            if (_tmpListBA != null)
            {
                ListViewItem lvi;
                foreach (Class_Spravka_Data_R li in _tmpListBA)
                {
                    Class_Spravka_Data_R _tmp1 = li;
                    lvi = new ListViewItem();
                    lvi.Tag = _tmp1;
                    lvi.SubItems[0].Text = _tmp1.CODE_RAZDEL;
                    lvi.SubItems.Add(_tmp1.CODE_STATIA);
                    lvi.SubItems.Add(_tmp1.CODE_VID);
                    lvi.SubItems.Add(_tmp1.CODE_KOSGU);
                    lvi.SubItems.Add(_tmp1.SUM_YEAR1.ToString("#,##0.0"));
                    lvi.SubItems.Add(_tmp1.SUM_YEAR2.ToString("#,##0.0"));
                    lvi.SubItems.Add(_tmp1.SUM_YEAR3.ToString("#,##0.0"));
                    listViewBA.Items.Add(lvi);
                }
                // Selecting the first row fires listViewBA_SelectedIndexChanged, which fills the
                // BA edit area. Its call to ControlSave returns early because flgLoading is still
                // set.
                listViewBA.Items[0].Selected = true;
            }
            #endregion
            #region Зарезервированы для левой части
            // The LBO rows are copied and shown the same way as the BA rows above.
            if (Spravka_9.CurrentSpravka.ListDataLBO != null)
            {
                _tmpListLBO = new List<Class_Spravka_Data_R>();
                foreach (Class_Spravka_Data_R li in Spravka_9.CurrentSpravka.ListDataLBO)
                {
                    Class_Spravka_Data_R _tmp1 = li;
                    Class_Spravka_Data_R _tmp2 = new Class_Spravka_Data_R();
                    _tmp2.ID_ROW = _tmp1.ID_ROW;
                    _tmp2.ID_SPRAVKA = _tmp1.ID_SPRAVKA;
                    _tmp2.CODE_GLAVA = _tmp1.CODE_GLAVA;
                    _tmp2.CODE_KOSGU = _tmp1.CODE_KOSGU;
                    _tmp2.CODE_RAZDEL = _tmp1.CODE_RAZDEL;
                    _tmp2.CODE_STATIA = _tmp1.CODE_STATIA;
                    _tmp2.CODE_VID = _tmp1.CODE_VID;
                    _tmp2.COMMENT = _tmp1.COMMENT;
                    _tmp2.SUM_YEAR1 = _tmp1.SUM_YEAR1;
                    _tmp2.SUM_YEAR2 = _tmp1.SUM_YEAR2;
                    _tmp2.SUM_YEAR3 = _tmp1.SUM_YEAR3;
                    _tmpListLBO.Add(_tmp2);
                }
            }
            if (_tmpListLBO != null)
            {
                ListViewItem lvi;
                foreach (Class_Spravka_Data_R li in _tmpListLBO)
                {
                    Class_Spravka_Data_R _tmp1 = li;
                    lvi = new ListViewItem();
                    lvi.Tag = _tmp1;
                    lvi.SubItems[0].Text = _tmp1.CODE_RAZDEL;
                    lvi.SubItems.Add(_tmp1.CODE_STATIA);
                    lvi.SubItems.Add(_tmp1.CODE_VID);
                    lvi.SubItems.Add(_tmp1.CODE_KOSGU);
                    lvi.SubItems.Add(_tmp1.SUM_YEAR1.ToString("#,##0.0"));
                    lvi.SubItems.Add(_tmp1.SUM_YEAR2.ToString("#,##0.0"));
                    lvi.SubItems.Add(_tmp1.SUM_YEAR3.ToString("#,##0.0"));
                    listViewLBO.Items.Add(lvi);
                }
                listViewLBO.Items[0].Selected = true;
            }
            #endregion
            // In view-only mode all editing groups are disabled. ControlSave also returns at once
            // in that mode, so the buttons keep their designer state with save disabled.
            if (Spravka_9.CurrentSpravka.flgOnlyView)
            {
                gbBA.Enabled = false;
                gbLBO.Enabled = false;
                groupHead.Enabled = false;
                txtOsn.Enabled = false;
                txtNumOsn.Enabled = false;
                dtOsn.Enabled = false;
            }
            // flgLoading is cleared before the single ControlSave that sets the initial message
            // and button state.
            flgLoading = false;
            ControlSave();
        }

        /// <summary>
        /// Clears the group flags. When a kind of change is chosen (txtVidIzm.Tag not null), it
        /// enables both row groups and fills the reference code combos. With no choice it returns
        /// with both groups flagged off, so ControlSave disables them.
        /// </summary>
        public void AnalizeVidIzm()
        {
            string _code = "";
            ClassControls.EnBA = false;
            ClassControls.EnLBO = false;
            ClassControls.BaWithLbo = false;
            ClassControls.PubBA = false;
            if (txtVidIzm.Tag != null)
                _code = ((Class_VidIzm)txtVidIzm.Tag).CODE_VIDIZM;
            else
                return;
            ClassControls.EnBA = true;
            ClassControls.EnLBO = true;
            FillCmb_BK();
        }

        /// <summary>
        /// Fills cmbBK_BA from ListBK_PUB and cmbBK_LBO from ListBK_LBO, one sorted entry per
        /// distinct code string; the grouping only removes duplicates. Both combos are cleared
        /// first. Without a chosen kind of change they stay empty and EnStrings keeps its previous
        /// value.
        /// </summary>
        public void FillCmb_BK()
        {
            cmbBK_BA.Items.Clear();
            cmbBK_LBO.Items.Clear();
            if (txtVidIzm.Tag != null)
            {
                // These strings must follow the positional layout read by FillStringBA and
                // FillStringLBO, such as "RRRR CCCCCCC VVV" for BA and "RRRR CCCCCCC VVV KKK" for
                // LBO.
                List<IGrouping<string, Class_BK>> _tmp = (from ActList in CollectionSpr.ListBK_PUB.OrderBy(c => c.BK_STR_BA)
                                                          group ActList by ActList.BK_STR_BA).ToList();
                for (int j = 0; j < _tmp.Count; j++)
                {
                    cmbBK_BA.Items.Add(_tmp[j].Key);
                }
                cmbBK_BA.SelectedIndex = -1;
                _tmp = (from ActList in CollectionSpr.ListBK_LBO.OrderBy(c => c.BK_STR_LBO)
                        group ActList by ActList.BK_STR_LBO).ToList();
                for (int j = 0; j < _tmp.Count; j++)
                {
                    cmbBK_LBO.Items.Add(_tmp[j].Key);
                }
                cmbBK_LBO.SelectedIndex = -1;
                ClassControls.EnStrings = true;
            }
        }

        #region Расчет итоговых сумм по Справке

        /// <summary>
        /// Sums the three yearly amounts of every row's Tag object in each list and writes them to
        /// the total boxes with one decimal and group separators. Example: rows of -1.5 and -2 give
        /// "-3.5" under a point culture. Totals come from the Tag objects, not from the displayed
        /// cell texts.
        /// </summary>
        private void CalcItogo()
        {
            decimal _year1 = 0, _year2 = 0, _year3 = 0;
            // Afterwards MakeR is true whenever either list has rows, and MakeIST is always false.
            // tabControl_Selecting reads both.
            ClassControls.MakeR = false;
            ClassControls.MakeIST = false;
            if (listViewBA.Items.Count > 0)
            {
                foreach (ListViewItem li in listViewBA.Items)
                {
                    _year1 += ((Class_Spravka_Data_R)li.Tag).SUM_YEAR1;
                    _year2 += ((Class_Spravka_Data_R)li.Tag).SUM_YEAR2;
                    _year3 += ((Class_Spravka_Data_R)li.Tag).SUM_YEAR3;
                }
                ClassControls.MakeR = true;
            }
            txtSummBA1_itogo.Text = _year1.ToString("#,##0.0");
            txtSummBA2_itogo.Text = _year2.ToString("#,##0.0");
            txtSummBA3_itogo.Text = _year3.ToString("#,##0.0");
            // The counters are reset before the LBO pass, so the two sections' totals stay
            // separate.
            _year1 = 0; _year2 = 0; _year3 = 0;
            if (listViewLBO.Items.Count > 0)
            {
                foreach (ListViewItem li in listViewLBO.Items)
                {
                    _year1 += ((Class_Spravka_Data_R)li.Tag).SUM_YEAR1;
                    _year2 += ((Class_Spravka_Data_R)li.Tag).SUM_YEAR2;
                    _year3 += ((Class_Spravka_Data_R)li.Tag).SUM_YEAR3;
                }
                ClassControls.MakeR = true;
            }
            txtSummLBO1_itogo.Text = _year1.ToString("#,##0.0");
            txtSummLBO2_itogo.Text = _year2.ToString("#,##0.0");
            txtSummLBO3_itogo.Text = _year3.ToString("#,##0.0");
        }
        #endregion

        #region Проверки наличия данных в листвью

        /// <summary>
        /// Linear search for the first item whose Tag matches _data on all four codes: section,
        /// article, expense kind and KOSGU. Sums are ignored. Returns -1 when nothing matches.
        /// </summary>
        private int FindDataR(ref ListView lv, Class_Spravka_Data_R _data)
        {
            int j = -1;
            for (int i = 0; i < lv.Items.Count; i++)
            {
                if ((_data.CODE_RAZDEL == ((Class_Spravka_Data_R)lv.Items[i].Tag).CODE_RAZDEL)
                    && (_data.CODE_STATIA == ((Class_Spravka_Data_R)lv.Items[i].Tag).CODE_STATIA)
                    && (_data.CODE_VID == ((Class_Spravka_Data_R)lv.Items[i].Tag).CODE_VID)
                    && (_data.CODE_KOSGU == ((Class_Spravka_Data_R)lv.Items[i].Tag).CODE_KOSGU))
                {
                    j = i;
                    break;
                }
            }
            return j;
        }

        /// <summary>
        /// Returns the index of the BA row whose three codes equal the current code selection, or
        /// -1. It also returns -1 for an empty list. ControlSave enables Add only on -1, so a code
        /// combination can appear in the list once.
        /// </summary>
        private int FindAddedEl_BA()
        {
            int _result = -1;
            if (listViewBA.Items.Count > 0)
            {
                string _RdPr = "";
                string _CS = "";
                string _VR = "";
                if (checkNewBK_BA.Checked == false)
                {
                    if (cmbBK_BA.SelectedIndex != -1)
                    {
                        // Reference entries are cut by position: characters 0-3 are the section,
                        // 5-11 the article and 13-15 the expense kind, with single spaces between,
                        // e.g. "RRRR CCCCCCC VVV". A shorter entry would make Substring throw.
                        _RdPr = cmbBK_BA.Text.Substring(0, 4);
                        _CS = cmbBK_BA.Text.Substring(5, 7);
                        _VR = cmbBK_BA.Text.Substring(13, 3);
                    }
                }
                else
                {
                    // In new-code mode a part counts only if it was chosen from the list. A combo
                    // without a selection leaves that part empty, so no row matches.
                    if (cmbNewRdPr_BA.SelectedIndex != -1) _RdPr = cmbNewRdPr_BA.Text;
                    if (cmbNewCS_BA.SelectedIndex != -1) _CS = cmbNewCS_BA.Text;
                    if (cmbNewVR_BA.SelectedIndex != -1) _VR = cmbNewVR_BA.Text;
                }
                for (int i = 0; i < listViewBA.Items.Count; i++)
                {
                    if ((_RdPr == ((Class_Spravka_Data_R)listViewBA.Items[i].Tag).CODE_RAZDEL) &&
                        (_CS == ((Class_Spravka_Data_R)listViewBA.Items[i].Tag).CODE_STATIA) &&
                        (_VR == ((Class_Spravka_Data_R)listViewBA.Items[i].Tag).CODE_VID))
                    {
                        _result = i;
                        break;
                    }
                }
            }
            return _result;
        }

        /// <summary>
        /// LBO counterpart of FindAddedEl_BA, with KOSGU taken from characters 17-19 of the
        /// reference entry or from the KOSGU combo.
        /// </summary>
        private int FindAddedEl_LBO()
        {
            int _result = -1;
            if (listViewLBO.Items.Count > 0)
            {
                string _RdPr = "";
                string _CS = "";
                string _VR = "";
                string _KOSGU = "";
                if (checkNewBK_LBO.Checked == false)
                {
                    if (cmbBK_LBO.SelectedIndex != -1)
                    {
                        _RdPr = cmbBK_LBO.Text.Substring(0, 4);
                        _CS = cmbBK_LBO.Text.Substring(5, 7);
                        _VR = cmbBK_LBO.Text.Substring(13, 3);
                        _KOSGU = cmbBK_LBO.Text.Substring(17, 3);
                    }
                }
                else
                {
                    if (cmbNewRdPr_LBO.SelectedIndex != -1) _RdPr = cmbNewRdPr_LBO.Text;
                    if (cmbNewCS_LBO.SelectedIndex != -1) _CS = cmbNewCS_LBO.Text;
                    if (cmbNewVR_LBO.SelectedIndex != -1) _VR = cmbNewVR_LBO.Text;
                    if (cmbNewKOSGU_LBO.SelectedIndex != -1) _KOSGU = cmbNewKOSGU_LBO.Text;
                }
                for (int i = 0; i < listViewLBO.Items.Count; i++)
                {
                    if ((_RdPr == ((Class_Spravka_Data_R)listViewLBO.Items[i].Tag).CODE_RAZDEL) &&
                        (_CS == ((Class_Spravka_Data_R)listViewLBO.Items[i].Tag).CODE_STATIA) &&
                        (_VR == ((Class_Spravka_Data_R)listViewLBO.Items[i].Tag).CODE_VID) &&
                        (_KOSGU == ((Class_Spravka_Data_R)listViewLBO.Items[i].Tag).CODE_KOSGU))
                    {
                        _result = i;
                        break;
                    }
                }
            }
            return _result;
        }
        #endregion

        //Контроль корректности заполнения формы и доступности кнопок
        private bool ControlSave()
        {
            // Returns true when the form may be saved, and sets the message and button states in
            // the same pass. The FormClosing handler uses the result to decide whether to offer
            // saving.
            bool _flg = false;

            // In view-only mode, and while loading, nothing is checked or changed and false is
            // returned.
            if (Spravka_9.CurrentSpravka.flgOnlyView)
            {
                return false;
            }

            if (flgLoading) return false;
            #region Контроль корректности заполнения формы
            // Department and kind of change are locked once either list has rows, because the
            // reference codes of those rows come from the chosen kind of change.
            if ((listViewBA.Items.Count > 0) || (listViewLBO.Items.Count > 0))
                PanelHead.Enabled = false;
            else
                PanelHead.Enabled = true;
            _flg = false;
            labelSost.Text = "";
            // Checks run in order and each applies only while labelSost is still empty, so the
            // first problem found is the one shown.
            if (cmbYear.Text.Trim() == "") labelSost.Text = "Не введен финансовый год!";
            if (labelSost.Text == "" && txtDep.Tag == null) labelSost.Text = "Не введен Департамент!";
            if (labelSost.Text == "" && txtVidIzm.Tag == null) labelSost.Text = "Не введен Вид изменения!";
            // The BA group needs EnBA and EnStrings with BaWithLbo off. The LBO group needs EnLBO
            // and EnStrings.
            gbBA.Enabled = ClassControls.EnBA && ClassControls.EnStrings && !ClassControls.BaWithLbo;
            gbLBO.Enabled = ClassControls.EnLBO && ClassControls.EnStrings;
            // Code checks run only while both lists are empty, and only for the shown tab. New
            // codes must be 4, 7, 3 and 3 characters long for section, article, expense kind and
            // KOSGU. Once any row exists, these checks are skipped.
            if ((listViewBA.Items.Count <= 0) && (listViewLBO.Items.Count <= 0))
            {
                switch (tabControl.SelectedIndex)
                {
                    case 0:
                        if (!checkNewBK_BA.Checked)
                        {
                            if (labelSost.Text == "" && cmbBK_BA.Text.Trim() == "") labelSost.Text = "Не введен код Рд./Пр. + ЦС + ВР + КОСГУ!";
                        }
                        else
                        {
                            if (labelSost.Text == "" && cmbNewRdPr_BA.Text.Trim() == "") labelSost.Text = "Не введен код Раздела/Подраздела!";
                            if (labelSost.Text == "" && cmbNewRdPr_BA.Text.Length != 4) labelSost.Text = "Код Раздела/Подраздела должен состоять из 4 знаков!";
                            if (labelSost.Text == "" && cmbNewCS_BA.Text.Trim() == "") labelSost.Text = "Не введен код Целевой Статьи!";
                            if (labelSost.Text == "" && cmbNewCS_BA.Text.Length != 7) labelSost.Text = "Код Целевой статьи должен состоять из 7 знаков!";
                            if (labelSost.Text == "" && cmbNewVR_BA.Text.Trim() == "") labelSost.Text = "Не введен код Вида Расхода!";
                            if (labelSost.Text == "" && cmbNewVR_BA.Text.Length != 3) labelSost.Text = "Код Вида Расхода должен состоять из 3 знаков!";
                        }
                        break;
                    case 1:
                        if (!checkNewBK_LBO.Checked)
                        {
                            if (labelSost.Text == "" && cmbBK_LBO.Text.Trim() == "") labelSost.Text = "Не введен код Рд./Пр. + ЦС + ВР + КОСГУ!";
                        }
                        else
                        {
                            if (labelSost.Text == "" && cmbNewRdPr_LBO.Text.Trim() == "") labelSost.Text = "Не введен код Раздела/Подраздела!";
                            if (labelSost.Text == "" && cmbNewRdPr_LBO.Text.Length != 4) labelSost.Text = "Код Раздела/Подраздела должен состоять из 4 знаков!";
                            if (labelSost.Text == "" && cmbNewCS_LBO.Text.Trim() == "") labelSost.Text = "Не введен код Целевой Статьи!";
                            if (labelSost.Text == "" && cmbNewCS_LBO.Text.Length != 7) labelSost.Text = "Код Целевой статьи должен состоять из 7 знаков!";
                            if (labelSost.Text == "" && cmbNewVR_LBO.Text.Trim() == "") labelSost.Text = "Не введен код Вида Расхода!";
                            if (labelSost.Text == "" && cmbNewVR_LBO.Text.Length != 3) labelSost.Text = "Код Вида Расхода должен состоять из 3 знаков!";
                            if (labelSost.Text == "" && cmbNewKOSGU_LBO.Text.Trim() == "") labelSost.Text = "Не введен код КОСГУ!";
                            if (labelSost.Text == "" && cmbNewKOSGU_LBO.Text.Length != 3) labelSost.Text = "Код КОСГУ должен состоять из 3 знаков!";
                        }
                        break;
                }
            }
            #endregion
            if (labelSost.Text.Trim() == "") _flg = true;
            #region Доступность кнопок добавления, обновления и удаления
            if (_flg)
            {
                // Only the shown tab's buttons are set here. The other tab's buttons keep their
                // state until tabControl_SelectedIndexChanged calls ControlSave after a switch.
                decimal sum1, sum2, sum3;
                switch (tabControl.SelectedIndex)
                {
                    case 0:
                        sum1 = StrToDec(txtSummBA1.Text);
                        sum2 = StrToDec(txtSummBA2.Text);
                        sum3 = StrToDec(txtSummBA3.Text);
                        // Add and Update need at least one non-zero sum; the click handlers check
                        // the sign. Add also needs no existing row with these codes. Update needs
                        // such a row with different sums, and the row must not be locked by
                        // flgOnlyDelBA.
                        if (sum1 != 0 || sum2 != 0 || sum3 != 0)
                        {
                            if (FindAddedEl_BA() == -1)
                                btnAddBA.Enabled = true;
                            else
                                btnAddBA.Enabled = false;
                            if (ControlRefreshBA() && !flgOnlyDelBA)
                                btnRefreshBA.Enabled = true;
                            else
                                btnRefreshBA.Enabled = false;
                        }
                        else
                        {
                            btnAddBA.Enabled = false;
                            btnRefreshBA.Enabled = false;
                        }
                        // Delete depends only on there being a selected row.
                        if (listViewBA.SelectedItems.Count == 1)
                            btnDeleteBA.Enabled = true;
                        else
                            btnDeleteBA.Enabled = false;
                        break;
                    case 1:
                        sum1 = StrToDec(txtSummLBO1.Text);
                        sum2 = StrToDec(txtSummLBO2.Text);
                        sum3 = StrToDec(txtSummLBO3.Text);
                        if (sum1 != 0 || sum2 != 0 || sum3 != 0)
                        {
                            if (FindAddedEl_LBO() == -1)
                                btnAddLBO.Enabled = true;
                            else
                                btnAddLBO.Enabled = false;
                            if (ControlRefreshLBO() && !flgOnlyDelLBO)
                                btnRefreshLBO.Enabled = true;
                            else
                                btnRefreshLBO.Enabled = false;
                        }
                        else
                        {
                            btnAddLBO.Enabled = false;
                            btnRefreshLBO.Enabled = false;
                        }
                        if (listViewLBO.SelectedItems.Count == 1)
                            btnDeleteLBO.Enabled = true;
                        else
                            btnDeleteLBO.Enabled = false;
                        break;
                }
            }
            else
            {
                // Any header or code problem disables all six row buttons on both tabs.
                btnAddBA.Enabled = false;
                btnRefreshBA.Enabled = false;
                btnDeleteBA.Enabled = false;
                btnAddLBO.Enabled = false;
                btnRefreshLBO.Enabled = false;
                btnDeleteLBO.Enabled = false;
            }
            #endregion
            // Saving needs at least one row in either list. Example: a complete header with both
            // lists empty ends with this message and the save button disabled.
            if (labelSost.Text == "" && listViewBA.Items.Count == 0 && listViewLBO.Items.Count == 0) labelSost.Text = "Ни введена ни одна сумма!";
            if (labelSost.Text != "") _flg = false;
            else _flg = true;
            btnSave.Enabled = _flg;
            return _flg;
        }

        // Запись введенной справки в класс
        private bool FillClassSpravka()
        {
            // Writes the header, the rows and the totals back into CurrentSpravka. Any exception
            // shows an error and returns false. Fields assigned before the failure keep their new
            // values.
            try
            {
                Spravka_9.CurrentSpravka.DATE_FORPRINT = dtCreate.Value;
                // Year, department and kind of change are written only when set. An empty choice
                // leaves the stored value unchanged.
                if (cmbYear.Text.Trim() != "")
                    Spravka_9.CurrentSpravka.CURRENT_YEAR = Int32.Parse(cmbYear.Text);
                if (txtDep.Tag != null)
                    Spravka_9.CurrentSpravka.CODE_DEP = ((Class_Dep)txtDep.Tag).CODE_DEP;
                if (txtVidIzm.Tag != null)
                    Spravka_9.CurrentSpravka.CODE_VIDIZM = ((Class_VidIzm)txtVidIzm.Tag).CODE_VIDIZM;
                Spravka_9.CurrentSpravka.NUM_OSNOVANIE = txtNumOsn.Text.Trim();
                Spravka_9.CurrentSpravka.OSNOVANIE = txtOsn.Text.Trim();
                if (dtOsn.Checked)
                    Spravka_9.CurrentSpravka.DATE_OSNOVANIE = dtOsn.Value;
                else
                    Spravka_9.CurrentSpravka.DATE_OSNOVANIE = null;
                // Both lists are replaced by new lists holding the items' Tag objects in display
                // order. An empty list view gives an empty list, not null.
                if (listViewBA.Items.Count > 0)
                {
                    Spravka_9.CurrentSpravka.ListDataBA = new List<Class_Spravka_Data_R>();
                    foreach (ListViewItem li in listViewBA.Items)
                    {
                        Spravka_9.CurrentSpravka.ListDataBA.Add((Class_Spravka_Data_R)li.Tag);
                    }
                }
                else
                    Spravka_9.CurrentSpravka.ListDataBA = new List<Class_Spravka_Data_R>();
                if (listViewLBO.Items.Count > 0)
                {
                    Spravka_9.CurrentSpravka.ListDataLBO = new List<Class_Spravka_Data_R>();
                    foreach (ListViewItem li in listViewLBO.Items)
                    {
                        Spravka_9.CurrentSpravka.ListDataLBO.Add((Class_Spravka_Data_R)li.Tag);
                    }
                }
                else
                    Spravka_9.CurrentSpravka.ListDataLBO = new List<Class_Spravka_Data_R>();
                // Totals are parsed back from the formatted total boxes with the current culture.
                // decimal.Parse accepts the group separators that the "#,##0.0" format writes.
                Spravka_9.CurrentSpravka.BA_ITOGO_YEAR1 = decimal.Parse(txtSummBA1_itogo.Text);
                Spravka_9.CurrentSpravka.BA_ITOGO_YEAR2 = decimal.Parse(txtSummBA2_itogo.Text);
                Spravka_9.CurrentSpravka.BA_ITOGO_YEAR3 = decimal.Parse(txtSummBA3_itogo.Text);
                Spravka_9.CurrentSpravka.LBO_ITOGO_YEAR1 = decimal.Parse(txtSummLBO1_itogo.Text);
                Spravka_9.CurrentSpravka.LBO_ITOGO_YEAR2 = decimal.Parse(txtSummLBO2_itogo.Text);
                Spravka_9.CurrentSpravka.LBO_ITOGO_YEAR3 = decimal.Parse(txtSummLBO3_itogo.Text);
                return true;
            }
            catch
            {
                MessageBox.Show("Невозможно сохранить справку!\nОбратитесь к разработчику!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Returns true only if the controls still match CurrentSpravka. The FormClosing handler
        /// offers saving when it returns false.
        /// </summary>
        private bool ControlSameData()
        {            
            if (Spravka_9.CurrentSpravka.CURRENT_YEAR.ToString() != cmbYear.Text) return false;
            if (Spravka_9.CurrentSpravka.DATE_FORPRINT != dtCreate.Value) return false;
            if (txtDep.Tag == null) return false;
            if (Spravka_9.CurrentSpravka.CODE_DEP != ((Class_Dep)txtDep.Tag).CODE_DEP) return false;
            if (txtVidIzm.Tag == null) return false;
            if (Spravka_9.CurrentSpravka.CODE_VIDIZM != ((Class_VidIzm)txtVidIzm.Tag).CODE_VIDIZM) return false;
            // Rows are compared by position, so the same rows in another order count as a change.
            // Sums are compared after parsing the displayed text, which has one decimal. A stored
            // -1.26 shown as "-1.3" therefore also counts as a change.
            if (Spravka_9.CurrentSpravka.ListDataBA != null)
            {
                if (listViewBA.Items.Count != Spravka_9.CurrentSpravka.ListDataBA.Count)
                    return false;
                for (int i = 0; i < listViewBA.Items.Count; i++)
                {
                    // BA rows are compared without KOSGU. BA rows built in this form always carry
                    // an empty one.
                    if (listViewBA.Items[i].SubItems[0].Text != Spravka_9.CurrentSpravka.ListDataBA[i].CODE_RAZDEL)
                        return false;
                    if (listViewBA.Items[i].SubItems[1].Text != Spravka_9.CurrentSpravka.ListDataBA[i].CODE_STATIA)
                        return false;
                    if (listViewBA.Items[i].SubItems[2].Text != Spravka_9.CurrentSpravka.ListDataBA[i].CODE_VID)
                        return false;
                    if (decimal.Parse(listViewBA.Items[i].SubItems[4].Text) != Spravka_9.CurrentSpravka.ListDataBA[i].SUM_YEAR1)
                        return false;
                    if (decimal.Parse(listViewBA.Items[i].SubItems[5].Text) != Spravka_9.CurrentSpravka.ListDataBA[i].SUM_YEAR2)
                        return false;
                    if (decimal.Parse(listViewBA.Items[i].SubItems[6].Text) != Spravka_9.CurrentSpravka.ListDataBA[i].SUM_YEAR3)
                        return false;
                }
            }
            else
                if (listViewBA.Items.Count != 0) return false;
            if (Spravka_9.CurrentSpravka.ListDataLBO != null)
            {
                if (listViewLBO.Items.Count != Spravka_9.CurrentSpravka.ListDataLBO.Count)
                    return false;
                for (int i = 0; i < listViewLBO.Items.Count; i++)
                {
                    if (listViewLBO.Items[i].SubItems[0].Text != Spravka_9.CurrentSpravka.ListDataLBO[i].CODE_RAZDEL)
                        return false;
                    if (listViewLBO.Items[i].SubItems[1].Text != Spravka_9.CurrentSpravka.ListDataLBO[i].CODE_STATIA)
                        return false;
                    if (listViewLBO.Items[i].SubItems[2].Text != Spravka_9.CurrentSpravka.ListDataLBO[i].CODE_VID)
                        return false;
                    if (listViewLBO.Items[i].SubItems[3].Text != Spravka_9.CurrentSpravka.ListDataLBO[i].CODE_KOSGU)
                        return false;
                    if (decimal.Parse(listViewLBO.Items[i].SubItems[4].Text) != Spravka_9.CurrentSpravka.ListDataLBO[i].SUM_YEAR1)
                        return false;
                    if (decimal.Parse(listViewLBO.Items[i].SubItems[5].Text) != Spravka_9.CurrentSpravka.ListDataLBO[i].SUM_YEAR2)
                        return false;
                    if (decimal.Parse(listViewLBO.Items[i].SubItems[6].Text) != Spravka_9.CurrentSpravka.ListDataLBO[i].SUM_YEAR3)
                        return false;
                }
            }
            else
                if (listViewLBO.Items.Count != 0) return false;
            if (Spravka_9.CurrentSpravka.OSNOVANIE != txtOsn.Text) return false;
            // An unticked basis date matches only a null stored date.
            if (dtOsn.Checked)
            {
                if (Spravka_9.CurrentSpravka.DATE_OSNOVANIE != dtOsn.Value) return false;
            }
            else
                if (Spravka_9.CurrentSpravka.DATE_OSNOVANIE != null) return false;
            if (Spravka_9.CurrentSpravka.NUM_OSNOVANIE != txtNumOsn.Text) return false;
            return true;
        }

        #region Различные вспомогательные процедуры

        // Переводит строку в число
        private decimal StrToDec(string str)
        {
            // Treats both '.' and ',' as the decimal separator by replacing them with the current
            // culture's separator before parsing. Example: under a comma culture "-2.5" becomes
            // "-2,5" and gives -2.5. TryParse yields 0 for empty or unparsable text, so the catch
            // is reached only by a null string.
            decimal _result = 0;
            try
            {
                str = str.Replace(".", System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator.ToString());
                str = str.Replace(",", System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator.ToString());                
                decimal.TryParse(str, out _result);
            }
            catch
            {
                MessageBox.Show("Невозможно " + str + " преобразовать в число!", "Внимание!",
                                        MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return _result;
        }

        #endregion
        #region Сборка строк Справки

        // Заполнение класса с данными по РзПр+КЦСР+ВР для датагрида БА
        private Class_Spravka_Data_R FillStringBA()
        {
            // Builds a BA row from the edit area. Codes come from the selected reference entry,
            // cut by position, or from the three new-code combos. Sums go through StrToDec, and
            // KOSGU and comment are empty. In reference mode with no entry selected, the codes are
            // left unset.
            Class_Spravka_Data_R _result = new Class_Spravka_Data_R();
            _result.CODE_GLAVA = FStart.GGlava._Code_Glava;            
            if (checkNewBK_BA.Checked == false)
            {
                if (cmbBK_BA.SelectedIndex != -1)
                {
                    _result.CODE_RAZDEL = cmbBK_BA.Text.Substring(0, 4);
                    _result.CODE_STATIA = cmbBK_BA.Text.Substring(5, 7);
                    _result.CODE_VID = cmbBK_BA.Text.Substring(13, 3);
                }
            }
            else
            {
                _result.CODE_RAZDEL = cmbNewRdPr_BA.Text;
                _result.CODE_STATIA = cmbNewCS_BA.Text;
                _result.CODE_VID = cmbNewVR_BA.Text;
            }
            _result.SUM_YEAR1 = StrToDec(txtSummBA1.Text);
            _result.SUM_YEAR2 = StrToDec(txtSummBA2.Text);
            _result.SUM_YEAR3 = StrToDec(txtSummBA3.Text);
            _result.CODE_KOSGU = "";
            _result.COMMENT = "";
            return _result;
        }

        // Заполнение класса с данными по РзПр+КЦСР+ВР+КОСГУ для датагрида ЛБО
        private Class_Spravka_Data_R FillStringLBO()
        {
            // LBO counterpart of FillStringBA. KOSGU comes from characters 17-19 of the reference
            // entry or from the KOSGU combo.
            Class_Spravka_Data_R _result = new Class_Spravka_Data_R();
            _result.CODE_GLAVA = FStart.GGlava._Code_Glava;
            if (checkNewBK_LBO.Checked == false)
            {
                if (cmbBK_LBO.SelectedIndex != -1)
                {
                    _result.CODE_RAZDEL = cmbBK_LBO.Text.Substring(0, 4);
                    _result.CODE_STATIA = cmbBK_LBO.Text.Substring(5, 7);
                    _result.CODE_VID = cmbBK_LBO.Text.Substring(13, 3);
                    _result.CODE_KOSGU = cmbBK_LBO.Text.Substring(17, 3);
                }
            }
            else
            {
                _result.CODE_RAZDEL = cmbNewRdPr_LBO.Text;
                _result.CODE_STATIA = cmbNewCS_LBO.Text;
                _result.CODE_VID = cmbNewVR_LBO.Text;
                _result.CODE_KOSGU = cmbNewKOSGU_LBO.Text;
            }
            _result.SUM_YEAR1 = StrToDec(txtSummLBO1.Text);
            _result.SUM_YEAR2 = StrToDec(txtSummLBO2.Text);
            _result.SUM_YEAR3 = StrToDec(txtSummLBO3.Text);
            _result.COMMENT = "";
            return _result;
        }

        #endregion

        /// <summary>
        /// True only if a BA row has the same three codes as the edit area and at least one of its
        /// sums differs. Example: a row with sums (-5, 0, 0) and boxes "-5,0", "0,0", "0,0" gives
        /// false; changing the first box to "-6" gives true. An empty list gives false.
        /// </summary>
        private bool ControlRefreshBA()
        {
            bool _result = false;
            Class_Spravka_Data_R _tmp = FillStringBA();
            if (listViewBA.Items.Count > 0)
            {
                for (int i = 0; i < listViewBA.Items.Count; i++)
                {
                    if ((_tmp.CODE_RAZDEL == ((Class_Spravka_Data_R)listViewBA.Items[i].Tag).CODE_RAZDEL) &&
                        (_tmp.CODE_STATIA == ((Class_Spravka_Data_R)listViewBA.Items[i].Tag).CODE_STATIA) &&
                        (_tmp.CODE_VID == ((Class_Spravka_Data_R)listViewBA.Items[i].Tag).CODE_VID))
                    {
                        if ((_tmp.SUM_YEAR1 != ((Class_Spravka_Data_R)listViewBA.Items[i].Tag).SUM_YEAR1) ||
                            (_tmp.SUM_YEAR2 != ((Class_Spravka_Data_R)listViewBA.Items[i].Tag).SUM_YEAR2) ||
                            (_tmp.SUM_YEAR3 != ((Class_Spravka_Data_R)listViewBA.Items[i].Tag).SUM_YEAR3))
                        {
                            _result = true;
                            break;
                        }
                    }
                }
            }
            else
                _result = false;
            return _result;
        }

        /// <summary>
        /// LBO counterpart of ControlRefreshBA, matching on all four codes including KOSGU.
        /// </summary>
        private bool ControlRefreshLBO()
        {
            bool _result = false;
            Class_Spravka_Data_R _tmp = FillStringLBO();
            if (listViewLBO.Items.Count > 0)
            {
                for (int i = 0; i < listViewLBO.Items.Count; i++)
                {
                    if ((_tmp.CODE_RAZDEL == ((Class_Spravka_Data_R)listViewLBO.Items[i].Tag).CODE_RAZDEL) &&
                        (_tmp.CODE_STATIA == ((Class_Spravka_Data_R)listViewLBO.Items[i].Tag).CODE_STATIA) &&
                        (_tmp.CODE_VID == ((Class_Spravka_Data_R)listViewLBO.Items[i].Tag).CODE_VID) &&
                        (_tmp.CODE_KOSGU == ((Class_Spravka_Data_R)listViewLBO.Items[i].Tag).CODE_KOSGU))
                    {
                        if ((_tmp.SUM_YEAR1 != ((Class_Spravka_Data_R)listViewLBO.Items[i].Tag).SUM_YEAR1) ||
                            (_tmp.SUM_YEAR2 != ((Class_Spravka_Data_R)listViewLBO.Items[i].Tag).SUM_YEAR2) ||
                            (_tmp.SUM_YEAR3 != ((Class_Spravka_Data_R)listViewLBO.Items[i].Tag).SUM_YEAR3))
                        {
                            _result = true;
                            break;
                        }
                    }
                }
            }
            else
                _result = false;
            return _result;
        }

        /// <summary>
        /// Разрешаем только числа, запятые или точки и знак "-"
        /// </summary>
        /// <param name="_TextBox"></param>
        /// <param name="e"></param>
        /// <param name="CountSignAfterPoint">Количество знаков после запятой: 1 или 2, не более!</param>
        private void txtKeyPress(TextBox _TextBox, KeyPressEventArgs e, int CountSignAfterPoint)
        {
            // Checks each typed character against the current text, where i is the length, c the
            // caret and Index the position of the first '.' or ','. Setting e.Handled rejects the
            // character. The rules keep a minus only at the front, no digit right after a leading
            // zero, a single separator, and at most CountSignAfterPoint digits after it.
            string _s = _TextBox.Text;
            int i = _TextBox.Text.Length;
            int c = _TextBox.SelectionStart;
            char[] charsToTrim = { '.', ',' };
            int Index = _TextBox.Text.IndexOfAny(charsToTrim);
            int _tmp;
            switch (e.KeyChar.ToString())
            {
                // A minus is accepted into empty text, or at caret 0 when the text does not
                // already start with one. Example: caret 0 in "12" gives "-12".
                case "-":
                    if (i > 0)
                        if (!(c == 0 && _s.Substring(0, 1) != "-"))
                            e.Handled = true;
                    break;
                // Backspace after a leading digit that is followed by the separator cuts both off
                // by assigning Text. Example: "0,5" with caret 1 becomes "5". "-0,5" with caret 2
                // also becomes "5", losing the minus.
                case "\b":
                    if (c == 1)
                        if (c < i)
                            if (c == Index)
                                _TextBox.Text = _TextBox.Text.Substring(2, i - 2);
                    if (c == 2 && _s.Substring(0, 1) == "-")
                        if (c < i)
                            if (c == Index)
                                _TextBox.Text = _TextBox.Text.Substring(3, i - 3);
                    break;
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
                    // Digits are refused before a leading minus, directly after a leading "0" or
                    // "-0", and in a fractional part that already has CountSignAfterPoint digits.
                    // Example: with one decimal allowed, "12,3" refuses digits at caret 2 to 4 and
                    // accepts them at caret 0 or 1.
                    if (i > 0)
                        if (c == 0 && _s.Substring(0, 1) == "-")
                            e.Handled = true;
                    if (i > 0)
                        if (c == 1 && _s.Substring(0, 1) == "0")
                            e.Handled = true;
                    if (i > 1)
                        if (c == 2 && _s.Substring(0, 2) == "-0")
                            e.Handled = true;
                    if (Index > -1)
                        if (!((i - (Index + 1)) < CountSignAfterPoint))
                            if (!(c < Index))
                                e.Handled = true;
                    break;
                // A separator is refused into empty text, at the front, when one already exists,
                // and unless exactly 0 or CountSignAfterPoint characters follow the caret.
                // Example: with one decimal allowed, "123" accepts it at caret 3 ("123,") or caret
                // 2 ("12,3") but not at caret 1.
                case ".":
                case ",":
                    if (i > 0)
                        if (c == 0)
                            e.Handled = true;
                    if (Index > -1)
                        e.Handled = true;
                    _tmp = i - c;
                    if (_tmp != CountSignAfterPoint && _tmp != 0 || i == 0)
                        e.Handled = true;
                    break;
                // Every other character is marked handled, Enter included. The callers still read
                // e.KeyChar afterwards to move focus on Enter.
                default:
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// Handles Delete in a sum box when removing the next character would leave the separator
        /// in front, after an optional minus. The leading part is cut off by assigning Text, and
        /// the key itself is not marked handled.
        /// </summary>
        private void txtKeyDown(TextBox _TextBox, KeyEventArgs e)
        {
            string _s = _TextBox.Text;
            int i = _TextBox.Text.Length;
            int c = _TextBox.SelectionStart;
            char[] charsToTrim = { '.', ',' };
            int Index = _TextBox.Text.IndexOfAny(charsToTrim);
            switch (e.KeyValue)
            {
                case 13:
                    break;
                // Example: "-0,5" with caret 1 is set to ",5", and "0,5" with caret 0 is also set
                // to ",5".
                case (int)Keys.Delete:
                    if(i > 0)
                        if (_s.Substring(0, 1) == "-")
                            if (c + 1 == Index && c == 1)
                                _TextBox.Text = _TextBox.Text.Substring(2, i-2);
                    if (c == 0)
                        if (c + 1 == Index && Index > -1)
                            _TextBox.Text = _TextBox.Text.Substring(1, i-1);
                    break;
            }
        }

        #region Кнопки нижнего блока
        private void btnQuit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Write is called only if FillClassSpravka succeeded, and its result picks the message.
        /// ControlSave then refreshes the buttons in every case.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            if (FillClassSpravka())
            {
                // Записать в базу
                if (Spravka_9.CurrentSpravka.Write())
                {
                    MessageBox.Show("Данное уведомление сохранено!", "Внимание!", 
                                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    MessageBox.Show("Данная уведомление не сохранено!\nОбратитесь к разработчику.", "Внимание!", 
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            ControlSave();
        }
        #endregion

        #region Заголовочные данные -------------------------
        /// <summary>
        /// All initial control state comes from FillSprInform.
        /// </summary>
        private void Frm_CreateSpravka_Load(object sender, System.EventArgs e)
        {
            FillSprInform();
        }

        /// <summary>
        /// Opens Frm_Spr on the department list and takes its Tag as the choice. A null Tag clears
        /// the field, which ControlSave then reports as missing. A chosen department also refills
        /// the reference code combos.
        /// </summary>
        private void btnDep_Click(object sender, EventArgs e)
        {
            Frm_Spr frm = new Frm_Spr();
            frm.InitForm(CollectionSpr.ListDep);
            txtDep.Tag = frm.Tag;
            if (frm.Tag != null)
            {
                txtDep.Text = ((Class_Dep)txtDep.Tag).CODE_DEP + " - " + ((Class_Dep)txtDep.Tag).F_NAME_DEP;
                FillCmb_BK();
            }
            else
                txtDep.Text = "";
            ControlSave();
        }

        /// <summary>
        /// The department box cannot be typed into: Enter opens the picker and every other key is
        /// swallowed.
        /// </summary>
        private void txtDep_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar.ToString() == "\r")
            {
                btnDep_Click(sender, e);
            }
            else
                e.Handled = true;
        }

        /// <summary>
        /// Picks the kind of change the same way as the department. AnalizeVidIzm runs after every
        /// pick, including a cleared one, so the row groups always follow the current choice.
        /// </summary>
        private void btnVidIzm_Click(object sender, EventArgs e)
        {
            Frm_Spr frm = new Frm_Spr();
            frm.InitForm(CollectionSpr.ListVidIzm, false);
            txtVidIzm.Tag = frm.Tag;
            if (frm.Tag != null)
            {                
                txtVidIzm.Text = ((Class_VidIzm)txtVidIzm.Tag).CODE_VIDIZM + " - " + ((Class_VidIzm)txtVidIzm.Tag).F_NAME_VIDIZM;                
            }
            else
                txtVidIzm.Text = "";
            AnalizeVidIzm();
            ControlSave();
        }

        /// <summary>
        /// As with the department box, only Enter does anything, and it opens the picker.
        /// </summary>
        private void txtVidIzm_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar.ToString() == "\r")
            {
                btnVidIzm_Click(sender, e);
            }
            else
                e.Handled = true;
        }

        /// <summary>
        /// Relabels the six sum group boxes with the chosen year and the two following ones.
        /// Example: 2012 gives 2012, 2013 and 2014 on both tabs.
        /// </summary>
        private void cmbYear_SelectedIndexChanged(object sender, EventArgs e)
        {            
            if (cmbYear.SelectedIndex != -1)
            {
                grpBoxSumm1_BA.Text = "на " + cmbYear.Text + " год (тыс. руб.)";
                grpBoxSumm2_BA.Text = "на " + (Convert.ToInt16(cmbYear.Text) + 1).ToString() + " год (тыс. руб.)";
                grpBoxSumm3_BA.Text = "на " + (Convert.ToInt16(cmbYear.Text) + 2).ToString() + " год (тыс. руб.)";
                grpBoxSumm1_LBO.Text = "на " + (Convert.ToInt16(cmbYear.Text)).ToString() + " год (тыс. руб.)";
                grpBoxSumm2_LBO.Text = "на " + (Convert.ToInt16(cmbYear.Text) + 1).ToString() + " год (тыс. руб.)";
                grpBoxSumm3_LBO.Text = "на " + (Convert.ToInt16(cmbYear.Text) + 2).ToString() + " год (тыс. руб.)";
            }
            ControlSave();
        }

        private void cmbYear_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar.ToString() == "\r")
            {
                txtDep.Focus();
            }            
        }

        private void dtCreate_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar.ToString() == "\r")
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
            if (e.KeyChar.ToString() == "\r")
            {
                txtOsn.Focus();
            }            
        }

        private void txtComment_TextChanged(object sender, EventArgs e)
        {
            ControlSave();
        }

        /// <summary>
        /// Enter moves focus to the basis date. An apostrophe is refused here and in txtNumOsn.
        /// </summary>
        private void txtOsn_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar.ToString() == "\r")
            {
                dtOsn.Focus();
            }
            if (e.KeyChar.ToString() == "'") e.Handled = true;
        }

        private void txtOsn_TextChanged(object sender, EventArgs e)
        {
            ControlSave();
        }

        private void dtOsn_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar.ToString() == "\r")
            {
                txtNumOsn.Focus();
            }
        }

        private void dtOsn_MouseUp(object sender, MouseEventArgs e)
        {
            ControlSave();
        }

        /// <summary>
        /// Enter moves focus to the BA reference code combo.
        /// </summary>
        private void txtNumOsn_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar.ToString() == "\r")
            {
                cmbBK_BA.Focus();
            }
            if (e.KeyChar.ToString() == "'") e.Handled = true;
        }

        private void txtNumOsn_TextChanged(object sender, EventArgs e)
        {
            ControlSave();
        }
        #endregion

        /// <summary>
        /// ControlSave sets the buttons of the newly shown tab. Re-running the list selection
        /// handler reloads the selected row into that tab's edit area, since the code and sum
        /// controls may have changed meanwhile.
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

        #region Вкладка Раздел РАСХОДЫ

        #region КОМБОБОКСЫ левой части (БА В СВЯЗИ С ЛБО)

        /// <summary>
        /// Type-ahead for the section combo: the text before the caret plus the typed character is
        /// searched as a prefix, and a hit is selected with the completed part highlighted.
        /// Example: with items "0102" and "0104", typing "0" selects "0102". The character is
        /// always marked handled, so only listed values reach the box. Backspace passes through and
        /// Enter moves to the article combo.
        /// </summary>
        private void cmbNewRdPr_BA_KeyPress(object sender, KeyPressEventArgs e)
        {
            switch (e.KeyChar.ToString())
            {
                case "\b":
                    return;
                case "\r":
                    cmbNewCS_BA.Focus();
                    return;
            }
            string findString = cmbNewRdPr_BA.Text.Substring(0, cmbNewRdPr_BA.SelectionStart) + e.KeyChar;
            int foundIndex = cmbNewRdPr_BA.FindString(findString);
            if (foundIndex != -1)
            {
                cmbNewRdPr_BA.SelectedIndex = foundIndex;
                cmbNewRdPr_BA.SelectionStart = findString.Length;
                cmbNewRdPr_BA.SelectionLength = cmbNewRdPr_BA.Text.Length;
                // Application.DoEvents processes pending messages, such as the repaint for the new
                // selection, before the handler returns.
                Application.DoEvents();
            }
            e.Handled = true;            
        }

        private void cmbNewRdPr_BA_SelectedIndexChanged(object sender, EventArgs e)
        {
            ControlSave();
        }

        /// <summary>
        /// Same type-ahead for the target article. Enter moves to the expense kind combo.
        /// </summary>
        private void cmbNewCS_BA_KeyPress(object sender, KeyPressEventArgs e)
        {
            switch (e.KeyChar.ToString())
            {
                case "\b":
                    return;
                case "\r":
                    cmbNewVR_BA.Focus();
                    return;
            }
            string findString = cmbNewCS_BA.Text.Substring(0, cmbNewCS_BA.SelectionStart) + e.KeyChar;
            int foundIndex = cmbNewCS_BA.FindString(findString);
            if (foundIndex != -1)
            {
                cmbNewCS_BA.SelectedIndex = foundIndex;
                cmbNewCS_BA.SelectionStart = findString.Length;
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
        /// Same type-ahead for the expense kind. Enter moves to the first BA sum box.
        /// </summary>
        private void cmbNewVR_BA_KeyPress(object sender, KeyPressEventArgs e)
        {
            switch (e.KeyChar.ToString())
            {
                case "\b":
                    return;
                case "\r":
                    txtSummBA1.Focus();
                    return;
            }
            string findString = cmbNewVR_BA.Text.Substring(0, cmbNewVR_BA.SelectionStart) + e.KeyChar;
            int foundIndex = cmbNewVR_BA.FindString(findString);
            if (foundIndex != -1)
            {
                cmbNewVR_BA.SelectedIndex = foundIndex;
                cmbNewVR_BA.SelectionStart = findString.Length;
                cmbNewVR_BA.SelectionLength = cmbNewVR_BA.Text.Length;
                Application.DoEvents();
            }
            e.Handled = true;
        }

        private void cmbNewVR_BA_SelectedIndexChanged(object sender, EventArgs e)
        {
            ControlSave();
        }

        #endregion

        #region Суммы левой части

        /// <summary>
        /// Input passes through txtKeyPress with one decimal allowed. Enter moves to the next
        /// year's box.
        /// </summary>
        private void txtSummBA1_KeyPress(object sender, KeyPressEventArgs e)
        {
            txtKeyPress(txtSummBA1, e, 1);
            if (e.KeyChar == '\r')
            {
                txtSummBA2.Select();
            }
        }

        private void txtSummBA1_KeyDown(object sender, KeyEventArgs e)
        {
            txtKeyDown(txtSummBA1, e);
        }

        private void txtSummBA2_KeyPress(object sender, KeyPressEventArgs e)
        {
            txtKeyPress(txtSummBA2, e, 1);
            if (e.KeyChar == '\r')
            {
                txtSummBA3.Select();
            }
        }

        private void txtSummBA2_KeyDown(object sender, KeyEventArgs e)
        {
            txtKeyDown(txtSummBA2, e);
        }

        /// <summary>
        /// Enter moves focus to Add if it is enabled, otherwise to Update if that is enabled,
        /// otherwise focus stays.
        /// </summary>
        private void txtSummBA3_KeyPress(object sender, KeyPressEventArgs e)
        {
            txtKeyPress(txtSummBA3, e, 1);
            if (e.KeyChar == '\r')
            {
                if (btnAddBA.Enabled)
                    btnAddBA.Focus();
                else
                    if (btnRefreshBA.Enabled)
                        btnRefreshBA.Focus();
            }
        }

        private void txtSummBA3_KeyDown(object sender, KeyEventArgs e)
        {
            txtKeyDown(txtSummBA3, e);
        }

        #endregion
        #endregion

        #region Вкладка Раздел КОСГУ

        #region КОМБОБОКСЫ левой части (ЛБО)

        /// <summary>
        /// LBO copy of the section type-ahead. Enter moves to the LBO article combo.
        /// </summary>
        private void cmbNewRdPr_LBO_KeyPress(object sender, KeyPressEventArgs e)
        {
            switch (e.KeyChar.ToString())
            {
                case "\b":
                    return;
                case "\r":
                    cmbNewCS_LBO.Focus();
                    return;
            }
            string findString = cmbNewRdPr_LBO.Text.Substring(0, cmbNewRdPr_LBO.SelectionStart) + e.KeyChar;
            int foundIndex = cmbNewRdPr_LBO.FindString(findString);
            if (foundIndex != -1)
            {
                cmbNewRdPr_LBO.SelectedIndex = foundIndex;
                cmbNewRdPr_LBO.SelectionStart = findString.Length;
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
                    cmbNewVR_LBO.Focus();
                    return;
            }
            string findString = cmbNewCS_LBO.Text.Substring(0, cmbNewCS_LBO.SelectionStart) + e.KeyChar;
            int foundIndex = cmbNewCS_LBO.FindString(findString);
            if (foundIndex != -1)
            {
                cmbNewCS_LBO.SelectedIndex = foundIndex;
                cmbNewCS_LBO.SelectionStart = findString.Length;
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
                    cmbNewKOSGU_LBO.Focus();
                    return;
            }
            string findString = cmbNewVR_LBO.Text.Substring(0, cmbNewVR_LBO.SelectionStart) + e.KeyChar;
            int foundIndex = cmbNewVR_LBO.FindString(findString);
            if (foundIndex != -1)
            {
                cmbNewVR_LBO.SelectedIndex = foundIndex;
                cmbNewVR_LBO.SelectionStart = findString.Length;
                cmbNewVR_LBO.SelectionLength = cmbNewVR_LBO.Text.Length;
                Application.DoEvents();
            }
            e.Handled = true;
        }

        /// <summary>
        /// Type-ahead for KOSGU, which exists only on the LBO tab. Enter moves to the first LBO sum
        /// box.
        /// </summary>
        private void cmbNewKOSGU_LBO_KeyPress(object sender, KeyPressEventArgs e)
        {
            switch (e.KeyChar.ToString())
            {
                case "\b":
                    return;
                case "\r":
                    txtSummLBO1.Focus();
                    return;
            }
            string findString = cmbNewKOSGU_LBO.Text.Substring(0, cmbNewKOSGU_LBO.SelectionStart) + e.KeyChar;
            int foundIndex = cmbNewKOSGU_LBO.FindString(findString);
            if (foundIndex != -1)
            {
                cmbNewKOSGU_LBO.SelectedIndex = foundIndex;
                cmbNewKOSGU_LBO.SelectionStart = findString.Length;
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

        #endregion

        #region Суммы левой части

        /// <summary>
        /// LBO sums follow the same key rules as BA sums, with one decimal allowed.
        /// </summary>
        private void txtSummLBO1_KeyPress(object sender, KeyPressEventArgs e)
        {
            txtKeyPress(txtSummLBO1, e, 1);
            if (e.KeyChar == '\r')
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
            txtKeyPress(txtSummLBO2, e, 1);
            if (e.KeyChar == '\r')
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
            txtKeyPress(txtSummLBO3, e, 1);
            if (e.KeyChar == '\r')
            {
                btnAddLBO.Select();
            }
        }

        private void txtSummLBO3_KeyDown(object sender, KeyEventArgs e)
        {
            txtKeyDown(txtSummLBO3, e);
        }

        #endregion

        /// <summary>
        /// Shared KeyUp handler for all three BA sum boxes, as wired in InitializeComponent, so the
        /// button states follow every keystroke.
        /// </summary>
        private void txtSummBA1_KeyUp(object sender, KeyEventArgs e)
        {
            ControlSave();
        }

        /// <summary>
        /// Shared KeyUp handler for all three LBO sum boxes.
        /// </summary>
        private void txtSummLBO1_KeyUp(object sender, KeyEventArgs e)
        {
            ControlSave();
        }
        #endregion

        /// <summary>
        /// Switches between reference mode, with one combined code from cmbBK_BA, and new-code
        /// mode, with separate combos. The inactive side is cleared so that FillStringBA and
        /// FindAddedEl_BA read only the active one.
        /// </summary>
        private void checkNewBK_BA_CheckedChanged(object sender, EventArgs e)
        {
            if (checkNewBK_BA.Checked)
            {
                // If an entry was selected, clearing it fires cmbBK_BA_SelectedIndexChanged, which
                // empties the sum boxes.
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
                cmbNewRdPr_BA.SelectedIndex = -1;
                cmbNewCS_BA.SelectedIndex = -1;
                cmbNewVR_BA.SelectedIndex = -1;
            }
            ControlSave();
        }

        /// <summary>
        /// LBO counterpart of checkNewBK_BA_CheckedChanged, with the KOSGU combo included.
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
        /// Picking another reference code empties the sums so fresh amounts are entered. The list
        /// selection handler writes the row's sums back after selecting its code.
        /// </summary>
        private void cmbBK_BA_SelectedIndexChanged(object sender, EventArgs e)
        {
            txtSummBA1.Text = "";
            txtSummBA2.Text = "";
            txtSummBA3.Text = "";
            ControlSave();
        }

        /// <summary>
        /// Type-ahead for the reference combo, working like the new-code combos. Enter moves to the
        /// first BA sum box.
        /// </summary>
        private void cmbBK_BA_KeyPress(object sender, KeyPressEventArgs e)
        {
            switch (e.KeyChar.ToString())
            {
                case "\b":
                    return;
                case "\r":
                    txtSummBA1.Focus();
                    return;
            }
            string findString = cmbBK_BA.Text.Substring(0, cmbBK_BA.SelectionStart) + e.KeyChar;
            int foundIndex = cmbBK_BA.FindString(findString);
            if (foundIndex != -1)
            {
                cmbBK_BA.SelectedIndex = foundIndex;
                cmbBK_BA.SelectionStart = findString.Length;
                cmbBK_BA.SelectionLength = cmbBK_BA.Text.Length;
                Application.DoEvents();
            }
            e.Handled = true;
        }

        private void cmbBK_LBO_SelectedIndexChanged(object sender, EventArgs e)
        {
            txtSummLBO1.Text = "";
            txtSummLBO2.Text = "";
            txtSummLBO3.Text = "";
            ControlSave();
        }

        /// <summary>
        /// Type-ahead as for cmbBK_BA; Enter moves focus to txtSummBA1.
        /// </summary>
        private void cmbBK_LBO_KeyPress(object sender, KeyPressEventArgs e)
        {
            switch (e.KeyChar.ToString())
            {
                case "\b":
                    return;
                case "\r":
                    txtSummBA1.Focus();
                    return;
            }
            string findString = cmbBK_LBO.Text.Substring(0, cmbBK_LBO.SelectionStart) + e.KeyChar;
            int foundIndex = cmbBK_LBO.FindString(findString);
            if (foundIndex != -1)
            {
                cmbBK_LBO.SelectedIndex = foundIndex;
                cmbBK_LBO.SelectionStart = findString.Length;
                cmbBK_LBO.SelectionLength = cmbBK_LBO.Text.Length;
                Application.DoEvents();
            }
            e.Handled = true;
        }

        #region Проверка введенных данных перед закрытием
        /// <summary>
        /// Offers saving only when ControlSave says the form is savable and ControlSameData finds a
        /// difference. Cancel keeps the form open, Yes saves through btnSave_Click, and No closes
        /// without saving. Except after Cancel, RecordLock(0) is then called on CurrentSpravka and
        /// the static flags are reset, since ClassControls outlives the form.
        /// </summary>
        private void Frm_CreateSpravka_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (ControlSave())
            {
                if (!ControlSameData())
                {
                    switch (MessageBox.Show("Сохранить изменения?", "Внимание", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Information))
                    {
                        case DialogResult.Cancel:
                            e.Cancel = true;
                            return;
                        case DialogResult.Yes:
                            btnSave_Click(sender, e);
                            break;
                    }
                }
            }
            Spravka_9.CurrentSpravka.RecordLock(0);
            ClassControls.SetDefault();
        }
        #endregion

        /// <summary>
        /// Запрещаем переходить по вкладкам во время "расчета"(старого расчета) справки
        /// </summary>
        private void tabControl_Selecting(object sender, TabControlCancelEventArgs e)
        {
            // While MakeR or MakeIST is set, moving to tab 0 is cancelled unless EnBA is set and
            // MakeIST is not, and tab 1 likewise depends on EnLBO. With both flags false, any tab
            // may be chosen. Example: with rows present (MakeR true) and EnBA false, tab 0 is
            // refused.
            if (ClassControls.MakeR || ClassControls.MakeIST)
            {
                if (e.TabPageIndex == 0)
                    e.Cancel = !ClassControls.EnBA || ClassControls.MakeIST;
                if (e.TabPageIndex == 1)
                    e.Cancel = !ClassControls.EnLBO || ClassControls.MakeIST;
                if (e.TabPageIndex == 2)
                    e.Cancel = !ClassControls.EnIST || ClassControls.MakeR;
            }
        }

        /// <summary>
        /// Control fields created and laid out by InitializeComponent, which also wires their event
        /// handlers to the methods above.
        /// </summary>
        System.Windows.Forms.GroupBox groupHead;
        System.Windows.Forms.GroupBox groupBox4;
        System.Windows.Forms.Button btnQuit;
        System.Windows.Forms.Button btnSave;
        System.Windows.Forms.Label labelSost;
        System.Windows.Forms.GroupBox grpBoxItogBA;
        System.Windows.Forms.TextBox txtSummBA3_itogo;
        System.Windows.Forms.TextBox txtSummBA2_itogo;
        System.Windows.Forms.TextBox txtSummBA1_itogo;
        System.Windows.Forms.GroupBox grpBoxItogLBO;
        System.Windows.Forms.TextBox txtSummLBO3_itogo;
        System.Windows.Forms.TextBox txtSummLBO2_itogo;
        System.Windows.Forms.TextBox txtSummLBO1_itogo;
        System.Windows.Forms.TextBox txtOsn;
        System.Windows.Forms.TextBox txtNumOsn;
        System.Windows.Forms.Label label12;
        System.Windows.Forms.DateTimePicker dtOsn;
        System.Windows.Forms.Label label11;
        System.Windows.Forms.Label label10;
        System.Windows.Forms.Panel PanelHead;
        System.Windows.Forms.Label label13;
        System.Windows.Forms.Button btnVidIzm;
        System.Windows.Forms.TextBox txtVidIzm;
        System.Windows.Forms.Button btnDep;
        System.Windows.Forms.TextBox txtDep;
        System.Windows.Forms.Label label4;
        System.Windows.Forms.Label label3;
        System.Windows.Forms.GroupBox grpBoxExecutor;
        System.Windows.Forms.Label lblExecutor;
        System.Windows.Forms.GroupBox grpBoxStatus;
        System.Windows.Forms.Label lblStatus;
        System.Windows.Forms.ComboBox cmbYear;
        System.Windows.Forms.Label label2;
        System.Windows.Forms.DateTimePicker dtCreate;
        System.Windows.Forms.Label label1;
        System.Windows.Forms.TabPage tabPage2;
        System.Windows.Forms.ListView listViewLBO;
        System.Windows.Forms.ColumnHeader columnHeader1;
        System.Windows.Forms.ColumnHeader columnHeader2;
        System.Windows.Forms.ColumnHeader columnHeader3;
        System.Windows.Forms.ColumnHeader columnHeader4;
        System.Windows.Forms.ColumnHeader columnHeader5;
        System.Windows.Forms.ColumnHeader columnHeader6;
        System.Windows.Forms.ColumnHeader columnHeader7;
        System.Windows.Forms.GroupBox gbLBO;
        System.Windows.Forms.GroupBox grpBoxSumm3_LBO;
        System.Windows.Forms.TextBox txtSummLBO3;
        System.Windows.Forms.GroupBox grpBoxSumm2_LBO;
        System.Windows.Forms.TextBox txtSummLBO2;
        System.Windows.Forms.GroupBox grpBoxSumm1_LBO;
        System.Windows.Forms.TextBox txtSummLBO1;
        System.Windows.Forms.GroupBox groupBox12;
        System.Windows.Forms.Button btnDeleteLBO;
        System.Windows.Forms.Button btnRefreshLBO;
        System.Windows.Forms.Button btnAddLBO;
        System.Windows.Forms.GroupBox groupBox13;
        System.Windows.Forms.ComboBox cmbNewKOSGU_LBO;
        System.Windows.Forms.Label label16;
        System.Windows.Forms.ComboBox cmbNewRdPr_LBO;
        System.Windows.Forms.ComboBox cmbNewVR_LBO;
        System.Windows.Forms.ComboBox cmbNewCS_LBO;
        System.Windows.Forms.Label label18;
        System.Windows.Forms.Label label19;
        System.Windows.Forms.Label label20;
        System.Windows.Forms.Label label21;
        System.Windows.Forms.CheckBox checkNewBK_LBO;
        System.Windows.Forms.ComboBox cmbBK_LBO;
        System.Windows.Forms.TabPage tabPage1;
        System.Windows.Forms.ListView listViewBA;
        System.Windows.Forms.ColumnHeader CODE_RAZDEL;
        System.Windows.Forms.ColumnHeader CODE_STATIA;
        System.Windows.Forms.ColumnHeader CODE_VID;
        System.Windows.Forms.ColumnHeader CODE_KOSGU;
        System.Windows.Forms.ColumnHeader SUM_YEAR_BA1;
        System.Windows.Forms.ColumnHeader SUM_YEAR_BA2;
        System.Windows.Forms.ColumnHeader SUM_YEAR_BA3;
        System.Windows.Forms.GroupBox gbBA;
        System.Windows.Forms.GroupBox grpBoxSumm3_BA;
        System.Windows.Forms.TextBox txtSummBA3;
        System.Windows.Forms.GroupBox grpBoxSumm2_BA;
        System.Windows.Forms.TextBox txtSummBA2;
        System.Windows.Forms.GroupBox grpBoxSumm1_BA;
        System.Windows.Forms.TextBox txtSummBA1;
        System.Windows.Forms.GroupBox grpBoxExecRows;
        System.Windows.Forms.Button btnDeleteBA;
        System.Windows.Forms.Button btnRefreshBA;
        System.Windows.Forms.Button btnAddBA;
        System.Windows.Forms.GroupBox groupCSVRKOSGU;
        System.Windows.Forms.Label label14;
        System.Windows.Forms.ComboBox cmbNewRdPr_BA;
        System.Windows.Forms.ComboBox cmbNewVR_BA;
        System.Windows.Forms.ComboBox cmbNewCS_BA;
        System.Windows.Forms.Label label9;
        System.Windows.Forms.Label label7;
        System.Windows.Forms.Label label6;
        System.Windows.Forms.CheckBox checkNewBK_BA;
        System.Windows.Forms.ComboBox cmbBK_BA;
        System.Windows.Forms.TabControl tabControl;
    }
}
