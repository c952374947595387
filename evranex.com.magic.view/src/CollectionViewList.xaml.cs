/*
 * Code-behind for the collection list control; it only loads its XAML layout in the constructor
 * and adds no handlers or state of its own.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using evranex.com.magic.enums;
using evranex.com.magic.events;
using evranex.com.magic.vm;

namespace evranex.com.magic.view
{
    /// <summary>
    /// Interaction logic for CollectionViewList.xaml
    /// </summary>
    public partial class CollectionViewList : UserControl
    {
        public CollectionViewList()
        {
            this.InitializeComponent();
        }
    }
}
