/*
 * A popup control that lets the user pick the application language from a combo box and apply it.
 * Its visibility is bound to the shared MultiLanguageViewModel's Visibility flag, and LoginVM's
 * LoadLanguages event fills the combo box and preselects the active language. Selection changes
 * restyle the Save button to show whether the choice differs from the active language. Save, a
 * stylus tap, or Space/Return on an open dropdown applies the choice through the item's ItemSelect
 * command, while Back or Cancel restores the selection, hides the popup and raises
 * HidePrivacyPolicy. The stored language "englishus" is matched to the combo item "English"
 * throughout.
 */
namespace evranex.com.magic.view
{
    #region

    using System;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Threading;
    using converter;
    using enums;
    using utils;
    using vm;

    #endregion

    /// <summary>
    /// Interaction logic for Multilanguage_popup.xaml
    /// </summary>
    public partial class Multilanguage_popup
    {
        // Event for hiding Application Privacy Policy
        public static event EventHandler HidePrivacyPolicy;

        public Multilanguage_popup()
        {
            this.InitializeComponent();

            var visibilityConverter = new BoolToVisibilityConverter();
            visibilityConverter.Value_False = Visibility.Collapsed;
            visibilityConverter.Value_True = Visibility.Visible;
            // The converter maps a true Visibility flag to Visible and false to Collapsed, so a
            // hidden popup takes no layout space.
            this.SetBinding(FrameworkElement.VisibilityProperty, CommonUtil.GetBinding("Visibility", visibilityConverter, MultiLanguageViewModel.Instance, PropertyType.Control));
            // Each time LoginVM raises LoadLanguages, the items are reassigned and the active
            // language is reselected.
            LoginVM.Instance.LoadLanguages += Instance_LoadLanguages;
            this.IsVisibleChanged += UserControl_IsVisibleChanged;
        }

        /// <summary>
        /// Btn back_ click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            HideMultiLanguagePopUp();
        }
        private void Instance_LoadLanguages(object sender, EventArgs e)
        {
            CmbxLanguage.ItemsSource = MultiLanguageViewModel.Instance.MultiLanguageItems;
            var currentlanguage = MultiLanguageViewModel.Instance.GetLanguage();
            Keyboard.Focus(this.CmbxLanguage);

            // The body always returns, so this loop runs at most once and acts as an if. Example:
            // GetLanguage gives "EnglishUS", which lowercases to "englishus", so SelectedValue
            // becomes "English", the title-cased form of "english".
            while (currentlanguage.ToLower().Equals("englishus"))
            {

                this.CmbxLanguage.SelectedValue = CultureInfo.CurrentCulture.TextInfo.ToTitleCase("english");
                // Save starts in ArchivesButtonStyle because the preselected item is the active
                // language.
                this.BtnSave.Style = this.FindResource("ArchivesButtonStyle") as Style;
                return;
            }
            this.CmbxLanguage.SelectedValue = currentlanguage;
            this.BtnSave.Style = this.FindResource("ArchivesButtonStyle") as Style;
            return;          
        }

        /// <summary>
        /// Cmbx language_ selection changed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void CmbxLanguage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var selectedItem = (MultiLanguageItemViewModel)this.CmbxLanguage.SelectedItem;
            var currentlanguage = MultiLanguageViewModel.Instance.GetLanguage();
            if (selectedItem != null)
            {
                // Either match means the selection equals the active language, so Save keeps
                // ArchivesButtonStyle. Any other item gets ReadButtonStyle to mark a pending
                // change. A null selection leaves the style unchanged.
                if ((selectedItem.Name == "English") && (currentlanguage.ToLower().Equals("englishus")))
                {
                    this.BtnSave.Style = this.FindResource("ArchivesButtonStyle") as Style;
                    return;
                }

                else if (selectedItem.Name==currentlanguage.ToString())
                {
                    this.BtnSave.Style = this.FindResource("ArchivesButtonStyle") as Style;
                    return;
                    
                }
                this.BtnSave.Style = this.FindResource("ReadButtonStyle") as Style;

            }
        }

        /// <summary>
        /// Applies the selected language when it differs from the current one.
        /// </summary>
        private void OnLanguageChangeClick()
        {
            var selectedItem = (MultiLanguageItemViewModel)this.CmbxLanguage.SelectedItem;
            var currentlanguage = MultiLanguageViewModel.Instance.GetLanguage();
            if (selectedItem != null)
            {
                // These are the same comparisons the selection handler uses. Only an item that
                // differs from the active language runs its ItemSelect command, with a null
                // parameter. A matching item or a null selection does nothing.
                if ((selectedItem.Name == "English") && (currentlanguage.ToLower().Equals("englishus")))
                {
                    return;
                }

                if (selectedItem.Name != currentlanguage.ToString())
                {
                    selectedItem.ItemSelect.Execute(null);
                }
            }
        }

        private void HideMultiLanguagePopUp()
        {
            var currentlanguage = MultiLanguageViewModel.Instance.GetLanguage();
            // Resets the combo box to the active language so a discarded choice is not shown the
            // next time the popup opens. "englishus" maps to "English".
            this.CmbxLanguage.SelectedValue = currentlanguage.ToLower().Equals("englishus")
                                              ? CultureInfo.CurrentCulture.TextInfo.ToTitleCase("english")
                                              : currentlanguage;
            MultiLanguageViewModel.Instance.Visibility = false;
            // Copying the event to a local before the null check keeps the call from failing if
            // the last subscriber detaches in between. Sender and args are both null, so
            // subscribers must not read them.
            var handler = HidePrivacyPolicy;
            if (handler != null)
            {
                handler(null, null);
            }
        }

        /// <summary>
        /// The btn save_ click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            OnLanguageChangeClick();
        }

        /// <summary>
        /// The btn cancel_ click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            HideMultiLanguagePopUp();
        }

        private void BtnCancel_StylusButtonUp(object sender, StylusButtonEventArgs e)
        {
            HideMultiLanguagePopUp();
        }

        private void BtnSave_StylusUp(object sender, StylusEventArgs e)
        {
            OnLanguageChangeClick();
        }

        private void Border_TouchUp(object sender, TouchEventArgs e)
        {
            // Touch-up on the border re-centres the whole control vertically.
            VerticalAlignment = VerticalAlignment.Center;
        }

        private void CmbxLanguage_KeyDown(object sender, KeyEventArgs e)
        {
            // The first Space or Return opens the dropdown. A second press while it is open
            // applies the selection.
            if(e.Key == Key.Space || e.Key == Key.Return)
            {
                if(!CmbxLanguage.IsDropDownOpen)
                {
                    CmbxLanguage.IsDropDownOpen = true;
                }
                else
                {
                    OnLanguageChangeClick();
                }
            }
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if((bool)e.NewValue)
            {
                // Focus is queued at Background priority so it runs after pending higher-priority
                // dispatcher work, such as layout of the newly visible control.
                Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                {
                    CmbxLanguage.Focus();
                }));
            }
        }
    }
}
