/*
 * Shifts a bound double up by 80 for WPF bindings, with the attribute declaring double in and
 * double out.
 */
using System.Windows.Data;
namespace App.Converters.Plus80
{
	[ValueConversion(typeof(double), typeof(double))]
	internal class Plus80Converter : System.Windows.Data.IValueConverter
	{

		public object Convert(object b, System.Type e, object o, System.Globalization.CultureInfo x)
		{
			// Example: 20 becomes 100. A null input makes the unboxing cast throw.
			return (double)b + 80;
		}
		public object ConvertBack(object b, System.Type e, object o, System.Globalization.CultureInfo x)
		{
			// Converting back yields null, not the value minus 80.
			return null;
		}
        }
}
