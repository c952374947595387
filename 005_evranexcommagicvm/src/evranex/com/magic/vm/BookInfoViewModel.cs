using MvvmFoundation.Wpf;

namespace evranex.com.magic.vm
{
    /// <summary>
    /// The details of the product the user opened.
    /// </summary>
    public class BookInfoViewModel : ObservableObject
    {
        public static BookInfoViewModel Instance { get; } = new BookInfoViewModel();

        private string _strTitle;
        public string Title { get { return _strTitle; } set { _strTitle = value; RaisePropertyChanged("Title"); } }
    }
}
