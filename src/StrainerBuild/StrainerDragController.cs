/*
 * Places Y_Strainer controls on a pipe's canvas, keeps them attached to that pipe through data
 * bindings, and lets the user slide them along the pipe with the left mouse button. Each strainer
 * stores its position as DeltaX_Times, a fraction of the pipe's ActualWidth. Its Canvas.Left,
 * rotation center, angle and scale are bound to the pipe, so moving, rotating or resizing the pipe
 * carries the strainer with it. The three mouse handlers share one static drag flag and last mouse
 * position: button-down starts a drag when IsCanMove is true, move updates DeltaX_Times, and
 * button-up commits the final offset and ends the drag. The remaining methods act on the selected
 * tab's canvas: they toggle movability and hit testing, delete the focused strainer, and write
 * strainers to or rebuild them from a DataSet table.
 */
using System.Collections.Generic;
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using ZALVALIX.ClassLibrary;
using ZALVALIX.BuildModeOperate;
using App.Canvases;
namespace StrainerBuild
{
    /// <summary>
    /// All members are static, so the drag state and the layout constants are shared by every
    /// strainer on every canvas and tab.
    /// </summary>
    internal class StrainerDragController
    {
        /// <summary>
        /// Width of a strainer in canvas units. Half of it (70) is subtracted from a click point so
        /// the strainer's left edge sits that far before the point, and it is also the
        /// ScaleTransform center X.
        /// </summary>
        public static readonly double StrainerWidth = 140d;
        /// <summary>
        /// Vertical center used by both the rotate and the scale transform, so the strainer turns
        /// and scales about a point 40 units below its top.
        /// </summary>
        private static readonly double StrainerCenterY = 40d;
        /// <summary>
        /// Space kept free at the far end of the pipe while dragging: the strainer's left edge may
        /// go no further than pipe left + ActualWidth - 300.
        /// </summary>
        private static readonly double StrainerEndMargin = 300d;
        /// <summary>
        /// One flag shared by every strainer. The mouse capture taken at button-down routes later
        /// moves to the pressed strainer until button-up clears the flag and releases capture.
        /// </summary>
        private static bool isDragging;
        /// <summary>
        /// Canvas-relative mouse position at the last button-down or drag move; each drag step
        /// measures its horizontal change from it.
        /// </summary>
        private static Point lastMousePosition;

        public static bool GetDragging()
        {
            return isDragging;
        }
        public static void SetDragging(bool dragging)
        {
            isDragging = dragging;
        }
        public static Point GetLastMousePosition()
        {
            return lastMousePosition;
        }
        public static void SetLastMousePosition(Point position)
        {
            lastMousePosition = position;
        }

        /// <summary>
        /// Creates a strainer at pointToPipe and binds it to the pipe. It then adds it to the
        /// pipe's parent canvas, counts it on the pipe and hooks up dragging. The pipe's Parent is
        /// cast with as and used directly, so the pipe must sit in a Canvas.
        /// </summary>
        internal static void AutoAddY_Strainer(Pipe pipe, Point pointToPipe)
        {
            Canvas myCanvas = pipe.Parent as Canvas;
            Y_Strainer y_Strainer = new Y_Strainer();

            // Example: X = 570 on a pipe 1000 wide gives (570 - 70) / 1000 = 0.5, so the left edge
            // is 500 along the pipe and the strainer's 140-wide body is centered on the point.
            y_Strainer.DeltaX_Times = (pointToPipe.X - StrainerWidth / 2) / pipe.ActualWidth;
            //确定Y型过滤器Top值
            Binding binding = new Binding();
            binding.Source = pipe;
            binding.Path = new PropertyPath("(Canvas.Top)");
            // Top is copied from the pipe, so DeltaX_Times is the only position value each
            // strainer keeps for itself.
            y_Strainer.SetBinding(Canvas.TopProperty, binding);
            //确定Y型过滤器Left值
            Binding bindingLeft1 = new Binding();
            bindingLeft1.Source = pipe;
            bindingLeft1.Path = new PropertyPath("(Canvas.Left)");
            Binding bindingLeft2 = new Binding();
            bindingLeft2.Source = pipe;
            bindingLeft2.Path = new PropertyPath("ActualWidth");
            Binding bindingLeft3 = new Binding();
            bindingLeft3.Source = y_Strainer;
            bindingLeft3.Path = new PropertyPath("DeltaX_Times");
            // The converter receives the pipe's Canvas.Left, its ActualWidth and the strainer's
            // DeltaX_Times, in that order. The drag handlers treat the resulting left as pipe left
            // + DeltaX_Times * ActualWidth, so changing DeltaX_Times alone repositions the
            // strainer.
            MultiBinding mbinding = new MultiBinding();
            mbinding.Bindings.Add(bindingLeft1);
            mbinding.Bindings.Add(bindingLeft2);
            mbinding.Bindings.Add(bindingLeft3);
            mbinding.Converter = new ZALVALIX.BuildModeOperate.DiffPressureValveOperate.DiffLeftConverter();
            y_Strainer.SetBinding(Canvas.LeftProperty, mbinding);
            myCanvas.Children.Add(y_Strainer);
                       
            //开始添加Y_Strainer的变化属性
            //首先添加Y_Strainer的“变化矩阵数组”
            TransformGroup transformGroup = new TransformGroup();
            // Scale is added to the group before rotate, so the strainer is scaled about its own
            // center first and then rotated with the pipe.
            ScaleTransform scaleTransform = new ScaleTransform();
            transformGroup.Children.Add(scaleTransform);
            RotateTransform rotateTransform = new RotateTransform();
            transformGroup.Children.Add(rotateTransform);
            y_Strainer.RenderTransform = transformGroup;

            Binding binding2 = new Binding();
            binding2.Source = y_Strainer;
            binding2.Path = new PropertyPath("(Canvas.Left)");                         
            MultiBinding multiBinding = new MultiBinding();
            // bindingLeft1 is reused from the Left MultiBinding. A Binding can sit in several
            // MultiBindings, because each target gets its own binding expression.
            multiBinding.Bindings.Add(bindingLeft1);
            multiBinding.Bindings.Add(binding2);            
            // The strainer's left changes on every drag step, so the rotation center X is fed from
            // both lefts and recomputed each time either one moves.
            multiBinding.Converter = new ZALVALIX.BuildModeOperate.DiffPressureValveOperate.RotateCenterX_Converter();
            //计算RotateTransform的CenterX，这个属性是相对与该对象元素自身的属性
            BindingOperations.SetBinding(rotateTransform, RotateTransform.CenterXProperty, multiBinding);
            //计算RotateTransform的CenterY，
            rotateTransform.CenterY = StrainerCenterY;        
            //为RotateTransform的Angle属性赋值
            Binding binding3 = new Binding();
            binding3.Source = pipe;
            // Angle tracks the pipe's Angle, so rotating the pipe rotates the strainer with it.
            binding3.Path = new PropertyPath("Angle");
            BindingOperations.SetBinding(rotateTransform, RotateTransform.AngleProperty, binding3);
            
            //为ScaleTransform的CenterX、CenterY属性赋值
            scaleTransform.CenterX = StrainerWidth / 2;
            scaleTransform.CenterY = StrainerCenterY;
            //为ScaleTransform的ScaleX、ScaleY属性赋值
            Binding bindingScaleTransform = new Binding();
            bindingScaleTransform.Source = pipe;
            bindingScaleTransform.Path = new PropertyPath("Angle");
            bindingScaleTransform.Converter = new App.Converters.PipeNumberBinder.AngleDirectionConverter();
            // ScaleX and ScaleY share one binding, so both axes always get the same factor from
            // the converter on the pipe's Angle.
            BindingOperations.SetBinding(scaleTransform, ScaleTransform.ScaleYProperty, bindingScaleTransform);
            BindingOperations.SetBinding(scaleTransform, ScaleTransform.ScaleXProperty, bindingScaleTransform);
            
            // FindStrainerForPipe and the load path match strainers to pipes by this number.
            y_Strainer.FatherPipeNumber = pipe.PipeNumber;
            // Counts the strainers on the pipe; RemoveStrainer decrements it, but loading through
            // AttachStrainerToPipe does not change it.
            pipe.Y_StrainerNumber += 1;
            
            // The final true is handledEventsToo, so the drag handlers still run when a child such
            // as ShowBtn has already marked the mouse event handled.
            y_Strainer.AddHandler(Y_Strainer.MouseLeftButtonDownEvent, new MouseButtonEventHandler(y_Strainer_MouseLeftButtonDown), true);
            y_Strainer.AddHandler(Y_Strainer.MouseMoveEvent, new MouseEventHandler(y_Strainer_MouseMove), true);
            y_Strainer.AddHandler(Y_Strainer.MouseLeftButtonUpEvent, new MouseButtonEventHandler(y_Strainer_MouseLeftButtonUp), true);
        }        
        /// <summary>
        /// Builds a strainer exactly as AutoAddY_Strainer does, using the X of pipeFanxiangPoint
        /// for its offset.
        /// </summary>
        internal static void AddStrainerAtPoint(Pipe pipe, Point pipeFanxiangPoint)
        {

            Canvas myCanvas = pipe.Parent as Canvas;
            pipe.TranslatePoint(pipeFanxiangPoint, myCanvas);
            Y_Strainer y_Strainer = new Y_Strainer();
            // Example: X = 220 on a pipe 800 wide gives (220 - 70) / 800 = 0.1875.
            y_Strainer.DeltaX_Times = (pipeFanxiangPoint.X - StrainerWidth / 2) / pipe.ActualWidth;
            //确定Y_Strainer的Top值
            Binding binding = new Binding();
            binding.Source = pipe;
            binding.Path = new PropertyPath("(Canvas.Top)");
            y_Strainer.SetBinding(Canvas.TopProperty, binding);
            //确定Y_Strainer的Left值
            Binding bindingLeft1 = new Binding();
            bindingLeft1.Source = pipe;
            bindingLeft1.Path = new PropertyPath("(Canvas.Left)");
            Binding bindingLeft2 = new Binding();
            bindingLeft2.Source = pipe;
            bindingLeft2.Path = new PropertyPath("ActualWidth");
            Binding bindingLeft3 = new Binding();
            bindingLeft3.Source = y_Strainer;
            bindingLeft3.Path = new PropertyPath("DeltaX_Times");
            MultiBinding mbinding = new MultiBinding();
            mbinding.Bindings.Add(bindingLeft1);
            mbinding.Bindings.Add(bindingLeft2);
            mbinding.Bindings.Add(bindingLeft3);
            mbinding.Converter = new ZALVALIX.BuildModeOperate.DiffPressureValveOperate.DiffLeftConverter();
            y_Strainer.SetBinding(Canvas.LeftProperty, mbinding);
            myCanvas.Children.Add(y_Strainer);

            //开始添加Y_Strainer的变化属性
            //首先添加Y_Strainer的“变化矩阵数组”
            TransformGroup transformGroup = new TransformGroup();
            ScaleTransform scaleTransform = new ScaleTransform();
            transformGroup.Children.Add(scaleTransform);
            RotateTransform rotateTransform = new RotateTransform();
            transformGroup.Children.Add(rotateTransform);           
            y_Strainer.RenderTransform = transformGroup;

            Binding binding2 = new Binding();
            binding2.Source = y_Strainer;
            binding2.Path = new PropertyPath("(Canvas.Left)");
            MultiBinding multiBinding = new MultiBinding();
            multiBinding.Bindings.Add(bindingLeft1);
            multiBinding.Bindings.Add(binding2);            
            multiBinding.Converter = new ZALVALIX.BuildModeOperate.DiffPressureValveOperate.RotateCenterX_Converter();
            //计算RotateTransform的CenterX，这个属性是相对与该对象元素自身的属性
            BindingOperations.SetBinding(rotateTransform, RotateTransform.CenterXProperty, multiBinding);
            //计算RotateTransform的CenterY，
            rotateTransform.CenterY = StrainerCenterY;
            //为RotateTransform的Angle属性赋值
            Binding binding3 = new Binding();
            binding3.Source = pipe;
            binding3.Path = new PropertyPath("Angle");
            BindingOperations.SetBinding(rotateTransform, RotateTransform.AngleProperty, binding3);

            //为ScaleTransform的CenterX、CenterY属性赋值
            scaleTransform.CenterX = StrainerWidth / 2;
            scaleTransform.CenterY = StrainerCenterY;
            //为ScaleTransform的ScaleX、ScaleY属性赋值
            Binding bindingScaleTransform = new Binding();
            bindingScaleTransform.Source = pipe;
            bindingScaleTransform.Path = new PropertyPath("Angle");
            bindingScaleTransform.Converter = new App.Converters.PipeNumberBinder.AngleDirectionConverter();
            BindingOperations.SetBinding(scaleTransform, ScaleTransform.ScaleYProperty, bindingScaleTransform);
            BindingOperations.SetBinding(scaleTransform, ScaleTransform.ScaleXProperty, bindingScaleTransform);
            
            y_Strainer.FatherPipeNumber = pipe.PipeNumber;
            pipe.Y_StrainerNumber += 1;
            //为Y_Strainer添加鼠标左键按下、抬起、移动事件
            y_Strainer.AddHandler(Y_Strainer.MouseLeftButtonDownEvent, new MouseButtonEventHandler(y_Strainer_MouseLeftButtonDown), true);
            y_Strainer.AddHandler(Y_Strainer.MouseMoveEvent, new MouseEventHandler(y_Strainer_MouseMove), true);
            y_Strainer.AddHandler(Y_Strainer.MouseLeftButtonUpEvent, new MouseButtonEventHandler(y_Strainer_MouseLeftButtonUp), true);
        }
        
        /// <summary>
        /// Ends a drag. It applies the same offset formula as y_Strainer_MouseMove, without the end
        /// clamping, then stores DeltaX_Times, clears the shared flag and releases capture. If no
        /// drag is active, for example because IsCanMove was false at button-down, nothing happens.
        /// </summary>
        private static void y_Strainer_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (GetDragging() == true)
            {
                Y_Strainer thisY_Strainer = sender as Y_Strainer;

                Canvas canvas = thisY_Strainer.Parent as Canvas;
                Pipe pipe = PipeOperate.FindFatherPipeOfYStrainer(canvas, thisY_Strainer);

                Point pointRefer;
                double leftTemp;
                // These angle ranges have a non-negative cosine, so the strainer's rotated X axis
                // points rightwards on screen and mouse X change is added as is. For other angles
                // the change is negated, so the strainer still follows the cursor along the pipe.
                if ((pipe.Angle >= 0.0 && pipe.Angle <= 90.0) || (pipe.Angle <= 0.0 && pipe.Angle >= -90.0) || (pipe.Angle >= 270.0 && pipe.Angle <= 360.0))
                {
                    pointRefer = e.GetPosition(canvas);
                    // Current left (pipe left + DeltaX_Times * ActualWidth) plus the mouse X
                    // change since the last recorded position.
                    leftTemp = pointRefer.X - GetLastMousePosition().X + (Double)pipe.GetValue(Canvas.LeftProperty) + thisY_Strainer.DeltaX_Times * pipe.ActualWidth;
                }
                else
                {
                    pointRefer = e.GetPosition(canvas);
                    leftTemp = -(pointRefer.X - GetLastMousePosition().X) + (Double)pipe.GetValue(Canvas.LeftProperty) + thisY_Strainer.DeltaX_Times * pipe.ActualWidth;

                }
                // Stored as a fraction of the pipe width, so the bound Left stays correct if the
                // pipe is later moved or resized.
                thisY_Strainer.DeltaX_Times = (leftTemp - Canvas.GetLeft(pipe)) / pipe.ActualWidth;
                SetDragging(false);
                thisY_Strainer.ReleaseMouseCapture();
            }
        }

        /// <summary>
        /// Moves the strainer along its pipe while a drag is active. Only the horizontal mouse
        /// change is used; vertical movement is ignored.
        /// </summary>
        private static void y_Strainer_MouseMove(object sender, MouseEventArgs e)
        {
            Y_Strainer thisY_Strainer = sender as Y_Strainer;
            Canvas canvas = thisY_Strainer.Parent as Canvas;
            Pipe pipe = PipeOperate.FindFatherPipeOfYStrainer(canvas, thisY_Strainer);
            if (GetDragging() == true)
            {
                Point pointRefer;
                double leftTemp;
                // Example: Angle 0, pipe left 100, width 1000, DeltaX_Times 0.2, mouse 50 right of
                // the last position. Then leftTemp = 50 + 100 + 200 = 350 and DeltaX_Times becomes
                // 0.25. With Angle 180 the same move gives 250 and 0.15.
                if ((pipe.Angle >= 0.0 && pipe.Angle <= 90.0) || (pipe.Angle <= 0.0 && pipe.Angle >= -90.0) || (pipe.Angle >= 270.0 && pipe.Angle <= 360.0))
                {
                    pointRefer = e.GetPosition(canvas);
                    leftTemp = pointRefer.X - GetLastMousePosition().X + (Double)pipe.GetValue(Canvas.LeftProperty) + thisY_Strainer.DeltaX_Times * pipe.ActualWidth;

                    // Clamp to the pipe: no further left than its start and no further right than
                    // 300 before its end, so on the pipe above DeltaX_Times stays within 0 to 0.7.
                    // The upper bound is applied last, so on a pipe narrower than 300 it wins and
                    // the offset becomes negative.
                    if (leftTemp <= Canvas.GetLeft(pipe))
                        leftTemp = Canvas.GetLeft(pipe);
                    if (leftTemp >= Canvas.GetLeft(pipe) + pipe.ActualWidth - StrainerEndMargin)
                        leftTemp = Canvas.GetLeft(pipe) + pipe.ActualWidth - StrainerEndMargin;
                }
                else
                {
                    pointRefer = e.GetPosition(canvas);
                    //由y_Strainer.Left计算与pipe.Left的相对值,由pipe的真实角度确定符号
                    leftTemp = -(pointRefer.X - GetLastMousePosition().X) + (Double)pipe.GetValue(Canvas.LeftProperty) + thisY_Strainer.DeltaX_Times * pipe.ActualWidth;
                    //当移动到Pipe的两端时，要进行判断
                    if (leftTemp <= Canvas.GetLeft(pipe))
                        leftTemp = Canvas.GetLeft(pipe);
                    if (leftTemp >= Canvas.GetLeft(pipe) + pipe.ActualWidth - StrainerEndMargin)
                        leftTemp = Canvas.GetLeft(pipe) + pipe.ActualWidth - StrainerEndMargin;
                }
                // The last position is refreshed after every step, so each event adds only its own
                // delta rather than the whole distance since button-down.
                thisY_Strainer.DeltaX_Times = (leftTemp - Canvas.GetLeft(pipe)) / pipe.ActualWidth;
                //移动后，刷新缓存点
                SetLastMousePosition(e.GetPosition(canvas));
            }
        }

        /// <summary>
        /// Starts a drag only for strainers whose IsCanMove is true, as set by
        /// EnableStrainerMoving. It records the canvas-relative press point as the base for deltas
        /// and captures the mouse, so moves and the release reach this strainer even when the
        /// cursor leaves it.
        /// </summary>
        private static void y_Strainer_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Y_Strainer thisY_Strainer = sender as Y_Strainer;
            Canvas canvas = thisY_Strainer.Parent as Canvas;
            if (thisY_Strainer.IsCanMove == true)
            {
                SetDragging(true);
                SetLastMousePosition(e.GetPosition(canvas));
                thisY_Strainer.CaptureMouse();
                thisY_Strainer.Cursor = Cursors.Hand;
            }
        }
        /// <summary>
        /// Makes every Y_Strainer on the selected tab's canvas draggable and hit-testable, and
        /// makes ShowBtn click on press. The check is an exact type match, so subclasses of
        /// Y_Strainer are skipped.
        /// </summary>
        internal static void EnableStrainerMoving(TabControl destTabControl)
        {
            Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(destTabControl);
            Y_Strainer y_Strainer;
            foreach (Object aObject in canvas.Children)
            {
                if (aObject.GetType() == typeof(Y_Strainer))
                {
                    y_Strainer = aObject as Y_Strainer;
                    y_Strainer.IsCanMove = true;
                    y_Strainer.ShowBtn.ClickMode = System.Windows.Controls.ClickMode.Press;
                    y_Strainer.IsHitTestVisible = true;
                }
            }
        }
        /// <summary>
        /// Reverses EnableStrainerMoving: strainers stop starting drags, ShowBtn clicks on release,
        /// and hit testing is off, so mouse input passes through to elements beneath.
        /// </summary>
        internal static void DisableStrainerMoving(TabControl destTabControl)
        {
            Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(destTabControl);
            Y_Strainer y_Strainer;
            foreach (Object aObject in canvas.Children)
            {
                if (aObject.GetType() == typeof(Y_Strainer))
                {
                    y_Strainer = aObject as Y_Strainer;
                    y_Strainer.IsCanMove = false;
                    y_Strainer.ShowBtn.ClickMode = System.Windows.Controls.ClickMode.Release;
                    y_Strainer.IsHitTestVisible = false;
                }
            }
        }
        /// <summary>
        /// Turns hit testing back on without touching IsCanMove or ShowBtn, so strainers receive
        /// mouse input again but start drags only if movement was enabled.
        /// </summary>
        internal static void EnableStrainerHitTest(TabControl destTabControl)
        {
            Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(destTabControl);
            Y_Strainer y_Strainer;
            foreach (Object aObject in canvas.Children)
            {
                if (aObject.GetType() == typeof(Y_Strainer))
                {
                    y_Strainer = aObject as Y_Strainer;
                    y_Strainer.IsHitTestVisible = true;
                }
            }
        }
        /// <summary>
        /// Turns hit testing off and leaves IsCanMove and ShowBtn unchanged.
        /// </summary>
        internal static void DisableStrainerHitTest(TabControl destTabControl)
        {
            Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(destTabControl);
            Y_Strainer y_Strainer;
            foreach (Object aObject in canvas.Children)
            {
                if (aObject.GetType() == typeof(Y_Strainer))
                {
                    y_Strainer = aObject as Y_Strainer;
                    y_Strainer.IsHitTestVisible = false;
                }
            }
        } 
        /// <summary>
        /// 返回挂在传递来的Pipe上的Y_Strainer，找不到时返回新建的Y_Strainer
        /// </summary>
        public static Y_Strainer FindStrainerForPipe(Pipe pipe)
        {
            // Fallback returned when nothing matches. It is not added to the canvas and its
            // FatherPipeNumber is not set here, so callers cannot detect a miss with a null check.
            Y_Strainer y_Strainer_Emp = new Y_Strainer();
            Canvas canvas = pipe.Parent as Canvas;
            foreach (Object aObject in canvas.Children)
            {
                if (aObject.GetType() == typeof(Y_Strainer))
                {                    
                    Y_Strainer y_Strainer = aObject as Y_Strainer;
                    // The first strainer whose FatherPipeNumber equals the pipe's number is
                    // returned; any further strainers on the same pipe are not.
                    if (y_Strainer.FatherPipeNumber == pipe.PipeNumber)
                    {
                        y_Strainer_Emp = y_Strainer;
                        break;
                    }
                }
            }
            return y_Strainer_Emp;
        }
        /// <summary>
        /// 删除获得焦点的Y_Strainer
        /// </summary>
        public static void DeleteFocusedStrainer(Object obj)
        {
            TabControl destTabControl = obj as TabControl;
            Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(destTabControl);           
            Y_Strainer y_Strainer;
            foreach (Object aObject in canvas.Children)
            {
                if (aObject.GetType() == typeof(Y_Strainer))
                {
                    y_Strainer = aObject as Y_Strainer;
                    // Only the strainer whose ShowBtn currently has keyboard focus is removed.
                    if (y_Strainer.ShowBtn.IsFocused == true)
                    {
                        RemoveStrainer(y_Strainer);
                        // The break is required: RemoveStrainer changes canvas.Children, and
                        // continuing the foreach over the changed collection would invalidate its
                        // enumerator.
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Decrements the father pipe's strainer count when that pipe can still be found, then
        /// removes the strainer from its canvas in either case.
        /// </summary>
        public static void RemoveStrainer(Y_Strainer y_Strainer_Destination)
        {

            Canvas canvas = y_Strainer_Destination.Parent as Canvas;
            Pipe pipe = new Pipe();
            pipe = PipeOperate.FindFatherPipeOfYStrainer(canvas, y_Strainer_Destination);
            if (pipe != null)
            {
                pipe.Y_StrainerNumber -= 1;
            }                
            canvas.Children.Remove(y_Strainer_Destination);
        }
        /// <summary>
        /// Passes each Y_Strainer on the selected tab's canvas to FillY_StrainerTable; strainers on
        /// other tabs are not written.
        /// </summary>
        public static void SaveStrainers(TabControl destTabControl, DataSet exportDataSet)
        {
            Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(destTabControl);
            Y_Strainer y_Strainer;
            foreach (Object aObject in canvas.Children)
            {
                if (aObject.GetType() == typeof(Y_Strainer))
                {
                    y_Strainer = aObject as Y_Strainer;
                    ZALVALIX.DataSetOperate.ForSaveDataSetOperate.FillY_StrainerTable(exportDataSet, y_Strainer);
                }
            }
        }
        /// <summary>
        /// Recreates strainers from the table named Y_StrainerTable onto the selected tab's canvas.
        /// The pipes must already be on that canvas, because each row is attached by looking up its
        /// FatherPipeNumber there.
        /// </summary>
        public static void LoadStrainers(TabControl tabControl, DataSet dltDataSet)
        {
            Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            DataTable y_StrainerTable = dltDataSet.Tables["Y_StrainerTable"];
            foreach (DataRow aRow in y_StrainerTable.Rows)
            {
                //调用函数，按行读取dataRow中的带有的值，创建Y_Strainer并添加到canvas对象中
                GetDataRowsFillPipeAddToCanvas(canvas, aRow);
            }
        }
        /// <summary>
        /// DeltaX_Times is set before the bindings are made, so the first Left evaluation already
        /// uses the saved offset.
        /// </summary>
        private static void GetDataRowsFillPipeAddToCanvas(Canvas destCanvas, DataRow importRow)
        {
            Y_Strainer y_Strainer = new Y_Strainer();
            //按行读出这些值
            y_Strainer.FatherPipeNumber = Convert.ToString(importRow["FatherPipeNumber"]);
            y_Strainer.DeltaX_Times = Convert.ToDouble(importRow["DeltaX_Times"]);

            Pipe pipe = PipeOperate.GetPipeByPipeNumber(destCanvas, y_Strainer.FatherPipeNumber);
            AttachStrainerToPipe(destCanvas, pipe, y_Strainer);
        }
        /// <summary>
        /// Binds a prepared strainer to the pipe the same way the add methods do. It leaves
        /// FatherPipeNumber and the pipe's Y_StrainerNumber unchanged, so the caller supplies the
        /// number and the offset.
        /// </summary>
        private static void AttachStrainerToPipe(Canvas destCanvas, Pipe pipe, Y_Strainer y_Strainer)
        {
            //首先实现Y型过滤器Top属性的绑定
            Binding binding = new Binding();
            binding.Source = pipe;
            binding.Path = new PropertyPath("(Canvas.Top)");
            y_Strainer.SetBinding(Canvas.TopProperty, binding);
            //然后实现Y型过滤器Left属性的绑定
            Binding bindingLeft1 = new Binding();
            bindingLeft1.Source = pipe;
            bindingLeft1.Path = new PropertyPath("(Canvas.Left)");
            Binding bindingLeft2 = new Binding();
            bindingLeft2.Source = pipe;
            bindingLeft2.Path = new PropertyPath("ActualWidth");
            Binding bindingLeft3 = new Binding();
            bindingLeft3.Source = y_Strainer;
            bindingLeft3.Path = new PropertyPath("DeltaX_Times");
            MultiBinding mbinding = new MultiBinding();
            mbinding.Bindings.Add(bindingLeft1);
            mbinding.Bindings.Add(bindingLeft2);
            mbinding.Bindings.Add(bindingLeft3);
            mbinding.Converter = new ZALVALIX.BuildModeOperate.DiffPressureValveOperate.DiffLeftConverter();
            y_Strainer.SetBinding(Canvas.LeftProperty, mbinding);
            destCanvas.Children.Add(y_Strainer);

            //开始添加Y_Strainer的变化属性
            //首先添加Y_Strainer的“变化矩阵数组”
            TransformGroup transformGroup = new TransformGroup();
            ScaleTransform scaleTransform = new ScaleTransform();
            transformGroup.Children.Add(scaleTransform);
            RotateTransform rotateTransform = new RotateTransform();
            transformGroup.Children.Add(rotateTransform);
            y_Strainer.RenderTransform = transformGroup;

            Binding binding2 = new Binding();
            binding2.Source = y_Strainer;
            binding2.Path = new PropertyPath("(Canvas.Left)");
            MultiBinding multiBinding = new MultiBinding();
            multiBinding.Bindings.Add(bindingLeft1);
            multiBinding.Bindings.Add(binding2);
            multiBinding.Converter = new ZALVALIX.BuildModeOperate.DiffPressureValveOperate.RotateCenterX_Converter();
            //计算RotateTransform的CenterX，这个属性是相对与该对象元素自身的属性
            BindingOperations.SetBinding(rotateTransform, RotateTransform.CenterXProperty, multiBinding);
            //计算RotateTransform的CenterY，
            rotateTransform.CenterY = StrainerCenterY;
            //为RotateTransform的Angle属性赋值
            Binding binding3 = new Binding();
            binding3.Source = pipe;
            binding3.Path = new PropertyPath("Angle");
            BindingOperations.SetBinding(rotateTransform, RotateTransform.AngleProperty, binding3);

            //为ScaleTransform的CenterX、CenterY属性赋值
            scaleTransform.CenterX = StrainerWidth / 2;
            scaleTransform.CenterY = StrainerCenterY;
            //为ScaleTransform的ScaleX、ScaleY属性赋值
            Binding bindingScaleTransform = new Binding();
            bindingScaleTransform.Source = pipe;
            bindingScaleTransform.Path = new PropertyPath("Angle");
            bindingScaleTransform.Converter = new App.Converters.PipeNumberBinder.AngleDirectionConverter();
            BindingOperations.SetBinding(scaleTransform, ScaleTransform.ScaleYProperty, bindingScaleTransform);
            BindingOperations.SetBinding(scaleTransform, ScaleTransform.ScaleXProperty, bindingScaleTransform);

            //为Y_Strainer添加鼠标左键按下、抬起、移动事件
            y_Strainer.AddHandler(Y_Strainer.MouseLeftButtonDownEvent, new MouseButtonEventHandler(y_Strainer_MouseLeftButtonDown), true);
            y_Strainer.AddHandler(Y_Strainer.MouseMoveEvent, new MouseEventHandler(y_Strainer_MouseMove), true);
            y_Strainer.AddHandler(Y_Strainer.MouseLeftButtonUpEvent, new MouseButtonEventHandler(y_Strainer_MouseLeftButtonUp), true);
        }
    }
}
