/*
 * The splash window refuses to close until AllowClosing(true) is called, and it drives the
 * app-upgrade prompt. The constructor attaches handlers to shared singletons and binds the popup,
 * progress bar and message to PopupManager. It then starts an upgrade check when config enables it
 * and the network is up. Each upgrade outcome either ends the process or raises the static
 * ShowViewEvent, so subscribers move on to the next view. App.ReleaseEventsOnAppExit detaches
 * every handler that SetEvents attached.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using evranex.com.magic.vm;
using evranex.com.magic.converter;
using evranex.com.utils;
using evranex.com.magic.enums;
using evranex.Properties;
using System.Windows.Forms; // for the message box manager (n.b. need to add references of System.Windows.Forms and System.Drawing from the .NET tab)
using evranex.com.magic.config;

namespace evranex.com.magic.view
{
    /// <summary>
    /// Interaction logic for SplashScreen.xaml
    /// </summary>
    public partial class SplashScreen : Window
    {
        #region Declarations
        /// <summary>
        /// While this is false, SplashScreen_Closing cancels every close attempt, whether from the
        /// user or from a Close() call.
        /// </summary>
        private bool _bAllowClosing = false;

        #region Custom Events
        /// <summary>
        /// This is static, so listeners can subscribe without a reference to the window. It is
        /// raised from ShowView.
        /// </summary>
        public static event EventHandler ShowViewEvent;
        #endregion
        #endregion

        public SplashScreen()
        {
            try
            {
                this.InitializeComponent();
            }
            catch (Exception)
            {
                throw;
            }

            this.SetEvents();

            this.SetBindings();

            // Events are wired before this call, so the handlers are in place for anything the
            // check raises.
            if (Config.AppUpgradeAvailable && Network.IsAvailable)
                AppUpgrade.Instance.CheckForAppUpgrade();
        }

        #region Public Methods...
        public void ShowWindow()
        {
            // Making the window topmost just for Show brings it in front of other windows.
            // Clearing the flag afterwards lets other windows cover it later.
            this.Topmost = true;
            base.Show();
            this.Topmost = false;
        }

        public void AllowClosing(bool bAllow)
        {
            this._bAllowClosing = bAllow;
        }
        #endregion

        #region Private Methods...
        private void SetEvents()
        {
            this.Closing += new System.ComponentModel.CancelEventHandler(SplashScreen_Closing);

            // These singleton events keep this window referenced until App_ReleaseEventsOnAppExit
            // removes the handlers.
            MainViewModel.Instance.AppUpgradeVM.AppUpgradeConfirmationFromUser += new EventHandler(AppUpgradeConfirmationFromUser);
            MainViewModel.Instance.AppUpgradeVM.ExitApplicationEvent += new EventHandler(ExitApplication);
            LoginVM.Instance.ExitApplicationEvent += new EventHandler(ExitApplication);

            AppUpgrade.Instance.OnInstallerDownloadError += new EventHandler(OnInstallerDownloadError);
            App.ReleaseEventsOnAppExit += new EventHandler(App_ReleaseEventsOnAppExit);
        }

        private void SetBindings()
        {
            // All three bindings read from the same PopupManager singleton, so the view model
            // controls the popup visibility, the progress value and the message text.
            this.MessagePopUp.SetBinding(Grid.VisibilityProperty, CommonUtil.GetBinding("DisplaySplashScreenMessagePopup", new BoolToVisibilityConverter(), MainViewModel.Instance.PopupManager, PropertyType.ClassProperty));
            this.pbReaderDownloadStatus.SetBinding(System.Windows.Controls.ProgressBar.ValueProperty, CommonUtil.GetBinding("SplashScreenProgressBarValue", MainViewModel.Instance.PopupManager, PropertyType.ValueProperty));
            this.TxtMessage.SetBinding(TextBlock.TextProperty, CommonUtil.GetBinding("SplashScreenPopupMessage", MainViewModel.Instance.PopupManager, PropertyType.AutomationProperty));
        }

        private void SplashScreen_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this._bAllowClosing == false)
                e.Cancel = true;
        }

        /// <summary>
        /// Yes calls Application.Exit and then starts the installer download. No marks the upgrade
        /// as discarded and moves on through ShowView.
        /// </summary>
        private void AppUpgradeConfirmationFromUser(object sender, EventArgs e)
        {
            //show message box, instead of popup in WPF with two buttons
            //display custom buttons for the WinForms MessageBox dialog
            MessageBoxManager.Yes = Properties.Resources.YES_TEXT;
            MessageBoxManager.No = Properties.Resources.NOT_NOW_CONTENT_TEXT;

            // Enable the hook, set this up *before* calling Show as it will be
            // unhooked after the Show call.
            MessageBoxManager.Register();

            // Action for the Yes button
            Action fYesAction = () =>
                                    {
                                        //close the application
                                        System.Windows.Forms.Application.Exit();

                                        //download the latest builder or installer
                                        AppUpgrade.Instance.Download();
                                    };

            // Action for the No button
            Action fNoAction = () =>
                                    {
                                        //clear the flag
                                        AppUpgrade.Instance.AppUpgradeDiscarded();

                                        //show the splashscreen
                                        ShowView();
                                    };

            //show the custom message box
            CommonUtil.ShowMessage(Properties.Resources.APP_UPGRADE_USER_CONFIRMATION_MSG_TEXT, MessageBoxButton.YesNo, fYesAction, fNoAction);

            //unregister the hook
            MessageBoxManager.Unregister();
        }

        /// <summary>
        /// When nothing has subscribed to ShowViewEvent, this does nothing.
        /// </summary>
        private void ShowView()
        {
             if (ShowViewEvent != null)
                ShowViewEvent(this, new EventArgs());
        }

        /// <summary>
        /// A failed installer download still ends the upgrade step. The flag is set, then the
        /// reader is downloaded from the server when ServerURL is set, or the already downloaded
        /// reader is used, and the next view is shown.
        /// </summary>
        private void OnInstallerDownloadError(object sender, EventArgs e)
        {
            //set the flag
            AppUpgrade.Instance.AppUpgradeProcessCompleted = true;

            //check if updater is to be downloaded
            if (!String.IsNullOrEmpty(Config.ServerURL))
                ReaderUpdater.Instance.DownloadLatestReader();
            else
                ReaderUpdater.Instance.UpdateDownloadedReader();

            //show the splashscreen
             ShowView();
        }

        private void ExitApplication(object sender , EventArgs e)
        {
            // Environment.Exit ends the process with code 0 without going through window closing,
            // so the _bAllowClosing guard does not block it.
            Environment.Exit(0);
        }

        void App_ReleaseEventsOnAppExit(object sender, EventArgs e)
        {
            // Removing with a new delegate works because delegates compare equal by target and
            // method, so it matches the handler added in SetEvents.
            this.Closing -= new System.ComponentModel.CancelEventHandler(SplashScreen_Closing);

            MainViewModel.Instance.AppUpgradeVM.AppUpgradeConfirmationFromUser -= new EventHandler(AppUpgradeConfirmationFromUser);
            MainViewModel.Instance.AppUpgradeVM.ExitApplicationEvent -= new EventHandler(ExitApplication);

            LoginVM.Instance.ExitApplicationEvent -= new EventHandler(ExitApplication);
            
            AppUpgrade.Instance.OnInstallerDownloadError -= new EventHandler(OnInstallerDownloadError);
            // This handler also removes itself, so it runs only once.
            App.ReleaseEventsOnAppExit -= new EventHandler(App_ReleaseEventsOnAppExit);
        }
        #endregion
    }
}
