/*
 * Inverse of the opacity converter: true gives the dimmed value (0.4, or the parsed parameter) and
 * anything else gives full opacity 1.0. It works one way only, and ConvertBack throws.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace MIROVIO.Saints.Mobile.Converters
{
    /// <summary>
    /// Boolean to reverse opacity converter.
    /// </summary>
    public class BooleanToReverseOpacityConverter : IValueConverter
    {
        #region IValueConverter implementation

        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var opacity = .4;
            double parsedOpacity;
            // Same parsing rule as the forward converter: invariant culture, decimal point only,
            // so a comma or a sign falls back to 0.4.
            if (parameter != null && Double.TryParse(parameter.ToString(), NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out parsedOpacity))
            {
                opacity = parsedOpacity;
            }
            // Null or a non-bool value counts as false and stays fully opaque.
            return value is Boolean && (Boolean)value ? opacity : 1.0;
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
