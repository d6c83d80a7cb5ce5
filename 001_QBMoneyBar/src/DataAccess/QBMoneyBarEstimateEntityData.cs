/*
 * Coordinates the money bar's transaction data between the UI and the shared
 * QBMoneyBarDataRepository singleton. Load requests are raised as events for subscribers to fill
 * the repository, after which this class sets the filter, reapplies it and refreshes the displayed
 * collection. Add, update and delete calls edit the repository's transaction list by TransId,
 * remove closed transactions from its cache list and recompute the block totals for the affected
 * transaction type. A background worker is started on load and stopped on Dispose, and
 * ReleaseMoneyBarEntityFactory closes, disposes and releases the repository in that order.
 */
using ManagedCommon.Utils;
using ManagedCommon.Utils.Tracing;
using QBMoneyBar.Commands;
using QBMoneyBar.Model;
using QBMoneyBar.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace QBMoneyBar.DataAccess
{
    public class QBMoneyBarEstimateEntityData : IDisposable
    {
        private ProxyToQb _proxyToQb;
        /// <summary>
        /// Null after Dispose; LoadMoneyBarEntityData creates a new one when it finds null, so the
        /// money bar can be loaded again after disposal.
        /// </summary>
        private BackgroundWorkerWrapper _backgroundWrapper;
        public static QBMoneyBarEstimateEntityData _qbEntityData;

        /// <summary>
        /// Event is triggered when transaction data has to be loaded.
        /// </summary>
        public event EventHandler<QBMoneyBarAllTransactionLoadCmdArgs> AllTransactionLoadCommand;
        public event EventHandler MoneyBarCloseCommand;
        public event EventHandler AllCustomerLoadCommand;

        /// <summary>
        /// Creates the shared instance on first access and returns that same object on every later
        /// call; the constructor is public, so objects made with new are separate from this one.
        /// </summary>
        public static QBMoneyBarEstimateEntityData Instance
        {
            get
            {
                if (_qbEntityData == null)
                {
                    _qbEntityData = new QBMoneyBarEstimateEntityData();
                }
                return _qbEntityData;
            }
        }

        /// <summary>
        /// Constructor for the class.
        /// </summary>
        public QBMoneyBarEstimateEntityData()
        {
            _proxyToQb = new ProxyToQb();
            _backgroundWrapper = new BackgroundWorkerWrapper();
        }

        /// <summary>
        /// Function gets triggered when Moneybar dialog loads and it will start the background work.
        /// </summary>
        public void LoadMoneyBarEntityData()
        {
            try
            {
                if (_backgroundWrapper == null)
                {
                    _backgroundWrapper = new BackgroundWorkerWrapper();
                }

                // The interface is initialized before StartWork on every load, including when the
                // wrapper is reused. Any exception from either call is traced and not rethrown, so
                // the caller gets no failure signal.
                _backgroundWrapper.InitializeInterface();
                _backgroundWrapper.StartWork();
            }
            catch (Exception ex)
            {
                TraceMessage.Error("QBMoneyBar Exception occured in LoadMoneyBarEntityData() function " + ex.Message);
            }
        }

        /// <summary>
        /// Function clears the transaction list and triggers the customer load.
        /// </summary>
        public void LoadMoneyBarCustomerData()
        {
            try
            {
                // The transaction list is emptied before the customer load is raised;
                // AllCustomerLoadCommand gets null event args, so its handlers receive no date
                // range from it.
                QBMoneyBarDataRepository.Instance.QBAllIncomeTransactionEntityList.Clear();
                //start of local cache load logic
                QBMoneyBarDataRepository.Instance.GetFromDate();
                QBMoneyBarDataRepository.Instance.GetToDate();
                AllCustomerLoadCommand(this, null);
                //end of local cache load logic
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Exception occured in LoadMoneyBarGridData with message : " + ex.Message);
                TraceMessage.Error(ex.StackTrace);
            }
        }

        /// <summary>
        /// Function get triggered when Load and Show button is clicked. It will refresh the data which is already loaded in the local cache.
        /// </summary>
        public bool LoadRemainingMoneybarGridData()
        {
            var fromDate = QBMoneyBarDataRepository.Instance.GetFromDate();
            var toDate = QBMoneyBarDataRepository.Instance.GetToDate();

            // Handlers receive this args object and can set moreToLoad on it, which is the value
            // this method returns.
            QBMoneyBarAllTransactionLoadCmdArgs cmdArgs = new QBMoneyBarAllTransactionLoadCmdArgs(fromDate, toDate);

            try
            {
                AllTransactionLoadCommand(this, cmdArgs);
                // The filter is reapplied with true once the handlers have run; if the filtered
                // cache collection is still empty, the collection is rebuilt explicitly.
                QBMoneyBarDataRepository.Instance.ApplyFilterCriteria(true);
                //If data is not loaded already, populate collection explicitly
                if (QBMoneyBarDataRepository.Instance.QBAllIncomeTransactionEntityCollectionCacheList.Count == 0)
                {
                    QBMoneyBarDataRepository.Instance.RefreshAllTransactionCollection();
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Exception occured in LoadRemainingMoneybarGridData with message : " + ex.Message);
                TraceMessage.Error(ex.StackTrace);
            }

            // Returned even after an exception, with whatever value moreToLoad holds at that
            // point.
            return cmdArgs.moreToLoad;
        }

        /// <summary>
        /// Function get triggered when Load and Show button is clicked. It will refresh the data which is already loaded in the local cache.
        /// </summary>
        public void LoadAllEstimates()
        {
            // Each Load method pairs a transaction type string for the event with the filter for
            // its block; overdue invoices load the Invoice type with the overdue filter, and the
            // paid view loads the Payment type.
            LoadTransactionsInternal("Estimate", FilterCriteria.FILTER_BY_ALL_ESTIMATE);
        }

        public void LoadAllInvoices()
        {
            LoadTransactionsInternal("Invoice", FilterCriteria.FILTER_BY_ALL_INVOICESBLOCK);
        }

        public void LoadAllPaidTxn()
        {
            LoadTransactionsInternal("Payment", FilterCriteria.FILTER_BY_PAID_INVOICE);
        }

        public void LoadAllOverdueInvoices()
        {
            LoadTransactionsInternal("Invoice", FilterCriteria.FILTER_BY_OVERDUE_Txn);
        }

        public void LoadAllSalesOrder()
        {
            LoadTransactionsInternal("Sales Order", FilterCriteria.FILTER_BY_SALES_ORDER);
        }

        private void LoadTransactionsInternal(string transactionType, FilterCriteria filterType)
        {
            // Initiate the data load here only if data is not loaded from QB XML.
            if (QBMoneyBarDataRepository.Instance.IsDataLoaded == false)
            {
                // The event is raised only when the repository reports no data loaded; otherwise
                // the data already present is only refiltered below.
                var fromDate = QBMoneyBarDataRepository.Instance.GetFromDate();
                var toDate = QBMoneyBarDataRepository.Instance.GetToDate();

                QBMoneyBarAllTransactionLoadCmdArgs cmdArgs = new QBMoneyBarAllTransactionLoadCmdArgs(fromDate, toDate);
                cmdArgs._entityType = transactionType;
                // Unlike LoadRemainingMoneybarGridData, this args object carries an entity type
                // and has partialLoad set to false.
                cmdArgs.partialLoad = false;
                try
                {
                    AllTransactionLoadCommand(this, cmdArgs);
                }
                catch (Exception ex)
                {
                    TraceMessage.Error("Exception occured in LoadTransactionInternal with message : " + ex.Message);
                    TraceMessage.Error(ex.StackTrace);
                }
            }

            // Runs whether or not the load was raised or failed: the filter value is set first,
            // then applied, then the collection is refreshed.
            QBMoneyBarDataRepository.Instance.filterValue = filterType;
            QBMoneyBarDataRepository.Instance.ApplyFilterCriteria(true);
            QBMoneyBarDataRepository.Instance.RefreshAllTransactionCollection();
        }

        public void AddNewTxnEntity(QBAllIncomeTransactionEntity newQBTxnEntity)
        {
            //Check if Transaction already exists or not
            var existInEntityCollection = QBMoneyBarDataRepository.Instance.QBAllIncomeTransactionEntityList
                                            .Where(X => X.TransId == newQBTxnEntity.TransId)
                                            .FirstOrDefault();
            // FirstOrDefault yields null when no entity has this TransId, and IndexOf on null then
            // gives -1, so -1 marks the TransId as new.
            var index = QBMoneyBarDataRepository.Instance.QBAllIncomeTransactionEntityList.IndexOf(existInEntityCollection);

            // An entity whose TransId already exists is ignored; only a new one is added,
            // refiltered with false and counted into the block totals.
            if (index == -1)
            {
                QBMoneyBarDataRepository.Instance.AddTxnData(QBMoneyBarDataRepository.Instance.QBAllIncomeTransactionEntityList, newQBTxnEntity);
                QBMoneyBarDataRepository.Instance.ApplyFilterCriteria(false);
                QBMoneyBarDataRepository.Instance.RefreshAllTransactionCollection();

                choosecalculateamount(newQBTxnEntity);
            }
        }

        /// <summary>
        /// Recalculates the amount and number of the blocks affected by the given transaction type.
        /// </summary>
        public void choosecalculateamount(QBAllIncomeTransactionEntity newQBTxnEntity)
        {
            // Example: a Payment changes both invoice balances and the paid block, so both are
            // recalculated, while a Sales Receipt touches only the paid block. Types not listed
            // skip the switch.
            switch (newQBTxnEntity.Type)
            {
                case "Estimate":
                    QBMoneyBarDataRepository.Instance.calculateAmountandNumberEstimates();
                    break;
                case "Stmt Charge":
                case "Credit Memo":
                case "Credit Note":
                case "Invoice":
                    QBMoneyBarDataRepository.Instance.calculateAmountandNumberInvoices();
                    break;
                case "Sales Order":
                    QBMoneyBarDataRepository.Instance.calculateAmountandNumberSalesOrders();
                    break;
                case "Sales Receipt":
                    QBMoneyBarDataRepository.Instance.calculateAmountandNumberPaidBlock();
                    break;
                case "Payment":
                    QBMoneyBarDataRepository.Instance.calculateAmountandNumberInvoices();
                    QBMoneyBarDataRepository.Instance.calculateAmountandNumberPaidBlock();
                    break;
            }

            // Overdue totals are recomputed on every call, whatever the type.
            QBMoneyBarDataRepository.Instance.calculateAmountandNumberOverdueinvoices();
        }

        public void RefreshCacheListOnLinkedTransChange()
        {
            // Reapplies the filter with true and refreshes the collection without editing the
            // list, for when a linked transaction changed.
            QBMoneyBarDataRepository.Instance.ApplyFilterCriteria(true);
            QBMoneyBarDataRepository.Instance.RefreshAllTransactionCollection();
        }

        /// <summary>
        /// Replaces the entry that has the same TransId with the updated entity, or hands it to
        /// AddNewTxnEntity when no entry matches.
        /// </summary>
        public void UpdateTxnEntity(QBAllIncomeTransactionEntity updateQBTxnEntity)
        {
            bool entityPresent = false;
            QBAllIncomeTransactionEntity trans;
            foreach (QBAllIncomeTransactionEntity txnEntityFrmList in QBMoneyBarDataRepository.Instance.QBAllIncomeTransactionEntityList)
            {
                if (txnEntityFrmList.TransId == updateQBTxnEntity.TransId)
                {
                    entityPresent = true;
                    // The list is changed inside the foreach; the break after these steps ends
                    // enumeration at once, so it never continues over the modified list.
                    QBMoneyBarDataRepository.Instance.QBAllIncomeTransactionEntityList.Remove(txnEntityFrmList);
                    QBMoneyBarDataRepository.Instance.AddTxnData(QBMoneyBarDataRepository.Instance.QBAllIncomeTransactionEntityList, updateQBTxnEntity);
                    // The cache list is searched separately by TransId, and the entry found there,
                    // not the updated object, is the one removed.
                    trans = QBMoneyBarDataRepository.Instance.QBAllIncomeTransactionEntityListCache.Find(txnEntity => (txnEntity.TransId == updateQBTxnEntity.TransId));
                    // Remove transaction on close case for specific conditions only
                    if (trans != null && OkayToRemoveTransaction(updateQBTxnEntity.Type, updateQBTxnEntity))
                    {
                        // Example: an Invoice updated with Ispaid true passes
                        // OkayToRemoveTransaction and its cache entry is removed, while the main
                        // list keeps the updated entity.
                        RemoveTransaction(trans);
                    }

                    // Totals are recomputed from the updated entity's type, then the list is
                    // refiltered with false and the collection refreshed.
                    choosecalculateamount(updateQBTxnEntity);

                    QBMoneyBarDataRepository.Instance.ApplyFilterCriteria(false);
                    QBMoneyBarDataRepository.Instance.RefreshAllTransactionCollection(); //update
                    break;
                }
            }
            if (!entityPresent)
            {
                AddNewTxnEntity(updateQBTxnEntity);
            }
        }

        /// <summary>
        /// This function determines if the linked Transaction can be removed from the list or not
        /// Conditions for Removal:
        /// Estimate : IsActive = False OR IsPaid = True
        /// Invoice, Credit Memo, Credit Note, Stmt Charge : Ispaid = True
        /// Sales Order : IsFullyInvoiced = True OR IsPaid = True
        /// </summary>
        /// <param name="txnType"></param>
        /// <param name="updateQBTxnEntity"></param>
        /// <returns></returns>
        public bool OkayToRemoveTransaction(string txnType, QBMoneyBar.Model.QBAllIncomeTransactionEntity updateQBTxnEntity)
        {
            // Payment, Sales Receipt and any other type match no case and return false, so they
            // are never removed through this check.
            bool removeTxn = false;
            switch (txnType)
            {
                case "Estimate":
                    // Example: an Estimate with IsActive true and Ispaid false stays; setting
                    // IsActive to false or Ispaid to true makes it removable.
                    if (updateQBTxnEntity.IsActive == false || updateQBTxnEntity.Ispaid)
                    {
                        removeTxn = true;
                    }
                    break;
                case "Invoice":
                case "Credit Memo":
                case "Credit Note":
                case "Stmt Charge":
                    if (updateQBTxnEntity.Ispaid)
                    {
                        removeTxn = true;
                    }
                    break;
                case "Sales Order":
                    if (updateQBTxnEntity.IsFullyInvoiced || updateQBTxnEntity.Ispaid)
                    {
                        removeTxn = true;
                    }
                    break;
            }

            return removeTxn;
        }

        public void RemoveTransaction(QBAllIncomeTransactionEntity updateQBTxnEntity)
        {
            // Removes the entity only from the cache list; the main transaction list is not
            // changed here.
            QBMoneyBarDataRepository.Instance.QBAllIncomeTransactionEntityListCache.Remove(updateQBTxnEntity);
        }

        /// <summary>
        /// Removes the first entity with the given TransId and does nothing when none matches.
        /// </summary>
        public void DeleteTxnEntity(long transId)
        {
            foreach (QBAllIncomeTransactionEntity txnEntityFrmList in QBMoneyBarDataRepository.Instance.QBAllIncomeTransactionEntityList)
            {
                if (txnEntityFrmList.TransId == transId)
                {
                    QBMoneyBarDataRepository.Instance.QBAllIncomeTransactionEntityList.Remove(txnEntityFrmList);
                    QBMoneyBarDataRepository.Instance.ApplyFilterCriteria(false);
                    QBMoneyBarDataRepository.Instance.RefreshAllTransactionCollection(); //update
                    // The removed entity is still used after removal, so its Type decides which
                    // totals are recomputed.
                    choosecalculateamount(txnEntityFrmList);
                    break;
                }
            }
        }

        /// <summary>
        /// Function gets called when moneybar is closed by user, It will release all EstimateRepository instances.
        /// </summary>
        public void ReleaseMoneyBarEntityFactory()
        {
            // Subscribers are told the bar is closing first, then the background worker is
            // stopped, then the shared repository is released.
            CloseMoneybar();
            Dispose();
            QBMoneyBarDataRepository.Instance.ReleaseRepository();
        }

        public void CloseMoneybar()
        {
            MoneyBarCloseCommand(this, null);
        }

        public void Dispose()
        {
            try
            {
                if (_backgroundWrapper != null)
                {
                    // The wrapper is set to null after stopping, so a repeated Dispose skips it
                    // and a later load creates a new one.
                    _backgroundWrapper.StopWork();
                    _backgroundWrapper = null;
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error("QBMoneyBar Exception occured in Dispose() function" + ex.Message);
            }

            // Reached whether or not stopping the worker failed, because that exception is caught
            // and traced above.
            _proxyToQb = null;
        }
    }
}
