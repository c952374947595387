using evranex.com.magic.config;
using evranex.com.utils;

namespace evranex.com.magic.vm
{
    /// <summary>
    /// Takes products off the user's library, here and on the server.
    /// </summary>
    public class ArchiveVM
    {
        public static ArchiveVM Instance { get; } = new ArchiveVM();

        /// <summary>
        /// Marks the product archived in the Products table and on the server, takes it off the shelf, and closes
        /// the book info panel if it shows the product.
        /// </summary>
        public void ArchiveProduct(ProductViewModel objProduct)
        {
            objProduct.Archiving = true;
            LocalDatabase.Execute("UPDATE Products SET isArchived='true' WHERE ProductId=@ID", "@ID", objProduct.ID);
            ServiceManager.Instance.ArchiveProduct(LoginVM.Instance.Token, objProduct.ID);
            ProductsViewModel.Instance.RemoveProduct(objProduct);
            objProduct.Archiving = false;
            if (ComponentVisibilityManager.Instance.BookInfoVisibility && BookInfoViewModel.Instance.ProductVM == objProduct)
                ProductsViewModel.Instance.ToggleBookInfo();
        }
    }
}
