using System.Threading;
using MvvmFoundation.Wpf;
using evranex.com.magic.config;
using evranex.com.utils;

namespace evranex.com.magic.vm
{
    /// <summary>
    /// The user's products in the library and their downloads.
    /// </summary>
    public class ProductsViewModel : ObservableObject
    {
        public static ProductsViewModel Instance { get; } = new ProductsViewModel();

        private CancellationTokenSource _objDownloads = new CancellationTokenSource();

        /// <summary>
        /// The product downloads run with this token, so CancelAllDownloads stops them all.
        /// </summary>
        public CancellationToken DownloadCancellationToken { get { return _objDownloads.Token; } }

        private bool _bTitleAuthorVisibility = Config.TitleAuthorVisbility;
        public bool TitleAuthorVisibility { get { return _bTitleAuthorVisibility; } set { _bTitleAuthorVisibility = value; RaisePropertyChanged("TitleAuthorVisibility"); } }

        /// <summary>
        /// Stops every running download; with bAllowNewDownloads, downloads started afterwards run again.
        /// </summary>
        public void CancelAllDownloads(bool bAllowNewDownloads)
        {
            _objDownloads.Cancel();
            if (bAllowNewDownloads)
                _objDownloads = new CancellationTokenSource();
        }

        /// <summary>
        /// Forgets the products of the user who signed out, ready for the next one.
        /// </summary>
        public void Reset()
        {
            _objDownloads = new CancellationTokenSource();
            CommonUtil._strProducts = null;
        }
    }
}
