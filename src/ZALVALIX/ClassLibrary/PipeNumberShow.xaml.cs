/*
 * A movable pipe-number control that exposes a bindable horizontal offset, DeltaX, together with a
 * plain movability flag.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZALVALIX.ClassLibrary
{
    /// <summary>
    /// PipeNumverShow.xaml 的交互逻辑
    /// </summary>
    public partial class PipeNumberShow : UserControl
    {
    
        public bool IsCanMove { get; set; }
        public double DeltaX
        {
            get { return (double)GetValue(DeltaXProperty); }
            set { SetValue(DeltaXProperty, value); }
        }

        /// <summary>
        /// The default is cast to double because the metadata default must match the registered
        /// type exactly. A plain int 0 would make registration throw.
        /// </summary>
        public static readonly DependencyProperty DeltaXProperty =
           DependencyProperty.Register("DeltaX", typeof(double), typeof(PipeNumberShow), new PropertyMetadata((double)0));

        public PipeNumberShow()
        {
            InitializeComponent();
        }
    }
}
