namespace WPFWebViewContainer
{
    using System;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Navigation;

    using ManagedCommon.Utils;

    /// <summary>
    /// Interaction logic for WebViewContainer.xaml
    /// </summary>
    public partial class WebViewContainer : Page
    {
        #region Private Fields

        private const string FilePath = "pack://siteoforigin:,,,/";
        private const string QbCommandFlag = "qbw:";
        private const string CommandExcelFlag = "launchqbexcel";
        private readonly Uri _uri;
        private ProxyToQb _proxyToQb;

        #endregion

        #region Constructors and Finalizers

        /// <summary>
        /// Initializes a new instance of the WebViewContainer class.
        /// </summary>
        /// <param name="webName">
        /// The web view name.
        /// </param>
        public WebViewContainer(string webName)
        {
            // InitializeComponent must run first, since it creates the webBrowser that
            // LoadUriAsSource uses.
            this.InitializeComponent();
            _uri = new Uri(FilePath + webName, UriKind.Absolute);
            this.LoadUriAsSource();
        }
        #endregion

        #region Methods

        /// <summary>
        /// The web browser navigating.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void browser_navigating(object sender, NavigationEventArgs e)
        {
            // Only navigations after the control has loaded are intercepted, so the initial load
            // of the page itself passes through.
            if (webBrowser.IsLoaded && e.Uri.AbsoluteUri.StartsWith(QbCommandFlag))
            {
                this.ExecuteQbCommand(e.Uri.AbsoluteUri);

                // return to the original url
                this.LoadUriAsSource();
                // Returning keeps one link from also being tested against the Excel flag.
                return;
            }

            if (webBrowser.IsLoaded && e.Uri.AbsoluteUri.StartsWith(CommandExcelFlag))
            {
                LaunchLocalExcelFile(e.Uri.LocalPath);

                // return to the original url
                this.LoadUriAsSource();
            }
        }

        /// <summary>
        /// set the web browser's html content.
        /// </summary>
        private void LoadUriAsSource()
        {
            try
            {
                webBrowser.Source = _uri;
            }
            catch (ArgumentException)
            {
                if (_uri.ToString().Contains("#"))
                {
                    var uri = new Uri(_uri.ToString().Substring(0, _uri.ToString().IndexOf("#")), UriKind.Absolute);
                    webBrowser.Source = uri;
                }
            }
        }

        /// <summary>
        /// execute FenriVex command
        /// </summary>
        /// <param name="qbCommand">
        /// The qb command.
        /// </param>
        private void ExecuteQbCommand(string qbCommand)
        {
            // A new proxy is created for each command and replaces the previous one in the field.
            _proxyToQb = new ProxyToQb();
            _proxyToQb.ExecQBCommand(qbCommand);
        }

        /// <summary>
        /// launch local excel file
        /// </summary>
        /// <param name="qbExcelPath">
        /// The qb excel path.
        /// </param>
        private static void LaunchLocalExcelFile(string qbExcelPath)
        {
            try
            {
                Process.Start(qbExcelPath);
            }
            catch (System.ComponentModel.Win32Exception)
            {
                // Any Win32Exception from Process.Start is reported as a missing file.
                MessageBox.Show("File not found: " + qbExcelPath);
            }
        }
        #endregion
    }
}
