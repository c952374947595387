namespace evranex.com.magic.enums
{
    /// <summary>
    /// What made the library update which tiles it shows.
    /// </summary>
    public enum ViewUpdateBeginPoint
    {
        CMND_SEARCH
    }
}
