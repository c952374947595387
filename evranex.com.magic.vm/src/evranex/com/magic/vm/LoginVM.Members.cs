using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using Newtonsoft.Json.Linq;
using evranex.com.magic.commands;
using evranex.com.magic.config;
using evranex.com.magic.enums;
using evranex.com.magic.events;
using evranex.com.magic.model;
using evranex.com.magic.vm.Properties;
using evranex.com.utils;
using FocusVMLib;
using TinCanAPILibrary;

namespace evranex.com.magic.vm
{
    /// <summary>
    /// The log-in screen's state, the sign-in through ServiceManager and the persistent log-in file.
    /// </summary>
    public partial class LoginVM
    {
        public static LoginVM Instance { get; } = new LoginVM();

        // The handlers of the views' events OnLogout, LoginSuccess, OnClearHistory and OnCleverLogInButtonClick below.
        private EventHandler _onLogout, _loginSuccess, _onClearHistory, _onCleverLogInButtonClick;

        /// <summary>
        /// Raised when the user logs out.
        /// </summary>
        public event EventHandler OnLogout { add { _onLogout += value; } remove { _onLogout -= value; } }

        /// <summary>
        /// Raised once the user is signed in and the log-in screen is hidden.
        /// </summary>
        public event EventHandler LoginSuccess { add { _loginSuccess += value; } remove { _loginSuccess -= value; } }

        /// <summary>
        /// Raised when the browser's history is to be cleared.
        /// </summary>
        public event EventHandler OnClearHistory { add { _onClearHistory += value; } remove { _onClearHistory -= value; } }

        /// <summary>
        /// Raised when the Clever sign-in button opens Clever's page, and when logging out has reset the Campion log-in
        /// fields and the log-in screen is back, so the shelf hides its Library button until the next sign-in.
        /// </summary>
        public event EventHandler OnCleverLogInButtonClick { add { _onCleverLogInButtonClick += value; } remove { _onCleverLogInButtonClick -= value; } }

        /// <summary>
        /// Raised once the user is signed in, so the language popup lists the languages.
        /// </summary>
        public event EventHandler LoadLanguages;

        /// <summary>
        /// Raised when the server has found the token valid (ValidateToken), or has renewed it, so the module that asked goes on with it.
        /// </summary>
        public event EventHandler OnTokenValidated;

        private readonly ServiceManager _objServiceManager = ServiceManager.Instance;
        private string _strErrorCode = string.Empty;
        private string _module; // the module that asked for the token to be validated
        private bool _bSessionExpired;
        private ICommand _cmdRegisterUser;
        private ICommand _cmdSubmitForgotPassword;

        /// <summary>
        /// Raised when a message is shown in the popup, so the main window gives it the focus.
        /// </summary>
        public static event EventHandler Focusmanagaerlogin;

        public event EventHandler<MoveFocusEventArgs> MoveFocus;

        private LoginVM()
        {
            _objServiceManager.TokenReceived += Instance_TokenReceived;
            _objServiceManager.TenantModuleConfigInfoReceived += Instance_TenantModuleConfigInfoReceived;
            _objServiceManager.TokenValidated += Instance_TokenValidated;
            _objServiceManager.ForgotPasswordSubmitted += Instance_ForgotPasswordSubmitted;
        }

        #region Properties

        private string _strUserName;
        public string UserName { get { return _strUserName; } set { _strUserName = value; RaisePropertyChanged("UserName"); } }

        private string _strPassword;
        public string Password { get { return _strPassword; } set { _strPassword = value; RaisePropertyChanged("Password"); } }

        private string _strCampionUserName;
        public string CampionUserName { get { return _strCampionUserName; } set { _strCampionUserName = value; RaisePropertyChanged("CampionUserName"); } }

        private bool _bAllowLogin = true;
        public bool AllowLogin { get { return _bAllowLogin; } set { _bAllowLogin = value; RaisePropertyChanged("AllowLogin"); } }

        private Visibility _objScreenVisibility = Visibility.Visible;
        public Visibility ScreenVisibility { get { return _objScreenVisibility; } set { _objScreenVisibility = value; RaisePropertyChanged("ScreenVisibility"); } }

        private bool _bReLogInVisibility;
        public bool ReLogInVisibility { get { return _bReLogInVisibility; } set { _bReLogInVisibility = value; RaisePropertyChanged("ReLogInVisibility"); } }

        private bool _bCampionErrorvsibility;
        public bool CampionErrorvsibility { get { return _bCampionErrorvsibility; } set { _bCampionErrorvsibility = value; RaisePropertyChanged("CampionErrorvsibility"); } }

        // What the server's sign-in answer said about the user.
        public string Token { get; set; }
        public string UserTypeInJSON { get; set; }
        public string ScreenType { get; set; }
        public User UserInfo { get; set; } = new User(null);

        public bool checkCampionUser { get; set; }

        // The codes the single sign-on portals handed over.
        public string CleverAccessCode { get; set; }
        public string ClassLinkAccessCode { get; set; }
        public string CampionAccessCode { get; set; }
        public string GoogleClassroomAccessCode { get; set; }

        // True while a sign-in through that portal waits for the server.
        public bool ProcessingCleverLogIn { get; set; }
        public bool ProcessingClassLinkLogIn { get; set; }
        public bool ProcessingGoogleLogIn { get; set; }
        public bool ProcessingSalesForceSSOLogIn { get; set; }
        public bool processingCampionSSO { get; set; }

        #endregion

        private void DispatchEvent(EventHandler objEvent)
        {
            if (objEvent != null)
                objEvent(this, EventArgs.Empty);
        }

        public void RaiseMoveFocus(string strFocusedProperty)
        {
            if (MoveFocus != null)
                MoveFocus(this, new MoveFocusEventArgs(strFocusedProperty));
        }

        /// <summary>
        /// Signs in with the user name and password, or with the data a single sign-on portal handed over.
        /// </summary>
        public void OnSubmit()
        {
            _objServiceManager.SavePersistentLogInData -= Instance_SavePersistentLogInData;
            _objServiceManager.SavePersistentLogInData += Instance_SavePersistentLogInData;
            AllowLogin = false;
            _objServiceManager.GetToken(UserName, Password, FirstNotEmpty(CommonUtil._strCleverResponseData, CommonUtil._strClassLinkResponseData, CommonUtil._strGoogleResponseData), FirstNotEmpty(CommonUtil._strSalesForceSSOResponseData, CommonUtil._strCampionResponseData), CommonUtil._strTCMCleverResponseData, CampionUserName, Config.Tenant, Config.AppID);
        }

        /// <summary>
        /// Signs in from a token answer kept last time, as the server's answer does; used when there is no network.
        /// </summary>
        public void SignInOffline(string strUserDetails)
        {
            CommonUtil._strUserDetails = strUserDetails;
            Instance_TokenReceived(this, new ServiceResponseEventArgs { Response = strUserDetails });
        }

        // A portal that handed over nothing leaves "" behind, so the first value that is not empty is the one sent.
        private static string FirstNotEmpty(params string[] strValues)
        {
            foreach (string strValue in strValues)
                if (!string.IsNullOrEmpty(strValue))
                    return strValue;
            return null;
        }

        private void OnRegisterUserClick()
        {
            _objServiceManager.SavePersistentLogInData -= Instance_SavePersistentLogInData;
            _objServiceManager.SavePersistentLogInData += Instance_SavePersistentLogInData;
            AllowLogin = false;
            _objServiceManager.RegisterUser(UserName, Password, Config.Tenant, Config.AppID);
        }

        private void OnSubmitForgotPassword()
        {
            _objServiceManager.SubmitForgotPassword(UserName, Config.Tenant);
        }

        /// <summary>
        /// Asks for the tenant's configuration and modules; on the answer the portal's data sign the user in.
        /// </summary>
        private void GetTenantModuleConfigInfo()
        {
            _objServiceManager.GetTenantModuleConfigInfo(Config.Tenant, Config.AppID);
        }

        private void Instance_TenantModuleConfigInfoReceived(object sender, ServiceResponseEventArgs e)
        {
            if (e.Success)
                OnSubmit();
            else
                OnRequestFailed(e, true);
        }

        private void Instance_TokenReceived(object sender, ServiceResponseEventArgs e)
        {
            bool bSessionRenewal = _bSessionExpired;
            _bSessionExpired = false;
            ProcessingCleverLogIn = ProcessingClassLinkLogIn = ProcessingGoogleLogIn = ProcessingSalesForceSSOLogIn = processingCampionSSO = false;
            if (!e.Success)
            {
                OnRequestFailed(e, ScreenVisibility == Visibility.Visible); // a sign-in; a sync or a renewal runs behind the library
                return;
            }
            JObject objAnswer = JObject.Parse(e.Response);
            Token = (string)objAnswer["token"];
            UserTypeInJSON = (string)objAnswer["userType"];
            ScreenType = (string)objAnswer["screenType"];
            UserInfo = new User(UserTypeInJSON) { FirstName = (string)objAnswer["firstName"], LoginID = (string)objAnswer["loginId"], GUID = (string)objAnswer["guid"] };
            GetVisibilityvalues();
            AllowLogin = true;
            if (bSessionRenewal)
            {
                AnswerTokenCheck(); // the new token carries on the session the user is in
                return;
            }
            LogLoginLogoutEvent(Verbs.Login, "login");
            ComponentVisibilityManager.Instance.LibraryVisibility = true;
            HideLoginScreen();
            DispatchEvent(LoadLanguages);
        }

        // A token the server no longer takes is renewed.
        private void Instance_TokenValidated(object sender, ServiceResponseEventArgs e)
        {
            if (!e.Success)
                ExpireSession();
            else
                AnswerTokenCheck();
        }

        // The module that asked ValidateToken is answered once, when the token is valid or renewed.
        private void AnswerTokenCheck()
        {
            if (_module != null && OnTokenValidated != null)
                OnTokenValidated(this, EventArgs.Empty);
            _module = null;
        }

        private void Instance_ForgotPasswordSubmitted(object sender, ServiceResponseEventArgs e)
        {
            if (e.Success)
                ShowMessage(Resources.FORGOT_PASSWORD_SENT_MSG);
            else
                OnRequestFailed(e);
        }

        private void OnRequestFailed(ServiceResponseEventArgs e, bool bSignIn = false)
        {
            AllowLogin = true;
            if (bSignIn)
                ForgetSingleSignOnData();
            ShowMessage(string.Format(Resources.REQUEST_FAILED_MSG, e.ErrorCode));
        }

        // A portal's data serve one sign-in: they are forgotten when it fails or the user signs out for good.
        private void ForgetSingleSignOnData()
        {
            CommonUtil._strCleverResponseData = CommonUtil._strClassLinkResponseData = CommonUtil._strGoogleResponseData = null;
            CommonUtil._strSalesForceSSOResponseData = CommonUtil._strCampionResponseData = CommonUtil._strTCMCleverResponseData = null;
        }

        private void ShowMessage(string strMessage)
        {
            PopupViewModel.Instance.ShowMessage(strMessage);
            if (Focusmanagaerlogin != null)
                Focusmanagaerlogin(this, EventArgs.Empty);
        }

        private void DisplayThumbnailFetchedMsg()
        {
            ShowMessage(Resources.THUMBNAILS_FETCHED_MSG);
        }

        private void LogLoginLogoutEvent(Verbs verb, string strEvent)
        {
            _objServiceManager.LogEvent(Token, verb.ToString(), strEvent);
        }

        private void Instance_SavePersistentLogInData(object sender, EventArgs e)
        {
            UpdatePersistentData();
        }

        private void CreateUpdatedPersistentLogInFile(StringBuilder strBuilder)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Config.PersistentLogIn));
            File.WriteAllText(Config.PersistentLogIn, strBuilder.ToString());
        }

        #region What the account menus, the header panels and the shelf read

        // The modules the signed-in user may use, from the sign-in answer's "modules".
        public bool AdminVisibility { get; private set; }
        public bool AssessmentVisibility { get; private set; }
        public bool AssignmentVisibility { get; private set; }
        public bool NotificationVisibility { get; private set; }

        /// <summary>
        /// Reads from the sign-in answer which modules the user may use.
        /// </summary>
        public void GetVisibilityvalues()
        {
            List<string> lstModules = (JObject.Parse(CommonUtil._strUserDetails ?? "{}")["modules"] ?? new JArray()).Values<string>().ToList();
            AdminVisibility = lstModules.Contains("ADMIN");
            AssessmentVisibility = lstModules.Contains("ASSESSMENT");
            AssignmentVisibility = lstModules.Contains("ASSIGNMENT");
            NotificationVisibility = lstModules.Contains("NOTIFICATION");
        }

        /// <summary>
        /// True once the shelf, which shows the library after a sign-in, has loaded.
        /// </summary>
        public bool ShelfViewLoaded { get; set; }

        private ICommand _cmdSkipLogin;
        /// <summary>
        /// Opens the library without the log-in screen, as an anonymous user (read-only mode).
        /// </summary>
        public ICommand SkipLogin { get { return _cmdSkipLogin ?? (_cmdSkipLogin = new DelegateCommand(OnSkipLogin, () => true)); } }

        private void OnSkipLogin()
        {
            UserTypeInJSON = UserType.ANONYMOUS.ToString();
            UserInfo = new User(UserTypeInJSON);
            ComponentVisibilityManager.Instance.LibraryVisibility = true;
            HideLoginScreen();
        }

        /// <summary>
        /// Opens Clever's sign-in page in the internal browser; the code it hands back reaches OnCleverResponseReceived.
        /// </summary>
        public void OnCleverLogIn()
        {
            ProcessingCleverLogIn = true;
            DispatchEvent(_onCleverLogInButtonClick);
            ScreenVisibility = Visibility.Hidden;
            InternalBrowserManager.Instance.NavigateToURL(Config.CleverLogInURL + "?response_type=token&redirect_uri=" + Uri.EscapeDataString(Config.CleverRedirectURI) + "&state=" + Config.Tenant + Config.DeviceType + "Clever");
            ComponentViewManager.ShowComponent(Component.BROWSER);
        }

        /// <summary>
        /// Raised by ExitApplication, so the app closes.
        /// </summary>
        public event EventHandler ExitApplicationEvent;

        /// <summary>
        /// Closes the app (the log-in screen's way out).
        /// </summary>
        public void ExitApplication()
        {
            DispatchEvent(ExitApplicationEvent);
        }

        #endregion

        public void DeletePersistentLogInFile()
        {
            if (File.Exists(Config.PersistentLogIn))
                File.Delete(Config.PersistentLogIn);
            CommonUtil._bSavePersistentLogInInfo = false;
            CommonUtil._strNotificationsResponse = null; // the next user is not shown this user's notifications
        }
    }
}
