using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using MvvmFoundation.Wpf;
using Newtonsoft.Json.Linq;
using evranex.com.magic.config;
using evranex.com.magic.enums;
using evranex.com.magic.events;
using evranex.com.utils;

namespace evranex.com.magic.vm
{
    /// <summary>
    /// The signed-in user's library: the products of the Products table, brought up to date from the server's
    /// product list, with their filters and thumbnails. Disposed when the user signs out.
    /// </summary>
    public class BaseUserVM : ObservableObject, IDisposable
    {
        public static BaseUserVM Instance { get; } = new BaseUserVM();

        /// <summary>
        /// Raised when the sort box is to show the selected sort item.
        /// </summary>
        public static event EventHandler SetSelectedSortText;

        /// <summary>
        /// Raised when the shelf's products have been (re)loaded.
        /// </summary>
        public event EventHandler ProductsAdded;

        // The Products table's columns that the server's product list sets.
        private static readonly string[] _arrServerColumns = { "ProductType", "Title", "Author", "MetaData", "ProductServerPath", "GridThumbnailPath", "Version", "LaunchToolType", "Parent", "SubExpiryDate", "ProductOrder", "modified_date", "ProductAuth", "ReaderThemeId", "ResourceType", "TotalContent", "isArchived" };

        private bool _bSignedIn;

        private BaseUserVM()
        {
            ServiceManager.Instance.ProductsReceived += OnProductsReceived;
        }

        /// <summary>
        /// Shows the user's products as the local database has them, and the sort box.
        /// </summary>
        public void PrepareView()
        {
            _bSignedIn = true;
            ProductsViewModel.Instance.Mode = Network.IsAvailable ? ProductMode.Online : ProductMode.Offline;
            LoadProducts();
            SortingVM.Instance.Populate();
            if (SetSelectedSortText != null)
                SetSelectedSortText(this, EventArgs.Empty);
        }

        /// <summary>
        /// The library is on screen: the user's product list is asked from the server.
        /// </summary>
        public void LibraryLoaded()
        {
            if (Network.IsAvailable)
                ServiceManager.Instance.GetProducts(LoginVM.Instance.Token);
        }

        /// <summary>
        /// The user signed out: a product list that comes afterwards is not shown.
        /// </summary>
        public void Dispose()
        {
            _bSignedIn = false;
        }

        private async void OnProductsReceived(object sender, ServiceResponseEventArgs e)
        {
            if (!e.Success || !_bSignedIn)
                return;
            JArray arrProducts = (JArray)JObject.Parse(e.Response)["products"];
            await Task.Run(() => SaveProducts(arrProducts));
            foreach (JObject objItem in arrProducts)
                await DownloadThumbnail((string)objItem["ProductId"], (string)objItem["GridThumbnailPath"]);
            if (_bSignedIn)
                LoadProducts();
        }

        /// <summary>
        /// Writes the server's products to the Products and ProductFilters tables and drops the products no longer
        /// in the list. A downloaded product whose version changed gets its update pending: forced when the server
        /// says so, else optional.
        /// </summary>
        private static void SaveProducts(JArray arrProducts)
        {
            List<string> lstIDs = new List<string>();
            foreach (JObject objItem in arrProducts)
            {
                string strID = (string)objItem["ProductId"];
                lstIDs.Add(strID);
                JArray objRows = LocalDatabase.Query("SELECT Version, isProductDownloaded FROM Products WHERE ProductId=@ID", "@ID", strID);
                if (objRows.Count == 0)
                    LocalDatabase.Execute("INSERT INTO Products (ProductId) VALUES (@ID)", "@ID", strID);
                else if (string.Equals((string)objRows[0]["isProductDownloaded"], "true", StringComparison.OrdinalIgnoreCase) && objItem["Version"] != null && (string)objRows[0]["Version"] != (string)objItem["Version"])
                    LocalDatabase.Execute("UPDATE Products SET " + ((bool?)objItem["ForceUpdate"] == true ? "ForceUpdate" : "OptionalUpdate") + "='True' WHERE ProductId=@ID", "@ID", strID);
                string[] arrColumns = _arrServerColumns.Where(strColumn => objItem[strColumn] != null).ToArray();
                if (arrColumns.Length > 0)
                    LocalDatabase.Execute("UPDATE Products SET " + string.Join(", ", arrColumns.Select(strColumn => strColumn + "=@" + strColumn)) + " WHERE ProductId=@ID",
                        new object[] { "@ID", strID }.Concat(arrColumns.SelectMany(strColumn => new object[] { "@" + strColumn, (string)objItem[strColumn] })).ToArray());
                LocalDatabase.Execute("DELETE FROM ProductFilters WHERE ProductID=@ID", "@ID", strID);
                foreach (JProperty objFilter in (objItem["Filters"] as JObject ?? new JObject()).Properties())
                    LocalDatabase.Execute("INSERT INTO ProductFilters (ProductID, FilterName, FilterRange) VALUES (@ID, @Name, @Range)", "@ID", strID, "@Name", objFilter.Name, "@Range", (string)objFilter.Value);
            }
            foreach (JObject objRow in LocalDatabase.Query("SELECT ProductId FROM Products"))
            {
                string strID = (string)objRow["ProductId"];
                if (lstIDs.Contains(strID))
                    continue;
                LocalDatabase.Execute("DELETE FROM Products WHERE ProductId=@ID", "@ID", strID);
                LocalDatabase.Execute("DELETE FROM ProductFilters WHERE ProductID=@ID", "@ID", strID);
            }
        }

        // The tiles show the thumbnail "<ID>.png" of the grid thumbnail folder; a product without one stays hidden.
        private static async Task DownloadThumbnail(string strID, string strServerPath)
        {
            string strFile = Config.GridThumbnailPath + strID + ".png";
            if (File.Exists(strFile) || string.IsNullOrEmpty(strServerPath))
                return;
            // Without its thumbnail the tile stays hidden; the next product list tries again.
            await ServiceManager.Instance.DownloadFile(strServerPath, strFile);
        }

        /// <summary>
        /// Shows the user's products that are not archived, with their filters.
        /// </summary>
        private void LoadProducts()
        {
            List<ProductViewModel> lstProducts = LocalDatabase.Query("SELECT * FROM Products WHERE isArchived IS NULL OR lower(isArchived) <> 'true'").Select(objRow => new ProductViewModel((JObject)objRow)).ToList();
            foreach (JObject objRow in LocalDatabase.Query("SELECT ProductID, FilterName, FilterRange FROM ProductFilters"))
            {
                ProductViewModel objProduct = lstProducts.Find(p => p.ID == (string)objRow["ProductID"]);
                if (objProduct != null)
                    objProduct.FilterValues[(string)objRow["FilterName"]] = (string)objRow["FilterRange"];
            }
            FiltersViewModel.Instance.Populate(lstProducts);
            ProductsViewModel.Instance.SetProducts(lstProducts);
            if (ProductsAdded != null)
                ProductsAdded(this, EventArgs.Empty);
        }
    }
}
