/*
 * Reads the pipes, nodes, houses and valves on a heating-network canvas, walks along them by
 * matching node numbers, and hands the network to native loop-finding routines on
 * ZALVALIX.MainWindow, mapping the pipe numbers they return back to Pipe objects. The walk helpers
 * treat a pipe's fore node as its upstream end and its back node as its downstream end, and cross
 * a house by jumping between its end nodes. The five loop methods share one pattern: marshal each
 * node and pipe into its own unmanaged block, call the native routine, read back per-loop counts
 * and a flat run of pipe numbers, then free every block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Runtime.InteropServices;

using ZALVALIX.ClassLibrary;

namespace CalculateFacade {
    /// <summary>
    /// Has only static methods and no fields, so no state survives between calls. Every method
    /// rebuilds what it needs from the canvas and the tab control it is given.
    /// </summary>
    class PipeNetworkQueries {
        /// <summary>
        /// Collects the Pipe children of the selected tab's inner canvas in their child order,
        /// giving an empty list when there are none. The test compares exact runtime types, so an
        /// element of a class derived from Pipe is left out, unlike with an 'is' check. The loop
        /// methods marshal this list in the same order and search it again when mapping returned
        /// numbers back to Pipe objects.
        /// </summary>
        public static List<Pipe> GetPipes(TabControl TabControlSystems)
        {
            List<Pipe> Pipes = new List<Pipe>();
            Canvas CanvasSystem = new Canvas();
            CanvasSystem = App.Canvases.CanvasTabHelper.GetSelectedTabInnerCanvas(TabControlSystems);
            
            foreach (UIElement UI in CanvasSystem.Children)
            {
                if (UI.GetType() == typeof(Pipe))
                {
                    Pipe p = UI as Pipe;
                    Pipes.Add(p);
                }
            }
            return Pipes;
        }
        /// <summary>
        /// Builds a PIPE_STRUCT for each pipe at the same index as in the list, which is how the
        /// loop methods line up the pointer array with the Pipe objects. An empty list gives an
        /// empty array.
        /// </summary>
        private static ZALVALIX.MainWindow.PIPE_STRUCT[] ToPipeStructs(List<Pipe> pipes)
        {
            int cnt = pipes.Count();
            ZALVALIX.MainWindow.PIPE_STRUCT[] PipeStructs = new ZALVALIX.MainWindow.PIPE_STRUCT[cnt];
            for (int i = 0; i < cnt; i++)
            {
                PipeStructs[i] = new ZALVALIX.MainWindow.PIPE_STRUCT();
                
                PipeStructs[i].headLoad = pipes[i].HeatLoad;
                // The pipe number text loses its first character and the rest is parsed as a
                // base-10 integer, so a text such as "A12" becomes 12. A one-character number
                // leaves an empty string and Convert.ToInt32 throws FormatException; a null number
                // throws on Substring. The loop methods use the same rule when they match returned
                // numbers, so both places must stay alike.
                string numString = pipes[i].PipeNumber.Substring(1);
                int intPipeNumber = Convert.ToInt32(numString);
                PipeStructs[i].pipeIntNumber = intPipeNumber;
                // Node numbers come straight from the integer properties with no parsing, unlike
                // the pipe number above.
                PipeStructs[i].pipeForeNodeIntNumber = pipes[i].IntForeNodeNumber;
                PipeStructs[i].pipeBackNodeIntNumber = pipes[i].IntBackNodeNumber;
                PipeStructs[i].referanceData = pipes[i].ReferanceData;
            }
            return PipeStructs;
        }

        /// <summary>
        /// Collects the Node children of the selected tab's inner canvas, with the same exact-type
        /// filter and child order as GetPipes. Only the loop methods use it, to build the node
        /// array handed to native code.
        /// </summary>
        private static List<Node> GetNodes(TabControl TabControlSystems)
        {
            List<Node> Nodes = new List<Node>();
            Canvas CanvasSystem = App.Canvases.CanvasTabHelper.GetSelectedTabInnerCanvas(TabControlSystems);

            foreach (UIElement UI in CanvasSystem.Children)
            {
                if (UI.GetType() == typeof(Node))
                {
                    Node n = UI as Node;
                    Nodes.Add(n);
                }
            }
            return Nodes;
        }
        /// <summary>
        /// Fills a NODE_STRUCT for one node, including the number of the house it touches. House
        /// lookups go through the tab control, so the node has to belong to the selected tab's
        /// layout. ToNodeStructs repeats this rule inline for whole lists, so a change here has to
        /// be made there as well.
        /// </summary>
        private static ZALVALIX.MainWindow.NODE_STRUCT ToNodeStruct(TabControl TabControlSystems, Node node)
        {
            ZALVALIX.MainWindow.NODE_STRUCT NodeStruct;
            NodeStruct = new ZALVALIX.MainWindow.NODE_STRUCT();

            NodeStruct.nodeIntNumber = node.IntNodeNumber;
            NodeStruct.referanceData = node.ReferanceData;
            NodeStruct.intEnterPipeNumber = node.EnterPipeNumber;
            NodeStruct.intExitPipeNumber = node.ExitPipeNumber;

            // A node with ExitHouseNumber 1 is matched to the house whose fore node it is; only
            // when that flag is not 1 is EnterHouseNumber 1 tried, matching the house by its back
            // node. A node with both flags set therefore takes this first branch.
            if (node.ExitHouseNumber == 1) {
                House h = HeatingLayout.HouseLayout.FindHouseByForeNode(TabControlSystems, node.NodeNumber);
                // The house number text is parsed by the same first-character rule as pipe
                // numbers, so "A3" gives 3, and the same exceptions follow from a one-character or
                // null house number.
                string numString = h.HouseNumber.Substring(1);
                int intPipeNumber = Convert.ToInt32(numString);
                NodeStruct.intHouseNumber = intPipeNumber;
            }
            else if (node.EnterHouseNumber == 1) {
                House h = HeatingLayout.HouseLayout.FindHouseByBackNode(TabControlSystems, node.NodeNumber);
                string numString = h.HouseNumber.Substring(1);
                int intPipeNumber = Convert.ToInt32(numString);
                NodeStruct.intHouseNumber = intPipeNumber;
            }
            else {
                // -1 marks a node with no attached house; it is passed to native code as is.
                NodeStruct.intHouseNumber = -1;
            }
            
            return NodeStruct;
        }
        /// <summary>
        /// Builds one NODE_STRUCT per node, index for index, with the house rule of ToNodeStruct
        /// written out inline. An empty list gives an empty array.
        /// </summary>
        private static ZALVALIX.MainWindow.NODE_STRUCT[] ToNodeStructs(TabControl TabControlSystems, List<Node> nodes)
        {
            int cnt = nodes.Count();
            ZALVALIX.MainWindow.NODE_STRUCT[] NodeStructs = new ZALVALIX.MainWindow.NODE_STRUCT[cnt];
            for (int i = 0; i < cnt; i++)
            {
                NodeStructs[i] = new ZALVALIX.MainWindow.NODE_STRUCT();

                NodeStructs[i].nodeIntNumber = nodes[i].IntNodeNumber;
                NodeStructs[i].referanceData = nodes[i].ReferanceData;
                NodeStructs[i].intEnterPipeNumber = nodes[i].EnterPipeNumber;
                NodeStructs[i].intExitPipeNumber = nodes[i].ExitPipeNumber;

                // Same precedence as ToNodeStruct: the exit-house flag is checked before the
                // enter-house flag, and a node with neither flag at 1 gets -1.
                if (nodes[i].ExitHouseNumber == 1) {
                    House h = HeatingLayout.HouseLayout.FindHouseByForeNode(TabControlSystems, nodes[i].NodeNumber);
                    string numString = h.HouseNumber.Substring(1);
                    int intPipeNumber = Convert.ToInt32(numString);
                    NodeStructs[i].intHouseNumber = intPipeNumber;
                }
                else if (nodes[i].EnterHouseNumber == 1) {
                    House h = HeatingLayout.HouseLayout.FindHouseByBackNode(TabControlSystems, nodes[i].NodeNumber);
                    string numString = h.HouseNumber.Substring(1);
                    int intPipeNumber = Convert.ToInt32(numString);
                    NodeStructs[i].intHouseNumber = intPipeNumber;
                }
                else {
                    NodeStructs[i].intHouseNumber = -1;
                }
            }
            return NodeStructs;
        }
        /// <summary>
        /// Returns the first node, in canvas child order, that has ExitNumber 1 and EnterNumber 0.
        /// When none qualifies, the freshly constructed Node from the first line comes back rather
        /// than null, so a caller cannot detect absence with a null check.
        /// </summary>
        public static Node FindStartNode(TabControl TabControlSystems)
        {
            Node startNode = new Node();
            Canvas CanvasSystem = App.Canvases.CanvasTabHelper.GetSelectedTabInnerCanvas(TabControlSystems);

            foreach (UIElement UI in CanvasSystem.Children)
            {
                if (UI.GetType() == typeof(Node))
                {
                    Node n = UI as Node;
                    if (n.ExitNumber == 1 && n.EnterNumber == 0)
                    {
                        startNode = n;
                        break;
                    }
                }
            }
            return startNode;
        }
        /// <summary>
        /// Mirror of FindStartNode: the first node with ExitNumber 0 and EnterNumber 1, or a new
        /// blank Node when no node matches.
        /// </summary>
        public static Node FindEndNode(TabControl TabControlSystems)
        {
            Node endNode = new Node();
            Canvas CanvasSystem = App.Canvases.CanvasTabHelper.GetSelectedTabInnerCanvas(TabControlSystems);

            foreach (UIElement UI in CanvasSystem.Children)
            {
                if (UI.GetType() == typeof(Node))
                {
                    Node n = UI as Node;
                    if (n.ExitNumber == 0 && n.EnterNumber == 1)
                    {
                        endNode = n;
                        break;
                    }
                }
            }
            return endNode;
        }

        /// <summary>
        /// Sets only intFatherPipeNumber, parsed from the valve's FatherPipeNumber text by the
        /// first-character rule; every other field of the struct keeps its default. A valve whose
        /// father pipe number is null throws on Substring.
        /// </summary>
        private static ZALVALIX.MainWindow.BALANCEVALVE_STRUCT ToBalanceValveStruct(BalanceValve balanceValve)
        {
            ZALVALIX.MainWindow.BALANCEVALVE_STRUCT BalanceValveStruct;
            BalanceValveStruct = new ZALVALIX.MainWindow.BALANCEVALVE_STRUCT();
            string numString = balanceValve.FatherPipeNumber.Substring(1);
            int intPipeNumber = Convert.ToInt32(numString);
            BalanceValveStruct.intFatherPipeNumber = intPipeNumber;
            return BalanceValveStruct;
        }
        /// <summary>
        /// Same as ToBalanceValveStruct for a DiffPressureValve: only the father pipe number is
        /// filled.
        /// </summary>
        private static ZALVALIX.MainWindow.DIFFPRESSUREVALVE_STRUCT ToDiffPressureValveStruct(DiffPressureValve diffPressureValve)
        {
            ZALVALIX.MainWindow.DIFFPRESSUREVALVE_STRUCT DiffPressureValveStruct;
            DiffPressureValveStruct = new ZALVALIX.MainWindow.DIFFPRESSUREVALVE_STRUCT();
            string numString = diffPressureValve.FatherPipeNumber.Substring(1);
            int intPipeNumber = Convert.ToInt32(numString);
            DiffPressureValveStruct.intFatherPipeNumber = intPipeNumber;
            return DiffPressureValveStruct;
        }
        /// <summary>
        /// Climbs upstream from the valve's father pipe while the pipes met carry no more heat load
        /// than the father pipe, and returns the fore node of the last pipe reached. Example:
        /// father load 10, upstream loads 10 then 15; the first step stores the 10 pipe, the second
        /// stores the 15 pipe, whose load ends the loop, so the result is the fore node of the 15
        /// pipe, the first heavier one. If the chain runs out first, the last pipe found gives the
        /// node.
        /// </summary>
        private static Node FindBalanceValveUpstreamNode(TabControl TabControlSystems, BalanceValve balanceValve)
        {
            Node result = new Node();
            Pipe PipeTemp = new Pipe();
            Canvas Parent = balanceValve.Parent as Canvas;
            Pipe p = ZALVALIX.BuildModeOperate.PipeOperate.FindFatherPipeOfBalanceValve(Parent, balanceValve);
            Pipe PipeIn = p;
            PipeTemp = PipeIn;
            // The comparison is always against the father pipe's load p.HeatLoad, not the previous
            // pipe's, so a drop in load along the way does not stop the climb.
            while (PipeIn.HeatLoad <= p.HeatLoad)
            {
                PipeIn = GetUpstreamPipe(TabControlSystems, PipeIn);
                // GetUpstreamPipe reports that no further pipe exists with an empty Pipe whose
                // PipeNumber is null; PipeTemp then keeps the last real pipe.
                if (PipeIn.PipeNumber == null)
                {
                    break;
                }
                else
                {
                    PipeTemp = PipeIn;
                }
            }
            // The node is looked up in the valve's own canvas, not in the selected tab's canvas.
            result = ZALVALIX.BuildModeOperate.NodeOperate.FindNode(Parent, PipeTemp.ForeNodeNumber);
            return result;
        }
        /// <summary>
        /// Same climb as FindBalanceValveUpstreamNode in the downstream direction, ending on the
        /// back node of the first pipe heavier than the father pipe, or of the last pipe before the
        /// chain ends.
        /// </summary>
        private static Node FindBalanceValveDownstreamNode(TabControl TabControlSystems, BalanceValve balanceValve)
        {
            Node result = new Node();
            Pipe PipeTemp = new Pipe();
            Canvas Parent = balanceValve.Parent as Canvas;
            Pipe p = ZALVALIX.BuildModeOperate.PipeOperate.FindFatherPipeOfBalanceValve(Parent, balanceValve);
            Pipe PipeIn = p;
            PipeTemp = PipeIn;
            while (PipeIn.HeatLoad <= p.HeatLoad)
            {
                PipeIn = GetDownstreamPipe(TabControlSystems, PipeIn);
                if (PipeIn.PipeNumber == null)
                {
                    break;
                }
                else
                {
                    PipeTemp = PipeIn;
                }
            }
            result = ZALVALIX.BuildModeOperate.NodeOperate.FindNode(Parent, PipeTemp.BackNodeNumber);
            return result;
        }
        /// <summary>
        /// Returns the pipe that feeds the given pipe, the one whose back node is the given pipe's
        /// fore node. When that fore node has EnterHouseNumber 1 and ExitPipeNumber 1, the step
        /// passes through the house and returns the pipe ending at the house's fore node instead.
        /// An empty Pipe from the lookup means no feeding pipe exists.
        /// </summary>
        private static Pipe GetUpstreamPipe(TabControl TabControlSystems, Pipe pipe)
        {
            Pipe result = new Pipe();
            Canvas Parent = pipe.Parent as Canvas;
            Node node = ZALVALIX.BuildModeOperate.NodeOperate.FindNode(Parent, pipe.ForeNodeNumber);
            if (node.EnterHouseNumber == 1 && node.ExitPipeNumber == 1) {
                House h = HeatingLayout.HouseLayout.FindHouseByBackNode(TabControlSystems, node.NodeNumber);
                // Jump across the house: continue from the house's fore node, so the returned pipe
                // is the one that ends there.
                node = ZALVALIX.BuildModeOperate.NodeOperate.FindNode(Parent, h.ForeNodeNumber);
                result = ZALVALIX.BuildModeOperate.PipeOperate.GetPipeByHisBackNodeNumber(Parent, node.NodeNumber);
            }
            else {
                // Plain case, which also covers a node with EnterHouseNumber 1 whose
                // ExitPipeNumber is not 1: the pipe ending at this node.
                result = ZALVALIX.BuildModeOperate.PipeOperate.GetPipeByHisBackNodeNumber(Parent, node.NodeNumber);
            }
            return result;
        }
        /// <summary>
        /// Downstream mirror of GetUpstreamPipe: the pipe starting at the given pipe's back node,
        /// or, when that node has EnterPipeNumber 1 and ExitHouseNumber 1, the pipe starting at the
        /// back node of the house it feeds.
        /// </summary>
        private static Pipe GetDownstreamPipe(TabControl TabControlSystems, Pipe pipe)
        {
            Pipe result = new Pipe();
            Canvas Parent = pipe.Parent as Canvas;
            Node node = ZALVALIX.BuildModeOperate.NodeOperate.FindNode(Parent, pipe.BackNodeNumber);
            if (node.EnterPipeNumber == 1 && node.ExitHouseNumber == 1) {
                House h = HeatingLayout.HouseLayout.FindHouseByForeNode(TabControlSystems, node.NodeNumber);
                node = ZALVALIX.BuildModeOperate.NodeOperate.FindNode(Parent, h.BackNodeNumber);
                result = ZALVALIX.BuildModeOperate.PipeOperate.GetPipeByHisForeNodeNumber(Parent, node.NodeNumber);
            }
            else {
                result = ZALVALIX.BuildModeOperate.PipeOperate.GetPipeByHisForeNodeNumber(Parent, node.NodeNumber);
            }
            return result;
        }
        /// <summary>
        /// Finds the node at one end of the stretch a DiffPressureValve controls. On the return
        /// line that end is the back node of the valve's own father pipe; otherwise it is the back
        /// node of the pipe flagged as giving pressure to this valve, matched by
        /// GavePressureValvePipeNumber equal to the father pipe's PipeNumber text.
        /// </summary>
        private static Node FindDiffPressureValveControlEndNode(TabControl TabControlSystems, DiffPressureValve diffPressureValve)
        {
            Node result = new Node();
            Canvas Parent = new Canvas();
            Parent = diffPressureValve.Parent as Canvas;
            Pipe p = ZALVALIX.BuildModeOperate.PipeOperate.FindFatherPipeOfDiffPressureValve(Parent, diffPressureValve);
            bool bl = IsOnReturnLine(diffPressureValve);
            if (bl) {
                result = ZALVALIX.BuildModeOperate.NodeOperate.FindNode(Parent, p.BackNodeNumber);  
            }
            else {
                foreach (UIElement UI in Parent.Children)
                {
                    if (UI.GetType() == typeof(Pipe))
                    {
                        Pipe per = UI as Pipe;
                        // The scan does not break, so when several pipes match, the last in canvas
                        // child order wins. When none match, result stays the blank Node created
                        // first, which is not null and gets past the caller's null guard.
                        if (per.IsGavePressureToDiffPressureValve == true &&
                            per.GavePressureValvePipeNumber == p.PipeNumber)
                        {
                            result = ZALVALIX.BuildModeOperate.NodeOperate.FindNode(Parent, per.BackNodeNumber);
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Counterpart of FindDiffPressureValveControlEndNode with the roles swapped: on the return
        /// line the start is the fore node of the pressure-giving pipe, otherwise the fore node of
        /// the valve's own father pipe. Together the two searches always take one end from the
        /// valve's pipe and the other from the linked pressure-giving pipe.
        /// </summary>
        private static Node FindDiffPressureValveControlStartNode(TabControl TabControlSystems, DiffPressureValve diffPressureValve)
        {
            Node result = new Node();
            Canvas Parent = new Canvas();
            Parent = diffPressureValve.Parent as Canvas;
            Pipe p = ZALVALIX.BuildModeOperate.PipeOperate.FindFatherPipeOfDiffPressureValve(Parent, diffPressureValve);
            bool bl = IsOnReturnLine(diffPressureValve);
            if (bl) {
                
                foreach (UIElement UI in Parent.Children)
                {
                    if (UI.GetType() == typeof(Pipe))
                    {
                        Pipe per = UI as Pipe;
                        // Same last-match-wins scan as in the end-node search; no match leaves the
                        // blank Node in result.
                        if (per.IsGavePressureToDiffPressureValve == true &&
                            per.GavePressureValvePipeNumber == p.PipeNumber)
                        {
                            result = ZALVALIX.BuildModeOperate.NodeOperate.FindNode(Parent, per.ForeNodeNumber);
                        }
                    }
                }
            }
            else {
                result = ZALVALIX.BuildModeOperate.NodeOperate.FindNode(Parent, p.ForeNodeNumber);
            }
            return result;
        }
        /// <summary>
        /// Decides the line side by walking upstream from the fore node of the valve's father pipe
        /// until a node settles it. EnterHouseNumber 1, or EnterPipeNumber 2 with ExitPipeNumber 1,
        /// gives true; EnterPipeNumber 1 with ExitPipeNumber 2 gives false; running out of pipes
        /// gives false. Example: a father pipe fed through one undecided node from a node with 1
        /// entering and 2 leaving pipes returns false after one step.
        /// </summary>
        private static Boolean IsOnReturnLine(DiffPressureValve diffPressureValve)
        {
            Boolean result = true;
            Canvas Parent = diffPressureValve.Parent as Canvas;
            Pipe p = ZALVALIX.BuildModeOperate.PipeOperate.FindFatherPipeOfDiffPressureValve(Parent, diffPressureValve);
            Node node = ZALVALIX.BuildModeOperate.NodeOperate.FindNode(Parent, p.ForeNodeNumber);
            while (p != null) {
                // The house test runs first, so a node with EnterHouseNumber 1 that also has 1
                // entering and 2 leaving pipes counts as return line.
                if (node.EnterHouseNumber == 1) {
                    result = true;
                    break;
                }
                else if (node.EnterPipeNumber == 2 && node.ExitPipeNumber == 1) {
                    result = true;
                    break;
                }
                else if (node.EnterPipeNumber == 1 && node.ExitPipeNumber == 2) {
                    result = false;
                    break;
                }

                // Step one pipe upstream. Unlike GetUpstreamPipe there is no house crossing here,
                // and none is needed: a node with EnterHouseNumber 1 has already ended the walk
                // above.
                p = ZALVALIX.BuildModeOperate.PipeOperate.GetPipeByHisBackNodeNumber(Parent, node.NodeNumber);
                // The lookup returns an empty Pipe (no PipeNumber), never null, when no pipe ends here.
                if (p.PipeNumber != null) {
                    node = ZALVALIX.BuildModeOperate.NodeOperate.FindNode(Parent, p.ForeNodeNumber);
                }
                else {
                    // Reaching the head of the chain without a deciding node counts as not on the
                    // return line.
                    result = false;
                    break;
                }               
            }
            return result;
        }
        /// <summary>
        /// Same heat-load climb as FindBalanceValveUpstreamNode, started from the
        /// DiffPressureValve's father pipe; GetDiffPressureValveSpanLoops uses it for the start of
        /// its span.
        /// </summary>
        public static Node FindDiffPressureValveUpstreamNode(TabControl TabControlSystems, DiffPressureValve diffPressureValve)
        {
            Node result = new Node();
            Pipe PipeTemp = new Pipe();
            Canvas Parent = diffPressureValve.Parent as Canvas;
            Pipe p = ZALVALIX.BuildModeOperate.PipeOperate.FindFatherPipeOfDiffPressureValve(Parent, diffPressureValve);
            Pipe PipeIn = p;
            PipeTemp = PipeIn;
            while (PipeIn.HeatLoad <= p.HeatLoad)
            {
                PipeIn = GetUpstreamPipe(TabControlSystems, PipeIn);
                if (PipeIn.PipeNumber == null)
                {
                    break;
                }
                else
                {
                    PipeTemp = PipeIn;
                }
            }
            result = ZALVALIX.BuildModeOperate.NodeOperate.FindNode(Parent, PipeTemp.ForeNodeNumber);
            return result;
        }
        /// <summary>
        /// Downstream counterpart of FindDiffPressureValveUpstreamNode, returning the back node of
        /// the first pipe heavier than the father pipe, or of the last pipe in the chain.
        /// </summary>
        public static Node FindDiffPressureValveDownstreamNode(TabControl TabControlSystems, DiffPressureValve diffPressureValve)
        {
            Node result = new Node();
            Pipe PipeTemp = new Pipe();
            Canvas Parent = diffPressureValve.Parent as Canvas;
            Pipe p = ZALVALIX.BuildModeOperate.PipeOperate.FindFatherPipeOfDiffPressureValve(Parent, diffPressureValve);
            Pipe PipeIn = p;
            PipeTemp = PipeIn;
            while (PipeIn.HeatLoad <= p.HeatLoad)
            {
                PipeIn = GetDownstreamPipe(TabControlSystems, PipeIn);
                if (PipeIn.PipeNumber == null)
                {
                    break;
                }
                else
                {
                    PipeTemp = PipeIn;
                }
            }
            result = ZALVALIX.BuildModeOperate.NodeOperate.FindNode(Parent, PipeTemp.BackNodeNumber);
            return result;
        }
        /// <summary>
        /// Follows pipes from startNode toward endNode and returns them in walk order, taking at
        /// each node the first unused pipe in the given list whose fore node is the current node.
        /// House lookups use the tab control, while node lookups use each pipe's own canvas.
        /// </summary>
        public static List<Pipe> GetPipesBetweenNodes(TabControl TabControlSystems, List<Pipe> pipes, Node startNode, Node endNode)
        {
            List<Pipe> result = new List<Pipe>();
            Node currentNode = startNode;
            bool moved = true;
            // This compares references, so endNode must be the same Node instance that the walk
            // can reach. If no unused pipe starts at the current node, the walk stops there.
            while (currentNode != endNode && moved) {
                moved = false;
                foreach (Pipe p in pipes)
                {
                    // The Contains check keeps a pipe from being taken twice, which also bounds
                    // the walk at pipes.Count steps, since each pass either adds one pipe or ends
                    // the loop.
                    if (p.ForeNodeNumber == currentNode.NodeNumber && !result.Contains(p))
                    {
                        moved = true;
                        result.Add(p);

                        Canvas Parent = p.Parent as Canvas;
                        currentNode = ZALVALIX.BuildModeOperate.NodeOperate.FindNode(Parent, p.BackNodeNumber);

                        // Crossing a house: the walk continues from the house's back node, so the
                        // loop test compares endNode with that node and never with the house's
                        // fore node.
                        if (currentNode.ExitHouseNumber == 1)
                        {
                            House h = HeatingLayout.HouseLayout.FindHouseByForeNode(TabControlSystems, currentNode.NodeNumber);
                            currentNode = ZALVALIX.BuildModeOperate.NodeOperate.FindNode(Parent, h.BackNodeNumber);
                        }
                        // The break restarts the scan from the head of the list for the new node,
                        // so list order decides which branch is followed where pipes split.
                        break;
                    }
                }            
            }
            // The list comes back empty when no pipe starts at startNode, or when startNode
            // already is endNode.
            return result;
        }
        /// <summary>
        /// Asks the native GetWholePipeList routine for the loops between outflowNode and
        /// returnNode across every pipe and node of the selected tab, and returns each loop as a
        /// list of Pipe objects. loopCount sets how many loop headers are allocated. When the
        /// native call returns false, the result is empty.
        /// </summary>
        public static List<List<Pipe>> GetWholePipeLoops(TabControl TabControlSystems, Node outflowNode,
        Node returnNode, int loopCount)
        {
            List<List<Pipe>> loops = new List<List<Pipe>>();
            // get pipes and nodes in the system
            List<Pipe> pipes = GetPipes(TabControlSystems);
            List<Node> nodes = GetNodes(TabControlSystems);

            // transform structure into unmanaged code
            ZALVALIX.MainWindow.NODE_STRUCT outflowNodeStruct = ToNodeStruct(TabControlSystems, outflowNode);
            // Each struct below goes into its own block from AllocHGlobal and is copied in with
            // StructureToPtr; false is passed because the block is new and holds nothing to
            // release first.
            unsafe
            {
                var outflowNodePtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(typeof(ZALVALIX.MainWindow.NODE_STRUCT)));
                System.Runtime.InteropServices.Marshal.StructureToPtr(outflowNodeStruct, outflowNodePtr, false);
                ZALVALIX.MainWindow.NODE_STRUCT returnNodeStruct = ToNodeStruct(TabControlSystems, returnNode);
                var returnNodePtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(typeof(ZALVALIX.MainWindow.NODE_STRUCT)));
                System.Runtime.InteropServices.Marshal.StructureToPtr(returnNodeStruct, returnNodePtr, false);

                int PipeCnt = pipes.Count();
                ZALVALIX.MainWindow.PIPE_STRUCT[] pStructs = ToPipeStructs(pipes);
                // The native side receives an array of block addresses, one per pipe, in the same
                // order as pipes.
                var pipePtrs = new IntPtr[PipeCnt];
                for (int i = 0; i < PipeCnt; i += 1) {
                    pipePtrs[i] = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(typeof(ZALVALIX.MainWindow.PIPE_STRUCT)));
                    System.Runtime.InteropServices.Marshal.StructureToPtr(pStructs[i], pipePtrs[i], false);
                }

                int NodeCnt = nodes.Count();
                ZALVALIX.MainWindow.NODE_STRUCT[] nStructs = ToNodeStructs(TabControlSystems, nodes);
                var nodePtrs = new IntPtr[NodeCnt];
                for (int i = 0; i < NodeCnt; i += 1) {
                    nodePtrs[i] = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(typeof(ZALVALIX.MainWindow.NODE_STRUCT)));
                    System.Runtime.InteropServices.Marshal.StructureToPtr(nStructs[i], nodePtrs[i], false);
                }
                // loopCount is the number of header slots the native side may fill; each header's
                // intPipeNumber later says how many pipe entries belong to that loop.
                int LoopPipeListSize = loopCount;
                ZALVALIX.MainWindow.PIPELIST_STRUCT[] loopPipeLists = new ZALVALIX.MainWindow.PIPELIST_STRUCT[LoopPipeListSize];
                var loopPipeListPtrs = new IntPtr[LoopPipeListSize];
                for (int i = 0; i < LoopPipeListSize; i += 1) {
                    // AllocHGlobal does not clear memory, so a default struct is written into each
                    // slot to give the native side zeroed contents.
                    loopPipeLists[i] = new ZALVALIX.MainWindow.PIPELIST_STRUCT();
                    loopPipeListPtrs[i] = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(typeof(ZALVALIX.MainWindow.PIPELIST_STRUCT)));
                    System.Runtime.InteropServices.Marshal.StructureToPtr(loopPipeLists[i], loopPipeListPtrs[i], false);
                }

                // Capacity of the flat entry array: per loop, the pipe count minus two for each
                // loop beyond the first. Example: 20 pipes and loopCount 3 give (20 - 4) * 3 = 48
                // slots. With 2 pipes and loopCount 3 the size is (2 - 4) * 3 = -6, and creating
                // the array throws OverflowException.
                int LoopPipeSize = (PipeCnt - (loopCount - 1) * 2) * loopCount;
                ZALVALIX.MainWindow.PIPELIST_STRUCT[] loopPipes = new ZALVALIX.MainWindow.PIPELIST_STRUCT[LoopPipeSize];
                var loopPipePtrs = new IntPtr[LoopPipeSize];
                for (int i = 0; i < LoopPipeSize; i += 1) {
                    loopPipes[i] = new ZALVALIX.MainWindow.PIPELIST_STRUCT();
                    loopPipePtrs[i] = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(typeof(ZALVALIX.MainWindow.PIPELIST_STRUCT)));
                    System.Runtime.InteropServices.Marshal.StructureToPtr(loopPipes[i], loopPipePtrs[i], false);
                }

                // LoopPipeListCnt is set by the native call through ref and tells how many headers
                // were filled; LoopPipeCnt is the running offset into the flat entry array while
                // loops are read back.
                int LoopPipeListCnt = 0;
                int LoopPipeCnt = 0;
                Boolean success = false;
                try
                {
                    // The native routine reads the pipe and node blocks and writes loop headers
                    // and entries into the preallocated blocks. All blocks are freed before this
                    // method returns, so any use of them after the call would reach freed memory.
                    success = ZALVALIX.MainWindow.GetWholePipeList(loopPipeListPtrs, ref LoopPipeListCnt, loopPipePtrs, pipePtrs, PipeCnt, nodePtrs, NodeCnt, outflowNodePtr, returnNodePtr);
                    if (success)
                    {
                        // A returned count above loopCount, or entries reaching past LoopPipeSize,
                        // index past the managed pointer arrays and throw
                        // IndexOutOfRangeException.
                        for (int i = 0; i < LoopPipeListCnt; i += 1)
                        {
                            loopPipeLists[i] = (ZALVALIX.MainWindow.PIPELIST_STRUCT)System.Runtime.InteropServices.Marshal.PtrToStructure(loopPipeListPtrs[i], typeof(ZALVALIX.MainWindow.PIPELIST_STRUCT));

                            // Loop i occupies entries LoopPipeCnt up to LoopPipeCnt plus its count
                            // minus one. Example: counts 4 and 3 put loop 0 in entries 0 to 3 and
                            // loop 1 in entries 4 to 6.
                            for (int j = LoopPipeCnt; j < LoopPipeCnt + loopPipeLists[i].intPipeNumber; j += 1)
                            {
                                loopPipes[j] = (ZALVALIX.MainWindow.PIPELIST_STRUCT)System.Runtime.InteropServices.Marshal.PtrToStructure(loopPipePtrs[j], typeof(ZALVALIX.MainWindow.PIPELIST_STRUCT));
                            }

                            List<Pipe> LoopPipeListTemp = new List<Pipe>();
                            // Each entry's intPipeNumber is a pipe number, matched against every
                            // canvas pipe parsed by the first-character rule of ToPipeStructs. The
                            // first match is taken, and an entry with no match is dropped, which
                            // leaves that loop shorter.
                            for (int j = LoopPipeCnt; j < LoopPipeCnt + loopPipeLists[i].intPipeNumber; j += 1)
                            {
                                foreach (Pipe p in pipes)
                                {
                                    string numString = p.PipeNumber.Substring(1);
                                    int intPipeNumber = Convert.ToInt32(numString);
                                    if (intPipeNumber == loopPipes[j].intPipeNumber)
                                    {
                                        LoopPipeListTemp.Add(p);
                                        break;
                                    }
                                }
                            }

                            // Advance the offset past this loop's entries so the next header
                            // starts reading where this one stopped.
                            LoopPipeCnt += loopPipeLists[i].intPipeNumber;
                            loops.Add(LoopPipeListTemp);
                        }
                    }
                }
                catch (Exception) {
                    // Rethrowing with 'throw;' keeps the original stack trace, so the catch
                    // changes nothing; the finally runs either way.
                    throw;
                }
                finally {
                    // Frees every block after success, failure or exception; each pointer is
                    // zeroed after freeing, and the zero checks skip any slot that holds no block.
                    if (outflowNodePtr != IntPtr.Zero) {
                        System.Runtime.InteropServices.Marshal.FreeHGlobal(outflowNodePtr);
                        outflowNodePtr = IntPtr.Zero;
                    }

                    if (returnNodePtr != IntPtr.Zero) {
                        System.Runtime.InteropServices.Marshal.FreeHGlobal(returnNodePtr);
                        returnNodePtr = IntPtr.Zero;
                    }

                    for (int i = 0; i < PipeCnt; i += 1) {
                        if (pipePtrs[i] != IntPtr.Zero) {
                            System.Runtime.InteropServices.Marshal.FreeHGlobal(pipePtrs[i]);
                            pipePtrs[i] = IntPtr.Zero;
                        }
                    }

                    for (int i = 0; i < NodeCnt; i += 1) {
                        if (nodePtrs[i] != IntPtr.Zero) {
                            System.Runtime.InteropServices.Marshal.FreeHGlobal(nodePtrs[i]);
                            nodePtrs[i] = IntPtr.Zero;
                        }
                    }

                    for (int i = 0; i < LoopPipeListSize; i += 1) {
                        if (loopPipeListPtrs[i] != IntPtr.Zero) {
                            System.Runtime.InteropServices.Marshal.FreeHGlobal(loopPipeListPtrs[i]);
                            loopPipeListPtrs[i] = IntPtr.Zero;
                        }
                    }

                    for (int i = 0; i < LoopPipeSize; i += 1) {
                        if (loopPipePtrs[i] != IntPtr.Zero) {
                            System.Runtime.InteropServices.Marshal.FreeHGlobal(loopPipePtrs[i]);
                            loopPipePtrs[i] = IntPtr.Zero;
                        }
                    }
                }
            }
            return loops;
        }
        /// <summary>
        /// Same flow as GetWholePipeLoops, calling the native GetBalanceLoops routine and passing
        /// balancePipes as an extra pointer array with its count. The main pipe and node arrays
        /// still cover the whole selected tab.
        /// </summary>
        public static List<List<Pipe>> GetBalanceLoopPipeLists(TabControl TabControlSystems, Node outflowNode,
        Node returnNode, int loopCount, List<Pipe> balancePipes)
        {
            List<List<Pipe>> loops = new List<List<Pipe>>();
            // get pipes and nodes in the system
            List<Pipe> pipes = GetPipes(TabControlSystems);
            List<Node> nodes = GetNodes(TabControlSystems);

            // transform structure into unmanaged code
            ZALVALIX.MainWindow.NODE_STRUCT outflowNodeStruct = ToNodeStruct(TabControlSystems, outflowNode);
            unsafe
            {
                var outflowNodePtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(typeof(ZALVALIX.MainWindow.NODE_STRUCT)));
                System.Runtime.InteropServices.Marshal.StructureToPtr(outflowNodeStruct, outflowNodePtr, false);
                ZALVALIX.MainWindow.NODE_STRUCT returnNodeStruct = ToNodeStruct(TabControlSystems, returnNode);
                var returnNodePtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(typeof(ZALVALIX.MainWindow.NODE_STRUCT)));
                System.Runtime.InteropServices.Marshal.StructureToPtr(returnNodeStruct, returnNodePtr, false);

                int PipeCnt = pipes.Count();
                ZALVALIX.MainWindow.PIPE_STRUCT[] pStructs = ToPipeStructs(pipes);
                var pipePtrs = new IntPtr[PipeCnt];
                for (int i = 0; i < PipeCnt; i += 1) {
                    pipePtrs[i] = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(typeof(ZALVALIX.MainWindow.PIPE_STRUCT)));
                    System.Runtime.InteropServices.Marshal.StructureToPtr(pStructs[i], pipePtrs[i], false);
                }

                int NodeCnt = nodes.Count();
                ZALVALIX.MainWindow.NODE_STRUCT[] nStructs = ToNodeStructs(TabControlSystems, nodes);
                var nodePtrs = new IntPtr[NodeCnt];
                for (int i = 0; i < NodeCnt; i += 1) {
                    nodePtrs[i] = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(typeof(ZALVALIX.MainWindow.NODE_STRUCT)));
                    System.Runtime.InteropServices.Marshal.StructureToPtr(nStructs[i], nodePtrs[i], false);
                }

                // balancePipes also goes through ToPipeStructs, so each of its pipe numbers must
                // parse by the first-character rule or the method throws before the native call.
                int BalancePipeCnt = balancePipes.Count();
                ZALVALIX.MainWindow.PIPE_STRUCT[] bpStructs = ToPipeStructs(balancePipes);
                var balancePipePtrs = new IntPtr[BalancePipeCnt];
                for (int i = 0; i < BalancePipeCnt; i += 1) {
                    balancePipePtrs[i] = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(typeof(ZALVALIX.MainWindow.PIPE_STRUCT)));
                    System.Runtime.InteropServices.Marshal.StructureToPtr(bpStructs[i], balancePipePtrs[i], false);
                }

                int LoopPipeListSize = loopCount;
                ZALVALIX.MainWindow.PIPELIST_STRUCT[] loopPipeLists = new ZALVALIX.MainWindow.PIPELIST_STRUCT[LoopPipeListSize];
                var loopPipeListPtrs = new IntPtr[LoopPipeListSize];
                for (int i = 0; i < LoopPipeListSize; i += 1) {
                    loopPipeLists[i] = new ZALVALIX.MainWindow.PIPELIST_STRUCT();
                    loopPipeListPtrs[i] = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(typeof(ZALVALIX.MainWindow.PIPELIST_STRUCT)));
                    System.Runtime.InteropServices.Marshal.StructureToPtr(loopPipeLists[i], loopPipeListPtrs[i], false);
                }

                // Header and entry capacity are sized as in GetWholePipeLoops; balancePipes does
                // not change them, since the size comes from the whole tab's pipe count.
                int LoopPipeSize = (PipeCnt - (loopCount - 1) * 2) * loopCount;
                ZALVALIX.MainWindow.PIPELIST_STRUCT[] loopPipes = new ZALVALIX.MainWindow.PIPELIST_STRUCT[LoopPipeSize];
                var loopPipePtrs = new IntPtr[LoopPipeSize];
                for (int i = 0; i < LoopPipeSize; i += 1) {
                    loopPipes[i] = new ZALVALIX.MainWindow.PIPELIST_STRUCT();
                    loopPipePtrs[i] = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(typeof(ZALVALIX.MainWindow.PIPELIST_STRUCT)));
                    System.Runtime.InteropServices.Marshal.StructureToPtr(loopPipes[i], loopPipePtrs[i], false);
                }

                int LoopPipeListCnt = 0;
                int LoopPipeCnt = 0;
                Boolean success = false;
                try
                {
                    // Same contract as GetWholePipeList, plus the balance pipe blocks and their
                    // count; on false nothing is read back and the result is empty.
                    success = ZALVALIX.MainWindow.GetBalanceLoops(loopPipeListPtrs, ref LoopPipeListCnt, loopPipePtrs, pipePtrs, PipeCnt, nodePtrs, NodeCnt, outflowNodePtr, returnNodePtr, balancePipePtrs, BalancePipeCnt);
                    if (success)
                    {
                        for (int i = 0; i < LoopPipeListCnt; i += 1)
                        {
                            loopPipeLists[i] = (ZALVALIX.MainWindow.PIPELIST_STRUCT)System.Runtime.InteropServices.Marshal.PtrToStructure(loopPipeListPtrs[i], typeof(ZALVALIX.MainWindow.PIPELIST_STRUCT));

                            for (int j = LoopPipeCnt; j < LoopPipeCnt + loopPipeLists[i].intPipeNumber; j += 1)
                            {
                                loopPipes[j] = (ZALVALIX.MainWindow.PIPELIST_STRUCT)System.Runtime.InteropServices.Marshal.PtrToStructure(loopPipePtrs[j], typeof(ZALVALIX.MainWindow.PIPELIST_STRUCT));
                            }

                            List<Pipe> LoopPipeListTemp = new List<Pipe>();
                            for (int j = LoopPipeCnt; j < LoopPipeCnt + loopPipeLists[i].intPipeNumber; j += 1)
                            {
                                // Returned numbers are matched only against the canvas pipes, not
                                // against balancePipes, so a balance pipe absent from the selected
                                // tab's canvas is dropped from its loop.
                                foreach (Pipe p in pipes)
                                {
                                    string numString = p.PipeNumber.Substring(1);
                                    int intPipeNumber = Convert.ToInt32(numString);
                                    if (intPipeNumber == loopPipes[j].intPipeNumber)
                                    {
                                        LoopPipeListTemp.Add(p);
                                        break;
                                    }
                                }
                            }

                            // Offset advance as in GetWholePipeLoops; loops keep the order in
                            // which the native side filled the headers.
                            LoopPipeCnt += loopPipeLists[i].intPipeNumber;
                            loops.Add(LoopPipeListTemp);
                        }
                    }
                }
                catch (Exception) {
                    throw;
                }
                finally {
                    if (outflowNodePtr != IntPtr.Zero) {
                        System.Runtime.InteropServices.Marshal.FreeHGlobal(outflowNodePtr);
                        outflowNodePtr = IntPtr.Zero;
                    }

                    if (returnNodePtr != IntPtr.Zero) {
                        System.Runtime.InteropServices.Marshal.FreeHGlobal(returnNodePtr);
                        returnNodePtr = IntPtr.Zero;
                    }

                    for (int i = 0; i < PipeCnt; i += 1) {
                        if (pipePtrs[i] != IntPtr.Zero) {
                            System.Runtime.InteropServices.Marshal.FreeHGlobal(pipePtrs[i]);
                            pipePtrs[i] = IntPtr.Zero;
                        }
                    }

                    for (int i = 0; i < NodeCnt; i += 1) {
                        if (nodePtrs[i] != IntPtr.Zero) {
                            System.Runtime.InteropServices.Marshal.FreeHGlobal(nodePtrs[i]);
                            nodePtrs[i] = IntPtr.Zero;
                        }
                    }

                    // The balance pipe blocks are released in the same finally as the rest.
                    for (int i = 0; i < BalancePipeCnt; i += 1) {
                        if (balancePipePtrs[i] != IntPtr.Zero) {
                            System.Runtime.InteropServices.Marshal.FreeHGlobal(balancePipePtrs[i]);
                            balancePipePtrs[i] = IntPtr.Zero;
                        }
                    }

                    for (int i = 0; i < LoopPipeListSize; i += 1) {
                        if (loopPipeListPtrs[i] != IntPtr.Zero) {
                            System.Runtime.InteropServices.Marshal.FreeHGlobal(loopPipeListPtrs[i]);
                            loopPipeListPtrs[i] = IntPtr.Zero;
                        }
                    }

                    for (int i = 0; i < LoopPipeSize; i += 1) {
                        if (loopPipePtrs[i] != IntPtr.Zero) {
                            System.Runtime.InteropServices.Marshal.FreeHGlobal(loopPipePtrs[i]);
                            loopPipePtrs[i] = IntPtr.Zero;
                        }
                    }
                }
            }
            return loops;
        }

        /// <summary>
        /// Finds the loops governed by a BalanceValve: the heat-load climbs from the valve's father
        /// pipe give the start and end nodes, and the native GetBalanceValveControlLoop routine
        /// receives those two nodes, every pipe and node of the selected tab, and the father pipe
        /// number.
        /// </summary>
        public static List<List<Pipe>> GetBalanceValveControlLoops(TabControl TabControlSystems, BalanceValve balanceValve, int loopCount)
        {
            List<List<Pipe>> loops = new List<List<Pipe>>();
            // get balance valve control start and end nodes
            Node startNode = FindBalanceValveUpstreamNode(TabControlSystems, balanceValve);
            Node endNode = FindBalanceValveDownstreamNode(TabControlSystems, balanceValve);

            // When either end is null the guard skips all native work and the method returns an
            // empty list.
            if (startNode != null && endNode != null)
            {
                // get pipes and nodes in the system
                List<Pipe> pipes = GetPipes(TabControlSystems);
                List<Node> nodes = GetNodes(TabControlSystems);
                // initialize balance valve struct
                ZALVALIX.MainWindow.BALANCEVALVE_STRUCT BalanceValveStruct = ToBalanceValveStruct(balanceValve);
                // The father pipe number goes to native code as a plain int, parsed by the
                // first-character rule.
                int intFatherPipeNumber = BalanceValveStruct.intFatherPipeNumber;
                // transform data structure into unsafe codes
                ZALVALIX.MainWindow.NODE_STRUCT startNodeStruct = ToNodeStruct(TabControlSystems, startNode);
                unsafe
                {
                    var startNodePtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(typeof(ZALVALIX.MainWindow.NODE_STRUCT)));
                    System.Runtime.InteropServices.Marshal.StructureToPtr(startNodeStruct, startNodePtr, false);
                    ZALVALIX.MainWindow.NODE_STRUCT endNodeStruct = ToNodeStruct(TabControlSystems, endNode);
                    var endNodePtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(typeof(ZALVALIX.MainWindow.NODE_STRUCT)));
                    System.Runtime.InteropServices.Marshal.StructureToPtr(endNodeStruct, endNodePtr, false);
                    int PipeCnt = pipes.Count();
                    ZALVALIX.MainWindow.PIPE_STRUCT[] pStructs = ToPipeStructs(pipes);
                    var pipePtrs = new IntPtr[PipeCnt];
                    for (int i = 0; i < PipeCnt; i += 1)
                    {
                        pipePtrs[i] = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(typeof(ZALVALIX.MainWindow.PIPE_STRUCT)));
                        System.Runtime.InteropServices.Marshal.StructureToPtr(pStructs[i], pipePtrs[i], false);
                    }

                    int NodeCnt = nodes.Count();
                    ZALVALIX.MainWindow.NODE_STRUCT[] nStructs = ToNodeStructs(TabControlSystems, nodes);
                    var nodePtrs = new IntPtr[NodeCnt];
                    for (int i = 0; i < NodeCnt; i += 1)
                    {
                        nodePtrs[i] = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(typeof(ZALVALIX.MainWindow.NODE_STRUCT)));
                        System.Runtime.InteropServices.Marshal.StructureToPtr(nStructs[i], nodePtrs[i], false);
                    }
                    int LoopPipeListSize = loopCount;
                    ZALVALIX.MainWindow.PIPELIST_STRUCT[] loopPipeLists = new ZALVALIX.MainWindow.PIPELIST_STRUCT[LoopPipeListSize];
                    var loopPipeListPtrs = new IntPtr[LoopPipeListSize];
                    for (int i = 0; i < LoopPipeListSize; i += 1)
                    {
                        loopPipeLists[i] = new ZALVALIX.MainWindow.PIPELIST_STRUCT();
                        loopPipeListPtrs[i] = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(typeof(ZALVALIX.MainWindow.PIPELIST_STRUCT)));
                        System.Runtime.InteropServices.Marshal.StructureToPtr(loopPipeLists[i], loopPipeListPtrs[i], false);
                    }

                    // Sized from the whole tab's pipe count, not from the pipes between the two
                    // nodes, with the same formula as GetWholePipeLoops.
                    int LoopPipeSize = (PipeCnt - (loopCount - 1) * 2) * loopCount;
                    ZALVALIX.MainWindow.PIPELIST_STRUCT[] loopPipes = new ZALVALIX.MainWindow.PIPELIST_STRUCT[LoopPipeSize];
                    var loopPipePtrs = new IntPtr[LoopPipeSize];
                    for (int i = 0; i < LoopPipeSize; i += 1)
                    {
                        loopPipes[i] = new ZALVALIX.MainWindow.PIPELIST_STRUCT();
                        loopPipePtrs[i] = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(typeof(ZALVALIX.MainWindow.PIPELIST_STRUCT)));
                        System.Runtime.InteropServices.Marshal.StructureToPtr(loopPipes[i], loopPipePtrs[i], false);
                    }

                    int LoopPipeListCnt = 0;
                    int LoopPipeCnt = 0;
                    Boolean success = false;
                    try
                    {
                        // Same readback contract as GetWholePipeList: headers give per-loop
                        // counts, entries give pipe numbers.
                        success = ZALVALIX.MainWindow.GetBalanceValveControlLoop(loopPipeListPtrs, ref LoopPipeListCnt, loopPipePtrs, pipePtrs, PipeCnt, nodePtrs, NodeCnt, startNodePtr, endNodePtr, intFatherPipeNumber);
                        if (success)
                        {
                            for (int i = 0; i < LoopPipeListCnt; i += 1)
                            {
                                loopPipeLists[i] = (ZALVALIX.MainWindow.PIPELIST_STRUCT)System.Runtime.InteropServices.Marshal.PtrToStructure(loopPipeListPtrs[i], typeof(ZALVALIX.MainWindow.PIPELIST_STRUCT));

                                for (int j = LoopPipeCnt; j < LoopPipeCnt + loopPipeLists[i].intPipeNumber; j += 1)
                                {
                                    loopPipes[j] = (ZALVALIX.MainWindow.PIPELIST_STRUCT)System.Runtime.InteropServices.Marshal.PtrToStructure(loopPipePtrs[j], typeof(ZALVALIX.MainWindow.PIPELIST_STRUCT));
                                }

                                List<Pipe> LoopPipeListTemp = new List<Pipe>();
                                for (int j = LoopPipeCnt; j < LoopPipeCnt + loopPipeLists[i].intPipeNumber; j += 1)
                                {
                                    foreach (Pipe p in pipes)
                                    {
                                        string numString = p.PipeNumber.Substring(1);
                                        int intPipeNumber = Convert.ToInt32(numString);
                                        if (intPipeNumber == loopPipes[j].intPipeNumber)
                                        {
                                            LoopPipeListTemp.Add(p);
                                            break;
                                        }
                                    }
                                }

                                LoopPipeCnt += loopPipeLists[i].intPipeNumber;
                                loops.Add(LoopPipeListTemp);
                            }
                        }
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                    finally
                    {
                        if (startNodePtr != IntPtr.Zero)
                        {
                            System.Runtime.InteropServices.Marshal.FreeHGlobal(startNodePtr);
                            startNodePtr = IntPtr.Zero;
                        }

                        if (endNodePtr != IntPtr.Zero)
                        {
                            System.Runtime.InteropServices.Marshal.FreeHGlobal(endNodePtr);
                            endNodePtr = IntPtr.Zero;
                        }

                        for (int i = 0; i < PipeCnt; i += 1)
                        {
                            if (pipePtrs[i] != IntPtr.Zero)
                            {
                                System.Runtime.InteropServices.Marshal.FreeHGlobal(pipePtrs[i]);
                                pipePtrs[i] = IntPtr.Zero;
                            }
                        }

                        for (int i = 0; i < NodeCnt; i += 1)
                        {
                            if (nodePtrs[i] != IntPtr.Zero)
                            {
                                System.Runtime.InteropServices.Marshal.FreeHGlobal(nodePtrs[i]);
                                nodePtrs[i] = IntPtr.Zero;
                            }
                        }

                        for (int i = 0; i < LoopPipeListSize; i += 1)
                        {
                            if (loopPipeListPtrs[i] != IntPtr.Zero)
                            {
                                System.Runtime.InteropServices.Marshal.FreeHGlobal(loopPipeListPtrs[i]);
                                loopPipeListPtrs[i] = IntPtr.Zero;
                            }
                        }

                        for (int i = 0; i < LoopPipeSize; i += 1)
                        {
                            if (loopPipePtrs[i] != IntPtr.Zero)
                            {
                                System.Runtime.InteropServices.Marshal.FreeHGlobal(loopPipePtrs[i]);
                                loopPipePtrs[i] = IntPtr.Zero;
                            }
                        }
                    }
                }
            }
            // Empty when either end node is null or the native call returns false.
            return loops;
        }

        /// <summary>
        /// Same flow as GetBalanceValveControlLoops for a DiffPressureValve, but its ends come from
        /// the control start and end searches, that is from the valve's own pipe and the pipe
        /// flagged as giving it pressure, with IsOnReturnLine choosing which supplies which end.
        /// </summary>
        public static List<List<Pipe>> GetDiffPressureValveControlLoops(TabControl TabControlSystems, DiffPressureValve diffPressureValve, int loopCount)
        {
            List<List<Pipe>> loops = new List<List<Pipe>>();
            // get diff pressure valve control start and end nodes
            Node startNode = FindDiffPressureValveControlStartNode(TabControlSystems, diffPressureValve);
            Node endNode = FindDiffPressureValveControlEndNode(TabControlSystems, diffPressureValve);

            // The control searches fall back to a blank Node, not null, when no pressure-giving
            // pipe matches, so this guard does not stop that case; the blank node's fields are
            // then what ToNodeStruct sends.
            if (startNode != null && endNode != null)
            {
                // get pipes and nodes in the system
                List<Pipe> pipes = GetPipes(TabControlSystems);
                List<Node> nodes = GetNodes(TabControlSystems);
                // initialize diff pressure valve struct
                ZALVALIX.MainWindow.DIFFPRESSUREVALVE_STRUCT BalanceValveStruct = ToDiffPressureValveStruct(diffPressureValve);
                // Only the father pipe number is taken from the struct; it is passed to the native
                // routine as an int.
                int intFatherPipeNumber = BalanceValveStruct.intFatherPipeNumber;
                // transform data structure into unsafe codes
                ZALVALIX.MainWindow.NODE_STRUCT startNodeStruct = ToNodeStruct(TabControlSystems, startNode);
                unsafe
                {
                    var startNodePtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(typeof(ZALVALIX.MainWindow.NODE_STRUCT)));
                    System.Runtime.InteropServices.Marshal.StructureToPtr(startNodeStruct, startNodePtr, false);
                    ZALVALIX.MainWindow.NODE_STRUCT endNodeStruct = ToNodeStruct(TabControlSystems, endNode);
                    var endNodePtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(typeof(ZALVALIX.MainWindow.NODE_STRUCT)));
                    System.Runtime.InteropServices.Marshal.StructureToPtr(endNodeStruct, endNodePtr, false);
                    int PipeCnt = pipes.Count();
                    ZALVALIX.MainWindow.PIPE_STRUCT[] pStructs = ToPipeStructs(pipes);
                    var pipePtrs = new IntPtr[PipeCnt];
                    for (int i = 0; i < PipeCnt; i += 1)
                    {
                        pipePtrs[i] = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(typeof(ZALVALIX.MainWindow.PIPE_STRUCT)));
                        System.Runtime.InteropServices.Marshal.StructureToPtr(pStructs[i], pipePtrs[i], false);
                    }

                    int NodeCnt = nodes.Count();
                    ZALVALIX.MainWindow.NODE_STRUCT[] nStructs = ToNodeStructs(TabControlSystems, nodes);
                    var nodePtrs = new IntPtr[NodeCnt];
                    for (int i = 0; i < NodeCnt; i += 1)
                    {
                        nodePtrs[i] = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(typeof(ZALVALIX.MainWindow.NODE_STRUCT)));
                        System.Runtime.InteropServices.Marshal.StructureToPtr(nStructs[i], nodePtrs[i], false);
                    }
                    int LoopPipeListSize = loopCount;
                    ZALVALIX.MainWindow.PIPELIST_STRUCT[] loopPipeLists = new ZALVALIX.MainWindow.PIPELIST_STRUCT[LoopPipeListSize];
                    var loopPipeListPtrs = new IntPtr[LoopPipeListSize];
                    for (int i = 0; i < LoopPipeListSize; i += 1)
                    {
                        loopPipeLists[i] = new ZALVALIX.MainWindow.PIPELIST_STRUCT();
                        loopPipeListPtrs[i] = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(typeof(ZALVALIX.MainWindow.PIPELIST_STRUCT)));
                        System.Runtime.InteropServices.Marshal.StructureToPtr(loopPipeLists[i], loopPipeListPtrs[i], false);
                    }

                    int LoopPipeSize = (PipeCnt - (loopCount - 1) * 2) * loopCount;
                    ZALVALIX.MainWindow.PIPELIST_STRUCT[] loopPipes = new ZALVALIX.MainWindow.PIPELIST_STRUCT[LoopPipeSize];
                    var loopPipePtrs = new IntPtr[LoopPipeSize];
                    for (int i = 0; i < LoopPipeSize; i += 1)
                    {
                        loopPipes[i] = new ZALVALIX.MainWindow.PIPELIST_STRUCT();
                        loopPipePtrs[i] = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(typeof(ZALVALIX.MainWindow.PIPELIST_STRUCT)));
                        System.Runtime.InteropServices.Marshal.StructureToPtr(loopPipes[i], loopPipePtrs[i], false);
                    }

                    int LoopPipeListCnt = 0;
                    int LoopPipeCnt = 0;
                    Boolean success = false;
                    try
                    {
                        // Calls GetDiffPressureValveControlLoop; GetDiffPressureValveSpanLoops
                        // calls the same routine, so the two methods differ only in which start
                        // and end nodes they send.
                        success = ZALVALIX.MainWindow.GetDiffPressureValveControlLoop(loopPipeListPtrs, ref LoopPipeListCnt, loopPipePtrs, pipePtrs, PipeCnt, nodePtrs, NodeCnt, startNodePtr, endNodePtr, intFatherPipeNumber);
                        if (success)
                        {
                            for (int i = 0; i < LoopPipeListCnt; i += 1)
                            {
                                loopPipeLists[i] = (ZALVALIX.MainWindow.PIPELIST_STRUCT)System.Runtime.InteropServices.Marshal.PtrToStructure(loopPipeListPtrs[i], typeof(ZALVALIX.MainWindow.PIPELIST_STRUCT));

                                for (int j = LoopPipeCnt; j < LoopPipeCnt + loopPipeLists[i].intPipeNumber; j += 1)
                                {
                                    loopPipes[j] = (ZALVALIX.MainWindow.PIPELIST_STRUCT)System.Runtime.InteropServices.Marshal.PtrToStructure(loopPipePtrs[j], typeof(ZALVALIX.MainWindow.PIPELIST_STRUCT));
                                }

                                List<Pipe> LoopPipeListTemp = new List<Pipe>();
                                for (int j = LoopPipeCnt; j < LoopPipeCnt + loopPipeLists[i].intPipeNumber; j += 1)
                                {
                                    foreach (Pipe p in pipes)
                                    {
                                        string numString = p.PipeNumber.Substring(1);
                                        int intPipeNumber = Convert.ToInt32(numString);
                                        if (intPipeNumber == loopPipes[j].intPipeNumber)
                                        {
                                            LoopPipeListTemp.Add(p);
                                            break;
                                        }
                                    }
                                }

                                LoopPipeCnt += loopPipeLists[i].intPipeNumber;
                                loops.Add(LoopPipeListTemp);
                            }
                        }
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                    finally
                    {
                        if (startNodePtr != IntPtr.Zero)
                        {
                            System.Runtime.InteropServices.Marshal.FreeHGlobal(startNodePtr);
                            startNodePtr = IntPtr.Zero;
                        }

                        if (endNodePtr != IntPtr.Zero)
                        {
                            System.Runtime.InteropServices.Marshal.FreeHGlobal(endNodePtr);
                            endNodePtr = IntPtr.Zero;
                        }

                        for (int i = 0; i < PipeCnt; i += 1)
                        {
                            if (pipePtrs[i] != IntPtr.Zero)
                            {
                                System.Runtime.InteropServices.Marshal.FreeHGlobal(pipePtrs[i]);
                                pipePtrs[i] = IntPtr.Zero;
                            }
                        }

                        for (int i = 0; i < NodeCnt; i += 1)
                        {
                            if (nodePtrs[i] != IntPtr.Zero)
                            {
                                System.Runtime.InteropServices.Marshal.FreeHGlobal(nodePtrs[i]);
                                nodePtrs[i] = IntPtr.Zero;
                            }
                        }

                        for (int i = 0; i < LoopPipeListSize; i += 1)
                        {
                            if (loopPipeListPtrs[i] != IntPtr.Zero)
                            {
                                System.Runtime.InteropServices.Marshal.FreeHGlobal(loopPipeListPtrs[i]);
                                loopPipeListPtrs[i] = IntPtr.Zero;
                            }
                        }

                        for (int i = 0; i < LoopPipeSize; i += 1)
                        {
                            if (loopPipePtrs[i] != IntPtr.Zero)
                            {
                                System.Runtime.InteropServices.Marshal.FreeHGlobal(loopPipePtrs[i]);
                                loopPipePtrs[i] = IntPtr.Zero;
                            }
                        }
                    }
                }
            }
            // Empty when the native call returns false or either end node is null.
            return loops;
        }

        /// <summary>
        /// Like GetDiffPressureValveControlLoops, but the ends come from the heat-load climbs
        /// around the valve's father pipe, so the span reaches out to the first pipes heavier than
        /// the father pipe instead of stopping at the pressure-giving pipe.
        /// </summary>
        public static List<List<Pipe>> GetDiffPressureValveSpanLoops(TabControl TabControlSystems, DiffPressureValve diffPressureValve, int loopCount)
        {
            List<List<Pipe>> loops = new List<List<Pipe>>();
            // get diff pressure valve control start and end nodes
            Node startNode = FindDiffPressureValveUpstreamNode(TabControlSystems, diffPressureValve);
            // Both ends here come from FindDiffPressureValveUpstreamNode and
            // FindDiffPressureValveDownstreamNode, not from the control start and end searches.
            Node endNode = FindDiffPressureValveDownstreamNode(TabControlSystems, diffPressureValve);

            if (startNode != null && endNode != null)
            {
                // get pipes and nodes in the system
                List<Pipe> pipes = GetPipes(TabControlSystems);
                List<Node> nodes = GetNodes(TabControlSystems);
                // initialize diff pressure valve struct
                ZALVALIX.MainWindow.DIFFPRESSUREVALVE_STRUCT BalanceValveStruct = ToDiffPressureValveStruct(diffPressureValve);
                // The same father pipe number as in the control variant is passed along.
                int intFatherPipeNumber = BalanceValveStruct.intFatherPipeNumber;
                // transform data structure into unsafe codes
                ZALVALIX.MainWindow.NODE_STRUCT startNodeStruct = ToNodeStruct(TabControlSystems, startNode);
                unsafe
                {
                    var startNodePtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(typeof(ZALVALIX.MainWindow.NODE_STRUCT)));
                    System.Runtime.InteropServices.Marshal.StructureToPtr(startNodeStruct, startNodePtr, false);
                    ZALVALIX.MainWindow.NODE_STRUCT endNodeStruct = ToNodeStruct(TabControlSystems, endNode);
                    var endNodePtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(typeof(ZALVALIX.MainWindow.NODE_STRUCT)));
                    System.Runtime.InteropServices.Marshal.StructureToPtr(endNodeStruct, endNodePtr, false);
                    int PipeCnt = pipes.Count();
                    ZALVALIX.MainWindow.PIPE_STRUCT[] pStructs = ToPipeStructs(pipes);
                    var pipePtrs = new IntPtr[PipeCnt];
                    for (int i = 0; i < PipeCnt; i += 1)
                    {
                        pipePtrs[i] = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(typeof(ZALVALIX.MainWindow.PIPE_STRUCT)));
                        System.Runtime.InteropServices.Marshal.StructureToPtr(pStructs[i], pipePtrs[i], false);
                    }

                    int NodeCnt = nodes.Count();
                    ZALVALIX.MainWindow.NODE_STRUCT[] nStructs = ToNodeStructs(TabControlSystems, nodes);
                    var nodePtrs = new IntPtr[NodeCnt];
                    for (int i = 0; i < NodeCnt; i += 1)
                    {
                        nodePtrs[i] = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(typeof(ZALVALIX.MainWindow.NODE_STRUCT)));
                        System.Runtime.InteropServices.Marshal.StructureToPtr(nStructs[i], nodePtrs[i], false);
                    }
                    int LoopPipeListSize = loopCount;
                    ZALVALIX.MainWindow.PIPELIST_STRUCT[] loopPipeLists = new ZALVALIX.MainWindow.PIPELIST_STRUCT[LoopPipeListSize];
                    var loopPipeListPtrs = new IntPtr[LoopPipeListSize];
                    for (int i = 0; i < LoopPipeListSize; i += 1)
                    {
                        loopPipeLists[i] = new ZALVALIX.MainWindow.PIPELIST_STRUCT();
                        loopPipeListPtrs[i] = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(typeof(ZALVALIX.MainWindow.PIPELIST_STRUCT)));
                        System.Runtime.InteropServices.Marshal.StructureToPtr(loopPipeLists[i], loopPipeListPtrs[i], false);
                    }

                    int LoopPipeSize = (PipeCnt - (loopCount - 1) * 2) * loopCount;
                    ZALVALIX.MainWindow.PIPELIST_STRUCT[] loopPipes = new ZALVALIX.MainWindow.PIPELIST_STRUCT[LoopPipeSize];
                    var loopPipePtrs = new IntPtr[LoopPipeSize];
                    for (int i = 0; i < LoopPipeSize; i += 1)
                    {
                        loopPipes[i] = new ZALVALIX.MainWindow.PIPELIST_STRUCT();
                        loopPipePtrs[i] = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(typeof(ZALVALIX.MainWindow.PIPELIST_STRUCT)));
                        System.Runtime.InteropServices.Marshal.StructureToPtr(loopPipes[i], loopPipePtrs[i], false);
                    }

                    int LoopPipeListCnt = 0;
                    int LoopPipeCnt = 0;
                    Boolean success = false;
                    try
                    {
                        // Same native routine and arguments as in
                        // GetDiffPressureValveControlLoops; only startNodePtr and endNodePtr carry
                        // different nodes.
                        success = ZALVALIX.MainWindow.GetDiffPressureValveControlLoop(loopPipeListPtrs, ref LoopPipeListCnt, loopPipePtrs, pipePtrs, PipeCnt, nodePtrs, NodeCnt, startNodePtr, endNodePtr, intFatherPipeNumber);
                        if (success)
                        {
                            for (int i = 0; i < LoopPipeListCnt; i += 1)
                            {
                                loopPipeLists[i] = (ZALVALIX.MainWindow.PIPELIST_STRUCT)System.Runtime.InteropServices.Marshal.PtrToStructure(loopPipeListPtrs[i], typeof(ZALVALIX.MainWindow.PIPELIST_STRUCT));

                                for (int j = LoopPipeCnt; j < LoopPipeCnt + loopPipeLists[i].intPipeNumber; j += 1)
                                {
                                    loopPipes[j] = (ZALVALIX.MainWindow.PIPELIST_STRUCT)System.Runtime.InteropServices.Marshal.PtrToStructure(loopPipePtrs[j], typeof(ZALVALIX.MainWindow.PIPELIST_STRUCT));
                                }

                                List<Pipe> LoopPipeListTemp = new List<Pipe>();
                                for (int j = LoopPipeCnt; j < LoopPipeCnt + loopPipeLists[i].intPipeNumber; j += 1)
                                {
                                    foreach (Pipe p in pipes)
                                    {
                                        // Matching uses the canvas pipes, so a returned number
                                        // with no pipe on the selected tab is dropped from its
                                        // loop.
                                        string numString = p.PipeNumber.Substring(1);
                                        int intPipeNumber = Convert.ToInt32(numString);
                                        if (intPipeNumber == loopPipes[j].intPipeNumber)
                                        {
                                            LoopPipeListTemp.Add(p);
                                            break;
                                        }
                                    }
                                }

                                LoopPipeCnt += loopPipeLists[i].intPipeNumber;
                                loops.Add(LoopPipeListTemp);
                            }
                        }
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                    finally
                    {
                        if (startNodePtr != IntPtr.Zero)
                        {
                            System.Runtime.InteropServices.Marshal.FreeHGlobal(startNodePtr);
                            startNodePtr = IntPtr.Zero;
                        }

                        if (endNodePtr != IntPtr.Zero)
                        {
                            System.Runtime.InteropServices.Marshal.FreeHGlobal(endNodePtr);
                            endNodePtr = IntPtr.Zero;
                        }

                        for (int i = 0; i < PipeCnt; i += 1)
                        {
                            if (pipePtrs[i] != IntPtr.Zero)
                            {
                                System.Runtime.InteropServices.Marshal.FreeHGlobal(pipePtrs[i]);
                                pipePtrs[i] = IntPtr.Zero;
                            }
                        }

                        for (int i = 0; i < NodeCnt; i += 1)
                        {
                            if (nodePtrs[i] != IntPtr.Zero)
                            {
                                System.Runtime.InteropServices.Marshal.FreeHGlobal(nodePtrs[i]);
                                nodePtrs[i] = IntPtr.Zero;
                            }
                        }

                        for (int i = 0; i < LoopPipeListSize; i += 1)
                        {
                            if (loopPipeListPtrs[i] != IntPtr.Zero)
                            {
                                System.Runtime.InteropServices.Marshal.FreeHGlobal(loopPipeListPtrs[i]);
                                loopPipeListPtrs[i] = IntPtr.Zero;
                            }
                        }

                        for (int i = 0; i < LoopPipeSize; i += 1)
                        {
                            if (loopPipePtrs[i] != IntPtr.Zero)
                            {
                                System.Runtime.InteropServices.Marshal.FreeHGlobal(loopPipePtrs[i]);
                                loopPipePtrs[i] = IntPtr.Zero;
                            }
                        }
                    }
                }
            }
            // Empty when the native call returns false or either end node is null.
            return loops;
        }
    }
}
