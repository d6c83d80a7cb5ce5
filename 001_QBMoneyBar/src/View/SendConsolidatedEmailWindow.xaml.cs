using System.Windows;

namespace QBMoneyBar.View
{
    using QBMoneyBar.ViewModel;
    /// <summary>
    /// Interaction logic for SendConsolidatedEmailWindow.xaml
    /// </summary>
    public partial class SendConsolidatedEmailWindow : Window
    {
        public SendConsolidatedEmailWindow()
        {
            InitializeComponent();
        }

        private void SendNow_Select(object sender, RoutedEventArgs e)
        {
            
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {

        }

        private void SendMassEmailUserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Handle window loaded event.
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event args</param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // This is the same singleton that BatchEmailView uses, so both windows share one view
            // model instance.
            this.DataContext = QBMoneyBarEmailCViewModel.Instance;
            QBMoneyBarEmailCViewModel.Instance.OnViewLoadComplete();
        }

        /// <summary>
        /// Fires when this bubble window is closed.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event args.</param>
        private void Window_Closed(object sender, System.EventArgs e)
        {
            this.DataContext = QBMoneyBarEmailCViewModel.Instance;
            // Pairs with OnViewLoadComplete in Window_Loaded. Every opened window reports its
            // close to the shared view model.
            QBMoneyBarEmailCViewModel.Instance.OnViewUnLoadComplete();
        }
    }
}
