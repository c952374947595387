using System.Diagnostics;
using System.Windows;
using Microsoft.Win32;
using evranex.com.magic.config;
using evranex.com.magic.vm.Properties;
using evranex.com.utils;

namespace evranex.com.magic.vm.externalComponents
{
    /// <summary>
    /// The PDF viewer of the main window (Adobe Reader's control): which file it shows, and whether it can show one.
    /// </summary>
    public class PDFManager
    {
        public static PDFManager Instance { get; } = new PDFManager();

        /// <summary>
        /// The file the viewer shows.
        /// </summary>
        public string Source { get; }

        /// <summary>
        /// Adobe Reader's viewer control is registered under this name.
        /// </summary>
        public bool IsAdobeReaderInstalled()
        {
            using (RegistryKey objKey = Registry.ClassesRoot.OpenSubKey("AcroPDF.PDF"))
                return objKey != null;
        }

        /// <summary>
        /// Offers to open Adobe Reader's download page.
        /// </summary>
        public void AskForReaderDownload()
        {
            CommonUtil.ShowMessage(Resources.ADOBE_READER_REQUIRED_MSG, MessageBoxButton.YesNo, () => Process.Start(Config.AdobeReaderDownloadURL));
        }
    }
}
