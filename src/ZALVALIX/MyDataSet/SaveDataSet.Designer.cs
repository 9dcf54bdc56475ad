#pragma warning disable 1591

namespace ZALVALIX.MyDataSet {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class SaveDataSet : global::System.Data.DataSet {
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class PipeTableDataTable : global::System.Data.TypedTableBase<PipeTableRow> {
            
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public event PipeTableRowChangeEventHandler PipeTableRowDeleted {
                add {
                    this.pipeTableRowDeletedHandler += value;
                }
                remove {
                    this.pipeTableRowDeletedHandler -= value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void AddPipeTableRow(PipeTableRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public PipeTableRow AddPipeTableRow(string PipeNumber, string ForeNodeNumber, string BackNodeNumber, int IntForeNodeNumber, int IntBackNodeNumber, double InitDistance, double InitAngle, double Distance, double Angle, int ShowStyle, string PipeStyle, int PipeStyleIndex, bool HasDiffPressureValve, bool HasFlowControlValve, bool HasBalanceValve, bool HasHighThermoStaticValve, bool HasLowThermoStaticValve, bool HasHeatMeter, bool HasUserHeatMeter, bool HasY_Strainer, int Y_StrainerNumber, bool HasSleeveComp, int SleeveCompNumber, bool HasBellowsComp, int BellowsCompNumber, bool HasFloorThermoStaticValve, double Length, int IntElbowNumber, int IntReturnElbowNumber, int IntBackAndForthElbowNumber, int IntStopValveNumber, int IntGateValveNumber, int IntBallValveNumber, bool IsSetPipeSize, string SetPipeSize, int SetPipeSizeIndex, string BalanceValveStyle, int BalanceValveStyleIndex, string DiffPressureValveStyle, int DiffPressureValveStyleIndex, string FlowControlValveStyle, int FlowControlValveStyleIndex, string Show_PipeNumber, double Show_DeltaX, double Roughtness, bool IsGavePressureToDiffPressureValve, string GavePressureValvePipeNumber, string ControlLineNumber, double BalanceValveMinAuthority, double BalanceValveMaxReductionFactor, double BalanceValveMinReductionFactor, double DiffPressureValveMaxFlowReductionFactor, double DiffPressureValveMinWorkPressAmplificationFactor, double DiffPressureValveMinControlPressAmplificationFactor, double DiffPressureValveMinAuthority) {
                PipeTableRow rowPipeTableRow = ((PipeTableRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        PipeNumber,
                        ForeNodeNumber,
                        BackNodeNumber,
                        IntForeNodeNumber,
                        IntBackNodeNumber,
                        InitDistance,
                        InitAngle,
                        Distance,
                        Angle,
                        ShowStyle,
                        PipeStyle,
                        PipeStyleIndex,
                        HasDiffPressureValve,
                        HasFlowControlValve,
                        HasBalanceValve,
                        HasHighThermoStaticValve,
                        HasLowThermoStaticValve,
                        HasHeatMeter,
                        HasUserHeatMeter,
                        HasY_Strainer,
                        Y_StrainerNumber,
                        HasSleeveComp,
                        SleeveCompNumber,
                        HasBellowsComp,
                        BellowsCompNumber,
                        HasFloorThermoStaticValve,
                        Length,
                        IntElbowNumber,
                        IntReturnElbowNumber,
                        IntBackAndForthElbowNumber,
                        IntStopValveNumber,
                        IntGateValveNumber,
                        IntBallValveNumber,
                        IsSetPipeSize,
                        SetPipeSize,
                        SetPipeSizeIndex,
                        BalanceValveStyle,
                        BalanceValveStyleIndex,
                        DiffPressureValveStyle,
                        DiffPressureValveStyleIndex,
                        FlowControlValveStyle,
                        FlowControlValveStyleIndex,
                        Show_PipeNumber,
                        Show_DeltaX,
                        Roughtness,
                        IsGavePressureToDiffPressureValve,
                        GavePressureValvePipeNumber,
                        ControlLineNumber,
                        BalanceValveMinAuthority,
                        BalanceValveMaxReductionFactor,
                        BalanceValveMinReductionFactor,
                        DiffPressureValveMaxFlowReductionFactor,
                        DiffPressureValveMinWorkPressAmplificationFactor,
                        DiffPressureValveMinControlPressAmplificationFactor,
                        DiffPressureValveMinAuthority};
                rowPipeTableRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowPipeTableRow);
                return rowPipeTableRow;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public override global::System.Data.DataTable Clone() {
                PipeTableDataTable cln = ((PipeTableDataTable)(base.Clone()));
                cln.InitColumns2();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            protected override global::System.Data.DataTable CreateInstance() {
                return new PipeTableDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal void InitColumns2() {
                this.PipeNumberColumn2 = base.Columns["PipeNumber"];
                this.ForeNodeNumberColumn2 = base.Columns["ForeNodeNumber"];
                this.BackNodeNumberColumn2 = base.Columns["BackNodeNumber"];
                this.IntForeNodeNumberColumn2 = base.Columns["IntForeNodeNumber"];
                this.IntBackNodeNumberColumn2 = base.Columns["IntBackNodeNumber"];
                this.InitDistanceColumn = base.Columns["InitDistance"];
                this.InitAngleColumn = base.Columns["InitAngle"];
                this.DistanceColumn = base.Columns["Distance"];
                this.AngleColumn = base.Columns["Angle"];
                this.ShowStyleColumn = base.Columns["ShowStyle"];
                this.PipeStyleColumn2 = base.Columns["PipeStyle"];
                this.PipeStyleIndexColumn2 = base.Columns["PipeStyleIndex"];
                this.HasDiffPressureValveColumn = base.Columns["HasDiffPressureValve"];
                this.HasFlowControlValveColumn = base.Columns["HasFlowControlValve"];
                this.HasBalanceValveColumn = base.Columns["HasBalanceValve"];
                this.HasHighThermoStaticValveColumn = base.Columns["HasHighThermoStaticValve"];
                this.HasLowThermoStaticValveColumn = base.Columns["HasLowThermoStaticValve"];
                this.HasHeatMeterColumn = base.Columns["HasHeatMeter"];
                this.HasUserHeatMeterColumn = base.Columns["HasUserHeatMeter"];
                this.HasYStrainerColumn = base.Columns["HasY_Strainer"];
                this.YStrainerNumberColumn = base.Columns["Y_StrainerNumber"];
                this.HasSleeveCompColumn = base.Columns["HasSleeveComp"];
                this.SleeveCompNumberColumn = base.Columns["SleeveCompNumber"];
                this.HasBellowsCompColumn = base.Columns["HasBellowsComp"];
                this.BellowsCompNumberColumn = base.Columns["BellowsCompNumber"];
                this.HasFloorThermoStaticValveColumn = base.Columns["HasFloorThermoStaticValve"];
                this.LengthColumn = base.Columns["Length"];
                this.IntElbowNumberColumn = base.Columns["IntElbowNumber"];
                this.IntReturnElbowNumberColumn = base.Columns["IntReturnElbowNumber"];
                this.IntBackAndForthElbowNumberColumn = base.Columns["IntBackAndForthElbowNumber"];
                this.IntStopValveNumberColumn = base.Columns["IntStopValveNumber"];
                this.IntGateValveNumberColumn = base.Columns["IntGateValveNumber"];
                this.IntBallValveNumberColumn = base.Columns["IntBallValveNumber"];
                this.IsSetPipeSizeColumn = base.Columns["IsSetPipeSize"];
                this.SetPipeSizeColumn = base.Columns["SetPipeSize"];
                this.SetPipeSizeIndexColumn = base.Columns["SetPipeSizeIndex"];
                this.BalanceValveStyleColumn = base.Columns["BalanceValveStyle"];
                this.BalanceValveStyleIndexColumn = base.Columns["BalanceValveStyleIndex"];
                this.DiffPressureValveStyleColumn = base.Columns["DiffPressureValveStyle"];
                this.DiffPressureValveStyleIndexColumn = base.Columns["DiffPressureValveStyleIndex"];
                this.FlowControlValveStyleColumn = base.Columns["FlowControlValveStyle"];
                this.FlowControlValveStyleIndexColumn = base.Columns["FlowControlValveStyleIndex"];
                this.ShowPipeNumberColumn = base.Columns["Show_PipeNumber"];
                this.ShowDeltaXColumn = base.Columns["Show_DeltaX"];
                this.RoughnessColumn2 = base.Columns["Roughtness"];
                this.IsGavePressureToDiffPressureValveColumn = base.Columns["IsGavePressureToDiffPressureValve"];
                this.GavePressureValvePipeNumberColumn = base.Columns["GavePressureValvePipeNumber"];
                this.ControlLineNumberColumn2 = base.Columns["ControlLineNumber"];
                this.BalanceValveMinAuthorityColumn2 = base.Columns["BalanceValveMinAuthority"];
                this.BalanceValveMaxReductionFactorColumn2 = base.Columns["BalanceValveMaxReductionFactor"];
                this.BalanceValveMinReductionFactorColumn2 = base.Columns["BalanceValveMinReductionFactor"];
                this.DiffPressureValveMaxFlowReductionFactorColumn2 = base.Columns["DiffPressureValveMaxFlowReductionFactor"];
                this.DiffPressureValveMinWorkPressAmplificationFactorColumn2 = base.Columns["DiffPressureValveMinWorkPressAmplificationFactor"];
                this.DiffPressureValveMinControlPressAmplificationFactorColumn2 = base.Columns["DiffPressureValveMinControlPressAmplificationFactor"];
                this.DiffPressureValveMinAuthorityColumn2 = base.Columns["DiffPressureValveMinAuthority"];
            }
        }
    }
}

#pragma warning restore 1591
