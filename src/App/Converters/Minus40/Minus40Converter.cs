/*
 * Shifts a bound double down by 40 for one-way WPF bindings. Example: 100 becomes 60.
 */
using System.Windows.Data;
namespace App.Converters.Minus40
{
	[ValueConversion(typeof(double), typeof(double))]
	internal class Minus40Converter : System.Windows.Data.IValueConverter
	{

		public object Convert(object b, System.Type e, object o, System.Globalization.CultureInfo x)
		{
			return (double)b - 40;
		}
		public object ConvertBack(object b, System.Type e, object o, System.Globalization.CultureInfo x)
		{
			// Converting back yields null rather than adding the 40 back.
			return null;
		}
        }
}
