namespace evranex.com.magic.enums
{
    /// <summary>
    /// What a binding made by CommonUtil.GetBinding sets.
    /// </summary>
    public enum PropertyType
    {
        Control
    }
}
