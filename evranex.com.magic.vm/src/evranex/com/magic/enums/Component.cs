namespace evranex.com.magic.enums
{
    /// <summary>
    /// The parts of the main window that ComponentViewManager brings to the front.
    /// </summary>
    public enum Component
    {
        ROAP,
        ADMIN,
        ASSIGNMENT,
        Assessment,
        BROWSER,
        MAIN_VIEW,
        NotificationPanel,
        PDFViewer,
        PRODUCT_RESOURCES,
        SHELF,
        VIDEO_CONTROL
    }
}
