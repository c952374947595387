using System.Collections.ObjectModel;
using MvvmFoundation.Wpf;
using Newtonsoft.Json.Linq;
using evranex.com.magic.events;
using evranex.com.utils;

namespace evranex.com.magic.vm
{
    /// <summary>
    /// The signed-in user's notifications, from the server (or, offline, from the persistent log-in file), and the
    /// state of the notification popup.
    /// </summary>
    public class NotificationItemsVM : ObservableObject
    {
        public static NotificationItemsVM Instance { get; } = new NotificationItemsVM();

        private NotificationItemsVM()
        {
            ServiceManager.Instance.NotificationsReceived += Instance_NotificationsReceived;
        }

        public ObservableCollection<NotificationItemVM> Notifications { get; } = new ObservableCollection<NotificationItemVM>();

        /// <summary>
        /// The answer the list was made from; marking a notification read updates it, so it can be kept.
        /// </summary>
        internal JObject Response { get; private set; }

        private int _iUnreadNotifications;
        public int UnreadNotifications { get { return _iUnreadNotifications; } set { _iUnreadNotifications = value; RaisePropertyChanged("UnreadNotifications"); RaisePropertyChanged("UnreadNoificationsToDisplay"); } }

        /// <summary>
        /// The unread count as the icon's badge shows it, "99+" above 99.
        /// </summary>
        public string UnreadNoificationsToDisplay { get { return _iUnreadNotifications > 99 ? "99+" : _iUnreadNotifications.ToString(); } }

        private bool _bNotificationPopUpVisibility;
        public bool NotificationPopUpVisibility { get { return _bNotificationPopUpVisibility; } set { _bNotificationPopUpVisibility = value; RaisePropertyChanged("NotificationPopUpVisibility"); } }

        private bool _bNotificationPopUpIsOpen;
        public bool NotificationPopUpIsOpen { get { return _bNotificationPopUpIsOpen; } set { _bNotificationPopUpIsOpen = value; RaisePropertyChanged("NotificationPopUpIsOpen"); } }

        private bool _bNotificationManipulation;
        /// <summary>
        /// True while the list is dragged by touch, so the drag is not taken for a tap.
        /// </summary>
        public bool NotificationManipulation { get { return _bNotificationManipulation; } set { _bNotificationManipulation = value; RaisePropertyChanged("NotificationManipulation"); } }

        private bool _bGridNoNotificationsVisibility;
        public bool GridNoNotificationsVisibility { get { return _bGridNoNotificationsVisibility; } set { _bGridNoNotificationsVisibility = value; RaisePropertyChanged("GridNoNotificationsVisibility"); } }

        private double _dNotificationPopUpMaxHeight;
        public double NotificationPopUpMaxHeight { get { return _dNotificationPopUpMaxHeight; } set { _dNotificationPopUpMaxHeight = value; RaisePropertyChanged("NotificationPopUpMaxHeight"); } }

        /// <summary>
        /// Asks the server for the user's notifications; offline, lists the ones kept from the last answer.
        /// </summary>
        public void GetNotifications()
        {
            if (Network.IsAvailable)
                ServiceManager.Instance.GetNotifications(LoginVM.Instance.Token);
            else
                PopulateNotifications();
        }

        // A failed request leaves the kept answer, which is listed instead.
        private void Instance_NotificationsReceived(object sender, ServiceResponseEventArgs e)
        {
            PopulateNotifications();
        }

        private void PopulateNotifications()
        {
            Notifications.Clear();
            Response = JObject.Parse(string.IsNullOrEmpty(CommonUtil._strNotificationsResponse) ? "{}" : CommonUtil._strNotificationsResponse);
            foreach (JObject objData in Response["notifications"] ?? new JArray())
                Notifications.Add(new NotificationItemVM(objData));
            UnreadNotifications = 0;
            foreach (NotificationItemVM objItem in Notifications)
                if (!objItem.Read)
                    UnreadNotifications++;
        }
    }
}
