/*
 * Drives the popup menu shown for one product, whose DataContext is expected to be a
 * ProductViewModel. Opening the popup turns off scrolling on the grid's parent scroll container.
 * Archiving passes that model to the archive view model's single instance, then deselects the
 * product and closes the popup. Dispose detaches the handlers and bindings and drops the
 * DataContext.
 */
namespace evranex.com.magic.view
{
    using evranex.com.magic.vm;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Data;
    using System.Windows.Input;

    public partial class ProductMenu : UserControl
    {
        public ProductMenu()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void ArchiveProduct(object sender, MouseButtonEventArgs e)
        {
            // The cast throws if the DataContext is null or not a ProductViewModel.
            ProductViewModel vm = (ProductViewModel)this.DataContext;
            ArchiveVM.Instance.ArchiveProduct(vm);
            vm.Selected = false;
            ProductMenuPopup.IsOpen = false;
        }

        public void Dispose()
        {
            this.Loaded -= this.UserControl_Loaded;
            this.ClickForArchive.MouseUp -= this.ArchiveProduct;
            BindingOperations.ClearAllBindings(this);
            this.DataContext = null;
        }

        public void ShowProductMenuPopup()
        {
            ProductMenuPopup.IsOpen = true;
            ProductViewGrid.ParentScrollContainer.EnableScrolling = false;
        }
    }
}
