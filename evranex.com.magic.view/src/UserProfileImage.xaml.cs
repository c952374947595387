/*
 * Lets the signed-in user set a profile picture and keeps the displayed picture in step with the
 * stored file. A click, or Space or Return, first checks the network. It then asks whether to use
 * the webcam or browse, or offers only browse when the webcam option is hidden. A browsed file is
 * copied to Config.UserProfileImage, size-checked and handed to ImageCropper, while the webcam
 * choice opens WebcamWindow. LoadProfileImage reads the picture from Config.ProfileImagePath on
 * Loaded, on WebCamManager's LoadProfileImage event and when its ProfileImageFlag property
 * changes; Loaded and Unloaded attach and detach those handlers.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using evranex.com.magic.config;
using evranex.com.utils;
using System.IO;
using evranex.com.magic.vm;
using Microsoft.Win32;
using evranex.Properties;
using MessageBox = System.Windows.MessageBox;

namespace evranex.com.magic.view
{
    public partial class UserProfileImage : UserControl
    {

        /// <summary>
        /// Set once an image file has been decoded and shown; when the file is later missing, a
        /// true value keeps the current picture instead of falling back to the default avatar.
        /// Cleared on Unloaded.
        /// </summary>
        private bool _bProfileImageLoaded = false;

        /// <summary>
        /// Unloaded removes this subscription and Loaded makes it again.
        /// </summary>
        public UserProfileImage()
        {
            InitializeComponent();
            WebCamManager.Instance.LoadProfileImage += Instance_LoadProfileImage;
            // The tooltip text is the resource string followed directly by the user's first name,
            // built once when the control is created.
            GrdUserProfile.ToolTip = Properties.Resources.USER_PROFILE_TOOLTIP + LoginVM.Instance.UserInfo.FirstName;
        }

        private void OnItemClick(object sender, MouseButtonEventArgs e)
        {
            // While offline the flow stops here, so neither the prompt nor any dialog opens.
            if (!Network.IsAvailable)
            {
                CommonUtil.ShowMessage(Properties.Resources.INTERNET_UNAVAILABLE);
                return;
            }

            var bShowFileDialog = false;
            var dlg = new OpenFileDialog();
            // The helper returns true only when the user chose to browse, and it also sets the
            // dialog's filter, so the same dlg instance must be passed on to
            // CaptureBrowsedProfilePhoto.
            bShowFileDialog = WebCamBrowseProfilePhoto(bShowFileDialog, dlg);

            if (bShowFileDialog)
            {
                CaptureBrowsedProfilePhoto(dlg);
            }
        }

        /// <summary>
        /// Shows the open dialog, copies the chosen file over UserProfileImage.png in
        /// Config.UserProfileImage, then opens the cropper unless the copy is larger than 8 MB. Any
        /// exception is logged and reported with a message carrying the support address.
        /// </summary>
        private static void CaptureBrowsedProfilePhoto(OpenFileDialog dlg)
        {
            try
            {
                var result = dlg.ShowDialog();
                if (result == true)
                {
                    string path = Config.UserProfileImage;
                    var strWebCamImageName = "UserProfileImage" + CommonUtil.ConcatenateString(".", "png");
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }
                    // The copy always gets the .png name whatever the chosen file's type, and
                    // overwrite is allowed, so it replaces any earlier copy.
                    File.Copy(dlg.FileName, path + "\\" + strWebCamImageName, true);

                    //Check size of the file and block uploading if more than 8mb.
                    string filepath = path + "\\" + strWebCamImageName;
                    FileInfo fi = new FileInfo(filepath);
                    // Length is in bytes, so size is whole kilobytes: a 9,000,000-byte file gives
                    // 8789, above 8192, and is rejected; 8,388,608 bytes gives exactly 8192 and
                    // passes.
                    long size = fi.Length / 1024;
                    if (size > 8192) // 8192 = 8Mb
                    {
                        // The copied file stays in the folder; only the cropper step is skipped.
                        CommonUtil.ShowMessage("Image size exceeds 8MB limit. Please try again.");
                        return;
                    }

                    // Owned by the main window so the modal cropper stays above it.
                    var cropper = new ImageCropper {Owner = Application.Current.MainWindow};
                    cropper.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                HandleException.ExceptionLogging(Config.LogFile, "OnItemClick() " + ex.Message, ex.StackTrace, Config.WriteLog);
                CommonUtil.ShowMessage(Properties.Resources.UNEXPECTED_ERROR_OTHERS.Replace("{{supportmail}}", Config.SupportEmail));
            }
        }

        /// <summary>
        /// Picks the two-way webcam or browse prompt, or the browse-only prompt, by
        /// ComponentVisibilityManager's webcam flag; the incoming bShowFileDialog is only a
        /// starting value that the chosen prompt may overwrite.
        /// </summary>
        private static bool WebCamBrowseProfilePhoto(bool bShowFileDialog, OpenFileDialog dlg)
        {
            if (ComponentVisibilityManager.Instance.WebCamForUserProfileVisibility)
            {
                bShowFileDialog = WebCamProfilePhoto(bShowFileDialog, dlg);
            }
            else
            {
                bShowFileDialog = BrowseProfilePhoto(bShowFileDialog, dlg);
            }
            return bShowFileDialog;
        }

        private static bool BrowseProfilePhoto(bool bShowFileDialog, OpenFileDialog dlg)
        {
            System.Windows.Forms.MessageBoxManager.OK = Properties.Resources.BROWSE_BUTTON_TEXT;
            System.Windows.Forms.MessageBoxManager.Cancel = Properties.Resources.CANCEL_BUTTON_TEXT;
            // The captions are set before Register and Unregister runs right after the prompt, so
            // the relabelled OK and Cancel buttons apply only to this message.
            System.Windows.Forms.MessageBoxManager.Register();
            // The lambdas capture bShowFileDialog, so the value set by whichever action runs is
            // what gets returned; choosing OK also sets dlg up for JPG, JPEG, PNG and BMP files.
            Action yesAction = () =>
            {
                dlg.DefaultExt = CommonUtil.ConcatenateString(".", "jpg");
                dlg.Filter = "JPG Files (*.jpg)|*.jpg|JPEG Files (*.jpeg)|*.jpeg|PNG Files (*.png)|*.png|Bitmap Files (*.bmp)|*.bmp";
                bShowFileDialog = true;
            };

            Action noAction = () =>
            {
                bShowFileDialog = false;
            };

            CommonUtil.ShowMessage(Properties.Resources.BROWSE_PHOTO, MessageBoxButton.OKCancel, yesAction, noAction);
            System.Windows.Forms.MessageBoxManager.Unregister();
            return bShowFileDialog;
        }

        private static bool WebCamProfilePhoto(bool bShowFileDialog, OpenFileDialog dlg)
        {
            // Yes is relabelled as webcam and No as browse, so yesAction opens the camera and
            // noAction prepares the file dialog.
            System.Windows.Forms.MessageBoxManager.Yes = Properties.Resources.WEB_CAM_BUTTON_TEXT;
            System.Windows.Forms.MessageBoxManager.No = Properties.Resources.BROWSE_BUTTON_TEXT;
            System.Windows.Forms.MessageBoxManager.Cancel = Properties.Resources.CANCEL_BUTTON_TEXT;
            System.Windows.Forms.MessageBoxManager.Register();
            Action yesAction = () =>
            {
                var webCamWindow = new WebcamWindow();
                // The device list is filled in WebcamWindow's constructor, so an empty combo box
                // here means no video device was found and the window is never shown.
                if (webCamWindow.VideoDevicesComboBox.Items.Count > 0)
                {
                    webCamWindow.Owner = Application.Current.MainWindow;
                    webCamWindow.ShowDialog();
                }
                else
                {
                    CommonUtil.ShowMessage(Properties.Resources.WEB_CAM_NOT_DETECTED);
                }
            };

            Action noAction = () =>
            {
                dlg.DefaultExt = CommonUtil.ConcatenateString(".", "jpg");
                dlg.Filter = "JPG Files (*.jpg)|*.jpg|JPEG Files (*.jpeg)|*.jpeg|PNG Files (*.png)|*.png|Bitmap Files (*.bmp)|*.bmp";
                // Only the browse choice returns true; after the webcam window or Cancel the
                // caller skips the file dialog.
                bShowFileDialog = true;
            };

            CommonUtil.ShowMessage(Properties.Resources.WEB_CAM_OR_BROWSE, MessageBoxButton.YesNoCancel, yesAction, noAction);
            System.Windows.Forms.MessageBoxManager.Unregister();
            return bShowFileDialog;
        }

        /// <summary>
        /// Attached here and removed in Unloaded, so the handlers follow the control's presence in
        /// the tree.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Each handler is removed before being added, so repeated Loaded events or the
            // subscription already made in the constructor never leave a handler attached twice.
            WebCamManager.Instance.PropertyChanged -= Instance_PropertyChanged;
            WebCamManager.Instance.PropertyChanged += Instance_PropertyChanged;
            WebCamManager.Instance.LoadProfileImage -= Instance_LoadProfileImage;
            WebCamManager.Instance.LoadProfileImage += Instance_LoadProfileImage;
            ProfileClickable.MouseUp -= OnItemClick;
            ProfileClickable.MouseUp += OnItemClick;
            // Loading here refreshes the picture each time the control re-enters the tree.
            LoadProfileImage();
        }

        private void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the ProfileImageFlag change triggers a reload; other WebCamManager property
            // changes are ignored.
            if (e.PropertyName == "ProfileImageFlag")
            {
                LoadProfileImage();
            }
        }


        private void Instance_LoadProfileImage(object sender, EventArgs e)
        {
            LoadProfileImage();
        }

        /// <summary>
        /// Loaded attaches these again when the control is loaded again.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Clearing the flag makes the next LoadProfileImage show the default avatar when no
            // file exists.
            _bProfileImageLoaded = false;
            ProfileClickable.MouseUp -= OnItemClick;
            WebCamManager.Instance.PropertyChanged -= Instance_PropertyChanged;
            WebCamManager.Instance.LoadProfileImage -= Instance_LoadProfileImage;
        }

        private void LoadProfileImage()
        {
            // A file at the profile path without the user-name folder segment is moved into the
            // per-user location, creating Config.UserResourcePath first. In that segment dots in
            // the user name become underscores, so first.last becomes first_last\.
            if (File.Exists(Config.ProfileImagePath.Replace(Environment.UserName.Replace(".", "_") + "\\", "")))
            {
                if (!Directory.Exists(Config.UserResourcePath))
                {
                    Directory.CreateDirectory(Config.UserResourcePath);
                }
                File.Move(Config.ProfileImagePath.Replace(Environment.UserName.Replace(".", "_") + "\\", ""), Config.ProfileImagePath);
            }
            if (File.Exists(Config.ProfileImagePath))
            {
                try
                {
                    // Reading all bytes into a MemoryStream closes the file before decoding, so
                    // the file can be replaced or moved while the image is shown.
                    var memStream = new MemoryStream(File.ReadAllBytes(Config.ProfileImagePath));
                    var bi = new BitmapImage();
                    bi.BeginInit();
                    bi.StreamSource = memStream;
                    bi.EndInit();
                    ProfileImage.Source = bi;
                    // Resets WebCamManager's download flag once the image is on screen.
                    WebCamManager.Instance.ProfileImageDownloadComplete = false;
                    _bProfileImageLoaded = true;
                }
                catch
                {
                    // A file that fails to decode shows the built-in default avatar, and
                    // _bProfileImageLoaded keeps its earlier value.
                    ProfileImage.Source = CommonUtil.GetImage("/GarlaVik;component/resources/images/defaultavatar.png");
                }
            }
            else if (!_bProfileImageLoaded)
            {
                // With no file and nothing loaded yet the default avatar is shown; a picture
                // already shown is kept.
                ProfileImage.Source = CommonUtil.GetImage("/GarlaVik;component/resources/images/defaultavatar.png");
            }
        }

        private void ProfileClickable_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Space or Return runs the same flow as a mouse click, giving keyboard access.
            if (e.Key == Key.Space || e.Key == Key.Return)
            {
                if (!Network.IsAvailable)
                {
                    CommonUtil.ShowMessage(Properties.Resources.INTERNET_UNAVAILABLE);
                    return;
                }

                var bShowFileDialog = false;
                var dlg = new OpenFileDialog();
                bShowFileDialog = WebCamBrowseProfilePhoto(bShowFileDialog, dlg);

                if (bShowFileDialog)
                {
                    CaptureBrowsedProfilePhoto(dlg);
                }
            }
        }
    }
}
