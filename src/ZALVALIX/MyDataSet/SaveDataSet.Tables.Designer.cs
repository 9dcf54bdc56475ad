#pragma warning disable 1591

namespace ZALVALIX.MyDataSet {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.Serializable()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class SaveDataSet : global::System.Data.DataSet {
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        public SaveDataSet() {
            this.BeginInit();
            this.InitClass();
            this.EndInit();
        }
        
        // Used by BinaryFormatter when a model file is opened: schema and rows come back from the
        // file, so every table is read by name as a plain DataTable.
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        protected SaveDataSet(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                base(info, context) {
        }
        
        /// <summary>
        /// The tables the ForSaveDataSetOperate.Fill* methods write into, under the names the
        /// loaders read.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        private void InitClass() {
            this.DataSetName = "SaveDataSet";
            this.EnforceConstraints = true;
            base.Tables.Add(new PipeTableDataTable());
            this.AddTable("basForm", "Version", typeof(double), "ProjectName", typeof(string), "SupplyWaterTemp", typeof(double),
                "ReturnWaterTemp", typeof(double), "PipeStyle", typeof(string), "PipeStyleIndex", typeof(int), "PipeRoughtness", typeof(double),
                "SmallEconomicResistance", typeof(double), "LargeEconomicResistance", typeof(double), "MaxResistance", typeof(double),
                "MaxCoeNotBalance", typeof(double), "MediumDensity", typeof(double), "MediumViscosity", typeof(double));
            this.AddTable("valForm", "BalanceValveMinAuthority", typeof(double), "BalanceValveMaxReductionFactor", typeof(double),
                "BalanceValveMinReductionFactor", typeof(double), "DiffPressureValveMaxFlowReductionFactor", typeof(double),
                "DiffPressureValveMinWorkPressAmplificationFactor", typeof(double), "DiffPressureValveMinControlPressAmplificationFactor", typeof(double),
                "DiffPressureValveMinAuthority", typeof(double), "FlowControlValveMaxFlowReductionFactor", typeof(double),
                "FlowControlValveMinWorkPressAmplificationFactor", typeof(double));
            this.AddTable("GraphBasicAttribute", "AttributeMargin_Left", typeof(double), "AttributeMargin_Top", typeof(double),
                "Width", typeof(double), "AttributeHeight", typeof(double));
            this.AddTable("节点表", "节点编号", typeof(string), "整数编号", typeof(int), "Canvas.Left", typeof(double), "Canvas.Top", typeof(double),
                "颜色索引", typeof(int), "入管数量", typeof(int), "出管数量", typeof(int), "入管编号", typeof(int), "出管编号", typeof(int),
                "入户表编号", typeof(int), "出户表编号", typeof(int), "节点编号显示", typeof(string), "节点编号DeltaX", typeof(double), "节点编号DeltaY", typeof(double));
            this.AddTable("BalanceValveDataTable", "FatherPipeNumber", typeof(string), "DeltaX_Times", typeof(double), "SelectStyle", typeof(string),
                "SelectStyleIndex", typeof(int), "MinAuthority", typeof(double), "MinReductionFactor", typeof(double), "MaxReductionFactor", typeof(double));
            this.AddTable("压差控制阀表", "管路编号", typeof(string), "DeltaX_Times", typeof(double), "已选择阀门样式索引", typeof(string),
                "已选择阀门管径索引", typeof(int), "是否已设管径", typeof(bool), "设管径", typeof(string), "设管径索引", typeof(int),
                "最大管道流量降阻系数", typeof(double), "最小工作压力放大系数", typeof(double), "最小控制压力放大系数", typeof(double), "最小开度", typeof(double),
                "是否已按照管路编号取得了管道阻力", typeof(bool), "按照管路编号取得了管道阻力", typeof(string), "控制线路编号", typeof(string));
            this.AddTable("FlowControlValveTable", "FatherPipeNumber", typeof(string), "DeltaX_Times", typeof(double), "SelectStyle", typeof(string),
                "SelectStyleIndex", typeof(int), "IsSetSize", typeof(bool), "SetSize", typeof(string), "SetSizeIndex", typeof(int),
                "MaxFlowReductionFactor", typeof(double), "MinWorkPressAmplificationFactor", typeof(double));
            this.AddTable("伸缩节_波纹管表", "管路编号", typeof(string), "DeltaX_Times", typeof(double));
            this.AddTable("SleeveCompTable", "FatherPipeNumber", typeof(string), "DeltaX_Times", typeof(double));
            this.AddTable("Y_StrainerTable", "FatherPipeNumber", typeof(string), "DeltaX_Times", typeof(double));
            this.AddTable("户表表", "户表编号", typeof(string), "户表起始角", typeof(string), "接管方式", typeof(string), "前节点编号", typeof(string),
                "整数前节点编号", typeof(int), "后节点编号", typeof(string), "整数后节点编号", typeof(int), "热负荷实际值", typeof(double),
                "执行压差", typeof(double), "管路类型", typeof(string), "管路类型索引", typeof(int), "设管径", typeof(string), "设管径索引", typeof(int),
                "deltaX", typeof(double), "deltaY", typeof(double));
        }
        
        /// <summary>
        /// Adds a table with the given (column name, column type) pairs.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void AddTable(string tableName, params object[] columns) {
            global::System.Data.DataTable table = new global::System.Data.DataTable(tableName);
            for (int i = 0; (i < columns.Length); i = (i + 2)) {
                table.Columns.Add(((string)(columns[i])), ((global::System.Type)(columns[(i + 1)])));
            }
            base.Tables.Add(table);
        }
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        public delegate void PipeTableRowChangeEventHandler(object sender, PipeTableRowChangeEvent e);
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class PipeTableDataTable : global::System.Data.TypedTableBase<PipeTableRow> {
            
            private global::System.Data.DataColumn PipeNumberColumn2;
            
            private global::System.Data.DataColumn ForeNodeNumberColumn2;
            
            private global::System.Data.DataColumn BackNodeNumberColumn2;
            
            private global::System.Data.DataColumn IntForeNodeNumberColumn2;
            
            private global::System.Data.DataColumn IntBackNodeNumberColumn2;
            
            private global::System.Data.DataColumn InitDistanceColumn;
            
            private global::System.Data.DataColumn InitAngleColumn;
            
            private global::System.Data.DataColumn DistanceColumn;
            
            private global::System.Data.DataColumn AngleColumn;
            
            private global::System.Data.DataColumn ShowStyleColumn;
            
            private global::System.Data.DataColumn PipeStyleColumn2;
            
            private global::System.Data.DataColumn PipeStyleIndexColumn2;
            
            private global::System.Data.DataColumn HasDiffPressureValveColumn;
            
            private global::System.Data.DataColumn HasFlowControlValveColumn;
            
            private global::System.Data.DataColumn HasBalanceValveColumn;
            
            private global::System.Data.DataColumn HasHighThermoStaticValveColumn;
            
            private global::System.Data.DataColumn HasLowThermoStaticValveColumn;
            
            private global::System.Data.DataColumn HasHeatMeterColumn;
            
            private global::System.Data.DataColumn HasUserHeatMeterColumn;
            
            private global::System.Data.DataColumn HasYStrainerColumn;
            
            private global::System.Data.DataColumn YStrainerNumberColumn;
            
            private global::System.Data.DataColumn HasSleeveCompColumn;
            
            private global::System.Data.DataColumn SleeveCompNumberColumn;
            
            private global::System.Data.DataColumn HasBellowsCompColumn;
            
            private global::System.Data.DataColumn BellowsCompNumberColumn;
            
            private global::System.Data.DataColumn HasFloorThermoStaticValveColumn;
            
            private global::System.Data.DataColumn LengthColumn;
            
            private global::System.Data.DataColumn IntElbowNumberColumn;
            
            private global::System.Data.DataColumn IntReturnElbowNumberColumn;
            
            private global::System.Data.DataColumn IntBackAndForthElbowNumberColumn;
            
            private global::System.Data.DataColumn IntStopValveNumberColumn;
            
            private global::System.Data.DataColumn IntGateValveNumberColumn;
            
            private global::System.Data.DataColumn IntBallValveNumberColumn;
            
            private global::System.Data.DataColumn IsSetPipeSizeColumn;
            
            private global::System.Data.DataColumn SetPipeSizeColumn;
            
            private global::System.Data.DataColumn SetPipeSizeIndexColumn;
            
            private global::System.Data.DataColumn BalanceValveStyleColumn;
            
            private global::System.Data.DataColumn BalanceValveStyleIndexColumn;
            
            private global::System.Data.DataColumn DiffPressureValveStyleColumn;
            
            private global::System.Data.DataColumn DiffPressureValveStyleIndexColumn;
            
            private global::System.Data.DataColumn FlowControlValveStyleColumn;
            
            private global::System.Data.DataColumn FlowControlValveStyleIndexColumn;
            
            private global::System.Data.DataColumn ShowPipeNumberColumn;
            
            private global::System.Data.DataColumn ShowDeltaXColumn;
            
            private global::System.Data.DataColumn RoughnessColumn2;
            
            private global::System.Data.DataColumn IsGavePressureToDiffPressureValveColumn;
            
            private global::System.Data.DataColumn GavePressureValvePipeNumberColumn;
            
            private global::System.Data.DataColumn ControlLineNumberColumn2;
            
            private global::System.Data.DataColumn BalanceValveMinAuthorityColumn2;
            
            private global::System.Data.DataColumn BalanceValveMaxReductionFactorColumn2;
            
            private global::System.Data.DataColumn BalanceValveMinReductionFactorColumn2;
            
            private global::System.Data.DataColumn DiffPressureValveMaxFlowReductionFactorColumn2;
            
            private global::System.Data.DataColumn DiffPressureValveMinWorkPressAmplificationFactorColumn2;
            
            private global::System.Data.DataColumn DiffPressureValveMinControlPressAmplificationFactorColumn2;
            
            private global::System.Data.DataColumn DiffPressureValveMinAuthorityColumn2;
            
            private PipeTableRowChangeEventHandler pipeTableRowChangingHandler;
            
            private PipeTableRowChangeEventHandler pipeTableRowChangedHandler;
            
            private PipeTableRowChangeEventHandler pipeTableRowDeletingHandler;
            
            private PipeTableRowChangeEventHandler pipeTableRowDeletedHandler;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public PipeTableDataTable() {
                this.TableName = "PipeTable";
                this.BeginInit();
                this.InitColumns();
                this.EndInit();
            }
            
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public event PipeTableRowChangeEventHandler PipeTableRowChanging {
                add {
                    this.pipeTableRowChangingHandler += value;
                }
                remove {
                    this.pipeTableRowChangingHandler -= value;
                }
            }
            
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public event PipeTableRowChangeEventHandler PipeTableRowChanged {
                add {
                    this.pipeTableRowChangedHandler += value;
                }
                remove {
                    this.pipeTableRowChangedHandler -= value;
                }
            }
            
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public event PipeTableRowChangeEventHandler PipeTableRowDeleting {
                add {
                    this.pipeTableRowDeletingHandler += value;
                }
                remove {
                    this.pipeTableRowDeletingHandler -= value;
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class PipeTableRow : global::System.Data.DataRow {
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            internal PipeTableRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        public class PipeTableRowChangeEvent : global::System.EventArgs {
            
            private PipeTableRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public PipeTableRowChangeEvent(PipeTableRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public PipeTableRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
    }
}

#pragma warning restore 1591
