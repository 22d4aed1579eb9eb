/*
 * Loads the current document in Spravka_5.CurrentSpravka into the edit form and keeps its three
 * data sections in step with the chosen codes. FillSprInform fills the year list and dates, turns
 * the stored codes into header text and Tag objects, and calls AnalizeVidIzm. AnalizeVidIzm reads
 * those Tags to set the shared ClassControls flags, then calls FillCmb_BK to load the matching
 * code lists. FillSprInform then copies the stored rows into the working lists _tmpListBA,
 * _tmpListLBO and _tmpListIST, shows them in three list views and totals them with CalcItogo. The
 * Find helpers look up the row that matches a code combination, or the row picked in the combos,
 * returning -1 when there is none.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.Drawing;

namespace RR
{
    public partial class Frm_CreateSpravka_5 : Form
    {
        #region Constructor
        /// <summary>
        /// Sets every control from CurrentSpravka in a fixed order: header codes first, then
        /// AnalizeVidIzm, which needs their Tags, then the rows, then the totals. flgLoading stays
        /// true the whole time and is cleared only just before the final ControlSave call.
        /// </summary>
        private void FillSprInform()
        {
            flgLoading = true;
            // Tags are cleared first, so a code that can't be matched to exactly one active entry
            // leaves Tag null, and AnalizeVidIzm then treats it as not chosen.
            txtDep.Tag = null;
            txtVidIzm.Tag = null;
            txtQuestion.Tag = null;

            // The year list runs from 2009 to CURRENT_YEAR + 2, and item i sits at index i - 2009
            // because items are added in order. For CURRENT_YEAR 2015 it holds 2009 to 2017 and
            // selects index 6.
            cmbYear.Items.Clear();
            for (int i = 2009; i <= Spravka_5.CurrentSpravka.CURRENT_YEAR + 2; i++)
            {
                cmbYear.Items.Add(i.ToString());
                if (cmbYear.Items[i - 2009].ToString() == Spravka_5.CurrentSpravka.CURRENT_YEAR.ToString()) cmbYear.SelectedIndex = i - 2009;
            }
            // If the current year never matched an item, the first year is selected.
            if (cmbYear.SelectedIndex == -1) cmbYear.SelectedIndex = 0;
            dtCreate.Value = Spravka_5.CurrentSpravka.DATE_FORPRINT;

            #region Самоелементы
            // The department is resolved only when a code is stored. Exactly one active entry
            // (SIGN_DELETE not "D") sets Tag and the full name. Any other count searches again
            // with deleted entries included and shows the short name with a deleted marker, or
            // just the code and the marker if nothing matches. In those fallback cases Tag stays
            // null.
            if (Spravka_5.CurrentSpravka.CODE_DEP != "")
            {
                List<Class_Dep> lstTemp = CollectionSpr.ListDep.Where(ActList => ActList.CODE_DEP == Spravka_5.CurrentSpravka.CODE_DEP && ActList.SIGN_DELETE != "D").ToList();

                if (lstTemp.Count == 1)
                {
                    txtDep.Tag = lstTemp[0];
                    txtDep.Text = lstTemp[0].CODE_DEP + " - " + lstTemp[0].F_NAME_DEP;
                }
                else
                {
                    lstTemp = CollectionSpr.ListDep.Where(ActList => ActList.CODE_DEP == Spravka_5.CurrentSpravka.CODE_DEP).ToList();

                    if (lstTemp.Count > 0)
                        txtDep.Text = lstTemp[0].CODE_DEP + " - " + lstTemp[0].S_NAME_DEP + " - (Удален)";
                    else
                        txtDep.Text = Spravka_5.CurrentSpravka.CODE_DEP + " - (Удален)";
                }
            }

            List<Class_VidIzm> lst;

            // Same lookup as the department. Tag is set only when exactly one active entry
            // matches, and AnalizeVidIzm returns early while this Tag is null.
            if (Spravka_5.CurrentSpravka.CODE_VIDIZM != "")
            {
                lst = CollectionSpr.ListVidIzm.Where(ActList => ActList.CODE_VIDIZM == Spravka_5.CurrentSpravka.CODE_VIDIZM && ActList.SIGN_DELETE != "D").ToList();

                if (lst.Count == 1)
                {
                    txtVidIzm.Tag = lst[0];
                    txtVidIzm.Text = lst[0].CODE_VIDIZM + " - " + lst[0].F_NAME_VIDIZM;
                }
                else
                {
                    lst = CollectionSpr.ListVidIzm.Where(ActList => ActList.CODE_VIDIZM == Spravka_5.CurrentSpravka.CODE_VIDIZM).ToList();

                    if (lst.Count > 0)
                        txtVidIzm.Text = lst[0].CODE_VIDIZM + " - " + lst[0].S_NAME_VIDIZM + " - (Удален)";
                    else
                        txtVidIzm.Text = Spravka_5.CurrentSpravka.CODE_VIDIZM + " - (Удален)";
                }
            }

            List<Class_QUESTION> lstQUESTION;

            // Same lookup for the question code. AnalizeVidIzm compares this Tag's code with
            // "501".
            if (Spravka_5.CurrentSpravka.CODE_QUESTION != "")
            {
                lstQUESTION = CollectionSpr.ListQUESTION.Where(ActList => ActList.CODE_QUESTION == Spravka_5.CurrentSpravka.CODE_QUESTION && ActList.SIGN_DELETE != "D").ToList();

                if (lstQUESTION.Count == 1)
                {
                    txtQuestion.Tag = lstQUESTION[0];
                    txtQuestion.Text = lstQUESTION[0].CODE_QUESTION + " - " + lstQUESTION[0].F_NAME_QUESTION;
                }
                else
                {
                    lstQUESTION = CollectionSpr.ListQUESTION.Where(ActList => ActList.CODE_QUESTION == Spravka_5.CurrentSpravka.CODE_QUESTION).ToList();

                    if (lstQUESTION.Count > 0)
                        txtQuestion.Text = lstQUESTION[0].CODE_QUESTION + " - " + lstQUESTION[0].S_NAME_QUESTION + " - (Удален)";
                    else
                        txtQuestion.Text = Spravka_5.CurrentSpravka.CODE_QUESTION + " - (Удален)";
                }
            }

            List<Class_DOP_INFO> lstDIO;

            // Same lookup for the extra-info code. AnalizeVidIzm compares this Tag's code with "1"
            // and with empty.
            if (Spravka_5.CurrentSpravka.CODE_DOP_INFO != "")
            {
                lstDIO = CollectionSpr.List_DOP_INFO.Where(ActList => ActList.CODE_DOP_INFO == Spravka_5.CurrentSpravka.CODE_DOP_INFO && ActList.SIGN_DELETE != "D").ToList();

                if (lstDIO.Count == 1)
                {
                    txtDopInfo.Tag = lstDIO[0];
                    txtDopInfo.Text = lstDIO[0].CODE_DOP_INFO + " - " + lstDIO[0].F_NAME_DOP_INFO;
                }
                else
                {
                    lstDIO = CollectionSpr.List_DOP_INFO.Where(ActList => ActList.CODE_DOP_INFO == Spravka_5.CurrentSpravka.CODE_DOP_INFO).ToList();

                    if (lstDIO.Count > 0)
                        txtDopInfo.Text = lstDIO[0].CODE_DOP_INFO + " - " + lstDIO[0].S_NAME_DOP_INFO + " - (Удален)";
                    else
                        txtDopInfo.Text = Spravka_5.CurrentSpravka.CODE_DOP_INFO + " - (Удален)";
                }
            }

            // Must run after the Tags above are set, because it reads them to pick the enabled
            // sections and fill the code combos.
            AnalizeVidIzm();

            // The combos used to type a new code combination list every dictionary code in
            // dictionary order. The A and B lists get the same items, and nothing is selected
            // afterwards.
            cmbNewRdPr_BA.Items.Clear();
            cmbNewRdPr_LBO.Items.Clear();

            for (int i = 0; i < CollectionSpr.ListRazdel.Count; i++)
            {
                cmbNewRdPr_BA.Items.Add(CollectionSpr.ListRazdel[i].CODE_RAZDEL);
                cmbNewRdPr_LBO.Items.Add(CollectionSpr.ListRazdel[i].CODE_RAZDEL);
            }
            cmbNewRdPr_BA.SelectedIndex = -1;
            cmbNewRdPr_LBO.SelectedIndex = -1;

            cmbNewCS_BA.Items.Clear();
            cmbNewCS_LBO.Items.Clear();

            for (int i = 0; i < CollectionSpr.ListCS.Count; i++)
            {
                cmbNewCS_BA.Items.Add(CollectionSpr.ListCS[i].CODE_STATIA);
                cmbNewCS_LBO.Items.Add(CollectionSpr.ListCS[i].CODE_STATIA);
            }
            cmbNewCS_BA.SelectedIndex = -1;
            cmbNewCS_LBO.SelectedIndex = -1;

            cmbNewVR_BA.Items.Clear();
            cmbNewVR_LBO.Items.Clear();

            for (int i = 0; i < CollectionSpr.ListVR.Count; i++)
            {
                cmbNewVR_BA.Items.Add(CollectionSpr.ListVR[i].CODE_VID);
                cmbNewVR_LBO.Items.Add(CollectionSpr.ListVR[i].CODE_VID);
            }
            cmbNewVR_BA.SelectedIndex = -1;
            cmbNewVR_LBO.SelectedIndex = -1;

            // Only section B has a KOSGU picker for new codes. FindAddedEl_BA matches without
            // KOSGU.
            cmbNewKOSGU_LBO.Items.Clear();

            for (int i = 0; i < CollectionSpr.ListKOSGU.Count; i++)
            {
                cmbNewKOSGU_LBO.Items.Add(CollectionSpr.ListKOSGU[i].CODE_KOSGU);
            }
            cmbNewKOSGU_LBO.SelectedIndex = -1;

            lblStatus.Text = Spravka_5.CurrentSpravka.NAME_STATUS;
            // The executor label shows the logged-in user, not a value stored with the document.
            lblExecutor.Text = FStart.GUser._Fio;

            txtNumOsn.Text = Spravka_5.CurrentSpravka.NUM_OSNOVANIE;
            txtOsn.Text = Spravka_5.CurrentSpravka.OSNOVANIE;

            // DATE_OSNOVANIE is nullable, so the picker is set and checked only when a date
            // exists. Otherwise dtOsn keeps its current value and check state.
            if (Spravka_5.CurrentSpravka.DATE_OSNOVANIE != null)
            {
                dtOsn.Value = Spravka_5.CurrentSpravka.DATE_OSNOVANIE.Value;
                dtOsn.Checked = true;
            }

            #endregion

            //ДАННЫЕ часть А
            #region Часть А - данные
            if (Spravka_5.CurrentSpravka.ListDataBA != null)
            {
                // Each row is copied field by field into a new object, so the working list and the
                // list view Tags are separate objects from the rows held in CurrentSpravka.
                _tmpListBA = new List<Class_Spravka_Data_R>();

                foreach (Class_Spravka_Data_R tmp in Spravka_5.CurrentSpravka.ListDataBA)
                {
                    Class_Spravka_Data_R data1 = tmp;

                    Class_Spravka_Data_R data = new Class_Spravka_Data_R();
                    data.ID_ROW = data1.ID_ROW;
                    data.ID_SPRAVKA = data1.ID_SPRAVKA;
                    data.CODE_GLAVA = data1.CODE_GLAVA;
                    data.CODE_KOSGU = data1.CODE_KOSGU;
                    data.CODE_RAZDEL = data1.CODE_RAZDEL;
                    data.CODE_STATIA = data1.CODE_STATIA;
                    data.CODE_VID = data1.CODE_VID;
                    data.COMMENT = data1.COMMENT;
                    data.SUM_YEAR1 = data1.SUM_YEAR1;
                    data.SUM_YEAR2 = data1.SUM_YEAR2;
                    data.SUM_YEAR3 = data1.SUM_YEAR3;

                    _tmpListBA.Add(data);
                }
            }

            // Display runs whenever the working list exists. Each list view item carries its row
            // object in Tag, and CalcItogo and the Find helpers read the codes and sums from
            // there.
            if (_tmpListBA != null)
            {
                // The tab is set by each section as it loads, so the last section that has data
                // ends up selected. This overrides the tab chosen earlier in AnalizeVidIzm.
                tabControl.SelectedIndex = 0;

                foreach (Class_Spravka_Data_R tmp in _tmpListBA)
                {
                    Class_Spravka_Data_R data = tmp;

                    ListViewItem addItems = new ListViewItem(); ;

                    addItems.Tag = data;
                    addItems.SubItems[0].Text = data.CODE_RAZDEL;
                    addItems.SubItems.Add(data.CODE_STATIA);
                    addItems.SubItems.Add(data.CODE_VID);
                    addItems.SubItems.Add(data.CODE_KOSGU);
                    // Rows whose KOSGU is "LBO" are greyed. FindAddedEl_BA skips these rows when
                    // it matches.
                    if (data.CODE_KOSGU == "LBO")
                        addItems.BackColor = SystemColors.GrayText;
                    else
                        addItems.BackColor = Color.White;
                    // "#,##0.0" groups thousands and keeps one decimal: 1234567.89 shows as
                    // 1,234,567.9 (the separators follow the current culture).
                    addItems.SubItems.Add(data.SUM_YEAR1.ToString("#,##0.0"));
                    addItems.SubItems.Add(data.SUM_YEAR2.ToString("#,##0.0"));
                    addItems.SubItems.Add(data.SUM_YEAR3.ToString("#,##0.0"));

                    listViewBA.Items.Add(addItems);
                }
                listViewBA.Items[0].Selected = true;
            }
            #endregion

            //ДАННЫЕ часть Б
            #region Часть Б - данные

            if (Spravka_5.CurrentSpravka.ListDataLBO != null)
            {
                // Same field-by-field copy for section B, into its own working list.
                _tmpListLBO = new List<Class_Spravka_Data_R>();

                foreach (Class_Spravka_Data_R tmp in Spravka_5.CurrentSpravka.ListDataLBO)
                {
                    Class_Spravka_Data_R data1 = tmp;

                    Class_Spravka_Data_R data = new Class_Spravka_Data_R();
                    data.ID_ROW = data1.ID_ROW;
                    data.ID_SPRAVKA = data1.ID_SPRAVKA;
                    data.CODE_GLAVA = data1.CODE_GLAVA;
                    data.CODE_KOSGU = data1.CODE_KOSGU;
                    data.CODE_RAZDEL = data1.CODE_RAZDEL;
                    data.CODE_STATIA = data1.CODE_STATIA;
                    data.CODE_VID = data1.CODE_VID;
                    data.COMMENT = data1.COMMENT;
                    data.SUM_YEAR1 = data1.SUM_YEAR1;
                    data.SUM_YEAR2 = data1.SUM_YEAR2;
                    data.SUM_YEAR3 = data1.SUM_YEAR3;

                    _tmpListLBO.Add(data);
                }
            }
            if (_tmpListLBO != null)
            {
                tabControl.SelectedIndex = 1;

                foreach (Class_Spravka_Data_R tmp in _tmpListLBO)
                {
                    Class_Spravka_Data_R data = tmp;

                    ListViewItem addItems = new ListViewItem(); ;

                    addItems.Tag = data;
                    addItems.SubItems[0].Text = data.CODE_RAZDEL;
                    addItems.SubItems.Add(data.CODE_STATIA);
                    addItems.SubItems.Add(data.CODE_VID);
                    addItems.SubItems.Add(data.CODE_KOSGU);
                    // Section B rows are not coloured by KOSGU, unlike section A.
                    addItems.SubItems.Add(data.SUM_YEAR1.ToString("#,##0.0"));
                    addItems.SubItems.Add(data.SUM_YEAR2.ToString("#,##0.0"));
                    addItems.SubItems.Add(data.SUM_YEAR3.ToString("#,##0.0"));

                    listViewLBO.Items.Add(addItems);
                }
                listViewLBO.Items[0].Selected = true;
            }
            #endregion

            //ДАННЫЕ Часть В - Источники
            #region Часть В - данные
            if (Spravka_5.CurrentSpravka.ListDataIST != null)
            {
                // Unlike A and B, the source tab is selected as soon as ListDataIST is non-null,
                // before its rows are copied.
                tabControl.SelectedIndex = 2;

                // Source rows carry only a source code and three yearly sums, so only those fields
                // and the ids and comment are copied.
                _tmpListIST = new List<Class_Spravka_Data_IST>();

                foreach (Class_Spravka_Data_IST tmp in Spravka_5.CurrentSpravka.ListDataIST)
                {
                    Class_Spravka_Data_IST data = new Class_Spravka_Data_IST();
                    data.ID_ROW = tmp.ID_ROW;
                    data.ID_SPRAVKA = tmp.ID_SPRAVKA;
                    data.CODE_GLAVA = tmp.CODE_GLAVA;
                    data.CODE_IST = tmp.CODE_IST;
                    data.COMMENT = tmp.COMMENT;
                    data.SUM_YEAR1 = tmp.SUM_YEAR1;
                    data.SUM_YEAR2 = tmp.SUM_YEAR2;
                    data.SUM_YEAR3 = tmp.SUM_YEAR3;

                    _tmpListIST.Add(data);
                }
            }
            if (_tmpListIST != null)
            {
                foreach (Class_Spravka_Data_IST tmp in _tmpListIST)
                {
                    Class_Spravka_Data_IST data = tmp;

                    ListViewItem addItems = new ListViewItem(); ;

                    addItems.Tag = data;
                    addItems.SubItems[0].Text = data.CODE_IST;
                    addItems.SubItems.Add(data.SUM_YEAR1.ToString("#,##0.0"));
                    addItems.SubItems.Add(data.SUM_YEAR2.ToString("#,##0.0"));
                    addItems.SubItems.Add(data.SUM_YEAR3.ToString("#,##0.0"));

                    listViewIST.Items.Add(addItems);
                }
                listViewIST.Items[0].Selected = true;
              }
            #endregion

            #region проверка на просмотр
            // In view-only mode the three section groups, the header and the basis fields are
            // disabled. Their values are still filled above.
            if (Spravka_5.CurrentSpravka.flgOnlyView)
            {
                gbBA.Enabled = false;
                gbLBO.Enabled = false;
                gbIst.Enabled = false;
                groupHead.Enabled = false;
                txtOsn.Enabled = false;
                txtNumOsn.Enabled = false;
                dtOsn.Enabled = false;
                txtQuestion.Enabled = false;
                btnQuestion.Enabled = false;
            }
            #endregion
            // Totals are computed from the list views just filled, before flgLoading is cleared
            // and ControlSave runs.
            CalcItogo();
            flgLoading = false;
            ControlSave();
        }
        #endregion

        #region Вспомогательные
        /// <summary>
        /// Decides which sections are editable from the three header Tags and stores the result in
        /// ClassControls. Flags are reset to false and BA to 0 first, so a missing measure type
        /// (null Tag) returns early with everything off, without reloading the combos. A measure
        /// type of "111" without question "501" enables only B. Question "501" without "111"
        /// enables only A, with BA = 1. With neither, extra info "1" enables all three with BA = 2,
        /// and empty extra info enables all three with BaWithLbo and BA = 3. Any other combination
        /// leaves all flags off but still calls FillCmb_BK.
        /// </summary>
        public void AnalizeVidIzm()
        {
            string txtVI = "";
            string txtQ = "";
            string txtDIO = "";

            if (txtQuestion.Tag != null)
                txtQ = ((Class_QUESTION)txtQuestion.Tag).CODE_QUESTION;
            if (txtDopInfo.Tag != null)
                txtDIO = ((Class_DOP_INFO)txtDopInfo.Tag).CODE_DOP_INFO;

            ClassControls.EnBA = false;
            ClassControls.EnLBO = false;
            ClassControls.EnIST = false;
            ClassControls.BaWithLbo = false;
            ClassControls.BA = 0;

            if (txtVidIzm.Tag != null)
                txtVI = ((Class_VidIzm)txtVidIzm.Tag).CODE_VIDIZM;
            else
                return;

            if (txtVI == "111"
                && txtQ != "501")
            {
                ClassControls.EnLBO = true;
                tabControl.SelectedIndex = 1;
            }
            else if (txtVI != "111"
                && txtQ == "501")
            {
                ClassControls.EnBA = true;
                ClassControls.BA = 1;
                tabControl.SelectedIndex = 0;
            }
            else if (txtVI != "111"
                && txtQ != "501"
                && txtDIO == "1")
            {
                ClassControls.EnBA = true;
                ClassControls.EnLBO = true;
                ClassControls.EnIST = true;
                ClassControls.BA = 2;
                tabControl.SelectedIndex = 0;
            }
            else if (txtVI != "111"
                && txtQ != "501"
                && txtDIO == "")
            {
                ClassControls.EnBA = true;
                ClassControls.EnLBO = true;
                ClassControls.EnIST = true;
                ClassControls.BaWithLbo = true;
                ClassControls.BA = 3;
                tabControl.SelectedIndex = 1;
            }

            // Runs after the flags are set, because FillCmb_BK chooses its lists from EnBA, EnLBO,
            // EnIST and BA.
            FillCmb_BK();
        }

        /// <summary>
        /// Clears the source and both code combos, then refills only the sections whose
        /// ClassControls flag is on. When the measure-type Tag is null the combos stay empty and
        /// EnStrings is not touched. Otherwise EnStrings is set to true even when no section flag
        /// is on.
        /// </summary>
        public void FillCmb_BK()
        {
            cmbIST.Items.Clear();
            cmbBK_BA.Items.Clear();
            cmbBK_LBO.Items.Clear();

            if (txtVidIzm.Tag != null)
            {
                #region Часть А
                if (ClassControls.EnBA)
                {
                    cmbBK_BA.Items.Clear();
                    // BA picks which code dictionary feeds section A: 1, 2 or 3 as set by
                    // AnalizeVidIzm. With BA at 0 or any other value, the combo stays empty.
                    switch (ClassControls.BA)
                    {
                        case 1:
                            // Sorting and then grouping by the code string gives one item per
                            // distinct string in ascending order. Keys "B", "A", "B" become "A",
                            // "B".
                            List<IGrouping<string, Class_BK>> lstBK = CollectionSpr.ListBK_PUB.OrderBy(ActList => ActList.BK_STR_BA).GroupBy(ActList => ActList.BK_STR_BA).ToList();

                            for (int i = 0; i < lstBK.Count; i++)
                            {
                                cmbBK_BA.Items.Add(lstBK[i].Key);
                            }
                            break;
                        case 2:
                            List<IGrouping<string, Class_BK>> lstBK2 = CollectionSpr.ListBK_nPUB_BA.OrderBy(ActList => ActList.BK_STR_BA).GroupBy(ActList => ActList.BK_STR_BA).ToList();

                            for (int i = 0; i < lstBK2.Count; i++)
                            {
                                cmbBK_BA.Items.Add(lstBK2[i].Key);
                            }
                            break;
                        case 3:
                            List<IGrouping<string, Class_BK>> lstBK3 = CollectionSpr.ListBK_nRASP_BA.OrderBy(ActList => ActList.BK_STR_BA).GroupBy(ActList => ActList.BK_STR_BA).ToList();

                            for (int i = 0; i < lstBK3.Count; i++)
                            {
                                cmbBK_BA.Items.Add(lstBK3[i].Key);
                            }
                            break;
                    }

                    cmbBK_BA.SelectedIndex = -1;
                }
                #endregion

                #region Часть Б
                if (ClassControls.EnLBO)
                {
                    // Section B always uses one dictionary, grouped by its own string so that
                    // duplicate strings appear once.
                    List<IGrouping<string, Class_BK>> lstBK3 = CollectionSpr.ListBK_LBO.OrderBy(ActList => ActList.BK_STR_LBO).GroupBy(ActList => ActList.BK_STR_LBO).ToList();

                    for (int i = 0; i < lstBK3.Count; i++)
                    {
                        cmbBK_LBO.Items.Add(lstBK3[i].Key);
                    }
                    cmbBK_LBO.SelectedIndex = -1;
                }

                if (ClassControls.EnIST)
                {
                    // Source codes are reduced to distinct values in ascending order in the same
                    // way.
                    List<IGrouping<string, Class_IST>> lstIST = CollectionSpr.ListIST.OrderBy(ActList => ActList.CODE_IST).GroupBy(ActList => ActList.CODE_IST).ToList();

                    for (int i = 0; i < lstIST.Count; i++)
                    {
                        cmbIST.Items.Add(lstIST[i].Key);
                    }
                    cmbIST.SelectedIndex = -1;
                }
                #endregion

                ClassControls.EnStrings = true;

            }
        }

        /// <summary>
        /// Sums the three yearly amounts of each list view from the row objects in Tag, and shows
        /// 0.0 for an empty list. MakeR becomes true if A or B has any row, and MakeIST becomes
        /// true if the source list has any row. Both are reset to false first.
        /// </summary>
        private void CalcItogo()
        {
            decimal s1 = 0, s2 = 0, s3 = 0;
            ClassControls.MakeR = false;
            ClassControls.MakeIST = false;

            if (listViewBA.Items.Count > 0)
            {
                foreach (ListViewItem lv in listViewBA.Items)
                {
                    s1 = s1 + ((Class_Spravka_Data_R)lv.Tag).SUM_YEAR1;
                    s2 = s2 + ((Class_Spravka_Data_R)lv.Tag).SUM_YEAR2;
                    s3 = s3 + ((Class_Spravka_Data_R)lv.Tag).SUM_YEAR3;
                }
                ClassControls.MakeR = true;
            }

            txtSummBA1_itogo.Text = s1.ToString("#,##0.0");
            txtSummBA2_itogo.Text = s2.ToString("#,##0.0");
            txtSummBA3_itogo.Text = s3.ToString("#,##0.0");

            // The accumulators are reset so that each section's totals include only its own rows.
            s1 = 0; s2 = 0; s3 = 0;

            if (listViewLBO.Items.Count > 0)
            {
                foreach (ListViewItem lv in listViewLBO.Items)
                {
                    s1 = s1 + ((Class_Spravka_Data_R)lv.Tag).SUM_YEAR1;
                    s2 = s2 + ((Class_Spravka_Data_R)lv.Tag).SUM_YEAR2;
                    s3 = s3 + ((Class_Spravka_Data_R)lv.Tag).SUM_YEAR3;
                }
                ClassControls.MakeR = true;
            }

            txtSummLBO1_itogo.Text = s1.ToString("#,##0.0");
            txtSummLBO2_itogo.Text = s2.ToString("#,##0.0");
            txtSummLBO3_itogo.Text = s3.ToString("#,##0.0");

            s1 = 0; s2 = 0; s3 = 0;

            if (listViewIST.Items.Count > 0)
            {
                foreach (ListViewItem lv in listViewIST.Items)
                {
                    s1 = s1 + ((Class_Spravka_Data_IST)lv.Tag).SUM_YEAR1;
                    s2 = s2 + ((Class_Spravka_Data_IST)lv.Tag).SUM_YEAR2;
                    s3 = s3 + ((Class_Spravka_Data_IST)lv.Tag).SUM_YEAR3;
                }
                ClassControls.MakeIST = true;
            }

            txtSummIST1_itogo.Text = s1.ToString("#,##0.0");
            txtSummIST2_itogo.Text = s2.ToString("#,##0.0");
            txtSummIST3_itogo.Text = s3.ToString("#,##0.0");
        }


        /// <summary>
        /// Returns the index of the first row whose section, article, type and KOSGU codes all
        /// equal those of _data, or -1 when no row matches or the list is empty.
        /// </summary>
        private int FindDataR(ref ListView lv, Class_Spravka_Data_R _data)
        {
            int ret = -1;

            for (int i = 0; i < lv.Items.Count; i++)
            {
                if (_data.CODE_RAZDEL == ((Class_Spravka_Data_R)lv.Items[i].Tag).CODE_RAZDEL &&
                _data.CODE_STATIA == ((Class_Spravka_Data_R)lv.Items[i].Tag).CODE_STATIA &&
                _data.CODE_VID == ((Class_Spravka_Data_R)lv.Items[i].Tag).CODE_VID &&
                _data.CODE_KOSGU == ((Class_Spravka_Data_R)lv.Items[i].Tag).CODE_KOSGU)
                {
                    ret = i;
                    break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns the index of the first non-"LBO" row in section A whose section, article and
        /// type codes match the current selection. It returns -1 when the list is empty or nothing
        /// matches, and 666 when a dictionary code is expected but none is selected.
        /// </summary>
        private int FindAddedEl_BA()
        {
            int ret = -1;

            if (listViewBA.Items.Count > 0)
            {
                string _rzPr = "";
                string _cs = "";
                string _vr = "";
                string _kosgu = "";

                if (!checkNewBK_BA.Checked)
                {
                    if (cmbBK_BA.SelectedIndex != -1)
                    {
                        // The combo text is read as a fixed layout: chars 0–3 section, 5–11
                        // article, 13–15 type, with single separators at 4 and 12. "AAAA BBBBBBB
                        // CCC" splits into "AAAA", "BBBBBBB" and "CCC".
                        _rzPr = cmbBK_BA.Text.Substring(0, 4);
                        _cs = cmbBK_BA.Text.Substring(5, 7);
                        _vr = cmbBK_BA.Text.Substring(13, 3);
                    }
                    else return 666;
                }
                else
                {
                    // In new-code mode any unselected part stays an empty string and is compared
                    // as such, so only rows with that code empty can match.
                    if (cmbNewRdPr_BA.SelectedIndex != -1)
                        _rzPr = cmbNewRdPr_BA.Text;
                    if (cmbNewCS_BA.SelectedIndex != -1)
                        _cs = cmbNewCS_BA.Text;
                    if (cmbNewVR_BA.SelectedIndex != -1)
                        _vr = cmbNewVR_BA.Text;
                }

                for (int i = 0; i < listViewBA.Items.Count; i++)
                {
                    if (_rzPr == ((Class_Spravka_Data_R)listViewBA.Items[i].Tag).CODE_RAZDEL &&
                    _cs == ((Class_Spravka_Data_R)listViewBA.Items[i].Tag).CODE_STATIA &&
                    _vr == ((Class_Spravka_Data_R)listViewBA.Items[i].Tag).CODE_VID &&
                    ((Class_Spravka_Data_R)listViewBA.Items[i].Tag).CODE_KOSGU != "LBO")
                    {
                        ret = i;
                        break;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Same search for section B, but KOSGU is also matched and no 666 result exists. With no
        /// dictionary code selected, all four parts stay empty and the loop still runs.
        /// </summary>
        private int FindAddedEl_LBO()
        {
            int ret = -1;

            if (listViewLBO.Items.Count > 0)
            {
                string _rzPr = "";
                string _cs = "";
                string _vr = "";
                string _kosgu = "";

                if (!checkNewBK_LBO.Checked)
                {
                    if (cmbBK_LBO.SelectedIndex != -1)
                    {
                        _rzPr = cmbBK_LBO.Text.Substring(0, 4);
                        _cs = cmbBK_LBO.Text.Substring(5, 7);
                        _vr = cmbBK_LBO.Text.Substring(13, 3);
                        // KOSGU is read from chars 17–19, so the dictionary text for B is expected
                        // to run at least 20 characters.
                        _kosgu = cmbBK_LBO.Text.Substring(17, 3);
                    }
                }
                else
                {
                    if (cmbNewRdPr_LBO.SelectedIndex != -1)
                        _rzPr = cmbNewRdPr_LBO.Text;
                    if (cmbNewCS_LBO.SelectedIndex != -1)
                        _cs = cmbNewCS_LBO.Text;
                    if (cmbNewVR_LBO.SelectedIndex != -1)
                        _vr = cmbNewVR_LBO.Text;
                    if (cmbNewKOSGU_LBO.SelectedIndex != -1)
                        _kosgu = cmbNewKOSGU_LBO.Text;
                }

                for (int i = 0; i < listViewLBO.Items.Count; i++)
                {
                    if (_rzPr == ((Class_Spravka_Data_R)listViewLBO.Items[i].Tag).CODE_RAZDEL &&
                    _cs == ((Class_Spravka_Data_R)listViewLBO.Items[i].Tag).CODE_STATIA &&
                    _vr == ((Class_Spravka_Data_R)listViewLBO.Items[i].Tag).CODE_VID &&
                    _kosgu == ((Class_Spravka_Data_R)listViewLBO.Items[i].Tag).CODE_KOSGU)
                    {
                        ret = i;
                        break;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns the index of the first source row whose code equals the selected source. It
        /// returns -1 when the list is empty or no source is selected.
        /// </summary>
        private int FindAddedEl_IST()
        {
            int ret = -1;

            if (listViewIST.Items.Count > 0)
            {
                string _IST = "";

                if (cmbIST.SelectedIndex != -1)
                {
                    _IST = cmbIST.Text;

                    for (int i = 0; i < listViewIST.Items.Count; i++)
                    {
                        if (_IST == ((Class_Spravka_Data_IST)listViewIST.Items[i].Tag).CODE_IST)
                        {
                            ret = i;
                            break;
                        }
                    }
                }
                else
                    ret = -1;
            }
            return ret;
        }
        #endregion
    }
}
