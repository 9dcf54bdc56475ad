/*
 * Places house elements on the canvas of the selected tab, ties them to the network nodes before
 * and after them with live WPF bindings, and also numbers, finds, removes, saves and reloads them.
 * Placing a house takes two steps that share static state. TryPlaceHouse attaches a new house to a
 * qualifying fore node and keeps it in PendingHouse. TryConnectBackNode then binds a qualifying
 * back node to that house, updates both nodes' link counters and gives the house a number label,
 * while RemovePendingHouse drops an unfinished house. The takeover style string picks the fixed
 * offsets, transform origin and skew angle. LoadHouses rebuilds houses from a DataSet through
 * DrawHouse, which repeats the same style rules.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZALVALIX.ClassLibrary;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using ZALVALIX.BuildModeOperate;
using ZALVALIX;
using System.Data;
using ZALVALIX.DataSetOperate;
using App.Canvases;
using HouseNumberLayout;

namespace HeatingLayout
{
    /// <summary>
    /// Every member is static. PendingHouse is a single shared reference, so a new TryPlaceHouse
    /// call replaces whatever house an earlier call left pending.
    /// </summary>
    class HouseLayout
    {
        /// <summary>
        /// Drawing extent of a house in canvas units, set to 800 by the static constructor. Its
        /// only use is as the divisor that turns HouseOffset into a relative RenderTransformOrigin
        /// coordinate.
        /// </summary>
        private static double HouseSize;
        /// <summary>
        /// Set to 100. With HouseSize 800 it gives the origin fractions 100/800 = 0.125 and (800 -
        /// 100)/800 = 0.875, which the style branches use.
        /// </summary>
        private static double HouseOffset;
        /// <summary>
        /// Set to a fresh House on every TryPlaceHouse call, including calls that fail.
        /// TryConnectBackNode and RemovePendingHouse act on whatever it holds, so a successful
        /// TryPlaceHouse must come before them.
        /// </summary>
        public static House PendingHouse;

        /// <summary>
        /// Returns true and adds the house to the canvas only when the node under the point
        /// qualifies. Otherwise it returns false and adds nothing. takeOverStyle is compared
        /// against eight string-table entries, and any value matching none of the first seven falls
        /// into the last branch.
        /// </summary>
        public static bool TryPlaceHouse(object senderObj, Point sendpoint, string takeOverStyle)
        {
            bool ret = false;

            TabControl senderTabControl = senderObj as TabControl;
            Canvas iCanvas = new Canvas();

            iCanvas = CanvasTabHelper.GetSelectedTabInnerCanvas(senderTabControl);
             //得到当前Tabcontorl当前Tabtirm下的画布;

            Point nowPoint = new Point();
            /** 是否贴近格子*/
            if (MainWindow.isStickToGrid)
            {
                // Snapping rounds each coordinate to the nearest multiple of PreviewSize. With
                // PreviewSize 20, X 47 gives Math.Round(2.35) = 2, so 40. X 50 gives
                // Math.Round(2.5) = 2 under .NET's default round-half-to-even, also 40.
                nowPoint.X = Math.Round(sendpoint.X / CanvasTabHelper.PreviewSize) * CanvasTabHelper.PreviewSize;
                nowPoint.Y = Math.Round(sendpoint.Y / CanvasTabHelper.PreviewSize) * CanvasTabHelper.PreviewSize;
            }
            else
            {
                nowPoint.X = sendpoint.X;
                nowPoint.Y = sendpoint.Y;
            }    //处理后的坐标
            //给出基本形状
            PendingHouse = new House();//处理后的建筑物对象
            // The style is stored before the branches below read it back. TryConnectBackNode reads
            // it again later to pick the back node's offset axis and sign.
            PendingHouse.TakeOverStyle = takeOverStyle;
            //1.通过的节点必须出度=0，且入度等于1；2，出节点必须出度等于1；3，必须与前端节点相邻
            Node foreNode = new Node();//查找到的点
            // Work continues only when IsInsertNodeAccuratePosition returns false for the point.
            // The existing node containing the point is then fetched and tested.
            if (!NodeOperate.IsInsertNodeAccuratePosition(senderTabControl, nowPoint))
            {
                Node tmpnode = NodeOperate.FindNodeContainingPoint(senderTabControl, nowPoint);
                // The fore node must have exactly one incoming link and no outgoing link, and
                // neither house counter may equal 1. For example, EnterNumber 1, ExitNumber 0,
                // ExitHouseNumber 0, EnterHouseNumber 0 qualifies, while ExitNumber 1 fails.
                if (tmpnode.EnterNumber == 1 && tmpnode.ExitNumber == 0 && tmpnode.ExitHouseNumber != 1 && tmpnode.EnterHouseNumber != 1) { foreNode = tmpnode; ret = true; }
                else { ret = false; }

                if (ret == true)
                {
                    // The pipe whose back node is the fore node supplies the skew angle. The
                    // binding stays live, so the house re-skews whenever that pipe's bound
                    // property changes.
                    Pipe thePipe = PipeOperate.GetPipeByHisBackNodeNumber(iCanvas, foreNode.NodeNumber);

                    //新建绘制角度的绑定
                    Binding angleBd = new Binding();
                    angleBd.Source = thePipe;
                    angleBd.Path = new PropertyPath(StringResources.StringTable.x6auxyJ34o(6916));

                    //给新建物体设置未改变角度时的角度
                    TransformGroup myTransformGroup = new TransformGroup();
                    // The group applies a scale held at 1 on both axes and then a skew. The size
                    // never changes, and only the shear follows the pipe angle around
                    // RenderTransformOrigin.
                    ScaleTransform myScaleTransform = new ScaleTransform();
                    myTransformGroup.Children.Add(myScaleTransform);
                    SkewTransform mySkewTransform = new SkewTransform();
                    myTransformGroup.Children.Add(mySkewTransform);
                    PendingHouse.RenderTransform = myTransformGroup;

                    //给新建物体的位置绑定属性
                    Binding myLeftBinding = new Binding();
                    // Canvas.Left and Canvas.Top of the house are bound to fore-node properties
                    // named by string-table entries, so moving the node moves the house. The
                    // branches below add fixed offsets through converters.
                    myLeftBinding.Source = foreNode;
                    myLeftBinding.Path = new PropertyPath(StringResources.StringTable.x6auxyJ34o(6844));

                    Binding myTopBinding = new Binding();
                    myTopBinding.Source = foreNode;
                    myTopBinding.Path = new PropertyPath(StringResources.StringTable.x6auxyJ34o(6816));

                    // In the first style, Left is the node value + 100 and Top is the node value
                    // unchanged. The origin is (0, 0.125) and AngleY is the pipe angle. A node
                    // Left of 300 puts the house's Left at 400.
                    if (PendingHouse.TakeOverStyle == StringResources.StringTable.x6auxyJ34o(7866))
                    {
                        //绑定绘制坐标
                        myLeftBinding.Converter = new PlusHundredConverter();
                        //位置绘制到折算后的中心点
                        PendingHouse.RenderTransformOrigin = new Point(0f, HouseOffset / HouseSize);
                        //绑定角度绘制
                        myScaleTransform.ScaleX = 1f;
                        myScaleTransform.ScaleY = 1f;
                        mySkewTransform.AngleX = 0;
                        BindingOperations.SetBinding(mySkewTransform, SkewTransform.AngleYProperty, angleBd);
                    }
                    else if (PendingHouse.TakeOverStyle == StringResources.StringTable.x6auxyJ34o(7882))
                    {
                        // In the second style, Left is +100 and Top is −600, with origin (0,
                        // 0.875). Node values (300, 1000) place the house at (400, 400), and
                        // AngleY again tracks the pipe angle directly.
                        myLeftBinding.Converter = new PlusHundredConverter();
                        myTopBinding.Converter = new MinusSixHundredConverter();
                        PendingHouse.RenderTransformOrigin = new Point(0f, (HouseSize - HouseOffset) / HouseSize);
                        myScaleTransform.ScaleX = 1f;
                        myScaleTransform.ScaleY = 1f;
                        mySkewTransform.AngleX = 0;
                        BindingOperations.SetBinding(mySkewTransform, SkewTransform.AngleYProperty, angleBd);
                    }
                    else if (PendingHouse.TakeOverStyle == StringResources.StringTable.x6auxyJ34o(7898))
                    {
                        // In the third style, Left is −700 and Top is unchanged, with origin (1,
                        // 0.125). A node Left of 1000 gives 300. The right edge of the house is
                        // the skew pivot.
                        myLeftBinding.Converter = new MinusSevenHundredConverter();
                        PendingHouse.RenderTransformOrigin = new Point(1f, HouseOffset / HouseSize);
                        myScaleTransform.ScaleX = 1f;
                        myScaleTransform.ScaleY = 1f;
                        mySkewTransform.AngleX = 0;
                        BindingOperations.SetBinding(mySkewTransform, SkewTransform.AngleYProperty, angleBd);
                    }
                    else if (PendingHouse.TakeOverStyle == StringResources.StringTable.x6auxyJ34o(7914))
                    {
                        // In the fourth style, Left is −700 and Top is −600, with origin (1,
                        // 0.875). Node values (1000, 1000) place the house at (300, 400).
                        myLeftBinding.Converter = new MinusSevenHundredConverter();
                        myTopBinding.Converter = new MinusSixHundredConverter();
                        PendingHouse.RenderTransformOrigin = new Point(1f, (HouseSize - HouseOffset) / HouseSize);
                        myScaleTransform.ScaleX = 1f;
                        myScaleTransform.ScaleY = 1f;
                        mySkewTransform.AngleX = 0;
                        BindingOperations.SetBinding(mySkewTransform, SkewTransform.AngleYProperty, angleBd);
                    }
                    else if (PendingHouse.TakeOverStyle == StringResources.StringTable.x6auxyJ34o(7930))
                    {
                        // In the fifth style, Left is unchanged and Top is +100, with origin
                        // (0.125, 0). The skew moves to AngleX through NinetyMinusConverter, so a
                        // pipe angle of 30 gives 60.
                        myTopBinding.Converter = new PlusHundredConverter();
                        PendingHouse.RenderTransformOrigin = new Point(HouseOffset / HouseSize, 0f);
                        myScaleTransform.ScaleX = 1f;
                        myScaleTransform.ScaleY = 1f;
                        angleBd.Converter = new NinetyMinusConverter();
                        BindingOperations.SetBinding(mySkewTransform, SkewTransform.AngleXProperty, angleBd);
                        mySkewTransform.AngleY = 0;
                    }
                    else if (PendingHouse.TakeOverStyle == StringResources.StringTable.x6auxyJ34o(7946))
                    {
                        // In the sixth style, Left is −600 and Top is +100, with origin (0.875,
                        // 0). AngleX is 90 minus the pipe angle, so 0 gives 90.
                        myLeftBinding.Converter = new MinusSixHundredConverter();
                        myTopBinding.Converter = new PlusHundredConverter();
                        PendingHouse.RenderTransformOrigin = new Point((HouseSize - HouseOffset) / HouseSize, 0f);
                        myScaleTransform.ScaleX = 1f;
                        myScaleTransform.ScaleY = 1f;
                        angleBd.Converter = new NinetyMinusConverter();
                        BindingOperations.SetBinding(mySkewTransform, SkewTransform.AngleXProperty, angleBd);
                        mySkewTransform.AngleY = 0;
                    }
                    else if (PendingHouse.TakeOverStyle == StringResources.StringTable.x6auxyJ34o(7962))
                    {
                        // In the seventh style, Top is −700 and Left is unchanged, with origin
                        // (0.125, 1). AngleX is −(pipe angle + 90), so a pipe angle of 30 gives
                        // −120.
                        myTopBinding.Converter = new MinusSevenHundredConverter();
                        PendingHouse.RenderTransformOrigin = new Point(HouseOffset / HouseSize, 1f);
                        myScaleTransform.ScaleX = 1f;
                        myScaleTransform.ScaleY = 1f;
                        angleBd.Converter = new NegatePlusNinetyConverter();
                        BindingOperations.SetBinding(mySkewTransform, SkewTransform.AngleXProperty, angleBd);
                        mySkewTransform.AngleY = 0;
                    }
                    else
                    {
                        // Every style string not matched above lands here: Left −600, Top −700,
                        // origin (0.875, 1) and AngleX −(angle + 90). A misspelt style therefore
                        // still draws, using this layout.
                        myLeftBinding.Converter = new MinusSixHundredConverter();
                        myTopBinding.Converter = new MinusSevenHundredConverter();
                        PendingHouse.RenderTransformOrigin = new Point((HouseSize - HouseOffset) / HouseSize, 1f);
                        myScaleTransform.ScaleX = 1f;
                        myScaleTransform.ScaleY = 1f;
                        angleBd.Converter = new NegatePlusNinetyConverter();
                        BindingOperations.SetBinding(mySkewTransform, SkewTransform.AngleXProperty, angleBd);
                        mySkewTransform.AngleY = 0;
                    }


                    // The bindings are attached only after their converters are set. WPF refuses
                    // changes to a Binding once it is in use, so this order must be kept.
                    PendingHouse.SetBinding(Canvas.LeftProperty, myLeftBinding);
                    PendingHouse.SetBinding(Canvas.TopProperty, myTopBinding);

                    //绑定前后节点号
                    PendingHouse.ForeNodeNumber = foreNode.NodeNumber;
                    // Both number forms are stored. FindForeNode, FindHouseByForeNode and
                    // RemoveHouse match on the string form only.
                    PendingHouse.IntForeNodeNumber = foreNode.IntNodeNumber;

                    // handledEventsToo is true, so the settings dialog opens even when an element
                    // inside the house has already marked the mouse-down as handled.
                    PendingHouse.AddHandler(UIElement.MouseLeftButtonDownEvent, (MouseButtonEventHandler)(OnHouseMouseLeftButtonDown), true);


                    // The house joins the canvas only on success. TryConnectBackNode finds the
                    // fore node through this house's Parent, so this add must happen before that
                    // call.
                    iCanvas.Children.Add(PendingHouse);
                }
            }
            return ret;
        }

        /// <summary>
        /// Shows the settings dialog for the clicked house modally. ShowDialog blocks the UI thread
        /// until the dialog closes.
        /// </summary>
        private static void OnHouseMouseLeftButtonDown(System.Object b, System.Windows.Input.MouseButtonEventArgs e)
        {
            ZALVALIX.ClassLibrary.House senderHouse = b as ZALVALIX.ClassLibrary.House;

            ZALVALIX.views.SetHouseWindow dialog = new ZALVALIX.views.SetHouseWindow(senderHouse);
            dialog.ShowDialog();
        }

        /// <summary>
        /// Accepts the node under the point as the pending house's back node, binds its position to
        /// the fore node and records the link. The point is not snapped to the grid here. When no
        /// node qualifies it returns false and changes nothing.
        /// </summary>
        public static bool TryConnectBackNode(object senderObj, Point sendpoint, string takeOverStyle)
        {
            bool ret = false;
            TabControl senderTabControl = senderObj as TabControl;
            Canvas iCanvas = CanvasTabHelper.GetSelectedTabInnerCanvas(senderTabControl);
            //得到当前Tabcontorl当前Tabtirm下的画布;

            Point nowPoint = new Point();

            nowPoint.X = sendpoint.X;
            nowPoint.Y = sendpoint.Y;
            //处理后的坐标
            //给出基本形状
            Node backNode = new Node();//处理后的节点对象 
            //1.通过的节点必须出度=0，且入度等于1；2，出节点必须出度等于1；3，必须与前端节点相邻

            if (!NodeOperate.IsInsertNodeAccuratePosition(senderTabControl, nowPoint))
            {
                Node tmpNode = NodeOperate.FindNodeContainingPoint(senderTabControl, nowPoint);
                // The back node must have no incoming link and at most one outgoing link. For
                // example, ExitNumber 1 with EnterNumber 0 qualifies, but EnterNumber 1 fails.
                if (tmpNode.ExitNumber <= 1 && tmpNode.EnterNumber == 0) { backNode = tmpNode; ret = true; }
                else { ret = false; }

                if (ret == true)
                {
                    // The back node's button switches from green to gray and ColorIndex becomes 2.
                    // RemoveHouse swaps the two visibilities back.
                    backNode.ColorBtn.GrayBtn.Visibility = Visibility.Visible;
                    backNode.ColorBtn.GreenBtn.Visibility = Visibility.Hidden;
                    backNode.ColorIndex = 2;
                    //确定前节点
                    Node foreNode = FindForeNode(PendingHouse);
                    //给新节点的位置绑定属性
                    Binding myLeftBinding = new Binding();
                    // The fore node is found again from PendingHouse.ForeNodeNumber on the house's
                    // parent canvas. This works only while the pending house is still on that
                    // canvas.
                    myLeftBinding.Source = foreNode;
                    myLeftBinding.Path = new PropertyPath(StringResources.StringTable.x6auxyJ34o(6844));

                    Binding myTopBinding = new Binding();
                    myTopBinding.Source = foreNode;
                    myTopBinding.Path = new PropertyPath(StringResources.StringTable.x6auxyJ34o(6816));

                    // The back node sits 600 units from the fore node along one axis. The first
                    // and third styles use Top +600, the second and fourth Top −600, the fifth and
                    // seventh Left +600, and any other style Left −600. A fore node at (300, 1000)
                    // with the second style gives (300, 400).
                    if (PendingHouse.TakeOverStyle == StringResources.StringTable.x6auxyJ34o(7866) || PendingHouse.TakeOverStyle == StringResources.StringTable.x6auxyJ34o(7898)) { myTopBinding.Converter = new PlusSixHundredConverter(); }
                    else if (PendingHouse.TakeOverStyle == StringResources.StringTable.x6auxyJ34o(7882) || PendingHouse.TakeOverStyle == StringResources.StringTable.x6auxyJ34o(7914)) { myTopBinding.Converter = new MinusSixHundredConverter(); }
                    else if (PendingHouse.TakeOverStyle == StringResources.StringTable.x6auxyJ34o(7930) || PendingHouse.TakeOverStyle == StringResources.StringTable.x6auxyJ34o(7962)) { myLeftBinding.Converter = new PlusSixHundredConverter(); }
                    else { myLeftBinding.Converter = new MinusSixHundredConverter(); }
                    // Any earlier position of the back node is replaced by these live bindings, so
                    // it now moves whenever the fore node moves.
                    backNode.SetBinding(Canvas.LeftProperty, myLeftBinding);
                    backNode.SetBinding(Canvas.TopProperty, myTopBinding);
                    //绑定前后节点属性
                    PendingHouse.BackNodeNumber = backNode.NodeNumber;
                    PendingHouse.IntBackNodeNumber = backNode.IntNodeNumber;

                    // The fore node gains one outgoing link and one house exit, and the back node
                    // one incoming link and one house entry. RemoveHouse reverses these four
                    // counters. The fore node's ExitNumber is now at least 1, so it fails
                    // TryPlaceHouse's ExitNumber == 0 test.
                    foreNode.ExitNumber = foreNode.ExitNumber + 1;
                    foreNode.ExitHouseNumber = foreNode.ExitHouseNumber + 1;

                    backNode.EnterNumber = backNode.EnterNumber + 1;
                    backNode.EnterHouseNumber = backNode.EnterHouseNumber + 1;


                    // The number is chosen across all tabs by GenerateHouseNumber. The label
                    // attached next must show that same text, because FindHouseNumberLabel pairs
                    // label and house by equal text.
                    PendingHouse.HouseNumber = GenerateHouseNumber(senderTabControl);
                    PendingHouse.IsHitTestVisible = true;

                    HouseNumberCanvasHelper.AttachHouseNumber(senderTabControl, PendingHouse);
                }
            }
            return ret;
        }

        /// <summary>
        /// Runs before any static member is used, fixing HouseSize at 800 and HouseOffset at 100.
        /// The origin fractions are therefore 0.125 and 0.875.
        /// </summary>
        static HouseLayout() { HouseSize = 800d; HouseOffset = 100d; }

        /// <summary>
        /// One-way converters that add fixed offsets to a bound value. Convert unboxes the value as
        /// a double, so the bound source property must hold a double. ConvertBack throws because
        /// these bindings only flow from node or pipe to the target.
        /// </summary>
        public class PlusHundredConverter : IValueConverter
        {
            object IValueConverter.Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                // A node value of 300 becomes 400. This interface is implemented explicitly, which
                // still works because WPF calls it through IValueConverter.
                return ((double)value + 100);
            }

            object IValueConverter.ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }
        /// <summary>
        /// Subtracts 600, so 1000 becomes 400. It serves both house positions and back-node
        /// positions.
        /// </summary>
        public class MinusSixHundredConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                return ((double)value - 600);
            }

            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }
        /// <summary>
        /// Subtracts 700, so 1000 becomes 300. It is used only for house positions.
        /// </summary>
        public class MinusSevenHundredConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                return ((double)value - 700);
            }

            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }
        /// <summary>
        /// Adds 600, so 300 becomes 900. It is used only for the back-node offsets.
        /// </summary>
        public class PlusSixHundredConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                return ((double)value + 600);
            }

            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }
        /// <summary>
        /// Subtracts 100, so 300 becomes 200.
        /// </summary>
        public class MinusHundredConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                return ((double)value - 100);
            }

            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }
        /// <summary>
        /// Turns the pipe angle into its complement for AngleX: 30 becomes 60 and 90 becomes 0.
        /// </summary>
        private class NinetyMinusConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                return (90 - (double)value);
            }

            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }
        /// <summary>
        /// Adds 90 and negates the sum: 30 becomes −120 and −90 becomes 0.
        /// </summary>
        private class NegatePlusNinetyConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                return (((double)value + 90) * -1);
            }

            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }


        #region 对象传递

        /// <summary>
        /// Takes PendingHouse off the selected tab's canvas. Node counters are left alone, since
        /// only TryConnectBackNode raises them.
        /// </summary>
        internal static void RemovePendingHouse(object senderObj)
        {
            TabControl senderTabControl = senderObj as TabControl;
            Canvas iCanvas = CanvasTabHelper.GetSelectedTabInnerCanvas(senderTabControl);

            iCanvas.Children.Remove(PendingHouse);
        }
        /// <summary>
        /// 返回所有建筑物编号
        /// </summary>
        /// <param name="senderTabControl"></param>
        /// <returns></returns>
        internal static List<string> GetHouseNumbers(TabControl senderTabControl)
        {
            // Gathers numbers from every tab, not only the selected one. The path is tab Canvas,
            // then ContentControl children, then Viewbox content, then inner Canvas, then House
            // elements. Exact type checks skip derived types, duplicates are kept, and a null
            // TabControl gives an empty list.
            List<string> returnStrs = new List<string>();
            if (senderTabControl != null)
            {
                foreach (var tabitem in senderTabControl.Items)
                {
                    if (tabitem.GetType() == typeof(System.Windows.Controls.TabItem))
                    {
                        TabItem thetabItem = tabitem as TabItem;
                        if (thetabItem.Content != null && thetabItem.Content.GetType() == typeof(Canvas))
                        {
                            Canvas thecanvas = thetabItem.Content as Canvas;
                            if (thecanvas.Children != null)
                            {
                                foreach (var item in thecanvas.Children)
                                {
                                    if (item.GetType() == typeof(System.Windows.Controls.ContentControl))
                                    {
                                        ContentControl contentcontrol = item as ContentControl;
                                        if (contentcontrol.Content != null)
                                        {
                                            Viewbox viewbox = contentcontrol.Content as Viewbox;
                                            if (viewbox.Child != null && viewbox.Child.GetType() == typeof(Canvas))
                                            {

                                                Canvas canvas = viewbox.Child as Canvas;

                                                foreach (var thing in canvas.Children)
                                                {
                                                    if (thing.GetType() == typeof(ZALVALIX.ClassLibrary.House))
                                                    {
                                                        House thehouse = new House();
                                                        thehouse = thing as House;
                                                        if (thehouse != null)
                                                        {
                                                            returnStrs.Add(thehouse.HouseNumber);
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                    }

                                }
                            }
                        }
                    }
                }


            }
            return returnStrs;
        }
        /// <summary>
        /// Returns the default string-table name when no house exists on any tab. Otherwise it
        /// returns the first prefix-plus-index name not yet used.
        /// </summary>
        private static string GenerateHouseNumber(TabControl senderTabControl)
        {
            //生成数字代表的名称
            string returnstr = StringResources.StringTable.x6auxyJ34o(7978);
            //1-先得到当前tabcontrol里面已经被添加的houses名字
            List<string> existedstrs = GetHouseNumbers(senderTabControl);

            //2-判断几个从0开始
            if (existedstrs.Count > 0)
            {
                // It tries Count + 1 distinct names against Count existing ones, so one is always
                // free and the loop always breaks on an unused name. Existing prefix0, prefix1,
                // prefix3 gives prefix2, and prefix0 to prefix2 gives prefix3.
                for (int i = 0; i <= existedstrs.Count; i++)
                {
                    returnstr = StringResources.StringTable.x6auxyJ34o(7986) + i.ToString();
                    if (existedstrs.Contains(returnstr) == false) { break; }

                }

            }
            return returnstr;
        }
        /// <summary>
        /// 从showNumber对象得到相应建筑物体
        /// </summary>
        /// <param name="senderHouseNumberShow"></param>
        /// <returns></returns>
        internal static House FindHouseByNumberLabel(HouseNumberShow senderHouseNumberShow)
        {
            // Scans the label's parent canvas for a House whose HouseNumber equals the label text.
            // There is no break, so with duplicate numbers the last match wins. With no match, a
            // new House that is on no canvas comes back instead of null.
            House backHouse = new House();
            //1-通过对象父容器里面的对象找到那个相匹配成的对象；
            Canvas thecanvas = senderHouseNumberShow.Parent as Canvas;
            #region
            foreach (var item in thecanvas.Children)
            {
                if (item.GetType() == typeof(House))
                {
                    House tmpHouse = item as House;
                    if (senderHouseNumberShow.textBlock.Text == tmpHouse.HouseNumber)
                    {
                        backHouse = tmpHouse;
                    }
                }
            }

            #endregion
            return backHouse;
        }
        /// <summary>
        /// 得到showHouseNumber
        /// </summary>
        /// <param name="senderHouse"></param>
        /// <returns></returns>
        internal static HouseNumberShow FindHouseNumberLabel(ZALVALIX.ClassLibrary.House senderHouse)
        {
            // Matches by equal text on the house's parent canvas, and the last match wins. With no
            // match, a new label on no canvas is returned, which RemoveHouse then passes to
            // Children.Remove.
            HouseNumberShow backHouseNumberShow = new HouseNumberShow();

            Canvas thecanvas = senderHouse.Parent as Canvas;
            #region
            foreach (var item in thecanvas.Children)
            {
                if (item.GetType() == typeof(HouseNumberShow))
                {
                    HouseNumberShow tmpHouseShow = item as HouseNumberShow;
                    if (tmpHouseShow.textBlock.Text == senderHouse.HouseNumber)
                    {
                        backHouseNumberShow = tmpHouseShow;
                    }
                }
            }

            #endregion
            return backHouseNumberShow;
        }
        /// <summary>
        /// 把所有的建筑物设置为可点击
        /// </summary>
        /// <param name="senderObj"></param>
        internal static void EnableHouseHitTest(TabControl senderObj)
        {
            // Only exact House instances on the selected tab's canvas are changed, and all of them
            // become clickable again.
            Canvas thecanvas = CanvasTabHelper.GetSelectedTabInnerCanvas(senderObj);

            foreach (var item in thecanvas.Children)
            {
                if (item.GetType() == typeof(ZALVALIX.ClassLibrary.House))
                {
                    ZALVALIX.ClassLibrary.House theHouse = item as ZALVALIX.ClassLibrary.House;

                    theHouse.IsHitTestVisible = true;
                }
            }
        }
        /// <summary>
        /// 把所有的建筑物设置为不可点击
        /// </summary>
        /// <param name="senderObj"></param>
        internal static void DisableHouseHitTest(TabControl senderObj)
        {
            // With IsHitTestVisible false, the houses and their content stop receiving mouse
            // input, and hit testing passes to elements beneath them.
            Canvas thecanvas = CanvasTabHelper.GetSelectedTabInnerCanvas(senderObj);

            foreach (var item in thecanvas.Children)
            {
                if (item.GetType() == typeof(ZALVALIX.ClassLibrary.House))
                {
                    ZALVALIX.ClassLibrary.House theHouse = item as ZALVALIX.ClassLibrary.House;

                    theHouse.IsHitTestVisible = false;
                }
            }
        }
        /// <summary>
        /// 找当前建筑物的前节点
        /// </summary>
        /// <param name="senderHouse"></param>
        /// <returns></returns>
        private static Node FindForeNode(House senderHouse)
        {
            // Returns the first Node on the house's parent canvas whose NodeNumber equals the
            // house's ForeNodeNumber. With no match, it returns a new Node that is on no canvas.
            // The house must have a Canvas parent.
            Node ret = new Node();
            Canvas thecanvas = senderHouse.Parent as Canvas;
            #region
            foreach (var item in thecanvas.Children)
            {
                if (item.GetType() == typeof(Node))
                {
                    Node tmpNode = item as Node;
                    if (tmpNode.NodeNumber == senderHouse.ForeNodeNumber) { ret = tmpNode; break; }

                }
            }
            #endregion
            return ret;

        }

        /// <summary>
        /// 找当前建筑物的后节点
        /// </summary>
        /// <param name="senderHouse"></param>
        /// <returns></returns>
        private static Node FindBackNode(House senderHouse)
        {
            // Same search by BackNodeNumber. It can only find a real node after TryConnectBackNode
            // or DrawHouse has recorded the back node's number.
            Node ret = new Node();
            Canvas thecanvas = senderHouse.Parent as Canvas;
            #region
            foreach (var item in thecanvas.Children)
            {
                if (item.GetType() == typeof(Node))
                {
                    Node tmpNode = item as Node;
                    if (tmpNode.NodeNumber == senderHouse.BackNodeNumber) { ret = tmpNode; break; }

                }
            }
            #endregion
            return ret;

        }
        /// <summary>
        /// 根据前节点号得到建筑物
        /// </summary>
        /// <param name="senderTabControl"></param>
        /// <param name="foreNodeNumber"></param>
        /// <returns></returns>
        public static House FindHouseByForeNode(TabControl senderTabControl, string foreNodeNumber)
        {
            // Returns the first House on the selected canvas with that fore-node number. With no
            // match, it returns a new House on no canvas, so callers cannot test for null to
            // detect absence.
            House ret = new House();
            Canvas senderCanvas = CanvasTabHelper.GetSelectedTabInnerCanvas(senderTabControl);

            #region
            foreach (var item in senderCanvas.Children)
            {
                if (item.GetType() == typeof(ZALVALIX.ClassLibrary.House))
                {
                    ZALVALIX.ClassLibrary.House tmpHouse = item as ZALVALIX.ClassLibrary.House;
                    if (tmpHouse.ForeNodeNumber == foreNodeNumber) { ret = tmpHouse; break; }

                }
            }
            #endregion
            return ret;

        }
        /// <summary>
        /// 根据后节点号得到建筑物
        /// </summary>
        /// <param name="senderTabControl"></param>
        /// <param name="backNodeNumber"></param>
        /// <returns></returns>
        public static House FindHouseByBackNode(TabControl senderTabControl, string backNodeNumber)
        {
            // Same search on BackNodeNumber, with the same fallback of a new, unattached House.
            House ret = new House();
            Canvas senderCanvas = CanvasTabHelper.GetSelectedTabInnerCanvas(senderTabControl);

            #region
            foreach (var item in senderCanvas.Children)
            {
                if (item.GetType() == typeof(ZALVALIX.ClassLibrary.House))
                {
                    ZALVALIX.ClassLibrary.House tmpHouse = item as ZALVALIX.ClassLibrary.House;
                    if (tmpHouse.BackNodeNumber == backNodeNumber) { ret = tmpHouse; break; }

                }
            }
            #endregion
            return ret;

        }
        /// <summary>
        /// 判断当前节点是否是后节点或前节点
        /// </summary>
        /// <param name="senderNode"></param>
        /// <returns></returns>
        public static bool IsNodeConnected(TabControl senderTabControl, Node senderNode)
        {
            // Returns true when the node is the fore or back node of any house on the selected
            // canvas, and false when that canvas is null. Each house costs two more scans of the
            // canvas.
            bool ret = false;
            Canvas senderCanvas = CanvasTabHelper.GetSelectedTabInnerCanvas(senderTabControl);

            if (senderCanvas != null)
            {
                foreach (var item in senderCanvas.Children)
                {
                    if (item.GetType() == typeof(ZALVALIX.ClassLibrary.House))
                    {
                        House tmpHouse = item as House;
                        Node tmpNode = new Node();
                        tmpNode = FindForeNode(tmpHouse);
                        if (senderNode == tmpNode) { ret = true; break; }

                        Node tmpNode1 = new Node();
                        tmpNode1 = FindBackNode(tmpHouse);
                        if (senderNode == tmpNode1) { ret = true; break; }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// 删除获得焦点的建筑物
        /// </summary>
        /// <param name="sendObj"></param>
        public static void RemoveFocusedHouse(object sendObj)
        {
            // Removes at most one house: the first whose ShowBtn reports IsFocused. The break also
            // ends the foreach right after RemoveHouse changes the collection being enumerated.
            TabControl senderTabControl = sendObj as TabControl;
            Canvas senderCanvas = CanvasTabHelper.GetSelectedTabInnerCanvas(senderTabControl);

            foreach (var item in senderCanvas.Children)
            {
                if (item.GetType() == typeof(ZALVALIX.ClassLibrary.House))
                {
                    House tmpHouse = item as House;
                    if (tmpHouse.ShowBtn.IsFocused)
                    {
                        RemoveHouse(tmpHouse);
                        break;
                    }
                }
            }



        }

        /// <summary>
        /// 删除建筑物
        /// </summary>
        /// <param name="senderHouse"></param>
        public static void RemoveHouse(House senderHouse)
        {
            // Reverses TryConnectBackNode. The fore node loses a link and a house exit, the back
            // node loses a link and a house entry, and its button returns to green. Then the label
            // and the house leave the canvas. Both nodes are found by number on the house's own
            // canvas, so the house must still be attached.
            Canvas senderCanvas = senderHouse.Parent as Canvas;
            string foreNodeNumber = senderHouse.ForeNodeNumber;
            Node foreNode = new Node();
            foreNode = NodeOperate.FindNode(senderCanvas, foreNodeNumber);
            foreNode.ExitHouseNumber = foreNode.ExitHouseNumber - 1;
            foreNode.ExitNumber = foreNode.ExitNumber - 1;
            string backNodeNumber = senderHouse.BackNodeNumber;
            Node backNode = new Node();
            backNode = NodeOperate.FindNode(senderCanvas, backNodeNumber);
            backNode.EnterHouseNumber = backNode.EnterHouseNumber - 1;
            backNode.EnterNumber = backNode.EnterNumber - 1;

            backNode.ColorBtn.GrayBtn.Visibility = Visibility.Hidden;
            backNode.ColorBtn.GreenBtn.Visibility = Visibility.Visible;
            HouseNumberShow houseNumberShow = FindHouseNumberLabel(senderHouse);
            senderCanvas.Children.Remove(houseNumberShow);
            senderCanvas.Children.Remove(senderHouse);
        }

        public static int CountHouses(TabControl senderTabControl)
        {
            // Counts exact House instances on the selected canvas, and returns 0 for a canvas with
            // none.
            int ret = 0;
            Canvas iCanvas = CanvasTabHelper.GetSelectedTabInnerCanvas(senderTabControl);

            foreach (var item in iCanvas.Children)
            {
                if (item.GetType() == typeof(ZALVALIX.ClassLibrary.House))
                {
                    ret = ret + 1;
                }
            }

            return ret;
        }
        #region 两次操作之中的数据库文件交接

        /// <summary>
        /// Makes one FillHouseTable call per House on the selected canvas, passing the label found
        /// by matching text.
        /// </summary>
        public static void SaveHouses(TabControl senderTabControl, DataSet resultDataSet)
        {
            Canvas iCanvas = CanvasTabHelper.GetSelectedTabInnerCanvas(senderTabControl);

            foreach (var item in iCanvas.Children)
            {
                if (item.GetType() == typeof(ZALVALIX.ClassLibrary.House))
                {
                    House tmpHouse = item as House;
                    HouseNumberShow showHouseNumber = FindHouseNumberLabel(tmpHouse);

                    ForSaveDataSetOperate.FillHouseTable(resultDataSet, tmpHouse, showHouseNumber);

                }
            }
        }
        /// <summary>
        /// Reads the table named by a string-table entry and draws each row. The nodes and pipes
        /// the rows refer to must already be on the canvas, because the houses are bound to them by
        /// number.
        /// </summary>
        public static void LoadHouses(TabControl senderTabControl, DataSet resultDataSet)
        {
            Canvas iCanvas = CanvasTabHelper.GetSelectedTabInnerCanvas(senderTabControl);
            DataTable housesDataTable = resultDataSet.Tables[StringResources.StringTable.x6auxyJ34o(7992)];

            foreach (DataRow item in housesDataTable.Rows)
            {

                DrawHouseFromRow(iCanvas, item);
            }

        }
        /// <summary>
        /// 导入数据库之后，绘制每条数据
        /// </summary>
        /// <param name="senderCanvas"></param>
        /// <param name="item"></param>
        private static void DrawHouseFromRow(Canvas senderCanvas, DataRow item)
        {
            House newHouse = new House();
            newHouse.HouseNumber = Convert.ToString(item[StringResources.StringTable.x6auxyJ34o(8016)]);
            newHouse.StrAngle = Convert.ToString(item[StringResources.StringTable.x6auxyJ34o(8042)]);
            newHouse.TakeOverStyle = Convert.ToString(item[StringResources.StringTable.x6auxyJ34o(8062)]);

            newHouse.ForeNodeNumber = Convert.ToString(item[StringResources.StringTable.x6auxyJ34o(8092)]);
            newHouse.IntForeNodeNumber = Convert.ToInt32(item[StringResources.StringTable.x6auxyJ34o(8124)]);
            newHouse.BackNodeNumber = Convert.ToString(item[StringResources.StringTable.x6auxyJ34o(8162)]);
            newHouse.IntBackNodeNumber = Convert.ToInt32(item[StringResources.StringTable.x6auxyJ34o(8194)]);

            newHouse.HeatingLoad = Convert.ToDouble(item[StringResources.StringTable.x6auxyJ34o(8232)]);
            newHouse.PressureDrop = Convert.ToDouble(item[StringResources.StringTable.x6auxyJ34o(8258)]);
            newHouse.PipeStyle = Convert.ToString(item[StringResources.StringTable.x6auxyJ34o(8286)]);
            newHouse.PipeStyleIndex = Convert.ToInt32(item[StringResources.StringTable.x6auxyJ34o(8308)]);
            newHouse.PipeSize = Convert.ToString(item[StringResources.StringTable.x6auxyJ34o(1124)]);
            newHouse.PipeSizeIndex = Convert.ToInt32(item[StringResources.StringTable.x6auxyJ34o(8340)]);

            // Both nodes are looked up on the same canvas before drawing. The number label is then
            // rebuilt from the same row.
            Node theForeNode = NodeOperate.FindNode(senderCanvas, newHouse.ForeNodeNumber);
            Node theBackNode = NodeOperate.FindNode(senderCanvas, newHouse.BackNodeNumber);
            DrawHouse(senderCanvas, theForeNode, theBackNode, newHouse);

            HouseNumberCanvasHelper.CreateHouseNumberFromRow(senderCanvas, item, newHouse);


        }
        /// <summary>
        /// 绘制建筑物并绑定后节点位置
        /// </summary>
        /// <param name="senderCanvas"></param>
        /// <param name="foreNode"></param>
        /// <param name="backNode"></param>
        /// <param name="theHouse"></param>
        private static void DrawHouse(Canvas senderCanvas, Node foreNode, Node backNode, ZALVALIX.ClassLibrary.House theHouse)
        {
            #region 绘制与管道同方向的建筑物
            // Repeats TryPlaceHouse's eight style branches, so changing one copy without the other
            // makes loaded houses sit or skew differently from freshly placed ones. The fore
            // node's incoming pipe again supplies the angle.
            Pipe thePipe = PipeOperate.GetPipeByHisBackNodeNumber(senderCanvas, foreNode.NodeNumber);

            //新建绘制角度的绑定
            Binding angleBd = new Binding();
            angleBd.Source = thePipe;
            angleBd.Path = new PropertyPath(StringResources.StringTable.x6auxyJ34o(6916));

            //给新建物体设置未改变角度时的角度
            TransformGroup myTransformGroup = new TransformGroup();
            ScaleTransform myScaleTransform = new ScaleTransform();
            myTransformGroup.Children.Add(myScaleTransform);
            SkewTransform mySkewTransform = new SkewTransform();
            myTransformGroup.Children.Add(mySkewTransform);
            theHouse.RenderTransform = myTransformGroup;

            //给新建物体的位置绑定属性
            Binding myLeftBinding = new Binding();
            myLeftBinding.Source = foreNode;
            myLeftBinding.Path = new PropertyPath(StringResources.StringTable.x6auxyJ34o(6844));

            Binding myTopBinding = new Binding();
            myTopBinding.Source = foreNode;
            myTopBinding.Path = new PropertyPath(StringResources.StringTable.x6auxyJ34o(6816));

            // These are the same values as in TryPlaceHouse. For example, the first style gives
            // Left + 100 and origin (0, 0.125), and the fifth gives AngleX = 90 − angle.
            if (theHouse.TakeOverStyle == StringResources.StringTable.x6auxyJ34o(7866))
            {
                //绑定绘制坐标
                myLeftBinding.Converter = new PlusHundredConverter();
                //位置绘制到折算后的中心点
                theHouse.RenderTransformOrigin = new Point(0f, HouseOffset / HouseSize);
                //绑定角度绘制
                myScaleTransform.ScaleX = 1f;
                myScaleTransform.ScaleY = 1f;
                mySkewTransform.AngleX = 0;
                BindingOperations.SetBinding(mySkewTransform, SkewTransform.AngleYProperty, angleBd);
            }
            else if (theHouse.TakeOverStyle == StringResources.StringTable.x6auxyJ34o(7882))
            {
                myLeftBinding.Converter = new PlusHundredConverter();
                myTopBinding.Converter = new MinusSixHundredConverter();
                theHouse.RenderTransformOrigin = new Point(0f, (HouseSize - HouseOffset) / HouseSize);
                myScaleTransform.ScaleX = 1f;
                myScaleTransform.ScaleY = 1f;
                mySkewTransform.AngleX = 0;
                BindingOperations.SetBinding(mySkewTransform, SkewTransform.AngleYProperty, angleBd);
            }
            else if (theHouse.TakeOverStyle == StringResources.StringTable.x6auxyJ34o(7898))
            {
                myLeftBinding.Converter = new MinusSevenHundredConverter();
                theHouse.RenderTransformOrigin = new Point(1f, HouseOffset / HouseSize);
                myScaleTransform.ScaleX = 1f;
                myScaleTransform.ScaleY = 1f;
                mySkewTransform.AngleX = 0;
                BindingOperations.SetBinding(mySkewTransform, SkewTransform.AngleYProperty, angleBd);
            }
            else if (theHouse.TakeOverStyle == StringResources.StringTable.x6auxyJ34o(7914))
            {
                myLeftBinding.Converter = new MinusSevenHundredConverter();
                myTopBinding.Converter = new MinusSixHundredConverter();
                theHouse.RenderTransformOrigin = new Point(1f, (HouseSize - HouseOffset) / HouseSize);
                myScaleTransform.ScaleX = 1f;
                myScaleTransform.ScaleY = 1f;
                mySkewTransform.AngleX = 0;
                BindingOperations.SetBinding(mySkewTransform, SkewTransform.AngleYProperty, angleBd);
            }
            else if (theHouse.TakeOverStyle == StringResources.StringTable.x6auxyJ34o(7930))
            {
                myTopBinding.Converter = new PlusHundredConverter();
                theHouse.RenderTransformOrigin = new Point(HouseOffset / HouseSize, 0f);
                myScaleTransform.ScaleX = 1f;
                myScaleTransform.ScaleY = 1f;
                angleBd.Converter = new NinetyMinusConverter();
                BindingOperations.SetBinding(mySkewTransform, SkewTransform.AngleXProperty, angleBd);
                mySkewTransform.AngleY = 0;
            }
            else if (theHouse.TakeOverStyle == StringResources.StringTable.x6auxyJ34o(7946))
            {
                myLeftBinding.Converter = new MinusSixHundredConverter();
                myTopBinding.Converter = new PlusHundredConverter();
                theHouse.RenderTransformOrigin = new Point((HouseSize - HouseOffset) / HouseSize, 0f);
                myScaleTransform.ScaleX = 1f;
                myScaleTransform.ScaleY = 1f;
                angleBd.Converter = new NinetyMinusConverter();
                BindingOperations.SetBinding(mySkewTransform, SkewTransform.AngleXProperty, angleBd);
                mySkewTransform.AngleY = 0;
            }
            else if (theHouse.TakeOverStyle == StringResources.StringTable.x6auxyJ34o(7962))
            {
                myTopBinding.Converter = new MinusSevenHundredConverter();
                theHouse.RenderTransformOrigin = new Point(HouseOffset / HouseSize, 1f);
                myScaleTransform.ScaleX = 1f;
                myScaleTransform.ScaleY = 1f;
                angleBd.Converter = new NegatePlusNinetyConverter();
                BindingOperations.SetBinding(mySkewTransform, SkewTransform.AngleXProperty, angleBd);
                mySkewTransform.AngleY = 0;
            }
            else
            {
                myLeftBinding.Converter = new MinusSixHundredConverter();
                myTopBinding.Converter = new MinusSevenHundredConverter();
                theHouse.RenderTransformOrigin = new Point((HouseSize - HouseOffset) / HouseSize, 1f);
                myScaleTransform.ScaleX = 1f;
                myScaleTransform.ScaleY = 1f;
                angleBd.Converter = new NegatePlusNinetyConverter();
                BindingOperations.SetBinding(mySkewTransform, SkewTransform.AngleXProperty, angleBd);
                mySkewTransform.AngleY = 0;
            }


            // The converters are set above before these bindings take effect, because WPF rejects
            // changes to a Binding once it is in use.
            theHouse.SetBinding(Canvas.LeftProperty, myLeftBinding);
            theHouse.SetBinding(Canvas.TopProperty, myTopBinding);

            theHouse.AddHandler(UIElement.MouseLeftButtonDownEvent, (MouseButtonEventHandler)(OnHouseMouseLeftButtonDown), true);
            // The click handler is added first, so a reloaded house opens the settings dialog just
            // like one placed by hand.
            senderCanvas.Children.Add(theHouse);

            #endregion

            #region 绑定后节点位置
            // Rebinds the back node with the same 600-unit offsets as TryConnectBackNode, so it
            // follows the fore node again. The link counters and button colours are not changed
            // here.
            Binding showLeftBinding = new Binding();
            showLeftBinding.Source = foreNode;
            showLeftBinding.Path = new PropertyPath(StringResources.StringTable.x6auxyJ34o(6844));

            Binding showTopBinding = new Binding();
            showTopBinding.Source = foreNode;
            showTopBinding.Path = new PropertyPath(StringResources.StringTable.x6auxyJ34o(6816));
            // For example, with the first or third style and a fore node Top of 1000, the back
            // node's Top becomes 1600 while its Left equals the fore node's.
            if (theHouse.TakeOverStyle == StringResources.StringTable.x6auxyJ34o(7866) || theHouse.TakeOverStyle == StringResources.StringTable.x6auxyJ34o(7898))
            {
                showTopBinding.Converter = new PlusSixHundredConverter();

            }
            else if (theHouse.TakeOverStyle == StringResources.StringTable.x6auxyJ34o(7882) || theHouse.TakeOverStyle == StringResources.StringTable.x6auxyJ34o(7914))
            {
                showTopBinding.Converter = new MinusSixHundredConverter();

            }
            else if (theHouse.TakeOverStyle == StringResources.StringTable.x6auxyJ34o(7930) || theHouse.TakeOverStyle == StringResources.StringTable.x6auxyJ34o(7962))
            {
                showLeftBinding.Converter = new PlusSixHundredConverter();

            }
            else
            {
                showLeftBinding.Converter = new MinusSixHundredConverter();
            }
            // These bindings replace any position the back node had when it was loaded, so the
            // back node's own stored coordinates no longer apply.
            backNode.SetBinding(Canvas.LeftProperty, showLeftBinding);
            backNode.SetBinding(Canvas.TopProperty, showTopBinding);
            #endregion
        }
        #endregion
        #endregion
    }
}
