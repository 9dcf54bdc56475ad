/*
 * Reads each Line in the file's current space through Teigha, maps its ends to canvas coordinates
 * with ToCanvasPoint and groups the segments by layer in layerLines, which every later step reads.
 * Choosing a layer refills its point list with that layer's free ends. The OK handler checks the
 * choices and the canvas bounds before it raises the event, so a file must be browsed first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Teigha.DatabaseServices;
using App.Canvases;

namespace ReadAutoCAD
{
    /// <summary>
    /// 从DWG图纸建立管网模型的窗口：选择图纸文件、供水管和回水管所在的图层，以及热源处供水管的起点和回水管的终点。
    /// 按确定后通过ReadAutoCADWindowPassValues传出两个图层的线段和两个点（画布坐标），按取消则什么也不传。
    /// </summary>
    public class Form1 : Form
    {
        /// <summary>
        /// 传出供水管线段、回水管线段、供水起点和回水终点
        /// </summary>
        public event ReadAutoCADWindowPassValuesEventHandler ReadAutoCADWindowPassValues;

        private readonly TextBox fileTextBox = new TextBox();
        private readonly ComboBox supplyLayerComboBox = new ComboBox();
        private readonly ComboBox startPointComboBox = new ComboBox();
        private readonly ComboBox returnLayerComboBox = new ComboBox();
        private readonly ComboBox endPointComboBox = new ComboBox();
        /// <summary>
        /// 图层名 → 该图层的直线段（画布坐标）
        /// </summary>
        private readonly Dictionary<string, List<LineTwoPoint>> layerLines = new Dictionary<string, List<LineTwoPoint>>();

        public Form1()
        {
            Text = "从DWG图纸建立模型";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(470, 235);

            AddRow("图纸文件：", fileTextBox, 15);
            fileTextBox.ReadOnly = true;
            // This is narrower than the 340 set by AddRow, so the text box ends at x = 370 and
            // leaves room for the browse button at x = 380.
            fileTextBox.Width = 255;
            Button browseButton = new Button { Text = "浏览...", Location = new Point(380, 14), Width = 75 };
            browseButton.Click += BrowseButton_Click;
            Controls.Add(browseButton);

            AddRow("供水管图层：", supplyLayerComboBox, 50);
            AddRow("供水起点：", startPointComboBox, 85);
            AddRow("回水管图层：", returnLayerComboBox, 120);
            AddRow("回水终点：", endPointComboBox, 155);
            // Each layer list drives its own point list, and a new layer selection replaces the
            // points on offer.
            supplyLayerComboBox.SelectedIndexChanged += (s, e) => FillEndPoints(supplyLayerComboBox, startPointComboBox);
            returnLayerComboBox.SelectedIndexChanged += (s, e) => FillEndPoints(returnLayerComboBox, endPointComboBox);

            Button okButton = new Button { Text = "确定", Location = new Point(280, 195), Width = 80 };
            okButton.Click += OkButton_Click;
            // Cancel carries DialogResult.Cancel and closes at once without raising the event; OK
            // has none, so the dialog stays open until OkButton_Click passes its checks.
            Button cancelButton = new Button { Text = "取消", Location = new Point(375, 195), Width = 80, DialogResult = DialogResult.Cancel };
            Controls.Add(okButton);
            Controls.Add(cancelButton);
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        private void AddRow(string labelText, Control control, int top)
        {
            Controls.Add(new Label { Text = labelText, Location = new Point(15, top + 3), AutoSize = true });
            control.Location = new Point(115, top);
            control.Width = 340;
            ComboBox comboBox = control as ComboBox;
            if (comboBox != null)
            {
                // DropDownList allows only listed items, so SelectedItem is always a layer name or
                // a point taken from layerLines.
                comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                comboBox.FormattingEnabled = true;
                // 点以图纸坐标（毫米）显示
                comboBox.Format += (s, e) =>
                {
                    // Layer names are strings and pass through unchanged; only points are
                    // rewritten. With origin = CanvasSize / 2, a canvas point (origin + 10, origin
                    // − 20) shows as (10, 20), which undoes ToCanvasPoint.
                    if (e.ListItem is PointF)
                    {
                        PointF p = (PointF)e.ListItem;
                        double origin = CanvasTabHelper.CanvasSize / 2;
                        e.Value = string.Format("({0:0.###}, {1:0.###})", p.X - origin, origin - p.Y);
                    }
                };
            }
            Controls.Add(control);
        }

        /// <summary>
        /// 图纸坐标（毫米，y向上）转为画布坐标（y向下），图纸原点在画布中心，与状态栏显示的坐标一致。
        /// 同一个图纸点总是得到相同的float值，所以相连线段的公共端点完全相等。
        /// </summary>
        private static PointF ToCanvasPoint(double x, double y)
        {
            double origin = CanvasTabHelper.CanvasSize / 2;
            return new PointF((float)(origin + x), (float)(origin - y));
        }

        private static bool IsOnCanvas(PointF p)
        {
            return p.X >= 0 && p.X <= CanvasTabHelper.CanvasSize && p.Y >= 0 && p.Y <= CanvasTabHelper.CanvasSize;
        }

        private void BrowseButton_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "CAD图纸(*.dxf;*.dwg)|*.dxf;*.dwg|所有文件(*.*)|*.*";
            if (openFileDialog.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }
            // Old results are cleared before reading, so a failed or empty read leaves no file
            // name, layers or points from the previous file.
            fileTextBox.Text = string.Empty;
            layerLines.Clear();
            foreach (ComboBox comboBox in new[] { supplyLayerComboBox, startPointComboBox, returnLayerComboBox, endPointComboBox })
            {
                comboBox.Items.Clear();
            }
            try
            {
                using (Database database = new Database())
                {
                    database.ReadDwgFile(openFileDialog.FileName);
                    BlockTableRecord modelSpace = (BlockTableRecord)database.CurrentSpaceId.GetObject(OpenMode.ForRead);
                    foreach (ObjectId id in modelSpace)
                    {
                        // The as cast yields null for every entity that is not a Line, so
                        // polylines, arcs and block references are not imported.
                        Line line = id.GetObject(OpenMode.ForRead) as Line;
                        if (line == null)
                        {
                            continue;
                        }
                        LineTwoPoint segment = new LineTwoPoint();
                        segment.Point1 = ToCanvasPoint(line.StartPoint.X, line.StartPoint.Y);
                        segment.Point2 = ToCanvasPoint(line.EndPoint.X, line.EndPoint.Y);
                        // Drops zero-length lines, including lines whose two ends round to the
                        // same float; such a segment would count its point twice in FillEndPoints.
                        if (segment.Point1 == segment.Point2)
                        {
                            continue;
                        }
                        // A layer enters layerLines only with its first kept segment, so every
                        // listed layer has at least one segment.
                        if (!layerLines.ContainsKey(line.Layer))
                        {
                            layerLines.Add(line.Layer, new List<LineTwoPoint>());
                        }
                        layerLines[line.Layer].Add(segment);
                    }
                }
            }
            catch (Exception ex)
            {
                layerLines.Clear();
                MessageBox.Show(this, ex.Message, "提示");
                return;
            }
            if (layerLines.Count == 0)
            {
                MessageBox.Show(this, "图纸中没有直线，不能建立模型！", "提示");
                return;
            }
            fileTextBox.Text = openFileDialog.FileName;
            foreach (string layer in layerLines.Keys)
            {
                supplyLayerComboBox.Items.Add(layer);
                returnLayerComboBox.Items.Add(layer);
            }
        }

        /// <summary>
        /// 列出所选图层线段的自由端点（只属于一条线段的端点）供选择热源处的点；没有自由端点时列出全部端点。
        /// </summary>
        private void FillEndPoints(ComboBox layerComboBox, ComboBox pointComboBox)
        {
            pointComboBox.Items.Clear();
            if (layerComboBox.SelectedItem == null)
            {
                return;
            }
            List<LineTwoPoint> lines = layerLines[(string)layerComboBox.SelectedItem];
            // Example: segments A–B and B–C give the ends A, B, B, C. B appears twice and A and C
            // once, so A and C are offered. A closed loop A–B, B–C, C–A has no single ends, so all
            // three points are listed.
            List<IGrouping<PointF, PointF>> ends = lines.SelectMany(l => new[] { l.Point1, l.Point2 }).GroupBy(p => p).ToList();
            List<PointF> points = ends.Where(g => g.Count() == 1).Select(g => g.Key).ToList();
            if (points.Count == 0)
            {
                points = ends.Select(g => g.Key).ToList();
            }
            foreach (PointF point in points)
            {
                pointComboBox.Items.Add(point);
            }
            // Index 0 always exists, because the chosen layer holds at least one segment and the
            // list therefore has at least one point.
            pointComboBox.SelectedIndex = 0;
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            // Point lists are filled only after a layer is chosen, so a missing point also covers
            // a missing file or layer, and both layer selections below are non-null.
            if (startPointComboBox.SelectedItem == null || endPointComboBox.SelectedItem == null)
            {
                MessageBox.Show(this, "请选择图纸文件、供水管和回水管所在的图层以及供水起点和回水终点！", "提示");
                return;
            }
            List<LineTwoPoint> supplyLines = layerLines[(string)supplyLayerComboBox.SelectedItem];
            List<LineTwoPoint> returnLines = layerLines[(string)returnLayerComboBox.SelectedItem];
            // A single segment outside the canvas on either layer blocks the whole import.
            if (supplyLines.Concat(returnLines).Any(l => !IsOnCanvas(l.Point1) || !IsOnCanvas(l.Point2)))
            {
                MessageBox.Show(this, "管线坐标超出画布范围（离图纸原点不能超过1500米），请在CAD中将管线移到原点附近后再导入！", "提示");
                return;
            }
            if (ReadAutoCADWindowPassValues != null)
            {
                // The handler receives the very lists held in layerLines, together with the two
                // chosen points in canvas coordinates.
                ReadAutoCADWindowPassValues(supplyLines, returnLines, (PointF)startPointComboBox.SelectedItem, (PointF)endPointComboBox.SelectedItem);
            }
            // Setting DialogResult closes a dialog shown with ShowDialog; the dialog closes with
            // OK even when nothing has subscribed.
            DialogResult = DialogResult.OK;
        }
    }
}
