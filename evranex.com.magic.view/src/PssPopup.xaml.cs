/*
 * A WPF user control that shows a popup with a thumbnail, header and body text, and provider
 * credentials taken from the shared Pss view model. Loading subscribes to the view model's display
 * and focus events, and unloading removes the same three handlers. When the display event fires,
 * SetValues reads the thumbnail from disk and fills the texts and accessibility names. Password
 * key-ups and Save push the box's password into the view model. Becoming visible queues focus to
 * the user name box.
 */
namespace evranex.com.magic.view
{using evranex.com.magic.vm;
    using System;
    using System.IO;
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media.Imaging;
    using System.Windows.Threading;
    using evranex.com.magic.config;
    using evranex.com.utils;

    public partial class PssPopup : UserControl
    {
        PssViewModel _objPssVM;

        public PssPopup()
        {
            InitializeComponent();

            IsVisibleChanged += UserControl_IsVisibleChanged;
        }
        void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Any exception here is swallowed, which leaves _objPssVM null and no handlers
                // attached.
                _objPssVM = MainViewModel.Instance.PssVM;

                _objPssVM.DisplayPssPopUpView += DisplayPssPopup;
                _objPssVM.MoveFocusToPssPassword += _objPssVM_MoveFocusToPssPassword;
                _objPssVM.MoveFocusToPssUserName += _objPssVM_MoveFocusToPssUserName;
            }
            catch (Exception)
            {
            }
        }

        void _objPssVM_MoveFocusToPssPassword(object sender, System.EventArgs e)
        {
            txtPassword.Focus();
        }

        void _objPssVM_MoveFocusToPssUserName(object sender, System.EventArgs e)
        {
            txtUserName.Focus();
        }

        void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Relies on Loaded having set _objPssVM; detaching stops the singleton view model from
            // keeping this control alive.
            _objPssVM.DisplayPssPopUpView -= DisplayPssPopup;
            _objPssVM.MoveFocusToPssPassword -= _objPssVM_MoveFocusToPssPassword;
            _objPssVM.MoveFocusToPssUserName -= _objPssVM_MoveFocusToPssUserName;
        }

        void DisplayPssPopup(object sender, EventArgs e)
        {
            SetValues();
        }

        void SetValues()
        {
            ImgGridThumbNail.Width = 136;
            ImgGridThumbNail.Height = 176;

            // For an ID of 42 this yields GridThumbnailPath followed by "42.png"; FileMode.Open
            // throws if that file is absent, and nothing here catches it.
            string tempFilePath = Config.GridThumbnailPath + _objPssVM.ID + CommonUtil.ConcatenateString(".", "png");
            BitmapImage bitmap = new BitmapImage();
            using (var stream = new FileStream(tempFilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                bitmap.BeginInit();
                // OnLoad decodes the whole stream during EndInit, so the bitmap stays usable after
                // the using block closes the file.
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                bitmap.StreamSource = stream;
                bitmap.EndInit();
            }

            ImgGridThumbNail.Source = bitmap;
            LblPssHeader.Text = PssViewModel.Instance.HeaderText;
            AutomationProperties.SetName(LblPssHeader, PssViewModel.Instance.HeaderText);
            AutomationProperties.SetName(LblPssBody, PssViewModel.Instance.BodyText1);
            AutomationProperties.SetHelpText(ImgGridThumbNail, BookInfoViewModel.Instance.Title);
            LblPssBody.Text = PssViewModel.Instance.BodyText1;
            txtUserName.Text = PssViewModel.Instance.ProviderUserName;
            txtPassword.Password = PssViewModel.Instance.ProviderPassword;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            PssViewModel.Instance.OnClosePopup();
        }

        private void txtPassword_KeyUp(object sender, KeyEventArgs e)
        {
            // PasswordBox.Password is pushed by hand on each key-up.
            PssViewModel.Instance.UpdatePassword(txtPassword.Password);
        }

        private void Save(object sender, RoutedEventArgs e)
        {
            // Pushes the password again so OnSave sees the box's current content even if no key-up
            // followed the last change.
            PssViewModel.Instance.UpdatePassword(txtPassword.Password);
            PssViewModel.Instance.OnSave();
        }

        /// <summary>
        /// To focus on login control instance
        /// </summary>
        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Runs only when the control becomes visible, not when it hides.
            if ((bool)e.NewValue)
            {
                // wait until the new items are drawn and then set the focus
                Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(delegate
                {
                    txtUserName.Focus();
                }));
            }
        }
    }
}
