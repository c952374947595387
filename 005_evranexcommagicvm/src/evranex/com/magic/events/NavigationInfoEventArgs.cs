using System;

namespace evranex.com.magic.events
{
    public class NavigationInfoEventArgs : EventArgs
    {
        public NavigationInfoEventArgs(string source)
        {
            Source = source;
        }

        /// <summary>
        /// The address the internal browser is to open.
        /// </summary>
        public string Source { get; private set; }
    }
}
