/*
 * Edits a differential pressure valve's style, three numeric factors and the pipe it takes
 * pressure from, working directly on the valve object and on the canvas that holds it. The
 * constructor loads style choices from the database and lists the number of every Pipe on the
 * valve's canvas for the pressure-pipe combo box. If a pressure link exists, the constructor also
 * removes its control line, clears the link flags and remembers the pipe number. OK validates the
 * factors, writes them and, if a pipe is chosen, builds a new link, while Cancel rebuilds the
 * removed link instead. Both combo handlers write the selection into the valve as it changes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using ZALVALIX.ClassLibrary;
using System.Data.Sql;
using System.Data.SqlClient;
using ZALVALIX.BuildModeOperate;
using DataAccess;



namespace ZALVALIX.views
{
    /// <summary>
    /// 逻辑交互
    /// 差压控制阀参数设置
    /// </summary>
    public partial class DiffPressureValveWindow : Window
    {
        public DiffPressureValveWindow(ClassLibrary.DiffPressureValve diffPressureValve)
        {
            mPipeNumberList = new List<string>();
            mDiffPressureValve = new ClassLibrary.DiffPressureValve();

            InitializeComponent();

            mDiffPressureValve = diffPressureValve;
            textBlock_PipeNumber.Text = mDiffPressureValve.FatherPipeNumber;
            
            mDS = new DataSet();
            string connectString = ConnectionStringProvider.GetHchdConnectionString();
            System.Data.SqlClient.SqlConnection myConnection = new System.Data.SqlClient.SqlConnection(connectString);
            try
            {
                myConnection.Open();
                string mytablesupcondition = @"select * from 资源查询不带编号($diffPressureValve)";
                using (SqlDataAdapter sqlada_tablesup = new SqlDataAdapter(mytablesupcondition, connectString))
                {
                    sqlada_tablesup.Fill(mDS, "diffPressureValve");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                // The empty placeholder table is added only when the query threw, so the binding
                // below, which looks the table up by name, finds a table either way.
                if (!mDS.Tables.Contains("diffPressureValve"))
                    mDS.Tables.Add("diffPressureValve");
            }
            finally
            {
                myConnection.Close();
            }

            comboBox_Style.DisplayMemberPath = "Style";
            comboBox_Style.ItemsSource = mDS.Tables["diffPressureValve"].DefaultView;
            // Saved before SelectedIndex is set, since that raises comboBox_Style_SelectionChanged
            // and overwrites the valve's style fields.
            mInitSelectStyleIndex = mDiffPressureValve.SelectStyleIndex;
            mInitSelectStyle = mDiffPressureValve.SelectStyle;
            comboBox_Style.SelectedIndex = mDiffPressureValve.SelectStyleIndex;

            textBox_MaxFlowReductionFactor.Text       = mDiffPressureValve.MaxFlowReductionFactor.ToString();
            textBox_MinWorkPressAmplificationFactor.Text         = mDiffPressureValve.MinWorkPressAmplificationFactor.ToString();
            textBox_MinControlPressAmplificationFactor.Text = mDiffPressureValve.MinControlPressAmplificationFactor.ToString();

            
            // The valve must sit directly on a Canvas. The type test is exact, so subclasses of
            // Pipe are not listed, and list order is item order in the combo box, so an index maps
            // straight to a pipe number.
            Canvas tempMainCanvas = this.mDiffPressureValve.Parent as Canvas;
            //获取管段编号列表
            foreach (object item in tempMainCanvas.Children)
            {
                
                if (item.GetType() == typeof(ClassLibrary.Pipe))
                {                    
                    Pipe tempPipe = item as Pipe;
                    
                    mPipeNumberList.Add(tempPipe.PipeNumber);                    
                }
            }
            comboBox_GetPressurePipe.ItemsSource = mPipeNumberList;
     
            
            if (mDiffPressureValve.HasGetPressurePipe)
            {
                // Finds the stored pipe number in the fresh list; if it is absent,
                // GetPressurePipeIndex keeps its old value, which is then used as the combo index.
                // Setting the index fires comboBox_GetPressurePipe_SelectionChanged, which
                // rewrites the valve's link fields.
                for (int i = 0; i < mPipeNumberList.Count; i++)
                {
                    if (diffPressureValve.GetPressurePipeNumber == mPipeNumberList[i])
                    {
                        mDiffPressureValve.GetPressurePipeIndex = i;
                        break;
                    }
                }
                comboBox_GetPressurePipe.SelectedIndex = mDiffPressureValve.GetPressurePipeIndex;
            }
            else
            {
                comboBox_GetPressurePipe.SelectedIndex = -1;
            }
            
            //如果有上一个取压管，把那条pipe设为true
            if (mDiffPressureValve.HasGetPressurePipe)
            {
                // Remembered for Cancel, which looks the pipe up by this number.
                mLastCPPipeNumber = mDiffPressureValve.GetPressurePipeNumber;

                //删掉已有的偏置管
                foreach (object item in tempMainCanvas.Children)
                {
                    // Removes the control line whose number matches the valve's, provided some
                    // Pipe records this valve's father pipe as the one it gives pressure to. The
                    // flags on both sides are then cleared, and mHasLastCP tells Cancel to rebuild
                    // the link.
                    if (item.GetType() == typeof(ClassLibrary.ControlLine))
                    {
                        ControlLine tempControlLine = item as ControlLine;
                        if (tempControlLine.ControlLineNumber == mDiffPressureValve.ControlLineNumber)
                        {
                            foreach (object forItem in tempMainCanvas.Children)
                            {
                                if (forItem.GetType() == typeof(ClassLibrary.Pipe))
                                {
                                    Pipe tempPipe = forItem as Pipe;
                                    if (tempPipe.GavePressureValvePipeNumber == mDiffPressureValve.FatherPipeNumber)
                                    {
                                        //删除偏置管
                                        tempMainCanvas.Children.Remove(tempControlLine);
                                        //上一条取压管连接状态恢复
                                        mDiffPressureValve.HasGetPressurePipe = false;
                                        mDiffPressureValve.GetPressurePipeIndex = -1;
                                        tempPipe.IsGavePressureToDiffPressureValve = false;
                                        tempPipe.GavePressureValvePipeNumber = "";
                                        mHasLastCP = true;
                                        // Both loops stop right after the removal, so neither
                                        // enumeration continues over the changed Children
                                        // collection.
                                        break;
                                    }
                                }
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// False unless the constructor removed an existing link; Cancel reads it to decide whether
        /// to reconnect.
        /// </summary>
        private bool mHasLastCP;                    //是否有原来的取压管
        private string mLastCPPipeNumber;           //原来取压管的管道编号

        private ClassLibrary.DiffPressureValve mDiffPressureValve;
        private DataSet mDS;
        private int mInitSelectStyleIndex;          //打开窗口时的阀门样式，取消时恢复
        private string mInitSelectStyle;


        /// <summary>
        /// Pipe numbers in the same order as the pressure-pipe combo items.
        /// </summary>
        private List<string> mPipeNumberList;
        #region 选择类型
        /// <summary>
        /// 选择类型
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBox_Style_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            mDiffPressureValve.SelectStyleIndex = comboBox_Style.SelectedIndex;

            if (mDiffPressureValve.SelectStyleIndex >= 0)
            {
                mDiffPressureValve.SelectStyle = mDS.Tables["diffPressureValve"].Rows[mDiffPressureValve.SelectStyleIndex][0].ToString();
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
            double parsedValue;
            if (!double.TryParse(textBox_MaxFlowReductionFactor.Text, out parsedValue) ||
                !double.TryParse(textBox_MinWorkPressAmplificationFactor.Text, out parsedValue) ||
                !double.TryParse(textBox_MinControlPressAmplificationFactor.Text, out parsedValue))
            {
                MessageBox.Show("请输入有效的数值");
                return;
            }
            // The else-if chain reports only the first range failure. It checks the full-open
            // factor against 0.6 to 1.0, then both amplification factors against 1 to 1.5, all
            // inclusive; e.g. 0.5, 1.2, 1.2 stops at the first check with focus on the full-open
            // field.
            if (Convert.ToDouble(textBox_MaxFlowReductionFactor.Text) > 1.0 ||   Convert.ToDouble(textBox_MaxFlowReductionFactor.Text) < 0.6)
            {
                MessageBox.Show("全开阻力调整系数应在0.6~1之间");
                textBox_MaxFlowReductionFactor.Focus();
                return;
            }
            else if (Convert.ToDouble(textBox_MinWorkPressAmplificationFactor.Text) < (1.0) || Convert.ToDouble(textBox_MinWorkPressAmplificationFactor.Text) > 1.5)
            {
                MessageBox.Show("最小工作压差放大系数应在1~1.5之间");
                textBox_MinWorkPressAmplificationFactor.Focus();
                return;
            }
            else if (Convert.ToDouble(textBox_MinControlPressAmplificationFactor.Text) < (1.0) || Convert.ToDouble(textBox_MinControlPressAmplificationFactor.Text) > 1.5)
            {

                MessageBox.Show("最小控制压差放大系数应在1~1.5之间");
                textBox_MinControlPressAmplificationFactor.Focus();
                return;
            }
            else
            {
                // Factors are written only after all three ranges pass; on any failure the method
                // returns before the pressure-pipe code as well.
                mDiffPressureValve.MaxFlowReductionFactor = Convert.ToDouble(textBox_MaxFlowReductionFactor.Text);
                mDiffPressureValve.MinWorkPressAmplificationFactor = Convert.ToDouble(textBox_MinWorkPressAmplificationFactor.Text);
                mDiffPressureValve.MinControlPressAmplificationFactor = Convert.ToDouble(textBox_MinControlPressAmplificationFactor.Text);
                
                // Close runs before the pressure-pipe code below. That code still executes after
                // Close.
                Close();
            }
            //添加取压管
            if (comboBox_GetPressurePipe.SelectedIndex != -1)
            {
                
                // Runs only when a pressure pipe is selected; with none chosen nothing is
                // relinked, so a link removed by the constructor stays removed after OK.
                ControlLineOperate.AddControlLine(mDiffPressureValve);

                mDiffPressureValve.HasGetPressurePipe = true;
                mDiffPressureValve.GetPressurePipeIndex = comboBox_GetPressurePipe.SelectedIndex;

                // Equivalent to taking mPipeNumberList at the selected index, since the list and
                // the combo items share order.
                for (int i = 0; i < mPipeNumberList.Count; i++)
                {
                    if (mDiffPressureValve.GetPressurePipeIndex == i)
                    {
                        mDiffPressureValve.GetPressurePipeNumber = mPipeNumberList[i];
                        break;
                    }
                }

                //修改接压管父线管编号
                Canvas tempMainCanvas = this.mDiffPressureValve.Parent as Canvas;
                // Marks the chosen pipe and stores in it the number of the pipe returned by
                // PipeOperate.FindFatherPipeOfDiffPressureValve, whereas Cancel stores
                // FatherPipeNumber directly.
                foreach (object item in tempMainCanvas.Children)
                {
                    if (item.GetType() == typeof(ClassLibrary.Pipe))
                    {                        
                        Pipe tempPipe = item as Pipe;
                        if (tempPipe.PipeNumber == mDiffPressureValve.GetPressurePipeNumber)
                        {
                            tempPipe.IsGavePressureToDiffPressureValve = true;
                            Pipe tempPipe1=PipeOperate.FindFatherPipeOfDiffPressureValve(tempMainCanvas, mDiffPressureValve);
                            tempPipe.GavePressureValvePipeNumber = tempPipe1.PipeNumber;
                        }

                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// 取消按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Cancel restores the link the constructor removed, and the style the valve had when
            // the window opened.
            mDiffPressureValve.SelectStyleIndex = mInitSelectStyleIndex;
            mDiffPressureValve.SelectStyle = mInitSelectStyle;
            if (mHasLastCP == true)//如果原来有取压管，恢复原来的取压管
            {
                // Fallback used if no canvas pipe carries mLastCPPipeNumber; with several matches
                // the last one in Children wins.
                Pipe tempPipe = new Pipe();
                //重新连接取压管
                Canvas tempMainCanvas = this.mDiffPressureValve.Parent as Canvas;
                foreach (object item in tempMainCanvas.Children)
                {
                    if (item.GetType() == typeof(ClassLibrary.Pipe))
                    {
                        Pipe eachPipe = item as Pipe;
                        if (eachPipe.PipeNumber == mLastCPPipeNumber)
                        {
                            tempPipe = eachPipe;
                        }                                       
                        

                    }
                }

                // IndexOf gives -1 if the number is not in the list built when the window opened.
                mDiffPressureValve.GetPressurePipeIndex = mPipeNumberList.IndexOf(mLastCPPipeNumber);
                ControlLineOperate.AutoAddControlLine(mDiffPressureValve, tempPipe);
                mDiffPressureValve.HasGetPressurePipe = true;
                tempPipe.IsGavePressureToDiffPressureValve = true;
                tempPipe.GavePressureValvePipeNumber = mDiffPressureValve.FatherPipeNumber;              

            }

            Close();
        }

        /// <summary>
        /// 选择取压管
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBox_GetPressurePipe_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // HasGetPressurePipe becomes true even when the selection is cleared to -1. The pipe
            // number is updated only for a real selection and otherwise keeps its earlier value.
            mDiffPressureValve.HasGetPressurePipe = true;
            mDiffPressureValve.GetPressurePipeIndex = comboBox_GetPressurePipe.SelectedIndex;
            if (mDiffPressureValve.GetPressurePipeIndex >= 0)
            {
                mDiffPressureValve.GetPressurePipeNumber = mPipeNumberList[mDiffPressureValve.GetPressurePipeIndex];
            }
        }

        
    }
}
