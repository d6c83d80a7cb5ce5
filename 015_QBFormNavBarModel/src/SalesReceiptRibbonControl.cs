/*
 * Builds the Sales Receipt version of the shared ribbon model in the same order as the sales-order
 * one. base(ctrlObj) runs first, then the constructor stores form-specific entries in the
 * inherited _dataCollection, and CustomizeBaseObjs finally rewrites headers, tooltips and tracking
 * ids of entries already held there. Next to QBCmd entries whose CmdValue is a qbw: command, four
 * payment buttons use ControlType.IPDSalesBtnCmd with a bare action word. Every added entry is
 * wired to the inherited ProxyToQBForms through Connect2Bridge. The report buttons and customized
 * base buttons use TrackIds 51 through 56.
 */
using System;
using System.Windows;
using QBFormNavBar.Properties;

namespace QBFormNavBar.Model
{
    /// <summary>
    /// Sales Receipt ribbon control class.
    /// </summary>
    class SalesReceiptRibbonControl : BaseRibbonControl
    {
        /// <summary>
        /// Sales Receipt customized ribbon constructor.
        /// </summary>
        public SalesReceiptRibbonControl(CommonControls ctrlObj)
            : base(ctrlObj)
        {
            // Uses the same key as the sales-order batch entry, but its CmdValue and tooltip
            // target sales receipts. Each form's ribbon instance therefore holds its own command
            // under this key.
            _dataCollection[StringResources.KeyPrnBatchButton] = new MenuItemData()
            {
                Header = StringResources.LabelPrnBatchButton,
                Type = ControlType.QBCmd,
                CmdValue = "qbw:print_sales_receipts",
                Connect2Bridge = this.ProxyToQBForms,
                ToolTipTitle = StringResources.LabelPrnBatchButton,
                ToolTipDescription = StringResources.BatchSalesReceiptPrintTooltip,
            };

            // This is the only entry here given a SmallImage instead of a LargeImage, so it
            // supplies no large icon.
            _dataCollection[StringResources.KeyAddtimecost] = new ButtonData()
            {
                Label = StringResources.LabelAddtimecost,
                SmallImage = new System.Uri("/QBFormNavBar;component/Resources/Images/rbn_addtimecosts_18.ico", System.UriKind.Relative),
                Type = ControlType.QBCmd,
                CmdValue = "qbw:rexpenses",
                Connect2Bridge = ProxyToQBForms,
                ToolTipTitle = StringResources.LabelAddtimecost,
                ToolTipDescription = StringResources.AddtimecostTooltip,
            };

            // This is the first of four IPDSalesBtnCmd entries. Each sets CmdValue to a bare word
            // with no qbw: prefix (Swipe, ScanChecks, SetupRecPayments, AuthCapture), and each has
            // both a tooltip title and a description.
            _dataCollection[StringResources.KeySwipeButton] = new ButtonData()
            {
                Label = StringResources.LabelSwipeButton,
                LargeImage = new System.Uri("/QBFormNavBar;component/Resources/Images/rbn_swipe_20.ico", System.UriKind.Relative),
                Type = ControlType.IPDSalesBtnCmd,
                CmdValue = "Swipe",
                Connect2Bridge = ProxyToQBForms,
                ToolTipTitle = StringResources.LabelSwipeButton,
                ToolTipDescription = StringResources.IPDSwipeButtonTooltip
            };
            // Has the same shape as Swipe. Only the label, the icon, the tooltip text and the
            // action word ScanChecks change.
            _dataCollection[StringResources.KeyScanChecksButton] = new ButtonData()
            {
                Label = StringResources.LabelScanChecksButton,
                LargeImage = new System.Uri("/QBFormNavBar;component/Resources/Images/rbn_scancheck_20.ico", System.UriKind.Relative),
                Type = ControlType.IPDSalesBtnCmd,
                CmdValue = "ScanChecks",
                Connect2Bridge = ProxyToQBForms,
                ToolTipTitle = StringResources.LabelScanChecksButton,
                ToolTipDescription = StringResources.IPDScanChecksButtonTooltip
            };
            // The action word here is SetupRecPayments. The label and tooltip come from the
            // recurring-payment resource strings.
            _dataCollection[StringResources.KeySetupRecPayButton] = new ButtonData()
            {
                Label = StringResources.LabelSetupRecPayButton,
                LargeImage = new System.Uri("/QBFormNavBar;component/Resources/Images/rbn_recurringpayment_20.ico", System.UriKind.Relative),
                Type = ControlType.IPDSalesBtnCmd,
                CmdValue = "SetupRecPayments",
                Connect2Bridge = ProxyToQBForms,
                ToolTipTitle = StringResources.LabelSetupRecPayButton,
                ToolTipDescription = StringResources.IPDSetupRecPaymentsTooltip
            };
            // This is the last IPDSalesBtnCmd entry, with the action word AuthCapture.
            _dataCollection[StringResources.KeyAuthCaptureButton] = new ButtonData()
            {
                Label = StringResources.LabelAuthCaptureButton,
                LargeImage = new System.Uri("/QBFormNavBar;component/Resources/Images/rbn_authorize_20.ico", System.UriKind.Relative),
                Type = ControlType.IPDSalesBtnCmd,
                CmdValue = "AuthCapture",
                Connect2Bridge = ProxyToQBForms,
                ToolTipTitle = StringResources.LabelAuthCaptureButton,
                ToolTipDescription = StringResources.IPDAuthCaptureTooltip
            };
            // Built collapsed, with neither a CmdValue nor a tooltip. This matches the hidden IPD
            // entry of the sales-order ribbon, but it sits under its own key, KeyIPDSpotSR.
            _dataCollection[StringResources.KeyIPDSpotSR] = new ButtonData()
            {
                Label = StringResources.LabelIPDSpotSRButton,
                LargeImage = new System.Uri("/QBFormNavBar;component/Resources/Images/document_18x18.png", System.UriKind.Relative),
                Type = ControlType.QBCmd,
                Visibility = Visibility.Collapsed,
                Connect2Bridge = ProxyToQBForms
            };
            // The report buttons take TrackIds 54, 55 and 56. With 51 to 53 set in
            // CustomizeBaseObjs, this ribbon uses 51 through 56, each exactly twenty above the
            // sales-order ribbon's 31 through 36.
            _dataCollection[StringResources.KeySalesCustomerDetail] = new ButtonData()
            {
                Label = StringResources.LabelSalesCustomerDetail,
                LargeImage = new System.Uri("/QBFormNavBar;component/Resources/Images/rbn_reports_By_20.png", System.UriKind.Relative),
                Type = ControlType.QBCmd,
                CmdValue = "qbw:sales_customer_detail",
                Connect2Bridge = ProxyToQBForms,
                ToolTipDescription = StringResources.ViewSalesCustomerDetailTooltip,
                ToolTipTitle = StringResources.LabelSalesCustomerDetailButton,
                TrackId = 54
            };
            // Shares the rbn_reports_By_20 image with the customer detail report. Its command is
            // qbw:sales_item_detail.
            _dataCollection[StringResources.KeySalesByItemDetail] = new ButtonData()
            {
                Label = StringResources.LabelSalesByItemDetail,
                LargeImage = new System.Uri("/QBFormNavBar;component/Resources/Images/rbn_reports_By_20.png", System.UriKind.Relative),
                Type = ControlType.QBCmd,
                CmdValue = "qbw:sales_item_detail",
                Connect2Bridge = ProxyToQBForms,
                ToolTipDescription = StringResources.SalesByItemDetailTooltip,
                ToolTipTitle = StringResources.SalesByItemDetailButton,
                TrackId = 55
            };
            // Same key and CmdValue as the sales-order price list button, but with TrackId 56
            // instead of 36.
            _dataCollection[StringResources.KeyItemPriceList] = new ButtonData()
            {
                Label = StringResources.LabelItemPriceList,
                LargeImage = new System.Uri("/QBFormNavBar;component/Resources/Images/rbn_reports_list_20.png", System.UriKind.Relative),
                Type = ControlType.QBCmd,
                CmdValue = "qbw:item_pricelist",
                Connect2Bridge = ProxyToQBForms,
                ToolTipDescription = StringResources.ViewItemPriceListTooltip,
                ToolTipTitle = StringResources.ViewItemPriceListButton,
                TrackId = 56
            };
            // Called last, after every assignment above. It edits only entries that must already
            // exist once base(ctrlObj) has run.
            this.CustomizeBaseObjs();
        }

        /// <summary>
        /// Adapts inherited entries for sales receipts. The Print and Email headers share
        /// LabelPrintEmailSalesReceiptMenuItem. Unlike the sales-order version, it sets no Create
        /// Invoice tooltip, and it reaches Mark As through a direct cast, so a non-ButtonData entry
        /// throws. It leaves the Mark As Type and CmdValue unchanged and builds only its tooltip,
        /// using string.Format with MarkAsPendingTooltip and FormNameSalesRcpt. The quick report,
        /// history and journal buttons get TrackIds 51, 52 and 53.
        /// </summary>
        private void CustomizeBaseObjs()
        {
            ((MenuItemData)_dataCollection[StringResources.KeySaveButton]).Header = StringResources.LabelSaveSalesReceiptMenuItem;

            ((MenuItemData)_dataCollection[StringResources.KeyPrintButton]).Header = StringResources.LabelPrintEmailSalesReceiptMenuItem;

            //Customizing email menu item split button 
            ((MenuItemData)_dataCollection[StringResources.KeyEmailButton]).Header = StringResources.LabelPrintEmailSalesReceiptMenuItem;
            ((MenuItemData)_dataCollection[StringResources.KeyEmailInvNfilesButton]).Header = StringResources.LabelEmailSalesReceiptNfilesMenuItem;

            ((ButtonData)_dataCollection[StringResources.KeyPreviousButton]).ToolTipDescription = StringResources.PrevButtonSalesReceiptTooltip;

            ((ButtonData)_dataCollection[StringResources.KeyNextButton]).ToolTipDescription = StringResources.NextButtonSalesReceiptTooltip;

            ((ButtonData)_dataCollection[StringResources.KeyFindButton]).ToolTipDescription = StringResources.FindSalesReceiptButtonTooltip;

            ((MenuItemData)_dataCollection[StringResources.KeySavePDFButton]).ToolTipDescription = StringResources.SaveAsPDFSalesReceiptButtonTooltip;

            ((ButtonData)_dataCollection[StringResources.KeyDuplicateButton]).ToolTipDescription = StringResources.CopySalesReceiptTooltip;

            ((ButtonData)_dataCollection[StringResources.KeyMemorizeButton]).ToolTipDescription = StringResources.MemorizeSalesReceiptTooltip;

            ((MenuItemData)_dataCollection[StringResources.KeyPrintButton]).ToolTipDescription = StringResources.PrintSalesReceiptTooltip;

            ((MenuItemData)_dataCollection[StringResources.KeyPreviewButton]).ToolTipDescription = StringResources.PreviewSalesReceiptButtonTooltip;

            ((MenuItemData)_dataCollection[StringResources.KeyEmailButton]).ToolTipDescription = StringResources.EmailSalesReceiptTooltip;

            ((MenuItemData)_dataCollection[StringResources.KeyEmailInvNfilesButton]).ToolTipDescription = StringResources.EmailSalesReceiptNfilesTooltip;

            ((MenuItemData)_dataCollection[StringResources.KeyEmailBatchButton]).ToolTipDescription = StringResources.BatchEmailSalesReceiptTooltip;

            ((CheckBoxData)_dataCollection[StringResources.KeyPrintLaterChkBox]).ToolTipDescription = StringResources.PrnLaterSalesReceiptTooltip;

            ((CheckBoxData)_dataCollection[StringResources.KeyEmailLaterChkBox]).ToolTipDescription = StringResources.EmailLaterSalesReceiptTooltip;

            ((ButtonData)_dataCollection[StringResources.KeyAttachButton]).ToolTipDescription = StringResources.AttachSalesReceiptTooltip;

            ((ButtonData)_dataCollection[StringResources.KeyTxnHistButton]).ToolTipDescription = StringResources.TransactionHistorySalesReceiptTooltip;

            ((ButtonData)_dataCollection[StringResources.KeyCustomizeTemplatesButton]).ToolTipDescription = StringResources.CustomizeSalesReceiptTooltip;

            ((ButtonData)_dataCollection[StringResources.KeyTxnJrnlButton]).ToolTipDescription = StringResources.TxnJournalSalesReceiptTooltip;

            ((ButtonData)_dataCollection[StringResources.KeyMarkAsButton]).ToolTipDescription = string.Format(StringResources.MarkAsPendingTooltip, StringResources.FormNameSalesRcpt);

            ((ButtonData)_dataCollection[StringResources.KeyNewButton]).ToolTipDescription = StringResources.NewSalesReceiptTooltip;

            ((ButtonData)_dataCollection[StringResources.KeyQuickRptButton]).TrackId = 51;

            ((ButtonData)_dataCollection[StringResources.KeyTxnHistButton]).TrackId = 52;

            ((ButtonData)_dataCollection[StringResources.KeyTxnJrnlButton]).TrackId = 53;
        }
    }
}
