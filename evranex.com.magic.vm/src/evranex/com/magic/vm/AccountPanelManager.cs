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

        /// <summary>
        /// Opens the user's account settings, a page of the server shown in the internal browser.
        /// </summary>
        public void OpenAccountPanel()
        {
            InternalBrowserManager.Instance.OpenServerPage("account", Component.BROWSER);
        }

        /// <summary>
        /// Called when its user signs out; the panel is a page of the internal browser and keeps nothing of its own.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
