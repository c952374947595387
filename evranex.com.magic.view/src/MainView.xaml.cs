/*
 * Main window that loads tenant settings, shows a splash screen, sets up the embedded Gecko
 * browser engine, and moves keyboard focus to the message text box whenever a view model asks for
 * it. On load it closes the splash, binds popup visibility and reader download progress to
 * view-model properties, and stays topmost for one second. Closing happens in stages: while
 * problematic processes must be checked, the close is cancelled and the processes are queried
 * first. After that, each pending task (forced data save, download cancellation) is counted, a
 * progress window is shown, and the application shuts down once the completion events report that
 * nothing is left. Reader update confirmations are held back by a one-second timer until the
 * filter view has loaded when a persistent login exists.
 */
using evranex.Properties;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Data;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using evranex.com.magic.events;
using evranex.com.magic.vm;
using evranex.com.magic.vm.externalComponents;
using evranex.com.magic.config;
using evranex.com.magic.converter;
using evranex.com.magic.enums;
using evranex.com.magic.model;
using evranex.com.utils;
using System.Windows.Interop;
using System.Windows.Resources;
using Gecko;
using System.IO;
using System.Threading;
using System.Net.NetworkInformation;
using MvvmFoundation.Wpf;
using System.Windows.Forms;
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json;
using Application = System.Windows.Application;
using ProgressBar = System.Windows.Controls.ProgressBar;

namespace evranex.com.magic.view
{
    /// <summary>
    /// Interaction logic for MainView.xaml
    /// </summary>  
    public partial class MainView : Window
    {
        #region Private Variables
        /// <summary>
        /// The instance of the reader used to hookup the confirmation event when we need to confirm 
        /// to the user that the reader needs to be updated.
        /// </summary>
        private Reader _objReader;

        /// <summary>
        /// The VM for all products. We use this to shot/lisen to the event for confirming the cancellation of downloads.
        /// </summary>
        private ProductsViewModel _objProductsVM;

        /// <summary>
        /// The custom splash screen that we display when the application starts.
        /// </summary>
        private SplashScreen _objSplashScreen;

        /// <summary>
        /// We use this screen to display the closing progress to the user when he closes the application.
        /// </summary>
        private AppCloseProgress _objCloseScreen;

        /// <summary>
        /// Indicates if the product data was successfully saved or not. 
        /// This should be set by default if the product data had been saved already. Valid only when the config flag AllowDataSavingForcefully is true.
        /// </summary>
        private bool _bProductDataSessionSaved = true;

        /// <summary>
        /// Keeps the count of the total closing tasks to be performed before closing the application
        /// </summary>
        private int _iTasksCompletedCount, _iTotalTasks;
        #endregion

        /// <summary>
        /// Created on the first browser download and reused afterwards, so every download is
        /// registered with the same download manager instance.
        /// </summary>
        private nsIDownloadManager _objDownloadMan;
        #region Constructor
        public MainView()
        {
            // Runs before InitializeComponent, so the tenant values in Config and the company
            // screen visibility are already set when the XAML is built.
            DecideCompanyNameVisibility();
            try
            {

                InitializeComponent();
            }
            catch (Exception) { throw; }
            // The splash cannot be closed by the user at this point; Window_Loaded allows closing
            // again and closes it.
            _objSplashScreen = new SplashScreen();
            _objSplashScreen.AllowClosing(false);
            _objSplashScreen.ShowWindow();

            // Xpcom is initialized inside this call, before any browser preference is written.
            InitializeGecko();

            // These are static events, so the subscriptions last for the lifetime of the
            // publishing types. Every handler below uses the same rule: focus TxtMessage only
            // while the message popup is shown and the privacy policy view is hidden.
            SyncVM.focusControlevent += SyncVM_focusControlevent;

            LoginVM.Focusmanagaerlogin += LoginVM_Focusmanagaerlogin;
            Reader.focusmanagerreader += Reader_focusmanagerreader;
            AppUpgrade.appupgradefocus += AppUpgrade_appupgradefocus;
            SplashScreen.ShowViewEvent += SplashScreen_ShowViewEvent;

            NucleiBundleVM.Instance.UpdateLayOut += Instance_UpdateLayOut;
        }

        private void DecideCompanyNameVisibility()
        {
            // If the file is missing or parses to null, the company screen is shown. If the file
            // exists but is empty, visibility is left unchanged.
            if (File.Exists(Config.TenantInfo))
            {
                string strdata = System.IO.File.ReadAllText(Config.TenantInfo);
                if (!string.IsNullOrEmpty(strdata))
                {
                    // Deserializing without a target type gives a JSON token, read here through
                    // dynamic member access using the keys as they are spelled.
                    dynamic overview = JsonConvert.DeserializeObject(strdata);
                    if (overview != null)
                    {
                        Config.Tenant = overview.tenatName.Value;
                        Config.AppID = overview.appId.Value;
                        Config.DomainURL = "http://" + overview.tenantPrimaryDomain.Value + "/";
                        ComponentVisibilityManager.Instance.CompanyScreenVisibility = false;
                    }
                    else
                    {
                        ComponentVisibilityManager.Instance.CompanyScreenVisibility = true;
                    }
                }
            }
            else
            {
                ComponentVisibilityManager.Instance.CompanyScreenVisibility = true;
            }
        }


        /// <summary>
        /// Same focus rule as the other view-model focus handlers; this one is raised by the bundle
        /// view model.
        /// </summary>
        private void Instance_UpdateLayOut(object sender, EventArgs e)
        {
            if (PopupViewModel.Instance.DisplayMessagePopup && ComponentVisibilityManager.Instance.PrivacyPolicyViewVisibility == false)
            {
                Keyboard.Focus(TxtMessage);
            }
        }

        // The splash screen hands over to this window once the upgrade is done with.
        private void SplashScreen_ShowViewEvent(object sender, EventArgs e)
        {
            // Brings this window to the foreground once the splash screen hands control over.
            Activate();
        }

        private void AppUpgrade_appupgradefocus(object sender, EventArgs e)
        {
            if (PopupViewModel.Instance.DisplayMessagePopup && ComponentVisibilityManager.Instance.PrivacyPolicyViewVisibility == false)
            {
                Keyboard.Focus(TxtMessage);
            }
        }

        private void Reader_focusmanagerreader(object sender, EventArgs e)
        {
            if (PopupViewModel.Instance.DisplayMessagePopup && ComponentVisibilityManager.Instance.PrivacyPolicyViewVisibility == false)
            {
                Keyboard.Focus(TxtMessage);
            }
        }

        private void LoginVM_Focusmanagaerlogin(object sender, EventArgs e)
        {
            if (PopupViewModel.Instance.DisplayMessagePopup && ComponentVisibilityManager.Instance.PrivacyPolicyViewVisibility == false)
            {
                Keyboard.Focus(TxtMessage);
            }
        }

        private void SyncVM_focusControlevent(object sender, EventArgs e)
        {
            if (PopupViewModel.Instance.DisplayMessagePopup && ComponentVisibilityManager.Instance.PrivacyPolicyViewVisibility == false)
            {
                Keyboard.Focus(TxtMessage);
            }
        }

        #region Gecko

        private void InitializeGecko()
        {
            // Must run before any GeckoPreferences access, because preferences belong to the
            // initialized engine.
            Xpcom.Initialize(Config.XULRunnerPath);
            string userAgent = "Mozilla/5.0 (Windows; U; Windows NT 6.1; pl; rv:1.9.1) Gecko/20090624 Firefox/3.5 (.NET CLR 3.5.30729); Desktop";
            // Every page loaded by the embedded browser sees this fixed user agent string.
            GeckoPreferences.User["general.useragent.override"] = userAgent;
            GeckoPreferences.User["full-screen-api.enabled"] = true;
            try
            {
                // The file holds a comma-separated list used as the trusted URIs for automatic
                // NTLM authentication.
                if (File.Exists(Config.WhiteListPath))
                {
                    string strWhiteListurl = File.ReadAllText(Config.WhiteListPath);
                    GeckoPreferences.User["network.automatic-ntlm-auth.trusted-uris"] = strWhiteListurl;
                }
                else
                {
                    // A missing file is created with a default comma-separated list. The
                    // preference is not set in this branch; the written list is applied on a later
                    // start, when the file exists.
                    using (FileStream fs = File.Create(Config.WhiteListPath))
                    {
                        string defaultWhiteList = @"sso.school-portal.example,content.vendor-portal.example,sts.school-portal.example,staging-sso.school-portal.example,shop.school-portal.example";
                        Byte[] whiteListBytes = new System.Text.UTF8Encoding(true).GetBytes(defaultWhiteList);
                        fs.Write(whiteListBytes, 0, whiteListBytes.Length);

                    }
                }

            }
            catch (Exception ex)
            {
                // Any read or write failure is only logged, and startup continues with the
                // remaining preferences.
                HandleException.ExceptionLogging(Config.LogFile, "WhiteListurl ==> ReadLanConfigurationFile() ::: " + ex.Message, string.Empty, Config.WriteLog);
            }
            GeckoPreferences.User["security.fileuri.strict_origin_policy"] = false;
            // A value of 0 disables the slow-script timeout, so long-running page scripts are not
            // interrupted.
            GeckoPreferences.User["dom.max_script_run_time"] = 0;
            GeckoPreferences.Default["extensions.blocklist.enabled"] = false;
            // With silent printing off, printing from the browser shows the print dialog.
            GeckoPreferences.User["print.always_print_silent"] = false;
            GeckoPreferences.User["browser.download.manager.showAlertOnComplete"] = true;
            GeckoPreferences.User["mousewheel.with_control.action"] = -1;

            // Downloads that the browser passes to its launcher dialog are handled by
            // LauncherDialog_Download instead.
            LauncherDialog.Download += LauncherDialog_Download;
        }

        /// <summary>
        /// Asks for a target folder, registers the download with the download manager, and saves
        /// the source to the chosen file through nsIWebBrowserPersist. Any exception shows the file
        /// download error message.
        /// </summary>
        void LauncherDialog_Download(object sender, LauncherDialogEvent e)
        {
            try
            {
                var sourceUri = Gecko.IOService.CreateNsIUri(e.Url);
                FolderBrowserDialog objFBD = new FolderBrowserDialog();
                if (objFBD.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
                {
                    // Cancelling the folder dialog drops the download without any message.
                    return;
                }
                var targetUri = Gecko.IOService.CreateNsIUri(new Uri(objFBD.SelectedPath + "\\" + e.Filename).AbsoluteUri);

                nsAString displayname = new nsAString(Path.GetFileName(objFBD.SelectedPath + "\\" + e.Filename));
                var persist = Xpcom.CreateInstance<nsIWebBrowserPersist>("@mozilla.org/embedding/browser/nsWebBrowserPersist;1");
                if (_objDownloadMan == null)
                {
                    //instance of nsIDownloadManager to access datasources
                    _objDownloadMan = Xpcom.CreateInstance<nsIDownloadManager>("@mozilla.org/download-manager;1");
                }
                //Adds a new download to the Download Manager so it can be tracked.
                nsIDownload dl = _objDownloadMan.AddDownload(0,
                                                            sourceUri, targetUri, displayname,
                                                            e.Mime, 0,
                                                            null, persist, false);
                // The persist only starts saving when the download was registered.
                if (dl != null)
                {
                    uint constFlag = 16418;

                    persist.SetPersistFlagsAttribute(constFlag);
                    // The download object acts as the persist's progress listener, so the download
                    // manager tracks the save's progress.
                    nsIWebProgressListener listener = dl;
                    persist.SetProgressListenerAttribute(listener);
                    persist.SaveURI(sourceUri, null, null, null, null, (nsISupports)targetUri, null);
                }
            }
            catch
            {
                CommonUtil.ShowMessage(Properties.Resources.FILE_DOWNLOAD_ERROR);
            }
        }
        #endregion
        #endregion

        #region Events

        /// <summary>
        /// Runs once the window has loaded. It closes the splash, wires the closing and reader
        /// events, binds popups and the progress bar, and starts a one-second timer that ends the
        /// temporary topmost state.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Topmost = true;
            this.Title = Config.ApplicationName;
            // Must be assigned before SetEvents, which subscribes to events on this view model.
            _objProductsVM = MainViewModel.Instance.ProductsVM;
            SetEvents();
            // Closing has to be allowed again first, because the constructor blocked it.
            _objSplashScreen.AllowClosing(true);
            _objSplashScreen.Close();
            _objSplashScreen = null;

            //bind the VM properties to the UI
            MessagePopUp.SetBinding(Grid.VisibilityProperty,
                CommonUtil.GetBinding("DisplayMessagePopup",
                                        new BoolToVisibilityConverter(),
                                        MainViewModel.Instance.PopupManager,
                                        PropertyType.property));

            //Binding the PSS Popup visibility
            this.GrdPssView.SetBinding(Grid.VisibilityProperty, CommonUtil.GetBinding("PssPopupVisibility", new BoolToVisibilityConverter(), PssViewModel.Instance, PropertyType.property));
            // The PSS and PSSX popup grids follow their boolean visibility flags through the same
            // converter.
            this.GrdPssxView.SetBinding(Grid.VisibilityProperty, CommonUtil.GetBinding("PssxPopupVisibility", new BoolToVisibilityConverter(), PssViewModel.Instance, PropertyType.property));

            // The reader download progress bar follows ProgressBarValue on the popup manager; no
            // converter is used.
            pbReaderDownloadStatus.SetBinding(ProgressBar.ValueProperty,
                        CommonUtil.GetBinding("ProgressBarValue",
                        MainViewModel.Instance.PopupManager,
                        PropertyType.field));

            DispatcherTimer objTimer = new DispatcherTimer();
            objTimer.Interval = new TimeSpan(0, 0, 1);
            objTimer.Tick += new EventHandler(objTimer_Tick);
            objTimer.Start();
            this.Activate();
        }

        /// <summary>
        /// Runs one time only: the handler detaches and stops its own timer, then drops Topmost so
        /// other windows can come to the front again.
        /// </summary>
        private void objTimer_Tick(object sender, EventArgs e)
        {
            DispatcherTimer objOldTimer = (DispatcherTimer)sender;
            objOldTimer.Tick -= new EventHandler(objTimer_Tick);
            objOldTimer.Stop();
            this.Topmost = false;
            this.Activate();
        }

        /// <summary>
        /// Manages all events for this view.
        /// </summary>
        private void SetEvents()
        {
            // Attached only after load, so closing the window before Window_Loaded does not go
            // through the staged shutdown.
            Closing += OnApplicationExiting;
            _objProductsVM.ProductsDownloadCancelled += OnProductsDownloadCancelled;
            Reader.ConfirmReaderDownload += Reader_ConfirmReaderDownload;
            PopupViewModel.Instance.UpdateLayOut += UpdateLayOut;
        }


        /// <summary>
        /// Dispatcher.Invoke runs the layout refresh synchronously on the UI thread, so the event
        /// can be raised from any thread.
        /// </summary>
        private void UpdateLayOut(object sender, EventArgs e)
        {
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
          {
              MessagePopUp.UpdateLayout();
              MainGrid.UpdateLayout();
          }));
        }

        /// <summary>
        /// Handles all taks pending before closing the application.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnApplicationExiting(object sender, CancelEventArgs e)
        {
            // First stage: the close is cancelled and the process list is requested.
            // OnProblematicProcessesDataReceived decides whether to shut down.
            if (_objProductsVM.CheckForProblematicProcesses)//Skipping this while performing regular checks.
            {
                e.Cancel = true;
                // A new subscription is added on each attempt; the handler removes itself when it
                // runs.
                _objProductsVM.BookReader.ProblematicProcessesDataReceived += new EventHandler<ProblematicProcessesEventArgs>(OnProblematicProcessesDataReceived);
                _objProductsVM.GetProblematicProcesses();
            }
            else
            {
                // Second stage: the window hides and the handler detaches, so a later Close or
                // Shutdown does not come back here.
                Hide();
                _objCloseScreen = new AppCloseProgress();
                _objCloseScreen.AllowClosing(false);
                Closing -= OnApplicationExiting;

                if (_objProductsVM.AllowDataSavingForcefully)
                {
                    // Marked unsaved so TaskComplete waits for the save event before exiting.
                    _bProductDataSessionSaved = false;
                    e.Cancel = true;
                    _iTotalTasks++;
                    // Subscribed before the save starts, so a save that completes during the call
                    // is not missed.
                    _objProductsVM.BookReader.DataForcefullySavedEvent += BookReader_DataForcefullySavedEvent;
                    _objProductsVM.ForcefullySaveBookData();
                }

                // Each pending task cancels the close and adds one to the total. Example: with
                // both a save and downloads pending, the total is 2, and each completion adds 50%
                // to the progress bar.
                if (_objProductsVM.IsAnyDownloadInProgress)
                {
                    e.Cancel = true;
                    _iTotalTasks++;
                    _objProductsVM.CancelAllDownloads(true);
                }

                //This else part will not be executed while cancelling the closing attempt.
                if (e.Cancel)
                {
                    _objCloseScreen.ShowWindow();
                }
                else
                {
                    // With no pending task, the application shuts down at once without showing the
                    // progress window.
                    Application.Current.Shutdown();
                }
            }
        }

        /// <summary>
        /// Shuts down the application if there are no problematic processes running.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnProblematicProcessesDataReceived(object sender, ProblematicProcessesEventArgs e)
        {
            // Detached first so repeated close attempts do not stack handlers.
            _objProductsVM.BookReader.ProblematicProcessesDataReceived -= OnProblematicProcessesDataReceived;

            List<string> lstProblematicProcessesNames = e.ProblematicProcessNames;
            if (lstProblematicProcessesNames.Count == 0)
            {
                _objProductsVM.CheckForProblematicProcesses = false;
                Application.Current.Shutdown();
            }
            else
            {
                // The window stays open and the check flag stays set, so the next close attempt
                // queries the processes again.
                MainViewModel.Instance.ShowProductResourcesLockedMessage(lstProblematicProcessesNames);
            }
        }

        /// <summary>
        /// Handles necessary closing tasks after product data is saved forcefully.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BookReader_DataForcefullySavedEvent(object sender, DataSavedForceFullyEventArgs e)
        {
            // Set before TaskComplete so the exit check sees the save as finished.
            _bProductDataSessionSaved = true;

            // Progress counts only when a save was actually needed and tasks were counted; the
            // total check also keeps the division from dividing by zero.
            if (e.DataSavingWasRequired && _iTotalTasks > 0)
            {
                _iTasksCompletedCount++;
                int iPercent = (_iTasksCompletedCount * 100) / _iTotalTasks;
                _objCloseScreen.UpdateProgressbar(iPercent);
            }

            TaskComplete();
        }

        /// <summary>
        /// Handles the closing tasks when all the products downloads are cancelled.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnProductsDownloadCancelled(object sender, EventArgs e)
        {
            // This handler is subscribed for the window's lifetime. The task total is nonzero only
            // after a closing attempt, so progress is updated only then.
            if (_iTotalTasks > 0)
            {
                _iTasksCompletedCount++;
                int iPercent = (_iTasksCompletedCount * 100) / _iTotalTasks;
                // The worker thread only marshals back to the dispatcher, where the progress bar
                // is updated and the delayed exit is started.
                ThreadStart start = delegate ()
                {
                    this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(
                        delegate ()
                        {
                            _objCloseScreen.UpdateProgressbar(iPercent);
                            ExitApplication();
                        }));
                };
                new Thread(start).Start();
            }
            TaskComplete();
        }

        /// <summary>
        /// Every time a closing attempt finishes a particular closing task this method is called to see if we have finished the closing of application in totality.
        /// </summary>
        private void TaskComplete()
        {
            // Exits only after both the save flag and the download state allow it, so the
            // completion events may arrive in any order.
            if (_bProductDataSessionSaved && !_objProductsVM.IsAnyDownloadInProgress)
            {
                ExitApplication();
            }
        }

        /// <summary>
        /// Courtesy of some issues with displaying the set priority constraints on processes, we delay the closing of application
        /// This is also possible to show the progress that we have finished closing tasks.
        /// </summary>
        private void ExitApplication()
        {
            // Shutdown is delayed by one second through tmrAppQuit_Tick, which leaves the final
            // progress visible on the close screen.
            DispatcherTimer objTimer = new DispatcherTimer();
            objTimer.Interval = new TimeSpan(0, 0, 1);
            objTimer.Tick += new EventHandler(tmrAppQuit_Tick);
            objTimer.Start();
        }

        /// <summary>
        /// Closes the entire application after a short delay to display how we are closing the application.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tmrAppQuit_Tick(object sender, EventArgs e)
        {
            DispatcherTimer objTimer = (DispatcherTimer)sender;
            // Stopped so the tick runs only once.
            objTimer.Stop();
            Application.Current.Shutdown();
        }

        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }

        /// <summary>
        /// Pops up a Yes/No dialog box to the user for confirming download of reader.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Reader_ConfirmReaderDownload(object sender, EventArgs e)
        {
            // The reader that raised the event is kept so the dialog's Yes and No actions call
            // back into it.
            _objReader = (Reader)sender;

            // The confirmation is not shown here. The timer handler checks once per second whether
            // it can be shown yet.
            DispatcherTimer objTimer = new DispatcherTimer();
            objTimer.Interval = new TimeSpan(0, 0, 1);
            objTimer.Tick += new EventHandler(objReaderUpdateConfirmationTimer_Tick);
            objTimer.Start();
            this.Activate();
        }

        /// <summary>
        /// Pops up a Yes/No dialog box to the user to confirm for downloading the reader application.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void objReaderUpdateConfirmationTimer_Tick(object sender, EventArgs e)
        {

            try
            {
                DispatcherTimer objTimer = (DispatcherTimer)sender;

                // Stopped on every tick; the timer is restarted only while the filter view is
                // still loading.
                objTimer.Stop();

                // With a persistent login, the dialog waits until the filter view has loaded;
                // without one, it is shown on the first tick.
                if (CommonUtil._bPersistentLogIn)
                {
                    if (FiltersViewModel.Instance.FilterViewLoaded)
                    {
                        // Detached before the dialog so the confirmation is shown only once.
                        objTimer.Tick -= new EventHandler(objReaderUpdateConfirmationTimer_Tick);

                        MessageBoxManager.Yes = Properties.Resources.UPDATE_CONTENT_TEXT;
                        MessageBoxManager.No = Properties.Resources.NOT_NOW_CONTENT_TEXT;
                        // The custom Yes and No captions are registered only around this
                        // ShowMessage call and unregistered after it returns.
                        MessageBoxManager.Register();

                        Action actConfirm = () => { _objReader.ReaderDownloadConfirmed(); };
                        Action actDeny = () => { _objReader.ReaderDownloadDenied(); };
                        // Yes calls ReaderDownloadConfirmed on the stored reader, and No calls
                        // ReaderDownloadDenied.
                        CommonUtil.ShowMessage(Properties.Resources.READER_UPDATE_CONFIRMATION_MSG_TEXT,
                                   MessageBoxButton.YesNo,
                                   actConfirm, actDeny);
                        MessageBoxManager.Unregister();
                    }
                    else
                    {
                        objTimer.Start();
                    }
                }
                else if (!CommonUtil._bPersistentLogIn)
                {
                    objTimer.Tick -= new EventHandler(objReaderUpdateConfirmationTimer_Tick);
                    MessageBoxManager.Yes = Properties.Resources.UPDATE_CONTENT_TEXT;
                    MessageBoxManager.No = Properties.Resources.NOT_NOW_CONTENT_TEXT;
                    MessageBoxManager.Register();

                    Action actConfirm = () => { _objReader.ReaderDownloadConfirmed(); };
                    Action actDeny = () => { _objReader.ReaderDownloadDenied(); };
                    CommonUtil.ShowMessage(Properties.Resources.READER_UPDATE_CONFIRMATION_MSG_TEXT,
                               MessageBoxButton.YesNo,
                               actConfirm, actDeny);
                    MessageBoxManager.Unregister();
                }
                else
                {
                    objTimer.Start();
                }
            }
            catch (Exception ex)
            {
                // The timer is already stopped, so an exception here ends the confirmation attempt
                // after it is logged.
                HandleException.ExceptionLogging(Config.LogFile, "MainView ==> objReaderUpdateConfirmationTimer_Tick() ::: " + ex.Message, string.Empty, Config.WriteLog);
            }

        }

        #endregion

        #region  MainView is loaded and activated



        private void Window_Activated(object sender, EventArgs e)
        {
            // Auto-sync is checked on every activation, including the Activate calls made during
            // load.
            if (Config.AllowAutoSync == false)
            {
                return;
            }

            // The last-sync check runs only when a persistent login file exists, the network is
            // up, login is allowed, and the sync flag is not set.
            if (File.Exists(Config.PersistentLogIn) && Network.IsAvailable && LoginVM.Instance.AllowLogin && !(SyncVM.Instance.SyncFlag))
            {
                SyncVM.Instance.CheckLastSync();
            }
        }

        #endregion

        private void MessagePopUp_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Focus moves to the message box whenever the popup becomes visible, regardless of the
            // privacy policy view.
            if (PopupViewModel.Instance.DisplayMessagePopup)
            {
                Keyboard.Focus(TxtMessage);
            }
        }

        private void TxtMessage_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Moving focus away from the message box hides the popup. Together with the focus
            // handlers above, clicking or tabbing away from the popup dismisses it.
            PopupViewModel.Instance.DisplayMessagePopup = false;
        }
    }
}
