using System;

namespace evranex.com.magic.events
{
    public class NavigationInfoEventArgs : EventArgs
    {
        public NavigationInfoEventArgs(string source, string data = null)
        {
            Source = source;
            Data = data;
        }

        /// <summary>
        /// The form data to post to Source; null opens it with a GET.
        /// </summary>
        public string Data { get; private set; }

        /// <summary>
        /// The address the internal browser is to open.
        /// </summary>
        public string Source { get; private set; }
    }
}
