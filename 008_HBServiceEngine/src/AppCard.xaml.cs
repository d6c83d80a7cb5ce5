using System.Windows;

namespace HBServiceEngine
{
    /// <summary>
    /// Shows a service's app card page. The page's script reaches the handler as window.external,
    /// so window.external.Proceed(itemRefNum, xmldata) hands its result back to the service.
    /// </summary>
    public partial class AppCard : Window
    {
        public AppCard(string url, IAppCardHandler appCardHandler)
        {
            InitializeComponent();
            browser.ObjectForScripting = appCardHandler;
            browser.Navigate(url);
        }
    }
}
