using System;

namespace evranex.com.magic.vm
{
    /// <summary>
    /// A newer reader found on the server, which the user is asked to download.
    /// </summary>
    public class Reader
    {
        /// <summary>
        /// Raised with this reader as sender; the main window asks the user, then calls ReaderDownloadConfirmed or ReaderDownloadDenied.
        /// </summary>
        public static event EventHandler ConfirmReaderDownload;

        /// <summary>
        /// Raised when a message about the reader is shown in the popup, so the main window gives it the focus.
        /// </summary>
        public static event EventHandler focusmanagerreader;

        private readonly string _strVersion, _strURL;

        public Reader(string strVersion, string strURL)
        {
            _strVersion = strVersion;
            _strURL = strURL;
        }

        public void AskToDownload()
        {
            if (ConfirmReaderDownload != null)
                ConfirmReaderDownload(this, EventArgs.Empty);
        }

        public void ReaderDownloadConfirmed()
        {
            ReaderUpdater.Instance.Download(_strVersion, _strURL);
        }

        /// <summary>
        /// The reader in use stays; a package downloaded before and not yet unpacked is unpacked now.
        /// </summary>
        public void ReaderDownloadDenied()
        {
            ReaderUpdater.Instance.UpdateDownloadedReader();
        }

        public static void ShowMessage(string strMessage)
        {
            PopupViewModel.Instance.ShowMessage(strMessage);
            if (focusmanagerreader != null)
                focusmanagerreader(null, EventArgs.Empty);
        }
    }
}
