using System;
using System.Collections.Generic;
using ToDoCenter.Model;

namespace LeftNavigationPane.AlertsAndNotifications.Model
{
    /// <summary>
    /// A transaction of the Do Today tree as the core fills it in for Add, Update and Delete. In
    /// the tree it sits under Transactions Due, then under its type, keyed by its id and sorted by
    /// its due date.
    /// </summary>
    public class QBTransaction : INodeData
    {
        /// <summary>
        /// The transaction types that fall due, with the titles of their groups in the tree.
        /// </summary>
        private static readonly Dictionary<QBTransactionTYPE, string> DueTypeTitles = new Dictionary<QBTransactionTYPE, string>
        {
            { QBTransactionTYPE.BILL, "Bills" },
            { QBTransactionTYPE.INVOICE, "Invoices" },
            { QBTransactionTYPE.STATEMENTCHARGE, "Statement Charges" },
            { QBTransactionTYPE.SALESORDER, "Sales Orders" },
            { QBTransactionTYPE.TODO, AlertsAndNotificationsPaneModel.TODOS_TITLE }
        };

        public long TxnId { get; set; }

        public QBTransactionTYPE TxnType { get; set; }

        public TxnStatus Status { get; set; }

        public string RefNumber { get; set; }

        /// <summary>
        /// The customer or vendor, or a To-Do's text.
        /// </summary>
        public string Name { get; set; }

        public decimal Amount { get; set; }

        public DateTime DueDate { get; set; }

        /// <summary>
        /// The core filled in the type and the id.
        /// </summary>
        public bool IsValid
        {
            get { return TxnType != QBTransactionTYPE.NOTSET && TxnId > 0; }
        }

        /// <summary>
        /// A type that falls due, with a due date.
        /// </summary>
        public bool IsValidDueTxn
        {
            get { return DueTypeTitles.ContainsKey(TxnType) && DueDate != DateTime.MinValue; }
        }

        public virtual TransactionStateType GetNodeSubTreeType()
        {
            return TransactionStateType.DueTransactions;
        }

        public string GetStateLevelId()
        {
            return GetNodeSubTreeType().ToString();
        }

        public virtual string GetTypeLevelId()
        {
            return TxnType.ToString();
        }

        public string GetLeafLevelId()
        {
            return TxnId.ToString();
        }

        public double GetSortingIndex()
        {
            return DueDate.ToOADate();
        }

        internal virtual string GetTypeTitle()
        {
            string title;
            return DueTypeTitles.TryGetValue(TxnType, out title) ? title : TxnType.ToString();
        }
    }

    /// <summary>
    /// A To-Do of the To-Do module in the Do Today tree: under To Do, grouped by its To-Do type.
    /// </summary>
    public class ToDoModelWrapper : QBTransaction
    {
        private readonly ToDoModel _toDo;

        public ToDoModelWrapper(ToDoModel toDo)
        {
            _toDo = toDo;
            TxnId = toDo.Id.Value;
            TxnType = QBTransactionTYPE.TODO;
            Status = toDo.Status.ToDoStatusName == ToDoStatus.Done ? TxnStatus.CLOSED : TxnStatus.OPEN;
            Name = toDo.Notes;
            DueDate = toDo.DateTime.ToDoFinalDueDate;
        }

        public override TransactionStateType GetNodeSubTreeType()
        {
            return TransactionStateType.ToDo;
        }

        public override string GetTypeLevelId()
        {
            return _toDo.Type.ID.ToString();
        }

        internal override string GetTypeTitle()
        {
            return _toDo.Type.Name;
        }
    }
}
