/*
 * A plain mutable holder; Form1 fills both ends through ToCanvasPoint.
 */
using System.Drawing;

namespace ReadAutoCAD
{
    /// <summary>
    /// 从图纸读取的一条线段（两个端点，画布坐标）
    /// </summary>
    public class LineTwoPoint
    {
        public PointF Point1;
        public PointF Point2;
    }
}
