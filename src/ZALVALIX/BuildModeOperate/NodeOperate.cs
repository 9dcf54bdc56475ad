/*
 * Static helpers that create, find, move, save, restore and delete Node controls on the canvases
 * of a WPF TabControl, along with the NodeNumberShow labels that are paired to nodes by
 * NodeNumber. Most methods work on the canvas that CanvasTabHelper.GetSelectedTabInnerCanvas
 * returns. GetNodeNumbers instead scans every tab, so a new number is distinct across all tabs.
 * Each node is a square of side initNodeWidthAndHeight, and its centre is Left/Top plus half that
 * side; placement checks, lookups and grid snapping all work on this centre. Dragging is handled
 * by three mouse handlers that share the static drag flag, the last pointer position and the
 * pre-drag Left/Top, so only one node can be dragged at a time. Removal first takes out the node's
 * house and pipes, then its label, then the node itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZALVALIX.ClassLibrary;
using App.Canvases;
using HeatingLayout;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media;
using System.Data;

namespace ZALVALIX.BuildModeOperate
{
    /// <summary>
    /// 节点操作类
    /// </summary>
    public class NodeOperate
    {
        #region 全局字段
        /// <summary>
        /// 节点画布初始长度和高度
        /// </summary>
        public static double initNodeWidthAndHeight = 200;

        /// <summary>
        /// 节点移动时鼠标在主画布中的上一次位置
        /// </summary>
        static Point StartPointPosition = new Point();
        #endregion 全局字段

        #region 节点移动相关的全局属性
        /// <summary>
        /// 鼠标左键按下时节点画布相应于主画布Left方向的距离偏移
        /// </summary>
        private static double deltaX;
        /// <summary>
        /// 鼠标左键按下时节点画布相应于主画布Left方向的距离偏移。
        /// </summary>
        public static double DeltaX
        {
            get { return deltaX; }
            set { deltaX = value; }
        }

        /// <summary>
        /// 鼠标左键按下时节点画布相应于主画布Top方向的距离偏移
        /// </summary>
        private static double deltaY;
        /// <summary>
        /// 鼠标左键按下时节点画布相应于主画布Top方向的距离偏移
        /// </summary>
        public static double DeltaY
        {
            get { return deltaY; }
            set { deltaY = value; }
        }

        /// <summary>
        /// 当前是否处于移动状态
        /// </summary>
        private static bool isDragMove;
        /// <summary>
        /// 获取或设置当前是否是移动状态
        /// </summary>
        public static bool IsDragMove
        {
            get { return isDragMove; }
            set { isDragMove = value; }
        }

        /// <summary>
        /// Written by NodeLeftDown on every left-button press, whether or not the node can move,
        /// and read by NodeLeftUp to put a rejected drop back where it started.
        /// </summary>
        private static double nodeInitCanvasLeft;
        /// <summary>
        /// 节点初始状态时在节点画布中的left属性
        /// </summary>
        public static double initCanvasLeft
        {
            get { return nodeInitCanvasLeft; }
            set { nodeInitCanvasLeft = value; }
        }

        /// <summary>
        /// Paired with nodeInitCanvasLeft: holds the Top captured at the last press, used to
        /// restore the node when a drop is rejected.
        /// </summary>
        private static double nodeInitCanvasTop;
        /// <summary>
        /// 节点初始状态时在节点画布中的Top属性
        /// </summary>
        public static double initCanvasTop
        {
            get { return nodeInitCanvasTop; }
            set { nodeInitCanvasTop = value; }
        }
        #endregion

        #region 节点增加与移动删除的全局方法
        /// <summary>
        /// 往主画布中增加一个节点
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="point">选点的坐标值</param>
        internal static bool AddNodeAtPoint(object sender, Point point)
        {
            // Stays false when the point is out of range or already taken, so the caller can tell
            // whether a node was actually placed.
            bool isInsertNode = false;
            TabControl tabControl = sender as TabControl;
            Canvas mainCanvas = new Canvas();
            #region 判断点击的位置是否合理
            // The bounds are inclusive and are measured in the inner canvas's own coordinates, so
            // any point from 0 to CanvasSize on both axes passes this check.
            if (point.X < 0 || point.X > CanvasTabHelper.CanvasSize || point.Y < 0 || point.Y > CanvasTabHelper.CanvasSize)
            {
                MessageBox.Show("选中位置超出范围，不能增加节点！");
            }
            else if (!IsInsertNodeAccuratePosition(tabControl, point))
            {
                MessageBox.Show("节点之间的位置至少相距10个单位，请重新选择位置！");
            }
            else
            {
                #region 增加一个节点
                // The node goes onto the selected tab's inner canvas, which is the same canvas
                // that IsInsertNodeAccuratePosition checked through GetPoints.
                mainCanvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
                Node newNode = new Node();
                // Offsetting by half the node size makes the clicked point the node's centre. For
                // example, a click at (500,300) gives Left 400 and Top 200, and every centre
                // calculation in this class adds 100 back.
                Canvas.SetLeft(newNode, point.X - initNodeWidthAndHeight / 2);
                Canvas.SetTop(newNode, point.Y - initNodeWidthAndHeight / 2);
                // GetNodeNumber picks the lowest free "N" number across every tab, so labels and
                // pipes can match nodes by this string.
                newNode.NodeNumber = GetNodeNumber(tabControl);
                string stringNodeNumber = newNode.NodeNumber;
                // Substring(1) drops the one-letter prefix before parsing, so "N12" becomes "12"
                // and then 12. This depends on GetNodeNumber always returning "N" followed by
                // digits.
                string intString = stringNodeNumber.Substring(1);
                int intNodeNumber = Convert.ToInt32(intString);
                newNode.IntNodeNumber = intNodeNumber;
                // New nodes start in Release mode. EnableNodeDragging switches the green button to
                // Press when build mode turns dragging on.
                newNode.ColorBtn.GreenBtn.ClickMode = ClickMode.Release;
                newNode.ColorBtn.GrayBtn.ClickMode = ClickMode.Release;
                // CanvasLeft/CanvasTop copy the attached Left/Top values. NodeLeftUp refreshes
                // them after every drop so the two stay in step.
                newNode.CanvasLeft = Canvas.GetLeft(newNode);
                newNode.CanvasTop = Canvas.GetTop(newNode);
                // Index 1 keeps the constructed button visibility. BuildNodeByData treats 2 as the
                // state where the gray button is shown.
                newNode.ColorIndex = 1;
                //节点移动相关的操作放在AddNodeAtPoint方法中，从而新增节点后，可以直接移动该节点而无需做其他操作
                newNode.AddHandler(Node.MouseLeftButtonDownEvent, new MouseButtonEventHandler(NodeLeftDown), true);
                // Passing true for handledEventsToo lets these handlers run even when the node's
                // inner button marks the mouse event as handled; without it, dragging a node by
                // its button would never start.
                newNode.AddHandler(Node.MouseLeftButtonUpEvent, new MouseButtonEventHandler(NodeLeftUp), true);
                newNode.AddHandler(Node.MouseMoveEvent, new MouseEventHandler(NodeMouseMove), true);
                mainCanvas.Children.Add(newNode);
                //每次新建节点时，把新建对象的ZIndex属性设置为10，从而保证新建的节点在画布中显示在上层。
                Panel.SetZIndex(newNode, 10);
                #endregion
                // The flag is set only after the node has been added to the canvas.
                isInsertNode = true;
            }
            #endregion
            return isInsertNode;
        }

        /// <summary>
        /// 获取新节点可用的节点编号
        /// </summary>
        /// <returns>新节点可用的节点编号</returns>
        private static string GetNodeNumber(TabControl tabControl)
        {
            // Starts at "N0" so that AddNodeAtPoint can still parse a number when the loop below
            // does not run.
            string nodeNumber="N0";
            List<string> listNode = GetNodeNumbers(tabControl);
            // With no nodes on any tab, the loop is skipped and N0 is returned (AddNodeAtPoint
            // parses the digits after the prefix, so the bare prefix would not do).
            if (listNode.Count > 0)
            {
                // The loop runs up to Count inclusive, so there are Count+1 candidates against at
                // most Count distinct existing numbers, and a free one is always found. The lowest
                // gap is reused: with N0, N1 and N3 present it returns N2; with N0, N1 and N2 it
                // reaches i=3 and returns N3.
                for (int i = 0; i <= listNode.Count; i++)
                {

                    nodeNumber ="N"+i.ToString();
                    if (!listNode.Contains(nodeNumber))
                    {
                        break;
                    }
                }
            }
            return nodeNumber;
        }

        /// <summary>
        /// 获得各选项卡画布中节点编号的集合
        /// </summary>
        /// <returns>节点编号的集合</returns>
        internal static List<string> GetNodeNumbers(TabControl tabControl)
        {
            // Returns an empty list for a null TabControl, which makes GetNodeNumber fall back to
            // N0.
            List<string> listNode = new List<string>();
            if (tabControl != null)
            {
                // Every tab is scanned, not just the selected one, so a new number never clashes
                // with a node on another tab.
                foreach (object nodeObject in tabControl.Items)
                {
                    // These checks compare exact types, so subclasses of TabItem, Canvas,
                    // ContentControl or Node are skipped.
                    if (nodeObject.GetType() == typeof(TabItem))
                    {
                        TabItem item = nodeObject as TabItem;
                        if (item.Content != null)
                        {
                            if (item.Content.GetType() == typeof(Canvas))
                            {
                                Canvas itemCanvas = item.Content as Canvas;
                                if (itemCanvas.Children != null)
                                {
                                    foreach (object child in itemCanvas.Children)
                                    {
                                        // Nodes are expected at TabItem → Canvas → ContentControl
                                        // → Viewbox → Canvas → Node; elements laid out any other
                                        // way are not counted.
                                        if (child.GetType() == typeof(ContentControl))
                                        {
                                            ContentControl mainContentControl = child as ContentControl;
                                            if (mainContentControl.Content != null)
                                            {
                                                Viewbox mainViewbox = mainContentControl.Content as Viewbox;
                                                if (mainViewbox.Child != null)
                                                {
                                                    if (mainViewbox.Child.GetType() == typeof(Canvas))
                                                    {
                                                        Canvas mainCanvas = mainViewbox.Child as Canvas;
                                                        foreach (object nodeChild in mainCanvas.Children)
                                                        {
                                                            if (nodeChild.GetType() == typeof(Node))
                                                            {
                                                                Node containerNode = new Node();
                                                                containerNode = nodeChild as Node;
                                                                if (containerNode != null)
                                                                {
                                                                    // Duplicates are kept as found; GetNodeNumber only
                                                                    // needs to test membership.
                                                                    listNode.Add(containerNode.NodeNumber);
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
                }
            }
            return listNode;
        }

        /// <summary>
        /// 确定选点的坐标是否合理
        /// </summary>
        /// <param name="tabControl">TabControl</param>
        /// <param name="point">选点的坐标值</param>
        /// <returns>选点的坐标是否合理</returns>
        public static bool IsInsertNodeAccuratePosition(TabControl tabControl, Point point)
        {
            bool isInsertNodePosition = true;
            // Only nodes on the selected tab are compared, because node positions are per tab
            // while numbers are global.
            List<Point> pointList = GetPoints(tabControl);
            if (pointList.Count > 0)
            {
                for (int i = 0; i < pointList.Count; i++)
                {
                    double distance;
                    Point p = pointList[i];
                    distance = Math.Sqrt(((p.X - point.X) * (pointList[i].X - point.X)) + ((pointList[i].Y - point.Y) * (pointList[i].Y - point.Y)));
                    // Only an exact match with an existing centre rejects the point. With a node
                    // at Left 400, Top 200 (centre 500,300), a click at (500,300) returns false
                    // and a click at (501,300) returns true at distance 1.
                    if (distance == 0)
                    {
                        isInsertNodePosition = false;
                        return isInsertNodePosition;
                    }
                }
            }
            return isInsertNodePosition;
        }

        /// <summary>
        /// 处于BuildMode模式下时，激活主画布中节点的图片按钮
        /// </summary>
        internal static void EnableNodeDragging(TabControl tabControl)
        {
            // Only the selected tab's nodes are changed; nodes on other tabs keep their current
            // mode.
            Canvas mainCanvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            foreach (object nodeObject in mainCanvas.Children)
            {
                if (nodeObject.GetType() == typeof(Node))
                {
                    Node node = nodeObject as Node;
                    // Nodes whose green button is hidden, such as those restored with ColorIndex
                    // 2, are left unchanged and cannot be dragged.
                    if (node.ColorBtn.GreenBtn.Visibility==Visibility.Visible)
                    {
                        node.ColorBtn.GreenBtn.ClickMode = ClickMode.Press;   //处于BuildMode模式下时，激活图片按钮
                        node.NodeCanMove = true;   //让节点可以移动
                        node.IsHitTestVisible = true;   //节点按钮可以响应事件
                    }
                }
            }
        }

        /// <summary>
        /// 处于非BuildMode模式下时，让主画布中节点位置不可移动
        /// </summary>
        internal static void DisableNodeDragging(TabControl tabControl)
        {
            Canvas mainCanvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            foreach (object nodeObject in mainCanvas.Children)
            {
                if (nodeObject.GetType() == typeof(Node))
                {
                    Node node = nodeObject as Node;
                    // Every node is locked, whatever its colour. Hit testing is turned back on so
                    // clicks still reach the nodes even after DisableNodeHitTest.
                    node.NodeCanMove = false;
                    node.ColorBtn.GreenBtn.ClickMode = ClickMode.Release;
                    node.ColorBtn.GrayBtn.ClickMode = ClickMode.Release;
                    node.IsHitTestVisible = true;   //节点按钮可以响应事件
                }
            }
        }
        /// <summary>
        /// 获取当前节点的number属性显示
        /// </summary>
        /// <param name="node">节点node对象</param>
        /// <returns>节点的number属性显示</returns>
        public static NodeNumberShow GetNodeNumberShowByNode(Node node)
        {
            // If no label matches, a new NodeNumberShow that is not on any canvas is returned, so
            // callers never get null but can get an unattached label.
            NodeNumberShow numberShow = new NodeNumberShow();
            // Labels are searched on the node's own parent canvas, which lets this work for nodes
            // on any tab, including the chain node in RemoveNode.
            Canvas canvas = node.Parent as Canvas;
            foreach (object childObject in canvas.Children)
            {
                if (childObject.GetType() == typeof(NodeNumberShow))
                {
                    NodeNumberShow show = childObject as NodeNumberShow;
                    // The loop does not break, so if two labels share a number, the last one in
                    // Children wins.
                    if (show.NodeNumber == node.NodeNumber)
                    {
                        numberShow = show;
                    }
                }
            }
            return numberShow;
        }

        /// <summary>
        /// 处于BuildMode模式下时，激活主画布中节点编号显示的按钮
        /// </summary>
        internal static void EnableNodeNumberShowDrag(TabControl tabControl)
        {
            Canvas mainCanvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            foreach (object childObject in mainCanvas.Children)
            {
                if (childObject.GetType() == typeof(NodeNumberShow))
                {
                    NodeNumberShow nodeShow = childObject as NodeNumberShow;
                    nodeShow.IsCanMove = true;
                    // Press mode together with IsCanMove enables label dragging, in the same way
                    // EnableNodeDragging does for nodes.
                    nodeShow.nodeNumberShowBtn.ClickMode = ClickMode.Press;   //处于BuildMode模式下时，激活图片按钮
                    nodeShow.IsHitTestVisible = true;
                }
            }
        }
        /// <summary>
        /// 处于非BuildMode模式下时，让主画布中节点编号显示的位置不可移动
        /// </summary>
        internal static void DisableNodeNumberShowDrag(TabControl tabControl)
        {
            Canvas mainCanvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            foreach (object childObject in mainCanvas.Children)
            {
                if (childObject.GetType() == typeof(NodeNumberShow))
                {
                    NodeNumberShow nodeShow = childObject as NodeNumberShow;
                    nodeShow.nodeNumberShowBtn.ClickMode = ClickMode.Release;
                    nodeShow.IsCanMove = false;
                    // Unlike DisableNodeDragging, this also turns hit testing off, so the labels
                    // stop taking mouse input and clicks go to whatever lies beneath them.
                    nodeShow.IsHitTestVisible = false;
                }
            }
        }

        /// <summary>
        /// 通过节点编号显示NodeNumberShow对象得到Node节点对象
        /// </summary>
        /// <param name="numberShow">节点编号显示NodeNumberShow对象</param>
        /// <returns>其对应的Node节点对象</returns>
        internal static Node GetNodeByNumberShow(NodeNumberShow numberShow)
        {
            // Returns a new, unattached Node when no node on the label's canvas has the same
            // number.
            Node containerNode = new Node();
            Canvas canvas = numberShow.Parent as Canvas;
            foreach (object nodeObject in canvas.Children)
            {
                if (nodeObject.GetType() == typeof(Node))
                {
                    Node node = nodeObject as Node;
                    // There is no break, so the last node with a matching number is returned.
                    if (numberShow.NodeNumber == node.NodeNumber)
                    {
                        containerNode = node;
                    }
                }
            }
            return containerNode;
        }
        /// <summary>
        /// 确定选点的位置是否合理
        /// </summary>
        /// <param name="node">节点node</param>
        /// <param name="posx">选点的x坐标值</param>
        /// <param name="posy">选点的y坐标值</param>
        /// <returns>选点的坐标是否合理</returns>
        internal static bool IsPositionClearOfNodes(Node node, double posx, double posy)
        {
            bool isAccuratePosition = true;
            // The dragged node itself is left out, so its old position never blocks its new one.
            List<Point> pointList = GetOtherNodeCenters(node);
            Point point = new Point();
            point.X = posx;
            point.Y = posy;
            if (pointList.Count > 0)
            {
                for (int i = 0; i < pointList.Count; i++)
                {
                    double distance;
                    Point p = pointList[i];
                    distance = Math.Sqrt(((p.X - point.X) * (pointList[i].X - point.X)) + ((pointList[i].Y - point.Y) * (pointList[i].Y - point.Y)));
                    // A drop is rejected when any other centre lies closer than half the node
                    // size. With another centre at (500,500), a drop at (560,560) is about 84.9
                    // away and fails, while (600,500) is exactly 100 away and passes.
                    if (distance < initNodeWidthAndHeight / 2)
                    {
                        isAccuratePosition = false;
                        return isAccuratePosition;
                    }
                }
            }
            return isAccuratePosition;
        }
        /// <summary>
        /// 获取当前已创建节点的其他节点坐标集合
        /// </summary>
        /// <param name="node">节点node</param>
        /// <returns>当前已创建节点的其他节点坐标集合</returns>
        internal static List<Point> GetOtherNodeCenters(Node node)
        {
            List<Point> ListPoint = new List<Point>();
            Canvas canvas = node.Parent as Canvas;
            foreach (object nodeObject in canvas.Children)
            {
                if (nodeObject.GetType() == typeof(Node))
                {
                    Node containerNode = nodeObject as Node;
                    // This compares references, so a different node that happens to share the same
                    // number is still included.
                    if (containerNode != node)
                    {
                        Point point = new Point();
                        point.X = Canvas.GetLeft(containerNode) + initNodeWidthAndHeight / 2;
                        point.Y = Canvas.GetTop(containerNode) + initNodeWidthAndHeight / 2;
                        ListPoint.Add(point);
                    }
                }
            }
            return ListPoint;
        }

        /// <summary>
        /// 获取已创建节点的坐标集合
        /// </summary>
        /// <returns>已创建节点的坐标集合</returns>
        internal static List<Point> GetPoints(TabControl tabControl)
        {
            List<Point> ListPoint = new List<Point>();
            if (tabControl != null)
            {
                // Returns an empty list for a null TabControl; otherwise it reads only the
                // selected tab's canvas.
                Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
                foreach (object nodeObject in canvas.Children)
                {
                    if (nodeObject.GetType() == typeof(Node))
                    {
                        Node node = nodeObject as Node;
                        Point point = new Point();
                        point.X = Canvas.GetLeft(node) + initNodeWidthAndHeight / 2;
                        point.Y = Canvas.GetTop(node) + initNodeWidthAndHeight / 2;
                        ListPoint.Add(point);
                    }
                }
            }
            return ListPoint;
        }
        /// <summary>
        /// 通过坐标值找到对应位置上的节点node
        /// </summary>
        /// <param name="point">节点所在位置坐标值</param>
        /// <returns>对应位置上的节点node</returns>
        internal static Node FindNodeAtCenter(TabControl tabControl,Point point)
        {
            // When nothing matches, the result is a new Node that is not on any canvas, so callers
            // must check for that instead of null.
            Node containerNode = new Node();
            Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            foreach (object childObject in canvas.Children)
            {
                if (childObject.GetType() == typeof(Node))
                {
                    Node node = childObject as Node;
                    // Exact double equality: the point must equal Left+100 and Top+100 exactly, as
                    // with points taken from GetPoints or GetCanvasNodeCenters.
                    if (point.X == Canvas.GetLeft(node) + initNodeWidthAndHeight / 2 && point.Y == Canvas.GetTop(node) + initNodeWidthAndHeight / 2)
                    {
                        containerNode = node;
                        break;
                    }
                }
            }
            return containerNode;
        }

        /// <summary>
        /// 确定选点的位置是否在某个节点内部，如果是，返回该节点，否则，返回空节点node
        /// </summary>
        /// <param name="tabControl">TabControl</param>
        /// <param name="point">选点的坐标值</param>
        /// <returns>选点所在的节点</returns>
        internal static Node FindNodeContainingPoint(TabControl tabControl,Point point)
        {
            Node containerNode = new Node();
            Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            foreach (object nodeObject in canvas.Children)
            {
                if (nodeObject.GetType() == typeof(Node))
                {
                    Node node = nodeObject as Node;
                    // The bounds are strict, so the node's edges count as outside. A node at Left
                    // 400, Top 400 contains only points with 400 < X < 600 and 400 < Y < 600. The
                    // first node in Children order that matches wins.
                    if (point.X > Canvas.GetLeft(node) && point.X < Canvas.GetLeft(node) + NodeOperate.initNodeWidthAndHeight && point.Y > Canvas.GetTop(node) && point.Y < Canvas.GetTop(node) + NodeOperate.initNodeWidthAndHeight)
                    {
                        containerNode = node;
                        break;
                    }
                }
            }
            return containerNode;
        }

        /// <summary>
        /// 让主画布中的节点不可选中（即不响应单击事件），单击事件将直接传递给主画布上
        /// </summary>
        internal static void DisableNodeHitTest(TabControl tabControl)
        {
            Canvas mainCanvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            foreach (object nodeObject in mainCanvas.Children)
            {
                if (nodeObject.GetType() == typeof(Node))
                {
                    Node node = nodeObject as Node;
                    // Turned off again by EnableNodeHitTest, and also by EnableNodeDragging and
                    // DisableNodeDragging.
                    node.IsHitTestVisible = false;
                }
            }
        }
        /// <summary>
        /// 让主画布中的节点可选中（即可以响应单击事件）
        /// </summary>
        internal static void EnableNodeHitTest(TabControl tabControl)
        {
            Canvas mainCanvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            foreach (object nodeObject in mainCanvas.Children)
            {
                if (nodeObject.GetType() == typeof(Node))
                {
                    Node node = nodeObject as Node;
                    node.IsHitTestVisible = true;
                }
            }
        }
        /// <summary>
        /// 从主画布中查找出指定节点编号的节点node
        /// </summary>
        /// <param name="mainCanvasChild">主画布控件Canvas</param>
        /// <param name="nodeNumber">节点编号</param>
        /// <returns>result</returns>
        internal static Node FindNode(Canvas mainCanvasChild, string nodeNumber)
        {
            // A null canvas or an unknown number gives a new, unattached Node rather than null.
            Node result = new Node();
            if (mainCanvasChild != null)
            {
                foreach (object nodeObject in mainCanvasChild.Children)
                {
                    if (nodeObject.GetType() == typeof(Node))
                    {
                        Node node = nodeObject as Node;
                        // The first match in Children order is returned.
                        if (nodeNumber == node.NodeNumber)
                        {
                            result = node;
                            break;
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// 获得节点画布中节点的坐标集合
        /// </summary>
        /// <param name="canvas">主画布</param>
        /// <returns>节点画布中节点的坐标集合</returns>
        internal static List<Point> GetCanvasNodeCenters(Canvas canvas)
        {
            // Works on any canvas passed in and uses the same centre rule as GetPoints; a null
            // canvas gives an empty list.
            List<Point> listPoint = new List<Point>();
            if (canvas != null)
            {
                foreach (object nodeObject in canvas.Children)
                {
                    if (nodeObject.GetType() == typeof(Node))
                    {
                        Node containerNode = nodeObject as Node;
                        Point point = new Point();
                        point.X = Canvas.GetLeft(containerNode) + initNodeWidthAndHeight / 2;
                        point.Y = Canvas.GetTop(containerNode) + initNodeWidthAndHeight / 2;
                        listPoint.Add(point);
                    }
                }
            }
            return listPoint;
        }
        /// <summary>
        /// 移除聚焦的节点node及成员
        /// </summary>
        /// <param name="sender">事件源</param>
        public static void FindFocusNodeForDelete(object sender)
        {
            TabControl tabControl = sender as TabControl;
            Canvas mainCanvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            foreach (object nodeObject in mainCanvas.Children)
            {
                if (nodeObject.GetType() == typeof(Node))
                {
                    Node removeNode = nodeObject as Node;
                    // The node to delete is the one whose green button has keyboard focus;
                    // gray-state nodes, whose green button is collapsed, are not matched here.
                    if (removeNode.ColorBtn.GreenBtn.IsFocused == true)
                    {
                        // The loop stops right after removal so that it does not go on enumerating
                        // a Children collection that has just changed.
                        RemoveNode(tabControl,removeNode);
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// 移除节点node及成员
        /// </summary>
        /// <param name="tabControl">TabControl</param>
        /// <param name="removeNode">被移除的节点node</param>
        public static void RemoveNode(TabControl tabControl,Node removeNode)
        {
            // Removal works on the node's own parent canvas, not on the selected tab.
            Canvas mainCanvas = removeNode.Parent as Canvas;
            // Only the first house whose ForeNodeNumber matches is removed.
            if (removeNode.ExitHouseNumber > 0)
            {
                House removeHouse = new House();
                foreach (object childObject in mainCanvas.Children)
                {
                    if (childObject.GetType() == typeof(House))
                    {
                        House house = childObject as House;
                        if (house.ForeNodeNumber == removeNode.NodeNumber)
                        {
                            removeHouse = house;
                            HouseLayout.RemoveHouse(removeHouse);
                            // The loop exits right after the removal call, because that call may
                            // change the Children being enumerated.
                            break;
                        }
                    }
                }
            }
            if (removeNode.ExitPipeNumber > 0)
            {
                // Each pass removes the first pipe still starting at this node. A later pass can
                // then find the next one only if ReMovePipe takes that pipe out of Children.
                // ReMovePipe lowers ExitPipeNumber, so the count is taken once before the loop.
                for (int i = 0, exitPipeCount = removeNode.ExitPipeNumber; i < exitPipeCount; i++)
                {
                    Pipe removePipe = new Pipe();
                    foreach (object childObject in mainCanvas.Children)
                    {
                        if (childObject.GetType() == typeof(Pipe))
                        {
                            Pipe pipe = childObject as Pipe;
                            if (pipe.ForeNodeNumber == removeNode.NodeNumber)
                            {
                                removePipe = pipe;
                                PipeOperate.ReMovePipe(removePipe);
                                break;
                            }
                        }
                    }
                }
            }
            if (removeNode.EnterPipeNumber > 0)
            {
                // Entering pipes are matched by BackNodeNumber and use the same pattern as the
                // exit pipes: the count is read once, and each pass removes the first match still
                // present.
                for (int i = 0, enterPipeCount = removeNode.EnterPipeNumber; i < enterPipeCount; i++)
                {
                    Pipe removePipe = new Pipe();
                    foreach (object childObject in mainCanvas.Children)
                    {
                        if (childObject.GetType() == typeof(Pipe))
                        {
                            Pipe pipe = childObject as Pipe;
                            if (pipe.BackNodeNumber == removeNode.NodeNumber)
                            {
                                removePipe = pipe;
                                PipeOperate.ReMovePipe(removePipe);
                                break;
                            }
                        }
                    }
                }
            }
            // The linked node lives on the tab whose header is ChainTabItemName. Its label is
            // reset to blue text showing its own number.
            if (removeNode.HasChainNode)
            {
                string chainTabItem = removeNode.ChainTabItemName;
                TabItem item = CanvasTabHelper.FindTabByHeader(tabControl, chainTabItem);
                Canvas itemCanvas = CanvasTabHelper.GetTabCanvas(item);
                foreach (object childObject in itemCanvas.Children)
                {
                    if (childObject.GetType() == typeof(Node))
                    {
                        Node chainNode = childObject as Node;
                        if (chainNode.NodeNumber == removeNode.ChainNodeNumber)
                        {
                            NodeNumberShow nodeNumberShow = new NodeNumberShow();
                            nodeNumberShow = NodeOperate.GetNodeNumberShowByNode(chainNode);
                            nodeNumberShow.textBlock.Foreground = new SolidColorBrush(Colors.Blue);
                            nodeNumberShow.textBlock.Text = chainNode.NodeNumber;
                        }
                    }
                }
            }
            // The node's own label is removed before the node, since GetNodeNumberShowByNode needs
            // the node to still have its parent.
            foreach (object childObject in mainCanvas.Children)
            {
                if (childObject.GetType() == typeof(NodeNumberShow))
                {
                    NodeNumberShow nodeNumberShow = childObject as NodeNumberShow;
                    if (removeNode.NodeNumber == nodeNumberShow.NodeNumber)
                    {
                        // Break at once after changing Children, rather than enumerating the
                        // changed collection.
                        mainCanvas.Children.Remove(nodeNumberShow);
                        break;
                    }
                }
            }
            // The node is removed last, after everything that refers to its number has gone.
            mainCanvas.Children.Remove(removeNode);
        }

        #endregion 节点增加与移动删除的全局方法

        #region 节点生成
        /// <summary>
        /// 获得主画布中最左边节点的X坐标
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <returns>最左边节点的X坐标值</returns>
        public static double GetNodeLeftPosition(object sender)
        {
            // Starting at CanvasSize means a canvas with no nodes returns CanvasSize. Otherwise
            // the result is the smallest Left, the node's edge rather than its centre.
            double minLeftPosition = CanvasTabHelper.CanvasSize;
            TabControl tabControl = sender as TabControl;
            Canvas mainCanvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            foreach (object childObject in mainCanvas.Children)
            {
                if (childObject.GetType() == typeof(Node))
                {
                    Node node = childObject as Node;
                    if (Canvas.GetLeft(node) < minLeftPosition)
                    {
                        minLeftPosition = Canvas.GetLeft(node);
                    }
                }
            }
            return minLeftPosition;
        }
        /// <summary>
        /// 获得主画布中最右边节点的X坐标
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <returns>最右边节点的X坐标值</returns>
        public static double GetNodeRightPosition(object sender)
        {
            // This returns the largest Left, not Left plus width, and it starts at 0, so an empty
            // canvas returns 0 and negative Lefts never win.
            double maxRightPosition = 0;
            TabControl tabControl = sender as TabControl;
            Canvas mainCanvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            foreach (object childObject in mainCanvas.Children)
            {
                if (childObject.GetType() == typeof(Node))
                {
                    Node node = childObject as Node;
                    if (Canvas.GetLeft(node) > maxRightPosition)
                    {
                        maxRightPosition = Canvas.GetLeft(node);
                    }
                }
            }
            return maxRightPosition;
        }
        /// <summary>
        /// 获得主画布中最上边节点的Y坐标
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <returns>最上边节点的Y坐标值</returns>
        public static double GetNodeBottomPosition(object sender)
        {
            // This returns the smallest Top, which is the node nearest the top edge. An empty
            // canvas gives CanvasSize.
            double minBottomPosition = CanvasTabHelper.CanvasSize;
            TabControl tabControl = sender as TabControl;
            Canvas mainCanvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            foreach (object childObject in mainCanvas.Children)
            {
                if (childObject.GetType() == typeof(Node))
                {
                    Node node = childObject as Node;
                    if (Canvas.GetTop(node) < minBottomPosition)
                    {
                        minBottomPosition = Canvas.GetTop(node);
                    }
                }
            }
            return minBottomPosition;
        }
        /// <summary>
        /// 获得主画布中最下边节点的Y坐标
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <returns>最下边节点的Y坐标值</returns>
        public static double GetNodeTopPosition(object sender)
        {
            // This returns the largest Top, which is the node nearest the bottom edge. An empty
            // canvas, or one where every Top is at or below 0, gives 0.
            double maxTopPosition = 0;
            TabControl tabControl = sender as TabControl;
            Canvas mainCanvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            foreach (object childObject in mainCanvas.Children)
            {
                if (childObject.GetType() == typeof(Node))
                {
                    Node node = childObject as Node;
                    if (Canvas.GetTop(node) > maxTopPosition)
                    {
                        maxTopPosition = Canvas.GetTop(node);
                    }
                }
            }
            return maxTopPosition;
        }
        #endregion 节点生成

        #region 节点保存
        /// <summary>
        /// 从主画布中查找出节点元素并填充到相应的数据集表中
        /// </summary>
        /// <param name="tabControl">TabControl</param>
        /// <param name="ds">节点画布数据集</param>
        public static void FillSaveNodeTable(TabControl tabControl,DataSet ds)
        {
            if (tabControl != null)
            {
                // Only the selected tab is saved; callers wanting every tab must select each one
                // in turn.
                Canvas mainCanvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
                foreach (object childObject in mainCanvas.Children)
                {
                    if (childObject.GetType() == typeof(Node))
                    {
                        Node node = childObject as Node;
                        // If no label matches, the empty fallback label from
                        // GetNodeNumberShowByNode is what gets saved with the node.
                        NodeNumberShow nodeShow = GetNodeNumberShowByNode(node);
                        DataSetOperate.ForSaveDataSetOperate.FillNodeTable(ds,node,nodeShow);
                    }
                }
            }
        }

        /// <summary>
        /// 根据数据集内容生成节点node
        /// </summary>
        /// <param name="tabControl">TabControl</param>
        /// <param name="ds">节点画布数据集</param>
        public static void BuildNodeFromSaveDataSet(TabControl tabControl, DataSet ds)
        {
            if (tabControl != null)
            {
                Canvas mainCanvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
                // The node table is looked up by the name in DefaultString.defaultNode_ForSaveinf;
                // each row becomes one node on the selected tab.
                DataTable dtTable = ds.Tables[DefaultString.defaultNode_ForSaveinf];
                foreach (DataRow dr in dtTable.Rows)
                {
                    BuildNodeByData(mainCanvas,dr);
                }
            }
        }

        /// <summary>
        /// 生成节点
        /// </summary>
        /// <param name="canvas">节点画布</param>
        /// <param name="row">数据集表中行</param>
        public static void BuildNodeByData(Canvas canvas, DataRow row)
        {
            Node newNode = new Node();
            // Row Left/Top are the stored top-left corner, not the centre, so they are applied
            // directly.
            Canvas.SetLeft(newNode, Convert.ToDouble(row[DefaultString.defaultColumnName_Left]));
            Canvas.SetTop(newNode, Convert.ToDouble(row[DefaultString.defaultColumnName_Top]));
            // NodeNumber and IntNodeNumber are read separately from the row rather than derived
            // from each other as AddNodeAtPoint does.
            newNode.NodeNumber = row[DefaultString.defaultColumnName_NodeNumber].ToString();
            newNode.IntNodeNumber = Convert.ToInt32(row[DefaultString.defaultColumnName_IntNodeNumber]);
            newNode.CanvasLeft = Convert.ToInt32(row[DefaultString.defaultColumnName_Left]);
            newNode.CanvasTop = Convert.ToDouble(row[DefaultString.defaultColumnName_Top]);
            newNode.ColorIndex = Convert.ToInt32(row[DefaultString.defaultColumnName_ColorIndex]);
            // ColorIndex 2 restores the gray state by showing the gray button and collapsing the
            // green one. Any other value keeps the button visibility the Node constructor sets.
            if (newNode.ColorIndex == 2)
            {
                newNode.ColorBtn.GrayBtn.Visibility = Visibility.Visible;   //初始化图片按钮为可见
                newNode.ColorBtn.GreenBtn.Visibility = Visibility.Collapsed;   //初始化图片按钮为不可见
            }
            // These counts drive RemoveNode: ExitHouseNumber, ExitPipeNumber and EnterPipeNumber
            // decide which attached items it looks for.
            newNode.EnterNumber = Convert.ToInt32(row[DefaultString.defaultColumnName_EnterNumber]);
            newNode.ExitNumber = Convert.ToInt32(row[DefaultString.defaultColumnName_ExitNumber]);
            newNode.EnterPipeNumber = Convert.ToInt32(row[DefaultString.defaultColumnName_EnterPipeNumber]);
            newNode.ExitPipeNumber = Convert.ToInt32(row[DefaultString.defaultColumnName_ExitPipeNumber]);
            newNode.EnterHouseNumber = Convert.ToInt32(row[DefaultString.defaultColumnName_EnterHouseNumber]);
            newNode.ExitHouseNumber = Convert.ToInt32(row[DefaultString.defaultColumnName_ExitHouseNumber]);
            // Restored nodes start locked in Release mode, just like new ones, until
            // EnableNodeDragging runs.
            newNode.ColorBtn.GreenBtn.ClickMode = ClickMode.Release;
            newNode.ColorBtn.GrayBtn.ClickMode = ClickMode.Release;
            // The same three drag handlers as AddNodeAtPoint, again with handledEventsToo true, so
            // restored nodes can be dragged too.
            newNode.AddHandler(Node.MouseLeftButtonDownEvent, new MouseButtonEventHandler(NodeLeftDown), true);
            newNode.AddHandler(Node.MouseMoveEvent, new MouseEventHandler(NodeMouseMove), true);
            newNode.AddHandler(Node.MouseLeftButtonUpEvent, new MouseButtonEventHandler(NodeLeftUp), true);
            canvas.Children.Add(newNode);
            //每次新建节点时，把新建对象的ZIndex属性设置为10，从而保证新建的节点在画布中显示在上层。
            Panel.SetZIndex(newNode, 10);
        }
        #endregion 节点保存

        #region 节点移动
        /// <summary>
        /// 节点移动操作中，鼠标按下触发的方法
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e"></param>
        private static void NodeLeftDown(object sender, MouseButtonEventArgs e)
        {
            Node node = sender as Node;
            Canvas mainCanvas = node.Parent as Canvas;
            // The start position is recorded before the NodeCanMove check, on every press, so
            // NodeLeftUp always restores the latest press position.
            initCanvasLeft = Canvas.GetLeft(node);
            initCanvasTop = Canvas.GetTop(node);
            // The static drag flag is set only for movable nodes, so the move and release handlers
            // do nothing for locked ones.
            if (node.NodeCanMove == true)
            {
                IsDragMove = true;
                // The pointer position is taken relative to the node's parent canvas, the same
                // frame that Canvas.Left/Top use.
                StartPointPosition = e.GetPosition(mainCanvas);
                // Capturing the mouse keeps move and release events coming to this node even when
                // the pointer moves faster than the node and leaves it.
                node.CaptureMouse();
                node.Cursor = Cursors.Hand;
            }
        }

        /// <summary>
        /// 节点移动操作中，鼠标移动触发的方法
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e"></param>
        private static void NodeMouseMove(object sender, MouseEventArgs e)
        {
            Node node = sender as Node;
            Canvas mainCanvas = node.Parent as Canvas;
            // The static flag is shared by all nodes, so only the node pressed last reacts here.
            if (isDragMove == true)
            {
                //移动后的相关坐标值
                double mainCanvasX;
                double mainCanvasY;
                Point movePoint = e.GetPosition(mainCanvas);
                // The node moves by how far the pointer has moved since the last event. From a
                // last point of (300,300) to a pointer at (310,295), a node at Left 400, Top 200
                // moves to Left 410, Top 195.
                mainCanvasX = movePoint.X - StartPointPosition.X + (double)node.GetValue(Canvas.LeftProperty);
                mainCanvasY = e.GetPosition(mainCanvas).Y - StartPointPosition.Y + (double)node.GetValue(Canvas.TopProperty);
                node.SetValue(Canvas.LeftProperty, mainCanvasX);
                node.SetValue(Canvas.TopProperty, mainCanvasY);
                // Saving the current position makes the next move event work from here, so each
                // step applies only the new delta.
                StartPointPosition = e.GetPosition(mainCanvas);
            }
        }

        /// <summary>
        /// 节点移动操作中，鼠标弹起触发的方法
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e"></param>
        private static void NodeLeftUp(object sender, MouseButtonEventArgs e)
        {
            // Releases that are not part of a drag, including those on locked nodes, are ignored.
            if (isDragMove == true)
            {
                Node node = sender as Node;
                //获取当前节点node在移动之后的坐标值
                Canvas canvas = node.Parent as Canvas;
                // The flag is cleared before validating, so any further move events stop
                // repositioning the node even if the drop is rejected.
                IsDragMove = false;
                double posX, posY;
                // When snapping is on, the centre is rounded to the nearest multiple of
                // PreviewSize. With PreviewSize 50 and Left 437, the centre 537 gives 10.74, which
                // rounds to 11, so the centre becomes 550 and Left becomes 450. Math.Round sends
                // halves to the even value, so a centre of 525 goes to 500.
                if (MainWindow.isStickToGrid)
                {
                    posX = (Math.Round((Canvas.GetLeft(node) + initNodeWidthAndHeight / 2) / CanvasTabHelper.PreviewSize)) * CanvasTabHelper.PreviewSize;
                    posY = (Math.Round((Canvas.GetTop(node) + initNodeWidthAndHeight / 2) / CanvasTabHelper.PreviewSize)) * CanvasTabHelper.PreviewSize;
                }
                else
                {
                     posX = Canvas.GetLeft(node) + initNodeWidthAndHeight / 2;
                     posY = Canvas.GetTop(node) + initNodeWidthAndHeight / 2;
                }
                // The centre must lie within 0..CanvasSize inclusive, the same range
                // AddNodeAtPoint enforces for a new node.
                if (posX < 0 || posX > CanvasTabHelper.CanvasSize || posY < 0 || posY > CanvasTabHelper.CanvasSize)
                {
                    MessageBox.Show("节点位置在主画布外，不合法！");
                    // The press position is restored and the CanvasLeft/CanvasTop copies are
                    // resynced, so the node reads exactly as it did before the drag.
                    Canvas.SetLeft(node, initCanvasLeft);
                    Canvas.SetTop(node, initCanvasTop);
                    node.CanvasLeft = Canvas.GetLeft(node);
                    node.CanvasTop = Canvas.GetTop(node);
                    node.ReleaseMouseCapture();
                    return;
                }
                else if (!IsPositionClearOfNodes(node, posX, posY))
                {
                    // A drop too close to another node is undone the same way as an out-of-range
                    // drop.
                    MessageBox.Show("节点之间的位置至少应相距10个单位，请重新选择位置！");
                    Canvas.SetLeft(node, initCanvasLeft);
                    Canvas.SetTop(node, initCanvasTop);
                    node.CanvasLeft = Canvas.GetLeft(node);
                    node.CanvasTop = Canvas.GetTop(node);
                    node.ReleaseMouseCapture();
                    return;
                }
                // Converting the accepted centre back to a corner applies the snapped position, if
                // any.
                Canvas.SetLeft(node, posX - initNodeWidthAndHeight / 2);
                Canvas.SetTop(node, posY - initNodeWidthAndHeight / 2);
                node.CanvasLeft = Canvas.GetLeft(node);
                node.CanvasTop = Canvas.GetTop(node);
                // Every exit path from a drag releases the capture taken in NodeLeftDown, so other
                // elements get mouse input again.
                node.ReleaseMouseCapture();
            }
        }

        #endregion 节点移动
    }
}
