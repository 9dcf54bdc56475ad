/*
 * Places flow control valves on pipes drawn in a WPF canvas, lets the user drag them along their
 * pipe, and saves and restores them through a DataSet. A valve is built in one of two ways:
 * AddValveToPipe, from a pipe and a click point, or the DataSet path, from a saved row. Both bind
 * the valve's Canvas.Top and Canvas.Left, its rotation and its scale to the parent pipe, so the
 * valve follows whenever the pipe moves or turns. Its place along the pipe is stored only in
 * DeltaX_Times, the valve's offset from the pipe's left edge as a fraction of the pipe's width.
 * The three mouse handlers change that fraction while dragging and share state through the static
 * IsDragMove and BeginPoint. The Enable/Disable methods switch, across the selected tab's canvas,
 * between drag mode and click-to-open-dialog mode.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows;
using System.Windows.Media;
using System.Windows.Input;
using ZALVALIX.views;
using ZALVALIX.ClassLibrary;
using System.Data;
using App.Canvases;
using App.Converters;

namespace ZALVALIX.BuildModeOperate
{
    /// <summary>
    /// Stateless helper; the only state is the two static drag fields, which are shared by every
    /// valve, so only one drag can be in progress at a time.
    /// </summary>
    public class FlowControlValveOperate
    {
        /// <summary>
        /// Set on mouse-down in drag mode and cleared on mouse-up; MouseMove ignores movement while
        /// it is false.
        /// </summary>
        public static bool IsDragMove { get; set; }
        /// <summary>
        /// Canvas-space mouse position of the previous drag step; MouseMove resets it after each
        /// step, so each move applies only the movement since the last event.
        /// </summary>
        public static Point BeginPoint { get; set; }

        /// <summary>
        /// 构建流量阀
        /// </summary>
        /// <param name="pipe">依附管段</param>
        internal static void AddValveToPipe(ZALVALIX.ClassLibrary.Pipe pipe, Point point)
        {

            System.Windows.Controls.Canvas Cvs = pipe.Parent as System.Windows.Controls.Canvas;
            pipe.TranslatePoint(point, Cvs);
            FlowControlValve flowControlValve = new FlowControlValve();
            // Turns the click X into the stored fraction of pipe width; 12.5 matches the scale
            // center X set below. Example: point.X 112.5 on a pipe 400 wide gives (112.5 - 12.5) /
            // 400 = 0.25.
            flowControlValve.DeltaX_Times = (point.X - 12.5) / pipe.ActualWidth;
            Binding _Top = new Binding();
            _Top.Source = pipe;
            _Top.Path = new PropertyPath("(Canvas.Top)");
            // Top follows the pipe's Canvas.Top directly, so the valve keeps the pipe's vertical
            // position.
            flowControlValve.SetBinding(Canvas.TopProperty, _Top);

            Binding _Left_1 = new Binding();
            _Left_1.Source = pipe;
            _Left_1.Path = new PropertyPath("(Canvas.Left)");
            Binding _Left_2 = new Binding();
            _Left_2.Source = pipe;
            _Left_2.Path = new PropertyPath("ActualWidth");
            Binding _DeltaX_Times = new Binding();
            _DeltaX_Times.Source = flowControlValve;
            _DeltaX_Times.Path = new PropertyPath("DeltaX_Times");
            // Left is computed from the pipe's left, the pipe's width and the valve's own
            // DeltaX_Times; because DeltaX_Times is a binding source, writing it from the drag
            // handlers moves the valve.
            MultiBinding _Left = new MultiBinding();
            _Left.Bindings.Add(_Left_1);
            _Left.Bindings.Add(_Left_2);
            _Left.Bindings.Add(_DeltaX_Times);
            _Left.Converter = new DiffPressureValveOperate.DiffLeftConverter();
            flowControlValve.SetBinding(Canvas.LeftProperty, _Left);
            Cvs.Children.Add(flowControlValve);

            // The scale transform is added before the rotation, so the scale is applied first and
            // the rotation second.
            TransformGroup transform_Group = new TransformGroup();
            ScaleTransform scale_transform = new ScaleTransform();
            transform_Group.Children.Add(scale_transform);
            RotateTransform rotate_transform = new RotateTransform();
            transform_Group.Children.Add(rotate_transform);
            flowControlValve.RenderTransform = transform_Group;

            Binding _Pipe_Width = new Binding();
            _Pipe_Width.Source = flowControlValve;
            _Pipe_Width.Path = new PropertyPath("(Canvas.Left)");
            // Rotation center X comes from the pipe's left and the valve's current left, and it is
            // recomputed whenever the valve slides along the pipe.
            MultiBinding _RotateTransform_CenterX = new MultiBinding();
            _RotateTransform_CenterX.Bindings.Add(_Left_1);
            _RotateTransform_CenterX.Bindings.Add(_Pipe_Width);
            _RotateTransform_CenterX.Converter = new DiffPressureValveOperate.RotateCenterX_Converter();
            BindingOperations.SetBinding(rotate_transform, System.Windows.Media.RotateTransform.CenterXProperty,
                _RotateTransform_CenterX);
            rotate_transform.CenterY = 15;
            // The rotation angle tracks the pipe's Angle, so the valve turns with the pipe.
            Binding _RotateTransform_Angle = new Binding();
            _RotateTransform_Angle.Source = pipe;
            _RotateTransform_Angle.Path = new PropertyPath("Angle");
            BindingOperations.SetBinding(rotate_transform, System.Windows.Media.RotateTransform.AngleProperty,
                _RotateTransform_Angle);

            scale_transform.CenterX = 12.5;
            scale_transform.CenterY = 15;
            // One converted value from the pipe angle drives both ScaleX and ScaleY around (12.5,
            // 15).
            Binding _ScaleTransform = new Binding();
            _ScaleTransform.Source = pipe;
            _ScaleTransform.Path = new PropertyPath("Angle");
            _ScaleTransform.Converter = new PipeNumberBinder.AngleDirectionConverter();
            BindingOperations.SetBinding(scale_transform, System.Windows.Media.ScaleTransform.ScaleYProperty,
                _ScaleTransform);
            BindingOperations.SetBinding(scale_transform, System.Windows.Media.ScaleTransform.ScaleXProperty,
                _ScaleTransform);

            
            // Copies the valve settings stored on the pipe into the new valve and marks the pipe
            // as carrying a valve; ReMoveFlowControlValve clears that flag.
            flowControlValve.FatherPipeNumber = pipe.PipeNumber;
            flowControlValve.SelectStyleIndex = pipe.FlowControlValveStyleIndex;
            flowControlValve.SelectStyle = pipe.FlowControlValveStyle;
            flowControlValve.MaxFlowReductionFactor = pipe.FlowControlValveMaxFlowReductionFactor;
            flowControlValve.MinWorkPressAmplificationFactor = pipe.FlowControlValveMinWorkPressAmplificationFactor;
            pipe.HasFlowControlValve = true;

           

            //显示流量阀
            flowControlValve.AddHandler(FlowControlValve.MouseLeftButtonDownEvent, new MouseButtonEventHandler(left_GridSplitter_MouseLeftButtonDown), true);
            //拖动流量阀
            flowControlValve.AddHandler(FlowControlValve.MouseMoveEvent, new MouseEventHandler(left_GridSplitter_MouseMove), true);
            //停止拖动流量阀
            flowControlValve.AddHandler(FlowControlValve.MouseLeftButtonUpEvent, new MouseButtonEventHandler(left_GridSplitter_MouseLeftButtonUp), true);
        }

        /// <summary>
        /// Ends a drag: applies the mouse movement since the last MouseMove step, converts the
        /// result back to a width fraction, then clears IsDragMove and releases the capture taken
        /// on mouse-down.
        /// </summary>
        private static void left_GridSplitter_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (IsDragMove)
            {
                FlowControlValve dragWidget = sender as FlowControlValve;
                Canvas cvs = dragWidget.Parent as Canvas;
                Pipe pipe = PipeOperate.FindFatherPipeOfFlowControlValve(cvs, dragWidget);
                double temp = 0;
                // Pipes whose angle is in [-90, 90] or [270, 360] use the horizontal mouse delta
                // as is; for every other angle the delta is negated.
                if ((pipe.Angle >= 0 && pipe.Angle <= 90) || (pipe.Angle <= 0 && pipe.Angle >= -90) || (pipe.Angle >= 270 && pipe.Angle <= 360))
                {
                    Point point = e.GetPosition(cvs);
                    // Current valve left in canvas space (pipe left + DeltaX_Times × width) plus
                    // the horizontal mouse delta; unlike MouseMove, this value is not clamped.
                    temp = point.X - BeginPoint.X + (double)pipe.GetValue(Canvas.LeftProperty) + dragWidget.DeltaX_Times * pipe.ActualWidth;
                }
                else
                {
                    Point point = e.GetPosition(cvs);
                    temp = -(point.X - BeginPoint.X) + (double)pipe.GetValue(Canvas.LeftProperty) + dragWidget.DeltaX_Times * pipe.ActualWidth;
                }
                dragWidget.DeltaX_Times = (temp - Canvas.GetLeft(pipe)) / pipe.ActualWidth;
                IsDragMove = false;
                dragWidget.ReleaseMouseCapture();
            }
        }
        /// <summary>
        /// 流量阀拖动鼠标进行拖动操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void left_GridSplitter_MouseMove(object sender, MouseEventArgs e)
        {
            // Drag step. The pipe lookup runs on every mouse move, even when no drag is active.
            FlowControlValve dragWidget = sender as FlowControlValve;
            Canvas cvs = dragWidget.Parent as Canvas;
            Pipe pipe = PipeOperate.FindFatherPipeOfFlowControlValve(cvs, dragWidget);
            if (IsDragMove)
            {
                double temp = 0;
                if ((pipe.Angle >= 0 && pipe.Angle <= 90) || (pipe.Angle <= 0 && pipe.Angle >= -90) || (pipe.Angle >= 270 && pipe.Angle <= 360))
                {
                    Point point = e.GetPosition(cvs);
                    // Example: pipe left 100, width 400, DeltaX_Times 0.25, mouse moved +20, which
                    // gives temp = 20 + 100 + 100 = 220.
                    temp = point.X - BeginPoint.X + (double)pipe.GetValue(Canvas.LeftProperty) + dragWidget.DeltaX_Times * pipe.ActualWidth;
                    // Clamps the valve's left between the pipe's left edge and 40 short of its
                    // right end. Example: with pipe left 100 and width 400, a temp of 470 becomes
                    // 460.
                    if (temp <= Canvas.GetLeft(pipe))
                        temp = Canvas.GetLeft(pipe);
                    if (temp >= (Canvas.GetLeft(pipe) + pipe.ActualWidth - 40))
                        temp = Canvas.GetLeft(pipe) + pipe.ActualWidth - 40;
                }
                else
                {
                    Point point = e.GetPosition(cvs);
                    // Same calculation with the delta negated. Example: with pipe angle 180, the
                    // same +20 mouse move gives temp = -20 + 100 + 100 = 180.
                    temp = -(point.X - BeginPoint.X) + (double)pipe.GetValue(Canvas.LeftProperty) + dragWidget.DeltaX_Times * pipe.ActualWidth;
                    if (temp <= Canvas.GetLeft(pipe))
                        temp = Canvas.GetLeft(pipe);
                    if (temp >= (Canvas.GetLeft(pipe) + pipe.ActualWidth - 40))
                        temp = Canvas.GetLeft(pipe) + pipe.ActualWidth - 40;
                }
                // Stores the position back as a fraction. Example: (220 - 100) / 400 = 0.3, or
                // (460 - 100) / 400 = 0.9 after clamping.
                dragWidget.DeltaX_Times = (temp - Canvas.GetLeft(pipe)) / pipe.ActualWidth;
                BeginPoint = e.GetPosition(cvs); 
            }

        }

        /// <summary>
        /// Starts a drag when the valve is in movable mode; otherwise it opens the valve's settings
        /// dialog modally.
        /// </summary>
        private static void left_GridSplitter_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            FlowControlValve dragWidget = sender as FlowControlValve;
            Canvas cvs = dragWidget.Parent as Canvas;

            if (dragWidget.IsCanMove)
            {
                IsDragMove = true;
                
                BeginPoint = e.GetPosition(cvs);
                // Capturing the mouse keeps MouseMove and MouseLeftButtonUp reaching this valve
                // while the pointer moves off it.
                dragWidget.CaptureMouse();
                dragWidget.Cursor = Cursors.Hand;
            }
            else
            {
                // The dialog receives the valve itself, so the ShowDialog call blocks until the
                // window closes.
                FlowControlValveWindow flowControlValveWindow
                    = new FlowControlValveWindow(dragWidget);
                flowControlValveWindow.ShowDialog();
            }
        }

        /// <summary>
        /// Puts every valve on the selected tab's canvas into drag mode: mouse-down then starts a
        /// drag instead of opening the dialog.
        /// </summary>
        internal static void EnableValveMovement(System.Windows.Controls.TabControl tabControl)
        {
            Canvas cvs = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            foreach (object Ctrl in cvs.Children)
            {
                // The exact type comparison skips subclasses of FlowControlValve.
                if (Ctrl.GetType() == typeof(FlowControlValve))
                {
                    FlowControlValve flowControlValve = Ctrl as FlowControlValve;
                    flowControlValve.IsCanMove = true;
                    // The inner button reacts on press in drag mode and on release otherwise.
                    flowControlValve.ShowBtn.ClickMode = System.Windows.Controls.ClickMode.Press;
                    flowControlValve.IsHitTestVisible = true;
                }
            }
        }

        /// <summary>
        /// Leaves drag mode and also turns off hit testing, so the valves receive no mouse input
        /// until EnableValveHitTest or EnableValveMovement turns it back on.
        /// </summary>
        internal static void DisableValveMovement(System.Windows.Controls.TabControl tabControl)
        {
            Canvas cvs = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            foreach (object Ctrl in cvs.Children)
            {
                if (Ctrl.GetType() == typeof(FlowControlValve))
                {
                    FlowControlValve flowControlValve = Ctrl as FlowControlValve;
                    flowControlValve.IsCanMove = false;
                    flowControlValve.ShowBtn.ClickMode = System.Windows.Controls.ClickMode.Release;
                    flowControlValve.IsHitTestVisible = false;
                }
            }
        }

        /// <summary>
        /// Restores mouse input without changing IsCanMove, so a click opens the dialog if movement
        /// was disabled.
        /// </summary>
        internal static void EnableValveHitTest(System.Windows.Controls.TabControl tabControl)
        {
            Canvas cvs = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            foreach (object Ctrl in cvs.Children)
            {
                if (Ctrl.GetType() == typeof(FlowControlValve))
                {
                    FlowControlValve flowControlValve = Ctrl as FlowControlValve;
                    flowControlValve.IsHitTestVisible = true;
                }
            }
        }

        internal static void DisableValveHitTest(System.Windows.Controls.TabControl tabControl)
        {
            Canvas cvs = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            foreach (object Ctrl in cvs.Children)
            {
                if (Ctrl.GetType() == typeof(FlowControlValve))
                {
                    FlowControlValve flowControlValve = Ctrl as FlowControlValve;
                    flowControlValve.IsHitTestVisible = false;
                }
            }
        }
   

        /// <summary>
        /// 通过管道获取流量阀实例
        /// </summary>
        /// <param name="pipe"></param>
        /// <returns></returns>
        public static FlowControlValve GetFlowControlValveByPipe(Pipe pipe)
        {
            // If no valve matches the pipe number, this new, unattached valve is returned instead
            // of null, so callers cannot tell "not found" by a null check.
            FlowControlValve flowControlValveByPipe = new FlowControlValve();
            Canvas cvs = pipe.Parent as Canvas;
            foreach (object Ctrl in cvs.Children)
            {
                if (Ctrl.GetType() == typeof(FlowControlValve))
                {
                    FlowControlValve flowControlValve = Ctrl as FlowControlValve;
                    // Only the first valve with a matching FatherPipeNumber is returned.
                    if (flowControlValve.FatherPipeNumber == pipe.PipeNumber)
                    {
                        flowControlValveByPipe = flowControlValve;
                        break;
                    }
                }
            }
            return flowControlValveByPipe;
        }

        /// <summary>
        /// The sender must be the TabControl. Removes the first valve on the selected canvas whose
        /// ShowBtn has keyboard focus.
        /// </summary>
        public static void FindFocusFlowControlValve(object sender)
        {
            TabControl tabControl = sender as TabControl;
            Canvas cvs = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            foreach (object Ctrl in cvs.Children)
            {
                if (Ctrl.GetType() == typeof(FlowControlValve))
                {
                    FlowControlValve flowControlValve = Ctrl as FlowControlValve;
                    if (flowControlValve.ShowBtn.IsFocused)
                    {
                        ReMoveFlowControlValve(flowControlValve);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Clears the parent pipe's HasFlowControlValve flag when that pipe is found, then removes
        /// the valve from its canvas.
        /// </summary>
        public static void ReMoveFlowControlValve(FlowControlValve removeFlowControlValve)
        {
            Canvas cvs = removeFlowControlValve.Parent as Canvas;
            Pipe fatherPipe = new Pipe();
            fatherPipe = PipeOperate.FindFatherPipeOfFlowControlValve(cvs, removeFlowControlValve);
            if (fatherPipe != null) { fatherPipe.HasFlowControlValve = false; }
            cvs.Children.Remove(removeFlowControlValve);
        }

        /// <summary>
        /// Adds one entry per valve on the selected tab's canvas to the DataSet through
        /// FillFlowControlValveTable.
        /// </summary>
        public static void FillSaveFlowControlValveTable(System.Windows.Controls.TabControl tabControl, DataSet ds)
        {
            Canvas cvs = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            FlowControlValve flowControlValve;
            foreach (object Ctrl in cvs.Children)
            {
                if (Ctrl.GetType() == typeof(FlowControlValve))
                {
                    flowControlValve = Ctrl  as FlowControlValve;
                    DataSetOperate.ForSaveDataSetOperate.FillFlowControlValveTable(ds, flowControlValve);
                }
            }
        }

        /// <summary>
        /// Rebuilds one valve per row of the "FlowControlValveTable" table, placing them on the
        /// selected tab's canvas.
        /// </summary>
        public static void BuildFlowControlValveBySaveDataSet(System.Windows.Controls.TabControl tabControl, DataSet ds)
        {
            Canvas cvs = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            DataTable dt = ds.Tables["FlowControlValveTable"];
             foreach (DataRow dr in dt.Rows) 
             {
                 BuildFlowControlValveBySelectRow(cvs, dr);
             }
        }
        /// <summary>
        /// Restores the saved properties, including the size fields that AddValveToPipe does not
        /// set, then attaches the valve to the pipe whose number matches FatherPipeNumber.
        /// </summary>
        private static void BuildFlowControlValveBySelectRow(Canvas cvs, DataRow dr)
        {
            FlowControlValve flowControlValve = new FlowControlValve();
            flowControlValve.FatherPipeNumber = Convert.ToString(dr["FatherPipeNumber"]);
            // Restoring the saved fraction, rather than a canvas coordinate, keeps the valve at
            // the same relative place along the pipe after it is rebuilt.
            flowControlValve.DeltaX_Times = Convert.ToDouble(dr["DeltaX_Times"]);
            flowControlValve.SelectStyle = Convert.ToString(dr["SelectStyle"]);
            flowControlValve.SelectStyleIndex = Convert.ToInt32(dr["SelectStyleIndex"]);
            flowControlValve.IsSetSize = Convert.ToBoolean(dr["IsSetSize"]);
            flowControlValve.SetSize = Convert.ToString(dr["SetSize"]);
            flowControlValve.SetSizeIndex = Convert.ToInt32(dr["SetSizeIndex"]);
            flowControlValve.MaxFlowReductionFactor = Convert.ToDouble(dr["MaxFlowReductionFactor"]);
            flowControlValve.MinWorkPressAmplificationFactor = Convert.ToDouble(dr["MinWorkPressAmplificationFactor"]);
            Pipe fartherPipe = PipeOperate.GetPipeByPipeNumber(cvs,flowControlValve.FatherPipeNumber);
            BuildFlowControlValveByFartherPipe(cvs, fartherPipe, flowControlValve);
        }          

        /// <summary>
        /// Uses the same bindings, transforms and mouse handlers as AddValveToPipe, but takes an
        /// already-filled valve; it does not set the pipe's HasFlowControlValve flag.
        /// </summary>
        private static void BuildFlowControlValveByFartherPipe(Canvas cvs, Pipe pipe, FlowControlValve flowControlValve)
        {
            //绑定流量阀坐标和角度
            Binding _Top = new Binding();
            _Top.Source = pipe;
            _Top.Path = new PropertyPath("(Canvas.Top)");
            flowControlValve.SetBinding(Canvas.TopProperty, _Top);

            Binding _Left_1 = new Binding();
            _Left_1.Source = pipe;
            _Left_1.Path = new PropertyPath("(Canvas.Left)");
            Binding _Left_2 = new Binding();
            _Left_2.Source = pipe;
            _Left_2.Path = new PropertyPath("ActualWidth");
            Binding _DeltaX_Times = new Binding();
            _DeltaX_Times.Source = flowControlValve;
            _DeltaX_Times.Path = new PropertyPath("DeltaX_Times");
            MultiBinding _Left = new MultiBinding();
            _Left.Bindings.Add(_Left_1);
            _Left.Bindings.Add(_Left_2);
            _Left.Bindings.Add(_DeltaX_Times);
            _Left.Converter = new DiffPressureValveOperate.DiffLeftConverter();
            flowControlValve.SetBinding(Canvas.LeftProperty, _Left);
            cvs.Children.Add(flowControlValve);

            TransformGroup transform_Group = new TransformGroup();
            ScaleTransform scale_transform = new ScaleTransform();
            transform_Group.Children.Add(scale_transform);
            RotateTransform rotate_transform = new RotateTransform();
            transform_Group.Children.Add(rotate_transform);
            flowControlValve.RenderTransform = transform_Group;

            Binding _Pipe_Width = new Binding();
            _Pipe_Width.Source = flowControlValve;
            _Pipe_Width.Path = new PropertyPath("(Canvas.Left)");
            MultiBinding _RotateTransform_CenterX = new MultiBinding();
            _RotateTransform_CenterX.Bindings.Add(_Left_1);
            _RotateTransform_CenterX.Bindings.Add(_Pipe_Width);
            _RotateTransform_CenterX.Converter = new DiffPressureValveOperate.RotateCenterX_Converter();
            BindingOperations.SetBinding(rotate_transform, System.Windows.Media.RotateTransform.CenterXProperty,
                _RotateTransform_CenterX);
            rotate_transform.CenterY = 15;
            Binding _RotateTransform_Angle = new Binding();
            _RotateTransform_Angle.Source = pipe;
            _RotateTransform_Angle.Path = new PropertyPath("Angle");
            BindingOperations.SetBinding(rotate_transform, System.Windows.Media.RotateTransform.AngleProperty,
                _RotateTransform_Angle);

            scale_transform.CenterX = 12.5;
            scale_transform.CenterY = 15;
            Binding _ScaleTransform = new Binding();
            _ScaleTransform.Source = pipe;
            _ScaleTransform.Path = new PropertyPath("Angle");
            _ScaleTransform.Converter = new PipeNumberBinder.AngleDirectionConverter();
            BindingOperations.SetBinding(scale_transform, System.Windows.Media.ScaleTransform.ScaleYProperty,
                _ScaleTransform);
            BindingOperations.SetBinding(scale_transform, System.Windows.Media.ScaleTransform.ScaleXProperty,
                _ScaleTransform);
            //显示流量阀
            flowControlValve.AddHandler(FlowControlValve.MouseLeftButtonDownEvent, new MouseButtonEventHandler(left_GridSplitter_MouseLeftButtonDown), true);
            //拖动流量阀
            flowControlValve.AddHandler(FlowControlValve.MouseMoveEvent, new MouseEventHandler(left_GridSplitter_MouseMove), true);
            //停止拖动流量阀
            flowControlValve.AddHandler(FlowControlValve.MouseLeftButtonUpEvent, new MouseButtonEventHandler(left_GridSplitter_MouseLeftButtonUp), true);
        }
    }

}
