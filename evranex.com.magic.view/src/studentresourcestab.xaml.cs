/*
 * On load, hides the student resources tab through the shared ComponentVisibilityManager and keeps
 * the main view model's ResourceVM in a field. Clicking the class or shared radio button, or
 * pressing Enter or Space on it, calls ResourceVM.Instance.SetResource with the matching resource
 * type and true; the key handlers also mark that radio button checked. ShowHideStudentResourcesTab
 * makes the tab visible only when the client config enables it, the user type is LEARNER or
 * IND_LEARNER and both class and my resources are visible; every other combination hides it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using evranex.com.magic.converter;
using evranex.com.magic.enums;
using evranex.com.magic.vm;

namespace evranex.com.magic.view
{
    public partial class StudentResourcesTab : UserControl
    {
        ResourceVM _resourceVM;

        public StudentResourcesTab()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            //Make Student Resources Tab visibility false by default
            evranex.com.magic.config.ComponentVisibilityManager.Instance.StudentResourceTabVisibility = false;

            _resourceVM = MainViewModel.Instance.ResourceViewModel;

            BoolToVisibilityConverter BooltoVisibilityConverter = new BoolToVisibilityConverter();
            BooltoVisibilityConverter.Value_False = Visibility.Collapsed;
            BooltoVisibilityConverter.Value_True = Visibility.Visible;
        }

        private static void ShowHideStudentResourcesTab()
        {
            //Check from Client config to determine if we need to show Student Resources Tab
            //Shown only to learners when both Class Resources and My Resources are visible
            string UserTypeInJSON = LoginVM.Instance.UserTypeInJSON;

            if (evranex.com.magic.config.Config.StudentResourceTabVisibility == true)
            {
                // Exact, case-sensitive comparison: "learner" or a null user type takes the else
                // branch and hides the tab.
                if (UserTypeInJSON == "LEARNER" || UserTypeInJSON == "IND_LEARNER")
                {
                    // Both flags must be true; if either resource list is hidden the tab is hidden
                    // too.
                    if ((evranex.com.magic.config.ComponentVisibilityManager.Instance.ClassResourceVisibility) && (evranex.com.magic.config.ComponentVisibilityManager.Instance.MyResourceVisibility))
                    {
                        evranex.com.magic.config.ComponentVisibilityManager.Instance.StudentResourceTabVisibility = true;
                    }
                    else
                    {
                        evranex.com.magic.config.ComponentVisibilityManager.Instance.StudentResourceTabVisibility = false;
                    }
                }
                else
                {
                    evranex.com.magic.config.ComponentVisibilityManager.Instance.StudentResourceTabVisibility = false;
                }
            }
            else
            {
                evranex.com.magic.config.ComponentVisibilityManager.Instance.StudentResourceTabVisibility = false;
            }
        }

        private void ClassResources_Click(object sender, RoutedEventArgs e)
        {

            ResourceVM.Instance.SetResource(ResourceType.CLASS_RESOURCE, true);
        }

        private void SharedResources_Click(object sender, RoutedEventArgs e)
        {
            ResourceVM.Instance.SetResource(ResourceType.SHARED_RESOURCE, true);
        }


        private void RadioButton_KeyDown(object sender, KeyEventArgs e)
        {            
            // Key handler of the class resources button; only Enter and Space select, other keys
            // pass through.
            if (e.Key == Key.Return || e.Key == Key.Space)
            {
                ResourceVM.Instance.SetResource(ResourceType.CLASS_RESOURCE, true);
                classResources.IsChecked = true;
            }
        }

        private void RadioButton_KeyDown_1(object sender, KeyEventArgs e)
        {
            // Key handler of the shared resources button, matching the class handler but with
            // SHARED_RESOURCE and the shared radio button.
            if (e.Key == Key.Return || e.Key == Key.Space)
            {
                ResourceVM.Instance.SetResource(ResourceType.SHARED_RESOURCE, true);
                shared.IsChecked = true;
            }
        }

    }
}
