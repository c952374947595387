namespace evranex.com.magic.vm
{
    /// <summary>
    /// A filter value as the library's strip of filters shows it.
    /// </summary>
    public class ScrollableFilterItem : FilterButtonViewModel
    {
        public ScrollableFilterItem(string strName, FilterViewModel objFilter) : base(strName, objFilter)
        {
        }
    }
}
