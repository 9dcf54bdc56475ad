/*
 * A dialog that collects the settings for a new heating-network project and opens a canvas tab for
 * it. The constructor fills the pipe-material list from the database. OK then checks each input in
 * a fixed order and stops at the first bad one. It puts supply and return in order, rounds their
 * mean, and looks up density and kinematic viscosity at that temperature. It raises
 * NetworkSetParameterWindowPassValues with twelve values, then renames the selected tab, adds a
 * new canvas tab and styles its background from the two flags passed in.
 */
using System;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media;

using System.Data;
using App.Canvases;
using DataAccess;

namespace ZALVALIX.views
{
    public partial class NewProject_Window : Window
    {
        // strings
        string strProjectName;
        // One-dimension
        double dblSupplyWaterTemp;
        /// <summary>
        /// These fields are only written by OKButton_Click, after all checks pass, just before they
        /// are passed to the event.
        /// </summary>
        double dblReturnWaterTemp;
        string strPipeMaterial;
        int intPipeMaterialNo;
        double dblPipeRoughness;
        double dblSmallSpecificFrictionalHeadLoss;
        double dblLargeSpecificFrictionalHeadLoss;
        double dblMaxSpecificFrictionalHeadLoss;
        double dblAllowBalance;
        // Two-dimension
        double dblDensity;
        double dblKinematicViscosity;
        // Handle events
        public event NetworkSetParameterWindowPassValuesEventHandler NetworkSetParameterWindowPassValues;
        // Background & WhiteBackground
        bool isWhiteBackground = false;
        /// <summary>
        /// Copied from the constructor arguments and read only when the new canvas background is
        /// chosen.
        /// </summary>
        bool isStickToGrid = false;
        // TabControl
        public System.Windows.Controls.TabControl tabCtrl { get; set; }

        // NewProject_Window Construct
        public NewProject_Window(System.Windows.Controls.TabControl tabControl, bool _isWhiteBackground, bool _isStickToGrid)
        {
            // The named controls used below only exist once InitializeComponent has run.
            InitializeComponent();

            // Kept so OK can rename the selected tab and add the new canvas tab to this same
            // control.
            this.tabCtrl = tabControl;

            this.isWhiteBackground = _isWhiteBackground;
            this.isStickToGrid = _isStickToGrid;

            // The DataSet is created outside the try, so it still exists when the query fails; it
            // then has no tables and the combo box is left without items.
            DataSet pipeMaterialDS = new DataSet();
            // Connect database
            string strConn = ConnectionStringProvider.GetHchdConnectionString();
            SqlConnection conn = new SqlConnection(strConn);
            try
            {
                conn.Open();
                string strPipeMaterial = "SELECT PipeName FROM pipe_material_in_project";
                // The adapter is given the connection string, not the opened conn, so it manages
                // its own connection for Fill.
                using (SqlDataAdapter pipeMaterialAdapter = new SqlDataAdapter(strPipeMaterial, strConn))
                {
                    pipeMaterialAdapter.Fill(pipeMaterialDS);
                }
            }
            catch (Exception ex)
            {
                // A load failure is only reported; the window still opens and can still be used.
                System.Windows.MessageBox.Show(ex.Message);
            }
            finally
            {
                conn.Close();
            }

            comboBox_PipeMaterial.DisplayMemberPath = "PipeName";
            // This guard keeps an empty DataSet from throwing on Tables[0].
            if (pipeMaterialDS.Tables.Count > 0)
            {
                comboBox_PipeMaterial.ItemsSource = pipeMaterialDS.Tables[0].DefaultView;
            }
        }

        private void textBox_ProjectName_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the project-name box acts like OK, and Escape acts like Cancel; both
            // handlers are called with null event args, which they never read.
            switch (e.Key)
            {
                case Key.Return:
                    OKButton_Click(OKButton, null);
                    break;

                case Key.Escape:
                    CancelButton_Click(CancelButton, null);
                    break;
            }
        }

        private void show_Btn_Click(object sender, RoutedEventArgs e)
        {
            // This only shows a fixed message and changes no state.
            System.Windows.MessageBox.Show("select Pipe Material");
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            // The checks run in a fixed order: name, supply, return, mean temperature, roughness,
            // the three head-loss limits, balance, then equal temperatures. Each failure shows a
            // message, focuses its box and returns, so nothing is stored.
            if (textBox_ProjectName.Text == "")
            {
                System.Windows.MessageBox.Show("工程名稱不能空白！");
                textBox_ProjectName.Focus();
                return;
            }

            if (textBox_SupplyWaterTemp.Text == "")
            {
                System.Windows.MessageBox.Show("热网供水温度不能空白！");
                textBox_SupplyWaterTemp.Focus();
                return;
            }

            if (textBox_ReturnWaterTemp.Text == "")
            {
                System.Windows.MessageBox.Show("热网回水温度不能空白！");
                textBox_ReturnWaterTemp.Focus();
                return;
            }
            // The empty checks come first, so IsNumericBox only sees non-empty text; it shows its
            // own message on failure.
            if (!IsNumericBox(textBox_SupplyWaterTemp) || !IsNumericBox(textBox_ReturnWaterTemp)) return;
            // The mean of the two temperatures must be strictly between 2 and 130. For example, 95
            // and 70 give 82.5 and pass, while 130 and 130 give 130 and fail.
            if ((Convert.ToDouble(textBox_ReturnWaterTemp.Text) + Convert.ToDouble(textBox_SupplyWaterTemp.Text)) / 2 <= 2 || (Convert.ToDouble(textBox_ReturnWaterTemp.Text) + Convert.ToDouble(textBox_SupplyWaterTemp.Text)) / 2 >= 130)
            {
                System.Windows.MessageBox.Show("介质温度必须介于2.0℃及130.0℃之间！");
                textBox_SupplyWaterTemp.Focus();
                return;
            }
            if (textBox_PipeRoughness.Text == "")
            {
                System.Windows.MessageBox.Show("管壁粗糙度不能空白！");
                textBox_PipeRoughness.Focus();
                return;
            }
            if (!IsNumericBox(textBox_PipeRoughness)) return;
            // Both ends are allowed here: 0.00001 and 0.0005 pass, and 0.0006 fails.
            if (Convert.ToDouble(textBox_PipeRoughness.Text) < 0.00001 || Convert.ToDouble(textBox_PipeRoughness.Text) > 0.0005)
            {
                System.Windows.MessageBox.Show("管壁粗糙度范围在0.00001~0.0005之间！");
                textBox_PipeRoughness.Focus();
                return;
            }
            if (textBox_SmallSpecificFrictionalHeadLoss.Text == "")
            {
                System.Windows.MessageBox.Show("小管径的当量比摩阻不能空白！");
                textBox_SmallSpecificFrictionalHeadLoss.Focus();
                return;
            }
            if (!IsNumericBox(textBox_SmallSpecificFrictionalHeadLoss)) return;
            // The three head-loss limits exclude both ends: small is (0, 90), large is (0, 120)
            // and max is (0, 500).
            if (Convert.ToDouble(textBox_SmallSpecificFrictionalHeadLoss.Text) <= 0 || Convert.ToDouble(textBox_SmallSpecificFrictionalHeadLoss.Text) >= 90)
            {
                System.Windows.MessageBox.Show("小管径的当量比摩阻范围在大于零和小于90之间！");
                textBox_SmallSpecificFrictionalHeadLoss.Focus();
                return;
            }
            if (textBox_LargeSpecificFrictionalHeadLoss.Text == "")
            {
                System.Windows.MessageBox.Show("大管径的当量比摩阻不能空白！");
                textBox_LargeSpecificFrictionalHeadLoss.Focus();
                return;
            }
            if (!IsNumericBox(textBox_LargeSpecificFrictionalHeadLoss)) return;
            if (Convert.ToDouble(textBox_LargeSpecificFrictionalHeadLoss.Text) <= 0 || Convert.ToDouble(textBox_LargeSpecificFrictionalHeadLoss.Text) >= 120)
            {
                System.Windows.MessageBox.Show("大管径的当量比摩阻范围在大于零和小于120之间！");
                textBox_LargeSpecificFrictionalHeadLoss.Focus();
                return;
            }
            if (textBox_MaxSpecificFrictionalHeadLoss.Text == "")
            {
                System.Windows.MessageBox.Show("最大管径的当量比摩阻不能空白！");
                textBox_MaxSpecificFrictionalHeadLoss.Focus();
                return;
            }
            if (!IsNumericBox(textBox_MaxSpecificFrictionalHeadLoss)) return;
            if (Convert.ToDouble(textBox_MaxSpecificFrictionalHeadLoss.Text) <= 0 || Convert.ToDouble(textBox_MaxSpecificFrictionalHeadLoss.Text) >= 500)
            {
                System.Windows.MessageBox.Show("最大管径的当量比摩阻范围在大于零和小于500之间！");
                textBox_MaxSpecificFrictionalHeadLoss.Focus();
                return;
            }
            if (textBox_AllowBalance.Text == "")
            {
                System.Windows.MessageBox.Show("不平衡允许误差不能空白！");
                textBox_AllowBalance.Focus();
                return;
            }
            if (!IsNumericBox(textBox_AllowBalance)) return;
            // Only the upper limit is tested, and 0.15 itself passes.
            if (Convert.ToDouble(textBox_AllowBalance.Text) > 0.15)
            {
                System.Windows.MessageBox.Show("管网不平衡允许误差小于15%！");
                textBox_AllowBalance.Focus();
                return;
            }

            // This runs after the range check, and it keeps the two temperatures from being equal
            // when they are ordered below.
            if (Convert.ToDouble(textBox_SupplyWaterTemp.Text) == Convert.ToDouble(textBox_ReturnWaterTemp.Text))
            {
                System.Windows.MessageBox.Show("供回水温度不能相同！");
                textBox_SupplyWaterTemp.Focus();
                return;
            }

            strProjectName = textBox_ProjectName.Text;
            // The larger value is stored as supply whichever box it was typed in, so entering 70
            // and 95 stores supply 95 and return 70.
            if (Convert.ToDouble(textBox_SupplyWaterTemp.Text) > Convert.ToDouble(textBox_ReturnWaterTemp.Text))
            {
                dblSupplyWaterTemp = Convert.ToDouble(textBox_SupplyWaterTemp.Text);
                dblReturnWaterTemp = Convert.ToDouble(textBox_ReturnWaterTemp.Text);
            }
            else
            {
                dblSupplyWaterTemp = Convert.ToDouble(textBox_ReturnWaterTemp.Text);
                dblReturnWaterTemp = Convert.ToDouble(textBox_SupplyWaterTemp.Text);
            }

            // The mean is rounded before it is used as an exact-match key in the lookup. At or
            // below 85 it is rounded to one decimal, so 82.5 stays 82.5. Above 85 it is rounded to
            // a whole number with Math.Round's default round-half-to-even, so 87.5 becomes 88.
            double d = (dblSupplyWaterTemp + dblReturnWaterTemp) / 2;
            if (d <= 85)
            {
                d = System.Math.Round(d * 10) / 10;
            }
            else
            {
                d = System.Math.Round(d);
            }

            string strConn = ConnectionStringProvider.GetHchdConnectionString();
            SqlConnection conn = new SqlConnection(strConn);
            try
            {
                conn.Open();            
                string strSQLDensity = "SELECT DENSITY FROM THERMALPROPERTY WHERE TEMPERATURE=@temperature";
                SqlCommand sqlcomDensity = new SqlCommand(strSQLDensity, conn);
                sqlcomDensity.Parameters.AddWithValue("@temperature", d);
                // Each reader is closed right away, because an open reader would block the other
                // commands that run on the same connection.
                SqlDataReader sqlReaderDensity = sqlcomDensity.ExecuteReader();
                sqlReaderDensity.Close();

                string strSQLKinematicViscosity = "SELECT kinematicViscosity FROM THERMALPROPERTY WHERE TEMPERATURE=@temperature";
                using (SqlCommand sqlcomKinematicViscosity = new SqlCommand(strSQLKinematicViscosity, conn))
                {
                    sqlcomKinematicViscosity.Parameters.AddWithValue("@temperature", d);
                    SqlDataReader sqlReaderKinematicViscosity = sqlcomKinematicViscosity.ExecuteReader();
                    sqlReaderKinematicViscosity.Close();
                    // ExecuteScalar takes the first column of the first row.
                    dblDensity = Convert.ToDouble(sqlcomDensity.ExecuteScalar());
                    dblKinematicViscosity = Convert.ToDouble(sqlcomKinematicViscosity.ExecuteScalar());
                }
            }
            catch (Exception ex)
            {
                // A lookup error stops here, so no event is raised and no tab is created.
                System.Windows.MessageBox.Show(ex.Message);
                return;
            }
            finally
            {
                // The finally block still closes the connection when the catch block returns.
                conn.Close();
            }

            // SelectedIndex is -1 when no item is selected, and the text is then whatever the
            // combo box shows, possibly empty.
            strPipeMaterial = comboBox_PipeMaterial.Text.Trim().ToString();
            intPipeMaterialNo = comboBox_PipeMaterial.SelectedIndex;
            dblPipeRoughness = Convert.ToDouble(textBox_PipeRoughness.Text);
            dblSmallSpecificFrictionalHeadLoss = Convert.ToDouble(textBox_SmallSpecificFrictionalHeadLoss.Text);
            dblLargeSpecificFrictionalHeadLoss = Convert.ToDouble(textBox_LargeSpecificFrictionalHeadLoss.Text);
            dblMaxSpecificFrictionalHeadLoss = Convert.ToDouble(textBox_MaxSpecificFrictionalHeadLoss.Text);
            dblAllowBalance = Convert.ToDouble(textBox_AllowBalance.Text);

            // Subscribers receive the values in this order: name, supply, return, material,
            // material index, roughness, the three head-loss limits, balance, density, viscosity.
            this.NetworkSetParameterWindowPassValues(strProjectName, dblSupplyWaterTemp, dblReturnWaterTemp, strPipeMaterial, intPipeMaterialNo, dblPipeRoughness, dblSmallSpecificFrictionalHeadLoss, dblLargeSpecificFrictionalHeadLoss, dblMaxSpecificFrictionalHeadLoss, dblAllowBalance, dblDensity, dblKinematicViscosity);

            // The tab that is selected before the new one is added gets the project name as its
            // header.
            System.Windows.Controls.TabItem tabitem = CanvasTabHelper.GetSelectedTab(this.tabCtrl);

            tabitem.Header = strProjectName;
            // The offset (CanvasSize - LargeExtent) / 2 on both axes centres the LargeExtent area
            // inside the full canvas.
            CanvasTabHelper.AddCanvasTab(this.tabCtrl, strProjectName, CanvasTabHelper.LargeExtent, (CanvasTabHelper.CanvasSize - CanvasTabHelper.LargeExtent) / 2, (CanvasTabHelper.CanvasSize - CanvasTabHelper.LargeExtent) / 2);

            //  BackGround
            System.Windows.Controls.Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(this.tabCtrl);

            // The two flags choose one of four backgrounds: a light grid, plain white, a dark
            // grid, or plain black.
            if (isWhiteBackground == true)
            {
                if (isStickToGrid == true)
                {
                    CanvasTabHelper.ApplyLightGridBackground(canvas, CanvasTabHelper.PreviewSize, CanvasTabHelper.DefaultScale);
                }
                else
                {
                    canvas.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
                }
            }
            else
            {
                if (isStickToGrid == true)
                {
                    CanvasTabHelper.ApplyDarkGridBackground(canvas, CanvasTabHelper.PreviewSize, CanvasTabHelper.DefaultScale);
                }
                else
                {
                    canvas.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
                }
            }

            // The window closes only after the event is raised and the tab is set up.
            this.Close();
        }

        private bool IsNumericBox(System.Windows.Controls.TextBox box)
        {
            double value;
            // TryParse uses the current culture, so the decimal separator depends on the user's
            // locale.
            if (double.TryParse(box.Text, out value))
            {
                return true;
            }
            // It shows a message and focuses the box on failure, so callers can just return.
            System.Windows.MessageBox.Show("请输入有效数字！");
            box.Focus();
            return false;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // This closes without raising the event or touching the tab control.
            this.Close();
        }
    }
}
