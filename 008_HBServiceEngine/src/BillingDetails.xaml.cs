using System.Windows;
using System.Windows.Controls;

namespace HBServiceEngine
{
    /// <summary>
    /// The billing dialog: hosts the service's control, bound to the view model it is given (which
    /// may be null).
    /// </summary>
    public partial class BillingDetails : Window
    {
        public BillingDetails(UserControl content, BillingDetailsViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            serviceContent.Content = content;
        }
    }
}
