/*
 * Binds the collection view to the shared CollectionsViewModel instance.
 */
using System.Diagnostics.CodeAnalysis;

namespace evranex.com.magic.view
{
	/// <summary>
	/// Interaction logic for CollectionView.xaml
	/// </summary>
	public partial class CollectionView
	{

		#region Constructors
        public CollectionView() {

			// DataContext is set before InitializeComponent, so bindings created while the XAML
			// loads already see the view model.
			this.DataContext = evranex.com.magic.vm.CollectionsViewModel.Instance;

			this.InitializeComponent();
		}

		#endregion
		
	}
}
