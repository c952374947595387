using System;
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
        public SortItemVM(string strTitle, Comparison<ProductViewModel> objCompare)
        {
            Title = strTitle;
            Compare = objCompare;
            ItemSelect = new DelegateCommand(() => SortingVM.Instance.Select(this), () => true);
        }

        public string Title { get; private set; }

        /// <summary>
        /// The order of two products under this sort.
        /// </summary>
        internal Comparison<ProductViewModel> Compare { get; private set; }

        private bool _bSelected;
        public bool Selected { get { return _bSelected; } set { _bSelected = value; RaisePropertyChanged("Selected"); } }

        /// <summary>
        /// Selects this sort order, alone, and sorts the library by it.
        /// </summary>
        public ICommand ItemSelect { get; private set; }

        // The sort box lists the items by their titles.
        public override string ToString()
        {
            return Title;
        }
    }
}
