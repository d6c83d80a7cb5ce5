using System.Windows;

namespace LeftNavigationPane.MyApplications.View
{
    /// <summary>
    /// The app card: the app's page and a button to activate or get it. The dialog result is true
    /// when the user accepts.
    /// </summary>
    public partial class AppCardWindow : Window
    {
        public AppCardWindow(string url, string acceptButtonName)
        {
            InitializeComponent();
            acceptButton.Content = acceptButtonName;
            browser.Navigate(url);
        }

        private void acceptButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
