using System;
using System.Configuration;

namespace evranex.com.magic.config
{
    /// <summary>
    /// The app's settings (from the appSettings of its .config file) and the paths of the files it keeps.
    /// </summary>
    public static class Config
    {
        // The all-users Documents folder, shared by every account of the machine.
        private static readonly string _strResourcePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments) + "\\EvraNex Learning\\resources\\";

        /// <summary>
        /// Base address of the content and sign-in server; the requests' paths are added to it, so it ends with "/".
        /// </summary>
        public static string ServerURL
        {
            get { return ConfigurationManager.AppSettings["ServerURL"]; }
        }

        /// <summary>
        /// Whether the library shows titles and authors under the thumbnails at first.
        /// </summary>
        public static bool TitleAuthorVisbility
        {
            get { return string.Equals(ConfigurationManager.AppSettings["TitleAuthorVisbility"], "true", StringComparison.OrdinalIgnoreCase); }
        }

        /// <summary>
        /// The tenant (school or company) and the app id the user signs in to.
        /// </summary>
        public static string Tenant { get; set; }
        public static string AppID { get; set; }

        /// <summary>
        /// The app's name, shown in window titles; also the name of its folder under the all-users Documents.
        /// </summary>
        public const string ApplicationName = "EvraNex Learning";

        // The local database that DbUpgrader creates, and the folder of the products' grid thumbnails ("<ID>.png").
        public static string DbPath { get { return _strResourcePath + "db\\db.sqlite"; } }
        public static string GridThumbnailPath { get { return _strResourcePath + "thumbnails\\grid\\"; } }

        // Files kept between runs: the saved sign-in, the chosen filters and the time of the last library sync.
        public static string PersistentLogIn { get { return _strResourcePath + "PersistentLogIn.xml"; } }
        public static string FilterInfo { get { return _strResourcePath + "FilterInfo.json"; } }
        public static string LastSyncTime { get { return _strResourcePath + "LastSyncTime.txt"; } }
        public static string LanConfigurationFile { get { return _strResourcePath + "LanConfiguration.xml"; } }
        public static string PssInfo { get { return _strResourcePath + "PssInfo.xml"; } }

        // The library's settings and folders.
        /// <summary>
        /// Whether learners, individual learners and individual users may archive their products.
        /// </summary>
        public static bool AllowLearnerToArchive { get { return IsSettingOn("AllowLearnerToArchive"); } }
        public static bool AllowIndLearnerToArchive { get { return IsSettingOn("AllowIndLearnerToArchive"); } }
        public static bool AllowIndUserToArchive { get { return IsSettingOn("AllowIndUserToArchive"); } }

        /// <summary>
        /// Whether the app runs read-only (no sign-in), and whether the shelf offers sync and assessments.
        /// </summary>
        public static bool ReadOnlyMode { get { return IsSettingOn("ReadOnlyMode"); } }
        public static bool ShowSync { get { return IsSettingOn("ShowSync"); } }
        public static bool AssessmentButtonVisibility { get { return IsSettingOn("AssessmentButtonVisibility"); } }

        /// <summary>
        /// Whether the library offers its search box, and the filter panel its resources list.
        /// </summary>
        public static bool SearchVisible { get { return IsSettingOn("SearchVisible"); } }
        public static bool ResourceButtonVisbility { get { return IsSettingOn("ResourceButtonVisbility"); } }

        // The embedded viewers: the reader (its files under downloadedData), the web pages and the logs.
        public static string mReadPath { get { return _strResourcePath + "downloadedData\\sapphire\\index.html"; } }
        public static string ReaderThemePath { get { return _strResourcePath + "downloadedData\\readerThemes\\"; } }
        public static string ReaderConfigFilePath { get { return _strResourcePath + "downloadedData\\readerConfig\\"; } }
        public static string NucleiBundlePath { get { return _strResourcePath + "downloadedData\\nuclei\\"; } }
        public static string LogFile { get { return _strResourcePath + "logs\\log.txt"; } }
        public static string SapphireLogFilePath { get { return _strResourcePath + "logs\\sapphireLog.txt"; } }

        /// <summary>
        /// The app's icon, among its own resources; the dialogs it opens show it.
        /// </summary>
        public const string FavIcon = "resources/images/favicon.ico";

        /// <summary>
        /// The server's scheme ("http://" or "https://"), which the reader's address tells it.
        /// </summary>
        public static string httpStatus { get { return new Uri(ServerURL).Scheme + "://"; } }

        public static bool MReadOfflineEnabled { get { return IsSettingOn("MReadOfflineEnabled"); } }
        public static bool AllowNucleiBundleDownload { get { return IsSettingOn("AllowNucleiBundleDownload"); } }
        public static bool AllowDynamicReaderConfig { get { return IsSettingOn("AllowDynamicReaderConfig"); } }
        public static bool ChildWindowFullScreenMode { get { return IsSettingOn("ChildWindowFullScreenMode"); } }
        public static bool WriteLog { get { return IsSettingOn("WriteLog"); } }

        // Where the single sign-on portals send the browser back with their codes.
        public static string CleverRedirectURI { get { return ConfigurationManager.AppSettings["CleverRedirectURI"]; } }
        public static string CleverLogInURL { get { return ConfigurationManager.AppSettings["CleverLogInURL"]; } }
        public static string TCMCleverRedirectURIHost { get { return ConfigurationManager.AppSettings["TCMCleverRedirectURIHost"]; } }
        public static string TCMCleverRedirectURILocalPath { get { return ConfigurationManager.AppSettings["TCMCleverRedirectURILocalPath"]; } }
        public static string DeviceType { get { return ConfigurationManager.AppSettings["DeviceType"]; } }

        /// <summary>
        /// The hosts of the tenant's sign-in pages; the setting's value until the tenant's information sets another.
        /// </summary>
        public static string DomainURL { get { return _strDomainURL ?? ConfigurationManager.AppSettings["DomainURL"]; } set { _strDomainURL = value; } }
        private static string _strDomainURL;

        /// <summary>
        /// Where Adobe Reader is downloaded from, when a PDF is to be shown and it is not installed.
        /// </summary>
        public static string AdobeReaderDownloadURL { get { return ConfigurationManager.AppSettings["AdobeReaderDownloadURL"]; } }

        // The files of the Windows user (dots in the name become underscores): the profile picture and the recordings made with the audio recorder.
        public static string UserResourcePath { get { return _strResourcePath + "users\\" + Environment.UserName.Replace(".", "_") + "\\"; } }
        public static string AudioRecordingPath { get { return UserResourcePath + "audio\\"; } }

        // The profile picture: taken or picked pictures wait in the folder UserProfileImage to be cropped; the cropped one is ProfileImagePath.
        public static string UserProfileImage { get { return UserResourcePath + "UserProfileImage"; } }
        public static string ProfileImagePath { get { return UserResourcePath + "ProfileImage.png"; } }

        /// <summary>
        /// Whether students see their profile picture, and whether they may take it with the webcam.
        /// </summary>
        public static bool UserProfileVisibility { get { return IsSettingOn("UserProfileVisibility"); } }
        public static bool WebCamForUserProfileVisibility { get { return IsSettingOn("WebCamForUserProfileVisibility"); } }

        /// <summary>
        /// Whether learners may get the tab that switches between class and shared resources.
        /// </summary>
        public static bool StudentResourceTabVisibility { get { return IsSettingOn("StudentResourceTabVisibility"); } }

        /// <summary>
        /// The address users are asked to write to when something goes wrong.
        /// </summary>
        public static string SupportEmail { get { return ConfigurationManager.AppSettings["SupportEmail"]; } }

        // The account menus: the entries they show, the customer the support page names, and the pages they open.
        public static bool ShowAboutBox { get { return IsSettingOn("ShowAboutBox"); } }
        public static bool ShowPrivacyPolicy { get { return IsSettingOn("ShowPrivacyPolicy"); } }
        public static bool ShowSupport { get { return IsSettingOn("ShowSupport"); } }
        public static bool TeacherNotificationsAvailable { get { return IsSettingOn("TeacherNotificationsAvailable"); } }
        public static string CustomerName { get { return ConfigurationManager.AppSettings["CustomerName"]; } }

        /// <summary>
        /// Hours after which the library is synced again when the app is brought to the front.
        /// </summary>
        public static int SyncIntervalHours { get { return int.Parse(ConfigurationManager.AppSettings["SyncIntervalHours"]); } }

        /// <summary>
        /// The app's folder, with no trailing "\"; the privacy policy and the support page's template lie in it.
        /// </summary>
        public static string ApplicationPath { get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/'); } }
        public static string SupportFileTemplatePath { get { return ApplicationPath + "\\SupportTemplate.html"; } }
        public static string SupportFilePath { get { return _strResourcePath + "Support.html"; } }

        /// <summary>
        /// The help page, which the account menus fill in place with the features the user has.
        /// </summary>
        public static string DynamicHelpPath { get { return ApplicationPath + "\\Help.html"; } }

        /// <summary>
        /// Whether the app asks the server for a newer version of itself when it starts.
        /// </summary>
        public static bool AppUpgradeAvailable { get { return IsSettingOn("AppUpgradeAvailable"); } }

        /// <summary>
        /// Whether the library syncs with the server by itself when the window is activated.
        /// </summary>
        public static bool AllowAutoSync { get { return IsSettingOn("AllowAutoSync"); } }

        // The reader's package as downloaded, the version of the reader unpacked beside its index.html, and the
        // folder the app's installer is downloaded to.
        public static string ReaderPackagePath { get { return _strResourcePath + "downloadedData\\sapphire.zip"; } }
        public static string ReaderVersionFile { get { return _strResourcePath + "downloadedData\\sapphire\\version.txt"; } }
        public static string InstallerPath { get { return _strResourcePath + "installer\\"; } }

        // The browser engine's files beside the app, the hosts the browser signs in to with Windows' account, and
        // the tenant the app is set up for ({"tenatName", "appId", "tenantPrimaryDomain"}).
        public static string XULRunnerPath { get { return ApplicationPath + "\\xulrunner"; } }
        public static string WhiteListPath { get { return _strResourcePath + "WhiteList.txt"; } }
        public static string TenantInfo { get { return _strResourcePath + "TenantInfo.json"; } }

        /// <summary>
        /// The folder the products are downloaded to, each unzipped in a folder named after its ID.
        /// </summary>
        public static string ProductLocalFilePath { get { return _strResourcePath + "products\\"; } }

        private static bool IsSettingOn(string strKey)
        {
            return string.Equals(ConfigurationManager.AppSettings[strKey], "true", StringComparison.OrdinalIgnoreCase);
        }
    }
}
