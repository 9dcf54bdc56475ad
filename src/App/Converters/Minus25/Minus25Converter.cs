/*
 * Shifts a bound double down by 25 for WPF bindings; only one-way use works, since converting back
 * throws NotSupportedException.
 */
using System.Windows.Data;
namespace App.Converters.Minus25
{
	[ValueConversion(typeof(double), typeof(double))]
	internal class Minus25Converter : IValueConverter
	{

		public object Convert(object b, System.Type e, object o, System.Globalization.CultureInfo x)
		{
			// The unboxing cast needs a boxed double, so null or a boxed int throws. Example: 100
			// becomes 75.
			return (double)b - 25;
		}

		public object ConvertBack(object b, System.Type e, object o, System.Globalization.CultureInfo x)
		{
			throw new System.NotSupportedException();
		}
        }
}
