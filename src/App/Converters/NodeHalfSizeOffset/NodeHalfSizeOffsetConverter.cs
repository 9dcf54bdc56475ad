/*
 * Adds half of the shared static initNodeWidthAndHeight to a bound double, moving a coordinate by
 * half a node's size.
 */
using System.Windows.Data;
using static ZALVALIX.BuildModeOperate.NodeOperate;
namespace App.Converters.NodeHalfSizeOffset
{
	[ValueConversion(typeof(double), typeof(double))]
	internal class NodeHalfSizeOffsetConverter : IValueConverter
	{

		public object Convert(object b, System.Type e, object o, System.Globalization.CultureInfo x)
		{
			// Dividing by 2d keeps the fraction for an odd size, so 41 gives 20.5 rather than 20.
			return (double)b + initNodeWidthAndHeight / 2d;
		}
		public object ConvertBack(object b, System.Type e, object o, System.Globalization.CultureInfo x)
		{
			return null;
		}
        }
}
