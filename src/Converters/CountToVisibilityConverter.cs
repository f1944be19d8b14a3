/*
 * One-way converter that shows content only when an int count is above zero.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace MIROVIO.Saints.Mobile.Converters
{
    /// <summary>
    /// Count to visibility converter.
    /// </summary>
    public class CountToVisibilityConverter : IValueConverter
    {
        #region IValueConverter implementation

        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
            // Zero, negative numbers, null and values of other numeric types such as long all give
            // false.
            return value is int && (int)value > 0;
		}

		object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}

		#endregion
	}
}
