using System.Collections.Generic;
using System.Windows;
using ReadAutoCAD;
using System.Windows.Forms;
using System.Drawing;

namespace ReadAutoCAD
{
     /// <summary>
     /// 委托值传递
     /// </summary>
     /// <param name="supplyLineTwoPointList">供水管数组</param>
     /// <param name="returnLineTwoPointList">回水管数组</param>
     /// <param name="startPoint">热源起始点</param>
     /// <param name="endPoint">热源终点</param>
     public delegate void ReadAutoCADWindowPassValuesEventHandler(List<LineTwoPoint> supplyLineTwoPointList,
                                                                   List<LineTwoPoint> returnLineTwoPointList,
                                                                   PointF startPoint,PointF endPoint);
}
