/*
 * A Y-strainer control with the same movability flag, parent-pipe link and DeltaX_Times dependency
 * property as the sleeve control.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZALVALIX.ClassLibrary
{
    /// <summary>
    /// Y_Strainer.xaml 的交互逻辑
    /// </summary>
    public partial class Y_Strainer : UserControl
    {
        public bool IsCanMove { get; set; }
        public string FatherPipeNumber { get; set; }//定义父管子编号供查询时匹配子图元用

        /// <summary>
        /// The double cast is required so that the default matches typeof(double). The property is
        /// owned by Y_Strainer, separately from SleeveComp's.
        /// </summary>
        public static readonly DependencyProperty DeltaX_TimesProperty =
           DependencyProperty.Register("DeltaX_Times", typeof(double), typeof(Y_Strainer), new PropertyMetadata((double)0));
        public double DeltaX_Times
        {
            get { return (double)GetValue(DeltaX_TimesProperty); }
            set { SetValue(DeltaX_TimesProperty, value); }
        }
        public Y_Strainer()
        {
            InitializeComponent();
        }
      


    }
}
