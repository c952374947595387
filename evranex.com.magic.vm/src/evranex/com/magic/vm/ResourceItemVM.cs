using System.Windows.Input;
using MvvmFoundation.Wpf;
using evranex.com.magic.commands;

namespace evranex.com.magic.vm
{
    /// <summary>
    /// One resource of the resources list.
    /// </summary>
    public class ResourceItemVM : ObservableObject
    {
        public ResourceItemVM(string strTitle)
        {
            Title = strTitle;
            ItemSelect = new DelegateCommand(() => ResourceVM.Instance.SelectItem(this), () => true);
        }

        public string Title { get; private set; }

        private bool _bSelected;
        public bool Selected { get { return _bSelected; } set { _bSelected = value; RaisePropertyChanged("Selected"); } }

        /// <summary>
        /// Selects this resource.
        /// </summary>
        public ICommand ItemSelect { get; private set; }
    }
}
