using MvvmFoundation.Wpf;
using evranex.com.magic.config;
using evranex.com.magic.enums;

namespace evranex.com.magic.vm
{
    /// <summary>
    /// The teacher's and administrator's dashboard, a page of the server shown in the internal browser.
    /// </summary>
    public class AdminPanelManager : ObservableObject
    {
        public static AdminPanelManager Instance { get; } = new AdminPanelManager();

        private bool _bIsAdminPanelOpen;
        public bool IsAdminPanelOpen { get { return _bIsAdminPanelOpen; } set { _bIsAdminPanelOpen = value; RaisePropertyChanged("IsAdminPanelOpen"); } }

        /// <summary>
        /// True when the tenant offers no teacher notifications, so the shelf leaves their button hidden.
        /// </summary>
        public bool Teach_Noti { get { return !Config.TeacherNotificationsAvailable; } }

        public void OpenAdminPanel()
        {
            IsAdminPanelOpen = true;
            InternalBrowserManager.Instance.OpenServerPage("admin", Component.ADMIN);
        }
    }
}
