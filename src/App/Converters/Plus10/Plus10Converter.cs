/*
 * Adds 10 to a bound double for one-way WPF bindings.
 */
using System.Windows.Data;
namespace App.Converters.Plus10
{
	[ValueConversion(typeof(double), typeof(double))]
	internal class Plus10Converter : IValueConverter
	{

		/// <summary>
		/// Implemented explicitly, so it is reachable only through IValueConverter, which is how
		/// the binding engine calls it. Example: 5 becomes 15.
		/// </summary>
		object IValueConverter.Convert(object b, System.Type e, object o, System.Globalization.CultureInfo x)
		{
			return (double)b + 10;
		}

		object IValueConverter.ConvertBack(object b, System.Type e, object o, System.Globalization.CultureInfo x)
		{
			// Two-way use fails here.
			throw new System.NotSupportedException();
		}
        }
}
