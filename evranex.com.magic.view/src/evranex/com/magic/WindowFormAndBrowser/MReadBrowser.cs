namespace evranex.com.magic.WindowFormAndBrowser
{
    using Gecko;
    using evranex.com.magic.config;
    using evranex.com.magic.constants;
    using evranex.com.magic.enums;
    using evranex.com.magic.events;
    using evranex.com.magic.vm;
    using evranex.com.magic.vm.externalComponents;
    using evranex.com.utils;
    using Microsoft.CSharp.RuntimeBinder;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Net.Cache;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Text;
    using System.Threading;
    using System.Windows;
    using System.Windows.Forms;
    using System.Windows.Threading;

    public class MReadBrowser : BaseBrowser
    {
        /// <summary>
        /// Guards CloseBrowserOnSyncComplete against running twice at once; it stays true while the
        /// locked-resources message is being shown on its background thread and is cleared
        /// afterwards so the user can try closing again.
        /// </summary>
        private bool _bProductClosing;
        /// <summary>
        /// Name of the page function that should receive the token, stored by the validateToken
        /// message and consumed and cleared by OnTokenValidated.
        /// </summary>
        private string _responseFunction;

        /// <summary>
        /// Subscribes to the shared singletons so that results they produce asynchronously are
        /// pushed back into this page as script calls.
        /// </summary>
        public MReadBrowser()
        {
            base._bDeleteLauncherAfterLaunching = true;
            AnnotationsManager.Instance.SendData += new EventHandler<AnnotationResponseEventArgs>(this.SendAnnotationData);
            TextToSpeech.Instance.InvokeReaderMethodWithResponseData += new EventHandler<ReaderResponseEventArgs>(this.InvokeReaderMethodWithResponseData);
            // Speech results and product resource results share one handler, so both reach the
            // page as fn(serialized data).
            ProductResourcesManager.Instance.InvokeReaderMethodWithProductResourceData += new EventHandler<ReaderResponseEventArgs>(this.InvokeReaderMethodWithResponseData);
            ProductResourcesManager.Instance.UnblockUI += new EventHandler<MReadBrowserEventArgs>(this.UnblockUI);
            LoginVM.Instance.OnTokenValidated += new EventHandler(this.OnTokenValidated);
            ProductsViewModel.Instance.CloseBrowserInstance += new EventHandler(this.Instance_CloseBrowserInstance);
        }

        private void browser_CreateWindow2(object sender, GeckoCreateWindow2EventArgs e)
        {
            if (e.Uri.IndexOf("http://") > -1 || e.Uri.IndexOf("https://") > -1 || e.Uri.IndexOf("file:///") > -1)
            {
                e.Cancel = true;
                this.OpenDialog(e.Uri);
            }
        }

        /// <summary>
        /// Does not close anything itself; it asks for a resource sync, and the close is finished
        /// by UnblockUI when the manager raises that event with CloseBrowser set.
        /// </summary>
        protected override void CloseBrowser()
        {
            ProductResourcesManager.Instance.SyncProductResources(this._strID, null);
        }

        /// <summary>
        /// Clears the loaded and synced flags first, so a later UnblockUI cannot trigger another
        /// close until the page has loaded again. The browser closes only when
        /// FindProblematicProcesses returns no names; after closing, product data is uploaded with
        /// no callback.
        /// </summary>
        private void CloseBrowserOnSyncComplete()
        {
            base._bLoaded = false;
            base._bSynced = false;
            if (!this._bProductClosing)
            {
                this._bProductClosing = true;
                List<string> lstAppNames = this.FindProblematicProcesses();
                if (lstAppNames.Count == 0)
                {
                    this._bProductClosing = false;
                    this.ClearProcessList();
                    base.CloseBrowser();
                    AnnotationsManager.Instance.UpdateProductDataOnServer(this._strID, null);
                }
                else
                {
                    // The message is shown on a separate thread, and the guard flag is released
                    // only after that call returns.
                    new Thread(delegate () {
                        MainViewModel.Instance.ShowProductResourcesLockedMessage(lstAppNames);
                        this._bProductClosing = false;
                        Thread.CurrentThread.Abort();
                    }).Start();
                }
            }
        }

        /// <summary>
        /// Closes straight through the base class without the resource sync that CloseBrowser
        /// requests, ignoring any exception.
        /// </summary>
        private void Instance_CloseBrowserInstance(object sender, EventArgs e)
        {
            try
            {
                base.CloseBrowser();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Setting _bLoaded is required before UnblockUI will close the browser.
        /// </summary>
        protected override void OnDocumentComplete(object sender, EventArgs e)
        {
            base.OnDocumentComplete(null, null);
            base._bLoaded = true;
            this.UnblockReaderUI();
        }

        private void OnGetProductDataForUserComplete()
        {
            // An empty ObjectID becomes "0", and "0" is later treated as "no object".
            string strObjectID = string.IsNullOrEmpty(ProductsViewModel.Instance.ObjectID) ? "0" : ProductsViewModel.Instance.ObjectID;
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            StringBuilder builder = new StringBuilder();
            builder.Append("file:///");
            builder.Append(Config.mReadPath);
            builder.Append("?id=" + base._strID);
            builder.Append("&tenant=" + Config.Tenant);
            builder.Append("&protocol=" + Config.httpStatus.Split(new char[] { ':' })[0] + ":");
            builder.Append("&domain=" + Config.ServerURL.Replace("http://", "").Replace("https://", ""));
            // Only the text built so far has its backslashes turned into slashes; every path
            // appended later converts its own separators.
            builder = builder.Replace(@"\", "/");
            if (LoginVM.Instance.UserInfo.Type != UserType.ANONYMOUS)
            {
                builder.Append("&username=");
                builder.Append(LoginVM.Instance.UserInfo.LoginID);
                builder.Append("&guid=");
                builder.Append(LoginVM.Instance.UserInfo.GUID);
                builder.Append("&userType=");
                // The user type JSON is upper-cased and Base64-encoded, and its '=' padding is
                // stripped.
                builder.Append(CommonUtil.Base64Encode(LoginVM.Instance.UserTypeInJSON.ToString().ToUpper()).Replace("=", ""));
            }
            else
            {
                // Anonymous users get literal placeholders; guid and userType carry the quotes
                // inside the value.
                builder.Append("&username=null");
                builder.Append("&guid=\"null\"");
                builder.Append("&userType=\"null\"");
            }
            builder.Append("&isBackApp=true");
            builder.Append("&isReaderOfflineEnable=");
            builder.Append(Config.MReadOfflineEnabled.ToString().ToLower());
            builder.Append("&passKey=");
            builder.Append(base._strKey);
            builder.Append("&productType=");
            builder.Append(base._strType.Trim().ToLower());
            if (!string.IsNullOrEmpty(CommonUtil._strExternalLinkInfo))
            {
                builder.Append("&externalLink=");
                builder.Append(JsonConvert.SerializeObject(CommonUtil._strExternalLinkInfo));
            }
            builder.Append("&compactVersion=");
            builder.Append(executingAssembly.GetName().Version.ToString());
            builder.Append("&token=");
            builder.Append(LoginVM.Instance.Token);
            if (strObjectID != "0")
            {
                builder.Append("&objectId=");
                builder.Append(strObjectID);
            }
            // A theme is passed only when the stylesheet file exists under the folder for the
            // product's theme ID.
            if (System.IO.File.Exists(Config.ReaderThemePath + base._strReaderThemeID + @"\sapphire-0.3.9.css"))
            {
                builder.Append("&themeUrl=");
                builder.Append("file:///" + (Config.ReaderThemePath + base._strReaderThemeID + @"\sapphire-0.3.9.css").Replace(@"\", "/"));
            }
            if (ComponentVisibilityManager.Instance.MultiLanguageVisibility)
            {
                string language = MultiLanguageViewModel.Instance.GetLanguage();
                string strLanguageCode = "";
                if (!string.IsNullOrEmpty(language))
                {
                    strLanguageCode = MultiLanguageViewModel.Instance.GetLanguageCode(language);
                }
                if (!string.IsNullOrEmpty(strLanguageCode))
                {
                    builder.Append("&lang=");
                    // Only the primary subtag is sent, so a code of "en-US" becomes lang=en.
                    builder.Append(strLanguageCode.Split(new char[] { '-' })[0]);
                }
            }
            if (!string.IsNullOrEmpty(ProductsViewModel.Instance.PageNo))
            {
                builder.Append("&pageNo=" + ProductsViewModel.Instance.PageNo);
            }
            // PageNo is used for one launch only and is cleared whether or not it was set.
            ProductsViewModel.Instance.PageNo = "";
            if (Config.AllowNucleiBundleDownload)
            {
                builder.Append("&nucleiPath=file:///" + Config.NucleiBundlePath.Replace(@"\", "/"));
            }
            if (System.IO.File.Exists(Config.ReaderConfigFilePath + GlobalConstants.READER_CONFIG_JSON_FILE_NAME) && Config.AllowDynamicReaderConfig)
            {
                builder.Append("&readerConfigPath=file:///" + Config.ReaderConfigFilePath.Replace(@"\", "/") + GlobalConstants.READER_CONFIG_JSON_FILE_NAME);
            }
            else
            {
                // When the config file is missing or dynamic config is off, the parameter carries
                // two quote characters, not an empty value.
                builder.Append("&readerConfigPath=\"\"");
            }
            builder.Append("&productAbsPath=");
            builder.Append("file:///");
            builder.Append(Config.ProductLocalFilePath.Replace(@"\", "/"));
            base.OpenFileWithQueryString(builder.ToString(), null, false);
            // ObjectID is also used once; it is cleared only after the URL has been opened.
            ProductsViewModel.Instance.ObjectID = string.Empty;
        }

        /// <summary>
        /// Second step of the launch chain: after the upload finishes, the product data is synced
        /// down, and the URL is built only when that completes.
        /// </summary>
        private void OnSyncAtProductLaunchComplete()
        {
            AnnotationsManager.Instance.SyncProductDataWithServer(this._strID, new Action(this.OnGetProductDataForUserComplete));
        }

        /// <summary>
        /// Calls the stored function as fn("token") on the WPF dispatcher. Invoke is synchronous,
        /// so the script has run before _responseFunction is cleared.
        /// </summary>
        private void OnTokenValidated(object sender, EventArgs e)
        {
            StringBuilder objStringBuilder = new StringBuilder();
            objStringBuilder.Append(this._responseFunction + "(\"" + LoginVM.Instance.Token + "\")");
            System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate
            {
                base.ExecuteScript(objStringBuilder.ToString());
            }));
            this._responseFunction = string.Empty;
        }

        /// <summary>
        /// Signed-in users with offline mode on and a network connection go through upload, then
        /// sync, then launch; everyone else launches at once. The bReadSessionData argument is not
        /// used here.
        /// </summary>
        protected override void OpenFile(bool bReadSessionData)
        {
            if ((LoginVM.Instance.UserInfo.Type != UserType.ANONYMOUS) && (Config.MReadOfflineEnabled && Network.IsAvailable))
            {
                AnnotationsManager.Instance.UpdateProductDataOnServer(base._strID, new Action(this.OnSyncAtProductLaunchComplete));
            }
            else
            {
                this.OnGetProductDataForUserComplete();
            }
        }

        /// <summary>
        /// Chooses how a URL from the page is shown: in the system browser, in a modal PDF or HTML
        /// dialog, or as a local file opened by the shell.
        /// </summary>
        private void OpenDialog(string strURL)
        {
            // The marker is matched case-insensitively anywhere in the URL; URLs with the marker
            // that are not http or https are dropped.
            if (strURL.ToLower().Contains("environmenttarget=win_browser"))
            {
                // Only a web address goes to the default browser; the shell would run any other target.
                Uri objBrowserURI;
                if (Uri.TryCreate(strURL, UriKind.Absolute, out objBrowserURI) && (objBrowserURI.Scheme == Uri.UriSchemeHttp || objBrowserURI.Scheme == Uri.UriSchemeHttps))
                    Process.Start(objBrowserURI.AbsoluteUri);
                return;
            }
            string productName = string.Empty;
            BaseDialog browserDialog = null;
            Uri objURI = new Uri(strURL);
            if (objURI.Scheme != Uri.UriSchemeFile)
            {
                string[] strArray = strURL.Split(new char[] { '.' });
                if (strArray[strArray.Length - 1] == "pdf")
                {
                    if (!PDFManager.Instance.IsAdobeReaderInstalled())
                    {
                        PDFManager.Instance.AskForReaderDownload();
                        return;
                    }
                    productName = Config.ApplicationName;
                    browserDialog = new PDFDialog();
                }
                else
                {
                    browserDialog = new BrowserDialog();
                    productName = Config.ApplicationName;
                }
            }
            else
            {
                // The extension comes from the local path with any '?' suffix removed, so
                // C:/p/42/doc.PDF gives "pdf".
                FileInfo info = new FileInfo(objURI.LocalPath.Split(new char[] { '?' })[0]);
                string strExtension = info.Extension.ToLower().Replace(".", string.Empty);
                if (strExtension != null)
                {
                    if (strExtension != "pdf")
                    {
                        // Local files other than pdf, htm and html get no dialog and are opened by
                        // the shell in the branch below.
                        if ((strExtension == "htm") || (strExtension == "html"))
                        {
                            productName = Config.ApplicationName;
                            browserDialog = new BrowserDialog();
                        }
                    }
                    else
                    {
                        if (!PDFManager.Instance.IsAdobeReaderInstalled())
                        {
                            PDFManager.Instance.AskForReaderDownload();
                            return;
                        }
                        // Local PDFs are titled with their file name; every other dialog uses the
                        // application name.
                        productName = info.Name;
                        browserDialog = new PDFDialog();
                    }
                }
            }
            if (browserDialog != null)
            {
                // The URL is loaded before the window settings are applied, and ShowDialog makes
                // the dialog modal and owned by this browser.
                browserDialog.Icon = new System.Drawing.Icon(CommonUtil.GetImageStreamFromAppResources(Config.FavIcon));
                browserDialog.Open(strURL);
                browserDialog.StartPosition = FormStartPosition.CenterScreen;
                browserDialog.Text = productName;
                browserDialog.ShowInTaskbar = false;
                if (Config.ChildWindowFullScreenMode)
                {
                    browserDialog.WindowState = FormWindowState.Maximized;
                }
                else
                {
                    browserDialog.WindowState = FormWindowState.Normal;
                }
                browserDialog.ShowDialog(this);
            }
            else
            {
                try
                {
                    // Only the book's own files are opened; the shell would run any other file the page names.
                    string strLocalPath = Path.GetFullPath(Uri.UnescapeDataString(objURI.LocalPath));
                    // The trailing backslash stops a sibling folder with a shared prefix from
                    // passing: with product 42, a file under the folder for 420 is rejected.
                    if (!strLocalPath.StartsWith(Path.GetFullPath(Config.ProductLocalFilePath + base._strID) + @"\", StringComparison.OrdinalIgnoreCase))
                        return;
                    Process process = Process.Start(strLocalPath);
                    // Looks up the file by its raw local path. When there is no match, Find
                    // returns a default pair whose Key is null, which IsNullOrEmpty catches.
                    KeyValuePair<string, string> pair = base._lstProcess.Find(delegate (KeyValuePair<string, string> obj) {
                        return obj.Key == objURI.LocalPath;
                    });
                    if (string.IsNullOrEmpty(pair.Key))
                    {
                        // The process's file description is recorded with the path, and
                        // CheckForProblematicProcesses is set so that closing checks these
                        // entries.
                        string description = process.MainModule.FileVersionInfo.FileDescription;
                        base.CheckForProblematicProcesses = true;
                        if ((objURI.LocalPath.IndexOf("http://") == -1) && (objURI.LocalPath.IndexOf("https://") == -1))
                        {
                            KeyValuePair<string, string> item = new KeyValuePair<string, string>(objURI.LocalPath, description);
                            base._lstProcess.Add(item);
                        }
                    }
                }
                catch (Win32Exception exception)
                {
                    // Only this one native error code produces a message; any other launch failure
                    // is ignored.
                    if (exception.NativeErrorCode == 0x483)
                    {
                        CommonUtil.ShowMessage(exception.Message);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// The saved event is raised through the base class only after the upload's callback runs.
        /// </summary>
        protected override void SaveDataForcefully()
        {
            AnnotationsManager.Instance.UpdateProductDataOnServer(base._strID, () => this.SendDataSavedForceFullyEvent());
        }

        /// <summary>
        /// Builds and runs fn(arg) directly, without the dispatcher used by the other response
        /// handlers. For a STRING, Data abc gives fn("abc"); and null gives fn("");.
        /// </summary>
        private void SendAnnotationData(object sender, AnnotationResponseEventArgs e)
        {
            StringBuilder stringBuilder = new StringBuilder();
            string strPrefix = "{\"annotations\": {\"object\":";
            string strSuffix = "}}";
            stringBuilder.Append(e.ResponseFunction);
            stringBuilder.Append("(");
            switch (e.DataType)
            {
                case JSPropertyType.STRING:
                    {
                        stringBuilder.Append(JsonConvert.SerializeObject(e.Data ?? string.Empty));
                        break;
                    }
                case JSPropertyType.JSON_OBJECT:
                    {
                        // Empty or null data becomes null, so the page receives {"annotations":
                        // {"object":null}}.
                        string s = e.Data;
                        if ((s == string.Empty) || (s == null))
                        {
                            s = "null";
                        }
                        // The wrapped text is parsed and the parsed object's text is appended, so
                        // invalid JSON in Data throws here before any script runs.
                        stringBuilder.Append(JsonConvert.DeserializeObject(strPrefix + s + strSuffix));
                        break;
                    }
                case JSPropertyType.ARRAY:
                case JSPropertyType.INT:
                    {
                        // ARRAY and INT data are inserted as raw text. A type not listed adds no
                        // argument, which gives fn();.
                        stringBuilder.Append(e.Data);
                        break;
                    }
            }
            stringBuilder.Append(");");
            base.ExecuteScript(stringBuilder.ToString());
        }

        /// <summary>
        /// Registers the page's message names, together with their handlers, on top of those the
        /// base class sets up.
        /// </summary>
        protected override void SetGeckoEventListeners()
        {
            base.SetGeckoEventListeners();
            Action<string> onSaveDataInProductsInfoTable = delegate (string strData) {
                // Both write messages turn on the base class's forced-save flag before passing the
                // data to the annotation manager.
                base.AllowDataSavingForcefully = true;
                AnnotationsManager.Instance.SaveDataInProductsInfoTable(strData);
            };
            Action<string> onUpdateDataInProductsInfoTable = delegate (string strData) {
                base.AllowDataSavingForcefully = true;
                AnnotationsManager.Instance.UpdateDataInProductsInfoTable(strData);
            };
            Action<string> onGetDataFromProductsInfoTable = delegate (string strData) {
                AnnotationsManager.Instance.FetchDataFromProductsInfoTable(strData);
            };
            Action<string> onStartRecording = delegate (string strData) {
                ProductResourcesManager.Instance.StartRecording(strData);
            };
            Action<string> onStopRecording = delegate (string strData) {
                ProductResourcesManager.Instance.StopRecording(strData);
            };
            Action<string> onDeleteResourceFile = delegate (string strData) {
                ProductResourcesManager.Instance.DeleteResourceFile(strData);
            };
            Action<string> onGetProductResourcesData = delegate (string strData) {
                ProductResourcesManager.Instance.GetProductResourcesData(strData);
            };
            Action<string> onGetResourceTypeData = delegate (string strData) {
                ProductResourcesManager.Instance.GetResourceTypeData(strData);
            };
            Action<string> onUpdateResourceSubmitStatus = delegate (string strData) {
                ProductResourcesManager.Instance.UpdateResourceSubmitStatus(strData);
            };
            Action<string> onPlayPauseReplayStopAudio = delegate (string strData) {
                ProductResourcesManager.Instance.PlayPauseReplayStopAudio(strData);
            };
            Action<string> onFindAudioDuration = delegate (string strData) {
                ProductResourcesManager.Instance.FindAudioDuration(strData);
            };
            Action<string> onPlaySpeech = delegate(string strData)
            {
                TextToSpeech.Instance.PlaySpeech(strData);
            };
            // Pause, resume and stop ignore the message payload.
            Action<string> onPauseSpeech = delegate (string strData) {
                TextToSpeech.Instance.PauseSpeech();
            };
            Action<string> onResumeSpeech = delegate (string strData) {
                TextToSpeech.Instance.ResumeSpeech();
            };
            Action<string> onStopSpeech = delegate (string strData) {
                TextToSpeech.Instance.StopSpeech();
            };
            Action<string> onStoreSapphireLog = delegate (string strData) {
                try
                {
                    // Expects description and stackTrace string fields; a missing field or bad
                    // JSON is silently ignored.
                    dynamic objLog = JsonConvert.DeserializeObject(strData);
                    HandleException.ExceptionLogging(Config.SapphireLogFilePath, " :: Sapphire :: " + objLog.description.Value, objLog.stackTrace.Value, Config.WriteLog);
                }
                catch
                {
                }
            };
            Action<string> onValidateToken = delegate (string strJSON) {
                dynamic objRequest = JsonConvert.DeserializeObject(strJSON);
                // The token is not returned here; ValidateToken eventually raises
                // OnTokenValidated, which answers the stored function.
                this._responseFunction = (string)objRequest.responseFunction.Value;
                LoginVM.Instance.ValidateToken("sapphire");
            };
            Action<string> onLaunchPage = delegate (string json) {
                try
                {
                    dynamic objPage = JsonConvert.DeserializeObject(json);
                    // Expects internalProductPageNo in the form "A/B", so "123/7" calls
                    // LaunchPage("123", "7"); a value without a slash throws, and the exception is
                    // swallowed.
                    ProductsViewModel.Instance.LaunchPage(objPage.internalProductPageNo.Value.ToString().Split('/')[0].ToString(), objPage.internalProductPageNo.Value.ToString().Split('/')[1].ToString());
                }
                catch
                {
                }
            };
            base.AddMessageEventListener("saveDataInProductsInfoTable", onSaveDataInProductsInfoTable);
            base.AddMessageEventListener("updateDataInProductsInfoTable", onUpdateDataInProductsInfoTable);
            base.AddMessageEventListener("getDataFromProductsInfoTable", onGetDataFromProductsInfoTable);
            base.AddMessageEventListener("startRecording", onStartRecording);
            base.AddMessageEventListener("stopRecording", onStopRecording);
            base.AddMessageEventListener("deleteResourceFile", onDeleteResourceFile);
            base.AddMessageEventListener("GetResourceTypeData", onGetResourceTypeData);
            base.AddMessageEventListener("GetProductResourcesData", onGetProductResourcesData);
            base.AddMessageEventListener("UpdateResourceSubmitStatus", onUpdateResourceSubmitStatus);
            base.AddMessageEventListener("PlayPauseReplayStopAudio", onPlayPauseReplayStopAudio);
            base.AddMessageEventListener("FindAudioDuration", onFindAudioDuration);
            base.AddMessageEventListener("PlaySpeech", onPlaySpeech);
            base.AddMessageEventListener("PauseSpeech", onPauseSpeech);
            base.AddMessageEventListener("ResumeSpeech", onResumeSpeech);
            base.AddMessageEventListener("StopSpeech", onStopSpeech);
            base.AddMessageEventListener("storeSapphireLog", onStoreSapphireLog);
            base.AddMessageEventListener("validateToken", onValidateToken);
            base.AddMessageEventListener("launchPage", onLaunchPage);
            // Hooks up window interception, so new-window requests reach OpenDialog.
            base.CreateWindow2 += new EventHandler<GeckoCreateWindow2EventArgs>(this.browser_CreateWindow2);
        }

        /// <summary>
        /// Because _bSynced is set just before the test, a close happens whenever the event asks
        /// for one and the page has finished loading. Otherwise only the reader UI is unblocked,
        /// and any exception is swallowed.
        /// </summary>
        private void UnblockUI(object sender, MReadBrowserEventArgs e)
        {
            try
            {
                base._bSynced = true;
                if (e.CloseBrowser && base._bLoaded && base._bSynced)
                {
                    this.CloseBrowserOnSyncComplete();
                    MReadManager.Instance.UnblockReaderUI();
                }
                else
                {
                    this.UnblockReaderUI();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The data is JSON-serialized, so a string "12.5" arrives as fn("12.5") with no trailing
        /// semicolon. The script runs synchronously on the WPF dispatcher because these events can
        /// arrive from other threads.
        /// </summary>
        private void InvokeReaderMethodWithResponseData(object sender, ReaderResponseEventArgs e)
        {
            StringBuilder sbScriptToExecute = new StringBuilder();
            sbScriptToExecute.Append(e.ResponseFunction);
            sbScriptToExecute.Append("(");
            sbScriptToExecute.Append(JsonConvert.SerializeObject(e.Data));
            sbScriptToExecute.Append(")");
            System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate
            {
                base.ExecuteScript(sbScriptToExecute.ToString());
            }));
        }
    }
}
