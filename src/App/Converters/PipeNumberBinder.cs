/*
 * Places a pipe's number label on a Canvas, keeps it attached to its pipe through one-way WPF
 * bindings, and lets the user slide it along the pipe by dragging. AddPipeNumber and
 * AddPipeNumberFromRow build the same set of bindings. Canvas.Left is a pipe value plus a pipe
 * width times the label's fractional DeltaX, Canvas.Top is lifted by 230, and a scale-then-rotate
 * transform follows the pipe's angle. The three mouse handlers share a static drag flag and a last
 * mouse position. A button-down must therefore start a drag before moves and button-up change
 * anything, and only one label can be dragged at a time. Dragging writes only DeltaX, which the
 * Left binding reads as its factor.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using ZALVALIX.BuildModeOperate;
using ZALVALIX.ClassLibrary;

namespace App.Converters
{
    /// <summary>
    /// All members are static, so the drag state below is shared by every label on every canvas.
    /// </summary>
    internal class PipeNumberBinder
    {
        #region 管径编号类
        /// <summary>
        /// Label length used in the initial DeltaX. Together with bottomOffset it gives 230 (200 +
        /// 30), used as the Top offset and as the vertical pivot of both transforms.
        /// </summary>
        static double TYPE_LENGTH = 200;
        static double TYPE_OFFSET = 0.5;
        static double bottomOffset = 30;
        /// <summary>
        /// Width kept free at the pipe's right end during a drag: the label's left edge is clamped
        /// to at most pipe left + pipe width - 300.
        /// </summary>
        static readonly double tyep_width = 300;

        #region 鼠标事件
        /// <summary>
        /// True from a button-down on a movable label until the matching button-up; the move and up
        /// handlers do nothing while it is false.
        /// </summary>
        private static bool isMouseMove; //判断鼠标是否可以挪动管道编号
        /// <summary>
        /// Canvas-relative position of the previous mouse sample. Each move adds only the distance
        /// travelled since this point and then replaces it.
        /// </summary>
        public static Point LastMousePosition; //记录鼠标当前位置

        public static bool GetDragging()
        {
            return isMouseMove;
        }

        public static void SetDragging(bool value)
        {
            isMouseMove = value;
        }

        /// <summary>
        /// 鼠标左键摁下事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void pipeNumberShowBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            PipeNumberShow btnTemp = sender as PipeNumberShow;
            Canvas pPipePanel = btnTemp.Parent as Canvas;
            // A label whose IsCanMove is false never starts a drag, so its move and up events
            // leave DeltaX unchanged.
            if (btnTemp.IsCanMove)
            {
                // 设置标告，可以开始挪动管道编号
                SetDragging(true);
                LastMousePosition = new Point();
                // Measured against the label's parent canvas, the same frame the move and up
                // handlers use, so their differences are in canvas units.
                LastMousePosition = e.GetPosition(pPipePanel);
                // Capturing keeps move and up events coming to this label after the pointer leaves
                // it, so the button-up that ends the drag is still seen; the up handler releases
                // the capture.
                btnTemp.CaptureMouse();
                btnTemp.Cursor = Cursors.Hand;
            }
        }
        /// <summary>
        /// 鼠标松开
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void pipeNumberShowBtn_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Applies one last step, from the previous move to the release point, then stores
            // DeltaX and ends the drag.
            if (GetDragging())
            {

                PipeNumberShow btnTemp = sender as PipeNumberShow;
                Canvas pPipePanel = btnTemp.Parent as Canvas;
                Pipe pipeTemp = PipeOperate.FindPipeByNumberShow(pPipePanel, btnTemp);
                double deltaX;
                // For angles in [-90, 90] or [270, 360], horizontal mouse travel moves the label
                // in the same direction. For every other angle, for example 135 or -150, the
                // travel is subtracted instead.
                if (pipeTemp.Angle >= 0 && pipeTemp.Angle <= 90 ||
                    pipeTemp.Angle <= 0 && pipeTemp.Angle >= -90 ||
                    pipeTemp.Angle >= 270 && pipeTemp.Angle <= 360)
                {
                    // New left edge = the label's current Canvas.Left plus the mouse travel since
                    // LastMousePosition.
                    deltaX = e.GetPosition(pPipePanel).X - LastMousePosition.X + (double)btnTemp.GetValue(Canvas.LeftProperty);

                    {
                        // These two checks keep the left edge within [pipe left, pipe left + pipe
                        // width - 300]. For example, pipe left 100 and width 1000 give [100, 800],
                        // so a computed 900 becomes 800. For a pipe narrower than 300 the upper
                        // bound falls below the lower one, and the second check wins.
                        if (deltaX <= Canvas.GetLeft(pipeTemp))
                            deltaX = Canvas.GetLeft(pipeTemp);
                    }
                    {
                        if (deltaX >= Canvas.GetLeft(pipeTemp) + pipeTemp.ActualWidth - tyep_width)
                            deltaX = Canvas.GetLeft(pipeTemp) + pipeTemp.ActualWidth - tyep_width;
                    }
                }
                else
                {
                    // Mirrored branch: the same clamp, but the mouse travel is negated.
                    deltaX = -(e.GetPosition(pPipePanel).X - LastMousePosition.X) + (double)btnTemp.GetValue(Canvas.LeftProperty);

                    {
                        if (deltaX <= Canvas.GetLeft(pipeTemp))
                            deltaX = Canvas.GetLeft(pipeTemp);
                    }
                    {
                        if (deltaX >= Canvas.GetLeft(pipeTemp) + pipeTemp.ActualWidth - tyep_width)
                            deltaX = Canvas.GetLeft(pipeTemp) + pipeTemp.ActualWidth - tyep_width;
                    }
                }
                // Stores the clamped edge as a fraction of the pipe width. With pipe left 100,
                // width 1000 and new left 450, DeltaX = 350 / 1000 = 0.35. A zero ActualWidth
                // yields an infinite or NaN fraction.
                btnTemp.DeltaX = (deltaX - Canvas.GetLeft(pipeTemp)) / pipeTemp.ActualWidth;
                SetDragging(false);
                btnTemp.ReleaseMouseCapture();
            }
        }
        /// <summary>
        /// 鼠标移动事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void pipeNumberShowBtn_MouseMove(object sender, MouseEventArgs e)
        {
            PipeNumberShow btnTemp = sender as PipeNumberShow;
            Canvas pPipePanel = btnTemp.Parent as Canvas;

            // The pipe is looked up on every mouse move over the label, even when no drag is
            // active.
            Pipe pipeTemp = PipeOperate.FindPipeByNumberShow(pPipePanel, btnTemp);
            // Same computation as the up handler. LastMousePosition is reset after each move, so
            // each move contributes only its own travel.
            if (GetDragging())
            {
                // 获得偏移量
                double deltaX;
                if (pipeTemp.Angle >= 0 && pipeTemp.Angle <= 90 ||
                    pipeTemp.Angle <= 0 && pipeTemp.Angle >= -90 ||
                    pipeTemp.Angle >= 270 && pipeTemp.Angle <= 360)
                {
                    deltaX = e.GetPosition(pPipePanel).X - LastMousePosition.X + (double)btnTemp.GetValue(Canvas.LeftProperty);

                    {
                        if (deltaX <= Canvas.GetLeft(pipeTemp))
                            deltaX = Canvas.GetLeft(pipeTemp);
                    }
                    {
                        if (deltaX >= Canvas.GetLeft(pipeTemp) + pipeTemp.ActualWidth - tyep_width)
                            deltaX = Canvas.GetLeft(pipeTemp) + pipeTemp.ActualWidth - tyep_width;
                    }
                }
                else
                {
                    deltaX = -(e.GetPosition(pPipePanel).X - LastMousePosition.X) + (double)btnTemp.GetValue(Canvas.LeftProperty);

                    {
                        if (deltaX <= Canvas.GetLeft(pipeTemp))
                            deltaX = Canvas.GetLeft(pipeTemp);
                    }
                    {
                        if (deltaX >= Canvas.GetLeft(pipeTemp) + pipeTemp.ActualWidth - tyep_width)
                            deltaX = Canvas.GetLeft(pipeTemp) + pipeTemp.ActualWidth - tyep_width;
                    }
                }
                // Only DeltaX is written; Canvas.Left follows through the Left binding that reads
                // it.
                btnTemp.DeltaX = (deltaX - Canvas.GetLeft(pipeTemp)) / pipeTemp.ActualWidth;

                // 记录本次鼠标的位置
                LastMousePosition = e.GetPosition(pPipePanel);
            }
        }
        #endregion
        #region add & build methods
        /// <summary>
        /// 添加一个管道编号元素
        /// </summary>
        /// <param name="pPipePanel"></param>
        /// <param name="pPipe"></param>
        internal static void AddPipeNumber(Canvas pPipePanel, Pipe pPipe)
        {
            // 添加一个管道编号
            PipeNumberShow pPipeTypeShowTemp = new PipeNumberShow();
            pPipeTypeShowTemp.DeltaX = TYPE_OFFSET;
            // Puts the label's left edge TYPE_LENGTH before the midpoint of InitDistance,
            // expressed as a fraction. With InitDistance 1000, DeltaX = (500 - 200) / 1000 = 0.3.
            pPipeTypeShowTemp.DeltaX = (pPipe.InitDistance / 2 - TYPE_LENGTH) / pPipe.InitDistance;

            Binding binding_LEFT_TEMP = new Binding();
            binding_LEFT_TEMP.Source = pPipe;
            binding_LEFT_TEMP.Path = new PropertyPath(PipeConst.PIPENUMBERSHOW_ActualHeight);
            Binding binding_LEFT_TEMP2 = new Binding();
            binding_LEFT_TEMP2.Source = pPipe;
            binding_LEFT_TEMP2.Path = new PropertyPath(PipeConst.PIPENUMBERSHOW_ActualWidth);
            Binding binding_LEFT_TEMP3 = new Binding();
            binding_LEFT_TEMP3.Source = pPipeTypeShowTemp;
            binding_LEFT_TEMP3.Path = new PropertyPath(PipeConst.PIPENUMBERSHOW_DELTAX);

            MultiBinding multiBindLEFT = new MultiBinding();
            multiBindLEFT.Bindings.Add(binding_LEFT_TEMP);
            multiBindLEFT.Bindings.Add(binding_LEFT_TEMP2);
            multiBindLEFT.Bindings.Add(binding_LEFT_TEMP3);

            // The order in which the three bindings were added matters, because
            // SumProductConverter reads them by index as first + second × third.
            multiBindLEFT.Converter = new SumProductConverter();
            pPipeTypeShowTemp.SetBinding(Canvas.LeftProperty, multiBindLEFT);

            Binding binding_TOP_TEMP = new Binding();
            binding_TOP_TEMP.Source = pPipe;
            binding_TOP_TEMP.Path = new PropertyPath(PipeConst.PIPENUMBERSHOW_ActualTop);

            // Top = pipe value - 230. The transform pivot at y = 230 inside the label therefore
            // lands on the pipe's bound vertical value.
            binding_TOP_TEMP.Converter = new pipeNumberTopConverter();
            pPipeTypeShowTemp.SetBinding(Canvas.TopProperty, binding_TOP_TEMP);

            TransformGroup transformGroup;
            ScaleTransform scaleTransform_1;
            RotateTransform rotateTransform_1;
            // The scale is added before the rotation, so the ±1 flip happens in the label's own
            // frame and the result is then turned by the pipe angle.
            transformGroup = new TransformGroup();
            scaleTransform_1 = new ScaleTransform();
            transformGroup.Children.Add(scaleTransform_1);
            rotateTransform_1 = new RotateTransform();
            transformGroup.Children.Add(rotateTransform_1);

            pPipeTypeShowTemp.RenderTransform = transformGroup;

            Binding binding_1_1 = new Binding();
            binding_1_1.Source = pPipe;
            binding_1_1.Path = new PropertyPath(PipeConst.PIPENUMBERSHOW_ActualHeight);

            Binding binding_1_2 = new Binding();
            binding_1_2.Source = pPipeTypeShowTemp;
            binding_1_2.Path = new PropertyPath(PipeConst.PIPENUMBERSHOW_ActualHeight);
            MultiBinding multiBinding_1 = new MultiBinding();
            multiBinding_1.Bindings.Add(binding_1_1);
            multiBinding_1.Bindings.Add(binding_1_2);

            multiBinding_1.Converter = new DifferenceConverter();
            // Rotation pivot X = the pipe's value minus the label's value, both read through
            // PIPENUMBERSHOW_ActualHeight; it is recomputed when either changes.
            BindingOperations.SetBinding(rotateTransform_1, RotateTransform.CenterXProperty, multiBinding_1);

            // Fixed rotation pivot Y of 230, the same amount Top is shifted by.
            rotateTransform_1.CenterY = TYPE_LENGTH + bottomOffset;

            Binding binding_2_1 = new Binding();
            binding_2_1.Source = pPipe;
            binding_2_1.Path = new PropertyPath(PipeConst.PIPENUMBERSHOW_ANGLE);
            BindingOperations.SetBinding(rotateTransform_1, RotateTransform.AngleProperty, binding_2_1);

            // The flip pivots at (100, 230): half the label length across, and at the height of
            // the rotation pivot.
            scaleTransform_1.CenterX = TYPE_LENGTH / 2;
            scaleTransform_1.CenterY = TYPE_LENGTH + bottomOffset;

            Binding binding_3_1 = new Binding();
            binding_3_1.Source = pPipe;
            binding_3_1.Path = new PropertyPath(PipeConst.PIPENUMBERSHOW_ANGLE);
            // Both scale axes receive the same ±1, so a flip is a 180-degree turn about (100, 230)
            // rather than a mirror image.
            binding_3_1.Converter = new AngleDirectionConverter();
            BindingOperations.SetBinding(scaleTransform_1, ScaleTransform.ScaleYProperty, binding_3_1);
            BindingOperations.SetBinding(scaleTransform_1, ScaleTransform.ScaleXProperty, binding_3_1);
            // 添加管道编号事件
            pPipeTypeShowTemp.AddHandler(UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(pipeNumberShowBtn_MouseLeftButtonDown), true);
            // These handlers are registered with handledEventsToo set to true. They therefore run
            // even after an inner element, such as the label's button, has marked the mouse event
            // handled.
            pPipeTypeShowTemp.AddHandler(UIElement.MouseMoveEvent, new MouseEventHandler(pipeNumberShowBtn_MouseMove), true);
            pPipeTypeShowTemp.AddHandler(UIElement.MouseLeftButtonUpEvent, new MouseButtonEventHandler(pipeNumberShowBtn_MouseLeftButtonUp), true);

            pPipeTypeShowTemp.pipeNumberShowBtn.ClickMode = ClickMode.Release;
            pPipeTypeShowTemp.textBlock.Text = pPipe.PipeNumber;
            pPipeTypeShowTemp.IsHitTestVisible = false;

            // Drawn above siblings with a lower ZIndex; labels rebuilt from a row use 8 instead.
            Panel.SetZIndex(pPipeTypeShowTemp, 10);

            pPipePanel.Children.Add(pPipeTypeShowTemp);
        }

        /// <summary>
        /// Rebuilds a label from a saved DataRow, then wires the same bindings, transforms and
        /// handlers as AddPipeNumber. The saved position is used directly as DeltaX, so it must be
        /// a pipe-width fraction like the ones the drag handlers write.
        /// </summary>
        public static void AddPipeNumberFromRow(Canvas pPipePanel, DataRow tempRow, Pipe pPipe)
        {
            //管道编号
            PipeNumberShow pPipeTypeShowTemp = new PipeNumberShow();
            pPipeTypeShowTemp.DeltaX = Convert.ToDouble(tempRow[PipeConst.DATASET_ColumnName_TYPE_SHOW_POSITION]);
            pPipeTypeShowTemp.textBlock.Text = Convert.ToString(tempRow[PipeConst.DATASET_ColumnName_TYPE_SHOW_TYPE]);

            Binding binding_LEFT_TEMP = new Binding();
            binding_LEFT_TEMP.Source = pPipe;
            binding_LEFT_TEMP.Path = new PropertyPath(PipeConst.PIPENUMBERSHOW_ActualHeight);
            Binding binding_LEFT_TEMP2 = new Binding();
            binding_LEFT_TEMP2.Source = pPipe;
            binding_LEFT_TEMP2.Path = new PropertyPath(PipeConst.PIPENUMBERSHOW_ActualWidth);
            Binding binding_LEFT_TEMP3 = new Binding();
            binding_LEFT_TEMP3.Source = pPipeTypeShowTemp;
            binding_LEFT_TEMP3.Path = new PropertyPath(PipeConst.PIPENUMBERSHOW_DELTAX);

            MultiBinding multiBindLEFT = new MultiBinding();
            multiBindLEFT.Bindings.Add(binding_LEFT_TEMP);
            multiBindLEFT.Bindings.Add(binding_LEFT_TEMP2);
            multiBindLEFT.Bindings.Add(binding_LEFT_TEMP3);

            multiBindLEFT.Converter = new SumProductConverter();
            pPipeTypeShowTemp.SetBinding(Canvas.LeftProperty, multiBindLEFT);

            Binding binding_TOP_TEMP = new Binding();
            binding_TOP_TEMP.Source = pPipe;
            binding_TOP_TEMP.Path = new PropertyPath(PipeConst.PIPENUMBERSHOW_ActualTop);

            binding_TOP_TEMP.Converter = new pipeNumberTopConverter();
            pPipeTypeShowTemp.SetBinding(Canvas.TopProperty, binding_TOP_TEMP);

            TransformGroup transformGroup;
            ScaleTransform scaleTransform_1;
            RotateTransform rotateTransform_1;
            transformGroup = new TransformGroup();
            scaleTransform_1 = new ScaleTransform();
            transformGroup.Children.Add(scaleTransform_1);
            rotateTransform_1 = new RotateTransform();
            transformGroup.Children.Add(rotateTransform_1);

            pPipeTypeShowTemp.RenderTransform = transformGroup;

            Binding binding_1_1 = new Binding();
            binding_1_1.Source = pPipe;
            binding_1_1.Path = new PropertyPath(PipeConst.PIPENUMBERSHOW_ActualHeight);

            Binding binding_1_2 = new Binding();
            binding_1_2.Source = pPipeTypeShowTemp;
            binding_1_2.Path = new PropertyPath(PipeConst.PIPENUMBERSHOW_ActualHeight);
            MultiBinding multiBinding_1 = new MultiBinding();
            multiBinding_1.Bindings.Add(binding_1_1);
            multiBinding_1.Bindings.Add(binding_1_2);

            multiBinding_1.Converter = new DifferenceConverter();
            BindingOperations.SetBinding(rotateTransform_1, RotateTransform.CenterXProperty, multiBinding_1);

            rotateTransform_1.CenterY = TYPE_LENGTH + bottomOffset;

            Binding binding_2_1 = new Binding();
            binding_2_1.Source = pPipe;
            binding_2_1.Path = new PropertyPath(PipeConst.PIPENUMBERSHOW_ANGLE);
            BindingOperations.SetBinding(rotateTransform_1, RotateTransform.AngleProperty, binding_2_1);

            scaleTransform_1.CenterX = TYPE_LENGTH / 2;
            scaleTransform_1.CenterY = TYPE_LENGTH + bottomOffset;

            Binding binding_3_1 = new Binding();
            binding_3_1.Source = pPipe;
            binding_3_1.Path = new PropertyPath(PipeConst.PIPENUMBERSHOW_ANGLE);
            binding_3_1.Converter = new AngleDirectionConverter();
            BindingOperations.SetBinding(scaleTransform_1, ScaleTransform.ScaleYProperty, binding_3_1);
            BindingOperations.SetBinding(scaleTransform_1, ScaleTransform.ScaleXProperty, binding_3_1);
            // 添加管道编号事件
            pPipeTypeShowTemp.AddHandler(UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(pipeNumberShowBtn_MouseLeftButtonDown), true);
            pPipeTypeShowTemp.AddHandler(UIElement.MouseMoveEvent, new MouseEventHandler(pipeNumberShowBtn_MouseMove), true);
            pPipeTypeShowTemp.AddHandler(UIElement.MouseLeftButtonUpEvent, new MouseButtonEventHandler(pipeNumberShowBtn_MouseLeftButtonUp), true);

            pPipeTypeShowTemp.pipeNumberShowBtn.ClickMode = ClickMode.Release;
            pPipeTypeShowTemp.textBlock.Text = pPipe.PipeNumber;
            pPipeTypeShowTemp.IsHitTestVisible = false;

            Panel.SetZIndex(pPipeTypeShowTemp, 8);

            pPipePanel.Children.Add(pPipeTypeShowTemp);
        }

        #endregion
        #region convert class
        /// <summary>
        /// One-way multi-value converter that returns values[0] + values[1] × values[2].
        /// </summary>
        public class SumProductConverter : IMultiValueConverter
        {
            public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                // Expects exactly three inputs that can be converted to double; for example 100 +
                // 1000 × 0.35 = 450.
                return System.Convert.ToDouble(values[0]) + System.Convert.ToDouble(values[1]) * System.Convert.ToDouble(values[2]);
            }

            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
            {
                // ConvertBack always throws, so bindings that use this converter can only flow
                // from source to target.
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Shifts the pipe's bound value up by TYPE_LENGTH + bottomOffset; for example 500 becomes
        /// 270.
        /// </summary>
        public class pipeNumberTopConverter : IValueConverter
        {

            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                return System.Convert.ToDouble(value) - (TYPE_LENGTH + bottomOffset);
            }

            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Returns values[0] - values[1]; for example 40 and 25 give 15. Like the other converters,
        /// it supports only one-way bindings.
        /// </summary>
        public class DifferenceConverter : IMultiValueConverter
        {

            public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                return System.Convert.ToDouble(values[0]) - System.Convert.ToDouble(values[1]);
            }

            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Turns the pipe angle into a scale of -1 or 1 for both axes of the label's flip.
        /// </summary>
        public class AngleDirectionConverter : IValueConverter
        {

            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                return trans(System.Convert.ToDouble(value));
            }

            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Returns -1 for angles in [90, 180], (-180, -90] and (180, 270]. So 90, 135, -90 and
            /// 270 give -1, while 45, -180, 300 and 360 give 1.
            /// </summary>
            double trans(double angle)
            {
                // 管径编号显示的倍数
                if (angle == 180 || angle >= 90 && angle < 180 ||
                    angle <= -90 && angle > -180 || angle <= 270 && angle > 180)
                    return -1;

                // Angles are not normalized, so any value outside the listed ranges falls through
                // to 1; for example 450 gives 1.
                return 1;
            }
        }
        #endregion
        #endregion
    }
}
