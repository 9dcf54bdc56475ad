/*
 * Validates the heating network drawn on the selected tab's canvas before a calculation and
 * reports the first problem it finds. Private Find methods scan the canvas children for nodes,
 * pipes, houses or valves of an exact type that break one rule. Each public check turns such a
 * list into pass or fail. On failure it shows a StringTable message and marks the offending items
 * by setting a button's ClickMode to Press. Loop checks work instead on a caller-supplied list of
 * loops, each a list of pipes. SystemCheck calls a pipe reset first and then chains every check
 * with short-circuit &&, so checking stops at the first failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows;

using ZALVALIX.ClassLibrary;
using ZALVALIX.BuildModeOperate;
using App.Canvases;

namespace ZALVALIX.CalculateOperate
{
    /// <summary>
    /// Holds no state; every check reads the canvas of whatever tab is selected at the moment it is
    /// called, or the loop list it is given, so checks can be called on their own in any order.
    /// </summary>
    public static class ModelCheck
    {
        //find all the Nodes with 0 enter number and less than 2 exit number
        private static List<Node> FindHasZeroEnter(TabControl b)
        {
            // Collects nodes with no entries and at most one exit, the single node
            // ExitLonelyNodeIsOnly expects. A node with EnterNumber 0 and ExitNumber 1 is taken;
            // one with EnterNumber 0 and ExitNumber 2 is not.
            List<Node> _OneNodes = new List<Node>();
            Canvas _canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(b);
            // When the selected tab yields no canvas the list comes back empty, which the caller
            // then reports as a missing node rather than passing.
            if (!object.ReferenceEquals(_canvas, null))
            {
                foreach (object _o in _canvas.Children)
                {
                    // Compares the exact runtime type, so objects of a type derived from Node are
                    // skipped; after this test the as cast below cannot yield null.
                    if (_o.GetType() == typeof(ZALVALIX.ClassLibrary.Node))
                    {
                        Node _node = _o as ZALVALIX.ClassLibrary.Node;
                        if (_node.ExitNumber <= 1 && _node.EnterNumber == 0)
                        {
                            _OneNodes.Add(_node);
                        }
                    }
                }
            }
            return _OneNodes;

        }
        //find all the Nodes with 0 exit number and less than 2 enter number
        private static List<Node> FindHasZeroExit(TabControl b)
        {
            // Mirrors FindHasZeroEnter with the roles swapped: no exits and at most one entry.
            // EnterNumber 1 with ExitNumber 0 qualifies; EnterNumber 2 with ExitNumber 0 does not.
            List<Node> _OneNodes = new List<Node>();
            Canvas _canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(b);
            if (!object.ReferenceEquals(_canvas, null))
            {
                foreach (object _o in _canvas.Children)
                {
                    if (_o.GetType() == typeof(ZALVALIX.ClassLibrary.Node))
                    {
                        Node _node = _o as ZALVALIX.ClassLibrary.Node;
                        if (_node.EnterNumber <= 1 && _node.ExitNumber == 0)
                        {
                            _OneNodes.Add(_node);
                        }
                    }
                }
            }
            return _OneNodes;

        }
        //find all the error nodes which has 2 enter and 2 exit number
        private static List<Node> FindErrorNodes(TabControl b)
        {
            // Picks only nodes with exactly two entries and exactly two exits; a node with two
            // entries and one exit, or three entries and two exits, is not collected.
            List<Node> _TwoNodes = new List<Node>();
            Canvas _canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(b);
            if (!object.ReferenceEquals(_canvas, null))
            {
                foreach (object _o in _canvas.Children)
                {
                    if (_o.GetType() == typeof(ZALVALIX.ClassLibrary.Node))
                    {
                        Node _node = _o as ZALVALIX.ClassLibrary.Node;
                        if (_node.EnterNumber == 2 && _node.ExitNumber == 2)
                        {
                            _TwoNodes.Add(_node);
                        }
                    }
                }
            }
            return _TwoNodes;

        }
        //in the model the node exit number must be lonely
        public static bool ExitLonelyNodeIsOnly(TabControl tabControl)
        {
            // Passes only when exactly one node has no entries and at most one exit. None found
            // shows StrCalOpe_ExitMustNode; several found shows StrCalOpe_ExitShouldBeOnly and
            // marks all of them; in both cases the result stays false.
            bool _ExitLonelyIsOnly = false;
            List<Node> _OneNodes = new List<Node>();

            // Each call rescans the selected tab's canvas, so the count reflects the model as it
            // is when the check runs.
            _OneNodes = ModelCheck.FindHasZeroEnter(tabControl);
            if (_OneNodes.Count < 1)
            {
                MessageBox.Show(StringTable.StrCalOpe_ExitMustNode);
            }
            else if (_OneNodes.Count > 1)
            {

                MessageBox.Show(StringTable.StrCalOpe_ExitShouldBeOnly);
                foreach (Node _n in _OneNodes)
                {
                    // Marks each competing node by setting ClickMode to Press on the green button
                    // of its ColorBtn, so the user can see which nodes clash.
                    _n.ColorBtn.GreenBtn.ClickMode = ClickMode.Press;
                }
            }
            else
            {
                _ExitLonelyIsOnly = true;
            }
            return _ExitLonelyIsOnly;

        }
        //in the model the node enter number must be lonely
        public static bool EnterLonelyNodeIsOnly(TabControl tabControl)
        {
            // Same counting rule as ExitLonelyNodeIsOnly, but over nodes with no exits and at most
            // one entry: zero found shows StrCalOpe_EntranceMustNode, two or more show
            // StrCalOpe_EntranceShouldBeOnly with every one marked, and exactly one returns true.
            bool _EnterLonelyIsonly = false;
            List<Node> _TwoNodes = new List<Node>();

            _TwoNodes = ModelCheck.FindHasZeroExit(tabControl);
            if (_TwoNodes.Count < 1)
            {
                MessageBox.Show(StringTable.StrCalOpe_EntranceMustNode);
            }
            else if (_TwoNodes.Count > 1)
            {
                MessageBox.Show(StringTable.StrCalOpe_EntranceShouldBeOnly);
                foreach (Node _n in _TwoNodes)
                {
                    _n.ColorBtn.GreenBtn.ClickMode = ClickMode.Press;
                }
            }
            else
            {
                _EnterLonelyIsonly = true;
            }
            return _EnterLonelyIsonly;

        }
        //in the model the node should not have 2 enter number and 2 exit number
        public static bool IsErrorNode(TabControl tabControl)
        {
            // A true result means no node has two entries and two exits, that is, the model passed
            // this check.
            bool _IsErrorNode = false;
            List<Node> _TwoNodes = new List<Node>();

            _TwoNodes =ModelCheck.FindErrorNodes(tabControl);
            // The check fails when any such node exists. A single node with two
            // entries and two exits is reported as well.
            if (_TwoNodes.Count > 0)
            {
                MessageBox.Show(StringTable.StrCalOpe_DoubleEntranceNodeError);
                foreach (Node _n in _TwoNodes)
                {
                    // Both the green and the gray button of ColorBtn are marked here, whereas the
                    // lonely-node checks mark only the green one.
                    _n.ColorBtn.GreenBtn.ClickMode = ClickMode.Press;
                    _n.ColorBtn.GrayBtn.ClickMode = ClickMode.Press;
                }
            }
            else
            {
                _IsErrorNode = true;
            }
            return _IsErrorNode;

        }
        //find all the pipes which length =0
        private static List<ClassLibrary.Pipe> FindPipeHasZeroLength(TabControl b)
        {
            // Collects pipes whose Length equals zero exactly; a pipe with any nonzero length,
            // however small, is left out.
            List<ClassLibrary.Pipe> _ZeroLengthPipes = new List<ClassLibrary.Pipe>();
            Canvas _canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(b);
            if (!object.ReferenceEquals(_canvas, null))
            {
                foreach (object _o in _canvas.Children)
                {
                    if (_o.GetType() == typeof(ZALVALIX.ClassLibrary.Pipe))
                    {
                        Pipe _pipe = _o as ClassLibrary.Pipe;
                        if (_pipe.Length == 0)
                        {
                            _ZeroLengthPipes.Add(_pipe);
                        }
                    }
                }
            }
            return _ZeroLengthPipes;

        }
        //find all the pipes with zero heat loads
        private static List<ClassLibrary.Pipe> FindZeroHeatLoadPipe(TabControl b)
        {
            // Same exact-type scan, keyed on HeatLoad being exactly zero; PipeHeatLoadIsZero turns
            // the result into pass or fail.
            List<ClassLibrary.Pipe> _ZeroHeatLoadPipes = new List<ClassLibrary.Pipe>();
            Canvas _canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(b);
            if (!object.ReferenceEquals(_canvas, null))
            {
                foreach (object _o in _canvas.Children)
                {
                    if (_o.GetType() == typeof(ZALVALIX.ClassLibrary.Pipe))
                    {
                        Pipe _pipe = _o as ClassLibrary.Pipe;
                        if (_pipe.HeatLoad == 0)
                        {
                            _ZeroHeatLoadPipes.Add(_pipe);
                        }
                    }
                }
            }
            return _ZeroHeatLoadPipes;

        }
        //find all the pipes with pipestyle not set
        private static List<ClassLibrary.Pipe> FindPipeWithStyleEmpty(TabControl b)
        {
            List<ClassLibrary.Pipe> _EmptyStylePipes = new List<ClassLibrary.Pipe>();
            Canvas _canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(b);
            if (!object.ReferenceEquals(_canvas, null))
            {
                foreach (object _o in _canvas.Children)
                {
                    if (_o.GetType() == typeof(ZALVALIX.ClassLibrary.Pipe))
                    {
                        Pipe _pipe = _o as ClassLibrary.Pipe;
                        // A null PipeStyle does not equal the empty string, so only pipes whose
                        // style is the empty string are collected.
                        if (_pipe.PipeStyle == "")
                        {
                            _EmptyStylePipes.Add(_pipe);
                        }
                    }
                }
            }
            return _EmptyStylePipes;

        }
        //in the model , the pipe length can not be 0
        public static bool PipeLengthIsZero(TabControl tabControl)
        {
            // Returns true when no pipe has zero length. Otherwise it shows StrCalOpe_PipeError
            // and marks both the red and blue lines of each such pipe, the same marking
            // HighLightLoopPipes applies to a loop.
            bool _PipeIsZeroLength = false;
            List<Pipe> _ZeroPipes = ModelCheck.FindPipeHasZeroLength(tabControl);
            if (_ZeroPipes.Count > 0)
            {
                MessageBox.Show(StringTable.StrCalOpe_PipeError);
                foreach (Pipe p in _ZeroPipes)
                {
                    p.PipeLines.RedLine.ClickMode = ClickMode.Press;
                    p.PipeLines.BlueLine.ClickMode = ClickMode.Press;
                }
            }
            else
            {
                _PipeIsZeroLength = true;
            }

            return _PipeIsZeroLength;
        }

        //in the model , the pipe heat load can not be 0
        public static bool PipeHeatLoadIsZero(TabControl tabControl)
        {
            // Works like PipeLengthIsZero and shows the same StrCalOpe_PipeError string; the
            // marked pipes are those whose heat load is zero.
            bool _PipeHeatLoadIsZero = false;
            List<Pipe> _ZeroPipes = ModelCheck.FindZeroHeatLoadPipe(tabControl);
            if (_ZeroPipes.Count > 0)
            {
                MessageBox.Show(StringTable.StrCalOpe_PipeError);
                foreach (Pipe p in _ZeroPipes)
                {
                    p.PipeLines.RedLine.ClickMode = ClickMode.Press;
                    p.PipeLines.BlueLine.ClickMode = ClickMode.Press;
                }
            }
            else
            {
                _PipeHeatLoadIsZero = true;
            }

            return _PipeHeatLoadIsZero;
        }

        //in the model , the pipe style can not be empty
        public static bool PipeStyleIsNotSet(TabControl tabControl)
        {
            // Passes when no pipe has an empty-string style; otherwise shows StrCalOpe_PipeError02
            // and marks both lines of each such pipe.
            bool _PipeStyleIsNotSet = false;
            List<Pipe> _EmptyStyle = ModelCheck.FindPipeWithStyleEmpty(tabControl);
            if (_EmptyStyle.Count > 0)
            {
                MessageBox.Show(StringTable.StrCalOpe_PipeError02);
                foreach (Pipe p in _EmptyStyle)
                {
                    p.PipeLines.RedLine.ClickMode = ClickMode.Press;
                    p.PipeLines.BlueLine.ClickMode = ClickMode.Press;
                }
            }
            else
            {
                _PipeStyleIsNotSet = true;
            }

            return _PipeStyleIsNotSet;
        }

        /// <summary>
        /// Collects houses whose HeatingLoad is exactly zero from the selected tab's canvas, using
        /// the same exact-type scan as the node and pipe finders.
        /// </summary>
        private static List<ClassLibrary.House> FindHouseWithHeatingLoadZero(TabControl b)
        {
            List<ClassLibrary.House> _HeatingLoadZeroHouse = new List<House>();
            Canvas _canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(b);
            if (!object.ReferenceEquals(_canvas, null))
            {
                foreach (object _o in _canvas.Children)
                {
                    if (_o.GetType() == typeof(ZALVALIX.ClassLibrary.House))
                    {
                        House _house = _o as ClassLibrary.House;
                        if (_house.HeatingLoad == 0)
                        {
                            _HeatingLoadZeroHouse.Add(_house);
                        }
                    }
                }
            }
            return _HeatingLoadZeroHouse;
        }
        /// <summary>
        /// Same scan for houses whose PressureDrop is exactly zero; HousePressureDropIsZero
        /// consumes the list.
        /// </summary>
        private static List<ClassLibrary.House> FindHouseWithPressureDropZero(TabControl b)
        {
            List<ClassLibrary.House> _PressureDroptZeroHouse = new List<House>();
            Canvas _canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(b);
            if (!object.ReferenceEquals(_canvas, null))
            {
                foreach (object _o in _canvas.Children)
                {
                    if (_o.GetType() == typeof(ZALVALIX.ClassLibrary.House))
                    {
                        House _house = _o as ClassLibrary.House;
                        if (_house.PressureDrop == 0)
                        {
                            _PressureDroptZeroHouse.Add(_house);
                        }
                    }
                }
            }
            return _PressureDroptZeroHouse;
        }

        //find all the houses with pipestyle not setted
        private static List<ClassLibrary.House> FindHouseWithStyleEmpty(TabControl b)
        {
            List<ClassLibrary.House> _EmptyStyleHouses = new List<House>();
            Canvas _canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(b);
            if (!object.ReferenceEquals(_canvas, null))
            {
                foreach (object _o in _canvas.Children)
                {
                    if (_o.GetType() == typeof(ZALVALIX.ClassLibrary.House))
                    {
                        House _house = _o as ClassLibrary.House;
                        // As with pipes, only the empty string counts as unset here; a null
                        // PipeStyle is not collected.
                        if (_house.PipeStyle == "")
                        {
                            _EmptyStyleHouses.Add(_house);
                        }
                    }
                }
            }
            return _EmptyStyleHouses;
        }

        //find all the houses with pipesize not setted
        private static List<ClassLibrary.House> FindHouseWithPipeSizeEmpty(TabControl b)
        {
            List<ClassLibrary.House> _EmptyPipeSizeHouses = new List<House>();
            Canvas _canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(b);
            if (!object.ReferenceEquals(_canvas, null))
            {
                foreach (object _o in _canvas.Children)
                {
                    if (_o.GetType() == typeof(ZALVALIX.ClassLibrary.House))
                    {
                        House _house = _o as ClassLibrary.House;
                        // Only an empty-string PipeSize is collected; a null value fails this
                        // comparison and the house is left out.
                        if (_house.PipeSize == "")
                        {
                            _EmptyPipeSizeHouses.Add(_house);
                        }
                    }
                }
            }
            return _EmptyPipeSizeHouses;
        }
        //in the model , the house heating load can not be 0
        public static bool HouseHeatingLoadIsZero(TabControl tabControl)
        {
            // Returns true when no house has a zero heating load; otherwise shows
            // StrCalOpe_UnitError and marks every such house through its ShowBtn.
            bool _HouseHeatingLoadIsZero = false;
            List<House> _ZeroHeatingLoadHouse = ModelCheck.FindHouseWithHeatingLoadZero(tabControl);
            if (_ZeroHeatingLoadHouse.Count > 0)
            {
                MessageBox.Show(StringTable.StrCalOpe_UnitError);
                foreach (House h in _ZeroHeatingLoadHouse)
                {
                    h.ShowBtn.ClickMode = ClickMode.Press;
                }
            }
            else
            {
                _HouseHeatingLoadIsZero = true;
            }

            return _HouseHeatingLoadIsZero;
        }
        //in the model , the house pressure drop can not be 0
        public static bool HousePressureDropIsZero(TabControl tabControl)
        {
            // Shares StrCalOpe_UnitError with the heating load check; here the marked houses are
            // those whose pressure drop is zero.
            bool _HousePressureDropIsZero = false;
            List<House> _ZeroPressureDropHouse = ModelCheck.FindHouseWithPressureDropZero(tabControl);
            if (_ZeroPressureDropHouse.Count > 0)
            {
                MessageBox.Show(StringTable.StrCalOpe_UnitError);
                foreach (House h in _ZeroPressureDropHouse)
                {
                    h.ShowBtn.ClickMode = ClickMode.Press;
                }
            }
            else
            {
                _HousePressureDropIsZero = true;
            }

            return _HousePressureDropIsZero;
        }

        //in the model , the house pipestyle can not be empty
        public static bool HousePipeStyleIsNotSet(TabControl tabControl)
        {
            // Reuses StrCalOpe_PipeError02, the message the pipe style check shows, for houses
            // whose PipeStyle is the empty string.
            bool _HousePipeStyleIsNotSet = false;
            List<House> _EmptyHouse = ModelCheck.FindHouseWithStyleEmpty(tabControl);
            if (_EmptyHouse.Count > 0)
            {
                MessageBox.Show(StringTable.StrCalOpe_PipeError02);
                foreach (House h in _EmptyHouse)
                {
                    h.ShowBtn.ClickMode = ClickMode.Press;
                }
            }
            else
            {
                _HousePipeStyleIsNotSet = true;
            }

            return _HousePipeStyleIsNotSet;
        }

        //in the model , the house pipe size can not be empty
        public static bool HousePipeSizeIsNotSet(TabControl tabControl)
        {
            // Returns true when no house has an empty-string PipeSize; otherwise shows
            // StrCalOpe_PipeError03 and marks each offending house.
            bool _HousePipeSizeIsNotSet = false;
            List<House> _EmptyHouse = ModelCheck.FindHouseWithPipeSizeEmpty(tabControl);
            if (_EmptyHouse.Count > 0)
            {
                MessageBox.Show(StringTable.StrCalOpe_PipeError03);
                foreach (House h in _EmptyHouse)
                {
                    h.ShowBtn.ClickMode = ClickMode.Press;
                }
            }
            else
            {
                _HousePipeSizeIsNotSet = true;
            }

            return _HousePipeSizeIsNotSet;
        }

        // find all the balancevalve that not set the style
        private static List<ClassLibrary.BalanceValve> FindBalanceValveWithStyleEmpty(TabControl b)
        {
            // Collects balance valves whose SelectStyle is the empty string; a null SelectStyle
            // does not match this comparison.
            List<ClassLibrary.BalanceValve> _EmptyStyleBalanceValves = new List<BalanceValve>();
            Canvas _canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(b);
            if (!object.ReferenceEquals(_canvas, null))
            {
                foreach (object _o in _canvas.Children)
                {
                    if (_o.GetType() == typeof(ZALVALIX.ClassLibrary.BalanceValve))
                    {
                        BalanceValve _BalanceValve = _o as ClassLibrary.BalanceValve;
                        if (_BalanceValve.SelectStyle == "")
                        {
                            _EmptyStyleBalanceValves.Add(_BalanceValve);
                        }
                    }
                }
            }
            return _EmptyStyleBalanceValves;
        }
        // find all the diffpressurevalve  that not set the style
        private static List<ClassLibrary.DiffPressureValve> FindDiffPressureValveWithStyleEmpty(TabControl b)
        {
            List<ClassLibrary.DiffPressureValve> _EmptyStyleDiffPressureValves = new List<DiffPressureValve>();
            Canvas _canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(b);
            if (!object.ReferenceEquals(_canvas, null))
            {
                foreach (object _o in _canvas.Children)
                {
                    if (_o.GetType() == typeof(ZALVALIX.ClassLibrary.DiffPressureValve))
                    {
                        DiffPressureValve _DiffPressureValve = _o as ClassLibrary.DiffPressureValve;
                        // Unlike the other style finders, this one treats a null SelectStyle as
                        // unset as well, so a diff pressure valve with no style string at all is
                        // also reported.
                        if (_DiffPressureValve.SelectStyle == ""||_DiffPressureValve.SelectStyle==null)
                        {
                            _EmptyStyleDiffPressureValves.Add(_DiffPressureValve);
                        }
                    }
                }
            }
            return _EmptyStyleDiffPressureValves;
        }

        // find all the diffpressurevalve  that has no setting pipe
        private static List<ClassLibrary.DiffPressureValve> FindDiffPressureValveWithoutSetPressurePipe(TabControl b)
        {
            // Collects every diff pressure valve whose HasGetPressurePipe flag is false.
            List<ClassLibrary.DiffPressureValve> _GetPressureDiffPressureValves = new List<DiffPressureValve>();
            Canvas _canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(b);
            if (!object.ReferenceEquals(_canvas, null))
            {
                foreach (object _o in _canvas.Children)
                {
                    if (_o.GetType() == typeof(ZALVALIX.ClassLibrary.DiffPressureValve))
                    {
                        DiffPressureValve _DiffPressureValve = _o as ClassLibrary.DiffPressureValve;
                        if (!_DiffPressureValve.HasGetPressurePipe)
                        {
                            _GetPressureDiffPressureValves.Add(_DiffPressureValve);
                        }
                    }
                }
            }
            return _GetPressureDiffPressureValves;
        }
        //in the model , the balance valve style can not be empty
        public static bool BalanceValveStyleIsNotSet(TabControl tabControl)
        {
            // Returns true when no balance valve has an empty-string style; otherwise shows
            // StrCalOpe_BalanceValveError and marks each such valve through ShowBtn.
            bool _BalanceValveStyleIsNotSet = false;
            List<BalanceValve> _EmptyStyleBalance = ModelCheck.FindBalanceValveWithStyleEmpty(tabControl);
            if (_EmptyStyleBalance.Count > 0)
            {
                MessageBox.Show(StringTable.StrCalOpe_BalanceValveError);
                foreach (BalanceValve v in _EmptyStyleBalance)
                {
                    v.ShowBtn.ClickMode = ClickMode.Press;
                }
            }
            else
            {
                _BalanceValveStyleIsNotSet = true;
            }

            return _BalanceValveStyleIsNotSet;
        }

        //in the model , the diff pressure valve style can not be empty
        public static bool DiffPressureValveStyleIsNotSet(TabControl tabControl)
        {
            // Returns true when no diff pressure valve has a null or empty style; otherwise shows
            // StrCalOpe_BalanceValveError02 and marks each one through its showBtn.
            bool _DiffPressureValveStyleIsNotSet = false;
            List<DiffPressureValve> _EmptyStyleDiff = ModelCheck.FindDiffPressureValveWithStyleEmpty(tabControl);
            if (_EmptyStyleDiff.Count > 0)
            {
                MessageBox.Show(StringTable.StrCalOpe_BalanceValveError02);
                foreach (DiffPressureValve d in _EmptyStyleDiff)
                {
                    d.showBtn.ClickMode = ClickMode.Press;
                }
            }
            else
            {
                _DiffPressureValveStyleIsNotSet = true;
            }

            return _DiffPressureValveStyleIsNotSet;
        }

        //in the model , every diff pressure valve must have a pressure pipe
        public static bool DiffPressureValveIsGetPressure(TabControl tabControl)
        {
            // Returns true when every diff pressure valve reports HasGetPressurePipe; otherwise
            // shows StrCalOpe_BalanceValveError03 and marks the valves lacking it.
            bool _DiffPressureValveIsGetPressure = false;
            List<DiffPressureValve> _DiffVales = ModelCheck.FindDiffPressureValveWithoutSetPressurePipe(tabControl);
            if (_DiffVales.Count > 0)
            {
                MessageBox.Show(StringTable.StrCalOpe_BalanceValveError03);
                foreach (DiffPressureValve d in _DiffVales)
                {
                    d.showBtn.ClickMode = ClickMode.Press;
                }
            }
            else
            {
                _DiffPressureValveIsGetPressure = true;
            }

            return _DiffPressureValveIsGetPressure;
        }

        //find all the flowcontrol valve that not set the style
        private static List<ClassLibrary.FlowControlValve> FindFlowControlValveWithStyleEmpty(TabControl b)
        {
            // Collects flow control valves whose SelectStyle is the empty string; null values are
            // not matched.
            List<ClassLibrary.FlowControlValve> _EmptyStyleFlowValves = new List<FlowControlValve>();
            Canvas _canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(b);
            if (!object.ReferenceEquals(_canvas, null))
            {
                foreach (object _o in _canvas.Children)
                {
                    if (_o.GetType() == typeof(ZALVALIX.ClassLibrary.FlowControlValve))
                    {
                        FlowControlValve _FlowControlValve = _o as ClassLibrary.FlowControlValve;
                        if (_FlowControlValve.SelectStyle == "")
                        {
                            _EmptyStyleFlowValves.Add(_FlowControlValve);
                        }
                    }
                }
            }
            return _EmptyStyleFlowValves;
        }
        
        //in the model , the flow control valve style can not be empty
        public static bool FlowControlValveStyleIsNotSet(TabControl tabControl)
        {
            // Same pass-or-fail pattern for flow control valves, with
            // StrCalOpe_FlowControlValveError as the message and ShowBtn as the marked button.
            bool _FlowControlValveStyleIsNotSet = false;
            List<FlowControlValve> _EmptyStyleFlow = ModelCheck.FindFlowControlValveWithStyleEmpty(tabControl);
            if (_EmptyStyleFlow.Count > 0)
            {
                MessageBox.Show(StringTable.StrCalOpe_FlowControlValveError);
                foreach (FlowControlValve v in _EmptyStyleFlow)
                {
                    v.ShowBtn.ClickMode = ClickMode.Press;
                }
            }
            else
            {
                _FlowControlValveStyleIsNotSet = true;
            }

            return _FlowControlValveStyleIsNotSet;
        }        

        //check whether any loop of the system has a diffPressureValve
        public static bool IsSystemHasDiffPressureValve(List<List<Pipe>> WholeLoops)
        {
            // Scans every pipe of every loop and returns true at the first pipe with
            // HasDiffPressureValve. An empty loop list, or loops without such a pipe, give false.
            // No message is shown and nothing is marked.
            bool _systemHasDiffPressureValve = false;
            foreach (List<Pipe> _loop in WholeLoops)
            {
                foreach (Pipe _p in _loop)
                {
                    if (_p.HasDiffPressureValve)
                    {
                        _systemHasDiffPressureValve = true;
                        return _systemHasDiffPressureValve;
                    }

                }
            }
            return _systemHasDiffPressureValve;
        }

        /// <summary>
        /// Same early-exit scan as IsSystemHasDiffPressureValve, keyed on HasBalanceValve; also
        /// silent and false for an empty list.
        /// </summary>
        public static bool IsSystemHasBalanceValve(List<List<Pipe>> WholeLoops)
        {
            bool _systemHasBalanceValve = false;
            foreach (List<Pipe> _loop in WholeLoops)
            {
                foreach (Pipe _p in _loop)
                {
                    if (_p.HasBalanceValve)
                    {
                        _systemHasBalanceValve = true;
                        return _systemHasBalanceValve;
                    }

                }
            }
            return _systemHasBalanceValve;
        }

        /// <summary>
        /// Same early-exit scan, keyed on HasRestrictionOrifice.
        /// </summary>
        public static bool IsSystemHasRestrictionOrifice(List<List<Pipe>> WholeLoops)
        {
            bool _systemHasRestrictionOrifice = false;
            foreach (List<Pipe> _loop in WholeLoops)
            {
                foreach (Pipe _p in _loop)
                {
                    if (_p.HasRestrictionOrifice)
                    {
                        _systemHasRestrictionOrifice = true;
                        return _systemHasRestrictionOrifice;
                    }

                }
            }
            return _systemHasRestrictionOrifice;
        }

        /// <summary>
        /// Same early-exit scan, keyed on HasAddBalanceValve, a flag separate from HasBalanceValve.
        /// </summary>
        public static bool IsSystemHasAddBalanceValve(List<List<Pipe>> WholeLoops)
        {
            bool _systemHasAddBalanceValve = false;
            foreach (List<Pipe> _loop in WholeLoops)
            {
                foreach (Pipe _p in _loop)
                {
                    if (_p.HasAddBalanceValve)
                    {
                        _systemHasAddBalanceValve = true;
                        return _systemHasAddBalanceValve;
                    }

                }
            }
            return _systemHasAddBalanceValve;
        }

        


        /// <summary>
        /// Reports whether one loop holds at least one pipe with HasDiffPressureValve, stopping at
        /// the first; an empty loop gives false.
        /// </summary>
        private static bool LoopHasDiffPressureValve(List<Pipe> loop)
        {
            bool HasValve = false;
            foreach (Pipe _p in loop)
            {
                if (_p.HasDiffPressureValve)
                {
                    HasValve = true;
                    return HasValve;
                }
            }
            return HasValve;
        }

        // once the system has a diff pressure valve, every loop must have one
        private static bool IsWholeLoopHasDiffPressureValve(List<List<Pipe>> WholeLoops)
        {
            // Starts true so that a system without any diff pressure valve passes at once; the
            // rule only applies once one valve exists. Example: with loops A and B, a valve in A
            // and none in B, A passes. B then shows StrCalOpe_LoopMustValue, its pipes are marked,
            // and false is returned without looking further.
            bool isLoopHasValve = true;
            if (!IsSystemHasDiffPressureValve(WholeLoops))
            {
                return isLoopHasValve;
            }
            foreach (List<Pipe> _loop in WholeLoops)
            {
                if (!LoopHasDiffPressureValve(_loop))
                {
                    System.Windows.MessageBox.Show(StringTable.StrCalOpe_LoopMustValue);
                    HighLightLoopPipes(_loop);
                    isLoopHasValve = false;
                    return isLoopHasValve;
                }
            }
            return isLoopHasValve;
        }

        // ensure each loop has only one diff pressure valve
        public static bool IsWholeLoopNotTwoDiffPressureValve(List<List<Pipe>> WholeLoops)
        {
            // Returns true at once when the system has no diff pressure valve. Otherwise each
            // loop's valve-bearing pipes are counted from zero. A loop with two such pipes gives
            // diffValveNumber 2, shows StrCalOpe_DiffPressureValve, marks that loop and stops the
            // scan.
            bool isLoopsHasTwoDiffPressureValveFalse = true;
            if (!IsSystemHasDiffPressureValve(WholeLoops))
            {
                return isLoopsHasTwoDiffPressureValveFalse;
            }
            foreach (List<Pipe> _loop in WholeLoops)
            {
                int diffValveNumber = 0;
                foreach (Pipe _p in _loop)
                {
                    if (_p.HasDiffPressureValve)
                    {
                        diffValveNumber++;
                    }
                }
                if (diffValveNumber > 1)
                {
                    System.Windows.MessageBox.Show(StringTable.StrCalOpe_DiffPressureValve);
                    HighLightLoopPipes(_loop);
                    isLoopsHasTwoDiffPressureValveFalse = false;
                    break;
                }
                // Restores true after each loop that passes; because the scan breaks on failure,
                // false survives only when a loop had more than one valve.
                isLoopsHasTwoDiffPressureValveFalse = true;
            }
            return isLoopsHasTwoDiffPressureValveFalse;
        }

        // ensure each loop has only one balance valve
        public static bool IsWholeLoopNotTwoBalanceValve(List<List<Pipe>> WholeLoops)
        {
            // Needs no system-wide precheck: a model without balance valves counts zero in every
            // loop and passes, and an empty loop list also returns true.
            bool isLoopsHasTwoBalanceValveFalse = true;
            foreach (List<Pipe> _loop in WholeLoops)
            {
                int balanceValveNumber = 0;
                foreach (Pipe _item in _loop)
                {
                    Pipe _p = _item as Pipe;
                    if (_p.HasBalanceValve)
                    {
                        balanceValveNumber++;
                    }
                }
                // The first loop with two or more balance-valve pipes ends the check with
                // StrCalOpe_BalanceValve and its pipes marked; later loops are not examined.
                if (balanceValveNumber > 1)
                {
                    System.Windows.MessageBox.Show(StringTable.StrCalOpe_BalanceValve);
                    HighLightLoopPipes(_loop);
                    isLoopsHasTwoBalanceValveFalse = false;
                    break;
                }
                isLoopsHasTwoBalanceValveFalse = true;
            }
            return isLoopsHasTwoBalanceValveFalse;
        }

        //check wether in each loop there is a house
        public static bool IsEveryLoopHasHouse(List<List<Pipe>> WholeLoops)
        {
            // Starts false and takes each loop's result in turn, so an empty loop list returns
            // false. With loops present, true comes back only when every loop passed. The first
            // loop without a house shows StrCalOpe_LoopCheck and is marked.
            bool loopHasHouse = false;
            foreach (List<Pipe> _loop in WholeLoops)
            {
                loopHasHouse = IsOnelLoopHasOneHouse(_loop);
                if (!loopHasHouse)
                {
                    System.Windows.MessageBox.Show(StringTable.StrCalOpe_LoopCheck);
                    HighLightLoopPipes(_loop);
                    break;
                }
            }
            return loopHasHouse;
        }

        private static bool IsOnelLoopHasOneHouse(List<Pipe> _loop)
        {
            // A loop counts as having a house when some pipe's back node, found by BackNodeNumber,
            // has ExitHouseNumber exactly 1. A back node with 2 does not count, and an empty loop
            // yields false.
            bool hasHouse = false;
            foreach (Pipe _p in _loop)
            {
                // The canvas comes from the pipe's own Parent, not from the selected tab; if
                // Parent is not a Canvas the as cast yields null, and that null is what FindNode
                // receives.
                Canvas _canvas = _p.Parent as Canvas;
                Node _backNode = NodeOperate.FindNode(_canvas,_p.BackNodeNumber);
                if (_backNode.ExitHouseNumber == 1)
                {
                    hasHouse = true;
                    break;
                }
            }
            return hasHouse;
            
        }
        //hightlight the target loop
        public static void HighLightLoopPipes(List<Pipe> loop)
        {
            // Marks both the red and blue lines of every pipe in the loop by setting ClickMode to
            // Press, the same marking the pipe checks use; nothing is reset here.
            foreach (Pipe _p in loop)
            {
                _p.PipeLines.RedLine.ClickMode = ClickMode.Press;
                _p.PipeLines.BlueLine.ClickMode = ClickMode.Press;
            }


        }

        public static bool SystemCheck(TabControl tabControl,List<List<Pipe>> WholeLoops)
        {
            bool _ModelCheck = false;
            // Runs PipeOperate.ResetPipeClickMode on the tab before any check below marks items.
            PipeOperate.ResetPipeClickMode(tabControl);
            // Order matters: && stops at the first check that returns false, and each check shows
            // its own message on failure, so one run shows at most one message. Node structure is
            // checked first, then pipe, house and valve fields, then the loop rules. Every check
            // returns true for pass, including those named after the failing condition, such as
            // PipeLengthIsZero.
            if(ModelCheck.ExitLonelyNodeIsOnly(tabControl)
                && ModelCheck.EnterLonelyNodeIsOnly(tabControl)
                && ModelCheck.IsErrorNode(tabControl)
                && ModelCheck.PipeLengthIsZero(tabControl)
                && ModelCheck.PipeStyleIsNotSet(tabControl)
                && ModelCheck.HouseHeatingLoadIsZero(tabControl)
                && ModelCheck.HousePressureDropIsZero(tabControl)
                && ModelCheck.HousePipeStyleIsNotSet(tabControl)
                && ModelCheck.HousePipeSizeIsNotSet(tabControl)
                && ModelCheck.BalanceValveStyleIsNotSet(tabControl)
                && ModelCheck.IsWholeLoopNotTwoBalanceValve(WholeLoops)
                && ModelCheck.IsWholeLoopHasDiffPressureValve(WholeLoops)
                && ModelCheck.IsWholeLoopNotTwoDiffPressureValve(WholeLoops)
                && ModelCheck.DiffPressureValveIsGetPressure(tabControl)
                && ModelCheck.IsEveryLoopHasHouse(WholeLoops)
                && ModelCheck.PipeHeatLoadIsZero(tabControl)
                && ModelCheck.DiffPressureValveStyleIsNotSet(tabControl)
                )
            {
                // Reached only when all seventeen chained checks returned true.
                _ModelCheck = true;
            }
            return _ModelCheck;

        }
    }
}
