using evranex.com.magic.config;
using evranex.Properties;
using MvvmFoundation.Wpf;
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using evranex.com.magic.view;
using evranex.com.utils;
using evranex.com.magic.vm;
using evranex.com.magic.enums;
using MessageBox = System.Windows.MessageBox;
using Application = System.Windows.Application;
using UserControl = System.Windows.Controls.UserControl;

namespace evranex.com.magic.view
{
    /// <summary>
    /// Interaction logic for UserProfile.xaml
    /// </summary>
    public partial class UserProfile : UserControl
    {
        /// <summary>
        /// Set true only after a stored image has been decoded and shown, and reset on unload.
        /// While it is true, a missing file keeps the current picture instead of switching to the
        /// default avatar.
        /// </summary>
        private bool _bProfileImageLoaded;

        #region Constructor

        /// <summary>
        /// MVP 3.5 - STUDENTVIEW -USERPROFILE- Constructor
        /// </summary>
        public UserProfile()
        {

            InitializeComponent();
            // Loaded subscribes this again after each Unloaded, as it does PropertyChanged.
            WebCamManager.Instance.LoadProfileImage += Instance_LoadProfileImage;
            // The first name is read once at construction, so the tooltip and automation name show
            // the user who was signed in when this instance was created.
            ImgUserProfile.ToolTip = evranex.Properties.Resources.USER_PROFILE_TOOLTIP + LoginVM.Instance.UserInfo.FirstName;
            AutomationProperties.SetName(ImgUserProfile, evranex.Properties.Resources.USER_PROFILE_TOOLTIP + LoginVM.Instance.UserInfo.FirstName);
        }

        #endregion Constructor

        #region Event Handler

        private void OnItemClick(object sender, MouseButtonEventArgs e)
        {
            // The check runs before any dialog opens, so nothing is copied or changed while
            // offline.
            if (!Network.IsAvailable)
            {
                CommonUtil.ShowMessage(Properties.Resources.INTERNET_UNAVAILABLE);
                return;
            }
            // This stays false unless the user chooses browse. The webcam path handles its own
            // window and never opens the file dialog.
            bool bShowFileDialog = false;
            // The dialog is created here so the browse action can set its filter and default
            // extension before it is shown.
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();

            // MVP 3.5 - STUDENTVIEW -USERPROFILE- Method 

            bShowFileDialog = WebCamBrowseProfilePhoto(bShowFileDialog, dlg);
            if (bShowFileDialog)
            {
                CaptureBrowsedProfilePhoto(dlg);
            }
        }


        /// <summary>
        /// MVP 3.5 - STUDENTVIEW -USERPROFILE- Method
        /// </summary>
        /// <param name="dlg"></param>
        private static void CaptureBrowsedProfilePhoto(Microsoft.Win32.OpenFileDialog dlg)
        {
            try
            {
                // ShowDialog returns a nullable bool, and only an explicit true continues. Null or
                // false means the user cancelled.
                var dlgResult = dlg.ShowDialog();
                if (dlgResult == true)
                {
                    string source = dlg.FileName;
                    // Copy the selected image to the user profile image folder.
                    String destinationPath = Config.UserProfileImage;
                    // The stored name always ends in .png whatever the source format, and each new
                    // pick overwrites the previous copy.
                    String destinationFileName = "UserProfileImage" + CommonUtil.ConcatenateString(".", "png");
                    // File.Copy does not create missing folders, so the folder must exist first.
                    if (!Directory.Exists(destinationPath))
                    {
                        Directory.CreateDirectory(destinationPath);
                    }
                    File.Copy(source, destinationPath + @"\" + destinationFileName, true);
                    string destinationFileNameWithPath = destinationPath + @"\" + destinationFileName;
                    // File size in KB. 
                    long fileSizeInKB = new FileInfo(destinationFileNameWithPath).Length / 1024;
                    // If file size exceeds 8MB  show user a message and dont display image cropper window.
                    if (fileSizeInKB > 8192)
                    {
                        CommonUtil.ShowMessage("Image size exceeds 8MB limit.");
                    }
                    else
                    {
                        // MVP 3.5 - STUDENTVIEW -USERPROFILE- Method: Show users full profileimage and option to crop image.
                        new ImageCropper() { Owner = Application.Current.MainWindow }.ShowDialog();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any file error, such as a locked or unreadable source, is logged, and the
                // generic message is shown with the support address filled in.
                utils.HandleException.ExceptionLogging(Config.LogFile, "OnItemClick() " + ex.Message, ex.StackTrace, Config.WriteLog);
                CommonUtil.ShowMessage(evranex.Properties.Resources.UNEXPECTED_ERROR_OTHERS.Replace("{{supportmail}}", Config.SupportEmail));
            }
        }


        /// <summary>
        /// MVP 3.5 - STUDENTVIEW -USERPROFILE- Method
        /// </summary>
        /// <param name="bShowFileDialog"></param>
        /// <param name="dlg"></param>
        /// <returns></returns>
        private static bool WebCamBrowseProfilePhoto(bool bShowFileDialog, Microsoft.Win32.OpenFileDialog dlg)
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

        /// <summary>
        /// MVP 3.5 - STUDENTVIEW -USERPROFILE- Method
        /// </summary>
        /// <param name="bShowFileDialog"></param>
        /// <param name="dlg"></param>
        /// <returns></returns>
        private static bool BrowseProfilePhoto(bool bShowFileDialog, Microsoft.Win32.OpenFileDialog dlg)
        {
            // Labels are assigned before Register, and Unregister runs after the box closes, so
            // later message boxes get their default button texts back.
            MessageBoxManager.OK = Properties.Resources.BROWSE_BUTTON_TEXT;
            MessageBoxManager.Cancel = Properties.Resources.CANCEL_BUTTON_TEXT;
            MessageBoxManager.Register();
            // The lambdas capture the parameter and change that captured copy. The caller only
            // sees the result through the return value.
            Action btnBrowseAction = () =>
            {
                dlg.DefaultExt = evranex.com.utils.CommonUtil.ConcatenateString(".", "jpg");
                dlg.Filter = "JPG Files (*.jpg)|*.jpg|JPEG Files (*.jpeg)|*.jpeg|PNG Files (*.png)|*.png|Bitmap Files (*.bmp)|*.bmp";
                bShowFileDialog = true;
            };

            Action btnCancel = () =>
            {
                bShowFileDialog = false;
            };

            // MVP 3.5 - STUDENTVIEW -USERPROFILE- Method : Show messageBox to user that allow them to choose image from system.
            CommonUtil.ShowMessage(Properties.Resources.BROWSE_PHOTO, MessageBoxButton.OKCancel, btnBrowseAction, btnCancel);
            MessageBoxManager.Unregister();

            return bShowFileDialog;
        }

        /// <summary>
        /// MVP 3.5 - STUDENTVIEW -USERPROFILE- Method
        /// </summary>
        /// <param name="bShowFileDialog"></param>
        /// <param name="dlg"></param>
        /// <returns></returns>
        private static bool WebCamProfilePhoto(bool bShowFileDialog, Microsoft.Win32.OpenFileDialog dlg)
        {
            // Yes opens the webcam and No means browse.
            MessageBoxManager.Yes = Properties.Resources.WEB_CAM_BUTTON_TEXT;
            MessageBoxManager.No = Properties.Resources.BROWSE_BUTTON_TEXT;
            MessageBoxManager.Cancel = Properties.Resources.CANCEL_BUTTON_TEXT;
            MessageBoxManager.Register();
            Action btnYesWebCamAction = () =>
            {
                WebcamWindow webcamWindow = new WebcamWindow();
                // The webcam window opens only when at least one video device is listed. Otherwise
                // the user is told none was detected.
                if (webcamWindow.VideoDevicesComboBox.Items.Count > 0)
                {
                    webcamWindow.Owner = Application.Current.MainWindow;
                    webcamWindow.ShowDialog();
                }
                else
                {
                    CommonUtil.ShowMessage(Properties.Resources.WEB_CAM_NOT_DETECTED);
                }
            };

            Action btnBrowseAction = () =>
            {
                dlg.DefaultExt = evranex.com.utils.CommonUtil.ConcatenateString(".", "jpg");
                dlg.Filter = "JPG Files (*.jpg)|*.jpg|JPEG Files (*.jpeg)|*.jpeg|PNG Files (*.png)|*.png|Bitmap Files (*.bmp)|*.bmp";
                bShowFileDialog = true;
            };

            // MVP 3.5 - STUDENTVIEW -USERPROFILE- Method: Show messageBox to user that allow them to choose correct option
            //                                             to fetch profile image.
            CommonUtil.ShowMessage(Properties.Resources.WEB_CAM_OR_BROWSE, MessageBoxButton.YesNo, btnYesWebCamAction, btnBrowseAction);
            MessageBoxManager.Unregister();

            return bShowFileDialog;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // These are paired with the removals in Unloaded, so the singleton holds no reference to
            // a control that has gone, and a control loaded again is wired again.
            WebCamManager.Instance.PropertyChanged -= Instance_PropertyChanged;
            WebCamManager.Instance.PropertyChanged += Instance_PropertyChanged;
            WebCamManager.Instance.LoadProfileImage -= Instance_LoadProfileImage;
            WebCamManager.Instance.LoadProfileImage += Instance_LoadProfileImage;
            ProfileClickable.MouseUp -= OnItemClick;
            ProfileClickable.MouseUp += OnItemClick;
            // The signed-in user's first name under the picture; Unloaded clears this binding.
            UserName.SetBinding(TextBlock.TextProperty, CommonUtil.GetBinding("UserInfo.FirstName", LoginVM.Instance, PropertyType.OneWay));
            // MVP 3.5 - STUDENTVIEW -USERPROFILE- Method: Load profile image from local machine or the default image.
            LoadProfileImage();
            LoadProfileImage();
        }

        /// <summary>
        ///  MVP 3.5 - STUDENTVIEW -USERPROFILE- Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a ProfileImageFlag change reloads the picture. Other property changes are
            // ignored.
            if (e.PropertyName == "ProfileImageFlag")
            {
                // MVP 3.5 - STUDENTVIEW -USERPROFILE- Method: Load profile image from local machine or the default image.
                LoadProfileImage();
            }
        }

        /// <summary>
        ///  MVP 3.5 - STUDENTVIEW -USERPROFILE- Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Instance_LoadProfileImage(object sender, EventArgs e)
        {
            // MVP 3.5 - STUDENTVIEW -USERPROFILE- Method: Load profile image from local machine or the default image.
            LoadProfileImage();
        }


        /// <summary>
        /// Event is used to clear all bindings and clear all controls initialized in this class. This also cleanup mem.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            //Just change flag that user profile image is not loaded in case use logout or switch account , We can load new profile image.
            _bProfileImageLoaded = false;
            //Remove all event subscription.
            ProfileClickable.MouseUp -= OnItemClick;
            // A static singleton keeps every subscriber alive, so this detach lets the control be
            // collected.
            WebCamManager.Instance.PropertyChanged -= Instance_PropertyChanged;
            WebCamManager.Instance.LoadProfileImage -= Instance_LoadProfileImage;
            BindingOperations.ClearAllBindings(UserName);
        }

        #endregion Event Handler

        #region UserDefined Method

        /// <summary>
        /// MVP 3.5 - STUDENTVIEW -USERPROFILE- Method
        /// </summary>
        private void LoadProfileImage()
        {
            //If profile image is saved on local machine on previous versions , delete previous version image and use new one in new location.
            if (File.Exists(Config.ProfileImagePath.Replace((Environment.UserName.Replace(".", "_")) + "\\", "")))
            {
                // The older location is ProfileImagePath with the user-name segment removed, where
                // dots in the name become underscores. For example, user "a.b" drops the segment
                // "a_b\". Moving the file there needs the per-user folder to exist first.
                if (!Directory.Exists(Config.UserResourcePath))
                {
                    Directory.CreateDirectory(Config.UserResourcePath);
                }
                // File.Move throws if the target exists, so the older file replaces any image
                // already there.
                if (File.Exists(Config.ProfileImagePath))
                {
                    File.Delete(Config.ProfileImagePath);
                }
                File.Move(Config.ProfileImagePath.Replace((Environment.UserName.Replace(".", "_")) + "\\", ""), Config.ProfileImagePath);
            }
            // If Profile image is already saved on local machine load it.
            if (File.Exists(Config.ProfileImagePath))
            {
                //Configuring the Image to display the picture taken from webcam.
                try
                {
                    // The bytes are read into memory first, so the image is not kept open by the
                    // bitmap and can be overwritten by a later pick.
                    MemoryStream memoryStream = new MemoryStream(File.ReadAllBytes(Config.ProfileImagePath));
                    BitmapImage bmWebCamImage = new BitmapImage();
                    bmWebCamImage.BeginInit();
                    bmWebCamImage.StreamSource = memoryStream;
                    bmWebCamImage.EndInit();
                    ProfileImage.Source = bmWebCamImage;
                    WebCamManager.Instance.ProfileImageDownloadComplete = false;
                    //End to config image
                    _bProfileImageLoaded = true;
                }
                catch
                {
                    // An undecodable file falls back to the default avatar, and the loaded flag is
                    // left unchanged.
                    ProfileImage.Source = CommonUtil.GetImage("/GarlaVik;component/resources/images/defaultavatar.png");
                }  
            }
            else if (!_bProfileImageLoaded)
            {
                // If no profile image is saved on local machine load default profile image.
                ProfileImage.Source = CommonUtil.GetImage("/GarlaVik;component/resources/images/defaultavatar.png");
            }

        }

        #endregion UserDefined Method

    }
}
