using System;

namespace evranex.com.magic.events
{
    /// <summary>
    /// Tells the reader that the work it waited for is done, and whether it is to close now.
    /// </summary>
    public class MReadBrowserEventArgs : EventArgs
    {
        public MReadBrowserEventArgs(bool bCloseBrowser)
        {
            CloseBrowser = bCloseBrowser;
        }

        public bool CloseBrowser { get; private set; }
    }
}
