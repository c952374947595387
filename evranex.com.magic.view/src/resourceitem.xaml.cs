/*
 * Sends a mouse press on the item's grid, or a click on its radio button, to the ItemSelect
 * command of the ResourceItemVM in its DataContext, with a null parameter; a DataContext of
 * another type makes the cast throw.
 */
using System.Windows.Controls;
using System.Windows.Input;
using evranex.com.magic.vm;

namespace evranex.com.magic.view
{
    public partial class ResourceItem : UserControl
    {
        public ResourceItem()
        {
            InitializeComponent();
        }

        private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            var currentItem = (ResourceItemVM)this.DataContext;

            currentItem.ItemSelect.Execute(null);
        }



        private void RadioButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            ResourceItemVM currentItem = (ResourceItemVM)DataContext;
            currentItem.ItemSelect.Execute(null);
        }

    }
}
