using System;
using evranex.com.magic.config;
using evranex.com.magic.enums;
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

        /// <summary>
        /// Opens the server's page strPage for the signed-in user and brings the component type to the front.
        /// </summary>
        public void OpenServerPage(string strPage, Component type)
        {
            NavigateToURL(Config.ServerURL + strPage + "?token=" + Uri.EscapeDataString(LoginVM.Instance.Token ?? string.Empty));
            ComponentViewManager.ShowComponent(type);
        }
    }
}
