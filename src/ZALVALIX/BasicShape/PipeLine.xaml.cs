/*
 * Like Node_Btn, all of the shape is defined in XAML; InitializeComponent loads it.
 */
using System.Windows.Controls;

namespace ZALVALIX.BasicShape
{
    /// <summary>
    /// 管路的图形：红色为供水管（ShowStyle 1），蓝色为回水管（ShowStyle 2）
    /// </summary>
    public partial class PipeLine : UserControl
    {
        public PipeLine()
        {
            InitializeComponent();
        }
    }
}
