/*
 * Puts a house-number label on a canvas next to a house and keeps it tied to that house through
 * data bindings. Each label's Canvas.Left and Canvas.Top are multi-bindings that add the house's
 * own Canvas.Left and Canvas.Top to the label's DeltaX and DeltaY offsets. Moving the house
 * carries the label with it, and dragging the label changes only its offset. Labels are created
 * with default offsets by AttachHouseNumber, or with offsets read from a data row by
 * CreateHouseNumberFromRow. Dragging needs EnableHouseNumberMoving to have marked the labels
 * movable first. The mouse down, move and up handlers share the static startPosition and
 * IsDragging, so only one drag can be tracked at a time across all labels.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using ZALVALIX.ClassLibrary;
using App.Canvases;
using HeatingLayout;
using Binding = System.Windows.Data.Binding;
using Button = System.Windows.Controls.Button;
using Cursors = System.Windows.Input.Cursors;
using Panel = System.Windows.Controls.Panel;
using Point = System.Windows.Point;

namespace HouseNumberLayout
{
    internal class HouseNumberCanvasHelper
    {
        /// <summary>
        /// Adds two bound values, a house coordinate and a label offset. For example, a house Left
        /// of 100 and a DeltaX of 200 give a label Left of 300. Both values must be boxed doubles,
        /// or the cast throws.
        /// </summary>
        public class PositionSumConverter : System.Windows.Data.IMultiValueConverter
        {
            #region IMultiValueConverter 成员

            object System.Windows.Data.IMultiValueConverter.Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                return (double)values[0] + (double)values[1];
            }

            object[] System.Windows.Data.IMultiValueConverter.ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
            {
                // The conversion works one way only, so these multi-bindings must not be made
                // two-way.
                throw new NotSupportedException();
            }
            #endregion
        }

        /// <summary>
        /// houseNumber show default position
        /// </summary>
        private static readonly double initDeltaX = 200;
        /// <summary>
        /// With these defaults the label starts 200 to the right of the house's top-left corner and
        /// 250 above it, since a negative Y is upward on a Canvas.
        /// </summary>
        private static readonly double initDeltaY = -250;
        /// <summary>
        /// houseNumber show move limited area
        /// </summary>
        private static readonly double minDeltaX = 0;
        /// <summary>
        /// Dragging keeps the offsets within X 0 to 800 and Y -250 to 1000. The lowest allowed Y
        /// equals the default Y, so a new label starts at the top edge of its range.
        /// </summary>
        private static readonly double minDeltaY = -250;
        private static readonly double maxDeltaX = 800;
        private static readonly double maxDeltaY = 1000;
        /// <summary>
        /// record old position
        /// </summary>
        private static Point startPosition;

        /// <summary>
        /// This flag is static and shared by every label, while HouseNumberShow.IsCanMove is set
        /// per label and only decides whether a drag may start.
        /// </summary>
        public static bool IsDragging
        {
            get
            {
                return isCanMove;
            }
            set
            {
                isCanMove = value;
            }
        }

        private static bool isCanMove = false;

        /// <summary>
        /// insert a houseNumberShow label to view
        /// </summary>
        /// <param name="sender">tab control holding the canvas</param>
        /// <param name="house">house whose number is shown</param>
        public static void AttachHouseNumber(object sender, House house)
        {
            TabControl tabItem = sender as TabControl;
            // The label goes onto the inner canvas of whichever tab is currently selected.
            Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabItem);
            HouseNumberShow houseNumberShow = new HouseNumberShow();
            houseNumberShow.DeltaX = initDeltaX;
            houseNumberShow.DeltaY = initDeltaY;
            //設定label座標
            Binding leftBinding = new Binding();
            leftBinding.Source = house;
            // The parentheses make this path read the attached Canvas.Left property of the house.
            leftBinding.Path = new PropertyPath("(Canvas.Left)");
            Binding deltaLeftBinding = new Binding();
            deltaLeftBinding.Source = houseNumberShow;
            deltaLeftBinding.Path = new PropertyPath("DeltaX");
            //多重繁定
            MultiBinding mb = new MultiBinding();
            mb.Bindings.Add(leftBinding);
            mb.Bindings.Add(deltaLeftBinding);
            mb.Converter = new PositionSumConverter();
            // The label's Left now follows the house's Left plus DeltaX.
            houseNumberShow.SetBinding(Canvas.LeftProperty, mb);

            Binding topBinding = new Binding();
            topBinding.Source = house;
            topBinding.Path = new PropertyPath("(Canvas.Top)");
            Binding deltaTopBinding = new Binding();
            deltaTopBinding.Source = houseNumberShow;
            deltaTopBinding.Path = new PropertyPath("DeltaY");
            //多重繁定
            MultiBinding mb2 = new MultiBinding();
            mb2.Bindings.Add(topBinding);
            mb2.Bindings.Add(deltaTopBinding);
            mb2.Converter = new PositionSumConverter();
            houseNumberShow.SetBinding(Canvas.TopProperty, mb2);

            // Z-index 7 draws the label above any sibling with a lower z-index.
            Panel.SetZIndex(houseNumberShow, 7);
            houseNumberShow.textBlock.Text = house.HouseNumber;
            // Once labelled, the house no longer takes mouse hits.
            house.IsHitTestVisible = false;
            canvas.Children.Add(houseNumberShow);
            // Release click mode is the fixed-label state; EnableHouseNumberMoving switches it to
            // Press.
            houseNumberShow.nodeNumberShowBtn.ClickMode = ClickMode.Release;
            //显示房屋号
            houseNumberShow.textBlock.Text = house.HouseNumber;

            // Passing true makes these handlers run even when the inner button has already marked
            // the mouse event handled.
            houseNumberShow.AddHandler(Button.MouseLeftButtonDownEvent, new MouseButtonEventHandler((s, e) => button_MouseLeftButtonDown(s, e)), true);
            houseNumberShow.AddHandler(Button.MouseMoveEvent, new MouseEventHandler((s, e) => button_MouseMove(s, e)), true);
            houseNumberShow.AddHandler(Button.MouseLeftButtonUpEvent, new MouseButtonEventHandler((s, e) => button_MouseLeftButtonUp(s, e)), true);
        }

        /// <summary>
        /// Ends a drag. It applies any movement left over since the last MouseMove, clamps the
        /// result, and releases the mouse capture taken on mouse down.
        /// </summary>
        private static void button_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            HouseNumberShow btn = sender as HouseNumberShow;
            Canvas canvas = btn.Parent as Canvas;
            HouseLayout.FindHouseByNumberLabel(btn);
            if (IsDragging)
            {
                IsDragging = false;
                double deltaX;
                double deltaY;
                // The new offset is the pointer's movement since startPosition added to the
                // current offset. For example, start (100,100), pointer (130,90), DeltaX 200 and
                // DeltaY -250 give 230 and -260, and the Y is then clamped to -250.
                deltaX = (e.GetPosition(canvas).X - startPosition.X) + btn.DeltaX;
                deltaY = (e.GetPosition(canvas).Y - startPosition.Y) + btn.DeltaY;
                if (deltaX < minDeltaX)
                {
                    deltaX = minDeltaX;
                }
                if (deltaX > maxDeltaX)
                {
                    deltaX = maxDeltaX;
                }
                if (deltaY > maxDeltaY)
                {
                    deltaY = maxDeltaY;
                }
                if (deltaY < minDeltaY)
                {
                    deltaY = minDeltaY;
                }
                btn.DeltaX = deltaX;
                btn.DeltaY = deltaY;
                btn.ReleaseMouseCapture();
            }
        }

        /// <summary>
        /// Moves the label while a drag is active. Each event adds only the movement since the
        /// previous event, so the offset is clamped step by step.
        /// </summary>
        private static void button_MouseMove(object sender, MouseEventArgs e)
        {
            HouseNumberShow btn = sender as HouseNumberShow;
            Canvas canvas = btn.Parent as Canvas;
            HouseLayout.FindHouseByNumberLabel(btn);
            if (IsDragging)
            {
                double deltaX;
                double deltaY;
                // If the label is held at a limit, pointer movement past that limit is dropped.
                // Moving back starts moving the label again at once.
                deltaX = (e.GetPosition(canvas).X - startPosition.X) + btn.DeltaX;
                deltaY = (e.GetPosition(canvas).Y - startPosition.Y) + btn.DeltaY;
                if (deltaX < minDeltaX)
                {
                    deltaX = minDeltaX;
                }
                if (deltaX > maxDeltaX)
                {
                    deltaX = maxDeltaX;
                }
                if (deltaY > maxDeltaY)
                {
                    deltaY = maxDeltaY;
                }
                if (deltaY < minDeltaY)
                {
                    deltaY = minDeltaY;
                }
                btn.DeltaX = deltaX;
                btn.DeltaY = deltaY;
                // Resetting the reference point keeps each step incremental. Without it, the same
                // movement would be added again on every event.
                startPosition = e.GetPosition(canvas);

            }
        }
        /// <summary>
        /// left button down
        /// start label move
        /// </summary>
        /// <param name="sender">button that be clicked</param>
        /// <param name="e">event args</param>
        private static void button_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Starts a drag only for a label whose IsCanMove is set.
            HouseNumberShow btn = sender as HouseNumberShow;
            Canvas canvas = btn.Parent as Canvas;
            if (btn.IsCanMove)
            {
                IsDragging = true;
                //record old btn position
                startPosition = e.GetPosition(canvas);
                // Capturing the mouse keeps move and up events coming to this label even when the
                // pointer leaves it.
                btn.CaptureMouse();


                btn.Cursor = Cursors.Hand;
            }


        }

        /// <summary>
        /// make labels can be draged,show number can be draged
        /// </summary>
        /// <param name="tabItem">will change tabItem</param>
        internal static void EnableHouseNumberMoving(TabControl tabItem)
        {
            // Only labels on the selected tab's canvas are changed.
            Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabItem);
            foreach (var node in canvas.Children)
            {
                // The check is an exact type match, so a subclass of HouseNumberShow would be
                // skipped.
                if (node.GetType() == typeof(HouseNumberShow))
                {
                    HouseNumberShow nodeNumberShow = node as HouseNumberShow;
                    nodeNumberShow.IsCanMove = true;
                    nodeNumberShow.nodeNumberShowBtn.ClickMode = ClickMode.Press;
                    // Labels take mouse hits again, so the drag handlers can receive input.
                    nodeNumberShow.IsHitTestVisible = true;
                }
            }
        }

        /// <summary>
        /// make houseNumber cannot be drag
        /// </summary>
        /// <param name="tabItem">will change tabItem</param>
        internal static void DisableHouseNumberMoving(TabControl tabItem)
        {
            // Reverses EnableHouseNumberMoving for the selected tab's labels, and turns hit
            // testing off so they get no mouse input.
            Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabItem);
            foreach (var node in canvas.Children)
            {
                if (node.GetType() == typeof(HouseNumberShow))
                {
                    HouseNumberShow nodeNumberShow = node as HouseNumberShow;
                    nodeNumberShow.nodeNumberShowBtn.ClickMode = ClickMode.Release;
                    nodeNumberShow.IsCanMove = false;
                    nodeNumberShow.IsHitTestVisible = false;
                }
            }
        }


        public static void CreateHouseNumberFromRow(Canvas canvas, DataRow row, House house)
        {
            HouseNumberShow houseNumberShow = new HouseNumberShow();
            // Saved offsets are used as they are, without being clamped to the drag range.
            houseNumberShow.DeltaX = Convert.ToDouble(row["deltaX"]);
            houseNumberShow.DeltaY = Convert.ToDouble(row["deltaY"]);
            houseNumberShow.textBlock.Text = house.HouseNumber;
            //設定label座標
            Binding leftBinding = new Binding();
            leftBinding.Source = house;
            leftBinding.Path = new PropertyPath("(Canvas.Left)");
            Binding deltaLeftBinding = new Binding();
            deltaLeftBinding.Source = houseNumberShow;
            deltaLeftBinding.Path = new PropertyPath("DeltaX");
            //多重繁定
            MultiBinding mb = new MultiBinding();
            mb.Bindings.Add(leftBinding);
            mb.Bindings.Add(deltaLeftBinding);
            mb.Converter = new PositionSumConverter();
            houseNumberShow.SetBinding(Canvas.LeftProperty, mb);

            Binding topBinding = new Binding();
            topBinding.Source = house;
            topBinding.Path = new PropertyPath("(Canvas.Top)");
            Binding deltaTopBinding = new Binding();
            deltaTopBinding.Source = houseNumberShow;
            deltaTopBinding.Path = new PropertyPath("DeltaY");
            //多重繁定
            MultiBinding mb2 = new MultiBinding();
            mb2.Bindings.Add(topBinding);
            mb2.Bindings.Add(deltaTopBinding);
            mb2.Converter = new PositionSumConverter();
            houseNumberShow.SetBinding(Canvas.TopProperty, mb2);
            house.IsHitTestVisible = false;
            canvas.Children.Add(houseNumberShow);
            Panel.SetZIndex(houseNumberShow, 7);
            houseNumberShow.nodeNumberShowBtn.ClickMode = ClickMode.Release;

            // These are the same handled-events-too handlers as in AttachHouseNumber, so restored
            // labels can be dragged once moving is enabled.
            houseNumberShow.AddHandler(Button.MouseLeftButtonDownEvent, new MouseButtonEventHandler((s, e) => button_MouseLeftButtonDown(s, e)), true);
            houseNumberShow.AddHandler(Button.MouseMoveEvent, new MouseEventHandler((s, e) => button_MouseMove(s, e)), true);
            houseNumberShow.AddHandler(Button.MouseLeftButtonUpEvent, new MouseButtonEventHandler((s, e) => button_MouseLeftButtonUp(s, e)), true);
        }
    }
}
