using System;
using System.Runtime.InteropServices;

namespace ManagedCommon.Utils
{
    /// <summary>
    /// The product's bridge to its native core: each member calls the core's export of the same
    /// name in FeaturesBridge.DLL.
    /// </summary>
    public class ProxyToQb
    {
        private static class FeaturesBridge
        {
            [DllImport("FeaturesBridge.DLL", EntryPoint = "ExecQBCommand")]
            public static extern void ExecQBCommand([MarshalAs(UnmanagedType.LPStr)] string cmd);

            [DllImport("FeaturesBridge.DLL", EntryPoint = "EvaluateAceExpression")]
            public static extern bool EvaluateAceExpression([MarshalAs(UnmanagedType.LPStr)] string expression);

            [DllImport("FeaturesBridge.DLL", EntryPoint = "ProcessQBCommand")]
            public static extern void ProcessQBCommand([MarshalAs(UnmanagedType.LPStr)] string cmd, bool isPayroll);

            [DllImport("FeaturesBridge.DLL", EntryPoint = "TrackLeftNavWPFStringEvents")]
            public static extern void TrackLeftNavWPFStringEvents([MarshalAs(UnmanagedType.LPStr)] string eventData);

            [DllImport("FeaturesBridge.DLL", EntryPoint = "LaunchQBInternalBrowser")]
            public static extern void LaunchQBInternalBrowser([MarshalAs(UnmanagedType.LPStr)] string url, [MarshalAs(UnmanagedType.LPStr)] string postData);

            [DllImport("FeaturesBridge.DLL", EntryPoint = "UpdateACEVariables")]
            public static extern void UpdateACEVariables([MarshalAs(UnmanagedType.LPStr)] string subscribedApps);

            [DllImport("FeaturesBridge.DLL", EntryPoint = "IsCountryCAUK")]
            public static extern bool IsCountryCAUK();

            [DllImport("FeaturesBridge.DLL", EntryPoint = "GetLocale")]
            public static extern int GetLocale();

            [DllImport("FeaturesBridge.DLL", EntryPoint = "LoadFavoriteReports")]
            public static extern void LoadFavoriteReports();

            [DllImport("FeaturesBridge.DLL", EntryPoint = "LaunchAddFavoriteReports")]
            public static extern void LaunchAddFavoriteReports();

            [DllImport("FeaturesBridge.DLL", EntryPoint = "IsCountryUK")]
            public static extern bool IsCountryUK();

            [DllImport("FeaturesBridge.DLL", EntryPoint = "IsSalesOrderEnabled")]
            public static extern bool IsSalesOrderEnabled();

            [DllImport("FeaturesBridge.DLL", EntryPoint = "GetIsEstimatingEnabled")]
            public static extern bool GetIsEstimatingEnabled();

            [DllImport("FeaturesBridge.DLL", EntryPoint = "IsMultiUserMode")]
            public static extern bool IsMultiUserMode();

            [DllImport("FeaturesBridge.DLL", EntryPoint = "TrackTimeSpentOnIncomeTracker")]
            public static extern void TrackTimeSpentOnIncomeTracker([MarshalAs(UnmanagedType.LPStr)] string timeSpent);

            [DllImport("FeaturesBridge.DLL", EntryPoint = "EditCustomerDlg")]
            public static extern void EditCustomerDlg(int id);

            [DllImport("FeaturesBridge.DLL", EntryPoint = "OnExecuteAppCommandMoneybarBar")]
            public static extern void OnExecuteAppCommandMoneybarBar([MarshalAs(UnmanagedType.LPStr)] string command, [MarshalAs(UnmanagedType.LPStr)] string transactionType, int transactionId);

            [DllImport("FeaturesBridge.DLL", EntryPoint = "SetEstimateToInActive")]
            public static extern bool SetEstimateToInActive(int transactionId);

            [DllImport("FeaturesBridge.DLL", EntryPoint = "ConvertEstimateToSalesOrder")]
            public static extern void ConvertEstimateToSalesOrder(int transactionId);

            [DllImport("FeaturesBridge.DLL", EntryPoint = "AddNewNotes")]
            public static extern void AddNewNotes([MarshalAs(UnmanagedType.LPStr)] string customerName);

            [DllImport("FeaturesBridge.DLL", EntryPoint = "ConvertInvoicetoRecvPayment")]
            public static extern void ConvertInvoicetoRecvPayment(int transactionId, [MarshalAs(UnmanagedType.LPStr)] string customerName);

            [DllImport("FeaturesBridge.DLL", EntryPoint = "PrintIndividualTransactionRecievePayments")]
            public static extern void PrintIndividualTransactionRecievePayments(int transactionId);

            [DllImport("FeaturesBridge.DLL", EntryPoint = "PrintIndividualTransaction")]
            public static extern void PrintIndividualTransaction(int transactionId);

            [DllImport("FeaturesBridge.DLL", EntryPoint = "EmailIndividualTransaction")]
            public static extern void EmailIndividualTransaction(int transactionId);

            [DllImport("FeaturesBridge.DLL", EntryPoint = "ConvertSalesOrderToInvoice")]
            public static extern void ConvertSalesOrderToInvoice(int transactionId);

            [DllImport("FeaturesBridge.DLL", EntryPoint = "ConvertEstimateToInvoice")]
            public static extern void ConvertEstimateToInvoice(int transactionId);

            [DllImport("FeaturesBridge.DLL", EntryPoint = "SetEmailIdForCustomer")]
            public static extern void SetEmailIdForCustomer(int customerId, [MarshalAs(UnmanagedType.LPStr)] string emailId);

            [DllImport("FeaturesBridge.DLL", EntryPoint = "OnExecuteQBCommandQBMoneyBar")]
            public static extern void OnExecuteQBCommandQBMoneyBar([MarshalAs(UnmanagedType.LPStr)] string cmd);

            [DllImport("FeaturesBridge.DLL", EntryPoint = "BatchPrintTransaction")]
            public static extern void BatchPrintTransaction([MarshalAs(UnmanagedType.LPStr)] string transactionIds, short transactionType);

            [DllImport("FeaturesBridge.DLL", EntryPoint = "AcceptQBMoneyBarEmailCSubscriptions")]
            public static extern void AcceptQBMoneyBarEmailCSubscriptions();

            [DllImport("FeaturesBridge.DLL", EntryPoint = "GetEmailInfoFrom")]
            [return: MarshalAs(UnmanagedType.LPStr)]
            public static extern string GetEmailInfoFrom(IntPtr transactions);
        }

        /// <summary>
        /// Runs a qbw: command in the core.
        /// </summary>
        public void ExecQBCommand(string cmd)
        {
            FeaturesBridge.ExecQBCommand(cmd);
        }

        /// <summary>
        /// Evaluates a licence or feature (ACE) expression, such as "Application.IsMLI == true", in the core.
        /// </summary>
        public bool EvaluateAceExpression(string expression)
        {
            return FeaturesBridge.EvaluateAceExpression(expression);
        }

        /// <summary>
        /// Runs a qbw: command in the core; isPayroll marks a payroll command.
        /// </summary>
        public void ProcessQBCommand(string cmd, bool isPayroll)
        {
            FeaturesBridge.ProcessQBCommand(cmd, isPayroll);
        }
    

        /// <summary>
        /// Records a usage event of the left pane, "Key=Value" pairs separated by spaces.
        /// </summary>
        public void TrackLeftNavWPFStringEvents(string eventData)
        {
            FeaturesBridge.TrackLeftNavWPFStringEvents(eventData);
        }

        /// <summary>
        /// Opens the URL in the core's internal browser; postData, when not empty, is posted to it.
        /// </summary>
        public void LaunchQBInternalBrowser(string url, string postData)
        {
            FeaturesBridge.LaunchQBInternalBrowser(url, postData);
        }

        /// <summary>
        /// Hands the core the master app ids of the subscribed apps (comma-separated) for its ACE
        /// variables.
        /// </summary>
        public void UpdateACEVariables(string subscribedApps)
        {
            FeaturesBridge.UpdateACEVariables(subscribedApps);
        }

        /// <summary>
        /// True when the company's country is Canada or the United Kingdom.
        /// </summary>
        public bool IsCountryCAUK()
        {
            return FeaturesBridge.IsCountryCAUK();
        }

        /// <summary>
        /// The product's locale number.
        /// </summary>
        public int GetLocale()
        {
            return FeaturesBridge.GetLocale();
        }

        /// <summary>
        /// Has the core load the user's favorite reports.
        /// </summary>
        public void LoadFavoriteReports()
        {
            FeaturesBridge.LoadFavoriteReports();
        }

        /// <summary>
        /// Opens the core's dialog for adding favorite reports.
        /// </summary>
        public void LaunchAddFavoriteReports()
        {
            FeaturesBridge.LaunchAddFavoriteReports();
        }

        /// <summary>
        /// Whether the company file is a UK one.
        /// </summary>
        public bool IsCountryUK()
        {
            return FeaturesBridge.IsCountryUK();
        }

        /// <summary>
        /// Whether the company uses sales orders.
        /// </summary>
        public bool IsSalesOrderEnabled()
        {
            return FeaturesBridge.IsSalesOrderEnabled();
        }

        /// <summary>
        /// Whether the company uses estimates.
        /// </summary>
        public bool GetIsEstimatingEnabled()
        {
            return FeaturesBridge.GetIsEstimatingEnabled();
        }

        /// <summary>
        /// Whether the company file is open in multi-user mode.
        /// </summary>
        public bool IsMultiUserMode()
        {
            return FeaturesBridge.IsMultiUserMode();
        }

        /// <summary>
        /// Records how long the Income Tracker was open.
        /// </summary>
        public void TrackTimeSpentOnIncomeTracker(string timeSpent)
        {
            FeaturesBridge.TrackTimeSpentOnIncomeTracker(timeSpent);
        }

        /// <summary>
        /// Opens the core's customer editor.
        /// </summary>
        public void EditCustomerDlg(int id)
        {
            FeaturesBridge.EditCustomerDlg(id);
        }

        /// <summary>
        /// Runs a core menu command ("TransHistory", "TransJournal") for a transaction.
        /// </summary>
        public void OnExecuteAppCommandMoneybarBar(string command, string transactionType, int transactionId)
        {
            FeaturesBridge.OnExecuteAppCommandMoneybarBar(command, transactionType, transactionId);
        }

        /// <summary>
        /// Marks an estimate inactive; false when the core could not.
        /// </summary>
        public bool SetEstimateToInActive(int transactionId)
        {
            return FeaturesBridge.SetEstimateToInActive(transactionId);
        }

        /// <summary>
        /// Opens a sales order made from the estimate.
        /// </summary>
        public void ConvertEstimateToSalesOrder(int transactionId)
        {
            FeaturesBridge.ConvertEstimateToSalesOrder(transactionId);
        }

        /// <summary>
        /// Opens the notes of the named customer.
        /// </summary>
        public void AddNewNotes(string customerName)
        {
            FeaturesBridge.AddNewNotes(customerName);
        }

        /// <summary>
        /// Opens Receive Payments for the customer's invoice.
        /// </summary>
        public void ConvertInvoicetoRecvPayment(int transactionId, string customerName)
        {
            FeaturesBridge.ConvertInvoicetoRecvPayment(transactionId, customerName);
        }

        /// <summary>
        /// Prints a received payment.
        /// </summary>
        public void PrintIndividualTransactionRecievePayments(int transactionId)
        {
            FeaturesBridge.PrintIndividualTransactionRecievePayments(transactionId);
        }

        /// <summary>
        /// Prints a transaction.
        /// </summary>
        public void PrintIndividualTransaction(int transactionId)
        {
            FeaturesBridge.PrintIndividualTransaction(transactionId);
        }

        /// <summary>
        /// E-mails a transaction.
        /// </summary>
        public void EmailIndividualTransaction(int transactionId)
        {
            FeaturesBridge.EmailIndividualTransaction(transactionId);
        }

        /// <summary>
        /// Opens an invoice made from the sales order.
        /// </summary>
        public void ConvertSalesOrderToInvoice(int transactionId)
        {
            FeaturesBridge.ConvertSalesOrderToInvoice(transactionId);
        }

        /// <summary>
        /// Opens an invoice made from the estimate.
        /// </summary>
        public void ConvertEstimateToInvoice(int transactionId)
        {
            FeaturesBridge.ConvertEstimateToInvoice(transactionId);
        }

        /// <summary>
        /// Stores a customer's e-mail address in the company file.
        /// </summary>
        public void SetEmailIdForCustomer(int customerId, string emailId)
        {
            FeaturesBridge.SetEmailIdForCustomer(customerId, emailId);
        }

        /// <summary>
        /// Runs a qbw: command for the Income Tracker.
        /// </summary>
        public void OnExecuteQBCommandQBMoneyBar(string cmd)
        {
            FeaturesBridge.OnExecuteQBCommandQBMoneyBar(cmd);
        }

        /// <summary>
        /// Prints the transactions whose ids the list holds, each followed by "%"; the type is 0 invoices,
        /// 1 credit memos, 2 sales orders, 3 sales receipts.
        /// </summary>
        public void BatchPrintTransaction(string transactionIds, short transactionType)
        {
            FeaturesBridge.BatchPrintTransaction(transactionIds, transactionType);
        }

        /// <summary>
        /// Tells the core that the batch e-mail view model takes its e-mail details.
        /// </summary>
        public void AcceptQBMoneyBarEmailCSubscriptions()
        {
            FeaturesBridge.AcceptQBMoneyBarEmailCSubscriptions();
        }

        /// <summary>
        /// Raised with the e-mail details (XML) that the core answers GetEmailInfoFrom with.
        /// </summary>
        public static event Action<string> QBMoneyBarEmailCInfoReceived;

        /// <summary>
        /// Asks the core for the e-mail details of the transactions in the marshalled structure and
        /// hands its answer to QBMoneyBarEmailCInfoReceived.
        /// </summary>
        public void GetEmailInfoFrom(IntPtr transactions)
        {
            string emailInfoXml = FeaturesBridge.GetEmailInfoFrom(transactions);
            QBMoneyBarEmailCInfoReceived?.Invoke(emailInfoXml);
        }
    }
}
