using MvvmFoundation.Wpf;
using evranex.com.magic.enums;

namespace evranex.com.magic.vm
{
    /// <summary>
    /// The signed-in user's account panel.
    /// </summary>
    public class AccountPanelManager : ObservableObject
    {
        public static AccountPanelManager Instance { get; } = new AccountPanelManager();

        private bool _bAccountPanelVisibility;
        public bool AccountPanelVisibility { get { return _bAccountPanelVisibility; } set { _bAccountPanelVisibility = value; RaisePropertyChanged("AccountPanelVisibility"); } }

        /// <summary>
        /// Opens the user's account settings, a page of the server shown in the internal browser.
        /// </summary>
        public void OpenAccountPanel()
        {
            AccountPanelVisibility = true;
            InternalBrowserManager.Instance.OpenServerPage("account", Component.BROWSER);
        }

        /// <summary>
        /// Closes the panel when its user signs out.
        /// </summary>
        public void Dispose()
        {
            AccountPanelVisibility = false;
        }
    }
}
