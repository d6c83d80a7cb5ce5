using System.Windows;
using WPFWebViewContainer;

namespace HBUtility
{
    /// <summary>
    /// Stands in for the native product's main window: one menu item per hosted component, which
    /// creates it, hands it its input and shows it, panels in the content area and windows owned
    /// by this one.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        private void WebView_Click(object sender, RoutedEventArgs e)
        {
            contentArea.Navigate(new WebViewContainer("webview.html"));
        }
    }
}
