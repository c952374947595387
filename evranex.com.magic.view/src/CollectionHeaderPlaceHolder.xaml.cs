/*
 * Code-behind for a collection item control that, once loaded, keeps its DataContext as a
 * CollectionViewModel in a field.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

namespace evranex.com.magic.view
{
    /// <summary>
    /// Interaction logic for CollectionItemView.xaml
    /// </summary>
    public partial class CollectionItemView : UserControl
    {
        private evranex.com.magic.vm.CollectionViewModel _objItem;

        public CollectionItemView()
        {
            this.InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // This runs at Loaded, so it captures the DataContext present then; a later
            // DataContext change does not update _objItem.
            _objItem = (evranex.com.magic.vm.CollectionViewModel)this.DataContext;
        }
    }
}
