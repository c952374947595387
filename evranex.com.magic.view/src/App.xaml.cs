using System;
using System.Windows;

namespace evranex
{
    public partial class App : Application
    {
        /// <summary>
        /// Raised when the app exits, so the views unhook what they subscribed to on the app's singletons.
        /// </summary>
        public static event EventHandler ReleaseEventsOnAppExit;

        protected override void OnExit(ExitEventArgs e)
        {
            if (ReleaseEventsOnAppExit != null)
                ReleaseEventsOnAppExit(this, EventArgs.Empty);
            base.OnExit(e);
        }
    }
}
