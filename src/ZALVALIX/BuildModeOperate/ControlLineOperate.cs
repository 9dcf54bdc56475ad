/*
 * Builds the line that links a differential pressure valve to a pressure-taking pipe on a Canvas,
 * and numbers and removes such lines. AddControlLine finds the pressure-taking pipe on the canvas
 * by number, while AutoAddControlLine receives it as an argument. Both bind the new ControlLine's
 * Canvas.Left, Canvas.Top, Angle, rotation and Width to live properties of the valve's parent
 * pipe, the pressure-taking pipe and the valve, so the line follows them as they move. The four
 * IMultiValueConverter classes turn those values into a start point, an end point, an angle and a
 * length. After the line is added, the valve and the pipe store its number; GetControlLineNumber
 * picks that number from the ones already on the canvas, and FindControlLineToDelete removes a
 * line by it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using ZALVALIX.ClassLibrary;
using System.Windows.Shapes;
using System.Windows;
using System.Windows.Data;
using System.ComponentModel.Design;
using System.Windows.Media;

namespace ZALVALIX.BuildModeOperate
{
    /// <summary>
    /// Stateless helpers; the only field is the fixed line height, which sets the rotation pivot.
    /// </summary>
    public static class ControlLineOperate
    {
        /// <summary>
        /// 定义始终不改变的一个量（控制线高度）
        /// </summary>
        private static readonly double controlLineHeight = 4;

        /// <summary>
        /// 构件控制线
        /// </summary>
        /// <param name="diffPressureValve">压差阀对象</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void AddControlLine(DiffPressureValve diffPressureValve)
        {
            //获取压差阀对象的父级容器
            Canvas canvas = diffPressureValve.Parent as Canvas;

            //创建管路对象
            ControlLine controlLine = new ControlLine();

            //设置管路编号
            controlLine.ControlLineNumber = diffPressureValve.FatherPipeNumber;

            //创建取压管对象
            Pipe getPressurePipe = new Pipe();
            //获取压差阀对象连通父级管路
            Pipe pressurePipe = PipeOperate.FindFatherPipeOfDiffPressureValve(canvas, diffPressureValve);
            //遍历compent，找出与本压差阀对象有关联的管路对象

            foreach (UIElement uiElement in canvas.Children)
            {
                // Exact type comparison, so an element whose type derives from Pipe is not matched
                // here.
                if (uiElement.GetType() == typeof(Pipe))
                {
                    Pipe pipe = uiElement as Pipe;
                    // The valve's GetPressurePipeNumber must already hold the target pipe's
                    // number; if no pipe matches, getPressurePipe stays the fresh Pipe created
                    // above, which is not on the canvas.
                    if (pipe.PipeNumber == diffPressureValve.GetPressurePipeNumber)
                    {
                        getPressurePipe = pipe;
                        // Stops at the first match, so with duplicate pipe numbers the earliest
                        // child of the canvas wins.
                        break;
                    }
                }
            }


            //创建线路相关参数
            RotateTransform renderTransform = new RotateTransform();
            // The pivot is the left edge, halfway up the 4-unit-high line, i.e. (0, 2);
            // Canvas.Left and Canvas.Top put that left edge at the computed start point, so the
            // line turns about its starting end rather than its centre.
            renderTransform.CenterX = 0;
            renderTransform.CenterY = controlLineHeight / 2;

            // The transform is attached first and its Angle is bound further down; from then on
            // the binding drives the rotation.
            controlLine.RenderTransform = renderTransform;

            #region 调试 -- 测试线路长度、角度与管路增加多边形角度联动
            //构建线路相关绑定
            Binding x4Binding = new Binding();
            // Bindings named x4, y4, x2 and y2 read the valve's parent pipe, and x22, y22, x24 and
            // y24 read the pressure-taking pipe. The names do not match the property read, e.g. x2
            // reads Angle and y2 reads ActualWidth.
            x4Binding.Source = pressurePipe;
            x4Binding.Path = new PropertyPath("(Canvas.Left)");
            Binding y4Binding = new Binding();
            y4Binding.Source = pressurePipe;
            y4Binding.Path = new PropertyPath("(Canvas.Top)");

            Binding x2Binding = new Binding();
            x2Binding.Source = pressurePipe;
            x2Binding.Path = new PropertyPath("Angle");
            Binding y2Binding = new Binding();
            y2Binding.Source = pressurePipe;
            y2Binding.Path = new PropertyPath("ActualWidth");




            // These four come from getPressurePipe and feed only the angle and width bindings,
            // because the start point depends on the valve's pipe alone.
            Binding x22Binding = new Binding();
            x22Binding.Source = getPressurePipe;
            x22Binding.Path = new PropertyPath("(Canvas.Left)");
            Binding y22Binding = new Binding();
            y22Binding.Source = getPressurePipe;
            y22Binding.Path = new PropertyPath("(Canvas.Top)");

            Binding x24Binding = new Binding();
            x24Binding.Source = getPressurePipe;
            x24Binding.Path = new PropertyPath("Angle");
            Binding y24Binding = new Binding();
            y24Binding.Source = getPressurePipe;
            y24Binding.Path = new PropertyPath("ActualWidth");

            // The converters multiply StickOutDistance by the parent pipe's ActualWidth, so the
            // line starts that product, plus a fixed offset, along the pipe's direction.
            Binding stickOutDistanceBinding = new Binding();
            stickOutDistanceBinding.Source = diffPressureValve;
            stickOutDistanceBinding.Path = new PropertyPath("StickOutDistance");

            //设置线路的Canvas.Left属性联动
            MultiBinding leftBinding = new MultiBinding();
            // The order of the added bindings is the order of values[] in the converter:
            // Canvas.Left, Canvas.Top, Angle and ActualWidth of the valve's pipe, then
            // StickOutDistance at index 4. Reordering these lines changes the meaning of each
            // converter argument.
            leftBinding.Bindings.Add(x4Binding);
            leftBinding.Bindings.Add(y4Binding);
            leftBinding.Bindings.Add(x2Binding);
            leftBinding.Bindings.Add(y2Binding);
            leftBinding.Bindings.Add(stickOutDistanceBinding);
            leftBinding.Converter = new CanvasLeftConvert();

            // The line's Canvas.Left becomes the start X from CanvasLeftConvert and is recomputed
            // whenever any of the five sources changes.
            controlLine.SetBinding(Canvas.LeftProperty, leftBinding);

            //设置线路的Canvas.Top属性联动
            MultiBinding topBinding = new MultiBinding();
            // Same five sources in the same order as leftBinding, because CanvasTopConvert reads
            // the same indexes.
            topBinding.Bindings.Add(x4Binding);
            topBinding.Bindings.Add(y4Binding);
            topBinding.Bindings.Add(x2Binding);
            topBinding.Bindings.Add(y2Binding);
            topBinding.Bindings.Add(stickOutDistanceBinding);
            topBinding.Converter = new CanvasTopConvert();

            controlLine.SetBinding(Canvas.TopProperty, topBinding);

            //设置线路的角度属性联动
            MultiBinding angleBinding = new MultiBinding();
            // Nine values: indexes 0 to 3 from the valve's parent pipe, 4 to 7 from the
            // pressure-taking pipe, and 8 the stick-out distance. AngleConvert and WidthConvert
            // both unpack them in exactly this order.
            angleBinding.Bindings.Add(x4Binding);
            angleBinding.Bindings.Add(y4Binding);
            angleBinding.Bindings.Add(x2Binding);
            angleBinding.Bindings.Add(y2Binding);
            angleBinding.Bindings.Add(x22Binding);
            angleBinding.Bindings.Add(y22Binding);
            angleBinding.Bindings.Add(x24Binding);
            angleBinding.Bindings.Add(y24Binding);
            angleBinding.Bindings.Add(stickOutDistanceBinding);
            angleBinding.Converter = new AngleConvert();

            // The same MultiBinding is applied to the RotateTransform below, so the stored Angle
            // and the drawn rotation come from one converter result.
            controlLine.SetBinding(ControlLine.AngleProperty, angleBinding);
            //设置管路的旋转角度联动

            BindingOperations.SetBinding(renderTransform, RotateTransform.AngleProperty, angleBinding);


            //设置线路的长度属性联动
            MultiBinding widthBinding = new MultiBinding();
            // Same nine inputs in the same order as angleBinding.
            widthBinding.Bindings.Add(x4Binding);
            widthBinding.Bindings.Add(y4Binding);
            widthBinding.Bindings.Add(x2Binding);
            widthBinding.Bindings.Add(y2Binding);
            widthBinding.Bindings.Add(x22Binding);
            widthBinding.Bindings.Add(y22Binding);
            widthBinding.Bindings.Add(x24Binding);
            widthBinding.Bindings.Add(y24Binding);
            widthBinding.Bindings.Add(stickOutDistanceBinding);
            widthBinding.Converter = new WidthConvert();

            //设置线路的长度属性，并设置线路编号
            controlLine.SetBinding(ControlLine.WidthProperty, widthBinding);
            // This replaces the FatherPipeNumber set at creation. It is computed before the line
            // is added to the canvas, so the new line's own number is not among those checked.
            controlLine.ControlLineNumber = GetControlLineNumber(canvas);
            #endregion

            //将该线路添加到父级容器内
            canvas.Children.Add(controlLine);
            // From here both ends record the link: the valve and the pressure-taking pipe get the
            // line's number, and the pipe gets the valve's parent pipe number, so the line can be
            // found by number from either end, as FindControlLineToDelete does.
            diffPressureValve.HasGetPressurePipe = true;
            diffPressureValve.ControlLineNumber = controlLine.ControlLineNumber;
            getPressurePipe.ControlLineNumber = controlLine.ControlLineNumber;
            diffPressureValve.GetPressurePipeNumber = getPressurePipe.PipeNumber;
            getPressurePipe.IsGavePressureToDiffPressureValve = true;
            getPressurePipe.GavePressureValvePipeNumber = diffPressureValve.FatherPipeNumber;

            //设置线路已创建标识
            diffPressureValve.HasControlLine = true;
        }


        /// <summary>
        /// 自动创建线路（用于根级输入线路自动、防止、预调创建线路使用）
        /// </summary>
        /// <param name="diffPressureValve">压差阀对象</param>
        /// <param name="getPressurePipe">取压管对象</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void AutoAddControlLine(DiffPressureValve diffPressureValve, Pipe getPressurePipe)
        {
            //获取压差阀对象的父级容器
            Canvas canvas = diffPressureValve.Parent as Canvas;

            //创建管路对象
            ControlLine controlLine = new ControlLine();

            //设置管路编号
            controlLine.ControlLineNumber = diffPressureValve.FatherPipeNumber;


            //获取压差阀对象连通父级管路
            Pipe pressurePipe = PipeOperate.FindFatherPipeOfDiffPressureValve(canvas, diffPressureValve);

            // Set up front because the caller supplies the pipe directly instead of having it
            // looked up by this number; the same value is written again after the line is added.
            diffPressureValve.GetPressurePipeNumber = getPressurePipe.PipeNumber;


            #region 添加控制线
            //设置线路相关变换
            RotateTransform renderTransform = new RotateTransform();
            // Pivot (0, 2) as in AddControlLine, so the line rotates about its starting end.
            renderTransform.CenterX = 0;
            renderTransform.CenterY = controlLineHeight / 2;

            controlLine.RenderTransform = renderTransform;

            #region 调试 -- 测试线路长度、角度与管路增加多边形角度联动
            //构建线路相关绑定
            Binding x4Binding = new Binding();
            // Same bindings as in AddControlLine: x4 to y2 read the valve's parent pipe, and x22
            // to y24 read the supplied getPressurePipe.
            x4Binding.Source = pressurePipe;
            x4Binding.Path = new PropertyPath("(Canvas.Left)");
            Binding y4Binding = new Binding();
            y4Binding.Source = pressurePipe;
            y4Binding.Path = new PropertyPath("(Canvas.Top)");

            Binding x2Binding = new Binding();
            x2Binding.Source = pressurePipe;
            x2Binding.Path = new PropertyPath("Angle");
            Binding y2Binding = new Binding();
            y2Binding.Source = pressurePipe;
            y2Binding.Path = new PropertyPath("ActualWidth");




            Binding x22Binding = new Binding();
            x22Binding.Source = getPressurePipe;
            x22Binding.Path = new PropertyPath("(Canvas.Left)");
            Binding y22Binding = new Binding();
            y22Binding.Source = getPressurePipe;
            y22Binding.Path = new PropertyPath("(Canvas.Top)");

            Binding x24Binding = new Binding();
            x24Binding.Source = getPressurePipe;
            x24Binding.Path = new PropertyPath("Angle");
            Binding y24Binding = new Binding();
            y24Binding.Source = getPressurePipe;
            y24Binding.Path = new PropertyPath("ActualWidth");

            Binding stickOutDistanceBinding = new Binding();
            stickOutDistanceBinding.Source = diffPressureValve;
            stickOutDistanceBinding.Path = new PropertyPath("StickOutDistance");

            //设置线路的Canvas.Left属性联动
            MultiBinding leftBinding = new MultiBinding();
            // The order must match the indexes CanvasLeftConvert reads, as in AddControlLine.
            leftBinding.Bindings.Add(x4Binding);
            leftBinding.Bindings.Add(y4Binding);
            leftBinding.Bindings.Add(x2Binding);
            leftBinding.Bindings.Add(y2Binding);
            leftBinding.Bindings.Add(stickOutDistanceBinding);
            leftBinding.Converter = new CanvasLeftConvert();

            controlLine.SetBinding(Canvas.LeftProperty, leftBinding);

            //设置线路的Canvas.Top属性联动
            MultiBinding topBinding = new MultiBinding();
            topBinding.Bindings.Add(x4Binding);
            topBinding.Bindings.Add(y4Binding);
            topBinding.Bindings.Add(x2Binding);
            topBinding.Bindings.Add(y2Binding);
            topBinding.Bindings.Add(stickOutDistanceBinding);
            topBinding.Converter = new CanvasTopConvert();

            controlLine.SetBinding(Canvas.TopProperty, topBinding);

            //设置线路的角度属性联动
            MultiBinding angleBinding = new MultiBinding();
            // Nine inputs in the order AngleConvert unpacks them: the parent pipe, then the
            // pressure-taking pipe, then StickOutDistance.
            angleBinding.Bindings.Add(x4Binding);
            angleBinding.Bindings.Add(y4Binding);
            angleBinding.Bindings.Add(x2Binding);
            angleBinding.Bindings.Add(y2Binding);
            angleBinding.Bindings.Add(x22Binding);
            angleBinding.Bindings.Add(y22Binding);
            angleBinding.Bindings.Add(x24Binding);
            angleBinding.Bindings.Add(y24Binding);
            angleBinding.Bindings.Add(stickOutDistanceBinding);
            angleBinding.Converter = new AngleConvert();

            controlLine.SetBinding(ControlLine.AngleProperty, angleBinding);
            //设置管路的旋转角度联动

            BindingOperations.SetBinding(renderTransform, RotateTransform.AngleProperty, angleBinding);


            //设置线路的长度属性联动
            MultiBinding widthBinding = new MultiBinding();
            // Same order as angleBinding, so WidthConvert reads the same indexes.
            widthBinding.Bindings.Add(x4Binding);
            widthBinding.Bindings.Add(y4Binding);
            widthBinding.Bindings.Add(x2Binding);
            widthBinding.Bindings.Add(y2Binding);
            widthBinding.Bindings.Add(x22Binding);
            widthBinding.Bindings.Add(y22Binding);
            widthBinding.Bindings.Add(x24Binding);
            widthBinding.Bindings.Add(y24Binding);
            widthBinding.Bindings.Add(stickOutDistanceBinding);
            widthBinding.Converter = new WidthConvert();

            //设置线路的长度属性，并设置线路编号
            controlLine.SetBinding(ControlLine.WidthProperty, widthBinding);
            // Computed before the Children.Add below, so the new line does not count itself.
            controlLine.ControlLineNumber = GetControlLineNumber(canvas);
            #endregion
            #endregion

            //将该线路添加到父级容器内
            canvas.Children.Add(controlLine);
            // Same cross-linking as in AddControlLine; the valve's GetPressurePipeNumber is set a
            // second time here to the same pipe number.
            diffPressureValve.HasGetPressurePipe = true;
            diffPressureValve.ControlLineNumber = controlLine.ControlLineNumber;
            getPressurePipe.ControlLineNumber = controlLine.ControlLineNumber;
            diffPressureValve.GetPressurePipeNumber = getPressurePipe.PipeNumber;
            getPressurePipe.IsGavePressureToDiffPressureValve = true;
            getPressurePipe.GavePressureValvePipeNumber = diffPressureValve.FatherPipeNumber;

            //设置线路已创建标识
            diffPressureValve.HasControlLine = true;
        }


        /// <summary>
        /// 通过线路编号查找要删除的线路
        /// </summary>
        /// <param name="canvas">父级容器</param>
        /// <param name="controlLineNumber">要删除的线路编号</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void FindControlLineToDelete(Canvas canvas, string controlLineNumber)
        {
            // Removing inside the foreach works only because the loop breaks straight after;
            // enumerating further over the changed Children collection would throw.
            foreach (UIElement uiElement in canvas.Children)
            {
                // Exact type match, as in the other canvas searches here.
                if (uiElement.GetType() == typeof(ControlLine))
                {
                    ControlLine controlLine = uiElement as ControlLine;
                    if (controlLine.ControlLineNumber == controlLineNumber)
                    {
                        // Only the first line with this number is removed; if none matches,
                        // nothing changes.
                        canvas.Children.Remove(controlLine);
                        break;
                    }
                }
            }
        }


        /// <summary>
        /// 获取新的线路编号
        /// </summary>
        /// <param name="canvas">父级容器</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetControlLineNumber(Canvas canvas)
        {
            // This stays empty when the canvas holds no control lines, so the first line gets the
            // empty string as its number.
            string controlLineNumber = "";

            List<string> controlLineNumbers = new List<string>();

            //获取父级容器内所有线路编号
            controlLineNumbers = GetControlLineNumbersFromCanvas(canvas);
            if (controlLineNumbers.Count > 0)
            {
                //查找线路编号
                for (int i = 0; i <= controlLineNumbers.Count; i++)
                {
                    // Tries "Control0" up to "Control" plus Count. There are Count+1 candidates
                    // and only Count existing numbers, so one is always free and the break is
                    // reached. Example: existing {"Control0", "Control2"} gives Count 2; i=0 is
                    // taken and i=1 is free, so the result is "Control1".
                    controlLineNumber = "Control" + i.ToString();
                    if (!controlLineNumbers.Contains(controlLineNumber))
                    {
                        break;
                    }
                }
            }

            // With one existing line numbered "", the list is {""}, so i=0 yields "Control0",
            // which is free and returned.
            return controlLineNumber;
        }


        /// <summary>
        /// 获取线路编号集合
        /// </summary>
        /// <param name="canvas">父级容器</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static List<string> GetControlLineNumbersFromCanvas(Canvas canvas)
        {
            // Numbers are collected in canvas child order, with duplicates kept.
            List<string> controlLineNumbers = new List<string>();

            foreach (UIElement uiElement in canvas.Children)
            {
                if (uiElement.GetType() == typeof(ControlLine))
                {
                    // The variable named pipe holds a ControlLine.
                    ControlLine pipe = uiElement as ControlLine;

                    controlLineNumbers.Add(pipe.ControlLineNumber);
                }
            }

            return controlLineNumbers;
        }

    }

    /// <summary>
    /// 角度转换类
    /// </summary>
    public class AngleConvert : IMultiValueConverter
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        object IMultiValueConverter.Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return GetAngle(Convert.ToDouble(values[0]),
                Convert.ToDouble(values[1]),
                Convert.ToDouble(values[2]),
                Convert.ToDouble(values[3]),
                Convert.ToDouble(values[4]),
                Convert.ToDouble(values[5]),
                Convert.ToDouble(values[6]),
                Convert.ToDouble(values[7]),
                Convert.ToDouble(values[8]));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        object[] IMultiValueConverter.ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only; a binding that pushes a value back through this converter would throw.
            throw new NotSupportedException();
        }

        /// <summary>
        /// 获取线路角度
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private double GetAngle(double x4, double y4, double x2, double y2, double x22, double y22, double x24, double y24, double sod)
        {
            double angle;

            // This is the start point. It is pushed out from (x4, y4) along the direction x2,
            // which is taken as degrees and turned into radians, by sod * y2 plus half the valve
            // width. For example, with x2 = 90 the cosine is 0, so X stays at x4 and Y gains the
            // whole offset.
            double controlLineX = x4 + (sod * y2 + DiffPressureValveOperate.diffPressureValveWidth / 2) * Math.Cos(x2 * Math.PI / 180);
            // On top of the offset along x2, Y also gets a quarter of the valve width added and 2
            // subtracted.
            double controlLineY = y4 + DiffPressureValveOperate.diffPressureValveWidth / 4 + (sod * y2 + DiffPressureValveOperate.diffPressureValveWidth / 2) * Math.Sin(x2 * Math.PI /180) - 2;

            // The end point lies half of the pressure-taking pipe's ActualWidth (y24) along its
            // own angle x24 from its Canvas.Left and Canvas.Top. Example: x22 = 200, y24 = 100 and
            // x24 = 0 give X = 250.
            double controlLineX2 = x22 + y24 / 2 * Math.Cos(x24 * Math.PI / 180);
            // Same quarter-width and minus-2 shift as the start Y, so both ends get the same
            // vertical offset.
            double controlLineY2 = y22 + DiffPressureValveOperate.diffPressureValveWidth / 4 + y24 / 2 * Math.Sin(x24 * Math.PI / 180) - 2;

            // The result is returned unchanged and, through the shared binding, also sets the
            // RotateTransform angle.
            angle = PipeOperate.GetAngleByFourNumber(controlLineX, controlLineY, controlLineX2, controlLineY2);

            return angle;
        }
    }

    /// <summary>
    /// 长度转换类
    /// </summary>
    public class WidthConvert : IMultiValueConverter
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        object IMultiValueConverter.Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Same nine-value order as AngleConvert.
            return GetWidth(Convert.ToDouble(values[0]),
                Convert.ToDouble(values[1]),
                Convert.ToDouble(values[2]),
                Convert.ToDouble(values[3]),
                Convert.ToDouble(values[4]),
                Convert.ToDouble(values[5]),
                Convert.ToDouble(values[6]),
                Convert.ToDouble(values[7]),
                Convert.ToDouble(values[8]));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        object[] IMultiValueConverter.ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only, as in AngleConvert.
            throw new NotSupportedException();
        }


        /// <summary>
        /// 获取线路长度
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private double GetWidth(double x4, double y4, double x2, double y2, double x22, double y22, double x24, double y24, double sod)
        {
            double width;
            // The start point lies sod * y2 + 25 along direction x2 from (x4, y4).
            double controlLineX = x4 + (sod * y2 + 25) * Math.Cos(x2 * Math.PI / 180);
            double controlLineY = y4 + DiffPressureValveOperate.diffPressureValveWidth / 4 + (sod * y2 + 25) * Math.Sin(x2 * Math.PI / 180) - 2;

            // End point as in AngleConvert: half of y24 along x24 from (x22, y22).
            double controlLineX2 = x22 + y24 / 2 * Math.Cos(x24 * Math.PI / 180);
            double controlLineY2 = y22 + DiffPressureValveOperate.diffPressureValveWidth / 4 + y24 / 2 * Math.Sin(x24 * Math.PI / 180) - 2;
            // Straight-line distance between the two points, never negative; e.g. a start at (0,
            // 0) and an end at (3, 4) give a width of 5.
            width = Math.Pow(Math.Pow((controlLineY2 - controlLineY), 2) + Math.Pow((controlLineX2 - controlLineX), 2), 0.5);
            return width;
        }

    }

    /// <summary>
    /// 线路Canvas.Left转换类：线路起点的X，与AngleConvert的起点相同
    /// </summary>
    public class CanvasLeftConvert : IMultiValueConverter
    {
        /// <summary>
        /// Reads indexes 0, 2, 3 and 4; index 1, the pipe's Canvas.Top, is bound but not used here.
        /// </summary>
        object IMultiValueConverter.Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double x4 = Convert.ToDouble(values[0]);
            double x2 = Convert.ToDouble(values[2]);
            double y2 = Convert.ToDouble(values[3]);
            double sod = Convert.ToDouble(values[4]);
            // Example: x4 = 100 and x2 = 180 give cos = -1, so the result is 100 minus (sod * y2 +
            // half the valve width), to the left of the pipe's origin.
            return x4 + (sod * y2 + DiffPressureValveOperate.diffPressureValveWidth / 2) * Math.Cos(x2 * Math.PI / 180);
        }

        object[] IMultiValueConverter.ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only; nothing is written back to the pipe or valve.
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// 线路Canvas.Top转换类：线路起点的Y，与AngleConvert的起点相同
    /// </summary>
    public class CanvasTopConvert : IMultiValueConverter
    {
        /// <summary>
        /// Reads indexes 1 to 4 and ignores index 0, the pipe's Canvas.Left.
        /// </summary>
        object IMultiValueConverter.Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double y4 = Convert.ToDouble(values[1]);
            double x2 = Convert.ToDouble(values[2]);
            double y2 = Convert.ToDouble(values[3]);
            double sod = Convert.ToDouble(values[4]);
            // Example: x2 = 0 gives sin = 0, so the result is y4 plus a quarter of the valve width
            // minus 2, whatever sod is.
            return y4 + DiffPressureValveOperate.diffPressureValveWidth / 4 + (sod * y2 + DiffPressureValveOperate.diffPressureValveWidth / 2) * Math.Sin(x2 * Math.PI / 180) - 2;
        }

        object[] IMultiValueConverter.ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only, as in CanvasLeftConvert.
            throw new NotSupportedException();
        }
    }
}
