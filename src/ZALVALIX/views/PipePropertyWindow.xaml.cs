/*
 * Lets the user edit the properties of one Pipe in a window. The constructor copies the pipe's
 * values into the controls. Each change handler then writes the edited value straight back into
 * the pipe field, so there is no separate save step. Pipe materials are read from the database
 * into PipeStyleDataSet when the window opens. Choosing a material runs a second query that fills
 * PipeSize and the size combo box. The size handler reads rows from PipeSize, so a material must
 * be loaded before a size can be chosen.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ZALVALIX.ClassLibrary;
using System.Data;
using System.Data.SqlClient;
using DataAccess;

namespace ZALVALIX.views
{
    /// <summary>
    /// PipePropertyWindow.xaml 的交互逻辑
    /// </summary>
    public partial class PipePropertyWindow : Window
    {
        /// <summary>
        /// Rows of the material table. Column 1 of a row holds the name used as the table name for
        /// that material's sizes.
        /// </summary>
        private DataSet PipeStyleDataSet;//管道类型集合
        /// <summary>
        /// Rows of the size table for the currently chosen material. It is replaced each time the
        /// material changes.
        /// </summary>
        private DataSet PipeSize;//管道公称尺寸集合
        
        /// <summary>
        /// This initial instance is replaced by the constructor argument before any control is set.
        /// </summary>
        private Pipe pipe=new Pipe();//管道对象

        /// <summary>
        /// 管道属性窗口构造函数——根据管道对象的属性，将窗口控件显示为对应的内容
        /// </summary>
        /// <param name="pipe"></param>
        public PipePropertyWindow(Pipe pipe)
        {
            InitializeComponent();
            // This is assigned before the controls are filled. Setting Text and IsChecked below
            // raises the change handlers, and they write into this field.
            this.pipe = pipe;
            //显示管道编号
            textBlock_PipeNumber.Text = pipe.PipeNumber;
            //管道粗糙度
            textBox_Roughtness.Text = pipe.Roughtness.ToString();
            //长度
            textBox_Lenght.Text = this.pipe.Length.ToString();
            //弯头数目
            textBox_ElbowNumber.Text = this.pipe.IntElbowNumber.ToString();
            //蝶阀数目
            textBox_BallValveNumber.Text = this.pipe.IntButterflyValveNumber.ToString();
            //闸阀数目
            textBox_GateValveNumber.Text = this.pipe.IntGateValveNumber.ToString();
            //设置的长度
            textBox_Lenght.Text = this.pipe.Length.ToString();

            //管道规格（选择则设置，不选择默认为流量较大端比邻管道所设置的规格）
            if (this.pipe.IsSetPipeSize==true)
            {
                // Checking this button raises SetPipeSize_Checked, which enables the size combo
                // box.
                SetPipeSize.IsChecked = true;
                comboBox_SetPipeSize.SelectedIndex = this.pipe.SetPipeSizeIndex;
            }
            else
            {
                // This raises NotSetPipeSize_Checked, which disables the size combo box and clears
                // the stored size.
                NotSetPipeSize.IsChecked = true;
            }


            // If opening or filling fails, the message is shown and the material list is left
            // empty.
            string ConnetStr = ConnectionStringProvider.GetHchdConnectionString();
            SqlConnection myConn = new SqlConnection(ConnetStr);
            try
            {
                myConn.Open();
                // Reads every row of the material table. Its first result table backs the material
                // combo box.
                string stringForPipeStyle = "select * from 管材";
                PipeStyleDataSet = new DataSet();
                using (SqlDataAdapter myCommandForPipeStyle = new SqlDataAdapter(stringForPipeStyle, ConnetStr))
                {
                    myCommandForPipeStyle.Fill(PipeStyleDataSet);
                }
            }
            catch (Exception ex) { System.Windows.MessageBox.Show(ex.Message); return; }
            finally
            {
                myConn.Close();
            }
            // Shows the 管材类型 column of each row in the list.
            comboBox_PipeStyle.DisplayMemberPath = "管材类型";
            comboBox_PipeStyle.ItemsSource = PipeStyleDataSet.Tables[0].DefaultView;
            //加载当前管线的管线类型
            comboBox_PipeStyle.SelectedIndex = pipe.PipeStyleIndex;
            // Selecting a material above raises comboBox_PipeStyle_SelectionChanged, which fills
            // the size list. The saved size index is applied again here so that it refers to the
            // items that now exist.
            if (this.pipe.IsSetPipeSize == true)
                comboBox_SetPipeSize.SelectedIndex = this.pipe.SetPipeSizeIndex;
        }



        #region 处理窗口控件事件

        /// <summary>
        /// 管道公称直径设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SetPipeSize_Checked(object sender, RoutedEventArgs e)
        {
            // Checked can be raised while InitializeComponent is still building the controls,
            // before this combo box is connected. The null check skips that case.
            if (comboBox_SetPipeSize != null)
            {
                comboBox_SetPipeSize.IsEnabled = true;
                pipe.IsSetPipeSize = true;
            }
        }

        private void NotSetPipeSize_Checked(object sender, RoutedEventArgs e)
        {
            if (comboBox_SetPipeSize != null)
            {
                comboBox_SetPipeSize.IsEnabled = false;
                pipe.IsSetPipeSize = false;
                // Clears any size chosen earlier so that no stale value stays on the pipe.
                pipe.SetPipeSize = "";
            }
            
        }

        /// <summary>
        /// 设置管道粗糙度
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBox_Roughtness_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Only the empty box maps to zero; any other text that Double.TryParse rejects is ignored.
            if (this.textBox_Roughtness.Text != "")
            {
                double roughtness;
                if (Double.TryParse(this.textBox_Roughtness.Text, out roughtness))
                    pipe.Roughtness = roughtness;
            }
            else
            {
                pipe.Roughtness = 0;
            }
        }
        /// <summary>
        /// 设置管线长度
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBox_Lenght_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Follows the same rule as roughness. For example, "" stores 0, "12.5" stores 12.5,
            // and "12a" keeps the previous length.
            if (this.textBox_Lenght.Text != "")
            {
                double length;
                if (Double.TryParse(this.textBox_Lenght.Text, out length))
                    pipe.Length = length;
            }
            else
            {
                pipe.Length = 0;
            }
        }

        /// <summary>
        /// 设置弯头个数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBox_ElbowNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Only empty text counts as zero; any other text that int.TryParse rejects is ignored.
            if (textBox_ElbowNumber.Text!="")
            {
                int elbowNumber;
                if (int.TryParse(this.textBox_ElbowNumber.Text, out elbowNumber))
                    pipe.IntElbowNumber = elbowNumber;
            }
            else {
                pipe.IntElbowNumber = 0;
            }
           
        }

        /// <summary>
        /// 设置闸阀个数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBox_GateValveNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            // An empty box stores 0. Text that does not parse as an int, such as "2.5", leaves the
            // stored count unchanged.
            if (this.textBox_GateValveNumber.Text != "")
            {
                int gateValveNumber;
                if (int.TryParse(this.textBox_GateValveNumber.Text, out gateValveNumber))
                    pipe.IntGateValveNumber = gateValveNumber;
            }
            else
            {
                pipe.IntGateValveNumber = 0;
            }
                
        }

        /// <summary>
        /// 设置蝶阀个数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBox_BallValveNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            // This box writes the butterfly valve count, IntButterflyValveNumber.
            if (this.textBox_BallValveNumber.Text != "")
            {
                int butterflyValveNumber;
                if (int.TryParse(this.textBox_BallValveNumber.Text, out butterflyValveNumber))
                    pipe.IntButterflyValveNumber = butterflyValveNumber;
            }
            else
            {
                pipe.IntButterflyValveNumber = 0;
            }
              
        }

        /// <summary>
        /// 设置管道类型
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBox_PipeStyle_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //获取下拉列表所选中管道类型的序号
            pipe.PipeStyleIndex = comboBox_PipeStyle.SelectedIndex;
            //获得相应的管道类型信息
            pipe.PipeStyle = PipeStyleDataSet.Tables[0].Rows[pipe.PipeStyleIndex][1].ToString();

            // Each material has its own size table, so the size list is reloaded whenever the
            // material changes.
            string ConnetStr = ConnectionStringProvider.GetHchdConnectionString();
            SqlConnection myConn = new SqlConnection(ConnetStr);
            try
            {
                myConn.Open();
                string stringForPipeSize;
                using (SqlCommandBuilder builder = new SqlCommandBuilder())
                {
                    // QuoteIdentifier wraps the material name in brackets and doubles any closing
                    // bracket, so the text is read as a single table name.
                    stringForPipeSize = "select * from " + builder.QuoteIdentifier(this.pipe.PipeStyle) + "";
                }
                // A new DataSet is created so that sizes from the previous material are not mixed
                // in.
                PipeSize = new DataSet();
                using (SqlDataAdapter myCommandForPipeSize = new SqlDataAdapter(stringForPipeSize, ConnetStr))
                {
                    myCommandForPipeSize.Fill(PipeSize);
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
                // Clearing the source means that a failed load shows no sizes, rather than the
                // sizes of the previous material.
                comboBox_SetPipeSize.ItemsSource = null;
                return;
            }
            finally
            {
                myConn.Close();
            }
            // Each size is shown by its 名称 column.
            comboBox_SetPipeSize.DisplayMemberPath = "名称";
            comboBox_SetPipeSize.ItemsSource = PipeSize.Tables[0].DefaultView;
        }
        
        /// <summary>
        /// 设置管道公称尺寸
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBox_SetPipeSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The index is -1 when nothing is selected, for example after the item list has been
            // replaced.
            pipe.SetPipeSizeIndex = comboBox_SetPipeSize.SelectedIndex;

            // Column 2 of the chosen row is stored as the size. For example, index 2 stores
            // Rows[2][2], and index -1 stores an empty string.
            if(pipe.SetPipeSizeIndex!=-1)
                pipe.SetPipeSize = PipeSize.Tables[0].Rows[pipe.SetPipeSizeIndex][2].ToString();
            else
                pipe.SetPipeSize = "";
        }

        #endregion



    }
}
