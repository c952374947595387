/*
 * Handles sign-out, session renewal, single sign-on callbacks and the persistent login record for
 * the login view model. Logout resets views, downloads, cached files and credentials, then either
 * clears the form or keeps the credentials and calls OnSubmit again for a re-login. Each
 * On...Received callback hides the embedded browser, stores the provider's code in a view-model
 * property and a CommonUtil static, disables the login button and calls GetTenantModuleConfigInfo.
 * ExpireSession later reuses whichever CommonUtil static is non-empty to request a fresh token.
 * SavePersistenLogInData serialises those statics, the user name and the password into an XML
 * string, and writes it only when CommonUtil._bSavePersistentLogInInfo is set.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.IO;
using System.Security;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using Newtonsoft.Json;
using Ionic.Zip;
using HtmlAgilityPack;
using evranex.com.magic.commands;
using evranex.com.magic.config;
using evranex.com.magic.enums;
using evranex.com.magic.events;
using evranex.com.magic.model;
using evranex.com.magic.vm.externalComponents;
using evranex.com.utils;
using MvvmFoundation.Wpf;
using TinCanAPILibrary;
using System.ComponentModel;
using Component = evranex.com.magic.enums.Component;

namespace evranex.com.magic.vm
{
    public partial class LoginVM : ObservableObject, FocusVMLib.IFocusMover
    {
        /// <summary>
        /// This method is called when user click on Logout Button in Library screen
        /// </summary>
        public void Logout(bool bReLogIn = false)
        {
            // Holding Alt clears SyncFlag before the logout event is dispatched. It is cleared
            // again unconditionally right after, so only _onLogout handlers can tell the two cases
            // apart.
            if (Keyboard.Modifiers.HasFlag(ModifierKeys.Alt))
                SyncVM.Instance.SyncFlag = false;
            // Dispatched before any view or field below is reset, so handlers still see the
            // signed-in state.
            DispatchEvent(_onLogout);
            SyncVM.Instance.SyncFlag = false; // setting flag as false for Sync Library after sign in
            // Trigger event for hiding other views while user clicks on logout
            ComponentVisibilityManager.Instance.LibraryVisibility = false;
            ComponentVisibilityManager.Instance.BookInfoVisibility = false;
            ComponentVisibilityManager.Instance.PrivacyPolicyViewVisibility = false;
            LanConfigurationInfoViewModel.Instance.Visibility = false;
            ComponentVisibilityManager.Instance.NotificationVisibility = false;
            FiltersViewModel.Instance.FilterCloseBtnVisibility = false;
            FiltersViewModel.Instance.FilterViewVisibility = false;
            ComponentVisibilityManager.Instance.AssessmentButtonVisibility = false;
            // CampionUserName is cleared again as the last statement, after the re-login branch,
            // so it is empty when Logout returns on both paths.
            Instance.CampionUserName = string.Empty;
            CampionErrorvsibility = false;
            // The null check means the event is raised only when a handler is subscribed; without
            // it an unsubscribed event would throw NullReferenceException.
            if (_onCleverLogInButtonClick != null) _onCleverLogInButtonClick(this, new EventArgs());
            ClearGeckoHistory(); // Clear the history when user signs out - ===== IMP ===== : Should be called always after DispatchEvent(_onLogout) to avoid Xulrunner Exception
            ClearFilters();
            SyncVM.Instance.OnSyncComplete(false);
            ComponentVisibilityManager.Instance.StudentResourceTabVisibility = false;
            _strErrorCode = string.Empty;
            CleverAccessCode = string.Empty;  //Clean up the Clever code in logout to prompt a new login.
            ClassLinkAccessCode = string.Empty; //Clean up the ClassLink code in logout to prompt a new login.
            CampionAccessCode = string.Empty;  //Clean up the campion code in logout
            LogLoginLogoutEvent(Verbs.Logout, "logout");
            // Re-enables the login button that every On...Received callback disables once a
            // provider code arrives.
            AllowLogin = true;
            ProductsViewModel.Instance.CancelAllDownloads(false);
            ProductsViewModel.Instance.Reset();
            ComponentViewManager.ShowComponent(Component.ROAP);
            AccountPanelManager.Instance.Dispose();
            if (MainViewModel.Instance.BaseUserManager != null)
                MainViewModel.Instance.BaseUserManager.Dispose();
            // Removes the saved filter file so the next session does not start with this user's
            // filters.
            if (File.Exists(Config.FilterInfo))
                File.Delete(Config.FilterInfo);
            Instance.checkCampionUser = false;
            ScreenVisibility = Visibility.Visible;
            // The first collection queues unreachable objects with finalizers, including any left
            // by the Dispose calls above. WaitForPendingFinalizers lets those finalizers run, and
            // the second collection reclaims what they released.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
            // Detached before the persistent file is deleted, so the service manager's
            // SavePersistentLogInData event no longer reaches Instance_SavePersistentLogInData.
            // Removing a handler that is not attached is harmless.
            _objServiceManager.SavePersistentLogInData -= Instance_SavePersistentLogInData; // Removing event handling while user chooses to logout after clicking on "No" button in 'Do you want to logout' screen
            DeletePersistentLogInFile();
            SyncVM.Instance.DeleteLastSyncTimeFile();
            PopupViewModel.Instance.DisplayMessagePopup = false;
            // Focus goes to the first visible screen in this order: CampionLogInVisibility, then
            // CompanyScreenVisibility, then the default user name field. If both flags are true,
            // the Campion field wins.
            if (ComponentVisibilityManager.Instance.CampionLogInVisibility)
                RaiseMoveFocus("CampionUserName");
            else if (ComponentVisibilityManager.Instance.CompanyScreenVisibility)
                RaiseMoveFocus("CompanyName");
            else
                RaiseMoveFocus("UserName");

            // A normal logout forgets single sign-on data and empties the form. A re-login keeps
            // UserName and Password so OnSubmit can reuse them.
            if (bReLogIn == false)
            {
                ForgetSingleSignOnData();
                UserName = string.Empty;
                Password = string.Empty;
                UserTypeInJSON = string.Empty;
                ScreenType = string.Empty;
                CampionUserName = string.Empty;
                ReLogInVisibility = false;
            }
            else
            {
                // Set before OnSubmit runs. HideLoginScreen clears it again once login succeeds.
                ReLogInVisibility = true;
                OnSubmit();
            }
            Instance.CampionUserName = string.Empty;
        }
        /// <summary>
        /// This method is to Validate 
        /// </summary>
        /// <param name="strModule"></param>
        public void ValidateToken(string strModule)
        {
            // Stored before the network check, so the module is recorded even when no validation
            // request is sent offline.
            _module = strModule;
            if (Network.IsAvailable)
            {
                ServiceManager.Instance.ValidateToken(Token);
            }
        }
        //Expire session from Observer when there is 'Timeout' error
        public void ExpireSession()
        {
            // The flag is set before the token request, so repeated timeout reports trigger only
            // one renewal. Once set, later calls do nothing until something else clears it.
            if (Network.IsAvailable && !_bSessionExpired)
            {
                _bSessionExpired = true; // to track the session expiration status
                // Providers are checked in a fixed order, and the first non-empty response is
                // used. For example, if both _strCleverResponseData and _strGoogleResponseData are
                // set, only the Clever branch runs and only ProcessingCleverLogIn is set. The
                // SalesForce and Campion data go into the fourth GetToken argument, while the
                // others go into the third.
                if (!string.IsNullOrEmpty(CommonUtil._strCleverResponseData))  //check for whether clever User is logged in. 
                {
                    Instance.ProcessingCleverLogIn = true;
                    _objServiceManager.GetToken(UserName, Password, CommonUtil._strCleverResponseData, "", "", "", "", "");
                }
                else if (!string.IsNullOrEmpty(CommonUtil._strClassLinkResponseData))  //check for whether ClassLink User is logged in. 
                {
                    Instance.ProcessingClassLinkLogIn = true;
                    _objServiceManager.GetToken(UserName, Password, CommonUtil._strClassLinkResponseData, "", "", "", "", "");
                }
                else if (!string.IsNullOrEmpty(CommonUtil._strGoogleResponseData))  //check for whether Google User is logged in. 
                {
                    Instance.ProcessingGoogleLogIn = true;
                    _objServiceManager.GetToken(UserName, Password, CommonUtil._strGoogleResponseData, "", "", "", "", "");
                }
                else if (!string.IsNullOrEmpty(CommonUtil._strSalesForceSSOResponseData))  //check for whether SalesForce SSO User is logged in. 
                {
                    Instance.ProcessingSalesForceSSOLogIn = true;
                    _objServiceManager.GetToken(UserName, Password, "", CommonUtil._strSalesForceSSOResponseData, "", "", "", "");
                }
                else if (!string.IsNullOrEmpty(CommonUtil._strCampionResponseData))  //check for whether campion sso User is logged in. 
                {
                    Instance.processingCampionSSO = true;
                    _objServiceManager.GetToken(UserName, Password, "", CommonUtil._strCampionResponseData, "", "", "", "");
                }
                else
                {
                    // With no single sign-on data, only user name and password are sent. This
                    // branch calls ServiceManager.Instance, while the others use
                    // _objServiceManager.
                    ServiceManager.Instance.GetToken(UserName, Password, "", "", "", "", "", "");
                }
            }
        }

        #region Commands

        public void HideLoginScreen()
        {
            // While SyncFlag is true, the screen stays visible and _loginSuccess is not raised.
            // ReLogInVisibility is reset in either case.
            if (SyncVM.Instance.SyncFlag == false)
            {
                ScreenVisibility = Visibility.Hidden;
                DisplayThumbnailFetchedMsg();
                DispatchEvent(_loginSuccess);
            }
            ReLogInVisibility = false;
        }

        /// <summary>
        /// Gets command that calls the method OnRegisterUserClick()
        /// </summary>
        public ICommand RegisterUser
        {
            get
            {
                // Created lazily on first access and then reused. The CanExecute delegate always
                // returns true, so the command is never disabled.
                if (_cmdRegisterUser == null)
                {
                    _cmdRegisterUser = new DelegateCommand(OnRegisterUserClick, () => true);
                }
                return _cmdRegisterUser;
            }
        }
        /// <summary>
        /// Gets command that calls the method OnSubmitForgotPassword()
        /// </summary>
        public ICommand SubmitForgotPassword
        {
            get
            {
                // Same lazy pattern as RegisterUser; it always executes.
                if (_cmdSubmitForgotPassword == null)
                {
                    _cmdSubmitForgotPassword = new DelegateCommand(OnSubmitForgotPassword, () => true);
                }
                return _cmdSubmitForgotPassword;
            }
        }
        #endregion
        private void UpdatePersistentData()
        {
            // Setting _bSavePersistentLogInInfo before saving guarantees that
            // SavePersistenLogInData actually writes the file instead of only building the string.
            SyncVM.Instance.SyncFlag = false; // setting flag as false for Sync Library after sign in
            CommonUtil._bSavePersistentLogInInfo = true;
            SavePersistenLogInData();
        }
        public void SavePersistenLogInData()
        {
            StringBuilder strBuilder = new StringBuilder();

            strBuilder.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<services version=\"1.0\">");
            strBuilder.Append("\n\t<Accessibility>");
            strBuilder.Append(ComponentVisibilityManager.Instance.Accessibility);
            strBuilder.Append("\n\t</Accessibility>");
            strBuilder.Append("\n\t<DeviceConfigInfo>");
            // An empty section defaults to {"code": 0}, and that default is written back into the
            // CommonUtil static, so later readers also see it instead of an empty string.
            CommonUtil._strDeviceConfigInfo = String.IsNullOrEmpty(CommonUtil._strDeviceConfigInfo) ? "{\"code\": 0}" : CommonUtil._strDeviceConfigInfo;
            strBuilder.Append(CommonUtil._strDeviceConfigInfo);
            strBuilder.Append("\n\t</DeviceConfigInfo>");
            strBuilder.Append("\n\t<TenantConfigInfo>");
            CommonUtil._strTenantConfigInfo = String.IsNullOrEmpty(CommonUtil._strTenantConfigInfo) ? "{\"code\": 0}" : CommonUtil._strTenantConfigInfo;
            strBuilder.Append(CommonUtil._strTenantConfigInfo);
            strBuilder.Append("\n\t</TenantConfigInfo>");
            strBuilder.Append("\n\t<UserName>");
            // SecurityElement.Escape makes the user name and password safe as XML element text.
            // The device, tenant, user, link and product JSON sections are appended raw.
            strBuilder.Append(SecurityElement.Escape(Instance.UserName) + "</UserName>\n\t<Password>");
            strBuilder.Append(SecurityElement.Escape(Instance.Password) + "</Password>\n\t<UserDetails>");
            CommonUtil._strUserDetails = String.IsNullOrEmpty(CommonUtil._strUserDetails) ? "{\"code\": 0}" : CommonUtil._strUserDetails;
            strBuilder.Append(CommonUtil._strUserDetails + "</UserDetails>\n\t<ExternalLinkInfo>");
            // External link info defaults to an empty element, not to the {"code": 0} placeholder.
            CommonUtil._strExternalLinkInfo = String.IsNullOrEmpty(CommonUtil._strExternalLinkInfo) ? "" : CommonUtil._strExternalLinkInfo;
            strBuilder.Append(CommonUtil._strExternalLinkInfo + "</ExternalLinkInfo>\n\t<ProductList>");
            strBuilder.Append(CommonUtil._strProducts + "</ProductList>\n\t<Notifications>");
            //if notificaions response is not available, just set it as blank json string
            CommonUtil._strNotificationsResponse = String.IsNullOrEmpty(CommonUtil._strNotificationsResponse) ? "{\"code\": 0}" : CommonUtil._strNotificationsResponse;
            // "&" is replaced first so the ampersands of the entities added later are not escaped
            // twice. For example, a<b&c becomes a&lt;b&amp;c. Double quotes are left as they are,
            // which is valid in element text.
            strBuilder.Append(CommonUtil._strNotificationsResponse.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\'", "&apos;") + "</Notifications>");

            // The assessment count section is added only for ASSESSMENT_STUDENT users or a JSON
            // user type of IND_USER. When missing, it defaults to three zero counts, and that
            // default is also written back.
            if ((Instance.UserInfo.Type == UserType.ASSESSMENT_STUDENT) || Instance.UserTypeInJSON == "IND_USER")
            {
                strBuilder.Append("\n\t<AssessmentAssignmentCount>");
                CommonUtil._strAssessmentAssignmentCountResponse = String.IsNullOrEmpty(CommonUtil._strAssessmentAssignmentCountResponse) ? "{\"notificationcount\": 0,\"pendingAssessmentCount\": 0,\"pendingAssignmentCount\": 0}" : CommonUtil._strAssessmentAssignmentCountResponse;
                strBuilder.Append(CommonUtil._strAssessmentAssignmentCountResponse.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\'", "&apos;") + "</AssessmentAssignmentCount>");
            }
            // Each provider section is added only when that provider's response data is set.
            if (string.IsNullOrEmpty(CommonUtil._strCleverResponseData) == false)
                strBuilder.Append("\n\t<CleverData>" + CommonUtil._strCleverResponseData + "</CleverData>");

            if (string.IsNullOrEmpty(CommonUtil._strCampionResponseData) == false)
                strBuilder.Append("\n\t<CampionData>" + CommonUtil._strCampionResponseData + "</CampionData>");

            if (string.IsNullOrEmpty(CommonUtil._strGoogleResponseData) == false)
                strBuilder.Append("\n\t<GoogleData>" + CommonUtil._strGoogleResponseData + "</GoogleData>");

            if (string.IsNullOrEmpty(CommonUtil._strCampionResponseData))
            {
                strBuilder.Append("\n\t<CampionData>" + CommonUtil._strCampionResponseData + "</CampionData>");
            }
            if (!string.IsNullOrEmpty(CommonUtil._strSalesForceSSOResponseData))
            {
                strBuilder.Append("\n\t<SalesForceData>" + CommonUtil._strSalesForceSSOResponseData + "</SalesForceData>");
            }

            strBuilder.Append("\n</services>");
            // The XML is always built, but it is written only when the flag is set.
            // UpdatePersistentData is the path shown that sets it.
            if (CommonUtil._bSavePersistentLogInInfo)
            {
                CreateUpdatedPersistentLogInFile(strBuilder);
            }
        }

        public void OnCleverResponseReceived(string strResponse)
        {
            {
                // Stays empty if no element carries access_token, and CleverAccessCode is then set
                // to empty.
                string strAccessCode = "";
                // Do not wanna create a new launcher who comes with his/her own browser, hide login screen after this
                HideCleverLogInScreen();
                // The response is a query-style string. Each key=value pair becomes one JSON
                // member without surrounding braces, and any ":" in a value is encoded as %3A. For
                // example, access_token=abc&scope=x:y becomes "access_token": "abc","scope":
                // "x%3Ay".
                string[] strResponseElements = strResponse.Split('&');

                StringBuilder strJSONFormatter = new StringBuilder();
                int i = 0;
                foreach (string strElement in strResponseElements)
                {
                    // If several elements contain access_token=, the last one wins.
                    if (strElement.Contains("access_token="))
                        strAccessCode = strElement.Replace("access_token=", "");
                    strJSONFormatter.Append("\"" + strElement.Split('=')[0] + "\": ");
                    // Incrementing before the comparison means every pair except the last is
                    // followed by a comma.
                    if (++i != strResponseElements.Length)
                        strJSONFormatter.Append("\"" + strElement.Split('=')[1].Replace(":", "%3A") + "\",");
                    else
                        strJSONFormatter.Append("\"" + strElement.Split('=')[1].Replace(":", "%3A") + "\"");
                }
                CleverAccessCode = strAccessCode;
                CommonUtil._strCleverResponseData = strJSONFormatter.ToString();
                //login button is disabled as we got access code from clever portal
                AllowLogin = false;
                GetTenantModuleConfigInfo();
            }
        }
        public void OnClassLinkResponseReceived(string strResponse)
        {
            // Do not wanna create a new launcher who comes with his/her own browser, hide login screen after this
            HideCleverLogInScreen();
            // The ClassLink response is stored verbatim in both places, without parsing.
            ClassLinkAccessCode = strResponse;
            CommonUtil._strClassLinkResponseData = strResponse;
            //login button is disabled as we got access code from ClassLink portal
            AllowLogin = false;
            GetTenantModuleConfigInfo();
        }
        public void OnTCMCleverResponseReceived(string strResponse)
        {
            {
                // Do not wanna create a new launcher who comes with his/her own browser, hide login screen after this
                HideCleverLogInScreen();
                StringBuilder strJSONFormatter = new StringBuilder();
                // Wraps the code as "cleverinstantlogin":{"code":"abc"} for a code of abc. The
                // result goes to _strTCMCleverResponseData, not _strCleverResponseData, so
                // ExpireSession's provider checks do not see it.
                strJSONFormatter.Append("\"cleverinstantlogin\":{\"code\":\"");
                strJSONFormatter.Append(strResponse + "\"}");
                CleverAccessCode = strResponse;
                CommonUtil._strTCMCleverResponseData = strJSONFormatter.ToString();
                //login button is disabled as we got access code from clever portal
                AllowLogin = false;
                GetTenantModuleConfigInfo();
            }
        }
        public void OnCampionCodeReceived(string strResponse)
        {
            HideCleverLogInScreen();
            CampionAccessCode = strResponse;
            CommonUtil._strCampionResponseData = strResponse;
            //login button is disabled as we got access code from campion portal
            AllowLogin = false;
            GetTenantModuleConfigInfo();
        }
        public void OnGoogleCodeReceived(string strResponse)
        {
            HideCleverLogInScreen();
            GoogleClassroomAccessCode = strResponse;
            CommonUtil._strGoogleResponseData = strResponse;
            //login button is disabled as we got access code from google portal
            AllowLogin = false;
            GetTenantModuleConfigInfo();
        }
        public void OnSalesForceSSOResponseReceived(List<string> strResponses)
        {
            string strSalesForceData = "";
            HideCleverLogInScreen();
            // Find returns the first element containing code=, or null if there is none. The null
            // is coalesced to empty, so SalesForce data and CleverAccessCode both end up empty.
            string strAccessCode = strResponses.Find(strResponse => strResponse.Contains("code="));
            strAccessCode = (strAccessCode ?? string.Empty).Replace("code=", "");
            if (!string.IsNullOrEmpty(strAccessCode))
            {
                // Percent-decoding happens before wrapping. For example, code=a%2Fb yields
                // "idsaSO":{"access_token":"a/b"}.
                strAccessCode = Uri.UnescapeDataString(strAccessCode);
                strSalesForceData = "\"idsaSO\":{\"access_token\":\"" + strAccessCode + "\"}";
            }
            //login button is disabled as we got access code from SalesForce portal
            AllowLogin = false;
            // The SalesForce access code is kept in CleverAccessCode; there is no separate
            // property for it.
            CleverAccessCode = strAccessCode;
            CommonUtil._strSalesForceSSOResponseData = strSalesForceData;
            GetTenantModuleConfigInfo();
        }

        /// <summary>
        /// The method is temporarily added to fix the clever launcher crash. This should ideally not be there but there is a race condition.
        /// LoginVM.OnCleverResponseReceived gets called a few times after the login screen is closed and the clever component interacts with
        /// the ApplicationVM class and causes main launcher to crash.
        /// </summary>
        public void HideCleverLogInScreen()
        {
            // The login screen becomes visible again, and navigating to about:blank unloads the
            // provider page from the internal browser before the ROAP component is shown.
            ScreenVisibility = Visibility.Visible;
            InternalBrowserManager.Instance.NavigateToURL("about:blank");
            ComponentViewManager.ShowComponent(Component.ROAP);
        }
        public void ClearGeckoHistory()
        {
            // Raised only when a handler is subscribed.
            if (_onClearHistory != null) _onClearHistory(this, new EventArgs());
        }
        /// <summary>
        /// This method is to clear Filter when user logged out from Launcher
        /// </summary>
        private void ClearFilters()
        {
            // Title/author visibility goes back to the configured default before the filter panels
            // are hidden and FiltersViewModel is disposed.
            ProductsViewModel.Instance.TitleAuthorVisibility = Config.TitleAuthorVisbility;
            FiltersViewModel.Instance.FilterViewVisibility = false;
            FiltersViewModel.Instance.ClearAllVisibility = false;
            FiltersViewModel.Instance.Dispose();
        }
    }
}
