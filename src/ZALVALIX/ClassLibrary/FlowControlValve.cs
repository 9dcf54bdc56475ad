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
    /// FlowControlValve
    /// </summary>
    public class FlowControlValve : UserControl, IComponentConnector {
        
        internal System.Windows.Controls.Button ShowBtn;
        
        private bool _contentLoaded;
        
        public static readonly DependencyProperty DeltaX_TimesProperty = DependencyProperty.Register("DeltaX_Times", typeof(double), typeof(ZALVALIX.ClassLibrary.FlowControlValve), new PropertyMetadata(0.0));
        
        private bool _IsCanMove;
        
        private string _FatherPipeNumber;
        
        private bool _IsSetSize;
        
        private int _SelectStyleIndex;
        
        private string _SelectStyle;
        
        private int _SetSizeIndex;
        
        private string _SetSize;
        
        private int _Cal_SizeIndex;
        
        private string _Cal_Size;
        
        private double _MaxFlowReductionFactor;
        
        private double _MinWorkPressAmplificationFactor;
        
        private double _Flow;
        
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
        
        public string FatherPipeNumber {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get {
                return _FatherPipeNumber;
            }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set {
                _FatherPipeNumber = value;
            }
        }
        
        public bool IsSetSize {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get {
                return _IsSetSize;
            }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set {
                _IsSetSize = value;
            }
        }
        
        public int SelectStyleIndex {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get {
                return _SelectStyleIndex;
            }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set {
                _SelectStyleIndex = value;
            }
        }
        
        public string SelectStyle {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get {
                return _SelectStyle;
            }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set {
                _SelectStyle = value;
            }
        }
        
        public int SetSizeIndex {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get {
                return _SetSizeIndex;
            }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set {
                _SetSizeIndex = value;
            }
        }
        
        public string SetSize {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get {
                return _SetSize;
            }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set {
                _SetSize = value;
            }
        }
        
        public int Cal_SizeIndex {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get {
                return _Cal_SizeIndex;
            }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set {
                _Cal_SizeIndex = value;
            }
        }
        
        public string Cal_Size {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get {
                return _Cal_Size;
            }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set {
                _Cal_Size = value;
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
        
        public double MaxFlowReductionFactor {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get {
                return _MaxFlowReductionFactor;
            }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set {
                _MaxFlowReductionFactor = value;
            }
        }
        
        public double MinWorkPressAmplificationFactor {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get {
                return _MinWorkPressAmplificationFactor;
            }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set {
                _MinWorkPressAmplificationFactor = value;
            }
        }
        
        public double Flow {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get {
                return _Flow;
            }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set {
                _Flow = value;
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
        public FlowControlValve() {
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
            System.Uri resourceLocater = new System.Uri("/ZALVALIX;component/classlibrary/flowcontrolvalve.xaml", System.UriKind.Relative);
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
