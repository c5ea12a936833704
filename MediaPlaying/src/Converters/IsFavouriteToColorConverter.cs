/*
 * Maps a favourite flag to a colour: true gives yellow and false gives white. ConvertBack returns
 * true only for yellow, so any other colour reads as false.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace MediaPlaying.Converters
{
    public class IsFavouriteToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (bool) value ? Color.Yellow : Color.White;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (Color)value == Color.Yellow;
        }
    }
}
