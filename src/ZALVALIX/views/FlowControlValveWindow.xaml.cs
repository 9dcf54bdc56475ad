/*
 * A WPF dialog edits a flow control valve object handed in by the caller, changing that object in
 * place. The constructor loads style rows from SQL Server into a DataSet, binds them to the style
 * combo box and shows the valve's two factors. A style choice is written to the valve as soon as
 * it is made, while the two factors are written only by OK after a range check. Cancel restores
 * the style only.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Data;
using System.Data.SqlClient;
using ZALVALIX.ClassLibrary;
using DataAccess;
namespace ZALVALIX.views
{
    /// <summary>
    /// FlowControlValveWindow.xaml 的交互逻辑
    /// </summary>
    public partial class FlowControlValveWindow : Window
    {
        /// <summary>
        /// The constructor replaces this instance with the caller's valve, so every change reaches
        /// the caller's object.
        /// </summary>
        FlowControlValve flowControlValve = new FlowControlValve();
        DataSet ds_Style = new DataSet();
        // The style the valve had when the window opened, which Cancel puts back.
        int initSelectStyleIndex;
        string initSelectStyle;
        public FlowControlValveWindow(FlowControlValve flowControlValve)
        {
            InitializeComponent();
            this.flowControlValve = flowControlValve;
            textBlock_PipeNumber.Text = this.flowControlValve.FatherPipeNumber;
            string connStr = ConnectionStringProvider.GetFendafenConnectionString();//连接字符串
            SqlConnection conn = new SqlConnection(connStr);

            try
            {
                conn.Open();
                string sql = ZALVALIX.Properties.Resources.Select_Style_For_Flow_Control_Valve;
                using (SqlDataAdapter da = new SqlDataAdapter(sql, connStr))
                {
                    da.Fill(ds_Style, "Table");
                }
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message);
                // If loading fails, an empty table named Table is added, so the binding below
                // still finds a table and the list is simply empty.
                if (!ds_Style.Tables.Contains("Table"))
                {
                    ds_Style.Tables.Add("Table");
                }
            }
            finally
            {
                conn.Close();
            }
            this.comboBox_Style.DisplayMemberPath = "规格";
            this.comboBox_Style.ItemsSource = ds_Style.Tables["Table"].DefaultView;
            // The starting values are read before SelectedIndex is set. Setting SelectedIndex
            // raises SelectionChanged, which writes back to the valve.
            initSelectStyleIndex = this.flowControlValve.SelectStyleIndex;
            initSelectStyle = this.flowControlValve.SelectStyle;
            this.comboBox_Style.SelectedIndex = this.flowControlValve.SelectStyleIndex;
            this.textBox_MaxFlowReductionFactor.Text = this.flowControlValve.MaxFlowReductionFactor.ToString();
            this.textBox_MinWorkPressAmplificationFactor.Text = this.flowControlValve.MinWorkPressAmplificationFactor.ToString();
        }

        private void comboBox_Style_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.flowControlValve.SelectStyleIndex = this.comboBox_Style.SelectedIndex;
            // An index of -1 means no selection, and in that case SelectStyle keeps its old value.
            if (this.flowControlValve.SelectStyleIndex >= 0)
            {
                // The valve stores column 0 of the row, while the list shows the 规格 column. The
                // choice is written at once; Cancel puts back the style the valve opened with.
                this.flowControlValve.SelectStyle = ds_Style.Tables["Table"].Rows[this.flowControlValve.SelectStyleIndex][0].ToString();
            }
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            double factor;
            // Accepts 0.6 through 1 inclusive. For example, 0.5 and 1.1 are rejected and 1 is
            // accepted.
            if (!double.TryParse(this.textBox_MaxFlowReductionFactor.Text, out factor) || factor < 0.6 || factor > 1)
            {
                MessageBox.Show("请输入<=1的小数");
                this.textBox_MaxFlowReductionFactor.Focus();
                return;
            }
            // Accepts 1 through 1.5 inclusive. Any text that does not parse fails this check too.
            if (!double.TryParse(this.textBox_MinWorkPressAmplificationFactor.Text, out factor) || factor < 1 || factor > 1.5)
            {
                MessageBox.Show("放大系数输入的不对");
                this.textBox_MinWorkPressAmplificationFactor.Focus();
                return;
            }
            // Both texts have already parsed with TryParse under the same culture, so these
            // conversions succeed.
            this.flowControlValve.MaxFlowReductionFactor = Convert.ToDouble(this.textBox_MaxFlowReductionFactor.Text);
            this.flowControlValve.MinWorkPressAmplificationFactor = Convert.ToDouble(this.textBox_MinWorkPressAmplificationFactor.Text);
            this.Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // The factors need no restoring here, because only OK writes them.
            this.flowControlValve.SelectStyleIndex = initSelectStyleIndex;
            this.flowControlValve.SelectStyle = initSelectStyle;
            this.Close();
        }
    }
}
