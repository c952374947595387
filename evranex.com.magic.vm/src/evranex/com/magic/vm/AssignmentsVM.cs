using MvvmFoundation.Wpf;
using evranex.com.magic.enums;

namespace evranex.com.magic.vm
{
    /// <summary>
    /// The user's assignments, a page of the server shown in the internal browser.
    /// </summary>
    public class AssignmentsVM : ObservableObject
    {
        public static AssignmentsVM Instance { get; } = new AssignmentsVM();

        private bool _bAssignmentViewerVisible;
        public bool AssignmentViewerVisible { get { return _bAssignmentViewerVisible; } set { _bAssignmentViewerVisible = value; RaisePropertyChanged("AssignmentViewerVisible"); } }

        /// <summary>
        /// Opens the assignments.
        /// </summary>
        public void AssignmentHeaderIconClicked()
        {
            AssignmentViewerVisible = true;
            InternalBrowserManager.Instance.OpenServerPage("assignments", Component.ASSIGNMENT);
        }

        /// <summary>
        /// Refreshes the pending counts after the viewer closes; one answer carries those of assignments and assessments.
        /// </summary>
        public void GetCount()
        {
            AssessmentManager.Instance.GetCount();
        }
    }
}
