using System;
using System.Globalization;
using System.Windows.Data;

namespace evranex.com.magic.converter
{
    /// <summary>
    /// Turns true into false and false into true, both ways.
    /// </summary>
    public class InverseBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }
    }
}
