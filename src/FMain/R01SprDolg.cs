/*
 * The staff directory edits three linked tables: posts (spr_post), employees (spr_user, joined to
 * their post) and each employee's program login (spr_login). Every change goes through the form's
 * own ClUser instance LUser, whose validators mark empty fields through errorProvider1. After each
 * change the affected lists are reloaded from the database. Selecting an employee fills the edit
 * boxes and the login fields. The post combo box is filled in the same order as lvDolg, so a combo
 * index doubles as an index into lvDolg to find the post id. Edits that can touch the logged-in
 * user call FStart.GUser.FindLog again.
 */
using System;
using System.Windows.Forms;
using System.Data.OleDb;

namespace RR
{
    /// <summary>
    /// Справочник сотрудников: должности, сотрудники и их вход в программу (через ClUser)
    /// </summary>
    public class R01SprDolg : System.Windows.Forms.Form
    {
        private System.Windows.Forms.GroupBox grUser;
        private System.Windows.Forms.ListView lvUser;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox tbFam;
        private System.Windows.Forms.TextBox tbIm;
        private System.Windows.Forms.TextBox tbOt;
        private System.Windows.Forms.TextBox tbRoom;
        private System.Windows.Forms.TextBox tbPhone;
        private System.Windows.Forms.ComboBox cbDolg;
        private System.Windows.Forms.Button btnAddUser;
        private System.Windows.Forms.Button btnEditUser;
        private System.Windows.Forms.Button btnDelUser;
        private System.Windows.Forms.GroupBox grDolg;
        private System.Windows.Forms.ListView lvDolg;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox tbDolg;
        private System.Windows.Forms.Button btnAddDolg;
        private System.Windows.Forms.Button btnEditDolg;
        private System.Windows.Forms.Button btnDelDolg;
        private System.Windows.Forms.GroupBox grLogin;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox tbLogin;
        private System.Windows.Forms.TextBox tbPass;
        private System.Windows.Forms.MaskedTextBox mCode;
        private System.Windows.Forms.Button btnAddLogin;
        private System.Windows.Forms.Button btnEditLogin;
        private System.Windows.Forms.Button btnDelLogin;
        private System.Windows.Forms.Button btnExit;
        private System.Windows.Forms.ErrorProvider errorProvider1;

        /// <summary>
        /// LUser is separate from FStart.GUser, so filling it for edits does not change the
        /// logged-in user's data until FindLog reloads it.
        /// </summary>
        private ClUser LUser = new ClUser();

        /// <summary>
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором форм Windows

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.grUser = new System.Windows.Forms.GroupBox();
            this.lvUser = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.tbFam = new System.Windows.Forms.TextBox();
            this.tbIm = new System.Windows.Forms.TextBox();
            this.tbOt = new System.Windows.Forms.TextBox();
            this.tbRoom = new System.Windows.Forms.TextBox();
            this.tbPhone = new System.Windows.Forms.TextBox();
            this.cbDolg = new System.Windows.Forms.ComboBox();
            this.btnAddUser = new System.Windows.Forms.Button();
            this.btnEditUser = new System.Windows.Forms.Button();
            this.btnDelUser = new System.Windows.Forms.Button();
            this.grDolg = new System.Windows.Forms.GroupBox();
            this.lvDolg = new System.Windows.Forms.ListView();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.label7 = new System.Windows.Forms.Label();
            this.tbDolg = new System.Windows.Forms.TextBox();
            this.btnAddDolg = new System.Windows.Forms.Button();
            this.btnEditDolg = new System.Windows.Forms.Button();
            this.btnDelDolg = new System.Windows.Forms.Button();
            this.grLogin = new System.Windows.Forms.GroupBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.tbLogin = new System.Windows.Forms.TextBox();
            this.tbPass = new System.Windows.Forms.TextBox();
            this.mCode = new System.Windows.Forms.MaskedTextBox();
            this.btnAddLogin = new System.Windows.Forms.Button();
            this.btnEditLogin = new System.Windows.Forms.Button();
            this.btnDelLogin = new System.Windows.Forms.Button();
            this.btnExit = new System.Windows.Forms.Button();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.grUser.SuspendLayout();
            this.grDolg.SuspendLayout();
            this.grLogin.SuspendLayout();
            this.SuspendLayout();
            // 
            // grUser
            // 
            this.grUser.Controls.Add(this.lvUser);
            this.grUser.Controls.Add(this.label1);
            this.grUser.Controls.Add(this.label2);
            this.grUser.Controls.Add(this.label3);
            this.grUser.Controls.Add(this.label4);
            this.grUser.Controls.Add(this.label5);
            this.grUser.Controls.Add(this.label6);
            this.grUser.Controls.Add(this.tbFam);
            this.grUser.Controls.Add(this.tbIm);
            this.grUser.Controls.Add(this.tbOt);
            this.grUser.Controls.Add(this.tbRoom);
            this.grUser.Controls.Add(this.tbPhone);
            this.grUser.Controls.Add(this.cbDolg);
            this.grUser.Controls.Add(this.btnAddUser);
            this.grUser.Controls.Add(this.btnEditUser);
            this.grUser.Controls.Add(this.btnDelUser);
            this.grUser.Location = new System.Drawing.Point(12, 12);
            this.grUser.Name = "grUser";
            this.grUser.Size = new System.Drawing.Size(776, 300);
            this.grUser.TabIndex = 0;
            this.grUser.TabStop = false;
            this.grUser.Text = "Сотрудники";
            // 
            // lvUser
            // 
            this.lvUser.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4});
            this.lvUser.FullRowSelect = true;
            this.lvUser.GridLines = true;
            this.lvUser.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvUser.HideSelection = false;
            this.lvUser.Location = new System.Drawing.Point(10, 19);
            this.lvUser.MultiSelect = false;
            this.lvUser.Name = "lvUser";
            this.lvUser.Size = new System.Drawing.Size(756, 150);
            this.lvUser.TabIndex = 0;
            this.lvUser.UseCompatibleStateImageBehavior = false;
            this.lvUser.View = System.Windows.Forms.View.Details;
            this.lvUser.SelectedIndexChanged += new System.EventHandler(this.lvUser_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Ф.И.О.";
            this.columnHeader1.Width = 200;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Должность";
            this.columnHeader2.Width = 300;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Комната";
            this.columnHeader3.Width = 80;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Телефон";
            this.columnHeader4.Width = 150;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 177);
            this.label1.Name = "label1";
            this.label1.Text = "Фамилия";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(190, 177);
            this.label2.Name = "label2";
            this.label2.Text = "Имя";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(370, 177);
            this.label3.Name = "label3";
            this.label3.Text = "Отчество";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(550, 177);
            this.label4.Name = "label4";
            this.label4.Text = "Комната";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(630, 177);
            this.label5.Name = "label5";
            this.label5.Text = "Телефон";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(10, 222);
            this.label6.Name = "label6";
            this.label6.Text = "Должность";
            // 
            // tbFam
            // 
            this.tbFam.Location = new System.Drawing.Point(10, 193);
            this.tbFam.MaxLength = 50;
            this.tbFam.Name = "tbFam";
            this.tbFam.Size = new System.Drawing.Size(165, 20);
            this.tbFam.TabIndex = 1;
            // 
            // tbIm
            // 
            this.tbIm.Location = new System.Drawing.Point(190, 193);
            this.tbIm.MaxLength = 50;
            this.tbIm.Name = "tbIm";
            this.tbIm.Size = new System.Drawing.Size(165, 20);
            this.tbIm.TabIndex = 2;
            // 
            // tbOt
            // 
            this.tbOt.Location = new System.Drawing.Point(370, 193);
            this.tbOt.MaxLength = 50;
            this.tbOt.Name = "tbOt";
            this.tbOt.Size = new System.Drawing.Size(165, 20);
            this.tbOt.TabIndex = 3;
            // 
            // tbRoom
            // 
            this.tbRoom.Location = new System.Drawing.Point(550, 193);
            this.tbRoom.MaxLength = 10;
            this.tbRoom.Name = "tbRoom";
            this.tbRoom.Size = new System.Drawing.Size(65, 20);
            this.tbRoom.TabIndex = 4;
            // 
            // tbPhone
            // 
            this.tbPhone.Location = new System.Drawing.Point(630, 193);
            this.tbPhone.MaxLength = 50;
            this.tbPhone.Name = "tbPhone";
            this.tbPhone.Size = new System.Drawing.Size(125, 20);
            this.tbPhone.TabIndex = 5;
            // 
            // cbDolg
            // 
            this.cbDolg.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDolg.Location = new System.Drawing.Point(10, 238);
            this.cbDolg.Name = "cbDolg";
            this.cbDolg.Size = new System.Drawing.Size(345, 21);
            this.cbDolg.TabIndex = 6;
            // 
            // btnAddUser
            // 
            this.btnAddUser.Location = new System.Drawing.Point(10, 267);
            this.btnAddUser.Name = "btnAddUser";
            this.btnAddUser.Size = new System.Drawing.Size(75, 23);
            this.btnAddUser.TabIndex = 7;
            this.btnAddUser.Text = "Добавить";
            this.btnAddUser.UseVisualStyleBackColor = true;
            this.btnAddUser.Click += new System.EventHandler(this.btnAddUser_Click);
            // 
            // btnEditUser
            // 
            this.btnEditUser.Location = new System.Drawing.Point(91, 267);
            this.btnEditUser.Name = "btnEditUser";
            this.btnEditUser.Size = new System.Drawing.Size(75, 23);
            this.btnEditUser.TabIndex = 8;
            this.btnEditUser.Text = "Изменить";
            this.btnEditUser.UseVisualStyleBackColor = true;
            this.btnEditUser.Click += new System.EventHandler(this.btnEditUser_Click);
            // 
            // btnDelUser
            // 
            this.btnDelUser.Location = new System.Drawing.Point(172, 267);
            this.btnDelUser.Name = "btnDelUser";
            this.btnDelUser.Size = new System.Drawing.Size(75, 23);
            this.btnDelUser.TabIndex = 9;
            this.btnDelUser.Text = "Удалить";
            this.btnDelUser.UseVisualStyleBackColor = true;
            this.btnDelUser.Click += new System.EventHandler(this.btnDelUser_Click);
            // 
            // grDolg
            // 
            this.grDolg.Controls.Add(this.lvDolg);
            this.grDolg.Controls.Add(this.label7);
            this.grDolg.Controls.Add(this.tbDolg);
            this.grDolg.Controls.Add(this.btnAddDolg);
            this.grDolg.Controls.Add(this.btnEditDolg);
            this.grDolg.Controls.Add(this.btnDelDolg);
            this.grDolg.Location = new System.Drawing.Point(12, 320);
            this.grDolg.Name = "grDolg";
            this.grDolg.Size = new System.Drawing.Size(380, 230);
            this.grDolg.TabIndex = 1;
            this.grDolg.TabStop = false;
            this.grDolg.Text = "Должности";
            // 
            // lvDolg
            // 
            this.lvDolg.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader5});
            this.lvDolg.FullRowSelect = true;
            this.lvDolg.GridLines = true;
            this.lvDolg.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvDolg.HideSelection = false;
            this.lvDolg.Location = new System.Drawing.Point(10, 19);
            this.lvDolg.MultiSelect = false;
            this.lvDolg.Name = "lvDolg";
            this.lvDolg.Size = new System.Drawing.Size(360, 120);
            this.lvDolg.TabIndex = 0;
            this.lvDolg.UseCompatibleStateImageBehavior = false;
            this.lvDolg.View = System.Windows.Forms.View.Details;
            this.lvDolg.SelectedIndexChanged += new System.EventHandler(this.lvDolg_SelectedIndexChanged);
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "Наименование должности";
            this.columnHeader5.Width = 335;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(10, 146);
            this.label7.Name = "label7";
            this.label7.Text = "Наименование должности";
            // 
            // tbDolg
            // 
            this.tbDolg.Location = new System.Drawing.Point(10, 162);
            this.tbDolg.MaxLength = 100;
            this.tbDolg.Name = "tbDolg";
            this.tbDolg.Size = new System.Drawing.Size(345, 20);
            this.tbDolg.TabIndex = 1;
            // 
            // btnAddDolg
            // 
            this.btnAddDolg.Location = new System.Drawing.Point(10, 195);
            this.btnAddDolg.Name = "btnAddDolg";
            this.btnAddDolg.Size = new System.Drawing.Size(75, 23);
            this.btnAddDolg.TabIndex = 2;
            this.btnAddDolg.Text = "Добавить";
            this.btnAddDolg.UseVisualStyleBackColor = true;
            this.btnAddDolg.Click += new System.EventHandler(this.btnAddDolg_Click);
            // 
            // btnEditDolg
            // 
            this.btnEditDolg.Location = new System.Drawing.Point(91, 195);
            this.btnEditDolg.Name = "btnEditDolg";
            this.btnEditDolg.Size = new System.Drawing.Size(75, 23);
            this.btnEditDolg.TabIndex = 3;
            this.btnEditDolg.Text = "Изменить";
            this.btnEditDolg.UseVisualStyleBackColor = true;
            this.btnEditDolg.Click += new System.EventHandler(this.btnEditDolg_Click);
            // 
            // btnDelDolg
            // 
            this.btnDelDolg.Location = new System.Drawing.Point(172, 195);
            this.btnDelDolg.Name = "btnDelDolg";
            this.btnDelDolg.Size = new System.Drawing.Size(75, 23);
            this.btnDelDolg.TabIndex = 4;
            this.btnDelDolg.Text = "Удалить";
            this.btnDelDolg.UseVisualStyleBackColor = true;
            this.btnDelDolg.Click += new System.EventHandler(this.btnDelDolg_Click);
            // 
            // grLogin
            // 
            this.grLogin.Controls.Add(this.label8);
            this.grLogin.Controls.Add(this.label9);
            this.grLogin.Controls.Add(this.label10);
            this.grLogin.Controls.Add(this.tbLogin);
            this.grLogin.Controls.Add(this.tbPass);
            this.grLogin.Controls.Add(this.mCode);
            this.grLogin.Controls.Add(this.btnAddLogin);
            this.grLogin.Controls.Add(this.btnEditLogin);
            this.grLogin.Controls.Add(this.btnDelLogin);
            this.grLogin.Location = new System.Drawing.Point(404, 320);
            this.grLogin.Name = "grLogin";
            this.grLogin.Size = new System.Drawing.Size(384, 230);
            this.grLogin.TabIndex = 2;
            this.grLogin.TabStop = false;
            this.grLogin.Text = "Вход в программу выбранного сотрудника";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(10, 31);
            this.label8.Name = "label8";
            this.label8.Text = "Пользователь";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(10, 61);
            this.label9.Name = "label9";
            this.label9.Text = "Пароль";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(10, 91);
            this.label10.Name = "label10";
            this.label10.Text = "Код доступа";
            // 
            // tbLogin
            // 
            this.tbLogin.Location = new System.Drawing.Point(120, 28);
            this.tbLogin.MaxLength = 20;
            this.tbLogin.Name = "tbLogin";
            this.tbLogin.Size = new System.Drawing.Size(150, 20);
            this.tbLogin.TabIndex = 0;
            // 
            // tbPass
            // 
            this.tbPass.Location = new System.Drawing.Point(120, 58);
            this.tbPass.MaxLength = 20;
            this.tbPass.Name = "tbPass";
            this.tbPass.PasswordChar = '*';
            this.tbPass.Size = new System.Drawing.Size(150, 20);
            this.tbPass.TabIndex = 1;
            // 
            // mCode
            // 
            this.mCode.Location = new System.Drawing.Point(120, 88);
            this.mCode.Mask = "9";
            this.mCode.Name = "mCode";
            this.mCode.Size = new System.Drawing.Size(25, 20);
            this.mCode.TabIndex = 2;
            // 
            // btnAddLogin
            // 
            this.btnAddLogin.Location = new System.Drawing.Point(10, 195);
            this.btnAddLogin.Name = "btnAddLogin";
            this.btnAddLogin.Size = new System.Drawing.Size(75, 23);
            this.btnAddLogin.TabIndex = 3;
            this.btnAddLogin.Text = "Добавить";
            this.btnAddLogin.UseVisualStyleBackColor = true;
            this.btnAddLogin.Click += new System.EventHandler(this.btnAddLogin_Click);
            // 
            // btnEditLogin
            // 
            this.btnEditLogin.Location = new System.Drawing.Point(91, 195);
            this.btnEditLogin.Name = "btnEditLogin";
            this.btnEditLogin.Size = new System.Drawing.Size(75, 23);
            this.btnEditLogin.TabIndex = 4;
            this.btnEditLogin.Text = "Изменить";
            this.btnEditLogin.UseVisualStyleBackColor = true;
            this.btnEditLogin.Click += new System.EventHandler(this.btnEditLogin_Click);
            // 
            // btnDelLogin
            // 
            this.btnDelLogin.Location = new System.Drawing.Point(172, 195);
            this.btnDelLogin.Name = "btnDelLogin";
            this.btnDelLogin.Size = new System.Drawing.Size(75, 23);
            this.btnDelLogin.TabIndex = 5;
            this.btnDelLogin.Text = "Удалить";
            this.btnDelLogin.UseVisualStyleBackColor = true;
            this.btnDelLogin.Click += new System.EventHandler(this.btnDelLogin_Click);
            // 
            // btnExit
            // 
            this.btnExit.Location = new System.Drawing.Point(713, 560);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(75, 23);
            this.btnExit.TabIndex = 3;
            this.btnExit.Text = "Выход";
            this.btnExit.UseVisualStyleBackColor = true;
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // R01SprDolg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 595);
            this.Controls.Add(this.grUser);
            this.Controls.Add(this.grDolg);
            this.Controls.Add(this.grLogin);
            this.Controls.Add(this.btnExit);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "R01SprDolg";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Справочник сотрудников";
            this.Load += new System.EventHandler(this.R01SprDolg_Load);
            this.grUser.ResumeLayout(false);
            this.grUser.PerformLayout();
            this.grDolg.ResumeLayout(false);
            this.grDolg.PerformLayout();
            this.grLogin.ResumeLayout(false);
            this.grLogin.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Конструктор класса R01SprDolg
        /// </summary>
        public R01SprDolg()
        {
            InitializeComponent();
            // Connects LUser's field checks to this form's ErrorProvider, so ProvText and ProvInt
            // can mark the control that failed.
            LUser._ER = errorProvider1;
        }

        private void R01SprDolg_Load(object sender, EventArgs e)
        {
            // Posts load first, because selecting the current user in LoadUser fires
            // lvUser_SelectedIndexChanged, which calls SelDolg on the post list.
            LoadDolg();
            LoadUser(FStart.GUser._Id_user);
        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Заполнение списка должностей и списка выбора должности сотрудника
        /// </summary>
        private void LoadDolg()
        {
            // The current post id is read before the lists are cleared, so the same post can be
            // selected again after reloading. This works only because cbDolg and lvDolg are filled
            // in the same order.
            string Lid = cbDolg.SelectedIndex == -1 ? "" : lvDolg.Items[cbDolg.SelectedIndex].SubItems[1].Text;
            lvDolg.Items.Clear();
            cbDolg.Items.Clear();
            string vSql = " SELECT Id_post,Name_Post FROM spr_post Order by Name_Post ";
            using (OleDbCommand VCn1 = new OleDbCommand(vSql, FStart.Gds._OleCon2007))
            {
                OleDbDataReader VCn1DT = VCn1.ExecuteReader();
                while (VCn1DT.Read())
                {
                    // The post id is kept as a hidden second subitem, which IdSel(lvDolg, 1) and
                    // SelDolg read later.
                    lvDolg.Items.Add(new ListViewItem(new String[] { VCn1DT["Name_Post"].ToString(), VCn1DT["Id_post"].ToString() }));
                    cbDolg.Items.Add(VCn1DT["Name_Post"].ToString());
                }
                VCn1DT.Close();
            }
            SelDolg(Lid);
        }

        /// <summary>
        /// Выбор должности Pid в списке выбора должности сотрудника
        /// </summary>
        private void SelDolg(string Pid)
        {
            // If no row matches, for example when Pid is an empty string, the combo box is left
            // with nothing selected.
            cbDolg.SelectedIndex = -1;
            foreach (ListViewItem itm in lvDolg.Items)
                if (itm.SubItems[1].Text == Pid)
                    cbDolg.SelectedIndex = itm.Index;
        }

        /// <summary>
        /// Заполнение списка сотрудников и выбор сотрудника Pid (-1 - последнего введенного)
        /// </summary>
        private void LoadUser(int Pid)
        {
            int Lmax = 0;
            lvUser.Items.Clear();
            string vSql = " SELECT A.Fio,B.Name_Post,A.Num_room,A.Num_Phone,A.Id_user,A.Id_post,A.Fam,A.Im,A.Ot ";
            vSql += " FROM spr_user A LEFT JOIN spr_post B ON A.Id_post = B.Id_post ";
            vSql += " Order by A.Fio ";
            using (OleDbCommand VCn2 = new OleDbCommand(vSql, FStart.Gds._OleCon2007))
            {
                OleDbDataReader VCn2DT = VCn2.ExecuteReader();
                // The array is reused for every row; this works because each ListViewItem builds
                // its own subitems from the strings when it is created.
                String[] subitems = new String[9];
                while (VCn2DT.Read())
                {
                    subitems[0] = VCn2DT["Fio"].ToString();
                    subitems[1] = VCn2DT["Name_Post"].ToString();
                    subitems[2] = VCn2DT["Num_room"].ToString().Trim();
                    subitems[3] = VCn2DT["Num_Phone"].ToString().Trim();
                    subitems[4] = VCn2DT["Id_user"].ToString();
                    subitems[5] = VCn2DT["Id_post"].ToString();
                    subitems[6] = VCn2DT["Fam"].ToString();
                    subitems[7] = VCn2DT["Im"].ToString();
                    // Subitems 4 to 8 are not visible columns; they hold ids and name parts for
                    // IdSel and the edit boxes.
                    subitems[8] = VCn2DT["Ot"].ToString();
                    lvUser.Items.Add(new ListViewItem(subitems));
                    // Id_user is converted to an integer here, so a row with an empty id would
                    // throw. If the ids are 3, 7 and 5, Lmax ends at 7.
                    Lmax = Math.Max(Lmax, Convert.ToInt32(subitems[4]));
                }
                VCn2DT.Close();
            }
            // Pid -1 selects the row with the largest Id_user. After a delete the caller passes 0,
            // so a row is selected only if its Id_user reads as 0.
            if (Pid == -1)
                Pid = Lmax;
            foreach (ListViewItem itm in lvUser.Items)
                if (itm.SubItems[4].Text == Pid.ToString())
                    itm.Selected = true;
        }

        /// <summary>
        /// Вход в программу сотрудника Pid: пользователь, пароль, код доступа
        /// </summary>
        private void LoadLogin(int Pid)
        {
            // The fields are cleared first, so an employee with no spr_login row shows empty login
            // fields.
            tbLogin.Text = "";
            tbPass.Text = "";
            mCode.Text = "";
            string vSql = " SELECT Login,Pass_word,Code_Access FROM spr_login Where Id_user = ? ";
            using (OleDbCommand com = new OleDbCommand(vSql, FStart.Gds._OleCon2007))
            {
                // OleDb binds parameters by position to each '?'; the name "?s" is used only to
                // look the parameter up on the next line.
                com.Parameters.Add(new OleDbParameter("?s", OleDbType.BigInt));
                com.Parameters["?s"].Value = Pid;
                OleDbDataReader reader = com.ExecuteReader();
                // If several rows share the same Id_user, the last one read is what stays in the
                // fields.
                while (reader.Read())
                {
                    tbLogin.Text = reader["Login"].ToString();
                    tbPass.Text = reader["Pass_word"].ToString();
                    mCode.Text = reader["Code_Access"].ToString();
                }
                reader.Close();
            }
        }

        /// <summary>
        /// Код выбранной строки списка (0 - строка не выбрана)
        /// </summary>
        private int IdSel(ListView Plv, int Pindex)
        {
            if (Plv.SelectedItems.Count == 0)
                return 0;
            // The subitem text is parsed as an integer; for example, a selected lvUser row whose
            // subitem 4 is "17" returns 17.
            return Convert.ToInt32(Plv.SelectedItems[0].SubItems[Pindex].Text);
        }

        private void lvDolg_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lvDolg.SelectedItems.Count != 0)
                tbDolg.Text = lvDolg.SelectedItems[0].Text;
        }

        private void btnAddDolg_Click(object sender, EventArgs e)
        {
            // ProvText reports through its out argument: the callers treat -1 as a failed check
            // and 0 as passed.
            LUser.ProvText("Не заполнено поле 'Наименование должности'", tbDolg, out LUser._Code_return);
            if (LUser._Code_return == -1)
                return;
            LUser._Dolg = tbDolg.Text;
            LUser.ADD_Dolg();
            LoadDolg();
        }

        private void btnEditDolg_Click(object sender, EventArgs e)
        {
            int Ln_id = IdSel(lvDolg, 1);
            if (Ln_id == 0)
                return;
            LUser.ProvText("Не заполнено поле 'Наименование должности'", tbDolg, out LUser._Code_return);
            if (LUser._Code_return == -1)
                return;
            LUser._Dolg = tbDolg.Text;
            LUser.Edit_Dolg(Ln_id);
            LoadDolg();
            // Users are reloaded because the user list shows post names, and the current user's
            // selection is kept.
            LoadUser(IdSel(lvUser, 4));
            // The logged-in user's post may have been renamed, so GUser is looked up again with
            // its stored login and password.
            FStart.GUser.FindLog();
        }

        private void btnDelDolg_Click(object sender, EventArgs e)
        {
            int Ln_id = IdSel(lvDolg, 1);
            if (Ln_id == 0)
                return;
            if (MessageBox.Show("Удалить должность '" + tbDolg.Text + "'?", "Внимание!", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                return;
            LUser.Del_Dolg(Ln_id);
            tbDolg.Text = "";
            LoadDolg();
        }

        private void lvUser_SelectedIndexChanged(object sender, EventArgs e)
        {
            // This runs before the count check, so when a row is deselected IdSel returns 0 and
            // the login fields are cleared. SelectedIndexChanged also fires on deselection.
            LoadLogin(IdSel(lvUser, 4));
            if (lvUser.SelectedItems.Count == 0)
                return;
            ListViewItem itm = lvUser.SelectedItems[0];
            tbFam.Text = itm.SubItems[6].Text;
            tbIm.Text = itm.SubItems[7].Text;
            tbOt.Text = itm.SubItems[8].Text;
            tbRoom.Text = itm.SubItems[2].Text;
            tbPhone.Text = itm.SubItems[3].Text;
            SelDolg(itm.SubItems[5].Text);
        }

        /// <summary>
        /// Проверка полей сотрудника и перенос их в LUser (false - поле не заполнено)
        /// </summary>
        private bool ProvUser()
        {
            // Each check runs only while the earlier ones passed, so only the first empty field is
            // reported. Room and phone are optional.
            LUser.ProvText("Не заполнено поле 'Фамилия'", tbFam, out LUser._Code_return);
            if (LUser._Code_return == 0)
                LUser.ProvText("Не заполнено поле 'Имя'", tbIm, out LUser._Code_return);
            if (LUser._Code_return == 0)
                LUser.ProvText("Не заполнено поле 'Отчество'", tbOt, out LUser._Code_return);
            if (LUser._Code_return == 0)
                LUser.ProvText("Не выбрана должность", cbDolg, out LUser._Code_return);
            if (LUser._Code_return == -1)
                return false;
            LUser._Fam = tbFam.Text;
            LUser._Im = tbIm.Text;
            LUser._Ot = tbOt.Text;
            LUser._Num_Room = tbRoom.Text;
            LUser._Num_Phone = tbPhone.Text;
            // The post id comes from lvDolg at the combo index, which works only because the combo
            // box and lvDolg are filled in the same order.
            LUser._Id_Dolg = Convert.ToInt32(lvDolg.Items[cbDolg.SelectedIndex].SubItems[1].Text);
            return true;
        }

        private void btnAddUser_Click(object sender, EventArgs e)
        {
            if (!ProvUser())
                return;
            LUser.ADD_User();
            LoadUser(-1);
        }

        private void btnEditUser_Click(object sender, EventArgs e)
        {
            int Ln_id = IdSel(lvUser, 4);
            // Because of short-circuit evaluation, ProvUser runs only when a row is selected, so
            // its error marks do not appear when nothing is chosen.
            if (Ln_id == 0 || !ProvUser())
                return;
            LUser._Id_user = Ln_id;
            LUser.Edit_User();
            LoadUser(Ln_id);
            // The edited row may be the logged-in user, so GUser is refreshed from the database.
            FStart.GUser.FindLog();
        }

        private void btnDelUser_Click(object sender, EventArgs e)
        {
            int Ln_id = IdSel(lvUser, 4);
            if (Ln_id == 0)
                return;
            if (MessageBox.Show("Удалить сотрудника " + lvUser.SelectedItems[0].Text + "?", "Внимание!", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                return;
            LUser.Del_User(Ln_id);
            LoadUser(0);
        }

        /// <summary>
        /// Проверка полей входа в программу и перенос их в LUser (false - поле не заполнено)
        /// </summary>
        private bool ProvLogin()
        {
            LUser.ProvText("Не заполнено поле 'Пользователь'", tbLogin, out LUser._Code_return);
            if (LUser._Code_return == 0)
                LUser.ProvText("Не заполнено поле 'Пароль'", tbPass, out LUser._Code_return);
            if (LUser._Code_return == 0)
                LUser.ProvInt("Не заполнено поле 'Код доступа'", mCode, out LUser._Code_return);
            if (LUser._Code_return == -1)
                return false;
            LUser._Login = tbLogin.Text.Trim();
            LUser._Pass_word = tbPass.Text.Trim();
            // The mask "9" allows a single digit, so a value that passes ProvInt is in the range 0
            // to 9.
            LUser._Code_acces = Convert.ToInt16(mCode.Text);
            return true;
        }

        private void btnAddLogin_Click(object sender, EventArgs e)
        {
            int Ln_id = IdSel(lvUser, 4);
            if (Ln_id == 0 || !ProvLogin())
                return;
            LUser._Id_user = Ln_id;
            LUser.ADD_Login();
            // Reloading shows the stored values, not just what was typed.
            LoadLogin(Ln_id);
        }

        private void btnEditLogin_Click(object sender, EventArgs e)
        {
            int Ln_id = IdSel(lvUser, 4);
            if (Ln_id == 0 || !ProvLogin())
                return;
            // When the logged-in user's own login changes, GUser takes the new login and password
            // first, so the FindLog call below can still find that user.
            if (Ln_id == FStart.GUser._Id_user)
            {
                FStart.GUser._Login = LUser._Login;
                FStart.GUser._Pass_word = LUser._Pass_word;
            }
            LUser.Edit_Login(Ln_id);
            FStart.GUser.FindLog();
        }

        private void btnDelLogin_Click(object sender, EventArgs e)
        {
            int Ln_id = IdSel(lvUser, 4);
            if (Ln_id == 0)
                return;
            if (MessageBox.Show("Удалить вход в программу сотрудника " + lvUser.SelectedItems[0].Text + "?", "Внимание!", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                return;
            LUser.Del_Login(Ln_id);
            // Reloads the fields, which end up empty if no login row is left for this employee.
            LoadLogin(Ln_id);
        }
    }
}
