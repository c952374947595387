/*
 * Code-behind for a help user control that only loads its XAML; its Loaded handler does nothing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Automation;
using evranex.Properties;

namespace evranex.com.magic.view
{
    public partial class Help : UserControl
    {
        public Help()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
