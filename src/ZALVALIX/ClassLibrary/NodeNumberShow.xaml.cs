/*
 * A user control that stores a node number string, a movable flag starting false, and two double
 * offsets, DeltaX and DeltaY, held as dependency properties with a 0.0 default; the constructor
 * only loads the XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZALVALIX.ClassLibrary
{
    /// <summary>
    /// NodeNumberShow.xaml 的交互逻辑
    /// </summary>
    public partial class NodeNumberShow : UserControl
    {
        #region 字段
        //是否可以移动
        private bool isCanMove = false;
        //节点的编号
        private string nodeNumber;
        #endregion

        #region 属性
        public bool IsCanMove
        {
            get { return isCanMove; }
            set { isCanMove = value; }
        }
        /// <summary>
        /// Null until assigned and raising no change notice, so a binding to it does not pick up
        /// later changes.
        /// </summary>
        public string NodeNumber
        {
            get { return nodeNumber; }
            set { nodeNumber = value; }
        }
        #endregion

        #region 依赖属性
        public static readonly DependencyProperty DeltaXProperty =
            DependencyProperty.Register("DeltaX", typeof(double), typeof(NodeNumberShow), new PropertyMetadata(0.0));
        /// <summary>
        /// XAML and bindings set DeltaX through SetValue directly, bypassing this wrapper, so logic
        /// placed in the setter would not always run.
        /// </summary>
        public double DeltaX
        {
            get { return (double)GetValue(NodeNumberShow.DeltaXProperty); }
            set { SetValue(NodeNumberShow.DeltaXProperty, value); }
        }

        public static readonly DependencyProperty DeltaYProperty =
            DependencyProperty.Register("DeltaY", typeof(double), typeof(NodeNumberShow), new PropertyMetadata(0.0));
        public double DeltaY
        {
            get { return (double)GetValue(NodeNumberShow.DeltaYProperty); }
            set { SetValue(NodeNumberShow.DeltaYProperty, value); }
        }
        #endregion

        #region 方法
        /// <summary>
        /// 构造方法
        /// </summary>
        public NodeNumberShow()
        {
            InitializeComponent();
        }
        #endregion
    }
}
