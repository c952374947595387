/*
 * Shows the lock-screen message: once loaded, the message text block is bound to LockScreenMsg on
 * the products view model held by MainViewModel.Instance.
 */
using evranex.com.magic.vm;
using evranex.com.utils;
using System.Windows;
using System.Windows.Controls;

namespace evranex.com.magic.view.externalComponents
{
    /// <summary>
    /// Interaction logic for LockScreen.xaml
    /// </summary>
    public partial class LockScreen : UserControl
    {
        public LockScreen()
        {
            InitializeComponent();
        }

        #region EventHandlers

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs on every Loaded, so re-entering the visual tree sets the binding again.
            TxtLockScreenMsg.SetBinding(TextBlock.TextProperty, CommonUtil.GetBinding("LockScreenMsg", null, MainViewModel.Instance.ProductsVM));
        }

        #endregion EventHandlers
    }
}
