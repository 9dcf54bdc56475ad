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
    /// HeatMeter
    /// </summary>
    public class HeatMeter : UserControl, IComponentConnector {
        
        internal System.Windows.Controls.Button ShowBtn;
        
        private bool _contentLoaded;
        
        public static readonly DependencyProperty DeltaX_TimesProperty = DependencyProperty.Register("DeltaX_Times", typeof(double), typeof(ZALVALIX.ClassLibrary.HeatMeter), new PropertyMetadata(0.0));
        
        private bool _IsCanMove;
        
        private string _PipeNumber;
        
        private double _DeltaX_Multiple;
        
        private double _Angle;
        
        public bool IsCanMove {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get {
                return _IsCanMove;
            }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set {
                _IsCanMove = value;
            }
        }
        
        public string PipeNumber {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get {
                return _PipeNumber;
            }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set {
                _PipeNumber = value;
            }
        }
        
        public double DeltaX_Multiple {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get {
                return _DeltaX_Multiple;
            }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set {
                _DeltaX_Multiple = value;
            }
        }
        
        public double DeltaX_Times {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get {
                return ((double)(this.GetValue(DeltaX_TimesProperty)));
            }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set {
                this.SetValue(DeltaX_TimesProperty, value);
            }
        }
        
        public double Angle {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get {
                return _Angle;
            }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set {
                _Angle = value;
            }
        }
        
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public HeatMeter() {
            this.InitializeComponent();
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
            System.Uri resourceLocater = new System.Uri("/ZALVALIX;component/classlibrary/heatmeter.xaml", System.UriKind.Relative);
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
            }
            this._contentLoaded = true;
        }
    }
}
