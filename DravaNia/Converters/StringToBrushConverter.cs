using System;
using System.Globalization;
using Xamarin.Forms;

namespace DravaNia.Converters
{
    /// <summary>
    /// A colour string such as "#FFC107" or "Red" to a brush of that colour.
    /// </summary>
    public class StringToBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return new SolidColorBrush((Color)new ColorTypeConverter().ConvertFromInvariantString((string)value));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
