/*
 * Makes a view visible only for one calendar content type. The expected type comes from the
 * binding parameter and defaults to Front.
 */
using System;
using System.Globalization;
using MIROVIO.Saints.Mobile.Enumerations;
using Xamarin.Forms;

namespace MIROVIO.Saints.Mobile.Converters
{
    /// <summary>
    /// Calendar content type to visibility converter.
    /// </summary>
    public class CalendarContentTypeToVisibilityConverter : IValueConverter
    {
        #region IValueConverter implementation        

        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
            // The direct cast requires a boxed CalendarContentType; any other value throws.
            var calendarContentType = (CalendarContentType)value;
			var expected = CalendarContentType.Front;

			if (parameter != null)
			{
                // Enum.TryParse is case-sensitive and resets expected to its default, Front, when
                // parsing fails, so a misspelled parameter compares against Front. A numeric
                // string such as "2" parses to Adding.
                Enum.TryParse(parameter.ToString(), out expected);
			}

			// For example, a value of Details with the parameter "Details" gives true, while the
			// same value with no parameter gives false.
			return calendarContentType == expected;
		}

		object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}

		#endregion
	}
}
