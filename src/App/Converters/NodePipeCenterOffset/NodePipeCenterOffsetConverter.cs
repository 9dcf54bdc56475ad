/*
 * Moves a bound double by half a node's size minus half a pipe's height, both read from shared
 * static values. The shift puts a pipe's middle level with the node's middle.
 */
using System.Windows.Data;
using static ZALVALIX.BuildModeOperate.NodeOperate;
using static ZALVALIX.BuildModeOperate.PipeOperate;

namespace App.Converters.NodePipeCenterOffset
{
    [ValueConversion(typeof(double), typeof(double))]
    internal class NodePipeCenterOffsetConverter : IValueConverter
	{

		public object Convert(object b, System.Type e, object o, System.Globalization.CultureInfo x)
		{
           // Example with a node size of 40 and a pipe height of 10: 100 becomes 100 + (20 - 5) =
           // 115.
           return (double)b + (initNodeWidthAndHeight / 2d - initPipeHeight / 2d);
		}
		public object ConvertBack(object b, System.Type e, object o, System.Globalization.CultureInfo x)
		{
			return null;
		}
        }
}
