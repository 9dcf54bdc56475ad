/*
 * Attaches a floating number label to a node on a WPF canvas and lets the user drag it around the
 * node. Each label's Canvas.Left and Canvas.Top are multi-bindings that add the node's Width or
 * Height to the label's own DeltaX or DeltaY, so the mouse handlers move a label only by rewriting
 * those two offsets. Pressing a movable label sets the dragging flag, stores the cursor position
 * and captures the mouse. Each move adds the cursor shift since the stored point to the offsets,
 * clamps them and stores the new point, and release applies a last shift, clears the flag and
 * frees the capture. The flag and the stored point are static, so one drag at a time is tracked
 * for all labels.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace NodeNumberDisplay
{
    class NodeNumberDragHelper
    {

        #region NodeNumberShow拖动部分

        /// <summary>
        /// Default offsets for a freshly attached label: with a node Width of 100, Left starts at
        /// 100 + (-180) = -80.
        /// </summary>
        private static readonly Double deltapyby_x = -180;
        private static readonly Double deltapyby_y = -180;
        /// <summary>
        /// Cursor position in canvas coordinates at the last press or move; the move handler
        /// replaces it after every step, so offsets grow by small increments rather than by the
        /// total distance since the press.
        /// </summary>
        private static Point pointMouseDown;
        
        /// <summary>
        /// 设置当前是否处于节点编号拖动状态
        /// </summary>
        private static bool IsMovingState = false;

        #endregion

        public static bool GetDragging()
        {
            return IsMovingState;
        }

        public static void SetDragging(bool value)
        {
            IsMovingState = value;
        }

        /// <summary>
        /// 显示一个浮动的编号标签
        /// 使编号框追踪结点位置
        /// canvas为放置的画布，Node为关联的结点
        /// 用Bind绑定了节点的尺寸
        /// 编号只是如同一个贴纸一样贴在节点上，并为每一个节点设定了一个编号
        /// 编号会随住节点的移动而移动
        /// </summary>
        /// <param name="canvas"></param>
        /// <param name="Node"></param>
        public static void AttachNodeNumber(Canvas canvas, ZALVALIX.ClassLibrary.Node Node)
        {
            // Offsets start at the fixed defaults, and the size is left to the label itself,
            // unlike the row-based variant, which sets 200 by 200.
            ZALVALIX.ClassLibrary.NodeNumberShow nodeNumber = new ZALVALIX.ClassLibrary.NodeNumberShow();

            nodeNumber.DeltaX = deltapyby_x;
            nodeNumber.DeltaY = deltapyby_y;
            //用绑定来让编号标签始终追踪结点

            //绑定水平位置
            Binding binding1 = new Binding();
            // Left is computed from the node's Width and the label's DeltaX, not from any position
            // property of the node.
            binding1.Source = Node;
            binding1.Path = new System.Windows.PropertyPath("Width");
            Binding binding2 = new Binding();
            binding2.Source = nodeNumber;
            binding2.Path = new System.Windows.PropertyPath("DeltaX");
            MultiBinding multiBinding1 = new MultiBinding();

            //绑定信号时在里面加了一个内置函数（固定算法）
            multiBinding1.Bindings.Add(binding1);
            multiBinding1.Bindings.Add(binding2);
            // SumConverter adds the two bound values: Width 120 and DeltaX -180 give Left -60.
            multiBinding1.Converter = new SumConverter();

            nodeNumber.SetBinding(Canvas.LeftProperty, multiBinding1);

            Binding binding3 = new Binding();
            binding3.Source = Node;
            binding3.Path = new System.Windows.PropertyPath("Height");
            Binding binding4 = new Binding();
            binding4.Source = nodeNumber;
            binding4.Path = new System.Windows.PropertyPath("DeltaY");
            MultiBinding multiBinding2 = new MultiBinding();
            multiBinding2.Bindings.Add(binding3);
            multiBinding2.Bindings.Add(binding4);
            // SumValuesConverter performs the same addition, so Top is Node.Height + DeltaY.
            multiBinding2.Converter = new SumValuesConverter();
            nodeNumber.SetBinding(Canvas.TopProperty, multiBinding2);

            //以下语句使节点不会阻止鼠标响应
            Node.IsHitTestVisible = false;

            // The handlers measure the cursor against the label's Parent cast to Canvas, so the
            // label is added directly to the canvas.
            canvas.Children.Add(nodeNumber);
            // Z index 9 draws the label above canvas children with a lower z index.
            Canvas.SetZIndex(nodeNumber, 9);

            //设置按钮点击为“抬起时触发”
            nodeNumber.nodeNumberShowBtn.ClickMode = System.Windows.Controls.ClickMode.Release;

            //编号初始化
            nodeNumber.textBlock.Text = Node.NodeNumber;
            // The text and the stored number are copied from the node once, when the label is
            // attached; nothing here updates them later.
            nodeNumber.NodeNumber = Node.NodeNumber;

            //为编号框绑定点击事件
            nodeNumber.AddHandler(UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(MouseLeftButtonDownEvent), true);
            // Passing true for handledEventsToo makes these handlers run even when the inner
            // button has already marked the mouse event handled, as buttons do with left-button
            // presses.
            nodeNumber.AddHandler(UIElement.MouseMoveEvent, new MouseEventHandler(MouseMoveEvent), true);
            nodeNumber.AddHandler(UIElement.MouseLeftButtonUpEvent, new MouseButtonEventHandler(MouseLeftButtonUpEvent), true);
        }

        /// <summary>
        /// 重置经由xml文件载入的节点整体编号的偏移量绑定
        /// </summary>
        /// <param name="canvas"></param>
        /// <param name="dr"></param>
        /// <param name="Node"></param>
        public static void AttachNodeNumberFromRow(Canvas canvas, System.Data.DataRow dr, ZALVALIX.ClassLibrary.Node Node)
        {
            ZALVALIX.ClassLibrary.NodeNumberShow nodeNumber = new ZALVALIX.ClassLibrary.NodeNumberShow();
            // A fixed height of 200 also fixes the drag clamp at ±300 in both directions, because
            // the handlers multiply Height by 1.5.
            nodeNumber.Height = 200;
            nodeNumber.Width = 200;
            nodeNumber.DeltaX = Convert.ToDouble(dr["nodeNumberMarginX"]);
            nodeNumber.DeltaY = Convert.ToDouble(dr["nodeNumberMarginY"]);

            //用绑定来让编号标签始终追踪结点

            //绑定水平位置
            Binding binding1 = new Binding();
            binding1.Source = Node;
            binding1.Path = new System.Windows.PropertyPath("Width");
            Binding binding2 = new Binding();
            binding2.Source = nodeNumber;
            binding2.Path = new System.Windows.PropertyPath("DeltaX");
            MultiBinding multiBinding1 = new MultiBinding();

            //绑定信号时在里面加了一个内置函数（固定算法）
            multiBinding1.Bindings.Add(binding1);
            multiBinding1.Bindings.Add(binding2);
            // These are the same bindings as in AttachNodeNumber, so a label loaded from a row
            // tracks its node exactly like a freshly created one.
            multiBinding1.Converter = new SumConverter();

            nodeNumber.SetBinding(Canvas.LeftProperty, multiBinding1);

            Binding binding3 = new Binding();
            binding3.Source = Node;
            binding3.Path = new System.Windows.PropertyPath("Height");
            Binding binding4 = new Binding();
            binding4.Source = nodeNumber;
            binding4.Path = new System.Windows.PropertyPath("DeltaY");
            MultiBinding multiBinding2 = new MultiBinding();
            multiBinding2.Bindings.Add(binding3);
            multiBinding2.Bindings.Add(binding4);
            multiBinding2.Converter = new SumValuesConverter();
            nodeNumber.SetBinding(Canvas.TopProperty, multiBinding2);

            //以下语句使节点不会阻止鼠标响应
            Node.IsHitTestVisible = false;

            //加入
            canvas.Children.Add(nodeNumber);
            Canvas.SetZIndex(nodeNumber, 9);

            //设置按钮点击为“抬起时触发”
            nodeNumber.nodeNumberShowBtn.ClickMode = System.Windows.Controls.ClickMode.Release;

            //编号初始化
            nodeNumber.textBlock.Text = Node.NodeNumber;
            nodeNumber.NodeNumber = Node.NodeNumber;

            //为编号框绑定点击事件
            nodeNumber.AddHandler(UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(MouseLeftButtonDownEvent), true);
            nodeNumber.AddHandler(UIElement.MouseMoveEvent, new MouseEventHandler(MouseMoveEvent), true);
            nodeNumber.AddHandler(UIElement.MouseLeftButtonUpEvent, new MouseButtonEventHandler(MouseLeftButtonUpEvent), true);
        }

        /// <summary>
        /// 松开左键后，把编号标签处理为自由状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void MouseLeftButtonUpEvent(object sender, MouseButtonEventArgs e)
        {
            ZALVALIX.ClassLibrary.NodeNumberShow nodeNumber = sender as ZALVALIX.ClassLibrary.NodeNumberShow;
            Canvas canvas = nodeNumber.Parent as Canvas;

            ZALVALIX.BuildModeOperate.NodeOperate.GetNodeByNumberShow(nodeNumber);

            // Only a release that ends an active drag changes anything; a click with no drag
            // leaves the offsets untouched.
            if (GetDragging())
            {
                SetDragging(false);
                //固定编号标签位置
                double x;
                double y;
                // The cursor shift since the last move is added to the current offsets, so a
                // release without any move event in between still lands the label where the cursor
                // is.
                x = e.GetPosition(canvas).X - pointMouseDown.X + nodeNumber.DeltaX;
                y = e.GetPosition(canvas).Y - pointMouseDown.Y + nodeNumber.DeltaY;

                // Both axes are clamped against Height, which keeps each offset in [-1.5·Height,
                // 1.5·Height]: with Height 200, x = 420 becomes 300. If Height is NaN, every
                // comparison is false and no clamping happens.
                if (x < -nodeNumber.Height * 1.5)
                {
                    x = -nodeNumber.Height * 1.5;
                }
                if (x > nodeNumber.Height * 1.5)
                {
                    x = nodeNumber.Height * 1.5;
                }

                if (y > nodeNumber.Height * 1.5)
                {
                    y = nodeNumber.Height * 1.5;
                }
                if (y < -nodeNumber.Height * 1.5)
                {
                    y = -nodeNumber.Height * 1.5;
                }

                nodeNumber.DeltaX = x;
                nodeNumber.DeltaY = y;

                // This frees the capture taken on press, so other elements receive mouse input
                // again.
                nodeNumber.ReleaseMouseCapture();

            }
        }

        /// <summary>
        /// 拖动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void MouseMoveEvent(object sender, MouseEventArgs e)
        {
            ZALVALIX.ClassLibrary.NodeNumberShow nodeNumber = sender as ZALVALIX.ClassLibrary.NodeNumberShow;
            Canvas canvas = nodeNumber.Parent as Canvas;

            ZALVALIX.BuildModeOperate.NodeOperate.GetNodeByNumberShow(nodeNumber);

            if (GetDragging())
            {

                ///设置节点标志，转移节点偏移量
                
                double x;
                double y;
                // Example: stored point (100,100), cursor now (110,95) and offsets (-180,-180)
                // give x = -170 and y = -185, which are inside the ±300 clamp for a 200-high
                // label.
                x = e.GetPosition(canvas).X - pointMouseDown.X + nodeNumber.DeltaX;
                y = e.GetPosition(canvas).Y - pointMouseDown.Y + nodeNumber.DeltaY;
                if (x < -nodeNumber.Height * 1.5) 
                {
                    x = -nodeNumber.Height * 1.5;
                }
                if (x > nodeNumber.Height * 1.5)
                {
                    x = nodeNumber.Height * 1.5;
                }

                if(y > nodeNumber.Height * 1.5)
                {
                    y = nodeNumber.Height * 1.5;
                }
                if(y < -nodeNumber.Height * 1.5)
                {
                    y = -nodeNumber.Height * 1.5;
                }

                // Writing the offsets moves the label through the Left/Top bindings; no
                // coordinates are set directly.
                nodeNumber.DeltaX = x;
                nodeNumber.DeltaY = y;
                // Moving the reference point to the current cursor means the next move event adds
                // only its own increment.
                pointMouseDown = e.GetPosition(canvas);

            }

        }

        /// <summary>
        /// 按下编号标签时运行，设置了编号标签的拖动状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void MouseLeftButtonDownEvent(object sender, MouseButtonEventArgs e)
        {
            ZALVALIX.ClassLibrary.NodeNumberShow nodeNumber = sender as ZALVALIX.ClassLibrary.NodeNumberShow;
            Canvas canvas = nodeNumber.Parent as Canvas;
            // Labels whose IsCanMove is not true ignore presses, so the flag stays false and the
            // move and release handlers do nothing for them.
            if (nodeNumber.IsCanMove == true)
            {
                //设置节点的拖动状态下，记录光标与编号标签的之间距离（实际上就是编号标签的偏移量）
                //通过值转换器实时改变编号标签的位置
                SetDragging(true);
                pointMouseDown = e.GetPosition(canvas);
                // Capturing keeps move and release events reaching this label even if the cursor
                // leaves it during a fast drag.
                nodeNumber.CaptureMouse();
                nodeNumber.Cursor = Cursors.Hand;

            }
        }


        #region 因为绑定器需要输入一个转换器，所以要建立两个转换器类，进行实时的数值转换
        /// <summary>
        /// 转换器
        /// </summary>
        public class SumConverter : System.Windows.Data.IMultiValueConverter
        {
            /// <summary>
            /// 里面写转换算法
            /// </summary>
            /// <param name="value"></param>
            /// <param name="targetType"></param>
            /// <param name="parameter"></param>
            /// <param name="culture"></param>
            /// <returns></returns>
            object System.Windows.Data.IMultiValueConverter.Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                return Algorithm(Convert.ToDouble(value[0]), Convert.ToDouble(value[1]));
            }

            object[] System.Windows.Data.IMultiValueConverter.ConvertBack(object value, Type[] targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                // These multi-bindings only push values from the sources into Left and Top, so a
                // reverse conversion is not supported.
                throw new NotSupportedException();
            }

            private double Algorithm(double value0, double value1)
            {
                // Dividing by 1 leaves value1 unchanged, so the result is the plain sum, for
                // example 120 + (-180) = -60.
                return value0 + value1 / 1;
            }
        }
        public class SumValuesConverter : System.Windows.Data.IMultiValueConverter
        {
            /// <summary>
            /// 里面写转换算法
            /// </summary>
            /// <param name="value"></param>
            /// <param name="targetType"></param>
            /// <param name="parameter"></param>
            /// <param name="culture"></param>
            /// <returns></returns>
            object System.Windows.Data.IMultiValueConverter.Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                // Same plain sum as SumConverter: Height 80 plus DeltaY -180 gives Top -100.
                return Convert.ToDouble(value[0]) + Convert.ToDouble(value[1]) / 1;
            }

            object[] System.Windows.Data.IMultiValueConverter.ConvertBack(object value, Type[] targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }
        #endregion
    }
}
