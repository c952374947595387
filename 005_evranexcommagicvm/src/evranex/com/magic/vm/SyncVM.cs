using System;
using System.IO;
using MvvmFoundation.Wpf;
using evranex.com.magic.config;

namespace evranex.com.magic.vm
{
    /// <summary>
    /// The library sync: a sign-in that refreshes the library of the user already signed in.
    /// </summary>
    public class SyncVM : ObservableObject
    {
        public static SyncVM Instance { get; } = new SyncVM();

        private bool _bSyncFlag;
        /// <summary>
        /// True while a sync runs; the sign-in then keeps the library in view instead of showing it anew.
        /// </summary>
        public bool SyncFlag { get { return _bSyncFlag; } set { _bSyncFlag = value; RaisePropertyChanged("SyncFlag"); } }

        /// <summary>
        /// Ends the sync; a successful one records its time in the file Config names.
        /// </summary>
        public void OnSyncComlete(bool bSuccess)
        {
            SyncFlag = false;
            if (bSuccess)
                File.WriteAllText(Config.LastSyncTime, DateTime.Now.ToString("o"));
        }

        public void DeleteLastSyncTimeFile()
        {
            if (File.Exists(Config.LastSyncTime))
                File.Delete(Config.LastSyncTime);
        }
    }
}
