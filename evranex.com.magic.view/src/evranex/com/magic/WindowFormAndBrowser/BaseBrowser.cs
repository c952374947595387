using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using Gecko;
using Gecko.IO;
using evranex.com.magic.events;
using evranex.com.magic.vm;

namespace evranex.com.magic.WindowFormAndBrowser
{
    /// <summary>
    /// The reader's browser: opens a book's reader page, keeps track of the programs the book opened, saves the book's
    /// data when asked and closes the book when its page asks. The reader's screen is locked while a book loads or closes.
    /// </summary>
    public abstract class BaseBrowser : ExtendedGeckoWebBrowser
    {
        protected bool _bDeleteLauncherAfterLaunching;
        protected bool _bLoaded;
        protected bool _bSynced;
        protected string _strID;
        protected string _strKey;
        protected string _strType;
        protected string _strReaderThemeID;

        /// <summary>
        /// The files the book opened in other programs: the file's path and the program's description.
        /// </summary>
        protected List<KeyValuePair<string, string>> _lstProcess = new List<KeyValuePair<string, string>>();

        private bool _bKeepLauncherInHistory;
        private bool _bAllowDataSavingForcefully;
        private bool _bCheckForProblematicProcesses;

        public event EventHandler OnClose;
        public event EventHandler AllowDataSavingChanged;
        public event EventHandler CheckForProblematicProcessesPropertyChanged;

        /// <summary>
        /// Raised once for the save asked for by ForcefullySaveData; its handlers are then removed.
        /// </summary>
        public event EventHandler<DataSavedForceFullyEventArgs> OnDataSavedForcefully;

        protected BaseBrowser()
        {
            DocumentCompleted += OnDocumentComplete;
            SetGeckoEventListeners();
        }

        /// <summary>
        /// True while the book holds data not yet sent to the server.
        /// </summary>
        public bool AllowDataSavingForcefully
        {
            get { return _bAllowDataSavingForcefully; }
            set { _bAllowDataSavingForcefully = value; AllowDataSavingChanged?.Invoke(this, EventArgs.Empty); }
        }

        /// <summary>
        /// True once the book has opened files in other programs.
        /// </summary>
        public bool CheckForProblematicProcesses
        {
            get { return _bCheckForProblematicProcesses; }
            set { _bCheckForProblematicProcesses = value; CheckForProblematicProcessesPropertyChanged?.Invoke(this, EventArgs.Empty); }
        }

        /// <summary>
        /// Opens a book; the reader's screen stays locked until its page has loaded.
        /// </summary>
        public void Open(string strID, string strTitle, string strType, string strKey, bool bReadSessionData, string strReaderThemeID)
        {
            _strID = strID;
            _strType = strType;
            _strKey = strKey;
            _strReaderThemeID = strReaderThemeID;
            Text = strTitle;
            _bLoaded = _bSynced = false;
            MReadManager.Instance.BlockReaderUI();
            OpenFile(bReadSessionData);
        }

        protected abstract void OpenFile(bool bReadSessionData);

        protected abstract void SaveDataForcefully();

        /// <summary>
        /// Opens the reader's address (which carries the user's token); with _bDeleteLauncherAfterLaunching it is taken
        /// out of the history once loaded, unless bKeepInHistory. strPostData, when given, is posted as a form.
        /// </summary>
        protected void OpenFileWithQueryString(string strURL, string strPostData, bool bKeepInHistory)
        {
            _bKeepLauncherInHistory = bKeepInHistory;
            if (strPostData == null)
            {
                Navigate(strURL);
                return;
            }
            MimeInputStream objHeaders = MimeInputStream.Create();
            objHeaders.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            MimeInputStream objPostData = MimeInputStream.Create();
            objPostData.AddContentLength = true;
            objPostData.SetData(strPostData);
            Navigate(strURL, GeckoLoadFlags.None, null, objPostData, objHeaders);
        }

        /// <summary>
        /// The page has loaded: it gets the ExternalInterface through which it sends its messages.
        /// </summary>
        protected virtual void OnDocumentComplete(object sender, EventArgs e)
        {
            AddExternalInterface();
            if (_bDeleteLauncherAfterLaunching && !_bKeepLauncherInHistory)
                History.Clear();
        }

        /// <summary>
        /// The page's "closeBook" message locks the reader's screen and closes the book.
        /// </summary>
        protected virtual void SetGeckoEventListeners()
        {
            AddMessageEventListener("closeBook", strData =>
            {
                MReadManager.Instance.BlockReaderUI();
                CloseBrowser();
            });
        }

        /// <summary>
        /// Unloads the book and tells the view it is closed; the book's ID stays until the next Open, so its data can
        /// still be sent to the server.
        /// </summary>
        protected virtual void CloseBrowser()
        {
            Navigate("about:blank");
            OnClose?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Sends the book's unsaved data now; OnDataSavedForcefully says when it is done and whether any was unsaved.
        /// </summary>
        public void ForcefullySaveData()
        {
            if (AllowDataSavingForcefully)
                SaveDataForcefully();
            else
                SendDataSavedForceFullyEvent();
        }

        protected void SendDataSavedForceFullyEvent()
        {
            bool bDataSavingWasRequired = AllowDataSavingForcefully;
            AllowDataSavingForcefully = false;
            EventHandler<DataSavedForceFullyEventArgs> handler = OnDataSavedForcefully;
            OnDataSavedForcefully = null;
            handler?.Invoke(this, new DataSavedForceFullyEventArgs(bDataSavingWasRequired));
        }

        /// <summary>
        /// The programs the book opened files in that still run: the book cannot close while they hold its files.
        /// </summary>
        public List<string> FindProblematicProcesses()
        {
            List<string> lstRunning = Process.GetProcesses().Select(GetDescription).ToList();
            return _lstProcess.Select(objPair => objPair.Value).Where(lstRunning.Contains).Distinct().ToList();
        }

        public void ClearProcessList()
        {
            _lstProcess.Clear();
            CheckForProblematicProcesses = false;
        }

        public void UnblockReaderUI()
        {
            MReadManager.Instance.UnblockReaderUI();
        }

        private static string GetDescription(Process objProcess)
        {
            try
            {
                return objProcess.MainModule.FileVersionInfo.FileDescription;
            }
            catch (Win32Exception)
            {
                return null; // a process of the system or of another user, which this one may not read
            }
        }
    }
}
