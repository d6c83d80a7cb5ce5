/*
 * Declares the value sets and contracts of the alerts-and-notifications model, with no behaviour
 * of its own. QBTransactionTYPE is stored in a short and falls into four groups: single
 * transaction kinds, an "entered summary" entry per kind, "due" summary entries, and two aggregate
 * entries. TxnStatus and TransactionStateType give the status of a transaction and the kind of
 * subtree a node belongs to. INodeData is what a tree node supplies: keys at state, type and leaf
 * level, plus a sort index. IAlertAndNotificationOperations lists what the model accepts: the
 * current date, transaction add, update and delete, conflict-tool details and badge flags.
 */
using System;
using System.Collections.Concurrent;

namespace LeftNavigationPane.AlertsAndNotifications.Model
{
    /// <summary>
    /// Members take implicit consecutive values from NOTSET = 0, so ALL is 1 and VENDORCREDIT is
    /// 32. Inserting or reordering a member shifts every later value, which matters wherever these
    /// are handled as numbers.
    /// </summary>
    public enum QBTransactionTYPE : short
    {
        NOTSET = 0,
        ALL,
        APCREDITCARDREFUND,
        ARREFUNDCREDITCARD,
        BILL,
        BILLPAYMENTCHECK,
        BILLPAYMENTCREDITCARD,
        BUILDASSEMBLY,
        CHECK,
        CREDITCARDCHARGE,
        CREDITMEMO,
        DEPOSIT,
        ESTIMATE,
        GENERALJOURNAL,
        INVENTORYADJUSTMENT,
        INVENTORYTRANSFER,
        INVOICE,
        ITEMRECEIPT,
        LIABILITYADJUSTMENT,
        LIABILITYCHECK,
        PAYCHECK,
        PURCHASEORDER,
        RECEIVEPAYMENT,
        SALESORDER,
        SALESRECEIPT,
        SALESTAXPAYMENTCHECK,
        STATEMENTCHARGE,
        TIMESHEET,
        TODO,
        TRANSFER,
        VEHICLEMILEAGE,
        YTDADJUSTMENT,
        VENDORCREDIT,

        /// <summary>
        /// The "entered summary" group starts at 33 and ends with VENDORCREDITSENTEREDSUMMARY at
        /// 61.
        /// </summary>
        APCREDITCARDREFUNDSENTEREDSUMMARY,
        ARREFUNDCREDITCARDSENTEREDSUMMARY,
        BILLSENTEREDSUMMARY,
        BILLPAYMENTSENTEREDSUMMARY,
        BUILDASSEMBLYSENTEREDSUMMARY,
        CHECKSENTEREDSUMMARY,
        CREDITCARDCHARGESENTEREDSUMMARY,
        CREDITMEMOSENTEREDSUMMARY,
        DEPOSITSENTEREDSUMMARY,
        ESTIMATESENTEREDSUMMARY,
        GENERALJOURNALSENTEREDSUMMARY,
        INVENTORYADJUSTMENTSENTEREDSUMMARY,
        INVENTORYTRANSFERSENTEREDSUMMARY,
        INVOICESENTEREDSUMMARY,
        ITEMRECEIPTSENTEREDSUMMARY,
        LIABILITYADJUSTMENTSENTEREDSUMMARY,
        LIABILITYCHECKSENTEREDSUMMARY,
        PAYCHECKSENTEREDSUMMARY,
        PURCHASEORDERSENTEREDSUMMARY,
        RECEIVEPAYMENTSENTEREDSUMMARY,
        SALESORDERSENTEREDSUMMARY,
        SALESRECEIPTSENTEREDSUMMARY,
        SALESTAXPAYMENTCHECKSENTEREDSUMMARY,
        STATEMENTCHARGESENTEREDSUMMARY,
        TIMESHEETEREDSUMMARY,
        TRANSFERSENTEREDSUMMARY,
        VEHICLEMILEAGEENTEREDSUMMARY,
        YTDADJUSTMENTSENTEREDSUMMARY,
        VENDORCREDITSENTEREDSUMMARY,

        /// <summary>
        /// The "due summary" group runs from 62 to 66.
        /// </summary>
        BILLSDUESUMMARY,
        INVOICESDUESUMMARY,
        STATEMENTCHARGESDUESUMMARY,
        SALESORDERDUESUMMARY,
        TODOSUMMARY,
        
        /// <summary>
        /// The two aggregate entries are 67 and 68.
        /// </summary>
        TRANSACTIONSDUE,
        TRANSACTIONSENTERED
    }

    /// <summary>
    /// OPEN is 0, so a default-initialised TxnStatus reads as OPEN.
    /// </summary>
    public enum TxnStatus : short
    {
        OPEN, CLOSED, INACTIVE, PENDING, INVOICEDFULL, PAID, RECEIVEDINFULL
    };
    /// <summary>
    /// DueTransactions is 0 and is therefore the default value.
    /// </summary>
    public enum TransactionStateType
    {
        DueTransactions,
        ToDo,
        Alerts
    };

    /// <summary>
    /// Internal, so only this assembly can implement it.
    /// </summary>
    internal interface INodeData
    {
        //Returns the current transaction state type Enum value eg  DUE,ToDo
        TransactionStateType GetNodeSubTreeType();

        /// <summary>
        /// State Level String id,  for UI key. Eg Due
        /// </summary>
        string GetStateLevelId();
        /// <summary>
        /// Transaction Type Level id. Eg Bill, object is exactly of the type of the transaction and unique key
        /// </summary>
        string GetTypeLevelId();

        string GetLeafLevelId();
        /// <summary>
        /// Returned as a double, so a new node can be given a value between two existing ones.
        /// </summary>
        double GetSortingIndex();
        
    }
    /// <summary>
    /// SetDateToday, Add, Update and Delete report their outcome as a bool; the other members
    /// return nothing.
    /// </summary>
    public interface IAlertAndNotificationOperations
    {
        bool SetDateToday(string dateToday);
        void RemoveAll();
        bool Add(QBTransaction txn);
        bool Update(QBTransaction txn);
        bool Delete(QBTransaction txn);
        void SetConflictResolutionToolInfo(string conflictMessage, string conflictToolUrl, string conflictToolText, int linkAction, int showTabIcon);
        void FetchTxListReminderCount(string xmlReminderPref);
        void DataAboutToCloseSystem();
        void SetMaintenanceAlertErrorBadge(bool isMaintenanceAlertAvailable, bool isUrgentAlertAvailable);
        void LaunchConflictResolutionToolFromOutside();
    }
}
