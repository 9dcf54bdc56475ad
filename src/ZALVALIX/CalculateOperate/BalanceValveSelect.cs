/*
 * Sizes balance valves on a drawn pipe network by stepping through the rows of a valve parameter
 * table, filtered by valve type. Trial ("ForeCast") results are written onto the valve and its
 * parent pipe, and are later copied into the formal fields. Each selection first fixes the pipe's
 * size index from its set or calculated size. It then moves the table index down from that size,
 * or up from zero for an added valve, until the Kv-based resistance meets an authority or
 * target-resistance condition. A reducer resistance, counted twice, is added whenever the valve is
 * smaller than the pipe. Control-loop resistance is the largest per-loop sum of pipe resistances
 * and reads the same pipe fields the adjust methods write, so the order of writes and
 * recalculations matters.
 */
using App.Canvases;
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
    /// Holds no state of its own; every result is written onto the BalanceValve and Pipe objects
    /// passed in, and a valve's pipe is found by treating the valve's parent as a Canvas.
    /// </summary>
    public static class BalanceValveSelect
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GetOnePipeSizeIndexFromSetAndCalculation(Pipe pipe)
        {

            // Every selection method calls this first, so pipe.SizeIndex and pipe.Size hold the
            // user-set size when IsSetPipeSize is true and the calculated size otherwise; that
            // index is then used directly as a row index into the valve table.
            if (pipe.IsSetPipeSize)
            {
                pipe.SizeIndex = pipe.SetPipeSizeIndex;
                pipe.Size = pipe.SetPipeSize;
            }
            else
            {
                pipe.SizeIndex = pipe.CalculationSizeIndex;
                pipe.Size = pipe.CalculationSize;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool InitBalanceValveSelect(double mediumDensity, double mediumViscosity, List<BalanceValve> BalanceValveList, DataTable balanceValveParameterTable)
        {
            // Stays true for an empty list and turns false at the first valve whose trial
            // selection fails.
            bool trySelectBalanceValve = true;

            //①初算选型
            for (int i = 0; i < BalanceValveList.Count; i++)
            {
                bool trySelectBalanceValve1 = TryOneBalanceValveSelectAtForeCast(BalanceValveList[i], mediumDensity, mediumViscosity, balanceValveParameterTable);
                // Stops at the first failure: valves before it are already formalized, the failing
                // valve had its formal fields cleared at the start of its trial, and later valves
                // are left untouched.
                if (trySelectBalanceValve1 == false)
                {
                    trySelectBalanceValve = false;
                    break;
                }

                //②初算选型成功后，正式化所选结果
                LetOneBalanceValveParameterFormalized(BalanceValveList[i]);
            }

            return trySelectBalanceValve;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool TryOneBalanceValveSelectAtForeCast(BalanceValve balanceValve, double mediumDensity, double mediumViscosity, DataTable balanceValveParameterTable)
        {
            bool trySelectBalanceValve = true;

            //②清空初始化平衡阀阀门的选型结果
            LetOneBalanceValveFormalizedParameterClear(balanceValve);

            //②配管对应定义
            Canvas drawingCanvas = balanceValve.Parent as Canvas;
            // The pipe is looked up through the valve's parent taken as a Canvas, so the valve
            // must sit directly on the drawing canvas.
            Pipe pipe = PipeOperate.FindFatherPipeOfBalanceValve(drawingCanvas, balanceValve);

            //③配管口径对应定义
            GetOnePipeSizeIndexFromSetAndCalculation(pipe);
            // Starting from the pipe's own size means the first trial needs no reducer, which is
            // why the first authority below has no additional resistance term.
            int sizeIndex = pipe.SizeIndex;

            //④查阅适用平衡阀阀门参数表
            string selectString = string.Format("阀门类型='{0}'", balanceValve.SelectStyle);
            // The filtered rows are indexed by the same size index as the pipe, so the rows of
            // each valve type must line up with the pipe size indices; an index at or past the row
            // count throws IndexOutOfRangeException.
            DataRow[] selectedRows = balanceValveParameterTable.Select(selectString);

            //⑤根据调节流量和在β值限制范围内的的最大阻力系数，定义阀门口径
            double KvMax = Convert.ToDouble(selectedRows[sizeIndex][ConstParameters.BalanceValveTable_Kvs]) * balanceValve.MaxReductionFactor;
            balanceValve.ForeCastResistance = Math.Pow(balanceValve.Flow / mediumDensity / KvMax, 2) * 100000;
            // Example: Flow / mediumDensity = 4 and KvMax = 20 give 0.2² × 100000 = 4000; with
            // ControlLoopsMaxResistance 12000 the authority is 4000 / 16000 = 0.25.
            // ControlLoopsMaxResistance must already be set on the valve before this call.
            balanceValve.ForeCastAuthority = balanceValve.ForeCastResistance / (balanceValve.ForeCastResistance + balanceValve.ControlLoopsMaxResistance);
            // Each step to a smaller size lowers Kvs, which raises the valve drop and so the
            // authority; with MinAuthority 0.3 the 0.25 above forces at least one step down.
            while (balanceValve.ForeCastAuthority < balanceValve.MinAuthority) //平衡阀的权限度，用来判定平衡阀选型的满足要求与否
            {
                sizeIndex--;
                if (sizeIndex < 0)
                {
                    // Even the smallest valve of this type cannot reach MinAuthority; the method
                    // returns before ForeCastSizeIndex and the Kv fields are written.
                    balanceValve.ShowBtn.ClickMode = System.Windows.Controls.ClickMode.Press;
                    MessageBox.Show("平衡阀阀门某一段根本无法满足要求，请重新修改相关数据或配管再选！");
                    trySelectBalanceValve = false;
                    return trySelectBalanceValve;
                }
                else
                {
                    if (pipe.SizeIndex == sizeIndex)
                    {
                        balanceValve.ForeCastAdditionalResistance = 0;
                    }
                    else
                    {
                        // A valve smaller than the pipe needs a reducer, whose resistance enters
                        // the authority denominator twice, matching the doubling used wherever
                        // this additional resistance is summed in this class.
                        balanceValve.ForeCastAdditionalResistance = Calculates.CalculateReducerResistanceAsSize(pipe, sizeIndex, mediumDensity, mediumViscosity);
                    }
                    KvMax = Convert.ToDouble(selectedRows[sizeIndex][ConstParameters.BalanceValveTable_Kvs]) * balanceValve.MaxReductionFactor;
                    balanceValve.ForeCastResistance = Math.Pow(balanceValve.Flow / mediumDensity / KvMax, 2) * 100000;
                    balanceValve.ForeCastAuthority = balanceValve.ForeCastResistance / (balanceValve.ForeCastResistance + balanceValve.ControlLoopsMaxResistance + balanceValve.ForeCastAdditionalResistance * 2);
                }
            }

            //①输出以上判定合理的数据
            balanceValve.ForeCastSizeIndex = sizeIndex;
            // All stored values come from the row chosen by the loop: MinKv scaled by
            // MinReductionFactor, the size label, Kvs at 90 percent, and Kvs scaled by
            // MaxReductionFactor.
            balanceValve.ForeCastMinKv = Convert.ToDouble(selectedRows[sizeIndex][ConstParameters.BalanceValveTable_MinKv]) * balanceValve.MinReductionFactor;
            balanceValve.ForeCastSize = Convert.ToString(selectedRows[sizeIndex][ConstParameters.BalanceValveTable_Size]);
            balanceValve.ForeCastKvs = Convert.ToDouble(selectedRows[sizeIndex][ConstParameters.BalanceValveTable_Kvs]) * 0.9;
            balanceValve.ForeCastKv = Convert.ToDouble(selectedRows[sizeIndex][ConstParameters.BalanceValveTable_Kvs]) * balanceValve.MaxReductionFactor;
            // ForeCastKv and ForeCastKvs come from the same Kvs, so for a positive Kvs this fails
            // exactly when MaxReductionFactor is above 0.9, whatever the flow.
            if (balanceValve.ForeCastKv > balanceValve.ForeCastKvs) //最大计算时，若调节流量超出了Kvs，即β>1，则不成立。需重新选阀，或修改流量
            {
                pipe.PipeLines.RedLine.ClickMode = ClickMode.Press;
                pipe.PipeLines.BlueLine.ClickMode = ClickMode.Press;
                MessageBox.Show("选出的主导配管总阻力系数不合理，请重新选阀，或修改主导配管的口径相关数据！");
                trySelectBalanceValve = false;
                return trySelectBalanceValve;
            }

            // Mirrored onto the pipe; LetOneBalanceValveParameterFormalized later copies it into
            // pipe.BalanceValveResistance.
            pipe.ForeCastBalanceValveResistance = balanceValve.ForeCastResistance;
            // This recomputes the reducer drop from the final size, replacing the
            // per-step value used inside the loop.
            balanceValve.ForeCastAdditionalResistance = CalculateOneBalanceValveAdditionalForeCastResistance(balanceValve, mediumDensity, mediumViscosity);
            // Control-loop sums add this pipe field twice for pipes with HasBalanceValve, so it
            // has to follow every change of the valve size.
            pipe.ForeCastAdditionalResistanceByBalanceValve = balanceValve.ForeCastAdditionalResistance;

            return trySelectBalanceValve;
        }

        /// <summary>
        /// 计算阀门口径与配管口径不一致时的附加阻力
        /// </summary>
        /// <param name="balanceValve"></param>
        /// <param name="mediumDensity"></param>
        /// <param name="mediumViscosity"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static double CalculateOneBalanceValveAdditionalForeCastResistance(BalanceValve balanceValve, double mediumDensity, double mediumViscosity)
        {
            double resistance = 0;

            //①配管对应定义
            Canvas drawingCanvas = balanceValve.Parent as Canvas;
            // Requires ForeCastSizeIndex to hold the chosen valve size, because the result depends
            // only on it and on the pipe's current SizeIndex.
            Pipe pipe = PipeOperate.FindFatherPipeOfBalanceValve(drawingCanvas, balanceValve);

            // This compares against ForeCastSizeIndex, from which the reducer drop itself is
            // also sized.
            if (pipe.SizeIndex == balanceValve.ForeCastSizeIndex)
            {
                resistance = 0;
            }
            else
            {
                // Example: a pipe at index 3 with a valve at index 1 gets the reducer resistance
                // for size index 1 on this pipe; a valve at index 3 gets 0.
                resistance = Calculates.CalculateReducerResistanceAsSize(pipe, balanceValve.ForeCastSizeIndex, mediumDensity, mediumViscosity);
            } //配管口径与阀门口径一致时，不需要再增减附加阻力

            return resistance;

        }

        /// <summary>
        /// 配管所选的平衡阀阀门结果正式化
        /// </summary>
        /// <param name="balanceValve"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void LetOneBalanceValveParameterFormalized(BalanceValve balanceValve)
        {
            //②配管对应定义
            Canvas drawingCanvas = balanceValve.Parent as Canvas;
            // Copies the last trial's forecast results into the formal fields of both valve and
            // pipe; InitBalanceValveSelect calls it only after a trial returns true.
            Pipe pipe = PipeOperate.FindFatherPipeOfBalanceValve(drawingCanvas, balanceValve);

            balanceValve.SizeIndex = balanceValve.ForeCastSizeIndex;
            balanceValve.MinKv = balanceValve.ForeCastMinKv;
            balanceValve.Size = balanceValve.ForeCastSize;
            balanceValve.Kvs = balanceValve.ForeCastKvs;
            balanceValve.Kv = balanceValve.ForeCastKv;
            balanceValve.Resistance = balanceValve.ForeCastResistance;
            balanceValve.AdditionalResistance = balanceValve.ForeCastAdditionalResistance;
            balanceValve.Authority = balanceValve.ForeCastAuthority;

            pipe.BalanceValveResistance = pipe.ForeCastBalanceValveResistance;
            pipe.AdditionalResistanceByBalanceValve = pipe.ForeCastAdditionalResistanceByBalanceValve;
        }

        /// <summary>
        /// 配管所选的平衡阀初始化正式化参数结果
        /// </summary> 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void LetOneBalanceValveFormalizedParameterClear(BalanceValve balanceValve)
        {
            //②配管对应定义
            Canvas drawingCanvas = balanceValve.Parent as Canvas;
            // Resets only the valve's formal fields and the pipe's two valve-related resistances;
            // the ForeCast fields are not touched here.
            Pipe pipe = PipeOperate.FindFatherPipeOfBalanceValve(drawingCanvas, balanceValve);

            balanceValve.SizeIndex = 0;
            balanceValve.MinKv = 0;
            balanceValve.Size = "";
            balanceValve.Kvs = 0;
            balanceValve.Kv = 0;
            balanceValve.Resistance = 0;
            balanceValve.AdditionalResistance = 0;
            balanceValve.Authority = 0;

            pipe.BalanceValveResistance = 0;
            pipe.AdditionalResistanceByBalanceValve = 0;
        }

        /// <summary>
        /// 取得一个图面上的平衡阀阀门的列表List
        /// </summary>
        /// <param name="tabControl"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<BalanceValve> GetBalanceValveList(TabControl tabControl)
        {
            List<BalanceValve> BalanceValveList = new List<BalanceValve>();

            // Only the canvas of the currently selected tab is scanned.
            Canvas drawingCanvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);

            foreach (var child in drawingCanvas.Children)
            {
                // Exact type comparison, so instances of classes derived from BalanceValve are not
                // collected; list order follows the order of the canvas children.
                if (child.GetType() == typeof(BalanceValve))
                {
                    BalanceValve balanceValve = child as BalanceValve;
                    BalanceValveList.Add(balanceValve);
                }
            }

            return BalanceValveList;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static double ReturnAllKindOfResistanceOnTheBalanceControlLoopExceptBalanceValveAndDiffPressureValve(TabControl tabControl, Pipe pipe)
        {
            double resistance = 0;

            // A pipe's share of a control loop is its own forecast total, plus the pressure drop
            // of the house found from its back node when that node's ExitHouseNumber is exactly 1.
            Canvas drawingCanvas = pipe.Parent as Canvas;
            Node node = NodeOperate.FindNode(drawingCanvas, pipe.BackNodeNumber);
            resistance += pipe.ForeCastTotalResistance;
            if (node.ExitHouseNumber == 1)
            {
                House house = HouseLayout.FindHouseByForeNode(tabControl, node.NodeNumber);
                resistance += house.PressureDrop;
            }
            if (pipe.HasBalanceValve)
            {
                // Reducer resistances from balance and differential pressure valves are doubled;
                // the balance-valve term reads the forecast field while the differential pressure
                // term reads the formal one.
                resistance += pipe.ForeCastAdditionalResistanceByBalanceValve * 2;
            }
            if (pipe.HasDiffPressureValve)
            {
                resistance += pipe.AdditionalResistanceByDiffPressureValve * 2;
            }
            // ForeCastAddResistance counts only while HasAddResistance is set, a flag the adjust
            // methods change before recomputing loop sums.
            if (pipe.HasAddResistance)
            {
                resistance += pipe.ForeCastAddResistance;
            }
            return resistance;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static double ReturnAllKindOfResistanceOnTheBalanceControlLoopExceptBalanceValve(TabControl tabControl, Pipe pipe)
        {
            double resistance = 0;

            // Same sum as the method above, plus DiffPressureValveResistance itself for pipes that
            // have a differential pressure valve.
            Canvas drawingCanvas = pipe.Parent as Canvas;
            Node node = NodeOperate.FindNode(drawingCanvas, pipe.BackNodeNumber);
            resistance += pipe.ForeCastTotalResistance;
            if (node.ExitHouseNumber == 1)
            {
                House house = HouseLayout.FindHouseByForeNode(tabControl, node.NodeNumber);
                resistance += house.PressureDrop;
            }
            if (pipe.HasBalanceValve)
            {
                resistance += pipe.ForeCastAdditionalResistanceByBalanceValve * 2;
            }
            if (pipe.HasDiffPressureValve)
            {
                resistance += pipe.DiffPressureValveResistance;
                resistance += pipe.AdditionalResistanceByDiffPressureValve * 2;
            }
            if (pipe.HasAddResistance)
            {
                resistance += pipe.ForeCastAddResistance;
            }
            return resistance;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double CalculateBalanceValveControlLoopMaxForeCastResistanceExceptBalanceValveAndDiffPressureValveForBalanceValve(TabControl tabControl, BalanceValve balanceValve)
        {
            double maxResistance;

            List<double> resistanceList = new List<double>();

            // Each entry of ControlLoopList is one loop whose resistance is the sum over its
            // pipes; the result is the largest sum. Example: loops summing to 5000 and 7000 give
            // 7000.
            foreach (List<Pipe> pipeList in balanceValve.ControlLoopList)
            {
                double myResistance = 0;
                foreach (Pipe pipe in pipeList)
                {
                    double pipeResistance = ReturnAllKindOfResistanceOnTheBalanceControlLoopExceptBalanceValveAndDiffPressureValve(tabControl, pipe);
                    myResistance += pipeResistance;
                }
                resistanceList.Add(myResistance);
            }

            // Enumerable.Max throws InvalidOperationException when ControlLoopList is empty.
            maxResistance = resistanceList.Max();
            return maxResistance;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double CalculateBalanceValveControlLoopMaxForeCastResistanceExceptBalanceValveAndIncludeDiffPressureValveForBalanceValve(TabControl tabControl, BalanceValve balanceValve)
        {
            double maxResistance;

            List<double> resistanceList = new List<double>();

            // Same maximum over loops as above, but each pipe term also includes the differential
            // pressure valve's own resistance.
            foreach (List<Pipe> pipeList in balanceValve.ControlLoopList)
            {
                double myResistance = 0;
                foreach (Pipe pipe in pipeList)
                {
                    double pipeResistance = ReturnAllKindOfResistanceOnTheBalanceControlLoopExceptBalanceValve(tabControl, pipe);
                    myResistance += pipeResistance;
                }
                resistanceList.Add(myResistance);
            }

            maxResistance = resistanceList.Max();
            return maxResistance;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool TryOneBalanceValveAdjustAtForeCastByTargetResistanceToSelectDiffPressureValve(TabControl tabControl, Pipe pipe, BalanceValve balanceValve, double mediumDensity, double mediumViscosity, double targetResistance, DataTable balanceValveParameterTable)
        {
            bool trySelectBalanceValve = true;

            //③配管口径定义
            GetOnePipeSizeIndexFromSetAndCalculation(pipe);
            int sizeIndex = pipe.SizeIndex;

            //④平衡阀选线配管阻力再改造，天降的平衡阀二次附加阻力被去除！
            if (pipe.HasAddResistance)
            {
                // The pipe's earlier added resistance is dropped before any loop sum is taken, so
                // the loop sums computed below no longer include it for this pipe.
                pipe.HasAddResistance = false;
                pipe.ForeCastAddResistance = 0;
            }

            balanceValve.ForeCastAdditionalResistance = 0;
            // adjustResistance is the valve drop R with R / (R + targetResistance) = MinAuthority.
            // Example: targetResistance 30000 and MinAuthority 0.25 give 30000 × 0.25 / 0.75 =
            // 10000, and 10000 / 40000 = 0.25.
            double adjustResistance = targetResistance * balanceValve.MinAuthority / (1 - balanceValve.MinAuthority);
            // maxKv is the Kv that produces exactly adjustResistance; with Flow / mediumDensity =
            // 4 it is 4 / √0.1 ≈ 12.65, and any size whose reduced Kvs is at most this meets the
            // authority.
            double maxKv = pipe.Flow / mediumDensity / Math.Pow(adjustResistance / 100000, 0.5);

            string selectString = string.Format("阀门类型='{0}'", balanceValve.SelectStyle); //查阅对应的阀门参数总表
            DataRow[] selectedRows = balanceValveParameterTable.Select(selectString);

            double KvMax = Convert.ToDouble(selectedRows[sizeIndex][ConstParameters.BalanceValveTable_Kvs]);
            KvMax = Convert.ToDouble(selectedRows[sizeIndex][ConstParameters.BalanceValveTable_Kvs]) * balanceValve.MaxReductionFactor;
            // Walks down from the pipe size to the largest valve whose Kvs × MaxReductionFactor
            // does not exceed maxKv; reducer resistance plays no part in this first search.
            while (KvMax > maxKv) //Kv(Max)
            {
                sizeIndex--;
                // Even the smallest size is too large for the required drop; false is returned
                // with the pipe's added resistance already cleared.
                if (sizeIndex < 0)
                {
                    pipe.PipeLines.RedLine.ClickMode = ClickMode.Press;
                    pipe.PipeLines.BlueLine.ClickMode = ClickMode.Press;
                    MessageBox.Show("配管阻力系数过大，可以采取两种措施：\n\n①修改配管口径设定数据;\n\n②修改配管流量，拆分配管。");
                    trySelectBalanceValve = false;
                    return trySelectBalanceValve;
                }
                else
                {
                    KvMax = Convert.ToDouble(selectedRows[sizeIndex][ConstParameters.BalanceValveTable_Kvs]);
                    KvMax = Convert.ToDouble(selectedRows[sizeIndex][ConstParameters.BalanceValveTable_Kvs]) * balanceValve.MaxReductionFactor;
                }
            }

            // A second search starts from the previous forecast size and looks for the size whose
            // drop alone absorbs what is left of targetResistance after the control-loop maximum.
            int SizeIndex2 = balanceValve.ForeCastSizeIndex;
            double additionalResistance = 0;
            double resistance = 0;

            double initKvMax = Convert.ToDouble(selectedRows[SizeIndex2][ConstParameters.BalanceValveTable_Kvs]);
            double initKvMax2 = Convert.ToDouble(selectedRows[SizeIndex2][ConstParameters.BalanceValveTable_Kvs]) * balanceValve.MaxReductionFactor;
            // Recomputed here because the added resistance was just cleared and the loop sums
            // depend on it.
            balanceValve.ControlLoopsMaxResistance = CalculateBalanceValveControlLoopMaxForeCastResistanceExceptBalanceValveAndDiffPressureValveForBalanceValve(tabControl, balanceValve);

            // If targetResistance is below the loop maximum, Math.Pow of the negative remainder
            // returns NaN, every comparison with it is false and the loop below does not run.
            double adjustKv = pipe.Flow / mediumDensity / Math.Pow((targetResistance - balanceValve.ControlLoopsMaxResistance) / 100000, 0.5);
            while (initKvMax2 > adjustKv)//此状态的选阀结果为支线的配管采用了换径
            {
                SizeIndex2--;
                // Running past the smallest size clamps SizeIndex2 to 0 and stops; sizeIndex is at
                // least 0 here because the first search returns on a negative index.
                if (SizeIndex2 < 0)
                {
                    if (sizeIndex >= 0)
                    {
                        SizeIndex2 = 0;
                        break;
                    }
                }
                else
                {
                    // A valve at or above the pipe size needs no reducer; a smaller one adds the
                    // reducer resistance, counted twice on top of the loop maximum when adjustKv
                    // is recalculated.
                    if (pipe.SizeIndex <= SizeIndex2)
                    {
                        additionalResistance = 0;
                    }
                    else
                    {
                        additionalResistance = Calculates.CalculateReducerResistanceAsSize(pipe, SizeIndex2, mediumDensity, mediumViscosity);
                    }

                    initKvMax = Convert.ToDouble(selectedRows[SizeIndex2][ConstParameters.BalanceValveTable_Kvs]);
                    initKvMax2 = Convert.ToDouble(selectedRows[SizeIndex2][ConstParameters.BalanceValveTable_Kvs]) * balanceValve.MaxReductionFactor;
                    resistance = CalculateBalanceValveControlLoopMaxForeCastResistanceExceptBalanceValveAndDiffPressureValveForBalanceValve(tabControl, balanceValve) + additionalResistance * 2;
                    adjustKv = pipe.Flow / mediumDensity / Math.Pow((targetResistance - resistance) / 100000, 0.5);
                }
            }

            // The larger of the two indices wins: a larger SizeIndex2 gives a valve that takes the
            // whole remainder of targetResistance, and a larger sizeIndex gives the
            // authority-limited valve plus a separate added resistance on the pipe.
            if (sizeIndex < SizeIndex2)
            {
                balanceValve.ForeCastSizeIndex = SizeIndex2;
                balanceValve.ForeCastSize = Convert.ToString(selectedRows[SizeIndex2][ConstParameters.BalanceValveTable_Size]);
                balanceValve.ForeCastMinKv = Convert.ToDouble(selectedRows[SizeIndex2][ConstParameters.BalanceValveTable_MinKv]) * balanceValve.MinReductionFactor;
                balanceValve.ForeCastKvs = Convert.ToDouble(selectedRows[SizeIndex2][ConstParameters.BalanceValveTable_Kvs]) * 0.9;
                if (pipe.SizeIndex <= SizeIndex2)
                {
                    balanceValve.ForeCastAdditionalResistance = 0;
                }
                else
                {
                    balanceValve.ForeCastAdditionalResistance = Calculates.CalculateReducerResistanceAsSize(pipe, SizeIndex2, mediumDensity, mediumViscosity);
                }
                // Written before the loop maximum is recomputed, because loop sums add this pipe
                // field twice for pipes with a balance valve.
                pipe.ForeCastAdditionalResistanceByBalanceValve = balanceValve.ForeCastAdditionalResistance;

                balanceValve.ControlLoopsMaxResistance = CalculateBalanceValveControlLoopMaxForeCastResistanceExceptBalanceValveAndDiffPressureValveForBalanceValve(tabControl, balanceValve);
                // The valve takes exactly what the loops leave, and authority is its drop over
                // targetResistance; with target 30000 and loops 18000 the drop is 12000 and the
                // authority 0.4.
                balanceValve.ForeCastResistance = targetResistance - balanceValve.ControlLoopsMaxResistance;
                balanceValve.ForeCastKv = pipe.Flow / mediumDensity / Math.Pow(balanceValve.ForeCastResistance / 100000, 0.5);
                if (balanceValve.ForeCastKv > balanceValve.ForeCastKvs) //最大计算时，若调节流量超出了Kvs，即β>1，则不成立。需重新选阀，或修改流量
                {
                    pipe.PipeLines.RedLine.ClickMode = ClickMode.Press;
                    pipe.PipeLines.BlueLine.ClickMode = ClickMode.Press;
                    MessageBox.Show("选出的主导配管总阻力系数不合理，请重新选阀，或修改主导配管的口径相关数据！");
                    trySelectBalanceValve = false;
                    return trySelectBalanceValve;
                }
                balanceValve.ForeCastAuthority = balanceValve.ForeCastResistance / targetResistance;
                pipe.ForeCastBalanceValveResistance = balanceValve.ForeCastResistance;
                trySelectBalanceValve = true;
                return trySelectBalanceValve;
            }
            else if (sizeIndex == SizeIndex2)
            {
                // Both searches agree on the size, and the valve again absorbs targetResistance
                // minus the recomputed loop maximum.
                balanceValve.ForeCastSizeIndex = SizeIndex2;
                balanceValve.ForeCastSize = Convert.ToString(selectedRows[SizeIndex2][ConstParameters.BalanceValveTable_Size]);
                balanceValve.ForeCastMinKv = Convert.ToDouble(selectedRows[SizeIndex2][ConstParameters.BalanceValveTable_MinKv]) * balanceValve.MinReductionFactor;
                balanceValve.ForeCastKvs = Convert.ToDouble(selectedRows[SizeIndex2][ConstParameters.BalanceValveTable_Kvs]) * 0.9;
                if (pipe.SizeIndex <= SizeIndex2)
                {
                    balanceValve.ForeCastAdditionalResistance = 0;
                }
                else
                {
                    balanceValve.ForeCastAdditionalResistance = Calculates.CalculateReducerResistanceAsSize(pipe, SizeIndex2, mediumDensity, mediumViscosity);
                }
                pipe.ForeCastAdditionalResistanceByBalanceValve = balanceValve.ForeCastAdditionalResistance;

                balanceValve.ControlLoopsMaxResistance = CalculateBalanceValveControlLoopMaxForeCastResistanceExceptBalanceValveAndDiffPressureValveForBalanceValve(tabControl, balanceValve);
                balanceValve.ForeCastResistance = targetResistance - balanceValve.ControlLoopsMaxResistance;
                pipe.ForeCastBalanceValveResistance = balanceValve.ForeCastResistance;

                balanceValve.ForeCastKv = pipe.Flow / mediumDensity / Math.Pow((targetResistance - balanceValve.ControlLoopsMaxResistance) / 100000, 0.5);
                if (balanceValve.ForeCastKv > balanceValve.ForeCastKvs) //最大计算时，若调节流量超出了Kvs，即β>1，则不成立。需重新选阀，或修改流量
                {
                    pipe.PipeLines.RedLine.ClickMode = ClickMode.Press;
                    pipe.PipeLines.BlueLine.ClickMode = ClickMode.Press;
                    MessageBox.Show("选出的主导配管总阻力系数不合理，请重新选阀，或修改主导配管的口径相关数据！");
                    trySelectBalanceValve = false;
                    return trySelectBalanceValve;
                }

            }
            else
            {
                // The authority-limited valve stays at sizeIndex with Kv set to maxKv, and the
                // rest of targetResistance becomes a new added resistance on the pipe.
                balanceValve.ForeCastSizeIndex = sizeIndex;
                balanceValve.ForeCastSize = Convert.ToString(selectedRows[sizeIndex][ConstParameters.BalanceValveTable_Size]);
                balanceValve.ForeCastMinKv = Convert.ToDouble(selectedRows[sizeIndex][ConstParameters.BalanceValveTable_MinKv]) * balanceValve.MinReductionFactor;
                balanceValve.ForeCastKvs = Convert.ToDouble(selectedRows[sizeIndex][ConstParameters.BalanceValveTable_Kvs]) * 0.9;
                if (pipe.SizeIndex <= sizeIndex)
                {
                    balanceValve.ForeCastAdditionalResistance = 0;
                }
                else
                {
                    balanceValve.ForeCastAdditionalResistance = Calculates.CalculateReducerResistanceAsSize(pipe, sizeIndex, mediumDensity, mediumViscosity);
                }
                pipe.ForeCastAdditionalResistanceByBalanceValve = balanceValve.ForeCastAdditionalResistance;

                // Computed while this pipe's HasAddResistance is still false, so the added
                // resistance set below is not part of this maximum.
                balanceValve.ControlLoopsMaxResistance = CalculateBalanceValveControlLoopMaxForeCastResistanceExceptBalanceValveAndDiffPressureValveForBalanceValve(tabControl, balanceValve);
                balanceValve.ForeCastKv = maxKv;
                if (balanceValve.ForeCastKv > balanceValve.ForeCastKvs) //最大计算时，若调节流量超出了Kvs，即β>1，则不成立。需重新选阀，或修改流量
                {
                    pipe.PipeLines.RedLine.ClickMode = ClickMode.Press;
                    pipe.PipeLines.BlueLine.ClickMode = ClickMode.Press;
                    MessageBox.Show("选出的主导配管总阻力系数不合理，请重新选阀，或修改主导配管的口径相关数据！");
                    trySelectBalanceValve = false;
                    return trySelectBalanceValve;
                }

                balanceValve.ForeCastResistance = Math.Pow(balanceValve.Flow / mediumDensity / balanceValve.ForeCastKv, 2) * 100000;
                pipe.ForeCastBalanceValveResistance = balanceValve.ForeCastResistance;
                pipe.HasAddResistance = true;
                // Example: target 30000, loops 18000 and a valve drop of 10000 leave
                // ForeCastAddResistance = 2000.
                pipe.ForeCastAddResistance = targetResistance - balanceValve.ControlLoopsMaxResistance - balanceValve.ForeCastResistance;
            }

            return trySelectBalanceValve;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void TryOneBalanceValveAdjustAtForeCastByTargetResistanceToBalance(TabControl tabControl, Pipe pipe, BalanceValve balanceValve, double mediumDensity, double mediumViscosity, double addTargetResistance, double balanceControlLoopsResistance, DataTable balanceValveParameterTable)
        {
            //③配管口径定义
            GetOnePipeSizeIndexFromSetAndCalculation(pipe);
            int sizeIndex = pipe.SizeIndex;

            balanceValve.ForeCastAdditionalResistance = 0;
            // Here the authority is taken over addTargetResistance plus
            // balanceControlLoopsResistance. Example: 20000 + 10000 with MinAuthority 0.25 gives
            // adjustResistance 30000 × 0.25 / 0.75 = 10000.
            double adjustResistance = (addTargetResistance + balanceControlLoopsResistance) * balanceValve.MinAuthority / (1 - balanceValve.MinAuthority);
            double maxKv = pipe.Flow / mediumDensity / Math.Pow(adjustResistance / 100000, 0.5);

            string selectString = string.Format("阀门类型='{0}'", balanceValve.SelectStyle); //查阅对应的阀门参数总表
            DataRow[] selectedRows = balanceValveParameterTable.Select(selectString);

            double KvMax = Convert.ToDouble(selectedRows[sizeIndex][ConstParameters.BalanceValveTable_Kvs]) * balanceValve.MaxReductionFactor;
            double KvMin = Convert.ToDouble(selectedRows[sizeIndex][ConstParameters.BalanceValveTable_MinKv]) * balanceValve.MinReductionFactor;
            // Steps down while the reduced Kvs is at least maxKv; unlike the other searches,
            // reaching index 0 clamps there instead of failing.
            while (KvMax >= maxKv)
            {
                sizeIndex--;
                // Index 0 is settled here rather than by the loop condition: KvMax becomes maxKv
                // when the smallest MinKv × MinReductionFactor is below it, and that MinKv
                // otherwise.
                if (sizeIndex <= 0)
                {
                    sizeIndex = 0;
                    KvMax = Convert.ToDouble(selectedRows[sizeIndex][ConstParameters.BalanceValveTable_Kvs]) * balanceValve.MaxReductionFactor;
                    KvMin = Convert.ToDouble(selectedRows[sizeIndex][ConstParameters.BalanceValveTable_MinKv]) * balanceValve.MinReductionFactor;
                    if (KvMin < maxKv)
                    {
                        KvMax = maxKv;
                    }
                    else
                    {
                        KvMax = KvMin;
                    }
                    break;
                }
                else
                {
                    KvMax = Convert.ToDouble(selectedRows[sizeIndex][ConstParameters.BalanceValveTable_Kvs]) * balanceValve.MaxReductionFactor;
                    KvMin = Convert.ToDouble(selectedRows[sizeIndex][ConstParameters.BalanceValveTable_MinKv]) * balanceValve.MinReductionFactor;
                }
            }

            // The second search again starts from the previous forecast size, but aims the valve
            // drop at addTargetResistance alone, less twice any reducer resistance.
            int SizeIndex2 = balanceValve.ForeCastSizeIndex;
            double additionalResistance = 0;
            double KvMax2 = Convert.ToDouble(selectedRows[SizeIndex2][ConstParameters.BalanceValveTable_Kvs]) * balanceValve.MaxReductionFactor;

            double adjustKv = pipe.Flow / mediumDensity / Math.Pow(addTargetResistance / 100000, 0.5);
            while (KvMax2 > adjustKv)//此状态的选阀结果为支线的配管采用了换径
            {
                SizeIndex2--;
                // Clamps at 0 instead of failing, so this method has no failure result and shows
                // no message.
                if (SizeIndex2 <= 0)
                {
                    SizeIndex2 = 0;
                    break;
                }
                else
                {
                    if (SizeIndex2 >= pipe.SizeIndex)
                    {
                        additionalResistance = 0;
                    }
                    else
                    {
                        additionalResistance = Calculates.CalculateReducerResistanceAsSize(pipe, SizeIndex2, mediumDensity, mediumViscosity);
                    }

                    KvMax2 = Convert.ToDouble(selectedRows[SizeIndex2][ConstParameters.BalanceValveTable_Kvs]) * balanceValve.MaxReductionFactor;

                    adjustKv = pipe.Flow / mediumDensity / Math.Pow((addTargetResistance - additionalResistance * 2) / 100000, 0.5);
                }
            }

            // With matching sizes the valve absorbs addTargetResistance minus twice the reducer
            // resistance.
            if (sizeIndex == SizeIndex2)
            {
                balanceValve.ForeCastSizeIndex = SizeIndex2;
                balanceValve.ForeCastSize = Convert.ToString(selectedRows[SizeIndex2][ConstParameters.BalanceValveTable_Size]);
                balanceValve.ForeCastMinKv = Convert.ToDouble(selectedRows[SizeIndex2][ConstParameters.BalanceValveTable_MinKv]) * balanceValve.MinReductionFactor;
                balanceValve.ForeCastKvs = Convert.ToDouble(selectedRows[SizeIndex2][ConstParameters.BalanceValveTable_Kvs]) * 0.9;
                if (pipe.SizeIndex <= SizeIndex2)
                {
                    balanceValve.ForeCastAdditionalResistance = 0;
                }
                else
                {
                    balanceValve.ForeCastAdditionalResistance = Calculates.CalculateReducerResistanceAsSize(pipe, SizeIndex2, mediumDensity, mediumViscosity);
                }
                pipe.ForeCastAdditionalResistanceByBalanceValve = balanceValve.ForeCastAdditionalResistance;

                balanceValve.ForeCastResistance = addTargetResistance - balanceValve.ForeCastAdditionalResistance * 2;
                pipe.ForeCastBalanceValveResistance = balanceValve.ForeCastResistance;
                balanceValve.ForeCastKv = pipe.Flow / mediumDensity / Math.Pow(balanceValve.ForeCastResistance / 100000, 0.5);
                // Example: addTargetResistance 20000 with no reducer gives a 20000 drop, and with
                // loops of 10000 an authority of 20000 / 30000 ≈ 0.67.
                balanceValve.ForeCastAuthority = balanceValve.ForeCastResistance / (addTargetResistance + balanceControlLoopsResistance);
            }
            else
            {
                // Otherwise the valve stays at the authority-limited size with drop
                // adjustResistance, and the rest of addTargetResistance becomes the pipe's added
                // resistance.
                balanceValve.ForeCastSizeIndex = sizeIndex;
                balanceValve.ForeCastSize = Convert.ToString(selectedRows[sizeIndex][ConstParameters.BalanceValveTable_Size]);
                balanceValve.ForeCastMinKv = Convert.ToDouble(selectedRows[sizeIndex][ConstParameters.BalanceValveTable_MinKv]) * balanceValve.MinReductionFactor;
                balanceValve.ForeCastKvs = Convert.ToDouble(selectedRows[sizeIndex][ConstParameters.BalanceValveTable_Kvs]) * 0.9;
                if (pipe.SizeIndex <= sizeIndex)
                {
                    balanceValve.ForeCastAdditionalResistance = 0;
                }
                else
                {
                    balanceValve.ForeCastAdditionalResistance = Calculates.CalculateReducerResistanceAsSize(pipe, sizeIndex, mediumDensity, mediumViscosity);
                }
                pipe.ForeCastAdditionalResistanceByBalanceValve = balanceValve.ForeCastAdditionalResistance;
                balanceValve.ForeCastKv = maxKv;
                balanceValve.ForeCastResistance = adjustResistance;
                pipe.ForeCastBalanceValveResistance = balanceValve.ForeCastResistance;
                balanceValve.ForeCastAuthority = balanceValve.ForeCastResistance / (addTargetResistance + balanceControlLoopsResistance);
                pipe.HasAddResistance = true;
                // Example: 20000 − 10000 − 2 × 1500 = 7000 for a reducer resistance of 1500.
                pipe.ForeCastAddResistance = addTargetResistance - balanceValve.ForeCastResistance - balanceValve.ForeCastAdditionalResistance * 2;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool TryOneBalanceValveSelectByTargetResistance(Pipe pipe, double mediumDensity, double mediumViscosity, string InitBalanceValveName, double InitBalanceValveMaxReductionFactor, DataTable balanceValveParameterTable)
        {
            bool trySelectBalanceValve = true;

            //③配管口径定义
            GetOnePipeSizeIndexFromSetAndCalculation(pipe);
            // This search starts at the smallest table row and moves up, and the valve it sizes is
            // recorded only in the pipe's AddBalanceValve fields.
            int sizeIndex = 0;

            string selectString = string.Format("阀门类型='{0}'", InitBalanceValveName); //查阅对应的阀门参数总表
            DataRow[] selectedRows = balanceValveParameterTable.Select(selectString);

            // A valve smaller than the pipe brings a reducer, whose resistance, doubled, must fit
            // inside ForeCastAddResistance.
            if (pipe.SizeIndex > sizeIndex)
            {
                pipe.AddBalanceValveAdditionalResistance = Calculates.CalculateReducerResistanceAsSize(pipe, sizeIndex, mediumDensity, mediumViscosity);
            }
            else
            {
                pipe.AddBalanceValveAdditionalResistance = 0;
            }

            // Larger valves shrink the reducer resistance; at sizeIndex equal to pipe.SizeIndex it
            // is 0, so a non-negative ForeCastAddResistance ends the loop there at the latest.
            while (pipe.AddBalanceValveAdditionalResistance * 2 > pipe.ForeCastAddResistance)
            {
                sizeIndex++;
                if (pipe.SizeIndex > sizeIndex)
                {
                    pipe.AddBalanceValveAdditionalResistance = Calculates.CalculateReducerResistanceAsSize(pipe, sizeIndex, mediumDensity, mediumViscosity);
                }
                else
                {
                    pipe.AddBalanceValveAdditionalResistance = 0;
                }
            }//①附加平衡阀造成的管道阻力用附加管件阻力来代替，选定平衡阀阀门口径，不应造成管件阻力>配管二次附加阻力

            // Kv the valve needs to take what remains of ForeCastAddResistance after the doubled
            // reducer resistance. Example: 12000 − 2 × 1000 = 10000 and Flow / mediumDensity = 4
            // give 4 / √0.1 ≈ 12.65.
            double Kv = pipe.Flow / mediumDensity / Math.Pow((pipe.ForeCastAddResistance - pipe.AddBalanceValveAdditionalResistance * 2) / 100000, 0.5);
            double Kv90 = Convert.ToDouble(selectedRows[sizeIndex][ConstParameters.BalanceValveTable_Kvs]) * 0.9;
            double maxKv = Convert.ToDouble(selectedRows[sizeIndex][ConstParameters.BalanceValveTable_Kvs]) * InitBalanceValveMaxReductionFactor;
            // minKv is the table MinKv as read, while maxKv scales Kvs by the
            // InitBalanceValveMaxReductionFactor argument.
            double minKv = Convert.ToDouble(selectedRows[sizeIndex][ConstParameters.BalanceValveTable_MinKv]); //计算流量大于Kv的时候的情况

            // At the smallest size, a Kv below its MinKv is still accepted and recorded as it is.
            if (sizeIndex == 0 && Kv < minKv)
            {
                pipe.HasAddBalanceValve = true;
                pipe.AddBalanceValveKv = Kv;
                pipe.AddBalnceValveResistance = pipe.ForeCastAddResistance - pipe.AddBalanceValveAdditionalResistance * 2;
                pipe.AddBalanceValveSize = Convert.ToString(selectedRows[sizeIndex][ConstParameters.BalanceValveTable_Size]);
                pipe.AddBalanceValveStyle = InitBalanceValveName;
            }
            else if (Kv < Kv90)
            {
                // A Kv below 90 percent of Kvs fits the current size, which is kept.
                if (pipe.SizeIndex > sizeIndex)
                {
                    pipe.AddBalanceValveAdditionalResistance = Calculates.CalculateReducerResistanceAsSize(pipe, sizeIndex, mediumDensity, mediumViscosity);
                }
                else
                {
                    pipe.AddBalanceValveAdditionalResistance = 0;
                }
                pipe.HasAddBalanceValve = true;
                pipe.AddBalanceValveKv = Kv;
                pipe.AddBalnceValveResistance = pipe.ForeCastAddResistance - pipe.AddBalanceValveAdditionalResistance * 2;
                pipe.AddBalanceValveSize = Convert.ToString(selectedRows[sizeIndex][ConstParameters.BalanceValveTable_Size]);
                pipe.AddBalanceValveStyle = InitBalanceValveName;
            }
            else
            {
                // For a Kv at or above 90 percent of Kvs, the size moves up, recomputing the
                // reducer resistance and the required Kv each step, until Kv no longer exceeds the
                // reduced Kvs.
                while (Kv > maxKv)//②非首选口径阀门时，更换到足够大的口径
                {
                    sizeIndex++;
                    // Running past the last row of this valve type returns false without a
                    // message; AddBalanceValveAdditionalResistance keeps the last trial's value,
                    // while the other AddBalanceValve fields keep their earlier values.
                    if (sizeIndex >= selectedRows.Length)
                    {
                        pipe.PipeLines.RedLine.ClickMode = ClickMode.Press;
                        pipe.PipeLines.BlueLine.ClickMode = ClickMode.Press;
                        trySelectBalanceValve = false;
                        return trySelectBalanceValve;
                    }
                    if (pipe.SizeIndex > sizeIndex)
                    {
                        pipe.AddBalanceValveAdditionalResistance = Calculates.CalculateReducerResistanceAsSize(pipe, sizeIndex, mediumDensity, mediumViscosity);
                    }
                    else
                    {
                        pipe.AddBalanceValveAdditionalResistance = 0;
                    }
                    Kv = pipe.Flow / mediumDensity / Math.Pow((pipe.ForeCastAddResistance - pipe.AddBalanceValveAdditionalResistance * 2) / 100000, 0.5);
                    maxKv = Convert.ToDouble(selectedRows[sizeIndex][ConstParameters.BalanceValveTable_Kvs]) * InitBalanceValveMaxReductionFactor;
                }
                // All three success paths record the same five fields; AddBalnceValveResistance is
                // the drop the added valve itself must take.
                pipe.HasAddBalanceValve = true;
                pipe.AddBalanceValveKv = Kv;
                pipe.AddBalnceValveResistance = pipe.ForeCastAddResistance - pipe.AddBalanceValveAdditionalResistance * 2;
                pipe.AddBalanceValveSize = Convert.ToString(selectedRows[sizeIndex][ConstParameters.BalanceValveTable_Size]);
                pipe.AddBalanceValveStyle = InitBalanceValveName;
            }

            return trySelectBalanceValve;
        }

    }
}
