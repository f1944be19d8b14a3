/*
 * Turns a list of details into one display line with their names in alphabetical order, separated
 * by commas. Any other input gives an empty string.
 */
using MIROVIO.Saints.Mobile.Models;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace MIROVIO.Saints.Mobile.Converters
{
    /// <summary>
    /// Details to string converter.
    /// </summary>
    public class DetailsToStringConverter : IValueConverter
    {
        #region IValueConverter implementation        

        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
            // The as-cast only accepts a List<Detail>; an array or another enumerable of details
            // falls through to the empty result.
            var details = value as List<Detail>;
            var result = string.Empty;

            if (details != null)
            {
                // Names are sorted with the default culture-aware string order before joining, so
                // names "Paul" and "Anne" give "Anne, Paul". An empty list gives an empty string.
                result = string.Join(", ", details.Select(t => t.Name)
                                 .OrderBy(t => t));
            }

            return result;
		}

		object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
            throw new NotImplementedException();
		}

        #endregion
    }
}
