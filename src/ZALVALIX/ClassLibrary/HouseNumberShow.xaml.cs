/*
 * A user control whose code-behind holds a plain movable flag and two double offsets, DeltaX and
 * DeltaY, registered as WPF dependency properties so they can be styled, bound or animated; the
 * constructor only loads the XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZALVALIX.ClassLibrary
{
    /// <summary>
    /// HouseNumberShow.xaml 的交互逻辑
    /// </summary>
    public partial class HouseNumberShow : UserControl
    {
        #region 字段
        //是否可以移动
        private bool isCanMove = false;
        #endregion

        #region 属性
        /// <summary>
        /// A plain field wrapper that starts false and raises no change notice, so a binding to it
        /// will not see later changes.
        /// </summary>
        public bool IsCanMove
        {
            get { return isCanMove; }
            set { isCanMove = value; }
        }
        #endregion

        #region 依赖属性
        /// <summary>
        /// The default must be the double literal 0.0; an int 0 would not match the registered type
        /// and registration would throw.
        /// </summary>
        public static readonly DependencyProperty DeltaXProperty =
            DependencyProperty.Register("DeltaX", typeof(double), typeof(HouseNumberShow), new PropertyMetadata(0.0));
        public double DeltaX
        {
            get { return (double)GetValue(HouseNumberShow.DeltaXProperty); }
            set { SetValue(HouseNumberShow.DeltaXProperty, value); }
        }

        public static readonly DependencyProperty DeltaYProperty =
            DependencyProperty.Register("DeltaY", typeof(double), typeof(HouseNumberShow), new PropertyMetadata(0.0));
        public double DeltaY
        {
            get { return (double)GetValue(HouseNumberShow.DeltaYProperty); }
            set { SetValue(HouseNumberShow.DeltaYProperty, value); }
        }
        #endregion

        #region 方法
        /// <summary>
        /// 构造方法
        /// </summary>
        public HouseNumberShow()
        {
            InitializeComponent();
        }
        #endregion
    }
}
