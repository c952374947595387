using System;
using System.IO;
using MvvmFoundation.Wpf;
using evranex.com.magic.config;
using evranex.com.magic.events;
using evranex.com.magic.vm.Properties;

namespace evranex.com.magic.vm
{
    /// <summary>
    /// The library sync: a sign-in that refreshes the library of the user already signed in.
    /// </summary>
    public class SyncVM : ObservableObject
    {
        public static SyncVM Instance { get; } = new SyncVM();

        /// <summary>
        /// Raised when the sync shows its message, so the main window gives the message the focus.
        /// </summary>
        public static event EventHandler focusControlevent;

        /// <summary>
        /// Raised when a sync starts, so the library counts its filters anew.
        /// </summary>
        public event EventHandler ResetFilterViewCount;

        private SyncVM()
        {
            ServiceManager.Instance.TokenReceived += Instance_TokenReceived;
        }

        private bool _bSyncFlag;
        /// <summary>
        /// True while a sync runs; the sign-in then keeps the library in view instead of showing it anew.
        /// </summary>
        public bool SyncFlag { get { return _bSyncFlag; } set { _bSyncFlag = value; RaisePropertyChanged("SyncFlag"); } }

        /// <summary>
        /// Ends the sync; a successful one records its time in the file Config names.
        /// </summary>
        public void OnSyncComplete(bool bSuccess)
        {
            SyncFlag = false;
            if (bSuccess)
                File.WriteAllText(Config.LastSyncTime, DateTime.Now.ToString("o"));
        }

        /// <summary>
        /// Syncs the library when the last sync is older than the SyncIntervalHours setting, or never ran.
        /// </summary>
        public void CheckLastSync()
        {
            if (File.Exists(Config.LastSyncTime) && DateTime.Now - DateTime.Parse(File.ReadAllText(Config.LastSyncTime)) < TimeSpan.FromHours(Config.SyncIntervalHours))
                return;
            SyncFlag = true;
            File.WriteAllText(Config.LastSyncTime, DateTime.Now.ToString("o"));
            if (ResetFilterViewCount != null)
                ResetFilterViewCount(this, EventArgs.Empty);
            PopupViewModel.Instance.ShowMessage(Resources.SYNC_IN_PROGRESS_MSG);
            if (focusControlevent != null)
                focusControlevent(this, EventArgs.Empty);
            LoginVM.Instance.OnSubmit();
        }

        // The sign-in's answer ends the sync: a successful one takes its message away (LoginVM ends the sync once the
        // answer is kept), a failed one ends it at once and LoginVM shows why.
        private void Instance_TokenReceived(object sender, ServiceResponseEventArgs e)
        {
            if (!SyncFlag)
                return;
            if (e.Success)
                PopupViewModel.Instance.DisplayMessagePopup = false;
            else
                SyncFlag = false;
        }

        public void DeleteLastSyncTimeFile()
        {
            if (File.Exists(Config.LastSyncTime))
                File.Delete(Config.LastSyncTime);
        }
    }
}
