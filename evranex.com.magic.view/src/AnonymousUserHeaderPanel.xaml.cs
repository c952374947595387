/*
 * Header panel for an anonymous user; its mouse-button handler logs out through the MainViewModel
 * taken from the panel's DataContext.
 */
using System.Windows.Controls;
using System.Windows.Input;
using evranex.com.magic.vm;

namespace evranex.com.magic.view
{
    /// <summary>
    /// Interaction logic for AnonymousUserHeaderPanel.xaml
    /// </summary>
    public partial class AnonymousUserHeaderPanel : UserControl
    {
        public AnonymousUserHeaderPanel()
        {
            InitializeComponent();
        }

        private void Logout(object sender, MouseButtonEventArgs e)
        {
            // The cast throws unless DataContext is a MainViewModel, and the false argument is
            // passed unchanged to LoginManager.Logout.
            var objMainViewModel = (MainViewModel)this.DataContext;
            objMainViewModel.LoginManager.Logout(false);
        }
    }
}
