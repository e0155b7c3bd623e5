/*
 * One-way converter: a bound number becomes fixed two-decimal text in the binding's culture, and
 * ConvertBack throws.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace CommonXF.Converters
{
    /// <summary>
    /// Shows a score with two decimals, e.g. 20.0735 as "20.07".
    /// </summary>
    public class PointConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return string.Empty;
            }
            return System.Convert.ToDouble(value, culture).ToString("0.00", culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
