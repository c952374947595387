/*
 * Shows a live webcam preview and saves a still of it as the user's profile picture. The
 * constructor binds the webcam control's video and audio devices to the two combo boxes, prepares
 * the Config.UserProfileImage folder, sets frame size and rate, and fills the device lists,
 * selecting the first of each. Capture starts whenever the window is activated. A snapshot copies
 * the preview's screen pixels to UserProfileImage.png, stops capture, closes the window and opens
 * ImageCropper. Unloaded stops capture and disposes the control, and every handler logs its
 * failures to Config.LogFile.
 */
using System;
using WebcamControl;
using System.Windows;
using System.Collections.ObjectModel;
using Microsoft.Expression.Encoder.Devices;
using System.Windows.Data;
using evranex.com.utils;
using System.IO;
using evranex.com.magic.config;
using System.Drawing.Imaging;
using System.Drawing;
using System.Windows.Media;
using evranex.com.magic.vm;
using evranex.Properties;

namespace evranex.com.magic.view
{
    public partial class WebcamWindow
    {
        public WebcamWindow()
        {
            InitializeComponent();

            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            Title = Config.ApplicationName;
            // Binding to SelectedValue means choosing a combo entry switches the device the
            // control uses, with no code in a change handler.
            Binding videoBinding = new Binding("SelectedValue");
            videoBinding.Source = VideoDevicesComboBox;
            WebcamCtrl.SetBinding(Webcam.VideoDeviceProperty, videoBinding);
            Binding audioBinding = new Binding("SelectedValue");
            audioBinding.Source = AudioDevicesComboBox;
            WebcamCtrl.SetBinding(Webcam.AudioDeviceProperty, audioBinding);
            string profileImagePath = Config.UserProfileImage;
            if (!Directory.Exists(profileImagePath))
            {
                Directory.CreateDirectory(profileImagePath);
            }

            var path = Config.UserProfileImage;
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            else
            {
                // An existing folder is passed through WebCamManager.RemoveProfileImages before
                // capture begins; a folder just created here skips that step.
                WebCamManager.Instance.RemoveProfileImages();
            }

            // Videos and still images both go to the same profile folder.
            WebcamCtrl.VideoDirectory = profileImagePath;
            WebcamCtrl.ImageDirectory = path;
            WebcamCtrl.FrameRate = 30;
            // Capture is requested at 640 by 480 pixels and 30 frames per second.
            WebcamCtrl.FrameSize = new System.Drawing.Size(640, 480);

            Collection<EncoderDevice> videoDevices = EncoderDevices.FindDevices(EncoderDeviceType.Video);
            Collection<EncoderDevice> audioDevices = EncoderDevices.FindDevices(EncoderDeviceType.Audio);

            VideoDevicesComboBox.ItemsSource = videoDevices;
            AudioDevicesComboBox.ItemsSource = audioDevices;

            // Index 0 picks the first device found, and through the bindings above this also sets
            // the control's devices. UserProfileImage reads VideoDevicesComboBox.Items.Count after
            // construction to decide whether to show this window.
            VideoDevicesComboBox.SelectedIndex = 0;
            AudioDevicesComboBox.SelectedIndex = 0;
        }

        private void StartCaptureButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                WebcamCtrl.StartCapture();
            }
            catch (Microsoft.Expression.Encoder.SystemErrorException ex)
            {
                HandleException.ExceptionLogging(Config.LogFile, "StartCaptureButton_Click:" + Environment.NewLine + ":\t" + ex.Message, "", Config.WriteLog);
                CommonUtil.ShowMessage(Properties.Resources.WEB_CAM_IN_USE);
            }
        }

        private void StopCaptureButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                WebcamCtrl.StopCapture();
            }
            catch (Exception ex)
            {
                // Stop and recording failures are only logged, with no message shown.
                HandleException.ExceptionLogging(Config.LogFile, "StopCaptureButton_Click:" + Environment.NewLine + ":\t" + ex.Message, "", Config.WriteLog);
            }
        }

        private void StartRecordingButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                WebcamCtrl.StartRecording();
            }
            catch (Exception ex)
            {
                HandleException.ExceptionLogging(Config.LogFile, "StartRecordingButton_Click:" + Environment.NewLine + ":\t" + ex.Message, "", Config.WriteLog);
            }
        }

        private void StopRecordingButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                WebcamCtrl.StopRecording();
            }
            catch (Exception ex)
            {
                HandleException.ExceptionLogging(Config.LogFile, "StopRecordingButton_Click:" + Environment.NewLine + ":\t" + ex.Message, "", Config.WriteLog);
            }
        }

        private void TakeSnapshotButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The snapshot is taken before StopCapture because it copies what the preview
                // shows on screen. If TakeSnapshot throws, the catch below logs it and the window
                // stays open without the cropper.
                TakeSnapshot();
                WebcamCtrl.StopCapture();
                
                // Closing first removes the webcam window before the modal cropper opens; its
                // Unloaded handler stops capture and disposes the control.
                this.Close();
                var cropper = new ImageCropper {Owner = Application.Current.MainWindow};
                cropper.ShowDialog();
            }
            catch (Exception ex)
            {
                HandleException.ExceptionLogging(Config.LogFile, "TakeSnapshotButton_Click:" + Environment.NewLine + ":\t" + ex.Message, "", Config.WriteLog);
            }
        }

        private void Window_Activated(object sender, EventArgs e)
        {
            try
            {
                TakeSnapshotButton.Visibility = Visibility;
                // Capture starts on each activation, so returning to the window restarts the
                // preview; failures are only logged.
                WebcamCtrl.StartCapture();
            }
            catch (Exception ex)
            {
                HandleException.ExceptionLogging(Config.LogFile, "Window_Activated:" + Environment.NewLine + ":\t" + ex.Message, "", Config.WriteLog);
            }
        }

        /// <summary>
        /// This handler is wired to Unloaded. It stops capture and releases the
        /// webcam control.
        /// </summary>
        private void Window_Unloaded(object sender, EventArgs e)
        {
            try
            {
                WebcamCtrl.StopCapture();
                WebcamCtrl.Dispose();
            }
            catch (Exception ex)
            {
                HandleException.ExceptionLogging(Config.LogFile, "Window_Unloaded:" + Environment.NewLine + ":\t" + ex.Message, "", Config.WriteLog);
            }
        }

        /// <summary>
        /// Copies the on-screen preview instead of reading a frame from the device. Failures are
        /// logged and rethrown, so the click handler does not go on to the cropper.
        /// </summary>
        private void TakeSnapshot()
        {
            try
            {
                var path = Config.UserProfileImage;
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                // The capture area starts 5 units right of the control's left edge and is 5
                // narrower, so its right edge still lines up with the control's: a 320-wide
                // control yields a 315-wide bitmap.
                var width = (int)WebcamCtrl.Width - 5;
                var height = (int)WebcamCtrl.Height;

                ImageFormat format = ImageFormat.Jpeg; // or Png or Bmp;

                // Uses the same UserProfileImage.png name that CaptureBrowsedProfilePhoto writes,
                // so a webcam still and a browsed file replace each other.
                var strWebCamImageName = Config.UserProfileImage+ "\\UserProfileImage" + CommonUtil.ConcatenateString(".", "png");

                var parent = System.Windows.Media.VisualTreeHelper.GetParent(WebcamCtrl) as UIElement;
                System.Windows.Point rel = WebcamCtrl.TranslatePoint(new System.Windows.Point(0, 0), parent);
                // The control's origin is found relative to its parent, shifted 5 units right and
                // converted to screen coordinates, which CopyFromScreen needs.
                System.Windows.Point pointScreen = WebcamCtrl.PointToScreen(new System.Windows.Point(rel.X + 5, rel.Y));
                // Convert.ToInt32 rounds the screen coordinates to the nearest whole pixel.
                var pnt = new System.Drawing.Point(Convert.ToInt32(pointScreen.X), Convert.ToInt32(pointScreen.Y));
                
                using (var bitmap = new Bitmap(width, height))
                {
                    using (var graphics = Graphics.FromImage(bitmap))
                    {
                        // Copies the screen rectangle at pnt into the bitmap's top-left corner, so
                        // whatever is drawn over the preview at that moment is captured too.
                        graphics.CopyFromScreen(pnt, System.Drawing.Point.Empty, new System.Drawing.Size(width, height));
                    }

                    // Encoded with the format chosen above; the extension in the file name does
                    // not affect the encoding.
                    bitmap.Save(strWebCamImageName, format); // or png or bmp

                    bitmap.Dispose();
                }
            }
            catch (Exception ex)
            {
                HandleException.ExceptionLogging(Config.LogFile, "TakeSnapshot:" + Environment.NewLine + ":\t" + ex.Message, "", Config.WriteLog);
                throw;
            }
        }
    }
}
