/*
 * Edits a balance valve's style and three numeric factors, working directly on the valve object
 * passed in. The constructor loads the style choices from the database into a DataSet, binds them
 * to the style combo box and copies the valve's current values into the text boxes. The style is
 * written to the valve as soon as the combo selection changes, so Cancel puts back the style saved
 * at open. The numeric factors reach the valve only when OK passes every check.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using ZALVALIX.ClassLibrary;
using System.Data.Sql;
using System.Data.SqlClient;
using ZALVALIX.BuildModeOperate;
using DataAccess;



namespace ZALVALIX.views
{
    /// <summary>
    /// 逻辑交互
    /// 平衡阀参数设置
    /// </summary>
    public partial class BalanceValveWindow : Window
    {
        public BalanceValveWindow(ClassLibrary.BalanceValve balanceValve)
        {
            mBalanceValve = new ClassLibrary.BalanceValve();

            InitializeComponent();

            mBalanceValve = balanceValve;
            textBlock_PipeNumber.Text = mBalanceValve.FatherPipeNumber;
            
            // Any exception while opening or filling is shown in a message box and the constructor
            // carries on, so the window still opens with whatever was loaded.
            mDS = new DataSet();
            string connectString = ConnectionStringProvider.GetHchdConnectionString();
            System.Data.SqlClient.SqlConnection myConnection = new System.Data.SqlClient.SqlConnection(connectString);
            try
            {
                myConnection.Open();
                string mytablesupcondition = @"select * from 资源查询不带编号($balanceValve)";
                using (SqlDataAdapter sqlada_tablesup = new SqlDataAdapter(mytablesupcondition, connectString))
                {
                    sqlada_tablesup.Fill(mDS, "balanceValve");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                myConnection.Close();
            }

            // When the query failed there is no table yet, so an empty one is added under the same
            // name; the binding below looks the table up by name and would otherwise get null.
            if (!mDS.Tables.Contains("balanceValve"))
            {
                mDS.Tables.Add("balanceValve");
            }

            // Items show the Style column of each row, while the selection handler reads column 0
            // of the row at the same index, so combo index and row index must stay aligned.
            comboBox_Style.DisplayMemberPath = "Style";
            comboBox_Style.ItemsSource = mDS.Tables["balanceValve"].DefaultView;
            // The originals are saved before SelectedIndex is assigned, because that assignment
            // raises SelectionChanged, which overwrites the valve's style fields.
            mInitSelectStyleIndex = mBalanceValve.SelectStyleIndex;
            mInitSelectStyle = mBalanceValve.SelectStyle;
            comboBox_Style.SelectedIndex = mBalanceValve.SelectStyleIndex;

            textBox_ValveMinAuthority.Text = mBalanceValve.MinAuthority.ToString();
            textBox_BalanceValveMaxReductionFactor.Text = mBalanceValve.MaxReductionFactor.ToString();
            textBox_BalanceValveMinReductionFactor.Text = mBalanceValve.MinReductionFactor.ToString();           
        }

        private ClassLibrary.BalanceValve mBalanceValve;
        private DataSet mDS;
        private int mInitSelectStyleIndex;          //打开窗口时的阀门样式，取消时恢复
        private string mInitSelectStyle;

        #region 选择类型
        /// <summary>
        /// 选择类型
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBox_Style_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index is -1 when nothing is selected; then only SelectStyleIndex changes and
            // SelectStyle keeps its earlier text. Tables[0] is the single table in mDS, the one
            // bound to the combo box.
            mBalanceValve.SelectStyleIndex = comboBox_Style.SelectedIndex;

            if (mBalanceValve.SelectStyleIndex >= 0)
            {
                mBalanceValve.SelectStyle = mDS.Tables[0].Rows[mBalanceValve.SelectStyleIndex][0].ToString();
            }
        
        }
        #endregion

        #region 窗口交互
        /// <summary>
        /// 确定按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            double parsed;
            if (!double.TryParse(textBox_ValveMinAuthority.Text, out parsed))
            {
                MessageBox.Show("最小权限度应为数字");
                textBox_ValveMinAuthority.Focus();
                return;
            }
            if (!double.TryParse(textBox_BalanceValveMinReductionFactor.Text, out parsed))
            {
                MessageBox.Show("最小阻力调整系数应为数字");
                textBox_BalanceValveMinReductionFactor.Focus();
                return;
            }
            if (!double.TryParse(textBox_BalanceValveMaxReductionFactor.Text, out parsed))
            {
                MessageBox.Show("最大全开关闭度对应的阻力调整系数应为数字");
                textBox_BalanceValveMaxReductionFactor.Focus();
                return;
            }

            // Bounds are inclusive: 0.1 and 0.6 pass, while 0.05 or 0.65 is rejected and focus
            // moves to the field.
            if (Convert.ToDouble(textBox_ValveMinAuthority.Text) < 0.1)
            {
                MessageBox.Show("最小权限度应不小于0.1");
                textBox_ValveMinAuthority.Focus();
                return;
            }
            else
            {
                
                if (Convert.ToDouble(textBox_ValveMinAuthority.Text) > 0.6)
                {
                    MessageBox.Show("最小权限度应不大于0.6");
                    textBox_ValveMinAuthority.Focus();
                    return;
                }                
            }

            // Minimum factor must lie in 1 to 1.3 and maximum factor in 0.4 to 0.9, inclusive;
            // e.g. a minimum of 1.35 stops here with nothing written to the valve.
            if (Convert.ToDouble(textBox_BalanceValveMinReductionFactor.Text) > 1.3 ||
                Convert.ToDouble(textBox_BalanceValveMinReductionFactor.Text) < 1)
            {
                MessageBox.Show("最小阻力调整系数应不小于1，且不大于1.3");
                textBox_BalanceValveMinReductionFactor.Focus();
                return;
            }

            if (Convert.ToDouble(textBox_BalanceValveMaxReductionFactor.Text) > 0.9 ||
                Convert.ToDouble(textBox_BalanceValveMaxReductionFactor.Text) < 0.4)
            {
                MessageBox.Show("最大全开关闭度对应的阻力调整系数应不小于0.4，且不大于0.9");
                textBox_BalanceValveMaxReductionFactor.Focus();
                return;
            }
            // Reached only when every check passed, so the valve never receives a partly validated
            // set of factors.
            mBalanceValve.MinAuthority = Convert.ToDouble(textBox_ValveMinAuthority.Text);
            mBalanceValve.MinReductionFactor = Convert.ToDouble(textBox_BalanceValveMinReductionFactor.Text);
            mBalanceValve.MaxReductionFactor = Convert.ToDouble(textBox_BalanceValveMaxReductionFactor.Text);
            Close();
        }
        #endregion

        /// <summary>
        /// 取消按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Only the style is restored; the numeric factors need no undo because only OK writes
            // them.
            mBalanceValve.SelectStyleIndex = mInitSelectStyleIndex;
            mBalanceValve.SelectStyle = mInitSelectStyle;
            Close();
        }

        /// <summary>
        /// 帮助按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Click(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("在此窗口中对平衡阀的参数进行设置");
                       
        }

       
    }
}
