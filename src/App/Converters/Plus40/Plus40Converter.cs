/*
 * Shifts a bound double up by 40 for WPF bindings. Converting back yields null instead of
 * reversing the shift.
 */
using System.Windows.Data;
namespace App.Converters.Plus40
{
	[ValueConversion(typeof(double), typeof(double))]
	internal class Plus40Converter : System.Windows.Data.IValueConverter
	{

		public object Convert(object b, System.Type e, object o, System.Globalization.CultureInfo x)
		{
			// Example: 60 becomes 100.
			return (double)b + 40;
		}
		public object ConvertBack(object b, System.Type e, object o, System.Globalization.CultureInfo x)
		{
			return null;
		}
        }
}
