/*
 * Shows a window that lists records of one of two kinds, chosen by the number passed to LoadForm
 * (5 uses Spravka_5 and Class_Spravka_5, 9 uses Spravka_9 and Class_Spravka_9). It filters them by
 * the status check boxes, sorts them by clicking a column header, and moves the selected records
 * between statuses: conform, unload to XML, confirm, annul, or return to draft. It also creates,
 * views, edits, deletes and prints records. FillListView reloads the data, passes it through
 * SelectData and builds one row per record with the record object in the row's Tag. ControlButtons
 * then works out which buttons apply to the current selection and stores the selected numbers in
 * SelNumSpr, so the next refill can select the same rows again. flgFillLV keeps selection events
 * raised during a refill from reaching ControlButtons. Every status action checks each record's
 * status and lock again before changing it, and refills the list afterwards.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using System.Data;

namespace RR
{
    public class Frm_ListSpravki : Form
    {
        /// <summary>
        /// The Tag string on each column header is the key that lvSpR_ColumnClick matches to choose
        /// a sort field. The column order must stay in step with the order in which FillListView
        /// adds the SubItems of each row.
        /// </summary>
        private ColumnHeader NUM_SPRAVKA;
        private ColumnHeader DATE_FORPRINT;
        private ColumnHeader STATUS;
        private ColumnHeader CODE_DEP;
        private ColumnHeader FIO_EXECUTOR;
        private ColumnHeader CODE_VIDIZM;
        /// <summary>
        /// The BA, LBO and IST total columns show the record's values through ToString. Sorting on
        /// them uses the values themselves, so the order follows the property type, not the
        /// displayed text.
        /// </summary>
        private ColumnHeader BA_ITOGO_YEAR1;
        private ColumnHeader BA_ITOGO_YEAR2;
        private ColumnHeader BA_ITOGO_YEAR3;
        /// <summary>
        /// InitializeComponent gives this container zero width and hides all four tool strip
        /// panels.
        /// </summary>
        private ToolStripContainer toolStripContainer2;
        /// <summary>
        /// Group of status filter check boxes. Checking or unchecking any of them refills the list
        /// through its CheckedChanged handler.
        /// </summary>
        private GroupBox grpBoxViewStatus;
        private CheckBox checkConform;
        private CheckBox checkDraft;
        /// <summary>
        /// Group of status-change buttons. ControlButtons enables each one from the statuses found
        /// among the selected rows.
        /// </summary>
        private GroupBox grpBoxChangeStatus;
        private Button btnUnload;
        private Button btnConform;
        /// <summary>
        /// Group of record operations. Add is always enabled once anything is selected; View, Edit
        /// and Print need exactly one selected row.
        /// </summary>
        private GroupBox grpBoxOperation;
        private Button btnPrint;
        private Button btnDelete;
        private Button btnView;
        private Button btnAdd;
        private Button btnRespond;
        private Button btnEdit;
        private CheckBox checkAnnual;
        private CheckBox checkConfirm;
        private CheckBox checkUnload;
        /// <summary>
        /// The IST columns have values only in type-5 rows; LoadForm removes these three columns
        /// for type 9.
        /// </summary>
        private ColumnHeader IST_ITOGO_YEAR1;
        private ColumnHeader IST_ITOGO_YEAR2;
        private ColumnHeader IST_ITOGO_YEAR3;
        private ColumnHeader LBO_ITOGO_YEAR1;
        private ColumnHeader LBO_ITOGO_YEAR2;
        private ColumnHeader LBO_ITOGO_YEAR3;
        private Button btnAnnual;
        private Button btnConfirm;
        private Button BtnCancel;
        /// <summary>
        /// Every ListViewItem's Tag holds the Class_Spravka_5 or Class_Spravka_9 object it was
        /// built from, and all handlers cast Tag back to reach the record.
        /// </summary>
        private ListView lvSpr;
        /// <summary>
        /// Status-bar label passed in by LoadForm. It stays null until LoadForm runs, and
        /// Frm_ListSpravki_FormClosing writes to it, so LoadForm has to be called before the form
        /// can close.
        /// </summary>
        private ToolStripStatusLabel Lprg;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer component container is disposed here, and only on an explicit
            // dispose. The controls themselves are released by base.Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Must run last so the base Form tears down its child controls after the designer
            // components are gone.
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lvSpr = new System.Windows.Forms.ListView();
            this.NUM_SPRAVKA = new System.Windows.Forms.ColumnHeader();
            this.DATE_FORPRINT = new System.Windows.Forms.ColumnHeader();
            this.STATUS = new System.Windows.Forms.ColumnHeader();
            this.CODE_DEP = new System.Windows.Forms.ColumnHeader();
            this.FIO_EXECUTOR = new System.Windows.Forms.ColumnHeader();
            this.CODE_VIDIZM = new System.Windows.Forms.ColumnHeader();
            this.BA_ITOGO_YEAR1 = new System.Windows.Forms.ColumnHeader();
            this.BA_ITOGO_YEAR2 = new System.Windows.Forms.ColumnHeader();
            this.BA_ITOGO_YEAR3 = new System.Windows.Forms.ColumnHeader();
            this.LBO_ITOGO_YEAR1 = new System.Windows.Forms.ColumnHeader();
            this.LBO_ITOGO_YEAR2 = new System.Windows.Forms.ColumnHeader();
            this.LBO_ITOGO_YEAR3 = new System.Windows.Forms.ColumnHeader();
            this.IST_ITOGO_YEAR1 = new System.Windows.Forms.ColumnHeader();
            this.IST_ITOGO_YEAR2 = new System.Windows.Forms.ColumnHeader();
            this.IST_ITOGO_YEAR3 = new System.Windows.Forms.ColumnHeader();
            this.toolStripContainer2 = new System.Windows.Forms.ToolStripContainer();
            this.grpBoxViewStatus = new System.Windows.Forms.GroupBox();
            this.checkUnload = new System.Windows.Forms.CheckBox();
            this.checkAnnual = new System.Windows.Forms.CheckBox();
            this.checkConfirm = new System.Windows.Forms.CheckBox();
            this.checkConform = new System.Windows.Forms.CheckBox();
            this.checkDraft = new System.Windows.Forms.CheckBox();
            this.grpBoxChangeStatus = new System.Windows.Forms.GroupBox();
            this.btnAnnual = new System.Windows.Forms.Button();
            this.btnConfirm = new System.Windows.Forms.Button();
            this.btnRespond = new System.Windows.Forms.Button();
            this.btnUnload = new System.Windows.Forms.Button();
            this.btnConform = new System.Windows.Forms.Button();
            this.grpBoxOperation = new System.Windows.Forms.GroupBox();
            this.btnEdit = new System.Windows.Forms.Button();
            this.btnPrint = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnView = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.BtnCancel = new System.Windows.Forms.Button();
            this.toolStripContainer2.SuspendLayout();
            this.grpBoxViewStatus.SuspendLayout();
            this.grpBoxChangeStatus.SuspendLayout();
            this.grpBoxOperation.SuspendLayout();
            this.SuspendLayout();
            // 
            // lvSpr
            // 
            this.lvSpr.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lvSpr.BackColor = System.Drawing.Color.Gainsboro;
            this.lvSpr.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.NUM_SPRAVKA,
            this.DATE_FORPRINT,
            this.STATUS,
            this.CODE_DEP,
            this.FIO_EXECUTOR,
            this.CODE_VIDIZM,
            this.BA_ITOGO_YEAR1,
            this.BA_ITOGO_YEAR2,
            this.BA_ITOGO_YEAR3,
            this.LBO_ITOGO_YEAR1,
            this.LBO_ITOGO_YEAR2,
            this.LBO_ITOGO_YEAR3,
            this.IST_ITOGO_YEAR1,
            this.IST_ITOGO_YEAR2,
            this.IST_ITOGO_YEAR3});
            this.lvSpr.FullRowSelect = true;
            this.lvSpr.GridLines = true;
            this.lvSpr.HideSelection = false;
            this.lvSpr.Location = new System.Drawing.Point(12, 11);
            this.lvSpr.Name = "lvSpr";
            this.lvSpr.Size = new System.Drawing.Size(699, 549);
            this.lvSpr.TabIndex = 0;
            this.lvSpr.UseCompatibleStateImageBehavior = false;
            this.lvSpr.View = System.Windows.Forms.View.Details;
            this.lvSpr.SelectedIndexChanged += new System.EventHandler(this.lvSpBA_SelectedIndexChanged);
            this.lvSpr.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvSpR_ColumnClick);
            // 
            // NUM_SPRAVKA
            // 
            this.NUM_SPRAVKA.Tag = "NUM_SPRAVKA";
            this.NUM_SPRAVKA.Text = "№";
            this.NUM_SPRAVKA.Width = 29;
            // 
            // DATE_FORPRINT
            // 
            this.DATE_FORPRINT.Tag = "DATE_FORPRINT";
            this.DATE_FORPRINT.Text = "Дата";
            // 
            // STATUS
            // 
            this.STATUS.Tag = "STATUS";
            this.STATUS.Text = "Статус/Дата изменения";
            this.STATUS.Width = 152;
            // 
            // CODE_DEP
            // 
            this.CODE_DEP.Tag = "CODE_DEP";
            this.CODE_DEP.Text = "Код деп.";
            this.CODE_DEP.Width = 92;
            // 
            // FIO_EXECUTOR
            // 
            this.FIO_EXECUTOR.Tag = "FIO_EXECUTOR";
            this.FIO_EXECUTOR.Text = "Ф.И.О. исполнителя";
            this.FIO_EXECUTOR.Width = 139;
            // 
            // CODE_VIDIZM
            // 
            this.CODE_VIDIZM.Tag = "CODE_VIDIZM";
            this.CODE_VIDIZM.Text = "Код вида изменения";
            this.CODE_VIDIZM.Width = 125;
            // 
            // BA_ITOGO_YEAR1
            // 
            this.BA_ITOGO_YEAR1.Tag = "BA_ITOGO_YEAR1";
            this.BA_ITOGO_YEAR1.Text = "БА тек. фин. год";
            this.BA_ITOGO_YEAR1.Width = 86;
            // 
            // BA_ITOGO_YEAR2
            // 
            this.BA_ITOGO_YEAR2.Tag = "BA_ITOGO_YEAR2";
            this.BA_ITOGO_YEAR2.Text = "БА на I год";
            this.BA_ITOGO_YEAR2.Width = 84;
            // 
            // BA_ITOGO_YEAR3
            // 
            this.BA_ITOGO_YEAR3.Tag = "BA_ITOGO_YEAR3";
            this.BA_ITOGO_YEAR3.Text = "БА на II год";
            this.BA_ITOGO_YEAR3.Width = 84;
            // 
            // LBO_ITOGO_YEAR1
            // 
            this.LBO_ITOGO_YEAR1.Tag = "LBO_ITOGO_YEAR1";
            this.LBO_ITOGO_YEAR1.Text = "ЛБО тек. фин. год";
            // 
            // LBO_ITOGO_YEAR2
            // 
            this.LBO_ITOGO_YEAR2.Tag = "LBO_ITOGO_YEAR2";
            this.LBO_ITOGO_YEAR2.Text = "ЛБО на I год";
            // 
            // LBO_ITOGO_YEAR3
            // 
            this.LBO_ITOGO_YEAR3.Tag = "LBO_ITOGO_YEAR3";
            this.LBO_ITOGO_YEAR3.Text = "ЛБО на II год";
            // 
            // IST_ITOGO_YEAR1
            // 
            this.IST_ITOGO_YEAR1.Tag = "IST_ITOGO_YEAR1";
            this.IST_ITOGO_YEAR1.Text = "Источники тек. фин. год";
            // 
            // IST_ITOGO_YEAR2
            // 
            this.IST_ITOGO_YEAR2.Tag = "IST_ITOGO_YEAR2";
            this.IST_ITOGO_YEAR2.Text = "Источники на I год";
            // 
            // IST_ITOGO_YEAR3
            // 
            this.IST_ITOGO_YEAR3.Tag = "IST_ITOGO_YEAR3";
            this.IST_ITOGO_YEAR3.Text = "Источники на II год";
            // 
            // toolStripContainer2
            // 
            this.toolStripContainer2.BottomToolStripPanelVisible = false;
            // 
            // toolStripContainer2.ContentPanel
            // 
            this.toolStripContainer2.ContentPanel.Size = new System.Drawing.Size(0, 483);
            this.toolStripContainer2.LeftToolStripPanelVisible = false;
            this.toolStripContainer2.Location = new System.Drawing.Point(754, 24);
            this.toolStripContainer2.Name = "toolStripContainer2";
            this.toolStripContainer2.RightToolStripPanelVisible = false;
            this.toolStripContainer2.Size = new System.Drawing.Size(0, 483);
            this.toolStripContainer2.TabIndex = 4;
            this.toolStripContainer2.Text = "toolStripContainer2";
            this.toolStripContainer2.TopToolStripPanelVisible = false;
            // 
            // grpBoxViewStatus
            // 
            this.grpBoxViewStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.grpBoxViewStatus.Controls.Add(this.checkUnload);
            this.grpBoxViewStatus.Controls.Add(this.checkAnnual);
            this.grpBoxViewStatus.Controls.Add(this.checkConfirm);
            this.grpBoxViewStatus.Controls.Add(this.checkConform);
            this.grpBoxViewStatus.Controls.Add(this.checkDraft);
            this.grpBoxViewStatus.Location = new System.Drawing.Point(726, 391);
            this.grpBoxViewStatus.Name = "grpBoxViewStatus";
            this.grpBoxViewStatus.Size = new System.Drawing.Size(176, 116);
            this.grpBoxViewStatus.TabIndex = 7;
            this.grpBoxViewStatus.TabStop = false;
            this.grpBoxViewStatus.Text = "Отбор по статусам";
            // 
            // checkUnload
            // 
            this.checkUnload.AutoSize = true;
            this.checkUnload.Location = new System.Drawing.Point(6, 56);
            this.checkUnload.Name = "checkUnload";
            this.checkUnload.Size = new System.Drawing.Size(83, 17);
            this.checkUnload.TabIndex = 7;
            this.checkUnload.Text = "Выгружено";
            this.checkUnload.UseVisualStyleBackColor = true;
            this.checkUnload.CheckedChanged += new System.EventHandler(this.checkUnload_CheckedChanged);
            // 
            // checkAnnual
            // 
            this.checkAnnual.AutoSize = true;
            this.checkAnnual.Location = new System.Drawing.Point(6, 92);
            this.checkAnnual.Name = "checkAnnual";
            this.checkAnnual.Size = new System.Drawing.Size(98, 17);
            this.checkAnnual.TabIndex = 4;
            this.checkAnnual.Text = "Аннулировано";
            this.checkAnnual.UseVisualStyleBackColor = true;
            this.checkAnnual.CheckedChanged += new System.EventHandler(this.checkAnnual_CheckedChanged);
            // 
            // checkConfirm
            // 
            this.checkConfirm.AutoSize = true;
            this.checkConfirm.Location = new System.Drawing.Point(6, 74);
            this.checkConfirm.Name = "checkConfirm";
            this.checkConfirm.Size = new System.Drawing.Size(89, 17);
            this.checkConfirm.TabIndex = 3;
            this.checkConfirm.Text = "Утверждено";
            this.checkConfirm.UseVisualStyleBackColor = true;
            this.checkConfirm.CheckedChanged += new System.EventHandler(this.checkConfirm_CheckedChanged);
            // 
            // checkConform
            // 
            this.checkConform.AutoSize = true;
            this.checkConform.Location = new System.Drawing.Point(6, 37);
            this.checkConform.Name = "checkConform";
            this.checkConform.Size = new System.Drawing.Size(92, 17);
            this.checkConform.TabIndex = 1;
            this.checkConform.Text = "Согласовано";
            this.checkConform.UseVisualStyleBackColor = true;
            this.checkConform.CheckedChanged += new System.EventHandler(this.checkConform_CheckedChanged);
            // 
            // checkDraft
            // 
            this.checkDraft.AutoSize = true;
            this.checkDraft.Checked = true;
            this.checkDraft.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkDraft.Location = new System.Drawing.Point(6, 19);
            this.checkDraft.Name = "checkDraft";
            this.checkDraft.Size = new System.Drawing.Size(76, 17);
            this.checkDraft.TabIndex = 0;
            this.checkDraft.Text = "Черновик";
            this.checkDraft.UseVisualStyleBackColor = true;
            this.checkDraft.CheckedChanged += new System.EventHandler(this.checkDraft_CheckedChanged);
            // 
            // grpBoxChangeStatus
            // 
            this.grpBoxChangeStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.grpBoxChangeStatus.Controls.Add(this.btnAnnual);
            this.grpBoxChangeStatus.Controls.Add(this.btnConfirm);
            this.grpBoxChangeStatus.Controls.Add(this.btnRespond);
            this.grpBoxChangeStatus.Controls.Add(this.btnUnload);
            this.grpBoxChangeStatus.Controls.Add(this.btnConform);
            this.grpBoxChangeStatus.Location = new System.Drawing.Point(726, 200);
            this.grpBoxChangeStatus.Name = "grpBoxChangeStatus";
            this.grpBoxChangeStatus.Size = new System.Drawing.Size(176, 185);
            this.grpBoxChangeStatus.TabIndex = 6;
            this.grpBoxChangeStatus.TabStop = false;
            this.grpBoxChangeStatus.Text = "Изменение статуса";
            // 
            // btnAnnual
            // 
            this.btnAnnual.Location = new System.Drawing.Point(6, 115);
            this.btnAnnual.Name = "btnAnnual";
            this.btnAnnual.Size = new System.Drawing.Size(164, 26);
            this.btnAnnual.TabIndex = 9;
            this.btnAnnual.Text = "Аннулировать";
            this.btnAnnual.UseVisualStyleBackColor = true;
            this.btnAnnual.Click += new System.EventHandler(this.btnAnnual_Click);
            // 
            // btnConfirm
            // 
            this.btnConfirm.Location = new System.Drawing.Point(6, 83);
            this.btnConfirm.Name = "btnConfirm";
            this.btnConfirm.Size = new System.Drawing.Size(164, 26);
            this.btnConfirm.TabIndex = 8;
            this.btnConfirm.Text = "Утвердить";
            this.btnConfirm.UseVisualStyleBackColor = true;
            this.btnConfirm.Click += new System.EventHandler(this.btnConfirm_Click);
            // 
            // btnRespond
            // 
            this.btnRespond.Location = new System.Drawing.Point(6, 146);
            this.btnRespond.Name = "btnRespond";
            this.btnRespond.Size = new System.Drawing.Size(164, 26);
            this.btnRespond.TabIndex = 7;
            this.btnRespond.Text = "Вернуть в черновик";
            this.btnRespond.UseVisualStyleBackColor = true;
            this.btnRespond.Click += new System.EventHandler(this.btnRespond_Click);
            // 
            // btnUnload
            // 
            this.btnUnload.Location = new System.Drawing.Point(6, 51);
            this.btnUnload.Name = "btnUnload";
            this.btnUnload.Size = new System.Drawing.Size(164, 26);
            this.btnUnload.TabIndex = 4;
            this.btnUnload.Text = "Выгрузить";
            this.btnUnload.UseVisualStyleBackColor = true;
            this.btnUnload.Click += new System.EventHandler(this.btnUnload_Click);
            // 
            // btnConform
            // 
            this.btnConform.Location = new System.Drawing.Point(6, 19);
            this.btnConform.Name = "btnConform";
            this.btnConform.Size = new System.Drawing.Size(164, 26);
            this.btnConform.TabIndex = 3;
            this.btnConform.Text = "Согласовать";
            this.btnConform.UseVisualStyleBackColor = true;
            this.btnConform.Click += new System.EventHandler(this.btnConform_Click);
            // 
            // grpBoxOperation
            // 
            this.grpBoxOperation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.grpBoxOperation.Controls.Add(this.btnEdit);
            this.grpBoxOperation.Controls.Add(this.btnPrint);
            this.grpBoxOperation.Controls.Add(this.btnDelete);
            this.grpBoxOperation.Controls.Add(this.btnView);
            this.grpBoxOperation.Controls.Add(this.btnAdd);
            this.grpBoxOperation.Location = new System.Drawing.Point(726, 11);
            this.grpBoxOperation.Name = "grpBoxOperation";
            this.grpBoxOperation.Size = new System.Drawing.Size(176, 183);
            this.grpBoxOperation.TabIndex = 5;
            this.grpBoxOperation.TabStop = false;
            this.grpBoxOperation.Text = "Операции";
            // 
            // btnEdit
            // 
            this.btnEdit.Location = new System.Drawing.Point(6, 83);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(164, 26);
            this.btnEdit.TabIndex = 4;
            this.btnEdit.Text = "Редактирование";
            this.btnEdit.UseVisualStyleBackColor = true;
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // btnPrint
            // 
            this.btnPrint.Location = new System.Drawing.Point(6, 147);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(164, 26);
            this.btnPrint.TabIndex = 3;
            this.btnPrint.Text = "Печать";
            this.btnPrint.UseVisualStyleBackColor = true;
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(6, 115);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(164, 26);
            this.btnDelete.TabIndex = 2;
            this.btnDelete.Text = "Удалить";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnView
            // 
            this.btnView.Location = new System.Drawing.Point(6, 51);
            this.btnView.Name = "btnView";
            this.btnView.Size = new System.Drawing.Size(164, 26);
            this.btnView.TabIndex = 1;
            this.btnView.Text = "Просмотр";
            this.btnView.UseVisualStyleBackColor = true;
            this.btnView.Click += new System.EventHandler(this.btnView_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(6, 19);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(164, 26);
            this.btnAdd.TabIndex = 0;
            this.btnAdd.Text = "Создать";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // BtnCancel
            // 
            this.BtnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.BtnCancel.Location = new System.Drawing.Point(732, 533);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.Size = new System.Drawing.Size(164, 27);
            this.BtnCancel.TabIndex = 315;
            this.BtnCancel.Text = "Выход";
            this.BtnCancel.UseVisualStyleBackColor = true;
            this.BtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
            // 
            // Frm_ListSpravki
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.BtnCancel;
            this.ClientSize = new System.Drawing.Size(914, 572);
            this.Controls.Add(this.BtnCancel);
            this.Controls.Add(this.grpBoxViewStatus);
            this.Controls.Add(this.grpBoxChangeStatus);
            this.Controls.Add(this.grpBoxOperation);
            this.Controls.Add(this.toolStripContainer2);
            this.Controls.Add(this.lvSpr);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MinimumSize = new System.Drawing.Size(914, 572);
            this.Name = "Frm_ListSpravki";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Frm_ListSpravki_FormClosing);
            this.toolStripContainer2.ResumeLayout(false);
            this.toolStripContainer2.PerformLayout();
            this.grpBoxViewStatus.ResumeLayout(false);
            this.grpBoxViewStatus.PerformLayout();
            this.grpBoxChangeStatus.ResumeLayout(false);
            this.grpBoxOperation.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        /// <summary>
        /// Тип справки: 5 - Приложение № 5, 9 - Приложение № 9
        /// </summary>
        private int typeSpravka = 0;

        /// <summary>
        /// Выбранные номера справок в списке
        /// </summary>
        private List<int> SelNumSpr = new List<int>();
        /// <summary>
        /// Заполняется флаг - когда заполняется список, в процессе заполнения вылетает событие выбора и строки, индикаторы и кнопки приходят в сбитое состояние
        /// </summary>
        private bool flgFillLV = false;
        /// <summary>
        /// Флаг способа сортировки - по возрастанию или по убыванию
        /// </summary>
        private bool flgAsc = false;

        /// <summary>
        /// The constructor only builds the controls; no data is loaded and typeSpravka stays 0
        /// until LoadForm is called.
        /// </summary>
        public Frm_ListSpravki()
        {
            // Wires every event handler, including the CheckedChanged handlers that refill the
            // list. checkDraft starts checked, so by default only drafts are shown.
            InitializeComponent();
        }

        /// <summary>
        /// Инициализация формы
        /// </summary>
        /// <param name="_type">Тип справки</param>
        /// <param name="_lPrg">Линия состояния</param>
        public void LoadForm(int _type, ToolStripStatusLabel _lPrg)
        {
            // Kept so that Frm_ListSpravki_FormClosing can clear the label's text when the window
            // closes.
            Lprg = _lPrg;
            // FillListView treats any value other than 5 as the type-9 data set. ControlButtons
            // and the button handlers only act on an exact 5 or 9.
            typeSpravka = _type;
            //заполнение списка
            FillListView();
            //доступность кнопок
            ControlButtons();
            //Открытие основного окна
            base.Show();

            // The caption is chosen after Show, so it is set on a window that is already visible.
            if (typeSpravka == 9)
                this.Text = "Учет изменений ФБ. Приложение № 9";
            else
                this.Text = "Учет изменений ФБ. Приложение № 5";
            //Удаление колонок в приложении № 9
            if (typeSpravka == 9)
            {
                // The columns are removed from the highest index down. Removing index 12 first
                // would shift the old 13 and 14 down to 12 and 13, and Columns[14] would then be
                // out of range. The three columns removed are the IST totals, which type-9 rows
                // never fill: they carry 12 cells, numbered 0 to 11.
                lvSpr.Columns.Remove(lvSpr.Columns[14]);
                lvSpr.Columns.Remove(lvSpr.Columns[13]);
                lvSpr.Columns.Remove(lvSpr.Columns[12]);
            }
        }

        /// <summary>
        /// Заполнение окна ListView
        /// </summary>
        private void FillListView()
        {
            // Raised for the whole refill. Clearing items and adding items with Selected set can
            // raise SelectedIndexChanged. Without this guard, ControlButtons would clear and
            // rebuild SelNumSpr partway through, and the remaining rows would lose their
            // reselection.
            flgFillLV = true;

            // Old rows and their Tag objects are dropped. Every row is rebuilt from the freshly
            // loaded list.
            lvSpr.Items.Clear();
            ListViewItem itemSpr;
            //заполняем список в зависимости приложения
            if (typeSpravka == 5)
            {
                // FillList is called on every full refill, before ListSpr is read, so the status
                // filter is applied to the list it has just loaded.
                Spravka_5.FillList();
                // SelectData returns only the records whose status box is checked, grouped by
                // status id and ordered by ID_SPRAVKA within each group.
                IEnumerable<Class_Spravka_5> SprQuery = SelectData(Spravka_5.ListSpr);
                foreach (Class_Spravka_5 q in SprQuery)
                {
                    itemSpr = new ListViewItem();
                    //выбираем строчки
                    if (SelNumSpr.Count != 0)
                    {
                        // Remove returns true only if the number was remembered, and it also takes
                        // the number out. Each remembered number therefore selects one row. For
                        // example, with SelNumSpr {7, 12} and rows 3, 7 and 12, rows 7 and 12 come
                        // out selected and SelNumSpr is left empty.
                        if (SelNumSpr.Remove(q.NUM_SPRAVKA))
                            itemSpr.Selected = true;
                    }
                    // The row keeps a reference to the record object itself, which is what
                    // ControlButtons and every action handler read back.
                    itemSpr.Tag = q;
                    // A new ListViewItem already has one subitem, so the first cell is set rather
                    // than added; the later cells are appended in column order.
                    itemSpr.SubItems[0].Text = q.NUM_SPRAVKA.ToString();
                    // Only the date part is shown, formatted as day.month.year, for example
                    // 05.03.2024.
                    itemSpr.SubItems.Add(q.DATE_FORPRINT.Date.ToString("dd.MM.yyyy"));
                    // DATE_CHANGE_STATUS can be null. In that case the cell shows the status name
                    // followed by a bare slash, for example "Name/", and the cast to DateTime is
                    // reached only when a value is present.
                    if (q.DATE_CHANGE_STATUS != null)
                        itemSpr.SubItems.Add(q.NAME_STATUS.ToString() + "/" + ((DateTime)q.DATE_CHANGE_STATUS).ToString("dd.MM.yyyy"));
                    else
                        itemSpr.SubItems.Add(q.NAME_STATUS.ToString() + "/");
                    // The remaining cells follow the header order: department code, executor,
                    // change-kind code, then the BA, LBO and IST totals.
                    itemSpr.SubItems.Add(q.CODE_DEP.ToString());
                    itemSpr.SubItems.Add(q.FIO_EXECUTOR_CHANGE.ToString());
                    itemSpr.SubItems.Add(q.CODE_VIDIZM.ToString());
                    itemSpr.SubItems.Add(q.BA_ITOGO_YEAR1.ToString());
                    itemSpr.SubItems.Add(q.BA_ITOGO_YEAR2.ToString());
                    itemSpr.SubItems.Add(q.BA_ITOGO_YEAR3.ToString());
                    itemSpr.SubItems.Add(q.LBO_ITOGO_YEAR1.ToString());
                    itemSpr.SubItems.Add(q.LBO_ITOGO_YEAR2.ToString());
                    itemSpr.SubItems.Add(q.LBO_ITOGO_YEAR3.ToString());
                    // The three IST cells exist only for type 5. They match the columns that
                    // LoadForm keeps for this type.
                    itemSpr.SubItems.Add(q.IST_ITOGO_YEAR1.ToString());
                    itemSpr.SubItems.Add(q.IST_ITOGO_YEAR2.ToString());
                    itemSpr.SubItems.Add(q.IST_ITOGO_YEAR3.ToString());
                    // Adding an item that already has Selected set selects it in the list, which
                    // is how earlier selections survive a refill.
                    lvSpr.Items.Add(itemSpr);
                }
            }
            else
            {
                // Type-9 branch. It builds the same rows without the IST cells, so each row has 12
                // cells, matching the columns left after LoadForm removes the last three.
                Spravka_9.FillList();
                IEnumerable<Class_Spravka_9> SprQuery = SelectData(Spravka_9.ListSpr);
                foreach (Class_Spravka_9 q in SprQuery)
                {
                    itemSpr = new ListViewItem();
                    //выбираем строчки
                    if (SelNumSpr.Count != 0)
                    {
                        // Same one-shot reselection as in the type-5 branch: a remembered number
                        // is consumed as soon as it selects a row.
                        if (SelNumSpr.Remove(q.NUM_SPRAVKA))
                            itemSpr.Selected = true;
                    }
                    itemSpr.Tag = q;
                    itemSpr.SubItems[0].Text = q.NUM_SPRAVKA.ToString();
                    itemSpr.SubItems.Add(q.DATE_FORPRINT.Date.ToString("dd.MM.yyyy"));
                    if (q.DATE_CHANGE_STATUS != null)
                        itemSpr.SubItems.Add(q.NAME_STATUS.ToString() + "/" + ((DateTime)q.DATE_CHANGE_STATUS).ToString("dd.MM.yyyy"));
                    else
                        itemSpr.SubItems.Add(q.NAME_STATUS.ToString() + "/");
                    itemSpr.SubItems.Add(q.CODE_DEP.ToString());
                    itemSpr.SubItems.Add(q.FIO_EXECUTOR_CHANGE.ToString());
                    itemSpr.SubItems.Add(q.CODE_VIDIZM.ToString());
                    itemSpr.SubItems.Add(q.BA_ITOGO_YEAR1.ToString());
                    itemSpr.SubItems.Add(q.BA_ITOGO_YEAR2.ToString());
                    itemSpr.SubItems.Add(q.BA_ITOGO_YEAR3.ToString());
                    itemSpr.SubItems.Add(q.LBO_ITOGO_YEAR1.ToString());
                    itemSpr.SubItems.Add(q.LBO_ITOGO_YEAR2.ToString());
                    itemSpr.SubItems.Add(q.LBO_ITOGO_YEAR3.ToString());
                    lvSpr.Items.Add(itemSpr);
                }
            }
            // Cleared before ControlButtons so that selection changes made by the user after this
            // point refresh the buttons again.
            flgFillLV = false;

            // Runs once after all rows exist. It sets the buttons from the restored selection and
            // rebuilds SelNumSpr from it.
            ControlButtons();
        }

        /// <summary>
        /// Заполнение окна ListView при сортировки по заголовку справки № 5
        /// </summary>
        private void FillListView(IEnumerable<Class_Spravka_5> SprQuery)
        {
            // Used only by column sorting. It does not call Spravka_5.FillList, so it shows the
            // records already held in ListSpr, in whatever order the given sequence produces.
            flgFillLV = true;

            // Clearing inside the guard keeps any resulting selection event from resetting
            // SelNumSpr before the rows are reselected.
            lvSpr.Items.Clear();
            ListViewItem itemSpr;
            // The sorted sequence is enumerated here, so a deferred orderby from lvSpR_ColumnClick
            // actually runs at this point.
            foreach (Class_Spravka_5 q in SprQuery)
            {
                itemSpr = new ListViewItem();
                //выбираем строчки
                if (SelNumSpr.Count != 0)
                {
                    // Rows whose number was selected before the header click come back selected,
                    // whatever their new position.
                    if (SelNumSpr.Remove(q.NUM_SPRAVKA))
                        itemSpr.Selected = true;
                }
                itemSpr.Tag = q;
                // The cell layout must match the full refill exactly, or sorted and unsorted views
                // would show different columns.
                itemSpr.SubItems[0].Text = q.NUM_SPRAVKA.ToString();
                itemSpr.SubItems.Add(q.DATE_FORPRINT.Date.ToString("dd.MM.yyyy"));
                if (q.DATE_CHANGE_STATUS != null)
                    itemSpr.SubItems.Add(q.NAME_STATUS.ToString() + "/" + ((DateTime)q.DATE_CHANGE_STATUS).ToString("dd.MM.yyyy"));
                else
                    itemSpr.SubItems.Add(q.NAME_STATUS.ToString() + "/");
                itemSpr.SubItems.Add(q.CODE_DEP.ToString());
                itemSpr.SubItems.Add(q.FIO_EXECUTOR_CHANGE.ToString());
                itemSpr.SubItems.Add(q.CODE_VIDIZM.ToString());
                itemSpr.SubItems.Add(q.BA_ITOGO_YEAR1.ToString());
                itemSpr.SubItems.Add(q.BA_ITOGO_YEAR2.ToString());
                itemSpr.SubItems.Add(q.BA_ITOGO_YEAR3.ToString());
                itemSpr.SubItems.Add(q.LBO_ITOGO_YEAR1.ToString());
                itemSpr.SubItems.Add(q.LBO_ITOGO_YEAR2.ToString());
                itemSpr.SubItems.Add(q.LBO_ITOGO_YEAR3.ToString());
                itemSpr.SubItems.Add(q.IST_ITOGO_YEAR1.ToString());
                itemSpr.SubItems.Add(q.IST_ITOGO_YEAR2.ToString());
                itemSpr.SubItems.Add(q.IST_ITOGO_YEAR3.ToString());
                // All 15 cells are present, including the IST totals, because type 5 keeps every
                // column.
                lvSpr.Items.Add(itemSpr);
            }
            // The guard ends before ControlButtons, as in the full refill, so later clicks update
            // the buttons normally.
            flgFillLV = false;

            // Restores button states and rebuilds SelNumSpr from the rows just reselected.
            ControlButtons();
        }

        /// <summary>
        /// Заполнение окна ListView при сортировки по заголовку справки № 9
        /// </summary>
        private void FillListView(IEnumerable<Class_Spravka_9> SprQuery)
        {
            // Type-9 counterpart of the sorted refill. It reads no fresh data and builds 12 cells
            // per row, without the IST totals.
            flgFillLV = true;

            lvSpr.Items.Clear();
            ListViewItem itemSpr;
            foreach (Class_Spravka_9 q in SprQuery)
            {
                itemSpr = new ListViewItem();
                //выбираем строчки
                if (SelNumSpr.Count != 0)
                {
                    // Reselects the rows whose numbers were remembered before sorting, consuming
                    // each number once.
                    if (SelNumSpr.Remove(q.NUM_SPRAVKA))
                        itemSpr.Selected = true;
                }
                itemSpr.Tag = q;
                itemSpr.SubItems[0].Text = q.NUM_SPRAVKA.ToString();
                itemSpr.SubItems.Add(q.DATE_FORPRINT.Date.ToString("dd.MM.yyyy"));
                if (q.DATE_CHANGE_STATUS != null)
                    itemSpr.SubItems.Add(q.NAME_STATUS.ToString() + "/" + ((DateTime)q.DATE_CHANGE_STATUS).ToString("dd.MM.yyyy"));
                else
                    itemSpr.SubItems.Add(q.NAME_STATUS.ToString() + "/");
                itemSpr.SubItems.Add(q.CODE_DEP.ToString());
                itemSpr.SubItems.Add(q.FIO_EXECUTOR_CHANGE.ToString());
                itemSpr.SubItems.Add(q.CODE_VIDIZM.ToString());
                itemSpr.SubItems.Add(q.BA_ITOGO_YEAR1.ToString());
                itemSpr.SubItems.Add(q.BA_ITOGO_YEAR2.ToString());
                itemSpr.SubItems.Add(q.BA_ITOGO_YEAR3.ToString());
                itemSpr.SubItems.Add(q.LBO_ITOGO_YEAR1.ToString());
                itemSpr.SubItems.Add(q.LBO_ITOGO_YEAR2.ToString());
                itemSpr.SubItems.Add(q.LBO_ITOGO_YEAR3.ToString());
                // The row ends after the LBO totals, matching the 12 columns that remain for type
                // 9.
                lvSpr.Items.Add(itemSpr);
            }
            flgFillLV = false;

            // Rebuilds button states and SelNumSpr after the sorted rows are in place.
            ControlButtons();
        }

        /// <summary>
        /// Выборка данных по отмеченным статусам
        /// </summary>
        private IEnumerable<Class_Spravka_5> SelectData(List<Class_Spravka_5> ListSpr)
        {
            // Builds the list one status at a time. The order of the boxes in Set_bool fixes the
            // mapping: index k stands for ID_STATUS k + 1, so draft is 1, conform 2, unload 3,
            // confirm 4 and annul 5. With no box checked the result is empty, and a record whose
            // status is outside 1 to 5 never appears.
            IEnumerable<Class_Spravka_5> SprQuery = null;
            List<Class_Spravka_5> QueryList = new List<Class_Spravka_5>();

            //Список условий
            List<bool> Set_bool = new List<bool>(){
                checkDraft.Checked, // Черновик
                checkConform.Checked, // Согласовано
                checkUnload.Checked, // Выгружен
                checkConfirm.Checked, // Утвержден
                checkAnnual.Checked // Аннулирован
            };
            // Statuses are visited in ascending id order, so the result is grouped by status. For
            // example, with Draft and Confirm checked and records (id 4, status 4), (id 2, status
            // 1), (id 1, status 4), the output order is 2, 1, 4.
            for (int k = 0; k <= Set_bool.Count - 1; k++)
            {
                // Skipping an unchecked status simply leaves its records out of the list.
                if (Set_bool[k] == false)
                    continue;

                // The where clause captures k, and a for loop has a single k shared by all
                // iterations. The query is turned into a list inside the same iteration; left
                // deferred until after the loop, it would see k = 5 and match only ID_STATUS 6.
                SprQuery = from ActiveList in ListSpr
                           where ActiveList.ID_STATUS == k + 1
                           orderby ActiveList.ID_SPRAVKA
                           select ActiveList;

                // Count() runs the query once, and Concat with ToList runs it again to copy the
                // matches into QueryList. An empty status group is simply not appended.
                if (SprQuery.Count() > 0)
                    QueryList = QueryList.Concat(SprQuery).ToList();
            }
            // The list returned is a new one built here, so a caller that reorders it never
            // changes ListSpr.
            return QueryList.Cast<Class_Spravka_5>();
        }

        /// <summary>
        /// Выборка данных по отмеченным статусам
        /// </summary>
        private IEnumerable<Class_Spravka_9> SelectData(List<Class_Spravka_9> ListSpr)
        {
            // Type-9 version of the status filter, with the same mapping of box index k to
            // ID_STATUS k + 1.
            IEnumerable<Class_Spravka_9> SprQuery = null;
            List<Class_Spravka_9> QueryList = new List<Class_Spravka_9>();

            //Список условий
            List<bool> Set_bool = new List<bool>(){
                checkDraft.Checked, // Черновик
                checkConform.Checked, // Согласовано
                checkUnload.Checked, // Выгружен
                checkConfirm.Checked, // Утвержден
                checkAnnual.Checked // Аннулирован
            };
            // Statuses 1 to 5 are visited in order, giving status groups each ordered by
            // ID_SPRAVKA.
            for (int k = 0; k <= Set_bool.Count - 1; k++)
            {
                if (Set_bool[k] == false)
                    continue;

                // As in the type-5 version, this query must be turned into a list within the
                // current iteration, because it captures the shared loop variable k.
                SprQuery = from ActiveList in ListSpr
                           where ActiveList.ID_STATUS == k + 1
                           orderby ActiveList.ID_SPRAVKA
                           select ActiveList;

                // Empty groups are skipped; every non-empty group is appended to QueryList, which
                // is rebuilt on each pass.
                if (SprQuery.Count() > 0)
                    QueryList = QueryList.Concat(SprQuery).ToList();
            }
            // Returns the newly built list, so sorting it never affects Spravka_9.ListSpr.
            return QueryList.Cast<Class_Spravka_9>();
        }

        /// <summary>
        /// Доступность кнопок
        /// </summary>
        private void ControlButtons()
        {
            // Every button except Add starts disabled. If nothing is selected they all stay that
            // way, because of the early return below.
            btnView.Enabled = false;
            btnEdit.Enabled = false;
            btnDelete.Enabled = false;
            btnPrint.Enabled = false;

            btnConform.Enabled = false;
            btnUnload.Enabled = false;
            btnConfirm.Enabled = false;
            btnAnnual.Enabled = false;
            btnRespond.Enabled = false;

            //флажок на проверку статуса выбранной справки(подразделения), нахождение выбранного в списке статуса
            bool flg_Draft = false;// черновик
            // Each flag records whether at least one selected row has that status (1 to 5). A
            // status outside that range sets no flag.
            bool flg_Conform = false;// согласовано
            bool flg_Unload = false;// выгружено
            bool flg_Confirm = false; //утвержден
            bool flg_Annual = false; // аннулирован

            // флажок на определение совпадения кода КФ
            bool flg_CODE_DEP = true;

            // Returns before SelNumSpr is cleared. Numbers that the last refill did not match
            // therefore stay remembered and can reselect rows once a later filter shows them.
            if (lvSpr.SelectedItems.Count == 0)
                return;

            // Compares every selected row's CODE_DEP with the first selected row's to decide
            // whether the selection spans more than one department.
            if (typeSpravka == 5)
            {
                //проверка КФ
                string CODE_DEP = ((Class_Spravka_5)lvSpr.SelectedItems[0].Tag).CODE_DEP;
                foreach (ListViewItem item in lvSpr.SelectedItems)
                {
                    // The flag can only go from true to false, so one mismatch anywhere marks the
                    // selection as mixed.
                    if (CODE_DEP != ((Class_Spravka_5)item.Tag).CODE_DEP && flg_CODE_DEP == true)
                        flg_CODE_DEP = false;
                    // Sets the flag for the row's status. A row never sets more than one of these
                    // flags, because its ID_STATUS has one value.
                    if (((Class_Spravka_5)item.Tag).ID_STATUS == 1) { flg_Draft = true; }
                    if (((Class_Spravka_5)item.Tag).ID_STATUS == 2) { flg_Conform = true; }
                    if (((Class_Spravka_5)item.Tag).ID_STATUS == 3) { flg_Unload = true; }
                    if (((Class_Spravka_5)item.Tag).ID_STATUS == 4) { flg_Confirm = true; }
                    if (((Class_Spravka_5)item.Tag).ID_STATUS == 5) { flg_Annual = true; }
                    // Stops once all five statuses have been seen, since no status flag can change
                    // after that. Rows after that point are not compared for department.
                    if (flg_Draft == true && flg_Conform != false && flg_Unload != false && flg_Confirm != false && flg_Annual == true) //выход из цикла
                        break;
                }
            }
            else if (typeSpravka == 9)
            {
                //проверка КФ
                string CODE_DEP = ((Class_Spravka_9)lvSpr.SelectedItems[0].Tag).CODE_DEP;
                // Type-9 pass, identical to the type-5 one except for the cast applied to Tag.
                foreach (ListViewItem item in lvSpr.SelectedItems)
                {
                    // Marks the selection as mixed as soon as a row's department differs from the
                    // first selected row's.
                    if (CODE_DEP != ((Class_Spravka_9)item.Tag).CODE_DEP && flg_CODE_DEP == true)
                        flg_CODE_DEP = false;
                    if (((Class_Spravka_9)item.Tag).ID_STATUS == 1) { flg_Draft = true; }
                    if (((Class_Spravka_9)item.Tag).ID_STATUS == 2) { flg_Conform = true; }
                    if (((Class_Spravka_9)item.Tag).ID_STATUS == 3) { flg_Unload = true; }
                    if (((Class_Spravka_9)item.Tag).ID_STATUS == 4) { flg_Confirm = true; }
                    if (((Class_Spravka_9)item.Tag).ID_STATUS == 5) { flg_Annual = true; }
                    // Leaves the loop once every status has been found. The department check stops
                    // at the same point.
                    if (flg_Draft == true && flg_Conform != false && flg_Unload != false && flg_Confirm != false && flg_Annual == true) //выход из цикла
                        break;
                }
            }

            // Активность кнопок
            if (lvSpr.SelectedItems.Count == 1)
            {
                btnView.Enabled = true;
                // Edit additionally requires that single row to be a draft (status 1).
                btnEdit.Enabled = flg_Draft; // редактирование
                btnPrint.Enabled = true;
            }
            else
            {
                btnView.Enabled = false;
                btnEdit.Enabled = false; // редактирование
                btnPrint.Enabled = false;
            }

            // Creating a record does not depend on the selection. This line runs only when at
            // least one row is selected.
            btnAdd.Enabled = true; // создание

            // Delete is allowed only when every selected row is a draft: draft is set and no other
            // status flag is. One conformed row among three drafts disables it.
            btnDelete.Enabled = flg_Draft && flg_Conform == false && flg_Unload == false && flg_Confirm == false && flg_Annual == false; // удаление

            // Conform has the same rule as Delete: only a selection made entirely of drafts can be
            // conformed.
            btnConform.Enabled = flg_Draft && flg_Conform == false && flg_Unload == false && flg_Confirm == false && flg_Annual == false; // согласовать
            // Unload needs no drafts, at least one row with status 2 to 5, and all rows from one
            // department. For example, a conformed row and an unloaded row with the same CODE_DEP
            // enable it; the same pair from two departments does not.
            btnUnload.Enabled = flg_Draft == false && (flg_Conform || flg_Unload || flg_Confirm || flg_Annual) && flg_CODE_DEP; // выгрузить
            // Confirm needs no drafts, no conformed and no already-confirmed rows, plus at least
            // one unloaded or annulled row. Statuses {3, 5} enable it; {3, 4} do not.
            btnConfirm.Enabled = flg_Draft == false && flg_Conform == false && flg_Confirm == false && (flg_Unload == true || flg_Annual == true); // утвердить
            // Annul needs no drafts, no conformed and no annulled rows, plus at least one unloaded
            // or confirmed row. Statuses {3, 4} enable it; {3, 5} do not.
            btnAnnual.Enabled = flg_Draft == false && flg_Conform == false && flg_Annual == false && (flg_Unload == true || flg_Confirm == true); //аннулировать
            // Return to draft needs no drafts and at least one row with status 2 to 5.
            btnRespond.Enabled = flg_Draft == false && (flg_Conform != false || flg_Unload != false || flg_Confirm != false || flg_Annual != false); // вернуть в статус  черновик


            // Rebuilt from the current selection every time, so the next refill or sort reselects
            // exactly these records.
            SelNumSpr.Clear(); //запоминаем номера выбранных строк при сортировке

            // SelectedItems is never empty here, because of the early return above.
            if (lvSpr.SelectedItems.Count > 0)
            {
                if (typeSpravka == 5)
                {
                    // The remembered key is NUM_SPRAVKA, the same value FillListView matches when
                    // reselecting rows.
                    foreach (ListViewItem item_lvSpr in lvSpr.SelectedItems)
                    {
                        SelNumSpr.Add(((Class_Spravka_5)item_lvSpr.Tag).NUM_SPRAVKA);
                    }
                }
                else if (typeSpravka == 9)
                {
                    // The type-9 selection is remembered by NUM_SPRAVKA as well.
                    foreach (ListViewItem item_lvSpr in lvSpr.SelectedItems)
                    {
                        SelNumSpr.Add(((Class_Spravka_9)item_lvSpr.Tag).NUM_SPRAVKA);
                    }
                }
            }
        }

        /// <summary>
        /// Изменение выбора записи в списке
        /// </summary>
        private void lvSpBA_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Refills set this flag while rows are being cleared and added. Skipping here keeps
            // SelNumSpr intact until the refill finishes and calls ControlButtons itself.
            if (flgFillLV == true)
                return;

            // Any user change of selection, including clearing it, recalculates the buttons.
            ControlButtons();
        }

        /// <summary>
        /// Нажатие на кнопку согласовать
        /// </summary>
        private void btnConform_Click(object sender, EventArgs e)
        {
            // Conform can also be reached without a selection; in that case nothing is shown or
            // changed.
            if (lvSpr.SelectedItems.Count == 0)
                return;

            if (typeSpravka == 5)
            {
                // The dialog is created and its FormLoad called with true for type 5. Its Tag is
                // read afterwards as the result.
                Frm_SpravkaConform newfrm_SpravkaConform = new Frm_SpravkaConform();
                newfrm_SpravkaConform.FormLoad(true);
                // A null Tag leaves every record untouched and does not refill the list.
                if (newfrm_SpravkaConform.Tag != null)
                {
                   // The same SpravkaConform_PodLica value is applied to every selected record.
                   SpravkaConform_PodLica SpravkaConform_PodLica = ((SpravkaConform_PodLica)newfrm_SpravkaConform.Tag);
                   // Each record is checked again just before its change. On the first record that
                   // is no longer a draft, or is locked, the list is refilled and the handler
                   // stops. Records already processed keep their new status: with three rows
                   // selected and the second locked, only the first is conformed.
                   foreach (ListViewItem item in lvSpr.SelectedItems)
                   {
                        //проверка статуса
                        if (((Class_Spravka_5)item.Tag).CheckStatus(new List<int>() { 1 }))
                        {
                            //проверка блокировки
                            if (((Class_Spravka_5)item.Tag).IsLock())
                            {
                                // The refill shows the current state after a lock stops the loop,
                                // and resets the buttons.
                                FillListView();
                                return;
                            }
                        }
                        else
                        {
                            // The record's status has changed since it was listed; refilling
                            // brings the row up to date.
                            FillListView();
                            return;
                        }
                        ((Class_Spravka_5)item.Tag).Conform(SpravkaConform_PodLica);
                   }
                   // Checking the box raises CheckedChanged, which refills the list, so the
                   // conformed records become visible. If the box was already checked, the refill
                   // is done directly. Either way the list is refilled exactly once.
                   if (checkConform.Checked == false)
                       checkConform.Checked = true;
                   else
                       FillListView();
                }
            }
            else if (typeSpravka == 9)
            {
                // The type-9 flow calls FormLoad with false and otherwise follows the same steps.
                Frm_SpravkaConform newfrm_SpravkaConform = new Frm_SpravkaConform();
                newfrm_SpravkaConform.FormLoad(false);
                if (newfrm_SpravkaConform.Tag != null)
                {
                    // One dialog result is shared by all selected type-9 records.
                    SpravkaConform_PodLica SpravkaConform_PodLica = ((SpravkaConform_PodLica)newfrm_SpravkaConform.Tag);
                    // Stops at the first record that is not a draft or is locked. Records
                    // processed before it stay conformed.
                    foreach (ListViewItem item in lvSpr.SelectedItems)
                    {
                        //проверка статуса
                        if (((Class_Spravka_9)item.Tag).CheckStatus(new List<int>() { 1 }))
                        {
                            //проверка блокировки
                            if (((Class_Spravka_9)item.Tag).IsLock())
                            {
                                FillListView();
                                return;
                            }
                        }
                        else
                        {
                            FillListView();
                            return;
                        }
                        ((Class_Spravka_9)item.Tag).Conform(SpravkaConform_PodLica);
                    }
                    // Shows the conformed status group, either through the check box's handler or
                    // through a direct refill.
                    if (checkConform.Checked == false)
                        checkConform.Checked = true;
                    else
                        FillListView();
                }
            }
        }

        /// <summary>
        /// Нажатие на кнопку выгрузить
        /// </summary>
        private void btnUnload_Click(object sender, EventArgs e)
        {
            // Проверка на заполнение информации об исполнителе
            if (FStart.GUser._Fio.Trim() == "")
            {
                // The executor's name in FStart.GUser is checked before anything else. These three
                // checks run even with no row selected, and a blank value stops the unload before
                // any record is touched.
                MessageBox.Show("В справочнике сотрудников не указан исполнитель! Формирование невозможно!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (FStart.GUser._Dolg.Trim() == "")
            {
                // A position that is blank or only spaces also stops the unload.
                MessageBox.Show("В справочнике сотрудников не указана должность исполнителя! Формирование невозможно!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (FStart.GUser._Num_Phone.Trim() == "")
            {
                // A phone number that is blank or only spaces is the third value that stops the
                // unload.
                MessageBox.Show("В справочнике сотрудников не указан номер телефона исполнителя! Формирование невозможно!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // With no selection there is nothing to export.
            if (lvSpr.SelectedItems.Count == 0)
                return;

            if (typeSpravka == 5)
            {
                // Создание списка справок
                List<int> NUM_SPRAVKA = new List<int>();

                // Выборка кода выбранного подразделения
                string _codeDep = ((Class_Spravka_5)lvSpr.SelectedItems[0].Tag).CODE_DEP;
                // Each row must still have status 2 to 5 and be unlocked. The first failure
                // refills the list and returns before MakeXML runs, so nothing is exported or
                // marked.
                foreach (ListViewItem item in lvSpr.SelectedItems)
                {
                    //проверка статуса
                    if (((Class_Spravka_5)item.Tag).CheckStatus(new List<int>() { 2, 3, 4, 5 }))
                    {
                        //проверка блокировки
                        if (((Class_Spravka_5)item.Tag).IsLock())
                        {
                            // A locked record stops the unload before any file is produced.
                            FillListView();
                            return;
                        }
                    }
                    else
                    {
                        // A record that has gone back to draft since it was listed stops the
                        // unload and refreshes the list.
                        FillListView();
                        return;
                    }
                    // добавление №справки
                    NUM_SPRAVKA.Add(((Class_Spravka_5)item.Tag).ID_SPRAVKA);
                }
                // The list named NUM_SPRAVKA holds ID_SPRAVKA values. Records are marked as
                // unloaded only when MakeXML returns true; on false nothing is marked and the list
                // is not refilled.
                if (Spravka_5.MakeXML(NUM_SPRAVKA, _codeDep))
                {
                    // Marks every selected record after a successful export, using the same rows
                    // that were exported.
                    foreach (ListViewItem item in lvSpr.SelectedItems)
                    {
                        ((Class_Spravka_5)item.Tag).Unload();
                    }
                    // Switches on the Unloaded filter, which refills through its handler, or
                    // refills directly if that filter is already on.
                    if (checkUnload.Checked == false)
                        checkUnload.Checked = true;
                    else
                        FillListView();
                }
            }
            else if (typeSpravka == 9)
            {
                // Создание списка справок
                List<int> NUM_SPRAVKA = new List<int>();

                // Выборка кода выбранного подразделения
                string _codeDep = ((Class_Spravka_9)lvSpr.SelectedItems[0].Tag).CODE_DEP;
                // Type-9 pass with the same rule: every row must have status 2 to 5 and be
                // unlocked before anything is exported.
                foreach (ListViewItem item in lvSpr.SelectedItems)
                {
                    //проверка статуса
                    if (((Class_Spravka_9)item.Tag).CheckStatus(new List<int>() { 2, 3, 4, 5 }))
                    {
                        //проверка блокировки
                        if (((Class_Spravka_9)item.Tag).IsLock())
                        {
                            // Stops before MakeXML, so no file is written while a record is
                            // locked.
                            FillListView();
                            return;
                        }
                    }
                    else
                    {
                        // A status that has changed since the list was drawn refreshes the list
                        // and cancels the unload.
                        FillListView();
                        return;
                    }
                    // добавление №справки
                    NUM_SPRAVKA.Add(((Class_Spravka_9)item.Tag).ID_SPRAVKA);
                }
                // Only a successful Spravka_9.MakeXML leads to the records being marked as
                // unloaded.
                if (Spravka_9.MakeXML(NUM_SPRAVKA, _codeDep))
                {
                    // Marks each exported type-9 record.
                    foreach (ListViewItem item in lvSpr.SelectedItems)
                    {
                        ((Class_Spravka_9)item.Tag).Unload();
                    }
                    // Makes the unloaded records visible with a single refill.
                    if (checkUnload.Checked == false)
                        checkUnload.Checked = true;
                    else
                        FillListView();
                }
            }
        }

        /// <summary>
        /// Нажатие на кнопку утвердить
        /// </summary>
        private void btnConfirm_Click(object sender, EventArgs e)
        {
            // With nothing selected the handler does nothing.
            if (lvSpr.SelectedItems.Count == 0)
                return;

            // The type is checked inside the loop, for each row. A row fails unless its current
            // status is 3 or 5 and it is unlocked; the first failure refills and returns, and rows
            // already confirmed stay confirmed.
            foreach (ListViewItem item in lvSpr.SelectedItems)
            {
                if (typeSpravka == 5)
                {
                    //проверка статуса
                    if (((Class_Spravka_5)item.Tag).CheckStatus(new List<int>() { 3, 5 }))
                    {
                        //проверка блокировки
                        if (((Class_Spravka_5)item.Tag).IsLock())
                        {
                            // A locked type-5 record stops the loop and refreshes the list.
                            FillListView();
                            return;
                        }
                    }
                    else
                    {
                        // A status outside 3 and 5 stops the loop and refreshes the list.
                        FillListView();
                        return;
                    }
                    ((Class_Spravka_5)item.Tag).Confirm();
                }
                else if (typeSpravka == 9)
                {
                    //проверка статуса
                    if (((Class_Spravka_9)item.Tag).CheckStatus(new List<int>() { 3, 5 }))
                    {
                        //проверка блокировки
                        if (((Class_Spravka_9)item.Tag).IsLock())
                        {
                            // A locked type-9 record stops the loop.
                            FillListView();
                            return;
                        }
                    }
                    else
                    {
                        // A type-9 record whose status is no longer 3 or 5 stops the loop.
                        FillListView();
                        return;
                    }
                    ((Class_Spravka_9)item.Tag).Confirm();
                }
            }
            // Shows the confirmed group with one refill, either through the check box's handler or
            // directly.
            if (checkConfirm.Checked == false)
                checkConfirm.Checked = true;
            else
                FillListView();
        }

        /// <summary>
        /// Нажатие кнопку аннулировать
        /// </summary>
        private void btnAnnual_Click(object sender, EventArgs e)
        {
            // Annul does nothing when no row is selected.
            if (lvSpr.SelectedItems.Count == 0)
                return;

            // A row is annulled only if its current status is 3 or 4 and it is not locked. The
            // first failure refills and returns, and earlier rows keep their new status.
            foreach (ListViewItem item in lvSpr.SelectedItems)
            {
                if (typeSpravka == 5)
                {
                    //проверка статуса
                    if (((Class_Spravka_5)item.Tag).CheckStatus(new List<int>() { 3, 4 }))
                    {
                        //проверка блокировки
                        if (((Class_Spravka_5)item.Tag).IsLock())
                        {
                            // A locked record halts the loop.
                            FillListView();
                            return;
                        }
                    }
                    else
                    {
                        // A record whose status is not 3 or 4 halts the loop.
                        FillListView();
                        return;
                    }
                    ((Class_Spravka_5)item.Tag).Annual();
                }
                else if (typeSpravka == 9)
                {
                    //проверка статуса
                    if (((Class_Spravka_9)item.Tag).CheckStatus(new List<int>() { 3, 4 }))
                    {
                        //проверка блокировки
                        if (((Class_Spravka_9)item.Tag).IsLock())
                        {
                            // A locked type-9 record halts the loop.
                            FillListView();
                            return;
                        }
                    }
                    else
                    {
                        // A type-9 record outside statuses 3 and 4 halts the loop.
                        FillListView();
                        return;
                    }
                    ((Class_Spravka_9)item.Tag).Annual();
                }
            }
            // Turning on the Annulled filter refills through its handler, so the annulled rows
            // appear.
            if (checkAnnual.Checked == false)
                checkAnnual.Checked = true;
            else
                FillListView();
        }

        /// <summary>
        /// Нажатие кнопки вернуть в статус черновик
        /// </summary>
        private void btnRespond_Click(object sender, EventArgs e)
        {
            // Returning to draft needs a selection.
            if (lvSpr.SelectedItems.Count == 0)
                return;

            // Any status from 2 to 5 may go back to draft if the record is unlocked. A draft or a
            // locked record stops the loop after the earlier rows have been changed.
            foreach (ListViewItem item in lvSpr.SelectedItems)
            {
                if (typeSpravka == 5)
                {
                    //проверка статуса
                    if (((Class_Spravka_5)item.Tag).CheckStatus(new List<int>() { 2, 3, 4, 5 }))
                    {
                        //проверка блокировки
                        if (((Class_Spravka_5)item.Tag).IsLock())
                        {
                            // A locked record stops the return and refreshes the list.
                            FillListView();
                            return;
                        }
                    }
                    else
                    {
                        // A record that is already a draft, or has another status outside 2 to 5,
                        // stops the loop.
                        FillListView();
                        return;
                    }
                    ((Class_Spravka_5)item.Tag).Respond();
                }
                else if (typeSpravka == 9)
                {
                    //проверка статуса
                    if (((Class_Spravka_9)item.Tag).CheckStatus(new List<int>() { 2, 3, 4, 5 }))
                    {
                        //проверка блокировки
                        if (((Class_Spravka_9)item.Tag).IsLock())
                        {
                            // A locked type-9 record stops the loop.
                            FillListView();
                            return;
                        }
                    }
                    else
                    {
                        // A type-9 record outside statuses 2 to 5 stops the loop.
                        FillListView();
                        return;
                    }
                    ((Class_Spravka_9)item.Tag).Respond();
                }
            }
            // Turns on the Draft filter so the returned records show, refilling once either way.
            if (checkDraft.Checked == false)
                checkDraft.Checked = true;
            else
                FillListView();
        }

        /// <summary>
        /// Активация одноименного чекбокса
        /// </summary>
        private void checkDraft_CheckedChanged(object sender, EventArgs e)
        {
            // Changing any status box means a full refill: the data is reloaded and filtered by
            // all boxes again, and the column-sort order is lost.
            FillListView();
        }
        private void checkConform_CheckedChanged(object sender, EventArgs e)
        {
            FillListView();
        }
        private void checkPass_CheckedChanged(object sender, EventArgs e)
        {
            FillListView();
        }
        private void checkAccept_CheckedChanged(object sender, EventArgs e)
        {
            FillListView();
        }
        private void checkMould_CheckedChanged(object sender, EventArgs e)
        {
            FillListView();
        }
        /// <summary>
        /// The Unloaded box refills the same way. Buttons that check this box on also rely on this
        /// handler for their refill.
        /// </summary>
        private void checkUnload_CheckedChanged(object sender, EventArgs e)
        {
            FillListView();
        }
        private void checkConfirm_CheckedChanged(object sender, EventArgs e)
        {
            FillListView();
        }
        private void checkAnnual_CheckedChanged(object sender, EventArgs e)
        {
            FillListView();
        }
        private void checkPass_AD_CheckedChanged(object sender, EventArgs e)
        {
            FillListView();
        }
        private void checkConform_AD_CheckedChanged(object sender, EventArgs e)
        {
            FillListView();
        }

        /// <summary>
        /// Создание новой справки
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            // Spravka_5.Create must return true before the edit dialog is shown. On false nothing
            // is shown and the list is not refilled.
            if (typeSpravka == 5)
            {
                Frm_CreateSpravka_5 fr_cr = new Frm_CreateSpravka_5();
                // Create prepares Spravka_5.CurrentSpravka, which the dialog works on and which is
                // read after it closes.
                if (Spravka_5.Create() == true)
                {
                    fr_cr.ShowDialog();
                    // An ID_SPRAVKA other than -1 after the dialog means a record now exists. Its
                    // number becomes the only remembered selection, so the refill selects the new
                    // row if its status is shown.
                    if (Spravka_5.CurrentSpravka.ID_SPRAVKA != -1)
                    {
                        SelNumSpr.Clear();
                        SelNumSpr.Add(Spravka_5.CurrentSpravka.NUM_SPRAVKA);
                    }
                    // Refills even when nothing was saved, so the list always matches the loaded
                    // data after the dialog.
                    FillListView();
                }
            }
            else if (typeSpravka == 9)
            {
                // The type-9 creation follows the same steps with Spravka_9.
                Frm_CreateSpravka_9 fr_cr = new Frm_CreateSpravka_9();
                if (Spravka_9.Create() == true)
                {
                    fr_cr.ShowDialog();
                    // A new type-9 record is selected after the refill by replacing SelNumSpr with
                    // its number alone.
                    if (Spravka_9.CurrentSpravka.ID_SPRAVKA != -1)
                    {
                        SelNumSpr.Clear();
                        SelNumSpr.Add(Spravka_9.CurrentSpravka.NUM_SPRAVKA);
                    }
                    FillListView();
                }
            }
        }

        /// <summary>
        /// Просмотр выбранной справки
        /// </summary>
        private void btnView_Click(object sender, EventArgs e)
        {
            // Uses SelectedItems[0] without checking the count. The button is enabled only when
            // exactly one row is selected.
            if (typeSpravka == 5)
            {
                Frm_CreateSpravka_5 fr_cr = new Frm_CreateSpravka_5();
                // The record is read with true before the dialog opens. If Read returns false, no
                // dialog is shown and nothing refills.
                if (((Class_Spravka_5)lvSpr.SelectedItems[0].Tag).Read(true) == true)
                {
                    // The dialog works on the record set as CurrentSpravka, so it must be assigned
                    // before ShowDialog.
                    Spravka_5.CurrentSpravka = (Class_Spravka_5)lvSpr.SelectedItems[0].Tag;
                    fr_cr.ShowDialog();
                    // Refills after viewing so the row shows any status or values the record now
                    // has.
                    FillListView();
                }
            }
            else if (typeSpravka == 9)
            {
                // The type-9 view follows the same order: Read(true), set CurrentSpravka, show the
                // dialog, refill.
                Frm_CreateSpravka_9 fr_cr = new Frm_CreateSpravka_9();
                if (((Class_Spravka_9)lvSpr.SelectedItems[0].Tag).Read(true) == true)
                {
                    Spravka_9.CurrentSpravka = (Class_Spravka_9)lvSpr.SelectedItems[0].Tag;
                    fr_cr.ShowDialog();
                    FillListView();
                }
            }

        }

        /// <summary>
        /// Редактирование выбранной справки
        /// </summary>
        private void btnEdit_Click(object sender, EventArgs e)
        {
            // Editing reads the record with false first, then checks that it is still a draft and
            // not locked, and only then opens the dialog.
            if (typeSpravka == 5)
            {
                Frm_CreateSpravka_5 fr_cr = new Frm_CreateSpravka_5();
                // A failed Read leaves the list and the buttons as they are.
                if (((Class_Spravka_5)lvSpr.SelectedItems[0].Tag).Read(false) == true)
                {
                    // проверка статуса
                    if (((Class_Spravka_5)lvSpr.SelectedItems[0].Tag).CheckStatus(new List<int>() { 1 }))
                    {
                        //проверка блокировки
                        if (((Class_Spravka_5)lvSpr.SelectedItems[0].Tag).IsLock())
                        {
                            // A locked record refreshes the list instead of opening the editor.
                            FillListView();
                            return;
                        }
                    }
                    else
                    {
                        // A record that is no longer a draft is not opened for editing; the refill
                        // shows its current status.
                        FillListView();
                        return;
                    }
                    // The dialog edits the same object that is stored in the row's Tag.
                    Spravka_5.CurrentSpravka = (Class_Spravka_5)lvSpr.SelectedItems[0].Tag;
                    fr_cr.ShowDialog();
                    FillListView();
                }
            }
            else if (typeSpravka == 9)
            {
                // The type-9 edit runs the same Read(false), status, lock and dialog sequence.
                Frm_CreateSpravka_9 fr_cr = new Frm_CreateSpravka_9();
                if (((Class_Spravka_9)lvSpr.SelectedItems[0].Tag).Read(false) == true)
                {
                    // проверка статуса
                    if (((Class_Spravka_9)lvSpr.SelectedItems[0].Tag).CheckStatus(new List<int>() { 1 }))
                    {
                        //проверка блокировки
                        if (((Class_Spravka_9)lvSpr.SelectedItems[0].Tag).IsLock())
                        {
                            FillListView();
                            return;
                        }
                    }
                    else
                    {
                        FillListView();
                        return;
                    }
                    // The row's type-9 object becomes the record the dialog edits.
                    Spravka_9.CurrentSpravka = (Class_Spravka_9)lvSpr.SelectedItems[0].Tag;
                    fr_cr.ShowDialog();
                    FillListView();
                }
            }
        }

        /// <summary>
        /// Asks for confirmation first, wording the question for type 5 or for other types. Then it
        /// deletes each selected draft that is not locked.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            string question;
            if (typeSpravka == 5)
                question = "Удалить справку(/и)?";
            else
                question = "Удалить уведомление(/я)?";
            if (MessageBox.Show(question, "Внимание!", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
            {
                // Confirming with no selection does nothing, not even a refill.
                if (lvSpr.SelectedItems.Count > 0)
                {
                    // A record that is not a draft, or is locked, refills the list and returns. A
                    // failed Delete shows a message and leaves the loop. In both cases the records
                    // deleted before it stay deleted.
                    foreach (ListViewItem itemSpr in lvSpr.SelectedItems)
                    {
                        if (typeSpravka == 5)
                        {
                            // проверка статуса
                            if (((Class_Spravka_5)itemSpr.Tag).CheckStatus(new List<int>() { 1 }))
                            {
                                //проверка блокировки
                                if (((Class_Spravka_5)itemSpr.Tag).IsLock())
                                {
                                    // A locked record stops the deletions and refreshes the list.
                                    FillListView();
                                    return;
                                }
                            }
                            else
                            {
                                // A record that is no longer a draft stops the deletions.
                                FillListView();
                                return;
                            }
                            // When Delete returns false the record's number is shown in the
                            // message and the remaining rows are skipped; the refill after the
                            // loop still runs.
                            if (((Class_Spravka_5)itemSpr.Tag).Delete() == false)
                            {
                                MessageBox.Show("Невозможно удалить справку с номером <<" + ((Class_Spravka_5)itemSpr.Tag).NUM_SPRAVKA.ToString() + ">>\n" +
                                    "Обратитесь к разработчику!",
                                    "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                                break;
                            }
                        }
                        else if (typeSpravka == 9)
                        {
                            // проверка статуса
                            if (((Class_Spravka_9)itemSpr.Tag).CheckStatus(new List<int>() { 1 }))
                            {
                                //проверка блокировки
                                if (((Class_Spravka_9)itemSpr.Tag).IsLock())
                                {
                                    // A locked type-9 record stops the deletions.
                                    FillListView();
                                    return;
                                }
                            }
                            else
                            {
                                FillListView();
                                return;
                            }
                            // A failed type-9 delete reports the record's number and stops the
                            // loop.
                            if (((Class_Spravka_9)itemSpr.Tag).Delete() == false)
                            {
                                MessageBox.Show("Невозможно удалить справку с номером <<" + ((Class_Spravka_9)itemSpr.Tag).NUM_SPRAVKA.ToString() + ">>\n" +
                                    "Обратитесь к разработчику!",
                                    "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                                break;
                            }
                        }
                    }
                    // Reached after the loop completes or after a failed Delete, so the list never
                    // keeps rows for records that were removed.
                    FillListView();
                }
            }
        }

        /// <summary>
        /// Сортировка ListView по заголовку
        /// </summary>
        private void lvSpR_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Имя колонки
            string sHeader = lvSpr.Columns[e.Column].Tag.ToString();
            // сортировка в зависимости от приложения
            if (typeSpravka == 5)
            {
                // выборка данных 
                IEnumerable<Class_Spravka_5> SprQuery = SelectData(Spravka_5.ListSpr);
                // сортировка
                switch (sHeader)
                {
                    // flgAsc is shared by all columns and flips after every click, and it starts
                    // false. The first click on any column sorts descending, and the next click,
                    // even on another column, sorts ascending. SelectData is applied to the
                    // records already loaded, and the sorted sequence is shown without a reload.
                    case "NUM_SPRAVKA": //  №
                        // OrderBy is stable, so rows with equal values keep SelectData's order: by
                        // status group, then by ID_SPRAVKA.
                        if (flgAsc == true)
                            SprQuery = from ActiveList in SprQuery
                                       orderby ActiveList.NUM_SPRAVKA
                                       select ActiveList;
                        else
                            SprQuery = from ActiveList in SprQuery
                                       orderby ActiveList.NUM_SPRAVKA descending
                                       select ActiveList;
                        break;
                    // Sorts on the status name text, not on ID_STATUS. The change date shown in
                    // the same cell plays no part.
                    case "STATUS": //  статус
                        if (flgAsc == true)
                            SprQuery = from ActiveList in SprQuery
                                       orderby ActiveList.NAME_STATUS
                                       select ActiveList;
                        else
                            SprQuery = from ActiveList in SprQuery
                                       orderby ActiveList.NAME_STATUS descending
                                       select ActiveList;
                        break;
                    // Department codes are strings and sort by text comparison.
                    case "CODE_DEP": //  код депортамента
                        if (flgAsc == true)
                            SprQuery = from ActiveList in SprQuery
                                       orderby ActiveList.CODE_DEP
                                       select ActiveList;
                        else
                            SprQuery = from ActiveList in SprQuery
                                       orderby ActiveList.CODE_DEP descending
                                       select ActiveList;
                        break;
                    // The FIO_EXECUTOR header sorts on the FIO_EXECUTOR_CHANGE property, which is
                    // also the value the cell shows.
                    case "FIO_EXECUTOR":
                        if (flgAsc == true)
                            SprQuery = from ActiveList in SprQuery
                                       orderby ActiveList.FIO_EXECUTOR_CHANGE
                                       select ActiveList;
                        else
                            SprQuery = from ActiveList in SprQuery
                                       orderby ActiveList.FIO_EXECUTOR_CHANGE descending
                                       select ActiveList;
                        break;
                    // Sorts on the change-kind code property as displayed in its column.
                    case "CODE_VIDIZM":
                        if (flgAsc == true)
                            SprQuery = from ActiveList in SprQuery
                                       orderby ActiveList.CODE_VIDIZM
                                       select ActiveList;
                        else
                            SprQuery = from ActiveList in SprQuery
                                       orderby ActiveList.CODE_VIDIZM descending
                                       select ActiveList;
                        break;
                    // The totals are compared as property values, not as the text in the cells.
                    case "BA_ITOGO_YEAR1":
                        if (flgAsc == true)
                            SprQuery = from ActiveList in SprQuery
                                       orderby ActiveList.BA_ITOGO_YEAR1
                                       select ActiveList;
                        else
                            SprQuery = from ActiveList in SprQuery
                                       orderby ActiveList.BA_ITOGO_YEAR1 descending
                                       select ActiveList;
                        break;
                    case "BA_ITOGO_YEAR2":
                        if (flgAsc == true)
                            SprQuery = from ActiveList in SprQuery
                                       orderby ActiveList.BA_ITOGO_YEAR2
                                       select ActiveList;
                        else
                            SprQuery = from ActiveList in SprQuery
                                       orderby ActiveList.BA_ITOGO_YEAR2 descending
                                       select ActiveList;
                        break;
                    case "BA_ITOGO_YEAR3":
                        if (flgAsc == true)
                            SprQuery = from ActiveList in SprQuery
                                       orderby ActiveList.BA_ITOGO_YEAR3
                                       select ActiveList;
                        else
                            SprQuery = from ActiveList in SprQuery
                                       orderby ActiveList.BA_ITOGO_YEAR3 descending
                                       select ActiveList;
                        break;
                    // LBO totals sort on their property values.
                    case "LBO_ITOGO_YEAR1":
                        if (flgAsc == true)
                            SprQuery = from ActiveList in SprQuery
                                       orderby ActiveList.LBO_ITOGO_YEAR1
                                       select ActiveList;
                        else
                            SprQuery = from ActiveList in SprQuery
                                       orderby ActiveList.LBO_ITOGO_YEAR1 descending
                                       select ActiveList;
                        break;
                    case "LBO_ITOGO_YEAR2":
                        if (flgAsc == true)
                            SprQuery = from ActiveList in SprQuery
                                       orderby ActiveList.LBO_ITOGO_YEAR2
                                       select ActiveList;
                        else
                            SprQuery = from ActiveList in SprQuery
                                       orderby ActiveList.LBO_ITOGO_YEAR2 descending
                                       select ActiveList;
                        break;
                    case "LBO_ITOGO_YEAR3":
                        if (flgAsc == true)
                            SprQuery = from ActiveList in SprQuery
                                       orderby ActiveList.LBO_ITOGO_YEAR3
                                       select ActiveList;
                        else
                            SprQuery = from ActiveList in SprQuery
                                       orderby ActiveList.LBO_ITOGO_YEAR3 descending
                                       select ActiveList;
                        break; 
                    // The IST cases apply only to type 5, whose rows keep these columns.
                    case "IST_ITOGO_YEAR1":
                        if (flgAsc == true)
                            SprQuery = from ActiveList in SprQuery
                                       orderby ActiveList.IST_ITOGO_YEAR1
                                       select ActiveList;
                        else
                            SprQuery = from ActiveList in SprQuery
                                       orderby ActiveList.IST_ITOGO_YEAR1 descending
                                       select ActiveList;
                        break;
                    case "IST_ITOGO_YEAR2":
                        if (flgAsc == true)
                            SprQuery = from ActiveList in SprQuery
                                       orderby ActiveList.IST_ITOGO_YEAR2
                                       select ActiveList;
                        else
                            SprQuery = from ActiveList in SprQuery
                                       orderby ActiveList.IST_ITOGO_YEAR2 descending
                                       select ActiveList;
                        break;
                    case "IST_ITOGO_YEAR3":
                        if (flgAsc == true)
                            SprQuery = from ActiveList in SprQuery
                                       orderby ActiveList.IST_ITOGO_YEAR3
                                       select ActiveList;
                        else
                            SprQuery = from ActiveList in SprQuery
                                       orderby ActiveList.IST_ITOGO_YEAR3 descending
                                       select ActiveList;
                        break;
                }
                // Flips the direction for the next click. A header that matches no case, such as
                // the date, still flips it and keeps SelectData's order.
                flgAsc = !flgAsc;
                // The ordering query runs while the rows are rebuilt. Previously selected numbers
                // are reselected there.
                FillListView(SprQuery);
            }
            else if (typeSpravka == 9)
            {
                // выборка данных 
                IEnumerable<Class_Spravka_9> SprQuery = SelectData(Spravka_9.ListSpr);
                // сортировка
                switch (sHeader)
                {
                    // Type-9 sorting has no IST cases, because LoadForm removes those columns. It
                    // shares the same flgAsc toggle.
                    case "NUM_SPRAVKA": //  №
                        if (flgAsc == true)
                            SprQuery = from ActiveList in SprQuery
                                       orderby ActiveList.NUM_SPRAVKA
                                       select ActiveList;
                        else
                            SprQuery = from ActiveList in SprQuery
                                       orderby ActiveList.NUM_SPRAVKA descending
                                       select ActiveList;
                        break;
                    // Status sorting uses the name text here as well.
                    case "STATUS": //  статус
                        if (flgAsc == true)
                            SprQuery = from ActiveList in SprQuery
                                       orderby ActiveList.NAME_STATUS
                                       select ActiveList;
                        else
                            SprQuery = from ActiveList in SprQuery
                                       orderby ActiveList.NAME_STATUS descending
                                       select ActiveList;
                        break;
                    case "CODE_DEP": //  код депортамента
                        if (flgAsc == true)
                            SprQuery = from ActiveList in SprQuery
                                       orderby ActiveList.CODE_DEP
                                       select ActiveList;
                        else
                            SprQuery = from ActiveList in SprQuery
                                       orderby ActiveList.CODE_DEP descending
                                       select ActiveList;
                        break;
                    case "FIO_EXECUTOR":
                        if (flgAsc == true)
                            SprQuery = from ActiveList in SprQuery
                                       orderby ActiveList.FIO_EXECUTOR_CHANGE
                                       select ActiveList;
                        else
                            SprQuery = from ActiveList in SprQuery
                                       orderby ActiveList.FIO_EXECUTOR_CHANGE descending
                                       select ActiveList;
                        break;
                    case "CODE_VIDIZM":
                        if (flgAsc == true)
                            SprQuery = from ActiveList in SprQuery
                                       orderby ActiveList.CODE_VIDIZM
                                       select ActiveList;
                        else
                            SprQuery = from ActiveList in SprQuery
                                       orderby ActiveList.CODE_VIDIZM descending
                                       select ActiveList;
                        break;
                    case "BA_ITOGO_YEAR1":
                        if (flgAsc == true)
                            SprQuery = from ActiveList in SprQuery
                                       orderby ActiveList.BA_ITOGO_YEAR1
                                       select ActiveList;
                        else
                            SprQuery = from ActiveList in SprQuery
                                       orderby ActiveList.BA_ITOGO_YEAR1 descending
                                       select ActiveList;
                        break;
                    case "BA_ITOGO_YEAR2":
                        if (flgAsc == true)
                            SprQuery = from ActiveList in SprQuery
                                       orderby ActiveList.BA_ITOGO_YEAR2
                                       select ActiveList;
                        else
                            SprQuery = from ActiveList in SprQuery
                                       orderby ActiveList.BA_ITOGO_YEAR2 descending
                                       select ActiveList;
                        break;
                    case "BA_ITOGO_YEAR3":
                        if (flgAsc == true)
                            SprQuery = from ActiveList in SprQuery
                                       orderby ActiveList.BA_ITOGO_YEAR3
                                       select ActiveList;
                        else
                            SprQuery = from ActiveList in SprQuery
                                       orderby ActiveList.BA_ITOGO_YEAR3 descending
                                       select ActiveList;
                        break;
                    case "LBO_ITOGO_YEAR1":
                        if (flgAsc == true)
                            SprQuery = from ActiveList in SprQuery
                                       orderby ActiveList.LBO_ITOGO_YEAR1
                                       select ActiveList;
                        else
                            SprQuery = from ActiveList in SprQuery
                                       orderby ActiveList.LBO_ITOGO_YEAR1 descending
                                       select ActiveList;
                        break;
                    case "LBO_ITOGO_YEAR2":
                        if (flgAsc == true)
                            SprQuery = from ActiveList in SprQuery
                                       orderby ActiveList.LBO_ITOGO_YEAR2
                                       select ActiveList;
                        else
                            SprQuery = from ActiveList in SprQuery
                                       orderby ActiveList.LBO_ITOGO_YEAR2 descending
                                       select ActiveList;
                        break;
                    case "LBO_ITOGO_YEAR3":
                        if (flgAsc == true)
                            SprQuery = from ActiveList in SprQuery
                                       orderby ActiveList.LBO_ITOGO_YEAR3
                                       select ActiveList;
                        else
                            SprQuery = from ActiveList in SprQuery
                                       orderby ActiveList.LBO_ITOGO_YEAR3 descending
                                       select ActiveList;
                        break;
                }
                // The direction flips for the next click, whichever column it is on.
                flgAsc = !flgAsc;
                // Shows the sorted type-9 records without reloading them from Spravka_9.
                FillListView(SprQuery);
            }
        }

        /// <summary>
        /// Закрытие формы
        /// </summary>
        private void BtnCancel_Click(object sender, EventArgs e)
        {
            // Closing raises FormClosing, which resets the status label and the menu item. Escape
            // reaches this handler too, because this button is the form's CancelButton.
            Close();
        }

        /// <summary>
        /// Закрытие формы
        /// </summary>
        private void Frm_ListSpravki_FormClosing(object sender, FormClosingEventArgs e)
        {
            //блокировка индикатора запуска
            Lprg.Text = "";
            // Every close path re-enables FStart.ReadMenuSpravki. Lprg must already be set by
            // LoadForm when this handler runs.
            FStart.ReadMenuSpravki.Enabled = true;
        }

        /// <summary>
        /// Печать
        /// </summary>
        private void btnPrint_Click(object sender, EventArgs e)
        {
            // The print button is disabled while Print runs, and finally enables it again even if
            // Print throws. This overrides whatever ControlButtons last decided.
            try
            {
                btnPrint.Enabled = false;
                if (typeSpravka == 5)
                {
                    // Only the first selected row is printed. ControlButtons enables the button
                    // for exactly one selected row.
                    if (lvSpr.SelectedItems.Count > 0)
                    {
                        ((Class_Spravka_5)lvSpr.SelectedItems[0].Tag).Print();
                    }
                }
                else if (typeSpravka == 9)
                {
                    if (lvSpr.SelectedItems.Count > 0)
                    {
                        ((Class_Spravka_9)lvSpr.SelectedItems[0].Tag).Print();
                    }
                }
            }
            finally
            {
                // Re-enabling here also happens when no row was selected and nothing was printed.
                btnPrint.Enabled = true;
            }
        }
    }
}
