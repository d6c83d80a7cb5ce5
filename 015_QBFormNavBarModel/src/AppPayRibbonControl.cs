/*
 * Builds the ribbon control set for a payment form by extending the collection inherited from
 * BaseRibbonControl. The base constructor runs first with the shared CommonControls object. The
 * constructor body then stores one ButtonData or MenuItemData per StringResources key, each naming
 * a label, icon, command type, command value and the ProxyToQBForms delegate. Finally
 * CustomizeBaseObjs rewrites headers, tooltips and tracking ids of entries this class never adds,
 * so those entries must already be in _dataCollection before the constructor body runs. The
 * bounce-check button is the only entry whose visibility depends on a stored setting, which is
 * read once during construction.
 */
using System.Windows;
using QBFormNavBar.Properties;
using System;

namespace QBFormNavBar.Model
{
    /// <summary>
    /// The only state is the inherited _dataCollection, and it is filled and adjusted entirely
    /// inside the constructor.
    /// </summary>
    class AppPayRibbonControl : BaseRibbonControl
    {
        /// <summary>
        /// C# runs the base constructor before this body, so entries it sets up are already present
        /// here. Every ButtonData in this constructor passes ProxyToQBForms as Connect2Bridge,
        /// whatever its Type.
        /// </summary>
        public AppPayRibbonControl(CommonControls ctrlObj)
            : base(ctrlObj)
        {
            // Most QBCmd entries here carry a command string starting with qbw: in CmdValue. Each
            // image is a relative WPF pack path into this assembly's Resources/Images folder.
            _dataCollection[StringResources.KeyCreateInvoicessButton] = new ButtonData
            {
                Label = StringResources.LabelCreateInvsButton,
                LargeImage = new Uri("/QBFormNavBar;component/Resources/Images/document_18x18.png", UriKind.Relative),
                Type = ControlType.QBCmd,
                CmdValue = "qbw:invoice",
                Connect2Bridge = ProxyToQBForms
            };
            // Unlike the create-invoices entry above it, this one sets a tooltip. It reuses the
            // list icon that the item price list button also uses further down.
            _dataCollection[StringResources.KeyOpenInvoicessButton] = new ButtonData
            {
                Label = StringResources.LabelOpenInvsButton,
                LargeImage = new Uri("/QBFormNavBar;component/Resources/Images/rbn_reports_list_20.png", UriKind.Relative),
                Type = ControlType.QBCmd,
                CmdValue = "qbw:open_invoice",
                Connect2Bridge = ProxyToQBForms,
                ToolTipDescription = StringResources.ViewOpenInvoicesTooltip,
                ToolTipTitle = StringResources.LabelOpenInvsButton
            };
            // TxnBtn entries use their own resource key as CmdValue, so the key string doubles as
            // the command identifier. Changing the key therefore changes the command value too.
            _dataCollection[StringResources.KeyFindCustOrInvButton] = new ButtonData
            {
                Label = StringResources.LabelFindCustOrInvButton,
                LargeImage = new Uri("/QBFormNavBar;component/Resources/Images/rbn_lookupcustinvoice_20.ico", UriKind.Relative),
                Type = ControlType.TxnBtn,
                CmdValue = StringResources.KeyFindCustOrInvButton,
                Connect2Bridge = ProxyToQBForms,
                ToolTipTitle = StringResources.LabelFindCustOrInvButton,
                ToolTipDescription = StringResources.FindCustOrInvTooltip
            };
            // The auto-apply, discounts/credits and bounce-check buttons all start with IsEnabled
            // false, and nothing in this class sets them back to true.
            _dataCollection[StringResources.KeyAutoApplyPaymentButton] = new ButtonData
            {
                Label = StringResources.LabelAutoApplyPaymentButton,
                LargeImage =new Uri("/QBFormNavBar;component/Resources/Images/rbn_autoapplypmnt_20.ico", UriKind.Relative),
                IsEnabled = false,
                Type = ControlType.TxnBtn,
                CmdValue = StringResources.KeyAutoApplyPaymentButton,
                Connect2Bridge = ProxyToQBForms,
                ToolTipTitle = StringResources.LabelAutoApplyPaymentButton,
                ToolTipDescription = StringResources.AutoapplypaymentTooltip
            };
            _dataCollection[StringResources.KeyDiscountsCreditsButton] = new ButtonData
            {
                Label = StringResources.LabelDiscountsCreditsButton,
                LargeImage = new Uri("/QBFormNavBar;component/Resources/Images/rbn_discountscredits_20.ico", UriKind.Relative),
                IsEnabled = false,
                Type = ControlType.TxnBtn,
                CmdValue = StringResources.KeyDiscountsCreditsButton,
                Connect2Bridge = ProxyToQBForms,
                ToolTipTitle = StringResources.LabelDiscountsCreditsButton,
                ToolTipDescription = StringResources.AppliesDiscountCreditTooltip
            };
            // The MISC/DISABLEBOUNCECHECK setting is read only here. Only the value 1 selects the
            // collapsed variant; 0 or any other value gives the visible one. A change to the
            // setting after construction does not affect a control that is already built.
            if (FormsFeaturesBridge.GetQBDataPrivateProfileInt("MISC", "DISABLEBOUNCECHECK") == 1)
            {
                // This collapsed variant is identical to the else branch except for Visibility.
                // Any edit to its label, icon, tooltip, command or TrackId 106 must be repeated in
                // both branches, or the two states will differ.
                _dataCollection[StringResources.KeyBounceCheckButton] = new ButtonData
                {
                    Label = StringResources.LabelBounceCheckButton,
                    LargeImage = new Uri("/QBFormNavBar;component/Resources/Images/rbn_bouncecheck_20.ico", UriKind.Relative),
                    IsEnabled = false,
                    Type = ControlType.TxnBtn,
                    CmdValue = StringResources.KeyBounceCheckButton,
                    Connect2Bridge = ProxyToQBForms,
                    ToolTipTitle = StringResources.LabelBounceCheckButton,
                    ToolTipDescription = StringResources.BounceCheckTooltip,
                    TrackId = 106,
                    Visibility = Visibility.Collapsed
                };
            }
            else
            {
                // This variant sets the same fields as the collapsed one but leaves Visibility
                // unset. The button is still created disabled, so showing it does not by itself
                // make it clickable.
                _dataCollection[StringResources.KeyBounceCheckButton] = new ButtonData
                {
                    Label = StringResources.LabelBounceCheckButton,
                    LargeImage = new Uri("/QBFormNavBar;component/Resources/Images/rbn_bouncecheck_20.ico", UriKind.Relative),
                    IsEnabled = false,
                    Type = ControlType.TxnBtn,
                    CmdValue = StringResources.KeyBounceCheckButton,
                    Connect2Bridge = ProxyToQBForms,
                    ToolTipTitle = StringResources.LabelBounceCheckButton,
                    ToolTipDescription = StringResources.BounceCheckTooltip,
                    TrackId = 106
                };
            }
            // The swipe, scan-checks, recurring-payment and authorize/capture entries use
            // IPDPaymentBtnCmd with plain command names. As a result, the three Type values in
            // this constructor use three distinct CmdValue formats: qbw: strings, resource keys
            // and plain names.
            _dataCollection[StringResources.KeySwipeButton] = new ButtonData
            {
                Label = StringResources.LabelSwipeButton,
                LargeImage = new Uri("/QBFormNavBar;component/Resources/Images/rbn_swipe_20.ico", UriKind.Relative),
                Type = ControlType.IPDPaymentBtnCmd,
                CmdValue = "Swipe",
                Connect2Bridge = ProxyToQBForms,
                ToolTipTitle = StringResources.LabelSwipeButton,
                ToolTipDescription = StringResources.IPDSwipeButtonTooltip
            };
            _dataCollection[StringResources.KeyScanChecksButton] = new ButtonData
            {
                Label = StringResources.LabelScanChecksButton,
                LargeImage = new Uri("/QBFormNavBar;component/Resources/Images/rbn_scancheck_20.ico", UriKind.Relative),
                Type = ControlType.IPDPaymentBtnCmd,
                CmdValue = "ScanChecks",
                Connect2Bridge = ProxyToQBForms,
                ToolTipTitle = StringResources.LabelScanChecksButton,
                ToolTipDescription = StringResources.IPDScanChecksButtonTooltip
            };
            _dataCollection[StringResources.KeySetupRecPayButton] = new ButtonData
            {
                Label = StringResources.LabelSetupRecPayButton,
                LargeImage = new Uri("/QBFormNavBar;component/Resources/Images/rbn_recurringpayment_20.ico", UriKind.Relative),
                Type = ControlType.IPDPaymentBtnCmd,
                CmdValue = "SetupRecPayments",
                Connect2Bridge = ProxyToQBForms,
                ToolTipTitle = StringResources.LabelSetupRecPayButton,
                ToolTipDescription = StringResources.IPDSetupRecPaymentsTooltip
            };
            _dataCollection[StringResources.KeyAuthCaptureButton] = new ButtonData
            {
                Label = StringResources.LabelAuthCaptureButton,
                LargeImage = new Uri("/QBFormNavBar;component/Resources/Images/rbn_authorize_20.ico", UriKind.Relative),
                Type = ControlType.IPDPaymentBtnCmd,
                CmdValue = "AuthCapture",
                Connect2Bridge = ProxyToQBForms,
                ToolTipTitle = StringResources.LabelAuthCaptureButton,
                ToolTipDescription = StringResources.IPDAuthCaptureTooltip
            };
            // This button starts collapsed and reuses the create-invoices icon. It sets only the
            // label, image, type, visibility and bridge delegate.
            _dataCollection[StringResources.KeyIPDSpotRP] = new ButtonData
            {
                Label = StringResources.LabelIPDSpotRPButton,
                LargeImage = new Uri("/QBFormNavBar;component/Resources/Images/document_18x18.png", UriKind.Relative),
                Type = ControlType.QBCmd,
                Visibility = Visibility.Collapsed,
                Connect2Bridge = ProxyToQBForms
            };
            // This entry is a MenuItemData rather than a ButtonData, so its text is given through
            // Header instead of Label, and it starts collapsed.
            _dataCollection[StringResources.KeyPrintCreditMemo] = new MenuItemData
            {
                Header = StringResources.LabelPrintCreditMemo,
                Type = ControlType.QBCmd,
                Visibility = Visibility.Collapsed,
                CmdValue = "qbw:printcrmemo",
                Connect2Bridge = ProxyToQBForms
            };
            // This button starts collapsed and, like the other TxnBtn entries, uses its own key as
            // CmdValue.
            _dataCollection[StringResources.KeyEnablePaymentButton] = new ButtonData
                {
                    Label = StringResources.LabelEnablePaymentButton,
                    Visibility = Visibility.Collapsed,
                    LargeImage = new Uri("/QBFormNavBar;component/Resources/Images/rbn_EnablePayment_20.ico", UriKind.Relative),
                    Type = ControlType.TxnBtn,
                    CmdValue = StringResources.KeyEnablePaymentButton,
                    Connect2Bridge = ProxyToQBForms,
                    ToolTipDescription = StringResources.ToolTipEnablePaymentdesc,
                    ToolTipTitle = StringResources.LabelEnablePaymentButton,
                };
            // These three report buttons get TrackId 74, 75 and 76. They follow the 71 to 73 that
            // CustomizeBaseObjs assigns to the inherited quick report, transaction history and
            // journal buttons. Their ToolTipTitle comes from a separate resource rather than the
            // one used for Label.
            _dataCollection[StringResources.KeyCustomerBalanceDetail] = new ButtonData
                {
                    Label = StringResources.LabelCustomerBalanceDetail,
                    LargeImage = new Uri("/QBFormNavBar;component/Resources/Images/rbn_reports_currentBal_20.png", UriKind.Relative),
                    Type = ControlType.QBCmd,
                    CmdValue = "qbw:customer_baldetail",
                    Connect2Bridge = ProxyToQBForms,
                    ToolTipDescription = StringResources.CustomerBalanceDetailTooltip,
                    ToolTipTitle = StringResources.CustomerBalanceDetailButton,
                    TrackId = 74
                };
            _dataCollection[StringResources.KeySalesByItemDetail] = new ButtonData
            {
                Label = StringResources.LabelSalesByItemDetail,
                LargeImage = new Uri("/QBFormNavBar;component/Resources/Images/rbn_reports_By_20.png", UriKind.Relative),
                Type = ControlType.QBCmd,
                CmdValue = "qbw:sales_item_detail",
                Connect2Bridge = ProxyToQBForms,
                ToolTipDescription = StringResources.SalesByItemDetailTooltip,
                ToolTipTitle = StringResources.SalesByItemDetailButton,
                TrackId = 75
            };
            _dataCollection[StringResources.KeyItemPriceList] = new ButtonData
            {
                Label = StringResources.LabelItemPriceList,
                LargeImage = new Uri("/QBFormNavBar;component/Resources/Images/rbn_reports_list_20.png", UriKind.Relative),
                Type = ControlType.QBCmd,
                CmdValue = "qbw:item_pricelist",
                Connect2Bridge = ProxyToQBForms,
                ToolTipDescription = StringResources.ViewItemPriceListTooltip,
                ToolTipTitle = StringResources.ViewItemPriceListButton,
                TrackId = 76
            };
            // This is called after every addition, so its assignments are the final values for the
            // inherited entries it edits.
            CustomizeBaseObjs();
        }

        /// <summary>
        /// Edits only entries this class never adds, so each key must already exist with the cast
        /// type shown. If an entry has another type, the as cast returns null and the property
        /// assignment throws NullReferenceException. The email entries are fetched and cast twice,
        /// once per property they change.
        /// </summary>
        private void CustomizeBaseObjs()
        {
            (_dataCollection[StringResources.KeyPrintButton] as MenuItemData).Header = StringResources.LabelPrintAppPayMenuItem;
            (_dataCollection[StringResources.KeyQuickRptButton] as ButtonData).ToolTipDescription = StringResources.QuickReportPaymentTooltip;
            (_dataCollection[StringResources.KeyTxnJrnlButton] as ButtonData).ToolTipDescription = StringResources.TxnJournalPaymentTooltip;
            (_dataCollection[StringResources.KeyEmailButton] as MenuItemData).Header = StringResources.LabelPrintAppPayMenuItem;
            (_dataCollection[StringResources.KeyEmailButton] as MenuItemData).ToolTipDescription = StringResources.EmailPaymentTooltip;
            (_dataCollection[StringResources.KeyEmailInvNfilesButton] as MenuItemData).Header = StringResources.LabelEmailPaymentNfilesMenuItem;
            (_dataCollection[StringResources.KeyEmailInvNfilesButton] as MenuItemData).ToolTipDescription = StringResources.EmailPaymentNfilesTooltip;
            (_dataCollection[StringResources.KeyEmailBatchButton] as MenuItemData).ToolTipDescription = StringResources.BatchEmailPaymentsTooltip;
            (_dataCollection[StringResources.KeyEmailLaterChkBox] as CheckBoxData).ToolTipDescription = StringResources.EmailLaterPaymentTooltip;
            (_dataCollection[StringResources.KeyQuickRptButton] as ButtonData).TrackId = 71;
            (_dataCollection[StringResources.KeyTxnHistButton] as ButtonData).TrackId = 72;
            (_dataCollection[StringResources.KeyTxnJrnlButton] as ButtonData).TrackId = 73;
        }
    }
}
