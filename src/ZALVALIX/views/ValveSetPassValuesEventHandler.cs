/*
 * Declares a callback type that hands valve settings over as seventeen positional values: an index
 * and a name for each of the balance, differential-pressure and flow-control valves, then their
 * nine double factors, then two flags.
 */
namespace ZALVALIX.views
{
      /// <summary>
      /// The doubles are grouped by valve kind: three for the balance valve, four for the
      /// differential-pressure valve and two for the flow-control valve. Neighbouring doubles share
      /// a type, so a swapped argument still compiles, and handlers and invokers must keep this
      /// exact order.
      /// </summary>
      public delegate void ValveSetPassValuesEventHandler(int BalanceValveSelectedIndex,
                                                         string BalanceValveName,
                                                         int DiffPressureValveSelectedIndex,
                                                         string DiffPressureValveName,
                                                         int FlowControlValveSelectedIndex,
                                                         string FlowControlValveName,
                                                         double BalanceValveMinAuthority,
                                                         double BalanceValveMinReductionFactor,
                                                         double BalanceValveMaxReductionFactor,
                                                         double DiffPressureValveMaxFlowReductionFactor,
                                                         double DiffPressureValveMinWorkPressAmplificationFactor,
                                                         double DiffPressureValveMinControlPressAmplificationFactor,
                                                         double DiffPressureValveMinAuthority,
                                                         double FlowControlValveMaxFlowReductionFactor,
                                                         double FlowControlValveMinWorkPressAmplificationFactor,
                                                         bool _isApplyExitingBalanceValve,
                                                         bool _isApplyExitingDiffPressureValve
                                                         );
}
