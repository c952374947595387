using System.IO;
using System.Text.RegularExpressions;
using System;
using System.Collections.Generic;
using evranex.com.magic.vm.Properties;
using System.Net.NetworkInformation;
using evranex.com.magic.config;
using evranex.com.utils;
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
        public BaseUserVM BaseUserManager { get { return BaseUserVM.Instance; } }

        public LoginVM LoginManager { get { return LoginVM.Instance; } }

        public PssViewModel PssVM { get { return PssViewModel.Instance; } }

        public ProductsViewModel ProductsVM { get { return ProductsViewModel.Instance; } }

        public FiltersViewModel FiltersVM { get { return FiltersViewModel.Instance; } }

        public BookInfoViewModel BookInfoVM { get { return BookInfoViewModel.Instance; } }

        public PopupViewModel PopupManager { get { return PopupViewModel.Instance; } }

        public InternalBrowserManager InternalBrowserManager { get { return InternalBrowserManager.Instance; } }

        public SortingVM SortManager { get { return SortingVM.Instance; } }

        public AppUpgrade AppUpgradeVM { get { return AppUpgrade.Instance; } }

        /// <summary>
        /// Signs in again as the sign-in kept last time (its user name and password, or a portal's data), if there is one;
        /// with no network, from the server's answer to that sign-in.
        /// </summary>
        public void CheckPersistentLogIn()
        {
            if (!File.Exists(Config.PersistentLogIn))
                return;
            // The file holds the server's answers as they came (JSON; the user name, password, notifications and counts with their XML characters escaped), so it is read as text, not as XML.
            string strLogIn = File.ReadAllText(Config.PersistentLogIn);
            Func<string, string> Read = strTag => Regex.Match(strLogIn, "<" + strTag + ">(.*?)</" + strTag + ">", RegexOptions.Singleline).Groups[1].Value;
            Func<string, string> Unescape = strText => strText.Replace("&apos;", "'").Replace("&quot;", "\"").Replace("&gt;", ">").Replace("&lt;", "<").Replace("&amp;", "&");
            LoginVM.Instance.UserName = Unescape(Read("UserName"));
            LoginVM.Instance.Password = Unescape(Read("Password"));
            CommonUtil._strCleverResponseData = Read("CleverData");
            CommonUtil._strGoogleResponseData = Read("GoogleData");
            CommonUtil._strCampionResponseData = Read("CampionData");
            CommonUtil._strSalesForceSSOResponseData = Read("SalesForceData");
            CommonUtil._strNotificationsResponse = Unescape(Read("Notifications"));
            CommonUtil._bSavePersistentLogInInfo = CommonUtil._bPersistentLogIn = true;
            if (Network.IsAvailable)
                LoginVM.Instance.OnSubmit();
            else
                LoginVM.Instance.SignInOffline(Read("UserDetails"));
        }

        private bool _bShowBrowerNavigatingLoader;
        /// <summary>
        /// True while the internal browser loads a page, so the main window shows its loader.
        /// </summary>
        public bool ShowBrowerNavigatingLoader { get { return _bShowBrowerNavigatingLoader; } set { _bShowBrowerNavigatingLoader = value; RaisePropertyChanged("ShowBrowerNavigatingLoader"); } }

        /// <summary>
        /// Tells the user which programs, opened from the book, are to be closed before the book can close.
        /// </summary>
        public void ShowProductResourcesLockedMessage(List<string> lstAppNames)
        {
            CommonUtil.ShowMessage(string.Format(Resources.PRODUCT_RESOURCES_LOCKED_MSG, string.Join(", ", lstAppNames)));
        }

        public AssignmentsVM AssignmentsManager { get { return AssignmentsVM.Instance; } }

        /// <summary>
        /// True when the network is up and the server at Config.ServerURL answers a ping.
        /// </summary>
        public bool PingNetwork()
        {
            try
            {
                return Network.IsAvailable && new Ping().Send(new Uri(Config.ServerURL).Host, 3000).Status == IPStatus.Success;
            }
            catch (PingException)
            {
                return false;
            }
        }

        public RecordAudioVM RecordAudioVM { get { return RecordAudioVM.Instance; } }

        public ResourceVM ResourceViewModel { get { return ResourceVM.Instance; } }
    }
}
