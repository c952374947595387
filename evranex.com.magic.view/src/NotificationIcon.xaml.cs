/*
 * Header notification button that opens the notification popup kept in NotificationItemsVM, from a
 * click, a stylus tap, Enter or Space, or the Alt+N access key. On load it binds the unread-count
 * text and badge to the DataContext and works out whether teacher notifications are visible. On
 * unload it drops those bindings and its static event subscriptions. Opening first raises the
 * static CloseOpenedPopUps event so other popups can close. The LibrarySection close event hides
 * the popup again unless NotificationManipulation is set, and focus returns to the button after
 * the popup closes unless a sync is running.
 */
using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using evranex.com.magic.converter;
using evranex.com.magic.vm;
using evranex.com.utils;
using evranex.com.magic.enums;
using evranex.com.magic.config;
using evranex.Properties;

namespace evranex.com.magic.view
{
    /// <summary>
    /// Interaction logic for NotificationIcon.xaml
    /// </summary>
    public partial class NotificationIcon : UserControl
    {
        public static event EventHandler CloseNotificationpopup;
        public static bool bManipulationFlag;
        LibrarySection librarysection = new LibrarySection();

        public NotificationIcon()
        {
            InitializeComponent();
            AccessKeyManager.Register("N",this.tbNotification);
            // These are static events, so they hold a reference to this instance until Unloaded
            // removes the handlers.
            LibrarySection.CloseNotificationPopUp += LibrarySection_CloseNotificationPopUp;
            NotificationPopUp.NotiPopupClosed += NotificationPopUp_NotiPopupClosed;
          
        }

        void NotificationPopUp_NotiPopupClosed(object sender, EventArgs e)
        {
            // While SyncVM reports a sync in progress, focus is left where it is.
            if (SyncVM.Instance.SyncFlag == false)
            {
                Keyboard.Focus(tbNotification);
            }
        }

        public static event EventHandler CloseOpenedPopUps;
        
        public int NotiCount;

        void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Unloaded removes these, so they are made again on every load.
            LibrarySection.CloseNotificationPopUp -= LibrarySection_CloseNotificationPopUp;
            LibrarySection.CloseNotificationPopUp += LibrarySection_CloseNotificationPopUp;
            // Removing before adding keeps exactly one handler on the first load too, when the
            // constructor has already subscribed once.
            NotificationPopUp.NotiPopupClosed -= NotificationPopUp_NotiPopupClosed;
            NotificationPopUp.NotiPopupClosed += NotificationPopUp_NotiPopupClosed;
            try
            {
                // The converter is a shared resource, and SetValues("0", false) configures it
                // before both visibility bindings below use it.
                var converter = this.Resources["IntValueToVisibilityConverter"] as IntValueToVisibilityConverter;
                converter.SetValues("0", false);

                // The text comes from UnreadNoificationsToDisplay, while the text and the badge
                // visibility follow UnreadNotifications, so what is shown and whether it is shown
                // come from two different properties.
                txtUnreadCount.SetBinding(TextBlock.TextProperty, CommonUtil.GetBinding("UnreadNoificationsToDisplay", null,
                                                                             this.DataContext, PropertyType.Text));
                txtUnreadCount.SetBinding(TextBlock.VisibilityProperty, CommonUtil.GetBinding("UnreadNotifications", converter,
                            this.DataContext, PropertyType.Visibility));
                BrdNotificationUnreadCount.SetBinding(TextBlock.VisibilityProperty, CommonUtil.GetBinding("UnreadNotifications", converter,
                            this.DataContext, PropertyType.Visibility));

                this.DecideTeacherNotificationVisibility();
            }
            catch (Exception objException)
            {
            }
        }

        private void DecideTeacherNotificationVisibility()
        {
            // Reset first so every user type not matched below ends up hidden; only IND_TEACHER
            // and TEACHER take the Config setting.
            ComponentVisibilityManager.Instance.TeacherNotificationVisibility = false;

            switch (LoginVM.Instance.UserTypeInJSON)
            {
                case "IND_TEACHER":
                case "TEACHER":
                    ComponentVisibilityManager.Instance.TeacherNotificationVisibility = Config.TeacherNotificationsAvailable;
                    break;
            }
        }
        public static bool IsNotificationPopupIsOpen = false;
        /// <summary>
        /// The loop body runs only while the popup is not visible, and the final assignment of
        /// NotificationPopUpVisibility is what lets it end; if the popup is already visible,
        /// nothing happens.
        /// </summary>
        private void ShowNotificationPopup()
        {
            while (NotificationItemsVM.Instance.NotificationPopUpVisibility == false)
            {
                CloseOpenedPopups();

                if (NotificationItemsVM.Instance.Notifications.Count > 0)
                    NotificationItemsVM.Instance.GridNoNotificationsVisibility = false;
                else
                    NotificationItemsVM.Instance.GridNoNotificationsVisibility = true;
                // The popup may use the window height minus the button height minus 38; for
                // example, a window of 800 and a button of 40 give 722.
                NotificationItemsVM.Instance.NotificationPopUpMaxHeight = Application.Current.MainWindow.ActualHeight - tbNotification.ActualHeight - 38;
                NotificationItemsVM.Instance.NotificationPopUpIsOpen = true;
                NotificationItemsVM.Instance.NotificationPopUpVisibility = true;

            }
        }
        private void CloseOpenedPopups()
        {
            // Only raised when someone has subscribed, because invoking a null event would throw.
            if (CloseOpenedPopUps != null)
                CloseOpenedPopUps(null, null);
        }
        private void LibrarySection_CloseNotificationPopUp(object sender, EventArgs e)
        {
            // While NotificationManipulation is true, the close request is ignored and the popup
            // stays open.
            if (NotificationItemsVM.Instance.NotificationManipulation == true)
                return;
            NotificationItemsVM.Instance.NotificationPopUpIsOpen = false;
            NotificationItemsVM.Instance.NotificationPopUpVisibility = false;
        }
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            LibrarySection.CloseNotificationPopUp -= LibrarySection_CloseNotificationPopUp;
            NotificationPopUp.NotiPopupClosed -= NotificationPopUp_NotiPopupClosed;
            // Together with the unsubscribes above, this undoes everything OnLoaded set up, so the
            // next load rebuilds it.
            BindingOperations.ClearAllBindings(txtUnreadCount);
            BindingOperations.ClearAllBindings(BrdNotificationUnreadCount);

        }

        private void Grid_MouseEnter(object sender, MouseEventArgs e)
        {
            var converter = new System.Windows.Media.BrushConverter();
            // The resource's string form is parsed by BrushConverter, so the resource must be text
            // that converter accepts, such as a colour.
            lblNotificationTitle.Foreground = (Brush)converter.ConvertFromString(Application.Current.FindResource("HeaderIconsSelectedText").ToString());
        }

        private void Grid_MouseLeave(object sender, MouseEventArgs e)
        {
            var converter = new System.Windows.Media.BrushConverter();
            lblNotificationTitle.Foreground = (Brush)converter.ConvertFromString(Application.Current.FindResource("HeaderIconsNormalText").ToString());
            // After the mouse leaves, keyboard focus moves to the title label.
            Keyboard.Focus(lblNotificationTitle);
        }

        private void NotificationIcon_StylusUp(object sender, StylusEventArgs e)
        {
            ShowNotificationPopup();
        }

        private void tbNotification_Click(object sender, RoutedEventArgs e)
        {
            ShowNotificationPopup();
        }

        private void Border_MouseUp(object sender, MouseButtonEventArgs e)
        {
            ShowNotificationPopup();
        }

        private void Grid_KeyDown_1(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Space)
            {
                this.ShowNotificationPopup();
                // Focus moves into the popup just opened, and the title goes back to its normal
                // colour because the hover colour may still be applied.
                Keyboard.Focus(NotificationPopUp1.NotificationPopup);

                var converter = new System.Windows.Media.BrushConverter();
                lblNotificationTitle.Foreground = (Brush)converter.ConvertFromString(Application.Current.FindResource("HeaderIconsNormalText").ToString());
            }
            else if (e.Key == Key.Tab)
            {
                // Clearing first, then focusing the title, makes Tab land on the label instead of
                // moving on through normal tab order.
                Keyboard.ClearFocus();
                Keyboard.Focus(lblNotificationTitle);
            }
        }

        private void tbNotification_AccessKeyPressed(object sender, AccessKeyPressedEventArgs e)
        {
            // Every "N" press ends with Handled set; the popup opens only with Alt held, no other
            // popup open, none of the listed views showing, Accessibility on, and a notification
            // icon visible.
            if (e.Key == "N")
            {
                if (Keyboard.Modifiers.HasFlag(ModifierKeys.Alt) && PopupViewModel.Instance.IsPopupClosed())
                {
                    if (!ComponentVisibilityManager.Instance.BookInfoVisibility && !ComponentVisibilityManager.Instance.MyResourcesBackButtonVisibility && !LanConfigurationInfoViewModel.Instance.Visibility &&
                        !MultiLanguageViewModel.Instance.Visibility && !ComponentVisibilityManager.Instance.PrivacyPolicyViewVisibility && ComponentVisibilityManager.Instance.Accessibility &&
                        !PopupViewModel.Instance.DisplayMessagePopup)
                    {
                        if (ComponentVisibilityManager.Instance.NotificationVisibility ||
                            ComponentVisibilityManager.Instance.TeacherNotificationVisibility)
                        {
                            // These four user types never open the popup by access key, even when
                            // the icon is visible.
                            if (!LoginVM.Instance.UserTypeInJSON.Equals("ECOM_USER") && !LoginVM.Instance.UserTypeInJSON.Equals("IND_USER") && !LoginVM.Instance.UserTypeInJSON.Equals("SCHOOL_ADMIN") && !LoginVM.Instance.UserTypeInJSON.Equals("DISTRICT_ADMIN"))
                            {
                                this.ShowNotificationPopup();
                                e.Handled = true;
                            }
                            else
                            {
                                // Clearing Target leaves no element to receive the access key, so
                                // Alt+N is consumed without effect.
                                e.Target = null;
                                e.Handled = true;
                            }
                        }
                        else
                        {
                            e.Target = null;
                            e.Handled = true;
                        }

                    }
                    else
                    {
                        e.Target = null;
                        e.Handled = true;
                    }
                }
                else
                {
                    e.Target = null;
                    e.Handled = true;
                }
            }
        }

        private void lblNotificationTitle_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Space)
            {
                this.ShowNotificationPopup();
                e.Handled = true;
            }
        }

        private void tbNotification_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // The screen-reader help text is rebuilt on each focus; 3 unread gives "3 unread
            // Notifications".
            AutomationProperties.SetHelpText(tbNotification, NotificationItemsVM.Instance.UnreadNotifications + " unread Notifications");
        }
    }
}
