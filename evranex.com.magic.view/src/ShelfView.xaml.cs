/*
 * Runs the shelf (library) screen of the WPF app and routes navigation between the shelf and the
 * other components. On Loaded it subscribes to static events from other views and view models,
 * starts a read-only skip login or a persistent login check, and binds the book info, internal
 * browser, LAN configuration and language views to view-model flags. A login success adds a body
 * view and header panel chosen by user type, and a logout removes them. ShowShelf resets header
 * flags, raises ShowComponent(SHELF) and ends in SelectLibraryIcon, which calls
 * DecideVisibleComponent. The Library button's visibility is recomputed from
 * ComponentVisibilityManager flags shared with the other handlers. Every subscription made in
 * OnLoaded is undone in UserControl_Unloaded.
 */
using evranex.com.magic.config;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using evranex.com.magic.vm;
using evranex.com.magic.view.externalComponents;
using evranex.com.magic.events;
using evranex.com.magic.enums;
using evranex.com.magic.view;
using evranex.com.utils;
using evranex.com.magic.converter;
using System.Windows.Threading;

namespace evranex.com.magic.view
{
    /// <summary>
    /// Interaction logic for ShelfView.xaml
    /// </summary>
    public partial class ShelfView : UserControl
    {
        /// <summary>
        /// Body view added by AddPrimaryView on login; OnLogout removes exactly this instance from
        /// UserViewGrid and then clears the field.
        /// </summary>
        private UserControl _objBaseView;
        /// <summary>
        /// Header panel added by AddHeaderControl; for an anonymous user it is only set when
        /// ShowLoginScreen is true.
        /// </summary>
        private UserControl _objUserHeaderPanel;

        /// <summary>
        /// Last component type handled by CommonEventHandler_ShowComponentEvent, starting at the
        /// Component enum's default value; a repeat of the same type returns early. OnLogout does
        /// not reset it.
        /// </summary>
        private Component _objSelectedComponent;
        /// <summary>
        /// Static delegate field, so any code can assign or invoke it; SelectLibraryIcon invokes it
        /// with null sender and args before checking the Library button.
        /// </summary>
        public static EventHandler DeselectAllIcons;

        /// <summary>
        /// ShowSearch and HideSearch are raised by DecideSearchVisibility according to
        /// ComponentVisibilityManager.SearchVisible, always with null sender and args.
        /// </summary>
        public static event EventHandler ShowSearch;//Event to show Search
        public static event EventHandler HideSearch;//Event to hide Search
        /// <summary>
        /// Raised by CloseOpenedPopups, which runs from the non-SSO branch of ShowShelf and from a
        /// touch-up on the border.
        /// </summary>
        public static event EventHandler CloseOpenedPopUps;//Event to hide folder and productInformation

        /// <summary>
        /// Registers the Library access key and refocuses the logo whenever the control becomes
        /// visible; event subscriptions wait for Loaded.
        /// </summary>
        public ShelfView()
        {
            InitializeComponent();
            // Binds access key "L" to the Library button; Library_AccessKeyPressed cancels the key
            // unless Alt is held and no popup is open.
            AccessKeyManager.Register("L", Library);
            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(ShelfControl_IsVisibleChanged);
        }

        /// <summary>
        /// Handlers are attached before the login step below, so a LoginSuccess or ShowComponent
        /// raised during that step reaches this view. Loaded can run again after Unloaded, which
        /// has detached every handler added here.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Privacy Policy
            LearnerLogoutPopup.DisplayPrivacyPolicy += ShowPrivacyPolicy;
            TeacherAndSAUserInfo.DisplayPrivacyPolicy += ShowPrivacyPolicy;
            UcPrivacyPolicy.HidePrivacyPolicy += DecideVisibleComponent;
            ComponentViewManager.HidePrivacyPolicy += DecideVisibleComponent;

            // Accessibility
            Accessibility.HideAccessibility += DecideVisibleComponent;

            //LanConfigurationInfo
            LanConfigurationInfo.HidePrivacyPolicy += DecideVisibleComponent;

            // Language
            Multilanguage_popup.HidePrivacyPolicy += DecideVisibleComponent;

            //To keep focus,handle back event
            WebBrowserControl.browsertoback += WebBrowserControl_browsertoback;

            BoolToVisibilityConverter objBoolToVisibilityConverter = new BoolToVisibilityConverter();
            objBoolToVisibilityConverter.Value_False = Visibility.Collapsed;
            objBoolToVisibilityConverter.Value_True = Visibility.Visible;

            // Clicking the branding area returns to the shelf through ShowShelfView.
            Branding.MouseDown += ShowShelfView;
            LearnerHeaderPanel.DeselectLibraryIcon += HeaderPanel_DeselectLibraryIcon;
            TeacherAndSAHeaderPanel.DeselectLibraryIcon += HeaderPanel_DeselectLibraryIcon;
            // Login success builds the user-type views; logout removes them.
            MainViewModel.Instance.LoginManager.LoginSuccess += OnLoginSuccess;
            MainViewModel.Instance.LoginManager.OnLogout += OnLogout;
            ComponentViewManager.ShowComponentEvent += CommonEventHandler_ShowComponentEvent;
            LoginVM.Instance.OnCleverLogInButtonClick += OnCleverLogInButtonClick;
            ProductsViewModel.DisplayBookInfo += ShowHideBookInfo;
            Product.DisplayBookInfo += ShowHideBookInfo;
            BookInfo.HideBookInfo += ShowHideBookInfo;
            Product.DisplayFolder += Product_DisplayFolder;
            Product.DisplayFolderNA += Product_DisplayFolderNA;
            LibrarySection.HideFolder += LibrarySection_HideFolder;
            LibrarySection.shelfload += LibrarySection_shelfload;

            // Read only mode
            if (Config.ReadOnlyMode)
            {
                // Read-only mode skips the login screen and writes a phase marker to the log file
                // when Config.WriteLog allows it.
                LoginVM.Instance.SkipLogin.Execute(null);
                HandleException.ExceptionLogging(Config.LogFile, "REACHDREADONLY Phase1", "Start", Config.WriteLog);
            }
            else
            {
                MainViewModel.Instance.CheckPersistentLogIn();
            }

            txtDashboardTitle.Text = Properties.Resources.DASHBOARD_ICON_TEXT;

            txtLibraryTeacherTitle.Text = Properties.Resources.LIBRARY_ICON_TEXT;

            // The book info view follows ComponentVisibilityManager.BookInfoVisibility and the web
            // view follows InternalBrowserManager.Visible, each through a fresh converter.
            ViewBookInfo.SetBinding(VisibilityProperty, CommonUtil.GetBinding("BookInfoVisibility", new BoolToVisibilityConverter(), ComponentVisibilityManager.Instance, PropertyType.PublicProperty));
            web.SetBinding(VisibilityProperty, CommonUtil.GetBinding("Visible", new BoolToVisibilityConverter(), MainViewModel.Instance.InternalBrowserManager, PropertyType.PublicProperty));
            Library.Visibility = Visibility.Visible;
            HomeButton.Visibility = Visibility.Collapsed;
            LoginVM.Instance.ShelfViewLoaded = true;
            // Starts on the shelf: raises DeselectAllIcons, checks Library, clears the privacy
            // policy flag and recomputes Library visibility.
            SelectLibraryIcon();
            LanConfigurationInfo.SetBinding(VisibilityProperty, CommonUtil.GetBinding("Visibility", new BoolToVisibilityConverter(), LanConfigurationInfoViewModel.Instance, PropertyType.PublicProperty));
            MultiLanguageView.SetBinding(VisibilityProperty, CommonUtil.GetBinding("Visibility", new BoolToVisibilityConverter(), MultiLanguageViewModel.Instance, PropertyType.PublicProperty));
            // Initial keyboard focus goes to the logo; IsVisibleChanged and shelfload also return
            // it there.
            Keyboard.Focus(Logo_img);
        }

        /// <summary>
        /// To set the focus back to Library tab button after returning from mag+ and magic_abooks
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WebBrowserControl_browsertoback(object sender, EventArgs e)
        {
            ShowShelf();
            Keyboard.Focus(Library);
        }
        /// <summary>
        /// Raised when the library section has loaded its shelf; moves focus back to the logo.
        /// </summary>
        void LibrarySection_shelfload(object sender, EventArgs e)
        {
            Keyboard.Focus(Logo_img);
        }

        /// <summary>
        /// Product reports no folder to show, so the Library button stays visible.
        /// </summary>
        void Product_DisplayFolderNA(object sender, EventArgs e)
        {
            Library.Visibility = Visibility.Visible;
        }

        void LibrarySection_HideFolder(object sender, EventArgs e)
        {
            Library.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// The Library button is hidden while a product folder is open; HideFolder and
        /// DisplayFolderNA show it again.
        /// </summary>
        void Product_DisplayFolder(object sender, EventArgs e)
        {
            Library.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// method to deselect all 3 headers and select shelf as icon
        /// </summary>
        public void SelectLibraryIcon()
        {
            // Invoked only when something is assigned, so an empty delegate raises no
            // NullReferenceException.
            if (DeselectAllIcons != null)
                DeselectAllIcons(null, null);
            // Stores the upper-cased localized library text as the selected component name.
            ComponentVisibilityManager.Instance.SelectedComponent = Properties.Resources.LIBRARY_ICON_TEXT.ToUpper();
            Library.IsChecked = true;

            // The policy flag is cleared before DecideVisibleComponent so the Library button is
            // recomputed as if no policy is shown.
            ComponentVisibilityManager.Instance.PrivacyPolicyViewVisibility = false;
            DecideVisibleComponent(null, null);
        }

        /// <summary>
        /// Raised by both header panels; unchecks Library and recomputes visibility the same way as
        /// deselect_Lib.
        /// </summary>
        public void HeaderPanel_DeselectLibraryIcon(object sender, EventArgs e)
        {
            Library.IsChecked = false;

            ComponentVisibilityManager.Instance.PrivacyPolicyViewVisibility = false;
            DecideVisibleComponent(null, null);
        }

        /// <summary>
        /// Public form of HeaderPanel_DeselectLibraryIcon for callers without event arguments.
        /// </summary>
        public void deselect_Lib()
        {
            Library.IsChecked = false;

            ComponentVisibilityManager.Instance.PrivacyPolicyViewVisibility = false;
            DecideVisibleComponent(null, null);
        }

        void OnLoginSuccess(object sender, EventArgs e)
        {
            // STUDENT and ANONYMOUS get their own views; any other user type gets the teacher/SA
            // view and header. Every view uses MainViewModel.Instance as DataContext.
            switch (MainViewModel.Instance.LoginManager.UserInfo.Type)
            {
                case UserType.STUDENT:
                    AddPrimaryView(new StudentView(), MainViewModel.Instance);
                    AddHeaderControl(new LearnerHeaderPanel(), MainViewModel.Instance);
                    break;
                case UserType.ANONYMOUS:
                    AddPrimaryView(new AnonymousUserView(), MainViewModel.Instance);
                    // An anonymous user gets a header panel only while the login screen is
                    // configured to show.
                    if (ComponentVisibilityManager.Instance.ShowLoginScreen)
                    {
                        AddHeaderControl(new AnonymousUserHeaderPanel(), MainViewModel.Instance);
                    }
                    break;
                default:

                    AddPrimaryView(new TeacherAndSAView(), MainViewModel.Instance);
                    AddHeaderControl(new TeacherAndSAHeaderPanel(), MainViewModel.Instance);
                    break;
            }

            // After the views are added the screen starts on the shelf state: policy flag off,
            // Library shown, Home hidden.
            ComponentVisibilityManager.Instance.PrivacyPolicyViewVisibility = false;
            Library.Visibility = Visibility.Visible;
            HomeButton.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Keeps the view in _objBaseView so OnLogout can remove it, shows the body grid and syncs
        /// search visibility; a previous view is not removed here.
        /// </summary>
        private void AddPrimaryView(UserControl objView, object objDataContext)
        {
            _objBaseView = objView;
            objView.DataContext = objDataContext;
            UserViewGrid.Children.Add(objView);
            UserViewGrid.Visibility = Visibility.Visible;
            DecideSearchVisibility();
        }

        private void DecideSearchVisibility()
        {
            if (ComponentVisibilityManager.Instance.SearchVisible)
            {
                if (null != ShowSearch)
                    ShowSearch(null, null);
            }
            else
            {
                if (null != HideSearch)
                    HideSearch(null, null);
            }
        }

        private void AddHeaderControl(UserControl objHeaderControls, object objDataContext)
        {
            _objUserHeaderPanel = objHeaderControls;
            objHeaderControls.DataContext = objDataContext;
            // Puts the header in the last column: with 3 column definitions it goes to column 2.
            // Header needs at least one column, since Grid rejects a column index of -1.
            Grid.SetColumn(objHeaderControls, Header.ColumnDefinitions.Count - 1);
            Header.Children.Add(objHeaderControls);
        }

        /// <summary>
        /// Remove headers and body
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnLogout(object sender, EventArgs e)
        {
            // An exception from either Remove is swallowed, which also skips clearing the fields
            // and resetting the cursor.
            try
            {
                UserViewGrid.Children.Remove(_objBaseView);
                Header.Children.Remove(_objUserHeaderPanel);

                _objBaseView = null;
                _objUserHeaderPanel = null;
                // Undoes the hand cursor that a non-shelf component sets on the branding area.
                Branding.Cursor = Cursors.Arrow;
            }
            catch { }
        }

        /// <summary>
        /// Hides the Library button once the SSO login button is clicked.
        /// </summary>
        void OnCleverLogInButtonClick(object sender, EventArgs e)
        {
            Library.Visibility = Visibility.Collapsed;
        }

        private void CommonEventHandler_ShowComponentEvent(object sender, ShowComponentEventArgs e)
        {
            // Same type as last time does nothing. Since the field survives logout, the first
            // ShowComponent after a re-login with the previous type is also ignored.
            if (_objSelectedComponent == e.Type)
            {
                return;
            }
            _objSelectedComponent = e.Type;
            switch (e.Type)
            {
                // Returning to the shelf: arrow cursor, body and search shown, Home hidden, admin
                // panel marked closed; sync is shown only when Config.ShowSync is true.
                case Component.SHELF:
                    {
                        Branding.Cursor = Cursors.Arrow;
                        UserViewGrid.Visibility = Visibility.Visible;
                        DecideSearchVisibility();

                        Library.Visibility = Visibility.Visible;
                        HomeButton.Visibility = Visibility.Collapsed;
                        AdminPanelManager.Instance.IsAdminPanelOpen = false;
                        if (Config.ShowSync)
                        {
                            ComponentVisibilityManager.Instance.SyncVisibility = true;
                        }
                        ComponentVisibilityManager.Instance.UserInfoVisibility = true;
                    }
                    break;
                default:
                    {
                        // Any other component hides the body grid and gives the branding area a
                        // hand cursor, since clicking it returns to the shelf.
                        DecideSearchVisibility();
                        UserViewGrid.Visibility = Visibility.Collapsed;
                        // NotificationPanel and Assessment leave Library visibility as it is;
                        // every other component shows it.
                        if (e.Type != Component.NotificationPanel && e.Type != Component.Assessment)
                        {
                            Library.Visibility = Visibility.Visible;
                        }
                        Branding.Cursor = Cursors.Hand;
                        // The Home button appears only when the admin panel is open, leaving a way
                        // back to it.
                        if (AdminPanelManager.Instance.IsAdminPanelOpen)
                        {
                            HomeButton.Visibility = Visibility.Visible;
                        }
                    }
                    break;
            }
        }

        private void ShowShelfView(object sender, EventArgs e)
        {
            ShowShelf();
        }

        /// <summary>
        /// Shared return-to-shelf path for the branding click, Library button, access key,
        /// Enter/Space keys, the browser back event and closing book info. It finishes with
        /// SelectLibraryIcon, so DecideVisibleComponent always runs last.
        /// </summary>
        public void ShowShelf()
        {
            // Cleared here and again after the history clear, so the DecideVisibleComponent call
            // at the end hides the internal browser.
            ComponentVisibilityManager.Instance.BrowserVisibility = false;
            // Only the Campion SSO and Google flags select this branch, but every SSO processing
            // flag is reset in it; popups and header flags are left unchanged.
            if (LoginVM.Instance.processingCampionSSO || LoginVM.Instance.ProcessingGoogleLogIn)
            {
                LoginVM.Instance.HideCleverLogInScreen();
                LoginVM.Instance.ProcessingGoogleLogIn = false;
                LoginVM.Instance.ProcessingCleverLogIn = false;
                LoginVM.Instance.ProcessingClassLinkLogIn = false;
                LoginVM.Instance.ProcessingSalesForceSSOLogIn = false;
                LoginVM.Instance.processingCampionSSO = false;
            }
            else
            {
                // To Close OPended Popups
                CloseOpenedPopups();
                ComponentVisibilityManager.Instance.LogoVisibility = true;
                ComponentVisibilityManager.Instance.UserInfoVisibility = true;
                ComponentVisibilityManager.Instance.SyncVisibility = true;
                // Students get the assessment button from config plus the assignment and
                // notification buttons.
                if (LoginVM.Instance.UserInfo.Type == UserType.STUDENT)
                {
                    ComponentVisibilityManager.Instance.AssessmentButtonVisibility = Config.AssessmentButtonVisibility;
                    ComponentVisibilityManager.Instance.SyncVisibility = true;

                    ComponentVisibilityManager.Instance.AssignmentButtonVisibility = true;
                    ComponentVisibilityManager.Instance.NotificationVisibility = true;
                }
                // For IND_USER and ECOM_USER the unread count string decides the assessment
                // button, overriding the student setting: "0" hides it, while "3" or any other
                // string, null included, shows it.
                if ((LoginVM.Instance.UserTypeInJSON == "IND_USER") || (LoginVM.Instance.UserTypeInJSON == "ECOM_USER"))
                {

                    if (AssessmentManager.Instance.UnreadAssessmentCount == "0")
                    {
                        ComponentVisibilityManager.Instance.AssessmentButtonVisibility = false;
                    }
                    else
                    {
                        ComponentVisibilityManager.Instance.AssessmentButtonVisibility = true;

                    }
                    ComponentVisibilityManager.Instance.SyncVisibility = true;
                }

                // Leaving either viewer closes both and refreshes that viewer's count.
                if (AssessmentManager.Instance.AssessmentViewerVisible)
                {
                    AssessmentManager.Instance.AssessmentViewerVisible = false;
                    AssignmentsVM.Instance.AssignmentViewerVisible = false;
                    AssessmentManager.Instance.GetCount();

                }
                if (AssignmentsVM.Instance.AssignmentViewerVisible)
                {
                    AssignmentsVM.Instance.AssignmentViewerVisible = false;
                    AssessmentManager.Instance.AssessmentViewerVisible = false;
                    AssignmentsVM.Instance.GetCount();

                }
            }
            // Runs in both branches; the null check keeps Equals from throwing when the JSON user
            // type is missing.
            if (LoginVM.Instance.UserTypeInJSON != null)
            {
                if (!AdminPanelManager.Instance.Teach_Noti)
                {
                    if (LoginVM.Instance.UserTypeInJSON.Equals("TEACHER") || (LoginVM.Instance.UserTypeInJSON.Equals("IND_TEACHER")))
                    {
                        ComponentVisibilityManager.Instance.TeacherNotificationVisibility = true;
                    }

                }

            }

            Library.Visibility = Visibility.Visible;

            // This is handle for CampionSSO case
            ComponentVisibilityManager.Instance.UserInfoVisibility = true;

            // A GUEST raises no ShowComponent(SHELF), so the body grid, cursor and Home button
            // keep their current state.
            if (LoginVM.Instance.UserInfo.Type != UserType.GUEST)
            {
                ComponentViewManager.ShowComponent(Component.SHELF);
            }

            // If webpages are opened in browser, on cross click of BrowserControl
            // the URL opens again, hence this code
            LoginVM.Instance.ClearGeckoHistory();
            // Cleared again because the history clear above runs after the first clear.
            ComponentVisibilityManager.Instance.BrowserVisibility = false;

            // Checks Library and recomputes visibility before focus moves to the Library button.
            SelectLibraryIcon();
            Keyboard.Focus(Library);
        }

        /// <summary>
        /// Opens the admin panel; once it is open, a non-shelf component shows the Home button.
        /// </summary>
        private void ShowAdminPanel(object sender, RoutedEventArgs e)
        {
            AdminPanelManager.Instance.OpenAdminPanel();
        }

        private void LibraryButtonStudent_Click(object sender, RoutedEventArgs e)
        {
            ShowShelf();
        }

        /// <summary>
        /// Detaches every handler OnLoaded adds; a later Loaded adds them again.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Each removal must name the same handler as its subscription in OnLoaded; a static
            // event still holding this instance would keep it alive and keep calling into it.
            LearnerLogoutPopup.DisplayPrivacyPolicy -= ShowPrivacyPolicy;
            TeacherAndSAUserInfo.DisplayPrivacyPolicy -= ShowPrivacyPolicy;
            UcPrivacyPolicy.HidePrivacyPolicy -= DecideVisibleComponent;
            ComponentViewManager.HidePrivacyPolicy -= DecideVisibleComponent;

            // Accessibility
            Accessibility.HideAccessibility -= DecideVisibleComponent;

            //LanConfigurationInfo
            LanConfigurationInfo.HidePrivacyPolicy -= DecideVisibleComponent;

            // Language
            Multilanguage_popup.HidePrivacyPolicy -= DecideVisibleComponent;

            WebBrowserControl.browsertoback -= WebBrowserControl_browsertoback;

            Branding.MouseDown -= ShowShelfView;
            LearnerHeaderPanel.DeselectLibraryIcon -= HeaderPanel_DeselectLibraryIcon;
            TeacherAndSAHeaderPanel.DeselectLibraryIcon -= HeaderPanel_DeselectLibraryIcon;
            MainViewModel.Instance.LoginManager.LoginSuccess -= OnLoginSuccess;
            MainViewModel.Instance.LoginManager.OnLogout -= OnLogout;
            ComponentViewManager.ShowComponentEvent -= CommonEventHandler_ShowComponentEvent;
            LoginVM.Instance.OnCleverLogInButtonClick -= OnCleverLogInButtonClick;
            Product.DisplayFolder -= Product_DisplayFolder;
            Product.DisplayFolderNA -= Product_DisplayFolderNA;
            Product.DisplayBookInfo -= ShowHideBookInfo;
            ProductsViewModel.DisplayBookInfo -= ShowHideBookInfo;
            BookInfo.HideBookInfo -= ShowHideBookInfo;
            LibrarySection.HideFolder -= LibrarySection_HideFolder;
            LibrarySection.shelfload -= LibrarySection_shelfload;
        }

        /// <summary>
        /// When the login screen is shown, hides the SSO sign-in screen and resets the SSO
        /// processing flags except Google's, which ShowShelf also resets.
        /// </summary>
        public void showBrand()
        {
            if (ComponentVisibilityManager.Instance.ShowLoginScreen)
            {
                LoginVM.Instance.HideCleverLogInScreen();
                LoginVM.Instance.ProcessingCleverLogIn = false;
                LoginVM.Instance.ProcessingClassLinkLogIn = false;
                LoginVM.Instance.ProcessingSalesForceSSOLogIn = false;
                LoginVM.Instance.processingCampionSSO = false;
            }
        }

        /// <summary>
        /// Hides the assignment viewer and internal browser while the policy shows;
        /// DecideVisibleComponent turns one back on according to
        /// ComponentViewManager.ComponentType.
        /// </summary>
        private void ShowPrivacyPolicy(object sender, EventArgs e)
        {
            MainViewModel.Instance.AssignmentsManager.AssignmentViewerVisible = false;
            MainViewModel.Instance.InternalBrowserManager.Visible = false;
            // Library stays hidden while the policy shows; DecideVisibleComponent restores it when
            // book info and the My Resources back button are both off.
            Library.Visibility = Visibility.Collapsed;
        }

        private void DecideVisibleComponent(object sender, EventArgs e)
        {
            // Restores the viewer of the current component type; SHELF, NotificationPanel, ADMIN
            // and Assessment need no viewer restored here.
            switch (ComponentViewManager.ComponentType)
            {
                case Component.BROWSER:
                    MainViewModel.Instance.InternalBrowserManager.Visible = true;
                    break;
                case Component.ASSIGNMENT:
                    MainViewModel.Instance.AssignmentsManager.AssignmentViewerVisible = true;
                    break;
                case Component.SHELF:
                    break;
                case Component.NotificationPanel:
                    break;
                case Component.ADMIN:
                    break;
                case Component.Assessment:
                    break;
            }
            // The internal browser comes back only while its page is still the one shown; ShowShelf has
            // cleared BrowserVisibility even for a guest, whose ComponentType stays the page's.
            MainViewModel.Instance.InternalBrowserManager.Visible = ComponentVisibilityManager.Instance.BrowserVisibility;


            // The My Resources back button forces Library hidden; with it and book info both off
            // Library is shown; with book info on and the back button off Library keeps its
            // current state.
            if (ComponentVisibilityManager.Instance.MyResourcesBackButtonVisibility)
            {
                Library.Visibility = Visibility.Collapsed;
            }
            if (!ComponentVisibilityManager.Instance.BookInfoVisibility && !ComponentVisibilityManager.Instance.MyResourcesBackButtonVisibility)
            {
                Library.Visibility = Visibility.Visible;
            }

        }

        /// <summary>
        /// Toggles on the current flag, so each DisplayBookInfo or HideBookInfo raise flips the
        /// panel: opening shows the panel, hides Library and disables the branding area; closing
        /// disposes the view model and returns either to My Resources or to the shelf.
        /// </summary>
        public void ShowHideBookInfo(Object sender, EventArgs e)
        {
            // Any exception is swallowed, which can leave the flag flipped without the rest of the
            // steps.
            try
            {
                if (ComponentVisibilityManager.Instance.BookInfoVisibility)
                {
                    ComponentVisibilityManager.Instance.BookInfoVisibility = false;
                    BookInfoViewModel.Instance.Dispose();
                    // Inside My Resources the Library button stays hidden instead of returning to
                    // the shelf.
                    if (ComponentVisibilityManager.Instance.MyResourcesBackButtonVisibility)
                    {
                        Library.Visibility = Visibility.Collapsed;
                    }
                    else { ShowShelf(); }

                    // Branding was disabled while the panel was open, so its MouseDown could not
                    // navigate away.
                    Branding.IsEnabled = true;
                    Keyboard.Focus(Logo_img);
                }
                else
                {
                    ComponentVisibilityManager.Instance.BookInfoVisibility = true;
                    Library.Visibility = Visibility.Collapsed;
                    Branding.IsEnabled = false;
                }
            }
            catch { }
        }

        private void Border_TouchUp(object sender, TouchEventArgs e)
        {
            CloseOpenedPopups();
        }

        /// <summary>
        /// Raised with null sender and args, and only when something is subscribed.
        /// </summary>
        private void CloseOpenedPopups()
        {
            if (null != CloseOpenedPopUps)
                CloseOpenedPopUps(null, null);
        }

        /// <summary>
        /// Alt+L with no popup open returns to the shelf unless book info, My Resources, LAN
        /// configuration, language or privacy policy is showing. Without Alt, or with a popup open,
        /// the key is cancelled by clearing the target and marking it handled.
        /// </summary>
        private void Library_AccessKeyPressed(object sender, AccessKeyPressedEventArgs e)
        {
            if (e.Key == "L")
            {
                if (Keyboard.Modifiers.HasFlag(ModifierKeys.Alt) && PopupViewModel.Instance.IsPopupClosed())
                {
                    if (!ComponentVisibilityManager.Instance.BookInfoVisibility && !ComponentVisibilityManager.Instance.MyResourcesBackButtonVisibility && !LanConfigurationInfoViewModel.Instance.Visibility && !MultiLanguageViewModel.Instance.Visibility && !ComponentVisibilityManager.Instance.PrivacyPolicyViewVisibility)
                    {
                        ShowShelf();
                        Keyboard.Focus(Library);

                    }
                }
                else
                {
                    e.Target = null;
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Alt+Q opens the admin panel under the same popup and overlay conditions as Alt+L;
        /// otherwise the key is cancelled.
        /// </summary>
        private void HomeButton_AccessKeyPressed(object sender, AccessKeyPressedEventArgs e)
        {

            if (e.Key == "Q")

            {
                if (Keyboard.Modifiers.HasFlag(ModifierKeys.Alt) && PopupViewModel.Instance.IsPopupClosed())
                {
                    if (!ComponentVisibilityManager.Instance.BookInfoVisibility && !ComponentVisibilityManager.Instance.MyResourcesBackButtonVisibility && !LanConfigurationInfoViewModel.Instance.Visibility && !MultiLanguageViewModel.Instance.Visibility && !ComponentVisibilityManager.Instance.PrivacyPolicyViewVisibility)
                    {
                        AdminPanelManager.Instance.OpenAdminPanel();

                    }

                }
                else
                {
                    e.Target = null;
                    e.Handled = true;
                }

            }

        }

        /// <summary>
        /// Focus is set at ContextIdle priority, after pending layout and render work, so the logo
        /// can take focus once the control has become visible.
        /// </summary>
        private void ShelfControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, (Action)(() =>
                {
                    Keyboard.Focus(Logo_img);
                }));
            }
        }

        /// <summary>
        /// Enter or Space on the branding area acts like clicking it.
        /// </summary>
        private void Branding_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Space)
            {
                ShowShelf();
            }
        }

        /// <summary>
        /// Enter or Space on the library title returns to the shelf like the Library button.
        /// </summary>
        private void txtLibraryTeacherTitle_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Space)
            {
                ShowShelf();
            }
        }
    }
}
