using System.Windows.Controls;

namespace evranex.com.magic.view
{
    /// <summary>
    /// The body the shelf shows every user who is neither a STUDENT nor ANONYMOUS (teachers, administrators, learners,
    /// individual users), as AnonymousUserView is an anonymous user's.
    /// </summary>
    public partial class TeacherAndSAView : UserControl
    {
        public TeacherAndSAView()
        {
            InitializeComponent();
        }
    }
}
