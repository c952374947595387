using System;
using System.Windows;
using System.Windows.Controls;
using evranex.com.magic.config;
using evranex.com.magic.vm;

namespace evranex.com.magic.view
{
    /// <summary>
    /// The header the shelf shows a learner: assignments, assessments, the notification icon and the account menu.
    /// </summary>
    public partial class LearnerHeaderPanel : UserControl
    {
        /// <summary>
        /// Raised with null sender and args when a header button is clicked, so open popups close and the Library
        /// button is deselected.
        /// </summary>
        public static event EventHandler CloseOpenedPopUps;
        public static event EventHandler DeselectLibraryIcon;

        // The account menu may open the About window again once it has closed.
        static LearnerHeaderPanel()
        {
            AboutBox.AboutBoxClosed += (sender, e) => LearnerLogoutPopup.OnAboutBoxClosed();
        }

        /// <summary>
        /// Made at each sign-in: shows the buttons of the modules the user may use and gets the notifications.
        /// </summary>
        public LearnerHeaderPanel()
        {
            InitializeComponent();
            LoginVM.Instance.GetVisibilityvalues();
            ComponentVisibilityManager.Instance.AssignmentButtonVisibility = LoginVM.Instance.AssignmentVisibility;
            ComponentVisibilityManager.Instance.AssessmentButtonVisibility = LoginVM.Instance.AssessmentVisibility;
            ComponentVisibilityManager.Instance.NotificationVisibility = LoginVM.Instance.NotificationVisibility;
            ComponentVisibilityManager.Instance.UserInfoVisibility = true;
            NotificationItemsVM.Instance.GetNotifications();
        }

        private void Assignments_Click(object sender, RoutedEventArgs e)
        {
            OnHeaderButtonClick();
            MainViewModel.Instance.AssignmentsManager.AssignmentHeaderIconClicked();
        }

        private void Assessments_Click(object sender, RoutedEventArgs e)
        {
            OnHeaderButtonClick();
            AssessmentManager.Instance.OpenAssessment();
        }

        private void OnHeaderButtonClick()
        {
            CloseOpenedPopUps?.Invoke(null, null);
            DeselectLibraryIcon?.Invoke(null, null);
        }
    }
}
