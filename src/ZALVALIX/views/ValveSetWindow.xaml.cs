/*
 * Shows a dialog for picking a balance valve and a differential pressure valve and for editing
 * their sizing factors, then hands the choices back to its caller. The constructor loads three
 * valve tables from SQL Server into one DataSet, binds two of them to combo boxes, and fills the
 * text boxes from the caller's starting values. The OK handler parses and range-checks every text
 * box and stops at the first failure. Only when all checks pass does it copy the inputs into the
 * public properties, raise ValveSetPassValues with them and close.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;



using System.Data;
using System.Data.SqlClient;

namespace ZALVALIX.views
{
    /// <summary>
    /// ValveSetWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ValveSetWindow : Window
    {
        /// <summary>
        /// Raised only from OKButton_Click, after every input has passed its checks; Cancel never
        /// raises it.
        /// </summary>
        public event ValveSetPassValuesEventHandler ValveSetPassValues;

        /// <summary>
        /// Holds the tables "balancevalve", "diffpressurevalve" and "flowcontrolvalve"; every later
        /// lookup goes by these exact names.
        /// </summary>
        private DataSet ds = new DataSet();

        /// <summary>
        /// These properties hold the dialog's results and are filled from the controls when OK is
        /// accepted.
        /// </summary>
        public int BalanceValveStyleIndex { get; set; }
        public string BalanceValveName { get; set; }
        public int DiffPressureValveStyleIndex { get; set; }
        public string DiffPressureValveName { get; set; }
        public int FlowControlValveStyleIndex { get; set; }
        public string FlowControlValveName { get; set; }
        

        public double BalanceValveMinAuthority { get; set; }
        public double BalanceValveMinReductionFactor { get; set; }
        public double BalanceValveMaxReductionFactor { get; set; }
        public double DiffPressureValveMaxFlowReductionFactor { get; set; }
        public double DiffPressureValveMinWorkPressAmplificationFactor { get; set; }
        public double DiffPressureValveMinControlPressAmplificationFactor { get; set; }
        public double DiffPressureValveMinAuthority { get; set; }
        public double FlowControlValveMaxFlowReductionFactor { get; set; }
        public double FlowControlValveMinWorkPressAmplificationFactor { get; set; }
        /// <summary>
        /// True only when the matching check box was ticked at the moment OK was accepted.
        /// </summary>
        public bool _isApplyExistingBalanceValve { get; set; }
        public bool _isApplyExistingDiffPressureValve { get; set; }



        /// <summary>
        /// The two index arguments become the combo boxes' starting selections, so each must fall
        /// within the row count of its loaded table.
        /// </summary>
        public ValveSetWindow(
            int InitBalanceValveSelectedIndex, string InitBalanceValveName,
            int InitDiffPressureValveSelectedIndex, string InitDiffPressureValveName,
            double InitBalanceValveMinAuthority, double InitBalanceValveMinReductionFactor, double InitBalanceValveMaxReductionFactor,
            double InitDiffPressureValveMaxFlowReductionFactor, double InitDiffPressureValveMinWorkPressAmplificationFactor,
            double InitDiffPressureValveMinControlPressAmplificationFactor, double InitDiffPressureValveMinAuthority)
        {
            InitializeComponent();
            // This value has no text box, so it is stored as given and passed back unchanged on
            // OK.
            DiffPressureValveMinAuthority = InitDiffPressureValveMinAuthority;

            string connStr = DataAccess.ConnectionStringProvider.GetHchdConnectionString();
            // The adapters below get the connection string rather than conn, so each Fill opens
            // and closes its own connection. If conn.Open fails, control jumps to the catch before
            // any table is loaded.
            SqlConnection conn = new SqlConnection(connStr);
            try
            {
                conn.Open();
                SqlDataAdapter BalanceValveAdapter;
                // ValveName must stay the first column, because the selection handlers read a
                // row's name by column index 0.
                string BalanceValveSql = "select ValveName,ValveMinAuthority,ValveMinReductionFactor,ValveMaxReductionFactor,ValveDesignPreDropKpa,K from BalanceValve";
                using (BalanceValveAdapter = new SqlDataAdapter(BalanceValveSql, connStr))
                {
                    BalanceValveAdapter.Fill(ds, "balancevalve");
                }
                SqlDataAdapter DiffPressureValveAdapter;
                string DiffPressureValveSql = "select ValveName,ValveOpenFactor,NominalKv,NominalFlow,MaxFlowPressureDropAlarmKpa,MaxFlowReductionFactor,RemainKv,MinWorkPressAmplificationFactor,MinControlPressAmplificationFactor from DiffPressureValve";
                using (DiffPressureValveAdapter = new SqlDataAdapter(DiffPressureValveSql, connStr))
                {
                    DiffPressureValveAdapter.Fill(ds, "diffpressurevalve");
                }
                SqlDataAdapter FlowControlValveAdapter;
                string FlowControlValveSql = "select ValveName,RegulationStyle,NominalKv,MaxFlowPressureDropAlarmKpa,MaxFlowReductionFactor,Kv100 from FlowControlValve";
                using (FlowControlValveAdapter = new SqlDataAdapter(FlowControlValveSql, connStr))
                {
                    FlowControlValveAdapter.Fill(ds, "flowcontrolvalve");
                }
            }
            catch (Exception ex)
            {
                // A load failure is only reported. The dialog still builds, with an empty list for
                // each valve table that was not filled before the error.
                MessageBox.Show(ex.Message);
                if (!ds.Tables.Contains("balancevalve"))
                    ds.Tables.Add("balancevalve");
                if (!ds.Tables.Contains("diffpressurevalve"))
                    ds.Tables.Add("diffpressurevalve");
            }
            finally
            {
                conn.Close();
            }
            //Balance Valve
            comboBox_BalanceValve.DisplayMemberPath = "ValveName";
            // The DefaultView has no sort or filter set, so position n in the combo box is also
            // row n of the table, which the selection handlers depend on.
            comboBox_BalanceValve.ItemsSource = ds.Tables["balancevalve"].DefaultView;
            comboBox_BalanceValve.SelectedIndex = InitBalanceValveSelectedIndex;
            //DiffPressureValve
            comboBox_DiffPressureValve.DisplayMemberPath = "ValveName";
            comboBox_DiffPressureValve.ItemsSource = ds.Tables["diffpressurevalve"].DefaultView;
            comboBox_DiffPressureValve.SelectedIndex = InitDiffPressureValveSelectedIndex;



            textBox_BalanceValveMinAuthority.Text = InitBalanceValveMinAuthority.ToString();
            textBox_BalanceValveMinReductionFactor.Text = InitBalanceValveMinReductionFactor.ToString();
            textBox_BalanceValveMaxReductionFactor.Text = InitBalanceValveMaxReductionFactor.ToString();
            textBox_DiffPressureValveMaxFlowReductionFactor.Text = InitDiffPressureValveMaxFlowReductionFactor.ToString();
            textBox_DiffPressureValveMinWorkPressAmplificationFactor.Text = InitDiffPressureValveMinWorkPressAmplificationFactor.ToString();
            textBox_DiffPressureValveMinControlPressAmplificationFactor.Text = InitDiffPressureValveMinControlPressAmplificationFactor.ToString();
        }

        /// <summary>
        /// Keeps the index and name in step with the list; the name comes from the table row at the
        /// selected position, column 0.
        /// </summary>
        private void comboBox_BalanceValve_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            BalanceValveStyleIndex = comboBox_BalanceValve.SelectedIndex;
            BalanceValveName = ds.Tables["balancevalve"].Rows[BalanceValveStyleIndex][0].ToString();
        }



        /// <summary>
        /// Same as the balance valve handler, against the "diffpressurevalve" table.
        /// </summary>
        private void comboBox_DiffPressureValve_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DiffPressureValveStyleIndex = comboBox_DiffPressureValve.SelectedIndex;
            DiffPressureValveName = ds.Tables["diffpressurevalve"].Rows[DiffPressureValveStyleIndex][0].ToString();
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            double parsedValue;
            if (!double.TryParse(textBox_BalanceValveMinAuthority.Text, out parsedValue) ||
                !double.TryParse(textBox_BalanceValveMinReductionFactor.Text, out parsedValue) ||
                !double.TryParse(textBox_BalanceValveMaxReductionFactor.Text, out parsedValue) ||
                !double.TryParse(textBox_DiffPressureValveMaxFlowReductionFactor.Text, out parsedValue) ||
                !double.TryParse(textBox_DiffPressureValveMinWorkPressAmplificationFactor.Text, out parsedValue) ||
                !double.TryParse(textBox_DiffPressureValveMinControlPressAmplificationFactor.Text, out parsedValue))
            {
                System.Windows.MessageBox.Show("请输入有效的数值");
                return;
            }
            // The range checks run in a fixed order and stop at the first failure, putting focus
            // on that box. Each bound is inclusive: for example, a minimum authority of 0.6
            // passes, while 0.65 fails the upper check at the next step.
            if (System.Convert.ToDouble(textBox_BalanceValveMinAuthority.Text) < 0.1)
            {
                System.Windows.MessageBox.Show("平衡阀压差比不能小于0.1");
                textBox_BalanceValveMinAuthority.Focus();
                return;
            }
            if (System.Convert.ToDouble(textBox_BalanceValveMinAuthority.Text) > 0.6)
            {
                System.Windows.MessageBox.Show("平衡阀压差比不能大于0.6");
                textBox_BalanceValveMinAuthority.Focus();
                return;
            }
            // The allowed range here is 1 to 1.3, and both ends are accepted.
            if (System.Convert.ToDouble(textBox_BalanceValveMinReductionFactor.Text) > 1.3 || System.Convert.ToDouble(textBox_BalanceValveMinReductionFactor.Text) < 1)
            {
                System.Windows.MessageBox.Show("最小流量修正系数取值范围在 1~1.3");
                textBox_BalanceValveMinReductionFactor.Focus();
                return;
            }
            // The allowed range here is 0.4 to 0.9, and both ends are accepted.
            if (System.Convert.ToDouble(textBox_BalanceValveMaxReductionFactor.Text) > 0.9 || System.Convert.ToDouble(textBox_BalanceValveMaxReductionFactor.Text) < 0.4)
            {
                System.Windows.MessageBox.Show("最大流量修正系数取值范围在 0.4~0.9");
                textBox_BalanceValveMaxReductionFactor.Focus();
                return;
            }

            // The allowed range for the differential pressure valve's maximum flow factor is 0.6
            // to 1, and both ends are accepted.
            if (System.Convert.ToDouble(textBox_DiffPressureValveMaxFlowReductionFactor.Text) > 1 || System.Convert.ToDouble(textBox_DiffPressureValveMaxFlowReductionFactor.Text) < 0.6)
            {
                System.Windows.MessageBox.Show("最大流量修正系数取值范围在 0.6~1");
                textBox_DiffPressureValveMaxFlowReductionFactor.Focus();
                return;
            }
            // The allowed range is 1 to 1.5. The control pressure check below uses the same range.
            if (System.Convert.ToDouble(textBox_DiffPressureValveMinWorkPressAmplificationFactor.Text) < 1 || System.Convert.ToDouble(textBox_DiffPressureValveMinWorkPressAmplificationFactor.Text) > 1.5)
            {
                System.Windows.MessageBox.Show("最小工作压力修正系数取值范围在 1~1.5");
                textBox_DiffPressureValveMinWorkPressAmplificationFactor.Focus();
                return;
            }
            if (System.Convert.ToDouble(textBox_DiffPressureValveMinControlPressAmplificationFactor.Text) < 1 || System.Convert.ToDouble(textBox_DiffPressureValveMinControlPressAmplificationFactor.Text) > 1.5)
            {
                System.Windows.MessageBox.Show("最小控制压力修正系数取值范围在 1~1.5");
                textBox_DiffPressureValveMinControlPressAmplificationFactor.Focus();
                return;
            }

            // The selection is read again here, so the results match the combo boxes even if no
            // selection change was handled after the initial binding.
            BalanceValveStyleIndex = comboBox_BalanceValve.SelectedIndex;
            BalanceValveName = ds.Tables["balancevalve"].Rows[BalanceValveStyleIndex][0].ToString();
            DiffPressureValveStyleIndex = comboBox_DiffPressureValve.SelectedIndex;
            DiffPressureValveName = ds.Tables["diffpressurevalve"].Rows[DiffPressureValveStyleIndex][0].ToString();
            BalanceValveMinAuthority = System.Convert.ToDouble(textBox_BalanceValveMinAuthority.Text);
            BalanceValveMinReductionFactor = System.Convert.ToDouble(textBox_BalanceValveMinReductionFactor.Text);
            BalanceValveMaxReductionFactor = System.Convert.ToDouble(textBox_BalanceValveMaxReductionFactor.Text);
            DiffPressureValveMaxFlowReductionFactor = System.Convert.ToDouble(textBox_DiffPressureValveMaxFlowReductionFactor.Text);
            DiffPressureValveMinWorkPressAmplificationFactor = System.Convert.ToDouble(textBox_DiffPressureValveMinWorkPressAmplificationFactor.Text);
            DiffPressureValveMinControlPressAmplificationFactor = System.Convert.ToDouble(textBox_DiffPressureValveMinControlPressAmplificationFactor.Text);
            // IsChecked is a nullable bool, so an indeterminate (null) check box counts as not
            // ticked.
            if (IsApplyExistingBalanceValve.IsChecked == true)
            {
                _isApplyExistingBalanceValve = true;
            }
            else
            {
                _isApplyExistingBalanceValve = false;
            }
            if (IsApplyExistingDiffPressureValve.IsChecked == true)
            {
                _isApplyExistingDiffPressureValve = true;
            }
            else
            {
                _isApplyExistingDiffPressureValve = false;
            }
            // Raising the event throws if no handler is subscribed. The flow control values and
            // DiffPressureValveMinAuthority are passed back as they were given (the constructor's
            // argument and the properties the caller sets), because this dialog has no fields for
            // them.
            ValveSetPassValues(BalanceValveStyleIndex, BalanceValveName, DiffPressureValveStyleIndex, DiffPressureValveName, FlowControlValveStyleIndex, FlowControlValveName,
                BalanceValveMinAuthority, BalanceValveMinReductionFactor, BalanceValveMaxReductionFactor, DiffPressureValveMaxFlowReductionFactor, DiffPressureValveMinWorkPressAmplificationFactor,
                DiffPressureValveMinControlPressAmplificationFactor, DiffPressureValveMinAuthority, FlowControlValveMaxFlowReductionFactor, FlowControlValveMinWorkPressAmplificationFactor,
                _isApplyExistingBalanceValve, _isApplyExistingDiffPressureValve);
            // The window closes only after the event's handlers have returned, so they can still
            // read this window's state.
            Close();
        }



        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Closes without raising the event, so the caller's earlier values stay as they were.
            Close();
        }

        private void button_Click(object sender, RoutedEventArgs e)
        {
            // Shows a fixed note saying the chosen valve's flow limit range should exceed the old
            // system's approved load flow entered elsewhere.
            System.Windows.MessageBox.Show("所选用的阀门限制流量范围应大于输入的旧系统已审批通过的负担流量");
        }
    }
}

namespace ZALVALIX
{
    /// <summary>
    /// 封装窗体句柄
    /// </summary>
    public class WindowRapper : System.Windows.Forms.IWin32Window
    {
        /// <summary>
        /// Stores a raw native window handle so it can be passed wherever Windows Forms expects an
        /// IWin32Window, such as an owner argument.
        /// </summary>
        IntPtr _hwnd;
        public WindowRapper(IntPtr handle)
        {
            _hwnd = handle;
        }
        /// <summary>
        /// Returns the handle exactly as it was given to the constructor; nothing here checks
        /// whether it is valid.
        /// </summary>
        public IntPtr Handle
        {
            get { return _hwnd; }
        }
    }
}
