/*
 * Edits the heating load and pressure drop of one House. The boxes show each stored value divided
 * by 1000. Each handler multiplies parsed input by 1000 before writing it back, so the stored
 * value is always kept in the larger unit.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using ZALVALIX.ClassLibrary;

namespace ZALVALIX.views
    {
    /// <summary>
    /// SetHouseWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SetHouseWindow : Window
        {
        House houseTemp= new House();

        private DataSet houseTypeDataSet = new DataSet();

        

        public SetHouseWindow(House house)
            {

            InitializeComponent();
            // This is assigned before the boxes are filled, because setting Text raises the
            // handlers that write into houseTemp. For example, a load of 25000 is shown as 25 and
            // written back as 25000.
            houseTemp = house;
            //显示热力站编号
            textBlock_HouseNumber.Text = houseTemp.HouseNumber;
            //热负荷
            textBox_HeatingLoad.Text = (houseTemp.HeatingLoad / 1000).ToString();
            //压降
            textBox_PressureDrop.Text = (houseTemp.PressureDrop / 1000).ToString();

              


            }

        #region 处理窗口控件事件
       
        private void textBox_HeatingLoad_TextChanged(object sender, TextChangedEventArgs e)
            {
            // An empty box means zero. Any other text goes through ParseScaled.
            if (this.textBox_HeatingLoad.Text != "")                
                houseTemp.HeatingLoad = ParseScaled(this.textBox_HeatingLoad.Text, houseTemp.HeatingLoad);
            else
                houseTemp.HeatingLoad = 0;
            }


        private void textBox_PressureDrop_TextChanged(object sender, TextChangedEventArgs e)
            {
            if (this.textBox_PressureDrop.Text != "")
                houseTemp.PressureDrop = ParseScaled(this.textBox_PressureDrop.Text, houseTemp.PressureDrop);
            else
                houseTemp.PressureDrop = 0;
            }

        /// <summary>
        /// Returns the parsed number times 1000, or the current value if the text does not parse.
        /// For example, "2.5" gives 2500, and "abc" keeps the current value.
        /// </summary>
        private static double ParseScaled(string text, double current)
            {
            double value;
            return double.TryParse(text, out value) ? value * 1000 : current;
            }






        #endregion


        }
    }
