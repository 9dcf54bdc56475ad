/*
 * Hosts the pipe-network editor on a tabbed canvas and gates its own startup. The constructor runs
 * an upgrade check, a notice and a login dialog before any controls exist, then loads price tables
 * and starts a ten-minute timer that compares the machine's MAC address with the one stored for
 * the user. Toolbar and menu handlers set the shared operaterMode field, and the tab control's
 * mouse-move and left-click handlers read it to place nodes, pipes, houses and fittings through
 * static helper classes. Saving packs project fields and every canvas element into saveDataSet
 * before one compressed serialization call, and opening rebuilds the canvas from such a file in a
 * fixed order. The calculate handler runs checks, resistance, valve selection and balancing in
 * sequence, and only a full success enables PDF and JPG export.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Media.Animation;
using System.Windows.Markup;
using System.Windows.Threading;
using System.Diagnostics;
using System.Windows.Controls.Primitives;
using Common;
//将MySql数据驱动程序为ADO.NET引入
using MySql.Data.MySqlClient;
using System.Runtime.InteropServices;         //执行非托管代码
using System.IO;
using System.Linq;
using System.Windows.Input.StylusPlugIns;
using SizeConverter = System.Windows.SizeConverter;
using System.Data;

using ReadAutoCAD;                            //引入读取CAD文件类空间

using ClsLib = ZALVALIX.ClassLibrary;
using ZALVALIX.ClassLibrary;                      //引入管路基础元素类空间
using ZALVALIX.DataSetOperate;
using ZALVALIX.BuildModeOperate;                  //引入构建管网类空间
using ZALVALIX.CalculateOperate;                  //引入计算类空间
using ZALVALIX.CreateReports;                     //引入报告类空间
using ZALVALIX.MyDataSet;                         //引入数据集类空间
using ZALVALIX.ToModelAndPrint;                   //引入建模DWG和打印报告类空间
using ZALVALIX.views;
using App.Canvases;
using App.BellowsCanvas;
using StrainerBuild;
using HouseNumberLayout;
using HeatingLayout;
using HeatMeterEditor;
using BalanceValveOperations;
using SleeveCompOperations;


namespace ZALVALIX
{
    public partial class MainWindow : Window
    {
        #region public local const
        public const double CalCoeNotBalance = 0.02;                  //静态常量表达系数不平衡值的初始值
        #endregion


        #region public static variable
        /// <summary>
        /// Static, so the setting is shared rather than per window. The mouse handlers read it to
        /// round canvas coordinates to the nearest multiple of 300, and every background reset
        /// reads it to choose between a grid brush and a plain colour.
        /// </summary>
        public static bool isStickToGrid = false;                       //静态变量表达是否开启了锚定网格
        /// <summary>
        /// Chooses the colour used wherever the canvas background is reset: white or a light grid
        /// when true, black or a dark grid when false. Only the WhiteBackground handlers change it.
        /// </summary>
        public static bool isWhiteBackground = false;
        #endregion define

        #region public structure
        /// <summary>
        /// 管路基本参数
        /// </summary>
        public struct PIPE_STRUCT
        {
            /// <summary>
            /// All fields are plain doubles and ints, so the struct's default sequential layout can
            /// be copied to unmanaged memory as it stands, without custom marshalling attributes.
            /// </summary>
            public double headLoad;                 //单根管路压降
            public double referanceData;            //任意管路参考数据
            public int pipeIntNumber;               //管路的编号
            public int pipeForeNodeIntNumber;       //管路起始结点的编号
            public int pipeBackNodeIntNumber;       //管路终止结点的编号
        }
        /// <summary>
        /// Pairs one pipe number with one matrix entry. Like the other structs here, it holds only
        /// blittable fields.
        /// </summary>
        public struct PIPELIST_STRUCT
        {
            public int intPipeNumber;               //管路的编号
            public double matrix;                   //矩阵元素
        }
        /// <summary>
        /// 管路结点参数
        /// </summary>
        public struct NODE_STRUCT
        {
            public double referanceData;            //任意结点参考数据
            public int nodeIntNumber;               //结点的编号
            public int intEnterPipeNumber;          //流入管路条数
            public int intExitPipeNumber;           //流出管路条数
            public int intHouseNumber;              //入口在该结点热用户的编号，如果该结点无入口在该结点热用户的编号，赋值为-1
        }
        /// <summary>
        /// Holds only the number of the pipe that carries the valve. This has the same meaning as
        /// the int passed as balanceValveIntfatherPipeNumber to GetBalanceValveControlLoop.
        /// </summary>
        public struct BALANCEVALVE_STRUCT
        {
            public int intFatherPipeNumber;         //平衡阀父管路的编号
        }
        /// <summary>
        /// Holds only the father pipe number, the value passed as
        /// diffPressureValveIntfatherPipeNumber to GetDiffPressureValveControlLoop.
        /// </summary>
        public struct DIFFPRESSUREVALVE_STRUCT
        {
            public int intFatherPipeNumber;         //压差控制阀父管路的编号
        }

        /// <summary>
        /// 构建模型时的操作模式
        /// </summary>
        public enum OperateMode : int
        {
            /// <summary>
            /// The mouse handlers test modes one after another within a single event. A branch that
            /// changes operaterMode can therefore let a later test in the same event run under the
            /// new mode, so the order of the numbered values matters less than the order of the if
            /// statements.
            /// </summary>
            None = 0,
            Select = 1,
            InsertNode = 2,
            InsertPipe = 3,
            /// <summary>
            /// Set by the click that adds a pipe. The next mouse move turns it into InsertPipe_Self
            /// within the same event, so this value lasts for at most one move.
            /// </summary>
            InsertPipe_Move = 4,
            /// <summary>
            /// In this mode every mouse move rotates the pending pipe toward the cursor. A left
            /// click that snaps onto a node completes the pipe and immediately starts the next one.
            /// </summary>
            InsertPipe_Self = 5,
            /// <summary>
            /// Entered from the house buttons and the combo box. A click that places a house moves
            /// to InsertHouse_Self.
            /// </summary>
            InsertHouse = 6,
            /// <summary>
            /// Lasts until the next mouse move. TabControl_MouseMove then changes the hint text and
            /// advances to InsertHouse_Self_Two.
            /// </summary>
            InsertHouse_Self = 7,
            InsertHouse_Self_Two = 8,
            /// <summary>
            /// The device modes from here down are also pushed onto the pipes through
            /// CanvasTabHelper.SetPipesOperateMode. The window's left-click handler has no branch
            /// for them and only moves the hint label.
            /// </summary>
            InsertDiffPressureValve = 9,
            InsertFlowControlValve = 10,
            InsertBalanceValve = 11,
            InsertY_Strainer = 12,
            InsertBellowsComp = 13,
            InsertSleeveComp = 14,
            InsertHighThermoStaticValve = 15,
            InsertLowThermoStaticValve = 16,
            InsertHeatMeter = 17,
            InsertUserHeatMeter = 18,
            InsertFloorThermoStaticValve = 19,
        }

        #endregion define

        #region native methods
        /// <summary>
        /// Native export that writes ANSI text into a caller-allocated byte buffer. No length is
        /// passed, so the buffer must be large enough for whatever the native side writes.
        /// </summary>
        [DllImport("MyStringDll.dll", EntryPoint = "GetLoginConnectionStrings", CharSet = CharSet.Ansi)]
        public static extern void GetLoginConnectionStrings(byte[] str);

        [DllImport("MyStringDll.dll", EntryPoint = "GetHchdConnectionStrings", CharSet = CharSet.Ansi)]
        public static extern void GetHchdConnectionStrings(byte[] str);

        /// <summary>
        /// Native loop search over pointer arrays of all pipes and all nodes with their counts,
        /// plus a fore and a back node pointer. loopsCount is passed by reference so the native
        /// side can return a count, and the bool reports success.
        /// </summary>
        [DllImport("MicroSoftGetLoop.dll", EntryPoint = "GetWholePipeList", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern bool GetWholePipeList(IntPtr[] ptLoopPipesNumberList, ref int loopsCount, IntPtr[] ptPipesGroupList, IntPtr[] ptAllPipes, int pipesCount, IntPtr[] ptAllNodes, int nodesCount, IntPtr ptForeNode, IntPtr ptBackNode);

        /// <summary>
        /// Same inputs as GetWholePipeList, plus a pointer array and count for the pipes of one
        /// loop.
        /// </summary>
        [DllImport("MicroSoftGetLoop.dll", EntryPoint = "GetBalanceLoops", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern bool GetBalanceLoops(IntPtr[] ptLoopPipesNumberList, ref int loopsCount, IntPtr[] ptPipesGroupList, IntPtr[] ptAllPipes, int pipesCount, IntPtr[] ptAllNodes, int nodesCount, IntPtr ptForeNode, IntPtr ptBackNode, IntPtr[] ptMaxResistanceLoopPipes, int maxResistanceLoopPipeCount);

        /// <summary>
        /// Same shape as GetWholePipeList, with the father pipe number of one balance valve as the
        /// last argument.
        /// </summary>
        [DllImport("MicroSoftGetLoop.dll", EntryPoint = "GetBalanceValveControlLoop", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern bool GetBalanceValveControlLoop(IntPtr[] ptLoopPipesNumberList, ref int loopsCount, IntPtr[] ptPipesGroupList, IntPtr[] ptAllPipes, int pipesCount, IntPtr[] ptAllNodes, int nodesCount, IntPtr ptForeNode, IntPtr ptBackNode, int balanceValveIntfatherPipeNumber);

        /// <summary>
        /// Same shape as GetBalanceValveControlLoop, but keyed by the father pipe number of a
        /// differential pressure valve.
        /// </summary>
        [DllImport("MicroSoftGetLoop.dll", EntryPoint = "GetDiffPressureValveControlLoop", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern bool GetDiffPressureValveControlLoop(IntPtr[] ptLoopPipesNumberList, ref int loopsCount, IntPtr[] ptPipesGroupList, IntPtr[] ptAllPipes, int pipesCount, IntPtr[] ptAllNodes, int nodesCount, IntPtr ptForeNode, IntPtr ptBackNode, int diffPressureValveIntfatherPipeNumber);
        #endregion

        #region public fields
        /// <summary>
        /// Compared with the upgrade table's integer version divided by 1000. It is written into
        /// every saved file, and OpenModelFile sets it back to 1.31 after loading.
        /// </summary>
        public double thisVersion;                          //软件版本号
        public bool IsLogin;

        /// <summary>
        /// Serves as the default save file name and the tab header. SetBaseModelValues,
        /// SetSetParameterValues and OpenModelFile write it.
        /// </summary>
        public string projectName;                          //工程名
        public double supplyWaterTemp;                      //供水温度
        public double returnWaterTemp;                      //回水温度
        /// <summary>
        /// Kept in step with pipeStyleIndex. Both are handed to every new pipe, and to
        /// ChangePipeParameters when existing pipes are updated.
        /// </summary>
        public string pipeStyle;                            //管道样式
        public int pipeStyleIndex;                          //管道样式序号
        public double pipeRoughtness;                       //管道粗糙度
        /// <summary>
        /// Set by the new-project and parameter windows, and round-tripped through saved files with
        /// the other project parameters.
        /// </summary>
        public double smallEconomicSpecificFrictionalHeadLoss;
        public double largeEconomicSpecificFrictionalHeadLoss;
        /// <summary>
        /// Passed to resistance sizing, to the differential pressure valve control check and to
        /// balancing.
        /// </summary>
        public double maxSpecificFrictionalHeadLoss;
        /// <summary>
        /// Passed to BalanceCalculate as the allowed imbalance limit. It is set from the
        /// new-project and parameter windows and restored when a file is opened.
        /// </summary>
        public double allowMaxCoeNotBalance;
        /// <summary>
        /// Density and viscosity feed every resistance, valve selection and balancing step. The
        /// parameter window does not receive them but returns them through its callback.
        /// </summary>
        public double mediumDensity;
        public double mediumViscosity;
        /// <summary>
        /// Set from the parameter window. When true, the new pipe style, index and roughness are
        /// also written onto pipes already on the canvas.
        /// </summary>
        public bool isApplyExistingPipe;

        /// <summary>
        /// These defaults are handed to every pipe created by a click or by DWG import. They change
        /// only through the valve settings window, apart from the name the constructor presets.
        /// </summary>
        public int InitBalanceValveSelectedIndex;
        public string InitBalanceValveName;
        public int InitDiffPressureValveSelectedIndex;
        public string InitDiffPressureValveName;
        public int InitFlowControlValveSelectedIndex;
        public string InitFlowControlValveName;
        /// <summary>
        /// When true, the valve settings window's values are also applied to the valves of that
        /// kind already on the canvas, not only to later ones.
        /// </summary>
        public bool isApplyExistingBalanceValve;
        public bool isApplyExistingDiffPressureValve;

        /// <summary>
        /// Static command objects that toolbar and menu bindings can share. ToolBar_CanExecute
        /// allows any of them whose event source is a Control.
        /// </summary>
        public static RoutedCommand CustomRoutedCommandNewDocumentWindow = new RoutedCommand();
        public static RoutedCommand CustomRoutedCommandOpen = new RoutedCommand();
        public static RoutedCommand CustomRoutedCommandSave = new RoutedCommand();
        public static RoutedCommand CustomRoutedCommandSaveAs = new RoutedCommand();
        public static RoutedCommand CustomRoutedCommandExit = new RoutedCommand();
        public static RoutedCommand CustomRoutedCommandSupplyToReturn = new RoutedCommand();
        public static RoutedCommand CustomRoutedCommandDelete = new RoutedCommand();
        public static RoutedCommand CustomRoutedCommandArrowChange = new RoutedCommand();
        public static RoutedCommand CustomRoutedCommandMove = new RoutedCommand();

        /// <summary>
        /// The central editing state. Toolbar handlers set it, the mouse handlers read and advance
        /// it, and NotDrawModel resets it to None.
        /// </summary>
        public OperateMode operaterMode;
        /// <summary>
        /// Style tag passed to TryAddPipe. The supply and return buttons set it to decide which
        /// kind of pipe the next clicks create.
        /// </summary>
        public string strPipeMode;
        /// <summary>
        /// Toggle state for OnOffSelect_Click. False means the next click enters fitting selection,
        /// and true means the next click leaves it.
        /// </summary>
        public bool boolSelect;
        /// <summary>
        /// Upper bound on the longer side of the exported JPG. Larger drawings are scaled down so
        /// that side equals this value.
        /// </summary>
        public static readonly double JPGMaxSize = 10000.0;

        /// <summary>
        /// Raw segments delivered by PassDwgInfoValues. Both lists are set to null before the DWG
        /// dialog opens, so if the dialog closes without its callback nothing is built.
        /// </summary>
        public List<LineTwoPoint> supplyLineTwoPointList;
        public List<LineTwoPoint> returnLineTwoPointList;
        /// <summary>
        /// Supply start and return end picked in the DWG dialog, in single precision. They are
        /// copied into startDoublePoint and endDoublePoint before building.
        /// </summary>
        public System.Drawing.PointF startPoint;
        public System.Drawing.PointF endPoint;
        /// <summary>
        /// Double-precision copies of the segment lists. The build methods remove each segment from
        /// these lists as they draw it, so the lists are emptied during an import.
        /// </summary>
        public List<BuildModeOperate.LineTwoDoublePoint> supplyLineTwoDoublePointList;
        public List<BuildModeOperate.LineTwoDoublePoint> returnLineTwoDoublePointList;
        public Point startDoublePoint;
        public Point endDoublePoint;

        /// <summary>
        /// Only row 0 is read. Its version, file path, narrative and check flag decide whether the
        /// upgrade window is shown.
        /// </summary>
        public DataTable UpGradeDataTable;
        /// <summary>
        /// Starts true. The upgrade window's callback can set it false, and the constructor then
        /// ends the process.
        /// </summary>
        public bool UpDataBool;
        /// <summary>
        /// Row 0 supplies the startup notice text and its enable flag.
        /// </summary>
        public DataTable PublicNoticeDataTable;
        public DataTable MoneyDataTable;
        /// <summary>
        /// License check timer. It is created at the end of the constructor and stopped by any
        /// failed MAC check, either from its own tick or from InternetNetwork.
        /// </summary>
        public DispatcherTimer timer1;
        /// <summary>
        /// Holds the result of the last InternetNetwork call. The node, pipe, DWG, calculate and
        /// PDF handlers return early when it is false.
        /// </summary>
        public bool isNetWork;
        #endregion

        #region private fields
        //阀门设备参数
        private double balanceValveScale;
        /// <summary>
        /// The valve sizing factors start at the constructor's defaults, are replaced from the
        /// valve settings window, and are written to and read back from each saved model.
        /// </summary>
        private double balanceValveDiameterFactor;
        private double minDesignBalanceValveFlowFactor;
        private double diffPressureValveNormalFactor;
        private double diffPressureValveFlowMarginFactor;
        private double diffPressureValveSafetyFactor;
        private double diffPressureValveSetPointFactor;
        /// <summary>
        /// Shown in the valve settings window through FlowControlValveMaxFlowReductionFactor, while
        /// lineMaxSpeedFactor goes through FlowControlValveMinWorkPressAmplificationFactor. Both
        /// come back through the window's callback.
        /// </summary>
        private double lineMinSpeedFactor;
        private double lineMaxSpeedFactor;

        /// <summary>
        /// Replaced with a new list on each calculation that passes the loop search, and filled
        /// only after balancing succeeds. The PDF export reads whatever the last run left.
        /// </summary>
        private List<PrintUnit> printUnitList;                  //打印报告数据
        /// <summary>
        /// One pipe list per loop, with the house count as the number of loops requested. The model
        /// checks, the balancing steps and the PDF export all read it.
        /// </summary>
        private List<List<ClsLib.Pipe>> wholeSystemLoopList;    //全系统的环路集合
        /// <summary>
        /// A shared buffer rather than a per-save object. SaveModelFile and the exit handler clear
        /// it before filling it, and ArrowChange_Click clears it to snapshot a single pipe.
        /// </summary>
        private SaveDataSet saveDataSet;                        //保存模型用的数据集
        /// <summary>
        /// Null until a file is opened or chosen in Open. When it is null, saving falls back to a
        /// path built from projectName. Save As does not change it.
        /// </summary>
        private string currentFilePath;                         //当前操作的模型文件
        /// <summary>
        /// Fixed at 16 in the constructor and passed unchanged to CalculatePipeResistance.
        /// </summary>
        private int pipeSpecificationCount;
        /// <summary>
        /// Hookup style chosen from the combo box or a UserHeat button. It is passed to
        /// TryPlaceHouse on the first house click.
        /// </summary>
        private string houseTakeOverStyle;                      //热用户的接管方式

        //预算价格表数据
        private DataTable basePriceTable;
        /// <summary>
        /// All seven price tables are filled by a single NameWholePriceData call in the
        /// constructor. The calculation reads the pipe spec and resistance tables and the three
        /// valve tables.
        /// </summary>
        private DataTable pipeSpecTable;
        private DataTable pipeResistanceTable;
        private DataTable fittingPriceTable;
        private DataTable balanceValveTable;
        private DataTable flowControlValveTable;
        private DataTable diffPressureValveTable;

        /// <summary>
        /// Starts at a desktop path and is created if missing. It is updated from every saved or
        /// opened path, and the JPG and PDF exports write into it.
        /// </summary>
        private string lastSaveDirectory;                       //上一次保存文件的路径
        #endregion

        /// <summary>
        /// FilepathProperty表达属性路径
        /// </summary>
        public static DependencyProperty FilepathProperty = DependencyProperty.Register(
            "Filepath",    //属性名为Filepath
            typeof(string),
            typeof(MainWindow),
            new PropertyMetadata("构建模型") //设置默认属性值
            );

        /// <summary>
        /// 类MainWindow
        /// XAML绑定自定义属性Filepath
        /// </summary>
        public string Filepath
        {
            // Backed by a dependency property so XAML can bind to it. Until it is set, it returns
            // the default registered with FilepathProperty.
            get { return (string)GetValue(FilepathProperty); }
            set { SetValue(FilepathProperty, value); }
        }

        /// <summary>
        /// 暂态方法，检查所选择的标签是否可用
        /// </summary>
        private void ToolBar_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Any command raised from a Control may run. A source that is not a Control, or a null
            // source, leaves the command disabled.
            var control = e.Source as Control;
            if (control != null)
            {
                e.CanExecute = true;
                return;
            }

            e.CanExecute = false;
        }
        private bool _isLogin = false;
        private bool _isReadCompleted = false;
        private MemoryStream _movingStream = new MemoryStream();        //饰图动画的内存流

        /// <summary>
        /// Set by the login window's callback before InitializeComponent runs. The MAC checks
        /// escape it and format it into the lookup query, with an empty string used in its place
        /// when it is null.
        /// </summary>
        public string strUserName { get; set; }         //用于传输登陆用户的属性

        /// <summary>
        /// 类MainWindow
        /// 构造函数
        /// </summary>
        public MainWindow()
        {
            // The startup order is fixed: defaults, data tables, upgrade check, notice, login,
            // then the controls. Each table load has its own try, so a failure in one still lets
            // the others load.
            thisVersion = 1.31;     //软件版本号
            IsLogin = true;
            //以下语句初始化BalanceValve_StrName属性，否则优先执行MainWindow窗口类自身初始化其属性，而后面BuildBalanceValveByForeAndBackNode()方法对MainWindow
            //类进行读操作无法获得有效值
            InitBalanceValveName = CommandMessage.ChangeBalanceValveModelSuccessMsg;
            // Default valve sizing factors. The valve settings window and OpenModelFile overwrite
            // them later.
            this.balanceValveScale = 0.3;
            this.balanceValveDiameterFactor = 1;
            this.minDesignBalanceValveFlowFactor = 0.4;
            this.diffPressureValveNormalFactor = 0.8;
            this.diffPressureValveFlowMarginFactor = 1.2;
            this.diffPressureValveSafetyFactor = 1.2;
            this.diffPressureValveSetPointFactor = 0.3;
            this.lineMinSpeedFactor = 0.8;
            this.lineMaxSpeedFactor = 1.2;
            //以下语句初始化绘图属性
            printUnitList = new List<PrintUnit>();

            // Starts as an empty list, so a PDF export before any calculation receives an empty
            // loop list rather than null.
            wholeSystemLoopList = new List<List<Pipe>>();
            saveDataSet = new SaveDataSet();

            // The number of pipe specifications handed to CalculatePipeResistance on every run.
            pipeSpecificationCount = 16;
            basePriceTable = new DataTable();
            pipeSpecTable = new DataTable();
            pipeResistanceTable = new DataTable();
            fittingPriceTable = new DataTable();
            balanceValveTable = new DataTable();
            flowControlValveTable = new DataTable();
            diffPressureValveTable = new DataTable();
            // Set before the directory check further down, which creates this folder if it does
            // not exist.
            lastSaveDirectory = CommandMessage.initDesktopPath;

            // Must be true before the upgrade window can run. Only that window's callback clears
            // it, so if no window is shown, startup continues.
            UpDataBool = true;

            
            // The tables exist even when loading fails, so the Rows.Count checks below see zero
            // rows rather than a null table.
            UpGradeDataTable = new DataTable();
            PublicNoticeDataTable = new DataTable();
            MoneyDataTable = new DataTable();

            //读取升级数据表数据
            try
            {
                // A failed load shows the message and continues with an empty table, which skips
                // the upgrade check.
                ProjectDataAccess.DataTableLoader.GetUpGradeTableAll(ref UpGradeDataTable);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            try
            {
                ProjectDataAccess.DataTableLoader.GetPublicNoticeTableAll(ref PublicNoticeDataTable);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            try
            {
                // Failures here are reported like the other table loads and do not stop startup.
                ProjectDataAccess.DataTableLoader.GetMoneyTableAll(ref MoneyDataTable);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                
            }
            //软件版本号与数据库过不过，保证开发和使用的版本的一致性，当用户版本号小于开发版本号的时候升级
            if (UpGradeDataTable.Rows.Count > 0)
            {
                try
                {
                    // Only the first row counts. Any other rows in the upgrade table are ignored.
                    DataRow dataRow = UpGradeDataTable.Rows[0];
                    int intVersion = Convert.ToInt32(dataRow[CommandMessage.strVersion]);
                    string strFilePath = dataRow[CommandMessage.strFilePath].ToString();
                    string strNarrative = dataRow[CommandMessage.strNarrative].ToString();
                    string strIsNeedCheck = dataRow[CommandMessage.strIsNeedCheck].ToString();
                    // The stored integer version is scaled to match thisVersion. For example, 1310
                    // gives 1.31, which is not greater than 1.31, so no prompt appears; 1320 gives
                    // 1.32 and prompts when the check flag equals strAffirm.
                    double tempCapacity = intVersion / 1000.0;
                    if ((tempCapacity > thisVersion) && (strIsNeedCheck == CommandMessage.strAffirm))
                    {
                        UpDataWindow upDataWindow = new UpDataWindow(strNarrative, strFilePath);
                        // Subscribed before ShowDialog, so the callback can clear UpDataBool while
                        // the modal window is still open.
                        upDataWindow.UpDataWindowPassValues += DetectionUpData;
                        upDataWindow.ShowDialog();
                    }
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
            //未升级则退出程序
            if (UpDataBool == false)
            {
                // Reached when the upgrade window reported false. The process ends before the
                // login window or any control is created.
                System.Environment.Exit(System.Environment.ExitCode);
                return;
            }
            //通知
            if (PublicNoticeDataTable.Rows.Count > 0)
            {
                try
                {
                    DataRow dataRow = PublicNoticeDataTable.Rows[0];
                    string strContent = dataRow[CommandMessage.strContent].ToString();
                    // The flag is trimmed before the comparison, and the content must be non-empty
                    // for the notice window to appear.
                    string strIsUsable = dataRow[CommandMessage.strIsNeedCheck].ToString().Trim();
                    if ((strContent != "") && (strIsUsable == CommandMessage.strAffirm))
                    {
                        PublicNoticeWindow publicNoticeWindow = new PublicNoticeWindow(strContent);
                        publicNoticeWindow.ShowDialog();
                    }
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }

            //以下语句显示登陆窗口，输入用户名和密码，只有通过身份验证才能使用软件
            LoginWindow loginWindow = new LoginWindow();
            // Subscribed before ShowDialog, so strUserName is set by the time the login window
            // returns.
            loginWindow.LoginWindowPassValues += ChangeUserName;
            // ShowDialog returns a nullable bool, and Convert.ToBoolean turns null into false.
            // Closing the login window without a result therefore counts as a failed login and
            // ends the process.
            bool tempResult = Convert.ToBoolean(loginWindow.ShowDialog());
            if (tempResult == true)
            {
                // Named controls exist only after this call. Everything below that touches
                // tabControl, menus or buttons must stay after the login check.
                InitializeComponent();
            }
            else
            {
                System.Environment.Exit(System.Environment.ExitCode);
                return;
            }
            // A click on a recent-file entry goes through OpenModelFileFromMRU, which offers to
            // save the current model first.
            RecentFileList.MenuClick += delegate(object sender1, RecentFileList.MenuClickEventArgs e1)
            {
                OpenModelFileFromMRU(e1.Filepath);
            };

            try
            {
                // Creates the default save folder if missing, so later Substring-based folder
                // updates always start from an existing path.
                if (Directory.Exists(lastSaveDirectory) == false)
                {
                    Directory.CreateDirectory(lastSaveDirectory);
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            //读取预算价格表数据
            try
            {
                // Unlike the other loads, a failure here is shown and then rethrown. The exception
                // leaves the constructor, so the window is never built without price data.
                ProjectDataAccess.DataTableLoader.NameWholePriceData(
                    ref basePriceTable, ref pipeSpecTable, ref pipeResistanceTable, ref fittingPriceTable, ref balanceValveTable, ref flowControlValveTable, ref diffPressureValveTable);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
                throw;
            }
            timer1 = new DispatcherTimer();
            // The TimeSpan arguments are days, hours, minutes, seconds and milliseconds, giving
            // one check every ten minutes.
            timer1.Interval = new TimeSpan(0, 0, 10, 0, 0);

            timer1.Start();

            // The handler is attached after Start. The first tick comes ten minutes later on the
            // dispatcher, so no tick is missed.
            timer1.Tick += new EventHandler(timer1_Tick);
            // No model is open yet, so only New, Open and Exit stay enabled.
            ToolBar_Close();
        }

        /// <summary>
        /// 类MainWindow
        /// 暂态方法，实现验证功能
        /// 主动向服务器发送验证，而非在后台等待验证
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            // Compares the local MAC address with the one stored for the logged-in user. An empty
            // local address, a failed query or a mismatch each disable most commands, stop the
            // timer and show a message.
            string mysqlMacAddress = "";
            string macAddress = LoginWindow.GetMacAddress();
            if (macAddress == "")
            {
                DisableAllOperations();
                timer1.Stop();
                MessageBox.Show(CommandMessage.NetWorkErrorInfor);
            }
            try
            {
                // EscapeString escapes quotes and other special characters in the user name before
                // it is formatted into the query text.
                string commandStr = string.Format(CommandMessage.GetMacAddressFromTable, global::MySql.Data.MySqlClient.MySqlHelper.EscapeString(strUserName ?? ""));
                // The scalar result is turned into a string so it can be compared directly with
                // the local address.
                mysqlMacAddress = MySqlDataAccess.MySqlHelper.ExecuteScalar2(commandStr, CommandType.Text, new MySqlParameter[0]).ToString();
            }
            catch (Exception)
            {
                DisableAllOperations();
                timer1.Stop();
                MessageBox.Show(CommandMessage.NetWorkErrorInfor);
            }
            // Reached even after the earlier failures, with mysqlMacAddress still empty if the
            // query threw.
            if (macAddress != mysqlMacAddress)
            {
                DisableAllOperations();
                timer1.Stop();
                MessageBox.Show(CommandMessage.ChangedMacAddress);
            }
        }

        /// <summary>
        /// 类MainWindow
        /// 暂态方法，读取用户名
        /// </summary>
        private void ChangeUserName(string strUser)
        {
            // Callback from the login window. It stores the name used later by the MAC checks.
            strUserName = strUser;
        }

        private void DetectionUpData(bool boolUpData)
        {
            // Callback from the upgrade window. The constructor reads the value right after the
            // dialog closes.
            this.UpDataBool = boolUpData;
        }

        /// <summary>
        /// TabControl控件的鼠标移动事件
        /// </summary>
        private void TabControl_MouseMove(object sender, MouseEventArgs e)
        {
            // On every move it updates the coordinate readout and moves the hint label next to the
            // cursor. In the pipe and house modes it also advances the two-stage state or rotates
            // the pending pipe.
            var tabControl = sender as TabControl;
            Point position = e.GetPosition(tabControl);
            //这里的Canvas是否为空，模式是否已经由底部的textbox给出等的判断
            Canvas canvas = CanvasTabHelper.GetSelectedTabCanvas(tabControl);
            Canvas middleCanvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);

            if (canvas != null)
            {
                Point tempPoint2 = tabControl.TranslatePoint(position, canvas);
                Point tempPoint22 = tabControl.TranslatePoint(position, middleCanvas);

                // Snapping changes only the readout here. The click handler applies the same
                // rounding when it places a node.
                if (isStickToGrid == true)
                {

                    // The point is rounded to the nearest 300 before the offset is removed. For
                    // example, inner point (1500200, 1499700) becomes (1500300, 1499700) and reads
                    // X 300, Y 300, because Y is negated so that up is positive. Math.Round sends
                    // exact halves to the even multiple.
                    int intTempScreenTwoX = Convert.ToInt32(Math.Round(tempPoint22.X / 300.0) * 300);
                    int intTempScreenTwoY = Convert.ToInt32(Math.Round(tempPoint22.Y / 300.0) * 300);
                    Axis_X.Content = intTempScreenTwoX - 1500000;
                    Axis_Y.Content = (intTempScreenTwoY - 1500000) * (-1);
                }
                else
                {
                    // Without snapping, the readout shows the inner point rounded to whole units,
                    // with the same 1500000 offset and Y flip.
                    Axis_X.Content = Math.Round(tempPoint22.X) - 1500000;
                    Axis_Y.Content = (Math.Round(tempPoint22.Y) - 1500000) * (-1);
                }
                //-----
                if (operaterMode == OperateMode.InsertNode)
                {
                    // The hint label follows the cursor, 15 units right and 20 units down in outer
                    // canvas coordinates.
                    Label label = CanvasTabHelper.GetSelectedTabLabel(tabControl);
                    label.Visibility = Visibility.Visible;
                    Canvas.SetTop(label, tempPoint2.Y + 20);
                    Canvas.SetLeft(label, tempPoint2.X + 15);
                }

                if (operaterMode == OperateMode.InsertPipe)
                {
                    Label label = CanvasTabHelper.GetSelectedTabLabel(tabControl);
                    label.Visibility = Visibility.Visible;
                    Canvas.SetTop(label, tempPoint2.Y + 20);
                    Canvas.SetLeft(label, tempPoint2.X + 15);
                }
                if (operaterMode == OperateMode.InsertPipe_Move)
                {
                    Label label = CanvasTabHelper.GetSelectedTabLabel(tabControl);
                    label.Visibility = Visibility.Visible;
                    Canvas.SetTop(label, tempPoint2.Y + 20);
                    Canvas.SetLeft(label, tempPoint2.X + 15);
                    // The first move after a pipe is added switches to InsertPipe_Self. Because
                    // the next test runs in the same event, the pipe already rotates on this move.
                    operaterMode = OperateMode.InsertPipe_Self;
                }
                if (operaterMode == OperateMode.InsertPipe_Self)
                {
                    Label label = CanvasTabHelper.GetSelectedTabLabel(tabControl);
                    label.Visibility = Visibility.Visible;
                    label.Content = CommandMessage.ChangePipeSelfSecondMsg;
                    Canvas.SetTop(label, tempPoint2.Y + 20);
                    Canvas.SetLeft(label, tempPoint2.X + 15);
                    // Uses the inner canvas point, so the pending pipe turns to face the model
                    // position under the cursor.
                    PipeOperate.RotatePipeToPoint(tabControl, tempPoint22);
                }

                if (operaterMode == OperateMode.InsertDiffPressureValve)
                {
                    Label label = CanvasTabHelper.GetSelectedTabLabel(tabControl);
                    label.Visibility = Visibility.Visible;
                    Canvas.SetTop(label, tempPoint2.Y + 20);
                    Canvas.SetLeft(label, tempPoint2.X + 15);
                }
                if (operaterMode == OperateMode.InsertFlowControlValve)
                {
                    Label label = CanvasTabHelper.GetSelectedTabLabel(tabControl);
                    label.Visibility = Visibility.Visible;
                    Canvas.SetTop(label, tempPoint2.Y + 20);
                    Canvas.SetLeft(label, tempPoint2.X + 15);
                }
                // In every fitting mode the window only moves the hint label. The pipes, which
                // received the mode, handle the click.
                if (operaterMode == OperateMode.InsertBalanceValve ||
                    operaterMode == OperateMode.InsertHighThermoStaticValve ||
                    operaterMode == OperateMode.InsertLowThermoStaticValve ||
                    operaterMode == OperateMode.InsertHeatMeter ||
                    operaterMode == OperateMode.InsertUserHeatMeter ||
                    operaterMode == OperateMode.InsertY_Strainer ||
                    operaterMode == OperateMode.InsertBellowsComp)
                {
                    Label label = CanvasTabHelper.GetSelectedTabLabel(tabControl);
                    label.Visibility = Visibility.Visible;
                    Canvas.SetTop(label, tempPoint2.Y + 20);
                    Canvas.SetLeft(label, tempPoint2.X + 15);
                }


                if (operaterMode == OperateMode.InsertSleeveComp ||
                    operaterMode == OperateMode.InsertFloorThermoStaticValve)
                {
                    Label label = CanvasTabHelper.GetSelectedTabLabel(tabControl);
                    label.Visibility = Visibility.Visible;
                    Canvas.SetTop(label, tempPoint2.Y + 20);
                    Canvas.SetLeft(label, tempPoint2.X + 15);
                }

                if (operaterMode == OperateMode.InsertHouse)
                {
                    Label label = CanvasTabHelper.GetSelectedTabLabel(tabControl);
                    label.Visibility = Visibility.Visible;
                    Canvas.SetTop(label, tempPoint2.Y + 20);
                    Canvas.SetLeft(label, tempPoint2.X + 15);
                    // The hint text is reset on each move so it stays correct after returning from
                    // the second house stage.
                    label.Content = ComBoxStrMessage.ChangeHouseSucessMsg;
                }
                if (operaterMode == OperateMode.InsertHouse_Self)
                {
                    Label label = CanvasTabHelper.GetSelectedTabLabel(tabControl);
                    label.Visibility = Visibility.Visible;
                    Canvas.SetTop(label, tempPoint2.Y + 20);
                    Canvas.SetLeft(label, tempPoint2.X + 15);

                    if (label != null)
                    {
                        // Changes the hint to the second-stage text before the mode advances
                        // below.
                        label.Content = ChangeHouseModel.ChangeHouseSelfStrSecondCursorStr;
                    }

                    // The first move after a house is placed moves on to the second stage. The
                    // next left click is then handled by TryConnectBackNode rather than by
                    // TryPlaceHouse.
                    operaterMode = OperateMode.InsertHouse_Self_Two;
                }
            }
        }

        /// <summary>
        /// TabControl控件的鼠标左键按下事件，按当前操作模式插入结点、管路或热用户
        /// </summary>
        private void TabControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Dispatches a left click according to operaterMode. Each if is tested in turn against
            // the mode as already changed by earlier branches in the same click.
            var tabControl = sender as TabControl;
            Canvas middleCanvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            Point position = e.GetPosition(tabControl);
            Point canvasPoint = tabControl.TranslatePoint(position, middleCanvas);

            // Node placement needs the inner canvas to exist. The pipe and house branches do not
            // test for it.
            if (operaterMode == OperateMode.InsertNode && middleCanvas != null)
            {
                Point nodePoint = new Point();
                if (isStickToGrid == true)
                {
                    // Applies the same 300-unit rounding as the readout, but keeps raw inner
                    // coordinates without the display offset.
                    nodePoint.X = Math.Round(canvasPoint.X / 300.0) * 300;
                    nodePoint.Y = Math.Round(canvasPoint.Y / 300.0) * 300;
                }
                else
                {
                    nodePoint.X = canvasPoint.X;
                    nodePoint.Y = canvasPoint.Y;
                }
                NodeOperate.AddNodeAtPoint(tabControl, nodePoint);
            }
            if (operaterMode == OperateMode.InsertPipe)
            {
                // First click of a pipe. On success the mode becomes InsertPipe_Move, so the next
                // move starts rotation; on failure it stays InsertPipe and the next click tries
                // again.
                bool isPipeAdded = PipeOperate.TryAddPipe(tabControl, canvasPoint, strPipeMode, pipeStyleIndex, pipeStyle, InitBalanceValveSelectedIndex, InitBalanceValveName,
                    InitDiffPressureValveSelectedIndex, InitDiffPressureValveName, InitFlowControlValveSelectedIndex, InitFlowControlValveName, pipeRoughtness,
                    balanceValveScale, balanceValveDiameterFactor, minDesignBalanceValveFlowFactor, diffPressureValveNormalFactor, diffPressureValveFlowMarginFactor,
                    diffPressureValveSafetyFactor, diffPressureValveSetPointFactor, lineMinSpeedFactor, lineMaxSpeedFactor);
                if (isPipeAdded == true)
                {
                    operaterMode = OperateMode.InsertPipe_Move;
                }
                else
                {
                    operaterMode = OperateMode.InsertPipe;
                }
            }
            // The branch above leaves InsertPipe_Move, not InsertPipe_Self, so the first click of
            // a pipe never reaches this branch in the same event.
            if (operaterMode == OperateMode.InsertPipe_Self && middleCanvas != null)
            {
                // The click must land on a node for the pending pipe to end there. A new pipe is
                // then started from the same point, so pipes chain from node to node.
                bool isSnapped = PipeOperate.TrySnapPipeToNode(tabControl, canvasPoint);
                if (isSnapped == true)
                {
                    bool isPipeAdded = PipeOperate.TryAddPipe(tabControl, canvasPoint, strPipeMode, pipeStyleIndex, pipeStyle, InitBalanceValveSelectedIndex, InitBalanceValveName,
                        InitDiffPressureValveSelectedIndex, InitDiffPressureValveName, InitFlowControlValveSelectedIndex, InitFlowControlValveName, pipeRoughtness,
                        balanceValveScale, balanceValveDiameterFactor, minDesignBalanceValveFlowFactor, diffPressureValveNormalFactor, diffPressureValveFlowMarginFactor,
                        diffPressureValveSafetyFactor, diffPressureValveSetPointFactor, lineMinSpeedFactor, lineMaxSpeedFactor);
                    if (isPipeAdded == true)
                    {
                        operaterMode = OperateMode.InsertPipe_Move;
                    }
                    else
                    {
                        operaterMode = OperateMode.InsertPipe;
                    }
                }
                else
                {
                    // A click that misses a node keeps the mode and restores the second-stage
                    // hint, so the user can simply click again.
                    operaterMode = OperateMode.InsertPipe_Self;
                    Label label = CanvasTabHelper.GetSelectedTabLabel(tabControl);
                    label.Visibility = Visibility.Visible;
                    if (label != null)
                    {
                        label.Content = CommandMessage.ChangePipeSelfSecondMsg;
                    }
                }
            }
            if (operaterMode == OperateMode.InsertHouse)
            {
                // Passes the style chosen earlier. Success moves to InsertHouse_Self, and the next
                // mouse move advances to the second stage.
                bool isHousePlaced = HouseLayout.TryPlaceHouse(tabControl, canvasPoint, houseTakeOverStyle);
                if (isHousePlaced == true)
                {
                    operaterMode = OperateMode.InsertHouse_Self;
                }
            }
            // The second stage is passed the combo box text, but TryConnectBackNode uses the
            // style the first stage stored on the pending house.
            if (operaterMode == OperateMode.InsertHouse_Self_Two)
            {
                // Success returns to InsertHouse, so the next click places another house with the
                // same hookup style.
                bool isHousePlaced = HouseLayout.TryConnectBackNode(tabControl, canvasPoint, ComboBox_HouseTakeOver.Text);
                if (isHousePlaced == true)
                {
                    operaterMode = OperateMode.InsertHouse;
                }
            }
        }

        /// <summary>
        /// 暂态方法，退出当前绘制操作，回到指针模式
        /// </summary>
        private void Mouse_Pointer_Click(object sender, RoutedEventArgs e)
        {
            // Discards a half-drawn pipe or house before returning to the pointer, so no
            // unconnected element is left on the canvas.
            if (operaterMode == OperateMode.InsertPipe_Move || operaterMode == OperateMode.InsertPipe_Self)
            {
                PipeOperate.RemoveNewPipe(tabControl);
            }
            if (operaterMode == OperateMode.InsertHouse_Self || operaterMode == OperateMode.InsertHouse_Self_Two)
            {
                HouseLayout.RemovePendingHouse(tabControl);
            }
            // Nodes, pipes and the inner canvas get hit testing back, so elements can be clicked
            // again after drawing or panning.
            Canvas middleCanvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            NodeOperate.EnableNodeHitTest(tabControl);
            PipeOperate.EnablePipeHitTest(tabControl);
            middleCanvas.IsHitTestVisible = true;
            // Called last so the mode ends as None and every drag mode is switched off.
            NotDrawModel();
        }

        /// <summary>
        /// 暂态方法，放大图形
        /// </summary>
        private void ZoomIn_Click(object sender, RoutedEventArgs e)
        {
            // Passes a zoom step of +0.12 for the active tab. ZoomOut_Click passes -0.12.
            CanvasTabHelper.ZoomActiveTab(tabControl, 0.12);
        }

        /// <summary>
        /// 暂态方法，缩小图形
        /// </summary>
        private void ZoomOut_Click(object sender, RoutedEventArgs e)
        {
            CanvasTabHelper.ZoomActiveTab(tabControl, -0.12);
        }

        /// <summary>
        /// 暂态方法，划入图形
        /// </summary>
        private void SizeAll_Click(object sender, RoutedEventArgs e)
        {
            // The inner canvas and everything on it stop receiving mouse input until NotDrawModel
            // or the pointer button turns hit testing back on.
            Canvas myMiddleCanvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            myMiddleCanvas.IsHitTestVisible = false;
        }

        /// <summary>
        /// 暂态方法，图形移动
        /// </summary>
        private void SizeAll_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Same effect as SizeAll_Click, for a press made directly on that control.
            Canvas myMiddleCanvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            myMiddleCanvas.IsHitTestVisible = false;
        }


        /// <summary>
        /// 进入节点操作模式
        /// </summary>
        private void InsertNode_Click(object sender, RoutedEventArgs e)
        {
            // Drawing modes check the license first. A failed check disables the UI and leaves the
            // current mode as it was.
            isNetWork = InternetNetwork();
            if (isNetWork == false)
            {
                return;
            }
            NotDrawModel();
            // Existing nodes and pipes stop taking clicks, so a click over one places a new node
            // instead of selecting the old one.
            NodeOperate.DisableNodeHitTest(tabControl);
            PipeOperate.DisablePipeHitTest(tabControl);
            tabControl.Cursor = Cursors.Arrow;
            // Set after NotDrawModel, which would otherwise reset it to None.
            operaterMode = OperateMode.InsertNode;
            Label label = CanvasTabHelper.GetSelectedTabLabel(tabControl);
            label.Visibility = Visibility.Visible;
            if (label != null)
            {
                label.Content = CommandMessage.ChangeNodeModelMsg;
            }
        }

        /// <summary>
        /// //进入供水管道操作模式
        /// </summary>
        private void InsertSupplyPipe_Click(object sender, RoutedEventArgs e)
        {
            // Same flow as node insertion, but with the pipe mode and a supply style tag.
            isNetWork = InternetNetwork();
            if (isNetWork == false)
            {
                return;
            }
            NotDrawModel();
            NodeOperate.DisableNodeHitTest(tabControl);
            PipeOperate.DisablePipeHitTest(tabControl);
            tabControl.Cursor = Cursors.Arrow;
            operaterMode = OperateMode.InsertPipe;
            Label label = CanvasTabHelper.GetSelectedTabLabel(tabControl);
            label.Visibility = Visibility.Visible;
            if (label != null)
            {
                label.Content = CommandMessage.ChangePipeModelMsg;
            }
            // Supply pipes use PipeStyles.EnthalpyPipeStyle as their style tag, while the return
            // button uses CommandMessage.ReturnPipeStyle.
            strPipeMode = PipeStyles.EnthalpyPipeStyle;
        }

        /// <summary>
        /// //进入回水管道操作模式
        /// </summary>
        private void InsertReturnPipe_Click(object sender, RoutedEventArgs e)
        {
            // Identical to InsertSupplyPipe_Click except for the hint text and the style tag.
            isNetWork = InternetNetwork();
            if (isNetWork == false)
            {
                return;
            }
            NotDrawModel();
            NodeOperate.DisableNodeHitTest(tabControl);
            PipeOperate.DisablePipeHitTest(tabControl);
            tabControl.Cursor = Cursors.Arrow;
            operaterMode = OperateMode.InsertPipe;
            Label label = CanvasTabHelper.GetSelectedTabLabel(tabControl);
            label.Visibility = Visibility.Visible;
            if (label != null)
            {
                label.Content = CommandMessage.ChangeReturnPipeModelMsg;
            }
            strPipeMode = CommandMessage.ReturnPipeStyle;
        }

        /// <summary>
        /// 暂态方法，不画任何模型
        /// </summary>
        private void NotDrawModel()
        {
            // Common reset before any new mode. It stops every kind of dragging, turns house and
            // pipe hit testing and the inner canvas back on, hides the hint label and sets mode
            // None on the window and on the pipes. Callers that need other hit-test states change
            // them after this call.
            NodeOperate.DisableNodeDragging(tabControl);
            NodeOperate.DisableNodeNumberShowDrag(tabControl);
            PipeOperate.DisablePipeNumberMove(tabControl);
            DiffPressureValveOperate.DisableValveMovement(tabControl);
            FlowControlValveOperate.DisableValveMovement(tabControl);
            BalanceValveManager.DisableValveMoving(tabControl);
            HeatMeterDragHelper.DisableHeatMeterMove(tabControl);
            StrainerDragController.DisableStrainerMoving(tabControl);
            BellowsCompLayout.DisableBellowsMove(tabControl);
            SleeveDragHandler.DisableSleeveMoving(tabControl);
            HouseLayout.EnableHouseHitTest(tabControl);
            HouseNumberCanvasHelper.DisableHouseNumberMoving(tabControl);
            PipeOperate.EnablePipeHitTest(tabControl);
            //middleCanvas
            Canvas middleCanvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            // Undoes SizeAll, which turned input off on the inner canvas.
            middleCanvas.IsHitTestVisible = true;

            //cooordinateLabel
            Label cooordinateLabel = CanvasTabHelper.GetSelectedTabLabel(tabControl);
            // The label is cleared, hidden and sent to the origin, so it does not flash at its old
            // position when the next mode shows it.
            cooordinateLabel.Content = "";
            cooordinateLabel.Visibility = Visibility.Hidden;
            Canvas.SetTop(cooordinateLabel, 0);
            Canvas.SetLeft(cooordinateLabel, 0);

            operaterMode = OperateMode.None;
            // The pipes receive None too, so they stop reacting to any fitting mode that was set
            // before.
            CanvasTabHelper.SetPipesOperateMode(tabControl, operaterMode);
        }

        /// <summary>
        /// 暂态方法，进入移动模型元素模式
        /// </summary>
        private void NodeMove_Click(object sender, RoutedEventArgs e)
        {
            // After the reset it turns on dragging for nodes, numbers and every kind of fitting.
            NotDrawModel();
            NodeOperate.EnableNodeDragging(tabControl);
            NodeOperate.EnableNodeNumberShowDrag(tabControl);
            PipeOperate.EnablePipeNumberMove(tabControl);
            // NotDrawModel had just turned pipe hit testing on, so it is switched back off while
            // elements are being moved.
            PipeOperate.DisablePipeHitTest(tabControl);
            DiffPressureValveOperate.EnableValveMovement(tabControl);
            FlowControlValveOperate.EnableValveMovement(tabControl);
            BalanceValveManager.EnableValveMoving(tabControl);
            HeatMeterDragHelper.EnableHeatMeterMove(tabControl);
            StrainerDragController.EnableStrainerMoving(tabControl);
            BellowsCompLayout.EnableBellowsMove(tabControl);
            SleeveDragHandler.EnableSleeveMoving(tabControl);
            HouseNumberCanvasHelper.EnableHouseNumberMoving(tabControl);
        }

        /// <summary>
        /// 暂态方法，插入压差控制阀
        /// </summary>
        private void InsertDiffPressureValve_Click(object sender, RoutedEventArgs e)
        {
            // Fitting modes keep pipe hit testing on, unlike node and pipe drawing. The mode is
            // also pushed to every pipe, and the window's click handler has no branch for it.
            NotDrawModel();
            NodeOperate.DisableNodeHitTest(tabControl);
            PipeOperate.EnablePipeHitTest(tabControl);
            tabControl.Cursor = Cursors.Arrow;
            operaterMode = OperateMode.InsertDiffPressureValve;
            // Must run after operaterMode is set, because NotDrawModel left None on the pipes.
            CanvasTabHelper.SetPipesOperateMode(tabControl, operaterMode);
            Label label = CanvasTabHelper.GetSelectedTabLabel(tabControl);
            label.Visibility = Visibility.Visible;
            if (label != null)
            {
                label.Content = CommandMessage.ChangeDiffPressureValveModelMsg;
            }
        }

        /// <summary>
        /// 暂态方法，插入调节阀
        /// </summary>
        private void InsertFlowControlValve_Click(object sender, RoutedEventArgs e)
        {
            // Same pattern as the differential pressure valve, with the flow control valve mode
            // and hint.
            NotDrawModel();
            NodeOperate.DisableNodeHitTest(tabControl);
            PipeOperate.EnablePipeHitTest(tabControl);
            tabControl.Cursor = Cursors.Arrow;
            operaterMode = OperateMode.InsertFlowControlValve;
            CanvasTabHelper.SetPipesOperateMode(tabControl, operaterMode);
            Label label = CanvasTabHelper.GetSelectedTabLabel(tabControl);
            label.Visibility = Visibility.Visible;
            if (label != null)
            {
                label.Content = CommandMessage.ChangeFlowControlValveModelMsg;
            }
        }

        /// <summary>
        /// 暂态方法，插入平衡阀
        /// </summary>
        private void InsertBalanceValve_Click(object sender, RoutedEventArgs e)
        {
            // Same pattern, for balance valves.
            NotDrawModel();
            NodeOperate.DisableNodeHitTest(tabControl);
            PipeOperate.EnablePipeHitTest(tabControl);
            tabControl.Cursor = Cursors.Arrow;
            operaterMode = OperateMode.InsertBalanceValve;
            CanvasTabHelper.SetPipesOperateMode(tabControl, operaterMode);
            Label label = CanvasTabHelper.GetSelectedTabLabel(tabControl);
            label.Visibility = Visibility.Visible;
            if (label != null)
            {
                label.Content = CommandMessage.ChangeBalanceValveModelMsg;
            }
        }

        /// <summary>
        /// 暂态方法，插入Y形过滤器
        /// </summary>
        private void InsertY_Strainer_Click(object sender, RoutedEventArgs e)
        {
            // Same pattern, for Y-strainers.
            NotDrawModel();
            NodeOperate.DisableNodeHitTest(tabControl);
            PipeOperate.EnablePipeHitTest(tabControl);
            tabControl.Cursor = Cursors.Arrow;
            operaterMode = OperateMode.InsertY_Strainer;
            CanvasTabHelper.SetPipesOperateMode(tabControl, operaterMode);
            Label label = CanvasTabHelper.GetSelectedTabLabel(tabControl);
            label.Visibility = Visibility.Visible;
            if (label != null)
            {
                label.Content = CommandMessage.ChangeYStrainerModelMsg;
            }
        }
        /// <summary>
        /// 暂态方法，插入波纹补偿器
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void InsertBellowsComp_Click(object sender, RoutedEventArgs e)
        {
            // Same pattern, for bellows compensators.
            NotDrawModel();
            NodeOperate.DisableNodeHitTest(tabControl);
            PipeOperate.EnablePipeHitTest(tabControl);
            tabControl.Cursor = Cursors.Arrow;
            operaterMode = OperateMode.InsertBellowsComp;
            CanvasTabHelper.SetPipesOperateMode(tabControl, operaterMode);
            Label label = CanvasTabHelper.GetSelectedTabLabel(tabControl);
            label.Visibility = Visibility.Visible;
            if (label != null)
            {
                label.Content = CommandMessage.ChangeBellowsCompModelMsg;
            }
        }
        /// <summary>
        /// 暂态方法，插入套管补偿器
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void InsertSleeveComp_Click(object sender, RoutedEventArgs e)
        {
            // Same pattern, for sleeve compensators.
            NotDrawModel();
            NodeOperate.DisableNodeHitTest(tabControl);
            PipeOperate.EnablePipeHitTest(tabControl);
            tabControl.Cursor = Cursors.Arrow;
            operaterMode = OperateMode.InsertSleeveComp;
            CanvasTabHelper.SetPipesOperateMode(tabControl, operaterMode);
            Label label = CanvasTabHelper.GetSelectedTabLabel(tabControl);
            label.Visibility = Visibility.Visible;
            if (label != null)
            {
                label.Content = CommandMessage.ChangeSleeveCompModelMsg;
            }
        }

        /// <summary>
        /// Choosing a style in the combo box starts house placement with that style. Grid snapping
        /// is forced off and the background reset to plain black or white, because house placement
        /// uses unsnapped points.
        /// </summary>
        private void HeatTakeOver_Selected(object sender, SelectionChangedEventArgs e)
        {
            NotDrawModel();
            NodeOperate.DisableNodeHitTest(tabControl);
            PipeOperate.DisablePipeHitTest(tabControl);
            Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            // The selected item is cast to ComboBoxItem, and its Content text becomes the hookup
            // style.
            houseTakeOverStyle = ((ComboBoxItem)ComboBox_HouseTakeOver.SelectedItem).Content.ToString();
            if (tabControl != null)
            {
                tabControl.Cursor = Cursors.Arrow;
                operaterMode = OperateMode.InsertHouse;
                //--当插入热用户时将坐标吸附功能关闭  设置背景为黑色
                Label label = CanvasTabHelper.GetSelectedTabLabel(tabControl);
                label.Visibility = Visibility.Visible;
                // Sets both the checkbox and the static flag, so the readout and the click handler
                // stop snapping at once.
                StickToGrid.IsChecked = false;
                isStickToGrid = false;
                if (isWhiteBackground == false)
                {
                    canvas.Background = new SolidColorBrush(System.Windows.Media.Colors.Black);
                }
                else
                {
                    canvas.Background = new SolidColorBrush(System.Windows.Media.Colors.White);
                }
                //--
                if (label != null)
                {
                    label.Content = ComBoxStrMessage.ChangeHouseSucessMsg;
                }
            }
        }
        /// <summary>
        /// Same as choosing from the combo box, but reads the style from the combo box Text, so
        /// clicking the button reuses the shown choice.
        /// </summary>
        private void HeatTakeOver_Click(object sender, RoutedEventArgs e)
        {
            NotDrawModel();
            Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            //--当插入热用户时将坐标吸附功能关闭  设置背景为黑色
            StickToGrid.IsChecked = false;
            isStickToGrid = false;
            if (isWhiteBackground == false)
            {
                canvas.Background = new SolidColorBrush(System.Windows.Media.Colors.Black);
            }
            else
            {
                canvas.Background = new SolidColorBrush(System.Windows.Media.Colors.White);
            }
            //--

            NodeOperate.DisableNodeHitTest(tabControl);
            PipeOperate.DisablePipeHitTest(tabControl);
            houseTakeOverStyle = ComboBox_HouseTakeOver.Text;
            if (tabControl != null)
            {
                tabControl.Cursor = Cursors.Arrow;
                operaterMode = OperateMode.InsertHouse;
                Label label = CanvasTabHelper.GetSelectedTabLabel(tabControl);
                label.Visibility = Visibility.Visible;
                if (label != null)
                {
                    label.Content = ComBoxStrMessage.ChangeHouseSucessMsg;
                }
            }
        }
        /// <summary>
        /// Each UserHeat handler differs only in its fixed style string. Unlike the combo box
        /// paths, they leave grid snapping and the background unchanged.
        /// </summary>
        private void UserHeat1_Click(object sender, RoutedEventArgs e)
        {
            NotDrawModel();
            NodeOperate.DisableNodeHitTest(tabControl);
            PipeOperate.DisablePipeHitTest(tabControl);
            // The style is a fixed message string, and TryPlaceHouse receives it unchanged on the
            // next click.
            houseTakeOverStyle = CommandMessage.ChangeUserHeat1SucessMsg;
            if (tabControl != null)
            {
                tabControl.Cursor = Cursors.Arrow;
                operaterMode = OperateMode.InsertHouse;
                Label label = CanvasTabHelper.GetSelectedTabLabel(tabControl);
                label.Visibility = Visibility.Visible;
                if (label != null)
                {
                    label.Content = ComBoxStrMessage.ChangeHouseSucessMsg;
                }
            }
        }
        private void UserHeat2_Click(object sender, RoutedEventArgs e)
        {
            NotDrawModel();
            NodeOperate.DisableNodeHitTest(tabControl);
            PipeOperate.DisablePipeHitTest(tabControl);
            // Second fixed style; everything else matches UserHeat1_Click.
            houseTakeOverStyle = CommandMessage.ChangeUserHeat2SucessMsg;
            if (tabControl != null)
            {
                tabControl.Cursor = Cursors.Arrow;
                operaterMode = OperateMode.InsertHouse;
                Label label = CanvasTabHelper.GetSelectedTabLabel(tabControl);
                label.Visibility = Visibility.Visible;
                if (label != null)
                {
                    label.Content = ComBoxStrMessage.ChangeHouseSucessMsg;
                }
            }
        }
        private void UserHeat3_Click(object sender, RoutedEventArgs e)
        {
            NotDrawModel();
            NodeOperate.DisableNodeHitTest(tabControl);
            PipeOperate.DisablePipeHitTest(tabControl);
            // Third fixed style; everything else matches UserHeat1_Click.
            houseTakeOverStyle = CommandMessage.ChangeUserHeat3SucessMsg;
            if (tabControl != null)
            {
                tabControl.Cursor = Cursors.Arrow;
                operaterMode = OperateMode.InsertHouse;
                Label label = CanvasTabHelper.GetSelectedTabLabel(tabControl);
                label.Visibility = Visibility.Visible;
                if (label != null)
                {
                    label.Content = ComBoxStrMessage.ChangeHouseSucessMsg;
                }
            }
        }
        private void UserHeat4_Click(object sender, RoutedEventArgs e)
        {
            NotDrawModel();
            NodeOperate.DisableNodeHitTest(tabControl);
            PipeOperate.DisablePipeHitTest(tabControl);
            // Fourth fixed style; everything else matches UserHeat1_Click.
            houseTakeOverStyle = CommandMessage.ChangeUserHeat4SucessMsg;
            if (tabControl != null)
            {
                tabControl.Cursor = Cursors.Arrow;
                operaterMode = OperateMode.InsertHouse;
                Label label = CanvasTabHelper.GetSelectedTabLabel(tabControl);
                label.Visibility = Visibility.Visible;
                if (label != null)
                {
                    label.Content = ComBoxStrMessage.ChangeHouseSucessMsg;
                }
            }
        }
        private void UserHeat5_Click(object sender, RoutedEventArgs e)
        {
            NotDrawModel();
            NodeOperate.DisableNodeHitTest(tabControl);
            PipeOperate.DisablePipeHitTest(tabControl);
            // Fifth fixed style; everything else matches UserHeat1_Click.
            houseTakeOverStyle = CommandMessage.ChangeUserHeat5SucessMsg;
            if (tabControl != null)
            {
                tabControl.Cursor = Cursors.Arrow;
                operaterMode = OperateMode.InsertHouse;
                Label label = CanvasTabHelper.GetSelectedTabLabel(tabControl);
                label.Visibility = Visibility.Visible;
                if (label != null)
                {
                    label.Content = ComBoxStrMessage.ChangeHouseSucessMsg;
                }
            }
        }
        private void UserHeat6_Click(object sender, RoutedEventArgs e)
        {
            NotDrawModel();
            NodeOperate.DisableNodeHitTest(tabControl);
            PipeOperate.DisablePipeHitTest(tabControl);
            // Sixth fixed style; everything else matches UserHeat1_Click.
            houseTakeOverStyle = CommandMessage.ChangeUserHeat6SucessMsg;
            if (tabControl != null)
            {
                tabControl.Cursor = Cursors.Arrow;
                operaterMode = OperateMode.InsertHouse;
                Label label = CanvasTabHelper.GetSelectedTabLabel(tabControl);
                label.Visibility = Visibility.Visible;
                if (label != null)
                {
                    label.Content = ComBoxStrMessage.ChangeHouseSucessMsg;
                }
            }
        }
        private void UserHeat7_Click(object sender, RoutedEventArgs e)
        {
            NotDrawModel();
            NodeOperate.DisableNodeHitTest(tabControl);
            PipeOperate.DisablePipeHitTest(tabControl);
            // Seventh fixed style; everything else matches UserHeat1_Click.
            houseTakeOverStyle = CommandMessage.ChangeUserHeat7SucessMsg;
            if (tabControl != null)
            {
                tabControl.Cursor = Cursors.Arrow;
                operaterMode = OperateMode.InsertHouse;
                Label label = CanvasTabHelper.GetSelectedTabLabel(tabControl);
                label.Visibility = Visibility.Visible;
                if (label != null)
                {
                    label.Content = ComBoxStrMessage.ChangeHouseSucessMsg;
                }
            }
        }
        private void UserHeat8_Click(object sender, RoutedEventArgs e)
        {
            NotDrawModel();
            NodeOperate.DisableNodeHitTest(tabControl);
            PipeOperate.DisablePipeHitTest(tabControl);
            // Eighth fixed style; everything else matches UserHeat1_Click.
            houseTakeOverStyle = CommandMessage.ChangeUserHeat8SucessMsg;
            if (tabControl != null)
            {
                tabControl.Cursor = Cursors.Arrow;
                operaterMode = OperateMode.InsertHouse;
                Label label = CanvasTabHelper.GetSelectedTabLabel(tabControl);
                label.Visibility = Visibility.Visible;
                if (label != null)
                {
                    label.Content = ComBoxStrMessage.ChangeHouseSucessMsg;
                }
            }
        }

        /// <summary>
        /// 暂态方法，切换选择模式
        /// </summary>
        private void OnOffSelect_Click(object sender, RoutedEventArgs e)
        {
            // The first click makes nodes, pipes and houses ignore clicks and lets every kind of
            // fitting take them, so only fittings can be focused. The second click swaps both sets
            // back.
            if (boolSelect == false)
            {
                NotDrawModel();
                NodeOperate.DisableNodeHitTest(tabControl);
                PipeOperate.DisablePipeHitTest(tabControl);

                HouseLayout.DisableHouseHitTest(tabControl);
                DiffPressureValveOperate.EnableValveHitTest(tabControl);
                FlowControlValveOperate.EnableValveHitTest(tabControl);
                BalanceValveManager.EnableValveHitTest(tabControl);
                HeatMeterDragHelper.EnableHeatMeterHitTest(tabControl);
                StrainerDragController.EnableStrainerHitTest(tabControl);
                BellowsCompLayout.EnableBellowsHitTest(tabControl);
                SleeveDragHandler.EnableSleeveHitTest(tabControl);
                // Set after NotDrawModel, so the mode reads Select while fitting selection is on.
                operaterMode = OperateMode.Select;
                Label label = CanvasTabHelper.GetSelectedTabLabel(tabControl);
                label.Visibility = Visibility.Visible;
                if (label != null)
                {
                    label.Content = CommandMessage.ChangOperateModeMsg;
                }
                boolSelect = true;
            }
            else
            {
                // Leaving selection also runs NotDrawModel, so operaterMode ends as None rather
                // than Select.
                NotDrawModel();
                NodeOperate.EnableNodeHitTest(tabControl);
                PipeOperate.EnablePipeHitTest(tabControl);

                HouseLayout.EnableHouseHitTest(tabControl);
                DiffPressureValveOperate.DisableValveHitTest(tabControl);
                FlowControlValveOperate.DisableValveHitTest(tabControl);
                BalanceValveManager.DisableValveHitTest(tabControl);
                HeatMeterDragHelper.DisableHeatMeterHitTest(tabControl);
                StrainerDragController.DisableStrainerHitTest(tabControl);
                BellowsCompLayout.DisableBellowsHitTest(tabControl);
                SleeveDragHandler.DisableSleeveHitTest(tabControl);
                boolSelect = false;
            }
        }

        /// <summary>
        /// 暂态方法，删除管路或者结点
        /// </summary>
        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            // Only Yes deletes; No, Cancel and closing the box do nothing. Each helper then runs
            // in turn, fittings first, then pipes, then nodes and houses.
            MessageBoxResult result =
                    MessageBox.Show(CommandMessage.AffirmDeleteMsg, CommandMessage.NoticeMsg, MessageBoxButton.YesNoCancel, MessageBoxImage.Asterisk);
            if (result == MessageBoxResult.Yes)
            {
                //删除管路，查找到聚焦的压差控制阀，然后连接前后管路的起始结点和终止结点
                DiffPressureValveOperate.FindFocusDiffPressureValveToDelete(tabControl);
                //删除管路，查找到聚焦的流量调节阀，然后连接前后管路的起始结点和终止结点
                FlowControlValveOperate.FindFocusFlowControlValve(tabControl);
                //删除聚焦的平衡阀
                BalanceValveManager.RemoveFocusedValve(tabControl);
                //删除聚焦的热量表
                HeatMeterDragHelper.RemoveFocusedHeatMeter(tabControl);
                //删除聚焦的Y形过滤器
                StrainerDragController.DeleteFocusedStrainer(tabControl);
                //删除聚焦的波纹补偿器
                BellowsCompLayout.DeleteFocusedBellowsComp(tabControl);
                //删除聚焦的套管补偿器
                SleeveDragHandler.DeleteSleeveCompByIsFocused(tabControl);
                //删除管路
                PipeOperate.FindFocusPipeToDelete(tabControl);
                //删除结点
                NodeOperate.FindFocusNodeForDelete(tabControl);
                //删除热用户
                HouseLayout.RemoveFocusedHouse(tabControl);
            }

        }

        /// <summary>
        /// 暂态方法，页面充满模式
        /// </summary>
        private void ZoomFit_Click(object sender, RoutedEventArgs e)
        {
            // Fits the whole drawing of the active tab into the view.
            CanvasTabHelper.ZoomFit(tabControl);
        }

        /// <summary>
        /// 新建文件
        /// 如已有文件，请保存文件后再重建
        /// </summary>
        private void newFile_Click(object sender, RoutedEventArgs e)
        {


            /*************************************************以下是先保存再新建的过程********************************************/
            if (tabControl.Items.Count > 0)
            {
                // With a tab open, Yes saves through a save dialog and goes on only if the dialog
                // is confirmed, No discards the model, and Cancel changes nothing. With no tab,
                // the new-project window opens directly.
                MessageBoxResult result =
                    MessageBox.Show(CommandMessage.SaveBeforeNewMsg, CommandMessage.NoticeMsg, MessageBoxButton.YesNoCancel, MessageBoxImage.Asterisk);
                if (result == MessageBoxResult.Yes)
                {
                    string filepath;
                    if (currentFilePath != null)
                    {
                        filepath = currentFilePath;
                    }
                    else
                    {
                        string initfilepath = "d:\\";
                        filepath = initfilepath + projectName + ".51";
                    }
                    /*********************弹出保存管网模型框，选择将要保存的路径*********************/
                    System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
                    saveFileDialog.InitialDirectory = "d:\\";
                    saveFileDialog.Filter = CommandMessage.SaveOrOpenWindowFilter + "(*.51)|*.51"; //设置文件类型
                    saveFileDialog.RestoreDirectory = true;
                    saveFileDialog.AddExtension = true; //如果用户没有指定后缀名，自动添加后缀名
                    saveFileDialog.ValidateNames = true;//文件保存对话框中将检查当前文件名中是否有无效字符. 此属性的默认值为 true
                    saveFileDialog.CheckPathExists = true; //指定如果用户输入了不存在的路径 则返回true
                    saveFileDialog.FileName = projectName;
                    saveFileDialog.OverwritePrompt = true;
                    /*******************************************************************/
                    if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        /******************以下是记录上一次保存的文件路径，为下一次显示保存框提供初始路径**************/
                        string filepath1 = saveFileDialog.FileName.ToString();
                        // Keeps the folder part of the chosen name; for example, a\b\c.51 gives
                        // a\b. The save dialog always returns a full path, so a backslash is
                        // present.
                        lastSaveDirectory = filepath1.Substring(0, filepath1.LastIndexOf('\\'));
                        /****************************************************************************************/
                        filepath = saveFileDialog.FileName;
                        /*******************以下是保存管路模型之后新建管网模型的过程*****************/
                        SaveModelFile(filepath);
                        // Saves to the chosen path and then adds it to the recent list and the
                        // title.
                        SetSavedFileTitle(filepath);
                        /***************************************************************************/
                        saveDataSet.Clear();
                        // The new-project window receives the tab control and the current
                        // background and grid flags. Its callback fills the project parameters.
                        NewProject_Window nw = new NewProject_Window(tabControl, isWhiteBackground, isStickToGrid);
                        nw.NetworkSetParameterWindowPassValues += SetBaseModelValues;
                        // Only the first tab is removed. The code therefore assumes at most one
                        // model tab is open.
                        tabControl.Items.Remove(tabControl.Items[0]);
                        nw.ShowDialog();
                    }
                }
                else if (result == MessageBoxResult.No)
                {
                    //不保存
                    NewProject_Window nw = new NewProject_Window(tabControl, isWhiteBackground, isStickToGrid);
                    nw.NetworkSetParameterWindowPassValues += SetBaseModelValues;
                    tabControl.Items.Remove(tabControl.Items[0]);
                    nw.ShowDialog();
                }
            }
            else
            {
                NewProject_Window nw = new NewProject_Window(tabControl, isWhiteBackground, isStickToGrid);
                nw.NetworkSetParameterWindowPassValues += SetBaseModelValues;
                nw.ShowDialog();
            }
            /************************************************************************************************/
            if (tabControl != null)
            {
                // tabControl was already dereferenced above, so it is non-null and this branch
                // always runs, enabling the full toolbar even when the user cancelled.
                ToolBar_Open();
                StickToGrid.IsChecked = true;
                return;
            }
            CanSaveEnableFlase();

        }

        /// <summary>
        /// 使能工具栏和菜单栏中的文件、构建、计算等功能
        /// </summary>
        private void CanSaveEnableTrue()
        {

            // Enables every editing command in both the toolbar and the menu. PDF and JPG export
            // stay off; only a successful calculation turns them on.
            Save.IsEnabled = true;
            Saveas.IsEnabled = true;
            SetValves.IsEnabled = true;
            SetParameters.IsEnabled = true;
            BulidModelFromDWG.IsEnabled = true;
            Calculate.IsEnabled = true;
            ZoomIn.IsEnabled = true;
            ZoomOut.IsEnabled = true;
            Mouse_Pointer.IsEnabled = true;
            ZoomFit.IsEnabled = true;
            SizeAll.IsEnabled = true;
            NodeMove.IsEnabled = true;
            InsertNode.IsEnabled = true;
            InsertSupplyPipe.IsEnabled = true;
            InsertReturnPipe.IsEnabled = true;
            InsertDiffPressureValve.IsEnabled = true;
            InsertBalanceValve.IsEnabled = true;
            InsertY_Strainer.IsEnabled = true;
            InsertBellowsComp.IsEnabled = true;
            InsertSleeveComp.IsEnabled = true;
            ComboBox_HouseTakeOver.IsEnabled = true;
            InsertHouse.IsEnabled = true;
            OnOffSelect.IsEnabled = true;
            Delete.IsEnabled = true;
            Red_Blue.IsEnabled = true;
            ArrowChange.IsEnabled = true;
            AutoAddDiffPressureValve.IsEnabled = true;
            AutoAddDiffPressureCtrlLine.IsEnabled = true;
            AutoAddBalanceValve.IsEnabled = true;
            AutoAddY_Strainer.IsEnabled = true;
            // Export stays disabled even here, so a freshly opened or created model must be
            // calculated before export.
            PutOutPDF.IsEnabled = false;
            PutOutJPG.IsEnabled = false;

            MenuSave.IsEnabled = true;
            MenuSaveas.IsEnabled = true;
            MenuSetValves.IsEnabled = true;
            MenuSetParameter.IsEnabled = true;
            MenuBuildModelFromDWG.IsEnabled = true;
            MenuCalculate.IsEnabled = true;
            MenuZoomIn.IsEnabled = true;
            MenuZoomOut.IsEnabled = true;
            MenuZoomFit.IsEnabled = true;
            MenuSizeAll.IsEnabled = true;
            MenuNodeMove.IsEnabled = true;
            MenuInsertNode.IsEnabled = true;
            MenuInsertSupplyPipe.IsEnabled = true;
            MenuInsertReturnPipe.IsEnabled = true;
            MenuInsertDiffPressureValve.IsEnabled = true;
            MenuInsertBalanceValve.IsEnabled = true;
            MenuInsertY_Strainer.IsEnabled = true;
            MenuxInsertBellowsComp.IsEnabled = true;
            MenuInsertSleeveComp.IsEnabled = true;
            MenuInsertHouse.IsEnabled = true;
            MenuDelete.IsEnabled = true;
            MenuRed_Blue.IsEnabled = true;
            MenuArrowChange.IsEnabled = true;
            MenuAutoAddDiffPressureValve.IsEnabled = true;
            MenuAutoAddDiffPressureCtrlLine.IsEnabled = true;
            MenuAutoAddBalanceValve.IsEnabled = true;
            MenuAutoAddY_Strainer.IsEnabled = true;
            MenuPutOutPDF.IsEnabled = false;
            MenuPutOutJPG.IsEnabled = false;

        }
        /// <summary>
        /// 禁用工具栏和菜单栏中的文件、构建、计算等功能
        /// </summary>
        private void CanSaveEnableFlase()
        {
            // Disables the same commands as CanSaveEnableTrue. The JPG buttons are not in this
            // list; callers handle PutOutJPG themselves.
            Save.IsEnabled = false;
            Saveas.IsEnabled = false;
            SetValves.IsEnabled = false;
            SetParameters.IsEnabled = false;
            BulidModelFromDWG.IsEnabled = false;
            Calculate.IsEnabled = false;
            ZoomIn.IsEnabled = false;
            ZoomOut.IsEnabled = false;
            Mouse_Pointer.IsEnabled = false;
            ZoomFit.IsEnabled = false;
            SizeAll.IsEnabled = false;
            NodeMove.IsEnabled = false;
            InsertNode.IsEnabled = false;
            InsertSupplyPipe.IsEnabled = false;
            InsertReturnPipe.IsEnabled = false;
            InsertDiffPressureValve.IsEnabled = false;
            InsertBalanceValve.IsEnabled = false;
            InsertY_Strainer.IsEnabled = false;
            InsertBellowsComp.IsEnabled = false;
            InsertSleeveComp.IsEnabled = false;
            ComboBox_HouseTakeOver.IsEnabled = false;
            InsertHouse.IsEnabled = false;
            OnOffSelect.IsEnabled = false;
            Delete.IsEnabled = false;
            Red_Blue.IsEnabled = false;
            ArrowChange.IsEnabled = false;
            AutoAddDiffPressureValve.IsEnabled = false;
            AutoAddDiffPressureCtrlLine.IsEnabled = false;
            AutoAddBalanceValve.IsEnabled = false;
            AutoAddY_Strainer.IsEnabled = false;
            PutOutPDF.IsEnabled = false;

            MenuSave.IsEnabled = false;
            MenuSaveas.IsEnabled = false;
            MenuSetValves.IsEnabled = false;
            MenuSetParameter.IsEnabled = false;
            MenuBuildModelFromDWG.IsEnabled = false;
            MenuCalculate.IsEnabled = false;
            MenuZoomIn.IsEnabled = false;
            MenuZoomOut.IsEnabled = false;
            MenuZoomFit.IsEnabled = false;
            MenuSizeAll.IsEnabled = false;
            MenuNodeMove.IsEnabled = false;
            MenuInsertNode.IsEnabled = false;
            MenuInsertSupplyPipe.IsEnabled = false;
            MenuInsertReturnPipe.IsEnabled = false;
            MenuInsertDiffPressureValve.IsEnabled = false;
            MenuInsertBalanceValve.IsEnabled = false;
            MenuInsertY_Strainer.IsEnabled = false;
            MenuxInsertBellowsComp.IsEnabled = false;
            MenuInsertSleeveComp.IsEnabled = false;
            MenuInsertHouse.IsEnabled = false;
            MenuDelete.IsEnabled = false;
            MenuRed_Blue.IsEnabled = false;
            MenuArrowChange.IsEnabled = false;
            MenuAutoAddDiffPressureValve.IsEnabled = false;
            MenuAutoAddDiffPressureCtrlLine.IsEnabled = false;
            MenuAutoAddBalanceValve.IsEnabled = false;
            MenuAutoAddY_Strainer.IsEnabled = false;
            MenuPutOutPDF.IsEnabled = false;

        }

        /// <summary>
        /// 回调函数，设置基本参数和标尺参数
        /// </summary>
        private void SetBaseModelValues(string strPN, double dSPT, double dRPT, string strPS, int iPSI, double dPR, double smallESFHL, double largeESFHL, double dMSFHL, double dAMSNFUCV, double dMD, double dMV)
        {
            // Callback from NewProject_Window. It copies the twelve project parameters in the
            // order the window passes them, and, unlike SetSetParameterValues, it neither changes
            // existing pipes nor the tab header.
            projectName = strPN;                           //暂态的工程名，可以手动自定义和修改
            supplyWaterTemp = dSPT;                         //供水温度
            returnWaterTemp = dRPT;                         //回水温度
            pipeStyle = strPS;                              //初始默认的管道样式
            pipeStyleIndex = iPSI;                          //初始默认的管道样式序号
            pipeRoughtness = dPR;                           //初始默认的管道粗糙度
            smallEconomicSpecificFrictionalHeadLoss = smallESFHL;     //预测计算时的默认的经济比摩阻
            largeEconomicSpecificFrictionalHeadLoss = largeESFHL;     //预测计算时的默认的经济比摩阻
            maxSpecificFrictionalHeadLoss = dMSFHL;         //预测计算时的默认的最大比摩阻
            allowMaxCoeNotBalance = dAMSNFUCV;             //平衡计算时绝对值不平衡率允许最大值
            mediumDensity = dMD;                        //计算时介质的密度，默认为该值：1000kg/m^3
            mediumViscosity = dMV;                      //计算时介质的粘度，默认为该值：动力粘度为1.308x10-3kg/(m*s)，运动粘度为1.308x10-6m^2/s
        }

        /// <summary>
        /// 暂态方法，设置阀门的初始型号
        /// </summary>
        private void SetValveInitialProductModel_Click(object sender, RoutedEventArgs e)
        {
            // The window receives the current defaults through its constructor and properties.
            // Nothing here changes unless its ValveSetPassValues callback fires.
            ValveSetWindow valveSetWindow = new ValveSetWindow(InitBalanceValveSelectedIndex, InitBalanceValveName,
                InitDiffPressureValveSelectedIndex, InitDiffPressureValveName,
                balanceValveScale, balanceValveDiameterFactor, minDesignBalanceValveFlowFactor, diffPressureValveNormalFactor, diffPressureValveFlowMarginFactor, diffPressureValveSafetyFactor, diffPressureValveSetPointFactor);
            valveSetWindow.FlowControlValveStyleIndex = InitFlowControlValveSelectedIndex;
            valveSetWindow.FlowControlValveName = InitFlowControlValveName;
            valveSetWindow.FlowControlValveMaxFlowReductionFactor = lineMinSpeedFactor;
            valveSetWindow.FlowControlValveMinWorkPressAmplificationFactor = lineMaxSpeedFactor;
            // Subscribed before ShowDialog, so the callback can update this window's fields before
            // the dialog returns.
            valveSetWindow.ValveSetPassValues += ValveSetWindowClosedEventHandler;
            valveSetWindow.ShowDialog();
        }

        /// <summary>
        /// 暂态方法，阀门设计窗口关闭时的回调函数，传递设置数据保存更改
        /// </summary>
        private void ValveSetWindowClosedEventHandler(int intInitBalanceValve, string strInitBalanceValve,
            int intInitDiffPressureValve, string strInitDiffPressureValve,
            int intInitFlowControlValve, string strInitFlowControlValve,
            double scale, double d, double mDMBFV, double mNQV, double FMD, double sCQV, double nSRVSP, double dLMSRI, double dLASRI, bool isApllyExistingBalanceValve, bool isApplyExistingDiffPressureValve)
        {
            // Stores all returned defaults first, then optionally pushes them onto balance and
            // differential pressure valves already on the canvas. Flow control valves get no such
            // push.
            InitBalanceValveSelectedIndex = intInitBalanceValve;
            InitBalanceValveName = strInitBalanceValve;
            InitDiffPressureValveSelectedIndex = intInitDiffPressureValve;
            InitDiffPressureValveName = strInitDiffPressureValve;
            InitFlowControlValveSelectedIndex = intInitFlowControlValve;
            InitFlowControlValveName = strInitFlowControlValve;
            balanceValveScale = scale;
            balanceValveDiameterFactor = d;
            minDesignBalanceValveFlowFactor = mDMBFV;
            diffPressureValveNormalFactor = mNQV;
            diffPressureValveFlowMarginFactor = FMD;
            diffPressureValveSafetyFactor = sCQV;
            diffPressureValveSetPointFactor = nSRVSP;
            lineMinSpeedFactor = dLMSRI;
            lineMaxSpeedFactor = dLASRI;
            isApplyExistingBalanceValve = isApllyExistingBalanceValve;
            // The this qualifier is needed because the parameter has the same name as the field.
            this.isApplyExistingDiffPressureValve = isApplyExistingDiffPressureValve;
            if (isApplyExistingBalanceValve == true)
            {
                BalanceValveManager.ApplyValveSettings(tabControl, InitBalanceValveSelectedIndex, InitBalanceValveName, balanceValveScale, balanceValveDiameterFactor, minDesignBalanceValveFlowFactor);
            }
            if (this.isApplyExistingDiffPressureValve == true)
            {
                DiffPressureValveOperate.ChangeAllDiffPressureValveParameter(tabControl, InitDiffPressureValveSelectedIndex, InitDiffPressureValveName, diffPressureValveNormalFactor, diffPressureValveFlowMarginFactor, diffPressureValveSafetyFactor, diffPressureValveSetPointFactor);
            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        private void Save_Click(object sender, RoutedEventArgs e)
        {
            // Saves without a dialog, to currentFilePath or, when none is set, to a .51 file named
            // after projectName at a fixed drive root.
            string filepath;
            if (currentFilePath != null)
            {
                filepath = currentFilePath;
            }
            else
            {
                string initfilepath = "d:\\";
                filepath = initfilepath + projectName + ".51";
            }
            // The title and recent list are updated only after the save call returns without
            // throwing.
            SaveModelFile(filepath);
            SetSavedFileTitle(filepath);
        }

        /// <summary>
        /// 打开
        /// 如已有文件，可先保存当前文件后再打开
        /// </summary>
        private void Open_Click(object sender, RoutedEventArgs e)
        {
            // Stays empty unless a file is chosen in one of the open dialogs. The check further
            // down uses this to skip the title and toolbar update.
            string filepath = "";
            if (tabControl.Items.Count > 0)
            {
                MessageBoxResult result =
                    MessageBox.Show(CommandMessage.SaveBeforeNewMsg, CommandMessage.NoticeMsg, MessageBoxButton.YesNoCancel, MessageBoxImage.Exclamation);
                if (result == MessageBoxResult.Yes)
                {
                    // With Yes, the model is saved before the open dialog is shown, so the save
                    // happens even if the open is then cancelled.
                    System.Windows.MessageBox.Show(currentFilePath);
                    string savePath;
                    if (currentFilePath != null)
                    {
                        System.Windows.MessageBox.Show(CommandMessage.SaveOnCurrentFileMsg);
                        savePath = currentFilePath;
                    }
                    else
                    {
                        string initfilepath = "d:\\";
                        savePath = initfilepath + projectName + ".51";
                    }
                    SaveModelFile(savePath);
                    SetSavedFileTitle(savePath);
                    System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
                    openFileDialog.InitialDirectory = "d:\\";
                    openFileDialog.Filter = CommandMessage.SaveOrOpenWindowFilter + "(*.51)|*.51";
                    openFileDialog.RestoreDirectory = true;
                    if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        // The old tab is removed only after a file is chosen, so cancelling the
                        // open dialog keeps the current model on screen.
                        tabControl.Items.Remove(tabControl.Items[0]);
                        currentFilePath = openFileDialog.FileName;
                        filepath = openFileDialog.FileName.ToString();
                        OpenModelFile(filepath, currentFilePath);
                    }
                }
                else if (result == MessageBoxResult.No)
                {
                    System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
                    openFileDialog.InitialDirectory = "d:\\";
                    openFileDialog.Filter = CommandMessage.SaveOrOpenWindowFilter + "(*.51)|*.51";
                    if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        tabControl.Items.Remove(tabControl.Items[0]);
                        currentFilePath = openFileDialog.FileName;
                        filepath = openFileDialog.FileName.ToString();
                        OpenModelFile(filepath, currentFilePath);
                    }
                }
            }
            else
            {
                // With no tab open, there is nothing to save or remove, so the dialog opens at
                // once.
                System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
                openFileDialog.InitialDirectory = "d:\\";
                openFileDialog.Filter = CommandMessage.SaveOrOpenWindowFilter + "(*.51)|*.51";
                if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    currentFilePath = openFileDialog.FileName;
                    filepath = openFileDialog.FileName.ToString();
                    OpenModelFile(filepath, currentFilePath);
                }
            }
            // No file chosen (Cancel in either box): title, recent file list and menus stay as they were.
            if (filepath.Length == 0)
            {
                return;
            }
            if (tabControl != null)
            {
                // Reached only when a file was chosen. It updates the recent list and title, turns
                // snapping on and enables the toolbar.
                SetOpenedFileTitle(filepath);
                StickToGrid.IsChecked = true;
                ToolBar_Open();
                return;
            }
            CanSaveEnableFlase();
        }

        /// <summary>
        /// 保存为......
        /// </summary>
        private void Saveas_Click(object sender, RoutedEventArgs e)
        {
            string filepath;
            if (currentFilePath != null)
            {
                filepath = currentFilePath;
            }
            else
            {
                string initfilepath = "d:\\";
                filepath = initfilepath + projectName + ".51";
            }
            /*********************弹出保存管网模型框，选择将要保存的路径********************/
            System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            // Save As records the new folder, writes the file and updates the title, but leaves
            // currentFilePath unchanged. A later plain Save therefore goes to the earlier file or
            // the default path.
            saveFileDialog.InitialDirectory = "d:\\";
            saveFileDialog.Filter = CommandMessage.SaveOrOpenWindowFilter + "(*.51)|*.51"; //设置文件类型
            saveFileDialog.RestoreDirectory = true;
            saveFileDialog.AddExtension = true; //如果用户没有指定后缀名，自动添加后缀名
            saveFileDialog.ValidateNames = true;//文件保存对话框中将检查当前文件名中是否有无效字符. 此属性的默认值为 true
            saveFileDialog.CheckPathExists = true; //指定如果用户输入了不存在的路径 则返回true
            saveFileDialog.FileName = projectName;
            saveFileDialog.OverwritePrompt = true;
            /******************************************************************/
            if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                /******************以下是记录上一次保存的文件路径，为下一次显示保存框提供初始路径**************/
                string filepath1 = saveFileDialog.FileName.ToString();
                lastSaveDirectory = filepath1.Substring(0, filepath1.LastIndexOf('\\'));
                /****************************************************************************************/
                filepath = saveFileDialog.FileName;
                SaveModelFile(filepath);
                SetSavedFileTitle(filepath);
            }
        }

        /// <summary>
        /// 暂态方法，保存管网模型文件,传入文件地址参数
        /// </summary>
        private void SaveModelFile(string strSelect)
        {
            /*******************************保存基本参数开始****************************/
            saveDataSet.Clear();
            // Rebuilds saveDataSet from scratch for the active tab: project parameters, view
            // position and size, valve factors, then one table per element type. The last call
            // serializes it to the path.
            ForSaveDataSetOperate.FillBaseParameterTable(saveDataSet, thisVersion, projectName, supplyWaterTemp, returnWaterTemp, pipeStyle, pipeStyleIndex, pipeRoughtness, smallEconomicSpecificFrictionalHeadLoss,
                largeEconomicSpecificFrictionalHeadLoss, maxSpecificFrictionalHeadLoss, allowMaxCoeNotBalance,
                mediumDensity, mediumViscosity);
            // The content control's canvas position and size are saved with the model.
            ContentControl contentControl = CanvasTabHelper.GetSelectedTabContentControl(tabControl);
            //保存标尺参数
            ForSaveDataSetOperate.FillCanvasParameterTable(saveDataSet, Canvas.GetLeft(contentControl), Canvas.GetTop(contentControl), contentControl.Width, contentControl.Height);
            /*******************************保存基本参数结束****************************/

            /*******************************保存阀门设备参数开始****************************/
            ForSaveDataSetOperate.FillValveParameterTable(saveDataSet, balanceValveScale, balanceValveDiameterFactor, minDesignBalanceValveFlowFactor, diffPressureValveNormalFactor, diffPressureValveFlowMarginFactor, diffPressureValveSafetyFactor, diffPressureValveSetPointFactor, lineMinSpeedFactor, lineMaxSpeedFactor);
            /*******************************保存阀门设备参数结束****************************/

            /*******************************保存结点参数****************************/
            NodeOperate.FillSaveNodeTable(tabControl, saveDataSet);

            /*******************************保存管路参数****************************/
            PipeOperate.FillSavePipeTable(tabControl, saveDataSet);

            /*******************************保存热用户参数****************************/
            HouseLayout.SaveHouses(tabControl, saveDataSet);

            /*******************************保存平衡阀各个参数****************************/
            BalanceValveManager.SaveValves(tabControl, saveDataSet);

            /*******************************保存压差控制阀各个参数****************************/
            DiffPressureValveOperate.FillSaveDiffPressureValveTable(tabControl, saveDataSet);

            /*******************************保存调节阀各个参数****************************/
            FlowControlValveOperate.FillSaveFlowControlValveTable(tabControl, saveDataSet);

            /*******************************保存Y形过滤器各个参数****************************/
            StrainerDragController.SaveStrainers(tabControl, saveDataSet);

            /*******************************保存波纹补偿器各个参数****************************/
            BellowsCompLayout.SaveBellowsComps(tabControl, saveDataSet);

            /*******************************保存套管补偿器各个参数****************************/
            SleeveDragHandler.SaveSleevesToDataSet(tabControl, saveDataSet);

            // Nothing above writes to disk. If any fill step throws, this line is not reached and
            // the file on disk is unchanged.
            InitDataSetOperate.DataSetSerializerCompression(saveDataSet, strSelect);
        }

        /// <summary>
        /// 打开
        /// </summary>
        /// <param name="strSelect">打开的文件路径，用于记录保存路径</param>
        /// <param name="strFile">读取的模型文件</param>
        private bool OpenModelFile(string strSelect, string strFile)
        {
            // Returns false without touching the canvas when the file cannot be deserialized.
            // Otherwise it adds a tab, restores the parameters, builds every element and returns
            // true.
            bool tempBoolean = false;
            // A null result is the only failure this method checks for.
            SaveDataSet openDataSet = InitDataSetOperate.DataSetDeserializeDecopmpress(strFile);
            if (openDataSet == null)
            {
                return false;
            }
            // Adds a new tab for the loaded model. Callers remove the old tab before calling.
            CanvasTabHelper.AddLabel(tabControl, openDataSet);
            //提取保存的基本参数
            ForOpenBaseParameterOperate.OpenBuildBaseParameter(openDataSet, ref thisVersion, ref projectName, ref supplyWaterTemp, ref returnWaterTemp, ref pipeStyle,
              ref pipeStyleIndex, ref pipeRoughtness, ref smallEconomicSpecificFrictionalHeadLoss, ref largeEconomicSpecificFrictionalHeadLoss,
              ref maxSpecificFrictionalHeadLoss, ref allowMaxCoeNotBalance, ref mediumDensity, ref mediumViscosity);
            //提取保存的阀门设备参数
            ForOpenBaseParameterOperate.OpenBuildValveParameter(openDataSet, ref balanceValveScale, ref balanceValveDiameterFactor, ref minDesignBalanceValveFlowFactor, ref diffPressureValveNormalFactor, ref diffPressureValveFlowMarginFactor, ref diffPressureValveSafetyFactor, ref diffPressureValveSetPointFactor, ref lineMinSpeedFactor, ref lineMaxSpeedFactor);

            //---------------遍历数据集单元格构建管网模型开始
            NodeOperate.BuildNodeFromSaveDataSet(tabControl, openDataSet);
            // Elements are built in a fixed order: nodes, pipes, balance, differential pressure
            // and flow control valves, strainers, both compensator kinds, and houses last.
            PipeOperate.BuildPipeFromSaveDataSet(tabControl, openDataSet);
            BalanceValveManager.LoadValves(tabControl, openDataSet);
            DiffPressureValveOperate.BuildDiffPressureValveBySaveDataSet(tabControl, openDataSet);
            FlowControlValveOperate.BuildFlowControlValveBySaveDataSet(tabControl, openDataSet);
            StrainerDragController.LoadStrainers(tabControl, openDataSet);
            BellowsCompLayout.LoadBellowsComps(tabControl, openDataSet);
            SleeveDragHandler.CreateSleeveCompByInfo(tabControl, openDataSet);
            HouseLayout.LoadHouses(tabControl, openDataSet);
            //---------------遍历数据集单元格构建管网模型结束                     

            lastSaveDirectory = strSelect.Substring(0, strSelect.LastIndexOf('\\'));
            // The folder is taken from the path: everything before the last backslash.
            tempBoolean = true;
            // The version read from the file is replaced by the running version, so saving this
            // model again writes 1.31.
            thisVersion = 1.31;          //打开模型文件应填充，预留以后文件格式改动后接口
            return tempBoolean;
        }

        /// <summary>
        /// 暂态方法，更改选定的管道颜色
        /// </summary>
        private void Red_Blue_Click(object sender, RoutedEventArgs e)
        {
            // Acts only on the pipe the helper finds focused.
            PipeOperate.FindFocusPipeToChangeColor(tabControl);
        }

        /// <summary>
        /// 暂态方法，改变选定管路的方向
        /// </summary>
        private void ArrowChange_Click(object sender, RoutedEventArgs e)
        {
            // Reverses a pipe by snapshotting it and its fittings into saveDataSet, removing it,
            // and rebuilding everything from the snapshot. Pipes whose end nodes have an enter or
            // exit house count of 1 are left alone.
            Canvas middleCanvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            Pipe pipe = PipeOperate.FindFocusPipe(tabControl);
            ClsLib.Node forenode = NodeOperate.FindNode(middleCanvas, pipe.ForeNodeNumber);
            ClsLib.Node backnode = NodeOperate.FindNode(middleCanvas, pipe.BackNodeNumber);
            // Every house count on both end nodes must differ from 1, so house connection pipes
            // never change direction.
            if ((pipe.PipeNumber != null) && (forenode.ExitHouseNumber != 1) && (forenode.EnterHouseNumber != 1)
                && (backnode.ExitHouseNumber != 1) && (backnode.EnterHouseNumber != 1))
            {
                PipeNumberShow pipeNumberShow = PipeOperate.FindPipeNumberShow(middleCanvas, pipe);
                // saveDataSet is reused as scratch space and holds only this pipe afterwards. The
                // next save clears it before use.
                saveDataSet.Clear();
                ForSaveDataSetOperate.FillPipeTable(saveDataSet, pipe, pipeNumberShow);
                //首先保存原有设备的参数
                if (pipe.HasBalanceValve)
                {
                    BalanceValve balanceValve = BalanceValveManager.FindBalanceValve(pipe);
                    ForSaveDataSetOperate.FillBalanceValveTable(saveDataSet, balanceValve);
                }
                if (pipe.HasDiffPressureValve == true)
                {
                    DiffPressureValve diffPressureValve = DiffPressureValveOperate.GetDiffPressureValveByPipe(pipe);
                    ForSaveDataSetOperate.FillDiffPressureValveTable(saveDataSet, diffPressureValve);
                }
                // Compensators and strainers are canvas children, not pipe members, so they are
                // found by matching their FatherPipeNumber to this pipe's number.
                if (pipe.BellowsCompNumber > 0)
                {
                    BellowsComp bellowsComp;
                    foreach (Object item in middleCanvas.Children)
                    {
                        if (item.GetType() == typeof(ClsLib.BellowsComp) && (item as ClsLib.BellowsComp).FatherPipeNumber == pipe.PipeNumber)
                        {
                            bellowsComp = item as ClsLib.BellowsComp;
                            ForSaveDataSetOperate.FillBellowsCompTable(saveDataSet, bellowsComp);
                        }
                    }
                }
                if (pipe.SleeveCompNumber > 0)
                {
                    SleeveComp sleeveComp;
                    foreach (Object item in middleCanvas.Children)
                    {
                        if (item.GetType() == typeof(ClsLib.SleeveComp) && (item as ClsLib.SleeveComp).FatherPipeNumber == pipe.PipeNumber)
                        {
                            sleeveComp = item as ClsLib.SleeveComp;
                            ForSaveDataSetOperate.FillSleeveCompTable(saveDataSet, sleeveComp);
                        }
                    }
                }
                if (pipe.Y_StrainerNumber > 0)
                {
                    Y_Strainer y_Strainer;
                    foreach (Object item in middleCanvas.Children)
                    {
                        if (item.GetType() == typeof(ClsLib.Y_Strainer) && (item as ClsLib.Y_Strainer).FatherPipeNumber == pipe.PipeNumber)
                        {
                            y_Strainer = item as ClsLib.Y_Strainer;
                            ForSaveDataSetOperate.FillY_StrainerTable(saveDataSet, y_Strainer);
                        }
                    }
                }
                if (pipe.HasFlowControlValve)
                {
                    FlowControlValve flowControlValve = FlowControlValveOperate.GetFlowControlValveByPipe(pipe);
                    ForSaveDataSetOperate.FillFlowControlValveTable(saveDataSet, flowControlValve);
                }
                //建立管路时注意出入口关系
                forenode.EnterNumber += 1;
                // Both end nodes' enter and exit counters rise by one before the old pipe is
                // removed.
                forenode.EnterPipeNumber += 1;
                backnode.ExitNumber += 1;
                backnode.ExitPipeNumber += 1;

                // The old pipe is removed before the rebuild, so the snapshot is the only copy of
                // its data.
                PipeOperate.ReMovePipe(pipe);
                // Rebuilds the pipe with its direction reversed, using the one pipe row in the
                // snapshot.
                PipeOperate.BuildPipeFromSaveDataSetChangeArrow(tabControl, saveDataSet);
                // The fitting loaders read the same snapshot, so each fitting is recreated on the
                // rebuilt pipe.
                BalanceValveManager.LoadValves(tabControl, saveDataSet);
                DiffPressureValveOperate.BuildDiffPressureValveBySaveDataSet(tabControl, saveDataSet);
                FlowControlValveOperate.BuildFlowControlValveBySaveDataSet(tabControl, saveDataSet);
                StrainerDragController.LoadStrainers(tabControl, saveDataSet);
                BellowsCompLayout.LoadBellowsComps(tabControl, saveDataSet);
                SleeveDragHandler.CreateSleeveCompByInfo(tabControl, saveDataSet);
            }
        }

        /// <summary>
        /// 自动添加压差控制阀
        /// </summary>
        private void AutoAddDiffPressureValve_Click(object sender, RoutedEventArgs e)
        {
            // Collects every pipe whose fore node has EnterHouseNumber 1 before adding anything.
            // Adding valves while still looping over the canvas children would change the
            // collection during the foreach.
            List<Pipe> listPipeForDiffPressureValve = new List<Pipe>();
            Canvas middleCanvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            foreach (Object item in middleCanvas.Children)
            {
                if (item.GetType() == typeof(ClsLib.Pipe))
                {
                    Pipe pipe = item as ClsLib.Pipe;
                    ClsLib.Node tempNode = NodeOperate.FindNode(middleCanvas, pipe.ForeNodeNumber);
                    if (tempNode.EnterHouseNumber == 1)
                    {
                        listPipeForDiffPressureValve.Add(pipe);
                    }
                }
            }

            for (int i = 0; i < listPipeForDiffPressureValve.Count; i++)
            {
                if (listPipeForDiffPressureValve[i].HasDiffPressureValve == false)
                {
                    Point diffPressureValvePoint;
                    // Long pipes get the valve 1.8 valve widths before their end. Short pipes get
                    // it at two thirds of their width, because dividing by 3/2 multiplies by 2/3;
                    // for example, width 90 gives x 60.
                    if ((listPipeForDiffPressureValve[i].ActualWidth >= 2 * DiffPressureValveOperate.diffPressureValveWidth + 3 * StrainerDragController.StrainerWidth))
                    {
                        // The Y value is half the default pipe height, which centres the valve on
                        // the pipe.
                        diffPressureValvePoint = new Point(listPipeForDiffPressureValve[i].ActualWidth - DiffPressureValveOperate.diffPressureValveWidth * 1.8, PipeOperate.initPipeHeight / 2);
                    }
                    else
                    {
                        diffPressureValvePoint = new Point(listPipeForDiffPressureValve[i].ActualWidth / (3.0 / 2), PipeOperate.initPipeHeight / 2);
                    }
                    DiffPressureValveOperate.AddDiffPressureValve(listPipeForDiffPressureValve[i], diffPressureValvePoint);
                }
            }


        }
        /// <summary>
        /// 自动添加压差控制阀控制线
        /// </summary>
        private void AutoAddDiffPressureCtrlLine_Click(object sender, RoutedEventArgs e)
        {
            // Builds two parallel lists, each valve with the pipe ending at its house's fore node,
            // so index i of one list belongs to index i of the other.
            List<DiffPressureValve> listDiffPressureValve = new List<DiffPressureValve>();
            List<ClsLib.Pipe> listPipeForDiffPressureValveCtrlLine = new List<ClsLib.Pipe>();
            Canvas middleCanvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            foreach (Object item in middleCanvas.Children)
            {
                if (item.GetType() == typeof(DiffPressureValve))
                {
                    DiffPressureValve tempDiffPressureValve = item as DiffPressureValve;
                    Pipe pipe = PipeOperate.FindFatherPipeOfDiffPressureValve(middleCanvas, tempDiffPressureValve);
                    ClsLib.Node tempNode = NodeOperate.FindNode(middleCanvas, pipe.ForeNodeNumber);
                    if (tempNode.EnterHouseNumber == 1)
                    {
                        listDiffPressureValve.Add(tempDiffPressureValve);
                        // The valve's pipe starts at the house's back node. The control line goes
                        // to the pipe whose back node is the house's fore node.
                        House tempHouse = HouseLayout.FindHouseByBackNode(tabControl, tempNode.NodeNumber);
                        ClsLib.Pipe HouseForePipe = PipeOperate.GetPipeByHisBackNodeNumber(middleCanvas, tempHouse.ForeNodeNumber);
                        listPipeForDiffPressureValveCtrlLine.Add(HouseForePipe);
                    }
                }
            }
            for (int i = 0; i < listDiffPressureValve.Count; i++)
            {
                // Valves that already have a pressure pipe are skipped, so running the command
                // twice adds no duplicate lines.
                if (listDiffPressureValve[i].HasGetPressurePipe == false)
                {
                    ControlLineOperate.AutoAddControlLine(listDiffPressureValve[i], listPipeForDiffPressureValveCtrlLine[i]);
                }
            }
        }

        /// <summary>
        /// 暂态方法，自动添加平衡阀
        /// </summary>
        private void AutoAddBalanceValve_Click(object sender, RoutedEventArgs e)
        {
            // Collects pipes whose back node has ExitHouseNumber 1, then adds a balance valve to
            // each that has none.
            List<ClsLib.Pipe> listPipeForBalanceValve = new List<ClsLib.Pipe>();
            Canvas middleCanvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            foreach (Object item in middleCanvas.Children)
            {
                if (item.GetType() == typeof(ClsLib.Pipe))
                {
                    Pipe pipe = item as ClsLib.Pipe;
                    ClsLib.Node tempNode = NodeOperate.FindNode(middleCanvas, pipe.BackNodeNumber);
                    if (tempNode.ExitHouseNumber == 1)
                    {
                        listPipeForBalanceValve.Add(pipe);
                    }
                }
            }

            for (int i = 0; i < listPipeForBalanceValve.Count; i++)
            {
                if (listPipeForBalanceValve[i].HasBalanceValve == false)
                {
                    Point balanceValvePoint;
                    // Long pipes place the valve 1.8 valve widths before the end. Short pipes use
                    // three quarters of the width; for example, width 80 gives x 60.
                    if ((listPipeForBalanceValve[i].ActualWidth >= (2 * BalanceValveManager.ValveWidth) + 5 * StrainerDragController.StrainerWidth))
                    {
                        balanceValvePoint = new Point(listPipeForBalanceValve[i].ActualWidth - BalanceValveManager.ValveWidth * 1.8, PipeOperate.initPipeHeight / 2);
                    }
                    else
                    {
                        balanceValvePoint = new Point(listPipeForBalanceValve[i].ActualWidth - listPipeForBalanceValve[i].ActualWidth / 4.0, PipeOperate.initPipeHeight / 2);
                    }
                    BalanceValveManager.AddBalanceValve(listPipeForBalanceValve[i], balanceValvePoint);
                }
            }
        }

        /// <summary>
        /// 暂态方法，自动添加Y过滤器
        /// </summary>
        private void AutoAddY_Strainer_Click(object sender, RoutedEventArgs e)
        {
            // Splits pipes into two groups: those whose fore node has EnterHouseNumber 1, and
            // those whose back node has ExitHouseNumber 1. A pipe meeting both tests goes only
            // into the first group because of the else-if.
            List<ClsLib.Pipe> listHeatPipeForY_Strainer = new List<ClsLib.Pipe>();
            List<ClsLib.Pipe> listHouseForeForDiffPressureValveCtrlLine = new List<ClsLib.Pipe>();
            Canvas middleCanvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            foreach (Object item in middleCanvas.Children)
            {
                if (item.GetType() == typeof(ClsLib.Pipe))
                {
                    Pipe pipe = item as ClsLib.Pipe;
                    ClsLib.Node tempForeNode = NodeOperate.FindNode(middleCanvas, pipe.ForeNodeNumber);
                    ClsLib.Node tempBackNode = NodeOperate.FindNode(middleCanvas, pipe.BackNodeNumber);
                    if (tempForeNode.EnterHouseNumber == 1)
                    {
                        listHouseForeForDiffPressureValveCtrlLine.Add(pipe);
                    }
                    else if (tempBackNode.ExitHouseNumber == 1)
                    {
                        listHeatPipeForY_Strainer.Add(pipe);
                    }
                }
            }

            for (int i = 0; i < listHeatPipeForY_Strainer.Count; i++)
            {
                // Every listed pipe gets a gate valve count of 2, whether or not strainers are
                // added below.
                listHeatPipeForY_Strainer[i].IntGateValveNumber = 2;
                // Tops each pipe up to two strainers: none gets two, one gets one, and two or more
                // are left alone.
                if (listHeatPipeForY_Strainer[i].Y_StrainerNumber == 0)
                {
                    Point tempPoint, tempPoint2;
                    if (listHeatPipeForY_Strainer[i].ActualWidth >= BalanceValveManager.ValveWidth * 2 + 5 * StrainerDragController.StrainerWidth)
                    {
                        // On long pipes both strainers sit before the space left for two valves at
                        // the end, at 1.5 and 3.5 strainer widths beyond it. Short pipes use half
                        // and a quarter of the width; for example, width 100 gives 50 and 25.
                        tempPoint = new Point(listHeatPipeForY_Strainer[i].ActualWidth - (BalanceValveManager.ValveWidth * 2 + 1.5 * StrainerDragController.StrainerWidth), PipeOperate.initPipeHeight / 2);
                        tempPoint2 = new Point(listHeatPipeForY_Strainer[i].ActualWidth - (BalanceValveManager.ValveWidth * 2 + 3.5 * StrainerDragController.StrainerWidth), PipeOperate.initPipeHeight / 2);
                    }
                    else
                    {
                        tempPoint = new Point(listHeatPipeForY_Strainer[i].ActualWidth / 2, PipeOperate.initPipeHeight / 2);
                        tempPoint2 = new Point(listHeatPipeForY_Strainer[i].ActualWidth / 4.0, PipeOperate.initPipeHeight / 2);
                    }
                    StrainerDragController.AutoAddY_Strainer(listHeatPipeForY_Strainer[i], tempPoint);
                    StrainerDragController.AutoAddY_Strainer(listHeatPipeForY_Strainer[i], tempPoint2);
                }
                else if (listHeatPipeForY_Strainer[i].Y_StrainerNumber == 1)
                {
                    Point tempPoint;
                    if (listHeatPipeForY_Strainer[i].ActualWidth >= BalanceValveManager.ValveWidth * 2 + 5 * StrainerDragController.StrainerWidth)
                    {
                        // The single added strainer takes the position further from the end: 3.5
                        // widths past the valve space, or a quarter of the width.
                        tempPoint = new Point(listHeatPipeForY_Strainer[i].ActualWidth - (BalanceValveManager.ValveWidth * 2 + 3.5 * StrainerDragController.StrainerWidth), PipeOperate.initPipeHeight / 2);
                    }
                    else
                    {
                        tempPoint = new Point(listHeatPipeForY_Strainer[i].ActualWidth / 4.0, PipeOperate.initPipeHeight / 2);
                    }
                    StrainerDragController.AutoAddY_Strainer(listHeatPipeForY_Strainer[i], tempPoint);
                }
            }
            for (int i = 0; i < listHouseForeForDiffPressureValveCtrlLine.Count; i++)
            {
                listHouseForeForDiffPressureValveCtrlLine[i].IntGateValveNumber = 2;
                // Pipes on the house entry side get only one strainer, and only when they have
                // none.
                if (listHouseForeForDiffPressureValveCtrlLine[i].Y_StrainerNumber == 0)
                {
                    Point tempPoint;
                    if (listHouseForeForDiffPressureValveCtrlLine[i].ActualWidth >= DiffPressureValveOperate.diffPressureValveWidth * 2 + 3 * StrainerDragController.StrainerWidth)
                    {
                        // Long pipes measure from the start, past two differential pressure valve
                        // widths plus 1.5 strainer widths. Short pipes use a third of the width.
                        tempPoint = new Point(DiffPressureValveOperate.diffPressureValveWidth * 2 + 1.5 * StrainerDragController.StrainerWidth, PipeOperate.initPipeHeight / 2);
                    }
                    else
                    {
                        tempPoint = new Point(listHouseForeForDiffPressureValveCtrlLine[i].ActualWidth / 3.0, PipeOperate.initPipeHeight / 2);
                    }
                    StrainerDragController.AutoAddY_Strainer(listHouseForeForDiffPressureValveCtrlLine[i], tempPoint);
                }
            }
        }

        /// <summary>
        /// 暂态方法，设置参数窗口
        /// </summary>
        private void SetParameter_Click(object sender, RoutedEventArgs e)
        {
            // The current values go in through the constructor; density and viscosity are not
            // passed in but come back through the callback.
            SetParamertsWindow spw = new SetParamertsWindow(projectName, supplyWaterTemp, returnWaterTemp, pipeStyleIndex, pipeRoughtness, smallEconomicSpecificFrictionalHeadLoss, largeEconomicSpecificFrictionalHeadLoss, maxSpecificFrictionalHeadLoss, allowMaxCoeNotBalance);
            spw.SetParametersWindowPassValues += SetSetParameterValues;
            spw.ShowDialog();
        }

        /// <summary>
        /// 设置参数窗口关闭之后返回参数给主窗口
        /// </summary>
        private void SetSetParameterValues(string strPN, double dSPT, double dRPT, string strPS, int iPSI, double dPR, double smallESFHL, double largeESFHL, double dMSFHL, double dAMSNFUCV, double dMD, double dMV, bool isApplyExists)
        {
            projectName = strPN;                           //暂态的工程名，可以手动自定义和修改
            supplyWaterTemp = dSPT;                         //供水温度
            returnWaterTemp = dRPT;                         //回水温度
            pipeStyle = strPS;                              //初始默认的管道样式
            pipeStyleIndex = iPSI;                          //初始默认的管道样式序号
            pipeRoughtness = dPR;                           //初始默认的管道粗糙度
            smallEconomicSpecificFrictionalHeadLoss = smallESFHL;     //预测计算时的默认的经济比摩阻
            largeEconomicSpecificFrictionalHeadLoss = largeESFHL;     //预测计算时的默认的经济比摩阻
            maxSpecificFrictionalHeadLoss = dMSFHL;         //预测计算时的默认的最大比摩阻
            allowMaxCoeNotBalance = dAMSNFUCV;             //平衡计算时绝对值不平衡率允许最大值
            mediumDensity = dMD;                        //计算时介质的密度，默认为该值：1000kg/m^3
            mediumViscosity = dMV;                      //计算时介质的粘度，默认为该值：动力粘度为1.308x10-3kg/(m*s)，运动粘度为1.308x10-6m^2/s
            // When true, the new pipe style, index and roughness are written onto every existing
            // pipe.
            isApplyExistingPipe = isApplyExists;
            if (isApplyExistingPipe == true)
            {
                PipeOperate.ChangePipeParameters(tabControl, pipeStyle, pipeStyleIndex, pipeRoughtness);
            }
            // The tab header follows the project name, so a rename shows at once.
            TabItem currentItem = CanvasTabHelper.GetSelectedTab(tabControl);
            currentItem.Header = projectName;
        }

        /// <summary>
        /// 暂态方法，保存文件后退出
        /// </summary>
        private void ToolBar_Exit_Click(object sender, RoutedEventArgs e)
        {
            // Yes saves first, No exits without saving, and Cancel or closing the box stays open.
            // The save steps repeat SaveModelFile's sequence inline but update neither the title
            // nor the recent list.
            if (tabControl.Items.Count > 0)
            {
                MessageBoxResult result =
                    MessageBox.Show(CommandMessage.SaveBeforeNewMsg, CommandMessage.NoticeMsg, MessageBoxButton.YesNoCancel, MessageBoxImage.Asterisk);
                if (result == MessageBoxResult.Cancel)
                {
                    return;
                }
                if (result == MessageBoxResult.Yes)
                {
                    System.Windows.MessageBox.Show(currentFilePath);
                    string filepath;
                    if (currentFilePath != null)
                    {
                        filepath = currentFilePath;
                    }
                    else
                    {
                        // Without a current file, the path is CommandMessage.ExitSaveFilePath
                        // followed by projectName and .51.
                        string initfilepath = CommandMessage.ExitSaveFilePath;
                        filepath = initfilepath + projectName + ".51";
                    }

                    // Cleared for the same reason as in SaveModelFile: the buffer may still hold
                    // an earlier save or an arrow-change snapshot.
                    saveDataSet.Clear();

                    //--添加保存基本参数--//
                    ForSaveDataSetOperate.FillBaseParameterTable(saveDataSet, thisVersion, projectName, supplyWaterTemp, returnWaterTemp, pipeStyle, pipeStyleIndex, pipeRoughtness, smallEconomicSpecificFrictionalHeadLoss,
                        largeEconomicSpecificFrictionalHeadLoss, maxSpecificFrictionalHeadLoss, allowMaxCoeNotBalance,
                        mediumDensity, mediumViscosity);
                    ContentControl contentControl = CanvasTabHelper.GetSelectedTabContentControl(tabControl);
                    //保存标尺参数
                    ForSaveDataSetOperate.FillCanvasParameterTable(saveDataSet, Canvas.GetLeft(contentControl), Canvas.GetTop(contentControl), contentControl.Width, contentControl.Height);

                    //--添加保存阀门设备参数--//
                    ForSaveDataSetOperate.FillValveParameterTable(saveDataSet, balanceValveScale, balanceValveDiameterFactor, minDesignBalanceValveFlowFactor, diffPressureValveNormalFactor, diffPressureValveFlowMarginFactor, diffPressureValveSafetyFactor, diffPressureValveSetPointFactor, lineMinSpeedFactor, lineMaxSpeedFactor);

                    //--添加保存结点参数--//
                    NodeOperate.FillSaveNodeTable(tabControl, saveDataSet);

                    //--添加保存管路参数--//
                    PipeOperate.FillSavePipeTable(tabControl, saveDataSet);

                    //--添加保存热用户参数--//
                    HouseLayout.SaveHouses(tabControl, saveDataSet);

                    //--添加保存平衡阀各个参数--//
                    BalanceValveManager.SaveValves(tabControl, saveDataSet);

                    //--添加保存压差控制阀各个参数--//
                    DiffPressureValveOperate.FillSaveDiffPressureValveTable(tabControl, saveDataSet);


                    //--添加保存流量控制阀各个参数--//
                    FlowControlValveOperate.FillSaveFlowControlValveTable(tabControl, saveDataSet);

                    //--添加保存Y形过滤器各个参数--//
                    StrainerDragController.SaveStrainers(tabControl, saveDataSet);

                    //--添加保存波纹补偿器各个参数--//
                    BellowsCompLayout.SaveBellowsComps(tabControl, saveDataSet);

                    //--添加保存套管补偿器各个参数--//
                    SleeveDragHandler.SaveSleevesToDataSet(tabControl, saveDataSet);
                    InitDataSetOperate.DataSetSerializerCompression(saveDataSet, filepath);

                }
            }
            // Yes and No close the window; Cancel, or closing the box, returned above.
            Close();
        }

        /// <summary>
        /// 暂态方法，打开网址
        /// </summary>
        private void InternetExplorer_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Process.Start with a link string opens it with the shell's default handler.
                // Failures are shown rather than thrown.
                System.Diagnostics.Process.Start(CommandMessage.HomePage);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// DWG文件转化为仿真模型
        /// </summary>
        private void BulidModelFromDWG_Click(object sender, RoutedEventArgs e)
        {
            // Importing a DWG replaces the model, so the license is checked first.
            isNetWork = InternetNetwork();
            if (isNetWork == false)
            {
                return;
            }
            // Starts true, so an empty canvas skips the prompt and goes straight to the import
            // dialog.
            bool SelectNo = true;
            //判断当前客户区内是否正在绘制模型，在绘制模型时点击导入管网模型文件，则会弹出该弹出框
            Canvas middleCanvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            {
                // If the canvas already has elements, the model is either saved and replaced or
                // just replaced. Cancel in the box, or cancelling the save dialog, sets SelectNo to
                // false, which skips the import.
                if (middleCanvas.Children.Count > 0)
                {
                    // Yes saves through a dialog and starts a new project, No starts one without
                    // saving, and Cancel skips the import.
                    MessageBoxResult result =
                        System.Windows.MessageBox.Show(CommandMessage.SelectWhetherToKeepTheCurrentNetWorkModelMsg, CommandMessage.NoticeMsg, MessageBoxButton.YesNoCancel, MessageBoxImage.Asterisk);
                    if (result == System.Windows.MessageBoxResult.Yes)
                    {
                        string filepath;
                        if (currentFilePath != null)
                        {
                            filepath = currentFilePath;
                        }
                        else
                        {
                            string initfilepath = "d:\\";
                            filepath = initfilepath + projectName + ".51";
                        }

                        /*********************弹出保存管网模型框，选择将要保存的路径***************************/
                        System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
                        saveFileDialog.InitialDirectory = "d:\\";
                        saveFileDialog.Filter = CommandMessage.SaveOrOpenWindowFilter + "(*.51)|*.51"; //设置文件类型
                        saveFileDialog.RestoreDirectory = true;
                        saveFileDialog.AddExtension = true; //如果用户没有指定后缀名，自动添加后缀名
                        saveFileDialog.ValidateNames = true;//文件保存对话框中将检查当前文件名中是否有无效字符. 此属性的默认值为 true
                        saveFileDialog.CheckPathExists = true; //指定如果用户输入了不存在的路径 则返回true
                        saveFileDialog.FileName = projectName;
                        saveFileDialog.OverwritePrompt = true;
                        /***********************************************************************************/
                        if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            /******************以下是记录上一次保存的文件路径，为下一次显示保存框提供初始路径*************/
                            string filepath1 = saveFileDialog.FileName.ToString();
                            lastSaveDirectory = filepath1.Substring(0, filepath1.LastIndexOf('\\'));
                            /***********************************************************************************/
                            filepath = saveFileDialog.FileName;
                            SaveModelFile(filepath);
                            SetSavedFileTitle(filepath);
                            // As in newFile_Click, the old tab is removed and a new project is set
                            // up before the DWG segments are drawn into it.
                            NewProject_Window nw = new NewProject_Window(tabControl, isWhiteBackground, isStickToGrid);
                            nw.NetworkSetParameterWindowPassValues += SetBaseModelValues;
                            tabControl.Items.Remove(tabControl.Items[0]);
                            nw.IsEnabled = true;
                            nw.ShowDialog();
                            SelectNo = true;
                        }
                        else
                        {
                            // Cancelling the save dialog also cancels the import, so the current
                            // model is neither saved nor replaced.
                            SelectNo = false;

                        }
                    }
                    else if (result == System.Windows.MessageBoxResult.No)
                    {
                        NewProject_Window nw = new NewProject_Window(tabControl, isWhiteBackground, isStickToGrid);
                        nw.NetworkSetParameterWindowPassValues += SetBaseModelValues;
                        tabControl.Items.Remove(tabControl.Items[0]);
                        nw.IsEnabled = true;
                        nw.ShowDialog();
                        SelectNo = true;
                    }
                    else
                    {
                        SelectNo = false;
                    }
                }
            }
            if (SelectNo == true)
            {
                // Set to null so that if the DWG dialog closes without its callback, the null
                // check below skips the build.
                supplyLineTwoPointList = null;
                returnLineTwoPointList = null;
                try
                {
                    ReadAutoCAD.Form1 form11 = new ReadAutoCAD.Form1();
                    // This window's native handle is wrapped and passed as the WinForms dialog's
                    // owner, so the dialog is modal to this window.
                    System.Windows.Interop.WindowInteropHelper helper = new System.Windows.Interop.WindowInteropHelper(this);
                    form11.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
                    form11.ReadAutoCADWindowPassValues += PassDwgInfoValues;
                    form11.Enabled = true;
                    form11.ShowDialog(new WindowRapper(helper.Handle));
                }
                catch (System.Exception ex)
                {
                    System.Windows.MessageBox.Show(ex.Message);
                }
                // Imported pipes are drawn at DWG coordinates, so grid snapping is turned off and
                // the background reset to plain black or white.
                StickToGrid.IsChecked = false;
                isStickToGrid = false;
                if (isWhiteBackground == false)
                {
                    middleCanvas.Background = new SolidColorBrush(System.Windows.Media.Colors.Black);
                }
                else
                {
                    middleCanvas.Background = new SolidColorBrush(System.Windows.Media.Colors.White);
                }
                #region 计算读取的两条管路线长，按照查找算法自动形成固定的布局
                //将读取的线段格式转变为两点都为double类型的格式
                if (supplyLineTwoPointList != null &&
                    returnLineTwoPointList != null)
                {
                    // The float points from the dialog are widened to double, the type the build
                    // methods use.
                    startDoublePoint.X = startPoint.X;
                    startDoublePoint.Y = startPoint.Y;
                    endDoublePoint.X = endPoint.X;
                    endDoublePoint.Y = endPoint.Y;
                    supplyLineTwoDoublePointList = ConvertToDoublePointList(supplyLineTwoPointList);
                    returnLineTwoDoublePointList = ConvertToDoublePointList(returnLineTwoPointList);
                    try
                    {
                        this.Cursor = System.Windows.Input.Cursors.Wait;
                        // Supply pipes grow from the start point and return pipes from the end
                        // point, and the view is then fitted to the result.
                        BuildSupplyPipesFromDwg(supplyLineTwoDoublePointList, startDoublePoint);
                        BuildReturnPipesFromDwg(returnLineTwoDoublePointList, endDoublePoint);
                        CanvasTabHelper.ZoomFit(tabControl);
                        this.Cursor = System.Windows.Input.Cursors.Arrow;
                    }
                    catch (System.Exception ex)
                    {
                        System.Windows.MessageBox.Show(ex.Message);
                    }

                }
                #endregion
            }
        }
        /// <summary>
        ///  //将读取的线段格式转变为两点都为double类型的格式
        /// </summary>
        private List<BuildModeOperate.LineTwoDoublePoint> ConvertToDoublePointList(List<LineTwoPoint> linetwoPointList)
        {
            // Widens each float endpoint to double and keeps the segment order. The input list is
            // left unchanged.
            var linetwoDoublePointList = new List<BuildModeOperate.LineTwoDoublePoint>();
            BuildModeOperate.LineTwoDoublePoint tempLineTwoDoublePoint;
            foreach (var item in linetwoPointList)
            {
                tempLineTwoDoublePoint = new BuildModeOperate.LineTwoDoublePoint();
                tempLineTwoDoublePoint.Point1.X = item.Point1.X;
                tempLineTwoDoublePoint.Point1.Y = item.Point1.Y;
                tempLineTwoDoublePoint.Point2.X = item.Point2.X;
                tempLineTwoDoublePoint.Point2.Y = item.Point2.Y;
                linetwoDoublePointList.Add(tempLineTwoDoublePoint);
            }
            return linetwoDoublePointList;
        }
        /// <summary>
        /// 通过查找算法，按照从供水起点开始建立管路的从前往后的顺序，自动对对应的管路线段的数据集赋值，从而形成固定的管路格局。
        /// </summary>
        private void BuildSupplyPipesFromDwg(List<BuildModeOperate.LineTwoDoublePoint> linetwoDoublePointList, Point startPoint)
        {
            //加入供水主管路初始起始结点到接收结点的集合List<Point> listStartToEndPoint
            List<Point> listStartToEndPoint = new List<Point>();
            // The set of reached points starts with the supply start. Each pass draws the first
            // remaining segment that touches the set, adds its other end, removes it and starts
            // over. Segments not connected to the start are never drawn.
            listStartToEndPoint.Add(startPoint);
            //定义一个中间bool变量，以便于在循环查找管路条数是判断是否已完成数据的搜索
            bool flag = true;
            //查找循环，当循环标志为真时，查找到相应的管路的数据集
            while (flag == true && linetwoDoublePointList.Count > 0)
            {
                // Reset each pass; it turns true only when a segment is drawn, so a pass with no
                // match ends the loop.
                flag = false;
                //按照从首管路开始查找前后管网结点，并建立管路的首尾关系
                double tempDistanceValue, tempDistanceValue1;
                foreach (BuildModeOperate.LineTwoDoublePoint item in linetwoDoublePointList)
                {
                    // Point equality is an exact double comparison, so segment ends must match to
                    // the last digit to connect.
                    if (listStartToEndPoint.Contains(item.Point1))
                    {
                        listStartToEndPoint.Add(item.Point2);
                        // Length in drawing units divided by 1000; for example, ends (0,0) and
                        // (3000,4000) give 5000 / 1000 = 5.
                        tempDistanceValue = Math.Sqrt((item.Point2.X - item.Point1.X) * (item.Point2.X - item.Point1.X) + (item.Point2.Y - item.Point1.Y) * (item.Point2.Y - item.Point1.Y)) / 1000.0;
                        //得到绘制的管路线段相对坐标点和进行缩放的管路长度，然后绘制出一段管路
                        BuildModeOperate.PipeOperate.DrawingPipeByDwg(tabControl, item.Point1, item.Point2, true, tempDistanceValue, pipeStyleIndex, pipeStyle, InitBalanceValveSelectedIndex, InitBalanceValveName,
                                                                     InitDiffPressureValveSelectedIndex, InitDiffPressureValveName,
                                                                     InitFlowControlValveSelectedIndex, InitFlowControlValveName, pipeRoughtness, balanceValveScale, balanceValveDiameterFactor, minDesignBalanceValveFlowFactor, diffPressureValveNormalFactor, diffPressureValveFlowMarginFactor, diffPressureValveSafetyFactor,
                                                                     lineMinSpeedFactor, lineMaxSpeedFactor);
                        //对已搜索过的线段集合清除
                        linetwoDoublePointList.Remove(item);
                        //找到一条管路后，设置循环标志为真
                        flag = true;
                        // The segment was just removed from the list being enumerated. Breaking at
                        // once avoids continuing the foreach, and the while loop starts a fresh
                        // enumeration.
                        break;
                    }
                    // Reached only when Point1 did not match. The segment is then drawn from
                    // Point2, the reached end, toward Point1, so supply pipes always point away
                    // from the start.
                    if (listStartToEndPoint.Contains(item.Point2))
                    {
                        listStartToEndPoint.Add(item.Point1);
                        // Same length rule as above, with the ends in the other order.
                        tempDistanceValue1 = Math.Sqrt((item.Point2.X - item.Point1.X) * (item.Point2.X - item.Point1.X) + (item.Point2.Y - item.Point1.Y) * (item.Point2.Y - item.Point1.Y)) / 1000.0;
                        //得到绘制的管路线段相对坐标点和进行缩放的管路长度，然后绘制出一段管路
                        BuildModeOperate.PipeOperate.DrawingPipeByDwg(tabControl, item.Point2, item.Point1, true, tempDistanceValue1, pipeStyleIndex, pipeStyle, InitBalanceValveSelectedIndex, InitBalanceValveName,
                                                                    InitDiffPressureValveSelectedIndex, InitDiffPressureValveName,
                                                                    InitFlowControlValveSelectedIndex, InitFlowControlValveName, pipeRoughtness, balanceValveScale, balanceValveDiameterFactor, minDesignBalanceValveFlowFactor, diffPressureValveNormalFactor, diffPressureValveFlowMarginFactor, diffPressureValveSafetyFactor,
                                                                    lineMinSpeedFactor, lineMaxSpeedFactor);
                        //对已搜索过的线段集合清除
                        linetwoDoublePointList.Remove(item);
                        //找到一条管路后，设置循环标志为真
                        flag = true;
                        // Same break-after-remove rule as the first branch.
                        break;
                    }
                }

            }
        }

        /// <summary>
        /// 通过查找算法，按照从回水终点开始建立管路的从后往前的顺序，自动对对应的管路线段的数据集赋值，从而形成固定的管路格局。
        /// </summary>
        private void BuildReturnPipesFromDwg(List<BuildModeOperate.LineTwoDoublePoint> linetwoDoublePointList, Point endPoint)
        {
            //加入回水主管路初始结点到终止结点的集合List<Point> listEndToStartPoint
            List<Point> listEndToStartPoint = new List<Point>();
            // Mirrors the supply build from the return end point, but each segment is drawn from
            // the new end toward the reached one and passed false instead of true.
            listEndToStartPoint.Add(endPoint);
            //定义一个中间bool变量，以便于在循环查找管路条数是判断是否已完成数据的搜索
            bool flag = true;
            //查找循环，当循环标志为真时，查找到相应的管路的数据集
            while (flag == true && linetwoDoublePointList.Count > 0)
            {
                flag = false;
                //按照从末管路开始查找前后管网结点，并建立管路的首尾关系
                double tempDistanceValue, tempDistanceValue1;
                foreach (BuildModeOperate.LineTwoDoublePoint item in linetwoDoublePointList)
                {
                    // Point1 is already reached, so the pipe runs from Point2 to Point1, flowing
                    // toward the end point.
                    if (listEndToStartPoint.Contains(item.Point1))
                    {
                        listEndToStartPoint.Add(item.Point2);
                        tempDistanceValue = Math.Sqrt((item.Point2.X - item.Point1.X) * (item.Point2.X - item.Point1.X) + (item.Point2.Y - item.Point1.Y) * (item.Point2.Y - item.Point1.Y)) / 1000.0;
                        //得到绘制的管路线段相对坐标点和进行缩放的管路长度，然后绘制出一段管路
                        BuildModeOperate.PipeOperate.DrawingPipeByDwg(tabControl, item.Point2, item.Point1, false, tempDistanceValue, pipeStyleIndex, pipeStyle, InitBalanceValveSelectedIndex, InitBalanceValveName,
                                                                    InitDiffPressureValveSelectedIndex, InitDiffPressureValveName,
                                                                    InitFlowControlValveSelectedIndex, InitFlowControlValveName, pipeRoughtness, balanceValveScale, balanceValveDiameterFactor, minDesignBalanceValveFlowFactor, diffPressureValveNormalFactor, diffPressureValveFlowMarginFactor, diffPressureValveSafetyFactor,
                                                                    lineMinSpeedFactor, lineMaxSpeedFactor);
                        //对已搜索过的线段集合清除
                        linetwoDoublePointList.Remove(item);
                        //找到一条管路后，设置循环标志为真
                        flag = true;
                        break;
                    }
                    if (listEndToStartPoint.Contains(item.Point2))
                    {
                        listEndToStartPoint.Add(item.Point1);
                        tempDistanceValue1 = Math.Sqrt((item.Point2.X - item.Point1.X) * (item.Point2.X - item.Point1.X) + (item.Point2.Y - item.Point1.Y) * (item.Point2.Y - item.Point1.Y)) / 1000.0;
                        //得到绘制的管路线段相对坐标点和进行缩放的管路长度，然后绘制出一段管路
                        BuildModeOperate.PipeOperate.DrawingPipeByDwg(tabControl, item.Point1, item.Point2, false, tempDistanceValue1, pipeStyleIndex, pipeStyle, InitBalanceValveSelectedIndex, InitBalanceValveName,
                                                                    InitDiffPressureValveSelectedIndex, InitDiffPressureValveName,
                                                                    InitFlowControlValveSelectedIndex, InitFlowControlValveName, pipeRoughtness, balanceValveScale, balanceValveDiameterFactor, minDesignBalanceValveFlowFactor, diffPressureValveNormalFactor, diffPressureValveFlowMarginFactor, diffPressureValveSafetyFactor,
                                                                    lineMinSpeedFactor, lineMaxSpeedFactor);
                        //对已搜索过的线段集合清除
                        linetwoDoublePointList.Remove(item);
                        //找到一条管路后，设置循环标志为真
                        flag = true;
                        break;
                    }
                }

            }
        }

        /// <summary>
        /// 传输用户在名为ReadAutoCAD工程中的窗体中输入的参数
        /// </summary>
        /// <param name="supplyWaterPipeLineDrawList">供水主管路线的集合</param>
        /// <param name="returnWaterPipeLineDrawList">回水主管路线的集合</param>
        private void PassDwgInfoValues(List<LineTwoPoint> supplyWaterPipeLineDrawList, List<LineTwoPoint> returnWaterPipeLineDrawList, System.Drawing.PointF startP, System.Drawing.PointF endP)
        {
            // Callback from the DWG dialog. The import handler checks these fields after the
            // dialog closes.
            supplyLineTwoPointList = supplyWaterPipeLineDrawList;      //则代表已得到绘制的两端多折线的集合，并记录到构建模型窗口中使用的供水管线的集合变量
            returnLineTwoPointList = returnWaterPipeLineDrawList;
            startPoint = startP;
            endPoint = endP;
        }

        /// <summary>
        /// 暂态方法，计算
        /// </summary>
        private void MenuItem_Click_10(object sender, RoutedEventArgs e)
        {
            // Calculation pipeline. Each failing step restores the arrow cursor and returns,
            // leaving both exports disabled.
            isNetWork = InternetNetwork();
            if (isNetWork == false)
            {
                return;
            }
            // Exports are disabled first, so a failed run leaves no stale PDF or JPG button on.
            PutOutPDF.IsEnabled = false;
            MenuPutOutPDF.IsEnabled = false;
            PutOutJPG.IsEnabled = false;
            MenuPutOutJPG.IsEnabled = false;
            // Resets the pipes' click mode before calculating.
            PipeOperate.ResetPipeClickMode(tabControl);

            this.Cursor = System.Windows.Input.Cursors.Wait;

            // A false result from either house check stops the run before any loads are assigned.
            if (ModelCheck.HouseHeatingLoadIsZero(tabControl) == false)
            {
                this.Cursor = System.Windows.Input.Cursors.Arrow;
                return;
            }
            if (ModelCheck.HousePressureDropIsZero(tabControl) == false)
            {
                this.Cursor = System.Windows.Input.Cursors.Arrow;
                return;
            }
            // Pipe heating loads are assigned before the loop search and the resistance
            // calculation.
            Calculates.PipeHeatingLoadAssignment(tabControl);

            //获取供水起始结点和回水终止结点
            ClsLib.Node startNode = CalculateFacade.PipeNetworkQueries.FindStartNode(tabControl);
            ClsLib.Node endNode = CalculateFacade.PipeNetworkQueries.FindEndNode(tabControl);
            CalculateFacade.PipeNetworkQueries.GetPipes(tabControl);
            //以热用户数作为全系统环路数，获得所有供水系统的支路线的集合
            int wholeSystemLoopCount = HouseLayout.CountHouses(tabControl);
            // The house count serves as the loop count, one loop per house from the supply start
            // node to the return end node.
            wholeSystemLoopList = CalculateFacade.PipeNetworkQueries.GetWholePipeLoops(tabControl, startNode, endNode, wholeSystemLoopCount);
            // An empty loop list skips all further steps and only restores the cursor.
            if (wholeSystemLoopList.Count > 0)
            {
                // A fresh list, so report data from an earlier run does not mix with this one.
                printUnitList = new List<PrintUnit>();
                //----进行管网系统检查
                if (ModelCheck.SystemCheck(tabControl, wholeSystemLoopList) == true)
                {
                    //----计算管路阻力
                    bool isSucceedCalculateResistance = Calculates.CalculatePipeResistance(tabControl, supplyWaterTemp, returnWaterTemp, largeEconomicSpecificFrictionalHeadLoss, maxSpecificFrictionalHeadLoss,
                        pipeSpecificationCount, mediumDensity, mediumViscosity, pipeSpecTable, pipeResistanceTable);
                    // Sizing failures stop the run here, before any valve is selected.
                    if (isSucceedCalculateResistance == false)
                    {
                        this.Cursor = System.Windows.Input.Cursors.Arrow;
                        return;
                    }

                    // Stays false when there are no balance valves; only the branches below assign
                    // it.
                    bool isSucceedCalculateCloseDegreeAndPassRate = false;
                    List<ClsLib.BalanceValve> lstBalanceValve = BalanceValveSelect.GetBalanceValveList(tabControl);
                    // Each balance valve first gets its control loops and the largest loop
                    // resistance without valves, and only then are all valves selected together.
                    if (lstBalanceValve.Count > 0)
                    {
                        //求取所有平衡阀所在的控制环路，主要用于计算求取平衡阀及其所在管路支路的阻力之和
                        for (int i = 0; i < lstBalanceValve.Count; i++)
                        {
                            // The loop list must exist before the resistance call below, which
                            // reads it.
                            lstBalanceValve[i].ControlLoopList = CalculateFacade.PipeNetworkQueries.GetBalanceValveControlLoops(tabControl, lstBalanceValve[i], wholeSystemLoopCount);
                            lstBalanceValve[i].ControlLoopsMaxResistance = BalanceValveSelect.CalculateBalanceValveControlLoopMaxForeCastResistanceExceptBalanceValveAndDiffPressureValveForBalanceValve(tabControl, lstBalanceValve[i]);
                        }
                        // Selection uses density, viscosity and the balance valve price table.
                        isSucceedCalculateCloseDegreeAndPassRate = BalanceValveSelect.InitBalanceValveSelect(mediumDensity, mediumViscosity, lstBalanceValve, balanceValveTable);
                        if (isSucceedCalculateCloseDegreeAndPassRate == false)
                        {
                            this.Cursor = System.Windows.Input.Cursors.Arrow;
                            return;
                        }
                    }
                    //当存在压差控制阀时，进行压差控制阀控制管路资用压头的调整
                    if (ModelCheck.IsSystemHasDiffPressureValve(wholeSystemLoopList) == true)
                    {
                        //求取管网模型中的所有压差控制阀，之后分类求取压差控制阀所在的控制环路，以及控制环路中所有压差控制阀的支路的集合
                        List<DiffPressureValve> lstDiffPressureValve = DiffPressureValveSelect.GetDiffPressureValveList(tabControl);
                        // Runs in separate passes: all control and span loops first, then
                        // control-loop maxima, then in-loop maxima. Every valve thus has its loop
                        // lists before any maximum is computed.
                        if (lstDiffPressureValve.Count > 0)
                        {
                            for (int i = 0; i < lstDiffPressureValve.Count; i++)
                            {
                                lstDiffPressureValve[i].ControlLoopList = CalculateFacade.PipeNetworkQueries.GetDiffPressureValveControlLoops(tabControl, lstDiffPressureValve[i], wholeSystemLoopCount);
                                lstDiffPressureValve[i].InLoopList = CalculateFacade.PipeNetworkQueries.GetDiffPressureValveSpanLoops(tabControl, lstDiffPressureValve[i], wholeSystemLoopCount);
                            }
                            for (int i = 0; i < lstDiffPressureValve.Count; i++)
                            {
                                lstDiffPressureValve[i].ControlLoopsMaxResistance = DiffPressureValveSelect.GetDiffPressureValveControlLoopMaxResistanceExceptDiffPressureValve(tabControl, lstDiffPressureValve[i]);
                            }
                            for (int i = 0; i < lstDiffPressureValve.Count; i++)
                            {
                                lstDiffPressureValve[i].InLoopsMaxResistance = DiffPressureValveSelect.GetDiffPressureValveInLoopMaxResistanceExceptDiffPressureValve(tabControl, lstDiffPressureValve[i]);
                            }
                            //初始化压差控制阀
                            if (DiffPressureValveSelect.InitDiffPressureValveSelect(tabControl, mediumDensity, mediumViscosity, lstDiffPressureValve, diffPressureValveTable) == false)
                            {
                                // A failed differential pressure valve selection stops the run
                                // before any recalculation.
                                this.Cursor = System.Windows.Input.Cursors.Arrow;
                                return;
                            }
                            //重新求取平衡阀控制环路的阻力
                            if (lstBalanceValve.Count > 0)
                            {
                                // Balance valve loop resistances are computed again, because the
                                // differential pressure valves have now been selected.
                                for (int i = 0; i < lstBalanceValve.Count; i++)
                                {
                                    lstBalanceValve[i].ControlLoopsMaxResistance = BalanceValveSelect.CalculateBalanceValveControlLoopMaxForeCastResistanceExceptBalanceValveAndDiffPressureValveForBalanceValve(tabControl, lstBalanceValve[i]);
                                }
                            }

                            //---为管路系统增加系统中压差控制阀设计时的最大阻力
                            for (int i = 0; i < lstDiffPressureValve.Count; i++)
                            {
                                // Both maxima are recomputed after the balance valve update,
                                // before the authority step.
                                lstDiffPressureValve[i].ControlLoopsMaxResistance = DiffPressureValveSelect.GetDiffPressureValveControlLoopMaxResistanceExceptDiffPressureValve(tabControl, lstDiffPressureValve[i]);
                                lstDiffPressureValve[i].InLoopsMaxResistance = DiffPressureValveSelect.GetDiffPressureValveInLoopMaxResistanceExceptDiffPressureValve(tabControl, lstDiffPressureValve[i]);
                            }

                            //求取所有压差控制阀的阀权度
                            DiffPressureValveSelect.GetAllDiffPressureValveAuthority(lstDiffPressureValve);

                            //根据不同的压差控制阀调节方式，进行资用压头的调整。
                            isSucceedCalculateCloseDegreeAndPassRate = DiffPressureValveSelect.
                                CheckAllDiffPressureValveControlPress(tabControl, mediumDensity, mediumViscosity, maxSpecificFrictionalHeadLoss, lstDiffPressureValve, pipeSpecTable, pipeResistanceTable, balanceValveTable);
                            // Fails when the control pressure check cannot be met.
                            if (isSucceedCalculateCloseDegreeAndPassRate == false)
                            {
                                this.Cursor = System.Windows.Input.Cursors.Arrow;
                                return;
                            }
                            //进入所有管路阻力的标准化环节
                            Calculates.SetAllPipeForeCastParameterFormalized(tabControl);
                            //标准化管路阻力值之后，重新配置平衡阀参数
                            if (lstBalanceValve.Count > 0)
                            {
                                // After resistances are standardised, each balance valve's
                                // parameters are standardised to match.
                                for (int i = 0; i < lstBalanceValve.Count; i++)
                                {
                                    BalanceValveSelect.LetOneBalanceValveParameterFormalized(lstBalanceValve[i]);
                                }
                            }
                        }
                    }

                    #region //----进行管路达到平衡状态的计算
                    // The loop with the largest resistance is the starting point for balancing.
                    List<ClsLib.Pipe> lstLoopMost = BalanceCalculates.GetMaxResistanceWholeLoop(tabControl, wholeSystemLoopList);
                    this.Cursor = System.Windows.Input.Cursors.Wait;
                    //在要求平衡精度绝对值最大允许值前提下对管路系统执行平衡算法，直到满足平衡精度，结束整个平衡算法
                    bool boolSucceedBalance = BalanceCalculates.BalanceCalculate(tabControl, lstLoopMost, allowMaxCoeNotBalance, mediumDensity, mediumViscosity, maxSpecificFrictionalHeadLoss, pipeSpecTable, pipeResistanceTable, balanceValveTable, wholeSystemLoopCount);
                    // Balancing returns false when it cannot reach the allowed imbalance, and the
                    // run stops without report data.
                    if (boolSucceedBalance == false)
                    {
                        this.Cursor = System.Windows.Input.Cursors.Arrow;
                        return;
                    }
                    //由此管路阻力已经最优被确定，求取所有平衡阀全开时的阻力
                    boolSucceedBalance = BalanceCalculates.PipeAddResistanceToBalanceValveOrRestrictionOrifice(tabControl, mediumDensity, mediumViscosity, InitBalanceValveName, minDesignBalanceValveFlowFactor, balanceValveTable);
                    // Fails if the added resistance cannot be assigned to a balance valve or
                    // restriction orifice.
                    if (boolSucceedBalance == false)
                    {
                        this.Cursor = System.Windows.Input.Cursors.Arrow;
                        return;
                    }
                    //管路平衡后，生成打印报告数据
                    BalanceCalculates.GetBalanceCalculatePrintUnitData(tabControl, lstLoopMost, ref printUnitList, wholeSystemLoopCount);
                    // The largest whole-loop resistance is shown to the user below.
                    double wholeSystemLoopListMaxResistance = BalanceCalculates.CalculateWholeLoopListMaxResistance(tabControl, wholeSystemLoopList);
                    #endregion

                    this.Cursor = System.Windows.Input.Cursors.Arrow;
                    // Shows the system's largest resistance. A false result ends the run with
                    // exports still disabled.
                    bool boolSucceedShow = BalanceCalculates.ShowSystemMaxResistance(wholeSystemLoopListMaxResistance);
                    if (boolSucceedShow == false)
                    {
                        return;
                    }
                    //------以下部分为创建PDF报告用------//
                    PutOutPDF.IsEnabled = true;
                    // Only this path enables PDF and JPG export.
                    MenuPutOutPDF.IsEnabled = true;
                    PutOutJPG.IsEnabled = true;
                    MenuPutOutJPG.IsEnabled = true;
                    return;
                }
                // Reached when the system check fails.
                this.Cursor = System.Windows.Input.Cursors.Arrow;
                return;
            }
            this.Cursor = System.Windows.Input.Cursors.Arrow;
        }

       

        /// <summary>
        /// 暂态方法，打印PDF报告
        /// </summary>
        private void PutOutPDF_Click(object sender, RoutedEventArgs e)
        {
            // The PDF export is license-checked; the JPG export is not.
            isNetWork = InternetNetwork();
            if (isNetWork == false)
            {
                return;
            }
            this.Cursor = System.Windows.Input.Cursors.Wait;
            // Writes into lastSaveDirectory using the report data and loops from the last
            // calculation.
            CreatePdfFile.CreateSimplePdfFile(tabControl, projectName, printUnitList, wholeSystemLoopList, lastSaveDirectory);
            this.Cursor = System.Windows.Input.Cursors.Arrow;
        }

        /// <summary>
        /// 暂态方法，打印JPG报告
        /// </summary>
        private void PutOutJPG_Click(object sender, RoutedEventArgs e)
        {
            // Renders the outer canvas to a JPEG in lastSaveDirectory. It whitens the background
            // and reframes the content control around all nodes, writes the file, then restores
            // the background, style and zoom.
            double tempWidth = 0;
            double tempHeight = 0;
            var contentCanvas = CanvasTabHelper.GetSelectedTabCanvas(tabControl);
            ContentControl contentControl = CanvasTabHelper.GetSelectedTabContentControl(tabControl);
            Canvas middlecanvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);

            // The white background is set only for the rendered image. The background, the view
            // style and the zoom are changed back after the file is written.
            middlecanvas.Background = new SolidColorBrush( System.Windows.Media.Colors.White);
            double leftMax, rightMax, topMax, bottomMax, mxMax, mcMax;
            try
            {
                leftMax = NodeOperate.GetNodeLeftPosition(tabControl);
                rightMax = NodeOperate.GetNodeRightPosition(tabControl);
                bottomMax = NodeOperate.GetNodeBottomPosition(tabControl);
                topMax = NodeOperate.GetNodeTopPosition(tabControl);
                // Size of the node bounding box plus a margin of eight preview sizes, four on each
                // side.
                tempWidth = System.Math.Abs(rightMax - leftMax) + CanvasTabHelper.PreviewSize * 8;
                tempHeight = System.Math.Abs(topMax - bottomMax) + CanvasTabHelper.PreviewSize * 8;
                mxMax = System.Math.Max(tempWidth, tempHeight);
                mcMax = 1;
                // Scales down when the larger side exceeds JPGMaxSize. For example, a 25000 by
                // 12000 box gives mcMax 0.4 and an image of 10000 by 4800.
                if (mxMax > JPGMaxSize)
                {
                    mcMax = JPGMaxSize / mxMax;
                    tempWidth *= mcMax;
                    tempHeight *= mcMax;
                }
                // The content control shrinks by the same factor, so the drawing fits the smaller
                // image.
                contentControl.Width = CanvasTabHelper.CanvasSize * mcMax;
                contentControl.Height = CanvasTabHelper.CanvasSize * mcMax;
                // Shifts the view so the left node edge, less a four-preview-size margin, lands at
                // the image's left edge.
                Canvas.SetLeft(contentControl, -CanvasTabHelper.CanvasOffset - (leftMax - CanvasTabHelper.PreviewSize * 4) * mcMax);
                Canvas.SetTop(contentControl, -CanvasTabHelper.CanvasOffset - (bottomMax - CanvasTabHelper.PreviewSize * 4) * mcMax);
                // A copy-style template is used only while rendering. ResizingDecorator is put
                // back after the file is written.
                contentControl.Style = (Style)(System.Windows.Application.Current.MainWindow.TryFindResource(CanvasStyle.CanvasScreenTwoDisplayCopyStyle));
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            // The file path is formed from the save folder and project name, and shown to the user
            // before the file is written.
            string tempStrFilePath = string.Format(CommandMessage.putOutUDrivePicFileInformMsg, lastSaveDirectory, projectName);
            MessageBox.Show(tempStrFilePath);
            // At 96 dpi one bitmap pixel equals one device-independent unit. Pbgra32 is the pixel
            // format RenderTargetBitmap requires.
            System.Windows.Media.Imaging.RenderTargetBitmap tempRenderTargetBitmap = new System.Windows.Media.Imaging.RenderTargetBitmap((int)tempWidth, (int)tempHeight, 96, 96, System.Windows.Media.PixelFormats.Pbgra32);
            tempRenderTargetBitmap.Render(contentCanvas);
            string bmpUriString = tempStrFilePath;
            string extension = System.IO.Path.GetExtension(bmpUriString).ToLower();
            System.Windows.Media.Imaging.BitmapEncoder encoder = new System.Windows.Media.Imaging.JpegBitmapEncoder();

            encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(tempRenderTargetBitmap));
            // File.Create overwrites an existing file with the same name without asking.
            using (Stream tempStream = System.IO.File.Create(bmpUriString))
            {
                encoder.Save(tempStream);
            }

            // Restores a dark grid when snapping is on, otherwise plain black.
            if (isStickToGrid == true)
            {
                CanvasTabHelper.ApplyDarkGridBackground(middlecanvas, CanvasTabHelper.PreviewSize, CanvasTabHelper.DefaultScale);
            }
            else
            {
                middlecanvas.Background = new SolidColorBrush(System.Windows.Media.Colors.Black);
            }
            // 恢复画布视图的样式（平移用的MoveThumb），与CanvasTabHelper.AddCanvasTab相同
            contentControl.Style = (Style)(System.Windows.Application.Current.MainWindow.TryFindResource("ResizingDecorator"));
            // Fitting the view again undoes the size and position set for rendering.
            CanvasTabHelper.ZoomFit(tabControl);
        }

        /// <summary>
        /// 软件说明窗口
        /// </summary>
        private void About_Click(object sender, RoutedEventArgs e)
        {
            // Opens the about window modally.
            AboutHost.AboutWindow aboutWindow = new AboutHost.AboutWindow();
            aboutWindow.ShowDialog();
        }

        /// <summary>
        /// 暂态方法，吸附网格=====以下函数用于实现工具栏与菜单栏联动
        /// </summary>
        private void StickToGrid_Checked(object sender, RoutedEventArgs e)
        {
            // Picks one of four backgrounds from two flags: snapping on gives a light or dark grid
            // according to isWhiteBackground, and snapping off gives plain white or black.
            // StickToGrid_Click repeats the same logic.
            Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            if (StickToGrid.IsChecked == true)
            {
                if (isWhiteBackground == false)
                {
                    CanvasTabHelper.ApplyDarkGridBackground(canvas, CanvasTabHelper.PreviewSize, CanvasTabHelper.DefaultScale);
                    isStickToGrid = true;
                }
                else
                {
                    CanvasTabHelper.ApplyLightGridBackground(canvas, CanvasTabHelper.PreviewSize, CanvasTabHelper.DefaultScale);
                    isStickToGrid = true;
                }
            }
            else
            {
                if (isWhiteBackground == false)
                {
                    canvas.Background = new SolidColorBrush(System.Windows.Media.Colors.Black);
                    isStickToGrid = false;
                }
                else
                {
                    canvas.Background = new SolidColorBrush(System.Windows.Media.Colors.White);
                    isStickToGrid = false;
                }
            }
        }

        /// <summary>
        /// Same as StickToGrid_Checked, run from the click event.
        /// </summary>
        private void StickToGrid_Click(object sender, RoutedEventArgs e)
        {
            Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            if (StickToGrid.IsChecked == true)
            {
                if (isWhiteBackground == false)
                {
                    CanvasTabHelper.ApplyDarkGridBackground(canvas, CanvasTabHelper.PreviewSize, CanvasTabHelper.DefaultScale);
                    isStickToGrid = true;
                }
                else
                {
                    CanvasTabHelper.ApplyLightGridBackground(canvas, CanvasTabHelper.PreviewSize, CanvasTabHelper.DefaultScale);
                    isStickToGrid = true;
                }
                
            }
            else
            {
                if (isWhiteBackground == false)
                {
                    canvas.Background = new SolidColorBrush(System.Windows.Media.Colors.Black);
                    isStickToGrid = false;
                }
                else
                {
                    canvas.Background = new SolidColorBrush(System.Windows.Media.Colors.White);
                    isStickToGrid = false;
                }
                
            }
        }

        /// <summary>
        /// 黑白背景切换
        /// </summary>
        private void WhiteBackground_Checked(object sender, RoutedEventArgs e)
        {
            // The mirror of the grid toggle: the checkbox sets the colour, and isStickToGrid
            // chooses between a grid and a plain brush.
            Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            if (WhiteBackground.IsChecked == true)
            {
                if (isStickToGrid == true)
                {
                    CanvasTabHelper.ApplyLightGridBackground(canvas, CanvasTabHelper.PreviewSize, CanvasTabHelper.DefaultScale);
                    isWhiteBackground = true;
                }
                else
                {
                    canvas.Background = new SolidColorBrush(System.Windows.Media.Colors.White);
                    isWhiteBackground = true;
                }
                
            }
            else
            {
                if (isStickToGrid == true)
                {
                    CanvasTabHelper.ApplyDarkGridBackground(canvas, CanvasTabHelper.PreviewSize, CanvasTabHelper.DefaultScale);
                    isWhiteBackground = false;
                }
                else
                {
                    canvas.Background = new SolidColorBrush(System.Windows.Media.Colors.Black);
                    isWhiteBackground = false;
                }
                
            }
        }

        /// <summary>
        /// Same as WhiteBackground_Checked, run from the click event.
        /// </summary>
        private void WhiteBackground_Click(object sender, RoutedEventArgs e)
        {
            Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            if (WhiteBackground.IsChecked == true)
            {
                if (isStickToGrid == true)
                {
                    CanvasTabHelper.ApplyLightGridBackground(canvas, CanvasTabHelper.PreviewSize, CanvasTabHelper.DefaultScale);
                    isWhiteBackground = true;
                }
                else
                {
                    canvas.Background = new SolidColorBrush(System.Windows.Media.Colors.White);
                    isWhiteBackground = true;
                }

            }
            else
            {
                if (isStickToGrid == true)
                {
                    CanvasTabHelper.ApplyDarkGridBackground(canvas, CanvasTabHelper.PreviewSize, CanvasTabHelper.DefaultScale);
                    isWhiteBackground = false;
                }
                else
                {
                    canvas.Background = new SolidColorBrush(System.Windows.Media.Colors.Black);
                    isWhiteBackground = false;
                }

            }
        }

        /// <summary>
        /// 暂态方法，打开帮助文件
        /// </summary>
        private void MenuHelp_Click(object sender, RoutedEventArgs e)
        {
            // A null parent opens the help file without an owner window.
            System.Windows.Forms.Help.ShowHelp(null, CommandMessage.helpCommandInformMsg);
        }
    


        /// <summary>
        /// 打开模型后使能全部菜单和工具栏
        /// </summary>
        private void ToolBar_Open()
        {
            // Enables every menu and button. The final CanSaveEnableTrue call turns PDF and JPG
            // export back off, so after opening they stay disabled until a calculation.
            MenuNewDocument.IsEnabled = true;
            MenuOpen.IsEnabled = true;
            MenuSave.IsEnabled = true;
            MenuSaveas.IsEnabled = true;
            MenuExit.IsEnabled = true;
            MenuEdit.IsEnabled = true;
            MenuSet.IsEnabled = true;
            MenuView.IsEnabled = true;
            MenuBuild.IsEnabled = true;
            MenuCal.IsEnabled = true;

            NewProject_But.IsEnabled = true;
            Open.IsEnabled = true;
            Save.IsEnabled = true;
            Saveas.IsEnabled = true;
            SetValves.IsEnabled = true;
            SetParameters.IsEnabled = true;
            BulidModelFromDWG.IsEnabled = true;
            Calculate.IsEnabled = true;
            PutOutPDF.IsEnabled = true;
            PutOutJPG.IsEnabled = true;
            CanSaveEnableTrue();
        }

        /// <summary>
        /// 未打开模型时只保留新建和打开功能
        /// </summary>
        private void ToolBar_Close()
        {
            // With no model open, only New, Open and Exit stay usable. CanSaveEnableFlase then
            // clears the rest.
            MenuNewDocument.IsEnabled = true;
            MenuOpen.IsEnabled = true;
            MenuSave.IsEnabled = false;
            MenuSaveas.IsEnabled = false;
            MenuExit.IsEnabled = true;
            MenuEdit.IsEnabled = false;
            MenuSet.IsEnabled = false;
            MenuView.IsEnabled = false;
            MenuBuild.IsEnabled = false;
            MenuCal.IsEnabled = false;

            NewProject_But.IsEnabled = true;
            Open.IsEnabled = true;
            Save.IsEnabled = false;
            Saveas.IsEnabled = false;
            SetValves.IsEnabled = false;
            SetParameters.IsEnabled = false;
            BulidModelFromDWG.IsEnabled = false;
            Calculate.IsEnabled = false;
            PutOutPDF.IsEnabled = false;
            PutOutJPG.IsEnabled = false;
            CanSaveEnableFlase();
        }

        /// <summary>
        /// 验证失败时禁用除保存外的全部功能
        /// </summary>
        private void DisableAllOperations()
        {
            // Runs after a failed license check. Save and Save As are enabled here, but
            // CanSaveEnableFlase at the end disables them again, so they end up off as well.
            MenuFile.IsEnabled = false;
            MenuEdit.IsEnabled = false;
            MenuSet.IsEnabled = false;
            MenuView.IsEnabled = false;
            MenuBuild.IsEnabled = false;
            MenuCal.IsEnabled = false;

            NewProject_But.IsEnabled = false;
            Open.IsEnabled = false;
            Save.IsEnabled = true;
            Saveas.IsEnabled = true;
            SetValves.IsEnabled = false;
            SetParameters.IsEnabled = false;
            BulidModelFromDWG.IsEnabled = false;
            Calculate.IsEnabled = false;
            PutOutPDF.IsEnabled = false;
            PutOutJPG.IsEnabled = false;
            CanSaveEnableFlase();
        }
 
        /// <summary>
        /// 暂态方法，打开最近打开的文件
        /// </summary>
        /// <param name="strSelect">文件路径</param>
        private void OpenModelFileFromMRU(string strSelect)
        {
            // Offers to save, then replaces the current tab with the chosen recent file. Cancel
            // changes nothing, and a file that fails to load is removed from the recent list.
            MessageBoxResult result;
            string filepath, strFilePath, str;
            if (tabControl.Items.Count > 0)
            {
                result = MessageBox.Show(CommandMessage.SaveBeforeNewMsg, CommandMessage.NoticeMsg, MessageBoxButton.YesNoCancel, MessageBoxImage.Exclamation);
                if (result == MessageBoxResult.Cancel)
                {
                    return;
                }
                if (result == MessageBoxResult.Yes)
                {
                    System.Windows.MessageBox.Show(currentFilePath);
                    if (currentFilePath != null)
                    { 
                        System.Windows.MessageBox.Show(CommandMessage.SaveOnCurrentFileMsg); 
                        filepath = currentFilePath; 
                    }
                    else
                    {
                        // Same default path as Save_Click.
                        strFilePath = "d:\\"; str = ".51"; filepath = strFilePath + projectName + str;
                    }
                    SaveModelFile(filepath);
                    SetSavedFileTitle(filepath);
                }
                // Yes or No: the old tab is removed before the recent file is opened.
                tabControl.Items.Remove(tabControl.Items[0]);
                // The old tab is gone, so the title and toolbar are reset before the new file
                // loads.
                this.Title = CommandMessage.ContextMenuOperateMsg;
                ToolBar_Close();
            }
            // tabControl was already dereferenced above, so this branch always runs and the
            // editing commands are enabled before the file is loaded.
            if (tabControl != null) 
            { 
                CanSaveEnableTrue(); 
            }
            else 
            {
                CanSaveEnableFlase(); 
            }
            // Set before loading, so currentFilePath already points at the file even if the load
            // fails.
            currentFilePath = strSelect;
            string tempFilepath = strSelect.ToString();            
            // Unlike Open_Click, the result is checked, so a file that fails to load skips the
            // title and toolbar update.
            bool tempIsOpenSaveFile = OpenModelFile(tempFilepath, currentFilePath);   
            if (tempIsOpenSaveFile == true)
            {
                 SetOpenedFileTitle(tempFilepath);
                 StickToGrid.IsChecked = true;
                 ToolBar_Open();
                 return;
            }
            // A file that cannot be loaded is dropped from the recent list.
            RecentFileList.RemoveFile(strSelect);
        }

        /// <summary>
        /// 暂态方法，记录打开的模型文件并更新标题
        /// </summary>
        private bool SetOpenedFileTitle(string filepath)
        {
            // Moves the path into the recent list and shows it in the title. It always returns
            // true, and SetSavedFileTitle does the same.
            RecentFileList.InsertFile(filepath);
            this.Title = CommandMessage.BuildModelOperateMsg + filepath.ToString() + CommandMessage.OperateFileTitle;
            return true;
        }

        /// <summary>
        /// 暂态方法，记录保存的模型文件并更新标题
        /// </summary>
        private bool SetSavedFileTitle(string filepath)
        {
            // Identical to SetOpenedFileTitle.
            RecentFileList.InsertFile(filepath);
            this.Title = CommandMessage.BuildModelOperateMsg + filepath.ToString() + CommandMessage.OperateFileTitle;
            return true;
        }

        /// <summary>
        /// 暂态方法，检查网络是否畅通
        /// </summary>
        private bool InternetNetwork()
        {
            // Runs the same three checks as timer1_Tick but returns after the first failure. Each
            // failure disables commands, stops the timer and shows a message, and callers stop on
            // false.
            bool isHadInternet = true;
            string mysqlMacAddress = "";
            string macAddress = LoginWindow.GetMacAddress();
            if (macAddress == "")
            {
                DisableAllOperations();
                isHadInternet = false;
                timer1.Stop();
                System.Windows.MessageBox.Show(CommandMessage.NetWorkErrorInfor);
                return isHadInternet; 
            }
            try
            {
                // The user name is escaped before being formatted into the query, as in
                // timer1_Tick.
                string commandStr = string.Format(CommandMessage.GetMacAddressFromTable, global::MySql.Data.MySqlClient.MySqlHelper.EscapeString(strUserName ?? ""));
                mysqlMacAddress = MySqlDataAccess.MySqlHelper.ExecuteScalar2(commandStr, CommandType.Text, new MySqlParameter[0]).ToString();
            }
            catch (Exception)
            {
                DisableAllOperations();
                isHadInternet = false;
                timer1.Stop();
                System.Windows.MessageBox.Show(CommandMessage.NetWorkErrorInfor);
                return isHadInternet;
            }
            // Reached only when both the local address and the query succeeded, so a mismatch here
            // means the stored address differs.
            if (macAddress != mysqlMacAddress)
            {
                isHadInternet = false;
                DisableAllOperations();
                timer1.Stop();
                System.Windows.MessageBox.Show(CommandMessage.ChangedMacAddress);
                return isHadInternet;
            }
            return isHadInternet;
        }

    }
}
