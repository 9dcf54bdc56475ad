/*
 * A user control that carries the numbering data for one node: a string number, an ordinal, enter
 * and exit numbers for building, pipe, radiator, header and house items, two flags, a stored
 * canvas position, a reference value and a colour index. The constructor loads the XAML and makes
 * the control its own DataContext, so bindings inside it resolve against these properties. Only
 * ChainTabItemName is a dependency property; the rest are plain fields or auto-properties that
 * raise no change notice.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ZALVALIX.ClassLibrary
{
    /// <summary>
    /// Node.xaml 的交互逻辑
    /// </summary>
    public partial class Node : UserControl
    {
        #region  字段
        //节点的编号
        private string nodeNumber;
        //节点的顺序编号
        private int type;
        //建筑节点的进水编号
        private int _enterNumber;
        //建筑节点出水编号
        private int _exitNumber;
        //建筑节点的进水管编号
        private int _enterPipeNumber;
        //建筑节点的出水管编号
        private int _exitPipeNumber;
        //出水散热器编号
        private int _exitRadiatorNumber;
        //进水散热器编号
        private int _enterRadiatorNumber;
        //进水管编号
        private int _enterHeaderNumber;
        //出水管编号
        private int _exitHeaderNumber;
        //进水户室内编号
        private int _enterHouseNumber;
        //出水户室内编号
        private int _exitHouseNumber;

        //此节点是否具有整体支线显示
        private bool hasChainNode;
        //此属性是指此节点是否可以移动
        private bool nodeCanMove;

        //Node画布的左边距
        private double canvasLeft;
        //Node画布的上边距
        private double canvasTop;

        //此节点的参照数据
        private double referanceData;

        //此节点的颜色代到用
        private int colorIndex;
        #endregion

        #region 属性
        /// <summary>
        /// 此节点是否可以移动
        /// </summary>
        public bool NodeCanMove
        {
            // Only stored here; nothing in this class reads the flag or blocks moving.
            get { return nodeCanMove; }
            set { nodeCanMove = value; }
        }

        /// <summary>
        /// 编号属性
        /// </summary>
        public string NodeNumber
        {
            // Null until assigned; it is text and separate from IntNodeNumber, and no code keeps
            // the two in step.
            set { nodeNumber = value; }
            get { return nodeNumber; }
        }
        /// <summary>
        /// 显示Node的顺序编号
        /// </summary>
        public int IntNodeNumber
        {
            // Stored in the field named type; setting it leaves NodeNumber unchanged, and setting
            // NodeNumber leaves this unchanged.
            set { type = value; }
            get { return type; }
        }
        /// <summary>
        /// 建筑节点进水编号
        /// </summary>
        public int EnterNumber
        {
            // This and the enter and exit numbers below are independent ints defaulting to 0; no
            // check ties an enter value to its exit value or rejects duplicates across nodes.
            get { return _enterNumber; }
            set { _enterNumber = value; }
        }
        /// <summary>
        /// 建筑节点出水编号
        /// </summary>
        public int ExitNumber
        {
            get { return _exitNumber; }
            set { _exitNumber = value; }
        }
        /// <summary>
        /// 建筑节点的进水管编号
        /// </summary>
        public int EnterPipeNumber
        {
            get { return _enterPipeNumber; }
            set { _enterPipeNumber = value; }
        }
        /// <summary>
        /// 建筑节点的出水管编号
        /// </summary>
        public int ExitPipeNumber
        {
            get { return _exitPipeNumber; }
            set { _exitPipeNumber = value; }
        }
        /// <summary>
        /// 出水散热器编号
        /// </summary>
        public int ExitRadiatorNumber
        {
            get { return _exitRadiatorNumber; }
            set { _exitRadiatorNumber = value; }
        }
        /// <summary>
        /// 进水散热器编号
        /// </summary>
        public int EnterRadiatorNumber
        {
            get { return _enterRadiatorNumber; }
            set { _enterRadiatorNumber = value; }
        }
        /// <summary>
        /// 进水管编号
        /// </summary>
        public int EnterHeaderNumber
        {
            get { return _enterHeaderNumber; }
            set { _enterHeaderNumber = value; }
        }
        /// <summary>
        /// 出水管编号
        /// </summary>
        public int ExitHeaderNumber
        {
            get { return _exitHeaderNumber; }
            set { _exitHeaderNumber = value; }
        }
        /// <summary>
        /// 进水户室内计算编号
        /// </summary>
        public int EnterHouseNumber
        {
            get { return _enterHouseNumber; }
            set { _enterHouseNumber = value; }
        }
        /// <summary>
        /// 出水户室内计算编号
        /// </summary>
        public int ExitHouseNumber
        {
            get { return _exitHouseNumber; }
            set { _exitHouseNumber = value; }
        }
        /// <summary>
        /// 属性是指此节点是否具有整体支线显示，此属性是标识
        /// </summary>
        public bool HasChainNode
        {
            get { return hasChainNode; }
            set { hasChainNode = value; }
        }
        /// <summary>
        /// Node画布的左边距
        /// </summary>
        public double CanvasLeft
        {
            // Only a stored number: setting it does not change the Canvas.Left attached property,
            // so the control does not move unless a caller applies the value.
            get { return canvasLeft; }
            set { canvasLeft = value; }
        }
        /// <summary>
        /// Node画布的上边距
        /// </summary>
        public double CanvasTop
        {
            // Same as CanvasLeft for the top edge, and likewise not linked to Canvas.Top.
            get { return canvasTop; }
            set { canvasTop = value; }
        }
        /// <summary>
        /// 此节点的参照数据
        /// </summary>
        public double ReferanceData
        {
            // Defaults to 0.0, and no range is enforced.
            get { return referanceData; }
            set { referanceData = value; }
        }
        /// <summary>
        /// 此节点的代到用颜色值
        /// </summary>
        public int ColorIndex
        {
            // Any int is accepted; nothing in this class maps it to an actual colour.
            get { return colorIndex; }
            set { colorIndex = value; }
        }
        #endregion

        #region 依赖属性
        /// <summary>
        /// 定义整体支线依赖属性并封装
        /// </summary>
        public static readonly DependencyProperty ChainTabItemNameProperty =
            DependencyProperty.Register("ChainTabItemName", typeof(string), typeof(Node), new PropertyMetadata(""));
        /// <summary>
        /// XAML and bindings set the value through SetValue directly and skip this wrapper, so
        /// logic added to the setter would not always run.
        /// </summary>
        public string ChainTabItemName
        {
            get { return (string)GetValue(Node.ChainTabItemNameProperty); }
            set { SetValue(Node.ChainTabItemNameProperty, value); }
        }
        #endregion

        #region 方法
        /// <summary>
        /// An auto-property that is null until set and raises no change notice.
        /// </summary>
        public string ChainNodeNumber { get; set; }
        /// <summary>
        /// 构造方法
        /// </summary>
        public Node()
        {
            // Any exception from loading the XAML is caught and its message shown; the constructor
            // then returns normally, leaving a control that may lack its content and its
            // DataContext.
            try
            {
                // A failure here jumps to the catch and skips the DataContext assignment that
                // follows.
                InitializeComponent();
                //绑定数据源
                this.DataContext = this;
            }
            catch (Exception ex)
            {
                // Blocks until the user closes the box, so each failing node shows its own box.
                MessageBox.Show(ex.Message);
            }
        }
        #endregion
    }
}
