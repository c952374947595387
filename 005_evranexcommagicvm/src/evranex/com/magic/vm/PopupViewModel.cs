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

        /// <summary>
        /// True when neither the message popup nor a PSS popup is open, so the views' access keys may act.
        /// </summary>
        public bool IsPopupClosed()
        {
            return !DisplayMessagePopup && !PssViewModel.Instance.PssPopupVisibility && !PssViewModel.Instance.PssxPopupVisibility;
        }
    }
}
