using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using MvvmFoundation.Wpf;
using evranex.com.magic.commands;

namespace evranex.com.magic.vm
{
    /// <summary>
    /// One filter of the library (such as a subject or a grade) with a button for each of its values: a product
    /// passes when no button is selected or its value's button is.
    /// </summary>
    public class FilterViewModel : ObservableObject
    {
        public FilterViewModel(string strTitle, IEnumerable<string> strValues)
        {
            Title = strTitle;
            FilterButtons = new ObservableCollection<FilterButtonViewModel>(strValues.Select(strValue => new FilterButtonViewModel(strValue, this)));
            DeselectAll = new DelegateCommand(OnDeselectAllClick, () => true);
        }

        public string Title { get; private set; }

        /// <summary>
        /// The filter's header text.
        /// </summary>
        public string FilterBy { get { return Title; } }

        public ObservableCollection<FilterButtonViewModel> FilterButtons { get; private set; }

        private bool _bExtendedViewVisibility;
        public bool ExtendedViewVisibility { get { return _bExtendedViewVisibility; } set { _bExtendedViewVisibility = value; RaisePropertyChanged("ExtendedViewVisibility"); } }

        /// <summary>
        /// True while a button is selected, so deselecting all is offered.
        /// </summary>
        private bool _bDeselectAllFilterVisibility;
        public bool DeselectAllFilterVisibility { get { return _bDeselectAllFilterVisibility; } set { _bDeselectAllFilterVisibility = value; RaisePropertyChanged("DeselectAllFilterVisibility"); } }

        public ICommand DeselectAll { get; private set; }

        public void OnSelectAllClick()
        {
            SelectAll(true);
        }

        public void OnDeselectAllClick()
        {
            SelectAll(false);
        }

        private void SelectAll(bool bSelected)
        {
            foreach (FilterButtonViewModel objButton in FilterButtons)
                objButton.Selected = bSelected;
            OnFilterChanged();
        }

        /// <summary>
        /// A button was selected or deselected: the library shows the products that pass the filters now.
        /// </summary>
        internal void OnFilterChanged()
        {
            DeselectAllFilterVisibility = FilterButtons.Any(p => p.Selected);
            FiltersViewModel.Instance.ApplyFilters();
        }

        internal bool Passes(ProductViewModel objProduct)
        {
            string strValue;
            return !DeselectAllFilterVisibility || (objProduct.FilterValues.TryGetValue(Title, out strValue) && FilterButtons.Any(p => p.Selected && p.Name == strValue));
        }
    }
}
