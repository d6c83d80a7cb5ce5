/*
 * Builds the ribbon control set for a bill or stock form on top of the entries BaseRibbonControl
 * sets up from the shared CommonControls object. The constructor adds pay-bill commands, a hidden
 * billing-solution button, a print-stock-list menu item and five report buttons, each wired to
 * ProxyToQBForms. It then calls CustomizeBaseObjs to relabel and retune inherited entries. That
 * last step edits entries this file never adds, so it relies on the base constructor having run
 * first, which C# guarantees.
 */
using QBFormNavBar.Properties;
using System;
using System.Windows;

namespace QBFormNavBar.Model
{
    /// <summary>
    /// The only state is the inherited _dataCollection, which is filled during construction.
    /// </summary>
    class BillStkRibbonControl : BaseRibbonControl
    {
        /// <summary>
        /// Every entry added in this constructor uses the QBCmd type and ProxyToQBForms as its
        /// bridge delegate.
        /// </summary>
        public BillStkRibbonControl(CommonControls ctrlObj)
            : base(ctrlObj)
        {
            // The singular pay-bill button carries a tooltip. The plural pay-bills entry below
            // uses the generic document icon and sets no tooltip.
            _dataCollection[StringResources.KeyPayBillButton] = new ButtonData
            {
                Label = StringResources.LabelPayBillButton,
                LargeImage = new Uri("/QBFormNavBar;component/Resources/Images/rbn_paybills_20.ico", UriKind.Relative),
                Type = ControlType.QBCmd,
                CmdValue = "qbw:billpayment",
                Connect2Bridge = ProxyToQBForms,
                ToolTipTitle = StringResources.LabelPayBillButton,
                ToolTipDescription = StringResources.PayBillButtonTooltip
            };
            _dataCollection[StringResources.KeyPayBillsButton] = new ButtonData
            {
                Label = StringResources.LabelPayBillsButton,
                LargeImage = new Uri("/QBFormNavBar;component/Resources/Images/document_18x18.png", UriKind.Relative),
                Type = ControlType.QBCmd,
                CmdValue = "qbw:paybills",
                Connect2Bridge = ProxyToQBForms
            };

            // This button starts collapsed and sets only the label, icon, type, visibility and
            // bridge delegate.
            _dataCollection[StringResources.KeyIPDBillingSolution] = new ButtonData
            {
                Label = StringResources.LabelIPDBillingSolutionButton,
                LargeImage = new Uri("/QBFormNavBar;component/Resources/Images/document_18x18.png", UriKind.Relative),
                Type = ControlType.QBCmd,
                Visibility = Visibility.Collapsed,
                Connect2Bridge = ProxyToQBForms
            };
            // This menu item sets both Label and Header to the same resource, so either property
            // yields the same text.
            _dataCollection[StringResources.KeyPrnStockButton] = new MenuItemData
            {
                Label = StringResources.LabelPrnStockButton,
                Header = StringResources.LabelPrnStockButton,
                Type = ControlType.QBCmd,
                CmdValue = "qbw:printstocklist",
                Connect2Bridge = ProxyToQBForms,
                ToolTipTitle = StringResources.LabelPrnStockButton,
                ToolTipDescription = StringResources.PrnStockTooltip
            };
            // The report buttons carry TrackId 84 to 88 in order, following the 81 to 83 that
            // CustomizeBaseObjs gives the inherited quick report, transaction history and journal
            // buttons. Each ToolTipTitle comes from a separate resource rather than the one used
            // for Label.
            _dataCollection[StringResources.KeyItemListingReport] = new ButtonData
                {
                    Label = StringResources.LabelItemListingReport,
                    LargeImage = new Uri("/QBFormNavBar;component/Resources/Images/rbn_reports_list_20.png", UriKind.Relative),
                    Type = ControlType.QBCmd,
                    CmdValue = "qbw:item_listing",
                    Connect2Bridge = ProxyToQBForms,
                    ToolTipDescription = StringResources.ItemListingReportTooltip,
                    ToolTipTitle = StringResources.ItemListingReportButton,
                    TrackId = 84
                };
            _dataCollection[StringResources.KeyOpenPurchanseOrderDetail] = new ButtonData
                {
                    Label = StringResources.LabelOpenPurchanseOrderDetail,
                    LargeImage = new Uri("/QBFormNavBar;component/Resources/Images/rbn_openinvoices_20.ico", UriKind.Relative),
                    Type = ControlType.QBCmd,
                    CmdValue = "qbw:openpurchase_order_detail",
                    Connect2Bridge = ProxyToQBForms,
                    ToolTipDescription = StringResources.OpenPurchanseOrderDetailTooltip,
                    ToolTipTitle = StringResources.OpenPurchanseOrderDetailButton,
                    TrackId = 85
                };
            _dataCollection[StringResources.KeyVendorBalanceDetail] = new ButtonData
                {
                    Label = StringResources.LabelVendorBalanceDetail,
                    LargeImage = new Uri("/QBFormNavBar;component/Resources/Images/rbn_reports_currentBal_20.png", UriKind.Relative),
                    Type = ControlType.QBCmd,
                    CmdValue = "qbw:vendor_balance_detail",
                    Connect2Bridge = ProxyToQBForms,
                    ToolTipDescription = StringResources.VendorBalanceDetailTooltip,
                    ToolTipTitle = StringResources.VendorBalanceDetailButton,
                    TrackId = 86
                };
            _dataCollection[StringResources.KeyUnpaidBillsDetail] = new ButtonData
                {
                    Label = StringResources.LabelUnpaidBillsDetail,
                    LargeImage = new Uri("/QBFormNavBar;component/Resources/Images/rbn_reports_open_20.png", UriKind.Relative),
                    Type = ControlType.QBCmd,
                    CmdValue = "qbw:unpaid_bills_detail",
                    Connect2Bridge = ProxyToQBForms,
                    ToolTipDescription = StringResources.UnpaidBillsDetailTooltip,
                    ToolTipTitle = StringResources.UnpaidBillsDetailButton,
                    TrackId = 87
                };
            _dataCollection[StringResources.KeyPurchasesByVendorDetail] = new ButtonData
                {
                    Label = StringResources.LabelPurchasesByVendorDetail,
                    LargeImage = new Uri("/QBFormNavBar;component/Resources/Images/rbn_reports_By_20.png", UriKind.Relative),
                    Type = ControlType.QBCmd,
                    CmdValue = "qbw:vendor_purchases_detail",
                    Connect2Bridge = ProxyToQBForms,
                    ToolTipDescription = StringResources.PurchasesByVendorDetailTooltip,
                    ToolTipTitle = StringResources.PurchasesByVendorDetailButton,
                    TrackId = 88
                };
            // This is called once all additions are in place, so its values are the final ones for
            // the inherited entries it edits.
            CustomizeBaseObjs();
        }

        /// <summary>
        /// Every key it touches must already be in _dataCollection with the cast type shown. If the
        /// type does not match, the as cast returns null and the following assignment throws
        /// NullReferenceException. The item-receipt button gets only a new label, and its other
        /// settings are left as they were.
        /// </summary>
        private void CustomizeBaseObjs()
        {
            // Customize Base Objects according to this form
            (_dataCollection[StringResources.KeyCreateItemsRecieptButton] as ButtonData).Label = StringResources.LabelRecvItemsButton;//Changing label of existing Button

            (_dataCollection[StringResources.KeyVoidButton] as MenuItemData).ToolTipDescription = StringResources.BillVoidButtonTooltip;
            (_dataCollection[StringResources.KeyQuickRptButton] as ButtonData).ToolTipDescription = StringResources.BillQuickReportTooltip;
            (_dataCollection[StringResources.KeyTxnJrnlButton] as ButtonData).ToolTipDescription = StringResources.BillTransactionJournalTooltip;
            (_dataCollection[StringResources.KeyPrintButton] as MenuItemData).ToolTipDescription = StringResources.PrintBillorCheckTooltip;
            (_dataCollection[StringResources.KeyQuickRptButton] as ButtonData).TrackId = 81;
            (_dataCollection[StringResources.KeyTxnHistButton] as ButtonData).TrackId = 82;
            (_dataCollection[StringResources.KeyTxnJrnlButton] as ButtonData).TrackId = 83;
        }
    }
}
