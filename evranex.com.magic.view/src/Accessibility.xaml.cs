using System;
using System.Windows;
using System.Windows.Controls;
using evranex.com.magic.config;
using evranex.com.magic.vm;

namespace evranex.com.magic.view
{
    /// <summary>
    /// The accessibility panel the account menus open: turns the keyboard shortcuts on or off.
    /// </summary>
    public partial class Accessibility : UserControl
    {
        /// <summary>
        /// Raised when the panel closes, so the shelf and the account menus take the focus back.
        /// </summary>
        public static event EventHandler HideAccessibility;

        public Accessibility()
        {
            InitializeComponent();
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            ComponentVisibilityManager.Instance.AccessibilityPopupVisibility = false;
            // The choice is kept with the saved sign-in.
            LoginVM.Instance.SavePersistenLogInData();
            HideAccessibility?.Invoke(null, EventArgs.Empty);
        }
    }
}
