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
        public static bool AllowLearnerToArchive { get { return IsSet("AllowLearnerToArchive"); } }
        public static bool AllowIndLearnerToArchive { get { return IsSet("AllowIndLearnerToArchive"); } }
        public static bool AllowIndUserToArchive { get { return IsSet("AllowIndUserToArchive"); } }

        /// <summary>
        /// Whether the app runs read-only (no sign-in), and whether the shelf offers sync and assessments.
        /// </summary>
        public static bool ReadOnlyMode { get { return IsSet("ReadOnlyMode"); } }
        public static bool ShowSync { get { return IsSet("ShowSync"); } }
        public static bool AssessmentButtonVisibility { get { return IsSet("AssessmentButtonVisibility"); } }

        /// <summary>
        /// The folder the products are downloaded to, each unzipped in a folder named after its ID.
        /// </summary>
        public static string ProductLocalFilePath { get { return _strResourcePath + "products\\"; } }

        private static bool IsSet(string strKey)
        {
            return string.Equals(ConfigurationManager.AppSettings[strKey], "true", StringComparison.OrdinalIgnoreCase);
        }
    }
}
