using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using MvvmFoundation.Wpf;
using Newtonsoft.Json.Linq;
using evranex.com.magic.commands;
using evranex.com.magic.events;
using evranex.com.utils;

namespace evranex.com.magic.vm
{
    /// <summary>
    /// The details of the product the user opened: its values and download state (kept up to date from the
    /// product), and what the user did in it (from the ProductInformation table).
    /// </summary>
    public class BookInfoViewModel : ObservableObject
    {
        public static BookInfoViewModel Instance { get; } = new BookInfoViewModel();

        /// <summary>
        /// Raised when the product can be read and archived (downloaded and unzipped), or can not.
        /// </summary>
        public event EventHandler ApplyEnabledtStyle, ApplyDisabledStyle;

        /// <summary>
        /// Raised with the part of the product read, for the analytics ring.
        /// </summary>
        public event EventHandler<CpbPercentageEventArgs> UpdateCpbPercentage;

        private BookInfoViewModel()
        {
            Archive = new DelegateCommand(() => ArchiveVM.Instance.ArchiveProduct(ProductVM), () => ProductVM != null);
        }

        private string _strTitle;
        public string Title { get { return _strTitle; } set { _strTitle = value; RaisePropertyChanged("Title"); } }

        private ProductViewModel _objProductVM;
        public ProductViewModel ProductVM { get { return _objProductVM; } set { _objProductVM = value; RaisePropertyChanged("ProductVM"); } }

        private bool _bForceUpdate, _bOptionalUpdate, _bDownloaded, _bDownloading, _bShowAnimation;
        public bool ForceUpdate { get { return _bForceUpdate; } set { _bForceUpdate = value; RaisePropertyChanged("ForceUpdate"); } }
        public bool OptionalUpdate { get { return _bOptionalUpdate; } set { _bOptionalUpdate = value; RaisePropertyChanged("OptionalUpdate"); } }
        public bool Downloaded { get { return _bDownloaded; } set { _bDownloaded = value; RaisePropertyChanged("Downloaded"); } }
        public bool Downloading { get { return _bDownloading; } set { _bDownloading = value; RaisePropertyChanged("Downloading"); } }
        public bool ShowAnimation { get { return _bShowAnimation; } set { _bShowAnimation = value; RaisePropertyChanged("ShowAnimation"); } }

        private int _iDownloadedPercentage, _iReadStatusPercent, _iBookmarksCreated, _iHighlightsCreated, _iNotesCreated;
        public int DownloadedPercentage { get { return _iDownloadedPercentage; } set { _iDownloadedPercentage = value; RaisePropertyChanged("DownloadedPercentage"); } }
        public int ReadStatusPercent { get { return _iReadStatusPercent; } set { _iReadStatusPercent = value; RaisePropertyChanged("ReadStatusPercent"); } }
        public int BookmarksCreated { get { return _iBookmarksCreated; } set { _iBookmarksCreated = value; RaisePropertyChanged("BookmarksCreated"); } }
        public int HighlightsCreated { get { return _iHighlightsCreated; } set { _iHighlightsCreated = value; RaisePropertyChanged("HighlightsCreated"); } }
        public int NotesCreated { get { return _iNotesCreated; } set { _iNotesCreated = value; RaisePropertyChanged("NotesCreated"); } }

        // The analytics: shown for a downloaded product, with its values (or "no data") once they are read.
        private bool _bBookInfoAnalyticsVisbility, _bAnalyticsSectionVisibility, _bBookReadGroupVisibility, _bNoDataAvailableVisibility;
        public bool BookInfoAnalyticsVisbility { get { return _bBookInfoAnalyticsVisbility; } set { _bBookInfoAnalyticsVisbility = value; RaisePropertyChanged("BookInfoAnalyticsVisbility"); } }
        public bool AnalyticsSectionVisibility { get { return _bAnalyticsSectionVisibility; } set { _bAnalyticsSectionVisibility = value; RaisePropertyChanged("AnalyticsSectionVisibility"); } }
        public bool BookReadGroupVisibility { get { return _bBookReadGroupVisibility; } set { _bBookReadGroupVisibility = value; RaisePropertyChanged("BookReadGroupVisibility"); } }
        public bool NoDataAvailableVisibility { get { return _bNoDataAvailableVisibility; } set { _bNoDataAvailableVisibility = value; RaisePropertyChanged("NoDataAvailableVisibility"); } }

        /// <summary>
        /// Archives the product.
        /// </summary>
        public ICommand Archive { get; private set; }

        /// <summary>
        /// Shows the product's values and follows its download.
        /// </summary>
        public void InitiateValues(ProductViewModel objProductVM)
        {
            Dispose();
            ProductVM = objProductVM;
            Title = objProductVM.Name;
            objProductVM.PropertyChanged += ProductVM_PropertyChanged;
            CopyValues();
            ReadAnalytics();
        }

        /// <summary>
        /// A tap on the download area starts, pauses or resumes the download.
        /// </summary>
        public void ThumnnailClicked()
        {
            ProductVM.SelectProduct.Execute(null);
        }

        /// <summary>
        /// Stops following the product, once the panel closes.
        /// </summary>
        public void Dispose()
        {
            if (ProductVM != null)
                ProductVM.PropertyChanged -= ProductVM_PropertyChanged;
            ProductVM = null;
        }

        private void ProductVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            CopyValues();
            if (e.PropertyName == "IsProductExtracted")
                ReadAnalytics();
        }

        private void CopyValues()
        {
            ProductViewModel objProduct = ProductVM;
            ForceUpdate = objProduct.ForceUpdate;
            OptionalUpdate = objProduct.OptionalUpdate;
            Downloaded = objProduct.IsDownloaded;
            Downloading = objProduct.IsDownloading;
            ShowAnimation = objProduct.ShowAnimation;
            DownloadedPercentage = objProduct.DownloadedPercentage;
            EventHandler handler = objProduct.IsProductExtracted && !objProduct.IsPreProcessing ? ApplyEnabledtStyle : ApplyDisabledStyle;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Counts the user's bookmarks, highlights and notes in the product, and the part of its pages read.
        /// </summary>
        private void ReadAnalytics()
        {
            BookInfoAnalyticsVisbility = ProductVM.IsProductExtracted;
            JArray objRows = LocalDatabase.Query("SELECT lower(Product_Data_Type) AS DataType, Page_Num FROM ProductInformation WHERE ProductID=@ProductID AND Login_ID=@Login_ID", "@ProductID", ProductVM.ID, "@Login_ID", LoginVM.Instance.UserInfo.LoginID);
            Func<string, int> Count = strType => objRows.Count(p => (string)p["DataType"] == strType);
            BookmarksCreated = Count("bookmark");
            HighlightsCreated = Count("highlight");
            NotesCreated = Count("note");
            int iPages;
            int.TryParse(ProductVM.TotalContent, out iPages);
            ReadStatusPercent = iPages > 0 ? Math.Min(100, objRows.Select(p => (string)p["Page_Num"]).Distinct().Count() * 100 / iPages) : 0;
            NoDataAvailableVisibility = objRows.Count == 0;
            AnalyticsSectionVisibility = BookReadGroupVisibility = true;
            if (UpdateCpbPercentage != null)
                UpdateCpbPercentage(this, new CpbPercentageEventArgs(ReadStatusPercent));
        }
    }
}
