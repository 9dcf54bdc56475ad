/*
 * Builds and maintains the pipe elements of a WPF piping drawing. Each Pipe sits on a tab's inner
 * canvas and is joined by node-number strings to a start (fore) node and an end (back) node, with
 * its position, rotation and width bound to those nodes so it follows them when they move. Pipes
 * are made from two points of an imported drawing, interactively through TryAddPipe,
 * RotatePipeToPoint and TrySnapPipeToNode (which share the static newPipe), or from saved DataSet
 * rows. Drawn pipes go through DrawingPipe for the start binding and defaults, then through
 * SetPipe once an end node is accepted. ReMovePipe undoes SetPipe's node counters and clears
 * everything attached. The Find and Get helpers link pipes, labels and fittings by matching number
 * strings, not references.
 */
namespace ZALVALIX.BuildModeOperate
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;
    using System.Windows.Media;
    using App.BellowsCanvas;
    using App.Canvases;
    using App.Converters;
    using BalanceValveOperations;
    using DataAccess;
    using HeatMeterEditor;
    using ZALVALIX.ClassLibrary;
    using SleeveCompOperations;
    using StrainerBuild;

    /// <summary>
    /// All members are static, so every tab and window shares the same fields, including one
    /// in-progress pipe at a time.
    /// </summary>
    public class PipeOperate
    {
        /// <summary>
        /// Has two uses. It is the placeholder Width a pipe gets before its end is bound. Halved to
        /// 45, it is also the Y of the rotation centre, so a pipe pivots about the middle of its
        /// left edge.
        /// </summary>
        public static readonly double initPipeHeight;
        /// <summary>
        /// The pipe currently being created. TryAddPipe and DrawingPipeByDwg replace it.
        /// RotatePipeToPoint, TrySnapPipeToNode and RemoveNewPipe act on whatever instance it
        /// holds, so they need a pipe created earlier.
        /// </summary>
        public static Pipe newPipe;
        /// <summary>
        /// Backing field for IsDragMove; it is only read and written through that property.
        /// </summary>
        private static bool isDragMove;
        /// <summary>
        /// RotatePipeToPoint subtracts this from the preview length once the pointer is at least
        /// this far from the pipe's pivot.
        /// </summary>
        private static readonly double pipeLengthOffset;
        public static Point BeginPoint;

        /// <summary>
        /// Assigns the readonly values before any static member of the class is used.
        /// </summary>
        static PipeOperate()
        {
            initPipeHeight = 90.0;
            pipeLengthOffset = 100.0;
        }

        /// <summary>
        /// Creates one pipe between two points of an imported drawing: a red supply pipe when
        /// supplyOrReturn is true, otherwise a blue return pipe. The start point must be either a
        /// free spot, where a node is added, or an existing node that passes the house and
        /// pipe-count rules. Only an accepted start gets design values and a place on the canvas.
        /// The end point is then resolved in the same way. If it is accepted, SetPipe binds the
        /// pipe's far end and raises both nodes' counters.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawingPipeByDwg(TabControl tabControl, Point forePoint, Point backPoint, bool supplyOrReturn, double pipeLenght, int pipeStyleIndex, string pipeStyle, int initBalanceValveStyleIndex, string initBalanceValveStyle, int initDiffPressureValveStyleIndex, string initDiffPressureValveStyle, int initflowControlValveStyleIndex, string initflowControlValveStyle, double pipeRoughtness, double initBalanceValveMinAuthority, double initBalanceValveMinReductionFactor, double initBalanceValveMaxReductionFactor, double initDiffPressureValveMaxFlowReductionFactor, double initDiffPressureValveMinWorkPressAmplificationFactor, double initDiffPressureValveMinControlPressAmplificationFactor, double initFlowControlValveMaxFlowReductionFactor, double initFlowControlValveMinWorkPressAmplificationFactor)
        {
            // Works only on the selected tab's canvas; both points are in that canvas's
            // coordinates.
            Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            // Overwrites the shared newPipe, so any unfinished interactive pipe can no longer be
            // reached through it.
            newPipe = new Pipe();
            if (supplyOrReturn)
            {
                newPipe.PipeLines.RedLine.Visibility = Visibility.Visible;
                newPipe.PipeLines.BlueLine.Visibility = Visibility.Hidden;
                // ShowStyle 1 marks a supply pipe (red line) and 2 a return pipe (blue line). The
                // toggling and loading code below relies on exactly these two values.
                newPipe.ShowStyle = 1;
            }
            else
            {
                newPipe.PipeLines.RedLine.Visibility = Visibility.Hidden;
                newPipe.PipeLines.BlueLine.Visibility = Visibility.Visible;
                newPipe.ShowStyle = 2;
            }
            // Release click mode makes the line buttons raise Click on mouse-up.
            // ResetPipeClickMode restores this same value on every pipe.
            newPipe.PipeLines.RedLine.ClickMode = ClickMode.Release;
            newPipe.PipeLines.BlueLine.ClickMode = ClickMode.Release;
            newPipe.IsHitTestVisible = true;
            Node insertNode = new Node();
            // Starts true, so only the explicit checks below can refuse the start.
            bool flag = true;
            // A false result is handled as "a node already sits at this point". A true result
            // means the spot is free, and a node is added there.
            if (!NodeOperate.IsInsertNodeAccuratePosition(tabControl, forePoint))
            {
                insertNode = NodeOperate.FindNodeAtCenter(tabControl, forePoint);
                // A supply pipe may start on an existing node only if that node's ExitHouseNumber
                // isn't 1, and then only if the node carries at most two pipes. A return pipe
                // starting on an existing node skips both checks and keeps flag true.
                if (!(!supplyOrReturn || insertNode.ExitHouseNumber == 1))
                {
                    // EnterNumber + ExitNumber is the number of pipes already on the node. For
                    // example, 1 in + 1 out = 2 passes and the new pipe makes 3, while 2 in + 1
                    // out = 3 is refused with a message.
                    if (insertNode.EnterNumber + insertNode.ExitNumber <= 2)
                    {
                        flag = true;
                    }
                    else
                    {
                        flag = false;
                        MessageBox.Show("Sorry, Node pipe number.");
                    }
                }
                else if (supplyOrReturn)
                {
                    // A supply pipe starting on a node whose ExitHouseNumber is 1 is refused
                    // without a message.
                    flag = false;
                }
            }
            else if (NodeOperate.AddNodeAtPoint(tabControl, forePoint))
            {
                // The node just added is fetched back by its position so the pipe can bind to the
                // actual element.
                insertNode = NodeOperate.FindNodeAtCenter(tabControl, forePoint);
                flag = true;
            }
            // SetPipe later reads newPipe.Parent, so the pipe must be on the canvas before its end
            // can be connected.
            if (flag)
            {
                DrawingPipe(newPipe, insertNode, pipeLenght, pipeStyleIndex, pipeStyle, initBalanceValveStyleIndex, initBalanceValveStyle, initDiffPressureValveStyleIndex, initDiffPressureValveStyle, initflowControlValveStyleIndex, initflowControlValveStyle, pipeRoughtness, initBalanceValveMinAuthority, initBalanceValveMinReductionFactor, initBalanceValveMaxReductionFactor, initDiffPressureValveMaxFlowReductionFactor, initDiffPressureValveMinWorkPressAmplificationFactor, initDiffPressureValveMinControlPressAmplificationFactor, initFlowControlValveMaxFlowReductionFactor, initFlowControlValveMinWorkPressAmplificationFactor);
                canvas.Children.Add(newPipe);
            }
            // The back end is still processed when the start was refused. In that case newPipe is
            // not on the canvas, and SetPipe is not called for it.
            Node node3 = new Node();
            // The end point gets the same free-or-existing test. flag still holds the start's
            // result here, and the free-spot branch below relies on that.
            if (!NodeOperate.IsInsertNodeAccuratePosition(tabControl, backPoint))
            {
                node3 = NodeOperate.FindNodeAtCenter(tabControl, backPoint);
                // For a return pipe, the end node must have neither EnterHouseNumber nor
                // ExitHouseNumber equal to 1.
                if (!supplyOrReturn)
                {
                    if (!((node3.EnterHouseNumber == 1) || (node3.ExitHouseNumber == 1)))
                    {
                        // Overwrites flag with the end node's own count result, applying the same
                        // at-most-two-pipes rule as at the start.
                        if (node3.EnterNumber + node3.ExitNumber <= 2)
                        {
                            flag = true;
                        }
                        else
                        {
                            flag = false;
                            MessageBox.Show("Sorry, Node pipe number.");
                        }
                        // Refuses a second pipe between the same two nodes in either direction,
                        // without a message. For example, if a pipe N1→N2 exists, a new N1→N2 or
                        // N2→N1 is rejected.
                        foreach (object obj2 in canvas.Children)
                        {
                            if (obj2.GetType() == typeof(Pipe))
                            {
                                Pipe pipe = obj2 as Pipe;
                                if (((newPipe.ForeNodeNumber == pipe.ForeNodeNumber) && (node3.NodeNumber == pipe.BackNodeNumber)) || ((newPipe.ForeNodeNumber == pipe.BackNodeNumber) && (node3.NodeNumber == pipe.ForeNodeNumber)))
                                {
                                    flag = false;
                                }
                            }
                        }
                        if (flag && canvas.Children.Contains(newPipe))
                        {
                            node3 = NodeOperate.FindNodeAtCenter(tabControl, backPoint);
                            backPoint.X = Canvas.GetLeft(node3) + (NodeOperate.initNodeWidthAndHeight / 2.0);
                            backPoint.Y = Canvas.GetTop(node3) + (NodeOperate.initNodeWidthAndHeight / 2.0);
                            // SetPipe's bindings tie the pipe's far end to this node, so the pipe
                            // follows later moves of either node.
                            SetPipe(tabControl, newPipe, insertNode, node3, false, pipeLenght);
                        }
                    }
                }
                else if (!(node3.EnterHouseNumber == 1))
                {
                    // For a supply pipe, the end node only needs EnterHouseNumber other than 1;
                    // its ExitHouseNumber isn't checked. When EnterHouseNumber is 1, nothing
                    // further happens, and the pipe stays on the canvas bound only at its start.
                    if (node3.EnterNumber + node3.ExitNumber <= 2)
                    {
                        flag = true;
                    }
                    else
                    {
                        flag = false;
                        MessageBox.Show("Sorry, Node pipe number.");
                    }
                    // The same duplicate-connection scan as in the return-pipe branch.
                    foreach (object obj3 in canvas.Children)
                    {
                        if (obj3.GetType() == typeof(Pipe))
                        {
                            Pipe pipe2 = obj3 as Pipe;
                            if (((newPipe.ForeNodeNumber == pipe2.ForeNodeNumber) && (node3.NodeNumber == pipe2.BackNodeNumber)) || ((newPipe.ForeNodeNumber == pipe2.BackNodeNumber) && (node3.NodeNumber == pipe2.ForeNodeNumber)))
                            {
                                flag = false;
                            }
                        }
                    }
                    if (flag && canvas.Children.Contains(newPipe))
                    {
                        node3 = NodeOperate.FindNodeAtCenter(tabControl, backPoint);
                        backPoint.X = Canvas.GetLeft(node3) + (NodeOperate.initNodeWidthAndHeight / 2.0);
                        backPoint.Y = Canvas.GetTop(node3) + (NodeOperate.initNodeWidthAndHeight / 2.0);
                        SetPipe(tabControl, newPipe, insertNode, node3, false, pipeLenght);
                    }
                }
            }
            else
            {
                // At a free end point, a node is added regardless of flag. The pipe is connected
                // only if flag, which still holds the start's result, is true. No duplicate scan
                // is needed, since the node is new.
                NodeOperate.AddNodeAtPoint(tabControl, backPoint);
                node3 = NodeOperate.FindNodeAtCenter(tabControl, backPoint);
                backPoint.X = Canvas.GetLeft(node3) + (NodeOperate.initNodeWidthAndHeight / 2.0);
                backPoint.Y = Canvas.GetTop(node3) + (NodeOperate.initNodeWidthAndHeight / 2.0);
                if (flag)
                {
                    SetPipe(tabControl, newPipe, insertNode, node3, false, pipeLenght);
                }
            }
        }

        /// <summary>
        /// Gives a fresh pipe its start. Canvas.Left and Canvas.Top are bound to the start node
        /// through the GetCanvasLeft and GetCanvasTop converter resources, so the pipe moves with
        /// that node. The passed-in pipe and valve defaults are then copied onto it. The end, the
        /// width binding and the pipe number come later from SetPipe.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void DrawingPipe(Pipe pipe, Node node, double pipeLenght, int pipeStyleIndex, string pipeStyle, int initBalanceValveStyleIndex, string initBalanceValveStyle, int initDiffPressureValveStyleIndex, string initDiffPressureValveStyle, int initflowControlValveStyleIndex, string initflowControlValveStyle, double pipeRoughtness, double initBalanceValveMinAuthority, double initBalanceValveMinReductionFactor, double initBalanceValveMaxReductionFactor, double initDiffPressureValveMaxFlowReductionFactor, double initDiffPressureValveMinWorkPressAmplificationFactor, double initDiffPressureValveMinControlPressAmplificationFactor, double initFlowControlValveMaxFlowReductionFactor, double initFlowControlValveMinWorkPressAmplificationFactor)
        {
            // Application.FindResource throws if the key is missing. The as cast yields a null
            // converter if the resource exists but isn't an IValueConverter.
            Binding binding = new Binding
            {
                Source = node,
                Path = new PropertyPath("(Canvas.Left)", new object[0]),
                Converter = Application.Current.FindResource("GetCanvasLeft") as IValueConverter
            };
            Binding binding2 = new Binding
            {
                Source = node,
                Path = new PropertyPath("(Canvas.Top)", new object[0]),
                Converter = Application.Current.FindResource("GetCanvasTop") as IValueConverter
            };
            pipe.SetBinding(Canvas.LeftProperty, binding);
            pipe.SetBinding(Canvas.TopProperty, binding2);
            // Placeholder width, so the pipe has a size before SetPipe binds Width to the node
            // distance.
            pipe.Width = initPipeHeight;
            // Both the string and the integer node numbers are stored. Lookups in this file match
            // on the string ForeNodeNumber.
            pipe.ForeNodeNumber = node.NodeNumber;
            pipe.IntForeNodeNumber = node.IntNodeNumber;
            // Stored as given. For imported pipes, SetPipe multiplies the same value by 1000 for
            // InitDistance.
            pipe.Length = pipeLenght;
            pipe.PipeStyle = pipeStyle;
            pipe.PipeStyleIndex = pipeStyleIndex;
            pipe.BalanceValveStyleIndex = initBalanceValveStyleIndex;
            pipe.DiffPressureValveStyleIndex = initDiffPressureValveStyleIndex;
            pipe.FlowControlValveStyleIndex = initflowControlValveStyleIndex;
            pipe.BalanceValveStyle = initBalanceValveStyle;
            pipe.DiffPressureValveStyle = initDiffPressureValveStyle;
            pipe.FlowControlValveStyle = initflowControlValveStyle;
            pipe.Roughtness = pipeRoughtness;
            pipe.BalanceValveMinAuthority = initBalanceValveMinAuthority;
            pipe.BalanceValveMaxReductionFactor = initBalanceValveMaxReductionFactor;
            pipe.BalanceValveMinReductionFactor = initBalanceValveMinReductionFactor;
            pipe.DiffPressureValveMaxFlowReductionFactor = initDiffPressureValveMaxFlowReductionFactor;
            pipe.DiffPressureValveMinWorkPressAmplificationFactor = initDiffPressureValveMinWorkPressAmplificationFactor;
            pipe.DiffPressureValveMinControlPressAmplificationFactor = initDiffPressureValveMinControlPressAmplificationFactor;
            pipe.FlowControlValveMaxFlowReductionFactor = initFlowControlValveMaxFlowReductionFactor;
            pipe.FlowControlValveMinWorkPressAmplificationFactor = initFlowControlValveMinWorkPressAmplificationFactor;
        }

        /// <summary>
        /// Completes a pipe once its end node is known. It records the back node and installs a
        /// rotate transform pivoting at the left-middle. It binds Angle, the rotation and Width to
        /// both nodes' positions, so the pipe stretches and turns as either node moves. It then
        /// assigns the next free pipe number, hooks the mouse handler and the number label, and
        /// raises the nodes' counters. The pipe must already be a child of a canvas, because its
        /// Parent is handed to PipeNumberBinder.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void SetPipe(TabControl tabControl, Pipe newPipe, Node foreNode, Node backNode, bool isFatherElement, double pipeLenght)
        {
            newPipe.BackNodeNumber = backNode.NodeNumber;
            newPipe.IntBackNodeNumber = backNode.IntNodeNumber;
            // A new TransformGroup replaces the transform left by RotatePipeToPoint's preview, so
            // the rotation is now driven only by the binding below.
            TransformGroup group = new TransformGroup();
            RotateTransform item = new RotateTransform();
            group.Children.Add(item);
            item.CenterX = 0.0;
            item.CenterY = initPipeHeight / 2.0;
            newPipe.RenderTransform = group;
            group = newPipe.RenderTransform as TransformGroup;
            item = group.Children[0] as RotateTransform;
            item.CenterX = 0.0;
            item.CenterY = initPipeHeight / 2.0;
            // These four bindings read the nodes' raw Canvas.Left/Top, without the converters used
            // for the pipe's own position. Angle and length therefore come from the vector between
            // the two nodes' top-left corners, which equals the vector between their centres when
            // both nodes have the same size.
            Binding binding = new Binding
            {
                Source = foreNode,
                Path = new PropertyPath("(Canvas.Left)", new object[0])
            };
            Binding binding2 = new Binding
            {
                Source = foreNode,
                Path = new PropertyPath("(Canvas.Top)", new object[0])
            };
            Binding binding3 = new Binding
            {
                Source = backNode,
                Path = new PropertyPath("(Canvas.Left)", new object[0])
            };
            Binding binding4 = new Binding
            {
                Source = backNode,
                Path = new PropertyPath("(Canvas.Top)", new object[0])
            };
            // Order matters: the converters read values[0..3] as x1, y1, x2, y2, which here are
            // start left, start top, end left and end top.
            MultiBinding multiBinding = new MultiBinding();
            multiBinding.Bindings.Add(binding);
            multiBinding.Bindings.Add(binding2);
            multiBinding.Bindings.Add(binding3);
            multiBinding.Bindings.Add(binding4);
            multiBinding.Converter = new AngleConverter();
            // The same MultiBinding drives both Pipe.Angle and the RotateTransform, so the stored
            // angle and the drawn rotation stay equal.
            newPipe.SetBinding(Pipe.AngleProperty, multiBinding);
            BindingOperations.SetBinding(item, RotateTransform.AngleProperty, multiBinding);
            // Width becomes the straight distance between the nodes; for example, nodes at (0,0)
            // and (300,400) give Width 500.
            MultiBinding binding6 = new MultiBinding();
            binding6.Bindings.Add(binding);
            binding6.Bindings.Add(binding2);
            binding6.Bindings.Add(binding3);
            binding6.Bindings.Add(binding4);
            binding6.Converter = new DistanceConverter();
            newPipe.SetBinding(FrameworkElement.WidthProperty, binding6);
            // The number is chosen against the pipes of every tab (see GetPipeNumbers), not only
            // this canvas.
            newPipe.PipeNumber = GetPipeNumber(tabControl);
            // TrySnapPipeToNode passes true, so InitDistance is the pipe's ActualWidth in canvas
            // units from its last layout. DrawingPipeByDwg passes false, so InitDistance is
            // pipeLenght × 1000; for example, 2.5 gives 2500.
            if (isFatherElement)
            {
                newPipe.InitDistance = newPipe.ActualWidth;
            }
            else
            {
                newPipe.InitDistance = pipeLenght * 1000.0;
            }
            // Finished pipes ignore the mouse until EnablePipeHitTest turns hit testing back on.
            newPipe.IsHitTestVisible = false;
            // Registered with handledEventsToo set to true, so the handler still runs when the
            // pipe's inner line buttons have already marked the press as handled.
            newPipe.AddHandler(UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(PipeOperate.OpenPipePropertyWindowByDoubleClick), true);
            Canvas content = newPipe.Parent as Canvas;
            PipeNumberBinder.AddPipeNumber(content, newPipe);
            // These counters feed the EnterNumber + ExitNumber ≤ 2 checks. ReMovePipe decrements
            // the same four values.
            backNode.EnterNumber++;
            backNode.EnterPipeNumber++;
            foreNode.ExitNumber++;
            foreNode.ExitPipeNumber++;
        }

        /// <summary>
        /// Starts an interactive pipe at a clicked point. It snaps the point to the grid if
        /// enabled, builds a red or blue pipe, and anchors it to an existing node that passes the
        /// rules or to a node added at a free spot. On success the pipe gets its defaults through
        /// DrawingPipe with length 0 and is placed on the canvas as newPipe. Returns false when no
        /// start was accepted, in which case newPipe never reaches the canvas.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool TryAddPipe(object o, Point point, string pipeShowStyle, int pipeStyleIndex, string pipeStyle, int initBalanceValveStyleIndex, string initBalanceValveStyle, int initDiffPressureValveStyleIndex, string initDiffPressureValveStyle, int initflowControlValveStyleIndex, string initflowControlValveStyle, double pipeRoughtness, double initBalanceValveMinAuthority, double initBalanceValveMinReductionFactor, double initBalanceValveMaxReductionFactor, double initDiffPressureValveMaxFlowReductionFactor, double initDiffPressureValveMinWorkPressAmplificationFactor, double initDiffPressureValveMinControlPressAmplificationFactor, double initDiffPressureValveMinAuthority, double initFlowControlValveMaxFlowReductionFactor, double initFlowControlValveMinWorkPressAmplificationFactor)
        {
            bool flag = false;
            TabControl tabControl = o as TabControl;
            Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            Point point2 = default(Point);
            if (MainWindow.isStickToGrid)
            {
                // Grid snap uses Math.Round's default to-even rounding. With PreviewSize 20: X 47
                // → 2.35 → 2 → 40; X 50 → 2.5 → 2 → 40; X 70 → 3.5 → 4 → 80.
                point2.X = (Math.Round(point.X / CanvasTabHelper.PreviewSize) * CanvasTabHelper.PreviewSize);
                point2.Y = (Math.Round(point.Y / CanvasTabHelper.PreviewSize) * CanvasTabHelper.PreviewSize);
            }
            else
            {
                point2.X = point.X;
                point2.Y = point.Y;
            }
            // Replaces newPipe even when the start is refused below.
            newPipe = new Pipe();
            // Any value other than the exact string "supplypipe" produces a return pipe.
            if (pipeShowStyle == "supplypipe")
            {
                newPipe.PipeLines.RedLine.Visibility = Visibility.Visible;
                newPipe.PipeLines.BlueLine.Visibility = Visibility.Hidden;
                newPipe.ShowStyle = 1;
            }
            else
            {
                newPipe.PipeLines.RedLine.Visibility = Visibility.Hidden;
                newPipe.PipeLines.BlueLine.Visibility = Visibility.Visible;
                newPipe.ShowStyle = 2;
            }
            newPipe.PipeLines.RedLine.ClickMode = ClickMode.Release;
            newPipe.PipeLines.BlueLine.ClickMode = ClickMode.Release;
            newPipe.IsHitTestVisible = true;
            // Remains an unattached placeholder when the start is refused. flag then stays false,
            // so the placeholder is never used.
            Node insertNode = new Node();
            if (!NodeOperate.IsInsertNodeAccuratePosition(tabControl, point2))
            {
                // An existing node is looked up here by containment, whereas DrawingPipeByDwg
                // looks it up by centre.
                Node node2 = NodeOperate.FindNodeContainingPoint(tabControl, point2);
                // A return pipe (ShowStyle 2) is allowed when the node's ExitHouseNumber isn't 1.
                // A supply pipe (ShowStyle 1) is allowed only when neither house number is 1. Both
                // then need at most two pipes already on the node. Other refusals leave flag false
                // without a message.
                if (!((newPipe.ShowStyle != 2) || (node2.ExitHouseNumber == 1)))
                {
                    if (node2.EnterNumber + node2.ExitNumber <= 2)
                    {
                        insertNode = node2;
                        flag = true;
                    }
                    else
                    {
                        flag = false;
                        MessageBox.Show("Sorry, Node pipe number.");
                    }
                }
                else if (((newPipe.ShowStyle == 1) && (node2.EnterHouseNumber != 1)) && (node2.ExitHouseNumber != 1))
                {
                    if (node2.EnterNumber + node2.ExitNumber <= 2)
                    {
                        insertNode = node2;
                        flag = true;
                    }
                    else
                    {
                        flag = false;
                        MessageBox.Show("Sorry, Node pipe number.");
                    }
                }
            }
            else
            {
                // At a free spot, a node is added at the snapped point and then found again by
                // containment to anchor the pipe. If adding fails, flag stays false.
                bool flag2 = NodeOperate.AddNodeAtPoint(tabControl, point2);
                if (flag2)
                {
                    insertNode = NodeOperate.FindNodeContainingPoint(tabControl, point2);
                    flag = true;
                }
            }
            if (flag)
            {
                // Interactive pipes start with Length 0; only the imported path passes a real
                // length.
                double pipeLenght = 0.0;
                DrawingPipe(newPipe, insertNode, pipeLenght, pipeStyleIndex, pipeStyle, initBalanceValveStyleIndex, initBalanceValveStyle, initDiffPressureValveStyleIndex, initDiffPressureValveStyle, initflowControlValveStyleIndex, initflowControlValveStyle, pipeRoughtness, initBalanceValveMinAuthority, initBalanceValveMinReductionFactor, initBalanceValveMaxReductionFactor, initDiffPressureValveMaxFlowReductionFactor, initDiffPressureValveMinWorkPressAmplificationFactor, initDiffPressureValveMinControlPressAmplificationFactor, initFlowControlValveMaxFlowReductionFactor, initFlowControlValveMinWorkPressAmplificationFactor);
                // From here on, RotatePipeToPoint and TrySnapPipeToNode work on this pipe through
                // newPipe.
                canvas.Children.Add(newPipe);
            }
            return flag;
        }

        /// <summary>
        /// Live preview while dragging. It turns newPipe around the middle of its left edge toward
        /// the pointer and stretches it, without binding anything. The length is the distance from
        /// the pivot, shortened by pipeLengthOffset once it reaches that value. For example, pivot
        /// (0,45) and pointer (200,45) give 200 → Width 100 at angle 0, while a distance of 80
        /// stays 80.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RotatePipeToPoint(object o, Point point)
        {
            TabControl tabControl = o as TabControl;
            // The pivot is the pipe's left edge at half of initPipeHeight below its top, matching
            // the rotation centre set below.
            double num = Math.Sqrt(((Canvas.GetLeft(newPipe) - point.X) * (Canvas.GetLeft(newPipe) - point.X)) + (((Canvas.GetTop(newPipe) + (initPipeHeight / 2.0)) - point.Y) * ((Canvas.GetTop(newPipe) + (initPipeHeight / 2.0)) - point.Y)));
            if (num >= pipeLengthOffset)
            {
                num -= pipeLengthOffset;
            }
            // A new transform group is created on every call and replaces the previous preview
            // transform.
            TransformGroup group = new TransformGroup();
            RotateTransform item = new RotateTransform();
            group.Children.Add(item);
            item.CenterX = 0.0;
            item.CenterY = initPipeHeight / 2.0;
            newPipe.RenderTransform = group;
            group = newPipe.RenderTransform as TransformGroup;
            item = group.Children[0] as RotateTransform;
            Point point2 = new Point {
                X = Canvas.GetLeft(newPipe),
                Y = Canvas.GetTop(newPipe) + (initPipeHeight / 2.0)
            };
            Point point3 = new Point {
                X = point.X,
                Y = point.Y
            };
            // Degrees with screen Y pointing down. A positive RotateTransform angle turns the pipe
            // clockwise on screen.
            item.Angle = GetAngleByTwoPoints(point2, point3);
            // Unbound width; SetPipe later replaces it with a distance binding.
            newPipe.Width = num;
        }

        /// <summary>
        /// Finishes the interactive pipe at the release point after grid-snapping it. The pipe is
        /// connected either to an existing node that passes the supply/return, house, count and
        /// duplicate rules, or to a node added at a free spot. The pipe's recorded start node,
        /// found by number, becomes SetPipe's fore node, and the node at the point becomes its back
        /// node. Returns false when refused; newPipe then stays on the canvas unconnected, and
        /// RemoveNewPipe can take it off.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool TrySnapPipeToNode(object o, Point point)
        {
            bool flag = false;
            TabControl tabControl = o as TabControl;
            Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            if (MainWindow.isStickToGrid)
            {
                // The same to-even grid snap as in TryAddPipe, applied to the parameter's copy of
                // the point.
                point.X = (Math.Round(point.X / CanvasTabHelper.PreviewSize) * CanvasTabHelper.PreviewSize);
                point.Y = (Math.Round(point.Y / CanvasTabHelper.PreviewSize) * CanvasTabHelper.PreviewSize);
            }
            else
            {
                point.X = point.X;
                point.Y = point.Y;
            }
            Node foreNode = new Node();
            bool flag2 = false;
            if (!NodeOperate.IsInsertNodeAccuratePosition(tabControl, point))
            {
                Node node2 = NodeOperate.FindNodeContainingPoint(tabControl, point);
                // The end rules mirror TryAddPipe with the roles swapped. A supply pipe may end on
                // a node whose EnterHouseNumber isn't 1. A return pipe may end only on a node
                // where neither house number is 1.
                if (!((newPipe.ShowStyle != 1) || (node2.EnterHouseNumber == 1)))
                {
                    if (node2.EnterNumber + node2.ExitNumber <= 2)
                    {
                        flag2 = true;
                    }
                    else
                    {
                        flag2 = false;
                        MessageBox.Show("Sorry, Node pipe number.");
                    }
                }
                else if (((newPipe.ShowStyle == 2) && (node2.EnterHouseNumber != 1)) && (node2.ExitHouseNumber != 1))
                {
                    if (node2.EnterNumber + node2.ExitNumber <= 2)
                    {
                        flag2 = true;
                    }
                    else
                    {
                        flag2 = false;
                        MessageBox.Show("Sorry, Node pipe number.");
                    }
                }
                // Only a node that passed the rules is checked for an existing pipe between the
                // same two node numbers, in either direction.
                if (flag2)
                {
                    foreach (object obj2 in canvas.Children)
                    {
                        if (obj2.GetType() == typeof(Pipe))
                        {
                            Pipe pipe = obj2 as Pipe;
                            if (((newPipe.ForeNodeNumber == pipe.ForeNodeNumber) && (node2.NodeNumber == pipe.BackNodeNumber)) || ((newPipe.ForeNodeNumber == pipe.BackNodeNumber) && (node2.NodeNumber == pipe.ForeNodeNumber)))
                            {
                                flag2 = false;
                            }
                        }
                    }
                }
                if (flag2)
                {
                    flag = true;
                    foreNode = node2;
                    // The start node is found again by number among the pipe's canvas children. If
                    // none matches, GetForeNodeOfPipe returns a new, unattached Node.
                    Node node3 = GetForeNodeOfPipe(newPipe);
                    point.X = Canvas.GetLeft(foreNode) + (NodeOperate.initNodeWidthAndHeight / 2.0);
                    point.Y = Canvas.GetTop(foreNode) + (NodeOperate.initNodeWidthAndHeight / 2.0);
                    // Passing true selects SetPipe's ActualWidth branch for InitDistance, since
                    // interactive pipes have no entered length.
                    SetPipe(tabControl, newPipe, node3, foreNode, true, 0.0);
                }
                else
                {
                    flag = false;
                }
            }
            else
            {
                // At a free spot, if the node can't be added, flag stays false and nothing is
                // connected.
                bool flag3 = NodeOperate.AddNodeAtPoint(tabControl, point);
                if (flag3)
                {
                    Node node4 = GetForeNodeOfPipe(newPipe);
                    foreNode = NodeOperate.FindNodeContainingPoint(tabControl, point);
                    point.X = Canvas.GetLeft(foreNode) + (NodeOperate.initNodeWidthAndHeight / 2.0);
                    point.Y = Canvas.GetTop(foreNode) + (NodeOperate.initNodeWidthAndHeight / 2.0);
                    SetPipe(tabControl, newPipe, node4, foreNode, true, 0.0);
                    flag = true;
                }
            }
            return flag;
        }

        /// <summary>
        /// Left-press handler on every finished pipe; its action depends on the pipe's OperateMode.
        /// The insert modes place a fitting at the press position, given in the pipe's own
        /// coordinates. In None mode, every press opens the property window, because the click
        /// count isn't checked.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OpenPipePropertyWindowByDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Pipe content = sender as Pipe;
            // A differential pressure valve and a flow control valve exclude each other on one
            // pipe, and each is allowed only once.
            if ((content.OperateMode == MainWindow.OperateMode.InsertDiffPressureValve) && !content.HasDiffPressureValve && !content.HasFlowControlValve)
            {
                Point tempPoint = e.GetPosition(content);
                DiffPressureValveOperate.AddDiffPressureValve(content, tempPoint);
            }
            if ((content.OperateMode == MainWindow.OperateMode.InsertFlowControlValve) && !content.HasFlowControlValve && !content.HasDiffPressureValve)
            {
                Point point2 = e.GetPosition(content);
                FlowControlValveOperate.AddValveToPipe(content, point2);
            }
            // Balance valves and heat meters are limited to one per pipe by their Has flags.
            if ((content.OperateMode == MainWindow.OperateMode.InsertBalanceValve) && !content.HasBalanceValve)
            {
                Point point3 = e.GetPosition(content);
                BalanceValveManager.AddBalanceValve(content, point3);
            }
            if ((content.OperateMode == MainWindow.OperateMode.InsertHeatMeter) && !content.HasHeatMeter)
            {
                Point point4 = e.GetPosition(content);
                HeatMeterDragHelper.AttachHeatMeter(content, point4);
            }
            // Strainers, sleeve compensators and bellows compensators have no Has guard here, so
            // each press adds another one.
            if (content.OperateMode == MainWindow.OperateMode.InsertY_Strainer)
            {
                Point point5 = e.GetPosition(content);
                StrainerDragController.AddStrainerAtPoint(content, point5);
            }
            if (content.OperateMode == MainWindow.OperateMode.InsertSleeveComp)
            {
                Point point6 = e.GetPosition(content);
                SleeveDragHandler.AddSleeveToPipe(content, point6);
            }
            if (content.OperateMode == MainWindow.OperateMode.InsertBellowsComp)
            {
                Point point7 = e.GetPosition(content);
                BellowsCompLayout.CreateBellowsComp(content, point7);
            }
            if (content.OperateMode == MainWindow.OperateMode.None)
            {
                // ShowDialog blocks until the property window closes.
                views.PipePropertyWindow window = new views.PipePropertyWindow(content);
                window.ShowDialog();
            }
        }

        /// <summary>
        /// Takes the in-progress pipe off the selected canvas. It doesn't touch node counters;
        /// those are only raised in SetPipe.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RemoveNewPipe(object o)
        {
            TabControl tabControl = o as TabControl;
            Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            canvas.Children.Remove(newPipe);
        }

        /// <summary>
        /// Direction from p1 to p2 in degrees, with screen Y pointing down. Axis-aligned cases are
        /// exact: down 90, up 270, right 0, left 180. Other directions come from Atan2 and lie in
        /// (−180, 180). For example, (0,0)→(10,10) gives 45 and (0,0)→(10,−10) gives −45, while
        /// straight up is 270. Equal points fall into the first branch and give 270.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double GetAngleByTwoPoints(Point p1, Point p2)
        {
            if (p1.X == p2.X)
            {
                if (p2.Y > p1.Y)
                {
                    return 90.0;
                }
                return 270.0;
            }
            if (p2.Y == p1.Y)
            {
                if (p2.X > p1.X)
                {
                    return 0.0;
                }
                return 180.0;
            }
            return ((Math.Atan2(p2.Y - p1.Y, p2.X - p1.X) * 180.0) / Math.PI);
        }

        /// <summary>
        /// Makes every pipe on the selected tab ignore the mouse. GetType() is compared with
        /// typeof(Pipe), so only exact Pipe instances are matched.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DisablePipeHitTest(TabControl tabControl)
        {
            Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            foreach (object obj2 in canvas.Children)
            {
                if (obj2.GetType() == typeof(Pipe))
                {
                    Pipe pipe = obj2 as Pipe;
                    pipe.IsHitTestVisible = false;
                }
            }
        }

        /// <summary>
        /// Counterpart of DisablePipeHitTest. Pipes finished by SetPipe or loaded from data start
        /// with hit testing off and need this to be clickable.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void EnablePipeHitTest(TabControl tabControl)
        {
            Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            foreach (object obj2 in canvas.Children)
            {
                if (obj2.GetType() == typeof(Pipe))
                {
                    Pipe pipe = obj2 as Pipe;
                    pipe.IsHitTestVisible = true;
                }
            }
        }

        /// <summary>
        /// Puts both line buttons of every pipe on the selected tab back to Release click mode, the
        /// value new pipes are created with.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetPipeClickMode(TabControl tabControl)
        {
            Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            foreach (object obj2 in canvas.Children)
            {
                if (obj2.GetType() == typeof(Pipe))
                {
                    Pipe pipe = obj2 as Pipe;
                    pipe.PipeLines.BlueLine.ClickMode = ClickMode.Release;
                    pipe.PipeLines.RedLine.ClickMode = ClickMode.Release;
                }
            }
        }

        /// <summary>
        /// Returns the lowest free "P&lt;n&gt;" label, trying n from 0 up to the number of existing
        /// labels. For example, {P0, P1, P3} gives P2, {P1, P2} gives P0, and {P0, P1} gives P2.
        /// Count entries can't fill Count + 1 candidates, so a free label is always found; an empty
        /// list gives P0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetPipeNumber(TabControl tabControl)
        {
            string str = "P0";
            List<string> strLists = GetPipeNumbers(tabControl);
            if (strLists.Count > 0)
            {
                for (int i = 0; i <= strLists.Count; i++)
                {
                    str = "P" + i.ToString();
                    if (!strLists.Contains(str))
                    {
                        break;
                    }
                }
            }
            return str;
        }

        /// <summary>
        /// Collects PipeNumber from pipes on every tab, not only the selected one, walking TabItem
        /// → Canvas content → ContentControl → Viewbox → inner Canvas → Pipe. Items of any other
        /// shape are skipped by exact type checks. A null tabControl gives an empty list, and
        /// duplicate numbers are kept.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static List<string> GetPipeNumbers(TabControl tabControl)
        {
            List<string> strLists = new List<string>();
            if (tabControl != null)
            {
                foreach (object obj2 in tabControl.Items)
                {
                    if (obj2.GetType() == typeof(TabItem))
                    {
                        TabItem item = obj2 as TabItem;
                        if ((item.Content != null) && (item.Content.GetType() == typeof(Canvas)))
                        {
                            Canvas content = item.Content as Canvas;
                            if (content.Children != null)
                            {
                                foreach (object obj3 in content.Children)
                                {
                                    if (obj3.GetType() == typeof(ContentControl))
                                    {
                                        ContentControl control = obj3 as ContentControl;
                                        if (control.Content != null)
                                        {
                                            Viewbox viewbox = control.Content as Viewbox;
                                            if ((viewbox.Child != null) && (viewbox.Child.GetType() == typeof(Canvas)))
                                            {
                                                Canvas child = viewbox.Child as Canvas;
                                                foreach (object obj4 in child.Children)
                                                {
                                                    if (obj4.GetType() == typeof(Pipe))
                                                    {
                                                        Pipe pipe = new Pipe();
                                                        pipe = obj4 as Pipe;
                                                        if (pipe != null)
                                                        {
                                                            strLists.Add(pipe.PipeNumber);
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
            return strLists;
        }

        /// <summary>
        /// Finds the node whose NodeNumber equals the pipe's ForeNodeNumber on the pipe's own
        /// canvas. Returns a new, unattached Node, never null, when the pipe has no canvas parent
        /// or nothing matches.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Node GetForeNodeOfPipe(Pipe pipe)
        {
            Node node = new Node();
            Canvas parent = pipe.Parent as Canvas;
            if (parent != null)
            {
                foreach (object obj2 in parent.Children)
                {
                    if (obj2.GetType() == typeof(Node))
                    {
                        Node node2 = obj2 as Node;
                        if (node2.NodeNumber == pipe.ForeNodeNumber)
                        {
                            node = node2;
                            break;
                        }
                    }
                }
            }
            return node;
        }

        /// <summary>
        /// A pipe's label is found by its displayed text being equal to PipeNumber, so the link
        /// breaks if only one of them changes. Returns a new, unattached PipeNumberShow for a null
        /// canvas or when nothing matches.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static PipeNumberShow FindPipeNumberShow(Canvas canvas, Pipe pipe)
        {
            PipeNumberShow show = new PipeNumberShow();
            if (canvas != null)
            {
                foreach (object obj2 in canvas.Children)
                {
                    if (obj2.GetType() == typeof(PipeNumberShow))
                    {
                        PipeNumberShow show2 = obj2 as PipeNumberShow;
                        if (show2.textBlock.Text == pipe.PipeNumber)
                        {
                            show = show2;
                            break;
                        }
                    }
                }
            }
            return show;
        }

        /// <summary>
        /// Lets pipe labels be dragged: Press click mode fires on mouse-down, and hit testing is
        /// switched on.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void EnablePipeNumberMove(TabControl tabControl)
        {
            Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            foreach (object obj2 in canvas.Children)
            {
                if (obj2.GetType() == typeof(PipeNumberShow))
                {
                    PipeNumberShow show = obj2 as PipeNumberShow;
                    show.IsCanMove = true;
                    show.pipeNumberShowBtn.ClickMode = ClickMode.Press;
                    show.IsHitTestVisible = true;
                }
            }
        }

        /// <summary>
        /// Reverse of FindPipeNumberShow, matching the same text. The first match in child order
        /// wins, and a new Pipe is returned when none matches.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Pipe FindPipeByNumberShow(Canvas canvas, PipeNumberShow pipeNumberShow)
        {
            Pipe pipe = new Pipe();
            foreach (object obj2 in canvas.Children)
            {
                if (obj2.GetType() == typeof(Pipe))
                {
                    Pipe pipe2 = obj2 as Pipe;
                    if (pipeNumberShow.textBlock.Text == pipe2.PipeNumber)
                    {
                        pipe = pipe2;
                        break;
                    }
                }
            }
            return pipe;
        }

        /// <summary>
        /// Mirror of EnablePipeNumberMove: labels become fixed and ignore the mouse.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DisablePipeNumberMove(TabControl tabControl)
        {
            Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            foreach (object obj2 in canvas.Children)
            {
                if (obj2.GetType() == typeof(PipeNumberShow))
                {
                    PipeNumberShow show = obj2 as PipeNumberShow;
                    show.pipeNumberShowBtn.ClickMode = ClickMode.Release;
                    show.IsCanMove = false;
                    show.IsHitTestVisible = false;
                }
            }
        }

        /// <summary>
        /// Fittings name their pipe through FatherPipeNumber. The first fitting on the canvas whose
        /// number matches is returned; otherwise a new, unattached valve is returned. The
        /// FindXOfPipe and FindFatherPipeOfX pairs below follow the same pattern.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DiffPressureValve FindDiffPressureValveOfPipe(Canvas canvas, Pipe pipe)
        {
            DiffPressureValve valve = new DiffPressureValve();
            foreach (object obj2 in canvas.Children)
            {
                if (obj2.GetType() == typeof(DiffPressureValve))
                {
                    DiffPressureValve valve2 = obj2 as DiffPressureValve;
                    if (valve2.FatherPipeNumber == pipe.PipeNumber)
                    {
                        valve = valve2;
                        break;
                    }
                }
            }
            return valve;
        }

        /// <summary>
        /// This lookup returns a new Pipe for a null valve; the similar lookups below read their
        /// argument directly.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Pipe FindFatherPipeOfDiffPressureValve(Canvas canvas, DiffPressureValve diffPressureValve)
        {
            Pipe pipe = new Pipe();
            if (diffPressureValve != null)
            {
                foreach (object obj2 in canvas.Children)
                {
                    if (obj2.GetType() == typeof(Pipe))
                    {
                        Pipe pipe2 = obj2 as Pipe;
                        if (pipe2.PipeNumber == diffPressureValve.FatherPipeNumber)
                        {
                            pipe = pipe2;
                            break;
                        }
                    }
                }
            }
            return pipe;
        }

        /// <summary>
        /// Matches flow control valves by FatherPipeNumber, first match wins.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static FlowControlValve FindFlowControlValveOfPipe(Canvas canvas, Pipe pipe)
        {
            FlowControlValve valve = new FlowControlValve();
            foreach (object obj2 in canvas.Children)
            {
                if (obj2.GetType() == typeof(FlowControlValve))
                {
                    FlowControlValve valve2 = obj2 as FlowControlValve;
                    if (valve2.FatherPipeNumber == pipe.PipeNumber)
                    {
                        valve = valve2;
                        break;
                    }
                }
            }
            return valve;
        }

        /// <summary>
        /// Returns a new Pipe when no pipe carries the valve's FatherPipeNumber.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Pipe FindFatherPipeOfFlowControlValve(Canvas canvas, FlowControlValve flowControlValve)
        {
            Pipe pipe = new Pipe();
            foreach (object obj2 in canvas.Children)
            {
                if (obj2.GetType() == typeof(Pipe))
                {
                    Pipe pipe2 = obj2 as Pipe;
                    if (pipe2.PipeNumber == flowControlValve.FatherPipeNumber)
                    {
                        pipe = pipe2;
                        break;
                    }
                }
            }
            return pipe;
        }

        /// <summary>
        /// Matches balance valves by FatherPipeNumber, first match wins.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static BalanceValve FindBalanceValveOfPipe(Canvas canvas, Pipe pipe)
        {
            BalanceValve valve = new BalanceValve();
            foreach (object obj2 in canvas.Children)
            {
                if (obj2.GetType() == typeof(BalanceValve))
                {
                    BalanceValve valve2 = obj2 as BalanceValve;
                    if (valve2.FatherPipeNumber == pipe.PipeNumber)
                    {
                        valve = valve2;
                        break;
                    }
                }
            }
            return valve;
        }

        /// <summary>
        /// Returns a new Pipe when no pipe carries the balance valve's FatherPipeNumber.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Pipe FindFatherPipeOfBalanceValve(Canvas canvas, BalanceValve balanceValve)
        {
            Pipe pipe = new Pipe();
            foreach (object obj2 in canvas.Children)
            {
                if (obj2.GetType() == typeof(Pipe))
                {
                    Pipe pipe2 = obj2 as Pipe;
                    if (pipe2.PipeNumber == balanceValve.FatherPipeNumber)
                    {
                        pipe = pipe2;
                        break;
                    }
                }
            }
            return pipe;
        }

        /// <summary>
        /// Heat meters carry their pipe's number in PipeNumber rather than FatherPipeNumber.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static HeatMeter FindHeatMeterOfPipe(Canvas canvas, Pipe pipe)
        {
            HeatMeter meter = new HeatMeter();
            foreach (object obj2 in canvas.Children)
            {
                if (obj2.GetType() == typeof(HeatMeter))
                {
                    HeatMeter meter2 = obj2 as HeatMeter;
                    if (meter2.PipeNumber == pipe.PipeNumber)
                    {
                        meter = meter2;
                        break;
                    }
                }
            }
            return meter;
        }

        /// <summary>
        /// Matches the heat meter's PipeNumber against each pipe's PipeNumber.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Pipe FindFatherPipeOfHeatMeter(Canvas canvas, HeatMeter heatMeter)
        {
            Pipe pipe = new Pipe();
            foreach (object obj2 in canvas.Children)
            {
                if (obj2.GetType() == typeof(Pipe))
                {
                    Pipe pipe2 = obj2 as Pipe;
                    if (pipe2.PipeNumber == heatMeter.PipeNumber)
                    {
                        pipe = pipe2;
                        break;
                    }
                }
            }
            return pipe;
        }

        /// <summary>
        /// Returns only the first strainer in child order, although a pipe can count several in
        /// Y_StrainerNumber.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Y_Strainer FindYStrainerOfPipe(Canvas canvas, Pipe pipe)
        {
            Y_Strainer strainer = new Y_Strainer();
            foreach (object obj2 in canvas.Children)
            {
                if (obj2.GetType() == typeof(Y_Strainer))
                {
                    Y_Strainer strainer2 = obj2 as Y_Strainer;
                    if (strainer2.FatherPipeNumber == pipe.PipeNumber)
                    {
                        strainer = strainer2;
                        break;
                    }
                }
            }
            return strainer;
        }

        /// <summary>
        /// Returns a new Pipe when no pipe carries the strainer's FatherPipeNumber.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Pipe FindFatherPipeOfYStrainer(Canvas canvas, Y_Strainer y_Strainer)
        {
            Pipe pipe = new Pipe();
            foreach (object obj2 in canvas.Children)
            {
                if (obj2.GetType() == typeof(Pipe))
                {
                    Pipe pipe2 = obj2 as Pipe;
                    if (pipe2.PipeNumber == y_Strainer.FatherPipeNumber)
                    {
                        pipe = pipe2;
                        break;
                    }
                }
            }
            return pipe;
        }

        /// <summary>
        /// Returns only the first sleeve compensator in child order for the pipe.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static SleeveComp FindSleeveCompOfPipe(Canvas canvas, Pipe pipe)
        {
            SleeveComp comp = new SleeveComp();
            foreach (object obj2 in canvas.Children)
            {
                if (obj2.GetType() == typeof(SleeveComp))
                {
                    SleeveComp comp2 = obj2 as SleeveComp;
                    if (comp2.FatherPipeNumber == pipe.PipeNumber)
                    {
                        comp = comp2;
                        break;
                    }
                }
            }
            return comp;
        }

        /// <summary>
        /// Returns a new Pipe when no pipe carries the sleeve compensator's FatherPipeNumber.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Pipe FindFatherPipeOfSleeveComp(Canvas canvas, SleeveComp sleeveComp)
        {
            Pipe pipe = new Pipe();
            foreach (object obj2 in canvas.Children)
            {
                if (obj2.GetType() == typeof(Pipe))
                {
                    Pipe pipe2 = obj2 as Pipe;
                    if (pipe2.PipeNumber == sleeveComp.FatherPipeNumber)
                    {
                        pipe = pipe2;
                        break;
                    }
                }
            }
            return pipe;
        }

        /// <summary>
        /// Returns only the first bellows compensator in child order for the pipe.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static BellowsComp FindBellowsCompOfPipe(Canvas canvas, Pipe pipe)
        {
            BellowsComp comp = new BellowsComp();
            foreach (object obj2 in canvas.Children)
            {
                if (obj2.GetType() == typeof(BellowsComp))
                {
                    BellowsComp comp2 = obj2 as BellowsComp;
                    if (comp2.FatherPipeNumber == pipe.PipeNumber)
                    {
                        comp = comp2;
                        break;
                    }
                }
            }
            return comp;
        }

        /// <summary>
        /// Returns a new Pipe when no pipe carries the bellows compensator's FatherPipeNumber.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Pipe FindFatherPipeOfBellowsComp(Canvas canvas, BellowsComp bellowsComp)
        {
            Pipe pipe = new Pipe();
            foreach (object obj2 in canvas.Children)
            {
                if (obj2.GetType() == typeof(Pipe))
                {
                    Pipe pipe2 = obj2 as Pipe;
                    if (pipe2.PipeNumber == bellowsComp.FatherPipeNumber)
                    {
                        pipe = pipe2;
                        break;
                    }
                }
            }
            return pipe;
        }

        /// <summary>
        /// Exact string match on PipeNumber; returns a new Pipe when there is none.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Pipe GetPipeByPipeNumber(Canvas canvas, string pipeNumber)
        {
            Pipe pipe = new Pipe();
            foreach (object obj2 in canvas.Children)
            {
                if (obj2.GetType() == typeof(Pipe))
                {
                    Pipe pipe2 = obj2 as Pipe;
                    if (pipe2.PipeNumber == pipeNumber)
                    {
                        pipe = pipe2;
                        break;
                    }
                }
            }
            return pipe;
        }

        /// <summary>
        /// First pipe in child order that starts at the given node. Where several pipes leave one
        /// node, child order decides which is returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Pipe GetPipeByHisForeNodeNumber(Canvas canvas, string foreNodeNumber)
        {
            Pipe pipe = new Pipe();
            foreach (object obj2 in canvas.Children)
            {
                if (obj2.GetType() == typeof(Pipe))
                {
                    Pipe pipe2 = obj2 as Pipe;
                    if (pipe2.ForeNodeNumber == foreNodeNumber)
                    {
                        pipe = pipe2;
                        break;
                    }
                }
            }
            return pipe;
        }

        /// <summary>
        /// First pipe in child order that ends at the given node.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Pipe GetPipeByHisBackNodeNumber(Canvas canvas, string backNodeNumber)
        {
            Pipe pipe = new Pipe();
            foreach (object obj2 in canvas.Children)
            {
                if (obj2.GetType() == typeof(Pipe))
                {
                    Pipe pipe2 = obj2 as Pipe;
                    if (pipe2.BackNodeNumber == backNodeNumber)
                    {
                        pipe = pipe2;
                        break;
                    }
                }
            }
            return pipe;
        }

        /// <summary>
        /// The pipe feeding a house is the one whose back node is the house's ForeNodeNumber,
        /// searched on the house's own canvas.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Pipe GetForePipeByHouse(House house)
        {
            Pipe pipe = new Pipe();
            Canvas canvas = house.Parent as Canvas;
            return GetPipeByHisBackNodeNumber(canvas, house.ForeNodeNumber);
        }

        /// <summary>
        /// The pipe leaving a house is the one whose fore node is the house's BackNodeNumber.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Pipe GetBackPipeByHouse(House house)
        {
            Pipe pipe = new Pipe();
            Canvas canvas = house.Parent as Canvas;
            return GetPipeByHisForeNodeNumber(canvas, house.BackNodeNumber);
        }

        /// <summary>
        /// Another pipe that starts at the same node as pipe, compared by reference to skip pipe
        /// itself. Returns a new Pipe if that node has no other outgoing pipe.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Pipe GetDivisionTeeBrotherPipe(Pipe pipe)
        {
            Pipe pipe2 = new Pipe();
            Canvas parent = pipe.Parent as Canvas;
            foreach (object obj2 in parent.Children)
            {
                if (obj2.GetType() == typeof(Pipe))
                {
                    Pipe pipe3 = obj2 as Pipe;
                    if ((pipe3.ForeNodeNumber == pipe.ForeNodeNumber) && (pipe3 != pipe))
                    {
                        pipe2 = pipe3;
                        break;
                    }
                }
            }
            return pipe2;
        }

        /// <summary>
        /// Another pipe that ends at the same node as pipe. Returns a new Pipe if that node has no
        /// other incoming pipe.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Pipe GetCombinationTeeBrotherPipe(Pipe pipe)
        {
            Pipe pipe2 = new Pipe();
            Canvas parent = pipe.Parent as Canvas;
            foreach (object obj2 in parent.Children)
            {
                if (obj2.GetType() == typeof(Pipe))
                {
                    Pipe pipe3 = obj2 as Pipe;
                    if ((pipe3.BackNodeNumber == pipe.BackNodeNumber) && (pipe3 != pipe))
                    {
                        pipe2 = pipe3;
                        break;
                    }
                }
            }
            return pipe2;
        }

        /// <summary>
        /// Applies a new pipe style, style index and roughness to every pipe on the selected tab.
        /// Pipes with a fixed size (IsSetPipeSize) also get SetPipeSize refreshed from the
        /// PipeTable rows of the new style. The row at the pipe's SetPipeSizeIndex supplies column
        /// 2; for example, index 3 takes the third column of the fourth row returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ChangePipeParameters(TabControl tabControl, string pipeStyle, int pipeStyleIndex, double pipeRoughtness)
        {
            Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            foreach (object obj2 in canvas.Children)
            {
                if (obj2.GetType() == typeof(Pipe))
                {
                    Pipe pipe = obj2 as Pipe;
                    pipe.PipeStyle = pipeStyle;
                    pipe.PipeStyleIndex = pipeStyleIndex;
                    pipe.Roughtness = pipeRoughtness;
                    if (pipe.IsSetPipeSize)
                    {
                        string myConnectionString = ConnectionStringProvider.GetHchdConnectionString();
                        SqlConnection connection = new SqlConnection(myConnectionString);
                        try
                        {
                            connection.Open();
                            // Parameterised query. A null style is sent as an empty string.
                            string selectCommandText = "select * from PipeTable where PipeStyleNumber = @PipeStyleNumber";
                            DataSet dataSet = new DataSet();
                            using (SqlDataAdapter adapter = new SqlDataAdapter(selectCommandText, myConnectionString))
                            {
                                adapter.SelectCommand.Parameters.AddWithValue("@PipeStyleNumber", pipe.PipeStyle ?? string.Empty);
                                adapter.Fill(dataSet);
                            }
                            // If the new style returns fewer than SetPipeSizeIndex + 1 rows,
                            // indexing throws and the catch reports it. That pipe then keeps its
                            // old SetPipeSize, and the loop moves on.
                            pipe.SetPipeSize = dataSet.Tables[0].Rows[pipe.SetPipeSizeIndex][2].ToString();
                        }
                        catch (Exception exception)
                        {
                            MessageBox.Show(exception.Message);
                        }
                        finally
                        {
                            // Runs whether or not Open succeeded.
                            connection.Close();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the pipe whose red or blue line button has keyboard focus, or a new Pipe when
        /// none does.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Pipe FindFocusPipe(object sender)
        {
            Pipe pipe = new Pipe();
            TabControl tabControl = sender as TabControl;
            Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            foreach (object obj2 in canvas.Children)
            {
                if (obj2.GetType() == typeof(Pipe))
                {
                    Pipe pipe2 = obj2 as Pipe;
                    if (pipe2.PipeLines.RedLine.IsFocused || pipe2.PipeLines.BlueLine.IsFocused)
                    {
                        pipe = pipe2;
                        break;
                    }
                }
            }
            return pipe;
        }

        /// <summary>
        /// Deletes the focused pipe. A differential pressure valve is removed through
        /// DiffPressureValveOperate first; ReMovePipe then removes the pipe and its other
        /// attachments.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void FindFocusPipeToDelete(object sender)
        {
            TabControl tabControl = sender as TabControl;
            Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            foreach (object obj2 in canvas.Children)
            {
                if (obj2.GetType() == typeof(Pipe))
                {
                    Pipe removePipe = obj2 as Pipe;
                    if (removePipe.PipeLines.RedLine.IsFocused || removePipe.PipeLines.BlueLine.IsFocused)
                    {
                        if (removePipe.HasDiffPressureValve)
                        {
                            DiffPressureValve diffPressureValveByPipe = DiffPressureValveOperate.GetDiffPressureValveByPipe(removePipe);
                            DiffPressureValveOperate.RemoveDiffPressureValve(diffPressureValveByPipe);
                            // Leaves the loop right after removal, because the canvas children
                            // being enumerated have just changed.
                            ReMovePipe(removePipe);
                            break;
                        }
                        ReMovePipe(removePipe);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Toggles the focused pipe between supply (red, ShowStyle 1) and return (blue, ShowStyle
        /// 2). Only the first focused pipe found is changed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void FindFocusPipeToChangeColor(object sender)
        {
            TabControl tabControl = sender as TabControl;
            Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            foreach (object obj2 in canvas.Children)
            {
                if (obj2.GetType() == typeof(Pipe))
                {
                    Pipe pipe = obj2 as Pipe;
                    if (pipe.PipeLines.RedLine.IsFocused || pipe.PipeLines.BlueLine.IsFocused)
                    {
                        if (pipe.PipeLines.BlueLine.Visibility == Visibility.Visible)
                        {
                            pipe.PipeLines.RedLine.Visibility = Visibility.Visible;
                            pipe.PipeLines.BlueLine.Visibility = Visibility.Hidden;
                            pipe.ShowStyle = 1;
                            break;
                        }
                        pipe.PipeLines.RedLine.Visibility = Visibility.Hidden;
                        pipe.PipeLines.BlueLine.Visibility = Visibility.Visible;
                        pipe.ShowStyle = 2;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Deletes a pipe and everything tied to it from its canvas. The node counters raised by
        /// SetPipe are lowered first. Then the number label, valves, heat meter, strainers and
        /// compensators are removed. If the pipe fed a differential pressure valve's control line,
        /// that link and the line are removed too. The pipe itself goes last, so removePipe.Parent
        /// stays set while attached items are looked up.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ReMovePipe(Pipe removePipe)
        {
            Canvas parent = removePipe.Parent as Canvas;
            string foreNodeNumber = removePipe.ForeNodeNumber;
            Node foreNode = new Node();
            foreNode = NodeOperate.FindNode(parent, foreNodeNumber);
            foreNode.ExitPipeNumber--;
            foreNode.ExitNumber--;
            string backNodeNumber = removePipe.BackNodeNumber;
            Node backNode = new Node();
            backNode = NodeOperate.FindNode(parent, backNodeNumber);
            backNode.EnterPipeNumber--;
            backNode.EnterNumber--;
            PipeNumberShow existPipeNumberShow = FindPipeNumberShow(parent, removePipe);
            // Finding the label relies on its text still being equal to PipeNumber.
            parent.Children.Remove(existPipeNumberShow);
            // Each kind of fitting is located through its own operation class and removed from
            // this same canvas.
            if (removePipe.HasDiffPressureValve)
            {
                DiffPressureValve existDiffPressureValve = DiffPressureValveOperate.GetDiffPressureValveByPipe(removePipe);
                parent.Children.Remove(existDiffPressureValve);
            }
            if (removePipe.HasFlowControlValve)
            {
                FlowControlValve existFlowControlValve = FlowControlValveOperate.GetFlowControlValveByPipe(removePipe);
                parent.Children.Remove(existFlowControlValve);
            }
            if (removePipe.HasBalanceValve)
            {
                BalanceValve existBalanceValve = BalanceValveManager.FindBalanceValve(removePipe);
                parent.Children.Remove(existBalanceValve);
            }
            if (removePipe.HasHeatMeter)
            {
                HeatMeter existHeatMeter = HeatMeterDragHelper.FindHeatMeter(removePipe);
                parent.Children.Remove(existHeatMeter);
            }
            // Runs one lookup and removal per recorded strainer, so Y_StrainerNumber 2 means two
            // passes. The loops for bellows and sleeve compensators below work the same way.
            if (removePipe.Y_StrainerNumber > 0)
            {
                for (int i = 0; i < removePipe.Y_StrainerNumber; i++)
                {
                    Y_Strainer existY_Strainer = StrainerDragController.FindStrainerForPipe(removePipe);
                    parent.Children.Remove(existY_Strainer);
                }
            }
            if (removePipe.BellowsCompNumber > 0)
            {
                for (int j = 0; j < removePipe.BellowsCompNumber; j++)
                {
                    BellowsComp existBellowsComp = BellowsCompLayout.FindBellowsCompForPipe(removePipe);
                    parent.Children.Remove(existBellowsComp);
                }
            }
            if (removePipe.SleeveCompNumber > 0)
            {
                for (int k = 0; k < removePipe.SleeveCompNumber; k++)
                {
                    SleeveComp existSleeveComp = SleeveDragHandler.FindSleeveForPipe(removePipe);
                    parent.Children.Remove(existSleeveComp);
                }
            }
            // Every differential pressure valve using this pipe's control line is unlinked before
            // the line itself is deleted.
            if (removePipe.IsGavePressureToDiffPressureValve)
            {
                foreach (object obj2 in parent.Children)
                {
                    if (obj2.GetType() == typeof(DiffPressureValve))
                    {
                        DiffPressureValve valve2 = obj2 as DiffPressureValve;
                        if (valve2.ControlLineNumber == removePipe.ControlLineNumber)
                        {
                            // The empty number detaches the valve from the control line about to
                            // be deleted.
                            valve2.ControlLineNumber = "";
                            valve2.HasControlLine = false;
                            valve2.HasGetPressurePipe = false;
                        }
                    }
                }
                ControlLineOperate.FindControlLineToDelete(parent, removePipe.ControlLineNumber);
            }
            parent.Children.Remove(removePipe);
        }

        /// <summary>
        /// Hands each pipe on the selected tab, together with its number label, to FillPipeTable. A
        /// null tabControl writes nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void FillSavePipeTable(TabControl tabControl, DataSet ds)
        {
            if (tabControl != null)
            {
                Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
                foreach (object obj2 in canvas.Children)
                {
                    if (obj2.GetType() == typeof(Pipe))
                    {
                        Pipe pipe = obj2 as Pipe;
                        PipeNumberShow pipeNumberShow = FindPipeNumberShow(canvas, pipe);
                        DataSetOperate.ForSaveDataSetOperate.FillPipeTable(ds, pipe, pipeNumberShow);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds pipes from the "PipeTable" table onto the selected tab, one BuildPipeByData
        /// call per row. Nodes must already be on the canvas, because each pipe binds to the nodes
        /// it finds by number.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void BuildPipeFromSaveDataSet(TabControl tabControl, DataSet ds)
        {
            if (tabControl != null)
            {
                Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
                DataTable table = ds.Tables["PipeTable"];
                foreach (DataRow row in table.Rows)
                {
                    BuildPipeByData(canvas, row);
                }
            }
        }

        /// <summary>
        /// Recreates one saved pipe. It copies the row's fields, binds the start to the fore node
        /// as DrawingPipe does, and binds angle, rotation and width to both nodes as SetPipe does,
        /// then adds the pipe and its label. Unlike SetPipe, it keeps the saved PipeNumber and
        /// doesn't change node counters. Any exception, such as a missing column or a DBNull that
        /// Convert can't turn into a number, is shown in a message box and ends work on that row.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void BuildPipeByData(Canvas canvas, DataRow row)
        {
            try
            {
                Pipe pipe = new Pipe();
                // A ShowStyle other than 1 or 2 leaves the Pipe's default line visibility and
                // ShowStyle.
                if (Convert.ToInt32(row["ShowStyle"]) == 1)
                {
                    pipe.PipeLines.RedLine.Visibility = Visibility.Visible;
                    pipe.PipeLines.BlueLine.Visibility = Visibility.Hidden;
                    pipe.ShowStyle = 1;
                }
                if (Convert.ToInt32(row["ShowStyle"]) == 2)
                {
                    pipe.PipeLines.RedLine.Visibility = Visibility.Hidden;
                    pipe.PipeLines.BlueLine.Visibility = Visibility.Visible;
                    pipe.ShowStyle = 2;
                }
                pipe.PipeNumber = Convert.ToString(row["PipeNumber"]);
                pipe.ForeNodeNumber = Convert.ToString(row["ForeNodeNumber"]);
                pipe.BackNodeNumber = Convert.ToString(row["BackNodeNumber"]);
                pipe.IntForeNodeNumber = Convert.ToInt32(row["IntForeNodeNumber"]);
                pipe.IntBackNodeNumber = Convert.ToInt32(row["IntBackNodeNumber"]);
                pipe.InitDistance = Convert.ToDouble(row["InitDistance"]);
                pipe.InitAngle = Convert.ToDouble(row["InitAngle"]);
                pipe.Distance = Convert.ToDouble(row["Distance"]);
                // Angle is bound below, so this saved value is replaced once the binding supplies
                // a value.
                pipe.Angle = Convert.ToDouble(row["Angle"]);
                pipe.PipeStyle = Convert.ToString(row["PipeStyle"]);
                pipe.PipeStyleIndex = Convert.ToInt32(row["PipeStyleIndex"]);
                pipe.HasDiffPressureValve = Convert.ToBoolean(row["HasDiffPressureValve"]);
                pipe.HasFlowControlValve = Convert.ToBoolean(row["HasFlowControlValve"]);
                pipe.HasBalanceValve = Convert.ToBoolean(row["HasBalanceValve"]);
                pipe.HasY_Strainer = Convert.ToBoolean(row["HasY_Strainer"]);
                pipe.Y_StrainerNumber = Convert.ToInt32(row["Y_StrainerNumber"]);
                pipe.HasBellowsComp = Convert.ToBoolean(row["HasBellowsComp"]);
                pipe.BellowsCompNumber = Convert.ToInt32(row["BellowsCompNumber"]);
                pipe.HasSleeveComp = Convert.ToBoolean(row["HasSleeveComp"]);
                pipe.SleeveCompNumber = Convert.ToInt32(row["SleeveCompNumber"]);
                pipe.Length = Convert.ToDouble(row["Length"]);
                pipe.IntElbowNumber = Convert.ToInt32(row["IntElbowNumber"]);
                pipe.IntReturnElbowNumber = Convert.ToInt32(row["IntReturnElbowNumber"]);
                pipe.IntBackAndForthElbowNumber = Convert.ToInt32(row["IntBackAndForthElbowNumber"]);
                pipe.IntStopValveNumber = Convert.ToInt32(row["IntStopValveNumber"]);
                pipe.IntGateValveNumber = Convert.ToInt32(row["IntGateValveNumber"]);
                // Filled from the IntBallValveNumber column; the row's column names are the save
                // format's, not the property names.
                pipe.IntButterflyValveNumber = Convert.ToInt32(row["IntBallValveNumber"]);
                pipe.IsSetPipeSize = Convert.ToBoolean(row["IsSetPipeSize"]);
                pipe.SetPipeSize = Convert.ToString(row["SetPipeSize"]);
                pipe.SetPipeSizeIndex = Convert.ToInt32(row["SetPipeSizeIndex"]);
                pipe.BalanceValveStyle = Convert.ToString(row["BalanceValveStyle"]);
                pipe.BalanceValveStyleIndex = Convert.ToInt32(row["BalanceValveStyleIndex"]);
                pipe.DiffPressureValveStyle = Convert.ToString(row["DiffPressureValveStyle"]);
                pipe.DiffPressureValveStyleIndex = Convert.ToInt32(row["DiffPressureValveStyleIndex"]);
                pipe.FlowControlValveStyle = Convert.ToString(row["FlowControlValveStyle"]);
                pipe.FlowControlValveStyleIndex = Convert.ToInt32(row["FlowControlValveStyleIndex"]);
                pipe.Roughtness = Convert.ToDouble(row["Roughtness"]);
                pipe.IsGavePressureToDiffPressureValve = Convert.ToBoolean(row["IsGavePressureToDiffPressureValve"]);
                pipe.GavePressureValvePipeNumber = Convert.ToString(row["GavePressureValvePipeNumber"]);
                pipe.ControlLineNumber = Convert.ToString(row["ControlLineNumber"]);
                pipe.BalanceValveMinAuthority = Convert.ToDouble(row["BalanceValveMinAuthority"]);
                pipe.BalanceValveMinReductionFactor = Convert.ToDouble(row["BalanceValveMinReductionFactor"]);
                pipe.BalanceValveMaxReductionFactor = Convert.ToDouble(row["BalanceValveMaxReductionFactor"]);
                pipe.DiffPressureValveMaxFlowReductionFactor = Convert.ToDouble(row["DiffPressureValveMaxFlowReductionFactor"]);
                pipe.DiffPressureValveMinAuthority = Convert.ToDouble(row["DiffPressureValveMinAuthority"]);
                pipe.DiffPressureValveMinControlPressAmplificationFactor = Convert.ToDouble(row["DiffPressureValveMinControlPressAmplificationFactor"]);
                pipe.DiffPressureValveMinWorkPressAmplificationFactor = Convert.ToDouble(row["DiffPressureValveMinWorkPressAmplificationFactor"]);
                TransformGroup group = new TransformGroup();
                RotateTransform item = new RotateTransform();
                group.Children.Add(item);
                item.CenterX = 0.0;
                item.CenterY = initPipeHeight / 2.0;
                pipe.RenderTransform = group;
                Node foreNode = new Node();
                // Nodes are found by number on this canvas. The bindings below need the actual
                // node objects, so nodes have to be loaded before pipes.
                foreNode = NodeOperate.FindNode(canvas, pipe.ForeNodeNumber);
                Binding binding = new Binding
                {
                    Source = foreNode,
                    Path = new PropertyPath("(Canvas.Left)", new object[0]),
                    Converter = Application.Current.FindResource("GetCanvasLeft") as IValueConverter
                };
                Binding binding2 = new Binding
                {
                    Source = foreNode,
                    Path = new PropertyPath("(Canvas.Top)", new object[0]),
                    Converter = Application.Current.FindResource("GetCanvasTop") as IValueConverter
                };
                pipe.SetBinding(Canvas.LeftProperty, binding);
                pipe.SetBinding(Canvas.TopProperty, binding2);
                // Placeholder until the Width binding below takes over.
                pipe.Width = initPipeHeight;
                Node backNode = new Node();
                backNode = NodeOperate.FindNode(canvas, pipe.BackNodeNumber);
                // Separate raw-position bindings feed the angle and width, as in SetPipe.
                Binding binding3 = new Binding
                {
                    Source = foreNode,
                    Path = new PropertyPath("(Canvas.Left)", new object[0])
                };
                Binding binding4 = new Binding
                {
                    Source = foreNode,
                    Path = new PropertyPath("(Canvas.Top)", new object[0])
                };
                Binding binding5 = new Binding
                {
                    Source = backNode,
                    Path = new PropertyPath("(Canvas.Left)", new object[0])
                };
                Binding binding6 = new Binding
                {
                    Source = backNode,
                    Path = new PropertyPath("(Canvas.Top)", new object[0])
                };
                MultiBinding binding7 = new MultiBinding();
                binding7.Bindings.Add(binding3);
                binding7.Bindings.Add(binding4);
                binding7.Bindings.Add(binding5);
                binding7.Bindings.Add(binding6);
                binding7.Converter = new AngleConverter();
                pipe.SetBinding(Pipe.AngleProperty, binding7);
                BindingOperations.SetBinding(item, RotateTransform.AngleProperty, binding7);
                MultiBinding binding9 = new MultiBinding();
                binding9.Bindings.Add(binding3);
                binding9.Bindings.Add(binding4);
                binding9.Bindings.Add(binding5);
                binding9.Bindings.Add(binding6);
                binding9.Converter = new DistanceConverter();
                pipe.SetBinding(FrameworkElement.WidthProperty, binding9);
                pipe.PipeLines.RedLine.ClickMode = ClickMode.Release;
                pipe.PipeLines.BlueLine.ClickMode = ClickMode.Release;
                // Loaded pipes start without hit testing, like pipes finished by SetPipe.
                pipe.IsHitTestVisible = false;
                pipe.AddHandler(UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(PipeOperate.OpenPipePropertyWindowByDoubleClick), true);
                canvas.Children.Add(pipe);
                PipeNumberBinder.AddPipeNumberFromRow(canvas, row, pipe);
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message);
            }
        }

        /// <summary>
        /// Gives the same result as GetAngleByTwoPoints, with the points passed as coordinates.
        /// AngleConverter uses this method.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double GetAngleByFourNumber(double x1, double y1, double x2, double y2)
        {
            if (x1 == x2)
            {
                if (y2 > y1)
                {
                    return 90.0;
                }
                return 270.0;
            }
            if (y2 == y1)
            {
                if (x2 > x1)
                {
                    return 0.0;
                }
                return 180.0;
            }
            return ((Math.Atan2(y2 - y1, x2 - x1) * 180.0) / Math.PI);
        }

        /// <summary>
        /// Loads a saved pipe with its direction reversed. The row's back node becomes the pipe's
        /// fore node and vice versa, with the integer numbers swapped alike, so the pipe runs from
        /// the old end to the old start. The saved InitAngle and Angle are not read. A reversed
        /// direction differs by 180°; for example, a 30° pipe becomes −150°. There is no try/catch,
        /// so a bad row throws to the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void BuildPipeByDataChangeArrow(Canvas canvas, DataRow row)
        {
            Pipe pipe = new Pipe();
            if (Convert.ToInt32(row["ShowStyle"]) == 1)
            {
                pipe.PipeLines.RedLine.Visibility = Visibility.Visible;
                pipe.PipeLines.BlueLine.Visibility = Visibility.Hidden;
                pipe.ShowStyle = 1;
            }
            if (Convert.ToInt32(row["ShowStyle"]) == 2)
            {
                pipe.PipeLines.RedLine.Visibility = Visibility.Hidden;
                pipe.PipeLines.BlueLine.Visibility = Visibility.Visible;
                pipe.ShowStyle = 2;
            }
            pipe.PipeNumber = Convert.ToString(row["PipeNumber"]);
            // The swap: ForeNodeNumber takes the row's BackNodeNumber and BackNodeNumber takes the
            // row's ForeNodeNumber.
            pipe.ForeNodeNumber = Convert.ToString(row["BackNodeNumber"]);
            pipe.BackNodeNumber = Convert.ToString(row["ForeNodeNumber"]);
            pipe.IntForeNodeNumber = Convert.ToInt32(row["IntBackNodeNumber"]);
            pipe.IntBackNodeNumber = Convert.ToInt32(row["IntForeNodeNumber"]);
            pipe.InitDistance = Convert.ToDouble(row["InitDistance"]);
            pipe.Distance = Convert.ToDouble(row["Distance"]);
            pipe.PipeStyle = Convert.ToString(row["PipeStyle"]);
            pipe.PipeStyleIndex = Convert.ToInt32(row["PipeStyleIndex"]);
            pipe.HasDiffPressureValve = Convert.ToBoolean(row["HasDiffPressureValve"]);
            pipe.HasFlowControlValve = Convert.ToBoolean(row["HasFlowControlValve"]);
            pipe.HasBalanceValve = Convert.ToBoolean(row["HasBalanceValve"]);
            pipe.HasY_Strainer = Convert.ToBoolean(row["HasY_Strainer"]);
            pipe.Y_StrainerNumber = Convert.ToInt32(row["Y_StrainerNumber"]);
            pipe.HasBellowsComp = Convert.ToBoolean(row["HasBellowsComp"]);
            pipe.BellowsCompNumber = Convert.ToInt32(row["BellowsCompNumber"]);
            pipe.HasSleeveComp = Convert.ToBoolean(row["HasSleeveComp"]);
            pipe.SleeveCompNumber = Convert.ToInt32(row["SleeveCompNumber"]);
            pipe.Length = Convert.ToDouble(row["Length"]);
            pipe.IntElbowNumber = Convert.ToInt32(row["IntElbowNumber"]);
            pipe.IntReturnElbowNumber = Convert.ToInt32(row["IntReturnElbowNumber"]);
            pipe.IntBackAndForthElbowNumber = Convert.ToInt32(row["IntBackAndForthElbowNumber"]);
            pipe.IntStopValveNumber = Convert.ToInt32(row["IntStopValveNumber"]);
            pipe.IntGateValveNumber = Convert.ToInt32(row["IntGateValveNumber"]);
            pipe.IntButterflyValveNumber = Convert.ToInt32(row["IntBallValveNumber"]);
            pipe.IsSetPipeSize = Convert.ToBoolean(row["IsSetPipeSize"]);
            pipe.SetPipeSize = Convert.ToString(row["SetPipeSize"]);
            pipe.SetPipeSizeIndex = Convert.ToInt32(row["SetPipeSizeIndex"]);
            pipe.BalanceValveStyle = Convert.ToString(row["BalanceValveStyle"]);
            pipe.BalanceValveStyleIndex = Convert.ToInt32(row["BalanceValveStyleIndex"]);
            pipe.DiffPressureValveStyle = Convert.ToString(row["DiffPressureValveStyle"]);
            pipe.DiffPressureValveStyleIndex = Convert.ToInt32(row["DiffPressureValveStyleIndex"]);
            pipe.FlowControlValveStyle = Convert.ToString(row["FlowControlValveStyle"]);
            pipe.FlowControlValveStyleIndex = Convert.ToInt32(row["FlowControlValveStyleIndex"]);
            pipe.Roughtness = Convert.ToDouble(row["Roughtness"]);
            pipe.IsGavePressureToDiffPressureValve = Convert.ToBoolean(row["IsGavePressureToDiffPressureValve"]);
            pipe.GavePressureValvePipeNumber = Convert.ToString(row["GavePressureValvePipeNumber"]);
            pipe.ControlLineNumber = Convert.ToString(row["ControlLineNumber"]);
            pipe.BalanceValveMinAuthority = Convert.ToDouble(row["BalanceValveMinAuthority"]);
            pipe.BalanceValveMinReductionFactor = Convert.ToDouble(row["BalanceValveMinReductionFactor"]);
            pipe.BalanceValveMaxReductionFactor = Convert.ToDouble(row["BalanceValveMaxReductionFactor"]);
            pipe.DiffPressureValveMaxFlowReductionFactor = Convert.ToDouble(row["DiffPressureValveMaxFlowReductionFactor"]);
            pipe.DiffPressureValveMinAuthority = Convert.ToDouble(row["DiffPressureValveMinAuthority"]);
            pipe.DiffPressureValveMinControlPressAmplificationFactor = Convert.ToDouble(row["DiffPressureValveMinControlPressAmplificationFactor"]);
            pipe.DiffPressureValveMinWorkPressAmplificationFactor = Convert.ToDouble(row["DiffPressureValveMinWorkPressAmplificationFactor"]);
            Node foreNode = new Node();
            foreNode = NodeOperate.FindNode(canvas, pipe.ForeNodeNumber);
            Binding binding = new Binding
            {
                Source = foreNode,
                Path = new PropertyPath("(Canvas.Left)", new object[0]),
                Converter = Application.Current.FindResource("GetCanvasLeft") as IValueConverter
            };
            Binding binding2 = new Binding
            {
                Source = foreNode,
                Path = new PropertyPath("(Canvas.Top)", new object[0]),
                Converter = Application.Current.FindResource("GetCanvasTop") as IValueConverter
            };
            pipe.SetBinding(Canvas.LeftProperty, binding);
            pipe.SetBinding(Canvas.TopProperty, binding2);
            pipe.Width = initPipeHeight;
            Node backNode = new Node();
            backNode = NodeOperate.FindNode(canvas, pipe.BackNodeNumber);
            TransformGroup group = new TransformGroup();
            RotateTransform item = new RotateTransform();
            group.Children.Add(item);
            item.CenterX = 0.0;
            item.CenterY = initPipeHeight / 2.0;
            pipe.RenderTransform = group;
            group = pipe.RenderTransform as TransformGroup;
            item = group.Children[0] as RotateTransform;
            item.CenterX = 0.0;
            item.CenterY = initPipeHeight / 2.0;
            Binding binding3 = new Binding
            {
                Source = foreNode,
                Path = new PropertyPath("(Canvas.Left)", new object[0])
            };
            Binding binding4 = new Binding
            {
                Source = foreNode,
                Path = new PropertyPath("(Canvas.Top)", new object[0])
            };
            Binding binding5 = new Binding
            {
                Source = backNode,
                Path = new PropertyPath("(Canvas.Left)", new object[0])
            };
            Binding binding6 = new Binding
            {
                Source = backNode,
                Path = new PropertyPath("(Canvas.Top)", new object[0])
            };
            MultiBinding binding7 = new MultiBinding();
            binding7.Bindings.Add(binding3);
            binding7.Bindings.Add(binding4);
            binding7.Bindings.Add(binding5);
            binding7.Bindings.Add(binding6);
            binding7.Converter = new AngleConverter();
            pipe.SetBinding(Pipe.AngleProperty, binding7);
            BindingOperations.SetBinding(item, RotateTransform.AngleProperty, binding7);
            MultiBinding binding9 = new MultiBinding();
            binding9.Bindings.Add(binding3);
            binding9.Bindings.Add(binding4);
            binding9.Bindings.Add(binding5);
            binding9.Bindings.Add(binding6);
            binding9.Converter = new DistanceConverter();
            pipe.SetBinding(FrameworkElement.WidthProperty, binding9);
            // InitAngle is copied from Angle after its binding to the swapped nodes has been set,
            // rather than from the row.
            pipe.InitAngle = pipe.Angle;
            pipe.PipeLines.RedLine.ClickMode = ClickMode.Release;
            pipe.PipeLines.BlueLine.ClickMode = ClickMode.Release;
            pipe.IsHitTestVisible = false;
            pipe.AddHandler(UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(PipeOperate.OpenPipePropertyWindowByDoubleClick), true);
            canvas.Children.Add(pipe);
            PipeNumberBinder.AddPipeNumberFromRow(canvas, row, pipe);
        }

        /// <summary>
        /// Reversed-direction counterpart of BuildPipeFromSaveDataSet. An exception from one row
        /// stops the loop for the rows after it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void BuildPipeFromSaveDataSetChangeArrow(TabControl tabControl, DataSet ds)
        {
            if (tabControl != null)
            {
                Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
                DataTable table = ds.Tables["PipeTable"];
                foreach (DataRow row in table.Rows)
                {
                    BuildPipeByDataChangeArrow(canvas, row);
                }
            }
        }

        /// <summary>
        /// Shared drag flag; the property adds no logic over the field.
        /// </summary>
        public static bool IsDragMove
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return isDragMove;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                isDragMove = value;
            }
        }

        /// <summary>
        /// Turns the four bound node coordinates (start left, start top, end left, end top) into
        /// the pipe's angle through PipeOperate.GetAngleByFourNumber.
        /// </summary>
        public class AngleConverter : IMultiValueConverter
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            object IMultiValueConverter.Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                return PipeOperate.GetAngleByFourNumber(Convert.ToDouble(values[0]), Convert.ToDouble(values[1]), Convert.ToDouble(values[2]), Convert.ToDouble(values[3]));
            }

            /// <summary>
            /// Only one-way use is supported; any write-back through the binding throws
            /// NotSupportedException.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            object[] IMultiValueConverter.ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
            {
                throw new NotSupportedException();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private double GetAngleByFourNumber(double x1, double y1, double x2, double y2)
            {
                if (x1 == x2)
                {
                    if (y2 > y1)
                    {
                        return 90.0;
                    }
                    return 270.0;
                }
                if (y2 == y1)
                {
                    if (x2 > x1)
                    {
                        return 0.0;
                    }
                    return 180.0;
                }
                return ((Math.Atan2(y2 - y1, x2 - x1) * 180.0) / Math.PI);
            }
        }

        /// <summary>
        /// Euclidean distance between the two bound corners, used as the pipe's Width. For example,
        /// (10,20) and (40,60) give sqrt(900 + 1600) = 50.
        /// </summary>
        public class DistanceConverter : IMultiValueConverter
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            object IMultiValueConverter.Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                return GetDistanceByTowPoint(Convert.ToDouble(values[0]), Convert.ToDouble(values[1]), Convert.ToDouble(values[2]), Convert.ToDouble(values[3]));
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            object[] IMultiValueConverter.ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
            {
                // Width and the other bound targets are never written back through this converter;
                // an attempt throws.
                throw new NotSupportedException();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private double GetDistanceByTowPoint(double x1, double y1, double x2, double y2)
            {
                return Math.Sqrt((((x2 - x1) * (x2 - x1)) + ((y2 - y1) * (y2 - y1))));
            }
        }

        /// <summary>
        /// Slope dy/dx of the two points. With double division, a vertical pair gives ±Infinity and
        /// identical points give NaN; for example, (0,0) and (0,5) give +Infinity.
        /// </summary>
        public class SlopeConverter : IMultiValueConverter
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            object IMultiValueConverter.Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                return GetSlope(Convert.ToDouble(values[0]), Convert.ToDouble(values[1]), Convert.ToDouble(values[2]), Convert.ToDouble(values[3]));
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            object[] IMultiValueConverter.ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
            {
                throw new NotSupportedException();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private double GetSlope(double x1, double y1, double x2, double y2)
            {
                return ((y2 - y1) / (x2 - x1));
            }
        }
    }
}
