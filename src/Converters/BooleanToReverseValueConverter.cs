/*
 * Negates a bool in both binding directions so a view can bind to the opposite of a flag.
 */
using System;
using System.Globalization;
using System.Text;
using Xamarin.Forms;

namespace MIROVIO.Saints.Mobile.Converters
{
    public class BooleanToReverseValueConverter : IValueConverter
    {
		object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Null or a non-bool value gives true, because it is treated as false before negation.
			return !(value is bool && (bool)value);
		}

		object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
            // Unboxing requires the target value to be a bool.
            return !(bool)value;
		}
    }
}
