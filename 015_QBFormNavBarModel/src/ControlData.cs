using System;
using System.Runtime.CompilerServices;
using System.Windows;
using ManagedCommon.BusienssObjects;

namespace QBFormNavBar.Model
{
    /// <summary>
    /// How a click on a ribbon entry reaches the core: BaseRibbonControl.ProxyToQBForms sends the
    /// entry's CmdValue through the FormsFeaturesBridge export that its type names.
    /// </summary>
    public enum ControlType
    {
        /// <summary>A "qbw:" command (OnExecuteQBCommandQBFormNavBar).</summary>
        QBCmd,
        /// <summary>A button of the form's own transaction bar, by name (HandleTxnBtn).</summary>
        TxnBtn,
        /// <summary>A ribbon button other than the transaction bar's, by name (HandlePTxnBtn).</summary>
        PTxnBtn,
        /// <summary>A payment button of the receive payment form (HandlePaymentToolBarBtn).</summary>
        IPDPaymentBtnCmd,
        /// <summary>A payment button of a sales form (HandleSalesToolBarBtn).</summary>
        IPDSalesBtnCmd,
        /// <summary>A check-style action whose state the core keeps (OnExecutePropertyChangedQBFormNavBar).</summary>
        ActChk
    }

    /// <summary>
    /// One entry of a form's ribbon as its view shows it. A click calls Connect2Bridge with the entry.
    /// </summary>
    public class ControlData : BusinessBase
    {
        private string _label;
        private string _toolTipTitle;
        private string _toolTipDescription;
        private bool _isEnabled = true;
        private Visibility _visibility = Visibility.Visible;

        public string Label { get => _label; set => Set(ref _label, value); }

        public string ToolTipTitle { get => _toolTipTitle; set => Set(ref _toolTipTitle, value); }

        public string ToolTipDescription { get => _toolTipDescription; set => Set(ref _toolTipDescription, value); }

        public bool IsEnabled { get => _isEnabled; set => Set(ref _isEnabled, value); }

        public Visibility Visibility { get => _visibility; set => Set(ref _visibility, value); }

        public ControlType Type { get; set; }

        /// <summary>
        /// What the core is sent on a click: a command, a button name or a property name, as Type says.
        /// </summary>
        public string CmdValue { get; set; }

        public Action<ControlData> Connect2Bridge { get; set; }

        /// <summary>
        /// The usage-tracking id that a click reports; 0 for an entry that is not tracked.
        /// </summary>
        public int TrackId { get; set; }

        protected void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            field = value;
            NotifyPropertyChanged(propertyName);
        }
    }

    /// <summary>
    /// A ribbon button, with a large or a small image.
    /// </summary>
    public class ButtonData : ControlData
    {
        public Uri LargeImage { get; set; }

        public Uri SmallImage { get; set; }
    }

    /// <summary>
    /// A ribbon menu item; its text is its Header.
    /// </summary>
    public class MenuItemData : ControlData
    {
        private string _header;

        public string Header { get => _header; set => Set(ref _header, value); }
    }

    /// <summary>
    /// A ribbon check box.
    /// </summary>
    public class CheckBoxData : ControlData
    {
    }
}
