using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Ionic.Zip;
using MvvmFoundation.Wpf;
using Newtonsoft.Json.Linq;
using evranex.com.magic.commands;
using evranex.com.magic.config;
using evranex.com.magic.enums;
using evranex.com.magic.events;
using evranex.com.magic.vm.Properties;
using evranex.com.utils;

namespace evranex.com.magic.vm
{
    /// <summary>
    /// One product of the library (a row of the Products table), the DataContext of its tile: it downloads,
    /// unzips, updates and opens the product.
    /// </summary>
    public class ProductViewModel : ObservableObject
    {
        /// <summary>
        /// Raised (with the product as sender) when a product has been downloaded and unzipped.
        /// </summary>
        public static event EventHandler Download_Completed;

        /// <summary>
        /// Raised when a product's forced update has been installed, so the tiles drop their forced-update look.
        /// </summary>
        public static event EventHandler ForceUpdateValueChanged;

        /// <summary>
        /// Raised when the tiles change height (titles and authors shown or hidden).
        /// </summary>
        public event EventHandler UpdateProductHeight;

        private CancellationTokenSource _objDownload;

        public ProductViewModel(JObject objRow)
        {
            Func<string, string> Text = strColumn => (string)objRow[strColumn] ?? string.Empty;
            Func<string, bool> Flag = strColumn => string.Equals(Text(strColumn), "true", StringComparison.OrdinalIgnoreCase);
            ID = Text("ProductId");
            Name = Text("Title");
            Author = Text("Author");
            Parent = Text("Parent");
            LaunchToolType = Text("LaunchToolType");
            ProductPath = Text("ProductPath");
            ServerPath = Text("ProductServerPath");
            ModifiedDate = Text("modified_date");
            Key = Text("ProductAuth");
            ReaderThemeID = Text("ReaderThemeId");
            TotalContent = Text("TotalContent");
            TypeName = Text("ProductType");
            ProductType objType;
            Type = Enum.TryParse(TypeName, true, out objType) ? objType : ProductType.BOOK;
            _bIsDownloaded = _bProductMenuVisibility = Flag("isProductDownloaded");
            _bIsProductExtracted = Flag("isProductExtracted");
            _bOptionalUpdate = Flag("OptionalUpdate");
            _bForceUpdate = Flag("ForceUpdate");
            _iDownloadedPercentage = _bIsDownloaded ? 100 : -1;
            DateTime dtExpiry;
            ExpiryPeriodVisibility = DateTime.TryParse(Text("SubExpiryDate"), out dtExpiry);
            ExpiryPeriod = ExpiryPeriodVisibility ? string.Format(Resources.EXPIRY_PERIOD_TEXT, dtExpiry.ToShortDateString()) : string.Empty;
            SelectProduct = new DelegateCommand(OnSelectProduct, () => true);
            UpgradeProduct = new DelegateCommand(Download, () => !IsDownloading);
            InkPadClick = new DelegateCommand(OnInkPadClick, () => true);
            PssUpdatePswdClick = new DelegateCommand(OnPssUpdatePswdClick, () => true);
        }

        #region Values

        public string ID { get; private set; }
        public string Name { get; private set; }
        public string Author { get; private set; }
        /// <summary>
        /// The ID of the folder the product is in; empty at the top of the library.
        /// </summary>
        public string Parent { get; private set; }
        /// <summary>
        /// How the product opens: "pss" and "pssx" products need the content provider's credentials, an
        /// "sso tile" opens in the browser.
        /// </summary>
        public string LaunchToolType { get; private set; }
        /// <summary>
        /// The folder the product is unzipped to; "themed" once a theme is in use.
        /// </summary>
        public string ProductPath { get; private set; }
        public ProductType Type { get; private set; }
        public string ExpiryPeriod { get; private set; }
        public bool ExpiryPeriodVisibility { get; private set; }

        // What the library sorts, filters and opens the product with.
        internal string TypeName { get; private set; }
        internal string ServerPath { get; private set; }
        internal string ModifiedDate { get; private set; }
        internal string Key { get; private set; }
        internal string ReaderThemeID { get; private set; }
        internal string TotalContent { get; private set; }
        internal Dictionary<string, string> FilterValues { get; } = new Dictionary<string, string>();

        private string Folder { get { return Config.ProductLocalFilePath + ID; } }

        private bool _bIsDownloaded;
        public bool IsDownloaded { get { return _bIsDownloaded; } set { _bIsDownloaded = value; RaisePropertyChanged("IsDownloaded"); } }

        private bool _bIsProductExtracted;
        public bool IsProductExtracted { get { return _bIsProductExtracted; } set { _bIsProductExtracted = value; RaisePropertyChanged("IsProductExtracted"); } }

        private bool _bIsDownloading;
        public bool IsDownloading { get { return _bIsDownloading; } set { _bIsDownloading = value; RaisePropertyChanged("IsDownloading"); } }

        private bool _bIsPaused;
        public bool IsPaused { get { return _bIsPaused; } set { _bIsPaused = value; RaisePropertyChanged("IsPaused"); } }

        private bool _bIsPreProcessing;
        public bool IsPreProcessing { get { return _bIsPreProcessing; } set { _bIsPreProcessing = value; RaisePropertyChanged("IsPreProcessing"); } }

        /// <summary>
        /// -1 before the download starts, 100 once the product is unzipped.
        /// </summary>
        private int _iDownloadedPercentage;
        public int DownloadedPercentage { get { return _iDownloadedPercentage; } set { _iDownloadedPercentage = value; RaisePropertyChanged("DownloadedPercentage"); } }

        private bool _bOptionalUpdate;
        public bool OptionalUpdate { get { return _bOptionalUpdate; } set { _bOptionalUpdate = value; RaisePropertyChanged("OptionalUpdate"); } }

        private bool _bForceUpdate;
        public bool ForceUpdate { get { return _bForceUpdate; } set { _bForceUpdate = value; RaisePropertyChanged("ForceUpdate"); } }

        /// <summary>
        /// True while the tile is busy (unzipping or archiving) and ignores clicks.
        /// </summary>
        private bool _bShowAnimation;
        public bool ShowAnimation { get { return _bShowAnimation; } set { _bShowAnimation = value; RaisePropertyChanged("ShowAnimation"); } }

        private bool _bArchiving;
        public bool Archiving { get { return _bArchiving; } set { _bArchiving = value; ShowAnimation = value; RaisePropertyChanged("Archiving"); } }

        /// <summary>
        /// Whether the product's menu (archive) is offered: once it is downloaded.
        /// </summary>
        private bool _bProductMenuVisibility;
        public bool ProductMenuVisibility { get { return _bProductMenuVisibility; } set { _bProductMenuVisibility = value; RaisePropertyChanged("ProductMenuVisibility"); } }

        private bool _bSelected;
        public bool Selected { get { return _bSelected; } set { _bSelected = value; RaisePropertyChanged("Selected"); } }

        /// <summary>
        /// True while the tile is near the visible part of the library, so its view is built.
        /// </summary>
        private bool _bLoad;
        public bool Load { get { return _bLoad; } set { if (_bLoad == value) return; _bLoad = value; RaisePropertyChanged("Load"); } }

        /// <summary>
        /// Whether the tile shows under the open folder, search and filters; set only while AllowVisibilityChange.
        /// </summary>
        private Visibility _objVisible = Visibility.Visible;
        public Visibility Visible { get { return _objVisible; } set { _objVisible = value; RaisePropertyChanged("Visible"); } }

        /// <summary>
        /// False once the tile failed to load (its thumbnail is missing): it stays hidden.
        /// </summary>
        public bool AllowVisibilityChange { get; set; } = true;

        #endregion

        #region Commands

        /// <summary>
        /// Opens a folder or a link; downloads the product, pauses or resumes its download, installs its forced
        /// update, or opens it.
        /// </summary>
        public ICommand SelectProduct { get; private set; }

        /// <summary>
        /// Downloads and installs the product's new version.
        /// </summary>
        public ICommand UpgradeProduct { get; private set; }

        /// <summary>
        /// Opens the product's ink pad, on the server, in the internal browser.
        /// </summary>
        public ICommand InkPadClick { get; private set; }

        /// <summary>
        /// Opens the PSS or PSSX popup, where the user sets up the credentials of the product's content provider.
        /// </summary>
        public ICommand PssUpdatePswdClick { get; private set; }

        private void OnSelectProduct()
        {
            if (Type == ProductType.FOLDER)
                ProductsViewModel.Instance.OpenFolder(ID);
            else if (Type == ProductType.URL || Type == ProductType.FILE || LaunchToolType.ToLower().Equals("sso tile"))
                OpenInBrowser(ServerPath);
            else if (IsDownloading)
                _objDownload.Cancel();
            else if (ForceUpdate || IsPaused || !IsProductExtracted)
                Download();
            else
                Open();
        }

        private void OnInkPadClick()
        {
            OpenInBrowser("inkpad?productId=" + Uri.EscapeDataString(ID) + "&token=" + Uri.EscapeDataString(LoginVM.Instance.Token ?? string.Empty));
        }

        private void OnPssUpdatePswdClick()
        {
            // The popups show the title of the product whose credentials they hold.
            BookInfoViewModel.Instance.Title = Name;
            PssViewModel.Instance.DisplayPopup(ID, LaunchToolType);
        }

        private static void OpenInBrowser(string strPath)
        {
            InternalBrowserManager.Instance.NavigateToURL(new Uri(new Uri(Config.ServerURL), strPath).ToString());
            ComponentViewManager.ShowComponent(Component.BROWSER);
        }

        #endregion

        #region Download

        /// <summary>
        /// Downloads the product's zip from its server path to the products folder, going on from where a paused
        /// download stopped, then unzips it. Pausing, or ProductsViewModel.CancelAllDownloads, stops it.
        /// </summary>
        private async void Download()
        {
            string strZip = Folder + ".zip.part";
            CancellationToken objAllDownloads = ProductsViewModel.Instance.DownloadCancellationToken;
            _objDownload = CancellationTokenSource.CreateLinkedTokenSource(objAllDownloads);
            IsDownloading = true;
            IsPaused = false;
            DownloadedPercentage = Math.Max(DownloadedPercentage, 0) % 100;
            try
            {
                Directory.CreateDirectory(Config.ProductLocalFilePath);
                // A zip left by the version before an update is not resumed.
                if (IsDownloaded)
                    File.Delete(strZip);
                long lDone = File.Exists(strZip) ? new FileInfo(strZip).Length : 0;
                using (HttpResponseMessage objResponse = await ServiceManager.Instance.GetFile(ServerPath, lDone, _objDownload.Token))
                {
                    objResponse.EnsureSuccessStatusCode();
                    if (objResponse.StatusCode != HttpStatusCode.PartialContent)
                        lDone = 0;
                    long lTotal = lDone + (objResponse.Content.Headers.ContentLength ?? 0);
                    using (Stream objIn = await objResponse.Content.ReadAsStreamAsync())
                    using (FileStream objOut = new FileStream(strZip, lDone > 0 ? FileMode.Append : FileMode.Create))
                    {
                        byte[] arrBuffer = new byte[81920];
                        int iRead;
                        while ((iRead = await objIn.ReadAsync(arrBuffer, 0, arrBuffer.Length, _objDownload.Token)) > 0)
                        {
                            await objOut.WriteAsync(arrBuffer, 0, iRead);
                            lDone += iRead;
                            if (lTotal > 0)
                                DownloadedPercentage = (int)(lDone * 99 / lTotal);
                        }
                    }
                }
                IsDownloading = false;
                await Extract(strZip);
            }
            catch (OperationCanceledException)
            {
                IsDownloading = false;
                IsPaused = true;
                if (objAllDownloads.IsCancellationRequested)
                    ProductsViewModel.Instance.OnDownloadCancelled();
            }
            catch (Exception)
            {
                IsDownloading = IsPreProcessing = ShowAnimation = false;
                IsPaused = DownloadedPercentage > 0;
                CommonUtil.ShowMessage(Resources.PRODUCT_DOWNLOAD_FAILED_MSG);
            }
        }

        /// <summary>
        /// Unzips the downloaded product over its folder and records it as downloaded, with no update pending.
        /// </summary>
        private async Task Extract(string strZip)
        {
            IsPreProcessing = ShowAnimation = true;
            string strFolder = Folder;
            await Task.Run(() =>
            {
                if (Directory.Exists(strFolder))
                    Directory.Delete(strFolder, true);
                using (ZipFile objZip = ZipFile.Read(strZip))
                    objZip.ExtractAll(strFolder, ExtractExistingFileAction.OverwriteSilently);
                File.Delete(strZip);
            });
            ProductPath = strFolder;
            LocalDatabase.Execute("UPDATE Products SET isProductDownloaded='true', isProductExtracted='true', Downloaded='true', ProductPath=@ProductPath, OptionalUpdate='False', ForceUpdate='False' WHERE ProductId=@ID", "@ID", ID, "@ProductPath", strFolder);
            bool bWasForced = ForceUpdate;
            OptionalUpdate = ForceUpdate = false;
            IsPreProcessing = ShowAnimation = false;
            IsDownloaded = IsProductExtracted = ProductMenuVisibility = true;
            DownloadedPercentage = 100;
            if (bWasForced && ForceUpdateValueChanged != null)
                ForceUpdateValueChanged(this, EventArgs.Empty);
            if (Download_Completed != null)
                Download_Completed(this, EventArgs.Empty);
        }

        #endregion

        #region Theme

        /// <summary>
        /// True when the downloaded theme's files are in its folder.
        /// </summary>
        public bool CheckTheme()
        {
            return Directory.Exists(Folder) && Directory.EnumerateFileSystemEntries(Folder).Any();
        }

        /// <summary>
        /// Moves the downloaded theme to the reader's themes, where the products naming it find it, and records it
        /// as in use ("themed"), so it is not checked again.
        /// </summary>
        public void UpdateThemeDownloadCompleteStatus()
        {
            string strTheme = Config.ReaderThemePath + ID;
            if (Directory.Exists(strTheme))
                Directory.Delete(strTheme, true);
            Directory.CreateDirectory(Config.ReaderThemePath);
            Directory.Move(Folder, strTheme);
            ProductPath = "themed";
            LocalDatabase.Execute("UPDATE Products SET ProductPath=@ProductPath WHERE ProductId=@ID", "@ID", ID, "@ProductPath", ProductPath);
        }

        #endregion

        internal void RaiseUpdateProductHeight()
        {
            if (UpdateProductHeight != null)
                UpdateProductHeight(this, EventArgs.Empty);
        }

        private void Open()
        {
            ProductsViewModel.Instance.Open(this);
        }
    }
}
