using System.Reflection;

namespace evranex.com.magic.config
{
    /// <summary>
    /// Where the app's own resources are found.
    /// </summary>
    public static class ApplicationConfig
    {
        /// <summary>
        /// The start of the pack URIs of the app's resources, "/&lt;app assembly&gt;;component".
        /// </summary>
        public static string ApplicationRootFolderName
        {
            get { return "/" + Assembly.GetEntryAssembly().GetName().Name + ";component"; }
        }
    }
}
