/*
 * Purchase confirmation window: the two-argument constructor fills the billing and purchase boxes
 * from its arguments and puts fixed text in the card fields. Confirm shows a success message and
 * closes; Cancel only closes.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace HBUtility
{
    /// <summary>
    /// Interaction logic for OrderDialog.xaml
    /// </summary>
    public partial class OrderDialog : Window
    {
        public OrderDialog()
        {
            InitializeComponent();
        }

        public OrderDialog(String address, String confText)
        {
            InitializeComponent();

            BillingBox.Text = address;
            PurchaseBox.Text = confText;
            // Both card fields get the same literal text every time, whatever arguments are
            // passed.
            CCNo.Text = "XXXXXXXXXXXX1111";
            CVV.Text = "***";
        }

        private void Confirm_Click(object sender, RoutedEventArgs e)
        {
            // The message box blocks until dismissed, so the window closes only afterwards.
            MessageBox.Show("Your purchase is successful");
            Close();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
