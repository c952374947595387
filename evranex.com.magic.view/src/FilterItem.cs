using evranex.com.magic.vm;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace evranex.com.magic.view
{
    /// <summary>
    /// Interaction logic for FilterItem.xaml
    /// </summary>
    public partial class FilterItem : UserControl
    {
        #region Data Members
        private FilterButtonViewModel _filterButtonViewModel;
        #endregion Data Members

        #region Constructor
        public FilterItem()
        {
            InitializeComponent();
            // The event is static, so this item clears its DataContext whenever any Filter is
            // disposed. The handler is removed in Unloaded and added again in Loaded.
            Filter.DisposeFilterItem += new EventHandler(DisposeFilterItem);
        }

        #endregion Constructor

        #region Properties

        public static ExtendedScrollViewer ParentScrollContainer
        {
            get;
            set;
        }

        #endregion Properties

        #region Event Handlers

        private void DisposeFilterItem(object sender, EventArgs e)
        {
            Dispose();
        }

        /// <summary>
        /// Selected is flipped before FilterSelect runs, so the command sees the new value. Ignored
        /// during product or filter manipulation.
        /// </summary>
        private void CheckBox_StylusUp(object sender, StylusEventArgs e)
        {
            if (ProductsViewModel.Instance.ProductsManipulation || FiltersViewModel.Instance.FilterManipulation)
            {
                return;
            }
          
            _filterButtonViewModel.Selected = !_filterButtonViewModel.Selected;
            _filterButtonViewModel.FilterSelect.Execute(null);
        }

        /// <summary>
        /// Hooked on the preview event, because the CheckBox marks the left button's up event
        /// handled. A pen tap's promoted mouse event is left to CheckBox_StylusUp.
        /// </summary>
        private void CheckBox_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (e.StylusDevice != null)
            {
                return;
            }
            if (ProductsViewModel.Instance.ProductsManipulation || FiltersViewModel.Instance.FilterManipulation)
            {
                return;
            }
            
            _filterButtonViewModel.Selected = !_filterButtonViewModel.Selected;
            _filterButtonViewModel.FilterSelect.Execute(null);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // This field is set only here, so the click handlers depend on Loaded having run. The
            // as-cast gives null for any other DataContext type.
            _filterButtonViewModel = this.DataContext as FilterButtonViewModel;
            grd.ToolTip = _filterButtonViewModel.Name;
            Filter.DisposeFilterItem -= new EventHandler(DisposeFilterItem);
            Filter.DisposeFilterItem += new EventHandler(DisposeFilterItem);
        }

        public void Dispose()
        {
            this.DataContext = null;
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            Filter.DisposeFilterItem -= new EventHandler(DisposeFilterItem);
        }

        #endregion Event Handlers
    }
}
