/*
 * Negates a bool for bindings in both directions, so Convert and ConvertBack do the same thing. A
 * null or non-bool value makes the unboxing cast throw.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace MediaPlaying.Converters
{
    /// <summary>
    /// Convert a bool value to its opposite.
    /// </summary>
    public class InverterConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool) value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }
    }
}
