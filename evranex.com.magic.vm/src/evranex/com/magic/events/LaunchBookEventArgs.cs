using System;

namespace evranex.com.magic.events
{
    /// <summary>
    /// The book the reader is to open.
    /// </summary>
    public class LaunchBookEventArgs : EventArgs
    {
        public string ID { get; set; }
        public string Title { get; set; }
        public string Type { get; set; }
        public string Key { get; set; }

        /// <summary>
        /// Whether the user's saved reading data is sent with the book.
        /// </summary>
        public bool ReadSessionData { get; set; }
        public string strReaderThemeID { get; set; }
    }
}
