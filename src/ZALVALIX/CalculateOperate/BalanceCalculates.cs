/*
 * Balances a heating pipe network drawn on canvases, using resistance values stored on Pipe, Node,
 * House and valve objects. Per-pipe forecast resistances are summed into loop totals, and the loop
 * with the largest total becomes the reference. For each pair of split and merge nodes on that
 * reference, the heaviest parallel loop is tuned until its resistance approaches the reference
 * section. Pipes are shrunk one size at a time, then any remaining gap goes into a differential
 * pressure valve's work pressure or a balance valve's Kv, and the tuned loop becomes the next
 * reference with a smaller allowed unbalance. A separate pass turns pipes with extra resistance
 * into restriction orifices, sized by solving the orifice equation iteratively, or into balance
 * valves, and a print pass repeats the node pair traversal to report resistances and unbalance
 * ratios.
 */
using ZALVALIX.ClassLibrary;
using ZALVALIX.BuildModeOperate;
using ZALVALIX.ToModelAndPrint;
using App.Canvases;
using HeatingLayout;
using BalanceValveOperations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Data;
using System.Windows.Controls;

namespace ZALVALIX.CalculateOperate
{
    //BalanceCalculates.cs
    public static class BalanceCalculates
    {
        /// <summary>
        /// 计算水系统各支路最大阻力
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static double CalculateWholeLoopListMaxResistance(TabControl tabControl, List<List<Pipe>> WholeLoopList)
        {
            double systemMaxResistance = 0;
            List<double> ResistanceList = new List<double>();
            // Each loop total comes from CalculateOneLoopMaxResistance, which sums per-pipe
            // figures that already include house pressure drops and valve resistances, so the
            // maximum compares like totals.
            foreach (List<Pipe> pipeList in WholeLoopList)
            {
                double Resistance = CalculateOneLoopMaxResistance(tabControl, pipeList);
                ResistanceList.Add(Resistance);
            }
            // For example, loops summing to 30000, 42000 and 38000 give 42000. An empty
            // WholeLoopList makes Enumerable.Max throw InvalidOperationException, so callers must
            // pass at least one loop.
            systemMaxResistance = ResistanceList.Max();
            return systemMaxResistance;
        }
        /// <summary>
        /// 获取系统最大阻力支路
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static List<Pipe> GetMaxResistanceWholeLoop(TabControl tabControl, List<List<Pipe>> WholeLoopList)
        {
            // Stays an empty list if no loop matches the maximum, and that empty list is what the
            // caller receives.
            List<Pipe> MaxResistanceWholeLoop = new List<Pipe>();
            // Every loop is summed twice, once inside the maximum and once in the scan below. The
            // exact == match works because both passes run the same summation over pipe state that
            // nothing changes in between.
            double systemMaxResistance = CalculateWholeLoopListMaxResistance(tabControl, WholeLoopList);
            foreach (List<Pipe> pipeList in WholeLoopList)
            {
                double loopResistance = CalculateOneLoopMaxResistance(tabControl, pipeList);
                // The first loop that reaches the maximum is returned. Later loops with an equal
                // total are ignored because of the break.
                if (loopResistance == systemMaxResistance)
                {
                    MaxResistanceWholeLoop = pipeList;
                    break;
                }
            }
            return MaxResistanceWholeLoop;
        }
        /// <summary>
        /// 显示、比较输入的系统最大阻力
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool ShowSystemMaxResistance(double sysremMaxResistance)
        {
            bool IsOperateSuccess = true;
            // The input is in pascals: dividing by 1000 gives the Kpa shown, and "F2" keeps two
            // decimals, so 45678 is shown as 45.68.
            double maxLoopResistanceKpa = sysremMaxResistance / 1000;
            string str_maxLoopResistanceKpa = maxLoopResistanceKpa.ToString("F2");
            string inputSystemMaxResistance = string.Format("计算出的系统中管路最大阻力：" + str_maxLoopResistanceKpa + "Kpa");
            System.Windows.MessageBoxResult result = System.Windows.MessageBox.Show(inputSystemMaxResistance, "提示", System.Windows.MessageBoxButton.OKCancel, System.Windows.MessageBoxImage.Information);
            // Only OK returns true. Cancel, or closing the box, returns false, and the caller can
            // use that to stop before balancing starts.
            if (result == MessageBoxResult.OK)
            {
                IsOperateSuccess = true;
            }
            else
            {
                IsOperateSuccess = false;
            }
            return IsOperateSuccess;
        }
        /// <summary>
        /// 计算一支路中最大阻力
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static double CalculateOneLoopMaxResistance(TabControl tabControl, List<Pipe> pipeList)
        {
            // Plain sum over every pipe in the list, with no check for duplicates, so an empty
            // list gives 0.
            double loopResistance = 0;
            foreach (Pipe pp in pipeList)
            {
                double pipeResistance = CalculateOnePipeMaxResistance(tabControl, pp);
                loopResistance += pipeResistance;
            }
            return loopResistance;
        }
        /// <summary>
        /// 计算一根管子的最大阻力
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static double CalculateOnePipeMaxResistance(TabControl tabControl, Pipe pp)
        {
            // Worked example: forecast total 3000, house drop 8000 because the downstream node
            // feeds a house, balance valve 5000 with additional 400 counted twice, gives 3000 +
            // 8000 + 5000 + 800 = 16800.
            double loopResistance = 0;
            // The node lookup searches the canvas that directly contains this pipe, not the
            // selected tab's canvas used by the node pair methods.
            Canvas modelCanvas = pp.Parent as Canvas;
            Node pipeBackNode = NodeOperate.FindNode(modelCanvas, pp.BackNodeNumber);
            // A downstream node with ExitHouseNumber 1 leads into a house, and the house's
            // pressure drop is charged to the pipe that feeds it.
            // CalculateTwoKKNodeLoopMaxResistance relies on this and only steps over the house
            // without adding its drop.
            if (pipeBackNode.ExitHouseNumber == 1)
            {
                House hh = HouseLayout.FindHouseByForeNode(tabControl, pipeBackNode.NodeNumber);
                loopResistance += hh.PressureDrop;
            }
            loopResistance += pp.ForeCastTotalResistance;
            // The additional resistance tied to the balance valve is added twice. The balance
            // valve target built in BalanceCalculate likewise adds twice the valve's
            // ForeCastAdditionalResistance.
            if (pp.HasBalanceValve)
            {
                loopResistance += pp.ForeCastBalanceValveResistance;
                loopResistance += pp.ForeCastAdditionalResistanceByBalanceValve * 2;
            }
            // DiffPressureValveResistance is the field BalanceCalculate overwrites with the
            // valve's raised work pressure, so those raises show up in every later loop sum.
            if (pp.HasDiffPressureValve)
            {
                loopResistance += pp.DiffPressureValveResistance;
                loopResistance += pp.AdditionalResistanceByDiffPressureValve * 2;
            }
            // ForeCastAddResistance is the same extra resistance that TrySelectRestrictionOrifice
            // assigns to an orifice, so the pipe total is the same whether or not the orifice has
            // been chosen yet.
            if (pp.HasAddResistance)
            {
                loopResistance += pp.ForeCastAddResistance;
            }
            return loopResistance;
        }
        /// <summary>
        /// 计算所有支路中，平衡计算的主方法
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool BalanceCalculate(TabControl tabControl, List<Pipe> MaxResistanceLoop, double initAllowMaxCoeNotBalance, double mediumDensity, double mediumViscosity, double maxSpecificFrictionalHeadLoss, DataTable pipeSizeTable, DataTable equalLenghtTable, DataTable balanceValveParameterTable, int houseCount)
        {
            CalculateFacade.PipeNetworkQueries.GetPipes(tabControl);
            // Working copy of the allowed unbalance coefficient. It shrinks by each gap that is
            // left in place before recursing, and it goes back to the initial value after a node
            // pair that has only one parallel loop.
            double allowMaxCoeNotBalance = initAllowMaxCoeNotBalance;
            bool IsAllowableOperate = true;
            // Split nodes (one pipe in, two out) and merge nodes (two in, one out) on the
            // reference loop. Every start is paired with every end, and pairs that enclose no
            // parallel loop are skipped.
            List<Node> kkStartNodeList = GetAllKKStartNodeFromMaxResistanceLoop(tabControl, MaxResistanceLoop);
            List<Node> kkEndNodeList = GetAllKKEndNodeFromMaxResistanceLoop(tabControl, MaxResistanceLoop);
            foreach (Node kkStart in kkStartNodeList)
            {
                foreach (Node kkEnd in kkEndNodeList)
                {
                    // An empty result means the pair encloses no parallel loop, and nothing is
                    // balanced for it.
                    List<List<Pipe>> kkLoopList = CalculateFacade.PipeNetworkQueries.GetBalanceLoopPipeLists(tabControl, kkStart, kkEnd, houseCount, MaxResistanceLoop);
                    if (kkLoopList.Count != 0)
                    {
                        // Target value: the reference loop walked from kkStart to kkEnd, including
                        // houses passed on the way.
                        double maxLoopResistance = CalculateTwoKKNodeLoopMaxResistance(tabControl, MaxResistanceLoop, kkStart, kkEnd);
                        // The heaviest parallel loop is the one tuned. Lighter loops inside it are
                        // reached when the recursion uses it as the next reference.
                        List<Pipe> oneOpenDispatchLoop = GetTwoKKNodeMaxResistanceLoop(tabControl, kkLoopList);
                        // The allowed unbalance is shared among the parallel loops: 0.15 with
                        // three loops gives 0.05 for the comparison after shrinking.
                        double initcaculateCoeNotBalance = allowMaxCoeNotBalance / kkLoopList.Count;
                        // Summed over the whole pipe list of the tuned loop, and summed again
                        // after every change below so the comparisons use current values.
                        double curLoopResistance = CalculateOneLoopMaxResistance(tabControl, oneOpenDispatchLoop);
                        // Groups of pipes whose size may be changed, as returned for this loop.
                        // The first group is also the one highlighted when balancing fails without
                        // any valve.
                        List<List<Pipe>> adjustSizePipeLoopList = DiffPressureValveSelect.GetOneLoopAdjustSizePipeList(oneOpenDispatchLoop);
                        bool hasDiffPressureValveInLoop = CheckLoopInHasDiffPressureValve(oneOpenDispatchLoop);
                        // When the loop has no differential pressure valve, this freshly
                        // constructed object is what the later property reads and the control
                        // pressure check see.
                        DiffPressureValve oneOpenDispatchLoopDpv = new DiffPressureValve();
                        if (hasDiffPressureValveInLoop)
                        {
                            oneOpenDispatchLoopDpv = GetOneOpenDispatchLoopDiffPressureValve(oneOpenDispatchLoop);
                        }
                        // Only one balance valve per loop is looked up, and the later gap
                        // absorption rewrites that valve's Kv, resistance and authority.
                        bool hasBalanceValveInLoop = CheckLoopInHasBalanceValve(oneOpenDispatchLoop);
                        BalanceValve oneOpenDispatchLoopBv = new BalanceValve();
                        if (hasBalanceValveInLoop)
                        {
                            oneOpenDispatchLoopBv = DiffPressureValveSelect.GetOlnyBalanceValveInLoop(oneOpenDispatchLoop);
                        }
                        // While the tuned loop is lighter than the target, adjustable pipes are
                        // moved one size down. A step is kept while the loop stays under the
                        // target, and the first step that reaches or passes it is undone and ends
                        // the search.
                        while (maxLoopResistance > curLoopResistance)
                        {
                            // Set when a step is undone. It ends the pipe scan, then the group
                            // scan, then the while loop, in that order.
                            bool hasMinSizePipeInLoop = false;
                            // Set by any successful size reduction in the current pass over the
                            // groups.
                            bool isAdjusted = false;
                            //如果回路中有未确定型号的管子
                            if (CheckLoopInHasUnSizingPipe(oneOpenDispatchLoop))
                            {
                                for (int loopListIndex = 0; loopListIndex < adjustSizePipeLoopList.Count; loopListIndex++)
                                {
                                    for (int adjustSizePipeIndex = 0; adjustSizePipeIndex < adjustSizePipeLoopList[loopListIndex].Count; adjustSizePipeIndex++)
                                    {
                                        Pipe ss = adjustSizePipeLoopList[loopListIndex][adjustSizePipeIndex];
                                        if (!ss.IsSetPipeSize && !ss.IsMinSize)
                                        {
                                            //先将回路中可调整的管子的规格改为小一号的管子规格
                                            bool operateSuccessOrNot = Calculates.CalPipeForeCastParameterByPipeSizeIndexMinusOne(ss, mediumDensity, mediumViscosity, maxSpecificFrictionalHeadLoss, pipeSizeTable, equalLenghtTable);
                                            // A failed reduction leaves isAdjusted unchanged for
                                            // this pipe, and the scan moves to the next pipe.
                                            if (operateSuccessOrNot)
                                            {
                                                isAdjusted = true;
                                                // The valve's additional resistance is recomputed
                                                // after the size change and copied to the pipe, so
                                                // the loop sum below uses the new value.
                                                if (ss.HasDiffPressureValve)
                                                {
                                                    double loopEndDpvAdditionalResistance = DiffPressureValveSelect.CalculateOneDiffPressureValveAdditionalResistance(tabControl, oneOpenDispatchLoopDpv, mediumDensity, mediumViscosity);
                                                    oneOpenDispatchLoopDpv.AdditionalResistance = loopEndDpvAdditionalResistance;
                                                    ss.AdditionalResistanceByDiffPressureValve = oneOpenDispatchLoopDpv.AdditionalResistance;
                                                }
                                                curLoopResistance = CalculateOneLoopMaxResistance(tabControl, oneOpenDispatchLoop);
                                                //如果回路中有平衡阀，而非定阻力孔板
                                                if (hasBalanceValveInLoop)
                                                {
                                                    // The smaller pipe changes the resistance the
                                                    // balance valve controls. That figure is refreshed
                                                    // before the valve is selected again, and the new
                                                    // selection can change the valve resistance and so
                                                    // the loop sum.
                                                    oneOpenDispatchLoopBv.ControlLoopsMaxResistance = BalanceValveSelect.CalculateBalanceValveControlLoopMaxForeCastResistanceExceptBalanceValveAndDiffPressureValveForBalanceValve(tabControl, oneOpenDispatchLoopBv);
                                                    BalanceValveSelect.TryOneBalanceValveSelectAtForeCast(oneOpenDispatchLoopBv, mediumDensity, mediumViscosity, balanceValveParameterTable);
                                                    curLoopResistance = CalculateOneLoopMaxResistance(tabControl, oneOpenDispatchLoop);
                                                    // Still under the target after reselection, so the
                                                    // smaller size is kept.
                                                    if (maxLoopResistance > curLoopResistance)
                                                    {
                                                        if (ss.HasDiffPressureValve)
                                                        {
                                                            // Valve figures are refreshed in a fixed order:
                                                            // resistance inside its loops is set before the
                                                            // authority is computed, then the controlled loop
                                                            // resistance follows.
                                                            oneOpenDispatchLoopDpv.InLoopsMaxResistance = DiffPressureValveSelect.GetDiffPressureValveInLoopMaxResistanceExceptDiffPressureValve(tabControl, oneOpenDispatchLoopDpv);
                                                            oneOpenDispatchLoopDpv.Authority = DiffPressureValveSelect.GetOneDiffPressureValveAuthority(oneOpenDispatchLoopDpv);
                                                            oneOpenDispatchLoopDpv.ControlLoopsMaxResistance = DiffPressureValveSelect.GetDiffPressureValveControlLoopMaxResistanceExceptDiffPressureValve(tabControl, oneOpenDispatchLoopDpv);
                                                        }
                                                        foreach (Pipe pi in oneOpenDispatchLoop)
                                                        {
                                                            Calculates.SetOnePipeAllForeCastParameterFormalized(pi);
                                                        }
                                                        BalanceValveSelect.LetOneBalanceValveParameterFormalized(oneOpenDispatchLoopBv);
                                                        // Keeps the step and goes on to the next adjustable
                                                        // pipe in the same group.
                                                        continue;
                                                    }
                                                    else
                                                    {
                                                        //回路当前最大阻力大于系统回路目标阻力，重新计算
                                                        Calculates.CalPipeForeCastParameterByPipeSizeIndexPlusOne(ss, mediumDensity, mediumViscosity, maxSpecificFrictionalHeadLoss, pipeSizeTable, equalLenghtTable);
                                                        //如果压差控制阀在本loop中与小一号的管子进行交换，那么压差控制阀的附加阻力即修改
                                                        if (ss.HasDiffPressureValve)
                                                        {
                                                            double loopNewDpvAdditionalResistance = DiffPressureValveSelect.CalculateOneDiffPressureValveAdditionalResistance(tabControl, oneOpenDispatchLoopDpv, mediumDensity, mediumViscosity);
                                                            oneOpenDispatchLoopDpv.AdditionalResistance = loopNewDpvAdditionalResistance;
                                                            ss.AdditionalResistanceByDiffPressureValve = oneOpenDispatchLoopDpv.AdditionalResistance;
                                                        }
                                                        //如果此回路有平衡阀，则为回路内阀门增加流量、重新计算开度
                                                        oneOpenDispatchLoopBv.ControlLoopsMaxResistance = BalanceValveSelect.CalculateBalanceValveControlLoopMaxForeCastResistanceExceptBalanceValveAndDiffPressureValveForBalanceValve(tabControl, oneOpenDispatchLoopBv);
                                                        // The balance valve is selected again after the
                                                        // revert, so its figures match the restored pipe
                                                        // size.
                                                        BalanceValveSelect.TryOneBalanceValveSelectAtForeCast(oneOpenDispatchLoopBv, mediumDensity, mediumViscosity, balanceValveParameterTable);
                                                        // The sum after the revert is the curLoopResistance
                                                        // used by the gap checks after the while loop.
                                                        curLoopResistance = CalculateOneLoopMaxResistance(tabControl, oneOpenDispatchLoop);
                                                        if (ss.HasDiffPressureValve)
                                                        {
                                                            oneOpenDispatchLoopDpv.InLoopsMaxResistance = DiffPressureValveSelect.GetDiffPressureValveInLoopMaxResistanceExceptDiffPressureValve(tabControl, oneOpenDispatchLoopDpv);
                                                            oneOpenDispatchLoopDpv.Authority = DiffPressureValveSelect.GetOneDiffPressureValveAuthority(oneOpenDispatchLoopDpv);
                                                            oneOpenDispatchLoopDpv.ControlLoopsMaxResistance = DiffPressureValveSelect.GetDiffPressureValveControlLoopMaxResistanceExceptDiffPressureValve(tabControl, oneOpenDispatchLoopDpv);
                                                        }
                                                        foreach (Pipe pi in oneOpenDispatchLoop)
                                                        {
                                                            Calculates.SetOnePipeAllForeCastParameterFormalized(pi);
                                                        }
                                                        BalanceValveSelect.LetOneBalanceValveParameterFormalized(oneOpenDispatchLoopBv);
                                                        // The nearest size below the target is now in place,
                                                        // so no further shrinking is tried for this pair.
                                                        hasMinSizePipeInLoop = true;
                                                        break;
                                                    }
                                                }
                                                //如果回路中无平衡阀，而是定阻力孔板
                                                else
                                                {
                                                    // Without a balance valve, only the loop sum needs
                                                    // refreshing before it is compared with the target.
                                                    curLoopResistance = CalculateOneLoopMaxResistance(tabControl, oneOpenDispatchLoop);
                                                    if (maxLoopResistance > curLoopResistance)
                                                    {
                                                        if (ss.HasDiffPressureValve)
                                                        {
                                                            oneOpenDispatchLoopDpv.InLoopsMaxResistance = DiffPressureValveSelect.GetDiffPressureValveInLoopMaxResistanceExceptDiffPressureValve(tabControl, oneOpenDispatchLoopDpv);
                                                            oneOpenDispatchLoopDpv.Authority = DiffPressureValveSelect.GetOneDiffPressureValveAuthority(oneOpenDispatchLoopDpv);
                                                            oneOpenDispatchLoopDpv.ControlLoopsMaxResistance = DiffPressureValveSelect.GetDiffPressureValveControlLoopMaxResistanceExceptDiffPressureValve(tabControl, oneOpenDispatchLoopDpv);
                                                        }
                                                        foreach (Pipe p in oneOpenDispatchLoop)
                                                        {
                                                            Calculates.SetOnePipeAllForeCastParameterFormalized(p);
                                                        }
                                                        // Keeps the step and moves on to the next adjustable
                                                        // pipe.
                                                        continue;
                                                    }
                                                    else
                                                    {
                                                        //回路当前最大阻力大于系统回路目标阻力，重新计算
                                                        Calculates.CalPipeForeCastParameterByPipeSizeIndexPlusOne(ss, mediumDensity, mediumViscosity, maxSpecificFrictionalHeadLoss, pipeSizeTable, equalLenghtTable);
                                                        //如果压差控制阀在本loop中与小一号的管子进行交换，那么压差控制阀的附加阻力即修改
                                                        if (ss.HasDiffPressureValve)
                                                        {
                                                            double loopNewDpvAdditionalResistance = DiffPressureValveSelect.CalculateOneDiffPressureValveAdditionalResistance(tabControl, oneOpenDispatchLoopDpv, mediumDensity, mediumViscosity);
                                                            oneOpenDispatchLoopDpv.AdditionalResistance = loopNewDpvAdditionalResistance;
                                                            ss.AdditionalResistanceByDiffPressureValve = oneOpenDispatchLoopDpv.AdditionalResistance;
                                                        }
                                                        // Same revert as in the balance valve branch, but
                                                        // without reselecting a valve. The sum is refreshed
                                                        // for the gap checks.
                                                        curLoopResistance = CalculateOneLoopMaxResistance(tabControl, oneOpenDispatchLoop);
                                                        foreach (Pipe pi in oneOpenDispatchLoop)
                                                        {
                                                            Calculates.SetOnePipeAllForeCastParameterFormalized(pi);
                                                        }
                                                        hasMinSizePipeInLoop = true;
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    if (hasMinSizePipeInLoop)
                                    {
                                        break;
                                    }
                                }
                                // Leaves the while loop, also when a pass shrank no pipe. Otherwise
                                // it would keep trying pipes that are already settled.
                                if (hasMinSizePipeInLoop || !isAdjusted)
                                {
                                    break;
                                }
                            }
                            else
                            {
                                // No adjustable pipe is left, so sizing cannot raise the loop
                                // resistance any further.
                                break;
                            }
                        }
                        //若回路中无未确定需调整型号的管子，则最大阻力回路计算结束，先检查回路中压差控制阀或流量平衡阀的控制部分是否超出最大控制压力
                        //如果控制部分大于相应的最大控制压力，则循环结束。
                        if (oneOpenDispatchLoopDpv.ControlLoopsMaxResistance > oneOpenDispatchLoopDpv.MaxControlPressure)
                        {
                            // Returns false at once, so node pairs not yet visited keep their
                            // current values.
                            IsAllowableOperate = false;
                            ModelCheck.HighLightLoopPipes(oneOpenDispatchLoop);
                            System.Windows.MessageBox.Show("回路在选型、压差控制阀工作压差太大存在矛盾，请调整管径，直至可以解决此问题");
                            return IsAllowableOperate;
                        }
                        else
                        {
                            // Relative gap: target 50000 and loop 48000 give 0.04, which passes a
                            // share of 0.05. This branch handles gaps within the loop's share, and
                            // the else branch handles larger ones.
                            if ((maxLoopResistance - curLoopResistance) / maxLoopResistance < initcaculateCoeNotBalance)
                            {
                                if (hasDiffPressureValveInLoop)
                                {
                                    // The gap is added to the valve's work pressure: work 10000
                                    // plus gap 2000 gives 12000, accepted only while strictly
                                    // below MaxWorkPressure.
                                    if (oneOpenDispatchLoopDpv.WorkPressure + maxLoopResistance - curLoopResistance < oneOpenDispatchLoopDpv.MaxWorkPressure)
                                    {
                                        oneOpenDispatchLoopDpv.WorkPressure = oneOpenDispatchLoopDpv.WorkPressure + maxLoopResistance - curLoopResistance;
                                        Canvas patentCanvas = oneOpenDispatchLoopDpv.Parent as Canvas;
                                        Pipe graphDpvPipe = PipeOperate.FindFatherPipeOfDiffPressureValve(patentCanvas, oneOpenDispatchLoopDpv);
                                        // Written into the host pipe so that
                                        // CalculateOnePipeMaxResistance counts the new work
                                        // pressure in later sums.
                                        graphDpvPipe.DiffPressureValveResistance = oneOpenDispatchLoopDpv.WorkPressure;
                                        if (kkLoopList.Count > 1)
                                        {
                                            // The relative gap is taken off the allowance: 0.15
                                            // minus 0.04 leaves 0.11 for balancing inside the
                                            // tuned loop, which becomes the reference in the
                                            // recursive call.
                                            allowMaxCoeNotBalance = allowMaxCoeNotBalance - (maxLoopResistance - curLoopResistance) / maxLoopResistance;
                                            BalanceCalculate(tabControl, oneOpenDispatchLoop, allowMaxCoeNotBalance, mediumDensity, mediumViscosity, maxSpecificFrictionalHeadLoss, pipeSizeTable, equalLenghtTable, balanceValveParameterTable, houseCount);
                                            // Moves on to the next end node paired with the
                                            // current start node.
                                            continue;
                                        }
                                        else
                                        {
                                            // With a single parallel loop nothing is nested inside
                                            // it, so the allowance returns to its initial value
                                            // for the next pair.
                                            allowMaxCoeNotBalance = initAllowMaxCoeNotBalance;
                                            continue;
                                        }
                                    }
                                    else
                                    {
                                        IsAllowableOperate = false;
                                        // The reference loop is highlighted here, not the tuned
                                        // loop, before the calculation stops.
                                        ModelCheck.HighLightLoopPipes(MaxResistanceLoop);
                                        System.Windows.MessageBox.Show("回路中压差控制阀的工作压差加上干管最大压头损失大于压差控制阀的允许工作最大压差，无法进行平衡计算");
                                        return IsAllowableOperate;
                                    }
                                }
                                else
                                {
                                    //回路无压差控制阀，无平衡阀，说明节点调整管是定阻力孔板
                                    if (!hasBalanceValveInLoop)
                                    {
                                        //如果节点调整管可以抵消管路不平衡率，则修改系数，重新进行平衡计算。
                                        if (kkLoopList.Count > 1)
                                        {
                                            // Loops balanced only by a fixed resistance orifice
                                            // keep the small gap. It is charged to the allowance,
                                            // and the tuned loop is balanced recursively.
                                            allowMaxCoeNotBalance = allowMaxCoeNotBalance - (maxLoopResistance - curLoopResistance) / maxLoopResistance;
                                            BalanceCalculate(tabControl, oneOpenDispatchLoop, allowMaxCoeNotBalance, mediumDensity, mediumViscosity, maxSpecificFrictionalHeadLoss, pipeSizeTable, equalLenghtTable, balanceValveParameterTable, houseCount);
                                        }
                                        else
                                        {
                                            // Single parallel loop: the allowance is restored for
                                            // the next node pair.
                                            allowMaxCoeNotBalance = initAllowMaxCoeNotBalance;
                                        }
                                    }
                                    else
                                    {
                                        // Kv the balance valve would need to take the gap on top
                                        // of its present resistance. Flow is divided by density
                                        // and by the square root of that pressure in bar (100000
                                        // Pa per bar). Flow 1000, density 1000, gap 20000 and
                                        // present 5000 give 1 / sqrt(0.25) = 2.
                                        double calKv = oneOpenDispatchLoopBv.Flow / mediumDensity / Math.Pow(((maxLoopResistance - curLoopResistance + oneOpenDispatchLoopBv.ForeCastResistance) / 100000), 0.5);
                                        Canvas graphCanvas = oneOpenDispatchLoopBv.Parent as Canvas;
                                        Pipe graphPipe = PipeOperate.FindFatherPipeOfBalanceValve(graphCanvas, oneOpenDispatchLoopBv);
                                        // A Kv below the valve's Kvs and not below its minimum Kv
                                        // means the same valve can close further to absorb the
                                        // gap. Otherwise a new valve is chosen from the parameter
                                        // table.
                                        if (calKv < oneOpenDispatchLoopBv.ForeCastKvs && calKv >= oneOpenDispatchLoopBv.ForeCastMinKv)
                                        {
                                            // The same valve is set to the new Kv, its resistance
                                            // grows by the gap, and the host pipe is updated so
                                            // the next loop sum includes it.
                                            oneOpenDispatchLoopBv.ForeCastKv = calKv;
                                            oneOpenDispatchLoopBv.ForeCastResistance = maxLoopResistance - curLoopResistance + oneOpenDispatchLoopBv.ForeCastResistance;
                                            graphPipe.ForeCastBalanceValveResistance = oneOpenDispatchLoopBv.ForeCastResistance;
                                            // Authority is the valve's share of its own resistance
                                            // plus the controlled loops: 20000 / (20000 + 30000) =
                                            // 0.4.
                                            oneOpenDispatchLoopBv.ForeCastAuthority = oneOpenDispatchLoopBv.ForeCastResistance / (oneOpenDispatchLoopBv.ForeCastResistance + oneOpenDispatchLoopBv.ControlLoopsMaxResistance);
                                            curLoopResistance = CalculateOneLoopMaxResistance(tabControl, oneOpenDispatchLoop);
                                        }
                                        else
                                        {
                                            Canvas modelCanvas = oneOpenDispatchLoopBv.Parent as Canvas;
                                            Pipe oldBvPipe = PipeOperate.FindFatherPipeOfBalanceValve(modelCanvas, oneOpenDispatchLoopBv);
                                            oneOpenDispatchLoopBv.ControlLoopsMaxResistance = BalanceValveSelect.CalculateBalanceValveControlLoopMaxForeCastResistanceExceptBalanceValveAndDiffPressureValveForBalanceValve(tabControl, oneOpenDispatchLoopBv);
                                            // The controlled loop resistance is refreshed first,
                                            // because both values passed to the reselection are
                                            // built from the valve's current figures.
                                            double balancePipegraphKvs = oneOpenDispatchLoopBv.ControlLoopsMaxResistance - oneOpenDispatchLoopBv.ForeCastAdditionalResistance * 2;
                                            // Target resistance for the reselection is gap +
                                            // present resistance + twice the additional
                                            // resistance, for example 2000 + 5000 + 800 = 7800.
                                            double balancePipegraphResistance = maxLoopResistance - curLoopResistance + oneOpenDispatchLoopBv.ForeCastResistance + oneOpenDispatchLoopBv.ForeCastAdditionalResistance * 2;
                                            BalanceValveSelect.TryOneBalanceValveAdjustAtForeCastByTargetResistanceToBalance(tabControl, oldBvPipe, oneOpenDispatchLoopBv, mediumDensity, mediumViscosity, balancePipegraphResistance, balancePipegraphKvs, balanceValveParameterTable);
                                            curLoopResistance = CalculateOneLoopMaxResistance(tabControl, oneOpenDispatchLoop);
                                        }
                                        // Both Kv branches then pass the loop pipes and the valve
                                        // to the formalizing calls before the allowance is
                                        // updated.
                                        Calculates.SetLoopForeCastParameterFormalized(oneOpenDispatchLoop);
                                        BalanceValveSelect.LetOneBalanceValveParameterFormalized(oneOpenDispatchLoopBv);
                                        if (kkLoopList.Count > 1)
                                        {
                                            allowMaxCoeNotBalance = allowMaxCoeNotBalance - (maxLoopResistance - curLoopResistance) / maxLoopResistance;
                                            BalanceCalculate(tabControl, oneOpenDispatchLoop, allowMaxCoeNotBalance, mediumDensity, mediumViscosity, maxSpecificFrictionalHeadLoss, pipeSizeTable, equalLenghtTable, balanceValveParameterTable, houseCount);
                                        }
                                        else
                                        {
                                            allowMaxCoeNotBalance = initAllowMaxCoeNotBalance;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Gap larger than the loop's share. A differential pressure valve
                                // still absorbs it the same way as above, limited by its maximum
                                // work pressure.
                                if (hasDiffPressureValveInLoop)
                                {
                                    if (oneOpenDispatchLoopDpv.WorkPressure + maxLoopResistance - curLoopResistance < oneOpenDispatchLoopDpv.MaxWorkPressure)
                                    {
                                        oneOpenDispatchLoopDpv.WorkPressure = oneOpenDispatchLoopDpv.WorkPressure + maxLoopResistance - curLoopResistance;
                                        Canvas patentCanvas = oneOpenDispatchLoopDpv.Parent as Canvas;
                                        Pipe graphDpvPipe = PipeOperate.FindFatherPipeOfDiffPressureValve(patentCanvas, oneOpenDispatchLoopDpv);
                                        graphDpvPipe.DiffPressureValveResistance = oneOpenDispatchLoopDpv.WorkPressure;
                                        if (kkLoopList.Count > 1)
                                        {
                                            allowMaxCoeNotBalance = allowMaxCoeNotBalance - (maxLoopResistance - curLoopResistance) / maxLoopResistance;
                                            BalanceCalculate(tabControl, oneOpenDispatchLoop, allowMaxCoeNotBalance, mediumDensity, mediumViscosity, maxSpecificFrictionalHeadLoss, pipeSizeTable, equalLenghtTable, balanceValveParameterTable, houseCount);
                                            continue;
                                        }
                                        else
                                        {
                                            allowMaxCoeNotBalance = initAllowMaxCoeNotBalance;
                                            continue;
                                        }
                                    }
                                    else
                                    {
                                        IsAllowableOperate = false;
                                        ModelCheck.HighLightLoopPipes(MaxResistanceLoop);
                                        System.Windows.MessageBox.Show("回路中压差控制阀的工作压差加上干管最大压头损失大于压差控制阀的允许工作最大压差，无法进行平衡计算");
                                        return IsAllowableOperate;
                                    }
                                }
                                else
                                {
                                    //回路无压差控制阀，无平衡阀，说明节点调整管是定阻力孔板
                                    if (!hasBalanceValveInLoop)
                                    {
                                        //回路阻力没到达目标阻力，提示重新调整管径
                                        ModelCheck.HighLightLoopPipes(adjustSizePipeLoopList[0]);
                                        System.Windows.MessageBox.Show(@"回路阻力未达到系统目标阻力，请通过重新调整管径等操作重新计算");
                                        // With no valve the larger gap cannot be absorbed, so the
                                        // method returns false after highlighting the first
                                        // adjustable group.
                                        IsAllowableOperate = false;
                                        return IsAllowableOperate;
                                    }
                                    else
                                    {
                                        // Same Kv formula as in the small-gap branch, but here
                                        // only the lower bound ForeCastMinKv is checked before the
                                        // current valve is reused.
                                        double calKv = oneOpenDispatchLoopBv.Flow / mediumDensity / Math.Pow(((maxLoopResistance - curLoopResistance + oneOpenDispatchLoopBv.ForeCastResistance) / 100000), 0.5);
                                        Canvas graphCanvas = oneOpenDispatchLoopBv.Parent as Canvas;
                                        Pipe graphPipe = PipeOperate.FindFatherPipeOfBalanceValve(graphCanvas, oneOpenDispatchLoopBv);
                                        if (calKv >= oneOpenDispatchLoopBv.ForeCastMinKv)
                                        {
                                            oneOpenDispatchLoopBv.ForeCastKv = calKv;
                                            oneOpenDispatchLoopBv.ForeCastResistance = maxLoopResistance - curLoopResistance + oneOpenDispatchLoopBv.ForeCastResistance;
                                            graphPipe.ForeCastBalanceValveResistance = oneOpenDispatchLoopBv.ForeCastResistance;
                                            oneOpenDispatchLoopBv.ForeCastAuthority = oneOpenDispatchLoopBv.ForeCastResistance / (oneOpenDispatchLoopBv.ForeCastResistance + oneOpenDispatchLoopBv.ControlLoopsMaxResistance);
                                            curLoopResistance = CalculateOneLoopMaxResistance(tabControl, oneOpenDispatchLoop);
                                            Calculates.SetLoopForeCastParameterFormalized(oneOpenDispatchLoop);
                                            BalanceValveSelect.LetOneBalanceValveParameterFormalized(oneOpenDispatchLoopBv);
                                            if (kkLoopList.Count > 1)
                                            {
                                                allowMaxCoeNotBalance = allowMaxCoeNotBalance - (maxLoopResistance - curLoopResistance) / maxLoopResistance;
                                                BalanceCalculate(tabControl, oneOpenDispatchLoop, allowMaxCoeNotBalance, mediumDensity, mediumViscosity, maxSpecificFrictionalHeadLoss, pipeSizeTable, equalLenghtTable, balanceValveParameterTable, houseCount);
                                            }
                                            else
                                            {
                                                allowMaxCoeNotBalance = initAllowMaxCoeNotBalance;
                                                // With one parallel loop the allowance is restored
                                                // and the scan moves on to the next end node.
                                                continue;
                                            }
                                        }
                                        else
                                        {
                                            //当计算Kv小于最小Kv的情况下
                                            Canvas modelCanvas = oneOpenDispatchLoopBv.Parent as Canvas;
                                            Pipe oldBvPipe = PipeOperate.FindFatherPipeOfBalanceValve(modelCanvas, oneOpenDispatchLoopBv);
                                            oneOpenDispatchLoopBv.ControlLoopsMaxResistance = BalanceValveSelect.CalculateBalanceValveControlLoopMaxForeCastResistanceExceptBalanceValveAndDiffPressureValveForBalanceValve(tabControl, oneOpenDispatchLoopBv);
                                            double balancePipegraphKvs = oneOpenDispatchLoopBv.ControlLoopsMaxResistance - oneOpenDispatchLoopBv.ForeCastAdditionalResistance * 2;
                                            double balancePipegraphResistance = maxLoopResistance - curLoopResistance + oneOpenDispatchLoopBv.ForeCastResistance + oneOpenDispatchLoopBv.ForeCastAdditionalResistance * 2;
                                            // Reselection aims at the target resistance built
                                            // above, using the refreshed controlled loop figure
                                            // and the valve's host pipe.
                                            BalanceValveSelect.TryOneBalanceValveAdjustAtForeCastByTargetResistanceToBalance(tabControl, oldBvPipe, oneOpenDispatchLoopBv, mediumDensity, mediumViscosity, balancePipegraphResistance, balancePipegraphKvs, balanceValveParameterTable);
                                            curLoopResistance = CalculateOneLoopMaxResistance(tabControl, oneOpenDispatchLoop);
                                            Calculates.SetLoopForeCastParameterFormalized(oneOpenDispatchLoop);
                                            BalanceValveSelect.LetOneBalanceValveParameterFormalized(oneOpenDispatchLoopBv);
                                            if (kkLoopList.Count > 1)
                                            {
                                                allowMaxCoeNotBalance = allowMaxCoeNotBalance - (maxLoopResistance - curLoopResistance) / maxLoopResistance;
                                                BalanceCalculate(tabControl, oneOpenDispatchLoop, allowMaxCoeNotBalance, mediumDensity, mediumViscosity, maxSpecificFrictionalHeadLoss, pipeSizeTable, equalLenghtTable, balanceValveParameterTable, houseCount);
                                            }
                                            else
                                            {
                                                allowMaxCoeNotBalance = initAllowMaxCoeNotBalance;
                                                continue;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // True only when no branch returned false during the whole traversal and its
            // recursion.
            return IsAllowableOperate;
        }
        /// <summary>
        /// 获取所有最大阻力支路上的始端分支点 
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static List<Node> GetAllKKStartNodeFromMaxResistanceLoop(TabControl tabControl, List<Pipe> MaxResistanceLoop)
        {
            // A pipe's BackNodeNumber is its downstream end, as the walk in
            // CalculateTwoKKNodeLoopMaxResistance shows. A downstream node with one pipe in and
            // two out is where the flow splits.
            List<Node> KKstartNodeList = new List<Node>();
            Canvas modelCanvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            foreach (Pipe pp in MaxResistanceLoop)
            {
                Node node = NodeOperate.FindNode(modelCanvas, pp.BackNodeNumber);
                // A node reached by two pipes of the loop is added once for each of those pipes,
                // so the list can hold the same node twice.
                if (node.EnterPipeNumber == 1 && node.ExitPipeNumber == 2)
                {
                    KKstartNodeList.Add(node);
                }
            }
            return KKstartNodeList;
        }
        /// <summary>
        /// 获取所有最大阻力支路上的末端分支点 
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static List<Node> GetAllKKEndNodeFromMaxResistanceLoop(TabControl tabControl, List<Pipe> MaxResistanceLoop)
        {
            List<Node> KKEndNodeList = new List<Node>();
            // The upstream end of a pipe whose node has two pipes in and one out is where parallel
            // branches merge again.
            Canvas modelCanvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            foreach (Pipe pp in MaxResistanceLoop)
            {
                Node node = NodeOperate.FindNode(modelCanvas, pp.ForeNodeNumber);
                if (node.EnterPipeNumber == 2 && node.ExitPipeNumber == 1)
                {
                    KKEndNodeList.Add(node);
                }
            }
            return KKEndNodeList;
        }
        /// <summary>
        /// 计算两个始、末节点分支之间的支路最大阻力
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static double CalculateTwoKKNodeLoopMaxResistance(TabControl tabControl, List<Pipe> MaxResistanceLoop, Node startNode, Node endNode)
        {
            // Walks downstream from startNode. Each step finds the pipe whose upstream node is the
            // current node, adds its resistance, and moves to its downstream node. endNode must be
            // reachable this way along MaxResistanceLoop for the walk to stop.
            double maxLoopResistance = 0;
            Canvas curCanvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            Node tempNode = startNode;
            while (endNode != tempNode)
            {
                foreach (Pipe p in MaxResistanceLoop)
                {
                    if (p.ForeNodeNumber == tempNode.NodeNumber)
                    {
                        maxLoopResistance = maxLoopResistance + CalculateOnePipeMaxResistance(tabControl, p);
                        tempNode = NodeOperate.FindNode(curCanvas, p.BackNodeNumber);
                        if (tempNode.ExitHouseNumber == 1)
                        {
                            House hh = HouseLayout.FindHouseByForeNode(tabControl, tempNode.NodeNumber);
                            tempNode = NodeOperate.FindNode(curCanvas, hh.BackNodeNumber);
                        }
                        // After one matching pipe, the scan starts again from the beginning of the
                        // list with the new current node.
                        break;
                    }
                }
            }
            return maxLoopResistance;
        }
        /// <summary>
        /// 获取有管径调整的支路中的最大阻力支路，用于平衡计算
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static List<Pipe> GetTwoKKNodeMaxResistanceLoop(TabControl tabControl, List<List<Pipe>> loopList)
        {
            // Same pattern as GetMaxResistanceWholeLoop: the maximum is found first, then the
            // first loop with exactly that sum is returned. An empty list comes back if none
            // match.
            List<Pipe> oneMaxLoop = new List<Pipe>();
            double twoKKnodeMaxLoopResistance = CalculateTwoKKNodeMaxLoopResistance(tabControl, loopList);
            foreach (List<Pipe> loop in loopList)
            {
                double curLoopResistance = CalculateOneLoopMaxResistance(tabControl, loop);
                if (curLoopResistance == twoKKnodeMaxLoopResistance)
                {
                    oneMaxLoop = loop;
                    break;
                }
            }
            return oneMaxLoop;
        }
        /// <summary>
        /// 获取两个分支节点间各支路中的最大阻力
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static double CalculateTwoKKNodeMaxLoopResistance(TabControl tabControl, List<List<Pipe>> loopList)
        {
            // An empty loopList makes Max throw. BalanceCalculate and the print pass call this
            // only after checking that the list is not empty.
            double twoKKnodeMaxLoopResistance = 0;
            List<double> twoKKnodeLoopResistanceList = new List<double>();
            foreach (List<Pipe> loop in loopList)
            {
                double loopResistance = CalculateOneLoopMaxResistance(tabControl, loop);
                twoKKnodeLoopResistanceList.Add(loopResistance);
            }
            twoKKnodeMaxLoopResistance = twoKKnodeLoopResistanceList.Max();
            return twoKKnodeMaxLoopResistance;
        }
        /// <summary>
        /// 检查一支路中是否有压差控制阀
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static bool CheckLoopInHasDiffPressureValve(List<Pipe> oneLoop)
        {
            bool hasDiffPressureValveInLoop = false;
            foreach (Pipe pp in oneLoop)
            {
                if (pp.HasDiffPressureValve)
                {
                    hasDiffPressureValveInLoop = true;
                    break;
                }
            }
            return hasDiffPressureValveInLoop;
        }
        /// <summary>
        /// 获取支路中第一个压差控制阀
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static DiffPressureValve GetOneOpenDispatchLoopDiffPressureValve(List<Pipe> oneLoop)
        {
            // Only the first pipe carrying a valve is used. With none, the new object created here
            // is returned.
            DiffPressureValve oneOpenDispatchLoopDpv = new DiffPressureValve();
            foreach (Pipe pp in oneLoop)
            {
                if (pp.HasDiffPressureValve)
                {
                    oneOpenDispatchLoopDpv = DiffPressureValveOperate.GetDiffPressureValveByPipe(pp);
                    break;
                }
            }
            return oneOpenDispatchLoopDpv;
        }
        /// <summary>
        /// 检查一支路中有无流量平衡阀
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static bool CheckLoopInHasBalanceValve(List<Pipe> oneLoop)
        {
            // Scans the whole list without stopping early. The result is true if any pipe has the
            // flag.
            bool hasBalanceValveInLoop = false;
            foreach (Pipe pp in oneLoop)
            {
                if (pp.HasBalanceValve)
                {
                    hasBalanceValveInLoop = true;
                }
            }
            return hasBalanceValveInLoop;
        }
        /// <summary>
        /// 获取支路中第一个流量平衡阀
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static BalanceValve GetOlnyBalanceValveInLoop(List<Pipe> oneLoop)
        {
            // Returns the valve of the first flagged pipe, or a new BalanceValve if no pipe is
            // flagged.
            BalanceValve oneOpenDispatchLoopBv = new BalanceValve();
            foreach (Pipe pp in oneLoop)
            {
                if (pp.HasBalanceValve)
                {
                    oneOpenDispatchLoopBv = BalanceValveManager.FindBalanceValve(pp);
                    break;
                }
            }
            return oneOpenDispatchLoopBv;
        }
        /// <summary>
        /// 检查回路中有无待定规格型号的管子
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static bool CheckLoopInHasUnSizingPipe(List<Pipe> oneLoop)
        {
            bool IsLoopInHasUnSizingPipe = false;
            foreach (Pipe p in oneLoop)
            {
                // A pipe counts as adjustable when its size is not fixed and it is not at minimum
                // size. The shrinking loop in BalanceCalculate uses the same test to pick pipes.
                if (!p.IsSetPipeSize && !p.IsMinSize)
                {
                    IsLoopInHasUnSizingPipe = true;
                    break;
                }
            }
            return IsLoopInHasUnSizingPipe;
        }
        /// <summary>
        /// 为有附加阻力的管子选择定阻力孔板，不满足条件时选择平衡阀
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool PipeAddResistanceToBalanceValveOrRestrictionOrifice(TabControl tabControl, double mediumDensity, double mediumViscosity, string InitBalanceValveName, double InitBalanceValveMaxReductionFactor, DataTable balanceValveParameterTable)
        {
            // Works on the selected tab's canvas. Each Pipe with HasAddResistance gets a
            // restriction orifice if one fits, and otherwise a balance valve chosen by target
            // resistance.
            bool IsOperateSuccess = true;
            Canvas modelCanvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            foreach (object child in modelCanvas.Children)
            {
                // Exact type match, so objects of types derived from Pipe are skipped.
                if (child.GetType() == typeof(Pipe))
                {
                    Pipe pp = child as Pipe;
                    if (pp.HasAddResistance)
                    {
                        bool hasRestrictionOrifice = TrySelectRestrictionOrifice(pp, mediumDensity, mediumViscosity);
                        if (!hasRestrictionOrifice)
                        {
                            bool hasBalanceValve = BalanceValveSelect.TryOneBalanceValveSelectByTargetResistance(pp, mediumDensity, mediumViscosity, InitBalanceValveName, InitBalanceValveMaxReductionFactor, balanceValveParameterTable);
                            if (!hasBalanceValve)
                            {
                                // Stops at the first pipe that gets neither. Pipes handled before
                                // it keep their new orifice or valve.
                                IsOperateSuccess = false;
                                return IsOperateSuccess;
                            }
                        }
                    }
                }
            }
            return IsOperateSuccess;
        }
        /// <summary>
        /// 尝试为管子选择定阻力孔板
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static bool TrySelectRestrictionOrifice(Pipe pp, double mediumDensity, double mediumViscosity)
        {
            bool IsSelectSuccess = true;
            // An orifice is considered only above Reynolds number 5000 and at size index 6 or
            // more. Any other pipe is returned as failed and goes to the balance valve selection.
            if (pp.ReynoldsNumber > 5000 && pp.SizeIndex >= 6)
            {
                double diameterRatio = CalculateRestrictionOrificeDiameterRatio(pp, pp.ForeCastAddResistance, mediumDensity, mediumViscosity);
                // ISO 5167-2 limits for orifice plates with flange tappings: diameter ratio 0.1 to
                // 0.75, Reynolds number at least 170 β² D with D in mm, and a bore of at least
                // 12.5 mm.
                bool isRatioAllowable = diameterRatio >= 0.1 && diameterRatio <= 0.75;
                bool isReynoldsAllowable = pp.ReynoldsNumber >= 170 * pp.InternalDiameter * Math.Pow(diameterRatio, 2);
                // Example: inner diameter 50 mm and ratio 0.3 give a 15 mm bore, above 12.5 mm,
                // and a Reynolds limit of 170 × 50 × 0.09 = 765.
                bool isDiameterAllowable = pp.InternalDiameter * diameterRatio >= 12.5;
                if (isRatioAllowable && isReynoldsAllowable && isDiameterAllowable)
                {
                    // The orifice takes the whole extra resistance of the pipe, and its bore is
                    // the ratio times the inner diameter.
                    pp.HasRestrictionOrifice = true;
                    pp.RestrictionOrificeDiameter = pp.InternalDiameter * diameterRatio;
                    pp.RestrictionOrificeResistance = pp.ForeCastAddResistance;
                }
                else
                {
                    IsSelectSuccess = false;
                }
            }
            else
            {
                IsSelectSuccess = false;
            }
            return IsSelectSuccess;
        }
        /// <summary>
        /// 按目标阻力迭代计算孔板孔径比
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static double CalculateRestrictionOrificeDiameterRatio(Pipe pp, double targetResistance, double mediumDensity, double mediumViscosity)
        {
            // Inner diameter in millimetres becomes metres. The viscosity is scaled by 10⁻⁶ and
            // multiplied by density to give dynamic viscosity.
            double pipeDiameter = pp.InternalDiameter / 1000;
            double kinematicViscosity = mediumViscosity * 0.000001;
            double dynamicViscosity = mediumDensity * kinematicViscosity;
            // Starting discharge coefficient used only for the first estimate of X. Expansibility
            // 1 treats the medium as incompressible.
            double initDischargeCoefficient = 0.606;
            double expansibility = 1;
            // Iteration stops when the residual relative to the invariant is at most 10⁻⁸.
            double precision = 8;
            double reynoldsNumber = pp.ReynoldsNumber;
            // Orifice equation in the ISO 5167-1 iteration form: A = μ Re / (D √(2 Δp ρ)) must
            // equal X ε C, with X = β² / √(1 − β⁴). Only C depends on β, so X is solved for.
            double invariant = dynamicViscosity * reynoldsNumber / (pipeDiameter * Math.Pow(2 * targetResistance * mediumDensity, 0.5));
            // Flange tappings sit 25.4 mm from the plate on each side, expressed relative to the
            // pipe diameter, as the discharge coefficient formula expects.
            double upstreamTapping = 0.0254 / pipeDiameter;
            double downstreamTapping = 0.0254 / pipeDiameter;
            // First estimate of X uses the starting coefficient. The residual delta is A minus X ε
            // C, evaluated with the coefficient for that estimate.
            double lastX = invariant / initDischargeCoefficient / expansibility;
            double diameterRatio = CalculateDiameterRatioByX(lastX);
            double dischargeCoefficient = CalculateOrificeDischargeCoefficient(diameterRatio, reynoldsNumber, pipeDiameter, upstreamTapping, downstreamTapping);
            double delta = invariant - lastX * expansibility * dischargeCoefficient;
            double curX = 0;
            double lastDelta = 0;
            int iteration = 1;
            // The second pass substitutes the coefficient just computed. From the third pass on,
            // the secant rule uses the last two X values and residuals.
            while (Math.Abs(delta / invariant) > 1 * Math.Pow(10, -precision))
            {
                iteration++;
                if (iteration < 3)
                {
                    curX = invariant / dischargeCoefficient / expansibility;
                }
                else
                {
                    // Secant step: X_next = X − δ (X − X_prev) / (δ − δ_prev). It assumes
                    // successive residuals differ, since equal ones would divide by zero.
                    double nextX = curX - delta * (curX - lastX) / (delta - lastDelta);
                    lastX = curX;
                    curX = nextX;
                }
                diameterRatio = CalculateDiameterRatioByX(curX);
                dischargeCoefficient = CalculateOrificeDischargeCoefficient(diameterRatio, reynoldsNumber, pipeDiameter, upstreamTapping, downstreamTapping);
                lastDelta = delta;
                delta = invariant - curX * expansibility * dischargeCoefficient;
            }
            // β from the last X, which is also the β whose coefficient produced the residual that
            // met the tolerance.
            return diameterRatio;
        }
        /// <summary>
        /// 由迭代变量计算孔径比
        /// </summary>
        private static double CalculateDiameterRatioByX(double x)
        {
            // Inverse of X = β² / √(1 − β⁴), giving β⁴ = X² / (1 + X²). X = 1 gives β⁴ = 0.5, so β
            // ≈ 0.841.
            return Math.Pow(Math.Pow(x, 2) / (1 + Math.Pow(x, 2)), 0.25);
        }
        /// <summary>
        /// 计算孔板流出系数
        /// </summary>
        private static double CalculateOrificeDischargeCoefficient(double diameterRatio, double reynoldsNumber, double pipeDiameter, double upstreamTapping, double downstreamTapping)
        {
            // Reader-Harris/Gallagher discharge coefficient from ISO 5167-2. M2 is the downstream
            // tapping term 2L2 / (1 − β), and A = (19000 β / Re)^0.8.
            double m2 = 2 * downstreamTapping / (1 - diameterRatio);
            double a = Math.Pow(19000 * diameterRatio / reynoldsNumber, 0.8);
            // Terms in order: base terms in β, two Reynolds terms, the upstream tapping term, and
            // the downstream tapping term in M2.
            double dischargeCoefficient = 0.5961 + 0.0261 * Math.Pow(diameterRatio, 2) - 0.216 * Math.Pow(diameterRatio, 8)
                + 0.000521 * Math.Pow(1000000 * diameterRatio / reynoldsNumber, 0.7)
                + (0.0188 + 0.0063 * a) * Math.Pow(diameterRatio, 3.5) * Math.Pow(1000000 / reynoldsNumber, 0.3)
                + (0.043 + 0.08 * Math.Exp(-10 * upstreamTapping) - 0.123 * Math.Exp(-7 * upstreamTapping)) * (1 - 0.11 * a) * Math.Pow(diameterRatio, 4) / (1 - Math.Pow(diameterRatio, 4))
                - 0.031 * (m2 - 0.8 * Math.Pow(m2, 1.1)) * Math.Pow(diameterRatio, 1.3);
            //管径小于71.12mm时的修正项
            if (pipeDiameter < 0.07112)
            {
                // Small pipe term below 71.12 mm, which is 2.8 inches. pipeDiameter / 0.0254
                // converts metres to inches.
                dischargeCoefficient += 0.011 * (0.75 - diameterRatio) * (2.8 - pipeDiameter / 0.0254);
            }
            return dischargeCoefficient;
        }
        /// <summary>
        /// 获取平衡计算打印单元数据
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void GetBalanceCalculatePrintUnitData(TabControl tabControl, List<Pipe> MaxResistanceLoop, ref List<PrintUnit> printUnitList, int houseCount)
        {
            CalculateFacade.PipeNetworkQueries.GetPipes(tabControl);
            // Same traversal of split and merge pairs as BalanceCalculate, without changing any
            // values. It adds one PrintUnit per pair that has parallel loops and recurses into the
            // heaviest parallel loop.
            List<Node> kkStartNodeList = GetAllKKStartNodeFromMaxResistanceLoop(tabControl, MaxResistanceLoop);
            List<Node> kkEndNodeList = GetAllKKEndNodeFromMaxResistanceLoop(tabControl, MaxResistanceLoop);
            foreach (Node kkStart in kkStartNodeList)
            {
                foreach (Node kkEnd in kkEndNodeList)
                {
                    List<List<Pipe>> kkLoopList = CalculateFacade.PipeNetworkQueries.GetBalanceLoopPipeLists(tabControl, kkStart, kkEnd, houseCount, MaxResistanceLoop);
                    if (kkLoopList.Count != 0)
                    {
                        PrintUnit printUnit = new PrintUnit();
                        // Both sides are cut to the pipes between the pair, so the two printed
                        // resistances cover matching sections.
                        List<Pipe> maxLoopPipes = CalculateFacade.PipeNetworkQueries.GetPipesBetweenNodes(tabControl, MaxResistanceLoop, kkStart, kkEnd);
                        List<Pipe> oneOpenDispatchLoop = GetTwoKKNodeMaxResistanceLoop(tabControl, kkLoopList);
                        List<Pipe> dispatchLoopPipes = CalculateFacade.PipeNetworkQueries.GetPipesBetweenNodes(tabControl, oneOpenDispatchLoop, kkStart, kkEnd);
                        printUnit.PipeNumber1 = GetPipeNumbersString(maxLoopPipes);
                        printUnit.PipeNumber2 = GetPipeNumbersString(dispatchLoopPipes);
                        printUnit.Resistance1 = CalculateOneLoopMaxResistance(tabControl, maxLoopPipes);
                        printUnit.Resistance2 = CalculateOneLoopMaxResistance(tabControl, dispatchLoopPipes);
                        // Unbalance ratio: 50000 and 47500 give 0.05. A Resistance1 of 0 gives an
                        // infinite or NaN double rather than an exception.
                        printUnit.NotBalanceNumber = (printUnit.Resistance1 - printUnit.Resistance2) / printUnit.Resistance1;
                        printUnitList.Add(printUnit);
                        // Recursion only when the pair has more than one parallel loop, as
                        // BalanceCalculate also requires before recursing.
                        if (kkLoopList.Count != 1)
                        {
                            // printUnitList is passed by ref and appended to, so units appear in
                            // depth-first order of the node pairs.
                            GetBalanceCalculatePrintUnitData(tabControl, oneOpenDispatchLoop, ref printUnitList, houseCount);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 拼接支路中各管子的编号
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static string GetPipeNumbersString(List<Pipe> pipeList)
        {
            // Every number is followed by a comma, so pipes 3, 5 and 8 give "3,5,8," and an empty
            // list gives an empty string.
            string pipeNumbers = "";
            foreach (Pipe pp in pipeList)
            {
                pipeNumbers = pipeNumbers + pp.PipeNumber.ToString() + ",";
            }
            return pipeNumbers;
        }
    }
}
