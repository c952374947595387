/*
 * Runs a popup where the user enters a provider username and password. On Loaded it subscribes to
 * three events on MainViewModel.Instance.PssVM, and on Unloaded it removes them. The display event
 * fills the controls. The two focus events move the caret to a field. SetValues loads the
 * thumbnail from disk, then copies header, body, bullet texts and stored credentials from
 * PssViewModel.Instance into the controls. Key releases and Save write the typed credentials back
 * to that instance, and Save then calls OnSave.
 */
namespace evranex.com.magic.view
{
    using evranex.com.magic.config;
    using evranex.com.magic.vm;
    using evranex.com.utils;
    using evranex.Properties;
    using System;
    using System.IO;
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Media.Imaging;
    using System.Windows.Navigation;
    using System.Windows.Threading;

    /// <summary>
    /// Interaction logic for PssxPopup.xaml
    /// </summary>
    public partial class PssxPopup : UserControl
    {
        /// <summary>
        /// Assigned in the Loaded handler. Unloaded dereferences it, so it expects Loaded to have
        /// run first.
        /// </summary>
        private PssViewModel _objPssVM;

        public PssxPopup()
        {
            this.InitializeComponent();
            // This handler is attached once in the constructor rather than on Loaded, so it does
            // not depend on the view-model subscriptions.
            this.IsVisibleChanged += UserControl_IsVisibleChanged;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // If anything here throws, the catch below swallows it, and the popup then
                // receives none of the three events.
                _objPssVM = MainViewModel.Instance.PssVM;
                _objPssVM.DisplayPssxPopUpView += DisplayPssxPopup;
                _objPssVM.MoveFocusToPssxPassword += _objPssVM_MoveFocusToPssxPassword;
                _objPssVM.MoveFocusToPssxUserName += _objPssVM_MoveFocusToPssxUserName;
            }
            catch (Exception ex)
            {
            }
        }

        void _objPssVM_MoveFocusToPssxPassword(object sender, EventArgs e)
        {
            TxtPassword.Focus();
        }

        void _objPssVM_MoveFocusToPssxUserName(object sender, EventArgs e)
        {
            TxtUsername.Focus();
        }

        private void DisplayPssxPopup(Object sender, EventArgs e)
        {
            SetValues();
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            _objPssVM.DisplayPssxPopUpView -= DisplayPssxPopup;
            _objPssVM.MoveFocusToPssxPassword -= _objPssVM_MoveFocusToPssxPassword;
            _objPssVM.MoveFocusToPssxUserName -= _objPssVM_MoveFocusToPssxUserName;
        }

        private void SetValues()
        {
            ImgGridThumbNail.Width = 136;
            ImgGridThumbNail.Height = 176;
            // The path is GridThumbnailPath, then the ID, then the extension string, joined with
            // no separator. For this reason GridThumbnailPath must end with one.
            string filePath = Config.GridThumbnailPath + _objPssVM.ID + CommonUtil.ConcatenateString(".", "png");
            var img = new BitmapImage();
            using (var stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                img.BeginInit();
                // OnLoad decodes the whole image during EndInit, so the stream can close at the
                // end of the using block without leaving a broken image or a locked file.
                img.CacheOption = BitmapCacheOption.OnLoad;
                img.StreamSource = stream;
                img.EndInit();
            }
            ImgGridThumbNail.Source = img;
            LblPssHeader.Text = PssViewModel.Instance.HeaderText;
            txtPssBody1.Text = PssViewModel.Instance.BodyText1;
            txtPssBody2.Text = PssViewModel.Instance.BodyText2;
            // Elements 1 and 3 hold the numbering labels, and elements 2 and 4 hold the bullet
            // texts beside them.
            txtPssBodyBulletElement1.Text = Properties.Resources.ONE + ".";
            txtPssBodyBulletElement3.Text = Properties.Resources.TWO + ".";
            txtPssBodyBulletElement2.Text = PssViewModel.Instance.BodyBulletElement1;
            AutomationProperties.SetName(LblPssHeader, PssViewModel.Instance.HeaderText);
            AutomationProperties.SetName(txtPssBody1, PssViewModel.Instance.BodyText1);
            AutomationProperties.SetHelpText(ImgGridThumbNail, BookInfoViewModel.Instance.Title);
            var requiredMsg1Part1 = new Run(PssViewModel.Instance.BodyBulletElement1P1);
            var msg1Link = new Run(PssViewModel.Instance.BodyBulletElement1Link + ".");
            var msg1Part2 = new Run(PssViewModel.Instance.BodyBulletElement1P2 + ".");
            var hyperlink = new Hyperlink(msg1Link) { NavigateUri = new Uri("http://" + PssViewModel.Instance.BodyBulletElement1Link) };
            hyperlink.RequestNavigate += hyperlink_RequestNavigate;
            // Clearing replaces the plain text set above and keeps repeated displays from
            // appending a second copy of the sentence.
            txtPssBodyBulletElement2.Inlines.Clear();
            txtPssBodyBulletElement2.Inlines.Add(requiredMsg1Part1);
            txtPssBodyBulletElement2.Inlines.Add(hyperlink);
            txtPssBodyBulletElement2.Inlines.Add(msg1Part2);
            txtPssBodyBulletElement4.Text = PssViewModel.Instance.BodyBulletElement2;
            TxtUsername.Text = PssViewModel.Instance.ProviderUserName;
            TxtPassword.Password = PssViewModel.Instance.ProviderPassword;
        }

        void hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Hands the address to the operating system, which opens it in the default handler.
            System.Diagnostics.Process.Start(e.Uri.ToString());
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            PssViewModel.Instance.OnClosePopup();
        }

        private void TxtPassword_KeyUp(object sender, KeyEventArgs e)
        {
            // Every key release copies the whole current value, so the view model follows the
            // field as the user types.
            PssViewModel.Instance.UpdatePassword(TxtPassword.Password);
        }

        private void TxtUsername_KeyUp(object sender, KeyEventArgs e)
        {
            PssViewModel.Instance.UpdateUserName(TxtUsername.Text);
        }

        private void Save(object sender, RoutedEventArgs e)
        {
            // Both values are copied again before OnSave, so an edit made without a key release,
            // such as a mouse paste, is included.
            PssViewModel.Instance.UpdateUserName(TxtUsername.Text);
            PssViewModel.Instance.UpdatePassword(TxtPassword.Password);
            PssViewModel.Instance.OnSave();
        }

        void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                // ContextIdle defers the focus call until pending layout and rendering finish, so
                // the newly visible box can take focus.
                Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, (Action)(() =>
                {
                    TxtUsername.Focus();
                }));
            }
        }
    }
}
