using System;
using evranex.com.magic.events;

namespace evranex.com.magic.vm
{
    /// <summary>
    /// The app's internal browser: the view that holds it opens what it is told to.
    /// </summary>
    public class InternalBrowserManager
    {
        public static InternalBrowserManager Instance { get; } = new InternalBrowserManager();

        public event EventHandler<NavigationInfoEventArgs> NavigateToURLEvent;

        public void NavigateToURL(string strURL)
        {
            EventHandler<NavigationInfoEventArgs> handler = NavigateToURLEvent;
            if (handler != null)
                handler(this, new NavigationInfoEventArgs(strURL));
        }
    }
}
