using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using evranex.com.magic.constants;
using evranex.com.magic.events;
using evranex.com.utils;

namespace evranex.com.magic.vm
{
    /// <summary>
    /// The reader's data of the user's products (notes, highlights, bookmarks, the page read), kept in the
    /// ProductInformation table and synced with the server. The rows are JSON objects keyed by the table's column names.
    /// </summary>
    public class AnnotationsManager
    {
        public static AnnotationsManager Instance { get; } = new AnnotationsManager();

        private const string COLUMNS = "Transaction_ID, Login_ID, ProductID, Page_Num, Product_Data_Type, Product_Data, CreatedDate, LastModified, Action, isDirty";

        /// <summary>
        /// Data for the reader, in answer to its requests.
        /// </summary>
        public event EventHandler<AnnotationResponseEventArgs> SendData;

        /// <summary>
        /// Keeps a new row from the reader: {"Transaction_ID", "ProductID", "Page_Num", "Product_Data_Type", "Product_Data"}.
        /// </summary>
        public void SaveDataInProductsInfoTable(string strJSON)
        {
            SaveRow(JObject.Parse(strJSON), "ADD");
        }

        public void UpdateDataInProductsInfoTable(string strJSON)
        {
            SaveRow(JObject.Parse(strJSON), "UPDATE");
        }

        /// <summary>
        /// Answers the reader's {"ProductID", "responseFunction"} with the user's rows of that product.
        /// </summary>
        public void FetchDataFromProductsInfoTable(string strJSON)
        {
            JObject objRequest = JObject.Parse(strJSON);
            JArray objRows = LocalDatabase.Query("select " + COLUMNS + " from ProductInformation where Login_ID = @Login_ID and ProductID = @ProductID",
                "@Login_ID", LoginVM.Instance.UserInfo.LoginID, "@ProductID", (string)objRequest["ProductID"]);
            SendData?.Invoke(this, new AnnotationResponseEventArgs((string)objRequest["responseFunction"], JSPropertyType.JSON_OBJECT, objRows.ToString(Formatting.None)));
        }

        /// <summary>
        /// Sends the product's rows changed since the last sync to the server, which then marks them synced;
        /// onComplete runs once that is done, or at once when there is nothing to send or no network.
        /// </summary>
        public void UpdateProductDataOnServer(string strProductID, Action onComplete)
        {
            JArray objRows = LocalDatabase.Query("select " + COLUMNS + " from ProductInformation where Login_ID = @Login_ID and ProductID = @ProductID and isDirty = 'true'",
                "@Login_ID", LoginVM.Instance.UserInfo.LoginID, "@ProductID", strProductID);
            if (objRows.Count == 0 || !Network.IsAvailable)
            {
                onComplete?.Invoke();
                return;
            }
            ServiceManager.Instance.SaveProductData(LoginVM.Instance.Token, strProductID, objRows.ToString(Formatting.None), objAnswer =>
            {
                if (objAnswer.Success)
                    foreach (JToken objRow in objRows)
                        LocalDatabase.Execute("update ProductInformation set isDirty = 'false' where Transaction_ID = @Transaction_ID and LastModified = @LastModified",
                            "@Transaction_ID", (string)objRow["Transaction_ID"], "@LastModified", (string)objRow["LastModified"]);
                onComplete?.Invoke();
            });
        }

        /// <summary>
        /// Replaces the product's synced rows with the server's; rows not yet sent are kept. onComplete runs after.
        /// </summary>
        public void SyncProductDataWithServer(string strProductID, Action onComplete)
        {
            ServiceManager.Instance.GetProductData(LoginVM.Instance.Token, strProductID, objAnswer =>
            {
                if (objAnswer.Success)
                {
                    LocalDatabase.Execute("delete from ProductInformation where Login_ID = @Login_ID and ProductID = @ProductID and isDirty = 'false'",
                        "@Login_ID", LoginVM.Instance.UserInfo.LoginID, "@ProductID", strProductID);
                    foreach (JToken objRow in JObject.Parse(objAnswer.Response)["rows"])
                        InsertRow("insert or ignore", (JObject)objRow, (string)objRow["Action"], (string)objRow["CreatedDate"], (string)objRow["LastModified"], "false");
                }
                onComplete?.Invoke();
            });
        }

        private void SaveRow(JObject objRow, string strAction)
        {
            string strNow = DateTime.UtcNow.ToString("o");
            JArray objOld = LocalDatabase.Query("select CreatedDate from ProductInformation where Transaction_ID = @Transaction_ID", "@Transaction_ID", (string)objRow["Transaction_ID"]);
            InsertRow("insert or replace", objRow, strAction, objOld.Count > 0 ? (string)objOld[0]["CreatedDate"] : strNow, strNow, "true");
        }

        private void InsertRow(string strInsert, JObject objRow, string strAction, string strCreated, string strModified, string strDirty)
        {
            LocalDatabase.Execute(strInsert + " into ProductInformation (" + COLUMNS + ") values (@Transaction_ID, @Login_ID, @ProductID, @Page_Num, @Product_Data_Type, @Product_Data, @CreatedDate, @LastModified, @Action, @isDirty)",
                "@Transaction_ID", (string)objRow["Transaction_ID"], "@Login_ID", LoginVM.Instance.UserInfo.LoginID, "@ProductID", (string)objRow["ProductID"],
                "@Page_Num", (string)objRow["Page_Num"], "@Product_Data_Type", (string)objRow["Product_Data_Type"], "@Product_Data", (string)objRow["Product_Data"],
                "@CreatedDate", strCreated, "@LastModified", strModified, "@Action", strAction, "@isDirty", strDirty);
        }
    }
}
