using System.Windows.Input;
using MvvmFoundation.Wpf;
using evranex.com.magic.commands;

namespace evranex.com.magic.vm
{
    /// <summary>
    /// One value of a filter, which the user selects or deselects.
    /// </summary>
    public class FilterButtonViewModel : ObservableObject
    {
        public FilterButtonViewModel(string strName, FilterViewModel objFilter)
        {
            Name = strName;
            FilterSelect = new DelegateCommand(objFilter.OnFilterChanged, () => true);
        }

        public string Name { get; private set; }

        private bool _bSelected;
        public bool Selected { get { return _bSelected; } set { _bSelected = value; RaisePropertyChanged("Selected"); } }

        /// <summary>
        /// Applies the button's new Selected to the library.
        /// </summary>
        public ICommand FilterSelect { get; private set; }
    }
}
