/*
 * Drives the signed-in user's header menu: a greeting bound to the user's first name, and a
 * dropdown popup with About, Privacy Policy, server details, Support, Help, language,
 * Accessibility and Log out items. Each item can be used by mouse, pen, Enter/Space or an Alt
 * access key. Mouse handlers that check StylusDevice skip pen-promoted clicks, so a pen tap acts
 * once through its StylusUp handler. Most actions close the popup, set visibility flags on shared
 * singleton view models, and raise the static DisplayPrivacyPolicy event so the host can show an
 * overlay. Support and Help first rewrite HTML files on disk and then open them in a modal browser
 * dialog. Static flags, cleared one second after a dialog closes, keep access keys from reopening
 * a window.
 */
using evranex.com.magic.config;
using evranex.com.magic.converter;
using evranex.com.magic.enums;
using evranex.com.magic.vm;
using evranex.com.utils;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using evranex.com.magic.WindowFormAndBrowser;
using System.Windows.Automation;
using HtmlAgilityPack;

namespace evranex.com.magic.view
{
    /// <summary>
    /// Interaction logic for LearnerLogoutPopup.xaml
    /// </summary>
    public partial class LearnerLogoutPopup : UserControl
    {

        /// <summary>
        /// Set just before the Support or Help dialog is shown, and cleared by dt_Tick about one
        /// second after that dialog closes. Support_AccessKeyPressed returns early while it is
        /// true.
        /// </summary>
        private static bool _isSupportWindowOpened = false;
        /// <summary>
        /// Set when ShowAboutBox opens the About dialog, and cleared by AboutBoxTimer_Tick one
        /// second after it closes. AboutBox_AccessKeyPressed ignores Alt+B while it is true.
        /// </summary>
        private static bool _isaboutWindowOpened = false;
        /// <summary>
        /// Guards ShowAboutBox against a second dialog. Only the static OnAboutBoxClosed clears it,
        /// so the About item stays inert until that method is called.
        /// </summary>
        public static bool _isAboutBoxOpened = false;

        /// <summary>
        /// Raised with a null sender and null args after a visibility flag is set for the privacy
        /// policy, server details, language or accessibility view. Listeners read those flags to
        /// decide which view to show.
        /// </summary>
        public static event EventHandler DisplayPrivacyPolicy;
        /// <summary>
        /// Raised by the ShowMultiLanguagePopUp mouse handler with this control as sender. The
        /// Change Language item instead goes through ShowMultilanguagePopUp, which raises
        /// DisplayPrivacyPolicy.
        /// </summary>
        public static event EventHandler ShowMultiLanguagePopUpEvent;

        /// <summary>
        /// Within this file these six public flags are only ever set to false, each inside
        /// ShowPrivacyPolicy when the matching header button was visible and gets hidden.
        /// </summary>
        public bool Noti_Check = false;
        public bool admin_check = false;
        public bool Teach_Noti_Check = false;
        public bool Sync_Check = false;
        public bool Assessment_Check = false;
        public bool assignment_check = false;


        /// <summary>
        /// Wires keyboard, popup and cross-view events. Every static-event subscription made here
        /// is removed again in UserControl_Unloaded.
        /// </summary>
        public LearnerLogoutPopup()
        {
            InitializeComponent();
            // PreviewKeyDown tunnels, so Escape reaches HandleEsc before any child element in the
            // control can handle it.
            this.PreviewKeyDown += new KeyEventHandler(HandleEsc);
            LogoutPopup.Closed += new EventHandler(LogoutPopup_Closed);
            LibrarySection.CloseUserLogOutPopUp += new EventHandler(LibrarySection_CloseLearnerLogOutPopUp);

            // Registers the letters that the AccessKeyPressed handlers below check: U, P, G, I, B
            // and T. ServerDetails_AccessKeyPressed checks C, which is not registered here.
            AccessKeyManager.Register("U", ImgLogOutMenuIndicator);
            AccessKeyManager.Register("P", PrivacyPolicy);
            AccessKeyManager.Register("G", LogOut);
            AccessKeyManager.Register("I", accessGrid);
            AccessKeyManager.Register("B", AboutBox1grid);
            AccessKeyManager.Register("T", Support);
            // When another view (privacy policy, server details, language, About, Accessibility)
            // hides, these handlers return keyboard focus to the menu indicator image so keyboard
            // navigation continues from the menu.
            UcPrivacyPolicy.HidePrivacyPolicy += UcPrivacyPolicy_HidePrivacyPolicy;
            LanConfigurationInfo.HidePrivacyPolicy += LanConfigurationInfo_HidePrivacyPolicy;
            Multilanguage_popup.HidePrivacyPolicy += Multilanguage_popup_HidePrivacyPolicy;
            AboutBox.AboutBoxClosed += AboutBox_AboutBoxClosed;
            Accessibility.HideAccessibility += Accessibility_HideAccessibility;


        }

        private void Accessibility_HideAccessibility(object sender, System.EventArgs e)
        {
            Keyboard.Focus(ImgLogOutMenuIndicator);
        }

        private void AboutBox_AboutBoxClosed(object sender, EventArgs e)
        {
            Keyboard.Focus(ImgLogOutMenuIndicator);
        }

        private void Multilanguage_popup_HidePrivacyPolicy(object sender, EventArgs e)
        {
            // Undoes the disabling done in ShowMultilanguagePopUp, so the dropdown header can be
            // used again once the language popup is gone.
            LogoutDropdown.IsEnabled = true;
            Keyboard.Focus(ImgLogOutMenuIndicator);
        }

        private void LanConfigurationInfo_HidePrivacyPolicy(object sender, EventArgs e)
        {
            Keyboard.Focus(ImgLogOutMenuIndicator);
        }

        private void UcPrivacyPolicy_HidePrivacyPolicy(object sender, EventArgs e)
        {

            // Leaves focus where it is while the book info view is visible, so closing the privacy
            // policy over it does not pull focus back to the header.
            if (!ComponentVisibilityManager.Instance.BookInfoVisibility)
            {
                Keyboard.Focus(ImgLogOutMenuIndicator);
            }
        }

        /// <summary>
        /// Raised with null sender and args before an access-key or keyboard action, so other
        /// listeners can close their own popups first.
        /// </summary>
        public static event EventHandler CloseOpenedPopUps;

        private void LogoutPopup_Closed(object sender, EventArgs e)
        {
            // Runs whenever the popup closes, by any route, so the toggle button does not stay
            // checked over a closed popup.
            LogoutDropdown.IsChecked = false;
            LogoutPopup.IsOpen = false;
        }

        private void CloseOpenedPopups()
        {
            CloseOpenedPopUps?.Invoke(null, null);
        }

        private void ShowPopup(object sender, RoutedEventArgs e)
        {
            // Item visibility is read from Config on every open, not only at load. This handler
            // takes routed events; the overload below takes mouse-button events and does the same
            // work.
            AboutBox1.Visibility = Config.ShowAboutBox ? Visibility.Visible : Visibility.Collapsed;
            PrivacyPolicy.Visibility = Config.ShowPrivacyPolicy ? Visibility.Visible : Visibility.Collapsed;
            Support.Visibility = Config.ShowSupport ? Visibility.Visible : Visibility.Collapsed;

            LogoutPopup.IsOpen = true;
            LogoutDropdown.IsChecked = true;
        }

        private void ShowPopup(object sender, MouseButtonEventArgs e)
        {
            AboutBox1.Visibility = Config.ShowAboutBox ? Visibility.Visible : Visibility.Collapsed;
            PrivacyPolicy.Visibility = Config.ShowPrivacyPolicy ? Visibility.Visible : Visibility.Collapsed;
            Support.Visibility = Config.ShowSupport ? Visibility.Visible : Visibility.Collapsed;

            LogoutPopup.IsOpen = true;
            LogoutDropdown.IsChecked = true;
        }

        private void Logout(object sender, MouseButtonEventArgs e)
        {
            // A pen tap's promoted mouse event is left to the StylusUp handler.
            if (e.StylusDevice != null)
                return;
            // The mouse path logs out directly without raising CloseOpenedPopUps; LogOut_KeyDown
            // raises it first.
            MainViewModel.Instance.LoginManager.Logout(false);
        }

        private void LogOut_StylusUp(object sender, StylusEventArgs e)
        {
            MainViewModel.Instance.LoginManager.Logout(false);
        }

        private void ShowAboutBox()
        {
            // Returns at once if a previous About dialog has not been reported closed through
            // OnAboutBoxClosed.
            if (_isAboutBoxOpened) return;
            LogoutPopup.IsOpen = false;
            AboutBox objDialog = new AboutBox();
            // With the main window as owner, the dialog stays in front of it. ShowDialog blocks
            // this handler until the dialog closes; the flags are set before that call so any key
            // handler that runs meanwhile already sees them.
            objDialog.Owner = Application.Current.MainWindow;
            objDialog.ShowActivated = true;
            LogoutPopup.IsOpen = false;
            _isAboutBoxOpened = true;
            objDialog.Closed += AboutBox_Closed;
            _isaboutWindowOpened = true;
            objDialog.ShowDialog();
        }
        private void AboutBox_Closed(object sender, EventArgs e)
        {
            // Each close starts its own one-second timer. _isaboutWindowOpened is cleared only
            // when the timer ticks, so Alt+B is still ignored during that second.
            DispatcherTimer dt = new DispatcherTimer();
            dt.Tick += AboutBoxTimer_Tick;
            dt.Interval = new TimeSpan(0, 0, 1);
            dt.Start();

            Keyboard.Focus(ImgLogOutMenuIndicator);
        }

        private void AboutBoxTimer_Tick(object sender, EventArgs e)
        {
            // Stops the timer and unhooks the handler, so each timer fires exactly once and is
            // then free to be collected.
            DispatcherTimer timer = (DispatcherTimer)sender;
            timer.Stop();
            timer.Tick -= AboutBoxTimer_Tick;
            _isaboutWindowOpened = false;
        }

        private void AboutBox_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // A pen tap's promoted mouse event is left to the StylusUp handler.
            if (e.StylusDevice != null)
                return;
            ShowAboutBox();
        }

        private void AboutBox_StylusUp(object sender, StylusEventArgs e)
        {
            ShowAboutBox();
        }

        private void ShowPrivacyPolicy()
        {
            // Switches the main area to the privacy policy: the server-details view is hidden, and
            // each header button that is currently on is turned off along with its matching check
            // flag.
            LanConfigurationInfoViewModel.Instance.Visibility = false;
            ComponentVisibilityManager.Instance.PrivacyPolicyViewVisibility = true;
            ComponentVisibilityManager.Instance.UserInfoVisibility = false;
            // For a user whose type string is IND_TEACHER, the notification and assignment buttons
            // stay as they are; every other branch hides its button for all user types.
            if(ComponentVisibilityManager.Instance.NotificationVisibility && !LoginVM.Instance.UserTypeInJSON.Equals("IND_TEACHER"))
            {
                ComponentVisibilityManager.Instance.NotificationVisibility = false;
                Noti_Check = false;
            }
            if(ComponentVisibilityManager.Instance.AdminButtonVisible)
            {
                ComponentVisibilityManager.Instance.AdminButtonVisible = false;
                admin_check = false;
            }
            if(ComponentVisibilityManager.Instance.TeacherNotificationVisibility)
            {
                ComponentVisibilityManager.Instance.TeacherNotificationVisibility = false;
                Teach_Noti_Check = false;
            }
            if(ComponentVisibilityManager.Instance.SyncVisibility)
            {
                ComponentVisibilityManager.Instance.SyncVisibility = false;
                Sync_Check = false;
            }
            if(ComponentVisibilityManager.Instance.AssessmentButtonVisibility)
            {
                ComponentVisibilityManager.Instance.AssessmentButtonVisibility = false;
                Assessment_Check = false;
            }
            if(ComponentVisibilityManager.Instance.AssignmentButtonVisibility && !LoginVM.Instance.UserTypeInJSON.Equals("IND_TEACHER"))
            {
                ComponentVisibilityManager.Instance.AssignmentButtonVisibility = false;
                assignment_check = false;
            }
            ComponentVisibilityManager.Instance.LibraryVisibility = false;
            // The event is raised after all flags are set, so listeners see the final state; the
            // menu popup closes last.
            DisplayPrivacyPolicy?.Invoke(null, null);
            LogoutPopup.IsOpen = false;

        }

        private void PrivacyPolicy_StylusUp(object sender, StylusEventArgs e)
        {
            ShowPrivacyPolicy();
        }

        private void PrivacyPolicy_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // A pen tap's promoted mouse event is left to the StylusUp handler.
            if (e.StylusDevice != null)
                return;
            ShowPrivacyPolicy();
        }

        private void LibrarySection_CloseLearnerLogOutPopUp(object sender, EventArgs e)
        {
            // Lets the library section close this menu through its static CloseUserLogOutPopUp
            // event.
            LogoutPopup.IsOpen = false;
        }
            
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The greeting text is bound to FirstName on the current user info object as it stands
            // at load time.
            var HelloUserBinding = CommonUtil.GetBinding("FirstName", LoginVM.Instance.UserInfo, PropertyType.CONSTANT);
            HelloUser.SetBinding(TextBlock.TextProperty, HelloUserBinding);
            var offset = new Point();
            var size = new Point();
            // The popup is placed to the left of its target by the panel width plus 3 and is 18
            // high. For example, a 120-wide panel gives a rectangle at (-123, 0) of size 0 x 18.
            // wPanel.Width must be an explicit number; an auto width is NaN and would make the
            // offset NaN.
            offset.X = -1 * (wPanel.Width+3); 
            size.Y = 18;
            var rect = new Rect(offset, size);
            LogoutPopup.PlacementRectangle = rect;


            AboutBox1.Visibility = Config.ShowAboutBox ? Visibility.Visible : Visibility.Collapsed;
            PrivacyPolicy.Visibility = Config.ShowPrivacyPolicy ? Visibility.Visible : Visibility.Collapsed;

            // Maps true to Visible and false to Collapsed, so the Support item follows
            // HelpPopupVisibility on the shared visibility manager whenever it changes.
            var objConv = new BoolToVisibilityConverter();

            objConv.Value_False = Visibility.Collapsed;
            objConv.Value_True = Visibility.Visible;

            Support.SetBinding(VisibilityProperty, CommonUtil.GetBinding("HelpPopupVisibility", objConv, ComponentVisibilityManager.Instance, PropertyType.DYNAMIC));

        }
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Removes the handlers added in the constructor. Loaded and Unloaded are also
            // detached, so a reloaded instance of this control does not run these two handlers
            // again.
            LibrarySection.CloseUserLogOutPopUp -= new EventHandler(LibrarySection_CloseLearnerLogOutPopUp);
            LogoutPopup.Closed -= new EventHandler(LogoutPopup_Closed);

            UcPrivacyPolicy.HidePrivacyPolicy -= UcPrivacyPolicy_HidePrivacyPolicy;
            LanConfigurationInfo.HidePrivacyPolicy -= LanConfigurationInfo_HidePrivacyPolicy;
            Multilanguage_popup.HidePrivacyPolicy -= Multilanguage_popup_HidePrivacyPolicy;
            AboutBox.AboutBoxClosed -= AboutBox_AboutBoxClosed;
            Accessibility.HideAccessibility -= Accessibility_HideAccessibility;
            Loaded -= UserControl_Loaded;
            Unloaded -= UserControl_Unloaded;
        }

        private void ShowMultiLanguagePopUp(object sender, MouseButtonEventArgs e)
        {
            ShowMultiLanguagePopUpEvent?.Invoke(this, new EventArgs());
        }

        private void UserInfo_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The indicator image switches to its hover version and the greeting to the selected
            // text colour; UserInfo_MouseLeave and LogoutPopup_MouseLeave restore both.
            ImgLogOutMenuIndicator.Source = new BitmapImage(new Uri("/GarlaVik;component/resources/images/indicationArrowHover.png", UriKind.Relative));
            var bc = new BrushConverter();

            // The resource is turned into a brush through its string form, so it must be something
            // whose ToString gives a colour BrushConverter can parse, such as a Color or a solid
            // brush. Otherwise ConvertFromString throws. The same pattern drives every hover
            // handler below: PopupItemSeparator on enter, PopupBg on leave.
            this.HelloUser.Foreground = (Brush)bc.ConvertFromString((Application.Current.FindResource("HeaderIconsSelectedText")).ToString());

        }

        private void UserInfo_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            ImgLogOutMenuIndicator.Source = new BitmapImage(new Uri("/GarlaVik;component/resources/images/indicationArrow.png", UriKind.Relative));
            var bc = new BrushConverter();

            this.HelloUser.Foreground = (Brush)bc.ConvertFromString((Application.Current.FindResource("HeaderIconsNormalText")).ToString());
        }

        private void AboutBox_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            var bc = new BrushConverter();

            this.AboutBox1grid.Background = (Brush)bc.ConvertFromString((Application.Current.FindResource("PopupItemSeparator")).ToString());
        }

        private void AboutBox_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            var bc = new BrushConverter();
            this.AboutBox1grid.Background = (Brush)bc.ConvertFromString((Application.Current.FindResource("PopupBg")).ToString());
        }

        private void PrivacyPolicy_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            var bc = new BrushConverter();

            this.PrivacyPolicygrid.Background = (Brush)bc.ConvertFromString((Application.Current.FindResource("PopupItemSeparator")).ToString());
        }

        private void PrivacyPolicy_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            var bc = new BrushConverter();

            this.PrivacyPolicygrid.Background = (Brush)bc.ConvertFromString((Application.Current.FindResource("PopupBg")).ToString());
        }

        private void Change_Language_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            var bc = new BrushConverter();

            this.Change_Language.Background = (Brush)bc.ConvertFromString((Application.Current.FindResource("PopupItemSeparator")).ToString());
        }

        private void Change_Language_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            var bc = new BrushConverter();

            this.Change_Language.Background = (Brush)bc.ConvertFromString((Application.Current.FindResource("PopupBg")).ToString());
        }

        private void LogOut_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            var bc = new BrushConverter();

            this.LogOutgrid.Background = (Brush)bc.ConvertFromString((Application.Current.FindResource("PopupItemSeparator")).ToString());
        }

        private void LogOut_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            var bc = new BrushConverter();

            this.LogOutgrid.Background = (Brush)bc.ConvertFromString((Application.Current.FindResource("PopupBg")).ToString());
        }

        private void ServerDetails_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            var bc = new BrushConverter();

        }

        private void ServerDetails_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            var bc = new BrushConverter();
        }

        private void accessGrid_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            var bc = new BrushConverter();

            this.accessGrid.Background = (Brush)bc.ConvertFromString((Application.Current.FindResource("PopupItemSeparator")).ToString());
        }

        private void accessGrid_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            var bc = new BrushConverter();

            this.accessGrid.Background = (Brush)bc.ConvertFromString((Application.Current.FindResource("PopupBg")).ToString());
        }

        private void Help_Grid_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            var bc = new BrushConverter();

            this.helpgrid.Background = (Brush)bc.ConvertFromString((Application.Current.FindResource("PopupItemSeparator")).ToString());
        }

        private void Help_Grid_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            var bc = new BrushConverter();

            this.helpgrid.Background = (Brush)bc.ConvertFromString((Application.Current.FindResource("PopupBg")).ToString());
        }

        private void ServerDetails_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // A pen tap's promoted mouse event is left to the StylusUp handler.
            if (e.StylusDevice != null)
                return;
            // Mouse, pen and keyboard all end in DisplayServerDetailsPopUp.
            DisplayServerDetailsPopUp();
        }
        private void ServerDetails_StylusUp(object sender, StylusEventArgs e)
        {
            DisplayServerDetailsPopUp();
        }

        private void DisplayServerDetailsPopUp()
        {
            // Sets the server-details view model visible and raises the shared
            // DisplayPrivacyPolicy event, which the host also uses for the privacy policy,
            // language and accessibility views.
            LogoutPopup.IsOpen = false;
            LanConfigurationInfoViewModel.Instance.Visibility = true;
            DisplayPrivacyPolicy?.Invoke(null, null);
            LogoutPopup.IsOpen = false;

        }

        private void Support_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            var bc = new BrushConverter();

            this.Support.Background = (Brush)bc.ConvertFromString((Application.Current.FindResource("PopupItemSeparator")).ToString());
        }

        private void Support_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            var bc = new BrushConverter();

            this.Support.Background = (Brush)bc.ConvertFromString((Application.Current.FindResource("PopupBg")).ToString());
        }

        private void Support_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // A pen tap's promoted mouse event is left to the StylusUp handler.
            if (e.StylusDevice != null)
                return;
            // Support needs the network: when the ping fails, a message is shown and no dialog or
            // file write happens.
            bool isNetworkPresent = MainViewModel.Instance.PingNetwork();
            if (!isNetworkPresent)
            {
                CommonUtil.ShowMessage(Properties.Resources.INTERNET_UNAVAILABLE);
                return;

            }

            DisplaySupportPopUp();
        }

        private void Support_StylusUp(object sender, StylusEventArgs e)
        {
            // The pen path runs the same network check as the mouse path before opening Support.
            bool isNetworkPresent = MainViewModel.Instance.PingNetwork();
            if (!isNetworkPresent)
            {
                CommonUtil.ShowMessage(Properties.Resources.INTERNET_UNAVAILABLE);
                return;

            }

            DisplaySupportPopUp();
        }

        private void DisplaySupportPopUp()
        {
            // The support HTML is regenerated from its template before each open, so it carries
            // the current user's details.
            LogoutPopup.IsOpen = false;
            PutUserInfoInSupportHtml();
            BaseDialog objDialog = new BrowserDialog();
            if (objDialog != null)
            {
                objDialog.Icon = new System.Drawing.Icon(CommonUtil.GetImageStreamFromAppResources(Config.FavIcon));
               
                    objDialog.Open(new Uri(@"file:///" + Config.SupportFilePath).AbsoluteUri);
                objDialog.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;

                objDialog.Text = Config.ApplicationName;
                objDialog.ShowInTaskbar = false;

                // Full-screen mode is set in config and chooses Maximized; otherwise the dialog
                // opens Normal, centred on screen.
                if (Config.ChildWindowFullScreenMode)
                {
                    objDialog.WindowState = System.Windows.Forms.FormWindowState.Maximized;
                }
                else
                {
                    objDialog.WindowState = System.Windows.Forms.FormWindowState.Normal;
                }
                objDialog.Closed += objDialog_Closed;
                _isSupportWindowOpened = true;
                // ShowDialog blocks until the browser dialog closes; only then are the icon and
                // the dialog disposed.
                objDialog.ShowDialog();
                objDialog.Icon.Dispose();
                objDialog.Dispose();
            }
        }

        private void DisplayHelpPopUp()
        {
            LogoutPopup.IsOpen = false;
            // Refreshes the visibility values on the login view model before PutUserInfoinHelpHTML
            // reads them.
            LoginVM.Instance.GetVisibilityvalues();
            // The help file is blanked and saved first, then reloaded from disk and filled in, so
            // it is written twice per open.
            ClearvaluesFromHelp();
                //Assessment Visibility on Flag
                //homeWorkVisibility on Flag
                //NotificationVisibility on Flag
                //AdminButtonVisibility on Flag
                //NO Tip - About
                //NO Tip - Support
                //NO Tip - Filter
                //NO Tip - User Profile
                //NO Tip - Sort By
                //NO Tip - Log Out
                //NO Tip - Search
                //Tip - Sideloaded
                // Library Tip without TOP attribute
            PutUserInfoinHelpHTML();
            BaseDialog objDialog = new BrowserDialog();
            if (objDialog != null)
            {
                objDialog.Icon = new System.Drawing.Icon(CommonUtil.GetImageStreamFromAppResources(Config.FavIcon));
                // Opens the same file that PutUserInfoinHelpHTML just saved, through the same file
                // URI conversion and dialog setup as Support.
                objDialog.Open(new Uri(@"file:///" + Config.DynamicHelpPath).AbsoluteUri);
                objDialog.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;

                objDialog.Text = Config.ApplicationName;
                objDialog.ShowInTaskbar = false;

                if (Config.ChildWindowFullScreenMode)
                {
                    objDialog.WindowState = System.Windows.Forms.FormWindowState.Maximized;
                }
                else
                {
                    objDialog.WindowState = System.Windows.Forms.FormWindowState.Normal;
                }
                objDialog.Closed += objDialog_Closed;
                _isSupportWindowOpened = true;
                objDialog.ShowDialog();
                objDialog.Icon.Dispose();
                objDialog.Dispose();
            }
        }
        /// <summary>
        /// Shared by the Support and Help dialogs. It restores focus at once but clears
        /// _isSupportWindowOpened only after one second, through dt_Tick.
        /// </summary>
        private void objDialog_Closed(object sender, EventArgs e)
        {
            DispatcherTimer dt = new DispatcherTimer();
            dt.Tick += dt_Tick;
            dt.Interval = new TimeSpan(0, 0, 1);
            dt.Start();
            
            Keyboard.Focus(ImgLogOutMenuIndicator);
        }

        private void dt_Tick(object sender, EventArgs e)
        {
            // Stops and unhooks the timer so it fires once; it then clears the flag that
            // Support_AccessKeyPressed checks.
            DispatcherTimer timer = (DispatcherTimer)sender;
            timer.Stop();
            timer.Tick -= dt_Tick;
            _isSupportWindowOpened = false;
        }

        public void PutUserInfoInSupportHtml()
        {
            HtmlAgilityPack.HtmlDocument doc = null;
            try
            {
                // When the template is missing, nothing is written, and DisplaySupportPopUp opens
                // whatever file already sits at SupportFilePath.
                if (File.Exists(Config.SupportFileTemplatePath))
                {
                    string strTemplateData = File.ReadAllText(Config.SupportFileTemplatePath);
                    // The login ID is used as the e-mail only if it passes the e-mail check;
                    // otherwise the e-mail is empty.
                    string userEmail = CommonUtil.IsValidEmail(LoginVM.Instance.UserInfo.LoginID) ? LoginVM.Instance.UserInfo.LoginID : "";
                    string userName = LoginVM.Instance.UserInfo.FirstName;
                    // Falls back to the tenant name in upper case when no customer name is
                    // configured. For example, a tenant of abc with no customer name gives ABC.
                    string customerName = (!string.IsNullOrEmpty(Config.CustomerName)) ? Config.CustomerName : Config.Tenant.ToUpper();

                    // Plain, case-sensitive text replacement, so every occurrence of each token
                    // anywhere in the template is replaced, not only in form fields.
                    strTemplateData = strTemplateData.Replace("UserEmail", userEmail).Replace("UserName", userName).Replace("CustomerName", customerName);

                    // When there is no valid e-mail, or no first name, the matching
                    // &disable[...]=true fragment is removed from the template text.
                    if (!CommonUtil.IsValidEmail(userEmail))
                    {
                        strTemplateData = strTemplateData.Replace("&disable[requester]=true", "");
                    }
                    if (string.IsNullOrEmpty(userName))
                    {
                        strTemplateData = strTemplateData.Replace("&disable[name]=true", "");
                    }

                    doc = new HtmlAgilityPack.HtmlDocument();
                    doc.LoadHtml(strTemplateData);
                    // The old output file is deleted before saving, so the file left on disk is
                    // always the freshly generated one.
                    if (File.Exists(Config.SupportFilePath))
                    {
                        File.Delete(Config.SupportFilePath);
                    }
                    doc.Save(Config.SupportFilePath);

                }
            }
            catch (Exception ex)
            {
                // Any read, parse or write error goes back up to the UI handler that opened
                // Support.
                throw;
            }
            finally
            {
                if (doc != null)
                    doc = null;
            }

        }


        void LogoutPopup_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Does the same reset as UserInfo_MouseLeave, and also returns keyboard focus to the
            // indicator image when the pointer leaves the popup.
            ImgLogOutMenuIndicator.Source = new BitmapImage(new Uri("/GarlaVik;component/resources/images/indicationArrow.png", UriKind.Relative));
            var bc = new BrushConverter();

            this.HelloUser.Foreground = (Brush)bc.ConvertFromString((Application.Current.FindResource("HeaderIconsNormalText")).ToString());
            Keyboard.Focus(ImgLogOutMenuIndicator);
        }

        private void LogoutDropdown_Keyup(object sender, KeyEventArgs e)
        {
            // Opening the popup fires LogoutPopup_Opened, which moves focus to the first item.
            if ((e.Key == Key.Return) || (e.Key == Key.Space))
            {
                LogoutPopup.IsOpen = true;
            }
        }

        private void LogoutPopup_Opened(object sender, EventArgs e)
        {
            // Focus goes to the About item so arrow and Tab navigation start inside the popup.
            LogoutPopup.IsOpen = true;
            Keyboard.Focus(AboutBox1);
        }

        private void AboutBox_KeyDown(object sender, KeyEventArgs e)
        {
            if ((e.Key == Key.Return) || (e.Key == Key.Space))
            {
                ShowAboutBox();
            }

        }

        private void PrivacyPolicy_KeyDown(object sender, KeyEventArgs e)
        {
            if ((e.Key == Key.Return) || (e.Key == Key.Space))
            {
                ShowPrivacyPolicy();
            }

        }

        private void ServerDetails_KeyDown(object sender, KeyEventArgs e)
        {
            if ((e.Key == Key.Return) || (e.Key == Key.Space))
            {
                DisplayServerDetailsPopUp();
            }
        }

        private void Support_KeyDown(object sender, KeyEventArgs e)
        {
            if ((e.Key == Key.Return) || (e.Key == Key.Space))
            {
                // Closes the menu before the network check, so it is already gone if the "no
                // internet" message appears.
                LogoutPopup.IsOpen = false;
                bool isNetworkPresent = MainViewModel.Instance.PingNetwork();
                if (!isNetworkPresent)
                {
                    CommonUtil.ShowMessage(Properties.Resources.INTERNET_UNAVAILABLE);
                    return;

                }

                DisplaySupportPopUp();
            }
        }

        private void LogOut_KeyDown(object sender, KeyEventArgs e)
        {
            if ((e.Key == Key.Return) || (e.Key == Key.Space))
            {
                // Other popups are asked to close before logging out from the keyboard.
                CloseOpenedPopups();
                MainViewModel.Instance.LoginManager.Logout(false);
            }
        }

        void HandleEsc(object sender, KeyEventArgs e)
        {
            // Escape closes the popup, unchecks the toggle and returns focus to the indicator
            // image.
            if (e.Key == Key.Escape)
            {
                LogoutPopup.IsOpen = false;
                LogoutDropdown.IsChecked = false;
                Keyboard.Focus(ImgLogOutMenuIndicator);
            }
        }

        private void PrivacyPolicy_AccessKeyPressed(object sender, AccessKeyPressedEventArgs e)
        {
            // Alt+P runs only when no popup is open, no book info, resources, server-details or
            // language view is showing, and the Accessibility flag is true. In every other case,
            // setting Target to null and Handled to true stops the access key from acting on its
            // element.
            if (e.Key == "P")
            {
                if (Keyboard.Modifiers.HasFlag(ModifierKeys.Alt) && PopupViewModel.Instance.IsPopupClosed())
                    {
                        if (!ComponentVisibilityManager.Instance.BookInfoVisibility &&
                            !ComponentVisibilityManager.Instance.MyResourcesBackButtonVisibility &&
                            !LanConfigurationInfoViewModel.Instance.Visibility &&
                            !MultiLanguageViewModel.Instance.Visibility &&
                            ComponentVisibilityManager.Instance.Accessibility == true)
                        {
                            CloseOpenedPopups();
                            ShowPrivacyPolicy();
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

        private void ServerDetails_AccessKeyPressed(object sender, AccessKeyPressedEventArgs e)
        {
            if (e.Key == "C")
            {
                //not in use
                e.Target = null;
                e.Handled = true;
            }
        }

        private void Support_AccessKeyPressed(object sender, AccessKeyPressedEventArgs e)
        {
            if (e.Key == "T")
            {
                // Alt+T uses the same conditions as Alt+P, plus no privacy view, no sync in
                // progress and no message popup showing.
                if (Keyboard.Modifiers.HasFlag(ModifierKeys.Alt) && PopupViewModel.Instance.IsPopupClosed())
                    {
                        if (!ComponentVisibilityManager.Instance.BookInfoVisibility &&
                            !ComponentVisibilityManager.Instance.MyResourcesBackButtonVisibility &&
                            !LanConfigurationInfoViewModel.Instance.Visibility &&
                            !MultiLanguageViewModel.Instance.Visibility &&
                            !ComponentVisibilityManager.Instance.PrivacyPolicyViewVisibility &&
                            ComponentVisibilityManager.Instance.Accessibility == true &&
                            !SyncVM.Instance.SyncFlag && !PopupViewModel.Instance.DisplayMessagePopup)
                        {
                            // Only IND_STUDENT users can open Support this way; for other user
                            // types the key returns without being cancelled.
                            if (LoginVM.Instance.UserInfo.Type != UserType.IND_STUDENT)
                                return;

                            if (_isSupportWindowOpened)
                                return;

                            CloseOpenedPopups();
                            DisplaySupportPopUp();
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
        private void LogOut_AccessKeyPressed(object sender, AccessKeyPressedEventArgs e)
        {
            if (e.Key == "G")
            {
                // Alt+G logs out only while AllowLogin is false and no sync is running. With
                // AllowLogin true the key is cancelled. If a blocking view is visible, this
                // handler neither logs out nor cancels the key.
                if (Keyboard.Modifiers.HasFlag(ModifierKeys.Alt) && PopupViewModel.Instance.IsPopupClosed())
                    {
                        if (!ComponentVisibilityManager.Instance.BookInfoVisibility &&
                            !ComponentVisibilityManager.Instance.MyResourcesBackButtonVisibility &&
                            !LanConfigurationInfoViewModel.Instance.Visibility &&
                            !MultiLanguageViewModel.Instance.Visibility &&
                            !ComponentVisibilityManager.Instance.PrivacyPolicyViewVisibility &&
                            ComponentVisibilityManager.Instance.Accessibility == true &&
                            !PopupViewModel.Instance.DisplayMessagePopup)
                        {

                            if (LoginVM.Instance.AllowLogin == false)
                            {
                                if (SyncVM.Instance.SyncFlag == true)
                                    return;
                                else
                                {


                                CloseOpenedPopups();

                                MainViewModel.Instance.LoginManager.Logout(false);
                                }

                            }
                            else
                            {
                                e.Target = null;
                                e.Handled = true;
                            }
                        }


                    }
                    else
                    {
                        e.Target = null;
                        e.Handled = true;
                    }
            }
        }

        private void UserInfo_AccessKeyPressed(object sender, AccessKeyPressedEventArgs e)
        {
            if (e.Key == "U")
            {
                // Alt+U opens the menu and focuses the About item, unless a sync is running or a
                // blocking view or message is showing.
                if (Keyboard.Modifiers.HasFlag(ModifierKeys.Alt) && PopupViewModel.Instance.IsPopupClosed())
                    {
                        if (!ComponentVisibilityManager.Instance.BookInfoVisibility &&
                            !ComponentVisibilityManager.Instance.MyResourcesBackButtonVisibility &&
                            !LanConfigurationInfoViewModel.Instance.Visibility &&
                            !MultiLanguageViewModel.Instance.Visibility &&
                            !ComponentVisibilityManager.Instance.PrivacyPolicyViewVisibility &&
                            ComponentVisibilityManager.Instance.Accessibility == true &&
                            !PopupViewModel.Instance.DisplayMessagePopup)
                        {
                            if (SyncVM.Instance.SyncFlag == true)
                                return;
                            else
                            {
                            CloseOpenedPopups();
                            LogoutPopup.IsOpen = true;
                            Keyboard.Focus(AboutBox1);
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

        private void AboutBox_AccessKeyPressed(object sender, AccessKeyPressedEventArgs e)
        {
            // Alt+B is handled only for IND_STUDENT and IND_TEACHER users; other types have the
            // key cancelled. It does nothing within the second after the About dialog closes,
            // while _isaboutWindowOpened is still set. If Alt is not held or a popup is open, this
            // handler neither acts nor cancels.
            if (e.Key == "B")
                if (Keyboard.Modifiers.HasFlag(ModifierKeys.Alt))
                    if (PopupViewModel.Instance.IsPopupClosed())
                    {
                        if (!ComponentVisibilityManager.Instance.BookInfoVisibility &&
                            !ComponentVisibilityManager.Instance.MyResourcesBackButtonVisibility &&
                            !LanConfigurationInfoViewModel.Instance.Visibility &&
                            !MultiLanguageViewModel.Instance.Visibility &&
                            !ComponentVisibilityManager.Instance.PrivacyPolicyViewVisibility &&
                            ComponentVisibilityManager.Instance.Accessibility == true &&
                            !PopupViewModel.Instance.DisplayMessagePopup)
                        {
                            if ((LoginVM.Instance.UserInfo.Type == UserType.IND_STUDENT) || (LoginVM.Instance.UserInfo.Type == UserType.IND_TEACHER))
                            {
                                if (_isaboutWindowOpened)
                                    return;

                                CloseOpenedPopups();
                                ShowAboutBox();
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

        private void HelloUser_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Get reference to toggle button on Level 2.
            LibrarySection lib = new LibrarySection();

            // Unable to set focus to any elements using FocusManagers.
            // FocusManagers can only set focus on element of the same level.
            DependencyObject scope = FocusManager.GetFocusScope(lib.FilterToggleButton);
            FocusManager.SetFocusedElement(scope, lib.FilterToggleButton);

            // We need to keep the keyboard focus for further navigation.
            // Setting IsFocusScope to true will do.
            FocusManager.SetIsFocusScope(lib, true);

            lib.FilterToggleButton.Focus();
        }
        public static void OnAboutBoxClosed()
        {
            // Called from outside this control. This is the only place _isAboutBoxOpened is reset,
            // so ShowAboutBox can open the dialog again.
            _isAboutBoxOpened = false;
        }

        private void wPanel_KeyUp(object sender, KeyEventArgs e)
        {
            // Acts only when the panel itself, not a child, has focus and the popup is open.
            if (e.Key == Key.Escape && wPanel.IsFocused && LogoutPopup.IsOpen)
            {
                LogoutPopup.IsOpen = false;
                Keyboard.Focus(ImgLogOutMenuIndicator);
            }
        }

        private void HelloUser_KeyDown(object sender, KeyEventArgs e)
        {
            if ((e.Key == Key.Return) || (e.Key == Key.Space))
            {
                // The menu stays shut by Enter or Space while a sync is in progress.
                if (SyncVM.Instance.SyncFlag == true)
                    return;
                else
                {
                LogoutPopup.IsOpen = true;
                Keyboard.Focus(AboutBox1);
            }
        }
        }
        private void show_language_popup()
        {
            ShowMultilanguagePopUp();
        }
        /// <summary>
        /// Unlike the other item handlers, this mouse handler does not skip pen-promoted events.
        /// </summary>
        private void Change_Language_MouseUp(object sender, MouseButtonEventArgs e)
        {
            show_language_popup();
        }

        private void Change_Language_KeyDown(object sender, KeyEventArgs e)
        {
            if ((e.Key == Key.Return) || (e.Key == Key.Space))
            {
                show_language_popup();
            }
        }

        private void ShowMultilanguagePopUp()
        {
            // Sets the language view model visible and raises DisplayPrivacyPolicy so the host
            // shows it; this path does not raise ShowMultiLanguagePopUpEvent.
            MultiLanguageViewModel.Instance.Visibility = true;
            DisplayPrivacyPolicy?.Invoke(null, null);
            // The menu header stays disabled while the language popup is shown; its closing
            // enables it again.
            LogoutDropdown.IsEnabled = false;
            LogoutPopup.IsOpen = false;

        }

        private void Help_Grid_KeyDown(object sender, KeyEventArgs e)
        {
            if ((e.Key == Key.Return) || (e.Key == Key.Space))
            {
                DisplayHelpPopUp();
            }
        }

        /// <summary>
        /// Help has no pen or network check; it opens from a local file.
        /// </summary>
        private void Help_Grid_MouseUp(object sender, MouseButtonEventArgs e)
        {
            DisplayHelpPopUp();
        }

        private void PutUserInfoinHelpHTML()
        {
            // Each flag is written inverted: a visible feature writes "False" and a hidden one
            // writes "True". For example, AssessmentVisibility true gives assessmentID a Value of
            // "False".
            var instance = LoginVM.Instance;
            HtmlAgilityPack.HtmlDocument htmldoc = new HtmlAgilityPack.HtmlDocument();
            string _assessment = "";
            if (instance.AssessmentVisibility)
            {
                _assessment = "False";
            }
            else
            {
                _assessment = "True";
            }
            string _homework = "";
            if (instance.AssignmentVisibility)
            {
                _homework = "False";
            }
            else
            {
                _homework = "True";
            }
            string _noti = "";
            if (instance.NotificationVisibility)
            {
                _noti = "False";
            }
            else
            {
                _noti = "True";
            }
            string _admin = "";
            if (instance.AdminVisibility)
            {
                _admin = "False";
            }
            else
            {
                _admin = "True";
            }

            // The file at DynamicHelpPath is both read and overwritten. GetElementbyId returns
            // null for a missing id, so every id below must exist in the file, or
            // SetAttributeValue throws.
            htmldoc.Load(Config.DynamicHelpPath);
            htmldoc.GetElementbyId("assessmentID").SetAttributeValue("Value", _assessment);
            htmldoc.GetElementbyId("homeworkDTop").SetAttributeValue("Value", _homework);
            htmldoc.GetElementbyId("NotiDTop").SetAttributeValue("Value", _noti);
            htmldoc.GetElementbyId("AdminDTop").SetAttributeValue("Value", _admin);
            htmldoc.GetElementbyId("AboutDTop").SetAttributeValue("Value", "False");
            htmldoc.GetElementbyId("SupportDTop").SetAttributeValue("Value", "False");
            htmldoc.GetElementbyId("FilterDTop").SetAttributeValue("Value", "False");
            htmldoc.GetElementbyId("UserProfileDTop").SetAttributeValue("Value", "False");
            htmldoc.GetElementbyId("SortByDTop").SetAttributeValue("Value", "False");
            htmldoc.GetElementbyId("AboutDTop").SetAttributeValue("Value", "False");
            htmldoc.GetElementbyId("LogoutID").SetAttributeValue("Value", "False");
            htmldoc.GetElementbyId("SearchDTop").SetAttributeValue("Value", "False");
            // Apart from the four flags computed above, the values are fixed: SideloadDTop is
            // "True" and all the rest are "False".
            htmldoc.GetElementbyId("SideloadDTop").SetAttributeValue("Value", "True");
            htmldoc.GetElementbyId("LibraryID").SetAttributeValue("Value", "False");
            htmldoc.Save(Config.DynamicHelpPath);
        }
        private void ClearvaluesFromHelp()
        {
            // Blanks the same ids that PutUserInfoinHelpHTML fills and saves the file in place.
            // Each id must exist in the file, just as it must there.
            HtmlAgilityPack.HtmlDocument htmldoc = new HtmlAgilityPack.HtmlDocument();
            htmldoc.Load(Config.DynamicHelpPath);
            htmldoc.GetElementbyId("assessmentID").SetAttributeValue("Value", "");
            htmldoc.GetElementbyId("homeworkDTop").SetAttributeValue("Value", "");
            htmldoc.GetElementbyId("NotiDTop").SetAttributeValue("Value", "");
            htmldoc.GetElementbyId("AdminDTop").SetAttributeValue("Value", "");
            htmldoc.GetElementbyId("AboutDTop").SetAttributeValue("Value", "");
            htmldoc.GetElementbyId("SupportDTop").SetAttributeValue("Value", "");
            htmldoc.GetElementbyId("FilterDTop").SetAttributeValue("Value", "");
            htmldoc.GetElementbyId("UserProfileDTop").SetAttributeValue("Value", "");
            htmldoc.GetElementbyId("SortByDTop").SetAttributeValue("Value", "");
            htmldoc.GetElementbyId("AboutDTop").SetAttributeValue("Value", "");
            htmldoc.GetElementbyId("LogoutID").SetAttributeValue("Value", "");
            htmldoc.GetElementbyId("SearchDTop").SetAttributeValue("Value", "");
            htmldoc.GetElementbyId("SideloadDTop").SetAttributeValue("Value", "");
            htmldoc.GetElementbyId("LibraryID").SetAttributeValue("Value", "");
            htmldoc.Save(Config.DynamicHelpPath);
        }

        private void accessGrid_KeyDown(object sender, KeyEventArgs e)
        {
            if ((e.Key == Key.Return) || (e.Key == Key.Space))
            {
                // The keyboard path closes only this popup; the mouse path below also raises
                // CloseOpenedPopUps.
                LogoutPopup.IsOpen = false;
                DisplayAccessibility();
            }
        }

        private void accessGrid_MouseUp(object sender, MouseButtonEventArgs e)
        {
            CloseOpenedPopups();
            LogoutPopup.IsOpen = false;
            DisplayAccessibility();
        }

        private void Accessibility_AccessKeyPressed(object sender, AccessKeyPressedEventArgs e)
        {
            if (e.Key == "I")
            {
                if (Keyboard.Modifiers.HasFlag(ModifierKeys.Alt) && PopupViewModel.Instance.IsPopupClosed())
                    {
                        if (ComponentVisibilityManager.Instance.Accessibility == true &&
                            !PopupViewModel.Instance.DisplayMessagePopup)
                        {
                            if (SyncVM.Instance.SyncFlag == true)
                                return;
                            else
                            DisplayAccessibility();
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


        private void DisplayAccessibility()
        {
            // Only sets the flag and raises the event; callers close the menu popup themselves.
            ComponentVisibilityManager.Instance.AccessibilityPopupVisibility = true;
            DisplayPrivacyPolicy?.Invoke(null, null);
        }

        private void Support_Grid_MouseEnter(object sender, MouseEventArgs e)
        {
            var bc = new BrushConverter();

            // Hover colour for the support grid, using the same resource-to-brush pattern as the
            // other items.
            this.Support_Grid.Background = (Brush)bc.ConvertFromString((Application.Current.FindResource("PopupItemSeparator")).ToString());
        }

        private void Support_Grid_MouseLeave(object sender, MouseEventArgs e)
        {
            var bc = new BrushConverter();

            this.Support_Grid.Background = (Brush)bc.ConvertFromString((Application.Current.FindResource("PopupBg")).ToString());

        }

       
    }
}
