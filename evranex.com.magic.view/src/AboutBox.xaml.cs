using System;
using System.Reflection;
using System.Windows;
using evranex.com.magic.config;

namespace evranex.com.magic.view
{
    /// <summary>
    /// The About window of the account menus: the app's name and version.
    /// </summary>
    public partial class AboutBox : Window
    {
        /// <summary>
        /// Raised when an About window has closed, so the account menus take the focus back and may open it again.
        /// </summary>
        public static event EventHandler AboutBoxClosed;

        public AboutBox()
        {
            InitializeComponent();
            Title = TxtName.Text = Config.ApplicationName;
            TxtVersion.Text = "Version " + Assembly.GetEntryAssembly().GetName().Version;
        }

        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            AboutBoxClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
