using System;
using System.IO;
using Ionic.Zip;
using evranex.com.magic.config;

namespace evranex.com.magic.vm
{
    /// <summary>
    /// The nuclei bundle: the shared files the reader's books load from Config.NucleiBundlePath.
    /// </summary>
    public class NucleiBundleVM
    {
        public static NucleiBundleVM Instance { get; } = new NucleiBundleVM();

        /// <summary>
        /// Raised once a new bundle is in place, so the browsers drop the pages they kept from the old one.
        /// </summary>
        public event EventHandler OnClearHistory;

        /// <summary>
        /// Raised once a new bundle is in place, so the main window lays itself out again.
        /// </summary>
        public event EventHandler UpdateLayOut;

        /// <summary>
        /// Puts the bundle in the zip file strZipFile in place of the old one.
        /// </summary>
        public void InstallBundle(string strZipFile)
        {
            if (Directory.Exists(Config.NucleiBundlePath))
                Directory.Delete(Config.NucleiBundlePath, true);
            using (ZipFile objZip = ZipFile.Read(strZipFile))
                objZip.ExtractAll(Config.NucleiBundlePath);
            OnClearHistory?.Invoke(this, EventArgs.Empty);
            UpdateLayOut?.Invoke(this, EventArgs.Empty);
        }
    }
}
