// Stand-in for the Geckofx event arguments the browser control raises.
using System;

namespace Gecko
{
    public class GeckoCreateWindow2EventArgs : EventArgs
    {
        public GeckoCreateWindow2EventArgs(string strUri)
        {
            Uri = strUri;
        }

        public string Uri { get; private set; }
        public bool Cancel { get; set; }
    }

    public class DomEventArgs : EventArgs
    {
    }

    public class DomMouseEventArgs : DomEventArgs
    {
    }

    public class GeckoNavigatedEventArgs : EventArgs
    {
        public GeckoNavigatedEventArgs(Uri objUri)
        {
            Uri = objUri;
        }

        public Uri Uri { get; private set; }
    }

    public class JavascriptErrorEventArgs : EventArgs
    {
        public int Line { get; set; }
        public string Message { get; set; }
    }

    /// <summary>
    /// Raised by LauncherDialog when a page hands over a file to download.
    /// </summary>
    public class LauncherDialogEvent : EventArgs
    {
        public string Url { get; set; }
        public string Filename { get; set; }
        public string Mime { get; set; }
    }
}

namespace Gecko.Events
{
    public class GeckoNavigatingEventArgs : EventArgs
    {
        public GeckoNavigatingEventArgs(Uri objUri)
        {
            Uri = objUri;
        }

        public Uri Uri { get; private set; }
        public bool Cancel { get; set; }
    }

    public class GeckoDocumentCompletedEventArgs : EventArgs
    {
        public GeckoDocumentCompletedEventArgs(Uri objUri)
        {
            Uri = objUri;
        }

        public Uri Uri { get; private set; }
    }
}
