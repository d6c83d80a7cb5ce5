using System.Linq;

namespace LeftNavigationPane.AlertsAndNotifications.Model
{
    /// <summary>
    /// Applies the changes that the core and the To-Do module report to the Do Today tree: a
    /// transaction goes under its state, then its type, and is found again by its leaf id.
    /// </summary>
    internal class ChangeNotificationHandler
    {
        /// <summary>
        /// An id already in its type group is replaced in place; a new one is inserted by its
        /// sorting index. False when its state is not in the tree.
        /// </summary>
        public bool HandleTransactionAdd(QBTransaction txn)
        {
            TransactionStateModel state = TransactionStateModel.GetState(txn.GetStateLevelId());
            if (state == null)
            {
                return false;
            }

            TransactionTypeModel type = state.TxnTypes.FirstOrDefault(t => t.TypeLevelId == txn.GetTypeLevelId());
            if (type == null)
            {
                type = new TransactionTypeModel(txn.GetTypeLevelId(), txn.GetTypeTitle());
                state.TxnTypes.Add(type);
            }

            int index = IndexOf(type, txn);
            if (index >= 0)
            {
                type.Transactions[index] = txn;
                return true;
            }

            index = 0;
            while (index < type.Transactions.Count && type.Transactions[index].GetSortingIndex() <= txn.GetSortingIndex())
            {
                index++;
            }
            type.Transactions.Insert(index, txn);
            return true;
        }

        /// <summary>
        /// Moves the transaction to where its new values sort it.
        /// </summary>
        public bool HandleTransactionUpdate(QBTransaction txn)
        {
            HandleTransactionDelete(txn);
            return HandleTransactionAdd(txn);
        }

        /// <summary>
        /// Removes the transaction, and its type group once empty. False when it is not in the tree.
        /// </summary>
        public bool HandleTransactionDelete(QBTransaction txn)
        {
            TransactionStateModel state = TransactionStateModel.GetState(txn.GetStateLevelId());
            TransactionTypeModel type = state == null ? null : state.TxnTypes.FirstOrDefault(t => t.TypeLevelId == txn.GetTypeLevelId());
            int index = type == null ? -1 : IndexOf(type, txn);
            if (index < 0)
            {
                return false;
            }

            type.Transactions.RemoveAt(index);
            if (type.Transactions.Count == 0)
            {
                state.TxnTypes.Remove(type);
            }
            return true;
        }

        private static int IndexOf(TransactionTypeModel type, QBTransaction txn)
        {
            for (int i = 0; i < type.Transactions.Count; i++)
            {
                if (type.Transactions[i].GetLeafLevelId() == txn.GetLeafLevelId())
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
