/*
 * The System.Windows.Point counterpart of ReadAutoCAD's PointF-based LineTwoPoint, with public
 * fields.
 */
using System.Windows;

namespace ZALVALIX.BuildModeOperate
{
    /// <summary>
    /// 两点都为double类型的线段（由DWG读取的线段转换而来）
    /// </summary>
    public class LineTwoDoublePoint
    {
        public Point Point1;
        public Point Point2;
    }
}
