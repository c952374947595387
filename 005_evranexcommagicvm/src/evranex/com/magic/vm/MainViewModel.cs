using System.IO;
using System.Xml.Linq;
using MvvmFoundation.Wpf;
using evranex.com.magic.config;
using evranex.com.utils;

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
        public BaseUserVM BaseUserManager { get { return BaseUserVM.Instance; } }

        public LoginVM LoginManager { get { return LoginVM.Instance; } }

        public PssViewModel PssVM { get { return PssViewModel.Instance; } }

        public ProductsViewModel ProductsVM { get { return ProductsViewModel.Instance; } }

        public FiltersViewModel FiltersVM { get { return FiltersViewModel.Instance; } }

        public BookInfoViewModel BookInfoVM { get { return BookInfoViewModel.Instance; } }

        public PopupViewModel PopupManager { get { return PopupViewModel.Instance; } }

        public InternalBrowserManager InternalBrowserManager { get { return InternalBrowserManager.Instance; } }

        public SortingVM SortManager { get { return SortingVM.Instance; } }

        /// <summary>
        /// True when the network is up, so a product can be downloaded or updated.
        /// </summary>
        public bool PingNetwork()
        {
            return Network.IsAvailable;
        }

        /// <summary>
        /// Signs in again with the user name and password kept from the last sign-in, if there is one.
        /// </summary>
        public void CheckPersistentLogIn()
        {
            if (!File.Exists(Config.PersistentLogIn))
                return;
            XElement objLogIn = XElement.Load(Config.PersistentLogIn);
            LoginVM.Instance.UserName = (string)objLogIn.Element("UserName");
            LoginVM.Instance.Password = (string)objLogIn.Element("Password");
            CommonUtil._bSavePersistentLogInInfo = true;
            LoginVM.Instance.OnSubmit();
        }
    }
}
