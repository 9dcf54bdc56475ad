/*
 * Writes a PDF calculation report for a pipe network drawn on the canvas of the selected tab.
 * CreateSimplePdfFile first gathers system-wide figures from the loops and print units. It then
 * walks the canvas children once per table, reads House, Pipe, BalanceValve and DiffPressureValve
 * elements, and turns their properties into iTextSharp table cells. Four tables always appear:
 * flow, resistance, equivalent length and final result. Four more appear only when ModelCheck
 * reports the matching valve or orifice kind, and two summary paragraphs close the report. The
 * writer and footer are attached before Open, and the finally block closes the document on every
 * exit path.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Collections.Generic;
using System.Windows.Controls;
using ZALVALIX.ClassLibrary;
using ZALVALIX.CalculateOperate;
using ZALVALIX.BuildModeOperate;
using ZALVALIX.ToModelAndPrint;
using App.Canvases;
using iTextSharp.text;
using iTextSharp.text.pdf;


namespace ZALVALIX.CreateReports
{
    /// <summary>
    /// Holds no fields, so every value the report uses comes from the arguments and the canvas, and
    /// calls share nothing between them.
    /// </summary>
    public static class CreatePdfFile
    {

        /// <summary>
        /// Builds projectFilePath\projectName.pdf from the canvas inside tabControl's selected tab,
        /// plus the precomputed PrintUnitList and WholeLoops. The canvas elements are only read
        /// here, never assigned. On success a message box shows the output path. A
        /// DocumentException is shown and rethrown. An IOException is shown and swallowed, so the
        /// caller returns normally.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CreateSimplePdfFile(TabControl tabControl, string projectName, List<PrintUnit> PrintUnitList, List<List<Pipe>> WholeLoops, string projectFilePath)
        {
            #region 计算参数
            // The four flags only decide whether tables four to seven are written; the rows inside
            // those tables still come from the canvas walk.
            bool hasDiffPressureValve = ModelCheck.IsSystemHasDiffPressureValve(WholeLoops);
            bool hasBalanceValve = ModelCheck.IsSystemHasBalanceValve(WholeLoops);
            bool hasRestrictionOrifice = ModelCheck.IsSystemHasRestrictionOrifice(WholeLoops);
            bool hasAddBalanceValve = ModelCheck.IsSystemHasAddBalanceValve(WholeLoops);
            // Loop-wide maximum resistance, used only in the closing summary line with two
            // decimals and a Pa unit.
            double MaxResistance = BalanceCalculates.CalculateWholeLoopListMaxResistance(tabControl, WholeLoops);
            // Largest NotBalanceNumber across the print units, starting from zero. An empty list
            // or all-negative values leave it at 0, and values 1, 3, 2 give 3, printed as 3.00 in
            // the summary.
            double NotBalVMax = 0;
            for (int B = 0; B < PrintUnitList.Count; B++)
            {
                if (NotBalVMax < PrintUnitList[B].NotBalanceNumber)
                    NotBalVMax = PrintUnitList[B].NotBalanceNumber;
            }
            #endregion

            // A4 is 595 by 842 points, and the margins are left 72, right 36, top 45 and bottom
            // 36, so a table at Width 100 spans 595 - 108 = 487 points.
            Document document = new Document(PageSize.A4, 72, 36, 45, 36);//1inch=72point
            // With projectFilePath C:\a and projectName P the target is C:\a\P.pdf;
            // FileMode.Create below overwrites any existing file of that name.
            string fileName = projectFilePath + "\\" + projectName + ".pdf";
            // Only DocumentException and IOException are caught below; any other exception leaves
            // the method with no message box, after finally has closed the document.
            try
            {
                //创建字体
                BaseFont baseFont = BaseFont.CreateFont(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Fonts), "simsun.ttc") + ",1", BaseFont.IDENTITY_H, BaseFont.NOT_EMBEDDED);
                // The font is taken from the Windows font folder. simsun.ttc,1 selects the second face in the TrueType collection. IDENTITY_H is
                // needed for Chinese glyphs. Because the font is NOT_EMBEDDED, the viewer must
                // have the font installed to show the text.
                iTextSharp.text.Font chFont = new iTextSharp.text.Font(baseFont, 10, iTextSharp.text.Font.NORMAL);//有这个字体的变量就可以出来中文了
                // chFont (10 pt) is for titles, and chFont2 (8 pt) is for headers and Chinese
                // text. enFont2 (8 pt Times Roman) is for numeric and node-number cells. Times
                // Roman has no Chinese glyphs, so any Chinese text must use the base-font
                // variants.
                iTextSharp.text.Font chFont2 = new iTextSharp.text.Font(baseFont, 8, iTextSharp.text.Font.NORMAL);
                // enFont2 does not use the Windows font file, so data cells in it render even
                // without the embedded Chinese face.
                iTextSharp.text.Font enFont2 = new iTextSharp.text.Font(iTextSharp.text.Font.TIMES_ROMAN, 8, iTextSharp.text.Font.NORMAL);
                
                //创建文档
                PdfWriter.GetInstance(document, new FileStream(fileName, FileMode.Create));
                // The footer phrase is empty and numbering is on, so each footer shows only the
                // page number. Setting it before Open lets the first page carry it too.
                HeaderFooter footer = new HeaderFooter(new Phrase("", chFont2), true);
                footer.Border = iTextSharp.text.Rectangle.NO_BORDER;
                document.Footer = footer;
                document.Open();//打开文档


                // Table 1 has one row per House on the canvas, giving its node number, heat load
                // and pressure drop.
                string strTitle1 = projectName + "  管道流量计算数据";
                // Each table begins on a fresh page. NewPage on a page that is still empty does
                // not add a blank page.
                document.NewPage();
                //创建表格(1inch == 25.4mm == 72pt)
                Table aTable1 = new Table(4);                               //创建表格
                // The padding, zero spacing and grey title cell here are repeated for every table
                // below, so a change in look has to be copied to each of them.
                aTable1.Padding = 4;                                        //设置表格单元四侧的间距
                aTable1.Spacing = 0;                                        //设置单元格之间的间距
                // Widths are relative weights, not points. Here 4, 6, 10 and 10 sum to 30, so the
                // first column gets 4/30 of the 487-point width, about 65 points.
                float[] Width1 = { 4, 6, 10, 10 };                         //设置表格每一列的宽度
                aTable1.Widths = Width1;     
                aTable1.Width = 100;                               //表格占页面宽度的百分比

                #region 向表格中添加数据；
                //添加表格的标题和表头
                Cell cell = new Cell(new Phrase(strTitle1, chFont));      //创建单元格，设置标题栏
                cell.HorizontalAlignment = Element.ALIGN_CENTER;            //设置单元格的横向排列方式---Element.ALIGN_CENTER表示居中
                cell.Leading = 15;                                          //设置单元格的高度
                // Colspan equals the column count, 4, so the title fills the whole first row and
                // the header cells start on a new row.
                cell.Colspan = 4;                                           //同一行的单元格合并数
                cell.Border = iTextSharp.text.Rectangle.NO_BORDER;
                cell.BackgroundColor = new BaseColor(192, 192, 192);
                aTable1.AddCell(cell);                          //将标题加入表格

                // These defaults affect the header and data cells added from here on, not the
                // title cell already added with its own settings.
                aTable1.DefaultColspan = 1;                                 //设置同一行的单元格合并数
                aTable1.DefaultHorizontalAlignment = Element.ALIGN_CENTER;  //设置单元格的横向排列方式---Element.ALIGN_CENTER表示居中
                aTable1.DefaultVerticalAlignment = Element.ALIGN_CENTER;    //设置单元格的竖向排列方式
                aTable1.AddCell(new Phrase("序号", chFont2));
                aTable1.AddCell(new Phrase("节点号", chFont2));
                aTable1.AddCell(new Phrase("热负荷(w)", chFont2));
                aTable1.AddCell(new Phrase("阻力(Pa)", chFont2));

                //向表格中批量添加数据
                Canvas cav0 = new Canvas();
                // The same canvas serves every table. Each table walks Children again in the same
                // order, so rows follow the order of the canvas children, not the node numbers.
                cav0 = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
                int k = 0;
                // Children holds all drawn element types; the type test below keeps only houses.
                foreach (var t in cav0.Children)
                {
                    // This is an exact type comparison, so an element of a class derived from
                    // House would be skipped.
                    if (t.GetType() == typeof(House))
                    {
                        // k is incremented before use, so rows are numbered from 1.
                        k += 1;
                        House cc = t as House;
                        string strk = k.ToString();
                        // Heat load and pressure drop use plain ToString, so their decimals are
                        // printed unrounded, unlike the F-formatted pipe figures in the later
                        // tables.
                        string strHeatingLoad = cc.HeatingLoad.ToString();
                        string strPressureDrop = cc.PressureDrop.ToString();
                        aTable1.AddCell(new Phrase(strk, enFont2));
                        aTable1.AddCell(new Phrase(cc.HouseNumber, enFont2));
                        aTable1.AddCell(new Phrase(strHeatingLoad, enFont2));
                        aTable1.AddCell(new Phrase(strPressureDrop, enFont2));
                    }
                }

                // This table has no EndHeaders call, so its header row is not repeated if the list
                // runs onto another page.
                document.Add(aTable1);
                #endregion
                #region 向表格中添加数据
                //添加表格的标题和表头
                string strTitle2 = projectName + "  管道阻力计算数据";
                // Table 2 has one row per Pipe on the canvas, with its size, flow and resistance
                // figures.
                document.NewPage();
                //创建表格(1inch == 25.4mm == 72pt)
                Table aTable2 = new Table(12);                               //创建表格
                aTable2.Padding = 4;                                        //设置表格单元四侧的间距
                aTable2.Spacing = 0;                                        //设置单元格之间的间距
                // There are twelve weights for twelve columns; the array length has to match the
                // column count given to the constructor.
                float[] Width2 = { 4, 6, 10, 10, 9, 6, 7, 8, 10, 10, 10, 10 };                         //设置表格每一列的宽度
                aTable2.Widths = Width2;     
                aTable2.Width = 100;                               //表格占页面宽度的百分比

                #region 向表格中添加数据；
                //添加表格的标题和表头
                Cell cell2 = new Cell(new Phrase(strTitle2, chFont));      //创建单元格，设置标题栏
                cell2.HorizontalAlignment = Element.ALIGN_CENTER;            //设置单元格的横向排列方式---Element.ALIGN_CENTER表示居中
                cell2.Leading = 15;                                          //设置单元格的高度
                // The title spans all twelve columns.
                cell2.Colspan = 12;                                           //同一行的单元格合并数
                cell2.Border = iTextSharp.text.Rectangle.NO_BORDER;
                cell2.BackgroundColor = new BaseColor(192, 192, 192);
                aTable2.AddCell(cell2);                          //将标题加入表格

                aTable2.DefaultColspan = 1;                                 //设置同一行的单元格合并数
                aTable2.DefaultHorizontalAlignment = Element.ALIGN_CENTER;  //设置单元格的横向排列方式---Element.ALIGN_CENTER表示居中
                aTable2.DefaultVerticalAlignment = Element.ALIGN_CENTER;    //设置单元格的竖向排列方式
                aTable2.AddCell(new Phrase("序号", chFont2));
                aTable2.AddCell(new Phrase("节点号", chFont2));
                aTable2.AddCell(new Phrase("管径选择", chFont2));
                aTable2.AddCell(new Phrase("热负荷W", chFont2));
                aTable2.AddCell(new Phrase("流量Kg/s", chFont2));
                aTable2.AddCell(new Phrase("流速:m/s", chFont2));
                aTable2.AddCell(new Phrase("比摩阻Pa/m", chFont2));
                aTable2.AddCell(new Phrase("管长(m)", chFont2));
                aTable2.AddCell(new Phrase("沿线阻力", chFont2));
                aTable2.AddCell(new Phrase("当量长度(m)", chFont2));
                aTable2.AddCell(new Phrase("局部阻力", chFont2));
                aTable2.AddCell(new Phrase("总阻力", chFont2));

                // EndHeaders marks the title and header rows as the table header, so they repeat
                // at the top of every page the pipe list runs onto.
                aTable2.EndHeaders();
                //向表格中批量添加数据
                int l = 0;
                // Only Pipe elements count toward l, so houses and valves between pipes do not
                // create gaps in the numbering.
                foreach (var t in cav0.Children)
                {
                    if (t.GetType() == typeof(Pipe))
                    {
                        l += 1;
                        Pipe cc = t as Pipe;
                        string strl = l.ToString();
                        string PIRPM;
                        // The size shown is the user-chosen size when IsSetPipeSize is true, and
                        // the calculated size otherwise. Tables 3, 6 and 7 use the same rule, and
                        // tables 4 and 5 apply it to the owning pipe.
                        if (cc.IsSetPipeSize)
                            PIRPM = cc.SetPipeSize;
                        else
                            PIRPM = cc.CalculationSize;
                        // HeatLoad uses plain ToString, while the figures after it use F.
                        string HeatLoad = cc.HeatLoad.ToString();
                        // F is fixed-point with the culture's default digit count, typically two,
                        // so 0.12345 prints as 0.12 and 7 prints as 7.00.
                        string Flow = cc.Flow.ToString("F");
                        string Velocity = cc.Velocity.ToString("F");
                        string SpecificFrictionalHeadLoss = cc.SpecificFrictionalHeadLoss.ToString("F");
                        string str = cc.Length.ToString("F");
                        string OnWayResistance = cc.OnWayResistance.ToString("F");
                        // This total is also printed in the last column of table 3, next to the
                        // per-fitting lines.
                        string TotalEqualLenght = cc.TotalEqualLenght.ToString("F");
                        string TotalFittingResistance = cc.TotalFittingResistance.ToString("F");
                        string TotalResistance = cc.TotalResistance.ToString("F");
                        aTable2.AddCell(new Phrase(strl, enFont2));
                        aTable2.AddCell(new Phrase(cc.PipeNumber, enFont2));
                        aTable2.AddCell(new Phrase(PIRPM, enFont2));
                        aTable2.AddCell(new Phrase(HeatLoad, enFont2));
                        aTable2.AddCell(new Phrase(Flow, enFont2));
                        aTable2.AddCell(new Phrase(Velocity, enFont2));
                        aTable2.AddCell(new Phrase(SpecificFrictionalHeadLoss, enFont2));
                        aTable2.AddCell(new Phrase(str, enFont2));
                        aTable2.AddCell(new Phrase(OnWayResistance, enFont2));
                        aTable2.AddCell(new Phrase(TotalEqualLenght, enFont2));
                        aTable2.AddCell(new Phrase(TotalFittingResistance, enFont2));
                        aTable2.AddCell(new Phrase(TotalResistance, enFont2));
                    }
                }

                document.Add(aTable2);
                #endregion
                #endregion

                #region 创建第三个表格和第三个页面
                // Table 3 gives each pipe's equivalent length, with one multi-line cell listing
                // each fitting kind that is present.
                string strTitle3 = projectName + "  管道当量长度计算数据";
                document.NewPage();

                //创建表格(1inch == 25.4mm == 72pt)
                Table aTable3 = new Table(5);                               //创建表格
                aTable3.Padding = 4;                                        //设置表格单元四侧的间距
                aTable3.Spacing = 0;                                        //设置单元格之间的间距
                // The fourth column gets 64 of the 100 weight units because it holds the fitting
                // list, which can run to many lines.
                float[] Width3 = { 6, 10, 10, 64, 10 };                         //设置表格每一列的宽度
                aTable3.Widths = Width3;
                aTable3.Width = 100;                               //表格占页面宽度的百分比
                document.Add(aTable3);
                #region 向表格中添加数据；
                //添加表格的标题和表头
                Cell cell3 = new Cell(new Phrase(strTitle3, chFont));      //创建单元格，设置标题栏
                cell3.HorizontalAlignment = Element.ALIGN_CENTER;            //设置单元格的横向排列方式---Element.ALIGN_CENTER表示居中
                cell3.Leading = 15;                                          //设置单元格的高度
                cell3.Colspan = 5;                                           //同一行的单元格合并数
                cell3.Border = iTextSharp.text.Rectangle.NO_BORDER;
                cell3.BackgroundColor = new BaseColor(192, 192, 192);
                aTable3.AddCell(cell3);                          //将标题加入表格

                aTable3.DefaultColspan = 1;                                 //设置同一行的单元格合并数
                aTable3.DefaultHorizontalAlignment = Element.ALIGN_CENTER;  //设置单元格的横向排列方式---Element.ALIGN_CENTER表示居中
                aTable3.DefaultVerticalAlignment = Element.ALIGN_CENTER;    //设置单元格的竖向排列方式
                aTable3.AddCell(new Phrase("序号", chFont2));
                aTable3.AddCell(new Phrase("节点号", chFont2));
                aTable3.AddCell(new Phrase("管径选择", chFont2));
                aTable3.AddCell(new Phrase("总管段当量长度", chFont2));
                aTable3.AddCell(new Phrase("总管段当量长度", chFont2));

                // The header repeats on each page that the fitting rows run onto.
                aTable3.EndHeaders();
                //批量添加数据
                int l_2 = 0;
                // l_2 counts pipes in the same order as table 2, so a pipe gets the same row
                // number in both tables while the canvas is unchanged.
                foreach (var t in cav0.Children)
                {
                    if (t.GetType() == typeof(Pipe))
                    {
                        l_2 += 1;
                        Pipe cc = t as Pipe;
                        string strl = l_2.ToString();
                        string PIRPM;
                        if (cc.IsSetPipeSize)
                            PIRPM = cc.SetPipeSize;
                        else
                            PIRPM = cc.CalculationSize;
                        #region 计算当量长度
                        // phElbow collects one line for each fitting kind whose count is above
                        // zero; a pipe with no fittings gets an empty cell.
                        Paragraph phElbow = new Paragraph();
                        // Elbows add two counts together. With IntElbowNumber 2, NodeToElbowNumber
                        // 1 and ElbowEqualLenght 0.5, the line shows quantity 3 and total 1.5 m.
                        if (cc.IntElbowNumber + cc.NodeToElbowNumber > 0)
                        {
                            string str0 = String.Format("弯头：数量={0}，当量长度：{1}(m)，当量总长度：{2}(m)", cc.IntElbowNumber + cc.NodeToElbowNumber, cc.ElbowEqualLenght, (cc.IntElbowNumber + cc.NodeToElbowNumber) * cc.ElbowEqualLenght);
                            phElbow.Add(new Paragraph(str0, chFont2));
                        }
                        // Each block prints the count, the unit equivalent length and their
                        // product. These values use plain formatting, so they keep full precision
                        // rather than two decimals.
                        if (cc.IntGateValveNumber > 0)
                        {
                            string str0 = String.Format("截止阀：数量={0}，当量长度：{1}(m)，当量总长度：{2}(m)", cc.IntGateValveNumber, cc.GateValveEqualLenght, cc.IntGateValveNumber * cc.GateValveEqualLenght);
                            phElbow.Add(new Paragraph(str0, chFont2));
                        }
                        if (cc.IntStopValveNumber > 0)
                        {
                            string str0 = String.Format("闸阀：数量={0}，当量长度：{1}(m)，当量总长度：{2}(m)", cc.IntStopValveNumber, cc.StopValveEqualLenght, cc.IntStopValveNumber * cc.StopValveEqualLenght);
                            phElbow.Add(new Paragraph(str0, chFont2));
                        }
                        if (cc.IntButterflyValveNumber > 0)
                        {
                            string str0 = String.Format("蝶阀：数量={0}，当量长度：{1}(m)，当量总长度：{2}(m)", cc.IntButterflyValveNumber, cc.ButterflyValveEqualLenght, cc.IntButterflyValveNumber * cc.ButterflyValveEqualLenght);
                            phElbow.Add(new Paragraph(str0, chFont2));
                        }
                        if (cc.SleeveCompNumber > 0)
                        {
                            string str0 = String.Format("套筒补偿器：数量={0}，当量长度：{1}(m)，当量总长度：{2}(m)", cc.SleeveCompNumber, cc.SleeveCompEqualLenght, cc.SleeveCompNumber * cc.SleeveCompEqualLenght);
                            phElbow.Add(new Paragraph(str0, chFont2));
                        }
                        if (cc.BellowsCompNumber > 0)
                        {
                            string str0 = String.Format("波纹补偿器（方形补偿器）：数量={0}，当量长度：{1}(m)，当量总长度：{2}(m)", cc.BellowsCompNumber, cc.BellowsCompEqualLenght, cc.BellowsCompNumber * cc.BellowsCompEqualLenght);
                            phElbow.Add(new Paragraph(str0, chFont2));
                        }

                        if (cc.Y_StrainerNumber > 0)
                        {
                            string str0 = String.Format("Y型过滤器：数量={0}，当量长度：{1}(m)，当量总长度：{2}(m)", cc.Y_StrainerNumber, cc.Y_StrainerEqualLenght, cc.Y_StrainerNumber * cc.Y_StrainerEqualLenght);
                            phElbow.Add(new Paragraph(str0, chFont2));
                        }
                        if (cc.DivisionStraightNumber > 0)
                        {
                            string str0 = String.Format("直流三通：数量={0}，当量长度：{1}(m)，当量总长度：{2}(m)", cc.DivisionStraightNumber, cc.DivisionStraightEqualLenght, cc.DivisionStraightNumber * cc.DivisionStraightEqualLenght);
                            phElbow.Add(new Paragraph(str0, chFont2));
                        }
                        if (cc.DivisionSideNumber > 0)
                        {
                            string str0 = String.Format("分支三通：数量={0}，当量长度：{1}(m)，当量总长度：{2}(m)", cc.DivisionSideNumber, cc.DivisionSideEqualLenght, cc.DivisionSideNumber * cc.DivisionSideEqualLenght);
                            phElbow.Add(new Paragraph(str0, chFont2));
                        }
                        if (cc.CombinationStraightNumber > 0)
                        {
                            string str0 = String.Format("合流三通直流数量={0}，当量长度:{1}(m)，当量总长度：{2}(m)", cc.CombinationStraightNumber, cc.CombinationStraightEqualLenght, cc.CombinationStraightNumber * cc.CombinationStraightEqualLenght);
                            phElbow.Add(new Paragraph(str0, chFont2));
                        }
                        if (cc.CombinationSideNumber > 0)
                        {
                            string str0 = String.Format("合流三通合流数量={0}，当量长度:{1}(m)，当量总长度：{2}(m)", cc.CombinationSideNumber, cc.CombinationSideEqualLenght, cc.CombinationSideNumber * cc.CombinationSideEqualLenght);
                            phElbow.Add(new Paragraph(str0, chFont2));
                        }
                        if (cc.DivisionTeeNumber > 0)
                        {
                            string str0 = String.Format("分流四通：数量={0}，当量长度:{1}(m)，当量总长度：{2}(m)", cc.DivisionTeeNumber, cc.DivisionTeeEqualLenght, cc.DivisionTeeNumber * cc.DivisionTeeEqualLenght);
                            phElbow.Add(new Paragraph(str0, chFont2));
                        }
                        if (cc.CombinationTeeNumber > 0)
                        {
                            string str0 = String.Format("混流四通：数量={0}，当量长度:{1}(m)，当量总长度：{2}(m)", cc.CombinationTeeNumber, cc.CombinationTeeEqualLenght, cc.CombinationTeeNumber * cc.CombinationTeeEqualLenght);
                            phElbow.Add(new Paragraph(str0, chFont2));
                        }
                        if (cc.ReducerNumber > 0)
                        {
                            string str0 = String.Format("异型管件（大小头）：数量={0}，当量长度:{1}(m)，当量总长度：{2}(m)", cc.ReducerNumber, cc.ReducerEqualLenght, cc.ReducerNumber * cc.ReducerEqualLenght);
                            phElbow.Add(new Paragraph(str0, chFont2));
                        }
                        #endregion
                        // The last column takes the pipe's own TotalEqualLenght rather than a sum
                        // of the products listed above.
                        string TotalEqualLenght = cc.TotalEqualLenght.ToString("F");

                        aTable3.AddCell(new Phrase(strl, chFont2));
                        aTable3.AddCell(new Phrase(cc.PipeNumber, chFont2));
                        aTable3.AddCell(new Phrase(PIRPM, chFont2));
                        // The Paragraph itself is added as the cell, which keeps each fitting on
                        // its own line inside one cell.
                        aTable3.AddCell(phElbow);
                        aTable3.AddCell(new Phrase(TotalEqualLenght, chFont2));
                    }
                }
                document.Add(aTable3);

                #endregion 向表格中添加数据；
                #endregion

                #region 创建第四个表格（平衡阀计算数据）
                // Table 4 has one row per BalanceValve element, with the number, size and flow
                // taken from the pipe that owns the valve.
                if (hasBalanceValve)
                {
                    string strTitle4 = projectName + "  平衡阀计算数据";
                    document.NewPage();

                    //创建表格(1inch == 25.4mm == 72pt)
                    Table aTable4 = new Table(9);                               //创建表格
                    aTable4.Padding = 4;                                        //设置表格单元四侧的间距
                    aTable4.Spacing = 0;                                        //设置单元格之间的间距
                    // Nine weights match the nine columns of this table.
                    float[] Width4 = { 4, 6, 8, 10, 8, 6, 6, 10, 12 };                         //设置表格每一列的宽度
                    aTable4.Widths = Width4;
                    aTable4.Width = 100;                               //表格占页面宽度的百分比
                    document.Add(aTable4);
                    #region 添加数据
                    Cell cell4 = new Cell(new Phrase(strTitle4, chFont));      //创建单元格，设置标题栏
                    cell4.HorizontalAlignment = Element.ALIGN_CENTER;            //设置单元格的横向排列方式---Element.ALIGN_CENTER表示居中
                    cell4.Leading = 15;                                          //设置单元格的高度
                    cell4.Colspan = 9;                                           //同一行的单元格合并数
                    cell4.Border = iTextSharp.text.Rectangle.NO_BORDER;
                    cell4.BackgroundColor = new BaseColor(192, 192, 192);
                    aTable4.AddCell(cell4);                          //将标题加入表格

                    aTable4.DefaultColspan = 1;                                 //设置同一行的单元格合并数
                    aTable4.DefaultHorizontalAlignment = Element.ALIGN_CENTER;  //设置单元格的横向排列方式---Element.ALIGN_CENTER表示居中
                    aTable4.DefaultVerticalAlignment = Element.ALIGN_CENTER;    //设置单元格的竖向排列方式
                    aTable4.AddCell(new Phrase("序号", chFont2));
                    aTable4.AddCell(new Phrase("节点号", chFont2));
                    aTable4.AddCell(new Phrase("管径选择", chFont2));
                    aTable4.AddCell(new Phrase("总管段流量：kg/s", chFont2));
                    aTable4.AddCell(new Phrase("型号选择", chFont2));
                    aTable4.AddCell(new Phrase("Kv", chFont2));
                    aTable4.AddCell(new Phrase("阀权度", chFont2));
                    aTable4.AddCell(new Phrase("阻力：Pa", chFont2));
                    aTable4.AddCell(new Phrase("附加阻力", chFont2));

                    aTable4.EndHeaders();
                    //批量添加数据
                    int Bl = 0;
                    foreach (var t in cav0.Children)
                    {
                        // This exact type test skips elements of classes derived from
                        // BalanceValve.
                        if (t.GetType() == typeof(BalanceValve))
                        {
                            BalanceValve cc = t as BalanceValve;
                            Bl += 1;
                            // The owning pipe fills the node, size and flow columns, and the valve
                            // itself supplies the model size, Kv, authority and resistances.
                            Pipe p = PipeOperate.FindFatherPipeOfBalanceValve(cav0, cc);
                            string strBl = Bl.ToString();
                            string PIRPM;
                            if (p.IsSetPipeSize)
                                PIRPM = p.SetPipeSize;
                            else
                                PIRPM = p.CalculationSize;
                            string Flow = p.Flow.ToString("F");
                            string Kv = cc.Kv.ToString("F");
                            string Authority = cc.Authority.ToString("F");
                            string Resistance = cc.Resistance.ToString("F");
                            // The printed additional resistance is twice the stored value, so
                            // 150.5 prints as 301.00. Tables 5 and 7 double it the same way.
                            string AdditionalResistance = (cc.AdditionalResistance * 2).ToString("F");

                            aTable4.AddCell(new Phrase(strBl, enFont2));
                            aTable4.AddCell(new Phrase(p.PipeNumber, enFont2));
                            aTable4.AddCell(new Phrase(PIRPM, enFont2));
                            aTable4.AddCell(new Phrase(Flow, enFont2));
                            aTable4.AddCell(new Phrase(cc.Size, enFont2));
                            aTable4.AddCell(new Phrase(Kv, enFont2));
                            aTable4.AddCell(new Phrase(Authority, enFont2));
                            aTable4.AddCell(new Phrase(Resistance, enFont2));
                            aTable4.AddCell(new Phrase(AdditionalResistance, enFont2));
                        }
                    }
                    document.Add(aTable4);
                    #endregion
                }
                #endregion 创建第四个表格（平衡阀计算数据）

                #region 创建第五个表格（压差计算数据）
                // Table 5 uses the same owning-pipe lookup as table 4 for differential pressure
                // valves, but shows the work and control pressures instead of Kv and authority.
                if (hasDiffPressureValve)
                {
                    string strTitle5 = projectName + "  压差控制阀计算数据";
                    document.NewPage();

                    //创建表格(1inch == 25.4mm == 72pt)
                    Table aTable5 = new Table(8);                               //创建表格
                    aTable5.Padding = 4;                                        //设置表格单元四侧的间距
                    aTable5.Spacing = 0;                                        //设置单元格之间的间距
                    float[] Width5 = { 4, 6, 8, 10, 8, 10, 10, 12 };                         //设置表格每一列的宽度
                    aTable5.Widths = Width5;
                    aTable5.Width = 100;                               //表格占页面宽度的百分比
                    document.Add(aTable5);

                    #region 添加数据
                    Cell cell5 = new Cell(new Phrase(strTitle5, chFont));      //创建单元格，设置标题栏
                    cell5.HorizontalAlignment = Element.ALIGN_CENTER;            //设置单元格的横向排列方式---Element.ALIGN_CENTER表示居中
                    cell5.Leading = 15;                                          //设置单元格的高度
                    cell5.Colspan = 8;                                           //同一行的单元格合并数
                    cell5.Border = iTextSharp.text.Rectangle.NO_BORDER;
                    cell5.BackgroundColor = new BaseColor(192, 192, 192);
                    aTable5.AddCell(cell5);                          //将标题加入表格

                    aTable5.DefaultColspan = 1;                                 //设置同一行的单元格合并数
                    aTable5.DefaultHorizontalAlignment = Element.ALIGN_CENTER;  //设置单元格的横向排列方式---Element.ALIGN_CENTER表示居中
                    aTable5.DefaultVerticalAlignment = Element.ALIGN_CENTER;    //设置单元格的竖向排列方式
                    aTable5.AddCell(new Phrase("序号", chFont2));
                    aTable5.AddCell(new Phrase("节点号", chFont2));
                    aTable5.AddCell(new Phrase("管径选择", chFont2));
                    aTable5.AddCell(new Phrase("总管段流量：kg/s", chFont2));
                    aTable5.AddCell(new Phrase("型号选择", chFont2));
                    aTable5.AddCell(new Phrase("工作压差", chFont2));
                    aTable5.AddCell(new Phrase("控制压差", chFont2));
                    aTable5.AddCell(new Phrase("附加阻力", chFont2));

                    aTable5.EndHeaders();

                    //向表格中批量添加数据
                    int Dl = 0;
                    foreach (var t in cav0.Children)
                    {
                        if (t.GetType() == typeof(DiffPressureValve))
                        {
                            DiffPressureValve cc = t as DiffPressureValve;

                            Dl += 1;
                            // Node number, size and flow come from this pipe, not from the valve.
                            Pipe p = PipeOperate.FindFatherPipeOfDiffPressureValve(cav0, cc);
                            string strl = Dl.ToString();
                            string PIRPM;
                            if (p.IsSetPipeSize)
                                PIRPM = p.SetPipeSize;
                            else
                                PIRPM = p.CalculationSize;
                            string Flow = p.Flow.ToString("F");
                            string MaxPressure = cc.WorkPressure.ToString("F");
                            string ControlPressure = cc.ControlPressure.ToString("F");
                            string AdditionalResistance = (cc.AdditionalResistance * 2).ToString("F");

                            aTable5.AddCell(new Phrase(strl, enFont2));
                            aTable5.AddCell(new Phrase(p.PipeNumber, enFont2));
                            aTable5.AddCell(new Phrase(PIRPM, enFont2));
                            aTable5.AddCell(new Phrase(Flow, enFont2));
                            aTable5.AddCell(new Phrase(cc.Size, enFont2));
                            aTable5.AddCell(new Phrase(MaxPressure, enFont2));
                            aTable5.AddCell(new Phrase(ControlPressure, enFont2));
                            aTable5.AddCell(new Phrase(AdditionalResistance, enFont2));

                        }
                    }
                    document.Add(aTable5);
                    #endregion
                }
                #endregion 创建第五个表格（压差计算数据）

                #region 创建第六个表格（限流孔板计算数据）
                // Table 6 takes its rows from Pipe elements whose HasRestrictionOrifice is true,
                // so no separate element lookup is needed.
                if (hasRestrictionOrifice)
                {
                    string strTitle6 = projectName + "  限流孔板阻力计算数据";
                    document.NewPage();

                    //创建表格(1inch == 25.4mm == 72pt)
                    Table aTable6 = new Table(9);                               //创建表格
                    aTable6.Padding = 4;                                        //设置表格单元四侧的间距
                    aTable6.Spacing = 0;                                        //设置单元格之间的间距
                    float[] Width6 = { 4, 8, 9, 10, 10, 10, 9, 10, 10 };                         //设置表格每一列的宽度
                    aTable6.Widths = Width6;
                    aTable6.Width = 100;                               //表格占页面宽度的百分比
                    #region 添加数据
                    Cell cell6 = new Cell(new Phrase(strTitle6, chFont));      //创建单元格，设置标题栏
                    cell6.HorizontalAlignment = Element.ALIGN_CENTER;            //设置单元格的横向排列方式---Element.ALIGN_CENTER表示居中
                    cell6.Leading = 15;                                          //设置单元格的高度
                    cell6.Colspan = 9;                                           //同一行的单元格合并数
                    cell6.Border = iTextSharp.text.Rectangle.NO_BORDER;
                    cell6.BackgroundColor = new BaseColor(192, 192, 192);
                    aTable6.AddCell(cell6);                          //将标题加入表格

                    aTable6.DefaultColspan = 1;                                 //设置同一行的单元格合并数
                    aTable6.DefaultHorizontalAlignment = Element.ALIGN_CENTER;  //设置单元格的横向排列方式---Element.ALIGN_CENTER表示居中
                    aTable6.DefaultVerticalAlignment = Element.ALIGN_CENTER;    //设置单元格的竖向排列方式
                    aTable6.AddCell(new Phrase("序号", chFont2));
                    aTable6.AddCell(new Phrase("节点号", chFont2));
                    aTable6.AddCell(new Phrase("管径选择", chFont2));
                    aTable6.AddCell(new Phrase("总管段流量：kg/s", chFont2));
                    aTable6.AddCell(new Phrase("雷诺数", chFont2));
                    aTable6.AddCell(new Phrase("比摩阻", chFont2));
                    aTable6.AddCell(new Phrase("阻抗当量直径与管道内径之比", chFont2));
                    aTable6.AddCell(new Phrase("阻抗当量直径/mm", chFont2));
                    aTable6.AddCell(new Phrase("阻力：Pa", chFont2));
                    aTable6.EndHeaders();

                    //批量添加数据
                    int Rl = 1;
                    // Rl starts at 1 and increments after each written row. Numbering therefore
                    // counts orifice pipes only and differs from tables 2 and 3; the node-number
                    // column links the rows.
                    foreach (var t in cav0.Children)
                    {
                        if (t.GetType() == typeof(Pipe))
                        {
                            Pipe cc = t as Pipe;
                            // Pipes without an orifice are skipped and do not advance Rl.
                            if (cc.HasRestrictionOrifice)
                            {
                                string strl = Rl.ToString();
                                string PIRPM;
                                if (cc.IsSetPipeSize)
                                    PIRPM = cc.SetPipeSize;
                                else
                                    PIRPM = cc.CalculationSize;
                                //向表格中批量添加数据
                                string Flow = cc.Flow.ToString("F");
                                string ReynoldsNumber = cc.ReynoldsNumber.ToString("F");
                                string SpecificFrictionalHeadLoss = cc.SpecificFrictionalHeadLoss.ToString("F");
                                // The ratio of orifice diameter to internal diameter is shown to
                                // three decimals, so 25 over 50 prints as 0.500.
                                string RestrictionOrificeDiameterVSInternalDiamer = (cc.RestrictionOrificeDiameter / cc.InternalDiameter).ToString("F3");
                                string RestrictionOrificeDiameter = cc.RestrictionOrificeDiameter.ToString("F");
                                string RestrictionOrificeResistance = cc.RestrictionOrificeResistance.ToString("F");

                                aTable6.AddCell(new Phrase(strl, enFont2));
                                aTable6.AddCell(new Phrase(cc.PipeNumber, enFont2));
                                aTable6.AddCell(new Phrase(PIRPM, enFont2));
                                aTable6.AddCell(new Phrase(Flow, enFont2));
                                aTable6.AddCell(new Phrase(ReynoldsNumber, enFont2));
                                aTable6.AddCell(new Phrase(SpecificFrictionalHeadLoss, enFont2));
                                aTable6.AddCell(new Phrase(RestrictionOrificeDiameterVSInternalDiamer, enFont2));
                                aTable6.AddCell(new Phrase(RestrictionOrificeDiameter, enFont2));
                                aTable6.AddCell(new Phrase(RestrictionOrificeResistance, enFont2));
                                Rl += 1;
                            }
                        }
                    }
                    document.Add(aTable6);
                    #endregion
                }
                #endregion 创建第六个表格（限流孔板计算数据）

                #region 创建第七个表格（追加平衡阀计算数据）
                // Like table 6, table 7 reads flagged Pipe elements directly and uses the pipe's
                // own AddBalanceValve properties for the valve columns.
                if (hasAddBalanceValve)
                {
                    string strTitle7 = projectName + "  追加平衡阀阻力计算数据";
                    document.NewPage();

                    //创建表格(1inch == 25.4mm == 72pt)
                    Table aTable7 = new Table(8);                               //创建表格
                    aTable7.Padding = 4;                                        //设置表格单元四侧的间距
                    aTable7.Spacing = 0;                                        //设置单元格之间的间距
                    float[] Width7 = { 4, 6, 8, 10, 8, 6, 10, 12 };                         //设置表格每一列的宽度
                    aTable7.Widths = Width7;
                    aTable7.Width = 100;                               //表格占页面宽度的百分比
                    document.Add(aTable7);
                    #region 添加数据
                    Cell cell7 = new Cell(new Phrase(strTitle7, chFont));      //创建单元格，设置标题栏
                    cell7.HorizontalAlignment = Element.ALIGN_CENTER;            //设置单元格的横向排列方式---Element.ALIGN_CENTER表示居中
                    cell7.Leading = 15;                                          //设置单元格的高度
                    cell7.Colspan = 8;                                           //同一行的单元格合并数
                    cell7.Border = iTextSharp.text.Rectangle.NO_BORDER;
                    cell7.BackgroundColor = new BaseColor(192, 192, 192);
                    aTable7.AddCell(cell7);                          //将标题加入表格

                    aTable7.DefaultColspan = 1;                                 //设置同一行的单元格合并数
                    aTable7.DefaultHorizontalAlignment = Element.ALIGN_CENTER;  //设置单元格的横向排列方式---Element.ALIGN_CENTER表示居中
                    aTable7.DefaultVerticalAlignment = Element.ALIGN_CENTER;    //设置单元格的竖向排列方式
                    aTable7.AddCell(new Phrase("序号", chFont2));
                    aTable7.AddCell(new Phrase("节点号", chFont2));
                    aTable7.AddCell(new Phrase("管径选择", chFont2));
                    aTable7.AddCell(new Phrase("总管段流量：kg/s", chFont2));
                    aTable7.AddCell(new Phrase("型号选择", chFont2));
                    aTable7.AddCell(new Phrase("Kv", chFont2));
                    aTable7.AddCell(new Phrase("阻力：Pa", chFont2));
                    aTable7.AddCell(new Phrase("附加阻力", chFont2));

                    aTable7.EndHeaders();

                    //向表格中批量添加数据
                    int Al = 1;
                    // Al follows the same 1-based, flagged-only numbering as Rl in table 6.
                    foreach (var t in cav0.Children)
                    {
                        if (t.GetType() == typeof(Pipe))
                        {
                            Pipe cc = t as Pipe;
                            if (cc.HasAddBalanceValve)
                            {
                                string strl = Al.ToString();
                                string PIRPM;
                                if (cc.IsSetPipeSize)
                                    PIRPM = cc.SetPipeSize;
                                else
                                    PIRPM = cc.CalculationSize;
                                string Flow = cc.Flow.ToString("F");
                                string Kv = cc.AddBalanceValveKv.ToString("F");
                                string Resistance = cc.AddBalnceValveResistance.ToString("F");
                                // The value is doubled here as in tables 4 and 5.
                                string AdditionalResistance = (cc.AddBalanceValveAdditionalResistance * 2).ToString("F");

                                aTable7.AddCell(new Phrase(strl, enFont2));
                                aTable7.AddCell(new Phrase(cc.PipeNumber, enFont2));
                                aTable7.AddCell(new Phrase(PIRPM, enFont2));
                                aTable7.AddCell(new Phrase(Flow, enFont2));
                                aTable7.AddCell(new Phrase(cc.AddBalanceValveSize, enFont2));
                                aTable7.AddCell(new Phrase(Kv, enFont2));
                                aTable7.AddCell(new Phrase(Resistance, enFont2));
                                aTable7.AddCell(new Phrase(AdditionalResistance, enFont2));

                                Al += 1;
                            }
                        }
                    }
                    document.Add(aTable7);
                    #endregion
                }
                #endregion 创建第七个表格（追加平衡阀计算数据）
                #region 创建第八个表格（最终结果）
                {
                    // Table 8 is always written. Each PrintUnit takes two rows comparing two
                    // pipes' resistances, with one shared control-state figure.
                    string strTitle8 = projectName + "  最终结果";
                    document.NewPage();

                    //创建表格(1inch == 25.4mm == 72pt)
                    Table aTable4 = new Table(4);                               //创建表格
                    aTable4.Padding = 4;                                        //设置表格单元四侧的间距
                    aTable4.Spacing = 0;                                        //设置单元格之间的间距
                    // Four weights match the four columns, and the sequence column is the
                    // narrowest.
                    float[] Width4 = { 4, 10, 10, 10 };                         //设置表格每一列的宽度
                    aTable4.Widths = Width4;
                    aTable4.Width = 100;                               //表格占页面宽度的百分比
                    document.Add(aTable4);
                    #region 添加数据
                    Cell cell4 = new Cell(new Phrase(strTitle8, chFont));      //创建单元格，设置标题栏
                    cell4.HorizontalAlignment = Element.ALIGN_CENTER;            //设置单元格的横向排列方式---Element.ALIGN_CENTER表示居中
                    cell4.Leading = 15;                                          //设置单元格的高度
                    cell4.Colspan = 4;                                           //同一行的单元格合并数
                    cell4.Border = iTextSharp.text.Rectangle.NO_BORDER;
                    cell4.BackgroundColor = new BaseColor(192, 192, 192);
                    aTable4.AddCell(cell4);                          //将标题加入表格

                    aTable4.DefaultColspan = 1;                                 //设置同一行的单元格合并数
                    aTable4.DefaultHorizontalAlignment = Element.ALIGN_CENTER;  //设置单元格的横向排列方式---Element.ALIGN_CENTER表示居中
                    aTable4.DefaultVerticalAlignment = Element.ALIGN_CENTER;    //设置单元格的竖向排列方式
                    aTable4.AddCell(new Phrase("序号", chFont2));
                    aTable4.AddCell(new Phrase("阀门", chFont2));
                    aTable4.AddCell(new Phrase("阻力", chFont2));
                    aTable4.AddCell(new Phrase("控制状态", chFont2));

                    // The title and header rows repeat on each page that the print units run onto.
                    aTable4.EndHeaders();
                    //批量添加数据
                    for (var c = 0; c < PrintUnitList.Count; c++)
                    {
                        // Each unit fills two rows. Row one holds the sequence number (spanning
                        // two rows), PipeNumber1, Resistance1 and the control state (spanning two
                        // rows). Row two then fills only the two free middle cells with
                        // PipeNumber2 and Resistance2, so the AddCell order below must follow this
                        // layout.
                        var strN = (c + 1).ToString();
                        var strP1 = PrintUnitList[c].PipeNumber1;
                        var strP2 = PrintUnitList[c].PipeNumber2;
                        var strR1 = PrintUnitList[c].Resistance1.ToString("F");
                        var strR2 = PrintUnitList[c].Resistance2.ToString("F");
                        // NotBalanceNumber is printed in fixed-point, so 2 becomes 2.00.
                        var pc = PrintUnitList[c].NotBalanceNumber.ToString("F");

                        Cell Pc = new Cell(new Phrase(strN, enFont2));
                        Pc.VerticalAlignment = Element.ALIGN_CENTER;
                        // Rowspan 2 reserves the first column of the next row, so the second row's
                        // cells land in the middle columns.
                        Pc.Rowspan = 2;
                        aTable4.AddCell(Pc);                     //添加序号
                        aTable4.AddCell(new Phrase(strP1, enFont2));
                        aTable4.AddCell(new Phrase(strR1, enFont2));
                        // Pc is reused for the control-state cell, which spans both rows in the
                        // last column.
                        Pc = new Cell(new Phrase(pc, enFont2));
                        Pc.VerticalAlignment = Element.ALIGN_CENTER;
                        Pc.Rowspan = 2;
                        aTable4.AddCell(Pc);                     //添加控制状态
                        aTable4.AddCell(new Phrase(strP2, enFont2));
                        aTable4.AddCell(new Phrase(strR2, enFont2));
                    }
                    document.Add(aTable4);
                    #endregion
                    #region 添加所有阀门最大阻力和气口的数目
                    // These summary lines under table 8 give the loop-wide maximum resistance and
                    // the largest NotBalanceNumber found at the start.
                    string str01 = "最大阻力:" + MaxResistance.ToString("F") + "Pa";
                    string str02 = "气口数量:" + NotBalVMax.ToString("F");
                    Paragraph p01 = new Paragraph();                         //创建段落对象
                    p01.Add(new Paragraph(str01, chFont2));         //将文本添加到段落
                    document.Add(p01);                                     //将段落添加到文档

                    Paragraph p02 = new Paragraph();          //创建段落对象
                    p02.Add(new Paragraph(str02, chFont2));  //将文本添加到段落
                    document.Add(p02);                                  //将段落添加到文档
                    #endregion
                    // This is reached only when every table was added without an exception. The
                    // box appears before finally runs Close, so the file is complete only after
                    // the box is dismissed.
                    System.Windows.MessageBox.Show(fileName);
                }
                #endregion
            }
            catch (DocumentException ex)
            {
                // The message is shown to the user and then rethrown so the caller also sees the
                // failure; finally still closes the document.
                System.Windows.MessageBox.Show(ex.Message);
                throw;
            }
            catch (IOException ex)
            {
                // The message is shown but not rethrown, so a file that cannot be created, for
                // example one held open elsewhere, ends here and the caller returns normally.
                System.Windows.MessageBox.Show(ex.Message);
            }
            finally
            {
                // This runs on every exit path. Close finishes the last page, writes the PDF
                // structure and closes the FileStream handed to the writer.
                document.Close();
            }
        }

    }

}
