namespace ZALVALIX.ClassLibrary {
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    
    
    /// <summary>
    /// House
    /// </summary>
    public class House : UserControl, IComponentConnector {

        internal System.Windows.Controls.Button ShowBtn;
        
        internal System.Windows.Controls.TextBlock BindingHeat;
        
        internal System.Windows.Controls.TextBlock BindingH;
        
        private bool _contentLoaded;
        
        public static readonly DependencyProperty HeatingLoadProperty = DependencyProperty.Register("HeatingLoad", typeof(double), typeof(ZALVALIX.ClassLibrary.House), new PropertyMetadata(0.0));
        
        public static readonly DependencyProperty PressureDropProperty = DependencyProperty.Register("PressureDrop", typeof(double), typeof(ZALVALIX.ClassLibrary.House), new PropertyMetadata(0.0));
        
        public static readonly DependencyProperty AngleProperty = DependencyProperty.Register("Angle", typeof(double), typeof(ZALVALIX.ClassLibrary.House), new PropertyMetadata(0.0));
        
        private string _HouseNumber;
        
        private string _ForeNodeNumber;
        
        private string _BackNodeNumber;
        
        private int _IntForeNodeNumber;
        
        private int _IntBackNodeNumber;
        
        private string _StrAngle;
        
        private string _TakeOverStyle;
        
        private string _PipeSize;
        
        private int _PipeSizeIndex;
        
        private string _PipeStyle;
        
        private int _PipeStyleIndex;
        
        private int _CalculationNumber;

        public string HouseNumber {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get {
                return _HouseNumber;
            }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set {
                _HouseNumber = value;
            }
        }
        
        public string ForeNodeNumber {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get {
                return _ForeNodeNumber;
            }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set {
                _ForeNodeNumber = value;
            }
        }
        
        public string BackNodeNumber {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get {
                return _BackNodeNumber;
            }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set {
                _BackNodeNumber = value;
            }
        }
        
        public int IntForeNodeNumber {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get {
                return _IntForeNodeNumber;
            }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set {
                _IntForeNodeNumber = value;
            }
        }
        
        public int IntBackNodeNumber {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get {
                return _IntBackNodeNumber;
            }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set {
                _IntBackNodeNumber = value;
            }
        }
        
        public string StrAngle {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get {
                return _StrAngle;
            }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set {
                _StrAngle = value;
            }
        }
        
        public string TakeOverStyle {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get {
                return _TakeOverStyle;
            }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set {
                _TakeOverStyle = value;
            }
        }
        
        public double HeatingLoad {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get {
                return ((double)(this.GetValue(HeatingLoadProperty)));
            }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set {
                this.SetValue(HeatingLoadProperty, value);
            }
        }
        
        public double PressureDrop {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get {
                return ((double)(this.GetValue(PressureDropProperty)));
            }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set {
                this.SetValue(PressureDropProperty, value);
            }
        }
        
        public string PipeSize {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get {
                return _PipeSize;
            }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set {
                _PipeSize = value;
            }
        }
        
        public int PipeSizeIndex {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get {
                return _PipeSizeIndex;
            }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set {
                _PipeSizeIndex = value;
            }
        }
        
        public string PipeStyle {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get {
                return _PipeStyle;
            }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set {
                _PipeStyle = value;
            }
        }
        
        public int PipeStyleIndex {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get {
                return _PipeStyleIndex;
            }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set {
                _PipeStyleIndex = value;
            }
        }
        
        public int CalculationNumber {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get {
                return _CalculationNumber;
            }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set {
                _CalculationNumber = value;
            }
        }
        
        public double Angle {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get {
                return ((double)(this.GetValue(AngleProperty)));
            }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set {
                this.SetValue(AngleProperty, value);
            }
        }
        
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public House() {
            this.InitializeComponent();
            this.DataContext = this;
        }
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [DebuggerNonUserCodeAttribute()]
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/ZALVALIX;component/classlibrary/house.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [DebuggerNonUserCodeAttribute()]
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.ShowBtn = ((System.Windows.Controls.Button)(target));
            return;
            case 2:
            this.BindingHeat = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 3:
            this.BindingH = ((System.Windows.Controls.TextBlock)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
