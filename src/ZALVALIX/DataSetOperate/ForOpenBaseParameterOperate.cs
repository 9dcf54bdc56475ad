/*
 * Copies project and valve settings from the first row of two named tables in a loaded DataSet
 * into the caller's variables through ref parameters. The two methods handle failure differently:
 * the base-parameter reader lets exceptions propagate, while the valve reader reports them and
 * returns normally.
 */
using System;
using System.Data;
using System.Windows;

namespace  ZALVALIX.DataSetOperate
{
    public static class ForOpenBaseParameterOperate
    {
        //为打开超启动的常参赋值
        public static void OpenBuildBaseParameter(DataSet ds, ref double thisVersion, ref string projectName, ref double supplyWaterTemp,
                                     ref double returnWaterTemp, ref string pipeStyle, ref int pipeStyleIndex, ref double pipeRoughtness,
                                     ref double smallEconomicResistance, ref double largeEconomicResistance, ref double maxResistance,
                                     ref double maxCoeNotBalance, ref double mediumDensity, ref double mediumViscosity)
        {
            // There is no try block, so failures reach the caller. A missing table makes the Rows
            // access throw NullReferenceException, and an empty table makes Rows[0] throw.
            DataTable dt = ds.Tables["basForm"];
            DataRow dr = dt.Rows[0];

            // Assignment stops at the first column that is missing or fails conversion. Variables
            // assigned before that point keep their new values, and the rest keep the caller's
            // values.
            thisVersion = Convert.ToDouble(dr["Version"]);
            // Convert.ToString turns DBNull into an empty string, whereas the numeric conversions
            // throw InvalidCastException on DBNull.
            projectName = Convert.ToString(dr["ProjectName"]);
            supplyWaterTemp = Convert.ToDouble(dr["SupplyWaterTemp"]);
            returnWaterTemp = Convert.ToDouble(dr["ReturnWaterTemp"]);
            pipeStyle = Convert.ToString(dr["PipeStyle"]);
            pipeStyleIndex = Convert.ToInt32(dr["PipeStyleIndex"]);
            // Numeric text is parsed with the current culture, so a value such as "0.2" depends on
            // the decimal separator in use.
            pipeRoughtness = Convert.ToDouble(dr["PipeRoughtness"]);
            smallEconomicResistance = Convert.ToDouble(dr["SmallEconomicResistance"]);
            largeEconomicResistance = Convert.ToDouble(dr["LargeEconomicResistance"]);
            maxResistance = Convert.ToDouble(dr["MaxResistance"]);
            maxCoeNotBalance = Convert.ToDouble(dr["MaxCoeNotBalance"]);
            mediumDensity = Convert.ToDouble(dr["MediumDensity"]);
            mediumViscosity = Convert.ToDouble(dr["MediumViscosity"]);
        }

        //为打开超启动的调节阀参赋值
        public static void OpenBuildValveParameter(DataSet ds, ref double BalanceValveMinAuthority, ref double BalanceValveMinReductionFactor,
                                                ref double BalanceValveMaxReductionFactor, ref double DiffPressureValveMaxFlowReductionFactor,
                                                ref double DiffPressureValveMinWorkPressAmplificationFactor, ref double DiffPressureValveMinControlPressAmplificationFactor,
                                                ref double DiffPressureValveMinAuthority, ref double FlowControlValveMaxFlowReductionFactor, 
                                                ref double FlowControlValveMinWorkPressAmplificationFactor)
        {
            // Any exception is shown in a message box and swallowed. The caller cannot tell
            // whether all nine values were read, and a failure leaves some variables updated and
            // the others unchanged.
            try
            {
                DataTable dt = ds.Tables["valForm"];//读取表格

                DataRow dr = dt.Rows[0];//读取行

                BalanceValveMinAuthority = Convert.ToDouble(dr["BalanceValveMinAuthority"]);
                BalanceValveMinReductionFactor = Convert.ToDouble(dr["BalanceValveMinReductionFactor"]);
                BalanceValveMaxReductionFactor = Convert.ToDouble(dr["BalanceValveMaxReductionFactor"]);
                DiffPressureValveMaxFlowReductionFactor = Convert.ToDouble(dr["DiffPressureValveMaxFlowReductionFactor"]);
                DiffPressureValveMinWorkPressAmplificationFactor = Convert.ToDouble(dr["DiffPressureValveMinWorkPressAmplificationFactor"]);
                DiffPressureValveMinControlPressAmplificationFactor = Convert.ToDouble(dr["DiffPressureValveMinControlPressAmplificationFactor"]);
                DiffPressureValveMinAuthority = Convert.ToDouble(dr["DiffPressureValveMinAuthority"]);
                FlowControlValveMaxFlowReductionFactor = Convert.ToDouble(dr["FlowControlValveMaxFlowReductionFactor"]);
                FlowControlValveMinWorkPressAmplificationFactor = Convert.ToDouble(dr["FlowControlValveMinWorkPressAmplificationFactor"]);
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
            }
   
        }
    }
}
