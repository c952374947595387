using System;
using System.IO;
using System.Windows.Media.Imaging;
using MvvmFoundation.Wpf;
using evranex.com.magic.config;

namespace evranex.com.magic.vm
{
    /// <summary>
    /// Keeps the user's profile picture (the one taken with the webcam or picked from a file, then cropped) and tells the views to show it.
    /// </summary>
    public class WebCamManager : ObservableObject
    {
        public static WebCamManager Instance { get; } = new WebCamManager();

        private WebCamManager()
        {
            LoginVM.Instance.LoginSuccess += (sender, e) => LoadProfileImage?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raised when a user has signed in, so every profile view shows the picture, even one not on screen.
        /// </summary>
        public event EventHandler LoadProfileImage;

        private bool _bProfileImageFlag;
        /// <summary>
        /// Flips each time a new picture is saved; the profile views on screen show it again.
        /// </summary>
        public bool ProfileImageFlag { get { return _bProfileImageFlag; } private set { _bProfileImageFlag = value; RaisePropertyChanged("ProfileImageFlag"); } }

        private bool _bProfileImageDownloadComplete;
        /// <summary>
        /// Set false by a profile view once it has shown a new picture.
        /// </summary>
        public bool ProfileImageDownloadComplete { get { return _bProfileImageDownloadComplete; } set { _bProfileImageDownloadComplete = value; RaisePropertyChanged("ProfileImageDownloadComplete"); } }

        /// <summary>
        /// Deletes the pictures taken or picked earlier, which wait in the UserProfileImage folder to be cropped.
        /// </summary>
        public void RemoveProfileImages()
        {
            foreach (string strFile in Directory.GetFiles(Config.UserProfileImage))
                File.Delete(strFile);
        }

        /// <summary>
        /// Saves the cropped picture as the profile picture (a PNG file at ProfileImagePath) and has the views show it.
        /// </summary>
        public void SaveProfileImage(BitmapSource objImage)
        {
            Directory.CreateDirectory(Config.UserResourcePath);
            var objEncoder = new PngBitmapEncoder();
            objEncoder.Frames.Add(BitmapFrame.Create(objImage));
            using (FileStream objStream = File.Create(Config.ProfileImagePath))
                objEncoder.Save(objStream);
            ProfileImageFlag = !ProfileImageFlag;
        }
    }
}
