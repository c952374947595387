namespace evranex.com.magic.enums
{
    /// <summary>
    /// How the library runs: with the server (Online), without it, read-only, or as the theme chooser.
    /// </summary>
    public enum ProductMode
    {
        Online,
        Offline,
        ReadOnly,
        THEME_UI
    }
}
