using System;
using MvvmFoundation.Wpf;

namespace evranex.com.magic.vm
{
    /// <summary>
    /// The message popup of the main window.
    /// </summary>
    public class PopupViewModel : ObservableObject
    {
        public static PopupViewModel Instance { get; } = new PopupViewModel();

        /// <summary>
        /// Raised when the popup's message changes, so the main window lays the popup out for the new text.
        /// </summary>
        public event EventHandler UpdateLayOut;

        private bool _bDisplayMessagePopup;
        public bool DisplayMessagePopup { get { return _bDisplayMessagePopup; } set { _bDisplayMessagePopup = value; RaisePropertyChanged("DisplayMessagePopup"); } }

        private string _strPopupMessage;
        public string PopupMessage
        {
            get { return _strPopupMessage; }
            set
            {
                _strPopupMessage = value;
                RaisePropertyChanged("PopupMessage");
                if (UpdateLayOut != null)
                    UpdateLayOut(this, EventArgs.Empty);
            }
        }

        // The splash screen's message and the download progress that the splash screen and the main window show.
        private bool _bDisplaySplashScreenMessagePopup;
        public bool DisplaySplashScreenMessagePopup { get { return _bDisplaySplashScreenMessagePopup; } set { _bDisplaySplashScreenMessagePopup = value; RaisePropertyChanged("DisplaySplashScreenMessagePopup"); } }

        private string _strSplashScreenPopupMessage;
        public string SplashScreenPopupMessage { get { return _strSplashScreenPopupMessage; } set { _strSplashScreenPopupMessage = value; RaisePropertyChanged("SplashScreenPopupMessage"); } }

        private int _iSplashScreenProgressBarValue;
        public int SplashScreenProgressBarValue { get { return _iSplashScreenProgressBarValue; } set { _iSplashScreenProgressBarValue = value; RaisePropertyChanged("SplashScreenProgressBarValue"); } }

        private int _iProgressBarValue;
        public int ProgressBarValue { get { return _iProgressBarValue; } set { _iProgressBarValue = value; RaisePropertyChanged("ProgressBarValue"); } }

        /// <summary>
        /// Shows a message in the popup; the caller raises its own event so the window gives the popup the focus.
        /// </summary>
        public void ShowMessage(string strMessage)
        {
            PopupMessage = strMessage;
            DisplayMessagePopup = true;
        }

        /// <summary>
        /// Shows a download's message and progress on the splash screen and the main window; a null message hides it.
        /// </summary>
        public void ShowDownloadProgress(string strMessage, int iPercent)
        {
            if (PopupMessage != strMessage) // shown once, so a popup the user put away stays away
                DisplayMessagePopup = strMessage != null;
            PopupMessage = SplashScreenPopupMessage = strMessage;
            DisplaySplashScreenMessagePopup = strMessage != null;
            SplashScreenProgressBarValue = ProgressBarValue = iPercent;
        }

        /// <summary>
        /// True when neither the message popup nor a PSS popup is open, so the views' access keys may act.
        /// </summary>
        public bool IsPopupClosed()
        {
            return !DisplayMessagePopup && !PssViewModel.Instance.PssPopupVisibility && !PssViewModel.Instance.PssxPopupVisibility;
        }
    }
}
