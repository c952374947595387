using System;
using evranex.com.magic.config;
using evranex.com.magic.enums;
using evranex.com.magic.events;
using MvvmFoundation.Wpf;

namespace evranex.com.magic.vm
{
    /// <summary>
    /// The app's internal browser: the view that holds it opens what it is told to.
    /// </summary>
    public class InternalBrowserManager : ObservableObject
    {
        public static InternalBrowserManager Instance { get; } = new InternalBrowserManager();

        public event EventHandler<NavigationInfoEventArgs> NavigateToURLEvent;

        private bool _bVisible;
        /// <summary>
        /// Whether the internal browser is shown.
        /// </summary>
        public bool Visible { get { return _bVisible; } set { _bVisible = value; RaisePropertyChanged("Visible"); } }

        /// <param name="strData">Form data to post to the address; null opens it with a GET.</param>
        public void NavigateToURL(string strURL, string strData = null)
        {
            EventHandler<NavigationInfoEventArgs> handler = NavigateToURLEvent;
            if (handler != null)
                handler(this, new NavigationInfoEventArgs(strURL, strData));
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
