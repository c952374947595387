using System;
using System.Linq;
using System.Windows.Input;
using MvvmFoundation.Wpf;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using evranex.com.magic.commands;
using evranex.com.magic.config;
using evranex.com.utils;

namespace evranex.com.magic.vm
{
    /// <summary>
    /// One notification of the server's answer. One made with no data stands for all of them (mark all as read).
    /// </summary>
    public class NotificationItemVM : ObservableObject
    {
        /// <summary>
        /// Raised when notifications have been marked read, so the popup dims "mark all as read" once none is left.
        /// </summary>
        public static event EventHandler DisableMarkAllAsRead;

        private readonly JObject _objData;

        public NotificationItemVM()
        {
            Clicked = new DelegateCommand(OnClicked, () => true);
            MarkAllClicked = new DelegateCommand(OnMarkAllClicked, () => true);
        }

        public NotificationItemVM(JObject objData) : this()
        {
            _objData = objData;
        }

        public string ID { get { return (string)_objData?["id"]; } }
        public string Title { get { return (string)_objData?["title"]; } }
        public string Message { get { return (string)_objData?["message"]; } }
        public string Description { get { return (string)_objData?["description"]; } }

        // What the notification points at, handed to ActionableObjectManager.PerformAction.
        public string NotificationCategory { get { return (string)_objData?["category"]; } }
        public string NotificationType { get { return (string)_objData?["type"]; } }
        public string NotificationSectionID { get { return (string)_objData?["sectionId"]; } }
        public string EntityID { get { return (string)_objData?["entityId"]; } }
        public string EntityTitle { get { return (string)_objData?["entityTitle"]; } }
        public string ObjectID { get { return (string)_objData?["objectId"]; } }

        /// <summary>
        /// The grid thumbnail of the product the notification is about ("&lt;ID&gt;.png"); no file for other kinds.
        /// </summary>
        public string ThumbnailPath { get { return Config.GridThumbnailPath + EntityID + ".png"; } }

        /// <summary>
        /// True when the notification points at something a click opens.
        /// </summary>
        public bool ActionVisibility { get { return !string.IsNullOrEmpty(EntityID); } }

        /// <summary>
        /// The item's right-hand column, which holds the action arrow, shows with it.
        /// </summary>
        public bool DateVisibility { get { return ActionVisibility; } }

        public bool Read
        {
            get { return (bool?)_objData?["read"] ?? false; }
            private set { _objData["read"] = value; RaisePropertyChanged("Read"); }
        }

        /// <summary>
        /// Marks this notification read, on the server when online and in the persistent log-in file.
        /// </summary>
        public ICommand Clicked { get; private set; }

        /// <summary>
        /// Tells the server that every notification is read.
        /// </summary>
        public ICommand MarkAllClicked { get; private set; }

        private void OnClicked()
        {
            if (Network.IsAvailable)
                ServiceManager.Instance.MarkNotificationsRead(LoginVM.Instance.Token, new[] { ID });
            UpdatePersistentDataInOfflineMode();
        }

        private void OnMarkAllClicked()
        {
            ServiceManager.Instance.MarkNotificationsRead(LoginVM.Instance.Token, null);
        }

        /// <summary>
        /// Marks this notification (all of them, for one made with no data) read in the list and in the persistent
        /// log-in file, which keeps the read state while the server cannot be told.
        /// </summary>
        public void UpdatePersistentDataInOfflineMode()
        {
            NotificationItemsVM objNotifications = NotificationItemsVM.Instance;
            foreach (NotificationItemVM objItem in objNotifications.Notifications.Where(objOther => _objData == null || objOther == this))
                objItem.Read = true;
            objNotifications.UnreadNotifications = objNotifications.Notifications.Count(objItem => !objItem.Read);
            CommonUtil._strNotificationsResponse = objNotifications.Response.ToString(Formatting.None);
            LoginVM.Instance.SavePersistenLogInData();
            if (DisableMarkAllAsRead != null)
                DisableMarkAllAsRead(this, EventArgs.Empty);
        }
    }
}
