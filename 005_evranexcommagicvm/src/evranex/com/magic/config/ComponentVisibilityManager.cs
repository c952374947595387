using MvvmFoundation.Wpf;

namespace evranex.com.magic.config
{
    /// <summary>
    /// Which parts of the main window are shown; the views bind to these flags.
    /// </summary>
    public class ComponentVisibilityManager : ObservableObject
    {
        public static ComponentVisibilityManager Instance { get; } = new ComponentVisibilityManager();

        private bool _bLibraryVisibility;
        public bool LibraryVisibility { get { return _bLibraryVisibility; } set { _bLibraryVisibility = value; RaisePropertyChanged("LibraryVisibility"); } }

        private bool _bBookInfoVisibility;
        public bool BookInfoVisibility { get { return _bBookInfoVisibility; } set { _bBookInfoVisibility = value; RaisePropertyChanged("BookInfoVisibility"); } }

        private bool _bPrivacyPolicyViewVisibility;
        public bool PrivacyPolicyViewVisibility { get { return _bPrivacyPolicyViewVisibility; } set { _bPrivacyPolicyViewVisibility = value; RaisePropertyChanged("PrivacyPolicyViewVisibility"); } }

        private bool _bNotificationVisibility;
        public bool NotificationVisibility { get { return _bNotificationVisibility; } set { _bNotificationVisibility = value; RaisePropertyChanged("NotificationVisibility"); } }

        private bool _bAssessmentButtonVisibility;
        public bool AssessmentButtonVisibility { get { return _bAssessmentButtonVisibility; } set { _bAssessmentButtonVisibility = value; RaisePropertyChanged("AssessmentButtonVisibility"); } }

        private bool _bStudentResourceTabVisibility;
        public bool StudentResourceTabVisibility { get { return _bStudentResourceTabVisibility; } set { _bStudentResourceTabVisibility = value; RaisePropertyChanged("StudentResourceTabVisibility"); } }

        private bool _bCampionLogInVisibility;
        public bool CampionLogInVisibility { get { return _bCampionLogInVisibility; } set { _bCampionLogInVisibility = value; RaisePropertyChanged("CampionLogInVisibility"); } }

        private bool _bCompanyScreenVisibility;
        public bool CompanyScreenVisibility { get { return _bCompanyScreenVisibility; } set { _bCompanyScreenVisibility = value; RaisePropertyChanged("CompanyScreenVisibility"); } }

        private bool _bAccessibility;
        /// <summary>
        /// True when the accessibility mode is on.
        /// </summary>
        public bool Accessibility { get { return _bAccessibility; } set { _bAccessibility = value; RaisePropertyChanged("Accessibility"); } }
    }
}
