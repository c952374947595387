/*
 * Forwards a mouse press on the item's grid to the bound SortItemVM's ItemSelect command, with no
 * parameter.
 */
using System.Windows.Controls;
using System.Windows.Input;
using evranex.com.magic.vm;

namespace evranex.com.magic.view
{
    /// <summary>
    /// Interaction logic for SortItem.xaml
    /// </summary>
    public partial class SortItem : UserControl
    {
        public SortItem()
        {
            InitializeComponent();
        }

        private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DataContext must be a SortItemVM, or the cast throws.
            SortItemVM itemVM = (SortItemVM)this.DataContext;
            itemVM.ItemSelect.Execute(null);
        }
    }
}
