namespace ZALVALIX.MyDataSet {
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class SaveDataSet : global::System.Data.DataSet {
        public partial class PipeTableDataTable : global::System.Data.TypedTableBase<PipeTableRow> {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            private void InitColumns() {
                this.PipeNumberColumn2 = new global::System.Data.DataColumn(ResourceRoot.Messages.GetString(9184), global::System.Type.GetTypeFromHandle(global::App.Reflection.MetadataResolver.GetTypeHandle(16777219)), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.PipeNumberColumn2);
                this.ForeNodeNumberColumn2 = new global::System.Data.DataColumn(ResourceRoot.Messages.GetString(8092), global::System.Type.GetTypeFromHandle(global::App.Reflection.MetadataResolver.GetTypeHandle(16777219)), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.ForeNodeNumberColumn2);
                this.BackNodeNumberColumn2 = new global::System.Data.DataColumn(ResourceRoot.Messages.GetString(8162), global::System.Type.GetTypeFromHandle(global::App.Reflection.MetadataResolver.GetTypeHandle(16777219)), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.BackNodeNumberColumn2);
                this.IntForeNodeNumberColumn2 = new global::System.Data.DataColumn(ResourceRoot.Messages.GetString(8124), global::System.Type.GetTypeFromHandle(global::App.Reflection.MetadataResolver.GetTypeHandle(16777221)), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.IntForeNodeNumberColumn2);
                this.IntBackNodeNumberColumn2 = new global::System.Data.DataColumn(ResourceRoot.Messages.GetString(8194), global::System.Type.GetTypeFromHandle(global::App.Reflection.MetadataResolver.GetTypeHandle(16777221)), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.IntBackNodeNumberColumn2);
                this.InitDistanceColumn = new global::System.Data.DataColumn(ResourceRoot.Messages.GetString(9208), global::System.Type.GetTypeFromHandle(global::App.Reflection.MetadataResolver.GetTypeHandle(16777305)), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.InitDistanceColumn);
                this.InitAngleColumn = new global::System.Data.DataColumn(ResourceRoot.Messages.GetString(9236), global::System.Type.GetTypeFromHandle(global::App.Reflection.MetadataResolver.GetTypeHandle(16777305)), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.InitAngleColumn);
                this.DistanceColumn = new global::System.Data.DataColumn(ResourceRoot.Messages.GetString(9258), global::System.Type.GetTypeFromHandle(global::App.Reflection.MetadataResolver.GetTypeHandle(16777305)), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.DistanceColumn);
                this.AngleColumn = new global::System.Data.DataColumn(ResourceRoot.Messages.GetString(6916), global::System.Type.GetTypeFromHandle(global::App.Reflection.MetadataResolver.GetTypeHandle(16777305)), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.AngleColumn);
                this.ShowStyleColumn = new global::System.Data.DataColumn(ResourceRoot.Messages.GetString(9162), global::System.Type.GetTypeFromHandle(global::App.Reflection.MetadataResolver.GetTypeHandle(16777221)), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.ShowStyleColumn);
                this.PipeStyleColumn2 = new global::System.Data.DataColumn(ResourceRoot.Messages.GetString(8286), global::System.Type.GetTypeFromHandle(global::App.Reflection.MetadataResolver.GetTypeHandle(16777219)), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.PipeStyleColumn2);
                this.PipeStyleIndexColumn2 = new global::System.Data.DataColumn(ResourceRoot.Messages.GetString(8308), global::System.Type.GetTypeFromHandle(global::App.Reflection.MetadataResolver.GetTypeHandle(16777221)), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.PipeStyleIndexColumn2);
                this.HasDiffPressureValveColumn = new global::System.Data.DataColumn(ResourceRoot.Messages.GetString(9278), global::System.Type.GetTypeFromHandle(global::App.Reflection.MetadataResolver.GetTypeHandle(16777226)), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.HasDiffPressureValveColumn);
                this.HasFlowControlValveColumn = new global::System.Data.DataColumn(ResourceRoot.Messages.GetString(9322), global::System.Type.GetTypeFromHandle(global::App.Reflection.MetadataResolver.GetTypeHandle(16777226)), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.HasFlowControlValveColumn);
                this.HasBalanceValveColumn = new global::System.Data.DataColumn(ResourceRoot.Messages.GetString(9364), global::System.Type.GetTypeFromHandle(global::App.Reflection.MetadataResolver.GetTypeHandle(16777226)), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.HasBalanceValveColumn);
                this.HasHighThermoStaticValveColumn = new global::System.Data.DataColumn(ResourceRoot.Messages.GetString(14524), global::System.Type.GetTypeFromHandle(global::App.Reflection.MetadataResolver.GetTypeHandle(16777226)), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.HasHighThermoStaticValveColumn);
                this.HasLowThermoStaticValveColumn = new global::System.Data.DataColumn(ResourceRoot.Messages.GetString(14576), global::System.Type.GetTypeFromHandle(global::App.Reflection.MetadataResolver.GetTypeHandle(16777226)), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.HasLowThermoStaticValveColumn);
                this.HasHeatMeterColumn = new global::System.Data.DataColumn(ResourceRoot.Messages.GetString(14626), global::System.Type.GetTypeFromHandle(global::App.Reflection.MetadataResolver.GetTypeHandle(16777226)), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.HasHeatMeterColumn);
                this.HasUserHeatMeterColumn = new global::System.Data.DataColumn(ResourceRoot.Messages.GetString(14654), global::System.Type.GetTypeFromHandle(global::App.Reflection.MetadataResolver.GetTypeHandle(16777226)), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.HasUserHeatMeterColumn);
                this.HasYStrainerColumn = new global::System.Data.DataColumn(ResourceRoot.Messages.GetString(9398), global::System.Type.GetTypeFromHandle(global::App.Reflection.MetadataResolver.GetTypeHandle(16777226)), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.HasYStrainerColumn);
                this.YStrainerNumberColumn = new global::System.Data.DataColumn(ResourceRoot.Messages.GetString(9428), global::System.Type.GetTypeFromHandle(global::App.Reflection.MetadataResolver.GetTypeHandle(16777221)), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.YStrainerNumberColumn);
                this.HasSleeveCompColumn = new global::System.Data.DataColumn(ResourceRoot.Messages.GetString(9534), global::System.Type.GetTypeFromHandle(global::App.Reflection.MetadataResolver.GetTypeHandle(16777226)), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.HasSleeveCompColumn);
                this.SleeveCompNumberColumn = new global::System.Data.DataColumn(ResourceRoot.Messages.GetString(9564), global::System.Type.GetTypeFromHandle(global::App.Reflection.MetadataResolver.GetTypeHandle(16777221)), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.SleeveCompNumberColumn);
                this.HasBellowsCompColumn = new global::System.Data.DataColumn(ResourceRoot.Messages.GetString(9464), global::System.Type.GetTypeFromHandle(global::App.Reflection.MetadataResolver.GetTypeHandle(16777226)), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.HasBellowsCompColumn);
                this.BellowsCompNumberColumn = new global::System.Data.DataColumn(ResourceRoot.Messages.GetString(9496), global::System.Type.GetTypeFromHandle(global::App.Reflection.MetadataResolver.GetTypeHandle(16777221)), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.BellowsCompNumberColumn);
                this.HasFloorThermoStaticValveColumn = new global::System.Data.DataColumn(ResourceRoot.Messages.GetString(14690), global::System.Type.GetTypeFromHandle(global::App.Reflection.MetadataResolver.GetTypeHandle(16777226)), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.HasFloorThermoStaticValveColumn);
                this.LengthColumn = new global::System.Data.DataColumn(ResourceRoot.Messages.GetString(9600), global::System.Type.GetTypeFromHandle(global::App.Reflection.MetadataResolver.GetTypeHandle(16777305)), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.LengthColumn);
                this.IntElbowNumberColumn = new global::System.Data.DataColumn(ResourceRoot.Messages.GetString(9616), global::System.Type.GetTypeFromHandle(global::App.Reflection.MetadataResolver.GetTypeHandle(16777221)), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.IntElbowNumberColumn);
                this.IntReturnElbowNumberColumn = new global::System.Data.DataColumn(ResourceRoot.Messages.GetString(9648), global::System.Type.GetTypeFromHandle(global::App.Reflection.MetadataResolver.GetTypeHandle(16777221)), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.IntReturnElbowNumberColumn);
                this.IntBackAndForthElbowNumberColumn = new global::System.Data.DataColumn(ResourceRoot.Messages.GetString(9692), global::System.Type.GetTypeFromHandle(global::App.Reflection.MetadataResolver.GetTypeHandle(16777221)), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.IntBackAndForthElbowNumberColumn);
                this.IntStopValveNumberColumn = new global::System.Data.DataColumn(ResourceRoot.Messages.GetString(9748), global::System.Type.GetTypeFromHandle(global::App.Reflection.MetadataResolver.GetTypeHandle(16777221)), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.IntStopValveNumberColumn);
                this.IntGateValveNumberColumn = new global::System.Data.DataColumn(ResourceRoot.Messages.GetString(9788), global::System.Type.GetTypeFromHandle(global::App.Reflection.MetadataResolver.GetTypeHandle(16777221)), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.IntGateValveNumberColumn);
                this.IntBallValveNumberColumn = new global::System.Data.DataColumn(ResourceRoot.Messages.GetString(9828), global::System.Type.GetTypeFromHandle(global::App.Reflection.MetadataResolver.GetTypeHandle(16777221)), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.IntBallValveNumberColumn);
                this.IsSetPipeSizeColumn = new global::System.Data.DataColumn(ResourceRoot.Messages.GetString(9868), global::System.Type.GetTypeFromHandle(global::App.Reflection.MetadataResolver.GetTypeHandle(16777226)), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.IsSetPipeSizeColumn);
                this.SetPipeSizeColumn = new global::System.Data.DataColumn(ResourceRoot.Messages.GetString(9898), global::System.Type.GetTypeFromHandle(global::App.Reflection.MetadataResolver.GetTypeHandle(16777219)), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.SetPipeSizeColumn);
                this.SetPipeSizeIndexColumn = new global::System.Data.DataColumn(ResourceRoot.Messages.GetString(9924), global::System.Type.GetTypeFromHandle(global::App.Reflection.MetadataResolver.GetTypeHandle(16777221)), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.SetPipeSizeIndexColumn);
                this.BalanceValveStyleColumn = new global::System.Data.DataColumn(ResourceRoot.Messages.GetString(9960), global::System.Type.GetTypeFromHandle(global::App.Reflection.MetadataResolver.GetTypeHandle(16777219)), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.BalanceValveStyleColumn);
                this.BalanceValveStyleIndexColumn = new global::System.Data.DataColumn(ResourceRoot.Messages.GetString(9998), global::System.Type.GetTypeFromHandle(global::App.Reflection.MetadataResolver.GetTypeHandle(16777221)), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.BalanceValveStyleIndexColumn);
                this.DiffPressureValveStyleColumn = new global::System.Data.DataColumn(ResourceRoot.Messages.GetString(10046), global::System.Type.GetTypeFromHandle(global::App.Reflection.MetadataResolver.GetTypeHandle(16777219)), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.DiffPressureValveStyleColumn);
                this.DiffPressureValveStyleIndexColumn = new global::System.Data.DataColumn(ResourceRoot.Messages.GetString(10094), global::System.Type.GetTypeFromHandle(global::App.Reflection.MetadataResolver.GetTypeHandle(16777221)), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.DiffPressureValveStyleIndexColumn);
                this.FlowControlValveStyleColumn = new global::System.Data.DataColumn(ResourceRoot.Messages.GetString(10152), global::System.Type.GetTypeFromHandle(global::App.Reflection.MetadataResolver.GetTypeHandle(16777219)), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.FlowControlValveStyleColumn);
                this.FlowControlValveStyleIndexColumn = new global::System.Data.DataColumn(ResourceRoot.Messages.GetString(10198), global::System.Type.GetTypeFromHandle(global::App.Reflection.MetadataResolver.GetTypeHandle(16777221)), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.FlowControlValveStyleIndexColumn);
                this.ShowPipeNumberColumn = new global::System.Data.DataColumn(ResourceRoot.Messages.GetString(8802), global::System.Type.GetTypeFromHandle(global::App.Reflection.MetadataResolver.GetTypeHandle(16777219)), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.ShowPipeNumberColumn);
                this.ShowDeltaXColumn = new global::System.Data.DataColumn(ResourceRoot.Messages.GetString(7814), global::System.Type.GetTypeFromHandle(global::App.Reflection.MetadataResolver.GetTypeHandle(16777305)), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.ShowDeltaXColumn);
                this.RoughnessColumn2 = new global::System.Data.DataColumn(ResourceRoot.Messages.GetString(10254), global::System.Type.GetTypeFromHandle(global::App.Reflection.MetadataResolver.GetTypeHandle(16777305)), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.RoughnessColumn2);
                this.IsGavePressureToDiffPressureValveColumn = new global::System.Data.DataColumn(ResourceRoot.Messages.GetString(10278), global::System.Type.GetTypeFromHandle(global::App.Reflection.MetadataResolver.GetTypeHandle(16777226)), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.IsGavePressureToDiffPressureValveColumn);
                this.GavePressureValvePipeNumberColumn = new global::System.Data.DataColumn(ResourceRoot.Messages.GetString(10348), global::System.Type.GetTypeFromHandle(global::App.Reflection.MetadataResolver.GetTypeHandle(16777219)), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.GavePressureValvePipeNumberColumn);
                this.ControlLineNumberColumn2 = new global::System.Data.DataColumn(ResourceRoot.Messages.GetString(7654), global::System.Type.GetTypeFromHandle(global::App.Reflection.MetadataResolver.GetTypeHandle(16777219)), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.ControlLineNumberColumn2);
                this.BalanceValveMinAuthorityColumn2 = new global::System.Data.DataColumn(ResourceRoot.Messages.GetString(10406), global::System.Type.GetTypeFromHandle(global::App.Reflection.MetadataResolver.GetTypeHandle(16777305)), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.BalanceValveMinAuthorityColumn2);
                this.BalanceValveMaxReductionFactorColumn2 = new global::System.Data.DataColumn(ResourceRoot.Messages.GetString(10522), global::System.Type.GetTypeFromHandle(global::App.Reflection.MetadataResolver.GetTypeHandle(16777305)), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.BalanceValveMaxReductionFactorColumn2);
                this.BalanceValveMinReductionFactorColumn2 = new global::System.Data.DataColumn(ResourceRoot.Messages.GetString(10458), global::System.Type.GetTypeFromHandle(global::App.Reflection.MetadataResolver.GetTypeHandle(16777305)), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.BalanceValveMinReductionFactorColumn2);
                this.DiffPressureValveMaxFlowReductionFactorColumn2 = new global::System.Data.DataColumn(ResourceRoot.Messages.GetString(10586), global::System.Type.GetTypeFromHandle(global::App.Reflection.MetadataResolver.GetTypeHandle(16777305)), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.DiffPressureValveMaxFlowReductionFactorColumn2);
                this.DiffPressureValveMinWorkPressAmplificationFactorColumn2 = new global::System.Data.DataColumn(ResourceRoot.Messages.GetString(10836), global::System.Type.GetTypeFromHandle(global::App.Reflection.MetadataResolver.GetTypeHandle(16777305)), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.DiffPressureValveMinWorkPressAmplificationFactorColumn2);
                this.DiffPressureValveMinControlPressAmplificationFactorColumn2 = new global::System.Data.DataColumn(ResourceRoot.Messages.GetString(10730), global::System.Type.GetTypeFromHandle(global::App.Reflection.MetadataResolver.GetTypeHandle(16777305)), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.DiffPressureValveMinControlPressAmplificationFactorColumn2);
                this.DiffPressureValveMinAuthorityColumn2 = new global::System.Data.DataColumn(ResourceRoot.Messages.GetString(10668), global::System.Type.GetTypeFromHandle(global::App.Reflection.MetadataResolver.GetTypeHandle(16777305)), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.DiffPressureValveMinAuthorityColumn2);
                this.PipeNumberColumn2.MaxLength = 10;
                this.ForeNodeNumberColumn2.MaxLength = 10;
                this.BackNodeNumberColumn2.MaxLength = 10;
                this.PipeStyleColumn2.MaxLength = 50;
                this.SetPipeSizeColumn.MaxLength = 10;
                this.BalanceValveStyleColumn.MaxLength = 50;
                this.DiffPressureValveStyleColumn.MaxLength = 50;
                this.FlowControlValveStyleColumn.MaxLength = 50;
                this.ShowPipeNumberColumn.MaxLength = 10;
                this.GavePressureValvePipeNumberColumn.MaxLength = 10;
                this.ControlLineNumberColumn2.MaxLength = 10;
            }
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PipeTableRow NewPipeTableRow() {
                return ((PipeTableRow)(this.NewRow()));
            }

            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new PipeTableRow(builder);
            }

            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(PipeTableRow);
            }

            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.pipeTableRowChangedHandler != null)) {
                    this.pipeTableRowChangedHandler(this, new PipeTableRowChangeEvent(((PipeTableRow)(e.Row)), e.Action));
                }
            }

            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.pipeTableRowChangingHandler != null)) {
                    this.pipeTableRowChangingHandler(this, new PipeTableRowChangeEvent(((PipeTableRow)(e.Row)), e.Action));
                }
            }

            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.pipeTableRowDeletedHandler != null)) {
                    this.pipeTableRowDeletedHandler(this, new PipeTableRowChangeEvent(((PipeTableRow)(e.Row)), e.Action));
                }
            }

            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.pipeTableRowDeletingHandler != null)) {
                    this.pipeTableRowDeletingHandler(this, new PipeTableRowChangeEvent(((PipeTableRow)(e.Row)), e.Action));
                }
            }

            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemovePipeTableRow(PipeTableRow row) {
                this.Rows.Remove(row);
            }
        }

    }
}
