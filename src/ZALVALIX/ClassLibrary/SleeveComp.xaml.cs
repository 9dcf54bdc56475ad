/*
 * A sleeve control that carries the number of its parent pipe, a plain Angle value and a bindable
 * DeltaX_Times factor.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZALVALIX.ClassLibrary
{
    /// <summary>
    /// SleeveComp.xaml 的交互逻辑
    /// </summary>
    public partial class SleeveComp : UserControl
    {
      
        public bool IsCanMove { get; set; }

        public string FatherPipeNumber { get; set; }

        /// <summary>
        /// Registration is keyed by owner type, so reusing the name DeltaX_Times in another control
        /// does not clash.
        /// </summary>
        public static readonly DependencyProperty DeltaX_TimesProperty =
            DependencyProperty.Register("DeltaX_Times", typeof(double), typeof(SleeveComp), new PropertyMetadata((double)0));
        public double DeltaX_Times
        {
            get { return (double)GetValue(DeltaX_TimesProperty); }
            set { SetValue(DeltaX_TimesProperty, value); }
        }

        /// <summary>
        /// Unlike DeltaX_Times, Angle is a plain CLR property, so it cannot be bound, styled or
        /// animated.
        /// </summary>
        public double Angle { get; set; }
        public SleeveComp()
        {
            InitializeComponent();
        }

    }
}
