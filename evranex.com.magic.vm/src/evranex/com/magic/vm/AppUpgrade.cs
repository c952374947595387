using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Newtonsoft.Json.Linq;
using evranex.com.magic.config;
using evranex.com.magic.vm.Properties;

namespace evranex.com.magic.vm
{
    /// <summary>
    /// The app's upgrade at start: asks the server for a newer version, lets the user choose, downloads its installer
    /// and runs it. Once the upgrade is done with (none, refused or failed) the reader is brought up to date.
    /// </summary>
    public class AppUpgrade
    {
        public static AppUpgrade Instance { get; } = new AppUpgrade();

        /// <summary>
        /// Raised when a message is shown in the popup, so the main window gives it the focus.
        /// </summary>
        public static event EventHandler appupgradefocus;

        /// <summary>
        /// Raised when a newer version is found: the user is asked whether to download it (Download) or not (AppUpgradeDiscarded).
        /// </summary>
        public event EventHandler AppUpgradeConfirmationFromUser;

        /// <summary>
        /// Raised once the installer runs, so the app closes.
        /// </summary>
        public event EventHandler ExitApplicationEvent;

        /// <summary>
        /// Raised when the installer could not be downloaded; the app carries on.
        /// </summary>
        public event EventHandler OnInstallerDownloadError;

        /// <summary>
        /// Set by the splash screen once a failed download ends the upgrade.
        /// </summary>
        public bool AppUpgradeProcessCompleted { get; set; }

        private string _strInstallerURL;

        public void CheckForAppUpgrade()
        {
            ServiceManager.Instance.GetLatestVersion("app", objAnswer =>
            {
                JObject objLatest = objAnswer.Success ? JObject.Parse(objAnswer.Response) : null;
                if (objLatest != null && new Version((string)objLatest["version"]) > Assembly.GetEntryAssembly().GetName().Version)
                {
                    _strInstallerURL = (string)objLatest["url"];
                    Raise(AppUpgradeConfirmationFromUser);
                }
                else
                    AppUpgradeDiscarded();
            });
        }

        /// <summary>
        /// Downloads the installer and runs it, then closes the app; a failed download lets the app carry on.
        /// </summary>
        public async void Download()
        {
            PopupViewModel objPopup = PopupViewModel.Instance;
            string strInstaller = Config.InstallerPath + Path.GetFileName(new Uri(new Uri(Config.ServerURL), _strInstallerURL).LocalPath);
            objPopup.ShowDownloadProgress(Resources.APP_UPGRADE_DOWNLOADING_MSG, 0);
            bool bDownloaded = await ServiceManager.Instance.DownloadFile(_strInstallerURL, strInstaller, iPercent => objPopup.ShowDownloadProgress(Resources.APP_UPGRADE_DOWNLOADING_MSG, iPercent));
            objPopup.ShowDownloadProgress(null, 0);
            if (bDownloaded)
            {
                Process.Start(strInstaller);
                Raise(ExitApplicationEvent);
                return;
            }
            objPopup.ShowMessage(Resources.APP_UPGRADE_DOWNLOAD_FAILED_MSG);
            if (appupgradefocus != null)
                appupgradefocus(this, EventArgs.Empty);
            Raise(OnInstallerDownloadError);
        }

        /// <summary>
        /// The app stays as it is; the reader is brought up to date.
        /// </summary>
        public void AppUpgradeDiscarded()
        {
            ReaderUpdater.Instance.DownloadLatestReader();
        }

        private void Raise(EventHandler handler)
        {
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}
