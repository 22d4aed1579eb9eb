/*
 * Keeps the three editable row lists of the form (BA, LBO and IST) in step with the data objects
 * stored in each ListViewItem's Tag. Selecting a row loads its codes either into a catalogue combo
 * or into separate new-code combos, and loads its three yearly sums into text boxes. The add,
 * refresh and delete buttons read those inputs back, change the list, keep it sorted, reselect a
 * row, and call CalcItogo and ControlSave. When ClassControls.BaWithLbo is set, each LBO change is
 * followed by AddRef_R_BA. That method rebuilds the BA list's gray "LBO" rows as per-(razdel,
 * statia, vid) totals of the LBO list and keeps the BA rows whose CODE_KOSGU is null. FindDataR
 * gives the index of the row to update, delete or reselect in both R lists.
 */
using System.Linq;

namespace RR
{
    public partial class Frm_CreateSpravka_5 : System.Windows.Forms.Form
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Set true by the matching SelectedIndexChanged handler when the selected row's codes
        /// cannot all be found in the new-code combos, and reset to false on each single selection;
        /// the LBO and IST flags follow the same rule for their own lists.
        /// </summary>
        private bool flgOnlyDelBA = false;
        private bool flgOnlyDelLBO = false;
        private bool flgOnlyDelIST = false;
        private bool flgLoading = false;

        private System.Collections.Generic.List<Class_Spravka_Data_R> _tmpListBA = null;
        private System.Collections.Generic.List<Class_Spravka_Data_R> _tmpListLBO = null;
        private System.Collections.Generic.List<Class_Spravka_Data_IST> _tmpListIST = null;

        public Frm_CreateSpravka_5()
        {
            InitializeComponent();
        }
        // =================================================================================
        private void AddRef_R_BA(Class_Spravka_Data_R _data)
        {
            // Rebuilds the BA list from two sources: the BA rows' own data objects whose
            // CODE_KOSGU is null, and one aggregated row per (CODE_RAZDEL, CODE_STATIA, CODE_VID)
            // group of the LBO list. Rows with any non-null CODE_KOSGU, including the previous
            // aggregates, are dropped and regenerated, so repeated calls do not double-count. The
            // tags are copied out first because listViewBA is cleared before it is refilled.
            System.Collections.Generic.List<Class_Spravka_Data_R> L2 = new System.Collections.Generic.List<Class_Spravka_Data_R>();
            foreach (System.Windows.Forms.ListViewItem lvi in listViewBA.Items)
            {
                L2.Add((Class_Spravka_Data_R)lvi.Tag);
            }
            // --------------------------
            System.Collections.Generic.List<Class_Spravka_Data_R> L1 = (
              from ActList in L2
              where ActList.CODE_KOSGU == null
              select ActList).ToList<Class_Spravka_Data_R>();

            // --------------------------
            System.Collections.Generic.List<Class_Spravka_Data_R> L3 = new System.Collections.Generic.List<Class_Spravka_Data_R>();
            // Every LBO row is read whatever its CODE_KOSGU, so all KOSGU codes under one
            // razdel/statia/vid collapse into a single total; a group exists only if at least one
            // LBO row has those codes.
            foreach (System.Windows.Forms.ListViewItem lvi in listViewLBO.Items)
            {
                L3.Add((Class_Spravka_Data_R)lvi.Tag);
            }
            // ============================================
            // ============================================
            System.Collections.Generic.IEnumerable<Class_Spravka_Data_R> L5 = (
                        from c in L3
                        group c by new
                        {
                            c.CODE_RAZDEL,
                            c.CODE_STATIA,
                            c.CODE_VID
                        }
                         into g
                        select new Class_Spravka_Data_R
                        {
                            // Worked example: LBO rows with codes 01/02/03, KOSGU 221 and 226 and
                            // SUM_YEAR1 of 100.0 and 50.0 become one row with CODE_KOSGU "LBO" and
                            // SUM_YEAR1 150.0. IDs are zero, COMMENT is empty, and CODE_GLAVA
                            // comes from FStart.GGlava._Code_Glava rather than from the source
                            // rows.
                            ID_ROW = 0,
                            ID_SPRAVKA = 0,
                            COMMENT = "",
                            CODE_GLAVA = FStart.GGlava._Code_Glava,
                            CODE_RAZDEL = g.Key.CODE_RAZDEL,
                            CODE_STATIA = g.Key.CODE_STATIA,
                            CODE_VID = g.Key.CODE_VID,
                            CODE_KOSGU = "LBO",
                            SUM_YEAR1 = g.Sum(c => c.SUM_YEAR1),
                            SUM_YEAR2 = g.Sum(c => c.SUM_YEAR2),
                            SUM_YEAR3 = g.Sum(c => c.SUM_YEAR3),
                        });
            // ============================================
            // ============================================

            System.Collections.Generic.List<Class_Spravka_Data_R> L4 = (
                from c in (L5.ToList<Class_Spravka_Data_R>().Concat(L1))
                orderby c.CODE_RAZDEL, c.CODE_STATIA, c.CODE_VID
                select c).ToList<Class_Spravka_Data_R>();
            // ============================================
            listViewBA.Items.Clear();
            // The combined rows are sorted by razdel, statia and vid; OrderBy is stable, so an
            // aggregated row comes before a kept BA row with the same three codes, because the
            // aggregates come first in the Concat.
            foreach (Class_Spravka_Data_R drBA in  L4)
            {
                // --
                System.Windows.Forms.ListViewItem lvi = new System.Windows.Forms.ListViewItem();
                lvi.Tag = drBA;
                lvi.SubItems[0].Text = drBA.CODE_RAZDEL;
                lvi.SubItems.Add(drBA.CODE_STATIA);
                lvi.SubItems.Add(drBA.CODE_VID);
                lvi.SubItems.Add(drBA.CODE_KOSGU);
                // Aggregated rows get the gray text color as background; btnDeleteBA_Click will
                // not delete them, since they are regenerated from the LBO list.
                if (drBA.CODE_KOSGU == "LBO")
                    lvi.BackColor = System.Drawing.SystemColors.GrayText;
                else
                    lvi.BackColor = System.Drawing.Color.White;
                // Sums show one decimal place with the current culture's group separator, e.g.
                // 1234.56 becomes 1,234.6 under comma grouping; the same format is used in every
                // list and sum box here.
                lvi.SubItems.Add(drBA.SUM_YEAR1.ToString("#,##0.0"));
                lvi.SubItems.Add(drBA.SUM_YEAR2.ToString("#,##0.0"));
                lvi.SubItems.Add(drBA.SUM_YEAR3.ToString("#,##0.0"));
                // --
                listViewBA.Items.Add(lvi);
            }
            // -----------------------
            int index = FindDataR(ref listViewBA, _data);
            // The callers pass the LBO row just added, refreshed or deleted; if FindDataR matches
            // it to a BA row, that row is reselected, otherwise nothing is selected after the
            // rebuild.
            if (index != -1) listViewBA.Items[index].Selected = true;
            // -----------------------
            if (listViewBA.Items.Count == 0)
            {
                // An empty BA list leaves no row to drive the inputs, so the catalogue combo and
                // the three sum boxes are cleared by hand.
                cmbBK_BA.SelectedIndex = -1;
                txtSummBA1.Text = "";
                txtSummBA2.Text = "";
                txtSummBA3.Text = "";
            }
            // -----------------------
            CalcItogo();
        }
        // -----------------------
        private void Add_R(ref System.Windows.Forms.ListView lv, Class_Spravka_Data_R _data)
        {
            // Appends one row with seven columns (razdel, statia, vid, KOSGU, three sums) and
            // re-sorts the whole list; unlike AddRef_R_BA it sets no background color. The final
            // step indexes the list with FindDataR's result, so the caller must pass data that
            // FindDataR can locate after the sort.
            System.Windows.Forms.ListViewItem lvi = new System.Windows.Forms.ListViewItem();
            // ---------
            lvi.Tag = _data;
            lvi.SubItems[0].Text = _data.CODE_RAZDEL;
            lvi.SubItems.Add(_data.CODE_STATIA);
            lvi.SubItems.Add(_data.CODE_VID);
            lvi.SubItems.Add(_data.CODE_KOSGU);
            lvi.SubItems.Add(_data.SUM_YEAR1.ToString("#,##0.0"));
            lvi.SubItems.Add(_data.SUM_YEAR2.ToString("#,##0.0"));
            lvi.SubItems.Add(_data.SUM_YEAR3.ToString("#,##0.0"));
            // ---------
            lv.Items.Add(lvi);
            // ------------------
            System.Collections.Generic.List<System.Windows.Forms.ListViewItem> LLL = new System.Collections.Generic.List<System.Windows.Forms.ListViewItem>();
            // --
            LLL = (
                     from System.Windows.Forms.ListViewItem srt in lv.Items.Cast<System.Windows.Forms.ListViewItem>().OrderBy(srt => srt.Text).ThenBy(srt => srt.SubItems[1].Text).ThenBy(srt => srt.SubItems[2].Text).ThenBy(srt => srt.SubItems[3].Text)
                     select srt).ToList <System.Windows.Forms.ListViewItem>();
            // The ordering compares the text of the first four columns as strings, so "10" sorts
            // before "9". The same item objects are re-added after Clear, which keeps their Tags,
            // and the new row is then selected by FindDataR's index.
            lv.Items.Clear();
            foreach (System.Windows.Forms.ListViewItem llvi in LLL)
            {
                lv.Items.Add(llvi);
            }
            // ------------------
            lv.Items[FindDataR(ref lv, _data)].Selected = true;
            CalcItogo();
        }
        // -----------------------
        private void Refresh_R(ref System.Windows.Forms.TextBox txt1, ref System.Windows.Forms.TextBox txt2, ref System.Windows.Forms.TextBox txt3, ref System.Windows.Forms.ListView lv, Class_Spravka_Data_R _data)
        {
            // Replaces the matched row's data with a new object. The new object keeps the codes
            // and COMMENT of the existing tag and takes the three sums from the given text boxes
            // through StrToDec; the codes in _data are used only to find the row. If FindDataR
            // returns -1, nothing changes and CalcItogo is not called.
            System.Windows.Forms.ListViewItem lvi = new System.Windows.Forms.ListViewItem();
            int i = FindDataR(ref lv, _data);
            // ---------
            if (i != -1)
            {
                Class_Spravka_Data_R d = new Class_Spravka_Data_R();
                // --------------
                d.CODE_GLAVA = ((Class_Spravka_Data_R)lv.Items[i].Tag).CODE_GLAVA;
                d.CODE_KOSGU = ((Class_Spravka_Data_R)lv.Items[i].Tag).CODE_KOSGU;
                d.CODE_RAZDEL = ((Class_Spravka_Data_R)lv.Items[i].Tag).CODE_RAZDEL;
                d.CODE_STATIA = ((Class_Spravka_Data_R)lv.Items[i].Tag).CODE_STATIA;
                d.CODE_VID = ((Class_Spravka_Data_R)lv.Items[i].Tag).CODE_VID;
                d.COMMENT = ((Class_Spravka_Data_R)lv.Items[i].Tag).COMMENT;
                d.SUM_YEAR1 = StrToDec(txt1.Text);
                d.SUM_YEAR2 = StrToDec(txt2.Text);
                d.SUM_YEAR3 = StrToDec(txt3.Text);
                // ---------
                lv.Items[i].Tag = d;
                // Only the sum columns 4 to 6 are rewritten, since the code columns already match
                // the copied codes.
                lv.Items[i].SubItems[4].Text = d.SUM_YEAR1.ToString("#,##0.0");
                lv.Items[i].SubItems[5].Text = d.SUM_YEAR2.ToString("#,##0.0");
                lv.Items[i].SubItems[6].Text = d.SUM_YEAR3.ToString("#,##0.0");
                lv.Items[i].Selected = true;
                CalcItogo();
            }
        }
        // -----------------------
        private void Delete_R(ref System.Windows.Forms.ListView lv, Class_Spravka_Data_R _data)
        {
            // Removes the row matched by FindDataR, recomputes totals, then selects the previous
            // row, or the new first row when the first was removed; e.g. deleting index 2 of 4
            // selects index 1, and deleting index 0 selects the row that was index 1.
            int i = FindDataR(ref lv, _data);
            if (i != -1)
            {
                lv.Items[i].Remove();
                CalcItogo();
                // -------------
                if (lv.Items.Count > 0)
                {
                    if (i - 1 >= 0)
                        lv.Items[i - 1].Selected = true;
                    else
                        lv.Items[0].Selected = true;
                }
                else
                {
                    // With the list now empty, the sum boxes of the active tab are cleared: tab 0
                    // is taken as BA and any other tab as LBO, so the right boxes are cleared only
                    // when Delete_R works on the list of the visible tab.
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
        // -----------------------
        private void listViewBA_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Loads the single selected BA row into the editing controls. Its codes are first
            // looked up in cmbBK_BA as "razdel statia vid" joined by single spaces; a hit switches
            // to catalogue mode, otherwise the codes are matched part by part in the new-code
            // combos. Zero or several selected rows reset the controls to an empty, editable state
            // without clearing cmbBK_BA's selection.
            if (listViewBA.SelectedItems.Count == 1)
            {
                flgOnlyDelBA = false;
                int i1 = cmbBK_BA.FindStringExact(((Class_Spravka_Data_R)listViewBA.SelectedItems[0].Tag).CODE_RAZDEL + " " + ((Class_Spravka_Data_R)listViewBA.SelectedItems[0].Tag).CODE_STATIA + " " + ((Class_Spravka_Data_R)listViewBA.SelectedItems[0].Tag).CODE_VID);
                // --
                if (i1 != -1)
                {
                    checkNewBK_BA.Checked = false;
                    cmbBK_BA.Enabled = true;
                    cmbBK_BA.SelectedIndex = i1;
                    cmbNewRdPr_BA.Enabled = false;
                    cmbNewCS_BA.Enabled = false;
                    cmbNewVR_BA.Enabled = false;
                    cmbNewRdPr_BA.SelectedIndex = -1;
                    cmbNewCS_BA.SelectedIndex = -1;
                    cmbNewVR_BA.SelectedIndex = -1;

                }
                else
                {
                    // An aggregated "LBO" row whose codes are not in the catalogue is not put into
                    // new-code mode. The checkbox is cleared and its CheckedChanged handler is
                    // called directly, because setting Checked to the value it already has raises
                    // no event.
                    if (((Class_Spravka_Data_R)listViewBA.SelectedItems[0].Tag).CODE_KOSGU == "LBO")
                    {
                        cmbBK_BA.Enabled = true;
                        cmbBK_BA.SelectedIndex = -1;
                        checkNewBK_BA.Checked = false;
                        checkNewBK_BA_CheckedChanged(sender, e);
                    }
                    else
                    {
                        // Each code part is looked up on its own, and any miss turns flg off so
                        // the row ends up locked below.
                        bool flg = true;
                        checkNewBK_BA.Checked = true;
                        cmbBK_BA.SelectedIndex = -1;
                        cmbBK_BA.Enabled = false;
                        i1 = cmbNewRdPr_BA.FindStringExact(((Class_Spravka_Data_R)listViewBA.SelectedItems[0].Tag).CODE_RAZDEL);
                        if (i1 != -1) cmbNewRdPr_BA.SelectedIndex = i1; else flg = false;
                        i1 = cmbNewCS_BA.FindStringExact(((Class_Spravka_Data_R)listViewBA.SelectedItems[0].Tag).CODE_STATIA);
                        if (i1 != -1) cmbNewCS_BA.SelectedIndex = i1; else flg = false;
                        i1 = cmbNewVR_BA.FindStringExact(((Class_Spravka_Data_R)listViewBA.SelectedItems[0].Tag).CODE_VID);
                        // The vid lookup also requires flg, so after a razdel or statia miss, vid
                        // is left unselected even if it exists in its combo.
                        if (flg && i1 != -1) cmbNewVR_BA.SelectedIndex = i1; else flg = false;
                        // -----------------
                        if (flg == false)
                        {
                            // When any part is missing, all code controls are locked and show
                            // placeholder text, and flgOnlyDelBA is set for this row.
                            checkNewBK_BA.Enabled = false;
                            cmbNewRdPr_BA.Text = "не определен";
                            cmbNewRdPr_BA.Enabled = false;
                            cmbNewCS_BA.Text = "не определен";
                            cmbNewCS_BA.Enabled = false;
                            cmbNewVR_BA.Text = "не определен";
                            cmbNewVR_BA.Enabled = false;
                            // ----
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
                }
                // The sum boxes are filled in every single-selection case, including the locked
                // one.
                txtSummBA1.Text = ((Class_Spravka_Data_R)listViewBA.SelectedItems[0].Tag).SUM_YEAR1.ToString("#,##0.0");
                txtSummBA2.Text = ((Class_Spravka_Data_R)listViewBA.SelectedItems[0].Tag).SUM_YEAR2.ToString("#,##0.0");
                txtSummBA3.Text = ((Class_Spravka_Data_R)listViewBA.SelectedItems[0].Tag).SUM_YEAR3.ToString("#,##0.0");
            }
            else
            {
                cmbBK_BA.Enabled = true;
                checkNewBK_BA.Enabled = true;
                checkNewBK_BA.Checked = false;
                cmbNewRdPr_BA.Enabled = true;
                cmbNewRdPr_BA.Text = "";
                cmbNewCS_BA.Enabled = true;
                cmbNewCS_BA.Text = "";
                cmbNewVR_BA.Enabled = true;
                cmbNewVR_BA.Text = "";
            }
            // ControlSave runs after every selection change, whichever branch was taken.
            ControlSave();
        }
        // -----------------------
        private void btnAddBA_Click(object sender, System.EventArgs e)
        {
            // FillStringBA builds the row from the BA inputs; Add_R inserts it in sorted position
            // and selects it.
            Class_Spravka_Data_R d = this.FillStringBA();
            this.Add_R(ref listViewBA, d);
            ControlSave();
        }
        // -----------------------
        private void btnRefreshBA_Click(object sender, System.EventArgs e)
        {
            Class_Spravka_Data_R d = this.FillStringBA();
            this.Refresh_R(ref txtSummBA1, ref txtSummBA2, ref txtSummBA3, ref listViewBA, d);
            ControlSave();
        }

        /// <summary>
        /// Only a single selected row is handled. Rows with CODE_KOSGU "LBO" are skipped because
        /// AddRef_R_BA regenerates them from the LBO list, but ControlSave still runs in that case.
        /// </summary>
        private void btnDeleteBA_Click(object sender, System.EventArgs e)
        {
            if (listViewBA.SelectedItems.Count == 1)
            {
                Class_Spravka_Data_R d = (Class_Spravka_Data_R)listViewBA.SelectedItems[0].Tag;
                if (d.CODE_KOSGU != "LBO") { this.Delete_R(ref listViewBA, d); }
                ControlSave();
            }
        }
        // ------------------------
        // ------------------------
        // ------------------------
        private void listViewLBO_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Follows the same flow as the BA handler, but with four code parts, KOSGU included,
            // joined by spaces for the cmbBK_LBO lookup, and with no special branch for "LBO"
            // rows.
            if (listViewLBO.SelectedItems.Count == 1)
            {
                flgOnlyDelLBO = false;
                int i1 = cmbBK_LBO.FindStringExact(((Class_Spravka_Data_R)listViewLBO.SelectedItems[0].Tag).CODE_RAZDEL + " " + ((Class_Spravka_Data_R)listViewLBO.SelectedItems[0].Tag).CODE_STATIA + " " + ((Class_Spravka_Data_R)listViewLBO.SelectedItems[0].Tag).CODE_VID + " " + ((Class_Spravka_Data_R)listViewLBO.SelectedItems[0].Tag).CODE_KOSGU);
                // --
                if (i1 != -1)
                {
                    checkNewBK_LBO.Checked = false;
                    cmbBK_LBO.Enabled = true;
                    cmbBK_LBO.SelectedIndex = i1;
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
                    i1 = cmbNewRdPr_LBO.FindStringExact(((Class_Spravka_Data_R)listViewLBO.SelectedItems[0].Tag).CODE_RAZDEL);
                    if (i1 != -1) cmbNewRdPr_LBO.SelectedIndex = i1; else flg = false;
                    i1 = cmbNewCS_LBO.FindStringExact(((Class_Spravka_Data_R)listViewLBO.SelectedItems[0].Tag).CODE_STATIA);
                    if (i1 != -1) cmbNewCS_LBO.SelectedIndex = i1; else flg = false;
                    i1 = cmbNewVR_LBO.FindStringExact(((Class_Spravka_Data_R)listViewLBO.SelectedItems[0].Tag).CODE_VID);
                    // From vid on, each lookup also requires all earlier parts to have matched, so
                    // an early miss leaves the later combos unselected before the placeholder text
                    // is written into them.
                    if (flg && i1 != -1) cmbNewVR_LBO.SelectedIndex = i1; else flg = false;
                    i1 = cmbNewKOSGU_LBO.FindStringExact(((Class_Spravka_Data_R)listViewLBO.SelectedItems[0].Tag).CODE_KOSGU);
                    if (flg && i1 != -1) cmbNewKOSGU_LBO.SelectedIndex = i1; else flg = false;
                    // -----------------
                    if (flg == false)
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
        // -----------------------
        private void btnAddLBO_Click(object sender, System.EventArgs e)
        {
            // Both branches add the row to the LBO list first. With ClassControls.BaWithLbo set,
            // AddRef_R_BA then rebuilds the BA aggregates; it must run after Add_R because it
            // reads the current LBO items.
            Class_Spravka_Data_R d = this.FillStringLBO();
            if (ClassControls.BaWithLbo)
            {
                this.Add_R(ref listViewLBO, d);
                AddRef_R_BA(d);
            }
            else
            {
                this.Add_R(ref listViewLBO, d);
            }
            ControlSave();
        }
        // -----------------------
        private void btnRefreshLBO_Click(object sender, System.EventArgs e)
        {
            // Refresh_R updates the LBO row matched by the codes read from the inputs; the BA
            // rebuild follows it for the same reason as in btnAddLBO_Click.
            Class_Spravka_Data_R d = this.FillStringLBO();
            if (ClassControls.BaWithLbo)
            {
                this.Refresh_R(ref txtSummLBO1, ref txtSummLBO2, ref txtSummLBO3, ref listViewLBO, d);
                AddRef_R_BA(d);
            }
            else
            {
                this.Refresh_R(ref txtSummLBO1, ref txtSummLBO2, ref txtSummLBO3, ref listViewLBO, d);
            }
            ControlSave();
        }

        /// <summary>
        /// The BA rebuild runs after Delete_R so the removed row's amounts leave its group total;
        /// if no LBO row is left in that group, its aggregated BA row disappears.
        /// </summary>
        private void btnDeleteLBO_Click(object sender, System.EventArgs e)
        {
            if (listViewLBO.SelectedItems.Count == 1)
            {
                Class_Spravka_Data_R d = (Class_Spravka_Data_R)listViewLBO.SelectedItems[0].Tag;
                if (ClassControls.BaWithLbo)
                {
                    this.Delete_R(ref listViewLBO, d);
                    AddRef_R_BA(d);
                }
                else
                {
                    this.Delete_R(ref listViewLBO, d);
                }
                ControlSave();
            }
        }
        // -----------------------
        // -----------------------
        // -----------------------
        private void listViewIST_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Loads the selected IST row: CODE_IST is looked up in cmbIST, and when it is missing,
            // the combo is locked with placeholder text and flgOnlyDelIST is set. Unlike the BA
            // and LBO handlers, nothing is reset when zero or several rows are selected.
            if (listViewIST.SelectedItems.Count == 1)
            {
                flgOnlyDelIST = false;
                int i1 = cmbIST.FindStringExact(((Class_Spravka_Data_IST)listViewIST.SelectedItems[0].Tag).CODE_IST);
                // --
                if (i1 != -1)
                {
                    cmbIST.Enabled = true;
                    cmbIST.SelectedIndex = i1;
                }
                else
                {
                    cmbIST.Text = "не определен";
                    cmbIST.Enabled = false;
                    // ----
                    flgOnlyDelIST = true;
                }
                txtSummIST1.Text = ((Class_Spravka_Data_IST)listViewIST.SelectedItems[0].Tag).SUM_YEAR1.ToString("#,##0.0");
                txtSummIST2.Text = ((Class_Spravka_Data_IST)listViewIST.SelectedItems[0].Tag).SUM_YEAR2.ToString("#,##0.0");
                txtSummIST3.Text = ((Class_Spravka_Data_IST)listViewIST.SelectedItems[0].Tag).SUM_YEAR3.ToString("#,##0.0");
            }
            ControlSave();
        }
        // -----------------------
        private void btnAddIST_Click(object sender, System.EventArgs e)
        {
            // Builds a four-column row (CODE_IST and three sums), appends it, and re-sorts the
            // list by CODE_IST text alone, re-adding the same item objects after Clear.
            Class_Spravka_Data_IST d = this.FillStringIST();
            System.Windows.Forms.ListViewItem lvi = new System.Windows.Forms.ListViewItem();
            // ---------
            lvi.Tag = d;
            lvi.SubItems[0].Text = d.CODE_IST;
            lvi.SubItems.Add(d.SUM_YEAR1.ToString("#,##0.0"));
            lvi.SubItems.Add(d.SUM_YEAR2.ToString("#,##0.0"));
            lvi.SubItems.Add(d.SUM_YEAR3.ToString("#,##0.0"));
            // ---------
            listViewIST.Items.Add(lvi);
            // ------------------
            System.Collections.Generic.List<System.Windows.Forms.ListViewItem> LLL = (
                from System.Windows.Forms.ListViewItem srt in listViewIST.Items.Cast<System.Windows.Forms.ListViewItem>().OrderBy(srt => srt.Text) select srt).ToList<System.Windows.Forms.ListViewItem>();
            // -------------
            listViewIST.Items.Clear();
            foreach (System.Windows.Forms.ListViewItem llvi in LLL)
            {
                listViewIST.Items.Add(llvi);
            }
            // -------------
            CalcItogo();
            // Totals are recomputed before the selection; the index from FindAddedEl_IST is used
            // directly, so it has to point at a real row here.
            listViewIST.Items[FindAddedEl_IST()].Selected = true;
            ControlSave();
        }
        // -----------------------
        private void btnRefreshIST_Click(object sender, System.EventArgs e)
        {
            // Updates the sums of the row at the index FindAddedEl_IST returns by writing into its
            // existing tag object, so unlike Refresh_R the object is kept and CODE_IST never
            // changes. When the index is -1 nothing happens, not even ControlSave.
            int i = FindAddedEl_IST();
            if (i != -1)
            {
                ((Class_Spravka_Data_IST)listViewIST.Items[i].Tag).SUM_YEAR1 = StrToDec(txtSummIST1.Text);
                ((Class_Spravka_Data_IST)listViewIST.Items[i].Tag).SUM_YEAR2 = StrToDec(txtSummIST2.Text);
                ((Class_Spravka_Data_IST)listViewIST.Items[i].Tag).SUM_YEAR3 = StrToDec(txtSummIST3.Text);
                // ----
                listViewIST.Items[i].SubItems[1].Text = ((Class_Spravka_Data_IST)listViewIST.Items[i].Tag).SUM_YEAR1.ToString("#,##0.0");
                listViewIST.Items[i].SubItems[2].Text = ((Class_Spravka_Data_IST)listViewIST.Items[i].Tag).SUM_YEAR2.ToString("#,##0.0");
                listViewIST.Items[i].SubItems[3].Text = ((Class_Spravka_Data_IST)listViewIST.Items[i].Tag).SUM_YEAR3.ToString("#,##0.0");
                listViewIST.Items[i].Selected = true;
                // ----
                CalcItogo();
                ControlSave();
            }
        }
        // -----------------------
        private void btnDeleteIST_Click(object sender, System.EventArgs e)
        {
            // The index is read before Remove because it is needed afterwards to select the
            // previous row, or the new first row when the first was removed; the list gets focus
            // first so the new selection is shown as active.
            if (listViewIST.SelectedItems.Count == 1)
            {
                int index = listViewIST.SelectedItems[0].Index;
                listViewIST.SelectedItems[0].Remove();
                CalcItogo();
                // -------------
                if (listViewIST.Items.Count > 0)
                {
                    listViewIST.Focus();
                    if (index - 1 >= 0)
                        listViewIST.Items[index - 1].Selected = true;
                    else
                        listViewIST.Items[0].Selected = true;
                }
                else
                {
                    // With no rows left, focus moves to cmbIST, and its selection and the sum
                    // boxes are cleared, ready for a new entry.
                    cmbIST.Focus();
                    cmbIST.SelectedIndex = -1;
                    txtSummIST1.Text = "";
                    txtSummIST2.Text = "";
                    txtSummIST3.Text = "";
                }
                ControlSave();
            }
        }
    }
}
