using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using MvvmFoundation.Wpf;

namespace evranex.com.magic.vm
{
    /// <summary>
    /// The library's filter panel.
    /// </summary>
    public class FiltersViewModel : ObservableObject
    {
        public static FiltersViewModel Instance { get; } = new FiltersViewModel();

        private bool _bFilterCloseBtnVisibility;
        public bool FilterCloseBtnVisibility { get { return _bFilterCloseBtnVisibility; } set { _bFilterCloseBtnVisibility = value; RaisePropertyChanged("FilterCloseBtnVisibility"); } }

        private bool _bFilterViewVisibility;
        public bool FilterViewVisibility { get { return _bFilterViewVisibility; } set { _bFilterViewVisibility = value; RaisePropertyChanged("FilterViewVisibility"); } }

        private bool _bClearAllVisibility;
        public bool ClearAllVisibility { get { return _bClearAllVisibility; } set { _bClearAllVisibility = value; RaisePropertyChanged("ClearAllVisibility"); } }

        /// <summary>
        /// Raised when Filters has been made from the user's products, so the filter view shows them.
        /// </summary>
        public event EventHandler PopulateFilterView;

        private ObservableCollection<FilterViewModel> _objFilters = new ObservableCollection<FilterViewModel>();
        public ObservableCollection<FilterViewModel> Filters { get { return _objFilters; } private set { _objFilters = value; RaisePropertyChanged("Filters"); } }

        /// <summary>
        /// True while the user drags the filter panel, so its items ignore the touch.
        /// </summary>
        public bool FilterManipulation { get; set; }

        /// <summary>
        /// True once the filters of the user's products are made.
        /// </summary>
        public bool FilterViewLoaded { get; private set; }

        /// <summary>
        /// Makes a filter for each filter name the products have, with a button for each of its values.
        /// </summary>
        internal void Populate(IEnumerable<ProductViewModel> objProducts)
        {
            Filters = new ObservableCollection<FilterViewModel>(objProducts.SelectMany(p => p.FilterValues)
                .GroupBy(p => p.Key, p => p.Value)
                .Select(p => new FilterViewModel(p.Key, p.Distinct().OrderBy(strValue => strValue))));
            ClearAllVisibility = false;
            FilterViewLoaded = true;
            if (PopulateFilterView != null)
                PopulateFilterView(this, EventArgs.Empty);
        }

        internal bool Passes(ProductViewModel objProduct)
        {
            return Filters.All(p => p.Passes(objProduct));
        }

        /// <summary>
        /// Shows the products that pass the filters; "clear all" is offered while a filter is chosen.
        /// </summary>
        internal void ApplyFilters()
        {
            ClearAllVisibility = Filters.Any(p => p.DeselectAllFilterVisibility);
            ProductsViewModel.Instance.ApplyView();
        }

        /// <summary>
        /// Raised when the filter view is to let go of its filter items.
        /// </summary>
        public event EventHandler DisposeFilterView;

        public void Dispose()
        {
            if (DisposeFilterView != null)
                DisposeFilterView(this, EventArgs.Empty);
        }
    }
}
