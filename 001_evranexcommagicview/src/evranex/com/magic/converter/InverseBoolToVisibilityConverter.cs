using System.Windows;

namespace evranex.com.magic.converter
{
    /// <summary>
    /// A BoolToVisibilityConverter that by default hides the element for true and shows it for false.
    /// </summary>
    public class InverseBoolToVisibilityConverter : BoolToVisibilityConverter
    {
        public InverseBoolToVisibilityConverter()
        {
            Value_True = Visibility.Collapsed;
            Value_False = Visibility.Visible;
        }
    }
}
