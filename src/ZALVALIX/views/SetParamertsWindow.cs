 /*
  * Dialog for editing the design parameters of a hot-water pipe network. The constructor fills the
  * text boxes from the caller's values and binds the pipe-material combo box to rows loaded from
  * the database. OKButton_Click checks each field in screen order and stops at the first failure.
  * When every check passes, it orders the two temperatures and reads two values, stored as density
  * and viscosity, for their rounded mean. It then raises SetParametersWindowPassValues with all
  * results and closes. The private fields only hold values between validation and that event; the
  * Return and Escape keys reuse the OK and Cancel handlers.
  */
 using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Markup;
using DataAccess;
using ZALVALIX.ClassLibrary;

namespace ZALVALIX.views
{
	/// <summary>
	/// SetParamertsWindow.xaml 的交互逻辑
	/// </summary>
	public partial class SetParamertsWindow : Window
	{
		private String strProjectName;
		private double dSupplyWaterTemp;
		private double dReturnWaterTemp;
		private String strPipeStyleText;
		private int strPipeStyleIndex;
		private double dPipeRoughness;
		private double supplyReturnSpecificFrictionalHeadLoss;
		private double largeReturnSpecificFrictionalHeadLoss;
		private double dMaxSpecificFrictionalHeadLoss;
		/// <summary>
		/// Only an upper bound of 0.15 is enforced on this value in OKButton_Click.
		/// </summary>
		private double dMaxCoeNotBalance;
		/// <summary>
		/// Density and viscosity are filled from two scalar queries keyed by the rounded mean water
		/// temperature.
		/// </summary>
		private double dDensity;
		private double dViscosity;
		private bool bIsApplyExistingPipe;
		public event SetParametersWindowPassValuesEventHandler SetParametersWindowPassValues;


        /// <summary>
        /// 传入对应的值：
        /// 项目名称 string
        /// 供热管水温 double
        /// 回水管水温 double
        /// 管型 下拉框需要数据集 
        /// 管壁当量粗糙度 double 
        /// 供回水管道小流量经济比摩阻 double
        /// 供回水管道大流量经济比摩阻 double
        /// 最大比摩阻 double
        /// 最大不平衡度  double
        /// </summary>
        /// <param name="pipeRoughtness"></param>
		public SetParamertsWindow(
            String projectName,
            double supplyWaterTemp, 
            double returnWaterTemp, 
            int pipeStyleIndex, 
            double pipeRoughtness, 
            double smallEconomicSpecificFrictionalHeadLoss, 
            double largeEconomicSpecificFrictionalHeadLoss, 
            double maxSpecificFrictionalHeadLoss, 
            double maxCoeNotBalance
            )
		{
			this.InitializeComponent();

            textBox_ProjectName.Text = projectName;

            textBox_SupplyWaterTemp.Text = supplyWaterTemp.ToString();
            textBox_ReturnWaterTemp.Text = returnWaterTemp.ToString();
            // ds stays empty if the query below fails, so the combo box is then left without
            // items.
            DataSet ds = new DataSet();
            //绑定管材名称下拉列表
            String conString = ConnectionStringProvider.GetFendafenConnectionString();
            SqlConnection conn = new SqlConnection(conString);

            try
            {
                conn.Open();
                String strSQL = StringResources.StringTable.GetString(60390);
                // The adapter is given the connection string rather than conn, so it opens and
                // closes its own connection; conn is only opened and closed around it.
                using (SqlDataAdapter sda = new SqlDataAdapter(strSQL, conString))
                {
                    sda.Fill(ds);
                }

            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
            finally
            {
                conn.Close();
            }
            comboBox_PipeMaterial.DisplayMemberPath = StringResources.StringTable.GetString(60460);
            // The guard keeps a failed or empty load from indexing a missing table.
            if (ds.Tables.Count > 0)
                comboBox_PipeMaterial.ItemsSource = ds.Tables[0].DefaultView;
            // The caller's index is applied after binding, so it refers to a row of the loaded
            // table, matching the SelectedIndex that OKButton_Click passes on.
            comboBox_PipeMaterial.SelectedIndex = pipeStyleIndex;

            textBox_PipeRoughness.Text = pipeRoughtness.ToString();

            textBox_SmallSpecificFrictionalHeadLoss.Text = smallEconomicSpecificFrictionalHeadLoss.ToString();

            textBox_LargeSpecificFrictionalHeadLoss.Text = largeEconomicSpecificFrictionalHeadLoss.ToString();

            textBox_MaxSpecificFrictionalHeadLoss.Text = maxSpecificFrictionalHeadLoss.ToString();

            textBox_AllowBalance.Text = maxCoeNotBalance.ToString();
		}

        /// <summary>
        /// 设计选择表格
        /// 管材经济比摩阻选择表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void button_Click(object sender, RoutedEventArgs e)
		{
            // Only shows a fixed message from the string table.
            System.Windows.MessageBox.Show(StringResources.StringTable.GetString(60504));
		}

		private void OKButton_Click(object sender, RoutedEventArgs e)
		{
            
            // Each failed check shows a table message, focuses the offending box and returns, so
            // one click reports at most one problem and raises nothing.
            if (textBox_ProjectName.Text == "")
            {
                System.Windows.MessageBox.Show(StringResources.StringTable.GetString(60702));
                textBox_ProjectName.Focus();
                return;
            }
            if (textBox_SupplyWaterTemp.Text == "")
			{
				System.Windows.MessageBox.Show(StringResources.StringTable.GetString(60722));
				textBox_SupplyWaterTemp.Focus();
				return;
			}
			if (textBox_ReturnWaterTemp.Text == "")
			{
				System.Windows.MessageBox.Show(StringResources.StringTable.GetString(60742));
				textBox_ReturnWaterTemp.Focus();
				return;
			}
			double parsed;
			if (!double.TryParse(textBox_ReturnWaterTemp.Text, out parsed) || !double.TryParse(textBox_SupplyWaterTemp.Text, out parsed) || ((Convert.ToDouble(textBox_ReturnWaterTemp.Text) + Convert.ToDouble(textBox_SupplyWaterTemp.Text)) / 2) <= 2 || ((Convert.ToDouble(textBox_ReturnWaterTemp.Text) + Convert.ToDouble(textBox_SupplyWaterTemp.Text)) / 2) >= 130)
			{
				System.Windows.MessageBox.Show(StringResources.StringTable.GetString(60762));
				textBox_SupplyWaterTemp.Focus();
				return;
			}
			if (textBox_PipeRoughness.Text == "")
			{
				System.Windows.MessageBox.Show(StringResources.StringTable.GetString(60784));
				textBox_PipeRoughness.Focus();
				return;
			}
			// Roughness must parse and lie within 0.00001 to 0.0005, both ends included.
			if (!double.TryParse(textBox_PipeRoughness.Text, out parsed) || Convert.ToDouble(textBox_PipeRoughness.Text) < 0.00001 || Convert.ToDouble(textBox_PipeRoughness.Text) > 0.0005)
			{
				System.Windows.MessageBox.Show(StringResources.StringTable.GetString(60806));
				textBox_PipeRoughness.Focus();
				return;
			}
			if (textBox_SmallSpecificFrictionalHeadLoss.Text == "")
			{
				System.Windows.MessageBox.Show(StringResources.StringTable.GetString(60830));
				textBox_SmallSpecificFrictionalHeadLoss.Focus();
				return;
			}
			// Must parse and lie strictly between 0 and 90.
			if (!double.TryParse(textBox_SmallSpecificFrictionalHeadLoss.Text, out parsed) || Convert.ToDouble(textBox_SmallSpecificFrictionalHeadLoss.Text) <= 0 || Convert.ToDouble(textBox_SmallSpecificFrictionalHeadLoss.Text) >= 90)
			{
				System.Windows.MessageBox.Show(StringResources.StringTable.GetString(60856));
				textBox_SmallSpecificFrictionalHeadLoss.Focus();
				return;
			}
			if (textBox_LargeSpecificFrictionalHeadLoss.Text == "")
			{
				System.Windows.MessageBox.Show(StringResources.StringTable.GetString(60886));
				textBox_LargeSpecificFrictionalHeadLoss.Focus();
				return;
			}
			// Must parse and lie strictly between 0 and 120.
			if (!double.TryParse(textBox_LargeSpecificFrictionalHeadLoss.Text, out parsed) || Convert.ToDouble(textBox_LargeSpecificFrictionalHeadLoss.Text) <= 0 || Convert.ToDouble(textBox_LargeSpecificFrictionalHeadLoss.Text) >= 120)
			{
				System.Windows.MessageBox.Show(StringResources.StringTable.GetString(60912));
				textBox_LargeSpecificFrictionalHeadLoss.Focus();
				return;
			}
			if (textBox_MaxSpecificFrictionalHeadLoss.Text == "")
			{
				System.Windows.MessageBox.Show(StringResources.StringTable.GetString(60942));
				textBox_MaxSpecificFrictionalHeadLoss.Focus();
				return;
			}
			// Must parse and lie strictly between 0 and 500.
			if (!double.TryParse(textBox_MaxSpecificFrictionalHeadLoss.Text, out parsed) || Convert.ToDouble(textBox_MaxSpecificFrictionalHeadLoss.Text) <= 0 || Convert.ToDouble(textBox_MaxSpecificFrictionalHeadLoss.Text) >= 500)
			{
				System.Windows.MessageBox.Show(StringResources.StringTable.GetString(60966));
				textBox_MaxSpecificFrictionalHeadLoss.Focus();
				return;
			}
			if (textBox_AllowBalance.Text == "")
			{
				System.Windows.MessageBox.Show(StringResources.StringTable.GetString(60994));
				textBox_AllowBalance.Focus();
				return;
			}
			// Only the upper limit is checked, so zero and negative values pass.
			if (!double.TryParse(textBox_AllowBalance.Text, out parsed) || Convert.ToDouble(textBox_AllowBalance.Text) > 0.15)
			{
				System.Windows.MessageBox.Show(StringResources.StringTable.GetString(61022));
				textBox_AllowBalance.Focus();
				return;
			}
			// Rejecting equal temperatures means the comparison below always finds a strictly
			// larger one.
			if (Convert.ToDouble(textBox_SupplyWaterTemp.Text) == Convert.ToDouble(textBox_ReturnWaterTemp.Text))
			{
				System.Windows.MessageBox.Show(StringResources.StringTable.GetString(61052));
				textBox_SupplyWaterTemp.Focus();
				return;
			}
            strProjectName = textBox_ProjectName.Text;
			this.dSupplyWaterTemp = Convert.ToDouble(textBox_SupplyWaterTemp.Text);
			this.dReturnWaterTemp = Convert.ToDouble(textBox_ReturnWaterTemp.Text);

			// The larger entry always becomes the supply temperature, whichever box it was typed
			// in; supply 70 and return 95 are stored as 95 and 70.
			if (Convert.ToDouble(textBox_SupplyWaterTemp.Text) > Convert.ToDouble(textBox_ReturnWaterTemp.Text))
			{
				this.dSupplyWaterTemp = Convert.ToDouble(textBox_SupplyWaterTemp.Text);
				this.dReturnWaterTemp = Convert.ToDouble(textBox_ReturnWaterTemp.Text);
			}
			else
			{
				this.dSupplyWaterTemp = Convert.ToDouble(textBox_ReturnWaterTemp.Text);
				this.dReturnWaterTemp = Convert.ToDouble(textBox_SupplyWaterTemp.Text);
			}

            //获取湿空气参数
            double DD = (this.dSupplyWaterTemp + this.dReturnWaterTemp) / 2;
            // The mean is rounded to one decimal up to 85 and to a whole number above, so 95 and
            // 70 give 82.5 while 110 and 70 give 90; Math.Round rounds midpoints to even, so 90.5
            // becomes 90.
            if (DD <= 85)
            {
                DD = System.Math.Round(DD * 10) / 10;
            }
            else
            {
                DD = System.Math.Round(DD);
            }
 
            // Each query text is a table string, then DD, then a shared suffix string.
            String wetSql1 = StringResources.StringTable.GetString(61076)
                + DD 
                + StringResources.StringTable.GetString(61192);
            String wetSql2 = StringResources.StringTable.GetString(61198)
                +DD 
                + StringResources.StringTable.GetString(61192);
            String conString = ConnectionStringProvider.GetFendafenConnectionString();
            SqlConnection conn = new SqlConnection(conString);
            try
            {
                conn.Open();
                // Each command first runs as a reader, which is closed before the next command
                // runs on the same connection. Both are then executed again with ExecuteScalar.
                SqlCommand cmd = new SqlCommand(wetSql1, conn);
                SqlDataReader sdrWetAir;
                sdrWetAir = cmd.ExecuteReader();
                sdrWetAir.Close();
                using (SqlCommand wetairCmd = new SqlCommand(wetSql2, conn))
                {
                    sdrWetAir = wetairCmd.ExecuteReader();
                    sdrWetAir.Close();

                    this.dDensity = Convert.ToDouble(cmd.ExecuteScalar());
                    this.dViscosity = Convert.ToDouble(wetairCmd.ExecuteScalar());
                }

            }
            catch (Exception ex)
            {
                // On any database error the message is shown and the dialog stays open without
                // passing values on.
                System.Windows.MessageBox.Show(ex.Message);
                return;
            }
            finally
            {
                conn.Close();
            }


            // The index is kept alongside the text so the same row can be passed back later as the
            // constructor's pipeStyleIndex.
            strPipeStyleText = comboBox_PipeMaterial.Text.Trim().ToString();
            strPipeStyleIndex = comboBox_PipeMaterial.SelectedIndex; 
			
			this.dPipeRoughness = Convert.ToDouble(textBox_PipeRoughness.Text);

            // IsChecked is a nullable bool, so an indeterminate checkbox counts as false here.
            if (this.IsApplyExistingPipe.IsChecked == true)
			{
				this.bIsApplyExistingPipe = true;
			}
			else
			{
				this.bIsApplyExistingPipe = false;
			}
			this.supplyReturnSpecificFrictionalHeadLoss = Convert.ToDouble(textBox_SmallSpecificFrictionalHeadLoss.Text);
			this.largeReturnSpecificFrictionalHeadLoss = Convert.ToDouble(textBox_LargeSpecificFrictionalHeadLoss.Text);
			this.dMaxSpecificFrictionalHeadLoss = Convert.ToDouble(textBox_MaxSpecificFrictionalHeadLoss.Text);
			this.dMaxCoeNotBalance = Convert.ToDouble(textBox_AllowBalance.Text);
			

            // Raised only after every check and both lookups succeeded; the window closes right
            // after.
            this.SetParametersWindowPassValues(
                strProjectName, 
                this.dSupplyWaterTemp, 
                this.dReturnWaterTemp, 
                strPipeStyleText, 
                strPipeStyleIndex, 
                this.dPipeRoughness, 
                this.supplyReturnSpecificFrictionalHeadLoss, 
                this.largeReturnSpecificFrictionalHeadLoss, 
                this.dMaxSpecificFrictionalHeadLoss, 
                this.dMaxCoeNotBalance, 
                this.dDensity,
                this.dViscosity,
                this.bIsApplyExistingPipe);
			this.Close();
		}

		private void CancelButton_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}

		private void SetParametersWindow_KeyUp(object sender, KeyEventArgs e)
		{
			switch (e.Key)
			{
				case Key.Return:
					// Passing null arguments is harmless because neither handler reads them.
					OKButton_Click(OKButton, null);
					break;
				case Key.Escape:
					CancelButton_Click(OKButton, null);
					break;
			}
		}
	}
}
