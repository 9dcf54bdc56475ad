/*
 * Sizes the pipes of a heating network drawn on the selected tab's canvas and computes their
 * hydraulic resistance. Each house's heating load is summed onto every supply and return pipe
 * between it and the network's start and end nodes. That load becomes a flow through the
 * supply-return temperature difference and is copied onto the valves. Each pipe then either keeps
 * its user-set size or has sizes tried from index 3 upward, running velocity, Reynolds number,
 * friction factor and specific loss, then fitting counts and equivalent lengths from the node
 * layout. Results go to ForeCast* fields first and are copied to the committed fields only by the
 * Formalized methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using System.Data.SqlClient;
using App.Canvases;
using ZALVALIX.BuildModeOperate;
using ZALVALIX.ClassLibrary;

namespace ZALVALIX.CalculateOperate
{
    /// <summary>
    /// 這個類中包含了所有的計算方法
    /// </summary>
    public static class Calculates
    {
        #region 計算管道阻力的公共方法
        /// <summary>
        /// 計算管道阻力
        /// </summary>
        /// <param name="tabControl">標籤控制欄</param>
        /// <param name="supplyWaterTemperature">供水溫度</param>
        /// <param name="returnWaterTemperature">回水溫度</param>
        /// <param name="largeEconomicResistance">大經濟比摩阻</param>
        /// <param name="maxSpecificFrictionalHeadLoss">最大比摩阻</param>
        /// <param name="endCalPipeSizeNumber">最後計算的管道口徑數字</param>
        /// <param name="mediumDensity">介質密度</param>
        /// <param name="mediumViscosity">介質黏度</param>
        /// <param name="pipeSizeTable">管道口徑資料表</param>
        /// <param name="equalLenghtTable">當量長度資料表</param>
        /// <returns>是否能正確的計算阻力值, true: 正確 false: 失敗</returns>
        public static bool CalculatePipeResistance(TabControl tabControl, double supplyWaterTemperature, double returnWaterTemperature,
                                                  double largeEconomicResistance, double maxSpecificFrictionalHeadLoss, int endCalPipeSizeNumber,
                                                  double mediumDensity, double mediumViscosity, DataTable pipeSizeTable, DataTable equalLenghtTable)
        {
            // Heat loads, pipe flows and valve flows are written directly during this call, so
            // they change even when it returns false. Only the fields copied by the commit step
            // wait for success.
            bool result = DoCalculatePipeResistance(tabControl, supplyWaterTemperature, returnWaterTemperature, largeEconomicResistance,
                       maxSpecificFrictionalHeadLoss, endCalPipeSizeNumber, mediumDensity, mediumViscosity, pipeSizeTable, equalLenghtTable);
            // This runs only when the calculation succeeded. After an early false return,
            // every pipe keeps its previously committed fields.
            if (result)
            {
                // Copies every pipe's ForeCast* values into its committed fields, for all pipes on
                // the selected canvas, not only the ones touched this run.
                SetAllPipeForeCastParameterFormalized(tabControl);
            }

            return result;
        }
        #endregion
        #region 熱負荷及流量
        /// <summary>
        /// 將所有管道的熱負荷歸零
        /// </summary>
        /// <param name="tabControl">標籤控制欄</param>
        private static void ResetPipeHeatLoad(TabControl tabControl)
        {
            // The exact type test below skips subclasses of Pipe. Zeroing is needed because
            // AddHouseHeatingLoadToPipes adds to HeatLoad, so without it every run would stack
            // loads on top of the previous run's totals.
            Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            foreach (object obj in canvas.Children)
            {
                if (obj.GetType() == typeof(Pipe))
                {
                    Pipe pipe = obj as Pipe;
                    pipe.HeatLoad = 0;
                }
            }
        }
        /// <summary>
        /// 將所有管道的預測值歸零
        /// </summary>
        /// <param name="tabControl">標籤控制欄</param>
        private static void ResetPipeForeCastParameter(TabControl tabControl)
        {
            // Clears every forecast result and the valve-related flags, so a pipe that gets no new
            // value this run does not carry numbers over from an earlier calculation.
            Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            foreach (object obj in canvas.Children)
            {
                if (obj.GetType() == typeof(Pipe))
                {
                    Pipe pipe = obj as Pipe;
                    pipe.ForeCastAddResistance = 0;
                    pipe.ForeCastBalanceValveResistance = 0;
                    pipe.ForeCastAdditionalResistanceByAddBalanceValve = 0;
                    pipe.ForeCastAdditionalResistanceByBalanceValve = 0;
                    pipe.ForeCastBellowsCompEqualLenght = 0;
                    pipe.ForeCastButterflyValveEqualLenght = 0;
                    // Size text is cleared to an empty string, not null, so later string reads of
                    // these fields get a value.
                    pipe.ForeCastCalculationSize = "";
                    pipe.ForeCastCalculationSizeIndex = 0;
                    pipe.ForeCastCombinationSideEqualLenght = 0;
                    pipe.ForeCastCombinationStraightEqualLenght = 0;
                    pipe.ForeCastCombinationTeeEqualLenght = 0;
                    pipe.ForeCastDivisionSideEqualLenght = 0;
                    pipe.ForeCastDivisionStraightEqualLenght = 0;
                    pipe.ForeCastDivisionTeeEqualLenght = 0;
                    pipe.ForeCastElbowEqualLenght = 0;
                    pipe.ForeCastGateValveEqualLenght = 0;
                    pipe.ForeCastInternalDiameter = 0;
                    pipe.ForeCastLamda = 0;
                    pipe.ForeCastOnWayResistance = 0;
                    pipe.ForeCastReducerEqualLenght = 0;
                    pipe.ForeCastRelativeRoughtness = 0;
                    pipe.ForeCastReynoldsNumber = 0;
                    pipe.ForeCastSize = "";
                    pipe.ForeCastSleeveCompEqualLenght = 0;
                    pipe.ForeCastSpecificFrictionalHeadLoss = 0;
                    pipe.ForeCastStopValveEqualLenght = 0;
                    pipe.ForeCastTotalEqualLenght = 0;
                    pipe.ForeCastTotalFittingResistance = 0;
                    pipe.ForeCastTotalResistance = 0;
                    pipe.ForeCastVelocity = 0;
                    pipe.ForeCastVelocityPressure = 0;
                    pipe.ForeCastY_StrainerEqualLenght = 0;
                    // These flags and the differential-pressure values are reset here too, so each
                    // run starts with no added balance valve, added resistance or orifice on any
                    // pipe.
                    pipe.HasAddBalanceValve = false;
                    pipe.HasAddResistance = false;
                    pipe.HasRestrictionOrifice = false;
                    pipe.AdditionalResistanceByDiffPressureValve = 0;
                    pipe.DiffPressureValveResistance = 0;
                }
            }
        }
        /// <summary>
        /// 將所有熱用戶的計算次數設為一
        /// </summary>
        /// <param name="tabControl">標籤控制欄</param>
        public static void LetHouseCalculationNumberIsOne(TabControl tabControl)
        {
            // Sets the pending marker that PipeHeatingLoadAssignment checks and clears, so each
            // house is counted once per run.
            Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            foreach (object obj in canvas.Children)
            {
                if (obj.GetType() == typeof(House))
                {
                    House house = obj as House;
                    house.CalculationNumber = 1;
                }
            }
        }
        /// <summary>
        /// 將熱用戶的熱負荷加到其供水及回水路徑上的管道
        /// </summary>
        /// <param name="tabControl">標籤控制欄</param>
        /// <param name="house">熱用戶</param>
        private static void AddHouseHeatingLoadToPipes(TabControl tabControl, House house)
        {
            // If either the start or the end node cannot be found, the method returns without
            // adding any load.
            Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            Node startNode = CalculateFacade.PipeNetworkQueries.FindStartNode(tabControl);
            Node endNode = CalculateFacade.PipeNetworkQueries.FindEndNode(tabControl);
            if (startNode != null && endNode != null)
            {
                // Walks upstream. The pipe whose back node is the current node is the one feeding
                // it, and its fore node is the next node to visit. The walk stops when it reaches
                // the start node's number.
                string supplyNodeNumber = house.ForeNodeNumber;
                while (supplyNodeNumber != startNode.NodeNumber)
                {
                    // Each node on the route must have exactly one pipe ending at it for this walk
                    // to follow a single path to the start node.
                    Pipe supplyPipe = PipeOperate.GetPipeByHisBackNodeNumber(canvas, supplyNodeNumber);
                    // Loads add up along shared pipes. With houses of 5000 and 3000 on the same
                    // trunk, that trunk ends with 8000 while each branch keeps its own house's
                    // value.
                    supplyPipe.HeatLoad = supplyPipe.HeatLoad + house.HeatingLoad;
                    supplyNodeNumber = supplyPipe.ForeNodeNumber;
                }
                // Walks downstream on the return side in the same way. It follows the pipe that
                // starts at the current node to that pipe's back node until the end node is
                // reached.
                string returnNodeNumber = house.BackNodeNumber;
                while (returnNodeNumber != endNode.NodeNumber)
                {
                    Pipe returnPipe = PipeOperate.GetPipeByHisForeNodeNumber(canvas, returnNodeNumber);
                    returnPipe.HeatLoad = returnPipe.HeatLoad + house.HeatingLoad;
                    returnNodeNumber = returnPipe.BackNodeNumber;
                }
            }
        }
        /// <summary>
        /// 分配各管道的熱負荷
        /// </summary>
        /// <param name="tabControl">標籤控制欄</param>
        public static void PipeHeatingLoadAssignment(TabControl tabControl)
        {
            // The three resets must come before the summing loop. Houses need their marker set,
            // and pipe loads and forecasts must be zero before loads are added.
            LetHouseCalculationNumberIsOne(tabControl);
            ResetPipeHeatLoad(tabControl);
            ResetPipeForeCastParameter(tabControl);
            Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            foreach (object obj in canvas.Children)
            {
                if (obj.GetType() == typeof(House))
                {
                    House house = obj as House;
                    // Only houses still marked 1 are summed, and the marker is set to 0 right
                    // after, so a house met twice in one pass adds its load once.
                    if (house.CalculationNumber == 1)
                    {
                        AddHouseHeatingLoadToPipes(tabControl, house);
                        house.CalculationNumber = 0;
                    }
                }
            }
        }
        /// <summary>
        /// 計算管道的流量
        /// </summary>
        /// <param name="tabControl">標籤控制欄</param>
        /// <param name="supplyWaterTemperature">供水溫度</param>
        /// <param name="returnWaterTemperature">回水溫度</param>
        public static void CalcultePipeFlow(TabControl tabControl, double supplyWaterTemperature, double returnWaterTemperature)
        {
            // With no canvas on the selected tab, no flow is set.
            Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            if (canvas != null)
            {
                foreach (object obj in canvas.Children)
                {
                    if (obj.GetType() == typeof(Pipe))
                    {
                        Pipe pipe = obj as Pipe;
                        // Converts heat load into mass flow through 4186.8, the specific heat of
                        // water in J/(kg·K). A load of 10000 in watts with supply 70 and return 50
                        // gives 10000·3600/(4186.8·20) ≈ 429.9 kg/h. Equal temperatures make the
                        // divisor zero, and double division then gives infinity, or NaN for a zero
                        // load.
                        pipe.Flow = pipe.HeatLoad * 3600 / (4186.8 * (supplyWaterTemperature - returnWaterTemperature));
                    }
                }
            }
        }
        /// <summary>
        /// 設定各閥門的流量
        /// </summary>
        /// <param name="tabControl">標籤控制欄</param>
        private static void SetValveFormalisedFlow(TabControl tabControl)
        {
            // Must run after CalcultePipeFlow, because each valve simply takes the flow of the
            // pipe that contains it.
            SetDiffPressureValveFlow(tabControl);
            SetFlowControlValveFlow(tabControl);
            SetBalanceValveFlow(tabControl);
        }
        /// <summary>
        /// 以所在管道的流量設定壓差閥的流量
        /// </summary>
        /// <param name="tabControl">標籤控制欄</param>
        private static void SetDiffPressureValveFlow(TabControl tabControl)
        {
            Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            foreach (object obj in canvas.Children)
            {
                if (obj.GetType() == typeof(DiffPressureValve))
                {
                    DiffPressureValve valve = obj as DiffPressureValve;
                    // The valve's own flow is taken from the pipe found as its container. No other
                    // calculation is done for the valve.
                    Pipe fatherPipe = PipeOperate.FindFatherPipeOfDiffPressureValve(canvas, valve);
                    valve.Flow = fatherPipe.Flow;
                }
            }
        }
        /// <summary>
        /// 以所在管道的流量設定流量控制閥的流量
        /// </summary>
        /// <param name="tabControl">標籤控制欄</param>
        private static void SetFlowControlValveFlow(TabControl tabControl)
        {
            Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            foreach (object obj in canvas.Children)
            {
                if (obj.GetType() == typeof(FlowControlValve))
                {
                    FlowControlValve valve = obj as FlowControlValve;
                    Pipe fatherPipe = PipeOperate.FindFatherPipeOfFlowControlValve(canvas, valve);
                    valve.Flow = fatherPipe.Flow;
                }
            }
        }
        /// <summary>
        /// 以所在管道的流量設定平衡閥的流量
        /// </summary>
        /// <param name="tabControl">標籤控制欄</param>
        private static void SetBalanceValveFlow(TabControl tabControl)
        {
            Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            foreach (object obj in canvas.Children)
            {
                if (obj.GetType() == typeof(BalanceValve))
                {
                    BalanceValve valve = obj as BalanceValve;
                    Pipe fatherPipe = PipeOperate.FindFatherPipeOfBalanceValve(canvas, valve);
                    valve.Flow = fatherPipe.Flow;
                }
            }
        }
        #endregion
        #region 水力計算公式
        /// <summary>
        /// 計算摩擦係數
        /// </summary>
        /// <param name="roughtness">絕對粗糙度</param>
        /// <param name="relativeRoughtness">相對粗糙度</param>
        /// <param name="reynoldsNumber">雷諾數</param>
        /// <returns>摩擦係數</returns>
        private static double CalculateLamda(double roughtness, double relativeRoughtness, double reynoldsNumber)
        {
            double lamda;
            // The branches are checked in order. An absolute roughness of exactly 1e-05 takes the
            // first branch before the zero and laminar checks, whatever the Reynolds number.
            if (roughtness == 1e-05)
            {
                double limitReynoldsNumber = 500 / relativeRoughtness;
                // The exponent blends two regimes, with the ratio of ln(Re) to ln(500/relative
                // roughness) deciding the weight. 0.434294481 is 1/ln 10, so each product with
                // Math.Log below is a base-10 logarithm.
                double exponent = 1 + Math.Log(reynoldsNumber) / Math.Log(limitReynoldsNumber);
                double factor = exponent / 2 + 1.312 * (2 - exponent) * 0.434294481 * Math.Log(3.7 / relativeRoughtness) /
                                (0.434294481 * Math.Log(reynoldsNumber) - 1);
                // Worked example: relative roughness 0.0002 and Re 100000 give a limit Re of
                // 2.5e6, an exponent of about 1.7815, a factor of about 1.1966 and λ ≈
                // (0.5·1.1966/4.2672)² ≈ 0.0197.
                lamda = Math.Pow(0.5 * factor / 0.434294481 / Math.Log(3.7 / relativeRoughtness), 2);
            }
            else if (relativeRoughtness < 1e-06 || reynoldsNumber <= 1e-06)
            {
                // A near-zero relative roughness or Reynolds number gives λ = 0, so a pipe with no
                // flow ends up with zero specific loss.
                lamda = 0;
            }
            else if (reynoldsNumber < 2300)
            {
                // Laminar flow below Re 2300 uses λ = 64/Re. For example, Re 1600 gives 0.04.
                lamda = 64 / reynoldsNumber;
            }
            else
            {
                // All remaining cases are turbulent and are solved iteratively by ColebrookLamda.
                lamda = ColebrookLamda(roughtness, relativeRoughtness, reynoldsNumber);
            }
            return lamda;
        }
        /// <summary>
        /// 以迭代法求解紊流的摩擦係數
        /// </summary>
        /// <param name="roughtness">絕對粗糙度</param>
        /// <param name="relativeRoughtness">相對粗糙度</param>
        /// <param name="reynoldsNumber">雷諾數</param>
        /// <returns>摩擦係數</returns>
        private static double ColebrookLamda(double roughtness, double relativeRoughtness, double reynoldsNumber)
        {
            double lamda;
            // The iteration stops when two successive values of 1/√λ differ by less than 1e-08, or
            // after 100 passes.
            double tolerance = 1e-08;
            int iteration = 0;
            int maxIteration = 100;
            double previousValue = 0;
            // This closed-form estimate is used only if the iteration does not settle. For
            // example, relative roughness 0.004 and Re 100000 give 0.11·(0.00468)^0.25 ≈ 0.0288.
            double approximateLamda = 0.11 * Math.Pow(relativeRoughtness + 68 / reynoldsNumber, 0.25);
            double currentValue;
            do
            {
                // Iterates on x = 1/√λ in the Colebrook form, where -0.86858896·ln equals
                // -2·log10. The first pass starts from x = 0, so it yields the rough-pipe value.
                // Relative roughness 0.004 gives x ≈ 5.93, that is λ ≈ 0.0284.
                currentValue = -0.86858896 * Math.Log(relativeRoughtness / 3.7 + 2.51 * previousValue / reynoldsNumber);
                iteration++;
                // The counter is increased before this test, so a break on the hundredth pass
                // still leaves the counter at 100 and selects the fallback below.
                if (Math.Abs(currentValue - previousValue) < tolerance)
                {
                    break;
                }
                previousValue = currentValue;
            } while (iteration < maxIteration);
            if (iteration >= maxIteration)
            {
                lamda = approximateLamda;
            }
            else
            {
                // Converts the converged x = 1/√λ back into λ = x⁻².
                lamda = Math.Pow(currentValue, -2);
            }
            return lamda;
        }
        /// <summary>
        /// 計算流速
        /// </summary>
        /// <param name="flow">流量</param>
        /// <param name="internalDiameter">內徑</param>
        /// <param name="mediumDensity">介質密度</param>
        /// <returns>流速</returns>
        private static double Velocity(double flow, double internalDiameter, double mediumDensity)
        {
            // The /1000 turns the diameter from millimetres to metres, and /3600 turns per-hour
            // flow into per-second flow. Flow 429.9 with density 1000 and diameter 50 gives
            // 0.4299/(π·0.025²)/3600 ≈ 0.0608.
            double velocity = flow / mediumDensity / Math.PI / Math.Pow(internalDiameter / 1000 / 2, 2) / 3600;
            return velocity;
        }
        /// <summary>
        /// 計算雷諾數
        /// </summary>
        /// <param name="velocity">流速</param>
        /// <param name="internalDiameter">內徑</param>
        /// <param name="mediumViscosity">介質黏度</param>
        /// <returns>雷諾數</returns>
        private static double ReynoldsNumber(double velocity, double internalDiameter, double mediumViscosity)
        {
            // The diameter goes from millimetres to metres, and the viscosity is multiplied by
            // 1e-06 to turn mm²/s into m²/s. Velocity 1, diameter 50 and viscosity 0.3 give
            // 0.05/3e-07 ≈ 166667.
            double reynoldsNumber = velocity * internalDiameter / 1000 / (mediumViscosity * 1e-06);
            return reynoldsNumber;
        }
        /// <summary>
        /// 計算相對粗糙度
        /// </summary>
        /// <param name="roughtness">絕對粗糙度</param>
        /// <param name="internalDiameter">內徑</param>
        /// <returns>相對粗糙度</returns>
        private static double RelativeRoughtness(double roughtness, double internalDiameter)
        {
            // Absolute roughness is divided by the diameter in metres. For example, 0.0002 over a
            // 50 mm bore gives 0.004.
            double relativeRoughtness = roughtness / (internalDiameter / 1000);
            return relativeRoughtness;
        }
        /// <summary>
        /// 計算摩擦係數
        /// </summary>
        /// <param name="roughtness">絕對粗糙度</param>
        /// <param name="relativeRoughtness">相對粗糙度</param>
        /// <param name="reynoldsNumber">雷諾數</param>
        /// <returns>摩擦係數</returns>
        private static double Lamda(double roughtness, double relativeRoughtness, double reynoldsNumber)
        {
            // Thin wrapper, so every size-trial method below reaches the friction factor through
            // one entry point.
            double lamda = CalculateLamda(roughtness, relativeRoughtness, reynoldsNumber);
            return lamda;
        }
        /// <summary>
        /// 計算動壓
        /// </summary>
        /// <param name="velocity">流速</param>
        /// <param name="mediumDensity">介質密度</param>
        /// <returns>動壓</returns>
        private static double VelocityPressure(double velocity, double mediumDensity)
        {
            // Dynamic pressure ρv²/2. For example, density 983 and velocity 1.2 give 983·1.44/2 ≈
            // 707.8.
            double velocityPressure = mediumDensity * Math.Pow(velocity, 2) / 2;
            return velocityPressure;
        }
        /// <summary>
        /// 計算比摩阻
        /// </summary>
        /// <param name="internalDiameter">內徑</param>
        /// <param name="lamda">摩擦係數</param>
        /// <param name="velocityPressure">動壓</param>
        /// <returns>比摩阻</returns>
        private static double SpecificFrictionalHeadLoss(double internalDiameter, double lamda, double velocityPressure)
        {
            // Darcy–Weisbach loss per metre of pipe: λ/D times the velocity pressure, with D in
            // metres. λ 0.03, diameter 50 and velocity pressure 500 give 0.03/0.05·500 = 300.
            double specificFrictionalHeadLoss = lamda / (internalDiameter / 1000) * velocityPressure;
            return specificFrictionalHeadLoss;
        }
        #endregion
        #region 計算管道阻力的方法集
        /// <summary>
        /// 計算管道阻力
        /// </summary>
        /// <param name="tabControl">標籤控制欄</param>
        /// <param name="supplyWaterTemperature">供水溫度</param>
        /// <param name="returnWaterTemperature">回水溫度</param>
        /// <param name="largeEconomicResistance">大經濟比摩阻</param>
        /// <param name="maxSpecificFrictionalHeadLoss">最大比摩阻</param>
        /// <param name="endCalPipeSizeNumber">最後計算的管道口徑數字</param>
        /// <param name="mediumDensity">介質密度</param>
        /// <param name="mediumViscosity">介質黏度</param>
        /// <param name="pipeSizeTable">管道口徑資料表</param>
        /// <param name="equalLenghtTable">當量長度資料表</param>
        /// <returns>是否能正確的計算阻力值, true: 正確 false: 失敗</returns>
        private static bool DoCalculatePipeResistance(TabControl tabControl, double supplyWaterTemperature, double returnWaterTemperature,
                                                      double largeEconomicResistance, double maxSpecificFrictionalHeadLoss, int endCalPipeSizeNumber,
                                                      double mediumDensity, double mediumViscosity, DataTable pipeSizeTable, DataTable equalLenghtTable)
        {
            bool result = true;

            #region 計算獨立管段的熱量需求及流量
            // These steps must run in this order: loads first, then flow from load, then valve
            // flow from pipe flow. The per-pipe sizing below reads pipe.Flow.
            PipeHeatingLoadAssignment(tabControl);
            CalcultePipeFlow(tabControl, supplyWaterTemperature, returnWaterTemperature);
            SetValveFormalisedFlow(tabControl);
            #endregion
            #region 計算各管段阻力值
            Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            if (canvas != null)
            {
                foreach (object obj in canvas.Children)
                {
                    // Only objects whose exact type is Pipe are sized. Houses, nodes and valves on
                    // the same canvas are skipped.
                    if (obj.GetType() == typeof(ZALVALIX.ClassLibrary.Pipe))
                    {
                        Pipe pipe = obj as Pipe;
                        if (pipe.IsSetPipeSize == true)
                        {
                            // For a pipe with a set size, the called method ignores the index
                            // passed in and uses SetPipeSizeIndex, writing the forecast values
                            // without any climb.
                            CalculatePipeForeCastParameterByPipeSizeIndex(pipe, pipe.SetPipeSizeIndex, mediumDensity, mediumViscosity,
                                                                         maxSpecificFrictionalHeadLoss, pipeSizeTable, equalLenghtTable);
                            // A set size above the maximum specific loss prompts the user, unless
                            // the user already accepted this pipe. The prompt shows the pipe
                            // number and both loss values.
                            if (pipe.ForeCastSpecificFrictionalHeadLoss > maxSpecificFrictionalHeadLoss && !pipe.AcceptSetPipeSize)
                            {
                                string message = pipe.PipeNumber + " 算出比摩阻為: " + pipe.ForeCastSpecificFrictionalHeadLoss.ToString() +
                                                 " 這根超出最大比摩阻你設定: " + maxSpecificFrictionalHeadLoss.ToString() + " 是否強制設定管徑";
                                MessageBoxResult mbr = MessageBox.Show(message, "提示", MessageBoxButton.YesNo, MessageBoxImage.Exclamation);
                                if (mbr == MessageBoxResult.Yes)
                                {
                                    // The acceptance is stored on the pipe, so later runs do not
                                    // ask again for it.
                                    pipe.AcceptSetPipeSize = true;
                                }
                                else
                                {
                                    // Switching both drawn lines to ClickMode.Press, showing the
                                    // message and returning false stops the run at this pipe.
                                    // Pipes later in the child list get no forecast this run and
                                    // keep the zeros from the reset.
                                    pipe.PipeLines.BlueLine.ClickMode = ClickMode.Press;
                                    pipe.PipeLines.RedLine.ClickMode = ClickMode.Press;
                                    MessageBox.Show("請修改管道的管徑大小");
                                    result = false;
                                    return result;
                                }
                            }
                        }
                        else
                        {
                            // Sizes are tried upward from index 3 through endCalPipeSizeNumber
                            // inclusive. If that limit is below 3, no size is tried and the pipe
                            // keeps the zeroed forecast.
                            int beginPipeSizeIndex = 3;
                            for (int iPipeSizeIndex = beginPipeSizeIndex; iPipeSizeIndex <= endCalPipeSizeNumber; iPipeSizeIndex++)
                            {
                                CalculatePipeForeCastParameterByPipeSizeIndex(pipe, iPipeSizeIndex, mediumDensity, mediumViscosity, maxSpecificFrictionalHeadLoss, pipeSizeTable, equalLenghtTable);
                                // Takes the first size whose loss is under the economic limit. If
                                // none is, the last call's results stand. Each call can climb past
                                // its own index when the loss is above the maximum, but the next
                                // outer step still starts from iPipeSizeIndex + 1.
                                if (pipe.ForeCastSpecificFrictionalHeadLoss < largeEconomicResistance)
                                {
                                    break;
                                }
                            }
                        }
                        // Recomputes the along-pipe loss and the fitting totals from whatever size
                        // the branch above left in the forecast fields.
                        pipe.ForeCastOnWayResistance = pipe.Length * pipe.ForeCastSpecificFrictionalHeadLoss;
                        CalculatePipeForeCastParameterIncludeEqualLenght(pipe, equalLenghtTable);
                        // Clears the marker that the size-stepping methods use, so every pipe
                        // starts a fresh run as not being at its smallest size.
                        pipe.IsMinSize = false;
                    }
                }
            }
            #endregion

            return result;
        }
        #endregion
        #region 管件數量過程集
        /// <summary>
        /// 判定管道是否為彎頭
        /// </summary>
        /// <param name="pipe">判定的管道</param>
        public static void NodeAsElbowToPipe(ZALVALIX.ClassLibrary.Pipe pipe)
        {
            // The elbow count from the node is reset before the test, so a pipe whose fore node
            // stops qualifying loses its earlier count.
            pipe.NodeToElbowNumber = 0;
            Canvas parentCanvas = pipe.Parent as Canvas;
            Node foreNode = NodeOperate.FindNode(parentCanvas, pipe.ForeNodeNumber);
            // A fore node with exactly one entering and one exiting connection, by both the plain
            // counts and the pipe counts, is treated as one elbow at the start of this pipe.
            if (foreNode.EnterNumber == 1 && foreNode.ExitNumber == 1 && foreNode.ExitPipeNumber == 1 && foreNode.EnterPipeNumber == 1)
            {
                pipe.NodeToElbowNumber = 1;
            }
        }
        /// <summary>
        /// 重設管道的三通數量
        /// </summary>
        /// <param name="pipe">判定管道</param>
        private static void CalculatePipeTeeNumber(Pipe pipe)
        {
            pipe.DivisionSideNumber = 0;
            pipe.DivisionStraightNumber = 0;
            pipe.CombinationStraightNumber = 0;
            pipe.CombinationSideNumber = 0;
            pipe.CombinationTeeNumber = 0;
            pipe.DivisionTeeNumber = 0;
        }
        /// <summary>
        /// 計算分流或匯流的數量
        /// </summary>
        /// <param name="pipe">檢測的管道</param>
        public static void CalculateTeeValuesNumber(Pipe pipe)
        {
            // Clears all six tee counters first, so a changed layout does not leave stale counts.
            // At most one division and one combination counter are set afterwards.
            CalculatePipeTeeNumber(pipe);
            Canvas parentCanvas = pipe.Parent as Canvas;
            Node foreNode = new Node();
            foreNode = NodeOperate.FindNode(parentCanvas, pipe.ForeNodeNumber);
            // A fore node fed by one pipe and leaving by two is a split. This pipe is one of the
            // two outgoing branches.
            if (foreNode.ExitPipeNumber == 2 && foreNode.EnterPipeNumber == 1)
            {
                Pipe himBrotherPipe = new Pipe();
                // The pipe ending at the split node is the incoming main, and both outgoing angles
                // are measured against it.
                himBrotherPipe = PipeOperate.GetPipeByHisBackNodeNumber(parentCanvas, foreNode.NodeNumber);
                Pipe himDiviPipe = new Pipe();
                himDiviPipe = PipeOperate.GetDivisionTeeBrotherPipe(pipe);
                // Classification order matters. An opposed tee is tested first, then the straight
                // run, and anything else counts as a side branch.
                if (IsDivisionTee(himBrotherPipe, pipe, himDiviPipe) == true)
                {
                    pipe.DivisionTeeNumber = 1;
                }
                else if (IsDivisionStraightAsStraight(himBrotherPipe, pipe, himDiviPipe) == true)
                {
                    pipe.DivisionStraightNumber = 1;
                }
                else
                {
                    pipe.DivisionSideNumber = 1;
                }
            }
            Node backNode = new Node();
            backNode = NodeOperate.FindNode(parentCanvas, pipe.BackNodeNumber);
            // A back node with two pipes entering and one leaving is a merge. This pipe is one of
            // the two incoming branches.
            if (backNode.ExitPipeNumber == 1 && backNode.EnterPipeNumber == 2)
            {
                Pipe himEnterPipe = new Pipe();
                // The pipe that starts at the merge node is the outgoing main. Both incoming
                // branches are compared with its angle.
                himEnterPipe = PipeOperate.GetPipeByHisForeNodeNumber(parentCanvas, backNode.NodeNumber);
                Pipe himTeePipe = new Pipe();
                himTeePipe = PipeOperate.GetCombinationTeeBrotherPipe(pipe);
                if (IsDivisionTee(himEnterPipe, pipe, himTeePipe) == true)
                {
                    pipe.CombinationTeeNumber = 1;
                    // The returns only skip the side-branch assignment below, because the
                    // combination check is the last step.
                    return;
                }
                else if (IsDivisionStraightAsStraight(himEnterPipe, pipe, himTeePipe) == true)
                {
                    pipe.CombinationStraightNumber = 1;
                    return;
                }
                pipe.CombinationSideNumber = 1;
            }
        }
        /// <summary>
        /// 判定管道是否為對頭三通
        /// 兩條管道與主管的夾角是否都不小於60度
        /// </summary>
        /// <param name="brotherPipe">測試的管道1</param>
        /// <param name="pipe">測試的管道2</param>
        /// <param name="tagPipe">測試的管道3</param>
        /// <returns>比較後的結果 false 不是對頭三通，true 是對頭三通</returns>
        private static bool IsDivisionTee(Pipe brotherPipe, Pipe pipe, Pipe tagPipe)
        {
            bool result=false;
            // Angles are compared as plain absolute differences without wrapping, so 350 and 10
            // count as 340 apart. Main 0 with branches 90 and 270 gives differences 90 and 270,
            // both at least 60, so the result is an opposed tee.
            if (Math.Abs(brotherPipe.Angle - pipe.Angle) >= 60 && Math.Abs(brotherPipe.Angle - tagPipe.Angle) >= 60)
            {
                result = true;
            }
            else
            {
                result = false;
            }
            return result;
        }


        /// <summary>
        /// 判定管道是否為直流
        /// </summary>
        /// <param name="brotherPipe">目標管道</param>
        /// <param name="pipe">測試管道1</param>
        /// <param name="tagPipe">測試管道2</param>
        /// <returns>測試結果 false 不是直流，true 是直流</returns>
        private static bool IsDivisionStraightAsStraight(Pipe brotherPipe, Pipe pipe, Pipe tagPipe)
        {
            bool result = false;
            // This pipe counts as the straight run when it deviates from the main less than its
            // sibling does and by under 60. Main 0, this pipe 10 and sibling 90 give 10 < 90 and
            // 10 < 60, so the result is true.
            if (Math.Abs(brotherPipe.Angle - pipe.Angle) < Math.Abs(brotherPipe.Angle - tagPipe.Angle) && Math.Abs(brotherPipe.Angle - pipe.Angle) < 60)
            {
                result = true;
            }
            else if (Math.Abs(brotherPipe.Angle - pipe.Angle) == Math.Abs(brotherPipe.Angle - tagPipe.Angle) && Math.Abs(brotherPipe.Angle - pipe.Angle) < 60)
            {
                if (pipe.IntBackNodeNumber < tagPipe.IntBackNodeNumber)
                {
                    result = true;
                }
                else
                {
                    result = false;
                }
            }
            else
            {
                result = false;
            }
            return result;
        }


        /// <summary>
        /// 重設管道的異徑數量
        /// </summary>
        /// <param name="pipe">被判定的管道</param>
        private static void ResetPipeReducerNumber(Pipe pipe)
        {
            pipe.ReducerNumber = 0;
        }

        /// <summary>
        /// 判定管道是否有異徑
        /// </summary>
        /// <param name="pipe">檢測管道</param>
        public static void CalculatePipeReducerNumber(Pipe pipe)
        {
            // Clears the reducer count first. The count only ever becomes 1, even when both ends
            // qualify.
            ResetPipeReducerNumber(pipe);
            Canvas parentCanvas = pipe.Parent as Canvas;
            if (parentCanvas != null)
            {
                Node foreNode = new Node();
                foreNode = NodeOperate.FindNode(parentCanvas, pipe.ForeNodeNumber);
                // Unlike the tee test, this uses EnterNumber and ExitNumber rather than the pipe
                // counts to detect a split at the fore node.
                if (foreNode.EnterNumber == 1 && foreNode.ExitNumber == 2)
                {
                    Pipe himBrotherPipe = new Pipe();
                    himBrotherPipe = PipeOperate.GetPipeByHisBackNodeNumber(parentCanvas, foreNode.NodeNumber);
                    Pipe himDiviPipe = new Pipe();
                    himDiviPipe = PipeOperate.GetDivisionTeeBrotherPipe(pipe);
                    // A reducer is counted when this pipe is the opposed or straight branch of the
                    // tee. Side branches get no reducer.
                    if (IsDivisionTee(himBrotherPipe, pipe, himDiviPipe) == true || IsDivisionStraightAsStraight(himBrotherPipe, pipe, himDiviPipe) == true)
                    {
                        pipe.ReducerNumber = 1;
                    }
                }
                Node backNode = new Node();
                backNode = NodeOperate.FindNode(parentCanvas, pipe.BackNodeNumber);
                if (backNode.EnterNumber == 2 && backNode.ExitNumber == 1)
                {
                    Pipe himEnterPipe = new Pipe();
                    himEnterPipe = PipeOperate.GetPipeByHisForeNodeNumber(parentCanvas, backNode.NodeNumber);
                    Pipe himTeePipe = new Pipe();
                    himTeePipe = PipeOperate.GetCombinationTeeBrotherPipe(pipe);
                    if (IsDivisionTee(himEnterPipe, pipe, himTeePipe) == true || IsDivisionStraightAsStraight(himEnterPipe, pipe, himTeePipe) == true)
                    {
                        pipe.ReducerNumber = 1;
                    }
                }
            }
        }
        #endregion
        #region 計算管道個數集
        /// <summary>
        /// 計算管道上的配件數量
        /// </summary>
        /// <param name="pipe">要計算數量的管道</param>
        private static void CalculatePipeFittingNumber(Pipe pipe)
        {
            // All three counts are rebuilt from the current node layout on the pipe's parent
            // canvas each time fittings are totalled.
            NodeAsElbowToPipe(pipe);
            CalculateTeeValuesNumber(pipe);
            CalculatePipeReducerNumber(pipe);

        }
        #endregion
        #region 計算阻力集
        /// <summary>
        /// 取得管道有效的口徑編號
        /// </summary>
        /// <param name="pipe">核對的管道</param>
        /// <returns>口徑編號</returns>
        private static int GetPipeEffectiveSizeIndex(Pipe pipe)
        {
            int sizeIndex;
            // A user-set size takes priority. Otherwise the size found by the latest sizing step
            // is used for every equivalent-length lookup.
            if (pipe.IsSetPipeSize == true)
            {
                sizeIndex = pipe.SetPipeSizeIndex;
            }
            else
            {
                sizeIndex = pipe.ForeCastCalculationSizeIndex;
            }
            return sizeIndex;
        }
        /// <summary>
        /// 取得閘閥的當量長度數字
        /// </summary>
        /// <param name="pipe">取得的管道</param>
        /// <param name="equalLenghtTable">當量長度表格</param>
        /// <returns>當量長度</returns>
        private static double GetGateValveEqualLenght(Pipe pipe, DataTable equalLenghtTable)
        {
            double result = 0;
            int sizeIndex = GetPipeEffectiveSizeIndex(pipe);
            // Builds a DataTable filter such as "Gate_Valve=5", which picks the row whose
            // Gate_Valve column equals the size index and reads its equalLength value.
            string conditionString = string.Format("{0}={1}", "Gate_Valve", sizeIndex);
            DataRow[] gateValveEqualLenghtRow = equalLenghtTable.Select(conditionString);
            // Only the first matching row is read. With no match the array is empty and indexing
            // [0] throws.
            result = Convert.ToDouble(gateValveEqualLenghtRow[0]["equalLength"]);
            return result;
        }
        /// <summary>
        /// 取得蝶閥的當量長度數字
        /// </summary>
        /// <param name="pipe">取得的管道</param>
        /// <param name="equalLenghtTable">當量長度表格</param>
        /// <returns>當量長度</returns>
        private static double GetButterflyValveEqualLenght(Pipe pipe, DataTable equalLenghtTable)
        {
            double result = 0;
            int sizeIndex = GetPipeEffectiveSizeIndex(pipe);
            string conditionString = string.Format("{0}={1}", "Butterfly_Valve", sizeIndex);
            // Same lookup pattern as the gate valve, with the Butterfly_Valve column as the key.
            DataRow[] bException;
            bException = equalLenghtTable.Select(conditionString);
            result = Convert.ToDouble(bException[0]["equalLength"]);
            return result;
        }
        /// <summary>
        /// 取得彎頭的當量長度數字
        /// </summary>
        /// <param name="pipe">取得的管道</param>
        /// <param name="equalLenghtTable">當量長度表格</param>
        /// <returns>當量長度</returns>
        private static double GetElbowEqualLenght(Pipe pipe, DataTable equalLenghtTable)
        {
            double result = 0;
            int sizeIndex = GetPipeEffectiveSizeIndex(pipe);
            // The elbow length found here is later multiplied by the pipe's own elbow count plus
            // the elbow counted at its fore node.
            string conditionString = string.Format("{0}={1}", "Elbow", sizeIndex);
            DataRow[] elbowEqualLenghtRow = equalLenghtTable.Select(conditionString);
            result = Convert.ToDouble(elbowEqualLenghtRow[0]["equalLength"]);
            return result;
        }
        /// <summary>
        /// 取得套筒補償器的當量長度數字
        /// </summary>
        /// <param name="pipe">取得的管道</param>
        /// <param name="equalLenghtTable">當量長度表格</param>
        /// <returns>當量長度</returns>
        private static double GetSleeveCompEqualLenght(Pipe pipe, DataTable equalLenghtTable)
        {
            double result = 0;
            int sizeIndex = GetPipeEffectiveSizeIndex(pipe);
            string conditionString = string.Format("{0}={1}", "Sleeve_Comp", sizeIndex);
            DataRow[] sleeveCompEqualLenghtRow = equalLenghtTable.Select(conditionString);
            result = Convert.ToDouble(sleeveCompEqualLenghtRow[0]["equalLength"]);
            return result;
        }
        /// <summary>
        /// 取得波紋補償器的當量長度數字
        /// </summary>
        /// <param name="pipe">取得的管道</param>
        /// <param name="equalLenghtTable">當量長度表格</param>
        /// <returns>當量長度</returns>
        private static double GetBellowsCompEqualLenght(Pipe pipe, DataTable equalLenghtTable)
        {
            double result = 0;
            int sizeIndex = GetPipeEffectiveSizeIndex(pipe);
            string conditionString = string.Format("{0}={1}", "Bellows_Comp", sizeIndex);
            DataRow[] bellowsCompEqualLenghtRow = equalLenghtTable.Select(conditionString);
            result = Convert.ToDouble(bellowsCompEqualLenghtRow[0]["equalLength"]);
            return result;
        }
        /// <summary>
        /// 取得Y形過濾器的當量長度數字
        /// </summary>
        /// <param name="pipe">取得的管道</param>
        /// <param name="equalLenghtTable">當量長度表格</param>
        /// <returns>當量長度</returns>
        private static double GetY_StrainerEqualLenght(Pipe pipe, DataTable equalLenghtTable)
        {
            double result = 0;
            int sizeIndex = GetPipeEffectiveSizeIndex(pipe);
            string conditionString = string.Format("{0}={1}", "Y_Strainer", sizeIndex);
            DataRow[] yStrainerEqualLenghtRow = equalLenghtTable.Select(conditionString);
            result = Convert.ToDouble(yStrainerEqualLenghtRow[0]["equalLength"]);
            return result;
        }
        /// <summary>
        /// 取得分水直流的當量長度數字
        /// </summary>
        /// <param name="pipe">取得的管道</param>
        /// <param name="equalLenghtTable">當量長度表格</param>
        /// <returns>當量長度</returns>
        private static double GetDivisionTeeStraightEqualLenght(Pipe pipe, DataTable equalLenghtTable)
        {
            double result = 0;
            int sizeIndex = GetPipeEffectiveSizeIndex(pipe);
            // The straight-through division length applies only when CalculateTeeValuesNumber
            // marked this pipe as the straight branch of a split.
            string conditionString = string.Format("{0}={1}", "Division_Tee_Straight", sizeIndex);
            DataRow[] divisionTeeStraightEqualLenghtRow = equalLenghtTable.Select(conditionString);
            result = Convert.ToDouble(divisionTeeStraightEqualLenghtRow[0]["equalLength"]);
            return result;
        }
        /// <summary>
        /// 取得分水側流的當量長度數字
        /// </summary>
        /// <param name="pipe">取得的管道</param>
        /// <param name="equalLenghtTable">當量長度表格</param>
        /// <returns>當量長度</returns>
        private static double GetDivisionTeeSideEqualLenght(Pipe pipe, DataTable equalLenghtTable)
        {
            double result = 0;
            int sizeIndex = GetPipeEffectiveSizeIndex(pipe);
            string conditionString = string.Format("{0}={1}", "Division_Tee_Side", sizeIndex);
            DataRow[] divisionTeeSideEqualLenghtRow = equalLenghtTable.Select(conditionString);
            result = Convert.ToDouble(divisionTeeSideEqualLenghtRow[0]["equalLength"]);
            return result;
        }
        /// <summary>
        /// 取得匯流上的直流當量長度
        /// </summary>
        /// <param name="pipe">取得的管道</param>
        /// <param name="equalLenghtTable">當量長度表格</param>
        /// <returns>當量長度</returns>
        private static double GetCombinationTeeStraightEqualLenght(Pipe pipe, DataTable equalLenghtTable)
        {
            double result = 0;
            int sizeIndex = GetPipeEffectiveSizeIndex(pipe);
            string conditionString = string.Format("{0}={1}", "Combination_Tee_Straight", sizeIndex);
            DataRow[] combinationTeeStraightEqualLenghtRow = equalLenghtTable.Select(conditionString);
            result = Convert.ToDouble(combinationTeeStraightEqualLenghtRow[0]["equalLength"]);
            return result;
        }
        /// <summary>
        /// 取得匯流上的側流當量長度
        /// </summary>
        /// <param name="pipe">取得的管道</param>
        /// <param name="equalLenghtTable">當量長度表格</param>
        /// <returns>當量長度</returns>
        private static double GetCombinationTeeSideEqualLenght(Pipe pipe, DataTable equalLenghtTable)
        {
            double result = 0;
            int sizeIndex = GetPipeEffectiveSizeIndex(pipe);
            // The side-branch combination length applies when this pipe merges at an angle that is
            // neither opposed nor straight.
            string conditionString = string.Format("{0}={1}", "Combination_Tee_Side", sizeIndex);
            DataRow[] combinationTeeSideEqualLenghtRow = equalLenghtTable.Select(conditionString);
            result = Convert.ToDouble(combinationTeeSideEqualLenghtRow[0]["equalLength"]);
            return result;
        }
        /// <summary>
        /// 取得分水對頭三通當量長度
        /// </summary>
        /// <param name="pipe">取得的管道</param>
        /// <param name="equalLenghtTable">當量長度表格</param>
        /// <returns>當量長度</returns>
        private static double GetDivisionTeeEqualLenght(Pipe pipe, DataTable equalLenghtTable)
        {
            double result = 0;
            int sizeIndex = GetPipeEffectiveSizeIndex(pipe);
            string conditionString = string.Format("{0}={1}", "Division_Tee", sizeIndex);
            DataRow[] combinationTeeStraightEqualLenghtRow = equalLenghtTable.Select(conditionString);
            result = Convert.ToDouble(combinationTeeStraightEqualLenghtRow[0]["equalLength"]);
            return result;
        }
        /// <summary>
        /// 取得匯流對頭三通當量長度
        /// </summary>
        /// <param name="pipe">取得的管道</param>
        /// <param name="equalLenghtTable">當量長度表格</param>
        /// <returns>當量長度</returns>
        private static double GetCombinationTeeEqualLenght(Pipe pipe, DataTable equalLenghtTable)
        {
            double result = 0;
            int sizeIndex = GetPipeEffectiveSizeIndex(pipe);
            string conditionString = string.Format("{0}={1}", "Combination_Tee", sizeIndex);
            DataRow[] combinationTeeStraightEqualLenghtRow = equalLenghtTable.Select(conditionString);
            result = Convert.ToDouble(combinationTeeStraightEqualLenghtRow[0]["equalLength"]);
            return result;
        }
        /// <summary>
        /// 取得管件的異徑當量長度
        /// </summary>
        /// <param name="pipe">取得的管道</param>
        /// <param name="equalLenghtTable">當量長度表格</param>
        /// <returns>當量長度</returns>
        private static double GetReducerEqualLenght(Pipe pipe, DataTable equalLenghtTable)
        {
            double result = 0;
            int sizeIndex = GetPipeEffectiveSizeIndex(pipe);
            // Used together with ReducerNumber, which is 1 only for opposed or straight tee
            // branches.
            string conditionString = string.Format("{0}={1}", "Reducer", sizeIndex);
            DataRow[] reducerEqualLenghtRow = equalLenghtTable.Select(conditionString);
            result = Convert.ToDouble(reducerEqualLenghtRow[0]["equalLength"]);
            return result;
        }
        /// <summary>
        /// 設定管道各管件的當量長度
        /// </summary>
        /// <param name="pipe">取得的管道</param>
        /// <param name="equalLenghtTable">當量長度表格</param>
        private static void SetPipeAllEqualLenghtAttribute(Pipe pipe, DataTable equalLenghtTable)
        {
            // All of these lookups run for every pipe whatever its fitting counts, so each column
            // must have a row for the pipe's effective size index.
            pipe.ForeCastElbowEqualLenght = GetElbowEqualLenght(pipe, equalLenghtTable);
            pipe.ForeCastGateValveEqualLenght = GetGateValveEqualLenght(pipe, equalLenghtTable);
            pipe.ForeCastButterflyValveEqualLenght = GetButterflyValveEqualLenght(pipe, equalLenghtTable);
            pipe.ForeCastSleeveCompEqualLenght = GetSleeveCompEqualLenght(pipe, equalLenghtTable);
            pipe.ForeCastBellowsCompEqualLenght = GetBellowsCompEqualLenght(pipe, equalLenghtTable);
            pipe.ForeCastY_StrainerEqualLenght = GetY_StrainerEqualLenght(pipe, equalLenghtTable);
            pipe.ForeCastDivisionStraightEqualLenght = GetDivisionTeeStraightEqualLenght(pipe, equalLenghtTable);
            pipe.ForeCastDivisionSideEqualLenght = GetDivisionTeeSideEqualLenght(pipe, equalLenghtTable);
            pipe.ForeCastCombinationStraightEqualLenght = GetCombinationTeeStraightEqualLenght(pipe, equalLenghtTable);
            pipe.ForeCastCombinationSideEqualLenght = GetCombinationTeeSideEqualLenght(pipe, equalLenghtTable);
            pipe.ForeCastDivisionTeeEqualLenght = GetDivisionTeeEqualLenght(pipe, equalLenghtTable);
            pipe.ForeCastCombinationTeeEqualLenght = GetCombinationTeeEqualLenght(pipe, equalLenghtTable);
            pipe.ForeCastReducerEqualLenght = GetReducerEqualLenght(pipe, equalLenghtTable);
        }

        private static void SetPipeForeCastTotalEqualLenght(Pipe pipe, DataTable equalLenghtTable)
        {
            SetPipeForeCastTotalEqualLenghtAndResistance(pipe, equalLenghtTable);
            // Fitting loss is the equivalent length times the specific loss. For example, 3 m at
            // 300 per metre gives 900.
            pipe.ForeCastTotalFittingResistance = pipe.ForeCastTotalEqualLenght * pipe.ForeCastSpecificFrictionalHeadLoss;
        }
        /// <summary>
        /// 設定管道的總當量長度及其他值
        /// </summary>
        /// <param name="pipe">取得的管道</param>
        /// <param name="equalLenghtTable">當量長度表格</param>
        private static void SetPipeForeCastTotalEqualLenghtAndResistance(Pipe pipe, DataTable equalLenghtTable)
        {
            // Zeroed first because this runs again for each size tried on the same pipe. Without
            // it the totals would keep growing.
            pipe.ForeCastTotalEqualLenght = 0;
            // Counts must be recomputed before the lookups and sums, since the sums below read the
            // counters set here.
            CalculatePipeFittingNumber(pipe);
            SetPipeAllEqualLenghtAttribute(pipe, equalLenghtTable);
            if (pipe.IntElbowNumber + pipe.NodeToElbowNumber > 0)
            {
                // Drawn elbows and the elbow counted at the fore node share one length. Two drawn
                // elbows plus one at the node, with 1.2 m per elbow, add 3.6 m.
                pipe.ForeCastTotalEqualLenght += (pipe.IntElbowNumber + pipe.NodeToElbowNumber) * pipe.ForeCastElbowEqualLenght;
            }
            if (pipe.IntGateValveNumber > 0)
            {
                pipe.ForeCastTotalEqualLenght += pipe.IntGateValveNumber * pipe.ForeCastGateValveEqualLenght;
            }
            if (pipe.IntStopValveNumber > 0)
            {
                pipe.ForeCastTotalEqualLenght += pipe.IntStopValveNumber * pipe.ForeCastStopValveEqualLenght;
            }
            if (pipe.IntButterflyValveNumber > 0)
            {
                pipe.ForeCastTotalEqualLenght += pipe.IntButterflyValveNumber * pipe.ForeCastButterflyValveEqualLenght;
            }
            if (pipe.SleeveCompNumber > 0)
            {
                pipe.ForeCastTotalEqualLenght += pipe.SleeveCompNumber * pipe.ForeCastSleeveCompEqualLenght;
            }
            if (pipe.BellowsCompNumber > 0)
            {
                pipe.ForeCastTotalEqualLenght += pipe.BellowsCompNumber * pipe.ForeCastBellowsCompEqualLenght;
            }
            if (pipe.Y_StrainerNumber > 0)
            {
                pipe.ForeCastTotalEqualLenght += pipe.Y_StrainerNumber * pipe.ForeCastY_StrainerEqualLenght;
            }
            if (pipe.DivisionStraightNumber > 0)
            {
                pipe.ForeCastTotalEqualLenght += pipe.DivisionStraightNumber * pipe.ForeCastDivisionStraightEqualLenght;
            }
            if (pipe.DivisionSideNumber > 0)
            {
                pipe.ForeCastTotalEqualLenght += pipe.DivisionSideNumber * pipe.ForeCastDivisionSideEqualLenght;
            }
            if (pipe.CombinationStraightNumber > 0)
            {
                pipe.ForeCastTotalEqualLenght += pipe.CombinationStraightNumber * pipe.ForeCastCombinationStraightEqualLenght;
            }
            if (pipe.CombinationSideNumber > 0)
            {
                pipe.ForeCastTotalEqualLenght += pipe.CombinationSideNumber * pipe.ForeCastCombinationSideEqualLenght;
            }
            if (pipe.DivisionTeeNumber > 0)
            {
                pipe.ForeCastTotalEqualLenght += pipe.DivisionTeeNumber * pipe.ForeCastDivisionTeeEqualLenght;
            }
            if (pipe.CombinationTeeNumber > 0)
            {
                pipe.ForeCastTotalEqualLenght += pipe.CombinationTeeNumber * pipe.ForeCastCombinationTeeEqualLenght;
            }
            if (pipe.ReducerNumber > 0)
            {
                pipe.ForeCastTotalEqualLenght += pipe.ReducerNumber * pipe.ForeCastReducerEqualLenght;
            }
        }
        /// <summary>
        /// 設定管道總附加阻力及總阻力
        /// </summary>
        /// <param name="pipe">取得的管道</param>
        /// <param name="equalLenghtTable">當量長度表格</param>
        private static void CalculatePipeForeCastParameterIncludeEqualLenght(Pipe pipe, DataTable equalLenghtTable)
        {
            SetPipeForeCastTotalEqualLenght(pipe, equalLenghtTable);
            // Callers set ForeCastOnWayResistance before calling here, because the total adds it
            // to the fitting loss computed just above.
            pipe.ForeCastTotalResistance = pipe.ForeCastTotalFittingResistance + pipe.ForeCastOnWayResistance;
        }

        /// <summary>
        /// 以小一號的口徑計算管道參數
        /// </summary>
        /// <param name="pipe">管道</param>
        /// <param name="mediumDensity">介質密度</param>
        /// <param name="mediumViscosity">介質黏度</param>
        /// <param name="maxSpecificFrictionalHeadLoss">最大比摩阻</param>
        /// <param name="pipeSizeTable">管道口徑資料表</param>
        /// <param name="equalLenghtTable">當量長度資料表</param>
        /// <returns>是否為正確的讀取</returns>
        public static bool CalPipeForeCastParameterByPipeSizeIndexMinusOne(Pipe pipe, double mediumDensity, double mediumViscosity,
                                                     double maxSpecificFrictionalHeadLoss, DataTable pipeSizeTable, DataTable equalLenghtTable)
        {
            bool isRight = false;
            // Runs unless the pipe both has a set size and is already marked smallest. A set-size
            // pipe therefore steps down from SetPipeSizeIndex, but the commit step will not copy
            // its calculation size.
            if (!pipe.IsSetPipeSize || !pipe.IsMinSize)
            {
                pipe.SizeIndex = GetPipeEffectiveSizeIndex(pipe);
                // Index 3 is the floor here, matching the first size the main sizing loop tries.
                // At or below it, the pipe is marked smallest and false is returned with no change
                // to the forecast.
                if (pipe.SizeIndex <= 3)
                {
                    isRight = false;
                    pipe.IsMinSize = true;
                    return isRight;
                }
                // Looks up the next smaller size of the same pipe style. With an effective index
                // of 6, size 5 is tried.
                string conditionString = string.Format("pipe_style={0} and size_index={1}", pipe.PipeStyle, pipe.SizeIndex - 1);
                DataRow[] foundPipeSizeRow = pipeSizeTable.Select(conditionString);
                double internalDiameter = Convert.ToDouble(foundPipeSizeRow[0]["internal_diameter"]);
                double velocity = Velocity(pipe.Flow, internalDiameter, mediumDensity);
                double reynoldsNumber = ReynoldsNumber(velocity, internalDiameter, mediumViscosity);
                double relativeRoughtness = RelativeRoughtness(pipe.Roughtness, internalDiameter);
                double lamda = Lamda(pipe.Roughtness, relativeRoughtness, reynoldsNumber);
                double velocityPressure = VelocityPressure(velocity, mediumDensity);
                double specificFrictionalHeadLoss = SpecificFrictionalHeadLoss(internalDiameter, lamda, velocityPressure);
                // The smaller size is kept only if its loss stays under the maximum. Then all
                // forecast values, the new index, the along-pipe loss and the fittings are
                // rewritten, and the method returns true.
                if (specificFrictionalHeadLoss < maxSpecificFrictionalHeadLoss)
                {
                    #region 設定管道的預測值
                    pipe.ForeCastInternalDiameter = internalDiameter;
                    pipe.ForeCastVelocity = velocity;
                    pipe.ForeCastReynoldsNumber = reynoldsNumber;
                    pipe.ForeCastRelativeRoughtness = relativeRoughtness;
                    pipe.ForeCastLamda = lamda;
                    pipe.ForeCastVelocityPressure = velocityPressure;
                    pipe.ForeCastSpecificFrictionalHeadLoss = specificFrictionalHeadLoss;
                    pipe.ForeCastCalculationSizeIndex = pipe.SizeIndex - 1;
                    pipe.ForeCastCalculationSize = Convert.ToString(foundPipeSizeRow[0]["size_text"]);
                    #endregion
                    pipe.IsMinSize = false;
                    isRight = true;
                    pipe.ForeCastOnWayResistance = pipe.Length * pipe.ForeCastSpecificFrictionalHeadLoss;
                    CalculatePipeForeCastParameterIncludeEqualLenght(pipe, equalLenghtTable);
                }
                else
                {
                    // Rejecting the smaller size leaves the forecast as it was and marks the pipe
                    // smallest, which stops later calls unless a set size is cleared.
                    pipe.IsMinSize = true;
                    isRight = false;
                }
            }
            return isRight;
        }

        /// <summary>
        /// 以大一號的口徑計算管道參數
        /// </summary>
        /// <param name="pipe">管道</param>
        /// <param name="mediumDensity">介質密度</param>
        /// <param name="mediumViscosity">介質黏度</param>
        /// <param name="maxSpecificFrictionalHeadLoss">最大比摩阻</param>
        /// <param name="pipeSizeTable">管道口徑資料表</param>
        /// <param name="equalLenghtTable">當量長度資料表</param>
        public static void CalPipeForeCastParameterByPipeSizeIndexPlusOne(Pipe pipe, double mediumDensity, double mediumViscosity,
                                                     double maxSpecificFrictionalHeadLoss, DataTable pipeSizeTable, DataTable equalLenghtTable)
        {
            // Pipes with a set size are never enlarged by this method.
            if (!pipe.IsSetPipeSize)
            {
                pipe.SizeIndex = GetPipeEffectiveSizeIndex(pipe);
                // The next larger size is written with no check against the maximum loss or the
                // end of the table. A missing row makes the [0] index below throw.
                string conditionString = string.Format("pipe_style={0} and size_index={1}", pipe.PipeStyle, pipe.SizeIndex + 1);
                DataRow[] foundPipeSizeRow = pipeSizeTable.Select(conditionString);
                double internalDiameter = Convert.ToDouble(foundPipeSizeRow[0]["internal_diameter"]);
                double velocity = Velocity(pipe.Flow, internalDiameter, mediumDensity);
                double reynoldsNumber = ReynoldsNumber(velocity, internalDiameter, mediumViscosity);
                double relativeRoughtness = RelativeRoughtness(pipe.Roughtness, internalDiameter);
                double lamda = Lamda(pipe.Roughtness, relativeRoughtness, reynoldsNumber);
                double velocityPressure = VelocityPressure(velocity, mediumDensity);
                double specificFrictionalHeadLoss = SpecificFrictionalHeadLoss(internalDiameter, lamda, velocityPressure);
                #region 設定管道的預測值
                pipe.ForeCastInternalDiameter = internalDiameter;
                pipe.ForeCastVelocity = velocity;
                pipe.ForeCastReynoldsNumber = reynoldsNumber;
                pipe.ForeCastRelativeRoughtness = relativeRoughtness;
                pipe.ForeCastLamda = lamda;
                pipe.ForeCastVelocityPressure = velocityPressure;
                pipe.ForeCastSpecificFrictionalHeadLoss = specificFrictionalHeadLoss;
                pipe.ForeCastCalculationSizeIndex = pipe.SizeIndex + 1;
                pipe.ForeCastCalculationSize = Convert.ToString(foundPipeSizeRow[0]["size_text"]);
                #endregion
                // Growing a size clears the smallest marker, so a later MinusOne call may try
                // stepping down again.
                pipe.IsMinSize = false;
                pipe.ForeCastOnWayResistance = pipe.Length * pipe.ForeCastSpecificFrictionalHeadLoss;
                CalculatePipeForeCastParameterIncludeEqualLenght(pipe, equalLenghtTable);
            }

        }
        /// <summary>
        /// 以指定的口徑編號計算管道參數，超出最大比摩阻時逐號加大口徑
        /// </summary>
        /// <param name="pipe">管道</param>
        /// <param name="pipeSizeIndex">口徑編號</param>
        /// <param name="mediumDensity">介質密度</param>
        /// <param name="mediumViscosity">介質黏度</param>
        /// <param name="maxSpecificFrictionalHeadLoss">最大比摩阻</param>
        /// <param name="pipeSizeTable">管道口徑資料表</param>
        /// <param name="equalLenghtTable">當量長度資料表</param>
        public static void CalculatePipeForeCastParameterByPipeSizeIndex(Pipe pipe, int pipeSizeIndex, double mediumDensity,
                                                     double mediumViscosity, double maxSpecificFrictionalHeadLoss,
                                                     DataTable pipeSizeTable, DataTable equalLenghtTable)
        {
            // Three paths follow: the given size is accepted as is, sizes are climbed past the
            // maximum, or a set size is used unchanged.
            if (!pipe.IsSetPipeSize)
            {
                string conditionString = string.Format("pipe_style={0} and size_index={1}", pipe.PipeStyle, pipeSizeIndex);
                DataRow[] foundPipeSizeRow = pipeSizeTable.Select(conditionString);
                double internalDiameter = Convert.ToDouble(foundPipeSizeRow[0]["internal_diameter"]);
                double velocity = Velocity(pipe.Flow, internalDiameter, mediumDensity);
                double reynoldsNumber = ReynoldsNumber(velocity, internalDiameter, mediumViscosity);
                double relativeRoughtness = RelativeRoughtness(pipe.Roughtness, internalDiameter);
                double lamda = Lamda(pipe.Roughtness, relativeRoughtness, reynoldsNumber);
                double velocityPressure = VelocityPressure(velocity, mediumDensity);
                double specificFrictionalHeadLoss = SpecificFrictionalHeadLoss(internalDiameter, lamda, velocityPressure);
                if (specificFrictionalHeadLoss < maxSpecificFrictionalHeadLoss)
                {
                    // Repeats the same calculations from the same row, so the stored values match
                    // the local ones used in the test.
                    pipe.ForeCastInternalDiameter = Convert.ToDouble(foundPipeSizeRow[0]["internal_diameter"]);
                    pipe.ForeCastVelocity = Velocity(pipe.Flow, pipe.ForeCastInternalDiameter, mediumDensity);
                    pipe.ForeCastReynoldsNumber = ReynoldsNumber(pipe.ForeCastVelocity, pipe.ForeCastInternalDiameter, mediumViscosity);
                    pipe.ForeCastRelativeRoughtness = RelativeRoughtness(pipe.Roughtness, pipe.ForeCastInternalDiameter);
                    pipe.ForeCastLamda = Lamda(pipe.Roughtness, pipe.ForeCastRelativeRoughtness, pipe.ForeCastReynoldsNumber);
                    pipe.ForeCastVelocityPressure = VelocityPressure(pipe.ForeCastVelocity, mediumDensity);
                    pipe.ForeCastSpecificFrictionalHeadLoss = SpecificFrictionalHeadLoss(pipe.ForeCastInternalDiameter, pipe.ForeCastLamda, pipe.ForeCastVelocityPressure);
                    pipe.ForeCastCalculationSizeIndex = pipeSizeIndex;
                    pipe.ForeCastCalculationSize = Convert.ToString(foundPipeSizeRow[0]["size_text"]);
                    pipe.IsMinSize = false;
                    pipe.ForeCastOnWayResistance = pipe.Length * pipe.ForeCastSpecificFrictionalHeadLoss;
                    CalculatePipeForeCastParameterIncludeEqualLenght(pipe, equalLenghtTable);
                }
                else
                {
                    // Each pass moves up one size and writes the forecast once the loss drops
                    // under the maximum. The climb ends only then, or when the lookup of a missing
                    // index throws.
                    while (specificFrictionalHeadLoss > maxSpecificFrictionalHeadLoss)
                    {
                        pipeSizeIndex++;
                        conditionString = string.Format("pipe_style={0} and size_index={1}", pipe.PipeStyle, pipeSizeIndex);
                        foundPipeSizeRow = pipeSizeTable.Select(conditionString);
                        internalDiameter = Convert.ToDouble(foundPipeSizeRow[0]["internal_diameter"]);
                        velocity = Velocity(pipe.Flow, internalDiameter, mediumDensity);
                        reynoldsNumber = ReynoldsNumber(velocity, internalDiameter, mediumViscosity);
                        relativeRoughtness = RelativeRoughtness(pipe.Roughtness, internalDiameter);
                        lamda = Lamda(pipe.Roughtness, relativeRoughtness, reynoldsNumber);
                        velocityPressure = VelocityPressure(velocity, mediumDensity);
                        specificFrictionalHeadLoss = SpecificFrictionalHeadLoss(internalDiameter, lamda, velocityPressure);
                        if (specificFrictionalHeadLoss < maxSpecificFrictionalHeadLoss)
                        {
                            pipe.ForeCastInternalDiameter = internalDiameter;
                            pipe.ForeCastVelocity = velocity;
                            pipe.ForeCastReynoldsNumber = reynoldsNumber;
                            pipe.ForeCastRelativeRoughtness = relativeRoughtness;
                            pipe.ForeCastLamda = lamda;
                            pipe.ForeCastVelocityPressure = velocityPressure;
                            pipe.ForeCastSpecificFrictionalHeadLoss = specificFrictionalHeadLoss;
                            pipe.ForeCastCalculationSizeIndex = pipeSizeIndex;
                            pipe.ForeCastCalculationSize = Convert.ToString(foundPipeSizeRow[0]["size_text"]);
                            pipe.ForeCastOnWayResistance = pipe.Length * pipe.ForeCastSpecificFrictionalHeadLoss;
                            CalculatePipeForeCastParameterIncludeEqualLenght(pipe, equalLenghtTable);
                        }
                        // Set on every pass, so a pipe sized by climbing ends marked smallest, and
                        // MinusOne will not step it down without reconsidering.
                        pipe.IsMinSize = true;
                    }
                }
            }
            else
            {
                // A set size is always written, even when its loss is above the maximum.
                // DoCalculatePipeResistance compares afterwards and asks the user.
                pipeSizeIndex = pipe.SetPipeSizeIndex;
                string conditionString = string.Format("pipe_style={0} and size_index={1}", pipe.PipeStyle, pipeSizeIndex);
                DataRow[] foundPipeSizeRow = pipeSizeTable.Select(conditionString);
                pipe.ForeCastInternalDiameter = Convert.ToDouble(foundPipeSizeRow[0]["internal_diameter"]);
                pipe.ForeCastVelocity = Velocity(pipe.Flow, pipe.ForeCastInternalDiameter, mediumDensity);
                pipe.ForeCastReynoldsNumber = ReynoldsNumber(pipe.ForeCastVelocity, pipe.ForeCastInternalDiameter, mediumViscosity);
                pipe.ForeCastRelativeRoughtness = RelativeRoughtness(pipe.Roughtness, pipe.ForeCastInternalDiameter);
                pipe.ForeCastLamda = Lamda(pipe.Roughtness, pipe.ForeCastRelativeRoughtness, pipe.ForeCastReynoldsNumber);
                pipe.ForeCastVelocityPressure = VelocityPressure(pipe.ForeCastVelocity, mediumDensity);
                pipe.ForeCastSpecificFrictionalHeadLoss = SpecificFrictionalHeadLoss(pipe.ForeCastInternalDiameter, pipe.ForeCastLamda, pipe.ForeCastVelocityPressure);
                pipe.ForeCastOnWayResistance = pipe.Length * pipe.ForeCastSpecificFrictionalHeadLoss;
                CalculatePipeForeCastParameterIncludeEqualLenght(pipe, equalLenghtTable);
            }
        }
        #endregion
        #region 預測值正式化
        /// <summary>
        /// 將單一管道的預測值設為正式值
        /// </summary>
        /// <param name="pipe">管道</param>
        public static void SetOnePipeAllForeCastParameterFormalized(Pipe pipe)
        {
            // Copies the forecast into the fields the rest of the program reads as results. It
            // must follow a forecast run, or it copies the zeros left by the reset.
            pipe.InternalDiameter = pipe.ForeCastInternalDiameter;
            pipe.Velocity = pipe.ForeCastVelocity;
            pipe.ReynoldsNumber = pipe.ForeCastReynoldsNumber;
            pipe.RelativeRoughtness = pipe.ForeCastRelativeRoughtness;
            pipe.Lamda = pipe.ForeCastLamda;
            pipe.VelocityPressure = pipe.ForeCastVelocityPressure;
            pipe.SpecificFrictionalHeadLoss = pipe.ForeCastSpecificFrictionalHeadLoss;
            pipe.AddResistance = pipe.ForeCastAddResistance;
            // A set-size pipe keeps its existing calculation size and index. Only automatically
            // sized pipes take the forecast index and text.
            if (!pipe.IsSetPipeSize)
            {
                pipe.CalculationSizeIndex = pipe.ForeCastCalculationSizeIndex;
                pipe.CalculationSize = pipe.ForeCastCalculationSize;
            }
            pipe.ElbowEqualLenght = pipe.ForeCastElbowEqualLenght;
            pipe.GateValveEqualLenght = pipe.ForeCastGateValveEqualLenght;
            pipe.StopValveEqualLenght = pipe.ForeCastStopValveEqualLenght;
            pipe.ButterflyValveEqualLenght = pipe.ForeCastButterflyValveEqualLenght;
            pipe.SleeveCompEqualLenght = pipe.ForeCastSleeveCompEqualLenght;
            pipe.BellowsCompEqualLenght = pipe.ForeCastBellowsCompEqualLenght;
            pipe.Y_StrainerEqualLenght = pipe.ForeCastY_StrainerEqualLenght;
            pipe.DivisionStraightEqualLenght = pipe.ForeCastDivisionStraightEqualLenght;
            pipe.DivisionSideEqualLenght = pipe.ForeCastDivisionSideEqualLenght;
            pipe.CombinationStraightEqualLenght = pipe.ForeCastCombinationStraightEqualLenght;
            pipe.CombinationSideEqualLenght = pipe.ForeCastCombinationSideEqualLenght;
            pipe.DivisionTeeEqualLenght = pipe.ForeCastDivisionTeeEqualLenght;
            pipe.CombinationTeeEqualLenght = pipe.ForeCastCombinationTeeEqualLenght;
            pipe.ReducerEqualLenght = pipe.ForeCastReducerEqualLenght;
            pipe.TotalEqualLenght = pipe.ForeCastTotalEqualLenght;
            pipe.AddResistance = pipe.ForeCastAddResistance;
            pipe.TotalFittingResistance = pipe.ForeCastTotalFittingResistance;
            pipe.OnWayResistance = pipe.ForeCastOnWayResistance;
            pipe.TotalResistance = pipe.ForeCastTotalResistance;
        }
        /// <summary>
        /// 將所有管道的預測值設為正式值
        /// </summary>
        /// <param name="tabControl">標籤控制欄</param>
        public static void SetAllPipeForeCastParameterFormalized(TabControl tabControl)
        {
            // Commits every pipe on the selected tab, with the same exact-type filter used by the
            // other canvas loops.
            Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
            foreach (object obj in canvas.Children)
            {
                if (obj.GetType() == typeof(Pipe))
                {
                    Pipe pipe = obj as Pipe;
                    SetOnePipeAllForeCastParameterFormalized(pipe);
                }
            }
        }
        /// <summary>
        /// 將環路上所有管道的預測值設為正式值
        /// </summary>
        /// <param name="loop">環路上的管道</param>
        public static void SetLoopForeCastParameterFormalized(List<Pipe> loop)
        {
            // Commits only the pipes in the list, in list order. Pipes outside the loop keep their
            // earlier committed values.
            for (int i = 0; i < loop.Count; i++)
            {
                SetOnePipeAllForeCastParameterFormalized(loop[i]);
            }
        }
        #endregion
        #region 其他計算項目
        /// <summary>
        /// 以指定口徑計算管道的比摩阻
        /// </summary>
        /// <param name="pipe">存放管道的類</param>
        /// <param name="sizeIndex">管道口徑指數</param>
        /// <param name="mediumDensity">介質密度</param>
        /// <param name="mediumViscosity">介質黏度</param>
        /// <returns>比摩阻</returns>
        private static double IntReducerResistance(Pipe pipe, int sizeIndex, double mediumDensity, double mediumViscosity)
        {
            double result;
            // Reads the bore directly from the database with a parameterized query, not from the
            // DataTable the other sizing methods receive.
            string commandText = "select internal_diameter from pipe_size where pipe_style=@pipeStyle and size_index=@sizeIndex";
            SqlParameter[] parameters = new SqlParameter[]
            {
                new SqlParameter("@pipeStyle", pipe.PipeStyle),
                new SqlParameter("@sizeIndex", sizeIndex)
            };
            double internalDiameter = Convert.ToDouble(DataAccess3.SqlRunner.ExecuteScalarQuery(commandText, CommandType.Text, parameters));
            double velocity = Velocity(pipe.Flow, internalDiameter, mediumDensity);
            double reynoldsNumber = ReynoldsNumber(velocity, internalDiameter, mediumViscosity);
            double relativeRoughtness = RelativeRoughtness(pipe.Roughtness, internalDiameter);
            double lamda = Lamda(pipe.Roughtness, relativeRoughtness, reynoldsNumber);
            double velocityPressure = VelocityPressure(velocity, mediumDensity);
            double specificFrictionalHeadLoss = SpecificFrictionalHeadLoss(internalDiameter, lamda, velocityPressure);
            // Returns the specific loss per metre at the given size, not a total resistance.
            // CalculateReducerResistanceAsSize multiplies it by a length.
            result = specificFrictionalHeadLoss;
            return result;
        }
        /// <summary>
        /// 計算異徑的阻力
        /// </summary>
        /// <param name="pipe">存放管道的類</param>
        /// <param name="sizeIndex">管道口徑指數</param>
        /// <param name="mediumDensity">介質密度</param>
        /// <param name="mediumViscosity">介質黏度</param>
        /// <returns>異徑的阻力</returns>
        public static double CalculateReducerResistanceAsSize(Pipe pipe, int sizeIndex, double mediumDensity, double mediumViscosity)
        {
            double result;
            // The reducer's equivalent length for the given size index also comes straight from
            // the database.
            string conditionString = string.Format("select equalLength from equal_length where {0}=@sizeIndex", "Reducer");
            SqlParameter[] parameters = new SqlParameter[] { new SqlParameter("@sizeIndex", sizeIndex) };
            double equalLenght = Convert.ToDouble(DataAccess3.SqlRunner.ExecuteScalarQuery(conditionString, CommandType.Text, parameters));
            double resistance = IntReducerResistance(pipe, sizeIndex, mediumDensity, mediumViscosity);
            // Reducer resistance is the equivalent length times the specific loss at the same
            // size. For example, 1.5 m at 120 per metre gives 180.
            result = equalLenght * resistance;
            return result;
        }
        #endregion
    }
}
