/*
 * Builds the ribbon item set for the credit memo form on top of the shared entries that
 * BaseRibbonControl puts into _dataCollection. The constructor lets the base run first. It then
 * writes credit-memo-only entries under StringResources keys, each a ButtonData or MenuItemData
 * whose CmdValue holds a qbw: command and whose Connect2Bridge is ProxyToQBForms. It ends with
 * CustomizeBaseObjs, which retitles and re-describes shared entries for credit memos and gives
 * three of them TrackId values. The order matters, because those shared entries must already exist
 * when CustomizeBaseObjs casts and edits them.
 */
using System.Windows;
using System;
using QBFormNavBar.Properties;

namespace QBFormNavBar.Model
{
    /// <summary>
    /// Ribbon model for the credit memo form; it declares no fields and keeps all its state in the
    /// inherited _dataCollection.
    /// </summary>
    internal class CredMemoRibbonControl : BaseRibbonControl
    {
        /// <summary>
        /// The base constructor finishes before this body runs, so the shared entries are in place
        /// before any line below. Assigning through the indexer adds an entry, or replaces one
        /// already stored under the same key.
        /// </summary>
        public CredMemoRibbonControl(CommonControls ctrlObj)
            : base(ctrlObj)
        {
            // Batch print is a MenuItemData, so its text goes in Header rather than Label, and the
            // same label string doubles as the tooltip title.
            _dataCollection[StringResources.KeyPrnBatchButton] = new MenuItemData
            {
                Header = StringResources.LabelPrnBatchButton,
                Type = ControlType.QBCmd,
                CmdValue = "qbw:print_credit_memos",
                Connect2Bridge = ProxyToQBForms,
                ToolTipTitle = StringResources.LabelPrnBatchButton,
                ToolTipDescription = StringResources.BatchCreditMemoPrintTooltip,
            };

             // SmallImage is a relative pack-style URI into the QBFormNavBar assembly's
             // Resources/Images folder. Building the Uri does not check the path, so a wrong file
             // name surfaces only when the image is loaded.
             _dataCollection[StringResources.KeyGiveRefundCMButton] = new ButtonData
                {
                    Label = StringResources.LabelGiveRefundCMButton,
                    SmallImage = new Uri("/QBFormNavBar;component/Resources/Images/rbn_creditrefund_18.ico", UriKind.Relative),
                    Type = ControlType.QBCmd,
                    CmdValue = "qbw:refund",
                    Connect2Bridge = ProxyToQBForms,
                    ToolTipTitle = StringResources.LabelGiveRefundCMButton,
                    ToolTipDescription = StringResources.UseCreditToGiveRefundTooltip
                };

             // Same shape as the refund button: a small icon, a qbw: command string and the label
             // text reused as tooltip title; only the strings differ.
             _dataCollection[StringResources.KeyApplyInvCMButton] = new ButtonData
                {
                    Label = StringResources.LabelApplyInvCMButton,
                    SmallImage = new Uri("/QBFormNavBar;component/Resources/Images/rbn_creditinvoice_18.ico", UriKind.Relative),
                    Type = ControlType.QBCmd,
                    CmdValue = "qbw:apply_to_invoice",
                    Connect2Bridge = ProxyToQBForms,
                    ToolTipTitle = StringResources.LabelApplyInvCMButton,
                    ToolTipDescription = StringResources.ApplyInvTooltip
                };

            // Collapsed means WPF neither draws the button nor gives it layout space. It is built
            // here with no CmdValue and no tooltip.
            _dataCollection[StringResources.KeyIPDRefundCreditsButton] = new ButtonData
                {
                    Label = StringResources.LabelIPDRefundCreditsButton,
                    LargeImage = new Uri("/QBFormNavBar;component/Resources/Images/document_18x18.png", UriKind.Relative),
                    Type = ControlType.QBCmd,
                    Visibility = Visibility.Collapsed,
                    Connect2Bridge = ProxyToQBForms,
                };

            // The three report buttons below use LargeImage and take TrackId 64, 65 and 66,
            // following the 61 to 63 that CustomizeBaseObjs gives to shared buttons.
            _dataCollection[StringResources.KeyOpenInvoicessButton] = new ButtonData
            {
                Label = StringResources.LabelOpenInvsButton,
                LargeImage = new Uri("/QBFormNavBar;component/Resources/Images/rbn_reports_open_20.png", UriKind.Relative),
                Type = ControlType.QBCmd,
                CmdValue = "qbw:open_invoice",
                Connect2Bridge = ProxyToQBForms,
                ToolTipDescription = StringResources.ViewOpenInvoicesTooltip,
                ToolTipTitle = StringResources.LabelOpenInvsButton,
                TrackId = 64,
            };

            // The tooltip title comes from CustomerBalanceDetailButton rather than from the label
            // resource, so the label and the title can differ.
            _dataCollection[StringResources.KeyCustomerBalanceDetail] = new ButtonData
            {
                Label = StringResources.LabelCustomerBalanceDetail,
                LargeImage = new Uri("/QBFormNavBar;component/Resources/Images/rbn_reports_currentBal_20.png", UriKind.Relative),
                Type = ControlType.QBCmd,
                CmdValue = "qbw:customer_baldetail",
                Connect2Bridge = ProxyToQBForms,
                ToolTipDescription = StringResources.CustomerBalanceDetailTooltip,
                ToolTipTitle = StringResources.CustomerBalanceDetailButton,
                TrackId = 65,
            };

            // The estimate ribbon uses the same key and the same qbw:item_pricelist command with
            // TrackId 24, so the value is chosen per form.
            _dataCollection[StringResources.KeyItemPriceList] = new ButtonData
            {
                Label = StringResources.LabelItemPriceList,
                LargeImage = new Uri("/QBFormNavBar;component/Resources/Images/rbn_reports_list_20.png", UriKind.Relative),
                Type = ControlType.QBCmd,
                CmdValue = "qbw:item_pricelist",
                Connect2Bridge = ProxyToQBForms,
                ToolTipDescription = StringResources.ViewItemPriceListTooltip,
                ToolTipTitle = StringResources.ViewItemPriceListButton,
                TrackId = 66,
            };

            // Must stay after the entries above. It edits keys this class never adds, relying on
            // the base constructor to have created them.
            CustomizeBaseObjs();
        }

        /// <summary>
        /// Each direct cast assumes that the key holds an entry of the named type; any other type
        /// throws InvalidCastException, and a null entry throws NullReferenceException at the
        /// property set. Headers change first, then tooltip descriptions, then TrackIds.
        /// KeyPrintButton and KeyEmailButton both receive LabelPrintEmailCMMenuItem as header. The
        /// MarkAs tooltip is built by String.Format, which inserts FormNameCredMemo at the
        /// template's {0}.
        /// </summary>
        private void CustomizeBaseObjs()
        {
            ((MenuItemData)_dataCollection[StringResources.KeySaveButton]).Header = StringResources.LabelSaveCMMenuItem;
            ((MenuItemData)_dataCollection[StringResources.KeyPrintButton]).Header = StringResources.LabelPrintEmailCMMenuItem;
            ((MenuItemData)_dataCollection[StringResources.KeyEmailButton]).Header = StringResources.LabelPrintEmailCMMenuItem;
            ((MenuItemData)_dataCollection[StringResources.KeyEmailInvNfilesButton]).Header = StringResources.LabelEmailCMNfilesMenuItem;

            ((ButtonData)_dataCollection[StringResources.KeyPreviousButton]).ToolTipDescription = StringResources.PrevButtonCreditMemoTooltip;
            ((ButtonData)_dataCollection[StringResources.KeyNextButton]).ToolTipDescription = StringResources.NextCreditMemoTooltip;
            ((ButtonData)_dataCollection[StringResources.KeyFindButton]).ToolTipDescription = StringResources.FindCreditMemoButtonTooltip;
            ((ButtonData)_dataCollection[StringResources.KeyNewButton]).ToolTipDescription = StringResources.NewCreditMemoTooltip;
            ((MenuItemData)_dataCollection[StringResources.KeySavePDFButton]).ToolTipDescription = StringResources.SaveAsPDFCreditMemoButtonTooltip;
            ((ButtonData)_dataCollection[StringResources.KeyDuplicateButton]).ToolTipDescription = StringResources.CopyCreditMemoTooltip;
            ((ButtonData)_dataCollection[StringResources.KeyMemorizeButton]).ToolTipDescription = StringResources.MemorizeCreditMemoTooltip;
            ((MenuItemData)_dataCollection[StringResources.KeyPrintButton]).ToolTipDescription = StringResources.PrintCreditMemoTooltip;
            ((MenuItemData)_dataCollection[StringResources.KeyPreviewButton]).ToolTipDescription = StringResources.PreviewCreditMemoButtonTooltip;
            ((MenuItemData)_dataCollection[StringResources.KeyEmailButton]).ToolTipDescription = StringResources.EmailCreditMemoTooltip;
            ((MenuItemData)_dataCollection[StringResources.KeyEmailInvNfilesButton]).ToolTipDescription = StringResources.EmailCMNfilesTooltip;
            ((MenuItemData)_dataCollection[StringResources.KeyEmailBatchButton]).ToolTipDescription = StringResources.BatchEmailCreditMemoTooltip;
            ((CheckBoxData)_dataCollection[StringResources.KeyPrintLaterChkBox]).ToolTipDescription = StringResources.PrnLaterCreditMemoTooltip;
            ((CheckBoxData)_dataCollection[StringResources.KeyEmailLaterChkBox]).ToolTipDescription = StringResources.EmailLaterCreditMemoTooltip;
            ((ButtonData)_dataCollection[StringResources.KeyAttachButton]).ToolTipDescription = StringResources.AttachCreditMemoTooltip;
            ((ButtonData)_dataCollection[StringResources.KeyTxnHistButton]).ToolTipDescription = StringResources.TransactionHistoryCreditMemoTooltip;
            ((ButtonData)_dataCollection[StringResources.KeyCustomizeTemplatesButton]).ToolTipDescription = StringResources.CustomizeCreditMemoTooltip;
            ((ButtonData)_dataCollection[StringResources.KeyTxnJrnlButton]).ToolTipDescription = StringResources.TxnJournalCreditMemoTooltip;
            ((ButtonData)_dataCollection[StringResources.KeyQuickRptButton]).ToolTipDescription = StringResources.QuickReportRefundsandCreditsTooltip;
            ((ButtonData)_dataCollection[StringResources.KeyMarkAsButton]).ToolTipDescription = String.Format(StringResources.MarkAsPendingTooltip, StringResources.FormNameCredMemo);
            ((ButtonData)_dataCollection[StringResources.KeyQuickRptButton]).TrackId = 61;
            ((ButtonData)_dataCollection[StringResources.KeyTxnHistButton]).TrackId = 62;
            ((ButtonData)_dataCollection[StringResources.KeyTxnJrnlButton]).TrackId = 63;
        }
    }
}
