using evranex.com.magic.config;
using evranex.com.magic.converter;
using System.Windows;
using System.Windows.Controls;
using evranex.com.utils;
using evranex.com.magic.enums;

namespace evranex.com.magic.view
{

    /// <summary>
    /// Interaction logic for StudentView.xaml
    /// </summary>
    public partial class StudentView : UserControl
    {
        #region Constructor

        /// <summary>
        /// MVP 3.5 - STUDENTVIEW -CONSTRUCTOR
        /// </summary>
        public StudentView()
        {
            // The converter maps false to Collapsed, so a hidden profile takes no layout space at
            // all instead of leaving a blank area.
            InitializeComponent();

            BoolToVisibilityConverter visibilityConverter = new BoolToVisibilityConverter();
            visibilityConverter.Value_False = Visibility.Collapsed;
            visibilityConverter.Value_True = Visibility.Visible;
            // MVP 3.5 - STUDENTVIEW - METHOD FOR STUDENT PROFILE CONTENT
            UserProfile.SetBinding(UIElement.VisibilityProperty, CommonUtil.GetBinding("UserProfileVisibility",visibilityConverter, ComponentVisibilityManager.Instance, PropertyType.Visibility));
        }

        #endregion Constructor

        #region Event Handler

        /// <summary>
        /// Event is used to destroy all child node of current grid.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // The handler is detached before the clear, so it runs only once even if the control
            // is unloaded again.
            Unloaded -= UserControl_Unloaded;
            // The cast requires the root element in XAML to stay a Grid; any other root type
            // throws here.
            Grid grid = (Grid)this.Content;
            grid.Children.Clear();

        }

        #endregion Event Handler
    }
}
