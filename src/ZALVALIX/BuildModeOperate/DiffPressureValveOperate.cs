/*
 * Places differential pressure valves on pipes drawn in a WPF canvas, lets the user drag them
 * along their pipe, and keeps each valve tied to its pipe and to saved data. A valve's horizontal
 * spot is stored as DeltaX_Times, a fraction of its pipe's width. Bindings built with the nested
 * converters turn that fraction, the pipe's position and the pipe's angle into canvas coordinates
 * and a scale-and-rotate transform, so the valve follows its pipe when the pipe moves or turns.
 * AddDiffPressureValve builds that binding set from a mouse click and
 * BuildDiffPressureValveByData_Local builds it from a saved DataRow; both attach the three mouse
 * handlers. Those handlers share the static IsDragMove and BeginPoint, so a press must come before
 * the moves and the release of a drag, and one drag runs at a time. The other methods walk the
 * selected tab's canvas children to toggle dragging or hit testing and to find, delete, retune,
 * save or rebuild valves.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Data;
using System.Windows.Input;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Controls;
using System.Globalization;
using ZALVALIX.ClassLibrary;
using ZALVALIX.views;
using ZALVALIX.DataSetOperate;
using App.Canvases;
using App.Converters;

namespace ZALVALIX.BuildModeOperate
{
    /// <summary>
    /// 压差阀操作类
    /// </summary>
    public class DiffPressureValveOperate
    {
        /// <summary>
        /// 定义压差阀宽度
        /// </summary>
        public static readonly double diffPressureValveWidth = 160;
        /// <summary>
        /// Vertical coordinate, in the valve's own space, of the row that lines up with the pipe;
        /// it is the Y center of both the rotation and the scale transform, and
        /// DiffPressureValveTopConvert offsets Top by it.
        /// </summary>
        private static readonly double diffPressureValveAxisY = 120;
        /// <summary>
        /// Room kept free at the pipe's right end while dragging: the valve's left edge may go no
        /// further than pipe left + pipe width − 300.
        /// </summary>
        private static readonly Double dragRightMargin = 150 * 2;
        /// <summary>
        /// Shared by every valve: set by a press on a movable valve and cleared on release, it lets
        /// the move and release handlers tell a drag from a click.
        /// </summary>
        private static bool isDragMove = false;
        /// <summary>
        /// 获取或设置布尔类型的IsDragMove
        /// </summary>
        public static bool IsDragMove
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return isDragMove;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                isDragMove = value;
            }
        }
        /// <summary>
        /// Canvas position of the last press or move during a drag; each move measures its offset
        /// from here and then overwrites it, so the offsets add up step by step.
        /// </summary>
        private static Point beginPoint;
        /// <summary>
        /// 获取或设置Point类型的起始点
        /// </summary>
        public static Point BeginPoint
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return beginPoint;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                beginPoint = value;
            }
        }
        /// <summary>
        /// 在管道上添加压差阀
        /// </summary>
        /// <param name="currentPipe">当前管道</param>
        /// <param name="point">鼠标点击时在当前管道上的位置</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddDiffPressureValve(Pipe currentPipe, Point point)
        {
            // The pipe's parent is the canvas the valve joins; the click point is used as a
            // position along the pipe to work out the fraction below.
            Canvas canvas = currentPipe.Parent as Canvas;
            currentPipe.TranslatePoint(point, canvas);
            DiffPressureValve valve = new DiffPressureValve();
            // Centers the valve on the click by taking off half the 160 width and dividing by the
            // pipe width, e.g. a click at X = 400 on an 800-wide pipe gives (400 − 80) / 800 =
            // 0.4.
            valve.DeltaX_Times = (point.X - diffPressureValveWidth / 2) / currentPipe.ActualWidth;
            // Top follows a property of the pipe through DiffPressureValveTopConvert, so the valve
            // rises and falls with the pipe.
            Binding topBinding = new Binding();
            topBinding.Source = currentPipe;
            topBinding.Path = new PropertyPath(StringResources.StringTable.x6auxyJ34o(6816));
            topBinding.Converter = new DiffPressureValveTopConvert();
            valve.SetBinding(Canvas.TopProperty, topBinding);
            Binding pipeLeftBinding = new Binding();
            pipeLeftBinding.Source = currentPipe;
            pipeLeftBinding.Path = new PropertyPath(StringResources.StringTable.x6auxyJ34o(6844));
            Binding pipeWidthBinding = new Binding();
            pipeWidthBinding.Source = currentPipe;
            pipeWidthBinding.Path = new PropertyPath(StringResources.StringTable.x6auxyJ34o(6874));
            Binding deltaXBinding = new Binding();
            deltaXBinding.Source = valve;
            deltaXBinding.Path = new PropertyPath(StringResources.StringTable.x6auxyJ34o(6888));
            // Left is recomputed whenever any of the three inputs changes; DiffLeftConverter
            // returns first + second × third in the order they are added, e.g. 100 + 800 × 0.4 =
            // 420.
            MultiBinding leftMultiBinding = new MultiBinding();
            leftMultiBinding.Bindings.Add(pipeLeftBinding);
            leftMultiBinding.Bindings.Add(pipeWidthBinding);
            leftMultiBinding.Bindings.Add(deltaXBinding);
            leftMultiBinding.Converter = new DiffLeftConverter();
            valve.SetBinding(Canvas.LeftProperty, leftMultiBinding);
            // The transforms attached after this line change only how the valve is drawn, not its
            // Canvas.Left or Canvas.Top.
            canvas.Children.Add(valve);
            // Scale comes before rotation in the group, and both turn about points in the valve's
            // own coordinates.
            TransformGroup transformGroup = new TransformGroup();
            ScaleTransform scaleTransform = new ScaleTransform();
            transformGroup.Children.Add(scaleTransform);
            RotateTransform rotateTransform = new RotateTransform();
            transformGroup.Children.Add(rotateTransform);
            valve.RenderTransform = transformGroup;
            Binding valveLeftBinding = new Binding();
            valveLeftBinding.Source = valve;
            valveLeftBinding.Path = new PropertyPath(StringResources.StringTable.x6auxyJ34o(6844));
            // The rotation pivot X is the pipe's value minus the valve's value of the same
            // property path, so it stays on one point of the pipe as the valve slides; with 100
            // and 420 the pivot is −320.
            MultiBinding centerXMultiBinding = new MultiBinding();
            centerXMultiBinding.Bindings.Add(pipeLeftBinding);
            centerXMultiBinding.Bindings.Add(valveLeftBinding);
            centerXMultiBinding.Converter = new RotateCenterX_Converter();
            BindingOperations.SetBinding(rotateTransform, RotateTransform.CenterXProperty, centerXMultiBinding);
            rotateTransform.CenterY = diffPressureValveAxisY;
            // The valve turns by the pipe's bound angle property, so it keeps the pipe's direction
            // whenever the pipe turns.
            Binding angleBinding = new Binding();
            angleBinding.Source = currentPipe;
            angleBinding.Path = new PropertyPath(StringResources.StringTable.x6auxyJ34o(6916));
            BindingOperations.SetBinding(rotateTransform, RotateTransform.AngleProperty, angleBinding);
            scaleTransform.CenterX = diffPressureValveWidth / 2;
            scaleTransform.CenterY = diffPressureValveAxisY;
            // One converted value drives both ScaleX and ScaleY, so whatever
            // AngleDirectionConverter returns is applied evenly about the point (80, 120).
            Binding scaleBinding = new Binding();
            scaleBinding.Source = currentPipe;
            scaleBinding.Path = new PropertyPath(StringResources.StringTable.x6auxyJ34o(6916));
            scaleBinding.Converter = new PipeNumberBinder.AngleDirectionConverter();
            BindingOperations.SetBinding(scaleTransform, ScaleTransform.ScaleYProperty, scaleBinding);
            BindingOperations.SetBinding(scaleTransform, ScaleTransform.ScaleXProperty, scaleBinding);
            // FatherPipeNumber is the only link from valve to pipe;
            // FindFatherPipeOfDiffPressureValve and GetDiffPressureValveByPipe search by it.
            valve.FatherPipeNumber = currentPipe.PipeNumber;
            // The pipe is flagged, and its stored valve style and four factors are copied to the
            // new valve; Angle is a one-time copy, while the rotation above stays bound.
            currentPipe.HasDiffPressureValve = true;
            valve.SelectStyleIndex = currentPipe.DiffPressureValveStyleIndex;
            valve.SelectStyle = currentPipe.DiffPressureValveStyle;
            valve.MaxFlowReductionFactor = currentPipe.DiffPressureValveMaxFlowReductionFactor;
            valve.MinWorkPressAmplificationFactor = currentPipe.DiffPressureValveMinWorkPressAmplificationFactor;
            valve.MinControlPressAmplificationFactor = currentPipe.DiffPressureValveMinControlPressAmplificationFactor;
            valve.MinAuthority = currentPipe.DiffPressureValveMinAuthority;
            valve.Angle = currentPipe.Angle;
            // Passing true makes the handlers run for events already marked handled, so presses
            // and releases on a child such as the valve's button still reach them.
            valve.AddHandler(UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(DiffPressureValve_MouseLeftButtonDown), true);
            valve.AddHandler(UIElement.MouseMoveEvent, new MouseEventHandler(DiffPressureValve_MouseMove), true);
            valve.AddHandler(UIElement.MouseLeftButtonUpEvent, new MouseButtonEventHandler(DiffPressureValve_MouseLeftButtonUp), true);
        }
        /// <summary>当鼠标左键松开时发生的事件
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void DiffPressureValve_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The father pipe is looked up on every release, because the valve keeps only the
            // pipe's number.
            DiffPressureValve valve = sender as DiffPressureValve;
            Canvas canvas = valve.Parent as Canvas;
            Pipe fatherPipe = PipeOperate.FindFatherPipeOfDiffPressureValve(canvas, valve);
            // A drag ends here with its last offset folded into DeltaX_Times; without a drag the
            // release counts as a click and opens the valve's settings window.
            if (IsDragMove)
            {
                Double newLeft;
                // For angles in [−90, 90] or [270, 360] the mouse offset is added as is; for any
                // other angle it is negated, e.g. at 180 a move of +50 counts as −50.
                if ((fatherPipe.Angle >= 0) && (fatherPipe.Angle <= 90) || (fatherPipe.Angle <= 0) && (fatherPipe.Angle >= -90) || (fatherPipe.Angle >= 270) && (fatherPipe.Angle <= 360))
                {
                    Point position = e.GetPosition(canvas);
                    newLeft = position.X - BeginPoint.X + (double)fatherPipe.GetValue(Canvas.LeftProperty) + valve.DeltaX_Times * fatherPipe.ActualWidth;
                }
                else
                {
                    Point position = e.GetPosition(canvas);
                    newLeft = -(position.X - BeginPoint.X) + (double)fatherPipe.GetValue(Canvas.LeftProperty) + valve.DeltaX_Times * fatherPipe.ActualWidth;
                }
                // Keeping the result as a fraction rather than pixels lets the Left binding hold
                // the valve at the same relative spot when the pipe's width changes.
                valve.DeltaX_Times = (newLeft - Canvas.GetLeft(fatherPipe)) / fatherPipe.ActualWidth;
                // Clearing the flag and releasing capture end the drag started in
                // DiffPressureValve_MouseLeftButtonDown; the return skips the settings window.
                IsDragMove = false;
                valve.ReleaseMouseCapture();
                return;
            }
            // ShowDialog blocks until the window closes; the window is handed the valve itself.
            DiffPressureValveWindow valveWindow = new DiffPressureValveWindow(valve);
            valveWindow.ShowDialog();
        }
        /// <summary>当鼠标左键按下后在画布上移动鼠标时发生的事件
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void DiffPressureValve_MouseMove(object sender, MouseEventArgs e)
        {
            DiffPressureValve valve = sender as DiffPressureValve;
            Canvas canvas = valve.Parent as Canvas;
            Pipe fatherPipe = PipeOperate.FindFatherPipeOfDiffPressureValve(canvas, valve);
            // Moves with no drag in progress are ignored, so hovering over a valve never shifts
            // it.
            if (IsDragMove)
            {
                Double newLeft;
                if (fatherPipe.Angle >= 0 && fatherPipe.Angle <= 90 || (fatherPipe.Angle <= 0) && (fatherPipe.Angle >= -90) || (fatherPipe.Angle >= 270) && (fatherPipe.Angle <= 360))
                {
                    Point position = e.GetPosition(canvas);
                    // Worked case: pipe left 100, width 800 and fraction 0.4 give a left edge of
                    // 420; a +50 mouse move makes it 470.
                    newLeft = position.X - BeginPoint.X + (double)fatherPipe.GetValue(Canvas.LeftProperty) + valve.DeltaX_Times * fatherPipe.ActualWidth;
                    // The left edge is clamped between the pipe's left and 300 short of its right
                    // end; with the numbers above, to 100…600, which caps the fraction at 0.625.
                    if (newLeft <= Canvas.GetLeft(fatherPipe))
                    {
                        newLeft = Canvas.GetLeft(fatherPipe);
                    }
                    if (newLeft >= (Canvas.GetLeft(fatherPipe) + fatherPipe.ActualWidth - dragRightMargin))
                    {
                        newLeft = Canvas.GetLeft(fatherPipe) + fatherPipe.ActualWidth - dragRightMargin;
                    }
                }
                else
                {
                    Point position = e.GetPosition(canvas);
                    // In the negated case the same +50 move gives 420 − 50 = 370 before clamping.
                    newLeft = -(position.X - BeginPoint.X) + (double)fatherPipe.GetValue(Canvas.LeftProperty) + valve.DeltaX_Times * fatherPipe.ActualWidth;
                    if (newLeft <= Canvas.GetLeft(fatherPipe))
                    {
                        newLeft = Canvas.GetLeft(fatherPipe);
                    }
                    if (newLeft >= (Canvas.GetLeft(fatherPipe) + fatherPipe.ActualWidth - dragRightMargin))
                    {
                        newLeft = Canvas.GetLeft(fatherPipe) + fatherPipe.ActualWidth - dragRightMargin;
                    }
                }
                // 470 becomes (470 − 100) / 800 = 0.4625; setting DeltaX_Times moves the valve on
                // screen through the Left MultiBinding.
                valve.DeltaX_Times = (newLeft - Canvas.GetLeft(fatherPipe)) / fatherPipe.ActualWidth;
                // Resetting BeginPoint makes the next move measure only its own step, since the
                // offset so far now lives in DeltaX_Times.
                BeginPoint = e.GetPosition(canvas);
            }
        }
        /// <summary>当鼠标左键按下发生的事件
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void DiffPressureValve_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DiffPressureValve valve = sender as DiffPressureValve;
            Canvas canvas = valve.Parent as Canvas;
            // A press on a valve that cannot move leaves IsDragMove false, so the following
            // release is treated as a click and opens the settings window.
            if (valve.IsCanMove)
            {
                IsDragMove = true;
                BeginPoint = e.GetPosition(canvas);
                // Capture keeps move and release events coming to this valve even when the pointer
                // slips off it during a fast drag.
                valve.CaptureMouse();
                valve.Cursor = Cursors.Hand;
            }
        }
        /// <summary>
        /// 使得压差阀可以拖动
        /// </summary>
        /// <param name="tabControl">TabControl对象</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void EnableValveMovement(TabControl tabControl)
        {
            // Acts only on the canvas of the selected tab; valves on other tabs keep their state.
            Canvas canvas = new Canvas();
            canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            foreach (Object child in canvas.Children)
            {
                // The exact type test matches DiffPressureValve itself and not any subclass.
                if (child.GetType() == typeof(DiffPressureValve))
                {
                    DiffPressureValve valve = child as DiffPressureValve;
                    valve.IsCanMove = true;
                    // With the button set to Press and hit testing on, presses reach the drag
                    // handlers; DisableValveMovement reverses all three settings.
                    valve.showBtn.ClickMode = ClickMode.Press;
                    valve.IsHitTestVisible = true;
                }
            }
        }
        /// <summary>
        /// 使得压差阀不可以拖动
        /// </summary>
        /// <param name="tabControl">TabControl对象</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void DisableValveMovement(TabControl tabControl)
        {
            Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            foreach (Object child in canvas.Children)
            {
                if (child.GetType() == typeof(DiffPressureValve))
                {
                    DiffPressureValve valve = child as DiffPressureValve;
                    valve.IsCanMove = false;
                    valve.showBtn.ClickMode = ClickMode.Release;
                    // With hit testing off the valve ignores the mouse altogether, so neither a
                    // drag nor the settings window can start from it.
                    valve.IsHitTestVisible = false;
                }
            }
        }
        /// <summary>
        /// 使得压差阀可以响应鼠标
        /// </summary>
        /// <param name="tabControl">TabControl对象</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void EnableValveHitTest(TabControl tabControl)
        {
            // Changes hit testing only, leaving IsCanMove and the button's ClickMode as they were.
            Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            foreach (Object child in canvas.Children)
            {
                if (child.GetType() == typeof(DiffPressureValve))
                {
                    DiffPressureValve valve = child as DiffPressureValve;
                    valve.IsHitTestVisible = true;
                }
            }
        }
        /// <summary>
        /// 使得压差阀不响应鼠标
        /// </summary>
        /// <param name="tabControl">TabControl对象</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void DisableValveHitTest(TabControl tabControl)
        {
            Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            foreach (Object child in canvas.Children)
            {
                if (child.GetType() == typeof(DiffPressureValve))
                {
                    DiffPressureValve valve = child as DiffPressureValve;
                    valve.IsHitTestVisible = false;
                }
            }
        }
        /// <summary>
        /// 通过管道获取压差阀
        /// </summary>
        /// <param name="pipe">管道</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static DiffPressureValve GetDiffPressureValveByPipe(Pipe pipe)
        {
            // If no valve on the pipe's canvas has the pipe's number, the new valve made here,
            // never added to any canvas, is returned instead of null.
            DiffPressureValve result = new DiffPressureValve();
            Canvas canvas = pipe.Parent as Canvas;
            foreach (Object child in canvas.Children)
            {
                if (child.GetType() == typeof(DiffPressureValve))
                {
                    DiffPressureValve valve = child as DiffPressureValve;
                    // Matching is by pipe number only, and the first valve found in child order is
                    // returned.
                    if (valve.FatherPipeNumber == pipe.PipeNumber)
                    {
                        result = valve;
                        break;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// 判断换热站的前后端管道上是否存在压差阀
        /// </summary>
        /// <param name="house">House对象</param>
        /// <returns>返回布尔值</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Boolean HousePipeIsDiffPressureValveByHouse(House house)
        {
            Boolean retVal = false;
            Pipe forePipe = PipeOperate.GetForePipeByHouse(house);
            Pipe backPipe = PipeOperate.GetBackPipeByHouse(house);
            // True when either the fore or the back pipe of the house is flagged as carrying a
            // valve.
            if (forePipe.HasDiffPressureValve || backPipe.HasDiffPressureValve)
            {
                retVal = true;
            }
            else
            {
                retVal = false;
            }
            return retVal;
        }
        /// <summary>
        /// 通过换热站获取压差阀
        /// </summary>
        /// <param name="house">房屋对象</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static DiffPressureValve GetDiffPressureValveByHouse(House house)
        {
            DiffPressureValve result = new DiffPressureValve();
            Pipe forePipe = PipeOperate.GetForePipeByHouse(house);
            Pipe backPipe = PipeOperate.GetBackPipeByHouse(house);
            // The fore pipe is checked first, so when both pipes carry a valve the fore pipe's
            // valve is returned; null means neither pipe is flagged.
            if (forePipe.HasDiffPressureValve == true)
            {
                result = GetDiffPressureValveByPipe(forePipe);
            }
            else if (backPipe.HasDiffPressureValve == true)
            {
                result = GetDiffPressureValveByPipe(backPipe);
            }
            else
            {
                result = null;
            }
            return result;
        }
        /// <summary>
        /// 遍历查找获取要删除的压差阀
        /// </summary>
        /// <param name="tabControl">TabControl对象</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void FindFocusDiffPressureValveToDelete(TabControl tabControl)
        {
            Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            foreach (Object child in canvas.Children)
            {
                if (child.GetType() == typeof(DiffPressureValve))
                {
                    DiffPressureValve valve = child as DiffPressureValve;
                    Canvas valveCanvas = valve.Parent as Canvas;
                    Pipe fatherPipe = new Pipe();
                    fatherPipe = PipeOperate.FindFatherPipeOfDiffPressureValve(valveCanvas, valve);
                    // The valve whose button has keyboard focus is the one deleted; once it is
                    // found no further valve is checked.
                    if (valve.showBtn.IsFocused)
                    {
                        // Clearing the flag lets the pipe take a valve again.
                        fatherPipe.HasDiffPressureValve = false;
                        if (valve.HasControlLine == true)
                        {
                            // The first pipe with the valve's control line number loses its
                            // pressure link, then the control line itself is removed by that
                            // number.
                            foreach (Object item in canvas.Children)
                            {
                                if (item.GetType() == typeof(Pipe))
                                {
                                    Pipe pipe = item as Pipe;
                                    if (pipe.ControlLineNumber == valve.ControlLineNumber)
                                    {
                                        pipe.IsGavePressureToDiffPressureValve = false;
                                        pipe.ControlLineNumber = "";
                                        pipe.GavePressureValvePipeNumber = "";
                                        break;
                                    }
                                }
                            }
                            ControlLineOperate.FindControlLineToDelete(canvas, valve.ControlLineNumber);
                        }
                        // The break right after the removal keeps the foreach from going on over
                        // the changed Children collection.
                        canvas.Children.Remove(valve);
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// 删除压差阀
        /// </summary>
        /// <param name="diffPressureValve">压差阀对象</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void RemoveDiffPressureValve(DiffPressureValve diffPressureValve)
        {
            // Same cleanup as FindFocusDiffPressureValveToDelete but for a given valve; the flag
            // step is skipped when no father pipe is found.
            Canvas canvas = diffPressureValve.Parent as Canvas;
            Pipe fatherPipe = new Pipe();
            fatherPipe = PipeOperate.FindFatherPipeOfDiffPressureValve(canvas, diffPressureValve);
            if (fatherPipe != null)
            {
                fatherPipe.HasDiffPressureValve = false;
            }
            if (diffPressureValve.HasControlLine == true)
            {
                foreach (Object child in canvas.Children)
                {
                    if (child.GetType() == typeof(Pipe))
                    {
                        Pipe pipe = child as Pipe;
                        if (pipe.ControlLineNumber == diffPressureValve.ControlLineNumber)
                        {
                            pipe.IsGavePressureToDiffPressureValve = false;
                            pipe.ControlLineNumber = "";
                            pipe.GavePressureValvePipeNumber = "";
                            break;
                        }
                    }
                }
                ControlLineOperate.FindControlLineToDelete(canvas, diffPressureValve.ControlLineNumber);
            }
            canvas.Children.Remove(diffPressureValve);
        }
        /// <summary>
        /// 更改后直接修改所有压差阀参数
        /// </summary>
        /// <param name="tabControl">tabControl对象</param>
        /// <param name="InitDiffPressureValveSelectedIndex">压差阀的样式Index</param>
        /// <param name="InitDiffPressureValveName">压差阀的样式名字</param>
        /// <param name="InitDiffPressureValveMaxFlowReductionFactor">压差阀的初始值的最大流量缩小系数</param>
        /// <param name="InitDiffPressureValveMinWorkPressAmplificationFactor">压差阀的初始值的最小做功压力放大系数</param>
        /// <param name="InitDiffPressureValveMinControlPressAmplificationFactor">压差阀的初始值的最小控制压力放大系数</param>
        /// <param name="InitDiffPressureValveMinAuthority">压差阀的初始值的最小权威度</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void ChangeAllDiffPressureValveParameter(TabControl tabControl, int InitDiffPressureValveSelectedIndex, String InitDiffPressureValveName, Double InitDiffPressureValveMaxFlowReductionFactor, double InitDiffPressureValveMinWorkPressAmplificationFactor, double InitDiffPressureValveMinControlPressAmplificationFactor, double InitDiffPressureValveMinAuthority)
        {
            // Overwrites style and the four factors on every valve in the selected tab, replacing
            // values copied from pipes in AddDiffPressureValve; the pipes' own stored values are
            // left as they are.
            Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            foreach (Object tag in canvas.Children)
            {
                if (tag.GetType() == typeof(DiffPressureValve))
                {
                    DiffPressureValve TagTemp = tag as DiffPressureValve;
                    TagTemp.SelectStyleIndex = InitDiffPressureValveSelectedIndex;
                    TagTemp.SelectStyle = InitDiffPressureValveName;
                    TagTemp.MaxFlowReductionFactor = InitDiffPressureValveMaxFlowReductionFactor;
                    TagTemp.MinWorkPressAmplificationFactor = InitDiffPressureValveMinWorkPressAmplificationFactor;
                    TagTemp.MinControlPressAmplificationFactor = InitDiffPressureValveMinControlPressAmplificationFactor;
                    TagTemp.MinAuthority = InitDiffPressureValveMinAuthority;
                }
            }
        }
        /// <summary>
        /// 填充保存压差阀表格
        /// </summary>
        /// <param name="tabControl">tabControl</param>
        /// <param name="ds">DataSet</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void FillSaveDiffPressureValveTable(TabControl tabControl, DataSet ds)
        {
            // Valves go into the DataSet one at a time through
            // ForSaveDataSetOperate.FillDiffPressureValveTable, in canvas child order.
            Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            foreach (Object tag in canvas.Children)
            {
                if (tag.GetType() == typeof(DiffPressureValve))
                {
                    DiffPressureValve TagTemp = tag as DiffPressureValve;
                    ForSaveDataSetOperate.FillDiffPressureValveTable(ds, TagTemp);
                }
            }
        }
        /// <summary>
        /// 通过获取的数据集将压差阀在画布上显示
        /// </summary>
        /// <param name="tabControl">TabControl</param>
        /// <param name="ds">数据集</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void BuildDiffPressureValveBySaveDataSet(TabControl tabControl, DataSet ds)
        {
            Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            // Each row of the valve table becomes one valve; a row that fails is reported by
            // BuildDiffPressureValveByData and the remaining rows still load.
            DataTable table = ds.Tables[StringResources.StringTable.x6auxyJ34o(7238)];
            foreach (DataRow row in table.Rows)
            {
                DiffPressureValveOperate.BuildDiffPressureValveByData(canvas, row);
            }
        }
        /// <summary>
        /// 通过数据行将压差阀在画布上显示
        /// </summary>
        /// <param name="canvas">Canvas对象</param>
        /// <param name="row">数据行</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void BuildDiffPressureValveByData(Canvas canvas, DataRow row)
        {
            // Any exception while reading the row or building the valve, including a failed
            // conversion, is caught, shown in a message box and not rethrown.
            try
            {
                DiffPressureValve valve = new DiffPressureValve();
                valve.FatherPipeNumber = Convert.ToString(row[StringResources.StringTable.x6auxyJ34o(6968)]);
                valve.DeltaX_Times = Convert.ToDouble(row[StringResources.StringTable.x6auxyJ34o(6888)]);
                valve.SelectStyle = Convert.ToString(row[StringResources.StringTable.x6auxyJ34o(7004)]);
                valve.SelectStyleIndex = Convert.ToInt32(row[StringResources.StringTable.x6auxyJ34o(7030)]);
                valve.IsSetSize = Convert.ToBoolean(row[StringResources.StringTable.x6auxyJ34o(7286)]);
                valve.SetSize = Convert.ToString(row[StringResources.StringTable.x6auxyJ34o(7308)]);
                valve.SetSizeIndex = Convert.ToInt32(row[StringResources.StringTable.x6auxyJ34o(7326)]);
                valve.MaxFlowReductionFactor = Convert.ToDouble(row[StringResources.StringTable.x6auxyJ34o(7354)]);
                valve.MinWorkPressAmplificationFactor = Convert.ToDouble(row[StringResources.StringTable.x6auxyJ34o(7402)]);
                valve.MinControlPressAmplificationFactor = Convert.ToDouble(row[StringResources.StringTable.x6auxyJ34o(7468)]);
                valve.MinAuthority = Convert.ToDouble(row[StringResources.StringTable.x6auxyJ34o(7540)]);
                valve.HasGetPressurePipe = Convert.ToBoolean(row[StringResources.StringTable.x6auxyJ34o(7568)]);
                valve.GetPressurePipeNumber = Convert.ToString(row[StringResources.StringTable.x6auxyJ34o(7608)]);
                valve.ControlLineNumber = Convert.ToString(row[StringResources.StringTable.x6auxyJ34o(7654)]);
                // The father pipe is found by the stored number on the same canvas, and it becomes
                // the source of every binding set up in BuildDiffPressureValveByData_Local.
                Pipe fatherPipe = PipeOperate.GetPipeByPipeNumber(canvas, valve.FatherPipeNumber);
                BuildDiffPressureValveByData_Local(canvas, fatherPipe, valve);
            }
            catch (Exception)
            {
                MessageBox.Show(StringResources.StringTable.x6auxyJ34o(7692));
            }
        }
        /// <summary>
        /// Gives a loaded valve the same Top, Left, scale and rotate bindings and mouse handlers as
        /// AddDiffPressureValve; style and factors come from the row, not the pipe, and the pipe's
        /// HasDiffPressureValve flag is not set here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void BuildDiffPressureValveByData_Local(Canvas canvas, Pipe fatherPipe, DiffPressureValve valve)
        {
            Binding topBinding = new Binding();
            topBinding.Source = fatherPipe;
            topBinding.Path = new PropertyPath(StringResources.StringTable.x6auxyJ34o(6816));
            topBinding.Converter = new DiffPressureValveTopConvert();
            valve.SetBinding(Canvas.TopProperty, topBinding);
            Binding pipeLeftBinding = new Binding();
            pipeLeftBinding.Source = fatherPipe;
            pipeLeftBinding.Path = new PropertyPath(StringResources.StringTable.x6auxyJ34o(6844));
            Binding pipeWidthBinding = new Binding();
            pipeWidthBinding.Source = fatherPipe;
            pipeWidthBinding.Path = new PropertyPath(StringResources.StringTable.x6auxyJ34o(6874));
            Binding deltaXBinding = new Binding();
            deltaXBinding.Source = valve;
            deltaXBinding.Path = new PropertyPath(StringResources.StringTable.x6auxyJ34o(6888));
            MultiBinding leftMultiBinding = new MultiBinding();
            leftMultiBinding.Bindings.Add(pipeLeftBinding);
            leftMultiBinding.Bindings.Add(pipeWidthBinding);
            leftMultiBinding.Bindings.Add(deltaXBinding);
            leftMultiBinding.Converter = new DiffLeftConverter();
            valve.SetBinding(Canvas.LeftProperty, leftMultiBinding);
            canvas.Children.Add(valve);
            TransformGroup transformGroup = new TransformGroup();
            ScaleTransform scaleTransform = new ScaleTransform();
            transformGroup.Children.Add(scaleTransform);
            RotateTransform rotateTransform = new RotateTransform();
            transformGroup.Children.Add(rotateTransform);
            valve.RenderTransform = transformGroup;
            Binding valveLeftBinding = new Binding();
            valveLeftBinding.Source = valve;
            valveLeftBinding.Path = new PropertyPath(StringResources.StringTable.x6auxyJ34o(6844));
            MultiBinding centerXMultiBinding = new MultiBinding();
            centerXMultiBinding.Bindings.Add(pipeLeftBinding);
            centerXMultiBinding.Bindings.Add(valveLeftBinding);
            centerXMultiBinding.Converter = new RotateCenterX_Converter();
            BindingOperations.SetBinding(rotateTransform, RotateTransform.CenterXProperty, centerXMultiBinding);
            rotateTransform.CenterY = diffPressureValveAxisY;
            Binding angleBinding = new Binding();
            angleBinding.Source = fatherPipe;
            angleBinding.Path = new PropertyPath(StringResources.StringTable.x6auxyJ34o(6916));
            BindingOperations.SetBinding(rotateTransform, RotateTransform.AngleProperty, angleBinding);
            scaleTransform.CenterX = diffPressureValveWidth / 2;
            scaleTransform.CenterY = diffPressureValveAxisY;
            Binding scaleBinding = new Binding();
            scaleBinding.Source = fatherPipe;
            scaleBinding.Path = new PropertyPath(StringResources.StringTable.x6auxyJ34o(6916));
            scaleBinding.Converter = new PipeNumberBinder.AngleDirectionConverter();
            BindingOperations.SetBinding(scaleTransform, ScaleTransform.ScaleYProperty, scaleBinding);
            BindingOperations.SetBinding(scaleTransform, ScaleTransform.ScaleXProperty, scaleBinding);
            valve.Angle = fatherPipe.Angle;
            valve.AddHandler(UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(DiffPressureValve_MouseLeftButtonDown), true);
            valve.AddHandler(UIElement.MouseMoveEvent, new MouseEventHandler(DiffPressureValve_MouseMove), true);
            valve.AddHandler(UIElement.MouseLeftButtonUpEvent, new MouseButtonEventHandler(DiffPressureValve_MouseLeftButtonUp), true);
            // A valve saved with a pressure pipe gets its control line rebuilt to the pipe found
            // by GetPressurePipeNumber on this canvas.
            if (valve.HasGetPressurePipe == true)
            {
                Pipe pressurePipe = PipeOperate.GetPipeByPipeNumber(canvas, valve.GetPressurePipeNumber);
                ControlLineOperate.AutoAddControlLine(valve, pressurePipe);
            }
        }
        #region 压差阀的左右转换器,使得在拖动和从数据中读取时换算出其在Canvas中的位置
        /// <summary>
        /// 使得压差阀在拖动和从数据中读取时换算出其在Canvas中的左偏移量
        /// </summary>
        public class DiffLeftConverter : IMultiValueConverter
        {
            /// <summary>
            /// Values come in MultiBinding order: first plus second times third, e.g. 100 + 800 ×
            /// 0.4 = 420.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            Object IMultiValueConverter.Convert(object[] values, Type targetType, Object parameter, CultureInfo culture)
            {
                return Convert.ToDouble(values[0]) + Convert.ToDouble(values[1]) * Convert.ToDouble(values[2]);
            }
            /// <summary>
            /// The binding runs one way; a drag writes DeltaX_Times rather than Left, so converting
            /// back is never needed.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            Object[] IMultiValueConverter.ConvertBack(Object value, Type[] targetTypes, Object parameter, CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }
        /// <summary>
        /// 使得压差阀在旋转时有个不变的中心
        /// </summary>
        public class RotateCenterX_Converter : IMultiValueConverter
        {
            /// <summary>
            /// Returns first minus second, the pipe's value less the valve's value of the same
            /// property, e.g. 100 − 420 = −320.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            Object IMultiValueConverter.Convert(object[] values, Type targetType, Object parameter, CultureInfo culture)
            {
                return Convert.ToDouble(values[0]) - Convert.ToDouble(values[1]);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            Object[] IMultiValueConverter.ConvertBack(Object value, Type[] targetTypes, Object parameter, CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }
        #endregion
        /// <summary>
        /// Sets the valve's Top to the bound pipe value minus (120 − half of
        /// PipeOperate.initPipeHeight), so the valve's row at y = 120, the center of its
        /// transforms, sits half an initial pipe height below that value.
        /// </summary>
        public class DiffPressureValveTopConvert : IValueConverter
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return (double)value - (DiffPressureValveOperate.diffPressureValveAxisY - PipeOperate.initPipeHeight / 2);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }
    }
}
