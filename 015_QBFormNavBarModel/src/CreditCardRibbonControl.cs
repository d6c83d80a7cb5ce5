/*
 * Builds the ribbon item set for the credit card charge form. After BaseRibbonControl fills
 * _dataCollection with shared entries, the constructor adds card-specific ButtonData entries, each
 * bound to a qbw: command with Connect2Bridge set to ProxyToQBForms. It then calls
 * CustomizeBaseObjs, which rewrites shared tooltips and assigns TrackId values. Unlike the credit
 * memo and estimate ribbons, it changes no menu headers.
 */
using System.Windows;
using System;
using QBFormNavBar.Properties;

namespace QBFormNavBar.Model
{
    /// <summary>
    /// Ribbon model for credit card charges; it holds nothing beyond the inherited _dataCollection.
    /// </summary>
    internal class CreditCardRibbonControl : BaseRibbonControl
    {
        /// <summary>
        /// The base constructor runs first, so the shared keys edited at the end already exist. The
        /// indexer assignments below add new keys or replace base entries with the same key.
        /// </summary>
        public CreditCardRibbonControl(CommonControls ctrlObj)
            : base(ctrlObj)
        {
            // download card charges button
            _dataCollection[StringResources.KeyDownloadCCButton] = new ButtonData
            {
                Label = StringResources.LabelDownloadCCButton,
                SmallImage = new Uri("/QBFormNavBar;component/Resources/Images/rbn_downloadcharges_18.ico", UriKind.Relative),
                Type = ControlType.QBCmd,
                CmdValue = "qbw:online_banking_select",
                Connect2Bridge = ProxyToQBForms,
                ToolTipTitle = StringResources.LabelDownloadCCButton,
                ToolTipDescription = StringResources.DownloadCardChargesTooltip,
            };

            // Uses the generic document_18x18.png icon, the same file the collapsed IPD button
            // points at.
            _dataCollection[StringResources.KeyReceiveItemsButton] = new ButtonData
            {
                Label = StringResources.LabelReceiveItemsButton,
                SmallImage = new Uri("/QBFormNavBar;component/Resources/Images/document_18x18.png", UriKind.Relative),
                Type = ControlType.QBCmd,
                CmdValue = "qbw:itemreceipt",
                Connect2Bridge = ProxyToQBForms,
                ToolTipTitle = StringResources.LabelReceiveItemsButton,
                ToolTipDescription = StringResources.RecvItemTooltip,
            };

            // The command carries its argument in a query part, listname=creditcard, inside the
            // one CmdValue string. The tooltip title comes from LabelBETDetailedButtonItem rather
            // than from the label resource.
            _dataCollection[StringResources.KeyBETButtonItem] = new ButtonData
            {
                Label = StringResources.LabelBETButtonItem,
                LargeImage = new Uri("/QBFormNavBar;component/Resources/Images/bet_20_20.png", UriKind.Relative),
                Type = ControlType.QBCmd,
                CmdValue = "qbw:bet?listname=creditcard",
                ToolTipTitle = StringResources.LabelBETDetailedButtonItem,
                ToolTipDescription = StringResources.BETTooltip,
                Connect2Bridge = ProxyToQBForms
            };

            // Collapsed, so it is not shown and takes no layout space; it has no CmdValue or
            // tooltip set here.
            _dataCollection[StringResources.KeyIPDCCChargesButton] = new ButtonData
            {
                Label = StringResources.LabelIPDCCChargesButton,
                LargeImage = new Uri("/QBFormNavBar;component/Resources/Images/document_18x18.png", UriKind.Relative),
                Type = ControlType.QBCmd,
                Visibility = Visibility.Collapsed,
                Connect2Bridge = ProxyToQBForms,
            };

            // The report buttons take TrackId 104 and 105, continuing after the 101 to 103 that
            // CustomizeBaseObjs gives to shared buttons.
            _dataCollection[StringResources.KeyExpenseByVendorDetail] = new ButtonData
            {
                Label = StringResources.LabelExpenseByVendorDetail,
                LargeImage = new Uri("/QBFormNavBar;component/Resources/Images/rbn_reports_By_20.png", UriKind.Relative),
                Type = ControlType.QBCmd,
                CmdValue = "qbw:pandl_exp_vendor_detail",
                Connect2Bridge = ProxyToQBForms,
                ToolTipDescription = StringResources.ExpenseByVendorDetailTooltip,
                ToolTipTitle = StringResources.ExpenseByVendorDetailButton,
                TrackId = 104,
            };

            _dataCollection[StringResources.KeyPreviousReconciliation] = new ButtonData
            {
                Label = StringResources.LabelPreviousReconciliation,
                LargeImage = new Uri("/QBFormNavBar;component/Resources/Images/rbn_reports_other_20.png", UriKind.Relative),
                Type = ControlType.QBCmd,
                CmdValue = "qbw:prev_recon_report",
                Connect2Bridge = ProxyToQBForms,
                ToolTipDescription = StringResources.PreviousReconciliationTooltip,
                ToolTipTitle = StringResources.PreviousReconciliationButton,
                TrackId = 105,
            };

            // Has to come after everything above, since it only edits entries and relies on their
            // being present.
            CustomizeBaseObjs();

        }

        /// <summary>
        /// Each key must already map to an entry of the named type, or the cast or the property set
        /// throws. Only ToolTipDescription and TrackId change here, so labels and headers keep
        /// their base values. Quick report, transaction history and journal get TrackId 101, 102
        /// and 103.
        /// </summary>
        private void CustomizeBaseObjs()
        {
            ((ButtonData)_dataCollection[StringResources.KeyPreviousButton]).ToolTipDescription = StringResources.PrevButtonCreditCardChargeTooltip;
            ((ButtonData)_dataCollection[StringResources.KeyNextButton]).ToolTipDescription = StringResources.NextButtonCCTooltip;
            ((ButtonData)_dataCollection[StringResources.KeyFindButton]).ToolTipDescription = StringResources.FindButtonCCTooltip;
            ((ButtonData)_dataCollection[StringResources.KeyNewButton]).ToolTipDescription = StringResources.NewCCTooltip;
            ((MenuItemData)_dataCollection[StringResources.KeySavePDFButton]).ToolTipDescription = StringResources.SaveAsPDFCCButtonTooltip;
            ((ButtonData)_dataCollection[StringResources.KeyDuplicateButton]).ToolTipDescription = StringResources.CopyCCTooltip;
            ((ButtonData)_dataCollection[StringResources.KeyMemorizeButton]).ToolTipDescription = StringResources.MemorizeCCTooltip;
            ((MenuItemData)_dataCollection[StringResources.KeyPrintButton]).ToolTipDescription = StringResources.PrintCCTooltip;
            ((MenuItemData)_dataCollection[StringResources.KeyPreviewButton]).ToolTipDescription = StringResources.PreviewCCButtonTooltip;
            ((ButtonData)_dataCollection[StringResources.KeyAttachButton]).ToolTipDescription = StringResources.AttachCCTooltip;
            ((ButtonData)_dataCollection[StringResources.KeyTxnHistButton]).ToolTipDescription = StringResources.TransactionHistoryCCTooltip;
            ((ButtonData)_dataCollection[StringResources.KeyTxnJrnlButton]).ToolTipDescription = StringResources.TxnJournalCCTooltip;
            ((ButtonData)_dataCollection[StringResources.KeyQuickRptButton]).ToolTipDescription = StringResources.QuickReportCreditCardChargeTooltip;
            ((ButtonData)_dataCollection[StringResources.KeyQuickRptButton]).TrackId = 101;
            ((ButtonData)_dataCollection[StringResources.KeyTxnHistButton]).TrackId = 102;
            ((ButtonData)_dataCollection[StringResources.KeyTxnJrnlButton]).TrackId = 103;
        }
    }
}
