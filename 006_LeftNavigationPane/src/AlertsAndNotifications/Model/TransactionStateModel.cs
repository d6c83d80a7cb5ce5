using System.Collections.Generic;
using ManagedCommon.Utils;

namespace LeftNavigationPane.AlertsAndNotifications.Model
{
    /// <summary>
    /// A state of the Do Today tree (Transactions Due, To Do) with its transactions grouped by type.
    /// Each state initialised last is the one that ChangeNotificationHandler fills.
    /// </summary>
    public class TransactionStateModel
    {
        private static readonly Dictionary<string, TransactionStateModel> _states = new Dictionary<string, TransactionStateModel>();

        public TransactionStateModel()
        {
            TxnTypes = new ObservableCollectionEx<TransactionTypeModel>();
        }

        public TransactionStateType StateType { get; private set; }

        public string Title { get; private set; }

        public ObservableCollectionEx<TransactionTypeModel> TxnTypes { get; private set; }

        public static void InitializeDueTransactions(TransactionStateModel model)
        {
            Initialize(model, TransactionStateType.DueTransactions, AlertsAndNotificationsPaneModel.TRANSACTIONS_DUE_TITLE);
        }

        public static void InitializeTodos(TransactionStateModel model)
        {
            Initialize(model, TransactionStateType.ToDo, AlertsAndNotificationsPaneModel.TODOS_TITLE);
        }

        private static void Initialize(TransactionStateModel model, TransactionStateType stateType, string title)
        {
            model.StateType = stateType;
            model.Title = title;
            _states[stateType.ToString()] = model;
        }

        /// <summary>
        /// The state of the given state-level id, or null when none was initialised.
        /// </summary>
        internal static TransactionStateModel GetState(string stateLevelId)
        {
            TransactionStateModel state;
            return _states.TryGetValue(stateLevelId, out state) ? state : null;
        }
    }

    /// <summary>
    /// The transactions of one type within a state, sorted by their sorting index.
    /// </summary>
    public class TransactionTypeModel
    {
        public TransactionTypeModel(string typeLevelId, string title)
        {
            TypeLevelId = typeLevelId;
            Title = title;
            Transactions = new ObservableCollectionEx<QBTransaction>();
        }

        public string TypeLevelId { get; private set; }

        public string Title { get; private set; }

        public ObservableCollectionEx<QBTransaction> Transactions { get; private set; }
    }
}
