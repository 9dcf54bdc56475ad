/*
 * Sizes the differential pressure control valves on the selected layout tab and balances the loops
 * each valve controls. A valve's size comes from a parameter table filtered by its select style.
 * The chosen row sets its working, control and maximum pressures, which are copied onto the
 * valve's parent pipe along with any reducer resistance. Authority checking reads the working
 * pressure that sizing writes and may raise it. The control check then matches each valve's
 * control pressure to its highest-resistance control loop by raising the pressure, shrinking pipes
 * in that loop or throttling a balance valve there, and shows a message and stops on failure.
 */
using App.Canvases;
using BalanceValveOperations;
using HeatingLayout;
using ZALVALIX.BuildModeOperate;
using ZALVALIX.ClassLibrary;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace ZALVALIX.CalculateOperate
{
    /// <summary>
    /// Holds no state of its own: every result is written onto the valve, pipe and balance valve
    /// objects passed in, so running a step again overwrites earlier values.
    /// </summary>
    public static class DiffPressureValveSelect
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool InitDiffPressureValveSelect(TabControl tabControl, double mediumDensity, double mediumViscosity, List<DiffPressureValve> diffPressureValveList, DataTable diffPressureValveParameterTable)
        {
            for (int i = 0; i < diffPressureValveList.Count; i++)
            {
                // Stops at the first valve that cannot be sized; valves before it keep the values
                // just written and later ones are left untouched.
                if (!SelectOneDiffPressureValveSize(tabControl, mediumDensity, mediumViscosity, diffPressureValveList[i], diffPressureValveParameterTable))
                {
                    return false;
                }
            }
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool SelectOneDiffPressureValveSize(TabControl tabControl, double mediumDensity, double mediumViscosity, DiffPressureValve diffPressureValve, DataTable diffPressureValveParameterTable)
        {

            // The parent pipe is looked up on this canvas, so the valve must sit on the currently
            // selected tab.
            Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);

            // DataTable.Select filter of the form column = 'value'; the matching rows keep the
            // table's row order, which the size search below relies on.
            string expression = string.Format("选项型式='{0}'", diffPressureValve.SelectStyle);

            DataRow[] drs = diffPressureValveParameterTable.Select(expression);
            int i = 0;
            // Takes the first table row whose derated rated flow covers the valve flow, so the
            // table must be ordered by increasing size. Flow is divided by 1000 to compare with
            // the t/h column; e.g. a flow of 2500 needs a row whose rated flow times the reduction
            // factor is at least 2.5. If no row is large enough, or the select style matches no
            // rows, the valve's pipe is named in a message and selection fails.
            for (; i < drs.Length && Convert.ToDouble(drs[i]["流量[t/h]"]) * diffPressureValve.MaxFlowReductionFactor < diffPressureValve.Flow / 1000; i++) ;
            if (i == drs.Length)
            {
                MessageBox.Show("管路" + diffPressureValve.FatherPipeNumber + "上压差控制阀的流量超出所选型式最大口径的流量，请重新选择阀门型式或修改配管！");
                return false;
            }
            // SizeIndex is the row position among the rows of this style only, and
            // CalculateOneDiffPressureValveAdditionalResistance compares it as is with the pipe's
            // SizeIndex, so it must be set before that call.
            diffPressureValve.SizeIndex = i;
            diffPressureValve.Size = Convert.ToString(drs[i]["尺寸"]);

            // Working and control pressures start from the table's minimum values (kPa, taken to Pa
            // like every loop resistance) scaled up by the valve's amplification factors, while the two maxima below are scaled down by the
            // flow reduction factor. Later steps only ever raise ControlPressure towards the loop
            // resistance.
            diffPressureValve.WorkPressure = Convert.ToDouble(drs[i]["OFFLow工作压差[KPa]"]) * 1000 * diffPressureValve.MinWorkPressAmplificationFactor;
            diffPressureValve.ControlPressure = Convert.ToDouble(drs[i]["OFFLow控制压差[KPa]"]) * 1000 * diffPressureValve.MinControlPressAmplificationFactor;

            diffPressureValve.MaxWorkPressure = Convert.ToDouble(drs[i]["最大工作压差[KPa]"]) * 1000 * diffPressureValve.MaxFlowReductionFactor;
            diffPressureValve.MaxControlPressure = Convert.ToDouble(drs[i]["最大控制压差[KPa]"]) * 1000 * diffPressureValve.MaxFlowReductionFactor;

            Pipe pipe = PipeOperate.FindFatherPipeOfDiffPressureValve(canvas, diffPressureValve);

            // The pipe's copy of the working pressure is rewritten again by
            // GetOneDiffPressureValveAuthority whenever authority forces WorkPressure up.
            pipe.DiffPressureValveResistance = diffPressureValve.WorkPressure;

            // Reducer resistance when the valve and pipe sizes differ; the value stored on the
            // pipe is counted twice in every loop resistance sum.
            double diffPressureValveAdditionalResistance = CalculateOneDiffPressureValveAdditionalResistance(tabControl, diffPressureValve, mediumDensity, mediumViscosity);

            diffPressureValve.AdditionalResistance = diffPressureValveAdditionalResistance;
            pipe.AdditionalResistanceByDiffPressureValve = diffPressureValve.AdditionalResistance;
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GetAllDiffPressureValveAuthority(List<DiffPressureValve> diffPressureValveList)
        {
            for (int i = 0; i < diffPressureValveList.Count; i++)
            {
                // Each valve is handled on its own; besides returning the authority, the call may
                // raise the valve's WorkPressure and its pipe's resistance.
                diffPressureValveList[i].Authority = GetOneDiffPressureValveAuthority(diffPressureValveList[i]);
            }
        }

        /// <summary>
        /// 获取区分压差控制环阀权度
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double GetOneDiffPressureValveAuthority(DiffPressureValve diffPressureValve)
        {
            double authority;
            // Authority is the valve's share of the pressure across valve plus its loops: e.g.
            // WorkPressure 10000 Pa and InLoopsMaxResistance 30000 Pa give 10000 / 40000 = 0.25.
            double calAuthority = diffPressureValve.WorkPressure / (diffPressureValve.WorkPressure + diffPressureValve.InLoopsMaxResistance);
            if (calAuthority > diffPressureValve.MinAuthority)
            {
                authority = calAuthority;
            }
            else
            {
                authority = diffPressureValve.MinAuthority;
                // Solves a = W / (W + R) for W so the authority lands exactly on the minimum: with
                // R = 30000 Pa and minimum 0.5, W becomes 0.5 × 30000 / 0.5 = 30000 Pa, and 30000
                // / 60000 = 0.5. A calculated value equal to the minimum also takes this branch.
                diffPressureValve.WorkPressure = authority * diffPressureValve.InLoopsMaxResistance / (1 - authority);
                // Uses the valve's own parent canvas rather than the selected tab to find the
                // pipe.
                Canvas canvas = diffPressureValve.Parent as Canvas;
                Pipe pipe = PipeOperate.FindFatherPipeOfDiffPressureValve(canvas, diffPressureValve);
                pipe.DiffPressureValveResistance = diffPressureValve.WorkPressure;
            }
            return authority;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool CheckAllDiffPressureValveControlPress(TabControl tabControl, double mediumDensity, double mediumViscosity, double maxSpecificFrictionalHeadLoss, List<DiffPressureValve> diffPressureValveList, DataTable pipeSizeTable, DataTable equalLenghtTable, DataTable balanceValveParameterTable)
        {
            bool isSuccess = true;
            for (int i = 0; i < diffPressureValveList.Count; i++)
            {
                // Stops at the first failing valve; pipe sizes and balance valves already changed
                // for earlier valves stay changed.
                isSuccess = TryOneDiffPressureValveSelectSizeForControlLoop(tabControl, mediumDensity, mediumViscosity, maxSpecificFrictionalHeadLoss, diffPressureValveList[i],
                    pipeSizeTable, equalLenghtTable, balanceValveParameterTable);
                if (!isSuccess)
                {
                    return isSuccess;
                }
            }
            return isSuccess;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool TryOneDiffPressureValveSelectSizeForControlLoop(TabControl tabControl, double mediumDensity, double mediumViscosity, double maxSpecificFrictionalHeadLoss, DiffPressureValve diffPressureValve, DataTable pipeSizeTable, DataTable equalLenghtTable, DataTable balanceValveParameterTable)
        {
            bool isSuccess = true;

            // Finds the loop by exact match against ControlLoopsMaxResistance, so that value must
            // already hold the current maximum; if nothing matches an empty list comes back and
            // there are no groups to adjust.
            List<Pipe> maxResistanceLoop = GetOneDiffPressureValveMaxResistanceLoop(tabControl, diffPressureValve);
            // Splits the loop into groups of pipes sharing one flow, smallest flow first, each
            // ordered along the flow path.
            List<List<Pipe>> loopAdjustSizePipeList = GetOneLoopAdjustSizePipeList(maxResistanceLoop);

            // Every later step only adds resistance to the loops, so a loop already above the
            // allowed maximum cannot be fixed here.
            if (diffPressureValve.ControlLoopsMaxResistance > diffPressureValve.MaxControlPressure)
            {
                isSuccess = false;
                ModelCheck.HighLightLoopPipes(maxResistanceLoop);
                MessageBox.Show(LanguageOperate.calculateStrings[6]);
                return isSuccess;
            }

            // The loop needs more than the current control pressure, so raising the control
            // pressure to the loop value is enough and no pipe changes.
            if (diffPressureValve.ControlPressure < diffPressureValve.ControlLoopsMaxResistance)
            {

                diffPressureValve.ControlPressure = diffPressureValve.ControlLoopsMaxResistance;
                return isSuccess;
            }

            // When the control pressure is higher than the loop needs, pipes are stepped down one
            // size at a time to add resistance until they meet. The adjustable groups are visited
            // in the order the flow list produces, smallest flow first. The loop stops when no
            // pipe is free to shrink or a full pass shrinks none; pipes the user fixed or that are
            // already at minimum size are never touched.
            while (diffPressureValve.ControlPressure > diffPressureValve.ControlLoopsMaxResistance && IsElbowPipeCanAdjust(maxResistanceLoop))
            {
                bool isAdjusted = false;
                for (int m = 0; m < loopAdjustSizePipeList.Count; m++)
                {
                    bool isBreak = false;
                    for (int n = 0; n < loopAdjustSizePipeList[m].Count; n++)
                    {
                        Pipe pipe = loopAdjustSizePipeList[m][n];
                        if (!pipe.IsSetPipeSize && !pipe.IsMinSize)
                        {
                            // Steps the pipe down one size and recomputes its forecast values;
                            // when this returns false the pipe does not count as adjusted in this
                            // pass.
                            bool isSelectSuccess = Calculates.CalPipeForeCastParameterByPipeSizeIndexMinusOne(pipe, mediumDensity, mediumViscosity, maxSpecificFrictionalHeadLoss, pipeSizeTable, equalLenghtTable);

                            if (isSelectSuccess)
                            {
                                isAdjusted = true;
                                // Shrinking changed the loop's resistance, so the loop's balance
                                // valve is reselected against its new control-loop resistance
                                // before the totals are recomputed.
                                if (HasBalanceValve(maxResistanceLoop))
                                {
                                    BalanceValve balanceValve = GetOlnyBalanceValveInLoop(maxResistanceLoop);
                                    balanceValve.ControlLoopsMaxResistance = BalanceValveSelect.CalculateBalanceValveControlLoopMaxForeCastResistanceExceptBalanceValveAndDiffPressureValveForBalanceValve(tabControl, balanceValve);

                                    bool result = BalanceValveSelect.TryOneBalanceValveSelectAtForeCast(balanceValve, mediumDensity, mediumViscosity, balanceValveParameterTable);
                                    if (!result)
                                    {
                                        isSuccess = false;

                                        return isSuccess;
                                    }

                                }

                                // Recomputed over every control loop, so after a shrink a
                                // different loop can become the maximum.
                                diffPressureValve.ControlLoopsMaxResistance = GetDiffPressureValveControlLoopMaxResistanceExceptDiffPressureValve(tabControl, diffPressureValve);
                                // The last shrink overshot, so the control pressure follows the
                                // loop instead; both loops are left and the while condition is
                                // then false.
                                if (diffPressureValve.ControlPressure < diffPressureValve.ControlLoopsMaxResistance)
                                {
                                    diffPressureValve.ControlPressure = diffPressureValve.ControlLoopsMaxResistance;
                                    isBreak = true;
                                    break;
                                }
                            }


                        }
                    }
                    if (isBreak)
                    {
                        break;
                    }
                }
                // A whole pass with no successful shrink ends the loop, even if adjustable pipes
                // remain outside the groups or refuse to step down.
                if (!isAdjusted)
                {
                    break;
                }
            }

            // Shrinking can push some loop past the allowed control pressure, so the limit is
            // checked again.
            if (diffPressureValve.ControlLoopsMaxResistance > diffPressureValve.MaxControlPressure)
            {
                isSuccess = false;
                ModelCheck.HighLightLoopPipes(maxResistanceLoop);
                MessageBox.Show(LanguageOperate.calculateStrings[6]);
                return isSuccess;
            }
            // Shrinking ran out before the loop reached the control pressure; the remaining gap
            // must be taken up by a balance valve.
            if (diffPressureValve.ControlPressure > diffPressureValve.ControlLoopsMaxResistance)
            {
                if (!HasBalanceValve(maxResistanceLoop))
                {
                    // Highlights the lowest-flow group, the first one the shrinking visited.
                    ModelCheck.HighLightLoopPipes(loopAdjustSizePipeList[0]);
                    MessageBox.Show(LanguageOperate.diffPressureValveStrings[7]);
                    isSuccess = false;
                    return isSuccess;
                }
                else
                {
                    BalanceValve balanceValve = GetOlnyBalanceValveInLoop(maxResistanceLoop);

                    Canvas canvas = balanceValve.Parent as Canvas;
                    Pipe pipe = PipeOperate.FindFatherPipeOfBalanceValve(canvas, balanceValve);

                    // Adjusts the balance valve so its loop reaches the valve's control pressure
                    // as target resistance.
                    bool result = BalanceValveSelect.TryOneBalanceValveAdjustAtForeCastByTargetResistanceToSelectDiffPressureValve(tabControl, pipe, balanceValve, mediumDensity, mediumViscosity, diffPressureValve.ControlPressure, balanceValveParameterTable);

                    if (!result)
                    {
                        isSuccess = false;

                        return isSuccess;
                    }
                    diffPressureValve.ControlLoopsMaxResistance = GetDiffPressureValveControlLoopMaxResistanceExceptDiffPressureValve(tabControl, diffPressureValve);
                    // The valve must take the remaining gap plus the resistance it already has,
                    // converted from Pa to bar. E.g. control 30000 Pa, loop 25000 Pa, valve 5000
                    // Pa give 0.1 bar; flow 1000 over density 1000 gives 1, and Kv = 1 / √0.1 ≈
                    // 3.16.
                    double kvForDiffPressureValveControlLoop = (balanceValve.Flow / mediumDensity) / Math.Pow((diffPressureValve.ControlPressure - diffPressureValve.ControlLoopsMaxResistance + balanceValve.ForeCastResistance) / 100000, 0.5);
                    // Only a Kv above the valve's minimum can be set, so the valve absorbs the
                    // gap; otherwise the gap is placed on the pipe as added resistance.
                    if (kvForDiffPressureValveControlLoop > balanceValve.ForeCastMinKv)
                    {
                        balanceValve.ForeCastKv = kvForDiffPressureValveControlLoop;
                        balanceValve.ForeCastResistance = diffPressureValve.ControlPressure - diffPressureValve.ControlLoopsMaxResistance + balanceValve.ForeCastResistance;
                        diffPressureValve.ControlLoopsMaxResistance = GetDiffPressureValveControlLoopMaxResistanceExceptDiffPressureValve(tabControl, diffPressureValve);
                    }
                    else
                    {
                        // Counted in loop sums through HasAddResistance, which closes the gap
                        // between control pressure and loop resistance.
                        pipe.ForeCastAddResistance = diffPressureValve.ControlPressure - diffPressureValve.ControlLoopsMaxResistance;
                        pipe.HasAddResistance = true;
                    }

                }
            }

            // Final limit check after the balance valve or the added resistance changed the loop
            // totals.
            if (diffPressureValve.ControlLoopsMaxResistance > diffPressureValve.MaxControlPressure)
            {
                isSuccess = false;
                ModelCheck.HighLightLoopPipes(maxResistanceLoop);
                MessageBox.Show(LanguageOperate.calculateStrings[6]);
                return isSuccess;
            }
            return isSuccess;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<DiffPressureValve> GetDiffPressureValveList(TabControl tabControl)
        {
            List<DiffPressureValve> diffPressureValveList = new List<DiffPressureValve>();
            Canvas canvasForeCast = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);


            foreach (var item in canvasForeCast.Children)
            {
                // Exact type comparison, so types derived from DiffPressureValve are not
                // collected; the list follows the canvas child order.
                if (item.GetType() == typeof(DiffPressureValve))
                {
                    DiffPressureValve diffPressureValve = item as DiffPressureValve;
                    diffPressureValveList.Add(diffPressureValve);


                }
            }


            return diffPressureValveList;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double GetDiffPressureValveControlLoopMaxResistanceExceptDiffPressureValve(TabControl tabControl, DiffPressureValve diffPressureValve)
        {
            double maxResistance;
            List<double> loopResistanceList = new List<double>();


            // Sums each control loop's pipe and node resistances and keeps the largest; Max throws
            // InvalidOperationException when ControlLoopList is empty, so a valve needs at least
            // one control loop.
            foreach (var loop in diffPressureValve.ControlLoopList)
            {
                double loopResistance = 0;

                foreach (var pipe in loop)
                {
                    double pipeAndNodeResistance = CalculatePipeAndNodeResistanceExpectDiffPrssureValveForDiffPrssureValve(tabControl, pipe);

                    loopResistance = loopResistance + pipeAndNodeResistance;
                }

                loopResistanceList.Add(loopResistance);
            }

            maxResistance = loopResistanceList.Max();

            return maxResistance;

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double GetDiffPressureValveInLoopMaxResistanceExceptDiffPressureValve(TabControl tabControl, DiffPressureValve diffPressureValve)
        {
            double maxResistance;
            List<double> loopResistanceList = new List<double>();


            // Same sum as for the control loops, taken over InLoopList.
            foreach (var loop in diffPressureValve.InLoopList)
            {
                double loopResistance = 0;

                foreach (var pipe in loop)
                {
                    double pipeAndNodeResistance = CalculatePipeAndNodeResistanceExpectDiffPrssureValveForDiffPrssureValve(tabControl, pipe);

                    loopResistance = loopResistance + pipeAndNodeResistance;
                }

                loopResistanceList.Add(loopResistance);
            }

            maxResistance = loopResistanceList.Max();

            return maxResistance;

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static double CalculatePipeAndNodeResistanceExpectDiffPrssureValveForDiffPrssureValve(TabControl tabControl, Pipe pipe)
        {
            double pipeAndNodeResistance = 0;
            Canvas canvasForeCast = pipe.Parent as Canvas;
            // The node looked up is the one at the pipe's BackNodeNumber; a house pressure drop is
            // added only when that node has exactly one exit house.
            Node enterNode = NodeOperate.FindNode(canvasForeCast, pipe.BackNodeNumber);

            pipeAndNodeResistance += pipe.ForeCastTotalResistance;

            if (enterNode.ExitHouseNumber == 1)
            {
                House house = HouseLayout.FindHouseByForeNode(tabControl, enterNode.NodeNumber);
                pipeAndNodeResistance += house.PressureDrop;
            }

            if (pipe.HasBalanceValve)
            {
                pipeAndNodeResistance += pipe.ForeCastBalanceValveResistance;
                // The balance valve's reducer resistance is counted twice on top of the valve
                // resistance.
                pipeAndNodeResistance += pipe.ForeCastAdditionalResistanceByBalanceValve * 2;
            }

            if (pipe.HasDiffPressureValve)
            {
                // The differential valve's own working pressure is left out of the sum; only its
                // reducer resistance is added, again twice.
                pipeAndNodeResistance += pipe.AdditionalResistanceByDiffPressureValve * 2;
            }

            if (pipe.HasAddResistance)
            {
                pipeAndNodeResistance += pipe.ForeCastAddResistance;
            }
            return pipeAndNodeResistance;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<Pipe> GetOneDiffPressureValveMaxResistanceLoop(TabControl tabControl, DiffPressureValve diffPressureValve)
        {
            List<Pipe> maxLoop = new List<Pipe>();
            foreach (var loop in diffPressureValve.ControlLoopList)
            {
                double loopResistance = 0;

                foreach (var pipe in loop)
                {
                    double pipeAndNodeResistance = CalculatePipeAndNodeResistanceExpectDiffPrssureValveForDiffPrssureValve(tabControl, pipe);
                    loopResistance = loopResistance + pipeAndNodeResistance;
                }

                // Exact floating-point equality holds because the sum is built by the same method
                // over the same pipes in the same order as the stored maximum; on a tie the first
                // matching loop is taken.
                if (loopResistance == diffPressureValve.ControlLoopsMaxResistance)
                {
                    maxLoop = loop;
                    break;
                }

            }


            return maxLoop;

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<double> GetOneLoopOfFlowListWithoutZeroAndFromBigToSmall(List<Pipe> loop)
        {
            List<double> tempList = new List<double>();

            for (int i = 0; i < loop.Count; i++)
            {
                tempList.Add(loop[i].Flow);
            }

            // Each flow appears once, in ascending order: flows 3, 1, 3, 2 give 1, 2, 3.
            List<double> distinctList = tempList.Distinct().ToList();
            distinctList = distinctList.OrderBy(s => s).ToList();
            return distinctList;

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<List<Pipe>> GetOneLoopAdjustSizePipeList(List<Pipe> loop)
        {
            List<List<Pipe>> loopAdjustSizePipeList = new List<List<Pipe>>();
            // One group is built for each distinct flow, lowest flow first.
            List<double> loopFlowList = GetOneLoopOfFlowListWithoutZeroAndFromBigToSmall(loop);//管道的流量从小到大

            for (int i = 0; i < loopFlowList.Count; i++)
            {
                List<Pipe> flowAdjustPipeList = new List<Pipe>();
                List<Pipe> oneSizePipeList = new List<Pipe>();
                foreach (Pipe pipe in loop)
                {
                    if (pipe.Flow == loopFlowList[i])
                    {
                        flowAdjustPipeList.Add(pipe);
                    }
                }

                foreach (var pipe in flowAdjustPipeList)
                {
                    Canvas canvas = pipe.Parent as Canvas;
                    Node node = NodeOperate.FindNode(canvas, pipe.ForeNodeNumber);

                    // A group's chain starts at the first pipe whose fore node splits one entering
                    // pipe into two, or starts a line with no entering pipe and one exit.
                    if ((node.ExitPipeNumber == 2 && node.EnterPipeNumber == 1) || (node.ExitPipeNumber == 1 && node.EnterPipeNumber == 0))
                    {
                        oneSizePipeList.Add(pipe);
                        // The break right after Remove is required: continuing a foreach over a
                        // List after changing it throws InvalidOperationException.
                        flowAdjustPipeList.Remove(pipe);
                        break;
                    }
                }

                bool isSame = true;
                // Extends the chain by the pipe whose fore node is the last chained pipe's back
                // node, until none follows.
                while (isSame)
                {
                    isSame = false;
                    if (oneSizePipeList.Count > 0 && flowAdjustPipeList.Count > 0)
                    {
                        foreach (var pipe in flowAdjustPipeList)
                        {
                            if (pipe.ForeNodeNumber == oneSizePipeList[oneSizePipeList.Count - 1].BackNodeNumber)
                            {
                                oneSizePipeList.Add(pipe);
                                flowAdjustPipeList.Remove(pipe);
                                isSame = true;
                                break;
                            }
                        }
                    }
                }

                if (flowAdjustPipeList.Count > 0)
                {
                    foreach (var pipe in flowAdjustPipeList)
                    {
                        Canvas canvas = pipe.Parent as Canvas;
                        Node node = NodeOperate.FindNode(canvas, pipe.ForeNodeNumber);

                        // Pipes left over are picked up starting from a node fed by one house with
                        // one exit pipe.
                        if (node.EnterHouseNumber == 1 && node.ExitPipeNumber == 1)
                        {
                            oneSizePipeList.Add(pipe);
                            flowAdjustPipeList.Remove(pipe);
                            break;
                        }
                    }

                    bool isMergeSame = true;
                    // Then every leftover pipe leaving a node where two pipes merge into one is
                    // appended.
                    while (isMergeSame && flowAdjustPipeList.Count > 0)
                    {
                        isMergeSame = false;
                        foreach (var pipe in flowAdjustPipeList)
                        {
                            Canvas canvas = pipe.Parent as Canvas;
                            Node node = NodeOperate.FindNode(canvas, pipe.ForeNodeNumber);

                            if (node.EnterPipeNumber == 2 && node.ExitPipeNumber == 1)
                            {
                                oneSizePipeList.Add(pipe);
                                flowAdjustPipeList.Remove(pipe);
                                isMergeSame = true;
                                break;
                            }
                        }
                    }

                    bool mySame = true;
                    // Finally the chain is followed again from the last appended pipe.
                    while (mySame && flowAdjustPipeList.Count > 0)
                    {
                        mySame = false;
                        foreach (var pipe in flowAdjustPipeList)
                        {
                            if (pipe.ForeNodeNumber == oneSizePipeList[oneSizePipeList.Count - 1].BackNodeNumber)
                            {
                                oneSizePipeList.Add(pipe);
                                flowAdjustPipeList.Remove(pipe);
                                mySame = true;
                                break;
                            }
                        }
                    }
                }

                // Pipes no rule reached stay out of the group and are never shrunk; a group can
                // end up empty.
                loopAdjustSizePipeList.Add(oneSizePipeList);
            }

            return loopAdjustSizePipeList;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsElbowPipeCanAdjust(List<Pipe> loop)
        {
            // True when any pipe in the loop is neither sized by the user nor already at its
            // smallest size.
            bool isCan = false;
            foreach (var pipe in loop)
            {
                if (!pipe.IsSetPipeSize && !pipe.IsMinSize)
                {
                    isCan = true;
                    break;
                }
            }
            return isCan;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool HasBalanceValve(List<Pipe> loop)
        {
            bool hasBalanceValve = false;
            foreach (var pipe in loop)
            {
                if (pipe.HasBalanceValve)
                {
                    hasBalanceValve = true;
                    break;
                }
            }
            return hasBalanceValve;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static BalanceValve GetOlnyBalanceValveInLoop(List<Pipe> Loop)
        {
            // Falls back to a new, unattached BalanceValve when the loop has none, so callers
            // check HasBalanceValve first.
            BalanceValve balanceValve = new BalanceValve();
            foreach (var pipe in Loop)
            {
                if (pipe.HasBalanceValve)
                {
                    balanceValve = BalanceValveManager.FindBalanceValve(pipe);
                    break;
                }
            }
            return balanceValve;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double CalculateOneDiffPressureValveAdditionalResistance(TabControl tabControl, DiffPressureValve diffPressureValve, double mediumDensity, double mediumViscosity)
        {
            double diffPressureValveAdditionalResistance = 0;

            Canvas canvasForeCast = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            Pipe pipe = PipeOperate.FindFatherPipeOfDiffPressureValve(canvasForeCast, diffPressureValve);

            // Same size index means no reducer, so no additional resistance; otherwise the reducer
            // resistance for the valve's size on this pipe is computed.
            if (pipe.SizeIndex == diffPressureValve.SizeIndex)
            {
                diffPressureValveAdditionalResistance = 0;
            }
            else
            {
                diffPressureValveAdditionalResistance = Calculates.CalculateReducerResistanceAsSize(pipe, diffPressureValve.SizeIndex, mediumDensity, mediumViscosity);
            }

            return diffPressureValveAdditionalResistance;
        }
    }
}
