using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace evranex.com.magic.converter
{
    /// <summary>
    /// Turns a bool into the Visibility set for true or for false (by default Visible and Collapsed).
    /// </summary>
    public class BoolToVisibilityConverter : IValueConverter
    {
        public Visibility Value_True { get; set; } = Visibility.Visible;
        public Visibility Value_False { get; set; } = Visibility.Collapsed;

        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (bool)value ? Value_True : Value_False;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
