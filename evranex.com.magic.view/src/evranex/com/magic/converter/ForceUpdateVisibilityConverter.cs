using System;
using System.Globalization;
using System.Windows;

namespace evranex.com.magic.converter
{
    /// <summary>
    /// An IntValueToVisibilityConverter that shows the element only while the product's forced update is pending.
    /// </summary>
    public class ForceUpdateVisibilityConverter : IntValueToVisibilityConverter
    {
        public bool ForceUpdate { get; set; }

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ForceUpdate ? base.Convert(value, targetType, parameter, culture) : Visibility.Collapsed;
        }
    }
}
