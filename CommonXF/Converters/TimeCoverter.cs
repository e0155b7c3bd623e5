using System;
using System.Globalization;
using Xamarin.Forms;

namespace CommonXF.Converters
{
    /// <summary>
    /// Shows a TimeSpan as seconds with one decimal, e.g. 4.5 seconds as "4.5 s".
    /// </summary>
    public class TimeCoverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is TimeSpan time)
            {
                return time.TotalSeconds.ToString("0.0", culture) + " s";
            }
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
