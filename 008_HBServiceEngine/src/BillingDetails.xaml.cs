using System.Windows;
using System.Windows.Controls;

namespace HBServiceEngine
{
    /// <summary>
    /// The billing dialog: hosts the service's control above the payment and the order buttons,
    /// all bound to the view model it is given. Without a view model only the control is shown.
    /// </summary>
    public partial class BillingDetails : Window
    {
        public BillingDetails(UserControl content, BillingDetailsViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            serviceContent.Content = content;
            if (viewModel == null)
            {
                paymentPanel.Visibility = Visibility.Collapsed;
                placeOrderButton.Visibility = Visibility.Collapsed;
                editOrderButton.Visibility = Visibility.Collapsed;
            }
        }
    }
}
