using System;

namespace evranex.com.magic.vm
{
    /// <summary>
    /// The nuclei bundle: the shared files the reader's books load from Config.NucleiBundlePath. The views listen for a
    /// new bundle; nothing in the app installs one, so its events are not raised.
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
    }
}
