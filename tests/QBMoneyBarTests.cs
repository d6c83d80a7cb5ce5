/*
 * Tests the MoneyBar repository and view model from two sources: transaction XML handed in as the
 * host would, and block totals read from a SQL Anywhere company database built in a temp file.
 * Each test wraps its work in CoreStandIn, which takes settings strings and records the calls made
 * to it in Log, which the tests then check. Repository and Data are reached through Instance
 * properties and keep their state between tests, so NewViewModel empties and refills them. Any
 * host event handler a test adds is removed in a finally block.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using iAnywhere.Data.SQLAnywhere;
using QBMoneyBar.Model;
using QBMoneyBar.ViewModel;
using Xunit;
using Data = QBMoneyBar.DataAccess.QBMoneyBarEstimateEntityData;
using Facade = QBMoneyBar.DataAccess.QBMoneyBarEntityFactory.QBMoneyBarEstimateEntityData;

namespace Enterprise.Tests
{
    public class QBMoneyBarTests
    {
        /// <summary>
        /// The same repository object backs every view model, so the filter and data one test
        /// leaves behind reach the next unless it is reset.
        /// </summary>
        private static QBMoneyBarDataRepository Repository => QBMoneyBarDataRepository.Instance;

        /// <summary>
        /// Dates are offsets from today in yyyy-MM-dd, so "overdue" and "last 30 days" give the
        /// same results whatever day the tests run.
        /// </summary>
        private static string Day(int days) => DateTime.Today.AddDays(days).ToString("yyyy-MM-dd");

        /// <summary>
        /// One transaction of the host's MoneyBarXML.
        /// </summary>
        private static string Txn(int id, string type, string name, bool paid, decimal balance, int dateDays, int dueDays, string email = "a@b.c") =>
            "<QBAllTxnData><TransactionId>" + id + "</TransactionId><QBTransactionView>" + type + "</QBTransactionView><QBCustName>" + name +
            "</QBCustName><DocNum>" + (100 + id) + "</DocNum><QBNoPost>false</QBNoPost><Paid>" + (paid ? "true" : "false") + "</Paid><QBAmount>" + balance +
            "</QBAmount><BalanceDue>" + balance + "</BalanceDue><QBTransactionDate>" + Day(dateDays) + "</QBTransactionDate><QBDueDate>" + Day(dueDays) +
            "</QBDueDate><QBStatus>Open</QBStatus><SentStatus/><Aging/><Memo/><PhoneNumber/><EmailId>" + email + "</EmailId></QBAllTxnData>";

        /// <summary>
        /// Eight fixture rows: ids 1-5 unpaid, 6-8 paid. Invoice 3 is overdue (due 10 days ago) and
        /// invoice 4 is not. Payment 6 and sales receipt 7 fall in the last 30 days, and paid
        /// invoice 8 is due yesterday. Acme owns 1, 2, 3 and 7; Bolt owns 4, 5, 6 and 8. DocNum is
        /// 100 plus the id.
        /// </summary>
        private static readonly string Transactions = "<AllTxnList>" +
            Txn(1, "Estimate", "Acme", false, 100, -2, 5) +
            Txn(2, "Sales Order", "Acme", false, 50, -1, 5) +
            Txn(3, "Invoice", "Acme", false, 80, -40, -10) +
            Txn(4, "Invoice", "Bolt", false, 20, -1, 20) +
            Txn(5, "Stmt Charge", "Bolt", false, 10, -50, -20) +
            Txn(6, "Payment", "Bolt", true, 30, -3, -3) +
            Txn(7, "Sales Receipt", "Acme", true, 15, 0, 0) +
            Txn(8, "Invoice", "Bolt", true, 5, -5, -1) + "</AllTxnList>";

        /// <summary>
        /// A view model over an emptied repository that shows every transaction.
        /// </summary>
        private static QBMoneyBarViewModal NewViewModel()
        {
            // Empties the shared repository so rows from an earlier test don't stay in the grid.
            Repository.ReleaseRepository();
            // The filter is set before the view model is built, so it starts out showing every
            // transaction type.
            Repository.filterValue = FilterCriteria.FILTER_BY_ALL_TXN;
            QBMoneyBarViewModal viewModel = new QBMoneyBarViewModal();
            viewModel.MoneyBarXML = Transactions;
            // Assigning MoneyBarXML loads the rows; ApplyFilterCriteria(true) then fills the shown
            // collection that Shown reads.
            Repository.ApplyFilterCriteria(true);
            return viewModel;
        }

        /// <summary>
        /// Reads the filtered collection the grid binds to, not the full list, and returns the ids
        /// in display order.
        /// </summary>
        private static int[] Shown(QBMoneyBarViewModal viewModel) =>
            viewModel.QBAllIncomeTransactionEntityCachecollection.Select(t => t.TransId).ToArray();

        [Fact]
        public void BlockTotalsComeFromTheCompanyDatabase()
        {
            // A unique file name keeps each run's database apart; the finally block below deletes
            // it.
            string db = Path.Combine(Path.GetTempPath(), "company-" + Guid.NewGuid().ToString("N") + ".db");
            using (SAConnection connection = new SAConnection("DBF=" + db))
            {
                connection.Open();
                SACommand command = connection.CreateCommand();
                // Runs the schema script stored beside the SQL Anywhere assembly, then adds rows
                // chosen to fall in and out of each block: estimate 3 and sales order 5 are
                // excluded (one inactive, one invoiced), and receipt 10 is 40 days old.
                command.CommandText = File.ReadAllText(Path.Combine(Path.GetDirectoryName(typeof(SAConnection).Assembly.Location), "CompanySchema.sql")) + @"
                    INSERT INTO abmc_estimate_header VALUES (1), (2), (3);
                    INSERT INTO abmc_estimate_lineitem (transaction_id, amount_amt, open_balance_amt, is_source_bool, is_paid_bool, is_inactive_bool, is_memorized_transaction_bool)
                        VALUES (1, 200, 100.5, 1, 0, 0, 0), (2, 200, NULL, 1, 0, 0, 0), (3, 70, 70, 1, 0, 1, 0);
                    INSERT INTO abmc_sales_order_header VALUES (4), (5);
                    INSERT INTO abmc_sales_order_lineitem (transaction_id, amount_amt, open_balance_amt, is_source_bool, is_paid_bool, is_invoiced_bool, is_inactive_bool, is_memorized_transaction_bool)
                        VALUES (4, 50, 50, 1, 0, 0, 0, 0), (5, 60, 60, 1, 0, 1, 0, 0);
                    INSERT INTO abmc_invoice_header VALUES (6), (7);
                    INSERT INTO abmc_invoice_lineitem (transaction_id, target_id, due_date, amount_amt, open_balance_amt, is_source_bool, is_paid_bool, is_inactive_bool, is_no_post_bool, is_memorized_transaction_bool)
                        VALUES (6, 61, Today()-10, 90, 80, 1, 0, 0, 0, 0), (7, 71, current date + 5, 20, 20, 1, 0, 0, 0, 0);
                    INSERT INTO abmc_received_payment_header VALUES (8, 0);
                    INSERT INTO abmc_received_payment_lineitem (transaction_id, transaction_date, amount_amt, open_balance_amt, is_source_bool, is_paid_bool, is_memorized_transaction_bool)
                        VALUES (8, Today()-3, 30, 30, 1, 0, 0);
                    INSERT INTO abmc_sales_receipt_header VALUES (9), (10);
                    INSERT INTO abmc_sales_receipt_lineitem (transaction_id, transaction_date, amount_amt, open_balance_amt, is_source_bool, is_memorized_transaction_bool)
                        VALUES (9, Today(), 15, NULL, 1, 0), (10, Today()-40, 40, NULL, 1, 0);";
                command.ExecuteNonQuery();
            }
            // The totals object is taken before loading, and the assertions read it afterwards, so
            // loading must update this same instance.
            TransactionAmountCounts counts = Repository.TransactionAmountCounts;
            // -1 marks "not written yet". The loop below waits, for up to 20 seconds, until the
            // load has set a count, and only then do the assertions run.
            counts.PaidItemCount = -1;
            try
            {
                // The settings entry gives the core the connection string for the temp database
                // the load reads.
                using (new CoreStandIn("DBConnectionString=UID=dba;PWD=sql;DBF=" + db))
                {
                    Facade.LoadMoneyBarEntityData();
                    Stopwatch waited = Stopwatch.StartNew();
                    while (counts.PaidItemCount < 0 && waited.Elapsed.TotalSeconds < 20)
                    {
                        Thread.Sleep(50);
                    }
                }
            }
            finally
            {
                // The database file is deleted only after CoreStandIn is disposed, even if loading
                // failed.
                File.Delete(db);
            }

            // Expected counts: estimates 1 and 2, sales order 4, invoice 6 overdue, and payment 8
            // plus receipt 9 paid within 30 days.
            Assert.Equal(new[] { "2 ESTIMATES", "1 SALES ORDERS", "3 OPEN INVOICES", "1 OVERDUE", "2 PAID LAST 30 DAYS" },
                new[] { counts.DisplayEstimateCount, counts.DisplaySalesOrderCount, counts.DisplayInvoiceCount, counts.DisplayOverDueInvoicesCount, counts.DisplayPaidItemCount });
            // Traced from the rows: estimates 100.5 (row 1's open balance) + 200 (row 2's amount,
            // whose open balance is NULL) = 300.50; paid 30 + 15 = 45.00; overdue is invoice 6's
            // open 80.
            Assert.Equal(new[] { "300.50", "50.00", "70.00", "80.00", "45.00" },
                new[] { counts.EstimateAmount, counts.SalesOrderAmount, counts.InvoiceAmount, counts.OverDueInvoicesAmount, counts.PaiditemAmount });
        }

        [Fact]
        public void BlockTotalsAreZeroWithoutADatabase()
        {
            using (new CoreStandIn())
            {
                // With no connection string in the settings, the totals still come out as zero,
                // not as an exception.
                Repository.calculateAmountandNumberEstimates();
                Assert.Equal("0 ESTIMATES", Repository.TransactionAmountCounts.DisplayEstimateCount);
                Assert.Equal("0.00", Repository.TransactionAmountCounts.EstimateAmount);
            }
        }

        [Fact]
        public void GridLoadsTheHostsTransactionsOnIdleAndBlocksDrillDown()
        {
            using (CoreStandIn core = new CoreStandIn())
            {
                QBMoneyBarViewModal viewModel = NewViewModel();
                // Empties the grid again, so every row later on must come from the host handler
                // below.
                Repository.ReleaseRepository();
                string askedType = null;
                // Acts as the host: an empty entity type gets the whole list, and any named type
                // gets the list with the statement charge turned into an estimate.
                EventHandler<QBMoneyBar.Commands.QBMoneyBarAllTransactionLoadCmdArgs> host = (sender, args) =>
                {
                    askedType = args._entityType;
                    viewModel.MoneyBarXML = args._entityType.Length == 0 ? Transactions : Transactions.Replace("Stmt Charge", "Estimate");
                };
                // Data.Instance is shared, so the handler is removed in finally to keep it from
                // answering in later tests.
                Data.Instance.AllTransactionLoadCommand += host;
                try
                {
                    // Drilling into overdue invoices asks the host only for "Invoice" rows, and of
                    // those, 3 is the one past due.
                    viewModel.OverdueInvoices.Execute(null);
                    Assert.Equal("Invoice", askedType);
                    Assert.Equal(new[] { 3 }, Shown(viewModel));
                    Assert.Contains("TrackFormObjEvent(155)", core.Log);

                    Repository.ReleaseRepository();
                    viewModel.ShowAllTxn.Execute(null);
                    // Loading the remaining grid rows returns false here, and the asserts show it
                    // asked the host with an empty type and loaded all 8 fixture rows.
                    Assert.False(Facade.LoadRemainingMoneybarGridData());
                    Assert.Equal("", askedType);
                    Assert.Equal(8, viewModel.QBAllIncomeTransactionEntityList.Count);
                }
                finally
                {
                    Data.Instance.AllTransactionLoadCommand -= host;
                }
            }
        }

        [Fact]
        public void FiltersNarrowByTypeStatusDateAndCustomer()
        {
            using (new CoreStandIn())
            {
                QBMoneyBarViewModal viewModel = NewViewModel();

                // Index 3 matches "Invoices" while estimates and sales orders are on; with both
                // off, as in a later test, the same entry is index 1.
                viewModel.IndexForSelectedType = 3;
                viewModel.SelectedItemType = "Invoices";
                // Only unpaid invoices 3 and 4 remain: 8 is paid, and 5 is a statement charge.
                Assert.Equal(new[] { 3, 4 }, Shown(viewModel));

                viewModel.SelectedIndex = 1;
                viewModel.QBSelectedProperty = "Overdue";
                Assert.Equal(new[] { 3 }, Shown(viewModel));

                viewModel.IndexForSelectedType = 0;
                viewModel.SelectedItemType = "All";
                viewModel.IndexForSelectedDateType = 2;
                // Date index 2 keeps only today's rows, leaving receipt 7, and sets the start date
                // to today.
                Assert.Equal(new[] { 7 }, Shown(viewModel));
                Assert.Equal(DateTime.Today, Repository.GetFromDate());

                viewModel.IndexForSelectedDateType = 0;
                // Gives the customer list a single entry, Bolt. The test then selects entry 1 of
                // QBAllCsutomerDatacollection, so some other entry must sit at index 0.
                viewModel.AllCustomerNameXML = "<AllCustomerData><AllCustomerName><QBCustomerName>Bolt</QBCustomerName><QBCustomerFullName>Bolt</QBCustomerFullName>" +
                    "<EmailId/><RecNum>9</RecNum><ParentID>0</ParentID><SubLevel>0</SubLevel><PhoneNumber/></AllCustomerName></AllCustomerData>";
                viewModel.IndexForSelectedCus = 1;
                viewModel.SearchString = viewModel.QBAllCsutomerDatacollection[1];
                // With type set back to All and the date filter off, the customer filter alone
                // leaves Bolt's four rows.
                Assert.Equal(new[] { 4, 5, 6, 8 }, Shown(viewModel));
                // A customer filter shows the show-all button so the user can clear it.
                Assert.True(viewModel.Isshowallbuttonvisible);
            }
        }

        [Fact]
        public void PaymentTypesAndThePaidViewShowTheLast30Days()
        {
            using (new CoreStandIn())
            {
                QBMoneyBarViewModal viewModel = NewViewModel();
                viewModel.PaidTxn.Execute(null);
                // The paid view switches the date filter to 30 days as well.
                Assert.Equal(DateFilter.Filter_By_30days, Repository.dateFilter);
                // The start date is today minus 29, so the 30 days include today.
                Assert.Equal(DateTime.Today.AddDays(-29), Repository.GetFromDate());
                // Paid invoice 8 is not shown, although it is paid and dated in range; only
                // payment 6 and receipt 7 remain.
                Assert.Equal(new[] { 6, 7 }, Shown(viewModel));
                // The date list then has only the 30-day choice, so the user can't widen the paid
                // view.
                Assert.Equal(new[] { "Last 30 days" }, viewModel.QBDateType.ToArray());
            }
        }

        [Fact]
        public void OpenStatusClearsOverdueWithoutEstimatesOrSalesOrders()
        {
            // Turns off estimates and sales orders, which moves "Invoices" to index 1 in the type
            // list.
            using (new CoreStandIn("IsSalesOrderEnabled=false", "GetIsEstimatingEnabled=false"))
            {
                QBMoneyBarViewModal viewModel = NewViewModel();
                viewModel.IndexForSelectedType = 1;
                viewModel.SelectedItemType = "Invoices";
                viewModel.SelectedIndex = 1;
                viewModel.QBSelectedProperty = "Overdue";
                Assert.Equal(new[] { 3 }, Shown(viewModel));

                viewModel.SelectedIndex = 0;
                viewModel.QBSelectedProperty = "Open";
                // Going back from Overdue to Open resets the filter to all invoices, so invoice 4
                // returns next to 3.
                Assert.Equal(FilterCriteria.FILTER_BY_ALL_INVOICE, Repository.filterValue);
                Assert.Equal(new[] { 3, 4 }, Shown(viewModel));
            }
        }

        [Fact]
        public void PagingMovesByPagesAndRaisesTheRange()
        {
            using (new CoreStandIn())
            {
                QBMoneyBarViewModal viewModel = NewViewModel();
                // Adds 60 invoices, ids 10-69, to the repository so the grid spans more than one
                // page.
                viewModel.MoneyBarXML = "<AllTxnList>" + string.Concat(Enumerable.Range(10, 60).Select(id => Txn(id, "Invoice", "Acme", false, 1, -1, 5))) + "</AllTxnList>";
                Repository.ApplyFilterCriteria(true);
                string raised = null;
                viewModel.PropertyChanged += (sender, e) => raised = e.PropertyName;

                viewModel.Next.Execute(null);
                Assert.Equal("DisplayRange", raised);
                // The second page starts at row 51. Its 18 rows equal 68 - 50, which fits the
                // eight fixture rows staying beside the 60 new ones at 50 rows per page.
                Assert.Equal(51, viewModel.DisplayRange);
                Assert.Equal(18, viewModel.QBAllIncomeTransactionEntityList.Count);

                viewModel.Next.Execute(null);
                // On the last page, Next leaves the range where it is.
                Assert.Equal(51, viewModel.DisplayRange);
                viewModel.Previous.Execute(null);
                Assert.Equal(1, viewModel.DisplayRange);
                // Going back restores the first page, at its full size of 50 rows.
                Assert.Equal(50, viewModel.QBAllIncomeTransactionEntityList.Count);
            }
        }

        [Fact]
        public void RowAndBatchActionsGoToTheCore()
        {
            using (CoreStandIn core = new CoreStandIn())
            {
                QBMoneyBarViewModal viewModel = NewViewModel();
                // The estimate row becomes the target of the row actions below.
                viewModel.selectedItem = Repository.QBAllIncomeTransactionEntityList.First(t => t.TransId == 1);
                viewModel.SelectedComboItem = "Convert to Invoice";
                viewModel.TransHistory.Execute(null);
                viewModel.LaunchEditSelectedTrans.Execute(null);
                // This is a transaction-management menu choice, not a row action; it opens a form
                // with no record number.
                viewModel.SelectedComboItemManagedTransaction = "Statement Charges";

                Repository.QBAllIncomeTransactionEntityList.First(t => t.TransId == 3).Isselected = true;
                Repository.QBAllIncomeTransactionEntityList.First(t => t.TransId == 4).Isselected = true;
                // Opening the batch menu refreshes its enabled state from the selected rows, so
                // invoices 3 and 4 enable batch printing.
                viewModel.BatchActionMenuDropDownOpen = true;
                Assert.True(viewModel.IsBatchPrintInvoicesEnabled);
                viewModel.SelectedComboItemBatchAction = "Invoices";

                // Log is read once, after every action has run.
                string[] log = core.Log;
                Assert.Contains("ConvertEstimateToInvoice(1)", log);
                Assert.Contains("OnExecuteAppCommandMoneybarBar(TransHistory, Estimate, 1)", log);
                Assert.Contains("OnExecuteQBCommandQBMoneyBar(qbw:estimate?MasterRecordNumber=1)", log);
                Assert.Contains("OnExecuteQBCommandQBMoneyBar(qbw:statement_charges)", log);
                // The selected ids are joined with % after each one, so 3 and 4 make 3%4%.
                Assert.Contains("BatchPrintTransaction(3%4%, 0)", log);
            }
        }

        [Fact]
        public void ActionsNeedingARowDoNothingWithoutOne()
        {
            using (CoreStandIn core = new CoreStandIn())
            {
                QBMoneyBarViewModal viewModel = NewViewModel();
                // With no selected row, Edit and Journal must return without sending anything to
                // the core.
                viewModel.selectedItem = null;
                viewModel.LaunchEditSelectedTrans.Execute(null);
                viewModel.TransJournal.Execute(null);
                Assert.DoesNotContain(core.Log, line => line.StartsWith("OnExecute"));
            }
        }

        [Fact]
        public void HeaderCheckBoxFollowsTheRows()
        {
            using (new CoreStandIn())
            {
                NewViewModel();
                // Checking the header selects every row in the cache list.
                Repository.SelectAll = true;
                Assert.All(Repository.QBAllIncomeTransactionEntityCollectionCacheList, t => Assert.True(t.Isselected));
                Repository.QBAllIncomeTransactionEntityList[0].Isselected = false;
                // Clearing one row clears the header; selecting it again brings the header back.
                Assert.False(Repository.SelectAll);
                Repository.QBAllIncomeTransactionEntityList[0].Isselected = true;
                Assert.True(Repository.SelectAll);
            }
        }

        [Fact]
        public void ClosedTransactionsLeaveTheGridOnUpdate()
        {
            using (new CoreStandIn())
            {
                QBMoneyBarViewModal viewModel = NewViewModel();
                // A paid update leaves the grid but stays in the full list, as the same instance
                // that was passed in.
                QBAllIncomeTransactionEntity paid = new QBAllIncomeTransactionEntity { TransId = 4, Type = "Invoice", Name = "Bolt", Paid = "true", IsActive = true };
                Data.Instance.UpdateTxnEntity(paid);
                Assert.DoesNotContain(4, Shown(viewModel));
                Assert.Same(paid, Repository.QBAllIncomeTransactionEntityList.Single(t => t.TransId == 4));

                // An unpaid update replaces the shown row with the new instance.
                QBAllIncomeTransactionEntity renamed = new QBAllIncomeTransactionEntity { TransId = 3, Type = "Invoice", Name = "Acme Ltd", Paid = "false", IsActive = true };
                Data.Instance.UpdateTxnEntity(renamed);
                Assert.Same(renamed, viewModel.QBAllIncomeTransactionEntityCachecollection.Single(t => t.TransId == 3));
            }
        }

        [Fact]
        public void CloseTellsTheHostAndEmptiesTheStore()
        {
            using (new CoreStandIn())
            {
                NewViewModel();
                bool closed = false;
                EventHandler host = (sender, e) => closed = true;
                // The close event goes to the host, so the handler is removed before the
                // assertions run.
                Data.Instance.MoneyBarCloseCommand += host;
                try
                {
                    Facade.ReleaseMoneyBarEntityFactory();
                }
                finally
                {
                    Data.Instance.MoneyBarCloseCommand -= host;
                }
                Assert.True(closed);
                // Both the full list and the collection are empty after the release.
                Assert.Empty(Repository.QBAllIncomeTransactionEntityList);
                Assert.Empty(Repository.QBAllIncomeTransactionEntityCol);
            }
        }

        [Fact]
        public void BatchPrintSalesOrderVisibilityRaisesItsOwnName()
        {
            using (new CoreStandIn())
            {
                QBMoneyBarViewModal viewModel = NewViewModel();
                // Keeps only the first property name raised, so any later notifications can't hide
                // the one this setter sends.
                string raised = null;
                ((INotifyPropertyChanged)viewModel).PropertyChanged += (sender, e) => raised = raised ?? e.PropertyName;
                viewModel.BatchPrintSOVisibility = "Visible";
                Assert.Equal("BatchPrintSOVisibility", raised);
            }
        }
    }
}
