using System;
using System.Windows;
using System.Windows.Interop;
using System.Runtime.InteropServices;

namespace QBFormNavBar.Model
{
    /// <summary>
    /// Static P/Invoke entry points into FeaturesBridge.DLL. The DLL has to be found on the native
    /// load path at the first call, otherwise that call throws DllNotFoundException. String
    /// arguments marked LPStr are marshalled as ANSI, so characters outside the current code page
    /// are lost.
    /// </summary>
    class FormsFeaturesBridge
    {

        //============================================================================
        /// <summary>
        /// Retrieves the preference setting from QBReg.ini. When we land CP, these should be localized.
        /// </summary>
        /// <param name="KeySection">[section] in a .ini file.</param>
        /// <param name="KeyName">key in the .ini file pointed under the section.</param>
        /// <returns>int value pointed by the key</returns>
        //============================================================================
        [DllImport("FeaturesBridge.DLL", EntryPoint= "GetQBDataPrivateProfileInt")]
        public static extern int GetQBDataPrivateProfileInt(string KeySection, string KeyName);

        //============================================================================
        /// <summary>
        /// Handles the QB command.
        /// </summary>
        /// <param name="cmd">The name of the command to handle</param>
        /// <remarks>This is most likely to be the QB command.</remarks>
        //============================================================================
        [DllImport("FeaturesBridge.DLL", EntryPoint="OnExecuteQBCommandQBFormNavBar")]
        public static extern void OnExecuteQBCommandQBFormNavBar([MarshalAs(UnmanagedType.LPStr)] string cmd);

        //============================================================================
        /// <summary>
        /// Handles the QBCommandBar Buttons get focus
        /// </summary>
        /// <param name="cmd">The name of the commandbar button to handle</param>
        /// <remarks>POST the button get focus message to the msi main window proc</remarks>
        //============================================================================
        [DllImport("FeaturesBridge.DLL", EntryPoint="OnExecuteDelayedQBCommandQBFormNavBar")]
        public static extern void OnExecuteDelayedQBCommandQBFormNavBar([MarshalAs(UnmanagedType.LPStr)] string cmd);

        //============================================================================
        /// <summary>
        /// Handles the PropertyChanged in ribbon buttons and physically changes with the property changes.
        /// </summary>
        /// <param name="propertyValue">The value of the property that changed</param>
        /// I chose propertyValue over propertyName because there can't be any duplicates in buttons and
        /// controls. e.g. btnNewInvoice can't have Property:OnRibbonTabActivated. You can only have
        /// either btnNewInvoice:IsChecked or btnNewInvoiceQMenu:IsEnabled.
        /// <param name="propertyName">The name of the property that changed. This should be Enabled or Checked.</param>
        /// e.g. InvoiceForm-SalesOrderFormLinkStart that we want to support in ribbon has a status of IsChecked != false
        //============================================================================
        [DllImport("FeaturesBridge.DLL", EntryPoint = "OnExecutePropertyChangedQBFormNavBar")]
        public static extern void OnExecutePropertyChangedQBFormNavBar([MarshalAs(UnmanagedType.LPStr)] string propertyValue, [MarshalAs(UnmanagedType.LPStr)] string propertyName);

        //============================================================================
        /// <summary>
        /// Sends the Command Type info from the ribbon to the MSI
        /// </summary>
        /// <param name="cmd">Command and Params that need to be sent to MSI app, to handle the Ribbon Button events</param>
        //============================================================================
        [DllImport("FeaturesBridge.DLL", EntryPoint= "OnExecuteMenuAppMsgQBFormNavBar")]
        extern public static void OnExecuteMenuAppMsgQBFormNavBar([MarshalAs(UnmanagedType.LPStr)] string cmd);

        //===================================================================================================
        /// <summary>
        /// Hanlde the Buttons notifications from ribbon to MSI
        /// </summary>
        /// <param name="pTxnBtnName">Ribbon Button Name</param>
        /// <remarks>For Ribbon Buttons, other than regular Txn Buttons</remarks>
        //===================================================================================================
        [DllImport("FeaturesBridge.DLL", EntryPoint = "HandlePTxnBtn")]
        public static extern void HandlePTxnBtn([MarshalAs(UnmanagedType.LPStr)] string pTxnBtnName);

        //===================================================================================================
        /// <summary>
        /// Hanlde the Buttons notifications from ribbon to MSI
        /// </summary>
        /// <param name="TxnBtnName">Ribbon Button Name</param>
        //===================================================================================================
        [DllImport("FeaturesBridge.DLL", EntryPoint = "HandleTxnBtn")]
        public static extern void HandleTxnBtn([MarshalAs(UnmanagedType.LPStr)] string TxnBtnName);

        //===================================================================================================
        /// <summary>
        /// Hanlde the Form Resize notifications from ribbon to MSI
        /// </summary>
        /// <param name="bIsMinimizedRibbon"> 'true': Minimized bit is Set</param>
        //===================================================================================================
        [DllImport("FeaturesBridge.DLL", EntryPoint = "OnFormResizeOnRibbonExpandCollapse")]
        public static extern void OnFormResizeOnRibbonExpandCollapse(bool bIsMinimizedRibbon);

        //===================================================================================================
        /// <summary>
        /// Hanlde the Ribbon Toolbar notifications from ribbon to MSI - Payment Form Specific
        /// </summary>
        /// <param name="pToolBarBtnName">Button Names: ReceivePaymt,ReceivePaymtPrev, ReceivePaymtNext, ReceivePymtSpcInv</param>
        ///<notes> Added for handling events for the Receive Payment Form</notes>
        //===================================================================================================
        [DllImport("FeaturesBridge.DLL", EntryPoint = "HandlePaymentToolBarBtn")]
        public static extern void HandlePaymentToolBarBtn([MarshalAs(UnmanagedType.LPStr)] string pToolBarBtnName);

        //===================================================================================================
        /// <summary>
        /// Hanlde the Ribbon Toolbar notifications from ribbon to MSI - Sales(monetary) Form Specific
        /// </summary>
        /// <param name="pToolBarBtnName">Button Names like: Next, Prev</param>
        ///<notes> Added for handling events for the Sales Rcpt,Inv.etc. It doesnt handle ReceivePayment Form.</notes>
        //===================================================================================================
        [DllImport("FeaturesBridge.DLL", EntryPoint = "HandleSalesToolBarBtn")]
        public static extern void HandleSalesToolBarBtn([MarshalAs(UnmanagedType.LPStr)] string pToolBarBtnName);

        /// <summary>
        /// Tells the host whether the form has entered or left super-max mode.
        /// </summary>
        [DllImport("FeaturesBridge.DLL", EntryPoint= "OnSuperMaxMode")]
        public static extern void OnSuperMaxMode(bool bIsSuperMaxMode);

        /// <summary>
        /// Default bool marshalling reads a 4-byte Win32 BOOL, so the native side has to return an
        /// int-sized value.
        /// </summary>
        [DllImport("FeaturesBridge.DLL", EntryPoint = "IsAccountantCopy")]
        public static extern bool IsAccountantCopy();

        /// <summary>
        /// Get the Print Credit Memo Status - Enabled/Disabled
        /// </summary>
        /// Tha value overrides the set Preferences in Companyfile::Send forms tab
        [DllImport("FeaturesBridge.DLL", EntryPoint = "GetPrintCreditMemoStatus")]
        public static extern bool GetPrintCreditMemoStatus();

        /// <summary>
        /// A string return is marshalled from a native char pointer, and the marshaller frees that
        /// pointer with CoTaskMemFree. The native side therefore has to allocate it with
        /// CoTaskMemAlloc.
        /// </summary>
        [DllImport("FeaturesBridge.DLL", EntryPoint = "GetIPNEmail")]
        public static extern string GetIPNEmail();

        /// <summary>
        /// Reports whether the current transaction has attachments; the value is read as a 4-byte
        /// BOOL.
        /// </summary>
        [DllImport("FeaturesBridge.DLL", EntryPoint = "GetHasAttachments")]
        public static extern bool GetHasAttachments();

        /// <summary>
        /// Uses the same string-return marshalling and CoTaskMemFree ownership rule as GetIPNEmail.
        /// </summary>
        [DllImport("FeaturesBridge.DLL", EntryPoint = "GetIPDSearchTransURL")]
        public static extern string GetIPDSearchTransURL();

        /// <summary>
        /// Receives a button's TrackId, such as 51 to 56 for sales receipts or 31 to 36 for sales
        /// orders, widened to 64 bits.
        /// </summary>
        [DllImport("FeaturesBridge.DLL", EntryPoint = "TrackRibbonEvents")]
        public static extern void TrackRibbonEvents(UInt64 code);

        /// <summary>
        /// Returns the host's mail preference, read as a 4-byte BOOL.
        /// </summary>
        [DllImport("FeaturesBridge.DLL", EntryPoint = "IsPrefQBMail")]
        public static extern bool IsPrefQBMail();

        /// <summary>
        /// Takes no arguments, so the host has to work out the newly selected tab on its own side.
        /// </summary>
        [DllImport("FeaturesBridge.DLL", EntryPoint = "RibbonTabSelectionChanged")]
        public static extern void RibbonTabSelectionChanged();
    }
}
