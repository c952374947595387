using MvvmFoundation.Wpf;
using Newtonsoft.Json.Linq;
using evranex.com.magic.enums;
using evranex.com.magic.events;
using evranex.com.utils;

namespace evranex.com.magic.vm
{
    /// <summary>
    /// The user's assessments, a page of the server shown in the internal browser, and the count of pending ones.
    /// </summary>
    public class AssessmentManager : ObservableObject
    {
        public static AssessmentManager Instance { get; } = new AssessmentManager();

        private AssessmentManager()
        {
            ServiceManager.Instance.AssessmentAssignmentCountReceived += Instance_AssessmentAssignmentCountReceived;
        }

        private bool _bAssessmentViewerVisible;
        public bool AssessmentViewerVisible { get { return _bAssessmentViewerVisible; } set { _bAssessmentViewerVisible = value; RaisePropertyChanged("AssessmentViewerVisible"); } }

        private string _strUnreadAssessmentCount;
        /// <summary>
        /// The number of pending assessments, as the server's "pendingAssessmentCount" gives it.
        /// </summary>
        public string UnreadAssessmentCount { get { return _strUnreadAssessmentCount; } set { _strUnreadAssessmentCount = value; RaisePropertyChanged("UnreadAssessmentCount"); } }

        /// <summary>
        /// Opens the assessments.
        /// </summary>
        public void OpenAssessment()
        {
            AssessmentViewerVisible = true;
            InternalBrowserManager.Instance.OpenServerPage("assessments", Component.Assessment);
        }

        /// <summary>
        /// Asks the server for the pending counts.
        /// </summary>
        public void GetCount()
        {
            if (Network.IsAvailable)
                ServiceManager.Instance.GetAssessmentAssignmentCount(LoginVM.Instance.Token);
        }

        private void Instance_AssessmentAssignmentCountReceived(object sender, ServiceResponseEventArgs e)
        {
            if (e.Success)
                UnreadAssessmentCount = (string)JObject.Parse(e.Response)["pendingAssessmentCount"];
        }
    }
}
