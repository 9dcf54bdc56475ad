/*
 * Places balance valves on pipes drawn on a WPF canvas, lets the user drag a valve along its pipe,
 * and removes, configures, saves and reloads valves. A valve's position is kept as DeltaX_Times, a
 * fraction of its pipe's width; data bindings to the pipe's Canvas.Left, Canvas.Top, ActualWidth
 * and Angle then place, rotate and scale it, so moving or turning the pipe carries the valve
 * along. Dragging runs through three mouse handlers that share static drag state: button down
 * starts a drag, each move rewrites DeltaX_Times from the mouse delta, and button up writes a last
 * value and ends the drag. A valve finds its pipe again by FatherPipeNumber, which is also written
 * to the DataSet so that loading can rebind each row to its pipe.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using ZALVALIX.ClassLibrary;
using System.Windows.Media;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using ZALVALIX.views;
using System.Data;
using App.Canvases;

namespace BalanceValveOperations {
    /// <summary>
    /// 平衡阀操作类
    /// </summary>
    internal class BalanceValveManager {

        #region 成员变量
        /// <summary>
        /// 平衡阀宽度
        /// </summary>
        public static readonly double ValveWidth = 160;
        /// <summary>
        /// 平衡阀变换中心的纵坐标
        /// </summary>
        private static readonly double BalanceValveCenterY = 120;
        /// <summary>
        /// 平衡阀可拖动范围
        /// </summary>
        private static readonly double BalanceValveActiveWidth = 300;

        /// <summary>
        /// 管段上的平衡阀是否正在被拖动
        /// </summary>
        private static bool isDragActive;

        /// <summary>
        /// 拖动时最近一次的鼠标位置
        /// </summary>
        private static Point lastMousePosition;

        /// <summary>
        /// Drag state is held in static fields shared by every valve on every canvas, so only one
        /// drag can be tracked at a time. The down handler sets the flag and the up handler clears
        /// it.
        /// </summary>
        public static bool IsDragActive() {
            return isDragActive;
        }

        public static void SetDragActive(bool value) {
            isDragActive = value;
        }

        /// <summary>
        /// Kept in canvas coordinates and replaced after each move, so each move event applies only
        /// the distance moved since the event before it.
        /// </summary>
        public static Point LastMousePosition() {
            return lastMousePosition;
        }

        public static void SetLastMousePosition(Point value) {
            lastMousePosition = value;
        }
        #endregion

        #region 关于平衡阀的一些操作
        /// <summary>
        /// 给管段添加一个平衡阀
        /// </summary>
        /// <param name="pip"></param>
        /// <param name="point"></param>
        public static void AddBalanceValve(Pipe pip, Point point) {
            // The valve's fraction comes from the click point in pipe coordinates, shifted left by
            // half the valve width (80) so the valve is centred on the click. A click at X 480 on
            // a 1000-wide pipe gives (480 - 80) / 1000 = 0.4. The pipe must already have a nonzero
            // ActualWidth, and its parent must be a Canvas.
            Canvas canvas = pip.Parent as Canvas;
            //得到管段上的一个临时判断点
            Point ttPoint = pip.TranslatePoint(point, canvas);
            //生成一个阀门对象
            ZALVALIX.ClassLibrary.BalanceValve valve = new ZALVALIX.ClassLibrary.BalanceValve();
            //计算出阀门在管段上的投影百分比
            valve.DeltaX_Times = (point.X - ValveWidth / 2) / pip.ActualWidth;
            //设置阀座的Top
            Binding topBinding = new Binding() {
                Source = pip,
                Path = new PropertyPath("(Canvas.Top)"),
                Converter = new ZALVALIX.BuildModeOperate.DiffPressureValveOperate.DiffPressureValveTopConvert()
            };
            // Top follows the pipe's Canvas.Top through the converter, so the valve moves up and
            // down with its pipe.
            valve.SetBinding(Canvas.TopProperty, topBinding);

            //设置阀座的Left
            Binding pipLeftBinding = new Binding() {
                Source = pip,
                Path = new PropertyPath("(Canvas.Left)"),
            };
            Binding pipWidthBinding = new Binding() {
                Source = pip,
                Path = new PropertyPath("ActualWidth")
            };
            Binding deltaXTimesBinding = new Binding() {
                Source = valve,
                Path = new PropertyPath("DeltaX_Times")
            };
            // The converter receives the pipe's left, the pipe's width and DeltaX_Times in that
            // order. Reordering the Add calls below changes what it receives. Because DeltaX_Times
            // is one of the sources, the drag handlers only need to write that fraction, and the
            // valve's Left follows through this binding.
            MultiBinding leftBinding = new MultiBinding() {
                Converter = new ZALVALIX.BuildModeOperate.DiffPressureValveOperate.DiffLeftConverter()
            };
            leftBinding.Bindings.Add(pipLeftBinding);
            leftBinding.Bindings.Add(pipWidthBinding);
            leftBinding.Bindings.Add(deltaXTimesBinding);
            valve.SetBinding(Canvas.LeftProperty, leftBinding);

            //设置阀门样式
            valve.SelectStyleIndex = pip.BalanceValveStyleIndex;

            //将阀门加入到画板上
            canvas.Children.Add(valve);

            // Scale is added before rotate, so the valve is scaled about its own centre first and
            // then rotated with the pipe. Swapping them would scale along the rotated axes.
            TransformGroup newOne = new TransformGroup();
            ScaleTransform newScaleTransform = new ScaleTransform();
            newOne.Children.Add(newScaleTransform);

            RotateTransform newRotateTransform = new RotateTransform();
            newOne.Children.Add(newRotateTransform);

            valve.RenderTransform = newOne;

            //设置旋转中心
            Binding rotateXBinding = new Binding() {
                Source = pip,
                Path = new PropertyPath("(Canvas.Left)")
            };
            
            Binding rotateXRealLeftBinding = new Binding() {
                Source = valve,
                Path = new PropertyPath("(Canvas.Left)")
            };
            MultiBinding rotateXMultiBinding = new MultiBinding() {
                Converter = new ZALVALIX.BuildModeOperate.DiffPressureValveOperate.RotateCenterX_Converter()
            };
            rotateXMultiBinding.Bindings.Add(rotateXBinding);
            rotateXMultiBinding.Bindings.Add(rotateXRealLeftBinding);
            // The rotation centre X is derived from both the pipe's left and the valve's own left,
            // so the centre follows the valve as it slides along the pipe. CenterY is the fixed
            // 120 used by the scale transform too.
            BindingOperations.SetBinding(newRotateTransform, RotateTransform.CenterXProperty, rotateXMultiBinding);
            newRotateTransform.CenterY = BalanceValveCenterY;

            //设置旋转角度
            Binding forAngleBinding = new Binding() {
                Source = pip,
                Path = new PropertyPath("Angle")
            };
            BindingOperations.SetBinding(newRotateTransform, RotateTransform.AngleProperty, forAngleBinding);

            //设置缩放中心，缩放中心为阀门中心，不会受到旋转的影响
            newScaleTransform.CenterX = ValveWidth / 2;
            newScaleTransform.CenterY = BalanceValveCenterY;

            //缩放变换绑定
            Binding scaleBinding = new Binding() {
                Source = pip,
                Path = new PropertyPath("Angle"),
                Converter = new App.Converters.PipeNumberBinder.AngleDirectionConverter()
            };
            // ScaleX and ScaleY take the same converted value from the pipe's Angle, so the valve
            // is scaled evenly in both directions for each angle.
            BindingOperations.SetBinding(newScaleTransform, ScaleTransform.ScaleYProperty, scaleBinding);
            BindingOperations.SetBinding(newScaleTransform, ScaleTransform.ScaleXProperty, scaleBinding);

            //设置阀门的前置管段编号
            valve.FatherPipeNumber = pip.PipeNumber;
            //设置管段对象的平衡阀标志
            pip.HasBalanceValve = true;

            //挟制平衡阀的按钮事件
            valve.SelectStyleIndex = pip.BalanceValveStyleIndex;
            // The style and the authority and reduction limits are copied from the pipe at
            // creation. Later changes go through ApplyValveSettings, which updates valves and not
            // pipes.
            valve.SelectStyle = pip.BalanceValveStyle;
            valve.MinAuthority = pip.BalanceValveMinAuthority;
            valve.MinReductionFactor = pip.BalanceValveMinReductionFactor;
            valve.MaxReductionFactor = pip.BalanceValveMaxReductionFactor;
            // Passing true registers the handlers even for events already marked handled, so
            // presses on ShowBtn inside the valve still reach the drag logic.
            valve.AddHandler(Canvas.MouseLeftButtonDownEvent, new MouseButtonEventHandler(valve_MouseLeftButtonDown), true);
            valve.AddHandler(Canvas.MouseMoveEvent, new MouseEventHandler(valve_MouseMove), true);
            valve.AddHandler(Canvas.MouseLeftButtonUpEvent, new MouseButtonEventHandler(valve_MouseLeftButtonUp), true);
        }
        /// <summary>
        /// 平衡阀拖动前事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void valve_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            // What a press does depends on IsCanMove, which EnableValveMoving and
            // DisableValveMoving switch for all valves on the current tab.
            ZALVALIX.ClassLibrary.BalanceValve valve = sender as ZALVALIX.ClassLibrary.BalanceValve;
            Canvas canvas = valve.Parent as Canvas;
            if (valve.IsCanMove) {
                SetDragActive(true);
                SetLastMousePosition(e.GetPosition(canvas));
                // Capturing the mouse sends later move and up events to this valve even when the
                // pointer leaves its bounds during a fast drag.
                valve.CaptureMouse();
                valve.Cursor = Cursors.Hand;
            } else {
                // When the valve cannot be moved, the press opens the valve's settings window as a
                // modal dialog instead, which blocks until the window closes.
                BalanceValveWindow balanceValveWindow = new BalanceValveWindow(valve);
                balanceValveWindow.ShowDialog();
            }
        }
        /// <summary>
        /// 平衡阀拖动中事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void valve_MouseMove(object sender, MouseEventArgs e) {
            ZALVALIX.ClassLibrary.BalanceValve valve = sender as ZALVALIX.ClassLibrary.BalanceValve;
            Canvas canvas = valve.Parent as Canvas;
            // The pipe is found again on each move event from the valve's canvas, so pipe changes
            // between events are seen. This runs before the drag check, so every move over a valve
            // does a lookup.
            Pipe pip = ZALVALIX.BuildModeOperate.PipeOperate.FindFatherPipeOfBalanceValve(canvas, valve);
            if (IsDragActive()) {
                double newLeft;
                // True for angles from -90 through 90 and from 270 through 360. For any other
                // angle, such as 180, the pipe's drawing runs right to left on screen, and the
                // branch below reverses the horizontal mouse delta.
                if (pip.Angle >= 0 && pip.Angle <= 90 || pip.Angle <= 0 && pip.Angle >= -90 || pip.Angle >= 270 && pip.Angle <= 360) {
                    Point temPoint = e.GetPosition(canvas);
                    // newLeft is the valve's current position in canvas X (pipe left plus fraction
                    // times width) plus the mouse delta. For a pipe at left 100, width 1000,
                    // fraction 0.2 and a 50-pixel move right: 50 + 100 + 200 = 350.
                    newLeft = temPoint.X - LastMousePosition().X + (double)(pip.GetValue(Canvas.LeftProperty)) + valve.DeltaX_Times * pip.ActualWidth;

                    //限制平衡阀不超出管段的起点
                    if (newLeft <= Canvas.GetLeft(pip)) {
                        // Keeps the valve from going past the start of the pipe. A negative
                        // newLeft offset is raised to the pipe's left, giving a fraction of 0.
                        newLeft = Canvas.GetLeft(pip);
                    }
                    //限制平衡阀不超出管段的可拖动范围
                    if (newLeft >= Canvas.GetLeft(pip) + pip.ActualWidth - BalanceValveActiveWidth) {
                        // The right limit keeps 300 pixels at the end of the pipe free. With left
                        // 100 and width 1000 the limit is 800, so the fraction is at most 0.7.
                        // This check runs last, so on a pipe narrower than 300 its value wins over
                        // the start limit.
                        newLeft = Canvas.GetLeft(pip) + pip.ActualWidth - BalanceValveActiveWidth;
                    }
                } else {
                    Point temPoint = e.GetPosition(canvas);
                    // Same sum with the mouse delta negated. At angle 180, moving the mouse 10
                    // pixels right lowers newLeft by 10, which moves the valve the same way as the
                    // mouse on the reversed pipe.
                    newLeft = -(temPoint.X - LastMousePosition().X) + (double)(pip.GetValue(Canvas.LeftProperty)) + valve.DeltaX_Times * pip.ActualWidth;

                    //限制平衡阀不超出管段的起点
                    if (newLeft <= Canvas.GetLeft(pip)) {
                        newLeft = Canvas.GetLeft(pip);
                    }
                    //限制平衡阀不超出管段的可拖动范围
                    if (newLeft >= Canvas.GetLeft(pip) + pip.ActualWidth - BalanceValveActiveWidth) {
                        newLeft = Canvas.GetLeft(pip) + pip.ActualWidth - BalanceValveActiveWidth;
                    }
                }
                // Turns the clamped canvas X back into a fraction of the pipe width. Continuing
                // the example, (350 - 100) / 1000 = 0.25, and the Left binding then repositions
                // the valve.
                valve.DeltaX_Times = (newLeft - Canvas.GetLeft(pip)) / pip.ActualWidth;
                // Resetting the reference point here is what makes each move apply only its own
                // delta and not the total since the press.
                SetLastMousePosition(e.GetPosition(canvas));
            }
        }
        /// <summary>
        /// 平衡阀拖动完成事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void valve_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            // Applies the distance moved since the last move event with the same angle rule, then
            // ends the drag. When no drag is active, such as a release after the press opened the
            // dialog, nothing happens.
            if (IsDragActive()) {
                ZALVALIX.ClassLibrary.BalanceValve valve = sender as ZALVALIX.ClassLibrary.BalanceValve;
                Canvas canvas = valve.Parent as Canvas;
                Pipe pip = ZALVALIX.BuildModeOperate.PipeOperate.FindFatherPipeOfBalanceValve(canvas, valve);
                double newLeft;
                if (pip.Angle >= 0 && pip.Angle <= 90 || pip.Angle <= 0 && pip.Angle >= -90 || pip.Angle >= 270 && pip.Angle <= 360) {
                    Point temPoint = e.GetPosition(canvas);
                    newLeft = temPoint.X - LastMousePosition().X + (double)(pip.GetValue(Canvas.LeftProperty)) + valve.DeltaX_Times * pip.ActualWidth;
                } else {
                    Point temPoint = e.GetPosition(canvas);
                    newLeft = -(temPoint.X - LastMousePosition().X) + (double)(pip.GetValue(Canvas.LeftProperty)) + valve.DeltaX_Times * pip.ActualWidth;
                }
                valve.DeltaX_Times = (newLeft - Canvas.GetLeft(pip)) / pip.ActualWidth;
                // The flag is cleared and capture is released together, so the next press has to
                // start a new drag.
                SetDragActive(false);
                valve.ReleaseMouseCapture();
            }
        }
        #endregion

        #region 鼠标右键菜单
        /// <summary>
        /// 平衡阀设置为可拖动
        /// </summary>
        /// <param name="tc">所在的TabControl</param>
        internal static void EnableValveMoving(TabControl tc) {
            // Works only on the canvas of the selected tab. Press mode lets ShowBtn react on
            // press, and hit testing is turned on so valves receive the mouse.
            Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tc);
            foreach (Object ele in canvas.Children) {
                // An exact type comparison, so subclasses of BalanceValve are not matched here or
                // in the other loops of this class.
                if (ele.GetType() == typeof(ZALVALIX.ClassLibrary.BalanceValve)) {
                    ZALVALIX.ClassLibrary.BalanceValve vle = ele as ZALVALIX.ClassLibrary.BalanceValve;
                    vle.IsCanMove = true;
                    vle.ShowBtn.ClickMode = ClickMode.Press;
                    vle.IsHitTestVisible = true;
                }
            }
        }
        /// <summary>
        /// 平衡阀设置为不可拖动
        /// </summary>
        /// <param name="tc">所在的TabControl</param>
        internal static void DisableValveMoving(TabControl tc) {
            // Release mode and hit testing off mean valves on this tab stop receiving the mouse,
            // so neither dragging nor the dialog can be started by clicking them.
            Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tc);
            foreach (Object ele in canvas.Children) {
                if (ele.GetType() == typeof(ZALVALIX.ClassLibrary.BalanceValve)) {
                    ZALVALIX.ClassLibrary.BalanceValve vle = ele as ZALVALIX.ClassLibrary.BalanceValve;
                    vle.IsCanMove = false;
                    vle.ShowBtn.ClickMode = ClickMode.Release;
                    vle.IsHitTestVisible = false;
                }
            }
        }
        /// <summary>
        /// 平衡阀响应鼠标点击
        /// </summary>
        /// <param name="tc"></param>
        internal static void EnableValveHitTest(TabControl tc) {
            // Changes only hit testing and leaves IsCanMove and ClickMode as they are, so presses
            // behave as before once they reach a valve again.
            Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tc);
            foreach (Object ele in canvas.Children) {
                if (ele.GetType() == typeof(ZALVALIX.ClassLibrary.BalanceValve)) {
                    ZALVALIX.ClassLibrary.BalanceValve vle = ele as ZALVALIX.ClassLibrary.BalanceValve;
                    vle.IsHitTestVisible = true;
                }
            }
        }
        /// <summary>
        /// 平衡阀不响应鼠标点击
        /// </summary>
        /// <param name="tc"></param>
        internal static void DisableValveHitTest(TabControl tc) {
            // Valves become transparent to the mouse, and clicks pass through to elements beneath
            // them on the canvas.
            Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tc);
            foreach (Object ele in canvas.Children) {
                if (ele.GetType() == typeof(ZALVALIX.ClassLibrary.BalanceValve)) {
                    ZALVALIX.ClassLibrary.BalanceValve vle = ele as ZALVALIX.ClassLibrary.BalanceValve;
                    vle.IsHitTestVisible = false;
                }
            }
        }
        /// <summary>
        /// 返回管段对应的平衡阀
        /// </summary>
        /// <param name="pip"></param>
        public static ZALVALIX.ClassLibrary.BalanceValve FindBalanceValve(Pipe pip) {
            // The first valve whose FatherPipeNumber equals the pipe's number is returned. If none
            // matches, the result is a new valve that is not on any canvas rather than null, so
            // callers cannot test for null to see whether one exists.
            ZALVALIX.ClassLibrary.BalanceValve result = new ZALVALIX.ClassLibrary.BalanceValve();
            Canvas canvas = pip.Parent as Canvas;
            foreach (Object ele in canvas.Children) {
                if (ele.GetType() == typeof(ZALVALIX.ClassLibrary.BalanceValve)) {
                    ZALVALIX.ClassLibrary.BalanceValve vle = ele as ZALVALIX.ClassLibrary.BalanceValve;
                    if (vle.FatherPipeNumber == pip.PipeNumber) {
                        result = vle;
                        break;
                    }
                }
            }
            return result;
        }

        #endregion

        #region 删除平衡阀相关操作
        /// <summary>
        /// 删除获得焦点的平衡阀
        /// </summary>
        /// <param name="obj"></param>
        public static void RemoveFocusedValve(Object obj) {
            // Removes the first valve on the selected tab whose ShowBtn has keyboard focus. If
            // none has focus, nothing changes.
            TabControl tc = obj as TabControl;
            Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tc);
            foreach (Object ele in canvas.Children) {
                if (ele.GetType() == typeof(ZALVALIX.ClassLibrary.BalanceValve)) {
                    ZALVALIX.ClassLibrary.BalanceValve valve = ele as ZALVALIX.ClassLibrary.BalanceValve;
                    if (valve.ShowBtn.IsFocused) {
                        RemoveBalanceValve(valve);
                        // Stopping right after removal also avoids continuing a foreach over
                        // Children after the collection has changed, which would throw.
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// 删除单个平衡阀
        /// </summary>
        /// <param name="valve"></param>
        public static void RemoveBalanceValve(ZALVALIX.ClassLibrary.BalanceValve valve) {
            // Finds the owning pipe through the valve's canvas before removing the valve, because
            // after removal Parent no longer points to that canvas.
            Canvas canvasTemp = valve.Parent as Canvas;
            Pipe pipe = new Pipe();
            pipe = ZALVALIX.BuildModeOperate.PipeOperate.FindFatherPipeOfBalanceValve(canvasTemp, valve);
            if (pipe != null) {
                pipe.HasBalanceValve = false;
            }
            // If no father pipe is found, the valve is still removed; only the pipe's
            // HasBalanceValve flag is left as it was.
            canvasTemp.Children.Remove(valve);
        }

        #endregion

        #region 平衡阀参数设置
        /// <summary>
        /// 将样式和参数设置到画板上的所有平衡阀
        /// </summary>
        /// <param name="tc"></param>
        /// <param name="selectStyleIndex"></param>
        /// <param name="selectStyle"></param>
        /// <param name="minAuthority"></param>
        /// <param name="minReductionFactor"></param>
        /// <param name="maxReductionFactor"></param>
        public static void ApplyValveSettings(TabControl tc, int selectStyleIndex, string selectStyle, double minAuthority, double minReductionFactor, double maxReductionFactor) {
            // Overwrites style and limits on every valve on the selected tab with the same values.
            // Pipes keep their own values, so valves created later still copy from their pipe.
            Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tc);
            foreach (Object ele in canvas.Children) {
                if (ele.GetType() == typeof(ZALVALIX.ClassLibrary.BalanceValve)) {
                    ZALVALIX.ClassLibrary.BalanceValve vle = ele as ZALVALIX.ClassLibrary.BalanceValve;
                    vle.SelectStyleIndex = selectStyleIndex;
                    vle.SelectStyle = selectStyle;
                    vle.MinAuthority = minAuthority;
                    vle.MinReductionFactor = minReductionFactor;
                    vle.MaxReductionFactor = maxReductionFactor;
                }
            }
        }
        #endregion

        #region 保存和绘制平衡阀相关操作
        /// <summary>
        /// 平衡阀保存的所有相关信息到需要保存的数据集中
        /// </summary>
        /// <param name="tc"></param>
        /// <param name="ds"></param>
        public static void SaveValves(TabControl tc, DataSet ds) {
            // Adds one entry per valve on the selected tab to the DataSet, so the saved rows match
            // the valves drawn there.
            Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tc);
            foreach (Object ele in canvas.Children) {
                if (ele.GetType() == typeof(ZALVALIX.ClassLibrary.BalanceValve)) {
                    ZALVALIX.ClassLibrary.BalanceValve valve = ele as ZALVALIX.ClassLibrary.BalanceValve;
                    ZALVALIX.DataSetOperate.ForSaveDataSetOperate.FillBalanceValveTable(ds, valve);
                }
            }
        }

        /// <summary>
        /// 从数据集中给平衡阀属性赋值并绘制
        /// </summary>
        /// <param name="tc"></param>
        /// <param name="ds"></param>
        public static void LoadValves(TabControl tc, DataSet ds) {
            Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tc);
            // Expects a table named BalanceValveDataTable. Each row becomes a new valve on the
            // selected tab's canvas, and existing valves are not cleared first.
            DataTable dt = ds.Tables["BalanceValveDataTable"];
            foreach (DataRow dr in dt.Rows) {
                CreateValveFromRow(canvas, dr);
            }
        }

        /// <summary>
        /// 根据存储信息的数据行创建并绘制一个平衡阀
        /// </summary>
        /// <param name="row"></param>
        public static void CreateValveFromRow(Canvas canvas, DataRow row) {
            // The column names read here must match those written when saving. The position comes
            // from the stored DeltaX_Times instead of a click point, so the valve reappears at the
            // same fraction of its pipe.
            ZALVALIX.ClassLibrary.BalanceValve valve = new ZALVALIX.ClassLibrary.BalanceValve();
            //赋值
            valve.FatherPipeNumber = Convert.ToString(row["FatherPipeNumber"]);
            valve.DeltaX_Times = Convert.ToDouble(row["DeltaX_Times"]);
            valve.SelectStyle = Convert.ToString(row["SelectStyle"]);
            valve.SelectStyleIndex = Convert.ToInt32(row["SelectStyleIndex"]);
            valve.MinAuthority = Convert.ToDouble(row["MinAuthority"]);
            valve.MinReductionFactor = Convert.ToDouble(row["MinReductionFactor"]);
            valve.MaxReductionFactor = Convert.ToDouble(row["MaxReductionFactor"]);
            //设置绑定
            Pipe fatherPipe = ZALVALIX.BuildModeOperate.PipeOperate.GetPipeByPipeNumber(canvas, valve.FatherPipeNumber);
            // The pipe is looked up on the canvas passed in, so it has to be on that canvas
            // already for the bindings below to have a source.
            BindFatherPipeAndDrawToCanvas(canvas, fatherPipe, valve);
        }

        /// <summary>
        /// 绑定父节点管段到平衡阀，并绘制
        /// </summary>
        /// <param name="pip"></param>
        /// <param name="valve"></param>
        private static void BindFatherPipeAndDrawToCanvas(Canvas canvas,Pipe pip, ZALVALIX.ClassLibrary.BalanceValve valve) {
            //设置阀座的Top
            Binding topBinding = new Binding() {
                Source = pip,
                Path = new PropertyPath("(Canvas.Top)"),
                Converter = new ZALVALIX.BuildModeOperate.DiffPressureValveOperate.DiffPressureValveTopConvert()
            };
            // Repeats the bindings made in AddBalanceValve, so loaded valves follow their pipe
            // exactly like valves placed by a click.
            valve.SetBinding(Canvas.TopProperty, topBinding);

            //设置阀座的Left
            Binding pipLeftBinding = new Binding() {
                Source = pip,
                Path = new PropertyPath("(Canvas.Left)"),
            };
            Binding pipWidthBinding = new Binding() {
                Source = pip,
                Path = new PropertyPath("ActualWidth")
            };
            Binding deltaXTimesBinding = new Binding() {
                Source = valve,
                Path = new PropertyPath("DeltaX_Times")
            };
            // Takes the same three inputs in the same order as in AddBalanceValve, and that order
            // has to stay the same in both places.
            MultiBinding leftBinding = new MultiBinding() {
                Converter = new ZALVALIX.BuildModeOperate.DiffPressureValveOperate.DiffLeftConverter()
            };
            leftBinding.Bindings.Add(pipLeftBinding);
            leftBinding.Bindings.Add(pipWidthBinding);
            leftBinding.Bindings.Add(deltaXTimesBinding);
            valve.SetBinding(Canvas.LeftProperty, leftBinding);

            TransformGroup newOne = new TransformGroup();
            ScaleTransform newScaleTransform = new ScaleTransform();
            newOne.Children.Add(newScaleTransform);

            RotateTransform newRotateTransform = new RotateTransform();
            newOne.Children.Add(newRotateTransform);

            valve.RenderTransform = newOne;

            //设置旋转中心
            Binding rotateXBinding = new Binding() {
                Source = pip,
                Path = new PropertyPath("(Canvas.Left)")
            };

            Binding rotateXRealLeftBinding = new Binding() {
                Source = valve,
                Path = new PropertyPath("(Canvas.Left)")
            };
            MultiBinding rotateXMultiBinding = new MultiBinding() {
                Converter = new ZALVALIX.BuildModeOperate.DiffPressureValveOperate.RotateCenterX_Converter()
            };
            rotateXMultiBinding.Bindings.Add(rotateXBinding);
            rotateXMultiBinding.Bindings.Add(rotateXRealLeftBinding);
            BindingOperations.SetBinding(newRotateTransform, RotateTransform.CenterXProperty, rotateXMultiBinding);
            newRotateTransform.CenterY = BalanceValveCenterY;

            //设置旋转角度
            Binding forAngleBinding = new Binding() {
                Source = pip,
                Path = new PropertyPath("Angle")
            };
            BindingOperations.SetBinding(newRotateTransform, RotateTransform.AngleProperty, forAngleBinding);

            //设置缩放中心，缩放中心为阀门中心，不会受到旋转的影响
            newScaleTransform.CenterX = ValveWidth / 2;
            newScaleTransform.CenterY = BalanceValveCenterY;

            //缩放变换绑定
            Binding scaleBinding = new Binding() {
                Source = pip,
                Path = new PropertyPath("Angle"),
                Converter = new App.Converters.PipeNumberBinder.AngleDirectionConverter()
            };
            // Style and limits are not copied from the pipe here, because CreateValveFromRow
            // already set them from the saved row. The valve is added to the canvas only after its
            // bindings and handlers are set up.
            BindingOperations.SetBinding(newScaleTransform, ScaleTransform.ScaleYProperty, scaleBinding);
            BindingOperations.SetBinding(newScaleTransform, ScaleTransform.ScaleXProperty, scaleBinding);

            //挟制平衡阀的按钮事件
            valve.AddHandler(Canvas.MouseLeftButtonDownEvent, new MouseButtonEventHandler(valve_MouseLeftButtonDown), true);
            valve.AddHandler(Canvas.MouseMoveEvent, new MouseEventHandler(valve_MouseMove), true);
            valve.AddHandler(Canvas.MouseLeftButtonUpEvent, new MouseButtonEventHandler(valve_MouseLeftButtonUp), true);

            //将阀门加入到画板上
            canvas.Children.Add(valve);
        }

        #endregion
    }
}
