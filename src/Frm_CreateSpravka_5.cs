/*
 * Drives a form for entering a document made of header data (year, department, change type, basis,
 * question, extra info) and three row lists, BA, LBO and sources, where each row carries three
 * yearly sums. The FillString methods build row objects from the input fields, the list views keep
 * those objects in each item's Tag, and the ControlRefresh methods compare the entered codes and
 * sums with existing rows. The handlers here rerun ControlSave after user actions to recompute the
 * status text and which Add, Refresh, Delete and Save buttons are enabled. On save,
 * FillClassSpravka copies the form into the shared Spravka_5.CurrentSpravka, which then writes
 * itself, and ControlSameData compares that shared object with what the form shows. The KeyDown
 * and KeyPress helpers restrict sum fields to signed decimals with a limited fraction.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Data.OleDb;
using FastReport;
using System.Globalization;

namespace RR
{
    public partial class Frm_CreateSpravka_5 : Form
    {
        #region Проверка на то, что данные введены полностью

        /// <summary>
        /// Validates the form step by step, writing the first problem found into labelSost, and
        /// sets the enabled state of the row buttons and of btnSave from the result; it returns
        /// true only when labelSost ends up empty. Each check runs only while labelSost is still
        /// empty, so the message shown is always the earliest failure in the order below.
        /// </summary>
        private bool ControlSave()
        {
            // In view-only mode or while flgLoading is set nothing is validated and no control
            // state changes; the method just reports false.
            if (Spravka_5.CurrentSpravka.flgOnlyView)
                return false;

            if (flgLoading)
                return false;
            
            #region Анализ записей

            // Once any row exists in any of the three lists the header panel is disabled; it is
            // enabled again only when ControlSave runs with all three lists empty.
            if (listViewBA.Items.Count > 0 || listViewLBO.Items.Count > 0 || listViewIST.Items.Count>0)
                PanelHead.Enabled = false;
            else
                PanelHead.Enabled = true;

            bool flag = false;

            // labelSost is cleared and then used as the error holder; it is the only place the
            // validation result is kept until the final check.
            labelSost.Text = "";
            if (cmbYear.Text.Trim() == "")
                labelSost.Text = "Не введен финансовый год!";

            if (labelSost.Text == "" && txtDep.Tag == null)
                labelSost.Text = "Не введен Департамент!";

            if (labelSost.Text == "" && txtVidIzm.Tag == null)
                labelSost.Text = "Не введен Вид изменения!";

            // The group boxes follow the static ClassControls flags, which are shared with the
            // rest of the program; the BA group is additionally disabled when
            // ClassControls.BaWithLbo is set.
            gbBA.Enabled = ClassControls.EnBA && ClassControls.EnStrings && !ClassControls.BaWithLbo;
            gbLBO.Enabled = ClassControls.EnLBO && ClassControls.EnStrings;
            gbIst.Enabled = ClassControls.EnIST && ClassControls.EnStrings;

            #endregion
            #region Заполнение полей для ввода

            // Budget-code fields are checked only while all three lists are empty; after the first
            // row is added these checks are skipped. Which set is checked depends on the active
            // tab: 0 for BA, 1 for LBO, 2 for sources.
            if (listViewBA.Items.Count <= 0 && listViewLBO.Items.Count <= 0 && listViewIST.Items.Count <= 0)
            {
                switch (tabControl.SelectedIndex)
                {
                    case 0:
                        // With checkNewBK_BA unchecked the code comes from the combined combo box;
                        // when checked, the section, target item and expense type are typed
                        // separately and each must have an exact length of 4, 7 and 3 characters,
                        // for example 0104, 1234567 and 121.
                        if (!checkNewBK_BA.Checked)
                        {
                            if (labelSost.Text == "" && cmbBK_BA.Text.Trim() == "")
                                labelSost.Text = "Не введен код Рд./Пр. + ЦС + ВР + КОСГУ!";
                        }
                        else
                        {
                            if (labelSost.Text == "" && cmbNewRdPr_BA.Text.Trim() == "")
                                labelSost.Text = "Не введен код Раздела/Подраздела!";

                            if (labelSost.Text == "" && cmbNewRdPr_BA.Text.Length != 4)
                                labelSost.Text = "Код Раздела/Подраздела должен состоять из 4 знаков!";

                            if (labelSost.Text == "" && cmbNewCS_BA.Text.Trim() == "")
                                labelSost.Text = "Не введен код Целевой Статьи!";

                            if (labelSost.Text == "" && cmbNewCS_BA.Text.Length != 7)
                                labelSost.Text = "Код Целевой статьи должен состоять из 7 знаков!";

                            if (labelSost.Text == "" && cmbNewVR_BA.Text.Trim() == "")
                                labelSost.Text = "Не введен код Вида Расхода!";

                            if (labelSost.Text == "" && cmbNewVR_BA.Text.Length != 3)
                                labelSost.Text = "Код Вида Расхода должен состоять из 3 знаков!";
                        }
                        break;
                    case 1:
                        // The LBO tab uses the same scheme as BA plus a fourth, 3-character KOSGU
                        // code, matching the four parts that FillStringLBO cuts out of cmbBK_LBO.
                        if (!checkNewBK_LBO.Checked)
                        {
                            if (labelSost.Text == "" && cmbBK_LBO.Text.Trim() == "")
                                labelSost.Text = "Не введен код Рд./Пр. + ЦС + ВР + КОСГУ!";
                        }
                        else
                        {
                            if (labelSost.Text == "" && cmbNewRdPr_LBO.Text.Trim() == "")
                                labelSost.Text = "Не введен код Раздела/Подраздела!";

                            if (labelSost.Text == "" && cmbNewRdPr_LBO.Text.Length != 4)
                                labelSost.Text = "Код Раздела/Подраздела должен состоять из 4 знаков!";

                            if (labelSost.Text == "" && cmbNewCS_LBO.Text.Trim() == "")
                                labelSost.Text = "Не введен код Целевой Статьи!";

                            if (labelSost.Text == "" && cmbNewCS_LBO.Text.Length != 7)
                                labelSost.Text = "Код Целевой статьи должен состоять из 7 знаков!";

                            if (labelSost.Text == "" && cmbNewVR_LBO.Text.Trim() == "")
                                labelSost.Text = "Не введен код Вида Расхода!";

                            if (labelSost.Text == "" && cmbNewVR_LBO.Text.Length != 3)
                                labelSost.Text = "Код Вида Расхода должен состоять из 3 знаков!";

                            if (labelSost.Text == "" && cmbNewKOSGU_LBO.Text.Trim() == "")
                                labelSost.Text = "Не введен код КОСГУ!";

                            if (labelSost.Text == "" && cmbNewKOSGU_LBO.Text.Length != 3)
                                labelSost.Text = "Код КОСГУ должен состоять из 3 знаков!";
                        }
                        break;
                    case 2:
                        if (labelSost.Text == "" && cmbIST.Text.Trim() == "")
                            labelSost.Text = "Не введен код Источника!";
                        break;
                }
            }

            // Button state is set only for the active tab; buttons on other tabs keep whatever
            // state they had. Add and Refresh need at least one of the three yearly sums to be
            // non-zero as read by StrToDec, so text that does not parse counts as 0.
            if (labelSost.Text.Trim() == "")
            {
                flag = true;
                #region сумма = 0 --> запрещаем нажимать Добавить и Обновить записи

                decimal sum1, sum2, sum3;
                switch (tabControl.SelectedIndex)
                {
                    case 0: // БА
                        sum1 = StrToDec(txtSummBA1.Text);
                        sum2 = StrToDec(txtSummBA2.Text);
                        sum3 = StrToDec(txtSummBA3.Text);
                        if (sum1 != 0 || sum2 != 0 || sum3 != 0)
                        {
                            // Add is enabled only when FindAddedEl_BA returns -1.
                            if (FindAddedEl_BA() == -1)
                                btnAddBA.Enabled = true;
                            else
                                btnAddBA.Enabled = false;
                            // Refresh is enabled when ControlRefreshBA finds a row with the same
                            // codes but different sums, and flgOnlyDelBA is not set.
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

                        // A BA row can be deleted only when exactly one row is selected and its
                        // CODE_KOSGU is not the marker "LBO". The Tag of each BA item must be a
                        // Class_Spravka_Data_R, or this cast throws.
                        if (listViewBA.SelectedItems.Count == 1 && ((Class_Spravka_Data_R)listViewBA.SelectedItems[0].Tag).CODE_KOSGU != "LBO")
                            btnDeleteBA.Enabled = true;
                        else
                            btnDeleteBA.Enabled = false;
                        break;

                    case 1: // ЛБО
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

                        // LBO and source rows have no marker restriction: any single selected row
                        // can be deleted.
                        if (listViewLBO.SelectedItems.Count == 1)
                            btnDeleteLBO.Enabled = true;
                        else
                            btnDeleteLBO.Enabled = false;
                        break;

                    case 2: // Источники
                        sum1 = StrToDec(txtSummIST1.Text);
                        sum2 = StrToDec(txtSummIST2.Text);
                        sum3 = StrToDec(txtSummIST3.Text);
                        if (sum1 != 0 || sum2 != 0 || sum3 != 0)
                        {
                            if (FindAddedEl_IST() == -1)
                                btnAddIST.Enabled = true;
                            else
                                btnAddIST.Enabled = false;
                            if (ControlRefreshIST() && !flgOnlyDelIST)
                                btnRefreshIST.Enabled = true;
                            else
                                btnRefreshIST.Enabled = false;
                        }
                        else
                        {
                            btnAddIST.Enabled = false;
                            btnRefreshIST.Enabled = false;
                        }
                        if (listViewIST.SelectedItems.Count == 1)
                            btnDeleteIST.Enabled = true;
                        else
                            btnDeleteIST.Enabled = false;
                        break;
                }
                #endregion
            }
            else
            {
                // On any validation error all nine row buttons on all three tabs are disabled, not
                // only those of the active tab.
                btnAddBA.Enabled = false;
                btnRefreshBA.Enabled = false;
                btnDeleteBA.Enabled = false;

                btnAddLBO.Enabled = false;
                btnRefreshLBO.Enabled = false;
                btnDeleteLBO.Enabled = false;

                btnAddIST.Enabled = false;
                btnRefreshIST.Enabled = false;
                btnDeleteIST.Enabled = false;
            }
            #endregion

            #region Если не заполнен один список со строчками и если не введены записи

            // With no rows at all the document cannot be saved, even if every header field is
            // filled.
            if (labelSost.Text == "" && listViewBA.Items.Count == 0 && listViewLBO.Items.Count == 0 && listViewIST.Items.Count == 0)
                labelSost.Text = "Ни введена ни одна сумма!";

            #endregion

            // The flag set in the button block above is recomputed here from labelSost, so the
            // row-count check just before also decides the return value and the Save button.
            flag = (labelSost.Text != "" ? false : true);
            btnSave.Enabled = flag;

            return flag;
        }

        #endregion

        #region Заполнение класса для Сохранения заполненных данных

        /// <summary>
        /// Заполнить класс Spravka_5.CurrentSpravka данными из неё для дальнейшего сохранения
        /// </summary>
        /// <returns></returns>
        private bool FillClassSpravka()
        {
            // Copies the form into the shared Spravka_5.CurrentSpravka, which btnSave_Click then
            // writes. Any exception during the copy, such as a year or total that fails
            // Int32.Parse or Decimal.Parse, is caught, reported and turned into false, so Write is
            // not called; fields assigned before the failure stay changed on the shared object.
            try
            {
                Spravka_5.CurrentSpravka.DATE_FORPRINT = dtCreate.Value;

                // Year, department and change type are copied only when present. When they are
                // absent the previous values on CurrentSpravka are left as they were, unlike the
                // question and extra info below, which are set to null.
                if (cmbYear.Text.Trim() != "")
                    Spravka_5.CurrentSpravka.CURRENT_YEAR = Int32.Parse(cmbYear.Text);

                if (txtDep.Tag != null)
                    Spravka_5.CurrentSpravka.CODE_DEP = ((Class_Dep)txtDep.Tag).CODE_DEP;

                if (txtVidIzm.Tag != null)
                    Spravka_5.CurrentSpravka.CODE_VIDIZM = ((Class_VidIzm)txtVidIzm.Tag).CODE_VIDIZM;

                // Basis number and basis text are stored with surrounding spaces trimmed.
                Spravka_5.CurrentSpravka.NUM_OSNOVANIE = txtNumOsn.Text.Trim();
                Spravka_5.CurrentSpravka.OSNOVANIE = txtOsn.Text.Trim();

                // The basis date is stored only when its date picker is checked; an unchecked
                // picker means no date and is stored as null.
                if (dtOsn.Checked)
                    Spravka_5.CurrentSpravka.DATE_OSNOVANIE = dtOsn.Value;
                else
                    Spravka_5.CurrentSpravka.DATE_OSNOVANIE = null;

                if (txtQuestion.Tag != null)
                    Spravka_5.CurrentSpravka.CODE_QUESTION = ((Class_QUESTION)txtQuestion.Tag).CODE_QUESTION;
                else
                    Spravka_5.CurrentSpravka.CODE_QUESTION = null;

                if (txtDopInfo.Tag != null)
                    Spravka_5.CurrentSpravka.CODE_DOP_INFO = ((Class_DOP_INFO)txtDopInfo.Tag).CODE_DOP_INFO;
                else
                    Spravka_5.CurrentSpravka.CODE_DOP_INFO = null;

                #region Строки раздела I
                // Each list is rebuilt from the Tag objects of the list view in display order. An
                // empty list view is stored as null rather than as an empty list, and
                // ControlSameData treats null as no rows.
                if (listViewBA.Items.Count > 0)
                {
                    Spravka_5.CurrentSpravka.ListDataBA = new List<Class_Spravka_Data_R>();
                    foreach (ListViewItem itemBA in listViewBA.Items)
                        Spravka_5.CurrentSpravka.ListDataBA.Add((Class_Spravka_Data_R)itemBA.Tag);
                }
                else
                    Spravka_5.CurrentSpravka.ListDataBA = null;

                #region Строки раздела II
                if (listViewLBO.Items.Count > 0)
                {
                    Spravka_5.CurrentSpravka.ListDataLBO = new List<Class_Spravka_Data_R>();
                    foreach (ListViewItem itemLBO in listViewLBO.Items)
                        Spravka_5.CurrentSpravka.ListDataLBO.Add((Class_Spravka_Data_R)itemLBO.Tag);
                }
                else
                    Spravka_5.CurrentSpravka.ListDataLBO = null;
                #endregion

                #region Строки раздела III
                if (listViewIST.Items.Count > 0)
                {
                    Spravka_5.CurrentSpravka.ListDataIST = new List<Class_Spravka_Data_IST>();
                    foreach (ListViewItem itemIST  in listViewIST.Items)
                        Spravka_5.CurrentSpravka.ListDataIST.Add((Class_Spravka_Data_IST)itemIST.Tag);
                }
                else
                    Spravka_5.CurrentSpravka.ListDataIST = null;
                #endregion

                #endregion

                #region Итоговые Суммы

                // Totals are parsed from the itogo text boxes with Decimal.Parse under the current
                // culture, not with StrToDec, so empty or non-numeric text throws and ends in the
                // catch below.
                Spravka_5.CurrentSpravka.BA_ITOGO_YEAR1 = Decimal.Parse(txtSummBA1_itogo.Text);
                Spravka_5.CurrentSpravka.BA_ITOGO_YEAR2 = Decimal.Parse(txtSummBA2_itogo.Text);
                Spravka_5.CurrentSpravka.BA_ITOGO_YEAR3 = Decimal.Parse(txtSummBA3_itogo.Text);

                Spravka_5.CurrentSpravka.LBO_ITOGO_YEAR1 = Decimal.Parse(txtSummLBO1_itogo.Text);
                Spravka_5.CurrentSpravka.LBO_ITOGO_YEAR2 = Decimal.Parse(txtSummLBO2_itogo.Text);
                Spravka_5.CurrentSpravka.LBO_ITOGO_YEAR3 = Decimal.Parse(txtSummLBO3_itogo.Text);

                Spravka_5.CurrentSpravka.IST_ITOGO_YEAR1 = Decimal.Parse(txtSummIST1_itogo.Text);
                Spravka_5.CurrentSpravka.IST_ITOGO_YEAR2 = Decimal.Parse(txtSummIST2_itogo.Text);
                Spravka_5.CurrentSpravka.IST_ITOGO_YEAR3 = Decimal.Parse(txtSummIST3_itogo.Text);

                #endregion

                return true;
            }
            catch
            {
                MessageBox.Show("Невозможно сохранить справку!\nОбратитесь к разработчику!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return false;
            }
        }

        #endregion

        #region сравнить ввод данных на форме с уже сохраннеными

        /// <summary>
        /// Сравнить ввод данных на форме с уже сохраннеными
        /// </summary>
        /// <returns></returns>
        private bool ControlSameData()
        {
            // Returns true only when the compared header fields, rows and basis fields on the form
            // equal the saved CurrentSpravka; it stops at the first difference. A missing
            // department or change type on the form always counts as different. The year is
            // compared as text, so the combo box must hold exactly the digits of the saved year.
            if (Spravka_5.CurrentSpravka.CURRENT_YEAR.ToString() != cmbYear.Text)
                return false;

            if (Spravka_5.CurrentSpravka.DATE_FORPRINT != dtCreate.Value)
                return false;

            if (txtDep.Tag == null)
                return false;
            if (Spravka_5.CurrentSpravka.CODE_DEP != ((Class_Dep)txtDep.Tag).CODE_DEP)
                return false;

            if (txtVidIzm.Tag == null)
                return false;
            if (Spravka_5.CurrentSpravka.CODE_VIDIZM != ((Class_VidIzm)txtVidIzm.Tag).CODE_VIDIZM)
                return false;

            #region Строки 
            #region Строки раздела III
            // Rows are compared by position, so the same rows in a different order count as a
            // change. A null saved list matches only an empty list view.
            if (Spravka_5.CurrentSpravka.ListDataIST != null)
            {
                if (listViewIST.Items.Count != Spravka_5.CurrentSpravka.ListDataIST.Count)
                    return false;
                else
                {
                    for (int i = 0; i < listViewIST.Items.Count; i++)
                    {
                        // Values are read back from the displayed sub-item text, not from the Tag
                        // objects, so the column layout must match. For sources, column 0 is the
                        // code and columns 1 to 3 are the yearly sums, each parsed with
                        // Decimal.Parse.
                        if (listViewIST.Items[i].SubItems[0].Text != Spravka_5.CurrentSpravka.ListDataIST[i].CODE_IST)
                            return false;

                        if (Decimal.Parse(listViewIST.Items[i].SubItems[1].Text) != Spravka_5.CurrentSpravka.ListDataIST[i].SUM_YEAR1)
                            return false;
                        if (Decimal.Parse(listViewIST.Items[i].SubItems[2].Text) != Spravka_5.CurrentSpravka.ListDataIST[i].SUM_YEAR2)
                            return false;
                        if (Decimal.Parse(listViewIST.Items[i].SubItems[3].Text) != Spravka_5.CurrentSpravka.ListDataIST[i].SUM_YEAR3)
                            return false;
                    }
                }
            }
            else{
                if (listViewIST.Items.Count != 0)
                    return false;
            }
            #endregion

            #region Строки раздела I
            if (Spravka_5.CurrentSpravka.ListDataBA != null)
            {
                if (listViewBA.Items.Count != Spravka_5.CurrentSpravka.ListDataBA.Count)
                    return false;
                else
                {
                    for (int i = 0; i < listViewBA.Items.Count; i++)
                    {
                        // For BA rows, columns 0 to 2 hold the section, target item and expense
                        // type and columns 4 to 6 hold the sums; column 3 is not compared.
                        if (listViewBA.Items[i].SubItems[0].Text != Spravka_5.CurrentSpravka.ListDataBA[i].CODE_RAZDEL)
                            return false;

                        if (listViewBA.Items[i].SubItems[1].Text != Spravka_5.CurrentSpravka.ListDataBA[i].CODE_STATIA)
                            return false;

                        if (listViewBA.Items[i].SubItems[2].Text != Spravka_5.CurrentSpravka.ListDataBA[i].CODE_VID)
                            return false;

                        if (Decimal.Parse(listViewBA.Items[i].SubItems[4].Text) != Spravka_5.CurrentSpravka.ListDataBA[i].SUM_YEAR1)
                            return false;
                        if (Decimal.Parse(listViewBA.Items[i].SubItems[5].Text) != Spravka_5.CurrentSpravka.ListDataBA[i].SUM_YEAR2)
                            return false;
                        if (Decimal.Parse(listViewBA.Items[i].SubItems[6].Text) != Spravka_5.CurrentSpravka.ListDataBA[i].SUM_YEAR3)
                            return false;
                    }
                }
            }
            else
            {
                if (listViewBA.Items.Count != 0)
                    return false;
            }
            #endregion

            #region Строки раздела II
            if (Spravka_5.CurrentSpravka.ListDataLBO != null)
            {
                if (listViewLBO.Items.Count != Spravka_5.CurrentSpravka.ListDataLBO.Count)
                    return false;
                else
                {
                    for (int i = 0; i < listViewLBO.Items.Count; i++)
                    {
                        // LBO rows compare all four codes in columns 0 to 3 and the sums in
                        // columns 4 to 6.
                        if (listViewLBO.Items[i].SubItems[0].Text != Spravka_5.CurrentSpravka.ListDataLBO[i].CODE_RAZDEL)
                            return false;

                        if (listViewLBO.Items[i].SubItems[1].Text != Spravka_5.CurrentSpravka.ListDataLBO[i].CODE_STATIA)
                            return false;

                        if (listViewLBO.Items[i].SubItems[2].Text != Spravka_5.CurrentSpravka.ListDataLBO[i].CODE_VID)
                            return false;

                        if (listViewLBO.Items[i].SubItems[3].Text != Spravka_5.CurrentSpravka.ListDataLBO[i].CODE_KOSGU)
                            return false;


                        if (Decimal.Parse(listViewLBO.Items[i].SubItems[4].Text) != Spravka_5.CurrentSpravka.ListDataLBO[i].SUM_YEAR1)
                            return false;
                        if (Decimal.Parse(listViewLBO.Items[i].SubItems[5].Text) != Spravka_5.CurrentSpravka.ListDataLBO[i].SUM_YEAR2)
                            return false;
                        if (Decimal.Parse(listViewLBO.Items[i].SubItems[6].Text) != Spravka_5.CurrentSpravka.ListDataLBO[i].SUM_YEAR3)
                            return false;
                    }
                }
            }
            else
            {
                if (listViewLBO.Items.Count != 0)
                    return false;
            }
            #endregion
            #endregion

            #region Вопрос
            // Question and extra info are compared only when the form holds a selection; a cleared
            // field does not count as a change.
            if (txtQuestion.Tag != null) 
            {
                if (Spravka_5.CurrentSpravka.CODE_QUESTION != ((Class_QUESTION)txtQuestion.Tag).CODE_QUESTION)
                    return false;
            }
            #endregion

            #region Доп. информация
            if (txtDopInfo.Tag != null) 
            {
                if (Spravka_5.CurrentSpravka.CODE_DOP_INFO != ((Class_DOP_INFO)txtDopInfo.Tag).CODE_DOP_INFO)
                    return false;
            }
            #endregion

            #region Дата основания, Номер основания
            #region Основание
            // The basis date matches only if both sides agree on whether a date is set and, when
            // one is set, on its value; for example, a checked picker against a saved null counts
            // as a change.
            if (Spravka_5.CurrentSpravka.OSNOVANIE != txtOsn.Text)
                return false;

            if (dtOsn.Checked)
            {
                if (Spravka_5.CurrentSpravka.DATE_OSNOVANIE == null || Spravka_5.CurrentSpravka.DATE_OSNOVANIE != dtOsn.Value)
                    return false;
            }
            else
            {
                if (Spravka_5.CurrentSpravka.DATE_OSNOVANIE != null)
                    return false;
            }
            #endregion

            if (Spravka_5.CurrentSpravka.NUM_OSNOVANIE != txtNumOsn.Text)
                return false;
            #endregion

            return true;
        }

        #endregion

        #region Вспомогательные процедуры и функции

        /// <summary>
        /// Строку - число с учетом точек и запятых преобразовать в Decimal
        /// </summary>
        /// <param name="str">Строку - число с учетом точек и запятых преобразовать в Decimal</param>
        /// <returns></returns>
        private decimal StrToDec(string str)
        {
            // Converts text to decimal whichever of '.' or ',' was typed, by replacing both with
            // the current culture's decimal separator before parsing. Under a culture using ',',
            // both "12.5" and "12,5" become 12.5. Text that does not parse, including an empty
            // string, yields 0 because TryParse sets its output to 0 on failure.
            decimal returnValue = 0;
            try
            {
                str = str.Replace(".", NumberFormatInfo.CurrentInfo.NumberDecimalSeparator);
                str = str.Replace(",", NumberFormatInfo.CurrentInfo.NumberDecimalSeparator);
                decimal.TryParse(str, out returnValue);
            }
            catch
            {
                MessageBox.Show("Невозможно " + str + " преобразовать в число!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            return returnValue;
        }

        /// <summary>
        /// Передать данные из полей для ввода в экземпляр класса
        /// </summary>
        /// <returns></returns>
        private Class_Spravka_Data_R FillStringBA()
        {
            // Builds a BA row from the input fields. The chapter code comes from FStart.GGlava,
            // and CODE_KOSGU and COMMENT are always empty strings for BA rows.
            Class_Spravka_Data_R str = new Class_Spravka_Data_R();
            str.CODE_GLAVA = FStart.GGlava._Code_Glava;
            if (!checkNewBK_BA.Checked)
            {
                if (cmbBK_BA.SelectedIndex != -1)
                {
                    // The combined combo text is cut at fixed positions, so its items must follow
                    // the layout 4 characters, separator, 7 characters, separator, 3 characters:
                    // "0104 1234567 121" gives 0104, 1234567 and 121. With no item selected the
                    // three codes stay unset.
                    str.CODE_RAZDEL = cmbBK_BA.Text.Substring(0, 4);
                    str.CODE_STATIA = cmbBK_BA.Text.Substring(5, 7);
                    str.CODE_VID = cmbBK_BA.Text.Substring(13, 3);
                }
            }
            else
            {
                // Manually entered codes are taken as typed; their lengths are checked only by
                // ControlSave.
                str.CODE_RAZDEL = cmbNewRdPr_BA.Text;
                str.CODE_STATIA = cmbNewCS_BA.Text;
                str.CODE_VID = cmbNewVR_BA.Text;
            }

            str.SUM_YEAR1 = StrToDec(txtSummBA1.Text);
            str.SUM_YEAR2 = StrToDec(txtSummBA2.Text);
            str.SUM_YEAR3 = StrToDec(txtSummBA3.Text);
            str.CODE_KOSGU = "";
            str.COMMENT = "";

            return str;
        }

        /// <summary>
        /// Передать данные из полей для ввода в экземпляр класса
        /// </summary>
        /// <returns></returns>
        private Class_Spravka_Data_R FillStringLBO()
        {
            // Builds an LBO row like FillStringBA but with a fourth code. The combined text
            // follows the layout 4+1+7+1+3+1+3, so "0104 1234567 121 211" gives 0104, 1234567, 121
            // and 211.
            Class_Spravka_Data_R str = new Class_Spravka_Data_R();
            str.CODE_GLAVA = FStart.GGlava._Code_Glava;
            if (!checkNewBK_LBO.Checked)
            {
                if (cmbBK_LBO.SelectedIndex != -1)
                {
                    str.CODE_RAZDEL = cmbBK_LBO.Text.Substring(0, 4);
                    str.CODE_STATIA = cmbBK_LBO.Text.Substring(5, 7);
                    str.CODE_VID = cmbBK_LBO.Text.Substring(13, 3);
                    str.CODE_KOSGU = cmbBK_LBO.Text.Substring(17, 3);
                }
            }
            else
            {
                str.CODE_RAZDEL = cmbNewRdPr_LBO.Text;
                str.CODE_STATIA = cmbNewCS_LBO.Text;
                str.CODE_VID = cmbNewVR_LBO.Text;
                str.CODE_KOSGU = cmbNewKOSGU_LBO.Text;
            }

            str.SUM_YEAR1 = StrToDec(txtSummLBO1.Text);
            str.SUM_YEAR2 = StrToDec(txtSummLBO2.Text);
            str.SUM_YEAR3 = StrToDec(txtSummLBO3.Text);
            str.COMMENT = "";

            return str;
        }

        /// <summary>
        /// Builds a source row: the whole cmbIST text becomes the code, and the three sums come
        /// from StrToDec.
        /// </summary>
        private Class_Spravka_Data_IST FillStringIST()
        {
            Class_Spravka_Data_IST str = new Class_Spravka_Data_IST();
            str.CODE_GLAVA = FStart.GGlava._Code_Glava;
            str.CODE_IST = cmbIST.Text;
            str.SUM_YEAR1 = StrToDec(txtSummIST1.Text);
            str.SUM_YEAR2 = StrToDec(txtSummIST2.Text);
            str.SUM_YEAR3 = StrToDec(txtSummIST3.Text);
            str.COMMENT = "";

            return str;
        }

        /// <summary>
        /// Проверить нет ли в списке обновленных данных
        /// </summary>
        /// <returns></returns>
        private bool ControlRefreshBA()
        {
            // Reports whether the entered codes match an existing BA row whose sums differ from
            // the entered ones, which is what enables Refresh. It looks only when at least one BA
            // row is selected, but then scans every row, not only the selected one, and stops at
            // the first match with different sums.
            bool returnValue = false;
            Class_Spravka_Data_R str = FillStringBA();

            if (listViewBA.SelectedItems.Count > 0)
            {
                for (int i = 0; i < listViewBA.Items.Count; i++)
                {
                    // Rows match on section, target item and expense type only.
                    if (str.CODE_RAZDEL == ((Class_Spravka_Data_R)listViewBA.Items[i].Tag).CODE_RAZDEL
                        && str.CODE_STATIA == ((Class_Spravka_Data_R)listViewBA.Items[i].Tag).CODE_STATIA
                        && str.CODE_VID == ((Class_Spravka_Data_R)listViewBA.Items[i].Tag).CODE_VID
                        && str.CODE_KOSGU != "LBO")
                    {
                        // A difference in any one of the three yearly sums is enough.
                        if (str.SUM_YEAR1 != ((Class_Spravka_Data_R)listViewBA.Items[i].Tag).SUM_YEAR1
                            || str.SUM_YEAR2 != ((Class_Spravka_Data_R)listViewBA.Items[i].Tag).SUM_YEAR2
                            || str.SUM_YEAR3 != ((Class_Spravka_Data_R)listViewBA.Items[i].Tag).SUM_YEAR3)
                        {
                            returnValue = true;
                            break;
                        }
                    }
                }
            }
            else
                returnValue = false;

            return returnValue;
        }

        /// <summary>
        /// Проверить нет ли в списке обновленных данных
        /// </summary>
        /// <returns></returns>
        private bool ControlRefreshLBO()
        {
            // Same test for LBO rows, matching all four codes and scanning whenever the list is
            // non-empty. Example: for a row 0104/1234567/121/211 with sums 100, 0, 0, entering the
            // same codes with 150, 0, 0 gives true, while entering 100, 0, 0 again gives false.
            bool returnValue = false;
            Class_Spravka_Data_R str = FillStringLBO();

            if (listViewLBO.Items.Count > 0)
            {
                for (int i = 0; i < listViewLBO.Items.Count; i++)
                {
                    if (str.CODE_RAZDEL == ((Class_Spravka_Data_R)listViewLBO.Items[i].Tag).CODE_RAZDEL
                        && str.CODE_STATIA == ((Class_Spravka_Data_R)listViewLBO.Items[i].Tag).CODE_STATIA
                        && str.CODE_VID == ((Class_Spravka_Data_R)listViewLBO.Items[i].Tag).CODE_VID
                        && str.CODE_KOSGU == ((Class_Spravka_Data_R)listViewLBO.Items[i].Tag).CODE_KOSGU)
                    {
                        if (str.SUM_YEAR1 != ((Class_Spravka_Data_R)listViewLBO.Items[i].Tag).SUM_YEAR1
                            || str.SUM_YEAR2 != ((Class_Spravka_Data_R)listViewLBO.Items[i].Tag).SUM_YEAR2
                            || str.SUM_YEAR3 != ((Class_Spravka_Data_R)listViewLBO.Items[i].Tag).SUM_YEAR3)
                        {
                            returnValue = true;
                            break;
                        }
                    }
                }
            }
            else
                returnValue = false;

            return returnValue;
        }

        /// <summary>
        /// Same test for source rows, matched by the source code alone.
        /// </summary>
        private bool ControlRefreshIST()
        {
            bool returnValue = false;
            Class_Spravka_Data_IST str = FillStringIST();

            if (listViewIST.Items.Count > 0)
            {
                for (int i = 0; i < listViewIST.Items.Count; i++)
                {
                    if (str.CODE_IST == ((Class_Spravka_Data_IST)listViewIST.Items[i].Tag).CODE_IST)
                    {
                        if (str.SUM_YEAR1 != ((Class_Spravka_Data_IST)listViewIST.Items[i].Tag).SUM_YEAR1
                            || str.SUM_YEAR2 != ((Class_Spravka_Data_IST)listViewIST.Items[i].Tag).SUM_YEAR2
                            || str.SUM_YEAR3 != ((Class_Spravka_Data_IST)listViewIST.Items[i].Tag).SUM_YEAR3)
                        {
                            returnValue = true;
                            break;
                        }
                    }
                }
            }
            else
                returnValue = false;

            return returnValue;
        }

        #endregion

        #region Ввод только чисел с точкой или дефисом для чисел
        /// <summary>
        /// KeyDown helper for the sum text boxes. Only Delete is acted on, and only when the caret
        /// stands just before the decimal separator right after a single integer digit; the text is
        /// cut here, and e.Handled is not set.
        /// </summary>
        private void txtKeyDown(TextBox _TextBox, KeyEventArgs e)
        {
            string strCurrent = _TextBox.Text;
            int CountCharacter = _TextBox.Text.Length;
            int iCurrentPosit = _TextBox.SelectionStart;
            char[] SeparatorPoint = ".,".ToCharArray();
            int IndexPoint = _TextBox.Text.IndexOfAny(SeparatorPoint);

            #region for numeric
            switch (e.KeyValue)
            {
                //Разрешаем нажимать Enter - чтоб работали кнопки формы
                case (int)Keys.Enter:
                    break;


                //Обработка Delete перед разделителем
                case (int)Keys.Delete:
                    // Case with a leading minus and the caret after it: "-8,8" with the caret at 1
                    // and the separator at 2 is replaced by its text from index 2, which is ",8".
                    if (CountCharacter > 0 && strCurrent.Substring(0, 1) == "-" && (iCurrentPosit + 1) == IndexPoint && iCurrentPosit == 1)// -8,8*|*
                        _TextBox.Text = _TextBox.Text.Substring(2, (CountCharacter - 2)).ToString();

                    // Case without a minus: "8,5" with the caret at 0 and the separator at 1 is
                    // replaced by its text from index 1, which is ",5".
                    if (iCurrentPosit == 0 && (iCurrentPosit + 1) == IndexPoint && IndexPoint > -1)
                        _TextBox.Text = _TextBox.Text.Substring(1, (CountCharacter - 1)).ToString();
                    break;
            }
            #endregion
        }

        /// <summary>
        /// KeyPress helper that filters typed characters for a sum field. It allows an optional
        /// leading minus, digits and one '.' or ',' with at most CountSignAfterPoint digits after
        /// it, and rejects every other character by setting e.Handled. The text is read before the
        /// key takes effect, so CountCharacter and IndexPoint describe the text as it was.
        /// </summary>
        private void txtKeyPress(TextBox _TextBox, KeyPressEventArgs e, int CountSignAfterPoint)
        {
            string strCurrent = _TextBox.Text;
            int CountCharacter = _TextBox.Text.Length;
            int iCurrentPosit = _TextBox.SelectionStart;
            char[] SeparatorPoint = ".,".ToCharArray();
            int IndexPoint = _TextBox.Text.IndexOfAny(SeparatorPoint);
            int CuntFractPart;

            #region Minus
            switch (e.KeyChar.ToString())
            {
                // A minus is accepted only at position 0 and only if the text does not already
                // start with one; into empty text it is always accepted.
                case "-":
                    if (CountCharacter > 0)
                        if (iCurrentPosit != 0 || strCurrent.Substring(0, 1) == "-")
                            e.Handled = true;
                    break;
                #endregion
                #region BackSpace
                case "\b":
                    // Backspace right after a single leading digit that precedes the separator
                    // removes the digit and the separator together: "8.8" with the caret at 1
                    // becomes "8". The second check does the same after a minus: "-8.8" with the
                    // caret at 2 becomes "8".
                    if (iCurrentPosit == 1 && iCurrentPosit < CountCharacter && iCurrentPosit == IndexPoint)//8.8* |*
                        _TextBox.Text = _TextBox.Text.Substring(2, (CountCharacter - 2)).ToString();

                    if (iCurrentPosit == 2 && strCurrent.Substring(0, 1) == "-" && iCurrentPosit < CountCharacter && iCurrentPosit == IndexPoint)
                        _TextBox.Text = _TextBox.Text.Substring(3, (CountCharacter - 3)).ToString();
                    break;
                #endregion
                #region Number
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
                    // The first rule decides from scratch and rejects a digit typed in front of a
                    // leading minus. The later rules only ever reject, so they override it.
                    if (CountCharacter > 0)
                        e.Handled = !(iCurrentPosit != 0 || !(strCurrent.Substring(0, 1) == "-"));

                    // Blocks a digit right after a leading zero: with "0" at the start and the
                    // caret at 1 the key is refused, and likewise after "-0".
                    if (CountCharacter > 0 && iCurrentPosit == 1 && strCurrent.Substring(0, 1) == "0")
                        e.Handled = true;

                    if (CountCharacter > 1 && iCurrentPosit == 2 && strCurrent.Substring(0, 2) == "-0")
                        e.Handled = true;

                    // Limits the fraction: once it already holds CountSignAfterPoint digits,
                    // digits are refused at or after the separator but still allowed in the
                    // integer part. With a limit of 2, "12.34" refuses a digit at caret 5 but
                    // accepts one at caret 1.
                    if (IndexPoint > -1)
                        if (!(CountCharacter - (IndexPoint + 1) < CountSignAfterPoint))//установить количество знаков после точки //8.88888888888888888 - >0.8
                            if (!(iCurrentPosit < IndexPoint))                           //позволить вводить знак до точки            //8.88888888888888888|*|.88888888
                                e.Handled = true;
                    break;
                #endregion
                #region Point
                case ".":
                case ",":
                    // The separator rules run in sequence and each later one can override the
                    // earlier: first a separator is refused at position 0, then it is refused if
                    // one already exists.
                    if (CountCharacter > 0)
                        e.Handled = !(iCurrentPosit != 0);//запретить вводить точку в начале //|*|,88888

                    if (IndexPoint > -1)
                        e.Handled = true;//Запретить вводить несколько точек

                    // CuntFractPart counts the characters to the right of the caret. A separator
                    // is accepted only at the end of the text or exactly CountSignAfterPoint
                    // characters from the end, and never into empty text. With a limit of 2,
                    // "1234" accepts it at caret 2, giving "12.34", or at caret 4, but not at
                    // caret 1.
                    CuntFractPart = CountCharacter - iCurrentPosit;
                    if (CuntFractPart != CountSignAfterPoint && CuntFractPart != 0 || CountCharacter == 0)
                        e.Handled = true;
                    break;
                #endregion
                #region Other
                // Any other character, including letters and spaces, is refused.
                default:
                    e.Handled = true;
                    break;
                    #endregion
            }
        }
        #endregion

        #region Обработка событий

        #region Выполнение действий с формой

        //Выход из формы
        private void btnQuit_Click(object sender, EventArgs e)
        {
            Close();
        }

        //Сохранение справки
        private void btnSave_Click(object sender, EventArgs e)
        {
            // The form is copied into CurrentSpravka first; Write runs only if that copy
            // succeeded, and its result decides which message is shown. ControlSave runs
            // afterwards whatever the outcome, so the buttons reflect the state after saving.
            if (FillClassSpravka())
            {
                if (Spravka_5.CurrentSpravka.Write())
                {
                    MessageBox.Show("Данная справка сохранена!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                    MessageBox.Show("Данная справка не сохранена!\nОбратитесь к разработчику.", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            ControlSave();
        }

        //Инициализация формы
        private void Frm_CreateSpravka_Load(object sender, EventArgs e)
        {
            // Loading only calls FillSprInform.
            FillSprInform();
        }

        #endregion

        #region Первая страница
        //Департамент
        private void btnDep_Click(object sender, EventArgs e)
        {
            // The department is picked through a Frm_Spr form over CollectionSpr.ListDep. The
            // chosen object is read back from frm.Tag, and null clears the text field. A chosen
            // department also refills the budget-code combo boxes through FillCmb_BK.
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

        //Обработка нажатия Enter для Департамента
        private void txtDep_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter opens the picker; every other character is swallowed, so the field can only be
            // filled through the picker.
            if (e.KeyChar.ToString() == "\r")
            {
                btnDep_Click(sender, e);
            }
            else
                e.Handled = true;
        }

        //Вид изменения
        private void btnVidIzm_Click(object sender, EventArgs e)
        {
            // Change type and question exclude each other: type "111" and question "501" cannot
            // both be set. ClassControls.EnVidIzm111, passed to InitForm here, is maintained by
            // btnQuestion_Click.
            Frm_Spr frm = new Frm_Spr();
            frm.InitForm(CollectionSpr.ListVidIzm, ClassControls.EnVidIzm111);
            txtVidIzm.Tag = frm.Tag;
            if (frm.Tag != null)
            {
                txtVidIzm.Text = ((Class_VidIzm)txtVidIzm.Tag).CODE_VIDIZM + " - " + ((Class_VidIzm)txtVidIzm.Tag).F_NAME_VIDIZM;

                // Choosing type 111 sets EnVopr501 to false for the next question picker and
                // clears a question 501 already chosen; any other type sets it back to true.
                // Cancelling the picker leaves the flag as it was.
                if (((Class_VidIzm)txtVidIzm.Tag).CODE_VIDIZM == "111")
                {
                    ClassControls.EnVopr501 = false;

                    if (txtQuestion.Tag != null)
                    {
                        if (((Class_QUESTION)txtQuestion.Tag).CODE_QUESTION == "501")
                        {
                            txtQuestion.Tag = null;
                            this.txtQuestion.Text = "";
                            ClassControls.EnVopr501 = false;
                        }
                    }
                }
                else
                    ClassControls.EnVopr501 = true;
            }
            else
                txtVidIzm.Text = "";
            // AnalizeVidIzm runs after both a choice and a cancel, followed by ControlSave to
            // refresh the status text and buttons.
            AnalizeVidIzm();
            ControlSave();
        }

        //Обработка нажатия Enter для вида изменения
        private void txtVidIzm_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar.ToString() == "\r")
            {
                btnVidIzm_Click(sender, e);
            }
            else
                e.Handled = true;
        }

        //Вопрос
        private void btnQuestion_Click(object sender, EventArgs e)
        {
            // Mirror of btnVidIzm_Click: the picker is given EnVopr501, and choosing question 501
            // clears a change type 111 and sets EnVidIzm111 to false; any other question sets it
            // back to true.
            Frm_Spr frm = new Frm_Spr();
            frm.InitForm(CollectionSpr.ListQUESTION, ClassControls.EnVopr501);
            txtQuestion.Tag = frm.Tag;
            if (frm.Tag != null)
            {
                txtQuestion.Text = ((Class_QUESTION)txtQuestion.Tag).CODE_QUESTION + " - " + ((Class_QUESTION)txtQuestion.Tag).F_NAME_QUESTION;

                if (((Class_QUESTION)txtQuestion.Tag).CODE_QUESTION == "501")
                {
                    ClassControls.EnVidIzm111 = false;

                    if (txtVidIzm.Tag != null)
                    {
                        if (((Class_VidIzm)txtVidIzm.Tag).CODE_VIDIZM == "111")
                        {
                            txtVidIzm.Tag = null;
                            this.txtVidIzm.Text = "";
                            ClassControls.EnVidIzm111 = false;
                        }
                    }
                }
                else
                    ClassControls.EnVidIzm111 = true;
            }
            else
                txtQuestion.Text = "";

            AnalizeVidIzm();

            ControlSave();
        }

        //Обработка нажатия Enter для Вопроса
        private void txtQuestion_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Same Enter-only handling as for the department.
            if (e.KeyChar.ToString() == "\r")
            {
                btnQuestion_Click(sender, e);
            }
            else
                e.Handled = true;
        }
        #endregion

        #endregion
    }
}
