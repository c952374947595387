namespace evranex.com.magic.enums
{
    /// <summary>
    /// The kinds of resource a student sees: those of the class and those shared with the student
    /// (as the Products table's ResourceType column names them).
    /// </summary>
    public enum ResourceType
    {
        CLASS_RESOURCE,
        SHARED_RESOURCE
    }
}
