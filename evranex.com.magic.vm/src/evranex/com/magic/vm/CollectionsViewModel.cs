using MvvmFoundation.Wpf;

namespace evranex.com.magic.vm
{
    /// <summary>
    /// The user's collections of products.
    /// </summary>
    public class CollectionsViewModel : ObservableObject
    {
        public static CollectionsViewModel Instance { get; } = new CollectionsViewModel();
    }
}
