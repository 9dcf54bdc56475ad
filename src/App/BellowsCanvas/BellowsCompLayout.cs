/*
 * Places bellows compensator controls on a pipe's canvas, keeps each one glued to its pipe through
 * data bindings, and lets the user slide it along the pipe with the mouse. A bellows stores its
 * position only as DeltaX_Times, a fraction of the pipe's ActualWidth; the Canvas.Left
 * multi-binding turns that fraction back into canvas coordinates, so changing the fraction moves
 * the control. CreateBellowsComp builds a new bellows at a point, while LoadBellowsComps and
 * AttachBellowsComp rebuild saved ones from a DataSet with the same bindings and handlers. The
 * three mouse handlers share the static drag state, so only one bellows can be dragged at a time.
 * The remaining methods toggle movability and hit testing, find, delete and save every bellows on
 * the selected tab's canvas.
 */
using System;
using System.Collections.Generic;
using System.Text;
using App.BellowsCanvas;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Data;
using System.Windows.Media;

namespace App.BellowsCanvas
{
    class BellowsCompLayout
    {
        /// <summary>
        /// Shared by every bellows on every canvas: set by the left-button-down handler, read by
        /// the move and up handlers, and cleared on button-up.
        /// </summary>
        public static bool IsDragging
        {
            get
            {
                return isDragging;
            }
            set
            {
                isDragging = value;
            }
        }

        /// <summary>
        /// Canvas point of the last processed mouse event during a drag. Each move measures its
        /// horizontal delta from here and then overwrites it, so deltas are incremental rather than
        /// measured from the drag start.
        /// </summary>
        public static System.Windows.Point LastMousePosition
        {
            get
            {
                return lastMousePosition;
            }
            set
            {
                lastMousePosition = value;
            }
        }


        /// <summary>
        /// Creates a bellows on the pipe's parent canvas at the given point, binds its position,
        /// rotation and scale to the pipe, registers the drag handlers and increments the pipe's
        /// BellowsCompNumber. The pipe must already be a child of a Canvas.
        /// </summary>
        internal static void CreateBellowsComp(ZALVALIX.ClassLibrary.Pipe pipe, System.Windows.Point position)
        {
            Canvas canvas = pipe.Parent as System.Windows.Controls.Canvas;
            ZALVALIX.ClassLibrary.BellowsComp bellows = null;
            pipe.TranslatePoint(position, canvas);
            bellows = new ZALVALIX.ClassLibrary.BellowsComp();
            // Centres the bellows on position.X and stores the result as a fraction of the pipe
            // width. Example: X = 400, half width 80 and pipe width 1000 give (400 - 80) / 1000 =
            // 0.32. The fraction is set before the bindings below, which read it through
            // offsetBinding.
            bellows.DeltaX_Times = (position.X - BellowsWidth / 2) / pipe.ActualWidth;
            System.Windows.Data.Binding topBinding = new System.Windows.Data.Binding();
            topBinding.Source = pipe;
            topBinding.Path = new PropertyPath(App.StringResources.StringTable.GetString(6816));
            // Canvas.Top follows a property of the pipe, named by a string-table entry, so the
            // bellows moves vertically whenever the pipe does.
            bellows.SetBinding(Canvas.TopProperty, topBinding);
            System.Windows.Data.Binding pipeBindingA = new System.Windows.Data.Binding();
            pipeBindingA.Source = pipe;
            pipeBindingA.Path = new PropertyPath(App.StringResources.StringTable.GetString(6844));
            System.Windows.Data.Binding pipeBindingB = new System.Windows.Data.Binding();
            pipeBindingB.Source = pipe;
            pipeBindingB.Path = new PropertyPath(App.StringResources.StringTable.GetString(6874));
            System.Windows.Data.Binding offsetBinding = new System.Windows.Data.Binding();
            offsetBinding.Source = bellows;
            offsetBinding.Path = new PropertyPath(App.StringResources.StringTable.GetString(6888));
            // Canvas.Left is computed by DiffLeftConverter from two pipe properties and the
            // bellows' own DeltaX_Times. Because of this binding the drag handlers only need to
            // write DeltaX_Times.
            System.Windows.Data.MultiBinding leftBinding = new System.Windows.Data.MultiBinding();
            leftBinding.Bindings.Add(pipeBindingA);
            leftBinding.Bindings.Add(pipeBindingB);
            leftBinding.Bindings.Add(offsetBinding);
            leftBinding.Converter = new ZALVALIX.BuildModeOperate.DiffPressureValveOperate.DiffLeftConverter();
            bellows.SetBinding(Canvas.LeftProperty, leftBinding);
            // The bellows is added to the canvas before its transforms are built. The bindings
            // above already hold their sources, so they do not depend on this order.
            canvas.Children.Add(bellows);
            // In a TransformGroup the scale is applied before the rotation, so the flip happens in
            // the control's own frame and the result is then turned to the pipe's angle.
            System.Windows.Media.TransformGroup transformGroup = new System.Windows.Media.TransformGroup();
            System.Windows.Media.ScaleTransform scaleTransform = new System.Windows.Media.ScaleTransform();
            transformGroup.Children.Add(scaleTransform);
            System.Windows.Media.RotateTransform rotateTransform = new System.Windows.Media.RotateTransform();
            transformGroup.Children.Add(rotateTransform);
            bellows.RenderTransform = transformGroup;
            System.Windows.Data.Binding bellowsBinding = new System.Windows.Data.Binding();
            bellowsBinding.Source = bellows;
            bellowsBinding.Path = new PropertyPath(App.StringResources.StringTable.GetString(6844));
            // The rotation centre X comes from RotateCenterX_Converter fed the same property path
            // on the pipe and on the bellows. The centre Y is fixed at half the bellows height.
            System.Windows.Data.MultiBinding centerXBinding = new System.Windows.Data.MultiBinding();
            centerXBinding.Bindings.Add(pipeBindingA);
            centerXBinding.Bindings.Add(bellowsBinding);
            centerXBinding.Converter = new ZALVALIX.BuildModeOperate.DiffPressureValveOperate.RotateCenterX_Converter();
            BindingOperations.SetBinding(rotateTransform, RotateTransform.CenterXProperty, centerXBinding);
            rotateTransform.CenterY = BellowsCenterY;
            System.Windows.Data.Binding angleBinding = new System.Windows.Data.Binding();
            angleBinding.Source = pipe;
            angleBinding.Path = new PropertyPath(App.StringResources.StringTable.GetString(6916));
            BindingOperations.SetBinding(rotateTransform, RotateTransform.AngleProperty, angleBinding);
            scaleTransform.CenterX = BellowsWidth / 2;
            scaleTransform.CenterY = BellowsCenterY;
            // ScaleX and ScaleY share one binding to the pipe's angle path through
            // AngleDirectionConverter, so both axes always get the same factor. The scale is
            // centred on the middle of the 160 by 100 control.
            System.Windows.Data.Binding scaleBinding = new System.Windows.Data.Binding();
            scaleBinding.Source = pipe;
            scaleBinding.Path = new PropertyPath(App.StringResources.StringTable.GetString(6916));
            scaleBinding.Converter = new App.Converters.PipeNumberBinder.AngleDirectionConverter();
            BindingOperations.SetBinding(scaleTransform, ScaleTransform.ScaleYProperty, scaleBinding);
            BindingOperations.SetBinding(scaleTransform, ScaleTransform.ScaleXProperty, scaleBinding);
            // FatherPipeNumber links the bellows to its pipe for later lookups such as
            // FindBellowsCompForPipe and saving. BellowsCompNumber keeps the pipe's count in step,
            // and RemoveBellowsComp decrements it.
            bellows.FatherPipeNumber = pipe.PipeNumber;
            pipe.BellowsCompNumber++;
            // The final true registers these handlers for events already marked handled, so drags
            // still start and run when a child element such as ShowBtn handles the mouse event
            // first.
            bellows.AddHandler(Grid.MouseLeftButtonDownEvent, new MouseButtonEventHandler(OnBellowsMouseLeftButtonDown), true);
            bellows.AddHandler(Grid.MouseMoveEvent, new MouseEventHandler(OnBellowsMouseMove), true);
            bellows.AddHandler(Grid.MouseLeftButtonUpEvent, new MouseButtonEventHandler(OnBellowsMouseLeftButtonUp), true);
        }


        /// <summary>
        /// Ends a drag. It recomputes DeltaX_Times once more from the movement since the last move
        /// event, using the same direction rule as the move handler, then clears IsDragging and
        /// releases capture.
        /// </summary>
        private static void OnBellowsMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (IsDragging)
            {
                ZALVALIX.ClassLibrary.BellowsComp bellows = sender as ZALVALIX.ClassLibrary.BellowsComp;
                Canvas canvas = bellows.Parent as Canvas;
                ZALVALIX.ClassLibrary.Pipe pipe = ZALVALIX.BuildModeOperate.PipeOperate.FindFatherPipeOfBellowsComp(canvas, bellows);
                double left = 0;
                // Pipes angled from -90 to 90 degrees, or from 270 to 360, use the mouse X delta
                // as it is. Any other angle, for example 180, negates it, because the drawn
                // bellows is turned around and a rightward mouse move must shrink the offset.
                if (pipe.Angle >= 0 && pipe.Angle <= 90 || pipe.Angle <= 0 && pipe.Angle >= -90 || pipe.Angle >= 270 && pipe.Angle <= 360)
                {
                    System.Windows.Point mousePosition = e.GetPosition(canvas);
                    left = mousePosition.X - LastMousePosition.X + (double)pipe.GetValue(Canvas.LeftProperty) + bellows.DeltaX_Times * pipe.ActualWidth;
                }
                else
                {
                    System.Windows.Point mousePosition = e.GetPosition(canvas);
                    left = -(mousePosition.X - LastMousePosition.X) + (double)pipe.GetValue(Canvas.LeftProperty) + bellows.DeltaX_Times * pipe.ActualWidth;
                }
                // Converts the absolute left back into a fraction of the pipe width. No clamp is
                // applied on this path.
                bellows.DeltaX_Times = (left - Canvas.GetLeft(pipe)) / pipe.ActualWidth;
                IsDragging = false;
                // Releases the capture taken on button-down, so later mouse events go back to
                // normal hit testing.
                bellows.ReleaseMouseCapture();
            }
        }


        /// <summary>
        /// While dragging, moves the bellows by the horizontal mouse delta along its father pipe,
        /// clamps it to the pipe, and stores the new fraction. The father pipe is looked up on
        /// every move event, even when no drag is active.
        /// </summary>
        private static void OnBellowsMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            ZALVALIX.ClassLibrary.BellowsComp bellows = sender as ZALVALIX.ClassLibrary.BellowsComp;
            Canvas canvas = bellows.Parent as Canvas;
            ZALVALIX.ClassLibrary.Pipe pipe = ZALVALIX.BuildModeOperate.PipeOperate.FindFatherPipeOfBellowsComp(canvas, bellows);
            if (IsDragging)
            {
                double left = 0;
                // The candidate left is mouse delta, plus the pipe's left, plus the current
                // offset. Example: delta 50, pipe left 100, width 1000 and fraction 0.32 give 50 +
                // 100 + 320 = 470.
                if (pipe.Angle >= 0 && pipe.Angle <= 90 || pipe.Angle <= 0 && pipe.Angle >= -90 || pipe.Angle >= 270 && pipe.Angle <= 360)
                {
                    System.Windows.Point mousePosition = e.GetPosition(canvas);
                    left = mousePosition.X - LastMousePosition.X + (double)pipe.GetValue(Canvas.LeftProperty) + bellows.DeltaX_Times * pipe.ActualWidth;
                    // The lower clamp keeps the bellows from starting before the pipe's left edge.
                    if (left <= Canvas.GetLeft(pipe))
                    {
                        left = Canvas.GetLeft(pipe);
                    }
                    // The upper clamp stops at the pipe's right edge minus EndMargin (300). With
                    // pipe left 100 and width 1000 the limit is 800. Because it runs after the
                    // lower clamp, a pipe narrower than 300 ends up with the bellows left of the
                    // pipe's start.
                    if (left >= Canvas.GetLeft(pipe) + pipe.ActualWidth - EndMargin)
                    {
                        left = Canvas.GetLeft(pipe) + pipe.ActualWidth - EndMargin;
                    }
                }
                else
                {
                    System.Windows.Point mousePosition = e.GetPosition(canvas);
                    left = -(mousePosition.X - LastMousePosition.X) + (double)pipe.GetValue(Canvas.LeftProperty) + bellows.DeltaX_Times * pipe.ActualWidth;
                    if (left <= Canvas.GetLeft(pipe))
                    {
                        left = Canvas.GetLeft(pipe);
                    }
                    if (left >= Canvas.GetLeft(pipe) + pipe.ActualWidth - EndMargin)
                    {
                        left = Canvas.GetLeft(pipe) + pipe.ActualWidth - EndMargin;
                    }
                }
                // Example from above: (470 - 100) / 1000 = 0.37. Writing this value moves the
                // control through the left binding. Saving the point afterwards makes the next
                // delta count only from here.
                bellows.DeltaX_Times = (left - Canvas.GetLeft(pipe)) / pipe.ActualWidth;
                LastMousePosition = e.GetPosition(canvas);
            }
        }

        /// <summary>
        /// Starts a drag only when IsCanMove is set (see EnableBellowsMove). It records the start
        /// point in canvas coordinates and captures the mouse, so move and up events keep arriving
        /// when the pointer leaves the control.
        /// </summary>
        private static void OnBellowsMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            ZALVALIX.ClassLibrary.BellowsComp bellows = sender as ZALVALIX.ClassLibrary.BellowsComp;
            Canvas canvas = bellows.Parent as Canvas;
            if (bellows.IsCanMove)
            {
                IsDragging = true;
                LastMousePosition = e.GetPosition(canvas);
                bellows.CaptureMouse();
                bellows.Cursor = System.Windows.Input.Cursors.Hand;
            }
        }


        /// <summary>
        /// Makes every bellows on the selected tab's canvas draggable and hit-testable. GetType()
        /// equality matches the exact BellowsComp type only, not subclasses.
        /// </summary>
        internal static void EnableBellowsMove(TabControl tabControl)
        {
            Canvas canvas = App.Canvases.CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            ZALVALIX.ClassLibrary.BellowsComp bellows = null;
            foreach (UIElement child in canvas.Children)
            {
                if (child.GetType() == typeof(ZALVALIX.ClassLibrary.BellowsComp))
                {
                    bellows = child as ZALVALIX.ClassLibrary.BellowsComp;
                    bellows.IsCanMove = true;
                    // ClickMode.Press makes ShowBtn click on button-down. DisableBellowsMove sets
                    // it back to Release.
                    bellows.ShowBtn.ClickMode = ClickMode.Press;
                    bellows.IsHitTestVisible = true;
                }
            }
        }


        /// <summary>
        /// Reverses EnableBellowsMove for every bellows on the selected canvas, also making them
        /// ignore hit testing, so they no longer receive the mouse events that start a drag.
        /// </summary>
        internal static void DisableBellowsMove(TabControl tabControl)
        {
            Canvas canvas = App.Canvases.CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            ZALVALIX.ClassLibrary.BellowsComp bellows = null;
            foreach (UIElement child in canvas.Children)
            {
                if (child.GetType() == typeof(ZALVALIX.ClassLibrary.BellowsComp))
                {
                    bellows = child as ZALVALIX.ClassLibrary.BellowsComp;
                    bellows.IsCanMove = false;
                    bellows.ShowBtn.ClickMode = ClickMode.Release;
                    bellows.IsHitTestVisible = false;
                }
            }
        }


        /// <summary>
        /// Turns hit testing on for each bellows without changing IsCanMove, so it receives mouse
        /// input again but a drag starts only if movement is also enabled.
        /// </summary>
        internal static void EnableBellowsHitTest(TabControl tabControl)
        {
            Canvas canvas = App.Canvases.CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            ZALVALIX.ClassLibrary.BellowsComp bellows = null;
            foreach (UIElement child in canvas.Children)
            {
                if (child.GetType() == typeof(ZALVALIX.ClassLibrary.BellowsComp))
                {
                    bellows = child as ZALVALIX.ClassLibrary.BellowsComp;
                    bellows.IsHitTestVisible = true;
                }
            }
        }


        /// <summary>
        /// Turns hit testing off for each bellows, so mouse input passes through to whatever lies
        /// beneath while IsCanMove stays as it was.
        /// </summary>
        internal static void DisableBellowsHitTest(TabControl tabControl)
        {
            Canvas canvas = App.Canvases.CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            ZALVALIX.ClassLibrary.BellowsComp bellows = null;
            foreach (UIElement child in canvas.Children)
            {
                if (child.GetType() == typeof(ZALVALIX.ClassLibrary.BellowsComp))
                {
                    bellows = child as ZALVALIX.ClassLibrary.BellowsComp;
                    bellows.IsHitTestVisible = false;
                }
            }
        }


        /// <summary>
        /// Returns the first bellows on the pipe's canvas whose FatherPipeNumber equals the pipe's
        /// number.
        /// </summary>
        public static ZALVALIX.ClassLibrary.BellowsComp FindBellowsCompForPipe(ZALVALIX.ClassLibrary.Pipe pipe)
        {
            // When no bellows matches, the result is this fresh BellowsComp that is not on any
            // canvas, never null, so callers cannot test for null to detect absence.
            ZALVALIX.ClassLibrary.BellowsComp result = new ZALVALIX.ClassLibrary.BellowsComp();
            Canvas canvas = pipe.Parent as Canvas;
            ZALVALIX.ClassLibrary.BellowsComp bellows = null;
            foreach (UIElement child in canvas.Children)
            {
                if (child.GetType() == typeof(ZALVALIX.ClassLibrary.BellowsComp))
                {
                    bellows = child as ZALVALIX.ClassLibrary.BellowsComp;
                    if (bellows.FatherPipeNumber == pipe.PipeNumber)
                    {
                        result = bellows;
                        break;
                    }
                }
            }
            return result;
        }


        /// <summary>
        /// Removes at most one bellows: the first one found whose ShowBtn has keyboard focus. The
        /// argument is cast to a TabControl, so other types arrive as null.
        /// </summary>
        public static void DeleteFocusedBellowsComp(object tabControlObject)
        {
            System.Windows.Controls.TabControl tabControl = tabControlObject as System.Windows.Controls.TabControl;
            Canvas canvas = App.Canvases.CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            ZALVALIX.ClassLibrary.BellowsComp bellows = null;
            foreach (UIElement child in canvas.Children)
            {
                if (child.GetType() == typeof(ZALVALIX.ClassLibrary.BellowsComp))
                {
                    bellows = child as ZALVALIX.ClassLibrary.BellowsComp;
                    if (bellows.ShowBtn.IsFocused)
                    {
                        RemoveBellowsComp(bellows);
                        break;
                    }
                }
            }
        }


        /// <summary>
        /// Detaches a bellows from its canvas and decrements its father pipe's BellowsCompNumber
        /// when that pipe can still be found. The bellows is removed even if no pipe is found.
        /// </summary>
        public static void RemoveBellowsComp(ZALVALIX.ClassLibrary.BellowsComp bellows)
        {
            Canvas canvas = bellows.Parent as Canvas;
            ZALVALIX.ClassLibrary.Pipe pipe = new ZALVALIX.ClassLibrary.Pipe();
            pipe = ZALVALIX.BuildModeOperate.PipeOperate.FindFatherPipeOfBellowsComp(canvas, bellows);
            // The lookup can return null, for example when the father pipe was already removed, so
            // the count is only adjusted when a pipe is found.
            if (pipe != null)
            {
                pipe.BellowsCompNumber = pipe.BellowsCompNumber - 1;
            }
            canvas.Children.Remove(bellows);
        }


        /// <summary>
        /// Appends one row per bellows on the selected canvas through FillBellowsCompTable. The
        /// DataSet must already hold the table that call expects.
        /// </summary>
        public static void SaveBellowsComps(TabControl tabControl, System.Data.DataSet dataSet)
        {
            Canvas canvas = App.Canvases.CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            ZALVALIX.ClassLibrary.BellowsComp bellows = null;
            foreach (UIElement child in canvas.Children)
            {
                if (child.GetType() == typeof(ZALVALIX.ClassLibrary.BellowsComp))
                {
                    bellows = child as ZALVALIX.ClassLibrary.BellowsComp;
                    ZALVALIX.DataSetOperate.ForSaveDataSetOperate.FillBellowsCompTable(dataSet, bellows);
                }
            }
        }


        /// <summary>
        /// Rebuilds bellows from the table named by a string-table entry. Pipes must already be on
        /// the canvas, because each row's bellows is attached to a pipe looked up by number.
        /// </summary>
        public static void LoadBellowsComps(TabControl tabControl, System.Data.DataSet dataSet)
        {
            Canvas canvas = App.Canvases.CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            System.Data.DataTable table = dataSet.Tables[App.StringResources.StringTable.GetString(7184)];
            foreach (System.Data.DataRow row in table.Rows)
            {
                LoadBellowsCompFromRow(canvas, row);
            }
        }


        /// <summary>
        /// Reads the father pipe number and the offset fraction from the row. The offset column
        /// uses the same string-table entry as the DeltaX_Times binding path.
        /// </summary>
        private static void LoadBellowsCompFromRow(Canvas canvas, System.Data.DataRow row)
        {
            ZALVALIX.ClassLibrary.BellowsComp bellows = new ZALVALIX.ClassLibrary.BellowsComp();
            bellows.FatherPipeNumber = Convert.ToString(row[App.StringResources.StringTable.GetString(6968)]);
            bellows.DeltaX_Times = Convert.ToDouble(row[App.StringResources.StringTable.GetString(6888)]);
            // The pipe is found by number on the target canvas. The result is passed on as is, and
            // AttachBellowsComp binds to it.
            ZALVALIX.ClassLibrary.Pipe pipe = ZALVALIX.BuildModeOperate.PipeOperate.GetPipeByPipeNumber(canvas, bellows.FatherPipeNumber);
            AttachBellowsComp(canvas, pipe, bellows);
        }


        /// <summary>
        /// Wires an already built bellows to a pipe with the same bindings, transforms and handlers
        /// as CreateBellowsComp. It does not set FatherPipeNumber or change the pipe's
        /// BellowsCompNumber; the loader sets the number from the saved row.
        /// </summary>
        private static void AttachBellowsComp(Canvas canvas, ZALVALIX.ClassLibrary.Pipe pipe, ZALVALIX.ClassLibrary.BellowsComp bellows)
        {
            System.Windows.Data.Binding topBinding = new System.Windows.Data.Binding();
            topBinding.Source = pipe;
            topBinding.Path = new PropertyPath(App.StringResources.StringTable.GetString(6816));
            bellows.SetBinding(Canvas.TopProperty, topBinding);
            System.Windows.Data.Binding pipeBindingA = new System.Windows.Data.Binding();
            pipeBindingA.Source = pipe;
            pipeBindingA.Path = new PropertyPath(App.StringResources.StringTable.GetString(6844));
            System.Windows.Data.Binding pipeBindingB = new System.Windows.Data.Binding();
            pipeBindingB.Source = pipe;
            pipeBindingB.Path = new PropertyPath(App.StringResources.StringTable.GetString(6874));
            System.Windows.Data.Binding offsetBinding = new System.Windows.Data.Binding();
            offsetBinding.Source = bellows;
            offsetBinding.Path = new PropertyPath(App.StringResources.StringTable.GetString(6888));
            System.Windows.Data.MultiBinding leftBinding = new System.Windows.Data.MultiBinding();
            leftBinding.Bindings.Add(pipeBindingA);
            leftBinding.Bindings.Add(pipeBindingB);
            leftBinding.Bindings.Add(offsetBinding);
            leftBinding.Converter = new ZALVALIX.BuildModeOperate.DiffPressureValveOperate.DiffLeftConverter();
            bellows.SetBinding(Canvas.LeftProperty, leftBinding);
            canvas.Children.Add(bellows);
            System.Windows.Media.TransformGroup transformGroup = new System.Windows.Media.TransformGroup();
            System.Windows.Media.ScaleTransform scaleTransform = new System.Windows.Media.ScaleTransform();
            transformGroup.Children.Add(scaleTransform);
            System.Windows.Media.RotateTransform rotateTransform = new System.Windows.Media.RotateTransform();
            transformGroup.Children.Add(rotateTransform);
            bellows.RenderTransform = transformGroup;
            System.Windows.Data.Binding bellowsBinding = new System.Windows.Data.Binding();
            bellowsBinding.Source = bellows;
            bellowsBinding.Path = new PropertyPath(App.StringResources.StringTable.GetString(6844));
            System.Windows.Data.MultiBinding centerXBinding = new System.Windows.Data.MultiBinding();
            centerXBinding.Bindings.Add(pipeBindingA);
            centerXBinding.Bindings.Add(bellowsBinding);
            centerXBinding.Converter = new ZALVALIX.BuildModeOperate.DiffPressureValveOperate.RotateCenterX_Converter();
            BindingOperations.SetBinding(rotateTransform, RotateTransform.CenterXProperty, centerXBinding);
            rotateTransform.CenterY = BellowsCenterY;
            System.Windows.Data.Binding angleBinding = new System.Windows.Data.Binding();
            angleBinding.Source = pipe;
            angleBinding.Path = new PropertyPath(App.StringResources.StringTable.GetString(6916));
            BindingOperations.SetBinding(rotateTransform, RotateTransform.AngleProperty, angleBinding);
            scaleTransform.CenterX = BellowsWidth / 2;
            scaleTransform.CenterY = BellowsCenterY;
            System.Windows.Data.Binding scaleBinding = new System.Windows.Data.Binding();
            scaleBinding.Source = pipe;
            scaleBinding.Path = new PropertyPath(App.StringResources.StringTable.GetString(6916));
            scaleBinding.Converter = new App.Converters.PipeNumberBinder.AngleDirectionConverter();
            BindingOperations.SetBinding(scaleTransform, ScaleTransform.ScaleYProperty, scaleBinding);
            BindingOperations.SetBinding(scaleTransform, ScaleTransform.ScaleXProperty, scaleBinding);
            // Without these handlers a loaded bellows could not be dragged. They are registered
            // for handled events as well, matching CreateBellowsComp.
            bellows.AddHandler(Grid.MouseLeftButtonDownEvent, new MouseButtonEventHandler(OnBellowsMouseLeftButtonDown), true);
            bellows.AddHandler(Grid.MouseMoveEvent, new MouseEventHandler(OnBellowsMouseMove), true);
            bellows.AddHandler(Grid.MouseLeftButtonUpEvent, new MouseButtonEventHandler(OnBellowsMouseLeftButtonUp), true);
        }


        /// <summary>
        /// Fixed geometry in device-independent units: the control is 160 by 100, both transforms
        /// use half its height as their centre Y, and the scale uses half its width as its centre
        /// X.
        /// </summary>
        static BellowsCompLayout()
        {
            BellowsWidth = 160;
            BellowsHeight = 100;
            BellowsCenterY = BellowsHeight / 2;
            // Space kept free at the pipe's right end during a drag. It is larger than the
            // control's 160 width.
            EndMargin = 300;
        }

        private static readonly double BellowsWidth;
        private static readonly double BellowsHeight;
        private static readonly double BellowsCenterY;
        private static readonly double EndMargin;
        /// <summary>
        /// The backing fields for IsDragging and LastMousePosition are static, so one drag state is
        /// shared by the whole application.
        /// </summary>
        private static bool isDragging;
        private static System.Windows.Point lastMousePosition;
    }
}
