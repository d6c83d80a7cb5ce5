using System;
using System.Windows;
using QBFormNavBar;
using QBFormNavBar.Model;

namespace HBUtility
{
    /// <summary>
    /// The form ribbons (015 QBFormNavBar): as the core does when a form opens, each item creates that
    /// form's ribbon on a CommonControls view and shows the view in the content area.
    /// </summary>
    public partial class MainWindow
    {
        private void AppPayRibbon_Click(object sender, RoutedEventArgs e) => ShowFormRibbon(view => new AppPayRibbonControl(view));

        private void BillStkRibbon_Click(object sender, RoutedEventArgs e) => ShowFormRibbon(view => new BillStkRibbonControl(view));

        private void CredMemoRibbon_Click(object sender, RoutedEventArgs e) => ShowFormRibbon(view => new CredMemoRibbonControl(view));

        private void CreditCardRibbon_Click(object sender, RoutedEventArgs e) => ShowFormRibbon(view => new CreditCardRibbonControl(view));

        private void EstRibbon_Click(object sender, RoutedEventArgs e) => ShowFormRibbon(view => new EstRibbonControl(view));

        private void SORibbon_Click(object sender, RoutedEventArgs e) => ShowFormRibbon(view => new SORibbonControl(view));

        private void SalesReceiptRibbon_Click(object sender, RoutedEventArgs e) => ShowFormRibbon(view => new SalesReceiptRibbonControl(view));

        private void ShowFormRibbon(Func<CommonControls, BaseRibbonControl> createRibbon)
        {
            var view = new CommonControls();
            createRibbon(view);
            contentArea.Navigate(view);
        }
    }
}
