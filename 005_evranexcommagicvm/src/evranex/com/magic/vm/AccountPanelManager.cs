using MvvmFoundation.Wpf;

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
        /// Closes the panel when its user signs out.
        /// </summary>
        public void Dispose()
        {
            AccountPanelVisibility = false;
        }
    }
}
