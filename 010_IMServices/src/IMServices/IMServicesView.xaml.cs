using System.Windows;
using System.Windows.Controls;
using HBServiceEngine;

namespace IMServices
{
    /// <summary>
    /// The order checks part of the billing dialog: the shipping and billing addresses, the order
    /// summary that the store computes for them, and the store's shipping tracking page.
    /// </summary>
    public partial class IMServicesView : UserControl
    {
        private readonly IMServicesDetailsViewModel _viewModel;

        public IMServicesView(IMServicesDetailsViewModel viewModel)
        {
            InitializeComponent();
            _viewModel = viewModel;
            DataContext = viewModel;
            ShowOrderSummary();
        }

        private void ShowOrderSummary()
        {
            if (!string.IsNullOrEmpty(_viewModel.OrderSummaryHtml))
                orderSummary.NavigateToString(_viewModel.OrderSummaryHtml);
        }

        /// <summary>
        /// Stops the order while the shipping address lacks a name, street, city, state or ZIP
        /// code, or the store rejects its ZIP code.
        /// </summary>
        public void ValidateShippingProfile(object sender, BillingDetailEventArgs e)
        {
            Address ship = _viewModel.OrderShippingAddress;
            if (string.IsNullOrEmpty(ship.FirstName) || string.IsNullOrEmpty(ship.LastName) || string.IsNullOrEmpty(ship.Address1) ||
                string.IsNullOrEmpty(ship.City) || string.IsNullOrEmpty(ship.State) || string.IsNullOrEmpty(ship.Zip))
            {
                _viewModel.ErrorMessage = "Enter the name, address, city, state and ZIP code to ship to.";
                e.ValidationStatus = false;
            }
            else if (_viewModel._orderSummary != null && !string.IsNullOrEmpty(_viewModel._orderSummary.ZipValidation))
            {
                _viewModel.ErrorMessage = _viewModel._orderSummary.ZipValidation;
                e.ValidationStatus = false;
            }
            else
            {
                _viewModel.ErrorMessage = string.Empty;
            }
        }

        private void SameAsShipping_Checked(object sender, RoutedEventArgs e)
        {
            Address ship = _viewModel.OrderShippingAddress, bill = _viewModel.BillingAddress;
            bill.FirstName = ship.FirstName;
            bill.LastName = ship.LastName;
            bill.CompanyName = ship.CompanyName;
            bill.Address1 = ship.Address1;
            bill.Address2 = ship.Address2;
            bill.City = ship.City;
            bill.State = ship.State;
            bill.Zip = ship.Zip;
            bill.Phone = ship.Phone;
        }

        // The binding has already set SignatureRequired, which asked the store for a new summary.
        private void Signature_Click(object sender, RoutedEventArgs e)
        {
            ShowOrderSummary();
        }
    }
}
