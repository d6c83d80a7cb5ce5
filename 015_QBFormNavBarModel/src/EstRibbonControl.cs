/*
 * Builds the ribbon item set for the estimate form on top of the shared entries that
 * BaseRibbonControl places in _dataCollection. The constructor adds letter, report and hidden
 * buttons, each a ButtonData with Connect2Bridge set to ProxyToQBForms. It then calls
 * CustomizeBaseObjs, which renames shared menu items, rewrites their tooltips, sets two TrackId
 * values and reconfigures the MarkAs button. That last step changes the button's Type and
 * CmdValue, while the credit memo ribbon changes only its tooltip.
 */
using System;
using QBFormNavBar.Properties;
using System.Windows;

namespace QBFormNavBar.Model
{
    /// <summary>
    /// Ribbon model for estimates; all its state lives in the inherited _dataCollection.
    /// </summary>
    internal class EstRibbonControl : BaseRibbonControl
    {
        /// <summary>
        /// The base constructor runs before this body. Each assignment below adds a key or
        /// overwrites the entry the base stored under it.
        /// </summary>
        public EstRibbonControl(CommonControls ctrlObj)
            : base(ctrlObj)
        {
            // The letter buttons carry no tooltip title or description. The command's parameter
            // travels in the query part of CmdValue, here type=1.
            _dataCollection[StringResources.KeyLetterEstButton] = new ButtonData
            {
                Label = StringResources.LabelLetterEstButton,
                LargeImage = new Uri("/QBFormNavBar;component/Resources/Images/Rbn_sendletter_20.ico", UriKind.Relative),
                Type = ControlType.QBCmd,
                CmdValue = "qbw:estimate_letters?type=1",
                Connect2Bridge = ProxyToQBForms
            };

            // Two query parameters, type and templategroup, are packed into one CmdValue string.
            _dataCollection[StringResources.KeyCustomizeLetterEstButton] = new ButtonData
            {
                Label = StringResources.LabelCustomizeLetterEstButton,
                LargeImage = new Uri("/QBFormNavBar;component/Resources/Images/rbn_cstestimatetemp_20.ico", UriKind.Relative),
                Type = ControlType.QBCmd,
                CmdValue = "qbw:write_letters?type=99&templategroup=8",
                Connect2Bridge = ProxyToQBForms
            };

            // A collapsed button: hidden, taking no layout space, and built without CmdValue or
            // tooltips.
            _dataCollection[StringResources.KeyEstimateIPDButton] = new ButtonData
            {
                Label = StringResources.LabelEstimateIPDButton,
                LargeImage = new Uri("/QBFormNavBar;component/Resources/Images/document_18x18.png", UriKind.Relative),
                Type = ControlType.QBCmd,
                Visibility = Visibility.Collapsed,
                Connect2Bridge = ProxyToQBForms,
            };

            // The report buttons get TrackId 22, 23 and 24, following the 20 and 21 that
            // CustomizeBaseObjs sets on shared buttons.
            _dataCollection[StringResources.KeyEstimatesByJob] = new ButtonData
            {
                Label = StringResources.LabelEstimatesByJob,
                LargeImage = new Uri("/QBFormNavBar;component/Resources/Images/rbn_reports_By_20.png", UriKind.Relative),
                Type = ControlType.QBCmd,
                CmdValue = "qbw:TEJ_EstimateByJob",
                Connect2Bridge = ProxyToQBForms,
                ToolTipDescription = StringResources.ViewEstimatesByJobTooltip,
                ToolTipTitle = StringResources.ViewEstimatesByJobSummaryButton,
                TrackId = 22,
            };

            // As with the other report buttons, the tooltip title comes from a different resource
            // than the label.
            _dataCollection[StringResources.KeyItemEstimatesVsActuals] = new ButtonData
            {
                Label = StringResources.LabelItemEstimatesVsActuals,
                LargeImage = new Uri("/QBFormNavBar;component/Resources/Images/rbn_reports_other_20.png", UriKind.Relative),
                Type = ControlType.QBCmd,
                CmdValue = "qbw:TEJ_ItemEstVsActuals",
                Connect2Bridge = ProxyToQBForms,
                ToolTipDescription = StringResources.ViewItemEstimatesVsActualsTooltip,
                ToolTipTitle = StringResources.ViewItemEstimatesVsActualsButton,
                TrackId = 23,
            };

            // Same key and command as the credit memo's price list button, but with this form's
            // own TrackId.
            _dataCollection[StringResources.KeyItemPriceList] = new ButtonData
            {
                Label = StringResources.LabelItemPriceList,
                LargeImage = new Uri("/QBFormNavBar;component/Resources/Images/rbn_reports_list_20.png", UriKind.Relative),
                Type = ControlType.QBCmd,
                CmdValue = "qbw:item_pricelist",
                Connect2Bridge = ProxyToQBForms,
                ToolTipDescription = StringResources.ViewItemPriceListTooltip,
                ToolTipTitle = StringResources.ViewItemPriceListButton,
                TrackId = 24,
            };

            // Must follow the additions above, since it edits only entries it expects to find
            // already present.
            CustomizeBaseObjs();
        }

        /// <summary>
        /// The direct casts require each key to hold an entry of the named type; a mismatch throws
        /// InvalidCastException. Menu headers are set first, then tooltip descriptions. TrackId is
        /// set for quick report and transaction history only.
        /// </summary>
        private void CustomizeBaseObjs()
        {
            ((MenuItemData)_dataCollection[StringResources.KeySaveButton]).Header = StringResources.LabelSaveEstMenuItem;
            ((MenuItemData)_dataCollection[StringResources.KeyPrintButton]).Header = StringResources.LabelPrintEstMenuItem;
            ((MenuItemData)_dataCollection[StringResources.KeyEmailButton]).Header = StringResources.LabelEmailEstMenuItem;
            ((MenuItemData)_dataCollection[StringResources.KeyEmailInvNfilesButton]).Header = StringResources.LabelEmailEstNfilesMenuItem;

            ((ButtonData)_dataCollection[StringResources.KeyPreviousButton]).ToolTipDescription = StringResources.PrevButtonEstimateTooltip;
            ((ButtonData)_dataCollection[StringResources.KeyNextButton]).ToolTipDescription = StringResources.NextButtonEstimateTooltip;
            ((ButtonData)_dataCollection[StringResources.KeyFindButton]).ToolTipDescription = StringResources.FindEstimatesButtonTooltip;
            ((ButtonData)_dataCollection[StringResources.KeyNewButton]).ToolTipDescription = StringResources.NewEstimateTooltip;
            ((MenuItemData)_dataCollection[StringResources.KeySavePDFButton]).ToolTipDescription = StringResources.SaveAsPDFEstimateButtonTooltip;
            ((ButtonData)_dataCollection[StringResources.KeyDuplicateButton]).ToolTipDescription = StringResources.CopyEstimateTooltip;
            ((ButtonData)_dataCollection[StringResources.KeyMemorizeButton]).ToolTipDescription = StringResources.MemorizeEstimateTooltip;
            ((MenuItemData)_dataCollection[StringResources.KeyPrintButton]).ToolTipDescription = StringResources.PrintEstimateTooltip;
            ((MenuItemData)_dataCollection[StringResources.KeyPreviewButton]).ToolTipDescription = StringResources.PreviewEstimateButtonTooltip;
            ((MenuItemData)_dataCollection[StringResources.KeyEmailButton]).ToolTipDescription = StringResources.EmailEstimateTooltip;
            ((MenuItemData)_dataCollection[StringResources.KeyEmailInvNfilesButton]).ToolTipDescription = StringResources.EmailEstNfilesTooltip;
            ((MenuItemData)_dataCollection[StringResources.KeyEmailBatchButton]).ToolTipDescription = StringResources.BatchEmailEstimateTooltip;
            ((CheckBoxData)_dataCollection[StringResources.KeyEmailLaterChkBox]).ToolTipDescription = StringResources.EmailLaterEstimateTooltip;
            ((ButtonData)_dataCollection[StringResources.KeyAttachButton]).ToolTipDescription = StringResources.AttachEstimateTooltip;
            ((ButtonData)_dataCollection[StringResources.KeyTxnHistButton]).ToolTipDescription = StringResources.TransactionHistoryEstimateTooltip;
            ((ButtonData)_dataCollection[StringResources.KeyCustomizeTemplatesButton]).ToolTipDescription = StringResources.CutomizeEstimateTooltip;
            ((ButtonData)_dataCollection[StringResources.KeyTxnJrnlButton]).ToolTipDescription = StringResources.TxnJournalEstimateTooltip;
            ((ButtonData)_dataCollection[StringResources.KeyQuickRptButton]).ToolTipDescription = StringResources.QuickReportEstimateTooltip;
            ((ButtonData)_dataCollection[StringResources.KeyQuickRptButton]).TrackId = 20;
            ((ButtonData)_dataCollection[StringResources.KeyTxnHistButton]).TrackId = 21;

            // Unlike the direct casts above, the as cast yields null when the entry is null or not
            // a ButtonData, and the check below then skips the change instead of throwing.
            ButtonData btn = _dataCollection[StringResources.KeyMarkAsButton] as ButtonData;
            if(btn != null)
            {
                // Type and CmdValue change together. ControlType.ActChk replaces the base Type,
                // and CmdValue becomes the bare name EstIsActive rather than a qbw: command.
                btn.Type = ControlType.ActChk;
                btn.CmdValue = "EstIsActive";
            }
        }
    }
}
