/*
 * Collects a LAN address, user name and password in a popup, writes them into the shared
 * LanConfigurationInfoViewModel and asks it to write an updated configuration file, then hides the
 * popup. Each field's focus handlers switch its icon and border brush between a selected and a
 * normal look. OK, Cancel and Escape all close through HideLanConfigurationPopUp, which sets the
 * view model's Visibility to false and raises the static HidePrivacyPolicy event. When the control
 * becomes visible, the stored password is copied back into the password box and focus is sent to
 * the address field once pending layout work has run.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using evranex.com.utils;
using evranex.com.magic.vm;

namespace evranex.com.magic.view
{
    public partial class LanConfigurationInfo : UserControl
    {
        /// <summary>
        /// Static, so every handler added stays referenced by the class until removed; it is raised
        /// with a null sender and null arguments, so subscribers must not read either.
        /// </summary>
        public static event EventHandler HidePrivacyPolicy;

        public LanConfigurationInfo()
        {
            InitializeComponent();

            IsVisibleChanged += UserControl_IsVisibleChanged;

            // PreviewKeyDown tunnels from the root down, so Escape reaches HandleEsc before the
            // focused text box or button sees it.
            this.PreviewKeyDown += HandleEsc;
            
        }
        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            //Process OK Button Click
            ProcessOkClick();
        }

        private void BtnOk_StylusUp(object sender, StylusEventArgs e)
        {
            //Process OK Button Click
            ProcessOkClick();
        }

        /// <summary>
        /// Shared by the click and stylus handlers of the OK button, so mouse and pen save the same
        /// way.
        /// </summary>
        private void ProcessOkClick()
        {
            string IPAddress = txtIP.Text.Trim();
            string UserName = txtUserName.Text.Trim();
            // The address and user name are trimmed but the password is kept exactly as typed, so
            // leading or trailing spaces in it are saved.
            string Password = txtPwd.Password;

            LanConfigurationInfoViewModel.Instance.LocalContentPath = IPAddress.Trim();
            LanConfigurationInfoViewModel.Instance.UserName = UserName;
            LanConfigurationInfoViewModel.Instance.Password = Password;

            // The properties must be set before this call, because the view model receives the
            // instance just updated; if the call throws, the hide below is not reached and the
            // popup stays open.
            LanConfigurationInfoViewModel.Instance.CreateUpdatedUserLanConfigurationFile(LanConfigurationInfoViewModel.Instance);
            HideLanConfigurationPopUp();
        }

        private void txtIP_GotFocus(object sender, RoutedEventArgs e)
        {
            //When IP text box gets focus
            ImgIp.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("/GarlaVik;component/resources/images/url_selected.png", UriKind.Relative));
            System.Windows.Media.BrushConverter bc = new System.Windows.Media.BrushConverter();
            // FindResource throws if the key is missing; Convert.ToString turns the resource into
            // text, for a solid colour brush a form such as "#FF336699", which BrushConverter
            // parses back into a brush.
            BrdrIp.BorderBrush = (System.Windows.Media.Brush)bc.ConvertFromString(Convert.ToString(Application.Current.FindResource("LANInputFieldBorderSelected")));

        }

        private void txtIP_LostFocus(object sender, RoutedEventArgs e)
        {
            //When IP text box loses focus
            ImgIp.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("/GarlaVik;component/resources/images/url_normal.png", UriKind.Relative));
            System.Windows.Media.BrushConverter bc = new System.Windows.Media.BrushConverter();
            // Same conversion as on focus, with the normal-state resource, so the field looks as
            // it did before it was focused.
            BrdrIp.BorderBrush = (System.Windows.Media.Brush)bc.ConvertFromString(Convert.ToString(Application.Current.FindResource("LANInputFieldBorderNormal")));
        }

        private void txtUserName_GotFocus(object sender, RoutedEventArgs e)
        {
            //When User Name text box gets focus
            ImgUserName.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("/GarlaVik;component/resources/images/username_selected.png", UriKind.Relative));
            System.Windows.Media.BrushConverter bc = new System.Windows.Media.BrushConverter();
            BrdrUserName.BorderBrush = (System.Windows.Media.Brush)bc.ConvertFromString(Convert.ToString(Application.Current.FindResource("LANInputFieldBorderSelected")));
        }

        private void txtUserName_LostFocus(object sender, RoutedEventArgs e)
        {
            //When User Name text box loses focus
            ImgUserName.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("/GarlaVik;component/resources/images/username_normal.png", UriKind.Relative));
            System.Windows.Media.BrushConverter bc = new System.Windows.Media.BrushConverter();
            BrdrUserName.BorderBrush = (System.Windows.Media.Brush)bc.ConvertFromString(Convert.ToString(Application.Current.FindResource("LANInputFieldBorderNormal")));
        }

        private void txtPwd_GotFocus(object sender, RoutedEventArgs e)
        {
            //When Password text box gets focus
            ImgPassword.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("/GarlaVik;component/resources/images/pasword_selected.png", UriKind.Relative));
            System.Windows.Media.BrushConverter bc = new System.Windows.Media.BrushConverter();
            // Each of the three fields has the same pair of handlers, differing only in the image
            // and border they change.
            BrdrPassword.BorderBrush = (System.Windows.Media.Brush)bc.ConvertFromString(Convert.ToString(Application.Current.FindResource("LANInputFieldBorderSelected")));
        }


        private void txtPwd_LostFocus(object sender, RoutedEventArgs e)
        {
            //When Password text box loses focus
            ImgPassword.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("/GarlaVik;component/resources/images/pasword_normal.png", UriKind.Relative));
            System.Windows.Media.BrushConverter bc = new System.Windows.Media.BrushConverter();
            BrdrPassword.BorderBrush = (System.Windows.Media.Brush)bc.ConvertFromString(Convert.ToString(Application.Current.FindResource("LANInputFieldBorderNormal")));
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            //Cancel Button clicked
            HideLanConfigurationPopUp();
        }

        private void BtnCancel_StylusUp(object sender, StylusEventArgs e)
        {
            //Cancel Button clicked
            HideLanConfigurationPopUp();
        }

        /// <summary>
        /// Single exit path for OK, Cancel and Escape, so every way of closing also hides the
        /// privacy policy.
        /// </summary>
        private void HideLanConfigurationPopUp()
        {
            //Hide This popup
            LanConfigurationInfoViewModel.Instance.Visibility = false;

            //Raise event to hide Privacy Policy as well
            var handler = HidePrivacyPolicy;
            // The delegate is copied to a local first so a handler removed between the null check
            // and the call cannot cause a NullReferenceException.
            if (handler != null)
            {
                handler(null, null);
            }
        }


        private void txtIP_TouchUp(object sender, TouchEventArgs e)
        {
            CommonUtil.DisplayKeyBoard();//show touchscreen keyboard
            // Only a touch on the address field shows the on-screen keyboard and moves the grid to
            // the top; Border_TouchUp puts it back in the centre.
            GrdLAN.VerticalAlignment = VerticalAlignment.Top;
        }

        private void Border_TouchUp(object sender, TouchEventArgs e)
        {
            GrdLAN.VerticalAlignment = VerticalAlignment.Center;

        }


        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e) 
        {
            // Only the change to visible is handled; hiding leaves the fields as they are.
            if ((bool)e.NewValue == true)
            {
                // A PasswordBox cannot be bound, so the saved password is filled in here.
                txtPwd.Password = LanConfigurationInfoViewModel.Instance.Password;
                // ContextIdle runs after the higher-priority layout and render work queued while
                // the control is being shown, so the text box can take focus by then.
                this.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, (Action)(() =>
                {
                    //IP field to get focus
                    txtIP.Focus();
                }));
            }
            
        }

        private void HandleEsc(object sender, KeyEventArgs e)
        {
            // Keys other than Escape are left unhandled and keep routing as usual.
            if (e.Key == Key.Escape)
            {
                HideLanConfigurationPopUp();

                // Marking it handled stops the tunnelling key event from reaching the focused
                // child element.
                e.Handled = true;
            }
        }

    }
}
