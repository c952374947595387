using System;
using MvvmFoundation.Wpf;

namespace evranex.com.magic.vm
{
    /// <summary>
    /// The main window's view model.
    /// </summary>
    public class MainViewModel : ObservableObject
    {
        public static MainViewModel Instance { get; } = new MainViewModel();

        /// <summary>
        /// The manager of the signed-in user's library, released when the user signs out.
        /// </summary>
        public IDisposable BaseUserManager { get; set; }

        public LoginVM LoginManager { get { return LoginVM.Instance; } }

        public PssViewModel PssVM { get { return PssViewModel.Instance; } }

        public ProductsViewModel ProductsVM { get { return ProductsViewModel.Instance; } }

        public FiltersViewModel FiltersVM { get { return FiltersViewModel.Instance; } }

        public BookInfoViewModel BookInfoVM { get { return BookInfoViewModel.Instance; } }

        public PopupViewModel PopupManager { get { return PopupViewModel.Instance; } }

        public InternalBrowserManager InternalBrowserManager { get { return InternalBrowserManager.Instance; } }

        public RecordAudioVM RecordAudioVM { get { return RecordAudioVM.Instance; } }

        public ResourceVM ResourceViewModel { get { return ResourceVM.Instance; } }
    }
}
