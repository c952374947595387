using System;
using evranex.com.magic.enums;

namespace evranex.com.magic.events
{
    /// <summary>
    /// Tells the views which component of the main window is to be shown.
    /// </summary>
    public static class ComponentViewManager
    {
        public static event EventHandler<ShowComponentEventArgs> ShowComponentEvent;

        public static void ShowComponent(Component type)
        {
            EventHandler<ShowComponentEventArgs> handler = ShowComponentEvent;
            if (handler != null)
                handler(null, new ShowComponentEventArgs(type));
        }
    }
}
