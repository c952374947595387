using System;
using System.IO;
using Ionic.Zip;
using Newtonsoft.Json.Linq;
using evranex.com.magic.config;
using evranex.com.magic.vm.Properties;

namespace evranex.com.magic.vm
{
    /// <summary>
    /// Keeps the reader (the web app that opens the books, under downloadedData\sapphire) up to date: a newer reader
    /// on the server is downloaded once the user confirms it, then unpacked over the old one.
    /// </summary>
    public class ReaderUpdater
    {
        public static ReaderUpdater Instance { get; } = new ReaderUpdater();

        private string ReaderFolder { get { return Path.GetDirectoryName(Config.mReadPath); } }

        /// <summary>
        /// Asks the server for the newest reader; a newer one than the reader unpacked is offered to the user.
        /// </summary>
        public void DownloadLatestReader()
        {
            ServiceManager.Instance.GetLatestVersion("reader", objAnswer =>
            {
                if (!objAnswer.Success)
                    return; // offline, or the server is not there: the reader unpacked stays
                JObject objLatest = JObject.Parse(objAnswer.Response);
                string strVersion = (string)objLatest["version"];
                string strInstalled = File.Exists(Config.ReaderVersionFile) ? File.ReadAllText(Config.ReaderVersionFile).Trim() : "0.0";
                if (new Version(strVersion) > new Version(strInstalled))
                    new Reader(strVersion, (string)objLatest["url"]).AskToDownload();
            });
        }

        /// <summary>
        /// Downloads the reader's package, then unpacks it.
        /// </summary>
        public async void Download(string strVersion, string strURL)
        {
            PopupViewModel objPopup = PopupViewModel.Instance;
            objPopup.ShowDownloadProgress(Resources.READER_DOWNLOADING_MSG, 0);
            bool bDownloaded = await ServiceManager.Instance.DownloadFile(strURL, Config.ReaderPackagePath, iPercent => objPopup.ShowDownloadProgress(Resources.READER_DOWNLOADING_MSG, iPercent));
            objPopup.ShowDownloadProgress(null, 0);
            if (!bDownloaded)
            {
                Reader.ShowMessage(Resources.READER_DOWNLOAD_FAILED_MSG);
                return;
            }
            File.WriteAllText(Config.ReaderPackagePath + ".version", strVersion);
            UpdateDownloadedReader();
        }

        /// <summary>
        /// Unpacks a reader's package downloaded earlier over the reader in use, and keeps its version.
        /// </summary>
        public void UpdateDownloadedReader()
        {
            if (!File.Exists(Config.ReaderPackagePath))
                return;
            using (ZipFile objZip = ZipFile.Read(Config.ReaderPackagePath))
                objZip.ExtractAll(ReaderFolder, ExtractExistingFileAction.OverwriteSilently);
            File.Delete(Config.ReaderPackagePath);
            if (File.Exists(Config.ReaderPackagePath + ".version"))
            {
                File.Copy(Config.ReaderPackagePath + ".version", Config.ReaderVersionFile, true);
                File.Delete(Config.ReaderPackagePath + ".version");
            }
        }
    }
}
