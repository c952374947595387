namespace evranex.com.magic.enums
{
    /// <summary>
    /// The parts of the main window that ComponentViewManager brings to the front.
    /// </summary>
    public enum Component
    {
        ROAP
    }
}
