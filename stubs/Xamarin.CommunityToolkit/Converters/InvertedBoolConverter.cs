// Stands in for Xamarin.CommunityToolkit's InvertedBoolConverter: true becomes false and back.
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Converters
{
    public class InvertedBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => Invert(value);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => Invert(value);

        static object Invert(object value)
        {
            if (value is bool b)
                return !b;
            throw new ArgumentException("Value is not a valid boolean", nameof(value));
        }
    }
}
