using System.Windows.Controls;

namespace evranex.com.magic.view
{
    /// <summary>
    /// Interaction logic for AnonymousUserView.xaml
    /// </summary>
    public partial class AnonymousUserView : UserControl
    {
        /// <summary>
        /// Guest view. All layout and bindings come from the XAML.
        /// </summary>
        public AnonymousUserView()
        {
            InitializeComponent();
        }
    }
}
