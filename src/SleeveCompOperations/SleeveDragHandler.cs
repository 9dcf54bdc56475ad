/*
 * Places sleeve components on pipes drawn on a WPF Canvas, lets the user drag them along their
 * pipe, switches whether they can be edited, and moves them to and from a DataSet. A sleeve's
 * horizontal place is stored as DeltaX_Times, which is a fraction of its pipe's ActualWidth. Data
 * bindings to the pipe's Canvas.Left, Canvas.Top, ActualWidth and Angle keep the sleeve placed,
 * rotated and mirrored along with the pipe. The three mouse handlers share static drag state.
 * Button-down sets the flag and the last point; each move shifts DeltaX_Times by the pointer
 * movement since that point, within limits, and stores the new point; button-up applies the final
 * movement and ends the drag. A sleeve is tied to its pipe only through FatherPipeNumber, and the
 * pipe's SleeveCompNumber is raised on add and lowered on remove.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Data;
using static ZALVALIX.BuildModeOperate.DiffPressureValveOperate;
using ZALVALIX.BuildModeOperate;
using ZALVALIX.ClassLibrary;
using ZALVALIX.DataSetOperate;
using App.Canvases;
using App.Converters;

namespace SleeveCompOperations
{
    internal class SleeveDragHandler
    {
        /// <summary>
        /// Sleeve size in device-independent units. Half the width centres a new sleeve on the
        /// clicked point, and both halves give the centre of the mirror scale and the Y centre of
        /// the rotation.
        /// </summary>
        private static double SleeveWidth = 120;
        private static double SleeveHeight = 100;
        /// <summary>
        /// Length kept free at the far end of the pipe during a drag: the sleeve's Left may go no
        /// further than pipe Left + ActualWidth - 300.
        /// </summary>
        private static double RightLimitOffset = 300;
        #region 全局变量及属性节点

        /// <summary>
        /// Static, so one flag is shared by every sleeve on every canvas, and only one sleeve can
        /// be in a drag at a time.
        /// </summary>
        private static bool mouseCaptured ;
        public static bool GetIsDragging()
        {
            return mouseCaptured;
        }

        public static void SetIsDragging(bool value)
        {
            mouseCaptured = value;
        }

        /// <summary>
        /// Pointer position in the parent canvas's coordinates. It is set on button-down and after
        /// each move, so each drag step measures movement only since the last event.
        /// </summary>
        private static Point mousePoint;
        public static Point GetLastMousePosition()
        {
            return mousePoint;
        }

        public static void SetLastMousePosition(Point value)
        {
            mousePoint = value;
        }
        #endregion

        /// <summary>
        /// 在管道上添加管件
        /// </summary>
        /// <param name="pipe"></param>
        /// <param name="point"></param>
        internal static void AddSleeveToPipe(Pipe pipe, Point point)
        {
            
            // The pipe's parent must be a Canvas. The sleeve is added to that same canvas, so its
            // Canvas.Left and Canvas.Top are in the same space as the pipe's.
            Canvas canvasParent = pipe.Parent as Canvas;
            pipe.TranslatePoint(point, canvasParent);
            #region 设置loaded之后的定位

            // DeltaX_Times is the sleeve's left edge, measured from the pipe's left, as a fraction
            // of pipe width, with point read in the pipe's own coordinates. Subtracting half of
            // SleeveWidth centres the sleeve on the click. For example, a click at X=500 on a
            // 1000-wide pipe gives (500-60)/1000 = 0.44.
            SleeveComp sleeve = new SleeveComp();
            //设置偏移量
           
            sleeve.DeltaX_Times = (point.X - SleeveWidth / 2) / pipe.ActualWidth;
           
            //设置位置

            Binding bindingCanvasTop = new Binding();
            // Top follows the pipe's Canvas.Top, so the sleeve moves vertically with the pipe.
            bindingCanvasTop.Source = pipe;
            bindingCanvasTop.Path = new PropertyPath("(0)", new object[] { Canvas.TopProperty });
            sleeve.SetBinding(Canvas.TopProperty, bindingCanvasTop);

            // Despite the names, this binding reads the pipe's Canvas.Left, and the next one reads
            // the pipe's ActualWidth.
            Binding widthBindingInFirst = new Binding();
            widthBindingInFirst.Source = pipe;
            widthBindingInFirst.Path = new PropertyPath("(0)", new object[] { Canvas.LeftProperty });

            Binding heightBindingInFirst = new Binding();
            heightBindingInFirst.Source = pipe;
            heightBindingInFirst.Path = new PropertyPath("(0)", new object[] { FrameworkElement.ActualWidthProperty });


            // Reads the sleeve's own DeltaX_Times. Because of this, the drag handlers only need to
            // write DeltaX_Times to move the sleeve on screen.
            Binding dellaX_TimesInSecond = new Binding();
            dellaX_TimesInSecond.Source = sleeve;
            dellaX_TimesInSecond.Path = new PropertyPath("(0)", new object[] { SleeveComp.DeltaX_TimesProperty });

            // Canvas.Left is worked out again whenever the pipe's Left or ActualWidth or the
            // sleeve's DeltaX_Times changes, so the sleeve follows the pipe when the pipe is
            // resized. The inputs must stay in the order DiffLeftConverter expects.
            MultiBinding multiBingdingCanvasLeft = new MultiBinding();
            multiBingdingCanvasLeft.Bindings.Add(widthBindingInFirst);
            multiBingdingCanvasLeft.Bindings.Add(heightBindingInFirst);
            multiBingdingCanvasLeft.Bindings.Add(dellaX_TimesInSecond);
            multiBingdingCanvasLeft.Converter = new DiffLeftConverter();

            sleeve.SetBinding(Canvas.LeftProperty, multiBingdingCanvasLeft);
            canvasParent.Children.Add(sleeve);
            //设置管件的矩阵变化
            TransformGroup transformGroup = new TransformGroup();

            // A TransformGroup applies its children in order, so the mirror scale acts in the
            // sleeve's unrotated frame before the rotation is applied.
            ScaleTransform scaleTransform = new ScaleTransform();
            transformGroup.Children.Add(scaleTransform);

            RotateTransform angleTransform = new RotateTransform();
            transformGroup.Children.Add(angleTransform);

            sleeve.RenderTransform = transformGroup;

            //设置角度旋转中心X
            Binding AngleBinding = new Binding();
            // Despite the name, this binding reads the sleeve's own Canvas.Left, which is the
            // second input to the rotation-centre converter.
            AngleBinding.Source = sleeve;
            AngleBinding.Path = new PropertyPath("(0)", new object[] { Canvas.LeftProperty });

            // The rotation centre X depends on both the pipe's Left and the sleeve's Left, so the
            // sleeve turns about a point found by RotateCenterX_Converter, not its own middle.
            MultiBinding rotateCenterX_Converter = new MultiBinding();
            rotateCenterX_Converter.Bindings.Add(widthBindingInFirst);
            rotateCenterX_Converter.Bindings.Add(AngleBinding);
            rotateCenterX_Converter.Converter = new RotateCenterX_Converter();
            BindingOperations.SetBinding(angleTransform, RotateTransform.CenterXProperty, rotateCenterX_Converter);

            // The rotation centre's Y is fixed at the sleeve's vertical middle, so only the X
            // centre needs a binding.
            angleTransform.CenterY = SleeveHeight / 2;

            //设置angleBinding
            Binding angleBinding = new Binding();
            // The rotation follows the pipe's Angle, so the sleeve turns whenever the pipe is
            // rotated.
            angleBinding.Source = pipe;
            angleBinding.Path = new PropertyPath("(0)", new object[] { Pipe.AngleProperty });

            BindingOperations.SetBinding(angleTransform, RotateTransform.AngleProperty, angleBinding);

            //设置垂直水平镜像变化

            scaleTransform.CenterX = SleeveWidth / 2;
            scaleTransform.CenterY = SleeveHeight / 2;

            //设置镜像变化
            Binding scaleTransformBinding = new Binding();
            // Mirroring is done about the sleeve's centre (60, 50), so a flipped sleeve stays
            // within the same box.
            scaleTransformBinding.Source = pipe;
            scaleTransformBinding.Path = new PropertyPath("(0)", new object[] { Pipe.AngleProperty });
            // One converted value drives both ScaleX and ScaleY, so both axes flip together,
            // according to what the converter returns for the pipe's Angle.
            scaleTransformBinding.Converter = new PipeNumberBinder.AngleDirectionConverter();

            BindingOperations.SetBinding(scaleTransform, ScaleTransform.ScaleYProperty, scaleTransformBinding);
            BindingOperations.SetBinding(scaleTransform, ScaleTransform.ScaleXProperty, scaleTransformBinding);
            #endregion

            //设置管件父管道节点
            sleeve.FatherPipeNumber = pipe.PipeNumber;

            //pipe中管件的数量加1
            pipe.SleeveCompNumber = pipe.SleeveCompNumber + 1;
         

            #region 添加绑定
            // Passing true for handledEventsToo makes these handlers run even after an inner
            // element, such as ShowBtn, has already marked the mouse event handled.
            sleeve.AddHandler(SleeveComp.MouseLeftButtonDownEvent, new MouseButtonEventHandler(SleeveComp_MouseLeftButtonDown), true);
            sleeve.AddHandler(SleeveComp.MouseMoveEvent, new MouseEventHandler(SleeveComp_MouseMove), true);
            sleeve.AddHandler(SleeveComp.MouseLeftButtonUpEvent, new MouseButtonEventHandler(SleeveComp_MouseLeftButtonUp), true);
            #endregion
        }

        /// <summary>
        /// 管件的鼠标左键抬起
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void SleeveComp_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            #region 如果有管件被选中才有后面的操作

            // Only a drag started by button-down on a movable sleeve goes further. A stray
            // button-up does nothing.
            if (GetIsDragging())
            {
                SleeveComp ueSleeveComp = sender as SleeveComp;
                Canvas canvasFather = ueSleeveComp.Parent as Canvas;
                Pipe fatherPipe = PipeOperate.FindFatherPipeOfSleeveComp(canvasFather, ueSleeveComp);

                double currentTimesX = 0;

                // Angles from -90 to 90 and from 270 to 360 are treated as a pipe running left to
                // right. Any other angle, such as 180, takes the else branch, where the pointer
                // movement is negated because the pipe runs the other way on screen.
                if ((fatherPipe.Angle >= 0 && fatherPipe.Angle <= 90) || (fatherPipe.Angle <= 0 && fatherPipe.Angle >= -90) || (fatherPipe.Angle >= 270 && fatherPipe.Angle <= 360))
                {
                    Point nowPoint = e.GetPosition(canvasFather);
                    // currentTimesX is the sleeve's new Canvas.Left: its old Left (pipe Left +
                    // DeltaX_Times × ActualWidth) plus the pointer movement. For example, with
                    // pipe Left 100, width 1000, DeltaX_Times 0.2 and a 30 move to the right:
                    // 30+100+200 = 330, giving a new DeltaX_Times of (330-100)/1000 = 0.23.
                    currentTimesX = nowPoint.X - GetLastMousePosition().X + (double)fatherPipe.GetValue(Canvas.LeftProperty) + ueSleeveComp.DeltaX_Times * (double)fatherPipe.ActualWidth;
                }
                else
                {
                    Point nowPoint = e.GetPosition(canvasFather);
                    // Same sum with the movement negated. For example, on a pipe at 180 degrees, a
                    // 30 move to the right takes DeltaX_Times from 0.2 to 0.17 on a 1000-wide
                    // pipe.
                    currentTimesX = -(nowPoint.X - GetLastMousePosition().X) + (double)fatherPipe.GetValue(Canvas.LeftProperty) + ueSleeveComp.DeltaX_Times * (double)fatherPipe.ActualWidth;


                }
                //管件：（距首法兰中心X - fatherpipe.Left） / fatherpipe.ActualWidth

                //通过left求出管件在重新移动之后的新的偏移量Delta
                ueSleeveComp.DeltaX_Times = (currentTimesX - Canvas.GetLeft(fatherPipe)) / (double)fatherPipe.ActualWidth;

                // Once the flag is cleared, MouseMove events are ignored until the next
                // button-down on a movable sleeve.
                SetIsDragging(false);
                ueSleeveComp.ReleaseMouseCapture();
            }
            #endregion
        }

        /// <summary>
        /// 管件鼠标移动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void SleeveComp_MouseMove(object sender, MouseEventArgs e)
        {
            #region 如果有管件被选中才有后面的操作

            SleeveComp ueSleeveComp = sender as SleeveComp;
            Canvas canvasFather = ueSleeveComp.Parent as Canvas;
            // The father pipe is looked up on every mouse move, even when no drag is under way.
            Pipe fatherPipe = PipeOperate.FindFatherPipeOfSleeveComp(canvasFather, ueSleeveComp);
            if (GetIsDragging())
            {
                double currentTimesX = 0;

                // Same direction rule as in button-up: movement counts as it is for these angle
                // ranges and is negated for all others.
                if ((fatherPipe.Angle >= 0 && fatherPipe.Angle <= 90) || (fatherPipe.Angle <= 0 && fatherPipe.Angle >= -90) || (fatherPipe.Angle >= 270 && fatherPipe.Angle <= 360))
                {
                    Point nowPoint = e.GetPosition(canvasFather);
                    currentTimesX = nowPoint.X - GetLastMousePosition().X + (double)fatherPipe.GetValue(Canvas.LeftProperty) + ueSleeveComp.DeltaX_Times * (double)fatherPipe.ActualWidth;

                    // Clamps the sleeve's Left between the pipe's Left and the pipe's far end
                    // minus RightLimitOffset. For example, with Left 100 and width 1000, Left
                    // stays in [100, 800], so DeltaX_Times stays in [0, 0.7].
                    if (currentTimesX <= Canvas.GetLeft(fatherPipe))
                    {
                        currentTimesX = Canvas.GetLeft(fatherPipe);
                    }

                    if (currentTimesX >= Canvas.GetLeft(fatherPipe) + fatherPipe.ActualWidth - RightLimitOffset)
                    {
                        currentTimesX = Canvas.GetLeft(fatherPipe) + fatherPipe.ActualWidth - RightLimitOffset;
                    }

                }
                else
                {
                    Point nowPoint = e.GetPosition(canvasFather);
                    currentTimesX = -(nowPoint.X - GetLastMousePosition().X) + (double)fatherPipe.GetValue(Canvas.LeftProperty) + ueSleeveComp.DeltaX_Times * (double)fatherPipe.ActualWidth;

                    // The reversed branch uses the same clamps, applied to the same Left-based
                    // value.
                    if (currentTimesX <= Canvas.GetLeft(fatherPipe))
                    {
                        currentTimesX = Canvas.GetLeft(fatherPipe);
                    }

                    if (currentTimesX >= Canvas.GetLeft(fatherPipe) + fatherPipe.ActualWidth - RightLimitOffset)
                    {
                        currentTimesX = Canvas.GetLeft(fatherPipe) + fatherPipe.ActualWidth - RightLimitOffset;
                    }

                }
                //管件：（距首法兰中心X - fatherpipe.Left） / fatherpipe.ActualWidth


                //通过left求出管件在重新移动之后的新的偏移量Delta
                ueSleeveComp.DeltaX_Times = (currentTimesX - Canvas.GetLeft(fatherPipe)) / (double)fatherPipe.ActualWidth;

                // Storing the point after each step makes the next step relative to this one, so
                // small moves add up without being counted twice. The button-up handler then adds
                // only what remains since the last move.
                SetLastMousePosition(e.GetPosition(canvasFather));

            }
            #endregion

        }

        /// <summary>
        /// 按下鼠标左键触发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        static void SleeveComp_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            SleeveComp ueSleeveComp = sender as SleeveComp;
            Canvas canvasFather = ueSleeveComp.Parent as Canvas;
            // IsCanMove is switched by EnableSleeveMoving and DisableSleeveMoving. A sleeve
            // without it ignores the press.
            if (ueSleeveComp.IsCanMove)
            {
                SetIsDragging(true);
                SetLastMousePosition(e.GetPosition(canvasFather));
                // Capturing the mouse keeps move and up events arriving at this sleeve when the
                // pointer leaves it during a fast drag.
                ueSleeveComp.CaptureMouse();
                ueSleeveComp.Cursor = System.Windows.Input.Cursors.Hand;

            }

        }
        #region 设置管件为只读属性或者可编辑
        /// <summary>
        /// 设置tabControl中元件，为可编辑状态
        /// </summary>
        /// <param name="tabControl"></param>
        internal static void EnableSleeveMoving(TabControl tabControl)
        {
            {
                // Only the selected tab's inner canvas is changed. The exact type comparison skips
                // any subclass of SleeveComp.
                Canvas canvasSource = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
                foreach (var item in canvasSource.Children)
                {
                    if (item.GetType() == typeof(SleeveComp))
                    {
                        var tempSleeveComp = item as SleeveComp;
                        tempSleeveComp.IsCanMove = true;
                        // Press mode makes ShowBtn react on press while editing;
                        // DisableSleeveMoving puts it back to Release.
                        tempSleeveComp.ShowBtn.ClickMode = ClickMode.Press;
                        tempSleeveComp.IsHitTestVisible = true;

                    }

                }
            }
        }

        #region tabControl中元件设置为只读状态，对所有元件
        /// <summary>
        /// 设置tabControl中元件，为只读状态
        /// </summary>
        /// <param name="tabControl"></param>
        internal static void DisableSleeveMoving(TabControl tabControl)
        {
            Canvas canvasSource = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            foreach (var item in canvasSource.Children)
            {
                if (item.GetType() == typeof(SleeveComp))
                {
                    var tempSleeveComp = item as SleeveComp;
                    tempSleeveComp.IsCanMove = false;
                    tempSleeveComp.ShowBtn.ClickMode = ClickMode.Release;
                    // With hit testing off, the sleeve gets no mouse input at all, so none of the
                    // drag handlers can fire for it.
                    tempSleeveComp.IsHitTestVisible = false;


                }
            }
        }
        #endregion
        #region tabControl中元件设置为操作状态，对IsHitTestVisible =true的
        /// <summary>
        /// 设置tabControl中元件，为IsHitTestVisible=Visible状态
        /// </summary>
        /// <param name="tabControl"></param>
        internal static void EnableSleeveHitTest(TabControl tabControl)
        {
            Canvas canvasSource = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            foreach (var item in canvasSource.Children)
            {
                if (item.GetType() == typeof(SleeveComp))
                {
                    var tempSleeveComp = item as SleeveComp;
                    // Leaves IsCanMove alone. A sleeve that was disabled by DisableSleeveMoving
                    // becomes clickable again but still will not start a drag.
                    tempSleeveComp.IsHitTestVisible = true;
                }
            }
        }
        #endregion
        #region tabControl中元件设置为非操作状态，对所有元件
        /// <summary>
        /// 设置tabControl中元件，为非IsHitTestVisible状态
        /// </summary>
        /// <param name="tabControl"></param>
        internal static void DisableSleeveHitTest(TabControl tabControl)
        {
            Canvas canvasSource = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            foreach (var item in canvasSource.Children)
            {
                if (item.GetType() == typeof(SleeveComp))
                {
                    var tempSleeveComp = item as SleeveComp;
                    tempSleeveComp.IsHitTestVisible = false;
                }
            }
        }
        #endregion
        #endregion

        #region  管件相关操作
        /// <summary>
        /// 管件，根据父管道查找对应的管件
        /// </summary>
        /// <param name="pipe"></param>
        public static SleeveComp FindSleeveForPipe(Pipe pipe)
        {
            // If no sleeve matches, this fresh SleeveComp is returned instead of null; it is not
            // on any canvas. When a pipe has several sleeves, only the first match in Children
            // order is returned.
            SleeveComp sleeveComp = new SleeveComp();
            var canvasSource = pipe.Parent as Canvas;
            foreach (var item in canvasSource.Children)
            {
                if (item.GetType() == typeof(SleeveComp))
                {
                    var tempFitting = item as SleeveComp;
                    if (tempFitting.FatherPipeNumber == pipe.PipeNumber)
                    {
                        sleeveComp = tempFitting;
                        break;
                    }
                }
            }
            return sleeveComp;
        }

        /// <summary>
        /// 判断当前的管道上的管件的按keyboard.isfocus删除管件
        /// </summary>
        /// <param name="tabControl"></param>
        public static void DeleteSleeveCompByIsFocused(Object tabControl)
        {
            #region   根据选中移除对应的管件，提交生成数据库的需要
            var tempTabControl = tabControl as TabControl;
            var tempCanvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tempTabControl);
            foreach (var item in tempCanvas.Children)
            {
                if (item.GetType() == typeof(SleeveComp))
                {
                    var tempSleeveComp = item as SleeveComp;
                    // Only the sleeve whose ShowBtn has focus is removed. The break stops at that
                    // first match and also ends the enumeration right after Children has changed.
                    if (tempSleeveComp.ShowBtn.IsFocused)
                    {
                        RemoveSleeve(tempSleeveComp);
                        break;
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// 删除管件,并将父管道中管件数-1
        /// </summary>
        /// <param name="sleeveComp"></param>
        public static void RemoveSleeve(SleeveComp sleeveComp)
        {
            Canvas canvasSource = sleeveComp.Parent as Canvas;
            Pipe fatherPipe = new Pipe();
            fatherPipe=PipeOperate.FindFatherPipeOfSleeveComp(canvasSource, sleeveComp);
            // If no father pipe is found, the count is left unchanged, but the sleeve is still
            // taken off the canvas.
            if (fatherPipe!=null)
            {
                fatherPipe.SleeveCompNumber = fatherPipe.SleeveCompNumber - 1;
            }
            canvasSource.Children.Remove(sleeveComp);
        }
        #endregion

        #region 根据dataTable和tabCOntrol生成管件
        /// <summary>
        /// 将管件信息写入dataSet
        /// </summary>
        /// <param name="tabItem"></param>
        /// <param name="dataSet"></param>
        public static void SaveSleevesToDataSet(TabControl tabItem, DataSet dataSet)
        {
            // Only sleeves on the selected tab's canvas are written, one row each, through
            // FillSleeveCompTable.
            Canvas tempCanvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabItem);
            foreach (UIElement tempItem in tempCanvas.Children)
            {
                if (tempItem.GetType() == typeof(SleeveComp))
                {
                    var tempSleeveComp = tempItem as SleeveComp;
                    ForSaveDataSetOperate.FillSleeveCompTable(dataSet, tempSleeveComp);
                }
            }
        }

        /// <summary>
        /// 根据info信息转化成对应的管件
        /// </summary>
        /// <param name="tabItem"></param>
        /// <param name="dataSet"></param>
        public static void CreateSleeveCompByInfo(TabControl tabItem, DataSet dataSet)
        {
            Canvas tempCanvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabItem);

            // Rows are read from the table named SleeveCompTable. The matching pipes must already
            // be on this canvas, because each row looks up its pipe by number.
            DataTable tempDataTable = dataSet.Tables["SleeveCompTable"];
            foreach (DataRow item in tempDataTable.Rows)
            {
                AddSleeveComp(tempCanvas, item);
            }

        }
        /// <summary>
        /// 增加一个部件
        /// </summary>
        /// <param name="tempCanvas"></param>
        /// <param name="sleeveComp"></param>
        private static void AddSleeveComp(Canvas tempCanvas, DataRow sleeveComp)
        {
            #region 设置管件属性
            SleeveComp tempSleeveComp = new SleeveComp();
            tempSleeveComp.FatherPipeNumber = Convert.ToString(sleeveComp["FatherPipeNumber"]);
            tempSleeveComp.DeltaX_Times = Convert.ToDouble(sleeveComp["DeltaX_Times"]);

            #endregion
            // The pipe is found by the stored number. It supplies the binding sources that place
            // the restored sleeve.
            Pipe tempPipe = PipeOperate.GetPipeByPipeNumber(tempCanvas, tempSleeveComp.FatherPipeNumber);
            SleeveComp_LoadedByDataSet(tempCanvas, tempPipe, tempSleeveComp);
        }

        /// <summary>
        /// 根据数据加载管件
        /// </summary>
        /// <param name="tempCanvas"></param>
        /// <param name="pipe"></param>
        /// <param name="sleeve"></param>
        private static void SleeveComp_LoadedByDataSet(Canvas tempCanvas, Pipe pipe, SleeveComp sleeve)
        {
            #region 设置loaded之后的定位
            //设置位置

            Binding bindingCanvasTop = new Binding();
            // Same binding and transform setup as AddSleeveToPipe. The difference is that
            // FatherPipeNumber and DeltaX_Times come from the row, and the pipe's SleeveCompNumber
            // is not changed here.
            bindingCanvasTop.Source = pipe;
            bindingCanvasTop.Path = new PropertyPath("(0)", new object[] { Canvas.TopProperty });
            sleeve.SetBinding(Canvas.TopProperty, bindingCanvasTop);

            Binding widthBindingInFirst = new Binding();
            widthBindingInFirst.Source = pipe;
            widthBindingInFirst.Path = new PropertyPath("(0)", new object[] { Canvas.LeftProperty });

            Binding heightBindingInFirst = new Binding();
            heightBindingInFirst.Source = pipe;
            heightBindingInFirst.Path = new PropertyPath("(0)", new object[] { FrameworkElement.ActualWidthProperty });


            Binding dellaX_TimesInSecond = new Binding();
            dellaX_TimesInSecond.Source = sleeve;
            dellaX_TimesInSecond.Path = new PropertyPath("(0)", new object[] { SleeveComp.DeltaX_TimesProperty });

            MultiBinding multiBingdingCanvasLeft = new MultiBinding();
            multiBingdingCanvasLeft.Bindings.Add(widthBindingInFirst);
            multiBingdingCanvasLeft.Bindings.Add(heightBindingInFirst);
            multiBingdingCanvasLeft.Bindings.Add(dellaX_TimesInSecond);
            multiBingdingCanvasLeft.Converter = new DiffLeftConverter();
            sleeve.SetBinding(Canvas.LeftProperty, multiBingdingCanvasLeft);
            // The sleeve is added to the given canvas, which must be the one holding the pipe so
            // that both share coordinates.
            tempCanvas.Children.Add(sleeve);
            //设置管件的矩阵变化
            TransformGroup transformGroup = new TransformGroup();

            ScaleTransform scaleTransform = new ScaleTransform();
            transformGroup.Children.Add(scaleTransform);

            RotateTransform angleTransform = new RotateTransform();
            transformGroup.Children.Add(angleTransform);

            sleeve.RenderTransform = transformGroup;

            //设置角度旋转中心X
            Binding AngleBinding = new Binding();
            AngleBinding.Source = sleeve;
            AngleBinding.Path = new PropertyPath("(0)", new object[] { Canvas.LeftProperty });

            MultiBinding rotateCenterX_Converter = new MultiBinding();
            rotateCenterX_Converter.Bindings.Add(widthBindingInFirst);
            rotateCenterX_Converter.Bindings.Add(AngleBinding);
            rotateCenterX_Converter.Converter = new RotateCenterX_Converter();
            BindingOperations.SetBinding(angleTransform, RotateTransform.CenterXProperty, rotateCenterX_Converter);

            angleTransform.CenterY = SleeveHeight / 2;

            //设置angleBinding
            Binding angleBinding = new Binding();
            angleBinding.Source = pipe;
            angleBinding.Path = new PropertyPath("(0)", new object[] { Pipe.AngleProperty });

            BindingOperations.SetBinding(angleTransform, RotateTransform.AngleProperty, angleBinding);

            //设置垂直水平镜像变化

            scaleTransform.CenterX = SleeveWidth / 2;
            scaleTransform.CenterY = SleeveHeight / 2;

            //设置镜像变化
            Binding scaleTransformBinding = new Binding();
            scaleTransformBinding.Source = pipe;
            scaleTransformBinding.Path = new PropertyPath("(0)", new object[] { Pipe.AngleProperty });
            scaleTransformBinding.Converter = new PipeNumberBinder.AngleDirectionConverter();

            BindingOperations.SetBinding(scaleTransform, ScaleTransform.ScaleYProperty, scaleTransformBinding);
            BindingOperations.SetBinding(scaleTransform, ScaleTransform.ScaleXProperty, scaleTransformBinding);
            #endregion

            #region 添加绑定
            // The same handlers are attached with handledEventsToo, so restored sleeves drag just
            // like sleeves added by a click.
            sleeve.AddHandler(SleeveComp.MouseLeftButtonDownEvent, new MouseButtonEventHandler(SleeveComp_MouseLeftButtonDown), true);
            sleeve.AddHandler(SleeveComp.MouseMoveEvent, new MouseEventHandler(SleeveComp_MouseMove), true);
            sleeve.AddHandler(SleeveComp.MouseLeftButtonUpEvent, new MouseButtonEventHandler(SleeveComp_MouseLeftButtonUp), true);
            #endregion
        }
        #endregion
    }
}
