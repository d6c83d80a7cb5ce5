using System;
using System.Net;
using System.Windows;

namespace HBServiceEngine
{
    /// <summary>
    /// Shows a service's order confirmation page. Without an order id the order failed, and the
    /// user can edit the order or try again through the billing view model's steps. On closing,
    /// the close URL is requested, which reports the result to the service's site.
    /// </summary>
    public partial class ConfirmDialog : Window
    {
        private readonly BillingDetailsViewModel _viewModel;
        private readonly string _closeUrl;

        public ConfirmDialog(BillingDetailsViewModel viewModel, string html, string orderId, string closeUrl)
        {
            InitializeComponent();
            _viewModel = viewModel;
            _closeUrl = closeUrl;
            if (!string.IsNullOrEmpty(orderId) || viewModel == null)
            {
                editOrderButton.Visibility = Visibility.Collapsed;
                tryAgainButton.Visibility = Visibility.Collapsed;
            }
            confirmation.NavigateToString(html);
            Closed += ConfirmDialog_Closed;
        }

        private void ConfirmDialog_Closed(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(_closeUrl))
                new WebClient().DownloadStringAsync(new Uri(_closeUrl));
        }

        private void EditOrder_Click(object sender, RoutedEventArgs e)
        {
            Close();
            _viewModel.MyEditOrder?.Invoke();
        }

        private void TryAgain_Click(object sender, RoutedEventArgs e)
        {
            Close();
            _viewModel.MyTryAgain?.Invoke();
        }
    }
}
