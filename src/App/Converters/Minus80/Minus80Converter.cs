/*
 * Shifts a bound double down by 80 for WPF bindings. Converting back yields null, not the original
 * value.
 */
using System.Windows.Data;
namespace App.Converters.Minus80
{
	[ValueConversion(typeof(double), typeof(double))]
	internal class Minus80Converter : IValueConverter
	{

		public object Convert(object b, System.Type e, object o, System.Globalization.CultureInfo x)
		{
			// Example: 200 becomes 120. Any input that is not a boxed double makes the cast throw.
			return (double)b - 80;
		}
		public object ConvertBack(object b, System.Type e, object o, System.Globalization.CultureInfo x)
		{
			return null;
		}
        }
}
