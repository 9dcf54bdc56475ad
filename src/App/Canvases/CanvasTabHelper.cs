/*
 * Builds and manages the drawing tabs in a WPF TabControl and handles their zoom. AddCanvasTab
 * creates a fixed tree for each tab: an outer Canvas as the TabItem content, a ContentControl
 * "view" on it, a Viewbox in that, and a large inner Canvas in the Viewbox, plus a Label on the
 * outer canvas. The getters walk that same tree from the selected tab, or from a tab matched by
 * header, and return fresh detached objects when a step is missing. Zooming never rescales the
 * inner canvas. It resizes and moves the ContentControl, and the Viewbox stretches the drawing to
 * fit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZALVALIX.ClassLibrary;
using App.Canvases;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Data;

namespace App.Canvases
{
    class CanvasTabHelper
    {
        /// <summary>
        /// Side length of both the outer and the inner canvas. ZoomFit uses it as the view size at
        /// scale 1, where one inner-canvas unit is one view pixel.
        /// </summary>
        public static readonly double CanvasSize = 3000000;
        /// <summary>
        /// Negative half of CanvasSize, used as the outer canvas's left and top margin. ZoomFit
        /// subtracts it again, adding 1,500,000, to undo that shift.
        /// </summary>
        public static readonly double CanvasOffset = -1500000;
        public static readonly double LargeExtent = 600000;
        public static readonly double PreviewSize = 300;
        public static readonly double DefaultScale = 3;
        /// <summary>
        /// Label z-order. It keeps the label above the view ContentControl, which stays at the
        /// default of 0.
        /// </summary>
        private static readonly int IconZindex = 100;
        private static readonly double LabelOffset = 0;
        /// <summary>
        /// Divisor for the mouse-wheel delta. A standard notch of 120 gives a zoom step of 0.12,
        /// and -120 gives -0.12.
        /// </summary>
        private static readonly double ZoneChange = 1000;
        /// <summary>
        /// Together with minwh, the width limits for wheel and toolbar zoom. They are checked
        /// before a step is applied, so one step can go past them, and only the next step in the
        /// same direction is refused.
        /// </summary>
        private static readonly double maxwh = 3000000;
        private static readonly double minwh = 20000;
        /// <summary>
        /// Upper bound on the scale that ZoomFit may choose.
        /// </summary>
        private static readonly double MaxZoomIn = 3;
        /// <summary>
        /// Gap in view pixels that ZoomFit leaves before the drawing's left and top edges.
        /// </summary>
        private static readonly double FitMargin = 60;

        #region 添加画布
        /// <summary>
        /// 新建一个TabItem并在其中创建画布、视图和标签
        /// </summary>
        /// <param name="tab">TabControl</param>
        /// <param name="graphName">图名</param>
        /// <param name="height">视图的宽高</param>
        /// <param name="top">视图的左边距</param>
        /// <param name="left">视图的上边距</param>
        internal static void AddCanvasTab(TabControl tab,string graphName,double height,double top,double left)
        {
            
            TabItem ti = new TabItem();
            ti.Header = graphName;
            ti.Background = new SolidColorBrush(Colors.LightGray);
            tab.Items.Add(ti);
            ti.Focus();

            // Canvas children are placed relative to the canvas's own top-left corner. The
            // negative margin pulls that corner 1,500,000 units up and left of the tab's content
            // area.
            Canvas cs = new Canvas();
            cs.Background = new SolidColorBrush(Colors.White);
            cs.Width = CanvasSize;
            cs.Height = CanvasSize;
            cs.Margin = new Thickness { Left = CanvasOffset, Top = CanvasOffset};
            ti.Content = cs;

            // The view is square, with both sides taken from `height`. The `top` argument becomes
            // its Canvas.Left and `left` becomes its Canvas.Top. The wheel handler is attached per
            // view, so each tab zooms on its own.
            ContentControl ccview = new ContentControl();
            ccview.Width = height;
            ccview.Height = height;
            Canvas.SetLeft(ccview, top);
            Canvas.SetTop(ccview, left);
            // TryFindResource returns null when the key is not found, and the view then keeps its
            // default style.
            ccview.Style = (Style)Application.Current.MainWindow.TryFindResource("ResizingDecorator");
            ccview.MouseWheel += new MouseWheelEventHandler(OnContentMouseWheel);

            cs.Children.Add(ccview);

            // The Viewbox scales the fixed-size inner canvas to whatever size the ContentControl
            // has. This is why every zoom path only changes the ContentControl's Width, Height and
            // Canvas position.
            Viewbox vb = new Viewbox();
            vb.HorizontalAlignment = HorizontalAlignment.Stretch;
            vb.VerticalAlignment = VerticalAlignment.Stretch;
            ccview.Content = vb;

            // The getters find this inner canvas by walking ContentControl, then Viewbox, then
            // Canvas, so this nesting must be kept if the layout changes.
            Canvas cs1 = new Canvas();
            cs1.Width = CanvasSize;
            cs1.Height = CanvasSize;
            cs1.IsHitTestVisible = true;
            cs1.Background = new SolidColorBrush(Colors.Black);
            vb.Child = cs1;

            // The label gets no content here. GetSelectedTabLabel later finds it as the first
            // Label on the outer canvas.
            Label lb = new Label();
            lb.Background = new SolidColorBrush(Colors.LightYellow);
            lb.Foreground = new SolidColorBrush(Colors.Blue);
            lb.BorderBrush = new SolidColorBrush(Colors.Black);
            cs.Children.Add(lb);
            Panel.SetZIndex(lb, IconZindex);
            Canvas.SetLeft(lb, LabelOffset);
            Canvas.SetTop(lb, LabelOffset);
        }
        #endregion

        #region 工业图元放大和缩小功能
        /// <summary>
        /// 滚轮放大缩小功能
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void OnContentMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // The handler is only attached to views in AddCanvasTab, but any other sender is
            // ignored rather than cast.
            ContentControl contentControl = sender as ContentControl;
            if (contentControl == null)
            {
                return;
            }
            //光标所以位置点坐标
            Point cursorPoint = e.GetPosition(contentControl);
            //缩小倍数
            double zoom = e.Delta / ZoneChange;
            ZoomWheel(contentControl, cursorPoint, zoom);
        }
        /// <summary>
        /// 滚轮放大方法
        /// </summary>
        /// <param name="contentControl"></param>
        /// <param name="point"></param>
        /// <param name="zoom"></param>
        private static void ZoomWheel(ContentControl contentControl, Point point, double zoom)
        {
            // The limits compare Width, the requested size, while the step below uses ActualWidth,
            // the laid-out size.
            if ((contentControl.Width > maxwh && zoom > 0) || (contentControl.Width < minwh && zoom < 0))
            {
                return;
            }

            // The size grows by a factor of 1 + zoom, so a point X units in from the left edge
            // moves to X·(1 + zoom). Shifting Left by X·zoom cancels that move. For example, width
            // 100,000, zoom 0.12 and cursor X 500 give width 112,000 and Left reduced by 60, which
            // keeps the point under the cursor.
            contentControl.Width += (contentControl.ActualWidth * zoom);
            contentControl.Height += (contentControl.ActualHeight * zoom);
            Canvas.SetLeft(contentControl, Canvas.GetLeft(contentControl) - (point.X * zoom));
            Canvas.SetTop(contentControl, Canvas.GetTop(contentControl) - (point.Y * zoom));
        }
        /// <summary>
        /// 工具栏放大
        /// </summary>
        /// <param name="tab">tab下的canvas</param>
        /// <param name="zoom">缩放比例</param>
        internal static void ZoomActiveTab(TabControl tab, double zoom)
        {
            // Both getters return new detached objects when the selected tab lacks the expected
            // tree. The canvas is therefore never null, and the Parent check on the ContentControl
            // is what detects a missing view.
            ContentControl contentControl = GetSelectedTabContentControl(tab);
            Canvas canvas = GetSelectedTabInnerCanvas(tab);
            if (canvas == null || contentControl.Parent == null)
            {
                return;
            }

            // The toolbar zoom has no cursor, so it zooms around the centre of the TabControl,
            // translated into the view's coordinates.
            Point p = new Point();
            p.X = tab.ActualWidth/2;
            p.Y=tab.ActualHeight/2;

            Point cursorPoint = new Point();
            cursorPoint = tab.TranslatePoint(p, contentControl);

            // These are the same limits and the same size-and-shift step as ZoomWheel, with `zoom`
            // as a fraction: 0.2 grows the view by 20 percent, and -0.2 shrinks it.
            if ((contentControl.Width > maxwh && zoom > 0) || (contentControl.Width < minwh && zoom < 0))
            {
                return;
            }

            contentControl.Width += (contentControl.ActualWidth * zoom);
            contentControl.Height += (contentControl.ActualHeight * zoom);
            Canvas.SetLeft(contentControl, Canvas.GetLeft(contentControl) - (cursorPoint.X * zoom));
            Canvas.SetTop(contentControl, Canvas.GetTop(contentControl) - (cursorPoint.Y * zoom));
        }
        #endregion

        #region 绘制画布背景和网格
        public static void ApplyDarkGridBackground(Canvas canvas, double viewboxWidth, double grid)
        {
                // One tile is a viewboxWidth-square rectangle with a black fill and a dark-gray
                // stroke `grid` units thick. It is tiled with an absolute viewport of the same
                // size, so for example 50 and 1 give 50-unit cells with 1-unit lines.
                DrawingBrush CanvasBrush = new DrawingBrush(new GeometryDrawing(new SolidColorBrush(Colors.Black), new Pen(new SolidColorBrush(Colors.DarkGray), grid), new RectangleGeometry(new Rect(0, 0, viewboxWidth, viewboxWidth))));
                CanvasBrush.Stretch = Stretch.None;
                CanvasBrush.TileMode = TileMode.Tile;
                CanvasBrush.Viewport = new Rect(0, 0, viewboxWidth, viewboxWidth);
                CanvasBrush.ViewportUnits = BrushMappingMode.Absolute;
                canvas.Background = CanvasBrush;

        }
        public static void ApplyLightGridBackground(Canvas canvas, double viewboxWidth, double grid)
        {
            // Same tiling as ApplyDarkGridBackground, but with a white fill.
            DrawingBrush CanvasBrush = new DrawingBrush(new GeometryDrawing(new SolidColorBrush(Colors.White), new Pen(new SolidColorBrush(Colors.DarkGray), grid), new RectangleGeometry(new Rect(0, 0, viewboxWidth, viewboxWidth))));
            CanvasBrush.Stretch = Stretch.None;
            CanvasBrush.TileMode = TileMode.Tile;
            CanvasBrush.Viewport = new Rect(0, 0, viewboxWidth, viewboxWidth);
            CanvasBrush.ViewportUnits = BrushMappingMode.Absolute;
            canvas.Background = CanvasBrush;

        }
        #endregion

        #region 获取Canvas
        /// <summary>
        /// 获取tab control 对应的TabItem
        /// </summary>
        /// <param name="tabControl"></param>
        /// <param name="graphName"></param>
        /// <returns></returns>
        public static TabItem FindTabByHeader(TabControl tabControl,string graphName)
        {
            // If no header matches, a new TabItem is returned. It is not in the control and its
            // Content is null, so callers' Content checks fail quietly instead of throwing.
            TabItem tab = new TabItem();
            foreach (var item in tabControl.Items)
            {
                // The exact type is compared, so items of classes derived from TabItem are
                // skipped. The header is matched by its ToString text, and the first match wins.
                if (item.GetType()==typeof(TabItem))
                {
                    TabItem tabTmp = item as TabItem;
                    if (tabTmp.Header.ToString()==graphName)
                    {
                        tab = tabTmp;
                        break;
                    }
                }
            }
            return tab;
        }
        /// <summary>
        /// 获取TabControl当前显示的TabItem
        /// </summary>
        /// <param name="tabControl"></param>
        /// <returns></returns>
        public static TabItem GetSelectedTab(TabControl tabControl)
        {
            // A null or empty control, or no selected item, yields a new detached TabItem whose
            // Content is null.
            TabItem tab = new TabItem();
            if (tabControl!=null&&tabControl.Items.Count>0)
            {
                foreach (var item in tabControl.Items)
                {
                    if (item.GetType() == typeof(TabItem))
                    {
                        TabItem tabTmp = item as TabItem;
                        if (tabTmp.IsSelected)
                        {
                            tab = tabTmp;
                            break;
                        }
                    }
                }
            }
            return tab;
        }
        
        /// <summary>
        /// 获取当前Canvas
        /// </summary>
        /// <param name="tabControl"></param>
        /// <returns></returns>
        internal static Canvas GetSelectedTabCanvas(TabControl tabControl)
        {
            TabItem ti = GetSelectedTab(tabControl);
            // Returns the selected tab's outer canvas, or an empty new Canvas when the content is
            // not exactly a Canvas.
            Canvas tabCanvas = new Canvas();
            if (ti.Content != null && ti.Content.GetType() == typeof(Canvas))
            {
                tabCanvas = ti.Content as Canvas;
            }
            return tabCanvas;
        }
        /// <summary>
        /// 获取当前ContentControl
        /// </summary>
        /// <param name="tabControl"></param>
        /// <returns></returns>
        internal static ContentControl GetSelectedTabContentControl(TabControl tabControl)
        {
            TabItem ti = GetSelectedTab(tabControl);
            Canvas tabCanvas = new Canvas();
            // The loop does not stop at the first match, so the last ContentControl among the
            // outer canvas's children is returned. If there is none, a new detached one is
            // returned, with null Parent and null Content.
            ContentControl contentControl = new ContentControl();
            if (ti.Content != null && ti.Content.GetType() == typeof(Canvas))
            {
                tabCanvas = ti.Content as Canvas;
                if (tabCanvas.Children!=null)
                {
                    foreach (var node in tabCanvas.Children)
                    {
                        if (node.GetType()==typeof(ContentControl))
                        {
                            contentControl = node as ContentControl;
                        }
                    }
                }
            }
            return contentControl;
        }
        /// <summary>
        /// 获取当前画布视图内部的Canvas
        /// </summary>
        /// <param name="tabControl"></param>
        /// <returns></returns>
        internal static Canvas GetSelectedTabInnerCanvas(TabControl tabControl)
        {
            ContentControl contentControl = GetSelectedTabContentControl(tabControl);
            // Follows the ContentControl, then Viewbox, then Canvas chain built in AddCanvasTab.
            // Any break in the chain yields an empty new Canvas with no children.
            Viewbox viewbox = new Viewbox();
            Canvas canvas = new Canvas();
            if (contentControl.Content!=null&&contentControl.Content.GetType()==typeof(Viewbox))
            {
                viewbox = contentControl.Content as Viewbox;
                if (viewbox.Child!=null&&viewbox.Child.GetType()==typeof(Canvas))
                {
                    canvas = viewbox.Child as Canvas;
                }
            }
            return canvas;
        }
        /// <summary>
        /// 获取当前画布上的标签
        /// </summary>
        /// <param name="tabControl"></param>
        /// <returns></returns>
        internal static Label GetSelectedTabLabel(TabControl tabControl)
        {
            Canvas canvas = GetSelectedTabCanvas(tabControl);
            // Returns the first Label on the outer canvas, or a new detached Label when there is
            // none.
            Label label = new Label();
            if (canvas.Children!=null)
            {
                foreach (var node in canvas.Children)
                {
                    if (node.GetType()==typeof(Label))
                    {
                        label = node as Label;
                        break;
                    }
                }
                return label;
            }
            return label;
        }
        #endregion

        #region 获取TabControl当前画布元素
        private static bool IsCanvasExist(TabControl tabControl,string header)
        {
            // Uses the same exact-type and header-text match as FindTabByHeader, but only reports
            // whether a match exists.
            bool isExist = false;
            foreach (var tab in tabControl.Items)
            {
                if (tab.GetType()==typeof(TabItem))
                {
                    TabItem tabItem = tab as TabItem;
                    if (tabItem.Header.ToString()==header)
                    {
                        isExist = true;
                        break;
                    }
                }
            }
            return isExist;
        }
        /// <summary>
        /// 使指定图名的TabItem获得焦点
        /// </summary>
        /// <param name="tab"></param>
        /// <param name="graphName"></param>
        internal static void FocusTabByHeader(TabControl tab, string graphName)
        {
            // Only the first tab whose header matches is focused. If there is no match, nothing
            // happens.
            foreach (var tabControlItem in tab.Items)
            {
                if (tabControlItem.GetType()==typeof(TabItem))
                {
                    TabItem tItem = tabControlItem as TabItem;
                    if (tItem.Header.ToString()==graphName)
                    {
                        tItem.Focus();
                        break;
                    }
                }
            }
        }
        internal static Pipe GetFocusedPipe(TabControl tab)
        {
            // Looks only at direct children of the selected tab's inner canvas. The first focused
            // Pipe has its PipeNumber shown in a message box before it is returned, and a new Pipe
            // is returned when none is focused.
            Pipe pipe = new Pipe();
            Canvas cs = GetSelectedTabInnerCanvas(tab);
            foreach (var item in cs.Children)
            {
                if (item.GetType()==typeof(Pipe))
                {
                    Pipe p=item as Pipe;
                    if (p.IsFocused)
                    {
                        pipe = p;
                        MessageBox.Show(p.PipeNumber);
                        break;
                    }
                }
            }
            return pipe;
        }

        internal static void SetPipesOperateMode(TabControl tab, ZALVALIX.MainWindow.OperateMode opMode)
        {
            // Every direct child of exact type Pipe on the selected tab's inner canvas gets the
            // same mode. Other tabs are not touched.
            Canvas cv = GetSelectedTabInnerCanvas(tab);
            foreach (var node in cv.Children)
            {
                if (node.GetType()==typeof(Pipe))
                {
                    Pipe p = node as Pipe;
                    p.OperateMode = opMode;
                }
            }


        }
        public static List<string> GetSimpleNodeNumbers(TabControl tab, string graphName)
        {
            List<string> effNodes = new List<string>();

            // Searches the tab named `graphName`, not the selected tab, and walks every
            // ContentControl on its outer canvas down to its inner canvas.
            TabItem tabItem = FindTabByHeader(tab, graphName);
            if (tabItem.Content!=null&&tabItem.Content.GetType()==typeof(Canvas))
            {
                Canvas cv = tabItem.Content as Canvas;
                if (cv.Children!=null)
                {
                    foreach (var node in cv.Children)
                    {
                        if (node.GetType() == typeof(ContentControl))
                        {
                            ContentControl cct = node as ContentControl;
                            if (cct.Content!=null)
                            {
                                Viewbox vb = new Viewbox();
                                vb = cct.Content as Viewbox;
                                if (vb.Child!=null&&vb.Child.GetType()==typeof(Canvas))
                                {
                                    Canvas canvas = vb.Child as Canvas;
                                    foreach (var ele in canvas.Children)
                                    {
                                        if (ele.GetType()==typeof(Node))
                                        {
                                            Node n = new Node();
                                            n = ele as Node;
                                            // A node is kept only when it has at most three enter
                                            // and exit connections in total and all six radiator,
                                            // header and house counts are zero. For example, enter
                                            // 2 and exit 1 with all zeros is kept, enter 2 and
                                            // exit 2 is dropped, and enter 1 with EnterHouseNumber
                                            // 1 is dropped.
                                            if (n.EnterNumber + n.ExitNumber <= 3 && n.EnterRadiatorNumber == 0 && n.ExitRadiatorNumber == 0 && n.EnterHeaderNumber == 0 && n.ExitHeaderNumber == 0 && n.EnterHouseNumber == 0 && n.ExitHouseNumber == 0)
                                            {
                                                effNodes.Add(n.NodeNumber);
                                            }
                                            
                                          
                                            
                                        }
                                        
                                    }
                                    
                                }
                                
                            }
                        }
                    }
                }
            }

            return effNodes;
        }
        /// <summary>
        /// 获取指定TabItem视图内部的Canvas
        /// </summary>
        /// <param name="tabItem"></param>
        /// <returns></returns>
        public static Canvas GetTabCanvas(TabItem tabItem)
        {
            // This is GetSelectedTabInnerCanvas for a given TabItem. When several ContentControls
            // match, the last one's inner canvas wins, and an empty new Canvas is returned when
            // none does.
            Canvas innerCanvas = new Canvas();
            if (tabItem.Content != null && tabItem.Content.GetType() == typeof(Canvas))
            {
                Canvas cv = tabItem.Content as Canvas;
                if (cv.Children != null)
                {
                    foreach (var node in cv.Children)
                    {
                        if (node.GetType() == typeof(ContentControl))
                        {
                            ContentControl cct = node as ContentControl;
                            if (cct.Content != null)
                            {
                                Viewbox vb = cct.Content as Viewbox;
                                if (vb.Child != null && vb.Child.GetType() == typeof(Canvas))
                                {
                                    innerCanvas = vb.Child as Canvas;
                                }
                            }
                        }
                    }
                }
            }
            return innerCanvas;
        }
        #endregion

        #region 自适应缩放与加载画布

        public static void ZoomFit(object sender)
        {
            try
            {
                TabControl tab = sender as TabControl;
                ContentControl cc = GetSelectedTabContentControl(tab);
                // 180 pixels of each TabControl dimension are held back, and the rest is the area
                // the drawing is fitted into.
                double temWi = 180;
                double widthCanvas = tab.ActualWidth - temWi;
                double heightCanvas = tab.ActualHeight - temWi;
                //得到节点力图的左上右下
                double left = ZALVALIX.BuildModeOperate.NodeOperate.GetNodeLeftPosition(tab);
                double right = ZALVALIX.BuildModeOperate.NodeOperate.GetNodeRightPosition(tab);
                double bottom = ZALVALIX.BuildModeOperate.NodeOperate.GetNodeBottomPosition(tab);
                double top = ZALVALIX.BuildModeOperate.NodeOperate.GetNodeTopPosition(tab);
                // An extent with left exactly 0 is taken as nothing to fit, and the view is left
                // unchanged.
                if (left!=0)
                {
                    double zoomValue;
                    // When only one span is zero, the other span alone sets the scale. Otherwise
                    // the smaller of the width and height ratios is used, so both spans fit.
                    if (right!=left||top!=bottom)
                    {
                        if (right==left)
                        {
                            zoomValue = heightCanvas / (top - bottom);
                        }
                        else if (top==bottom)
                        {
                            zoomValue = widthCanvas / (right - left);
                        }
                        else
                        {
                            double mybWidth1 = widthCanvas / (right - left);
                            double mybHeight = heightCanvas / (top - bottom);
                            zoomValue = Math.Min(mybWidth1, mybHeight);
                        }
            
                        // Capping the scale keeps a small drawing from being enlarged beyond three
                        // times.
                        if (zoomValue>MaxZoomIn)
                        {
                            zoomValue = MaxZoomIn;
                        }
                        // Example: a tab of 1180 by 780 gives an area of 1000 by 600. With left
                        // 100, right 600, bottom 100 and top 400, the ratios are 2 and 2, so the
                        // scale is 2. The view becomes 6,000,000 wide, with Left 1,500,000 - 200 +
                        // 60. Because 6,000,000 exceeds maxwh, wheel zoom-in is then refused until
                        // the view is zoomed out.
                        cc.Width = CanvasSize * zoomValue;
                        cc.Height = CanvasSize * zoomValue;
                        Canvas.SetLeft(cc, -CanvasOffset-left * zoomValue + FitMargin);
                        Canvas.SetTop(cc,-CanvasOffset- bottom * zoomValue + FitMargin);
                    }
                    else
                    {
                        // A single point, where both spans are zero, is shown at scale 1 and
                        // placed the same way.
                        zoomValue = 1;
                        cc.Width = CanvasSize * zoomValue;
                        cc.Height = CanvasSize * zoomValue;
                        Canvas.SetLeft(cc,-CanvasOffset - left * zoomValue + FitMargin);
                        Canvas.SetTop(cc, -CanvasOffset- bottom * zoomValue + FitMargin);
                    }
                    
                }
                
            }
            catch (System.Exception ex)
            {
                // Any exception in the fit, including a sender that is not a TabControl, is
                // reported in a message box rather than raised.
                System.Windows.MessageBox.Show(ex.Message);
            }

        }
        /// <summary>
        /// Reads the graph name (the project name) from the first "basForm" row and the view
        /// geometry from the first "GraphBasicAttribute" row, then opens the tab. A missing table,
        /// column or row is shown as a message.
        /// </summary>
        public static void AddLabel(TabControl tab, DataSet ds)
        {
            try
            {
                DataTable dt = ds.Tables["basForm"];
                DataRow dr=dt.Rows[0];
                string gName =Convert.ToString(dr["ProjectName"]);

                DataTable dtLabel = ds.Tables["GraphBasicAttribute"];
                DataRow drLabel = dtLabel.Rows[0];
                double l = Convert.ToDouble(drLabel["AttributeMargin_Left"]);
                double t = Convert.ToDouble(drLabel["AttributeMargin_Top"]);
                double h = Convert.ToDouble(drLabel["AttributeHeight"]);
                // `h` becomes the view's side length. `l` is passed in the position that
                // AddCanvasTab applies as Canvas.Left, and `t` in the one applied as Canvas.Top.
                CanvasTabHelper.AddCanvasTab(tab, gName, h, l, t);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
            
        }
        #endregion
    }
}
