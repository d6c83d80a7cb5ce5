using System.Windows.Controls;

namespace HBUI.View
{
    /// <summary>
    /// HomeBase's profile area for a signed-in user: the greeting, and a popup with the user, the
    /// last sync and the account settings, sync now and sign-out commands. Its data context is the
    /// view model's StateCommandWrapper.
    /// </summary>
    public partial class UserProfileSignIn : UserControl
    {
        public UserProfileSignIn()
        {
            InitializeComponent();
        }

        public void HidePopup()
        {
            profileButton.IsChecked = false;
        }
    }
}
