/*
 * A WPF user control that carries a balance valve's sizing data alongside its visual. Most values
 * are plain auto-properties, often in pairs of a ForeCast value and a current one, which outside
 * code sets and reads without change notification. Only DeltaX_Times goes through the WPF property
 * system, so it alone can be a binding target, styled or animated, and it defaults to 0.0.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ZALVALIX.ClassLibrary
{
    public partial class BalanceValve : UserControl
    {
        public bool IsCanMove { get; set; }
        public string FatherPipeNumber { get; set; }
        public int SelectStyleIndex { get; set; }
        public string SelectStyle { get; set; }
        /// <summary>
        /// Registered under the name "DeltaX_Times" with owner BalanceValve; that name must match
        /// the CLR wrapper below for XAML and bindings to resolve it.
        /// </summary>
        public static readonly DependencyProperty DeltaX_TimesProperty =
            DependencyProperty.Register("DeltaX_Times", typeof(double), typeof(BalanceValve), new PropertyMetadata(0.0d));
        public double DeltaX_Times
        {
            // Bindings call GetValue/SetValue directly and skip this getter and setter, so logic
            // added here would not run for them.
            get { return (double)GetValue(DeltaX_TimesProperty); }
            set { SetValue(DeltaX_TimesProperty, value); }
        }
        public double Flow { get; set; }
        public double ForeCastKvs { get; set; }
        public double Kvs { get; set; }
        public double ForeCastKv { get; set; }
        public double Kv { get; set; }
        public int ForeCastSizeIndex { get; set; }
        public int SizeIndex { get; set; }
        public string ForeCastSize { get; set; }
        public string Size { get; set; }
        public double ForeCastValveAuthority { get; set; }
        public double ForeCastResistance { get; set; }
        public double Resistance { get; set; }
        public double ForeCastAdditionalResistance { get; set; }
        public double AdditionalResistance { get; set; }
        public double MinAuthority { get; set; }
        public double Authority { get; set; }
        public double ForeCastAuthority { get; set; }
        public double MaxReductionFactor { get; set; }
        public double MinReductionFactor { get; set; }
        public Node ControlLoopForeNode { get; set; }
        public Node ControlLoopBackNode { get; set; }
        /// <summary>
        /// Null until assigned, as are the other list and Node properties, so callers must set them
        /// before reading.
        /// </summary>
        public List<List<Pipe>> ControlLoopList { get; set; }
        public double ForeCastControlLoopsMaxResistance { get; set; }
        public double ControlLoopsMaxResistance { get; set; }
        public double MinKv { get; set; }
        public double ForeCastMinKv { get; set; }
        public List<Pipe> MaxResistanceControlLoopList { get; set; }

        public BalanceValve()
        {
            InitializeComponent();
        }
    }
}
