/*
 * Copies a pipe network's objects into rows of named tables inside a DataSet supplied by the
 * caller, and finds node and pipe rows again by their number. The objects are nodes, pipes, the
 * valves, strainers and compensators attached to pipes, and house records, plus the project, valve
 * and canvas parameters. Each Fill method looks up its table by name, builds a row from that
 * table's schema, copies values into columns by name and appends the row; none of them clears,
 * replaces or deduplicates earlier rows. The DataSet is the only shared state, and it must already
 * contain every table and column named here, because this code creates no schema. Attached items
 * point to their pipe by pipe number, and pipes and houses point to nodes by node number, so the
 * two lookups at the end depend on those numbers matching the text written into the number
 * columns.
 */
using System.Data;
using ZALVALIX.ClassLibrary;
using System.Runtime.CompilerServices;

namespace ZALVALIX.DataSetOperate
{
    /// <summary>
    /// Holds no fields, so every method works only on the DataSet passed in. DataSet writes are not
    /// synchronised, so concurrent calls that fill the same DataSet need outside locking.
    /// </summary>
    public static class ForSaveDataSetOperate
    {
        /// <summary>
        /// 向节点表中添加节点的属性数据
        /// </summary>
        /// <param name="ds">存储节点数据的DataSet</param>
        /// <param name="node">节点对象</param>
        /// <param name="nodeNumberShow">节点编号对象</param>
        [MethodImpl(MethodImplOptions.NoInlining)] //不内联
        public static void FillNodeTable(DataSet ds, Node node, NodeNumberShow nodeNumberShow)
        {
            // The table collection's string indexer returns null for a table name it does not
            // hold. A DataSet without 节点表 therefore fails at NewRow below with a
            // NullReferenceException, not at this lookup.
            DataTable dataTable = ds.Tables["节点表"];
            // NewRow builds a detached row with the table's columns and their default values. The
            // row joins the table only at Rows.Add, so an exception in any assignment before that
            // leaves the table unchanged.
            DataRow dr = dataTable.NewRow();
            // Every assignment goes by column name. A name the table lacks throws, and so does a
            // value that cannot be converted to the column's data type.
            dr["节点编号"] = node.NodeNumber;
            dr["整数编号"] = node.IntNodeNumber;
            dr["Canvas.Left"] = node.CanvasLeft;
            dr["Canvas.Top"] = node.CanvasTop;
            dr["颜色索引"] = node.ColorIndex;
            dr["入管数量"] = node.EnterNumber;
            dr["出管数量"] = node.ExitNumber;
            dr["入管编号"] = node.EnterPipeNumber;
            dr["出管编号"] = node.ExitPipeNumber;
            dr["入户表编号"] = node.EnterHouseNumber;
            dr["出户表编号"] = node.ExitHouseNumber;
            // The label text and its DeltaX/DeltaY offsets come from the separate NodeNumberShow
            // argument. Nothing here checks that this label belongs to the node being saved.
            dr["节点编号显示"] = nodeNumberShow.NodeNumber;
            dr["节点编号DeltaX"] = nodeNumberShow.DeltaX;
            dr["节点编号DeltaY"] = nodeNumberShow.DeltaY;
            // Rows.Add enforces whatever constraints the table defines, such as a unique key or a
            // non-null column, and throws on a violation. Calling this twice for one node appends
            // two rows.
            dataTable.Rows.Add(dr);
        }

        /// <summary>
        /// 向管路表中添加管路的属性数据
        /// </summary>
        /// <param name="ds">存储管路和管路编号的DataSet</param>
        /// <param name="pipe">管路对象</param>
        /// <param name="pipeNumberShow">管路编号对象</param>
        [MethodImpl(MethodImplOptions.NoInlining)] //不内联
        public static void FillPipeTable(DataSet ds, Pipe pipe, PipeNumberShow pipeNumberShow)
        {
            // Valve, strainer and compensator rows point back to a pipe through their pipe number
            // column, so the pipe number written here must equal their FatherPipeNumber.
            DataTable dataTable = ds.Tables["PipeTable"];
            // Any PipeTable column that is not assigned below keeps its column default in the new
            // row.
            DataRow dr = dataTable.NewRow();
            dr["PipeNumber"] = pipe.PipeNumber;
            // Node numbers are stored in both string and integer form. The node lookup compares
            // only against the string column of 节点表, so these values find a node row only if they
            // equal its 节点编号 text exactly.
            dr["ForeNodeNumber"] = pipe.ForeNodeNumber;
            dr["BackNodeNumber"] = pipe.BackNodeNumber;
            dr["IntForeNodeNumber"] = pipe.IntForeNodeNumber;
            dr["IntBackNodeNumber"] = pipe.IntBackNodeNumber;        
            dr["InitDistance"] = pipe.InitDistance;
            dr["InitAngle"] = pipe.InitAngle;
            dr["Distance"] = pipe.Distance;
            dr["Angle"] = pipe.Angle;
            dr["ShowStyle"] = pipe.ShowStyle;
            dr["PipeStyle"] = pipe.PipeStyle;
            dr["PipeStyleIndex"] = pipe.PipeStyleIndex;         
            // Each Has flag is copied independently of its related count or style column. Nothing
            // here checks, for example, that a false HasY_Strainer comes with a zero
            // Y_StrainerNumber.
            dr["HasDiffPressureValve"] = pipe.HasDiffPressureValve;
            dr["HasFlowControlValve"] =   pipe.HasFlowControlValve;
            dr["HasBalanceValve"] = pipe.HasBalanceValve;
            dr["HasY_Strainer"] = pipe.HasY_Strainer;
            dr["Y_StrainerNumber"] = pipe.Y_StrainerNumber;
            dr["HasBellowsComp"] = pipe.HasBellowsComp;
            dr["BellowsCompNumber"] = pipe.BellowsCompNumber;
            dr["HasSleeveComp"] = pipe.HasSleeveComp;
            dr["SleeveCompNumber"] = pipe.SleeveCompNumber;
            dr["Length"] = pipe.Length;
            dr["IntElbowNumber"] = pipe.IntElbowNumber;
            dr["IntReturnElbowNumber"] = pipe.IntReturnElbowNumber;
            dr["IntBackAndForthElbowNumber"] = pipe.IntBackAndForthElbowNumber;
            dr["IntStopValveNumber"] = pipe.IntStopValveNumber;
            dr["IntGateValveNumber"] = pipe.IntGateValveNumber;
            dr["IntBallValveNumber"] = pipe.IntButterflyValveNumber;
            dr["IsSetPipeSize"] = pipe.IsSetPipeSize;
            dr["SetPipeSize"] = pipe.SetPipeSize;
            dr["SetPipeSizeIndex"] = pipe.SetPipeSizeIndex;
            dr["BalanceValveStyle"] = pipe.BalanceValveStyle;
            dr["BalanceValveStyleIndex"] = pipe.BalanceValveStyleIndex;
            dr["DiffPressureValveStyle"] = pipe.DiffPressureValveStyle;
            dr["DiffPressureValveStyleIndex"] = pipe.DiffPressureValveStyleIndex;
            dr["FlowControlValveStyle"] = pipe.FlowControlValveStyle;
            dr["Roughtness"] = pipe.Roughtness;
            dr["IsGavePressureToDiffPressureValve"] = pipe.IsGavePressureToDiffPressureValve;
            dr["GavePressureValvePipeNumber"] = pipe.GavePressureValvePipeNumber;//此处增加该项的目的是为了在读取数据的同时同时判断该管路上是否画有压差控制阀，从而直接给管路的压差控制阀供阻力值
            dr["FlowControlValveStyleIndex"] = pipe.FlowControlValveStyleIndex;
            // The saved label is whatever text the label's text block currently shows, kept apart
            // from the PipeNumber column, so a label that differs from the pipe number is saved as
            // shown.
            dr["Show_PipeNumber"] = pipeNumberShow.textBlock.Text;
            // No vertical offset is written for pipe labels.
            dr["Show_DeltaX"] = pipeNumberShow.DeltaX;
            dr["ControlLineNumber"] = pipe.ControlLineNumber;
            // These per-pipe valve factors are copied from the pipe object. valForm holds a
            // project-wide set with the same column names, written by a separate call, and nothing
            // keeps the two sets equal.
            dr["BalanceValveMinAuthority"] = pipe.BalanceValveMinAuthority;
            dr["BalanceValveMinReductionFactor"] = pipe.BalanceValveMinReductionFactor;
            dr["BalanceValveMaxReductionFactor"] = pipe.BalanceValveMaxReductionFactor;
            dr["DiffPressureValveMaxFlowReductionFactor"] = pipe.DiffPressureValveMaxFlowReductionFactor;
            dr["DiffPressureValveMinAuthority"] = pipe.DiffPressureValveMinAuthority;
            dr["DiffPressureValveMinControlPressAmplificationFactor"] = pipe.DiffPressureValveMinControlPressAmplificationFactor;
            dr["DiffPressureValveMinWorkPressAmplificationFactor"] = pipe.DiffPressureValveMinWorkPressAmplificationFactor;
            // Pipes and their attached items are written by separate calls. Rows in the valve,
            // strainer and compensator tables can be added before or after this row, and nothing
            // here checks that the pipe row exists.
            dataTable.Rows.Add(dr);
        }

        /// <summary>
        /// 向平衡阀表中添加平衡阀的属性数据
        /// </summary>
        /// <param name="ds">存储平衡阀数据的DataSet</param>
        /// <param name="balanceValve">平衡阀对象</param>
        [MethodImpl(MethodImplOptions.NoInlining)] //不内联
        public static void FillBalanceValveTable(DataSet ds, BalanceValve balanceValve)
        {
            // The pipe row marks the valve's presence through HasBalanceValve, while this row
            // holds the valve's own settings. Callers have to make both calls for the two tables
            // to agree.
            DataTable dataTable = ds.Tables["BalanceValveDataTable"];
            DataRow dr = dataTable.NewRow();
            dr["FatherPipeNumber"] = balanceValve.FatherPipeNumber;
            // DeltaX_Times is the only placement value stored for any attached item; no X or Y
            // coordinate is written.
            dr["DeltaX_Times"] = balanceValve.DeltaX_Times;
            dr["SelectStyle"] = balanceValve.SelectStyle;
            dr["SelectStyleIndex"] = balanceValve.SelectStyleIndex;
            dr["MinAuthority"] = balanceValve.MinAuthority;
            dr["MinReductionFactor"] = balanceValve.MinReductionFactor;
            dr["MaxReductionFactor"] = balanceValve.MaxReductionFactor;
            dataTable.Rows.Add(dr);
        }

        /// <summary>
        /// 向压差控制阀表中添加压差控制阀的属性数据
        /// </summary>
        /// <param name="ds">存储压差控制阀数据的DataSet</param>
        /// <param name="diffPressureValve">压差控制阀对象</param>
        [MethodImpl(MethodImplOptions.NoInlining)] //不内联
        public static void FillDiffPressureValveTable(DataSet ds, DiffPressureValve diffPressureValve)
        {
            // This table uses Chinese column names, and 管路编号 holds the owning pipe number. Code
            // that reads attached items must use each table's own owner column, not a shared
            // FatherPipeNumber name.
            DataTable dataTable = ds.Tables["压差控制阀表"];
            DataRow dr = dataTable.NewRow();
            dr["管路编号"] = diffPressureValve.FatherPipeNumber;
            dr["DeltaX_Times"] = diffPressureValve.DeltaX_Times;
            dr["已选择阀门样式索引"] = diffPressureValve.SelectStyle;
            dr["已选择阀门管径索引"] = diffPressureValve.SelectStyleIndex;
            dr["是否已设管径"] = diffPressureValve.IsSetSize;
            dr["设管径"] = diffPressureValve.SetSize;
            dr["设管径索引"] = diffPressureValve.SetSizeIndex;
            dr["最大管道流量降阻系数"] = diffPressureValve.MaxFlowReductionFactor;
            dr["最小工作压力放大系数"] = diffPressureValve.MinWorkPressAmplificationFactor;
            dr["最小控制压力放大系数"] = diffPressureValve.MinControlPressAmplificationFactor;
            dr["最小开度"] = diffPressureValve.MinAuthority;
            // The flag and the pipe number of the pipe it took pressure from are copied side by
            // side, with no check between them.
            dr["是否已按照管路编号取得了管道阻力"] = diffPressureValve.HasGetPressurePipe;
            dr["按照管路编号取得了管道阻力"] = diffPressureValve.GetPressurePipeNumber;
            // ControlLineNumber is also written on the pipe row by FillPipeTable. The two copies
            // come from different objects, and nothing here keeps them equal.
            dr["控制线路编号"] = diffPressureValve.ControlLineNumber;
            dataTable.Rows.Add(dr);
        }

        /// <summary>
        /// 向流量控制阀表中添加流量控制阀的属性数据
        /// </summary>
        /// <param name="ds">存储流量控制阀数据的DataSet</param>
        /// <param name="flowControlValve">流量控制阀对象</param>
        [MethodImpl(MethodImplOptions.NoInlining)] //不内联
        public static void FillFlowControlValveTable(DataSet ds, FlowControlValve flowControlValve)
        {
            // Only the two factors assigned below are saved for this valve type. It has no
            // minimum-opening or control-pressure column, unlike the pressure-difference table.
            DataTable dataTable = ds.Tables["FlowControlValveTable"];
            DataRow dr = dataTable.NewRow();
            dr["FatherPipeNumber"] = flowControlValve.FatherPipeNumber;
            dr["DeltaX_Times"] = flowControlValve.DeltaX_Times;
            dr["SelectStyle"] = flowControlValve.SelectStyle;
            dr["SelectStyleIndex"] = flowControlValve.SelectStyleIndex;
            dr["IsSetSize"] = flowControlValve.IsSetSize;
            dr["SetSize"] = flowControlValve.SetSize;
            dr["SetSizeIndex"] = flowControlValve.SetSizeIndex;
            dr["MaxFlowReductionFactor"] = flowControlValve.MaxFlowReductionFactor;
            dr["MinWorkPressAmplificationFactor"] = flowControlValve.MinWorkPressAmplificationFactor;
            dataTable.Rows.Add(dr);
        }

        /// <summary>
        /// 向伸缩节_波纹管表中添加伸缩节_波纹管的属性数据
        /// </summary>
        /// <param name="ds">存储伸缩节_波纹管数据的DataSet</param>
        /// <param name="bellowsComp">伸缩节_波纹管对象</param>
        [MethodImpl(MethodImplOptions.NoInlining)] //不内联
        public static void FillBellowsCompTable(DataSet ds, BellowsComp bellowsComp)
        {
            // Compensators and strainers store only the owner's pipe number and DeltaX_Times. Here
            // the owner column is 管路编号, while the sleeve and strainer tables name it
            // FatherPipeNumber.
            DataTable dataTable = ds.Tables["伸缩节_波纹管表"];
            DataRow dr = dataTable.NewRow();
            dr["管路编号"] = bellowsComp.FatherPipeNumber;
            dr["DeltaX_Times"] = bellowsComp.DeltaX_Times;
            dataTable.Rows.Add(dr);
        }

        /// <summary>
        /// 向伸缩节_套筒表中添加伸缩节_套筒的属性数据
        /// </summary>
        /// <param name="ds">存储伸缩节_套筒数据的DataSet</param>
        /// <param name="sleeveComp">伸缩节_套筒对象</param>
        [MethodImpl(MethodImplOptions.NoInlining)] //不内联
        public static void FillSleeveCompTable(DataSet ds, SleeveComp sleeveComp)
        {
            // Rows are appended per compensator, not per pipe. A pipe with several sleeve
            // compensators contributes several rows carrying the same FatherPipeNumber, unless the
            // schema forbids duplicates.
            DataTable dataTable = ds.Tables["SleeveCompTable"];
            DataRow dr = dataTable.NewRow();
            dr["FatherPipeNumber"] = sleeveComp.FatherPipeNumber;
            dr["DeltaX_Times"] = sleeveComp.DeltaX_Times;
            dataTable.Rows.Add(dr);
        }

        /// <summary>
        /// 向Y型过滤器表中添加Y型过滤器的属性数据
        /// </summary>
        /// <param name="ds">存储Y型过滤器数据的DataSet</param>
        /// <param name="y_Strainer">Y型过滤器对象</param>
        [MethodImpl(MethodImplOptions.NoInlining)] //不内联
        public static void FillY_StrainerTable(DataSet ds, Y_Strainer y_Strainer)
        {
            // The strainer count stored on the pipe row and the number of rows here with that
            // pipe's number are written by separate calls. Nothing here ties the two together.
            DataTable dataTable = ds.Tables["Y_StrainerTable"];
            DataRow dr = dataTable.NewRow();
            dr["FatherPipeNumber"] = y_Strainer.FatherPipeNumber;
            dr["DeltaX_Times"] = y_Strainer.DeltaX_Times;
            dataTable.Rows.Add(dr);
        }

        /// <summary>
        /// 向户表表中添加户表的属性数据
        /// </summary>
        /// <param name="ds">存储户表数据的DataSet</param>
        /// <param name="house">户表对象</param>
        /// <param name="houseNumberShow">户表编号对象</param>
        [MethodImpl(MethodImplOptions.NoInlining)] //不内联
        public static void FillHouseTable(DataSet ds, House house, HouseNumberShow houseNumberShow)
        {
            // A house joins two nodes as a pipe does and stores each node number in both string
            // and integer form, so the same exact-text matching applies for the node lookup.
            DataTable dataTable = ds.Tables["户表表"];
            DataRow dr = dataTable.NewRow();
            dr["户表编号"] = house.HouseNumber;
            dr["户表起始角"] = house.StrAngle;
            dr["接管方式"] = house.TakeOverStyle;
            dr["前节点编号"] = house.ForeNodeNumber;
            dr["整数前节点编号"] = house.IntForeNodeNumber;
            dr["后节点编号"] = house.BackNodeNumber;
            dr["整数后节点编号"] = house.IntBackNodeNumber;
            dr["热负荷实际值"] = house.HeatingLoad;
            dr["执行压差"] = house.PressureDrop;
            dr["管路类型"] = house.PipeStyle;
            dr["管路类型索引"] = house.PipeStyleIndex;
            dr["设管径"] = house.PipeSize;
            dr["设管径索引"] = house.PipeSizeIndex;
            // Only the label offsets come from HouseNumberShow. No label text is stored for
            // houses, unlike nodes and pipes.
            dr["deltaX"] = houseNumberShow.DeltaX;
            dr["deltaY"] = houseNumberShow.DeltaY;
            dataTable.Rows.Add(dr);
        }

        /// <summary>
        /// 向基础参数表中添加基础参数数据
        /// </summary>
        /// <param name="ds">存储的基础参数信息的DataSet</param>
        /// <param name="thisVersion">当前版本(文件结构改变时，如新增加了一张数据表、删除了某些属性，需要改变这个值，以判断何时用新的读写操作数据文件)</param>
        /// <param name="projectName">项目名称</param>
        /// <param name="supplyWaterTemp">供水温度(℃)</param>
        /// <param name="returnWaterTemp">回水温度(℃)</param>
        /// <param name="pipeStyle">选用管材类型:1镀锌钢管、2无缝钢管、3焊接钢管、4不锈钢管、5UPVC管、6PPR管、7铜管</param>
        /// <param name="pipeStyleIndex">管材类型在ComboBox中的索引</param>
        /// <param name="pipeRoughtness">管道粗糙度</param>
        /// <param name="smallEconomicResistance">管径较小时的经济阻力</param>
        /// <param name="largeEconomicResistance">管径较大时的经济阻力</param>
        /// <param name="maxResistance">最大允许阻力</param>
        /// <param name="maxCoeNotBalance">最大允许阻力差额</param>
        /// <param name="mediumDensity">介质密度</param>
        /// <param name="mediumViscosity">介质运动粘度</param>
        [MethodImpl(MethodImplOptions.NoInlining)] //不内联
        public static void FillBaseParameterTable(DataSet ds, double thisVersion, string projectName, double supplyWaterTemp, double returnWaterTemp, string pipeStyle, int pipeStyleIndex, double pipeRoughtness, double smallEconomicResistance, double largeEconomicResistance, double maxResistance, double maxCoeNotBalance, double mediumDensity, double mediumViscosity)
        {
            // Each call appends another row to basForm, and nothing removes an earlier one.
            // Calling this twice on one DataSet leaves two parameter rows, each with its own
            // Version value.
            DataTable dataTable = ds.Tables["basForm"];
            DataRow dr = dataTable.NewRow();
            dr["Version"] = thisVersion;
            dr["ProjectName"] = projectName;
            dr["SupplyWaterTemp"] = supplyWaterTemp;
            dr["ReturnWaterTemp"] = returnWaterTemp;
            dr["PipeStyle"] = pipeStyle;
            dr["PipeStyleIndex"] = pipeStyleIndex;
            dr["PipeRoughtness"] = pipeRoughtness;
            dr["SmallEconomicResistance"] = smallEconomicResistance;
            dr["LargeEconomicResistance"] = largeEconomicResistance;
            dr["MaxResistance"] = maxResistance;
            dr["MaxCoeNotBalance"] = maxCoeNotBalance;
            dr["MediumDensity"] = mediumDensity;
            dr["MediumViscosity"] = mediumViscosity;       
            // The version, project settings and medium properties all share this single row.
            dataTable.Rows.Add(dr);
        }

        /// <summary>
        /// 向阀门参数表中添加阀门参数数据
        /// </summary>
        /// <param name="ds">存储的阀门参数信息的DataSet</param>
        /// <param name="BalanceValveMinAuthority">平衡阀最小开度</param>
        /// <param name="BalanceValveMinReductionFactor">平衡阀最小管道流量降阻系数(阀门完全打开的状态)</param>
        /// <param name="BalanceValveMaxReductionFactor">平衡阀最大管道流量降阻系数(阀门最小开度的状态)</param>
        /// <param name="DiffPressureValveMaxFlowReductionFactor">压差控制阀最小管道流量降阻系数(阀门完全打开的状态)</param>
        /// <param name="DiffPressureValveMinWorkPressAmplificationFactor">压差控制阀最大工作压力放大系数(阀门完全打开的状态)</param>
        /// <param name="DiffPressureValveMinControlPressAmplificationFactor">压差控制阀最大控制压力放大系数(阀门完全打开的状态)</param>
        /// <param name="DiffPressureValveMinAuthority">压差控制阀最小开度</param>
        /// <param name="FlowControlValveMaxFlowReductionFactor">流量控制阀最小管道流量降阻系数(阀门完全打开的状态)</param>
        /// <param name="FlowControlValveMinWorkPressAmplificationFactor">流量控制阀最大工作压力放大系数(阀门完全打开的状态)</param>
        [MethodImpl(MethodImplOptions.NoInlining)] //不内联
        public static void FillValveParameterTable(DataSet ds, double BalanceValveMinAuthority, double BalanceValveMinReductionFactor, double BalanceValveMaxReductionFactor, double DiffPressureValveMaxFlowReductionFactor, double DiffPressureValveMinWorkPressAmplificationFactor, double DiffPressureValveMinControlPressAmplificationFactor, double DiffPressureValveMinAuthority, double FlowControlValveMaxFlowReductionFactor, double FlowControlValveMinWorkPressAmplificationFactor)
        {
            // Columns are set by name, not by parameter position. BalanceValveMaxReductionFactor
            // is assigned before BalanceValveMinReductionFactor here, while the signature takes
            // Min before Max, so callers must follow the signature's order.
            DataTable dataTable = ds.Tables["valForm"];
            DataRow dr = dataTable.NewRow();
            dr["BalanceValveMinAuthority"] = BalanceValveMinAuthority;
            dr["BalanceValveMaxReductionFactor"] = BalanceValveMaxReductionFactor;
            dr["BalanceValveMinReductionFactor"] = BalanceValveMinReductionFactor;
            dr["DiffPressureValveMaxFlowReductionFactor"] = DiffPressureValveMaxFlowReductionFactor;
            dr["DiffPressureValveMinWorkPressAmplificationFactor"] = DiffPressureValveMinWorkPressAmplificationFactor;
            dr["DiffPressureValveMinControlPressAmplificationFactor"] = DiffPressureValveMinControlPressAmplificationFactor;
            dr["DiffPressureValveMinAuthority"] = DiffPressureValveMinAuthority;
            dr["FlowControlValveMaxFlowReductionFactor"] = FlowControlValveMaxFlowReductionFactor;
            dr["FlowControlValveMinWorkPressAmplificationFactor"] = FlowControlValveMinWorkPressAmplificationFactor;
            // Like basForm, this table gains one row per call, with no check for an existing one.
            dataTable.Rows.Add(dr);
        }

        /// <summary>
        /// 向画布参数表中添加画布参数数据
        /// </summary>
        /// <param name="ds">存储的画布参数信息的DataSet</param>
        /// <param name="CanvasLeft">画布距画布滚动条的左侧距离</param>
        /// <param name="CanvasTop">画布距画布滚动条的上侧距离</param>
        /// <param name="CanvasWidth">画布的宽度</param>
        /// <param name="CanvasHeight">画布的高度</param>
        [MethodImpl(MethodImplOptions.NoInlining)] //不内联
        public static void FillCanvasParameterTable(DataSet ds, double CanvasLeft, double CanvasTop, double CanvasWidth, double CanvasHeight)
        {
            // The parameters go into differently named columns: CanvasLeft to
            // AttributeMargin_Left, CanvasTop to AttributeMargin_Top, CanvasWidth to Width and
            // CanvasHeight to AttributeHeight. Readers must use these column names.
            DataTable dataTable = ds.Tables["GraphBasicAttribute"];
            DataRow dr = dataTable.NewRow();
            dr["AttributeMargin_Left"] = CanvasLeft;
            dr["AttributeMargin_Top"] = CanvasTop;
            dr["Width"] = CanvasWidth;
            dr["AttributeHeight"] = CanvasHeight;
            dataTable.Rows.Add(dr);
        }

        /// <summary>
        /// 按照节点编号从节点表中查找的节点所在的行
        /// </summary>
        /// <param name="ds">存储节点属性的DataSet</param>
        /// <param name="nodeNumber">索引的节点编号</param>
        /// <returns>返回查找的行,若没找着则返回一个新建的空行</returns>
        [MethodImpl(MethodImplOptions.NoInlining)] //不内联
        public static DataRow GetNodeTable_DataRowByNodeNumber(DataSet ds, string nodeNumber)
        {
            DataTable dataTable = ds.Tables["节点表"];
            // The fallback row is created before the search and returned unchanged when nothing
            // matches. It is detached, so a caller can spot a miss by its RowState, and writes to
            // it do not touch the table unless the row is added.
            DataRow dataRow = dataTable.NewRow();
            // The scan runs in row order and takes time proportional to the row count, and with
            // duplicate numbers the first match wins. Example: with rows N1, N3, N3, a search for
            // N3 returns the second row, while a search for N9 returns the detached fallback.
            foreach (DataRow thisRow in dataTable.Rows)
            {
                // The cell is converted to a string and compared with ==, which is ordinal and
                // case-sensitive. So n3 does not match N3, and a non-string column matches only
                // when its ToString text equals nodeNumber exactly.
                if (thisRow["节点编号"].ToString() == nodeNumber)
                {
                    dataRow = thisRow;
                    break;
                }
            }
            // A found row is the table's live row, so changing it edits the DataSet directly.
            return dataRow;
        }

        /// <summary>
        /// 按照管路编号从管路表中查找的管路所在的行
        /// </summary>
        /// <param name="ds">存储管路属性的DataSet</param>
        /// <param name="pipeNumber">索引的管路编号</param>
        /// <returns>返回查找的行,若没找着则返回一个新建的空行</returns>
        [MethodImpl(MethodImplOptions.NoInlining)] //不内联
        public static DataRow GetPipeTable_DataRowByPipeNumber(DataSet ds, string pipeNumber)
        {
            // This is the same search as the node lookup, run over the PipeNumber column of
            // PipeTable, and a miss again returns a detached new row of that table.
            DataTable dataTable = ds.Tables["PipeTable"];
            DataRow dataRow = dataTable.NewRow();
            foreach (DataRow thisRow in dataTable.Rows)
            {
                // Passing an attached item's FatherPipeNumber finds its pipe only when that value
                // equals the stored PipeNumber text exactly.
                if (thisRow["PipeNumber"].ToString() == pipeNumber)
                {
                    dataRow = thisRow;
                    break;
                }
            }
            // On a miss, the row's columns hold the table defaults, which are DBNull unless the
            // schema sets others. Reading a value such as Length from it gives that default, so
            // any failure comes from the caller's conversion, not from the search.
            return dataRow;
        }

    }
}
