using System;
using evranex.com.magic.config;
using evranex.com.magic.enums;
using evranex.com.magic.vm;

namespace evranex.com.magic.events
{
    /// <summary>
    /// Tells the views which component of the main window is to be shown.
    /// </summary>
    public static class ComponentViewManager
    {
        public static event EventHandler<ShowComponentEventArgs> ShowComponentEvent;

        /// <summary>
        /// Raised when a component brought to the front hides the privacy policy.
        /// </summary>
        public static event EventHandler HidePrivacyPolicy;

        /// <summary>
        /// The component brought to the front last.
        /// </summary>
        public static Component ComponentType { get; private set; }

        public static void ShowComponent(Component type)
        {
            ComponentType = type;
            // The server's pages (and the sign-in services') show in the internal browser, which is hidden for every other component.
            ComponentVisibilityManager.Instance.BrowserVisibility = InternalBrowserManager.Instance.Visible = type == Component.BROWSER || type == Component.ASSIGNMENT || type == Component.Assessment || type == Component.ADMIN;
            if (ComponentVisibilityManager.Instance.PrivacyPolicyViewVisibility)
            {
                ComponentVisibilityManager.Instance.PrivacyPolicyViewVisibility = false;
                if (HidePrivacyPolicy != null)
                    HidePrivacyPolicy(null, EventArgs.Empty);
            }
            EventHandler<ShowComponentEventArgs> handler = ShowComponentEvent;
            if (handler != null)
                handler(null, new ShowComponentEventArgs(type));
        }
    }
}
