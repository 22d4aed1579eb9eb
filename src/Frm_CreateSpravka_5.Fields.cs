/*
 * Declares the control fields of a Windows Forms form together with its disposal override. The
 * fields fall into a header area (dates, year, text boxes paired with picker buttons, status and
 * executor labels), save and quit buttons, and a tab control. Three parallel sets of controls (BA,
 * LBO and IST) each have a list view, three per-year summary text boxes, add, refresh and delete
 * buttons, and combo boxes. Dispose frees the designer component container before letting the base
 * form release its window and child controls.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace RR
{
    public partial class Frm_CreateSpravka_5 : Form
    {
        private GroupBox groupHead;
        private GroupBox groupBox4;
        private Button btnQuit;
        private Button btnSave;
        private Label labelSost;
        private TabControl tabControl;
        private TabPage tabPage1;
        /// <summary>
        /// List view for BA rows; its columns are the code headers declared just below plus three
        /// per-year sum columns, SUM_YEAR_BA1 through SUM_YEAR_BA3.
        /// </summary>
        private ListView listViewBA;
        private ColumnHeader CODE_STATIA;
        private ColumnHeader CODE_VID;
        private ColumnHeader CODE_KOSGU;
        private ColumnHeader SUM_YEAR_BA1;
        private ColumnHeader SUM_YEAR_BA2;
        private ColumnHeader SUM_YEAR_BA3;
        private ColumnHeader CODE_RAZDEL;
        private GroupBox gbBA;
        /// <summary>
        /// Each per-year text box sits in its own group box, and the numeric suffix 1, 2 or 3
        /// matches the SUM_YEAR column with the same number.
        /// </summary>
        private GroupBox grpBoxSumm3_BA;
        private TextBox txtSummBA3;
        private GroupBox grpBoxSumm2_BA;
        private TextBox txtSummBA2;
        private GroupBox grpBoxSumm1_BA;
        private TextBox txtSummBA1;
        private GroupBox grpBoxExecRows;
        private Button btnDeleteBA;
        private Button btnRefreshBA;
        private Button btnAddBA;
        private GroupBox groupCSVRKOSGU;
        private ComboBox cmbNewVR_BA;
        private ComboBox cmbNewCS_BA;
        private Label label9;
        private Label label7;
        private Label label6;
        private CheckBox checkNewBK_BA;
        private ComboBox cmbBK_BA;
        private TabPage tabPage2;
        private Label label14;
        private ComboBox cmbNewRdPr_BA;
        /// <summary>
        /// The _itogo text boxes form a separate group from the per-row sum boxes of the same year.
        /// </summary>
        private GroupBox grpBoxItogBA;
        private TextBox txtSummBA3_itogo;
        private TextBox txtSummBA2_itogo;
        private TextBox txtSummBA1_itogo;
        private GroupBox groupBox1;
        private TextBox txtSummIST3_itogo;
        private TextBox txtSummIST2_itogo;
        private TextBox txtSummIST1_itogo;
        private TabPage tabPage3;
        /// <summary>
        /// Unlike the BA and IST list views, this one uses generically numbered column headers, so
        /// only their order ties them to the LBO data.
        /// </summary>
        private ListView listViewLBO;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        private ColumnHeader columnHeader4;
        private ColumnHeader columnHeader5;
        private ColumnHeader columnHeader6;
        private ColumnHeader columnHeader7;
        private GroupBox gbLBO;
        private GroupBox grpBoxSumm3_LBO;
        private TextBox txtSummLBO3;
        private GroupBox grpBoxSumm2_LBO;
        private TextBox txtSummLBO2;
        private GroupBox grpBoxSumm1_LBO;
        private TextBox txtSummLBO1;
        private GroupBox groupBox12;
        private Button btnDeleteLBO;
        private Button btnRefreshLBO;
        private Button btnAddLBO;
        private GroupBox groupBox13;
        private ComboBox cmbNewKOSGU_LBO;
        private Label label16;
        private ComboBox cmbNewRdPr_LBO;
        private ComboBox cmbNewVR_LBO;
        private ComboBox cmbNewCS_LBO;
        private Label label18;
        private Label label19;
        private Label label20;
        private Label label21;
        private CheckBox checkNewBK_LBO;
        private ComboBox cmbBK_LBO;
        /// <summary>
        /// The IST list view has a single code column and three per-year sum columns.
        /// </summary>
        private ListView listViewIST;
        private ColumnHeader CODE_IST;
        private ColumnHeader SUM_YEAR_IST1;
        private ColumnHeader SUM_YEAR_IST2;
        private ColumnHeader SUM_YEAR_IST3;
        private GroupBox gbIst;
        private GroupBox grpBoxSumm3_IST;
        private TextBox txtSummIST3;
        private GroupBox grpBoxSumm2_IST;
        private TextBox txtSummIST2;
        private GroupBox grpBoxSumm1_IST;
        private TextBox txtSummIST1;
        private GroupBox groupBox7;
        private Button btnDeleteIST;
        private Button btnRefreshIST;
        private Button btnAddIST;
        private GroupBox groupBox8;
        private TextBox txtIst;
        private Label label17;
        private ComboBox cmbIST;
        private GroupBox grpBoxItogLBO;
        private TextBox txtSummLBO3_itogo;
        private TextBox txtSummLBO2_itogo;
        private TextBox txtSummLBO1_itogo;
        private TextBox txtOsn;
        private TextBox txtNumOsn;
        private Label label12;
        private DateTimePicker dtOsn;
        private Label label11;
        private Label label10;
        /// <summary>
        /// Header fields from here to the end of the list are ordered as they are declared, not as
        /// they appear on screen.
        /// </summary>
        private Panel PanelHead;
        private Button btnDopInfo;
        private TextBox txtDopInfo;
        private Label label22;
        private Button btnQuestion;
        private TextBox txtQuestion;
        private Label label13;
        private Button btnVidIzm;
        private TextBox txtVidIzm;
        private Button btnDep;
        private TextBox txtDep;
        private Label label4;
        private Label label3;
        private GroupBox grpBoxExecutor;
        private Label lblExecutor;
        private GroupBox grpBoxStatus;
        private Label lblStatus;
        private ComboBox cmbYear;
        private Label label2;
        private DateTimePicker dtCreate;
        private Label label1;
        private Label label5;

        /// <summary>
        /// Reached from the public Dispose with disposing true, or from the finalizer with
        /// disposing false.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on the explicit path, because during
            // finalization they may already have been collected. The null check covers a form
            // whose component container was never created.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Runs on both paths so that the base Form always releases its window handle and
            // disposes the controls in its Controls collection.
            base.Dispose(disposing);
        }
    }
}
