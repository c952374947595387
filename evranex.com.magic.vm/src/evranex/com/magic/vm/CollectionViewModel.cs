using MvvmFoundation.Wpf;

namespace evranex.com.magic.vm
{
    /// <summary>
    /// One collection of products.
    /// </summary>
    public class CollectionViewModel : ObservableObject
    {
    }
}
