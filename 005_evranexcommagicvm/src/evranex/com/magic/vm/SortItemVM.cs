using System.Windows.Input;
using MvvmFoundation.Wpf;
using evranex.com.magic.commands;

namespace evranex.com.magic.vm
{
    /// <summary>
    /// One way of sorting the library.
    /// </summary>
    public class SortItemVM : ObservableObject
    {
        public SortItemVM()
        {
            ItemSelect = new DelegateCommand(() => Selected = true, () => true);
        }

        private bool _bSelected;
        public bool Selected { get { return _bSelected; } set { _bSelected = value; RaisePropertyChanged("Selected"); } }

        /// <summary>
        /// Selects this sort order.
        /// </summary>
        public ICommand ItemSelect { get; private set; }
    }
}
