using System;
using System.Globalization;

namespace evranex.com.magic.converter
{
    /// <summary>
    /// Turns the inverse of a bool into the Visibility set for true or for false (by default Visible and Collapsed):
    /// false gives Value_True.
    /// </summary>
    public class InverseBoolToVisibilityConverter : BoolToVisibilityConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return base.Convert(!(bool)value, targetType, parameter, culture);
        }
    }
}
