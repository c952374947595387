using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace evranex.com.magic.converter
{
    /// <summary>
    /// Shows an element by an int value: SetValues("-1,100", false) shows it for every value but -1 and 100,
    /// SetValues("-1", true) only for -1.
    /// </summary>
    public class IntValueToVisibilityConverter : IValueConverter
    {
        private int[] _arrValues = new int[0];
        private bool _bVisibleOnMatch = true;

        public void SetValues(string strValues, bool bVisibleOnMatch)
        {
            _arrValues = strValues.Split(',').Select(int.Parse).ToArray();
            _bVisibleOnMatch = bVisibleOnMatch;
        }

        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool bVisible = _arrValues.Contains(System.Convert.ToInt32(value)) == _bVisibleOnMatch;
            // The same converter also feeds Focusable bindings.
            if (targetType == typeof(bool))
                return bVisible;
            return bVisible ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// A visibility that a view sets on a two-way bound element stays on the element; the int value is left as it is.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
