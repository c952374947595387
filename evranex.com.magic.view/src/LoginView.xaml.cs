using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using evranex.com.magic.vm;
using FocusVMLib;

namespace evranex.com.magic.view
{
    /// <summary>
    /// The sign-in screen, shown while LoginVM.ScreenVisibility is Visible.
    /// </summary>
    public partial class LoginView : UserControl
    {
        public LoginView()
        {
            InitializeComponent();
            DataContext = LoginVM.Instance;
            LoginVM.Instance.MoveFocus += OnMoveFocus;
            LoginVM.Instance.PropertyChanged += LoginVM_PropertyChanged;
        }

        // The box shows the password LoginVM holds: cleared on sign-out, set by the saved sign-in.
        private void LoginVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Password" && Password.Password != (LoginVM.Instance.Password ?? string.Empty))
                Password.Password = LoginVM.Instance.Password;
        }

        // LoginVM names the field to focus: CompanyName, CampionUserName, UserName or Password.
        private void OnMoveFocus(object sender, MoveFocusEventArgs e)
        {
            Control objField = FindName(e.FocusedProperty) as Control;
            if (objField != null)
                objField.Focus();
        }

        private void Password_PasswordChanged(object sender, RoutedEventArgs e)
        {
            LoginVM.Instance.Password = Password.Password;
        }

        private void SignIn_Click(object sender, RoutedEventArgs e)
        {
            LoginVM.Instance.OnSubmit();
        }

        private void Clever_Click(object sender, RoutedEventArgs e)
        {
            LoginVM.Instance.OnCleverLogIn();
        }

        private void Exit_Click(object sender, RoutedEventArgs e)
        {
            LoginVM.Instance.ExitApplication();
        }
    }
}
