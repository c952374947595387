using MvvmFoundation.Wpf;

namespace evranex.com.magic.vm
{
    /// <summary>
    /// The message popup of the main window.
    /// </summary>
    public class PopupViewModel : ObservableObject
    {
        public static PopupViewModel Instance { get; } = new PopupViewModel();

        private bool _bDisplayMessagePopup;
        public bool DisplayMessagePopup { get { return _bDisplayMessagePopup; } set { _bDisplayMessagePopup = value; RaisePropertyChanged("DisplayMessagePopup"); } }

        private string _strPopupMessage;
        public string PopupMessage { get { return _strPopupMessage; } set { _strPopupMessage = value; RaisePropertyChanged("PopupMessage"); } }
    }
}
