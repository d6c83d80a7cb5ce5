using System.Windows.Input;

namespace QBMoneyBar1
{
	/// <summary>
	/// Interaction logic for BatchEmailView.xaml
	/// </summary>
	public partial class BatchEmailView
	{
		/// <summary>
		/// Dialog for batch email. It binds to the same singleton view model as
		/// SendConsolidatedEmailWindow.
		/// </summary>
		public BatchEmailView()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Fired to handle the key down.
		/// </summary>
		/// <param name="sender">source of event.</param>
		/// <param name="e">event args</param>
		private void Window_OnKeyDown(object sender, KeyEventArgs e)
		{
			// Marked handled so Escape goes no further. Setting DialogResult works only when the
			// window was shown with ShowDialog.
			if (e.Key == Key.Escape)
			{
				e.Handled = true;
				this.DialogResult = false;
				this.Close();
			}
		}

		/// <summary>
		/// Fired when Loaded event is occurred.
		/// </summary>
		/// <param name="sender">source of event.</param>
		/// <param name="e">event args</param>
		private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e)
		{
            // DataContext is set before OnViewLoadComplete, so the load runs with the window
            // already bound to the shared singleton.
            this.DataContext = QBMoneyBar.ViewModel.QBMoneyBarEmailCViewModel.Instance;
			  QBMoneyBar.ViewModel.QBMoneyBarEmailCViewModel.Instance.OnViewLoadComplete();
		  
		}

		/// <summary>
		/// Fires when this bubble window is closed.
		/// </summary>
		/// <param name="sender">Sender object.</param>
		/// <param name="e">Event args.</param>
		private void Window_Closed(object sender, System.EventArgs e)
		{
            this.DataContext = QBMoneyBar.ViewModel.QBMoneyBarEmailCViewModel.Instance;
            // Reports unload to the same singleton instance that Window_Loaded used.
            QBMoneyBar.ViewModel.QBMoneyBarEmailCViewModel.Instance.OnViewUnLoadComplete();
		}
	}
}
