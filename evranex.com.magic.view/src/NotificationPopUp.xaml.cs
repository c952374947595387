namespace evranex.com.magic.view
{
    #region

    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using enums;
    using utils;
    using vm;

    #endregion

    /// <summary>
    /// The notification pop up.
    /// </summary>
    public partial class NotificationPopUp
    {
        // ReSharper disable FieldCanBeMadeReadOnly.Local
        // To hold offset and value
        // ReSharper disable ConvertToConstant.Local
        // To manage flag and height
        private static double dVerticalOffSet;
        /// <summary>
        /// Loaded can fire more than once; this flag keeps the placement rectangle from being set
        /// again. dVerticalOffSet is static, so all instances share the offset at which the last
        /// drag ended.
        /// </summary>
        private bool _placementRectangleSet;
        private double dHeight;
        // ReSharper restore ConvertToConstant.Local
        // ReSharper restore FieldCanBeMadeReadOnly.Local
       
        /// <summary>
        /// Event for all read
        /// </summary>
        public static event EventHandler MarkRead;
        
        /// <summary>
        /// Event for popup closing
        /// </summary>
        public static event EventHandler NotiPopupClosed;


        /// <summary>
        /// Initializes a new instance of the <see cref="NotificationPopUp"/> class.
        /// </summary>
        public NotificationPopUp()
        {
            this.InitializeComponent();
            this.IsVisibleChanged += NotificationPopUp_IsVisibleChanged;
            this.KeyUp += this.HandleEsc;
        }

        /// <summary>
        /// On User control loaded function
        /// </summary>
        /// <param name="sender">Loaded event raiser</param>
        /// <param name="e">Loaded event args</param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The label is dimmed when nothing is unread.
            DecideMarkAllReadOpacity();

            // Event registered when model is presented
            NotificationItemVM.DisableMarkAllAsRead -= NotificationItemVM_DisableMarkAllAsRead;
            NotificationItemVM.DisableMarkAllAsRead += NotificationItemVM_DisableMarkAllAsRead;

            // Event registered when model is presented
            NotificationItem.DisableMarkAllAsRead -= NotificationItemVM_DisableMarkAllAsRead;
            NotificationItem.DisableMarkAllAsRead += NotificationItemVM_DisableMarkAllAsRead;

            if (!this._placementRectangleSet)
            {
                const double dOffset = 0;
                Point topRightOfPopup = default(Point);
                topRightOfPopup.X = dOffset;
                topRightOfPopup.Y = dOffset;

                // This zero-size rectangle at (0,0) anchors the popup to the top-left point of its
                // placement target.
                this.NotificationPopup.PlacementRectangle = new Rect(topRightOfPopup, topRightOfPopup);
                this._placementRectangleSet = true;
            }
        }

        /// <summary>
        /// On unloaded function
        /// </summary>
        /// <param name="sender">Loaded event raiser</param>
        /// <param name="e">Loaded event args</param>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            NotificationItemVM.DisableMarkAllAsRead -= NotificationItemVM_DisableMarkAllAsRead;
            NotificationItem.DisableMarkAllAsRead -= NotificationItemVM_DisableMarkAllAsRead;
        }

        /// <summary>
        /// Notification item vm_ disable mark all as read.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void NotificationItemVM_DisableMarkAllAsRead(object sender, EventArgs e)
        {
            this.DecideMarkAllReadOpacity();
        }

        /// <summary>
        /// Decide mark all as read opacity.
        /// </summary>
        private void DecideMarkAllReadOpacity()
        {
            // Any notification with Read == false keeps the row at full opacity with a hand
            // cursor. An empty list counts as all read.
            var item = NotificationItemsVM.Instance.Notifications.FirstOrDefault(notification => notification.Read == false);
            if (item != null)
            {
                this.LblMarkAllAsRead.Opacity = 1.0;
                this.GrdMarkAllAsRead.Cursor = Cursors.Hand;
            }
            else
            {
                this.LblMarkAllAsRead.Opacity = 0.5;
                this.GrdMarkAllAsRead.Cursor = Cursors.Arrow;
            }
        }
        #region Event Handlers

        /// <summary>
        /// On action triggered function
        /// </summary>
        /// <param name="sender">Action triggered event raiser</param>
        /// <param name="e">Action triggered event args</param>
        private void OnActionTriggered(object sender, EventArgs e)
        {
            //Set notification popup open to false as it is closing/opening 
            NotificationItemsVM.Instance.NotificationPopUpIsOpen = false;
        }

        /// <summary>
        /// On notification popup closed function
        /// </summary>
        /// <param name="sender">Closed event raiser, in this case the popup</param>
        /// <param name="e">Closed event arguments</param>
        private void NotificationPopup_Closed(object sender, EventArgs e)
        {
            NotificationItemsVM.Instance.NotificationPopUpVisibility = false;
            // Subscribers receive a null sender and null args.
            this.NotificationPopup.IsOpen = false;
            var handler = NotiPopupClosed;
            if (handler != null)
            {
                handler(null, null);
            }
        }
        private void ScrollViewerNotifications_ManipulationStarting(object sender, ManipulationStartingEventArgs e)
        {
            // Translations are measured against this control. Marking the event handled stops it
            // routing further up.
            e.ManipulationContainer = this;
            e.Handled = true;
        }

        private void ScrollViewerNotifications_ManipulationDelta(object sender, ManipulationDeltaEventArgs e)
        {
            // CumulativeManipulation counts from the start of the gesture, so the base is the
            // offset saved when the last drag ended. For example, a base of 120 with a finger
            // moved down 30 scrolls to 90.
            this.dHeight = dVerticalOffSet - e.CumulativeManipulation.Translation.Y;
            this.ScrollViewerNotifications.ScrollToVerticalOffset(this.dHeight);
            NotificationItemsVM.Instance.NotificationManipulation = true;
        }

        private void ScrollViewerNotifications_ManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
        {
            // The stored base is clamped to 0 through ExtentHeight − ViewportHeight; with an
            // extent of 800 and a viewport of 300, an end at 620 is stored as 500. Without the
            // clamp, the next drag would start from an offset that cannot be reached.
            dVerticalOffSet = this.dHeight;
            if (dVerticalOffSet < 0)
            {
                dVerticalOffSet = 0;
            }
            else if (dVerticalOffSet > ScrollViewerNotifications.ExtentHeight - ScrollViewerNotifications.ViewportHeight)
            {
                dVerticalOffSet = Math.Max(0, ScrollViewerNotifications.ExtentHeight - ScrollViewerNotifications.ViewportHeight);
            }

            NotificationItemsVM.Instance.NotificationManipulation = false;
        }

        private void Label_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // A pen tap was already taken by Label_StylusUp.
            if (e.StylusDevice != null)
                return;
            this.MarkAllAsRead();
        }

        private void Label_StylusUp(object sender, StylusEventArgs e)
        {
            this.MarkAllAsRead();
        }

        /// <summary>
        /// On disable mark all as read click
        /// </summary>
        private void MarkAllAsRead()
        {
            // MarkRead is raised on every click, even when nothing is unread. Its sender and args
            // are null.
            if (MarkRead != null)
            {
                MarkRead(null, null);
            }

            bool isServerWorking = MainViewModel.Instance.PingNetwork();
            // If the network is unavailable or the ping fails, only the local counter and the
            // persisted data are updated; MarkAllClicked is not run.
            if (!Network.IsAvailable || !isServerWorking)
            {
                // This check uses the UnreadNotifications counter, not the Read flags of the
                // items.
                if (NotificationItemsVM.Instance.UnreadNotifications > 0)
                {
                    NotificationItemsVM.Instance.UnreadNotifications = 0;
                    this.LblMarkAllAsRead.Opacity = 0.5;
                    this.GrdMarkAllAsRead.Cursor = Cursors.Arrow;
                    new NotificationItemVM().UpdatePersistentDataInOfflineMode();
                }
                
            }
            else
            {
                if (NotificationItemsVM.Instance.UnreadNotifications > 0)
                {

                    // Create instance of a VM
                    var vm = new NotificationItemVM();

                    // Mark all as read in VM
                    vm.MarkAllClicked.Execute(null);
                    this.NotificationsItemsControl.ToolTip = vm.Title;

                    // Set unread notifications to zero and drop the opacity to half
                    NotificationItemsVM.Instance.UnreadNotifications = 0;
                    this.LblMarkAllAsRead.Opacity = 0.5;
                    this.GrdMarkAllAsRead.Cursor = Cursors.Arrow;

                    // Set tool tip to the item title again
                    this.NotificationsItemsControl.ToolTip = vm.Title;

                    // After marking online, the persisted data is also updated, matching the
                    // offline path.
                    vm.UpdatePersistentDataInOfflineMode();
                }
            }

            
        }

        private void NotificationPopUp_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if((bool)e.NewValue)
            {
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() =>
                {
                    // The focus is applied only if the view model still reports the popup as
                    // visible when the deferred call runs.
                    if(NotificationItemsVM.Instance.NotificationPopUpVisibility)
                    {
                        NotificationPopup.Focus();
                    }
                }));
            }
        }

        private void NotificationPopup_Opened(object sender, EventArgs e)
        {
            if(NotificationItemsVM.Instance.Notifications.Count > 0)
            {
                // With notifications present, focus goes to the mark-all row. Return or Space on
                // the label then bubbles to GrdMarkAllAsRead_KeyDown. With an empty list, the
                // scroll viewer takes focus instead.
                MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                GrdMarkAllAsRead.Focus();
                Keyboard.Focus(LblMarkAllAsRead);
            }else
            {
                Keyboard.Focus(ScrollViewerNotifications);
            }
        }

        private void GrdMarkAllAsRead_KeyDown(object sender, KeyEventArgs e)
        {
            if(e.Key == Key.Return || e.Key == Key.Space)
            {
                MarkAllAsRead();
            }
        }

        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if(e.Key == Key.Escape && NotificationPopup.IsOpen)
            {
                // Setting IsOpen to false raises Closed, which clears NotificationPopUpVisibility.
                NotificationPopup.IsOpen = false;
            }
        }
        #endregion
    }
}
