/*
 * A WPF user control that stores one pipe's data: node numbers, position, fitting and valve flags
 * and counts, chosen sizes, and hydraulic values in a forecast set and a final set. Only Angle and
 * Slope are dependency properties. Every other member is a plain auto-property that this class
 * stores without notifying anyone of changes, checking it or deriving it from other members. The
 * constructor loads the XAML part first. It then makes the control its own DataContext, so
 * bindings in the markup read these properties directly.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using RecentFileListLib;

namespace ZALVALIX.ClassLibrary
{
    /// <summary>
    /// Pipe.xaml の相互作用ロジック
    /// </summary>
    public partial class Pipe : UserControl
    {

        /// <summary>
        /// Registered with owner type Pipe and a default of 0.0, so Angle reads 0.0 until it is
        /// set. The default must be a double literal: WPF rejects a default whose type differs from
        /// the registered type, so writing 0 would box an int and make the type initializer throw.
        /// </summary>
        public static readonly DependencyProperty AngleProperty = DependencyProperty.Register("Angle", typeof(double), typeof(Pipe), new PropertyMetadata(0.0));
        /// <summary>
        /// Follows the same registration pattern as AngleProperty. Besides Angle, this is the only
        /// value the WPF property system tracks, so only these two can be binding targets, styled
        /// or animated.
        /// </summary>
        public static readonly DependencyProperty SlopeProperty = DependencyProperty.Register("Slope", typeof(double), typeof(Pipe), new PropertyMetadata(0.0));

        /// <summary>
        /// Identifier strings are stored as given, with no format or uniqueness check here, so two
        /// Pipe controls can carry the same number.
        /// </summary>
        public string PipeNumber
        {
            get;
            set;
        }

        /// <summary>
        /// The string node numbers and the Int node numbers below are independent stores. For
        /// example, setting ForeNodeNumber to "12" leaves IntForeNodeNumber at 0 until it is
        /// assigned too.
        /// </summary>
        public string ForeNodeNumber
        {
            get;
            set;
        }

        public string BackNodeNumber
        {
            get;
            set;
        }

        public int IntForeNodeNumber
        {
            get;
            set;
        }

        public int IntBackNodeNumber
        {
            get;
            set;
        }

        /// <summary>
        /// InitDistance and InitAngle are kept apart from Distance and Angle, and nothing in this
        /// class copies one into the other.
        /// </summary>
        public double InitDistance
        {
            get;
            set;
        }

        public double InitAngle
        {
            get;
            set;
        }

        public double Distance
        {
            get;
            set;
        }

        /// <summary>
        /// This is the CLR wrapper over AngleProperty. XAML and bindings write the dependency
        /// property directly without calling this setter, so logic placed in the setter would not
        /// run for those writes. The getter's cast holds because the property system only accepts
        /// double values for this property.
        /// </summary>
        public double Angle
        {
            get { return (double)GetValue(AngleProperty); }
            set { SetValue(AngleProperty, value); }
        }

        public int ShowStyle
        {
            get;
            set;
        }

        /// <summary>
        /// PointX and PointY are plain doubles. Their setters raise no notification from this
        /// class, so a reader that cached them will not see later writes on its own.
        /// </summary>
        public double PointX
        {
            get;
            set;
        }

        public double PointY
        {
            get;
            set;
        }

        /// <summary>
        /// Holds a value of a type nested in MainWindow, which makes this control depend on that
        /// window's type.
        /// </summary>
        public MainWindow.OperateMode OperateMode
        {
            get;
            set;
        }

        /// <summary>
        /// The presence flags each default to false and are independent of one another; no
        /// combination of them is checked here.
        /// </summary>
        public bool HasDiffPressureValve
        {
            get;
            set;
        }

        public bool HasFlowControlValve
        {
            get;
            set;
        }

        public bool HasBalanceValve
        {
            get;
            set;
        }

        public bool HasHighThermoStaticValve
        {
            get;
            set;
        }

        public bool HasLowThermoStaticValve
        {
            get;
            set;
        }

        public bool HasHeatMeter
        {
            get;
            set;
        }

        public bool HasUserHeatMeter
        {
            get;
            set;
        }

        /// <summary>
        /// Flag and count are stored separately for the strainer, sleeve and bellows items.
        /// HasY_Strainer can be true while Y_StrainerNumber is still 0, so a count does not follow
        /// from its flag.
        /// </summary>
        public bool HasY_Strainer
        {
            get;
            set;
        }

        public int Y_StrainerNumber
        {
            get;
            set;
        }

        public bool HasSleeveComp
        {
            get;
            set;
        }

        public int SleeveCompNumber
        {
            get;
            set;
        }

        public bool HasBellowsComp
        {
            get;
            set;
        }

        public int BellowsCompNumber
        {
            get;
            set;
        }

        public bool HasFloorThermoStaticValve
        {
            get;
            set;
        }

        /// <summary>
        /// Fitting counts are signed ints defaulting to 0, and any value, negative included, is
        /// kept as assigned.
        /// </summary>
        public int IntReturnElbowNumber
        {
            get;
            set;
        }

        public int IntBackAndForthElbowNumber
        {
            get;
            set;
        }

        /// <summary>
        /// Several selections are kept as a string plus an index, such as PipeStyle/PipeStyleIndex,
        /// SetPipeSize/SetPipeSizeIndex, CalculationSize/CalculationSizeIndex, Size/SizeIndex and
        /// the valve style pairs. This class never syncs the two halves of a pair, so both must be
        /// written together to stay consistent.
        /// </summary>
        public string PipeStyle
        {
            get;
            set;
        }

        public int PipeStyleIndex
        {
            get;
            set;
        }

        public double Length
        {
            get;
            set;
        }

        public int IntStopValveNumber
        {
            get;
            set;
        }

        public int IntGateValveNumber
        {
            get;
            set;
        }

        public int IntButterflyValveNumber
        {
            get;
            set;
        }

        public int IntElbowNumber
        {
            get;
            set;
        }

        /// <summary>
        /// IsSetPipeSize, SetPipeSize and AcceptSetPipeSize are three separate stores. A size
        /// string can be present while either flag is false.
        /// </summary>
        public bool IsSetPipeSize
        {
            get;
            set;
        }

        public string SetPipeSize
        {
            get;
            set;
        }

        public int SetPipeSizeIndex
        {
            get;
            set;
        }

        public string CalculationSize
        {
            get;
            set;
        }

        public int CalculationSizeIndex
        {
            get;
            set;
        }

        /// <summary>
        /// These inputs and results are doubles defaulting to 0.0, with no units or ranges
        /// enforced. This class does no arithmetic on them, so a stored zero stays zero.
        /// </summary>
        public double HeatLoad
        {
            get;
            set;
        }

        public double Flow
        {
            get;
            set;
        }

        public double ReferanceData
        {
            get;
            set;
        }

        public double ForeCastVelocity
        {
            get;
            set;
        }

        public double Velocity
        {
            get;
            set;
        }

        public int BalanceValveStyleIndex
        {
            get;
            set;
        }

        public int DiffPressureValveStyleIndex
        {
            get;
            set;
        }

        public int FlowControlValveStyleIndex
        {
            get;
            set;
        }

        public string BalanceValveStyle
        {
            get;
            set;
        }

        public string DiffPressureValveStyle
        {
            get;
            set;
        }

        public string FlowControlValveStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Valve limits and factors are stored per pipe rather than shared, so two pipes can hold
        /// different minimum authorities or reduction factors.
        /// </summary>
        public double BalanceValveMinAuthority
        {
            get;
            set;
        }

        public double BalanceValveMaxReductionFactor
        {
            get;
            set;
        }

        public double BalanceValveMinReductionFactor
        {
            get;
            set;
        }

        public double DiffPressureValveMaxFlowReductionFactor
        {
            get;
            set;
        }

        public double DiffPressureValveMinWorkPressAmplificationFactor
        {
            get;
            set;
        }

        public double DiffPressureValveMinControlPressAmplificationFactor
        {
            get;
            set;
        }

        public double DiffPressureValveMinAuthority
        {
            get;
            set;
        }

        public double FlowControlValveMaxFlowReductionFactor
        {
            get;
            set;
        }

        public double FlowControlValveMinWorkPressAmplificationFactor
        {
            get;
            set;
        }

        public double Roughtness
        {
            get;
            set;
        }

        /// <summary>
        /// The ForeCast members mirror unprefixed members further down, such as size,
        /// InternalDiameter, ReynoldsNumber, RelativeRoughtness, Lamda, VelocityPressure,
        /// SpecificFrictionalHeadLoss, OnWayResistance and the equivalent lengths. The two sets are
        /// stored independently, so writing one never changes the other.
        /// </summary>
        public int ForeCastCalculationSizeIndex
        {
            get;
            set;
        }

        public string ForeCastCalculationSize
        {
            get;
            set;
        }

        public double ForeCastInternalDiameter
        {
            get;
            set;
        }

        public double ForeCastReynoldsNumber
        {
            get;
            set;
        }

        public double ForeCastRelativeRoughtness
        {
            get;
            set;
        }

        public double ForeCastLamda
        {
            get;
            set;
        }

        public double ForeCastVelocityPressure
        {
            get;
            set;
        }

        public double ForeCastSpecificFrictionalHeadLoss
        {
            get;
            set;
        }

        public double ForeCastOnWayResistance
        {
            get;
            set;
        }

        public double InternalDiameter
        {
            get;
            set;
        }

        public double ReynoldsNumber
        {
            get;
            set;
        }

        public double RelativeRoughtness
        {
            get;
            set;
        }

        public double Lamda
        {
            get;
            set;
        }

        public double VelocityPressure
        {
            get;
            set;
        }

        public double SpecificFrictionalHeadLoss
        {
            get;
            set;
        }

        public double OnWayResistance
        {
            get;
            set;
        }

        public bool AcceptSetPipeSize
        {
            get;
            set;
        }

        public int NodeToElbowNumber
        {
            get;
            set;
        }

        public int DivisionStraightNumber
        {
            get;
            set;
        }

        /// <summary>
        /// Each Division or Combination kind has a count plus a forecast and a final equivalent
        /// length. The length is not derived from the count here: setting DivisionStraightNumber to
        /// 2 leaves DivisionStraightEqualLenght at whatever was last assigned.
        /// </summary>
        public double ForeCastDivisionStraightEqualLenght
        {
            get;
            set;
        }

        public double DivisionStraightEqualLenght
        {
            get;
            set;
        }

        public int DivisionSideNumber
        {
            get;
            set;
        }

        public double ForeCastDivisionSideEqualLenght
        {
            get;
            set;
        }

        public double DivisionSideEqualLenght
        {
            get;
            set;
        }

        public int CombinationStraightNumber
        {
            get;
            set;
        }

        public double ForeCastCombinationStraightEqualLenght
        {
            get;
            set;
        }

        public double CombinationStraightEqualLenght
        {
            get;
            set;
        }

        public int CombinationSideNumber
        {
            get;
            set;
        }

        public double ForeCastCombinationSideEqualLenght
        {
            get;
            set;
        }

        public double CombinationSideEqualLenght
        {
            get;
            set;
        }

        public int DivisionTeeNumber
        {
            get;
            set;
        }

        public double ForeCastDivisionTeeEqualLenght
        {
            get;
            set;
        }

        public double DivisionTeeEqualLenght
        {
            get;
            set;
        }

        public int CombinationTeeNumber
        {
            get;
            set;
        }

        public double ForeCastCombinationTeeEqualLenght
        {
            get;
            set;
        }

        public double CombinationTeeEqualLenght
        {
            get;
            set;
        }

        /// <summary>
        /// As with Angle, bindings and XAML bypass this wrapper and write SlopeProperty directly.
        /// </summary>
        public double Slope
        {
            get { return (double)GetValue(SlopeProperty); }
            set { SetValue(SlopeProperty, value); }
        }

        public double ForeCastElbowEqualLenght
        {
            get;
            set;
        }

        public double ForeCastGateValveEqualLenght
        {
            get;
            set;
        }

        public double ForeCastStopValveEqualLenght
        {
            get;
            set;
        }

        public double ForeCastButterflyValveEqualLenght
        {
            get;
            set;
        }

        public double ForeCastSleeveCompEqualLenght
        {
            get;
            set;
        }

        public double ForeCastBellowsCompEqualLenght
        {
            get;
            set;
        }

        public double ForeCastY_StrainerEqualLenght
        {
            get;
            set;
        }


        public int ReducerNumber
        {
            get;
            set;
        }

        public double ForeCastReducerEqualLenght
        {
            get;
            set;
        }
        /// <summary>
        /// The totals are stored, not computed: nothing here sums the elbow, valve, compensator,
        /// strainer or reducer lengths. For example, if ElbowEqualLenght becomes 1.5 and
        /// GateValveEqualLenght becomes 0.3, TotalEqualLenght keeps its old value until something
        /// assigns it.
        /// </summary>
        public double ForeCastTotalEqualLenght
        {
            get;
            set;
        }

        public double ReducerEqualLenght
        {
            get;
            set;
        }

        public double TotalEqualLenght
        {
            get;
            set;
        }

        public double ElbowEqualLenght
        {
            get;
            set;
        }

        public double GateValveEqualLenght
        {
            get;
            set;
        }

        public double StopValveEqualLenght
        {
            get;
            set;
        }

        public double ButterflyValveEqualLenght
        {
            get;
            set;
        }

        public double SleeveCompEqualLenght
        {
            get;
            set;
        }

        public double BellowsCompEqualLenght
        {
            get;
            set;
        }

        public double Y_StrainerEqualLenght
        {
            get;
            set;
        }

        /// <summary>
        /// The fitting and total resistances are likewise assigned values. TotalResistance does not
        /// read OnWayResistance or TotalFittingResistance in this class.
        /// </summary>
        public double ForeCastTotalFittingResistance
        {
            get;
            set;
        }

        public double ForeCastTotalResistance
        {
            get;
            set;
        }

        public double TotalFittingResistance
        {
            get;
            set;
        }

        public double TotalResistance
        {
            get;
            set;
        }

        public int SizeIndex
        {
            get;
            set;
        }

        public string Size
        {
            get;
            set;
        }

        public string ForeCastSize
        {
            get;
            set;
        }


        public double ForeCastBalanceValveResistance
        {
            get;
            set;
        }

        public double BalanceValveResistance
        {
            get;
            set;
        }

        public double DiffPressureValveResistance
        {
            get;
            set;
        }

        public double FlowControlValveResistance
        {
            get;
            set;
        }

        /// <summary>
        /// The orifice flag, resistance and diameter are three independent values, so a nonzero
        /// resistance can sit beside a false flag.
        /// </summary>
        public bool HasRestrictionOrifice
        {
            get;
            set;
        }

        public double RestrictionOrificeResistance
        {
            get;
            set;
        }
        public double RestrictionOrificeDiameter
        {
            get;
            set;
        }

        public double ForeCastAdditionalResistanceByBalanceValve
        {
            get;
            set;
        }

        public double AdditionalResistanceByBalanceValve
        {
            get;
            set;
        }

        public double ForeCastAdditionalResistanceByAddBalanceValve
        {
            get;
            set;
        }

        public double AdditionalResistanceByDiffPressureValve
        {
            get;
            set;
        }

        /// <summary>
        /// GavePressureValvePipeNumber and ControlLineNumber are plain strings. No lookup or
        /// existence check is made on them here.
        /// </summary>
        public bool IsGavePressureToDiffPressureValve
        {
            get;
            set;
        }

        public string GavePressureValvePipeNumber
        {
            get;
            set;
        }

        public bool IsMinSize
        {
            get;
            set;
        }

        public string ControlLineNumber
        {
            get;
            set;
        }

        public bool HasAddResistance
        {
            get;
            set;
        }

        public double AddResistance
        {
            get;
            set;
        }

        public double ForeCastAddResistance
        {
            get;
            set;
        }

        /// <summary>
        /// The added balance valve's style, size, Kv and resistances are separate values with no
        /// computation between them here. Changing AddBalanceValveKv updates neither
        /// AddBalnceValveResistance nor AddBalanceValveAdditionalResistance.
        /// </summary>
        public bool HasAddBalanceValve
        {
            get;
            set;
        }

        public string AddBalanceValveStyle
        {
            get;
            set;
        }

        public string AddBalanceValveSize
        {
            get;
            set;
        }

        public double AddBalanceValveKv
        {
            get;
            set;
        }

        public double AddBalnceValveResistance
        {
            get;
            set;
        }

        public double AddBalanceValveAdditionalResistance
        {
            get;
            set;
        }

        /// <summary>
        /// InitializeComponent loads the markup first. DataContext = this then makes markup
        /// bindings with no explicit source resolve against this control's own properties. It also
        /// replaces any DataContext the control would otherwise inherit from its parent.
        /// </summary>
        public Pipe()
        {
            try
            {
                InitializeComponent();
                DataContext = this;
            }
            catch (Exception ex)
            {
                // Reaching this handler means InitializeComponent failed. Only the message is
                // shown, construction still completes, and the DataContext assignment is skipped
                // because it comes after the failing call.
                MessageBox.Show(ex.Message);
            }
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
        }
    }
}
