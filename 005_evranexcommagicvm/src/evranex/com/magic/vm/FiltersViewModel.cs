using System;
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
