/*
 * Keeps the host's transactions in a full list, derives the filtered list and its bindable copy,
 * and shows one 50-row page of that copy. Filters are applied in this order: SetDateFilter works
 * out the date range and the customer, then calls ApplyFilterCriteria, which rebuilds the filtered
 * list, refills the bindable copy and calls RefreshAllTransactionCollection. That method clamps
 * the page start, fills the page and syncs the header check box. The filter reads filterValue and
 * CurrentView, so set those before calling SetDateFilter. The block totals are written by the five
 * calculate methods, which BackgroundWorkerWrapper runs on its worker thread; all callers share
 * one store through Instance.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using QBMoneyBar.DataAccess;
using QBMoneyBar.Utils;

namespace QBMoneyBar.Model
{
    /// <summary>
    /// The page of filtered transactions that the grid shows: StartIndex is the number of its
    /// first row (0 when there is none).
    /// </summary>
    public class TransactionViewCollection
    {
        /// <summary>
        /// The number of rows on one grid page; the paging arithmetic in
        /// RefreshAllTransactionCollection, ShowNextSet and ShowPreviousSet is built on it.
        /// </summary>
        public const int PageSize = 50;

        /// <summary>
        /// Counted from 1, so the second page starts at 51; Skip(StartIndex - 1) turns it into a
        /// list offset.
        /// </summary>
        public int StartIndex { get; set; }
    }

    /// <summary>
    /// The Income Tracker's store: every transaction the host pushed, the ones that pass the
    /// filters (type and status, date range, customer), the page shown, the customers, the block
    /// totals and the header check box.
    /// </summary>
    public class QBMoneyBarDataRepository : INotifyPropertyChanged
    {
        /// <summary>
        /// Created on the first read of Instance and kept from then on.
        /// </summary>
        private static QBMoneyBarDataRepository _instance;

        private QBAllCustomerNameEntity _customerSearch;
        /// <summary>
        /// An empty name turns the customer filter off; PassesFilters compares it exactly
        /// (case-sensitive) with the transaction's Name.
        /// </summary>
        private string _customerFullName = string.Empty;
        /// <summary>
        /// MinValue and MaxValue let every date pass until SetDateRange sets a real range.
        /// </summary>
        private DateTime _fromDate = DateTime.MinValue;
        private DateTime _toDate = DateTime.MaxValue;
        private bool _selectAll;
        /// <summary>
        /// True only while the SelectAll setter writes Isselected, so any HeaderCheckBoxSync call
        /// made during that loop returns at once instead of reading a half-updated list.
        /// </summary>
        private bool _selectingAll;

        public static QBMoneyBarDataRepository Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new QBMoneyBarDataRepository();
                }
                return _instance;
            }
        }

        public QBMoneyBarDataRepository()
        {
            // Every list starts empty, so the filtering, paging and customer methods never meet a
            // null collection.
            QBAllIncomeTransactionEntityList = new List<QBAllIncomeTransactionEntity>();
            QBAllIncomeTransactionEntityListCache = new List<QBAllIncomeTransactionEntity>();
            QBAllIncomeTransactionEntityCollectionCacheList = new ObservableCollection<QBAllIncomeTransactionEntity>();
            QBAllIncomeTransactionEntityCol = new ObservableCollection<QBAllIncomeTransactionEntity>();
            QBAllCustomerNameEntityList = new ObservableCollection<QBAllCustomerNameEntity>();
            QBMissingEmailIdList = new ObservableCollection<QBMissingEmailIdStructure>();
            TransactionAmountCounts = new TransactionAmountCounts();
            TransactionViewCollectionObject = new TransactionViewCollection();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Every transaction the host pushed.
        /// </summary>
        public List<QBAllIncomeTransactionEntity> QBAllIncomeTransactionEntityList { get; private set; }

        /// <summary>
        /// The transactions that pass the filters.
        /// </summary>
        public List<QBAllIncomeTransactionEntity> QBAllIncomeTransactionEntityListCache { get; private set; }

        /// <summary>
        /// The same transactions as the cache, for binding and for the batch actions.
        /// </summary>
        public ObservableCollection<QBAllIncomeTransactionEntity> QBAllIncomeTransactionEntityCollectionCacheList { get; set; }

        /// <summary>
        /// The page of the filtered transactions that the grid shows.
        /// </summary>
        public ObservableCollection<QBAllIncomeTransactionEntity> QBAllIncomeTransactionEntityCol { get; set; }

        public ObservableCollection<QBAllCustomerNameEntity> QBAllCustomerNameEntityList { get; set; }

        public ObservableCollection<QBMissingEmailIdStructure> QBMissingEmailIdList { get; set; }

        /// <summary>
        /// The five block totals.
        /// </summary>
        public TransactionAmountCounts TransactionAmountCounts { get; private set; }

        public TransactionViewCollection TransactionViewCollectionObject { get; private set; }

        /// <summary>
        /// The host window, owner of the dialogs.
        /// </summary>
        public IntPtr QBParent { get; set; }

        public MoneyBarView CurrentView { get; set; }

        public FilterCriteria filterValue { get; set; }

        public DateFilter dateFilter { get; set; }

        public bool IsDataLoaded { get; set; }

        public bool EnableMuRefreshButton { get; set; }

        /// <summary>
        /// The customer chosen in the customer box; the "All" row (record number 0) drops the
        /// customer filter.
        /// </summary>
        public QBAllCustomerNameEntity CustomerSearch
        {
            get { return _customerSearch; }
            set
            {
                _customerSearch = value;
                // Only the "All" row or null clears the name; choosing a real customer leaves the
                // name to SearchCustomer or SetDateFilter.
                if (value == null || value.RecNum == 0)
                {
                    _customerFullName = string.Empty;
                }
            }
        }

        /// <summary>
        /// The header check box: checking or clearing it selects or clears every filtered
        /// transaction; it reads checked while all of them are selected.
        /// </summary>
        public bool SelectAll
        {
            get { return _selectAll; }
            set
            {
                _selectAll = value;
                _selectingAll = true;
                // Covers every filtered transaction, not just the page on screen.
                foreach (QBAllIncomeTransactionEntity transaction in QBAllIncomeTransactionEntityCollectionCacheList)
                {
                    transaction.Isselected = value;
                }
                _selectingAll = false;
                NotifyPropertyChanged("SelectAll");
            }
        }

        public void HeaderCheckBoxSync()
        {
            if (_selectingAll)
            {
                return;
            }
            // An empty filtered list reads as not all selected, so the header stays unchecked when
            // nothing is shown.
            bool allSelected = QBAllIncomeTransactionEntityCollectionCacheList.Count > 0 &&
                               QBAllIncomeTransactionEntityCollectionCacheList.All(transaction => transaction.Isselected);
            // Notifies only on a real change, so a sync with nothing changed raises no
            // PropertyChanged.
            if (allSelected != _selectAll)
            {
                _selectAll = allSelected;
                NotifyPropertyChanged("SelectAll");
            }
        }

        #region Transactions and filters

        public void AddTxnData(QBAllIncomeTransactionEntity transaction)
        {
            AddTxnData(QBAllIncomeTransactionEntityList, transaction);
        }

        /// <summary>
        /// Adds the transaction to the list; added to the full list, it also takes the place of a
        /// filtered transaction with its id, or joins the filtered ones when it passes the filters.
        /// </summary>
        public void AddTxnData(List<QBAllIncomeTransactionEntity> list, QBAllIncomeTransactionEntity transaction)
        {
            list.Add(transaction);
            // Only the full list feeds the filtered one; adding to any other list is a plain Add.
            if (list == QBAllIncomeTransactionEntityList)
            {
                // A filtered transaction with the same TransId is swapped in place, keeping its
                // position, and the new one is not tested against the filters; otherwise it joins
                // only if it passes them. The bindable copy and the page pick this up only when
                // ApplyFilterCriteria runs.
                int cached = QBAllIncomeTransactionEntityListCache.FindIndex(entity => entity.TransId == transaction.TransId);
                if (cached >= 0)
                {
                    QBAllIncomeTransactionEntityListCache[cached] = transaction;
                }
                else if (PassesFilters(transaction))
                {
                    QBAllIncomeTransactionEntityListCache.Add(transaction);
                }
            }
        }

        /// <summary>
        /// Filters the transactions again. With fromFullList every transaction is tested; without
        /// it only the filtered ones that are still in the full list are, so those taken out of
        /// the filtered list stay out.
        /// </summary>
        public void ApplyFilterCriteria(bool fromFullList)
        {
            // Contains compares items one by one, so for each filtered transaction the full list
            // is scanned; a transaction that passes the filters but is not already in the filtered
            // list does not come back on this path.
            IEnumerable<QBAllIncomeTransactionEntity> candidates = fromFullList
                ? QBAllIncomeTransactionEntityList
                : QBAllIncomeTransactionEntityListCache.Where(transaction => QBAllIncomeTransactionEntityList.Contains(transaction));
            // The filtered list is replaced by a new List, so a reference to the old list taken
            // earlier no longer sees changes.
            QBAllIncomeTransactionEntityListCache = candidates.Where(PassesFilters).ToList();

            // The bindable copy is cleared and refilled rather than replaced, so whatever is bound
            // to it sees the new rows through its change notifications.
            QBAllIncomeTransactionEntityCollectionCacheList.Clear();
            foreach (QBAllIncomeTransactionEntity transaction in QBAllIncomeTransactionEntityListCache)
            {
                QBAllIncomeTransactionEntityCollectionCacheList.Add(transaction);
            }
            RefreshAllTransactionCollection();
        }

        /// <summary>
        /// Fills the shown page from the filtered transactions, keeping its start within them.
        /// </summary>
        public void RefreshAllTransactionCollection()
        {
            int count = QBAllIncomeTransactionEntityCollectionCacheList.Count;
            int start = TransactionViewCollectionObject.StartIndex;
            // A start past the end moves to the start of the last page; for example 120 rows and a
            // start of 151 give (119 / 50) * 50 + 1 = 101, showing rows 101 to 120.
            if (start > count)
            {
                start = ((count - 1) / TransactionViewCollection.PageSize) * TransactionViewCollection.PageSize + 1;
            }
            // Covers a start of 0 or below; with 0 rows, (-1 / 50) truncates to 0, so the start
            // above is 1 and this also keeps Skip from getting a negative count.
            if (start < 1)
            {
                start = 1;
            }
            // An empty list stores 0 as the start, while the local start stays 1 so the Skip below
            // is Skip(0).
            TransactionViewCollectionObject.StartIndex = count == 0 ? 0 : start;

            QBAllIncomeTransactionEntityCol.Clear();
            foreach (QBAllIncomeTransactionEntity transaction in QBAllIncomeTransactionEntityCollectionCacheList
                         .Skip(start - 1).Take(TransactionViewCollection.PageSize))
            {
                QBAllIncomeTransactionEntityCol.Add(transaction);
            }
            // The header check box is synced after each refill, so it follows the new filtered
            // set.
            HeaderCheckBoxSync();
        }

        public void ShowNextSet()
        {
            // Moves only when a row exists at the new start; with 101 rows a start of 51 moves to
            // 101, but with 100 rows it stays.
            if (TransactionViewCollectionObject.StartIndex + TransactionViewCollection.PageSize <= QBAllIncomeTransactionEntityCollectionCacheList.Count)
            {
                TransactionViewCollectionObject.StartIndex += TransactionViewCollection.PageSize;
                RefreshAllTransactionCollection();
            }
        }

        public void ShowPreviousSet()
        {
            // Moves only when a full page fits before the start, so 51 goes back to 1, while an
            // odd start such as 30 stays where it is.
            if (TransactionViewCollectionObject.StartIndex > TransactionViewCollection.PageSize)
            {
                TransactionViewCollectionObject.StartIndex -= TransactionViewCollection.PageSize;
                RefreshAllTransactionCollection();
            }
        }

        /// <summary>
        /// Narrows the transactions to one customer, by full name, from the next filtering on.
        /// </summary>
        public void SearchCustomer(string customerFullName)
        {
            // Stored only; it takes effect at the next ApplyFilterCriteria or AddTxnData, and null
            // becomes empty, which means all customers.
            _customerFullName = customerFullName ?? string.Empty;
        }

        /// <summary>
        /// Sets the date filter from the date box's position and the customer (an empty name for
        /// all), and filters again. Position 0 is all dates, or the last 30 days for payments,
        /// sales receipts and the paid view.
        /// </summary>
        public void SetDateFilter(int position, string customerFullName)
        {
            // Index i is the date box's i-th entry, so the order of this array must match the
            // order of the box's items.
            DateFilter[] byPosition =
            {
                DateFilter.Filter_By_All, DateFilter.Filter_By_90days, DateFilter.Filter_By_Today,
                DateFilter.Filter_By_ThisWeek, DateFilter.Filter_By_ThisWeektodate, DateFilter.Filter_By_ThisMonth,
                DateFilter.Filter_By_ThisMonthtodate, DateFilter.Filter_By_ThisQuater, DateFilter.Filter_By_ThisQuatertodate,
                DateFilter.Filter_By_thisFiscalYear, DateFilter.Filter_By_ThisFiscalyeartodate,
            };
            // A position outside 0 to 10 is cast straight to DateFilter, so it names the member
            // with that numeric value.
            DateFilter filter = position >= 0 && position < byPosition.Length ? byPosition[position] : (DateFilter)position;
            if (filter == DateFilter.Filter_By_All &&
                (filterValue == FilterCriteria.FILTER_BY_ALL_RECIEVEPAYMENT || filterValue == FilterCriteria.FILTER_BY_ALL_SALESRECEIPT ||
                 CurrentView == MoneyBarView.MoneyBar_Paid))
            {
                // The 30-day default replaces "all" only for these three views; any other choice
                // is kept as given.
                filter = DateFilter.Filter_By_30days;
            }
            // dateFilter is set before filtering because PassesFilters reads it to decide whether
            // the range applies at all.
            dateFilter = filter;
            SetDateRange(filter, DateTime.Today);
            SearchCustomer(customerFullName);
            // Filtering from the full list lets transactions an earlier filter dropped come back.
            ApplyFilterCriteria(true);
        }

        public DateTime GetFromDate()
        {
            return _fromDate;
        }

        public DateTime GetToDate()
        {
            return _toDate;
        }

        /// <summary>
        /// The first and last day of the filter's period around today. Weeks start on the
        /// locale's first day; quarters and years are calendar ones.
        /// </summary>
        private void SetDateRange(DateFilter filter, DateTime today)
        {
            // Adding 7 keeps the difference non-negative; with Monday as first day and today a
            // Sunday, (0 - 1 + 7) % 7 = 6, so the week starts six days back.
            int sinceWeekStart = ((int)today.DayOfWeek - (int)CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek + 7) % 7;
            DateTime week = today.AddDays(-sinceWeekStart);
            DateTime month = new DateTime(today.Year, today.Month, 1);
            // Month 8 gives (7 / 3) * 3 + 1 = 7, so the quarter starts on 1 July.
            DateTime quarter = new DateTime(today.Year, (today.Month - 1) / 3 * 3 + 1, 1);
            DateTime year = new DateTime(today.Year, 1, 1);
            // Filter_By_All, and any filter the switch does not list, keep these unbounded limits.
            DateTime from = DateTime.MinValue, to = DateTime.MaxValue;
            switch (filter)
            {
                // Counts today as one of the 90 days, so the start is 89 days back; the 30-day
                // case below works the same way.
                case DateFilter.Filter_By_90days: from = today.AddDays(-89); to = today; break;
                case DateFilter.Filter_By_30days: from = today.AddDays(-29); to = today; break;
                case DateFilter.Filter_By_Today: from = today; to = today; break;
                case DateFilter.Filter_By_Yesterday: from = today.AddDays(-1); to = from; break;
                case DateFilter.Filter_By_ThisWeek: from = week; to = week.AddDays(6); break;
                case DateFilter.Filter_By_ThisWeektodate: from = week; to = today; break;
                case DateFilter.Filter_By_LastWeek: from = week.AddDays(-7); to = week.AddDays(-1); break;
                case DateFilter.Filter_By_LastWeektodate: from = week.AddDays(-7); to = today.AddDays(-7); break;
                case DateFilter.Filter_By_NextWeek: from = week.AddDays(7); to = week.AddDays(13); break;
                // Runs from the start of next week for 28 days inclusive, ending on day 34 from
                // this week's start.
                case DateFilter.Filter_By_Next4Week: from = week.AddDays(7); to = week.AddDays(34); break;
                case DateFilter.Filter_By_ThisMonth: from = month; to = month.AddMonths(1).AddDays(-1); break;
                case DateFilter.Filter_By_ThisMonthtodate: from = month; to = today; break;
                case DateFilter.Filter_By_LastMonth: from = month.AddMonths(-1); to = month.AddDays(-1); break;
                // AddMonths clamps to the shorter month, so from 31 March the end is the last day
                // of February.
                case DateFilter.Filter_By_LastMonthtodate: from = month.AddMonths(-1); to = today.AddMonths(-1); break;
                case DateFilter.Filter_By_NextMonth: from = month.AddMonths(1); to = month.AddMonths(2).AddDays(-1); break;
                case DateFilter.Filter_By_ThisQuater: from = quarter; to = quarter.AddMonths(3).AddDays(-1); break;
                case DateFilter.Filter_By_ThisQuatertodate: from = quarter; to = today; break;
                case DateFilter.Filter_By_LastFiscalQuater: from = quarter.AddMonths(-3); to = quarter.AddDays(-1); break;
                case DateFilter.Filter_By_LastFiscalQuatertodate: from = quarter.AddMonths(-3); to = today.AddMonths(-3); break;
                case DateFilter.Filter_By_NextFiscalQuater: from = quarter.AddMonths(3); to = quarter.AddMonths(6).AddDays(-1); break;
                // Although named fiscal, this and the other year cases use the calendar year that
                // starts on 1 January.
                case DateFilter.Filter_By_thisFiscalYear: from = year; to = year.AddYears(1).AddDays(-1); break;
                case DateFilter.Filter_By_ThisFiscalyeartodate: from = year; to = today; break;
                case DateFilter.Filter_By_LastFiscalYear: from = year.AddYears(-1); to = year.AddDays(-1); break;
                case DateFilter.Filter_By_LastFiscalYeartodate: from = year.AddYears(-1); to = today.AddYears(-1); break;
                case DateFilter.Filter_By_NextFiscalYear: from = year.AddYears(1); to = year.AddYears(2).AddDays(-1); break;
            }
            // Kept for PassesFilters and exposed through GetFromDate and GetToDate.
            _fromDate = from;
            _toDate = to;
        }

        private bool PassesFilters(QBAllIncomeTransactionEntity transaction)
        {
            // All three tests must pass; dates are compared without time of day, and both ends of
            // the range are inclusive.
            return PassesFilterCriteria(transaction) &&
                   (dateFilter == DateFilter.Filter_By_All || (transaction.Date.Date >= _fromDate && transaction.Date.Date <= _toDate)) &&
                   (_customerFullName.Length == 0 || transaction.Name == _customerFullName);
        }

        /// <summary>
        /// Open means not paid; a payment is open while it is unapplied. Invoices, credit memos and
        /// statement charges are overdue when open and due before today.
        /// </summary>
        private bool PassesFilterCriteria(QBAllIncomeTransactionEntity transaction)
        {
            // A payment counts as open while it is not paid, which here means unapplied.
            bool open = !transaction.Ispaid;
            bool invoiceLike = transaction.IsInvoice || transaction.IsCreditMemo || transaction.IsStatementCharges;
            // Due today is not yet overdue; only a due date strictly before today counts.
            bool overdue = open && invoiceLike && transaction.DueDateTime.Date < DateTime.Today;
            switch (filterValue)
            {
                case FilterCriteria.FILTER_BY_ALL_TXN: return true;
                // Sales receipts are left out of the open view, whether or not they are marked
                // paid.
                case FilterCriteria.FILTER_BY_ALL_OPENTXN: return open && !transaction.IsSalesReceipt;
                case FilterCriteria.FILTER_BY_ALL_INVOICE: return open && transaction.IsInvoice;
                // Estimates must also be active to appear.
                case FilterCriteria.FILTER_BY_ALL_ESTIMATE: return open && transaction.IsEstimate && transaction.IsActive;
                // A sales order drops out once it is fully invoiced.
                case FilterCriteria.FILTER_BY_SALES_ORDER: return open && transaction.IsSalesOrder && !transaction.IsFullyInvoiced;
                case FilterCriteria.FILTER_BY_OVERDUE_Txn: return overdue;
                case FilterCriteria.FILTER_BY_PAID_INVOICE: return transaction.IsPayment || transaction.IsSalesReceipt;
                case FilterCriteria.FILTER_BY_ALL_SALESRECEIPT: return transaction.IsSalesReceipt;
                case FilterCriteria.FILTER_BY_ALL_CREDITMEMO: return open && transaction.IsCreditMemo;
                case FilterCriteria.FILTER_BY_ALL_STATEMENTCHARGES: return open && transaction.IsStatementCharges;
                case FilterCriteria.FILTER_BY_ALL_RECIEVEPAYMENT: return transaction.IsPayment;
                // The invoices block also shows open payments next to invoices, credit memos and
                // statement charges.
                case FilterCriteria.FILTER_BY_ALL_INVOICESBLOCK: return open && (invoiceLike || transaction.IsPayment);
                case FilterCriteria.FILTER_BY_OVERDUE_INVOICES: return overdue && transaction.IsInvoice;
                case FilterCriteria.FILTER_BY_OVERDUE_CREDITMEMO: return overdue && transaction.IsCreditMemo;
                case FilterCriteria.FILTER_BY_OVERDUE_STATEMENTCHARGES: return overdue && transaction.IsStatementCharges;
                case FilterCriteria.FILTER_BY_UNAPPLIEDPAYMENT: return open && transaction.IsPayment;
                // A filter value not listed here lets no transaction through.
                default: return false;
            }
        }

        #endregion

        #region Customers

        public void AddAllCustomerData(QBAllCustomerNameEntity customer)
        {
            // Neither add method checks for an existing record number, so the same customer can be
            // listed twice.
            QBAllCustomerNameEntityList.Add(customer);
        }

        public void AddCustomerData(QBAllCustomerNameEntity customer)
        {
            QBAllCustomerNameEntityList.Add(customer);
        }

        /// <summary>
        /// Replaces the customer with the same record number.
        /// </summary>
        public void UpdateCustomerData(QBAllCustomerNameEntity customer)
        {
            // Matches on RecNum; a customer with an unknown record number is ignored.
            QBAllCustomerNameEntity current = QBAllCustomerNameEntityList.FirstOrDefault(entity => entity.RecNum == customer.RecNum);
            if (current != null)
            {
                // Assigning by index replaces the item in the observable list, so bindings see a
                // replace rather than a remove and an add.
                QBAllCustomerNameEntityList[QBAllCustomerNameEntityList.IndexOf(current)] = customer;
            }
        }

        public void DeleteCustomerData(QBAllCustomerNameEntity customer)
        {
            // Removes the listed customer with that RecNum, not necessarily the instance passed
            // in; an unknown one is ignored.
            QBAllCustomerNameEntity current = QBAllCustomerNameEntityList.FirstOrDefault(entity => entity.RecNum == customer.RecNum);
            if (current != null)
            {
                QBAllCustomerNameEntityList.Remove(current);
            }
        }

        #endregion

        #region Block totals

        public void calculateAmountandNumberEstimates()
        {
            int count;
            decimal amount;
            // The success flag is not read, so a failed query writes a count and amount of 0, and
            // the block shows zero.
            BlockTotalQuery.Run(SqlQueries.EstimateDataQuery, out count, out amount);
            TransactionAmountCounts.EstimateCount = count;
            TransactionAmountCounts.EstimateAmount = DecimalConverterUtil.Convert(amount);
        }

        public void calculateAmountandNumberSalesOrders()
        {
            int count;
            decimal amount;
            // Runs after the estimates query and follows the same pattern: on a failed read, both
            // values are written as 0.
            BlockTotalQuery.Run(SqlQueries.SalesOrderDataQuery, out count, out amount);
            TransactionAmountCounts.SalesOrderCount = count;
            TransactionAmountCounts.SalesOrderAmount = DecimalConverterUtil.Convert(amount);
        }

        public void calculateAmountandNumberInvoices()
        {
            int count;
            decimal amount;
            // Each block opens its own connection in BlockTotalQuery, so one failing block does
            // not stop the next.
            BlockTotalQuery.Run(SqlQueries.InvoiceDataQuery, out count, out amount);
            TransactionAmountCounts.InvoiceCount = count;
            TransactionAmountCounts.InvoiceAmount = DecimalConverterUtil.Convert(amount);
        }

        public void calculateAmountandNumberOverdueinvoices()
        {
            int count;
            decimal amount;
            // Overdue invoices come from their own query, not from the in-memory overdue filter
            // above.
            BlockTotalQuery.Run(SqlQueries.InvoiceOverDueDataQuery, out count, out amount);
            TransactionAmountCounts.OverDueInvoicesCount = count;
            TransactionAmountCounts.OverDueInvoicesAmount = DecimalConverterUtil.Convert(amount);
        }

        public void calculateAmountandNumberPaidBlock()
        {
            int count;
            decimal amount;
            // This is the last of the five blocks the worker runs; a cancel requested before it
            // starts leaves the previous paid totals in place.
            BlockTotalQuery.Run(SqlQueries.PaidDataQuery, out count, out amount);
            TransactionAmountCounts.PaidItemCount = count;
            TransactionAmountCounts.PaiditemAmount = DecimalConverterUtil.Convert(amount);
        }

        #endregion

        /// <summary>
        /// Empties the store when the Income Tracker closes; filters and totals stay for the next
        /// opening.
        /// </summary>
        public void ReleaseRepository()
        {
            // Lists are cleared rather than replaced, so bound controls stay attached to the same
            // collections.
            QBAllIncomeTransactionEntityList.Clear();
            QBAllIncomeTransactionEntityListCache.Clear();
            QBAllIncomeTransactionEntityCollectionCacheList.Clear();
            QBAllIncomeTransactionEntityCol.Clear();
            QBAllCustomerNameEntityList.Clear();
            QBMissingEmailIdList.Clear();
            // A start of 0 makes the next refresh begin at the first row.
            TransactionViewCollectionObject.StartIndex = 0;
            IsDataLoaded = false;
        }

        private void NotifyPropertyChanged(string propertyName)
        {
            // With no subscribers nothing is raised.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
