using MvvmFoundation.Wpf;

namespace evranex.com.magic.vm
{
    /// <summary>
    /// The panel that shows the network configuration.
    /// </summary>
    public class LanConfigurationInfoViewModel : ObservableObject
    {
        public static LanConfigurationInfoViewModel Instance { get; } = new LanConfigurationInfoViewModel();

        private bool _bVisibility;
        public bool Visibility { get { return _bVisibility; } set { _bVisibility = value; RaisePropertyChanged("Visibility"); } }
    }
}
