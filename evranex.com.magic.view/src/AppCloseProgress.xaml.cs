/*
 * Progress window shown while the application closes. It refuses every close request until
 * AllowClosing(true) has been called, so callers must call that before closing it. ShowWindow
 * brings the window to the front once, and UpdateProgressbar writes the percentage straight into
 * the bar.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using evranex.com.magic.config;

namespace evranex.com.magic.view {

	/// <summary>
	/// Interaction logic for AppCloseProgress.xaml
	/// </summary>
	public partial class AppCloseProgress {

		#region Member Variables

		private bool _bAllowClosing;

		#endregion

		#region Constructors

		public AppCloseProgress() {
		    InitializeComponent();
            Title = Config.ApplicationName;
            lblClosing.Content = "Closing " + Config.ApplicationName;
            Closing += AppCloseProgress_Closing;
	    }

        #endregion

        #region Instance Methods

        public void ShowWindow() {

            // Raising Topmost only around Show lifts the window above others once, and clearing it
            // afterwards lets other windows cover it later.
            Topmost = true;
            Show();
            Topmost = false;
        }

	    public void AllowClosing(bool bAllow) {
	        _bAllowClosing = bAllow;
	    }

		public void UpdateProgressbar(int iPercentage) {
			pb.Value = iPercentage;
		}

        #endregion

        #region Event Handlers

        private void AppCloseProgress_Closing(object sender, CancelEventArgs e)
        {
            // _bAllowClosing starts false, so any close, including one from the user, is cancelled
            // until AllowClosing(true) is called.
            if(!_bAllowClosing) {
                e.Cancel = true;
            }
        }

        #endregion
    }
}
