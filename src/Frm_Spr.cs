/*
 * Shows a modal pick list over any list of reference objects and hands the chosen object back
 * through Tag. InitForm reads each object's public fields by name prefix through Field to fill the
 * code and name columns, skips rows marked deleted, then blocks in ShowDialog. btnOk_Click is
 * reached by the button, by Enter or by a double click on the list; it puts the object in Tag and
 * closes with OK. Cancel leaves Tag null because InitForm clears it before showing.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;

namespace RR
{
    /// <summary>
    /// Выбор элемента справочника (департамент, вид изменения, вопрос, доп. информация).
    /// Выбранный элемент возвращается в Tag, при отказе Tag = null
    /// </summary>
    public class Frm_Spr : System.Windows.Forms.Form
    {
        private ListView lvSpr;
        private ColumnHeader CODE;
        private ColumnHeader NAME;
        private Button btnOk;
        private Button btnCancel;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Разрешен ли выбор особого элемента (вид изменения 111, вопрос 501)
        /// </summary>
        private bool enSpecial = true;

        public Frm_Spr()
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

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.lvSpr = new System.Windows.Forms.ListView();
            this.CODE = new System.Windows.Forms.ColumnHeader();
            this.NAME = new System.Windows.Forms.ColumnHeader();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lvSpr
            // 
            this.lvSpr.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lvSpr.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.CODE,
            this.NAME});
            this.lvSpr.FullRowSelect = true;
            this.lvSpr.GridLines = true;
            this.lvSpr.HideSelection = false;
            this.lvSpr.Location = new System.Drawing.Point(12, 12);
            this.lvSpr.MultiSelect = false;
            this.lvSpr.Name = "lvSpr";
            this.lvSpr.Size = new System.Drawing.Size(560, 300);
            this.lvSpr.TabIndex = 0;
            this.lvSpr.UseCompatibleStateImageBehavior = false;
            this.lvSpr.View = System.Windows.Forms.View.Details;
            this.lvSpr.DoubleClick += new System.EventHandler(this.btnOk_Click);
            // 
            // CODE
            // 
            this.CODE.Text = "Код";
            this.CODE.Width = 70;
            // 
            // NAME
            // 
            this.NAME.Text = "Наименование";
            this.NAME.Width = 465;
            // 
            // btnOk
            // 
            this.btnOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnOk.Location = new System.Drawing.Point(386, 324);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(90, 26);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "Выбрать";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(482, 324);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 26);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Отмена";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // Frm_Spr
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(584, 362);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.lvSpr);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Frm_Spr";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Выбор из справочника";
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Показать справочник и вернуть выбранный элемент в Tag
        /// </summary>
        /// <param name="_list">Список элементов справочника (Class_Dep, Class_VidIzm, Class_QUESTION, Class_DOP_INFO)</param>
        public void InitForm(IList _list)
        {
            // Passes true, so callers that give no flag can still pick code 111 or 501.
            InitForm(_list, true);
        }

        /// <summary>
        /// Показать справочник и вернуть выбранный элемент в Tag
        /// </summary>
        /// <param name="_list">Список элементов справочника</param>
        /// <param name="_enSpecial">Разрешен ли выбор вида изменения 111 / вопроса 501</param>
        public void InitForm(IList _list, bool _enSpecial)
        {
            enSpecial = _enSpecial;
            // Cleared before showing so that a cancelled dialog does not return a previous pick.
            Tag = null;
            lvSpr.Items.Clear();
            foreach (object _el in _list)
            {
                //удаленные элементы не показываются
                if (Field(_el, "SIGN_DELETE") == "D")
                    continue;
                ListViewItem _item = new ListViewItem(Field(_el, "CODE_"));
                _item.SubItems.Add(Field(_el, "F_NAME_"));
                // The row's Tag keeps the source object itself, and btnOk_Click returns that same
                // object.
                _item.Tag = _el;
                lvSpr.Items.Add(_item);
            }
            // Preselects the first row so Enter picks it at once; with an empty list nothing is
            // selected and OK does nothing.
            if (lvSpr.Items.Count > 0)
                lvSpr.Items[0].Selected = true;
            ShowDialog();
        }

        /// <summary>
        /// Значение поля элемента справочника по началу имени (CODE_DEP, F_NAME_DEP, SIGN_DELETE...)
        /// </summary>
        private static string Field(object _el, string _name)
        {
            // Returns the value of the first public field whose name starts with the prefix, so
            // "CODE_" matches CODE_DEP. No match yields an empty string, so objects without a
            // SIGN_DELETE field are never hidden.
            foreach (FieldInfo _fi in _el.GetType().GetFields())
                if (_fi.Name.StartsWith(_name))
                    return Convert.ToString(_fi.GetValue(_el));
            return "";
        }

        /// <summary>
        /// Выбор элемента
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            if (lvSpr.SelectedItems.Count == 0)
                return;
            object _el = lvSpr.SelectedItems[0].Tag;
            string _code = Field(_el, "CODE_");
            // With enSpecial false, a Class_VidIzm with code 111 or a Class_QUESTION with code 501
            // is refused, and the dialog stays open for another choice.
            if (!enSpecial && ((_el is Class_VidIzm && _code == "111") || (_el is Class_QUESTION && _code == "501")))
            {
                MessageBox.Show("Выбор элемента с кодом " + _code + " при введенных данных невозможен!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            Tag = _el;
            DialogResult = DialogResult.OK;
        }
    }
}
