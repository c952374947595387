// Stand-in for Geckofx's GeckoWebBrowser, the Gecko (Firefox) engine's Windows Forms control. It renders nothing and
// runs no script: Navigate raises Navigating, then (unless cancelled) Navigated and DocumentCompleted for the address
// it was given, so the handlers of the code that hosts it run. No page runs, so no page message reaches a listener.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Gecko.Events;
using Gecko.IO;

namespace Gecko
{
    public class GeckoWebBrowser : Control
    {
        public GeckoWebBrowser()
        {
            WebBrowserFocus = new nsIWebBrowserFocus(this);
        }

        public event EventHandler<GeckoCreateWindow2EventArgs> CreateWindow2;
        public event EventHandler<DomMouseEventArgs> DomClick;
        public event EventHandler<GeckoNavigatingEventArgs> Navigating;
        public event EventHandler<GeckoNavigatingEventArgs> FrameNavigating;
        public event EventHandler<GeckoNavigatedEventArgs> Navigated;
        public event EventHandler<GeckoDocumentCompletedEventArgs> DocumentCompleted;

        public GeckoDocument Document { get; private set; } = new GeckoDocument();
        public GeckoSessionHistory History { get; } = new GeckoSessionHistory();
        public nsIWebBrowserFocus WebBrowserFocus { get; private set; }
        public bool NoDefaultContextMenu { get; set; }

        public void Navigate(string strUrl)
        {
            Navigate(strUrl, GeckoLoadFlags.None, null, null, null);
        }

        /// <summary>
        /// Post data and headers are accepted and not sent: the stand-in loads nothing.
        /// </summary>
        public void Navigate(string strUrl, GeckoLoadFlags flags, string strReferrer, MimeInputStream postData, MimeInputStream headers)
        {
            Uri objUri = new Uri(strUrl);
            GeckoNavigatingEventArgs e = new GeckoNavigatingEventArgs(objUri);
            Navigating?.Invoke(this, e);
            if (e.Cancel)
                return;
            Document = new GeckoDocument();
            History.Add(objUri);
            Navigated?.Invoke(this, new GeckoNavigatedEventArgs(objUri));
            DocumentCompleted?.Invoke(this, new GeckoDocumentCompletedEventArgs(objUri));
        }

        public void Stop()
        {
        }

        public void RemoveInputFocus()
        {
            WebBrowserFocus.Deactivate();
        }

        public void AddMessageEventListener(string strEventName, Action<string> listener)
        {
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            DomClick?.Invoke(this, new DomMouseEventArgs());
        }
    }

    public enum GeckoLoadFlags
    {
        None = 0
    }

    /// <summary>
    /// The addresses the browser has opened.
    /// </summary>
    public class GeckoSessionHistory : List<Uri>
    {
    }

    public class nsIWebBrowserFocus
    {
        private readonly Control _objBrowser;

        public nsIWebBrowserFocus(Control objBrowser)
        {
            _objBrowser = objBrowser;
        }

        public void Activate()
        {
            _objBrowser.Focus();
        }

        public void Deactivate()
        {
        }
    }
}
