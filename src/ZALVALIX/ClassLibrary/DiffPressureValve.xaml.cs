/*
 * Holds the sizing and hydraulic data of a differential pressure valve placed on the drawing, as a
 * WPF user control whose visuals come from its XAML. Most of its state sits in private fields
 * behind plain get/set properties, with no validation or change notification, so other code reads
 * and writes it directly. Angle and DeltaX_Times instead live in the WPF dependency property
 * system, so bindings, styles and animations can target them. Nothing here keeps paired values
 * consistent with each other, such as an index and its text, or a flag and its pipe data.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;

namespace ZALVALIX.ClassLibrary
{
    /// <summary>
    /// DiffPressureValve.xaml 的交互逻辑
    /// </summary>
    public partial class DiffPressureValve : UserControl
    {
        //是否可移动
        private bool isCanMove = false;
        //供热旁通关系
        private string fatherPipeNumber;
        //是否已设置尺寸一栏
        private bool isSetSize = false;
        //控制阀选型类型
        private int selectStyleIndex = 0;
        //控制阀选型类型
        private string selectStyle;
        //电动调节阀动作方向
        private int setSizeIndex = 0;
        //电动调节阀动作方向
        private string setSize;
        //尺寸
        private string size;
        //尺寸序号 没用到
        private int sizeIndex = 0;
        //工作压力
        private double workPressure = 0;
        //控制压力
        private double controlPressure = 0;
        //流量
        private double flow = 0;
        //是否满足控制条件，可以得到控制端压力（新）
        private bool hasControlLine = false;
        //图纸上的旋转角度（元件正放逆时针为0度）
        public static readonly DependencyProperty AngleProperty = DependencyProperty.Register("Angle", typeof(double), typeof(DiffPressureValve), new PropertyMetadata(0.0));
        //图纸位置偏移初始坐标一格倍数
        public static readonly DependencyProperty DeltaX_TimesProperty = DependencyProperty.Register("DeltaX_Times", typeof(double), typeof(DiffPressureValve), new PropertyMetadata(0.0));
        //最大流量折减系数
        private double maxFlowReductionFactor = 0;
        //最小工作压力放大系数
        private double minWorkPressAmplificationFactor = 0;
        //最小控制压力放大系数
        private double minControlPressAmplificationFactor = 0;
        //控制端回路列表(不包含InLoop)
        private List<List<Pipe>> controlLoopList;
        //控制端回路最大阻力
        private double controlLoopsMaxResistance = 0;
        //户内回路列表(包含InLoop)
        private List<List<Pipe>> inLoopList;
        //户内回路最大阻力
        private double inLoopsMaxResistance = 0;
        //控制回路最大阻力配备平衡阀情况
        private bool controlMaxResistanceHasBalanceValve = false;
        //附加阻力
        private double additionalResistance = 0;
        //水流方向上的位移（初始x坐标的倍数）否则以图纸单位为单位数据会很大
        private double deltaX_multiple = 0;
        //是否得到回路中最不利环路作为资用压力(总回路减去其他回路）
        private bool hasGetPressurePipe = false;
        //反应环路压力的pipe列表序号
        private int getPressurePipeIndex = 0;
        //反应环路压力的pipe编号
        private string getPressurePipeNumber;
        //控制端最不利回路管线编号，用于表示两路阀门之间的控制关系
        private string controlLineNumber;
        //最大工作压力
        private double maxWorkPressure = 0;
        //最大控制压力
        private double maxControlPressure = 0;
        //最小阀门权限
        private double minAuthority = 0;
        //权限
        private double authority = 0;


        //是否可移动
        public bool IsCanMove
        {
            get { return this.isCanMove; }
            set { this.isCanMove = value; }
        }
        //供热旁通关系
        public string FatherPipeNumber
        {
            // Null until assigned; the value is stored as given and not checked against any pipe.
            get { return this.fatherPipeNumber; }
            set { this.fatherPipeNumber = value; }
        }
        //是否已设置尺寸一栏
        public bool IsSetSize
        {
            get { return this.isSetSize; }
            set { this.isSetSize = value; }
        }
        //控制阀选型类型
        public int SelectStyleIndex
        {
            // SelectStyleIndex and SelectStyle are stored separately, and setting one never
            // updates the other, so both must be set to stay in step.
            get { return this.selectStyleIndex; }
            set { this.selectStyleIndex = value; }
        }
        //控制阀选型类型
        public string SelectStyle
        {
            get { return this.selectStyle; }
            set { this.selectStyle = value; }
        }
        //电动调节阀动作方向
        public int SetSizeIndex
        {
            // As with the selection pair, SetSizeIndex and SetSize are independent fields and are
            // not kept in step here.
            get { return this.setSizeIndex; }
            set { this.setSizeIndex = value; }
        }
        //电动调节阀动作方向
        public string SetSize
        {
            get { return this.setSize; }
            set { this.setSize = value; }
        }
        //尺寸
        public string Size
        {
            get { return this.size; }
            set { this.size = value; }
        }
        //尺寸序号 没用到
        public int SizeIndex
        {
            // Independent of Size, so it stays 0 unless set explicitly.
            get { return this.sizeIndex; }
            set { this.sizeIndex = value; }
        }
        //工作压力
        public double WorkPressure
        {
            get { return this.workPressure; }
            set { this.workPressure = value; }
        }
        //控制压力
        public double ControlPressure
        {
            get { return this.controlPressure; }
            set { this.controlPressure = value; }
        }
        //流量
        public double Flow
        {
            get { return this.flow; }
            set { this.flow = value; }
        }
        //是否满足控制条件，可以得到控制端压力（新）
        public bool HasControlLine
        {
            get { return this.hasControlLine; }
            set { this.hasControlLine = value; }
        }
        //图纸上的旋转角度（元件正放逆时针为0度）
        public double Angle
        {
            // The cast to double holds because the property is registered with type double and a
            // double default of 0.0; registering it with an int literal 0 would make WPF reject
            // the metadata at registration.
            get { return (double)this.GetValue(DiffPressureValve.AngleProperty); }
            // SetValue goes through the property system, which checks the value against the
            // registered double type and notifies any binding or animation on Angle.
            set { this.SetValue(DiffPressureValve.AngleProperty, value); }
        }
        //图纸位置偏移初始坐标一格倍数
        public double DeltaX_Times
        {
            // DeltaX_Times lives in the property system while DeltaX_multiple is a plain field;
            // they are separate storage, and setting one leaves the other unchanged.
            get { return (double)this.GetValue(DiffPressureValve.DeltaX_TimesProperty); }
            set { this.SetValue(DiffPressureValve.DeltaX_TimesProperty, value); }
        }
        //最大流量折减系数
        public double MaxFlowReductionFactor
        {
            // Each of the three factors starts at 0 and is stored exactly as given, with no range
            // check.
            get { return this.maxFlowReductionFactor; }
            set { this.maxFlowReductionFactor = value; }
        }
        //最小工作压力放大系数
        public double MinWorkPressAmplificationFactor
        {
            get { return this.minWorkPressAmplificationFactor; }
            set { this.minWorkPressAmplificationFactor = value; }
        }
        //最小控制压力放大系数
        public double MinControlPressAmplificationFactor
        {
            get { return this.minControlPressAmplificationFactor; }
            set { this.minControlPressAmplificationFactor = value; }
        }
        //控制端回路列表(不包含InLoop)
        public List<List<Pipe>> ControlLoopList
        {
            // Returns the stored list reference itself, so any change a caller makes to the outer
            // or inner lists changes this valve's data; it is null until first assigned.
            get { return this.controlLoopList; }
            set { this.controlLoopList = value; }
        }
        //控制端回路最大阻力
        public double ControlLoopsMaxResistance
        {
            get { return this.controlLoopsMaxResistance; }
            set { this.controlLoopsMaxResistance = value; }
        }
        //户内回路列表(包含InLoop)
        public List<List<Pipe>> InLoopList
        {
            // Shares the same reference semantics as ControlLoopList and is also null until
            // assigned.
            get { return this.inLoopList; }
            set { this.inLoopList = value; }
        }
        //户内回路最大阻力
        public double InLoopsMaxResistance
        {
            get { return this.inLoopsMaxResistance; }
            set { this.inLoopsMaxResistance = value; }
        }
        //控制回路最大阻力配备平衡阀情况
        public bool ControlMaxResistanceHasBalanceValve
        {
            get { return this.controlMaxResistanceHasBalanceValve; }
            set { this.controlMaxResistanceHasBalanceValve = value; }
        }
        //附加阻力
        public double AdditionalResistance
        {
            get { return this.additionalResistance; }
            set { this.additionalResistance = value; }
        }
        //水流方向上的位移（初始x坐标的倍数）否则以图纸单位为单位数据会很大
        public double DeltaX_multiple
        {
            get { return this.deltaX_multiple; }
            set { this.deltaX_multiple = value; }
        }
        //是否得到回路中最不利环路作为资用压力(总回路减去其他回路）
        public bool HasGetPressurePipe
        {
            // HasGetPressurePipe, GetPressurePipeIndex and GetPressurePipeNumber are set
            // independently; the index stays 0 and the number null until assigned, whatever the
            // flag holds.
            get { return this.hasGetPressurePipe; }
            set { this.hasGetPressurePipe = value; }
        }
        //反应环路压力的pipe列表序号
        public int GetPressurePipeIndex
        {
            get { return this.getPressurePipeIndex; }
            set { this.getPressurePipeIndex = value; }
        }
        //反应环路压力的pipe编号
        public string GetPressurePipeNumber
        {
            get { return this.getPressurePipeNumber; }
            set { this.getPressurePipeNumber = value; }
        }
        //控制端最不利回路管线编号，用于表示两路阀门之间的控制关系
        public string ControlLineNumber
        {
            // Null until assigned; two valves share a control relation only through matching text
            // here.
            get { return this.controlLineNumber; }
            set { this.controlLineNumber = value; }
        }
        //最大工作压力
        public double MaxWorkPressure
        {
            // Maximum and current pressures are separate doubles; nothing here compares
            // WorkPressure with MaxWorkPressure or ControlPressure with MaxControlPressure.
            get { return this.maxWorkPressure; }
            set { this.maxWorkPressure = value; }
        }
        //最大控制压力
        public double MaxControlPressure
        {
            get { return this.maxControlPressure; }
            set { this.maxControlPressure = value; }
        }
        //最小阀门权限
        public double MinAuthority
        {
            // Both authority values default to 0 and are stored without comparing Authority
            // against MinAuthority.
            get { return this.minAuthority; }
            set { this.minAuthority = value; }
        }
        //权限
        public double Authority
        {
            get { return this.authority; }
            set { this.authority = value; }
        }
    
        public DiffPressureValve()
        {
            // Builds the element tree declared in the XAML; named elements from it are not
            // available before this call.
            InitializeComponent();
        }
    }
}
