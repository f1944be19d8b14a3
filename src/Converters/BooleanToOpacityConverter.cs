/*
 * One-way binding converter that turns a bool into an opacity: true gives full opacity 1, and
 * anything else gives a dimmed value. The dimmed value is 0.4 unless the binding parameter
 * supplies another number.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace MIROVIO.Saints.Mobile.Converters
{
    /// <summary>
    /// Boolean to opacity converter.
    /// </summary>
    public class BooleanToOpacityConverter : IValueConverter
    {
        #region IValueConverter implementation        

        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var opacity = .4;
            double parsedOpacity;
            // The parameter is parsed with the invariant culture and only a decimal point allowed,
            // so "0.7" gives 0.7 while "0,7" or "-0.5" fail and leave 0.4.
            if (parameter != null && Double.TryParse(parameter.ToString(), NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out parsedOpacity))
            {
                opacity = parsedOpacity;
            }
            // Null or a non-bool value is treated like false and gets the dimmed opacity; the 1 is
            // widened to a double by the conditional.
            return value is bool && (bool)value ? 1 : opacity;
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
