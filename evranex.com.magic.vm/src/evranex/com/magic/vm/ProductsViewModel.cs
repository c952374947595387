using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using MvvmFoundation.Wpf;
using evranex.com.magic.commands;
using evranex.com.magic.config;
using evranex.com.magic.enums;
using evranex.com.magic.events;
using evranex.com.utils;

namespace evranex.com.magic.vm
{
    /// <summary>
    /// The user's products in the library and their downloads: which tiles show (the open folder, the search
    /// and the filters), in the chosen order.
    /// </summary>
    public class ProductsViewModel : ObservableObject
    {
        public static ProductsViewModel Instance { get; } = new ProductsViewModel();

        /// <summary>
        /// Raised to show or hide the book info panel (ShelfView toggles it).
        /// </summary>
        public static event EventHandler DisplayBookInfo;

        /// <summary>
        /// Raised, with the product as sender, when a product to open has an optional or a forced update pending.
        /// </summary>
        public event EventHandler ProductOptionalUpdate, ProductForceUpdate;

        /// <summary>
        /// Raised when the shelf is to recompute its height: the tiles shown or their height changed.
        /// </summary>
        public event EventHandler UpdateLibraryHeight;

        /// <summary>
        /// Raised once CancelAllDownloads has stopped every running download.
        /// </summary>
        public event EventHandler ProductsDownloadCancelled;

        /// <summary>
        /// Raised when the open product's reader is to close.
        /// </summary>
        public event EventHandler CloseBrowserInstance;

        private CancellationTokenSource _objDownloads = new CancellationTokenSource();
        private string _strFolderID;
        private string _strSearch;

        private ProductsViewModel()
        {
            SearchClick = new DelegateCommand(() => { _strSearch = SearchText; SearchCancelVisibility = !string.IsNullOrEmpty(SearchText); }, () => true);
            SearchCancel = new DelegateCommand(OnSearchCancel, () => true);
        }

        /// <summary>
        /// The product downloads run with this token, so CancelAllDownloads stops them all.
        /// </summary>
        public CancellationToken DownloadCancellationToken { get { return _objDownloads.Token; } }

        private bool _bTitleAuthorVisibility = Config.TitleAuthorVisbility;
        public bool TitleAuthorVisibility
        {
            get { return _bTitleAuthorVisibility; }
            set
            {
                _bTitleAuthorVisibility = value;
                RaisePropertyChanged("TitleAuthorVisibility");
                foreach (ProductViewModel objProduct in Products)
                    objProduct.RaiseUpdateProductHeight();
                RaiseUpdateLibraryHeight();
            }
        }

        /// <summary>
        /// Every product of the user, in the chosen order; the ones not shown have Visible collapsed.
        /// </summary>
        private ObservableCollection<ProductViewModel> _objProducts = new ObservableCollection<ProductViewModel>();
        public ObservableCollection<ProductViewModel> Products { get { return _objProducts; } private set { _objProducts = value; RaisePropertyChanged("Products"); } }

        /// <summary>
        /// True while the user drags the shelf, so the tiles ignore the touch.
        /// </summary>
        public bool ProductsManipulation { get; set; }

        public ProductMode Mode { get; set; }

        /// <summary>
        /// The text of the search box; SearchClick searches the titles for it.
        /// </summary>
        public string SearchText { get; set; }

        private bool _bSearchCancelVisibility;
        public bool SearchCancelVisibility { get { return _bSearchCancelVisibility; } set { _bSearchCancelVisibility = value; RaisePropertyChanged("SearchCancelVisibility"); } }

        public ICommand SearchClick { get; private set; }
        public ICommand SearchCancel { get; private set; }

        /// <summary>
        /// The page and the object (such as a notification's) the reader opens the next product at.
        /// </summary>
        public string PageNo { get; set; }
        public string ObjectID { get; set; }

        /// <summary>
        /// The message the reader's lock screen shows.
        /// </summary>
        private string _strLockScreenMsg;
        public string LockScreenMsg { get { return _strLockScreenMsg; } set { _strLockScreenMsg = value; RaisePropertyChanged("LockScreenMsg"); } }

        public bool IsAnyDownloadInProgress { get { return Products.Any(p => p.IsDownloading); } }

        /// <summary>
        /// Shows the user's products (from the Products table) in the chosen order.
        /// </summary>
        internal void SetProducts(IEnumerable<ProductViewModel> objProducts)
        {
            SortingVM objSorting = SortingVM.Instance;
            List<ProductViewModel> lstProducts = objProducts.ToList();
            if (objSorting.SelectedItem != null)
                lstProducts.Sort(objSorting.SelectedItem.Compare);
            Products = new ObservableCollection<ProductViewModel>(lstProducts);
            ApplyView();
        }

        internal void Sort(Comparison<ProductViewModel> objCompare)
        {
            List<ProductViewModel> lstProducts = Products.ToList();
            lstProducts.Sort(objCompare);
            Products = new ObservableCollection<ProductViewModel>(lstProducts);
            ApplyView();
        }

        internal void RemoveProduct(ProductViewModel objProduct)
        {
            Products.Remove(objProduct);
            RaiseUpdateLibraryHeight();
        }

        /// <summary>
        /// Shows the products in the folder; the back button (GetProductsOnBackToLibrary) leaves it.
        /// </summary>
        internal void OpenFolder(string strFolderID)
        {
            _strFolderID = strFolderID;
            ComponentVisibilityManager.Instance.MyResourcesBackButtonVisibility = true;
            ApplyView();
        }

        public void GetProductsOnBackToLibrary()
        {
            _strFolderID = null;
            ApplyView();
        }

        private void OnSearchCancel()
        {
            SearchText = _strSearch = null;
            RaisePropertyChanged("SearchText");
            SearchCancelVisibility = false;
            ApplyView();
        }

        /// <summary>
        /// Shows the tiles again after objBeginPoint (a search) changed what is asked for.
        /// </summary>
        public void UpdateView(ViewUpdateBeginPoint objBeginPoint)
        {
            ApplyView();
        }

        /// <summary>
        /// Shows the products found by the search (in all folders), else the ones in the open folder (or at the
        /// top of the library), that pass the filters; they are all loaded until ScrollProducts narrows it.
        /// </summary>
        internal void ApplyView()
        {
            foreach (ProductViewModel objProduct in Products)
            {
                bool bShow = string.IsNullOrEmpty(_strSearch)
                    ? (string.IsNullOrEmpty(_strFolderID) ? string.IsNullOrEmpty(objProduct.Parent) : objProduct.Parent == _strFolderID)
                    : objProduct.Name.IndexOf(_strSearch, StringComparison.OrdinalIgnoreCase) >= 0;
                bShow = bShow && FiltersViewModel.Instance.Passes(objProduct);
                if (objProduct.AllowVisibilityChange)
                    objProduct.Visible = bShow ? Visibility.Visible : Visibility.Collapsed;
                objProduct.Load = bShow;
            }
            RaiseUpdateLibraryHeight();
        }

        /// <summary>
        /// Builds the views of the shown tiles from iStart to iEnd (positions among the shown tiles) and lets the
        /// others go.
        /// </summary>
        public void ScrollProducts(int iStart, int iEnd)
        {
            int i = 0;
            foreach (ProductViewModel objProduct in Products.Where(p => p.Visible == Visibility.Visible))
            {
                objProduct.Load = i >= iStart && i <= iEnd;
                i++;
            }
        }

        /// <summary>
        /// Opens the product's page strPageNo (a link in the reader): the reader closes, then the product opens,
        /// unless an update is pending, which the library offers or requires first.
        /// </summary>
        public void LaunchPage(string strProductID, string strPageNo)
        {
            ProductViewModel objProduct = Products.FirstOrDefault(p => p.ID == strProductID);
            if (objProduct == null)
                return;
            PageNo = strPageNo;
            if (CloseBrowserInstance != null)
                CloseBrowserInstance(this, EventArgs.Empty);
            if (objProduct.ForceUpdate)
                Raise(ProductForceUpdate, objProduct);
            else if (objProduct.OptionalUpdate)
                Raise(ProductOptionalUpdate, objProduct);
            else
                objProduct.SelectProduct.Execute(null);
        }

        /// <summary>
        /// The reader manager, which opens the products and answers for the open one.
        /// </summary>
        public BaseReaderManager BookReader { get { return MReadManager.Instance; } }

        /// <summary>
        /// True while the open product holds data not yet saved, and while it has opened programs that may still
        /// hold its files; the app saves the data and asks for the programs before it closes.
        /// </summary>
        public bool AllowDataSavingForcefully { get { return BookReader.AllowDataSavingForcefully; } set { BookReader.AllowDataSavingForcefully = value; } }
        public bool CheckForProblematicProcesses { get { return BookReader.CheckForProblematicProcesses; } set { BookReader.CheckForProblematicProcesses = value; } }

        /// <summary>
        /// Asks the reader for the programs it opened that still run; the answer comes in BookReader.ProblematicProcessesDataReceived.
        /// </summary>
        public void GetProblematicProcesses()
        {
            BookReader.GetProblematicProcesses();
        }

        /// <summary>
        /// Asks the reader to save the open product's data now; the answer comes in BookReader.DataForcefullySavedEvent.
        /// </summary>
        public void ForcefullySaveBookData()
        {
            BookReader.SaveDataForcefully();
        }

        /// <summary>
        /// Opens the downloaded product in the reader, with the user's saved reading data.
        /// </summary>
        internal void Open(ProductViewModel objProduct)
        {
            BookReader.LaunchBook(new LaunchBookEventArgs { ID = objProduct.ID, Title = objProduct.Name, Type = objProduct.TypeName, Key = objProduct.Key, ReadSessionData = true, strReaderThemeID = objProduct.ReaderThemeID });
        }

        /// <summary>
        /// Stops every running download; with bAllowNewDownloads, downloads started afterwards run again.
        /// </summary>
        public void CancelAllDownloads(bool bAllowNewDownloads)
        {
            _objDownloads.Cancel();
            if (bAllowNewDownloads)
                _objDownloads = new CancellationTokenSource();
        }

        // Each stopped download reports here; the last one raises ProductsDownloadCancelled.
        internal void OnDownloadCancelled()
        {
            if (!IsAnyDownloadInProgress)
                Raise(ProductsDownloadCancelled, this);
        }

        /// <summary>
        /// Forgets the products of the user who signed out, ready for the next one.
        /// </summary>
        public void Reset()
        {
            _objDownloads = new CancellationTokenSource();
            CommonUtil._strProducts = null;
            _strFolderID = _strSearch = SearchText = null;
            SearchCancelVisibility = false;
            Products = new ObservableCollection<ProductViewModel>();
            if (CloseBrowserInstance != null)
                CloseBrowserInstance(this, EventArgs.Empty);
        }

        internal void ToggleBookInfo()
        {
            if (DisplayBookInfo != null)
                DisplayBookInfo(this, EventArgs.Empty);
        }

        private void RaiseUpdateLibraryHeight()
        {
            Raise(UpdateLibraryHeight, this);
        }

        private static void Raise(EventHandler handler, object objSender)
        {
            if (handler != null)
                handler(objSender, EventArgs.Empty);
        }
    }
}
