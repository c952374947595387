/*
 * Shows a privacy policy in a WPF user control as rich text loaded from an RTF file beside the
 * application, with a back button. On load it picks a file path, loads the whole document into the
 * RichTextBox and copies its plain text into the automation help text. Touch drags scroll the text
 * box by keeping a scroll offset across gestures in a static field. The back button (click,
 * stylus, Enter or Space) clears the view's visibility flag and, unless
 * MyResourcesBackButtonVisibility is set, restores the home screen's visibility flags by user type
 * and raises the static HidePrivacyPolicy event.
 */
namespace evranex.com.magic.view
{
    using evranex.com.magic.config;
    using evranex.com.magic.vm;
    using evranex.com.utils;
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Resources;
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Threading;

    public partial class UcPrivacyPolicy : UserControl
    {
        /// <summary>
        /// Static, so all instances share it: the scroll offset at the end of the last touch
        /// gesture, clamped to 0 through ExtentHeight minus ViewportHeight; each new drag is
        /// measured from it.
        /// </summary>
        private static double dVerticalOffSet;
        /// <summary>
        /// Unclamped offset computed by the most recent manipulation delta; it becomes the stored
        /// offset when the gesture completes.
        /// </summary>
        private double dHeight;

        /// <summary>
        /// Static event raised from OnBackClick with a null sender and null arguments, so handlers
        /// can't tell which instance raised it.
        /// </summary>
        public static event EventHandler HidePrivacyPolicy;

        public UcPrivacyPolicy()
        {
            this.InitializeComponent();
            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(this.UserControl_IsVisibleChanged);
            // LanConfigurationInfo raises this static event elsewhere; the handler only reacts
            // while this view is flagged visible.
            LanConfigurationInfo.HidePrivacyPolicy += new EventHandler(this.LanConfigurationInfo_HidePrivacyPolicy);
        }

        private void LanConfigurationInfo_HidePrivacyPolicy(object sender, EventArgs e)
        {
            // Only takes keyboard focus when the privacy policy view is flagged visible, so the
            // event doesn't pull focus onto a hidden back button.
            if (ComponentVisibilityManager.Instance.PrivacyPolicyViewVisibility)
            {
                Keyboard.Focus(this.BtnBack);
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                TextRange range;
                FileStream stream;
                string path;
                string language = MultiLanguageViewModel.Instance.GetLanguage();
                // Any non-empty language selects the en-US file; the value returned by
                // GetLanguageCode does not feed into the path.
                if (!string.IsNullOrEmpty(language))
                {
                    MultiLanguageViewModel.Instance.GetLanguageCode(language);
                    // Removing \bin\Debug points at the project folder when run from a debug
                    // build, e.g. C:\App\bin\Debug becomes C:\App\Privacy Policy_en-US.rtf;
                    // Replace removes every occurrence.
                    path = Config.ApplicationPath.Replace(@"\bin\Debug", "") + @"\Privacy Policy_en-US.rtf";
                }
                else
                {
                    path = Config.ApplicationPath.Replace(@"\bin\Debug", "") + @"\Privacy Policy.rtf";
                }
                // When the file is absent the document keeps its XAML content, and the help text
                // below is still taken from it.
                if (File.Exists(path))
                {
                    // The range spans the whole document, so Load replaces all existing content
                    // rather than inserting into it.
                    range = new TextRange(this.rtb.Document.ContentStart, this.rtb.Document.ContentEnd);
                    stream = new FileStream(path, FileMode.Open, FileAccess.Read);
                    range.Load(stream, DataFormats.Rtf);
                    stream.Close();
                }
                // Gives screen readers the policy as plain text through the automation help text.
                this.rtb.SetValue(AutomationProperties.HelpTextProperty, this.ConvertRichTextBoxContentsToString(this.rtb));
                // ToUpper uses the current culture, so the title casing follows the UI culture.
                this.TxtPrivacyPolicy.Text = evranex.Properties.Resources.PRIVACY_POLICY.ToUpper();
            }
            catch (Exception exception)
            {
                // Any failure while loading is logged and swallowed, leaving the control on screen
                // with whatever content it has.
                HandleException.ExceptionLogging(Config.LogFile, "PrivacyPolicy :: Window_Loaded() " + exception.Message, exception.StackTrace, Config.WriteLog);
            }
        }

        /// <summary>
        /// TextRange.Text returns the document's characters with formatting dropped and paragraph
        /// breaks as line breaks.
        /// </summary>
        private string ConvertRichTextBoxContentsToString(RichTextBox rtb)
        {
            TextRange range = new TextRange(rtb.Document.ContentStart, rtb.Document.ContentEnd);
            return range.Text;
        }

        private void Hyperlink_MouseLeftButtonDown(object sender, MouseEventArgs e)
        {
            Hyperlink link = (Hyperlink)sender;
            if (link.NavigateUri.ToString().Contains("http://") || link.NavigateUri.ToString().Contains("https://"))
            {
                // Process.Start with a URL hands it to the shell, which opens the default browser.
                Process.Start(link.NavigateUri.ToString());
            }
        }

        /// <summary>
        /// The visibility flag is always cleared first; restoring the rest of the screen, moving
        /// focus and raising HidePrivacyPolicy happen only when the resources back button is not
        /// visible.
        /// </summary>
        private void OnBackClick()
        {
            ComponentVisibilityManager.Instance.PrivacyPolicyViewVisibility = false;
            if (!ComponentVisibilityManager.Instance.MyResourcesBackButtonVisibility)
            {
                this.handle_back_visibility();
                EventHandler handler = HidePrivacyPolicy;
                // Focus moves on before subscribers run, so it leaves the back button before the
                // view is hidden.
                this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                if (handler != null)
                {
                    handler(null, null);
                }
            }
        }

        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            this.OnBackClick();
        }

        private void BtnBack_StylusUp(object sender, StylusEventArgs e)
        {
            this.OnBackClick();
        }

        private void rtb_ManipulationStarting(object sender, ManipulationStartingEventArgs e)
        {
            // Measuring the manipulation against the user control instead of the scrolling text
            // box keeps the translation steady while the content moves under the finger; marking
            // it handled stops the RichTextBox from processing it too.
            e.ManipulationContainer = this;
            e.Handled = true;
        }

        private void rtb_ManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
        {
            // Clamps the end offset to the scrollable range, e.g. ExtentHeight 1000 and
            // ViewportHeight 400 give a maximum of 600, so 750 is stored as 600 and -20 as 0.
            dVerticalOffSet = this.dHeight;
            if (dVerticalOffSet < 0.0)
            {
                dVerticalOffSet = 0.0;
            }
            else if (dVerticalOffSet > (this.rtb.ExtentHeight - this.rtb.ViewportHeight))
            {
                dVerticalOffSet = this.rtb.ExtentHeight - this.rtb.ViewportHeight;
            }
        }

        private void rtb_ManipulationDelta(object sender, ManipulationDeltaEventArgs e)
        {
            try
            {
                // CumulativeManipulation is the total since the gesture began, so it is subtracted
                // from the offset saved at the start; e.g. base 100 and an upward drag of Y -50
                // scroll to 150.
                this.dHeight = dVerticalOffSet - e.CumulativeManipulation.Translation.Y;
                this.rtb.ScrollToVerticalOffset(this.dHeight);
            }
            catch
            {
            }
        }

        private void BtnBack_KeyDown(object sender, KeyEventArgs e)
        {
            // Key.Return and Key.Enter are the same key, so Enter and Space both act as the
            // button.
            if ((e.Key == Key.Return) || (e.Key == Key.Space))
            {
                this.OnBackClick();
                // After OnBackClick has already moved focus to the next element, focus moves once
                // more to the right.
                this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Right));
            }
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                // Deferring to ContextIdle lets the newly visible control finish layout before the
                // back button takes focus.
                this.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(delegate
                {
                    this.BtnBack.Focus();
                }));
            }
        }
        
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Moves focus off this control when it is unloaded.
            this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Right));
        }

        /// <summary>
        /// Restores home-screen visibility flags after leaving the policy, but only when neither
        /// the browser nor book info is showing. SCREEN_ONE and SCREEN_TWO each apply their own
        /// user-type rules; other screen types only get UserInfoVisibility.
        /// </summary>
        private void handle_back_visibility()
        {
            ComponentVisibilityManager.Instance.UserInfoVisibility = true;
            if (!ComponentVisibilityManager.Instance.BrowserVisibility && !ComponentVisibilityManager.Instance.BookInfoVisibility)
            {
                if (LoginVM.Instance.ScreenType.Equals("SCREEN_ONE") && !ComponentVisibilityManager.Instance.BookInfoVisibility)
                {
                    ComponentVisibilityManager.Instance.UserInfoVisibility = true;
                    ComponentVisibilityManager.Instance.LibraryVisibility = false;
                    // The *_Check flags are read from a newly constructed popup and set to true
                    // when the matching button is shown.
                    LearnerLogoutPopup popup = new LearnerLogoutPopup();
                    // Notifications are shown for user types other than IND_TEACHER, SCHOOL_ADMIN,
                    // DISTRICT_ADMIN and ECOM_USER, e.g. LEARNER or TEACHER.
                    if (!popup.Noti_Check && ((!LoginVM.Instance.UserTypeInJSON.Equals("IND_TEACHER") && !LoginVM.Instance.UserTypeInJSON.Equals("SCHOOL_ADMIN")) && (!LoginVM.Instance.UserTypeInJSON.Equals("DISTRICT_ADMIN") && !LoginVM.Instance.UserTypeInJSON.Equals("ECOM_USER"))))
                    {
                        popup.Noti_Check = true;
                        ComponentVisibilityManager.Instance.NotificationVisibility = true;
                    }
                    // Teacher notifications are shown for types other than LEARNER, SCHOOL_ADMIN,
                    // DISTRICT_ADMIN and ECOM_USER, e.g. TEACHER or IND_TEACHER.
                    if (!popup.Teach_Noti_Check && ((!LoginVM.Instance.UserTypeInJSON.Equals("LEARNER") && !LoginVM.Instance.UserTypeInJSON.Equals("SCHOOL_ADMIN")) && (!LoginVM.Instance.UserTypeInJSON.Equals("DISTRICT_ADMIN") && !LoginVM.Instance.UserTypeInJSON.Equals("ECOM_USER"))))
                    {
                        popup.Teach_Noti_Check = true;
                        ComponentVisibilityManager.Instance.TeacherNotificationVisibility = true;
                    }
                    // Sync is shown for every user type.
                    if (!popup.Sync_Check)
                    {
                        popup.Sync_Check = true;
                        ComponentVisibilityManager.Instance.SyncVisibility = true;
                    }
                    // Assessment also excludes TEACHER; the check flag is set even when LoginVM's
                    // AssessmentVisibility keeps the button hidden.
                    if (!popup.Assessment_Check && ((!LoginVM.Instance.UserTypeInJSON.Equals("IND_TEACHER") && !LoginVM.Instance.UserTypeInJSON.Equals("SCHOOL_ADMIN")) && (!LoginVM.Instance.UserTypeInJSON.Equals("DISTRICT_ADMIN") && (!LoginVM.Instance.UserTypeInJSON.Equals("TEACHER") && !LoginVM.Instance.UserTypeInJSON.Equals("ECOM_USER")))))
                    {
                        popup.Assessment_Check = true;
                        if (LoginVM.Instance.AssessmentVisibility)
                        {
                            ComponentVisibilityManager.Instance.AssessmentButtonVisibility = true;
                        }
                    }
                    if (!popup.assignment_check && ((!LoginVM.Instance.UserTypeInJSON.Equals("IND_TEACHER") && !LoginVM.Instance.UserTypeInJSON.Equals("SCHOOL_ADMIN")) && (!LoginVM.Instance.UserTypeInJSON.Equals("DISTRICT_ADMIN") && (!LoginVM.Instance.UserTypeInJSON.Equals("TEACHER") && !LoginVM.Instance.UserTypeInJSON.Equals("ECOM_USER")))))
                    {
                        popup.assignment_check = true;
                        if (LoginVM.Instance.AssignmentVisibility)
                        {
                            ComponentVisibilityManager.Instance.AssignmentButtonVisibility = true;
                        }
                    }
                    // Admin is shown for every type except LEARNER and ECOM_USER.
                    if (!popup.admin_check && (!LoginVM.Instance.UserTypeInJSON.Equals("LEARNER") && !LoginVM.Instance.UserTypeInJSON.Equals("ECOM_USER")))
                    {
                        popup.admin_check = true;
                        ComponentVisibilityManager.Instance.AdminButtonVisible = true;
                    }
                }
                // Same rules as SCREEN_ONE, except that IND_USER is also excluded from everything
                // but sync, and assessment and assignment ignore LoginVM's visibility flags.
                if (LoginVM.Instance.ScreenType.Equals("SCREEN_TWO") && !ComponentVisibilityManager.Instance.BookInfoVisibility)
                {
                    ComponentVisibilityManager.Instance.UserInfoVisibility = true;
                    ComponentVisibilityManager.Instance.LibraryVisibility = false;
                    TeacherAndSAUserInfo info = new TeacherAndSAUserInfo();
                    if (!info.Noti_Check && (((!LoginVM.Instance.UserTypeInJSON.Equals("IND_TEACHER") && !LoginVM.Instance.UserTypeInJSON.Equals("SCHOOL_ADMIN")) && (!LoginVM.Instance.UserTypeInJSON.Equals("DISTRICT_ADMIN") && !LoginVM.Instance.UserTypeInJSON.Equals("ECOM_USER"))) && !LoginVM.Instance.UserTypeInJSON.Equals("IND_USER")))
                    {
                        info.Noti_Check = true;
                        ComponentVisibilityManager.Instance.NotificationVisibility = true;
                    }
                    if (!info.Teach_Noti_Check && (((!LoginVM.Instance.UserTypeInJSON.Equals("LEARNER") && !LoginVM.Instance.UserTypeInJSON.Equals("SCHOOL_ADMIN")) && (!LoginVM.Instance.UserTypeInJSON.Equals("DISTRICT_ADMIN") && !LoginVM.Instance.UserTypeInJSON.Equals("ECOM_USER"))) && !LoginVM.Instance.UserTypeInJSON.Equals("IND_USER")))
                    {
                        info.Teach_Noti_Check = true;
                        ComponentVisibilityManager.Instance.TeacherNotificationVisibility = true;
                    }
                    if (!info.Sync_Check)
                    {
                        info.Sync_Check = true;
                        ComponentVisibilityManager.Instance.SyncVisibility = true;
                    }
                    if (!info.Assessment_Check && ((!LoginVM.Instance.UserTypeInJSON.Equals("IND_TEACHER") && !LoginVM.Instance.UserTypeInJSON.Equals("SCHOOL_ADMIN")) && (((!LoginVM.Instance.UserTypeInJSON.Equals("DISTRICT_ADMIN") && !LoginVM.Instance.UserTypeInJSON.Equals("TEACHER")) && !LoginVM.Instance.UserTypeInJSON.Equals("ECOM_USER")) && !LoginVM.Instance.UserTypeInJSON.Equals("IND_USER"))))
                    {
                        info.Assessment_Check = true;
                        ComponentVisibilityManager.Instance.AssessmentButtonVisibility = true;
                    }
                    if (!info.assignment_check && ((!LoginVM.Instance.UserTypeInJSON.Equals("IND_TEACHER") && !LoginVM.Instance.UserTypeInJSON.Equals("SCHOOL_ADMIN")) && (((!LoginVM.Instance.UserTypeInJSON.Equals("DISTRICT_ADMIN") && !LoginVM.Instance.UserTypeInJSON.Equals("TEACHER")) && !LoginVM.Instance.UserTypeInJSON.Equals("ECOM_USER")) && !LoginVM.Instance.UserTypeInJSON.Equals("IND_USER"))))
                    {
                        info.assignment_check = true;
                        ComponentVisibilityManager.Instance.AssignmentButtonVisibility = true;
                    }
                    if (!info.admin_check && (!LoginVM.Instance.UserTypeInJSON.Equals("LEARNER") && (!LoginVM.Instance.UserTypeInJSON.Equals("ECOM_USER") && !LoginVM.Instance.UserTypeInJSON.Equals("IND_USER"))))
                    {
                        info.admin_check = true;
                        ComponentVisibilityManager.Instance.AdminButtonVisible = true;
                    }
                }
            }
        }
    }
}
