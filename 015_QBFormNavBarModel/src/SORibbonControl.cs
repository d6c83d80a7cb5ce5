/*
 * Builds the Sales Order version of the shared ribbon model. base(ctrlObj) runs first. The
 * constructor then stores extra menu-item and button data in the inherited _dataCollection, keyed
 * by StringResources keys. Last, CustomizeBaseObjs rewrites headers, tooltips and tracking ids on
 * entries that are already in that collection. Every added entry is a ControlType.QBCmd wired to
 * the inherited ProxyToQBForms through Connect2Bridge, and most carry a qbw: command string as
 * CmdValue.
 */
using System;
using System.Windows;
using QBFormNavBar.Properties;

namespace QBFormNavBar.Model
{
    /// <summary>
    /// SO ribbon control class.
    /// </summary>
    class SORibbonControl : BaseRibbonControl
    {
        /// <summary>
        /// SO customized ribbon constructor.
        /// </summary>
        public SORibbonControl(CommonControls ctrlObj)
            : base(ctrlObj)
        {
            // This is the batch print entry for sales orders. It is the only one of the three
            // print menu items added here with a tooltip title and description.
            _dataCollection[StringResources.KeyPrnBatchButton] = new MenuItemData()
            {
                Header = StringResources.LabelPrnBatchButton,
                Type = ControlType.QBCmd,
                CmdValue = "qbw:print_sales_orders",
                Connect2Bridge = ProxyToQBForms,
                ToolTipTitle = StringResources.LabelPrnBatchButton,
                ToolTipDescription = StringResources.BatchSOPrintTooltip
            };

            // The pick-list entries set only a header, a command and the bridge. Their tooltip
            // properties keep whatever defaults MenuItemData gives them.
            _dataCollection[StringResources.KeyPrnPickListButton] = new MenuItemData()
            {
                Header = StringResources.LabelPrnPickListButton,
                Type = ControlType.QBCmd,
                CmdValue = "qbw:so_print_pick_list",
                Connect2Bridge = ProxyToQBForms,
            };
            // Differs from the pick-list entry above only in its header and in the sorted
            // CmdValue.
            _dataCollection[StringResources.KeyPrnSortedPickListButton] = new MenuItemData()
            {
                Header = StringResources.LabelPrnSortedPickListButton,
                Type = ControlType.QBCmd,
                CmdValue = "qbw:so_print_sorted_pick_list",
                Connect2Bridge = ProxyToQBForms
            };

            // Unlike every other QBCmd entry here, this one has no CmdValue and no tooltip, and it
            // starts with Visibility.Collapsed. It is therefore built hidden, with no command of
            // its own.
            _dataCollection[StringResources.KeyIPDSOButton] = new ButtonData()
            {
                Label = StringResources.LabelIPDSOButton,
                LargeImage = new System.Uri("/QBFormNavBar;component/Resources/Images/document_18x18.png", System.UriKind.Relative),
                Type = ControlType.QBCmd,
                Visibility = Visibility.Collapsed,
                Connect2Bridge = ProxyToQBForms
            };            
            // The three report buttons take TrackId 34, 35 and 36. CustomizeBaseObjs gives 31 to
            // 33 to the quick report, history and journal buttons, so this ribbon uses ids 31
            // through 36.
            _dataCollection[StringResources.KeyOpenSalesOrderByCustomer] = new ButtonData()
            {
                Label = StringResources.LabelOpenSalesOrderByCustomer,
                LargeImage = new System.Uri("/QBFormNavBar;component/Resources/Images/rbn_reports_open_20.png", System.UriKind.Relative),
                Type = ControlType.QBCmd,
                CmdValue = "qbw:salesorderbycust",
                Connect2Bridge = ProxyToQBForms,
                ToolTipDescription = StringResources.OpenSalesOrderByCustomerTooltip,
                ToolTipTitle = StringResources.OpenSalesOrderByCustomerButton,
                TrackId = 34
            };
            // Uses the same image and layout as the by-customer report above. Only the label,
            // command, tooltips and TrackId 35 differ.
            _dataCollection[StringResources.KeyOpenSalesOrderByItem] = new ButtonData()
            {
                Label = StringResources.LabelOpenSalesOrderByItem,
                LargeImage = new System.Uri("/QBFormNavBar;component/Resources/Images/rbn_reports_open_20.png", System.UriKind.Relative),
                Type = ControlType.QBCmd,
                CmdValue = "qbw:salesorderbyitem",
                Connect2Bridge = ProxyToQBForms,
                ToolTipDescription = StringResources.OpenSalesOrderByItemTootip,
                ToolTipTitle = StringResources.OpenSalesOrderByItemButton,
                TrackId = 35
            };
            // The sales receipt ribbon stores the same key and CmdValue with TrackId 56. The id
            // differs per form while the key and command stay the same.
            _dataCollection[StringResources.KeyItemPriceList] = new ButtonData()
            {
                Label = StringResources.LabelItemPriceList,
                LargeImage = new System.Uri("/QBFormNavBar;component/Resources/Images/rbn_reports_list_20.png", System.UriKind.Relative),
                Type = ControlType.QBCmd,
                CmdValue = "qbw:item_pricelist",
                Connect2Bridge = ProxyToQBForms,
                ToolTipDescription = StringResources.ViewItemPriceListTooltip,
                ToolTipTitle = StringResources.ViewItemPriceListButton,
                TrackId = 36
            };

            // Runs last in the constructor. The entries it edits are not among those added above,
            // so they must already be in _dataCollection once base(ctrlObj) has completed.
            CustomizeBaseObjs();
        }

        /// <summary>
        /// Adapts inherited entries for sales orders. Each direct cast fixes the entry's type as
        /// MenuItemData, ButtonData or CheckBoxData, and an entry of another type throws
        /// InvalidCastException out of the constructor. The Print and Email headers both get
        /// LabelPrintEmailSOMenuItem. The quick report, history and journal buttons get TrackIds
        /// 31, 32 and 33.
        /// </summary>
        private void CustomizeBaseObjs()
        {
            ((MenuItemData)_dataCollection[StringResources.KeySaveButton]).Header = StringResources.LabelSaveSOMenuItem;

            ((MenuItemData)_dataCollection[StringResources.KeyPrintButton]).Header = StringResources.LabelPrintEmailSOMenuItem;

            //Customizing email menu item split button 
            ((MenuItemData)_dataCollection[StringResources.KeyEmailButton]).Header = StringResources.LabelPrintEmailSOMenuItem;
            ((MenuItemData)_dataCollection[StringResources.KeyEmailInvNfilesButton]).Header = StringResources.LabelEmailSONfilesMenuItem;

            ((ButtonData)_dataCollection[StringResources.KeyCreateInvButton]).ToolTipDescription = StringResources.CreateInvoiceFromSalesOrderTooltip;

            ((ButtonData)_dataCollection[StringResources.KeyPreviousButton]).ToolTipDescription = StringResources.PrevButtonSOTooltip;

            ((ButtonData)_dataCollection[StringResources.KeyNextButton]).ToolTipDescription = StringResources.NextButtonSOTooltip;

            ((ButtonData)_dataCollection[StringResources.KeyFindButton]).ToolTipDescription = StringResources.FindSOButtonTooltip;

            ((ButtonData)_dataCollection[StringResources.KeyNewButton]).ToolTipDescription = StringResources.NewSOTooltip;

            ((MenuItemData)_dataCollection[StringResources.KeySavePDFButton]).ToolTipDescription = StringResources.SaveAsPDFSOButtonTooltip;

            ((ButtonData)_dataCollection[StringResources.KeyDuplicateButton]).ToolTipDescription = StringResources.CopySOTooltip;

            ((ButtonData)_dataCollection[StringResources.KeyMemorizeButton]).ToolTipDescription = StringResources.MemorizeSOTooltip;

            ((MenuItemData)_dataCollection[StringResources.KeyPrintButton]).ToolTipDescription = StringResources.PrintSOTooltip;

            ((MenuItemData)_dataCollection[StringResources.KeyPreviewButton]).ToolTipDescription = StringResources.PreviewSOButtonTooltip;

            ((MenuItemData)_dataCollection[StringResources.KeyEmailButton]).ToolTipDescription = StringResources.EmailSOTooltip;

            ((MenuItemData)_dataCollection[StringResources.KeyEmailInvNfilesButton]).ToolTipDescription = StringResources.EmailSONfilesTooltip;

            ((MenuItemData)_dataCollection[StringResources.KeyEmailBatchButton]).ToolTipDescription = StringResources.BatchEmailSOTooltip;

            ((CheckBoxData)_dataCollection[StringResources.KeyPrintLaterChkBox]).ToolTipDescription = StringResources.PrnLaterSOTooltip;

            ((CheckBoxData)_dataCollection[StringResources.KeyEmailLaterChkBox]).ToolTipDescription = StringResources.EmailLaterSOTooltip;

            ((ButtonData)_dataCollection[StringResources.KeyAttachButton]).ToolTipDescription = StringResources.AttachSOTooltip;

            ((ButtonData)_dataCollection[StringResources.KeyTxnHistButton]).ToolTipDescription = StringResources.TransactionHistorySOTooltip;

            ((ButtonData)_dataCollection[StringResources.KeyCustomizeTemplatesButton]).ToolTipDescription = StringResources.CutomizeSOTooltip;

            ((ButtonData)_dataCollection[StringResources.KeyTxnJrnlButton]).ToolTipDescription = StringResources.TxnJournalSOTooltip;

            ((ButtonData)_dataCollection[StringResources.KeyQuickRptButton]).TrackId = 31;

            ((ButtonData)_dataCollection[StringResources.KeyTxnHistButton]).TrackId = 32;

            ((ButtonData)_dataCollection[StringResources.KeyTxnJrnlButton]).TrackId = 33;

            //Customize Mark As Closed button as checkbox
            //QB SDK6.0.1.BUG68790 - fix
            ButtonData oMarkAsBtnData = _dataCollection[StringResources.KeyMarkAsButton] as ButtonData;
            // Unlike the direct casts above, the as-cast skips Mark As quietly when the entry is
            // null or not a ButtonData, instead of throwing.
            if (oMarkAsBtnData != null)
            {
                // Type and CmdValue change together. The sales receipt ribbon leaves this button's
                // type and command as they are and changes only its tooltip.
                oMarkAsBtnData.Type = ControlType.ActChk;
                oMarkAsBtnData.CmdValue = "Closed";
            }
        }
    }
}
