using System;
using System.Linq;
using evranex.com.magic.config;
using evranex.com.magic.enums;
using evranex.com.magic.events;

namespace evranex.com.magic.vm
{
    /// <summary>
    /// Opens what a notification points at: a product (its book info until it is downloaded), or an assignment or
    /// assessment, a page of the server shown in the internal browser.
    /// </summary>
    public class ActionableObjectManager
    {
        public static ActionableObjectManager Instance { get; } = new ActionableObjectManager();

        public void PerformAction(string strCategory, string strType, string strSectionID, string strEntityID, string strEntityTitle, string strObjectID)
        {
            if (strCategory == "Product" || strCategory == "Collaboration")
            {
                ProductViewModel objProduct = ProductsViewModel.Instance.Products.FirstOrDefault(p => p.ID == strEntityID || p.Name == strEntityTitle);
                if (objProduct == null)
                    return;
                if (objProduct.IsDownloaded && objProduct.IsProductExtracted)
                {
                    ProductsViewModel.Instance.ObjectID = strObjectID;
                    objProduct.SelectProduct.Execute(null);
                }
                else
                    BookInfoViewModel.Instance.InitiateValues(objProduct);
                return;
            }
            InternalBrowserManager.Instance.NavigateToURL(string.Format("{0}{1}?type={2}&sectionId={3}&id={4}&objectId={5}&token={6}", Config.ServerURL, Uri.EscapeDataString(strCategory.ToLower()),
                Uri.EscapeDataString(strType ?? ""), Uri.EscapeDataString(strSectionID ?? ""), Uri.EscapeDataString(strEntityID ?? ""), Uri.EscapeDataString(strObjectID ?? ""), Uri.EscapeDataString(LoginVM.Instance.Token ?? "")));
            // An assignment or assessment has already brought its page to the front; any other category's page is shown here.
            if (!InternalBrowserManager.Instance.Visible)
                ComponentViewManager.ShowComponent(Component.BROWSER);
        }
    }
}
