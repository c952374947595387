using System;
using System.Collections.Generic;
using MvvmFoundation.Wpf;
using evranex.com.magic.vm.Properties;

namespace evranex.com.magic.vm
{
    /// <summary>
    /// The library's sort box: the ways of sorting, one of them selected.
    /// </summary>
    public class SortingVM : ObservableObject
    {
        public static SortingVM Instance { get; } = new SortingVM();

        /// <summary>
        /// Raised when the sort items are ready, so the sort box lists them.
        /// </summary>
        public static event EventHandler RepopulateSortView;

        private SortingVM()
        {
            Items = new List<SortItemVM>
            {
                new SortItemVM(Resources.SORT_BY_TITLE_TEXT, (a, b) => string.Compare(a.Name, b.Name, StringComparison.CurrentCultureIgnoreCase)),
                new SortItemVM(Resources.SORT_BY_AUTHOR_TEXT, (a, b) => string.Compare(a.Author, b.Author, StringComparison.CurrentCultureIgnoreCase)),
                new SortItemVM(Resources.SORT_BY_LATEST_TEXT, (a, b) => string.CompareOrdinal(b.ModifiedDate, a.ModifiedDate))
            };
            Items[0].Selected = true;
        }

        public List<SortItemVM> Items { get; private set; }

        internal SortItemVM SelectedItem { get { return Items.Find(p => p.Selected); } }

        /// <summary>
        /// Lets the sort box list the items.
        /// </summary>
        internal void Populate()
        {
            if (RepopulateSortView != null)
                RepopulateSortView(this, EventArgs.Empty);
        }

        /// <summary>
        /// Selects the item alone, sorts the library by it and hides the wait message the sort box showed.
        /// </summary>
        internal void Select(SortItemVM objItem)
        {
            foreach (SortItemVM objSortItem in Items)
                objSortItem.Selected = objSortItem == objItem;
            ProductsViewModel.Instance.Sort(objItem.Compare);
            PopupViewModel.Instance.DisplayMessagePopup = false;
        }
    }
}
