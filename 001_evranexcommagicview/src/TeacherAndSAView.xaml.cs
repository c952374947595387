using System.Windows.Controls;

namespace evranex.com.magic.view
{
    /// <summary>
    /// The body the shelf shows a teacher or school administrator, as AnonymousUserView is a guest's.
    /// </summary>
    public partial class TeacherAndSAView : UserControl
    {
        public TeacherAndSAView()
        {
            InitializeComponent();
        }
    }
}
