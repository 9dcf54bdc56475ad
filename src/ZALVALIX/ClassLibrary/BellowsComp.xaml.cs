/*
 * A WPF user control whose plain properties are set from outside without change notification;
 * DeltaX_Times is a dependency property defaulting to 0.0, so it can be bound, styled or animated.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZALVALIX.ClassLibrary
{
    public partial class BellowsComp : UserControl
    {
        public bool IsCanMove { get; set; }
        public string FatherPipeNumber { get; set; }
        public static readonly DependencyProperty DeltaX_TimesProperty =
            DependencyProperty.Register("DeltaX_Times", typeof(double), typeof(BellowsComp), new PropertyMetadata(0.0d));
        public double DeltaX_Times
        {
            get { return (double)GetValue(DeltaX_TimesProperty); }
            set { SetValue(DeltaX_TimesProperty, value); }
        }

        public BellowsComp()
        {
            InitializeComponent();
        }
        private void ShowBtn_Click(object sender, RoutedEventArgs e) { }
    }
}
