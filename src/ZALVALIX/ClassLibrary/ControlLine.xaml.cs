/*
 * A WPF user control that exposes Angle as a dependency property defaulting to 0.0, so it can be
 * bound, styled or animated, while ControlLineNumber is a plain property with no change
 * notification.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZALVALIX.ClassLibrary
{
    public partial class ControlLine : UserControl
    {
        public string ControlLineNumber { get; set; }
        public static readonly DependencyProperty AngleProperty =
            DependencyProperty.Register("Angle", typeof(double), typeof(ControlLine), new PropertyMetadata(0.0d));
        public double Angle
        {
            get { return (double)GetValue(AngleProperty); }
            set { SetValue(AngleProperty, value); }
        }

        public ControlLine()
        {
            InitializeComponent();
        }
    }
}
