/*
 * Hosts an embedded Gecko browser inside a WPF user control through a WindowsFormsHost, and lets
 * the app's view models drive it. Navigation requests come from the internal browser manager. They
 * are stored in _objNavInfo and replayed as a GET or as a form POST. Browser events then keep the
 * shared navigating-loader flag current and watch redirected URLs for sign-in responses, whose
 * query values go to LoginVM. Popup requests are cancelled and then either probed and loaded in
 * place, opened by the shell, or shown in a PDF dialog. The browser exists only after Loaded has
 * run outside design mode, so the handlers depend on that order.
 */
using Gecko;
using evranex.com.magic.config;
using evranex.com.magic.events;
using evranex.com.magic.vm;
using evranex.com.magic.vm.externalComponents;
using evranex.com.magic.WindowFormAndBrowser;
using evranex.com.utils;
using evranex.Properties;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Input;
using System.Windows.Media;

namespace evranex.com.magic.view.externalComponents
{
    public partial class WebBrowserControl : System.Windows.Controls.UserControl
    {        
        /// <summary>
        /// Created in UserControl_Loaded. It stays null in design mode and before load, which is
        /// why the handlers that external events trigger check it first.
        /// </summary>
        private ExtendedGeckoWebBrowser _objBrowser;
        /// <summary>
        /// The last navigation request, kept so NavigateToProvidedURL can replay it, for example
        /// after the page sends a session-expired message.
        /// </summary>
        private NavigationInfoEventArgs _objNavInfo;       

        /// <summary>
        /// Static, so subscribers hear it from whichever instance parsed a Campion username out of
        /// a redirect.
        /// </summary>
        public static event EventHandler CampionUserNameReceived;
        /// <summary>
        /// Raised with a null sender and null args when the system L key is released over the host
        /// container.
        /// </summary>
        public static event EventHandler browsertoback;
        public WebBrowserControl()
        {            
            InitializeComponent();            
            // The handlers are attached to singletons and are not detached here, so those
            // singletons keep this control reachable. They can fire before Loaded, which is why
            // they check _objBrowser for null.
            LoginVM.Instance.OnLogout += OnLogout;
            LoginVM.Instance.OnClearHistory += OnClearHistory;
            NucleiBundleVM.Instance.OnClearHistory += OnClearHistory;
            // Navigate ignores requests until the browser exists, so a request raised before
            // Loaded is dropped rather than queued.
            MainViewModel.Instance.InternalBrowserManager.NavigateToURLEvent += Navigate;            
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Skipped in the designer so that no native Gecko window is created there.
            if (!CommonUtil.DesignMode)
            {
                // The WinForms Gecko control has to sit in a WindowsFormsHost to appear in the WPF
                // tree. DockStyle.Fill makes it follow the container's size.
                WindowsFormsHost objHost = new WindowsFormsHost();
                _objBrowser = new ExtendedGeckoWebBrowser();              
                _objBrowser.Dock = DockStyle.Fill;
                _objBrowser.NoDefaultContextMenu = true;
                // Registers x as an access key for the container, so pressing Alt with x targets
                // WFHContainer.
                System.Windows.Input.AccessKeyManager.Register("x", WFHContainer);
                objHost.Child = _objBrowser;
                WFHContainer.Children.Add(objHost);
                // Listeners are attached only after _objBrowser has been assigned, because
                // SetGeckoEventListeners dereferences it.
                SetGeckoEventListeners();
            }
        }

        private void OnLogout(object sender, EventArgs e)
        {

            // Any failure while deactivating focus is swallowed, so logout never fails because of
            // the browser.
            try
            {
                if (_objBrowser != null)
                    _objBrowser.WebBrowserFocus.Deactivate();
            }
            catch
            {

            }
        }

        private void OnClearHistory(object sender, EventArgs e)
        {
            // History is cleared before cookies. Each step catches and logs its own errors, so a
            // failure in one does not skip the other.
            ClearHistory();
            ClearCookie();
        }

        private void ClearHistory()
        {
            try
            {
                // A null browser is skipped silently, and the count check avoids calling Clear on
                // an empty history.
                if (_objBrowser != null && _objBrowser.History.Count() > 0)
                {
                    _objBrowser.History.Clear();
                }
            }
            catch (Exception ex)
            {
                HandleException.ExceptionLogging(Config.LogFile, "WebBrowserControl :: ClearHistory() " + ex.Message, ex.StackTrace, Config.WriteLog);
            }
        }

        private void ClearCookie()
        {
            try
            {
                // The cookie manager is obtained as an XPCOM service rather than from _objBrowser,
                // so the removal is not limited to this control's pages.
                nsICookieManager cookieMgr = Xpcom.GetService<nsICookieManager>("@mozilla.org/cookiemanager;1");
                cookieMgr = Xpcom.QueryInterface<nsICookieManager>(cookieMgr);
                cookieMgr.RemoveAll();
            }
            catch (Exception ex)
            {
                HandleException.ExceptionLogging(Config.LogFile, "WebBrowserControl :: ClearCookie() " + ex.Message, ex.StackTrace, Config.WriteLog);
            }
        }

        private void SetGeckoEventListeners()
        {
            // Popups, clicks, navigation and load completion are routed to the handlers below.
            // Together they keep the loader flag in step and inspect URLs for sign-in responses.
            _objBrowser.CreateWindow2 += new EventHandler<GeckoCreateWindow2EventArgs>(_objBrowser_CreateWindow2);
            _objBrowser.DomClick += new EventHandler<DomMouseEventArgs>(GeckoBrowserDomClick);
            _objBrowser.Navigated += new EventHandler<GeckoNavigatedEventArgs>(_objBrowser_Navigated);
            _objBrowser.Navigating += new EventHandler<Gecko.Events.GeckoNavigatingEventArgs>(_objBrowser_Navigating);
            _objBrowser.FrameNavigating += new EventHandler<Gecko.Events.GeckoNavigatingEventArgs>(_objBrowser_FrameNavigating);
            _objBrowser.DocumentCompleted += new EventHandler<Gecko.Events.GeckoDocumentCompletedEventArgs>(_objBrowser_DocumentCompleted);
            
            _objBrowser.RemoveInputFocus();
            // Page messages are dispatched by name. SessionExpired expires the login and replays
            // the last request, getAudioPath calls back into the page, and alert is accepted but
            // does nothing.
            Action<string> onSessionExpired = strData =>
            {
                LoginVM.Instance.ExpireSession();
                NavigateToProvidedURL();
            };

            Action<string> onGetAudioPath = strData =>
            {
                // strData is the name of the page's callback. The path is JSON-serialized so it
                // arrives as an escaped string literal: with callback cb and path C:\a, the script
                // run is cb("C:\\a").
                _objBrowser.ExecuteScript(strData + "(" + JsonConvert.SerializeObject(AudioManager.Instance.AudioPath) + ")");
            };

            Action<string> onAlert = strData =>
            {

            };

            _objBrowser.AddMessageEventListener("SessionExpired", onSessionExpired);
            _objBrowser.AddMessageEventListener("getAudioPath", onGetAudioPath);
            _objBrowser.AddMessageEventListener("alert", onAlert);
        }

        void _objBrowser_Navigating(object sender, Gecko.Events.GeckoNavigatingEventArgs e)
        {
            // The loader is shown on every navigation. It is cleared by DocumentCompleted, by
            // Navigated on about:blank, or right here when the SSO callback URL is intercepted.
            MainViewModel.Instance.ShowBrowerNavigatingLoader = true;
            if (e.Uri.Host.Equals("library.partner-portal.example") && e.Uri.LocalPath.Equals("/sso/oauthWeb.htm"))
            {
                MainViewModel.Instance.ShowBrowerNavigatingLoader = false;
                // Query begins with '?', which Substring(1, Length - 1) removes. For example,
                // ?a=1&b=2 becomes a=1&b=2, which is split into ["a=1", "b=2"] for LoginVM.
                String data = e.Uri.Query.Substring(1, e.Uri.Query.Length - 1);
                LoginVM.Instance.OnSalesForceSSOResponseReceived((from p in data.Split('&') select p).ToList());
            }
        }

        /// <summary>
        /// Performs the same SSO interception as _objBrowser_Navigating, but for navigations inside
        /// frames, so the callback is caught there as well.
        /// </summary>
        void _objBrowser_FrameNavigating(object sender, Gecko.Events.GeckoNavigatingEventArgs e)
        {
            MainViewModel.Instance.ShowBrowerNavigatingLoader = true;
            if (e.Uri.Host.Equals("library.partner-portal.example") && e.Uri.LocalPath.Equals("/sso/oauthWeb.htm"))
            {
                MainViewModel.Instance.ShowBrowerNavigatingLoader = false;
                String data = e.Uri.Query.Substring(1, e.Uri.Query.Length - 1);
                LoginVM.Instance.OnSalesForceSSOResponseReceived((from p in data.Split('&') select p).ToList());
            }
        }

        void _objBrowser_DocumentCompleted(object sender, EventArgs e)
        {
            // Hides the loader once a document finishes loading, then re-applies the external
            // interface and the alert override after every completed document.
            MainViewModel.Instance.ShowBrowerNavigatingLoader = false;
            OverrideAlert();
        }

        private void _objBrowser_JavascriptError(object sender, JavascriptErrorEventArgs e)
        {
            // Writes the error's line number and message to the console, separated by a tab.
            System.Console.WriteLine(e.Line + "\t" + e.Message);
        }

        private void OverrideAlert()
        {
            _objBrowser.AddExternalInterface();
            _objBrowser.OverrideAlert();
        }
       
        void Navigate(object sender, NavigationInfoEventArgs e)
        {
            if (_objBrowser != null)
            {
                // The request is stored before navigating so that a later session-expired message
                // can replay it.
                _objNavInfo = e;
                NavigateToProvidedURL();
                _objBrowser.Show();
                // The loader is raised after Navigate. The Navigating handler sets it too, and
                // DocumentCompleted clears it.
                MainViewModel.Instance.ShowBrowerNavigatingLoader = true;               
            }
        }

        private void NavigateToProvidedURL()
        {
            // A null Data means a plain GET to Source. Otherwise Data is sent as the body of a
            // url-encoded form POST.
            if (_objNavInfo.Data == null)            
                _objBrowser.Navigate(_objNavInfo.Source);            
            else
            {
                var headers = Gecko.IO.MimeInputStream.Create();
                headers.AddHeader("Content-Type", "application/x-www-form-urlencoded");

                var postData = Gecko.IO.MimeInputStream.Create();
                // AddContentLength makes the stream add a Content-Length header for the body.
                postData.AddContentLength = true;
                postData.SetData(_objNavInfo.Data);

                _objBrowser.Navigate(_objNavInfo.Source, GeckoLoadFlags.None, null, postData, headers);
            }
        }

        void _objBrowser_CreateWindow2(object sender, GeckoCreateWindow2EventArgs e)
        {
            if (e.Uri.IndexOf("http://") > -1 || e.Uri.IndexOf("https://") > -1)
            {
                e.Cancel = true;
                Uri target;
                if (!Uri.TryCreate(e.Uri, UriKind.Absolute, out target)
                    || (target.Scheme != Uri.UriSchemeHttp && target.Scheme != Uri.UriSchemeHttps))
                    return;
                // The extension test takes the text after the last dot. So host/doc.pdf goes to
                // the PDF dialog, while doc.pdf?x=1 yields "pdf?x=1" and takes the web path.
                string[] arrExtn = e.Uri.Split('.');
                if (arrExtn[arrExtn.Length - 1] != "pdf")
                {
                    // The probe request runs on a new thread, and only the response's content type
                    // is used to choose a route.
                    if (WebRequest.Create(target) is HttpWebRequest request)
                    {
                        MainViewModel.Instance.ShowBrowerNavigatingLoader = true;
                        new Thread(new ThreadStart(() =>
                        {
                            HttpWebResponse response = null;
                            try
                            {
                                // If the request fails, the loader is cleared, the unavailable
                                // message is shown, and nothing is dispatched.
                                response = request.GetResponse() as HttpWebResponse;
                            }
                            catch
                            {
                                SendKeys.SendWait("{Enter}");
                                MainViewModel.Instance.ShowBrowerNavigatingLoader = false;
                                CommonUtil.ShowMessage(evranex.Properties.Resources.INTERNET_UNAVAILABLE);
                                return;
                            }
                            // The browser and shell calls are marshalled back through the
                            // application dispatcher, because the WinForms Gecko control belongs
                            // to the UI thread.
                            System.Windows.Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                            {
                                if (response != null)
                                {
                                    // HTML responses load in the embedded browser, whose
                                    // Navigating and DocumentCompleted handlers then manage the
                                    // loader. Any other content type is opened by the shell with
                                    // its default handler, and the loader is cleared here.
                                    if (response.ContentType.IndexOf("text/html") > -1)
                                    {
                                        _objBrowser.Navigate(e.Uri);
                                    }
                                    else
                                    {
                                        try
                                        {
                                            System.Diagnostics.Process.Start(target.AbsoluteUri);
                                        }
                                        catch (System.ComponentModel.Win32Exception ex)
                                        {
                                            // Only this one native error code shows its message.
                                            // All other launch failures are ignored.
                                            if (ex.NativeErrorCode == 0x483)
                                                CommonUtil.ShowMessage(ex.Message);
                                        }
                                        catch
                                        {

                                        }
                                        MainViewModel.Instance.ShowBrowerNavigatingLoader = false;
                                    }
                                    // The probe response is closed after routing, because the
                                    // embedded browser requests the page again on its own.
                                    response.Close();
                                }
                                else
                                    MainViewModel.Instance.ShowBrowerNavigatingLoader = false;
                            }));
                            Thread.CurrentThread.Abort();
                        })).Start();
                    }
                }
                else
                {
                    // PDFs open in a modal PDFDialog when a reader is installed. Otherwise the
                    // user is offered a download.
                    if (PDFManager.Instance.IsAdobeReaderInstalled())
                    {
                        PDFDialog objPDFDialog = new PDFDialog();
                        // The icon is disposed only after ShowDialog returns, because the dialog
                        // uses it while it is open.
                        System.Drawing.Icon icon = new System.Drawing.Icon(CommonUtil.GetImageStreamFromAppResources(Config.FavIcon));
                        objPDFDialog.Icon = icon;
                        objPDFDialog.Open(e.Uri);
                        objPDFDialog.StartPosition = FormStartPosition.CenterScreen;
                        objPDFDialog.Text = Config.ApplicationName;
                        objPDFDialog.ShowInTaskbar = false;
                        if (Config.ChildWindowFullScreenMode)
                            objPDFDialog.WindowState = FormWindowState.Maximized;
                        else
                            objPDFDialog.WindowState = FormWindowState.Normal;
                        objPDFDialog.ShowDialog();
                        icon.Dispose();
                    }
                    else
                        PDFManager.Instance.AskForReaderDownload();
                }
            }
        }

        private void GeckoBrowserDomClick(object sender, DomEventArgs e)
        {
            // Clicking inside the page restores Gecko focus, undoing the Deactivate done on logout
            // or by the key shortcut.
            _objBrowser.WebBrowserFocus.Activate();
        }

        void _objBrowser_Navigated(object sender, GeckoNavigatedEventArgs e)
        {
            // about:blank ends the loading state at once and stops the browser.
            if (e.Uri.AbsoluteUri.Equals("about:blank"))
            {
                MainViewModel.Instance.ShowBrowerNavigatingLoader = false;
                _objBrowser.Stop();
            }
            if (("https://" + e.Uri.Host + e.Uri.LocalPath).Equals(Uri.UnescapeDataString(Config.CleverRedirectURI)) && e.Uri.ToString().Contains("state=" + Config.Tenant + Config.DeviceType + "Clever"))
            {
                LoginVM.Instance.OnCleverResponseReceived(e.Uri.ToString().Split('#')[1]);
            }
            // Contains is a substring test on the host, so any host that appears inside the
            // configured domain URL qualifies.
            if (Config.DomainURL.Contains(e.Uri.Host))
            {
                if (!(string.IsNullOrEmpty(e.Uri.Query)))
                {
                    // The first query part still starts with '?', which is why the code branches
                    // strip '?' before removing "code=": ?code=ab12&x=1 yields ab12. The first
                    // matching part wins and ends the handler.
                    foreach (var item in e.Uri.Query.Split('&'))
                    {
                        // On a campionsso path, the Campion username completes the login screen.
                        // The Campion views are hidden, the main login screen is shown, focus
                        // moves to Password, and CampionUserNameReceived notifies its listeners.
                        if ((item.Contains("username=") && e.Uri.LocalPath.Contains("campionsso")))
                        {
                            LoginVM.Instance.processingCampionSSO = false;
                            LoginVM.Instance.RaiseMoveFocus("Password");
                            LoginVM.Instance.HideCleverLogInScreen();
                            LoginVM.Instance.processingCampionSSO = false;
                            ComponentVisibilityManager.Instance.CampionLogInVisibility = false;
                            LoginVM.Instance.CampionErrorvsibility = true;
                            if (CampionUserNameReceived != null)
                            {
                                CampionUserNameReceived(this, new EventArgs());
                            }
                            LoginVM.Instance.ScreenVisibility = Visibility.Visible;
                            LoginVM.Instance.ReLogInVisibility = false;
                            // The username is the text after the first '=', so username=abc gives
                            // abc.
                            LoginVM.Instance.UserName = (item.Split('='))[1];
                            LoginVM.Instance.CampionUserName = "";
                            LoginVM.Instance.RaiseMoveFocus("Password");
                            return;
                        }
                        else if ((item.Contains("code=") && e.Uri.LocalPath.Contains("googleclassroom")))
                        {
                            LoginVM.Instance.OnGoogleCodeReceived((item.Replace("?", "")).Replace("code=", ""));
                            return;
                        }                       
                        else if ((item.Contains("code=") && e.Uri.LocalPath.Contains("classLink")))
                        {
                            LoginVM.Instance.OnClassLinkResponseReceived((item.Replace("?", "")).Replace("code=", ""));
                            return;
                        }
                    }
                }
            }
            else if (e.Uri.Host.Contains(Config.TCMCleverRedirectURIHost) && e.Uri.LocalPath.Contains(Config.TCMCleverRedirectURILocalPath))
            {
                // The redirect host and path here come from separate settings. Only parts
                // containing code= are used, and the first such part ends the handler.
                foreach (var item in e.Uri.Query.Split('&'))
                {
                    if ((item.Contains("code=")))
                    {
                        LoginVM.Instance.OnTCMCleverResponseReceived((item.Replace("?", "")).Replace("code=", ""));
                        return;
                    }
                }
            }           
        }

        private void WFHContainer_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Acts when L arrives as a system key while IsToggled is true. It deactivates Gecko
            // focus, then raises browsertoback.
            if (e.SystemKey == Key.L && e.IsToggled)
            {
                try
                {
                    if (_objBrowser != null)
                        _objBrowser.WebBrowserFocus.Deactivate();
                }
                catch
                {

                }
                if(browsertoback!=null)
                {
                    browsertoback(null, null);
                }
            }
        }
    }
}
