namespace evranex.com.magic.enums
{
    /// <summary>
    /// The kind of a product, as the server's "productType" and the Products table's ProductType name it.
    /// </summary>
    public enum ProductType
    {
        // Any other product (a book or course the reader opens).
        BOOK,
        FOLDER,
        URL,
        FILE,
        THEME
    }
}
