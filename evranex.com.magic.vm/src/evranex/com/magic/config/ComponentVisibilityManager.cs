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

        private bool _bAccessibilityPopupVisibility;
        public bool AccessibilityPopupVisibility { get { return _bAccessibilityPopupVisibility; } set { _bAccessibilityPopupVisibility = value; RaisePropertyChanged("AccessibilityPopupVisibility"); } }

        private bool _bAdminButtonVisible;
        public bool AdminButtonVisible { get { return _bAdminButtonVisible; } set { _bAdminButtonVisible = value; RaisePropertyChanged("AdminButtonVisible"); } }

        private bool _bAssignmentButtonVisibility;
        public bool AssignmentButtonVisibility { get { return _bAssignmentButtonVisibility; } set { _bAssignmentButtonVisibility = value; RaisePropertyChanged("AssignmentButtonVisibility"); } }

        private bool _bBrowserVisibility;
        public bool BrowserVisibility { get { return _bBrowserVisibility; } set { _bBrowserVisibility = value; RaisePropertyChanged("BrowserVisibility"); } }

        private bool _bClassResourceVisibility;
        public bool ClassResourceVisibility { get { return _bClassResourceVisibility; } set { _bClassResourceVisibility = value; RaisePropertyChanged("ClassResourceVisibility"); } }

        private bool _bFilterVisibility;
        public bool FilterVisibility { get { return _bFilterVisibility; } set { _bFilterVisibility = value; RaisePropertyChanged("FilterVisibility"); } }

        private bool _bLogoVisibility;
        public bool LogoVisibility { get { return _bLogoVisibility; } set { _bLogoVisibility = value; RaisePropertyChanged("LogoVisibility"); } }

        private bool _bMultiLanguageVisibility;
        public bool MultiLanguageVisibility { get { return _bMultiLanguageVisibility; } set { _bMultiLanguageVisibility = value; RaisePropertyChanged("MultiLanguageVisibility"); } }

        private bool _bMyResourceVisibility;
        public bool MyResourceVisibility { get { return _bMyResourceVisibility; } set { _bMyResourceVisibility = value; RaisePropertyChanged("MyResourceVisibility"); } }

        private bool _bMyResourcesBackButtonVisibility;
        public bool MyResourcesBackButtonVisibility { get { return _bMyResourcesBackButtonVisibility; } set { _bMyResourcesBackButtonVisibility = value; RaisePropertyChanged("MyResourcesBackButtonVisibility"); } }

        private bool _bResourceButtonVisbility = Config.ResourceButtonVisbility;
        public bool ResourceButtonVisbility { get { return _bResourceButtonVisbility; } set { _bResourceButtonVisbility = value; RaisePropertyChanged("ResourceButtonVisbility"); } }

        private bool _bSearchVisible = Config.SearchVisible;
        public bool SearchVisible { get { return _bSearchVisible; } set { _bSearchVisible = value; RaisePropertyChanged("SearchVisible"); } }

        private bool _bShowLoginScreen = !Config.ReadOnlyMode;
        public bool ShowLoginScreen { get { return _bShowLoginScreen; } set { _bShowLoginScreen = value; RaisePropertyChanged("ShowLoginScreen"); } }

        private bool _bSyncVisibility;
        public bool SyncVisibility { get { return _bSyncVisibility; } set { _bSyncVisibility = value; RaisePropertyChanged("SyncVisibility"); } }

        private bool _bTeacherNotificationVisibility;
        public bool TeacherNotificationVisibility { get { return _bTeacherNotificationVisibility; } set { _bTeacherNotificationVisibility = value; RaisePropertyChanged("TeacherNotificationVisibility"); } }

        private bool _bUserInfoVisibility;
        public bool UserInfoVisibility { get { return _bUserInfoVisibility; } set { _bUserInfoVisibility = value; RaisePropertyChanged("UserInfoVisibility"); } }

        private bool _bWebCamForUserProfileVisibility = Config.WebCamForUserProfileVisibility;
        public bool WebCamForUserProfileVisibility { get { return _bWebCamForUserProfileVisibility; } set { _bWebCamForUserProfileVisibility = value; RaisePropertyChanged("WebCamForUserProfileVisibility"); } }

        private bool _bUserProfileVisibility = Config.UserProfileVisibility;
        public bool UserProfileVisibility { get { return _bUserProfileVisibility; } set { _bUserProfileVisibility = value; RaisePropertyChanged("UserProfileVisibility"); } }

        private bool _bHelpPopupVisibility;
        public bool HelpPopupVisibility { get { return _bHelpPopupVisibility; } set { _bHelpPopupVisibility = value; RaisePropertyChanged("HelpPopupVisibility"); } }

        private string _strSelectedComponent;
        /// <summary>
        /// The name of the part of the main window the user chose last (shown as the selected menu entry).
        /// </summary>
        public string SelectedComponent { get { return _strSelectedComponent; } set { _strSelectedComponent = value; RaisePropertyChanged("SelectedComponent"); } }
    }
}
