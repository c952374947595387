namespace evranex.com.magic.view
{
    using MvvmFoundation.Wpf;
    using System;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using System.Windows.Threading;

    using HtmlAgilityPack;
    using evranex.com.magic.WindowFormAndBrowser;
    using evranex.com.magic.converter;
    using evranex.com.magic.config;
    using evranex.com.utils;
    using evranex.com.magic.vm;
    using evranex.com.magic.enums;

    public partial class TeacherAndSAUserInfo : UserControl
    {
        /// <summary>
        /// Cleared together with the matching ComponentVisibilityManager flag in ShowPrivacyPolicy.
        /// </summary>
        public bool Teach_Noti_Check = false;
        public bool admin_check = false;
        public bool Noti_Check = false;
        public bool Sync_Check = false;
        public bool assignment_check = false;
        public bool Assessment_Check = false;
        /// <summary>
        /// Static, so the flag is shared by all instances, and a dialog opened from one instance
        /// blocks the others.
        /// </summary>
        private static bool _isSupportWindowOpened;
        private static bool _isAboutBoxOpened;
        /// <summary>
        /// Static events, raised for every subscriber no matter which instance fires them.
        /// DisplayPrivacyPolicy and CloseOpenedPopUps are always raised with null sender and args.
        /// </summary>
        public static event EventHandler ShowMultiLanguagePopUpEvent;
        public static event EventHandler DisplayPrivacyPolicy;
        public static event EventHandler CloseOpenedPopUps;

        /// <summary>
        /// Initializes a new instance of the TeacherAndSAUserInfo class
        /// </summary>
        public TeacherAndSAUserInfo()
        {
            InitializeComponent();

            // Letters registered here are handled by the AccessKeyPressed handlers set in the
            // markup. Each handler checks the letter and Alt itself.
            AccessKeyManager.Register("U", ImgLogOutMenuIndicator);
            AccessKeyManager.Register("B", AboutBox1grid);
            AccessKeyManager.Register("P", PrivacyPolicy);
            AccessKeyManager.Register("I", accessGrid);
            AccessKeyManager.Register("G", LogOut);
            AccessKeyManager.Register("T", Support);           
            // Preview runs before any child's KeyDown, so Esc closes the menu even when a menu
            // item handles the key.
            this.PreviewKeyDown += new KeyEventHandler(HandleEsc);
            AboutBox objAboutBox1 = new AboutBox();
            // These are static events. Each subscription keeps this control reachable until it is
            // removed.
            LibrarySection.CloseUserLogOutPopUp += new EventHandler(LibrarySection_CloseTeacherAndSAUserLogOutPopUp);
            UcPrivacyPolicy.HidePrivacyPolicy += new EventHandler(UcPrivacyPolicy_HidePrivacyPolicy);
            LanConfigurationInfo.HidePrivacyPolicy += new EventHandler(LanConfigurationInfo_HidePrivacyPolicy);
            Multilanguage_popup.HidePrivacyPolicy += new EventHandler(Multilanguage_popup_HidePrivacyPolicy);
            AboutBox.AboutBoxClosed += AboutBox_AboutBoxClosed;
            Accessibility.HideAccessibility += Accessibility_HideAccessibility;
        }

        private void Accessibility_HideAccessibility(object sender, EventArgs e)
        {
            Keyboard.Focus(ImgLogOutMenuIndicator);
        }

        void AboutBox_AboutBoxClosed(object sender, EventArgs e)
        {
            Keyboard.Focus(ImgLogOutMenuIndicator);
        }

        private void njs_Closed(object sender, EventArgs e)
        {
                if (ComponentVisibilityManager.Instance.BookInfoVisibility == false )
                {
                    Keyboard.Focus(ImgLogOutMenuIndicator);
                }
            
        }
        private void Multilanguage_popup_HidePrivacyPolicy(object sender, EventArgs e)
        {
            Keyboard.Focus(ImgLogOutMenuIndicator);
        }
        private void LanConfigurationInfo_HidePrivacyPolicy(object sender, EventArgs e)
        {
            Keyboard.Focus(ImgLogOutMenuIndicator);
        }
        private void UcPrivacyPolicy_HidePrivacyPolicy(object sender, EventArgs e)
        {
            if (ComponentVisibilityManager.Instance.BookInfoVisibility == false)
            {
                Keyboard.Focus(ImgLogOutMenuIndicator);
            }
        }

        /// <summary>
        /// Close PopUp when user clicks Esc button
        /// </summary>
        /// <param name="sender">
        /// an Instance of TeacherAndSAUserInfo class
        /// </param>
        /// <param name="e">
        /// key down event details
        /// </param>
        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                this.LogoutPopup.IsOpen = false;
                Keyboard.Focus(this.ImgLogOutMenuIndicator);
            }
        }

        /// <summary>
        /// Event Handler for Menu Indicator Img MouseUp event
        /// </summary>
        /// <param name="sender">
        /// an Instance of TeacherAndSAUserInfo class
        /// </param>
        /// <param name="e">
        /// mouse button event details
        /// </param>
        private void ShowPopup(object sender, MouseButtonEventArgs e)
        {
            this.LogoutPopup.IsOpen = true;
        }

        /// <summary>
        /// Event Fires when User Click On Log Out button
        /// </summary>
        private void OnLogout()
        {
            // While a sync is running, logout from the menu is ignored without any message.
            if (SyncVM.Instance.SyncFlag)
            {
                return;
            }

            MainViewModel.Instance.LoginManager.Logout();
        }

        private void Logout(object sender, MouseButtonEventArgs e)
        {
            // A pen tap's promoted mouse event is left to the StylusUp handler.
            if (e.StylusDevice != null)
            {
                return;
            }
            this.OnLogout();
        }

        /// <summary>
        /// Triggered when user touches logout panel
        /// </summary>
        /// <param name="sender">Object reference</param>
        /// <param name="e">Event Args</param>
        private void LogOut_StylusUp(object sender, StylusEventArgs e)
        {
            this.OnLogout();
        }

        /// <summary>
        /// To Open Account Settings Panel
        /// </summary>
        private void OpenAccountPanel()
        {           
            // The network is checked before any header flag changes. When offline, nothing is
            // hidden and the menu stays open behind the message.
            bool isNetWorkPresent = MainViewModel.Instance.PingNetwork();
            if (!isNetWorkPresent)
            {
                CommonUtil.ShowMessage(Properties.Resources.INTERNET_UNAVAILABLE);
                return;
            }

            // Header buttons are hidden before the account panel opens.
            ComponentVisibilityManager.Instance.AssessmentButtonVisibility = false;
            ComponentVisibilityManager.Instance.SyncVisibility = false;
            ComponentVisibilityManager.Instance.AssignmentButtonVisibility = false;
            ComponentVisibilityManager.Instance.NotificationVisibility = false;
            ComponentVisibilityManager.Instance.TeacherNotificationVisibility = false;
            AccountPanelManager.Instance.OpenAccountPanel();
            this.LogoutPopup.IsOpen = false;
        }

        /// <summary>
        /// Triggers on Mouse Up Event of Account Panel
        /// </summary>
        /// <param name="sender">
        /// an instance of TeacherAndSAUserInfo class
        /// </param>
        /// <param name="e">
        /// mouse button event details
        /// </param>
        private void Account_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // A pen tap's promoted mouse event is left to the StylusUp handler.
            if (e.StylusDevice != null)
            {
                return;
            }
            this.OpenAccountPanel();
        }

        /// <summary>
        /// Triggered when user touches account panel
        /// </summary>
        /// <param name="sender">Object reference</param>
        /// <param name="e">Event Args</param>
        private void Account_StylusUp(object sender, StylusEventArgs e)
        {
            this.OpenAccountPanel();
        }

        /// <summary>
        /// To show About Box
        /// </summary>
        private void ShowAboutBox()
        {
            // _isAboutBoxOpened is cleared only by the static OnAboutBoxClosed. Until that is
            // called, every way of opening the About box returns here.
            if (_isAboutBoxOpened)
            {
                return;
            }

            LogoutPopup.IsOpen = false;
            AboutBox objAboutBox = new AboutBox();            
            // With the main window as owner, ShowDialog keeps the About box modal over it and
            // blocks here until it closes.
            objAboutBox.Owner = Application.Current.MainWindow;
            objAboutBox.ShowActivated = true;
            LogoutPopup.IsOpen = false;
            _isAboutBoxOpened = true;

            objAboutBox.Closed += new EventHandler(this.AboutBox_Closed);
            _isaboutWindowOpened = true;
            objAboutBox.ShowDialog();   
        }

        /// <summary>
        /// Event Fires when the about box get closed
        /// </summary>
        private void AboutBox_Closed(object sender, EventArgs e)
        {
            // Same one-second hold as objDialog_Closed, but it clears _isaboutWindowOpened, the
            // flag checked only by the Alt+B path.
            DispatcherTimer dt = new DispatcherTimer();
            dt.Tick += new EventHandler(this.AboutBoxTimer_Tick);
            dt.Interval = new TimeSpan(0, 0, 1);
            dt.Start();
            Keyboard.Focus(ImgLogOutMenuIndicator);
        }

        /// <summary>
        /// Event Fires when the User attempts to open the Window
        /// within a 1 second interval after Dialog is Closed.
        /// </summary>
        private void AboutBoxTimer_Tick(object sender, EventArgs e)
        {
            DispatcherTimer d = (DispatcherTimer)sender;
            d.Stop();
            d.Tick -= new EventHandler(this.AboutBoxTimer_Tick);
            _isaboutWindowOpened = false;
        }

        /// <summary>
        /// Triggers on Mouse Up Event of AboutBox
        /// </summary>
        /// <param name="sender">
        /// an instance of TeacherAndSAUserInfo class
        /// </param>
        /// <param name="e">
        /// mouse button event details
        /// </param>
        private void AboutBox_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // A pen tap's promoted mouse event is left to the StylusUp handler.
            if (e.StylusDevice != null)
            {
                return;
            }
            this.ShowAboutBox();
        }

        /// <summary>
        /// Triggered when user touches about box panel
        /// </summary>
        /// <param name="sender">Object reference</param>
        /// <param name="e">Event Args</param>
        private void AboutBox_StylusUp(object sender, StylusEventArgs e)
        {
            this.ShowAboutBox();
        }

        /// <summary>
        /// Method to show Privacy Policy
        /// </summary>
        private void ShowPrivacyPolicy()
        {          
            // Server details and the privacy view share the DisplayPrivacyPolicy event, so server
            // details is switched off first and only one of them is flagged.
            LanConfigurationInfoViewModel.Instance.Visibility = false;
            ComponentVisibilityManager.Instance.PrivacyPolicyViewVisibility = true;
            ComponentVisibilityManager.Instance.UserInfoVisibility = false;
            // Header buttons are hidden while the privacy view is shown. Each cleared flag also
            // clears its matching public check field. Independent users keep notifications, and
            // IND_TEACHER users keep assignments.
            if (ComponentVisibilityManager.Instance.NotificationVisibility)
            {
                if (!(LoginVM.Instance.UserTypeInJSON.Equals("IND_TEACHER") || LoginVM.Instance.UserTypeInJSON.Equals("IND_USER")))
                {
                    ComponentVisibilityManager.Instance.NotificationVisibility = false;
                    this.Noti_Check = false;
                }
            }
            if (ComponentVisibilityManager.Instance.AdminButtonVisible == true)
            {
                ComponentVisibilityManager.Instance.AdminButtonVisible = false;
                this.admin_check = false;
            }
            if (ComponentVisibilityManager.Instance.TeacherNotificationVisibility == true)
            {
                ComponentVisibilityManager.Instance.TeacherNotificationVisibility = false;
                Teach_Noti_Check = false;
            }
            if (ComponentVisibilityManager.Instance.SyncVisibility == true)
            {
                ComponentVisibilityManager.Instance.SyncVisibility = false;
                Sync_Check = false;
            }
            if (ComponentVisibilityManager.Instance.AssessmentButtonVisibility == true)
            {
                ComponentVisibilityManager.Instance.AssessmentButtonVisibility = false;
                Assessment_Check = false;
            }
            if (ComponentVisibilityManager.Instance.AssignmentButtonVisibility == true)
            {
                if (!(LoginVM.Instance.UserTypeInJSON.Equals("IND_TEACHER")))
                {
                    ComponentVisibilityManager.Instance.AssignmentButtonVisibility = false;
                    this.assignment_check = false;
                }
            }
            // The flags above are set before the event is raised, so subscribers decide what to
            // show from them. The sender and args are always null.
            if (DisplayPrivacyPolicy != null)
            {
                DisplayPrivacyPolicy(null, null);
            }

            this.LogoutPopup.IsOpen = false;
        }

        /// <summary>
        /// Triggers on Mouse Up Event of PrivacyPolicy
        /// </summary>
        /// <param name="sender">
        /// an instance of TeacherAndSAUserInfo class
        /// </param>
        /// <param name="e">
        /// mouse button event details
        /// </param>
        private void PrivacyPolicy_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // A pen tap's promoted mouse event is left to the StylusUp handler.
            if (e.StylusDevice != null)
            {
                return;
            }
            this.ShowPrivacyPolicy();
        }

        /// <summary>
        /// Triggered when user touches Privacy policy panel
        /// </summary>
        /// <param name="sender">Object reference</param>
        /// <param name="e">Event Args</param>
        private void PrivacyPolicy_StylusUp(object sender, StylusEventArgs e)
        {
            this.ShowPrivacyPolicy();
        }

        /// <summary>
        /// When user logouts from the app..close this popup
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LibrarySection_CloseTeacherAndSAUserLogOutPopUp(object sender, EventArgs e)
        {
            this.LogoutPopup.IsOpen = false;
        }

        /// <summary>
        /// Method to show Server Details
        /// </summary>
        private void DisplayServerDetailsPopUp()
        {           
            // DisplayPrivacyPolicy is reused here. LanConfigurationInfoViewModel.Visibility must
            // be set first, because listeners read it to choose the overlay.
            LanConfigurationInfoViewModel.Instance.Visibility = true;
            if(DisplayPrivacyPolicy!=null)
            {
                DisplayPrivacyPolicy(null, null);
            }
            this.LogoutPopup.IsOpen = false;
        }

        /// <summary>
        /// Triggers on Mouse Up Event of Server Details
        /// </summary>
        /// <param name="sender">
        /// an instance of TeacherAndSAUserInfo class
        /// </param>
        /// <param name="e">
        /// mouse button event details
        /// </param>
        private void ServerDetails_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // A pen tap's promoted mouse event is left to the StylusUp handler.
            if (e.StylusDevice != null)
            {
                return;
            }
            this.DisplayServerDetailsPopUp();
        }

        /// <summary>
        /// Triggered when user touches Server details panel
        /// </summary>
        /// <param name="sender">Object reference</param>
        /// <param name="e">Event Args</param>
        private void ServerDetails_StylusUp(object sender, StylusEventArgs e)
        {
            this.DisplayServerDetailsPopUp();
        }

        /// <summary>
        /// Event Triggers after control is loaded
        /// </summary>
        /// <param name="sender">
        /// an instance of TeacherAndSAUserInfo class
        /// </param>
        /// <param name="e">
        /// routed event details
        /// </param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The greeting is bound to the FirstName of the UserInfo object current at load time.
            BindingBase b = CommonUtil.GetBinding("FirstName", LoginVM.Instance.UserInfo, PropertyType.TwoWay);
            this.HelloUser.SetBinding(TextBlock.TextProperty, b);
            Point point = new Point();
            Point size = new Point();
            // Rect(Point, Point) spans two corners, not a position and a size. With wPanel.Width
            // 200 the corners are (-203, 0) and (0, 12), so the rectangle is X=-203, Width=203,
            // Height=12. With Placement Bottom the popup's top-left goes to (-203, 12) relative to
            // the 12-pixel indicator, which is its bottom edge. The 202-pixel popup (200 panel
            // plus two 1-pixel border sides) therefore ends about 1 pixel left of the arrow.
            // Changing the panel width moves the popup.
            point.X = -1 * (this.wPanel.Width + 3);
            size.Y = 12;
            Rect r = new Rect(point, size);
            this.LogoutPopup.PlacementRectangle = r;

            PrivacyPolicy.Visibility = Config.ShowPrivacyPolicy ? Visibility.Visible : Visibility.Collapsed;
            AboutBox1.Visibility = Config.ShowAboutBox ? Visibility.Visible : Visibility.Collapsed;
            Support.Visibility = Config.ShowSupport ? Visibility.Visible : Visibility.Collapsed;
            BoolToVisibilityConverter v = new BoolToVisibilityConverter();
            v.Value_False = Visibility.Collapsed;
            v.Value_True = Visibility.Visible;
        }

        /// <summary>
        /// Event Triggers after control is Unloaded
        /// </summary>
        /// <param name="sender">
        /// an instance of TeacherAndSAUserInfo class
        /// </param>
        /// <param name="e">
        /// routed event details
        /// </param>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // After the first unload this instance no longer runs UserControl_Loaded or
            // UserControl_Unloaded, even if it is shown again.
            this.Loaded -= new RoutedEventHandler(this.UserControl_Loaded);
            this.Unloaded -= new RoutedEventHandler(this.UserControl_Unloaded);
            LibrarySection.CloseUserLogOutPopUp -= new EventHandler(this.LibrarySection_CloseTeacherAndSAUserLogOutPopUp);
            LibrarySection.CloseUserLogOutPopUp -= new EventHandler(this.LibrarySection_CloseTeacherAndSAUserLogOutPopUp);
            UcPrivacyPolicy.HidePrivacyPolicy -= new System.EventHandler(UcPrivacyPolicy_HidePrivacyPolicy);
            LanConfigurationInfo.HidePrivacyPolicy-=new EventHandler(LanConfigurationInfo_HidePrivacyPolicy);
            Multilanguage_popup.HidePrivacyPolicy-=new EventHandler(Multilanguage_popup_HidePrivacyPolicy);
            AboutBox.AboutBoxClosed -= AboutBox_AboutBoxClosed;
            Accessibility.HideAccessibility -= Accessibility_HideAccessibility;
        }


        /// <summary>
        /// specifies the mouseup event
        /// </summary>
        /// <param name="sender">object of the control</param>
        /// <param name="e">Mouse Button Event Arguments</param>
        private void ShowMultiLanguagePopUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (ShowMultiLanguagePopUpEvent != null)
            {
                ShowMultiLanguagePopUpEvent(this, new EventArgs());
            }
        }
        
        /// <summary>
        /// Highlights the user name and arrow on mouse enter
        /// </summary>
        /// <param name="sender">
        /// sender value
        /// </param>
        /// <param name="e">
        /// Mouse enter event values
        /// </param>
        private void UserInfo_MouseEnter(object sender, MouseEventArgs e)
        {
            // The relative URI is built under ApplicationRootFolderName, so the hover image must
            // sit in that folder's resources/images.
            var imageUri = new Uri(ApplicationConfig.ApplicationRootFolderName + "/resources/images/indicationArrowHover.png", UriKind.Relative);
            var imageSource = new BitmapImage(imageUri);
            this.ImgLogOutMenuIndicator.Source = imageSource;
            var myBrushConverter = new BrushConverter();
            // FindResource throws when the key is missing. The resource's text must parse as a
            // brush, so a colour resource gives "#AARRGGBB", which BrushConverter reads back as a
            // SolidColorBrush.
            this.HelloUser.Foreground = (Brush)myBrushConverter.ConvertFromString(Application.Current.FindResource("HeaderIconsSelectedText").ToString());
        }

        /// <summary>
        /// Restores the user name and arrow on mouse leave
        /// </summary>
        /// <param name="sender">
        /// sender value
        /// </param>
        /// <param name="e">
        /// Mouse leave event values
        /// </param>
        private void UserInfo_MouseLeave(object sender, MouseEventArgs e)
        {
            var imageUri = new Uri(ApplicationConfig.ApplicationRootFolderName + "/resources/images/indicationArrow.png", UriKind.Relative);
            var imageSource = new BitmapImage(imageUri);
            this.ImgLogOutMenuIndicator.Source = imageSource;
            var myBrushConverter = new BrushConverter();
            this.HelloUser.Foreground = (Brush)myBrushConverter.ConvertFromString(Application.Current.FindResource("HeaderIconsNormalText").ToString());
        }

        /// <summary>
        /// Highlights the account item on mouse enter
        /// </summary>
        /// <param name="sender">
        /// sender value
        /// </param>
        /// <param name="e">
        /// Mouse enter event values
        /// </param>
        private void Account_MouseEnter(object sender, MouseEventArgs e)
        {
            // The menu items share one hover scheme: PopupItemSeparator on enter, PopupBg on
            // leave.
            var myBrushConverter = new BrushConverter();
            this.Account.Background = (Brush)myBrushConverter.ConvertFromString(Application.Current.FindResource("PopupItemSeparator").ToString());
        }

        /// <summary>
        /// Restores the account item on mouse leave
        /// </summary>
        /// <param name="sender">
        /// sender value
        /// </param>
        /// <param name="e">
        /// Mouse leave event values
        /// </param>
        private void Account_MouseLeave(object sender, MouseEventArgs e)
        {
            var myBrushConverter = new BrushConverter();
            this.Account.Background = (Brush)myBrushConverter.ConvertFromString(Application.Current.FindResource("PopupBg").ToString());

        }

        /// <summary>
        /// Highlights the about item on mouse enter
        /// </summary>
        /// <param name="sender">
        /// sender value
        /// </param>
        /// <param name="e">
        /// Mouse enter event values
        /// </param>
        private void AboutBox_MouseEnter(object sender, MouseEventArgs e)
        {
            var myBrushConverter = new BrushConverter();
            this.AboutBox1grid.Background = (Brush)myBrushConverter.ConvertFromString(Application.Current.FindResource("PopupItemSeparator").ToString());

        }

        /// <summary>
        /// Restores the about item on mouse leave
        /// </summary>
        /// <param name="sender">
        /// sender value
        /// </param>
        /// <param name="e">
        /// Mouse leave event values
        /// </param>
        private void AboutBox_MouseLeave(object sender, MouseEventArgs e)
        {
            var myBrushConverter = new BrushConverter();
            this.AboutBox1grid.Background = (Brush)myBrushConverter.ConvertFromString(Application.Current.FindResource("PopupBg").ToString());
        }

        /// <summary>
        /// Highlights the privacy policy item on mouse enter
        /// </summary>
        /// <param name="sender">
        /// sender value
        /// </param>
        /// <param name="e">
        /// Mouse enter event values
        /// </param>
        private void PrivacyPolicy_MouseEnter(object sender, MouseEventArgs e)
        {
            var myBrushConverter = new BrushConverter();
            this.PrivacyPolicygrid.Background = (Brush)myBrushConverter.ConvertFromString(Application.Current.FindResource("PopupItemSeparator").ToString());
        }

        /// <summary>
        /// Restores the privacy policy item on mouse leave
        /// </summary>
        /// <param name="sender">
        /// sender value
        /// </param>
        /// <param name="e">
        /// Mouse leave event values
        /// </param>
        private void PrivacyPolicy_MouseLeave(object sender, MouseEventArgs e)
        {
            var myBrushConverter = new BrushConverter();
            this.PrivacyPolicygrid.Background = (Brush)myBrushConverter.ConvertFromString(Application.Current.FindResource("PopupBg").ToString());
        }

        /// <summary>
        /// Highlights the change language item on mouse enter
        /// </summary>
        /// <param name="sender">
        /// sender value
        /// </param>
        /// <param name="e">
        /// Mouse enter event values
        /// </param>
        private void Change_Language_MouseEnter(object sender, MouseEventArgs e)
        {
            var myBrushConverter = new BrushConverter();
            this.Change_Language.Background = (Brush)myBrushConverter.ConvertFromString(Application.Current.FindResource("PopupItemSeparator").ToString());
        }

        /// <summary>
        /// Restores the change language item on mouse leave
        /// </summary>
        /// <param name="sender">
        /// sender value
        /// </param>
        /// <param name="e">
        /// Mouse leave event values
        /// </param>
        private void Change_Language_MouseLeave(object sender, MouseEventArgs e)
        {
            var myBrushConverter = new BrushConverter();
            this.Change_Language.Background = (Brush)myBrushConverter.ConvertFromString(Application.Current.FindResource("PopupBg").ToString());
        }

        /// <summary>
        /// Highlights the logout item on mouse enter
        /// </summary>
        /// <param name="sender">
        /// sender value
        /// </param>
        /// <param name="e">
        /// Mouse enter event values
        /// </param>
        private void LogOut_MouseEnter(object sender, MouseEventArgs e)
        {
            var myBrushConverter = new BrushConverter();
            this.LogOutgrid.Background = (Brush)myBrushConverter.ConvertFromString(Application.Current.FindResource("PopupItemSeparator").ToString());
        }

        /// <summary>
        /// Restores the logout item on mouse leave
        /// </summary>
        /// <param name="sender">
        /// sender value
        /// </param>
        /// <param name="e">
        /// Mouse leave event values
        /// </param>
        private void LogOut_MouseLeave(object sender, MouseEventArgs e)
        {
            var myBrushConverter = new BrushConverter();
            this.LogOutgrid.Background = (Brush)myBrushConverter.ConvertFromString(Application.Current.FindResource("PopupBg").ToString());
        }

        /// <summary>
        /// Mouse enter handler of the server details item
        /// </summary>
        /// <param name="sender">
        /// sender value
        /// </param>
        /// <param name="e">
        /// Mouse enter event values
        /// </param>
        private void ServerDetails_MouseEnter(object sender, MouseEventArgs e)
        {
            var myBrushConverter = new BrushConverter();
        }

        /// <summary>
        /// Mouse leave handler of the server details item
        /// </summary>
        /// <param name="sender">
        /// sender value
        /// </param>
        /// <param name="e">
        /// Mouse leave event values
        /// </param>
        private void ServerDetails_MouseLeave(object sender, MouseEventArgs e)
        {
            var myBrushConverter = new BrushConverter();
        }
        /// <summary>
        /// Highlights the support item on mouse enter
        /// </summary>
        /// <param name="sender">
        /// sender value
        /// </param>
        /// <param name="e">
        /// Mouse enter event values
        /// </param>
        private void Support_MouseEnter(object sender, MouseEventArgs e)
        {
            var myBrushConverter = new BrushConverter();
            this.Support.Background = (Brush)myBrushConverter.ConvertFromString(Application.Current.FindResource("PopupItemSeparator").ToString());
        }

        /// <summary>
        /// Restores the support item on mouse leave
        /// </summary>
        /// <param name="sender">
        /// sender value
        /// </param>
        /// <param name="e">
        /// Mouse leave event values
        /// </param>
        private void Support_MouseLeave(object sender, MouseEventArgs e)
        {
            var myBrushConverter = new BrushConverter();
            this.Support.Background = (Brush)myBrushConverter.ConvertFromString(Application.Current.FindResource("PopupBg").ToString());
        }

        private void accessGrid_MouseEnter(object sender, MouseEventArgs e)
        {
            var myBrushConverter = new BrushConverter();
            this.accessgrid.Background = (Brush)myBrushConverter.ConvertFromString(Application.Current.FindResource("PopupItemSeparator").ToString());
        }

        private void accessGrid_MouseLeave(object sender, MouseEventArgs e)
        {
            var myBrushConverter = new BrushConverter();
            this.accessgrid.Background = (Brush)myBrushConverter.ConvertFromString(Application.Current.FindResource("PopupBg").ToString());
        }
        private void Help_Grid_MouseEnter(object sender, MouseEventArgs e)
        {
            var myBrushConverter = new BrushConverter();
            this.helpgrid.Background = (Brush)myBrushConverter.ConvertFromString(Application.Current.FindResource("PopupItemSeparator").ToString());
        }

        private void Help_Grid_MouseLeave(object sender, MouseEventArgs e)
        {
            var myBrushConverter = new BrushConverter();
            this.helpgrid.Background = (Brush)myBrushConverter.ConvertFromString(Application.Current.FindResource("PopupBg").ToString());
        }
        private void Support_Grid_MouseEnter(object sender, MouseEventArgs e)
        {
            var myBrushConverter = new BrushConverter();
            this.Support_Grid.Background = (Brush)myBrushConverter.ConvertFromString(Application.Current.FindResource("PopupItemSeparator").ToString());
        }

        private void Support_Grid_MouseLeave(object sender, MouseEventArgs e)
        {
            var myBrushConverter = new BrushConverter();
            this.Support_Grid.Background = (Brush)myBrushConverter.ConvertFromString(Application.Current.FindResource("PopupBg").ToString());
        }

        /// <summary>
        /// Triggers when user click the Support panel
        /// </summary>
        /// <param name="sender">Object reference</param>
        /// <param name="e">Event Args</param>
        private void Support_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // A pen tap's promoted mouse event is left to the StylusUp handler.
            if (e.StylusDevice != null)
            {
                return;
            }
            DisplaySupportPopUp();
        }

        private void Support_StylusUp(object sender, StylusEventArgs e)
        {
            DisplaySupportPopUp();
        }

        /// <summary>
        /// Method to edit Dynamic Support Html
        /// </summary>
        public void PutUserInfoInSupportHtml()
        {
            HtmlDocument document = null;
            try
            {
                // The template is only read and never written. Each call starts again from the raw
                // UserEmail/UserName/CustomerName tokens and writes the result to SupportFilePath.
                // If the template is missing, nothing is written and any earlier output file is
                // left as it was.
                if (File.Exists(Config.SupportFileTemplatePath))
                {

                    string fileContent = File.ReadAllText(Config.SupportFileTemplatePath);
                    // Email holds either a LoginID that passes IsValidEmail or an empty string,
                    // never an unchecked LoginID.
                    string email = CommonUtil.IsValidEmail(LoginVM.Instance.UserInfo.LoginID) ? LoginVM.Instance.UserInfo.LoginID : "";
                    string name = LoginVM.Instance.UserInfo.FirstName;
                    // Falls back to the tenant in upper case when no customer name is configured,
                    // so a tenant "demo" gives "DEMO".
                    string customerName = !String.IsNullOrEmpty(Config.CustomerName) ? Config.CustomerName : Config.Tenant.ToUpper();
                    // Each Replace runs on the output of the previous one: UserEmail first, then
                    // UserName, then CustomerName. Email and name are HTML-encoded before
                    // insertion, so a name "Ann & Bo" goes in as "Ann &amp; Bo". The customer name
                    // is inserted as it stands.
                    fileContent = fileContent.Replace("UserEmail", WebUtility.HtmlEncode(email)).Replace("UserName", WebUtility.HtmlEncode(name)).Replace("CustomerName", customerName);
                    // Whenever email fails this check, the "&disable[requester]=true" parameter is
                    // removed from the page text. The same happens to "&disable[name]=true" below
                    // when no first name is present.
                    if (!CommonUtil.IsValidEmail(email))
                    {

                        fileContent = fileContent.Replace("&disable[requester]=true", "");
                    }
                    if (String.IsNullOrEmpty(name))
                    {

                        fileContent = fileContent.Replace("&disable[name]=true", "");
                    }

                    document = new HtmlDocument();
                    document.LoadHtml(fileContent);
                    // The previous output is deleted before saving, so the dialog always opens the
                    // file produced by this call.
                    if (File.Exists(Config.SupportFilePath))
                    {
                        File.Delete(Config.SupportFilePath);
                    }
                    document.Save(Config.SupportFilePath);
                }

            }
            catch (Exception)
            {
                // Any read or write failure reaches the caller, so DisplaySupportPopUp stops
                // before the dialog is created.
                throw;
            }
            finally
            {
                document = null;
            }

        }

        /// <summary>
        /// Logs the user out based on Alt+G.
        /// </summary>
        /// <param name="sender">Represents source object - optional</param>
        /// <param name="e">Represents Event args - optional</param>
        private void LogOut_AccessKeyPressed(object sender, AccessKeyPressedEventArgs e)
        {
            if (e.Key == "G")
            {
                if (Keyboard.Modifiers.HasFlag(ModifierKeys.Alt))
                {
                    if (PopupViewModel.Instance.IsPopupClosed())
                    {
                        // The key acts only when no popup or message is shown, no book info, My
                        // Resources back button, server details, language or privacy overlay is
                        // visible, and the Accessibility flag is set. In every other case the key
                        // is swallowed.
                        if ((!ComponentVisibilityManager.Instance.BookInfoVisibility) && (!ComponentVisibilityManager.Instance.MyResourcesBackButtonVisibility) && (!LanConfigurationInfoViewModel.Instance.Visibility) && (!MultiLanguageViewModel.Instance.Visibility) && (!ComponentVisibilityManager.Instance.PrivacyPolicyViewVisibility) && (ComponentVisibilityManager.Instance.Accessibility) && (!PopupViewModel.Instance.DisplayMessagePopup))
                        {
                            if (SyncVM.Instance.SyncFlag)
                            {
                                return;
                            }
                            // Logout runs only while LoginVM.AllowLogin is false. Like the sync
                            // case above, this path returns without marking the key handled.
                            if (!LoginVM.Instance.AllowLogin)
                            {
                                MainViewModel.Instance.LoginManager.Logout();
                            }
                        }
                        else
                        {
                            // Clearing Target and setting Handled keeps the access key from
                            // reaching its registered element, so nothing is activated.
                            e.Target = null; e.Handled = true;
                        }
                    }
                    else
                    {

                        e.Target = null; e.Handled = true;
                    }

                }
                else
                {

                    // Only Alt plus the letter acts. The letter alone, or with other modifiers, is
                    // swallowed.
                    e.Target = null; e.Handled = true;
                }

            }

        }

        /// <summary>
        /// Trggers the PrivacyPolicy popup based on Alt+P.
        /// </summary>
        /// <param name="sender">Represents source object - optional</param>
        /// <param name="e">Represents Event args - optional</param>
        private void PrivacyPolicy_AccessKeyPressed(object sender, AccessKeyPressedEventArgs e)
        {
            if (e.Key == "P")
            {
                if (Keyboard.Modifiers.HasFlag(ModifierKeys.Alt))
                {
                    if (PopupViewModel.Instance.IsPopupClosed())
                    {
                        if ((!ComponentVisibilityManager.Instance.BookInfoVisibility) && (!ComponentVisibilityManager.Instance.MyResourcesBackButtonVisibility) && (!LanConfigurationInfoViewModel.Instance.Visibility) && (!MultiLanguageViewModel.Instance.Visibility) && (!ComponentVisibilityManager.Instance.PrivacyPolicyViewVisibility) && (ComponentVisibilityManager.Instance.Accessibility) && (!PopupViewModel.Instance.DisplayMessagePopup))
                        {
                            // Unlike ShowPrivacyPolicy, this path leaves the header buttons and
                            // UserInfoVisibility as they are. It only switches off server details
                            // and shows the privacy view.
                            CloseOpenedPopups();
                            LanConfigurationInfoViewModel.Instance.Visibility = false;
                            ComponentVisibilityManager.Instance.PrivacyPolicyViewVisibility = true;

                            if (DisplayPrivacyPolicy != null)
                            {
                                DisplayPrivacyPolicy(null, null);
                            }
                            LogoutPopup.IsOpen = false;
                        }
                        else
                        {
                            e.Target = null; e.Handled = true;
                        }
                    }
                    else
                    {
                        e.Target = null; e.Handled = true;
                    }

                }
                else
                {

                    e.Target = null; e.Handled = true;
                }

            }

        }

        /// <summary>
        /// Ignores the ServerDetails access key.
        /// </summary>
        /// <param name="sender">Represents source object - optional</param>
        /// <param name="e">Represents Event args - optional</param>
        private void ServerDetails_AccessKeyPressed(object sender, AccessKeyPressedEventArgs e)
        {
           
            e.Target = null; e.Handled = true;
            
        }

        /// <summary>
        /// Shows the Support page in a browser dialog.
        /// </summary>
        private void DisplaySupportPopUp()
        {
            // The menu is closed before the network check, so it is not left open behind the
            // offline message.
            LogoutPopup.IsOpen = false;
            bool isNetWorkPresent = MainViewModel.Instance.PingNetwork();
            if (!isNetWorkPresent)
            {
                CommonUtil.ShowMessage(Properties.Resources.INTERNET_UNAVAILABLE);
                return;
            }
            // The support file must be written before the browser dialog opens it by path.
            this.PutUserInfoInSupportHtml();
            BaseDialog BrowserSupportDialog = new BrowserDialog();
            if (BrowserSupportDialog != null)
            {
                BrowserSupportDialog.Icon = new System.Drawing.Icon(CommonUtil.GetImageStreamFromAppResources(Config.FavIcon));
                BrowserSupportDialog.Open(new Uri("file:///" + Config.SupportFilePath).AbsoluteUri);
                BrowserSupportDialog.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
                BrowserSupportDialog.Text = Config.ApplicationName;
                BrowserSupportDialog.ShowInTaskbar = false;
                if (Config.ChildWindowFullScreenMode)
                {
                    BrowserSupportDialog.WindowState = System.Windows.Forms.FormWindowState.Maximized;
                }
                else
                {
                    BrowserSupportDialog.WindowState = System.Windows.Forms.FormWindowState.Normal;
                }

                BrowserSupportDialog.Closed += new EventHandler(this.objDialog_Closed);
                _isSupportWindowOpened = true;
                // ShowDialog is modal and returns only after the dialog closes. The Closed handler
                // then keeps _isSupportWindowOpened true for one more second.
                BrowserSupportDialog.ShowDialog();     
                BrowserSupportDialog.Icon.Dispose();
                BrowserSupportDialog.Dispose();
               
            }
        }

        /// <summary>
        /// Trggers the Accessibility popup based on Alt+I.
        /// </summary>
        /// <param name="sender">Represents source object - optional</param>
        /// <param name="e">Represents Event args - optional</param>
        private void Accessibility_AccessKeyPressed(object sender, AccessKeyPressedEventArgs e)
        {

            if (e.Key == "I")
            {
                if (Keyboard.Modifiers.HasFlag(ModifierKeys.Alt))
                {
                    if (PopupViewModel.Instance.IsPopupClosed())
                    {
                        if (ComponentVisibilityManager.Instance.Accessibility && !PopupViewModel.Instance.DisplayMessagePopup)
                        {
                            if (SyncVM.Instance.SyncFlag)
                            {
                                return;
                            }

                            DisplayAccessibility();
                        }
                        else
                        {
                            e.Target = null; e.Handled = true;
                        }
                    }
                    else
                    {
                        e.Target = null; e.Handled = true;
                    }

                }
                else
                {

                    e.Target = null; e.Handled = true;
                }

            }
        }

        /// <summary>
        /// Occurs when the support or help dialog is closed
        /// </summary>
        /// <param name="sender">
        /// the closed dialog
        /// </param>
        /// <param name="e">
        /// event details
        /// </param>
        private void objDialog_Closed(object sender, EventArgs e)
        {
            // A new timer is created for each close. Its tick stops it and removes the handler, so
            // each timer fires once, one second after the dialog closes.
            DispatcherTimer dt = new DispatcherTimer();
            dt.Tick += new EventHandler(this.dt_Tick);
            dt.Interval = new TimeSpan(0, 0, 1);
            dt.Start();
            Keyboard.Focus(ImgLogOutMenuIndicator);
        }

        /// <summary>
        /// Event Fires when the User attempts to open the Window
        /// within a 1 second interval after Dialog is Closed.
        /// </summary>
        private void dt_Tick(object sender, EventArgs e)
        {
            DispatcherTimer d = (DispatcherTimer)sender;
            d.Stop();
            d.Tick -= new EventHandler(this.dt_Tick);
            _isSupportWindowOpened = false;
        }

        /// <summary>
        /// Trggers the About popup based on Enter/Space key press.
        /// </summary>
        /// <param name="sender">Represents source object - optional</param>
        /// <param name="e">Represents Event args - optional</param>

        private void AboutBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Space)
            {
                this.ShowAboutBox();
            }
        }

        /// <summary>
        /// Trggers the Support popup based on Alt+T.
        /// </summary>
        /// <param name="sender">Represents source object - optional</param>
        /// <param name="e">Represents Event args - optional</param>

        private void Support_AccessKeyPressed(object sender, AccessKeyPressedEventArgs e)
        {
            if (e.Key == "T")
            {
                if (Keyboard.Modifiers.HasFlag(ModifierKeys.Alt))
                {
                    if (PopupViewModel.Instance.IsPopupClosed())
                    {
                        if ((!ComponentVisibilityManager.Instance.BookInfoVisibility) && (!ComponentVisibilityManager.Instance.MyResourcesBackButtonVisibility) && (!LanConfigurationInfoViewModel.Instance.Visibility) && (!MultiLanguageViewModel.Instance.Visibility) && (!ComponentVisibilityManager.Instance.PrivacyPolicyViewVisibility) && (ComponentVisibilityManager.Instance.Accessibility) && (!PopupViewModel.Instance.DisplayMessagePopup))
                        {
                            CloseOpenedPopups();
                            LogoutPopup.IsOpen = false;
                            // Trial users get only the side effects: other popups and the menu are
                            // closed, and no support page opens.
                            if (LoginVM.Instance.UserInfo.Type.Equals(UserType.Trial))
                            {
                                return;
                            }

                            // Set while the support or help dialog is open and for one second
                            // after it closes. A close at t makes Alt+T at t+0.5 s do nothing and
                            // lets it work again after t+1 s.
                            if (_isSupportWindowOpened)
                            {
                                return;
                            }

                            DisplaySupportPopUp();
                        }
                        else
                        {
                            e.Target = null; e.Handled = true;
                        }
                    }
                    else
                    {
                        e.Target = null; e.Handled = true;
                    }
                }
                else
                {

                    e.Target = null; e.Handled = true;
                }

            }
        }

        private void btnAbout_Click(object sender, RoutedEventArgs e)
        {
            this.ShowAboutBox();
        }

        private static bool _isaboutWindowOpened;
        /// <summary>
        /// Trggers the About popup based on Alt+B.
        /// </summary>
        /// <param name="sender">Represents source object - optional</param>
        /// <param name="e">Represents Event args - optional</param>
        private void AboutBox_AccessKeyPressed(object sender, AccessKeyPressedEventArgs e)
        {
            if (e.Key == "B")
            {
                if (Keyboard.Modifiers.HasFlag(ModifierKeys.Alt))
                {
                    if (PopupViewModel.Instance.IsPopupClosed())
                    {
                        if ((!ComponentVisibilityManager.Instance.BookInfoVisibility) && (!ComponentVisibilityManager.Instance.MyResourcesBackButtonVisibility) && (!LanConfigurationInfoViewModel.Instance.Visibility) && (!MultiLanguageViewModel.Instance.Visibility) && (!ComponentVisibilityManager.Instance.PrivacyPolicyViewVisibility) && (ComponentVisibilityManager.Instance.Accessibility) && (!PopupViewModel.Instance.DisplayMessagePopup))
                        {
                            // Only registered users can open About with Alt+B. For anyone else the
                            // key is swallowed.
                            if (LoginVM.Instance.UserInfo.Type.Equals(UserType.Registered))
                            {
                                // This second guard covers the one second after the About box
                                // closes. A quick repeated Alt+B does nothing then, even once
                                // OnAboutBoxClosed has run.
                                if (_isaboutWindowOpened)
                                {
                                    return;
                                }
                                CloseOpenedPopups();
                                this.ShowAboutBox();
                            }
                            else
                            {
                                e.Target = null; e.Handled = true;
                            }
                        }
                        else
                        {

                            e.Target = null; e.Handled = true;
                        }
                    }
                    else
                    {

                        e.Target = null; e.Handled = true;
                    }

                }
                else
                {

                    e.Target = null; e.Handled = true;
                }

            }

        }

        /// <summary>
        /// Trggers the UserInfo popup based on Alt+U.
        /// </summary>
        /// <param name="sender">Represents source object - optional</param>
        /// <param name="e">Represents Event args - optional</param>
        private void UserInfo_AccessKeyPressed(object sender, AccessKeyPressedEventArgs e)
        {

            if (e.Key == "U")
            {
                if (Keyboard.Modifiers.HasFlag(ModifierKeys.Alt))
                {
                    if (PopupViewModel.Instance.IsPopupClosed())
                    {
                        if ((!ComponentVisibilityManager.Instance.BookInfoVisibility) && (!ComponentVisibilityManager.Instance.MyResourcesBackButtonVisibility) && (!LanConfigurationInfoViewModel.Instance.Visibility) && (!MultiLanguageViewModel.Instance.Visibility) && (!ComponentVisibilityManager.Instance.PrivacyPolicyViewVisibility) && (ComponentVisibilityManager.Instance.Accessibility) && (!PopupViewModel.Instance.DisplayMessagePopup))
                        {
                            if (SyncVM.Instance.SyncFlag)
                            {
                                return;
                            }

                            CloseOpenedPopups();
                            // Other popups are closed first, so the menu never opens on top of
                            // them.
                            this.LogoutPopup.IsOpen = true;
                        }
                        else
                        {

                            e.Target = null; e.Handled = true;
                        }
                    }
                    else
                    {

                        e.Target = null; e.Handled = true;
                    }

                }
                else
                {

                    e.Target = null; e.Handled = true;
                }

            }
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // ContextIdle delays the focus call until pending layout and input work is done, so
            // the newly visible item can take focus.
            if ((bool)e.NewValue == true)
            {
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, (Action)(() =>
                {
                    if (Account.Visibility == Visibility.Collapsed)
                    {
                        AboutBox1.Focus();
                    }
                    else
                    {
                        Account.Focus();
                    }
                }));
            }


        }

        /// <summary>
        /// Static, so it clears the About flag for every instance of this control at once.
        /// </summary>
        public static void OnAboutBoxClosed()
        {
            _isAboutBoxOpened = false;
        }

        /// <summary>
        /// Popup Opened Event
        /// To set logout popup Focus
        /// </summary>
        /// <param name="sender">Object Reference</param>
        /// <param name="e">Event Args</param>
        private void LogoutPopup_Opened(object sender, EventArgs e)
        {
            // Focus first moves out of the indicator, then goes to the first menu item: Account,
            // or About when Account is collapsed.
            this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            if (Account.Visibility == Visibility.Collapsed)
            {
                AboutBox1.Focus();
            }
            else
            {
                Account.Focus();
            }
        }

        /// <summary>
        /// Popup close event
        /// To focus on Logout menu button on close
        /// </summary>
        /// <param name="sender">Object reference</param>
        /// <param name="e">Event arguments</param>
        private void LogoutPopup_Closed(object sender, EventArgs e)
        {
            Keyboard.Focus(this.ImgLogOutMenuIndicator);
        }

        /// <summary>
        /// Popup key down event
        /// To handle Escape Key press event
        /// </summary>
        /// <param name="sender">Object reference</param>
        /// <param name="e">Event Arguments</param>
        private void LogoutPopup_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                this.LogoutPopup.IsOpen = false;
                Keyboard.Focus(this.ImgLogOutMenuIndicator);
            }

        }

        /// <summary>
        /// Hello User menu event
        /// To handle Return key press event
        /// </summary>
        /// <param name="sender">Object reference</param>
        /// <param name="e">Event Arguments</param>
        private void HelloUser_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Space)
            {
                if (SyncVM.Instance.SyncFlag)
                {
                    return;
                }

                this.LogoutPopup.IsOpen = true;
            }
            else
            {
                // Any key other than Return or Space puts keyboard focus back on the indicator.
                Keyboard.Focus(this.ImgLogOutMenuIndicator);
            }
        }

        /// <summary>
        /// Popup KeyDown event
        /// To handle Return key press event
        /// </summary>
        /// <param name="sender">Object reference</param>
        /// <param name="e">Event Arguments</param>
        private void PrivacyPolicy_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Space)
            {
                this.ShowPrivacyPolicy();
            }
        }

        /// <summary>
        /// Shows the language popup
        /// </summary>
        private void show_language_popup()
        {
            ShowMultilanguagePopUp();
        }

        /// <summary>
        /// Change language MouseUp event
        /// To show the language popup
        /// </summary>
        /// <param name="sender">Object reference</param>
        /// <param name="e">Event Arguments</param>
        private void Change_Language_MouseUp(object sender, MouseButtonEventArgs e)
        {
            this.show_language_popup();
        }

        /// <summary>
        /// Popup KeyDown event
        /// To handle Return key press event
        /// </summary>
        /// <param name="sender">Object reference</param>
        /// <param name="e">Event Arguments</param>
        private void Change_Language_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Space)
            {
                this.show_language_popup();
            }
        }

        /// <summary>
        /// Method to show MultiLanguguage PopUp
        /// </summary>
        private void ShowMultilanguagePopUp()
        {           
            // The language overlay uses the same event. The MultiLanguageViewModel flag is set
            // before raising it.
            MultiLanguageViewModel.Instance.Visibility = true;
            if (DisplayPrivacyPolicy != null)
            {
                DisplayPrivacyPolicy(null, null);
            }
            this.LogoutPopup.IsOpen = false;
        }

        /// <summary>
        /// Popup KeyDown event
        /// To handle Return key press event
        /// </summary>
        /// <param name="sender">Object reference</param>
        /// <param name="e">Event Arguments</param>
        private void ServerDetails_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Space)
            {
                this.DisplayServerDetailsPopUp();
            }
        }

        /// <summary>
        /// Popup KeyDown event
        /// To handle Return key press event
        /// </summary>
        /// <param name="sender">Object reference</param>
        /// <param name="e">Event Arguments</param>
        private void Account_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Space)
            {
                this.OpenAccountPanel();
            }
        }

        private void ImgLogOutMenuIndicator_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
        }

        public void revert_Focus()
        {
            // Focus goes back to the indicator only when the menu is closed, so an open menu keeps
            // its focused item.
            if (!LogoutPopup.IsOpen)
            {
                Keyboard.Focus(ImgLogOutMenuIndicator);
            }
        }

        /// <summary>
        /// close popups when clicking alt+... keys
        /// </summary>
        private void CloseOpenedPopups()
        {
            if (CloseOpenedPopUps != null)
            {
                CloseOpenedPopUps(null, null);
            }
        }

        /// <summary>
        /// Popup KeyDown event
        /// To handle Return key press event
        /// </summary>
        /// <param name="sender">Object reference</param>
        /// <param name="e">Event Arguments</param>
        private void LogOut_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Space)
            {
                // Other popups are closed before logout starts.
                CloseOpenedPopups();
                this.OnLogout();
            }
        }

        /// <summary>
        /// Popup KeyDown event
        /// To handle Return key press event
        /// </summary>
        /// <param name="sender">Object reference</param>
        /// <param name="e">Event Arguments</param>
        private void Support_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Space)
            {
                this.DisplaySupportPopUp();
            }
        }

        /// <summary>
        /// LogOut Popup mouse leave event
        /// To maintain popup close icon state when popup close
        /// </summary>
        /// <param name="sender">Object reference</param>
        /// <param name="e">Mouse Event Argument</param>
		private void LogoutPopup_MouseLeave(object sender, MouseEventArgs e)
        {
            //Changing Arrow icon when mouse over SAUser name/ icon 
            var imageUri = new Uri(ApplicationConfig.ApplicationRootFolderName + "/resources/images/indicationArrow.png", UriKind.Relative);
            // The popup covers the header, so leaving it resets the arrow and greeting colour that
            // UserInfo_MouseEnter set.
            var imageSource = new BitmapImage(imageUri);
            this.ImgLogOutMenuIndicator.Source = imageSource;

            var myBrushConverter = new BrushConverter();
            this.HelloUser.Foreground = (Brush)myBrushConverter.ConvertFromString(Application.Current.FindResource("HeaderIconsNormalText").ToString());
           
            //For Acceibility to set focus to Icon
            Keyboard.Focus(this.ImgLogOutMenuIndicator);
        }

        /// <summary>
        /// To Show Help PopUp
        /// </summary>
        private void DisplayHelpPopUp()
        {
            LogoutPopup.IsOpen = false;
            // This runs before PutUserInfoinHelpHTML, which reads the LoginVM visibility flags
            // when it builds the help page.
            LoginVM.Instance.GetVisibilityvalues();
            // The help file must be rewritten before the dialog opens it below.
            this.PutUserInfoinHelpHTML();
            BaseDialog UserDialog = new BrowserDialog();
            if (UserDialog != null)
            {
                UserDialog.Icon = new System.Drawing.Icon(CommonUtil.GetImageStreamFromAppResources(Config.FavIcon));
                UserDialog.Open(new Uri("file:///" + Config.DynamicHelpPath).AbsoluteUri);
                UserDialog.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
                UserDialog.Text = Config.ApplicationName;
                UserDialog.ShowInTaskbar = false;
                if (Config.ChildWindowFullScreenMode)
                {
                    UserDialog.WindowState = System.Windows.Forms.FormWindowState.Maximized;
                }
                else
                {
                    UserDialog.WindowState = System.Windows.Forms.FormWindowState.Normal;
                }

                UserDialog.Closed += new EventHandler(this.objDialog_Closed);
                // The help dialog shares the support flag and close handler. Alt+T is ignored
                // while help is open and for one second after it closes.
                _isSupportWindowOpened = true;
                UserDialog.ShowDialog();
                UserDialog.Icon.Dispose();
                UserDialog.Dispose();
            }
        }


        /// <summary>
        /// Panel label key down event
        /// To close the popup on escape keydown while focussed on Logout SA panel
        /// </summary>
        /// <param name="sender">Object reference</param>
        /// <param name="e">Event Arguments</param>
        private void wPanel_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // IsFocused is true only when the panel itself holds focus, not one of its items.
                if (this.wPanel.IsFocused == true)
                {
                    if (this.LogoutPopup.IsOpen == true)
                    {
                        this.LogoutPopup.IsOpen = false;
                        Keyboard.Focus(this.ImgLogOutMenuIndicator);
                    }
                }
            }
        }

        /// <summary>
        /// Help item key down event
        /// To show the help popup on Return/Space
        /// </summary>
        /// <param name="sender">Object reference</param>
        /// <param name="e">Event Arguments</param>
        private void Help_Grid_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Space)
            {
                this.DisplayHelpPopUp();
            }
        }

        /// <summary>
        /// Help item mouse up event
        /// To show the help popup
        /// </summary>
        /// <param name="sender">Object reference</param>
        /// <param name="e">Event Arguments</param>
        private void Help_Grid_MouseUp(object sender, MouseButtonEventArgs e)
        {
            this.DisplayHelpPopUp();
        }

        /// <summary>
        /// To edit Dynamic HTML based on Usertype or login 
        /// </summary>
        private void PutUserInfoinHelpHTML()
        {
            LoginVM lVM = LoginVM.Instance;
            HtmlDocument document = new HtmlDocument();

            string strAssessment;

            // The flags are written inverted: a visible assessment button gives "False" in the
            // page, a hidden one gives "True". strAssignment to strAdmin follow the same rule for assignment,
            // notification and admin.
            if (lVM.AssessmentVisibility == true)
            {
                strAssessment = "False";
            }
            else
            {
                strAssessment = "True";
            }

            string strAssignment;

            if (lVM.AssignmentVisibility == true)
            {
                strAssignment = "False";
            }
            else
            {
                strAssignment = "True";
            }

            string strNotification;
            if (lVM.NotificationVisibility == true)
            {
                strNotification = "False";
            }
            else
            {
                strNotification = "True";
            }

            string strAdmin;
            if (lVM.AdminVisibility == true)
            {
                strAdmin = "False";
            }
            else
            {
                strAdmin = "True";
            }

            // The help page is loaded from and saved back to the same path, so it is edited in
            // place and keeps the values of the last call. HtmlAgilityPack's GetElementbyId
            // returns null for an id it cannot find, so every id below must exist in the page.
            document.Load(Config.DynamicHelpPath);
            document.GetElementbyId("assessmentID").SetAttributeValue("Value", strAssessment);
            document.GetElementbyId("homeworkDTop").SetAttributeValue("Value", strAssignment);
            document.GetElementbyId("NotiDTop").SetAttributeValue("Value", strNotification);
            document.GetElementbyId("AdminDTop").SetAttributeValue("Value", strAdmin);
            document.GetElementbyId("AboutDTop").SetAttributeValue("Value", "False");
            document.GetElementbyId("SupportDTop").SetAttributeValue("Value", "False");
            document.GetElementbyId("FilterDTop").SetAttributeValue("Value", "False");
            document.GetElementbyId("UserProfileDTop").SetAttributeValue("Value", "False");
            document.GetElementbyId("SortByDTop").SetAttributeValue("Value", "False");
            document.GetElementbyId("AboutDTop").SetAttributeValue("Value", "False");
            document.GetElementbyId("LogoutID").SetAttributeValue("Value", "False");
            document.GetElementbyId("SearchDTop").SetAttributeValue("Value", "False");
            document.GetElementbyId("SideloadDTop").SetAttributeValue("Value", "True");
            document.GetElementbyId("LibraryID").SetAttributeValue("Value", "False");
            document.Save(Config.DynamicHelpPath);
            
        }

        /// <summary>
        /// To Show AccessKey popup
        /// </summary>
        private void accessGrid_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Space)
            {
                LogoutPopup.IsOpen = false;
                DisplayAccessibility();
            }
        }

        private void accessGrid_MouseUp(object sender, MouseButtonEventArgs e)
        {
            CloseOpenedPopups();
            // Other popups and the menu are closed before the accessibility popup is requested.
            LogoutPopup.IsOpen = false;
            DisplayAccessibility();
        }

        private void DisplayAccessibility()
        {            
            // The flag is set before the shared event is raised, so listeners see the
            // accessibility popup as the one requested.
            ComponentVisibilityManager.Instance.AccessibilityPopupVisibility = true;
            if (DisplayPrivacyPolicy != null)
            {
                DisplayPrivacyPolicy(null, null);
            }
        }

    }

   
}
