/*
 * Turns three bound values into the download label text: an int percent, a bool choosing the
 * compact form, and a bool stopped flag. A negative percent or a stopped download gives an empty
 * label. For example, 42 gives "42%" when showPercent is true and " 42% " with padding spaces when
 * it is false.
 */
using System;
using evranex.com.magic;
using evranex.com.utils;
using evranex.com.magic.config;
using System.Windows;
using System.Windows.Data;
using evranex.com.magic.vm;
using evranex.com.magic.view;
using evranex.com.magic.enums;
using System.Windows.Controls;

namespace evranex.com.magic.converter
{
    public class DownloadInfoConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // If there are fewer than three values, or any of them has another type, the cast
                // or index throws and the catch returns an empty string.
                var percent = (int)values[0];
                var showPercent = (bool)values[1];
                var isDownloadStopped = (bool)values[2];

                if (percent < 0 || isDownloadStopped)
                    return string.Empty;

                if (showPercent)
                    return percent + "%";
                else
                    return " " + percent + "% ";
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// The binding is one-way only.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
