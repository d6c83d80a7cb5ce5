/*
 * Exercises the left navigation pane's alert model, its SQL Anywhere query helper, the app command
 * parser and the favourite reports view model, with CoreStandIn as the core they call. CoreStandIn
 * takes key=value settings, which a test can rewrite through its SettingsPath file between calls,
 * and records each call it receives into Log, so most checks compare the call strings the model
 * sent. Tests that need company data build a SQL Anywhere database file from the schema script
 * beside the driver plus inserted rows, and give its connection string to CoreStandIn. The pane's
 * contents are compared through Tree, which flattens states and type groups into short strings.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using iAnywhere.Data.SQLAnywhere;
using LeftNavigationPane.AlertsAndNotifications.DataAccess;
using LeftNavigationPane.AlertsAndNotifications.Model;
using LeftNavigationPane.Reports.Model;
using LeftNavigationPane.Reports.ViewModel;
using LeftNavigationPane.Utils;
using Microsoft.Win32;
using ToDoCenter.Model;
using ToDoCenter.ViewModel;
using Xunit;

namespace Enterprise.Tests
{
    /// <summary>
    /// 006 left navigation pane: the Do Today model and the favourite reports view model, with the
    /// core stand-in. Their views (WPF UserControls) do not load under Mono.
    /// </summary>
    public class LeftNavigationTests
    {
        /// <summary>
        /// Builds a due transaction; the tests vary only its id, type and due date.
        /// </summary>
        private static QBTransaction Txn(long id, QBTransactionTYPE type, string due)
        {
            return new QBTransaction { TxnId = id, TxnType = type, Name = "Name " + id, DueDate = DateTime.Parse(due) };
        }

        /// <summary>
        /// One string per type group, "state/type:ids" with ids in shown order, e.g. "Transactions
        /// Due/Bills:2,1" when bill 2 is due first; a state with no type groups adds nothing.
        /// </summary>
        private static string[] Tree(AlertsAndNotificationsPaneModel model)
        {
            return model.TxnStates.SelectMany(s => s.TxnTypes.Select(t => s.Title + "/" + t.Title + ":" + string.Join(",", t.Transactions.Select(x => x.TxnId)))).ToArray();
        }

        /// <summary>
        /// A company database made from the shipped schema with the given rows; the core stand-in
        /// names it as the company database.
        /// </summary>
        private static CoreStandIn CompanyDatabase(string rows)
        {
            // The schema script and the rows run as one batch on a fresh file; CoreStandIn then
            // hands its connection string to the model as the company database.
            string db = Path.Combine(Path.GetTempPath(), "company-" + Guid.NewGuid().ToString("N") + ".db");
            using (var connection = new SAConnection("DBF=" + db))
            using (SACommand command = connection.CreateCommand())
            {
                connection.Open();
                command.CommandText = File.ReadAllText(Path.Combine(Path.GetDirectoryName(typeof(SAConnection).Assembly.Location), "CompanySchema.sql")) + rows;
                command.ExecuteNonQuery();
            }
            return new CoreStandIn("DBConnectionString=UID=dba;PWD=sql;DBF=" + db);
        }

        /// <summary>
        /// Builds an active To-Do due the given number of days from today; its notes become the
        /// shown name.
        /// </summary>
        private static ToDoModel ToDo(int id, int type, string typeName, int days, string notes)
        {
            return new ToDoModel
            {
                Id = id, Notes = notes, Type = new ToDoType { ID = type, Name = typeName },
                Status = new ToDoStatus { ToDoStatusName = ToDoStatus.Active }, DateTime = new ToDoDateTime { ToDoFinalDueDate = DateTime.Today.AddDays(days) }
            };
        }

        [Fact]
        public void ReminderCountOfTheEnabledRemindersReachesTheCore()
        {
            using (CoreStandIn core = CompanyDatabase(@"
                INSERT INTO abmc_bill_lineitem (transaction_id, due_date, is_source_bool, is_paid_bool, is_memorized_transaction_bool)
                    VALUES (1, Today()+3, 1, 0, 0), (1, Today()+3, 1, 0, 0), (2, Today()+20, 1, 0, 0), (3, Today(), 1, 1, 0), (4, Today()-5, 1, 0, 0);
                INSERT INTO abmc_invoice_lineitem (transaction_id, due_date, is_source_bool, is_paid_bool, is_memorized_transaction_bool) VALUES (5, Today(), 1, 0, 0);
                INSERT INTO abmc_print_queue VALUES (6, 'check', Today()+2), (7, 'check', Today()+9), (8, 'purchase_order', Today()-30), (9, 'invoice', Today());
                INSERT INTO abmc_received_payment_header VALUES (10, 0), (11, 0), (12, 1);
                INSERT INTO abmc_deposit_lineitem VALUES (20, 11, 100);
                INSERT INTO abmc_credit_card_auth_header VALUES (13, Today()-8, 0), (14, Today()-1, 0), (15, Today()-9, 1);"))
            {
                // Payment 11 is already deposited and 12 has 1 where the others have 0, leaving
                // 10; authorisation 13 at 8 days is past the 7-day setting, 14 at 1 day is not,
                // and 15 has the 1; purchase order 8, 30 days overdue, counts with a 0-day window.
                var model = new AlertsAndNotificationsPaneModel();
                // Each reminder has Prefs (1 counts it, 0 skips it) and a DueDate day window:
                // bills count up to 10 days ahead, so bill 2 at 20 days is out, bill 3 is paid and
                // bill 1's two line items count once; check 7 at 9 days misses its 5-day window;
                // invoice 5 and print job 9 fall under reminders set to 0.
                model.FetchTxListReminderCount(@"<Reminders>
                    <BillsToPay><Prefs>1</Prefs><DueDate>10</DueDate></BillsToPay><InvoicesDue><Prefs>0</Prefs><DueDate>5</DueDate></InvoicesDue>
                    <UndepositedFunds><Prefs>1</Prefs><DueDate>0</DueDate></UndepositedFunds><ChecksToPrint><Prefs>1</Prefs><DueDate>5</DueDate></ChecksToPrint>
                    <PaychecksToPrint><Prefs>1</Prefs><DueDate>5</DueDate></PaychecksToPrint><InvoicesToPrint><Prefs>0</Prefs><DueDate>5</DueDate></InvoicesToPrint>
                    <CashSalesToPrint><Prefs>1</Prefs><DueDate>0</DueDate></CashSalesToPrint><SalesOrderToPrint><Prefs>1</Prefs><DueDate>0</DueDate></SalesOrderToPrint>
                    <PurchaseOrderToPrint><Prefs>1</Prefs><DueDate>0</DueDate></PurchaseOrderToPrint><OpenAuth><Prefs>1</Prefs><DueDate>7</DueDate></OpenAuth></Reminders>");
                // The count reaches the core asynchronously, so the test polls the log for up to
                // 100 × 100 ms before closing the model.
                for (int i = 0; i < 100 && !core.Log.Any(line => line.StartsWith("DelayUpdateReminder")); i++)
                    Thread.Sleep(100);
                model.DataAboutToCloseSystem();

                // Bills 1 and 4, check 6, purchase order 8, payment 10, authorization 13.
                Assert.Equal("DelayUpdateReminder(6)", core.Log.Last());
            }
        }

        [Fact]
        public void AQueryLeavesTheCompanyDatabaseFreeForWriters()
        {
            // The helper and a second connection share the same file: the second one creates and
            // changes the table while the helper stays connected.
            string db = Path.Combine(Path.GetTempPath(), "company-" + Guid.NewGuid().ToString("N") + ".db");
            using (var dbInterface = new SqlAnywhereDBInterface())
            using (var other = new SAConnection("DBF=" + db))
            using (SACommand command = other.CreateCommand())
            {
                other.Open();
                command.CommandText = "CREATE TABLE t (n INT); INSERT INTO t VALUES (1), (2);";
                command.ExecuteNonQuery();
                Assert.True(dbInterface.Connect("DBF=" + db));
                // ExecuteQuery returns the single result as text.
                Assert.Equal("2", dbInterface.ExecuteQuery("SELECT count(*) FROM t"));

                // This insert has to complete while the helper is connected, and the next count
                // must see it, so the earlier query may hold neither a lock nor a stale read.
                command.CommandText = "INSERT INTO t VALUES (3)";
                command.ExecuteNonQuery();
                Assert.Equal("3", dbInterface.ExecuteQuery("SELECT count(*) FROM t"));
            }
            // The file is deleted only after the using block has closed both connections.
            File.Delete(db);
        }

        [Fact]
        public void ToDosComeFromTheCompanyDatabaseAndFollowTheToDoCenter()
        {
            using (CoreStandIn core = CompanyDatabase(@"
                INSERT INTO abmc_todo VALUES (1, 1, 'Call', 'Active', Today()+1, 'Call Hall'), (2, 1, 'Call', 'Active', Today(), 'Call Cook'),
                    (3, 2, 'Meeting', 'Active', Today()+2, 'Accountant');"))
            {
                var events = (ToDoActionEvents)ToDoCenterFactory.GetToDoActionEvents();
                var model = new AlertsAndNotificationsPaneModel();
                model.Initialize();
                // LoadData asks the core for due transactions and reads To-Dos from the company
                // database; within a type they sort by due date, so 2, due today, precedes 1, due
                // tomorrow.
                model.LoadData();
                Assert.Contains("LoadDueTxnData(-1)", core.Log);
                Assert.Equal(new[] { "To Do/Call:2,1", "To Do/Meeting:3" }, Tree(model));

                // An edit arrives as PreDelete and Add: a new type moves the To-Do, new notes alone replace it.
                events.OnToDoChanged(ToDoOperationsEnum.PreDelete, ToDo(1, 1, "Call", 1, "Call Hall"));
                events.OnToDoChanged(ToDoOperationsEnum.Add, ToDo(1, 2, "Meeting", 1, "Meet Hall"));
                events.OnToDoChanged(ToDoOperationsEnum.PreDelete, ToDo(2, 1, "Call", 0, "Call Cook"));
                events.OnToDoChanged(ToDoOperationsEnum.Add, ToDo(2, 1, "Call", 0, "Call Brian Cook"));
                // To-Do 1 now sits under Meeting ahead of 3, being due a day earlier, while 2
                // keeps its place with its new notes as the name.
                Assert.Equal(new[] { "To Do/Call:2", "To Do/Meeting:1,3" }, Tree(model));
                // TxnStates[1] is the To Do state, which follows Transactions Due.
                Assert.Equal("Call Brian Cook", model.TxnStates[1].TxnTypes[0].Transactions[0].Name);

                // Update re-sorts, so 3, now due yesterday, moves ahead of 1; deleting 2 empties
                // Call, and an empty type group is removed.
                events.OnToDoChanged(ToDoOperationsEnum.Update, ToDo(3, 2, "Meeting", -1, "Accountant"));
                events.OnToDoChanged(ToDoOperationsEnum.Delete, ToDo(2, 1, "Call", 0, "Call Brian Cook"));
                Assert.Equal(new[] { "To Do/Meeting:3,1" }, Tree(model));

                // Cleanup stops following the To Do center.
                model.Cleanup();
                // After Cleanup and Initialize the model no longer listens, so the next Add leaves
                // it empty.
                model.Initialize();
                events.OnToDoChanged(ToDoOperationsEnum.Add, ToDo(4, 1, "Call", 0, "Call back"));
                Assert.Empty(Tree(model));
            }
        }

        [Fact]
        public void DueTransactionsFromTheCoreAreGroupedByTypeAndSortedByDueDate()
        {
            using (var core = new CoreStandIn())
            {
                var model = new AlertsAndNotificationsPaneModel();
                model.Initialize();
                // Initialize creates the two states in this order and asks the core for today's
                // date.
                Assert.Equal(new[] { "Transactions Due", "To Do" }, model.TxnStates.Select(s => s.Title));
                Assert.Contains("LoadTodayDate()", core.Log);

                Assert.True(model.Add(Txn(1, QBTransactionTYPE.BILL, "2026-12-20")));
                Assert.True(model.Add(Txn(2, QBTransactionTYPE.BILL, "2026-12-15")));
                Assert.True(model.Add(Txn(3, QBTransactionTYPE.INVOICE, "2026-12-18")));
                // Add returns false for an estimate, an id of 0, a missing due date and null;
                // accepted transactions are grouped by type and sorted by due date.
                Assert.False(model.Add(Txn(4, QBTransactionTYPE.ESTIMATE, "2026-12-18")));
                Assert.False(model.Add(Txn(0, QBTransactionTYPE.BILL, "2026-12-18")));
                Assert.False(model.Add(new QBTransaction { TxnId = 5, TxnType = QBTransactionTYPE.BILL }));
                Assert.False(model.Add(null));
                Assert.Equal(new[] { "Transactions Due/Bills:2,1", "Transactions Due/Invoices:3" }, Tree(model));

                // Adding an id again replaces it in place; an update moves it by its new due date.
                Assert.True(model.Add(Txn(2, QBTransactionTYPE.BILL, "2026-12-30")));
                // Add with a known id swaps the item but keeps its position, so bill 2 stays first
                // though now due last.
                Assert.Equal("Transactions Due/Bills:2,1", Tree(model)[0]);
                Assert.True(model.Update(Txn(2, QBTransactionTYPE.BILL, "2026-12-30")));
                // Update re-sorts and moves bill 2 after bill 1.
                Assert.Equal("Transactions Due/Bills:1,2", Tree(model)[0]);

                Assert.True(model.Delete(Txn(3, QBTransactionTYPE.INVOICE, "2026-12-18")));
                // Deleting an id that is gone returns false, and the emptied Invoices group
                // disappears.
                Assert.False(model.Delete(Txn(3, QBTransactionTYPE.INVOICE, "2026-12-18")));
                Assert.Equal(new[] { "Transactions Due/Bills:1,2" }, Tree(model));

                model.Cleanup();
                // Cleanup removes the states themselves, not only their contents.
                Assert.Empty(model.TxnStates);
            }
        }

        [Fact]
        public void TheFirstDateIsKeptAndALaterOneReportsTheChange()
        {
            var model = new AlertsAndNotificationsPaneModel();
            int changes = 0;
            model.DateHasChanged += (s, e) => changes++;

            // A null date is refused.
            Assert.False(model.SetDateToday(null));
            Assert.True(model.SetDateToday("2026-12-14"));
            // Setting the same date again succeeds and raises nothing.
            Assert.True(model.SetDateToday("2026-12-14"));
            Assert.Equal(0, changes);
            // A different date raises DateHasChanged once, yet DateToday keeps the first date.
            Assert.True(model.SetDateToday("2026-12-15"));
            Assert.Equal(1, changes);
            Assert.Equal("2026-12-14", model.DateToday);

            // RemoveAll forgets the stored date, so the next one is taken as the first, with no
            // event.
            model.RemoveAll();
            Assert.True(model.SetDateToday("2026-12-15"));
            Assert.Equal("2026-12-15", model.DateToday);
            Assert.Equal(1, changes);
        }

        [Fact]
        public void OnlineBackupErrorFollowsTheCoreAndTheBackupTimes()
        {
            const string keyPath = @"Software\Intuit\IntuitDataProtect";
            // The model reads these settings on every call, which lets the test rewrite the file
            // between checks.
            using (var core = new CoreStandIn("IDPEnabled=true", "BackupState=6"))
            {
                var model = new AlertsAndNotificationsPaneModel();
                try
                {
                    // BUS_IDP_BackupOld with no backup time in the registry.
                    Registry.CurrentUser.DeleteSubKeyTree(keyPath, false);
                    // The message depends on backup times in the current user's registry; with
                    // none it falls back to the too-old text.
                    Assert.Equal("Last online backup too old", model.GetOnlineBackupError());

                    using (RegistryKey key = Registry.CurrentUser.CreateSubKey(keyPath))
                        key.SetValue("LastBackupTime", DateTime.Today.AddDays(-5).ToString());
                    Assert.Equal("Last backup 5 days old", model.GetOnlineBackupError());

                    // BUS_IDP_Cancelled_BackupOld reads only the last successful time.
                    File.WriteAllLines(core.SettingsPath, new[] { "IDPEnabled=true", "BackupState=16" });
                    // With only LastBackupTime present, state 16 still reports too old.
                    Assert.Equal("Last online backup too old", model.GetOnlineBackupError());
                    using (RegistryKey key = Registry.CurrentUser.CreateSubKey(keyPath))
                        key.SetValue("LastSuccessfulBackupTime", DateTime.Today.AddDays(-1).ToString());
                    // One day back reads as "a day old", not "1 days old".
                    Assert.Equal("Last backup a day old", model.GetOnlineBackupError());

                    // BUS_IDP_TokensExpired re-points the backup shortcut; the next state resets it.
                    File.WriteAllLines(core.SettingsPath, new[] { "IDPEnabled=true", "BackupState=17" });
                    Assert.Equal("Backup re-login required", model.GetOnlineBackupError());
                    // The first entry of QBShortcutsList2 is switched to the login command, and
                    // the next state puts back the open command.
                    Assert.Equal("qbw:olbu_login", model.QBShortcutsList2[0].QbCommand);
                    File.WriteAllLines(core.SettingsPath, new[] { "IDPEnabled=true", "BackupState=2" });
                    Assert.Equal("Last online backup failed", model.GetOnlineBackupError());
                    Assert.Equal("qbw:olbu_openolbu", model.QBShortcutsList2[0].QbCommand);

                    // Without online backup only an expired subscription is told.
                    File.WriteAllLines(core.SettingsPath, new[] { "IDPEnabled=false", "BackupState=2" });
                    // With backup off an ordinary state gives no message, while state 18 still
                    // reports expiry and points the shortcut at setup.
                    Assert.Equal("", model.GetOnlineBackupError());
                    File.WriteAllLines(core.SettingsPath, new[] { "IDPEnabled=false", "BackupState=18" });
                    Assert.Equal("Online backup expired", model.GetOnlineBackupError());
                    Assert.Equal("qbw:olbu_setup", model.QBShortcutsList2[0].QbCommand);
                }
                finally
                {
                    // Removes the key even when an assertion fails; false keeps a missing key from
                    // throwing.
                    Registry.CurrentUser.DeleteSubKeyTree(keyPath, false);
                }
            }
        }

        [Fact]
        public void SyncErrorComesFromTheSyncManagerForACompanyFileInSync()
        {
            string settings = Path.GetTempFileName();
            // Each line maps a company file path to its sync error, and SYNCMANAGER_SETTINGS tells
            // the model where the file is.
            File.WriteAllLines(settings, new[] { @"C:\Company\Rock Castle.qbw=Sync failed: sign in again" });
            Environment.SetEnvironmentVariable("SYNCMANAGER_SETTINGS", settings);
            try
            {
                var model = new AlertsAndNotificationsPaneModel();
                using (new CoreStandIn(@"CompanyFileName=C:\Company\Rock Castle.qbw"))
                    Assert.Equal("Sync failed: sign in again", model.GetSyncError());
                using (new CoreStandIn(@"CompanyFileName=C:\Company\Other.qbw"))
                    Assert.Equal("", model.GetSyncError());
            }
            finally
            {
                Environment.SetEnvironmentVariable("SYNCMANAGER_SETTINGS", null);
                File.Delete(settings);
            }
        }

        [Fact]
        public void AShortcutClickRunsItsCommand()
        {
            using (var core = new CoreStandIn())
            {
                var model = new AlertsAndNotificationsPaneModel();
                // Index 1 of QBShortcutsList is the message manager and the first maintenance
                // shortcut is the alerts dashboard.
                model.ExecuteQBCommand.Execute(model.QBShortcutsList[1]);
                model.ExecuteQBCommand.Execute(model.MaintenanceAlertShortcutList[0]);
                model.ExecuteQBCommand.Execute(model.ConflictResolutionToolList[0]);
                // Only two commands reach the core: before SetConflictResolutionToolInfo runs, the
                // conflict tool entry sends nothing.
                Assert.Equal(new[] { "ExecQBCommand(qbw:open_message_manager)", "ExecQBCommand(qbw:alerts_dashboard)" }, core.Log);
            }
        }

        [Fact]
        public void MaintenanceAlertsAndTheConflictToolReachThePane()
        {
            using (var core = new CoreStandIn("MaintenanceAlertsCount=3"))
            {
                var model = new AlertsAndNotificationsPaneModel();
                int badges = 0, conflicts = 0;
                model.MaintenanceAlertEventHandler += (s, e) => badges++;
                model.ConflictResolutionToolEventHandler += (s, e) => conflicts++;

                // The count comes from the core's MaintenanceAlertsCount setting.
                Assert.Equal(3, model.GetAvailableMaintenanceAlertsCount());
                // With both arguments true, both availability properties are set and
                // MaintenanceAlertEventHandler is raised once.
                model.SetMaintenanceAlertErrorBadge(true, true);
                Assert.Equal(1, badges);
                Assert.True(model.IsAnyMaintenanceAlertAvailable && model.IsUrgentAlertAvailable);

                // The text, command and title fill the first conflict tool entry and raise
                // ConflictResolutionToolEventHandler once.
                model.SetConflictResolutionToolInfo("2 sync conflicts", "qbw:conflict_tool", "Resolve conflicts", 2, 1);
                Assert.Equal(1, conflicts);
                Assert.Equal("Resolve conflicts", model.ConflictResolutionToolList[0].Title);
                model.ExecuteQBCommand.Execute(model.ConflictResolutionToolList[0]);
                Assert.Contains("ExecQBCommand(qbw:conflict_tool)", core.Log);

                // Cleanup clears the conflict text and sets ShowTabIcon back to 0.
                model.Cleanup();
                Assert.Equal("", model.ConflictToolText);
                Assert.Equal(0, model.ShowTabIcon);
            }
        }

        [Fact]
        public void AppCommandKeepsAPlainAddressAndPassesSpacesBack()
        {
            // An address whose path holds "context" or "url" is the app URL itself.
            Assert.Equal("https://apps.example/context/books", new IPPCommandData("https://apps.example/context/books").m_strAppUrl);
            // In query form the url parameter is taken as the app URL and context is dropped.
            Assert.Equal("https://apps.example/urlshop/books?id=1", new IPPCommandData("https://apps.example/urlshop/books?id=1").m_strAppUrl);
            Assert.Equal("https://apps.example/books", new IPPCommandData("url=https://apps.example/books&context=AppLaunch").m_strAppUrl);

            // The token service reads a passed-back space and plus as they were given.
            string request = new IPPCommandData("context=AppLaunch&note=two words&sum=1%2B1").GetTokenRequest("http://127.0.0.1/token");
            // The given query text is decoded once, so the space stays a space and 1%2B1 reaches
            // the service as 1+1; this line splits the query into pairs and URL-decodes each
            // value.
            var sent = new Uri(request).Query.TrimStart('?').Split('&').Select(p => p.Split('=')).ToDictionary(p => p[0], p => WebUtility.UrlDecode(p[1]));
            Assert.Equal("two words", sent["note"]);
            Assert.Equal("1+1", sent["sum"]);
        }

        [Fact]
        public void FavouriteReportsPaneFollowsTheCountryAndLaunchesTheCustomizeLinks()
        {
            using (var core = new CoreStandIn("Country=UK", "Locale=2"))
            {
                // Texts follow the core's country and locale: UK gives British spellings, US the
                // American ones.
                var pane = new ReportsPaneViewModel(new ReportsPaneModel());
                Assert.Equal("Run Favourite Reports", pane.ItemName);
                Assert.Equal("Customise Reports", pane.LinkText);
                Assert.Equal("Report Centre", pane.ReportCentreText);

                pane.Initialize();
                // "ReportCenter" opens the report navigator, and null launches the add-favourites
                // call.
                pane.LaunchCustomizeReportsPane.Execute("ReportCenter");
                pane.LaunchCustomizeReportsPane.Execute(null);
                // Country and locale queries are filtered out, leaving only the load and launch
                // calls in order.
                Assert.Equal(new[] { "LoadFavoriteReports()", "ExecQBCommand(qbw:ReportNavigator)", "LaunchAddFavoriteReports()" },
                             core.Log.Where(line => !line.StartsWith("IsCountryCAUK") && !line.StartsWith("GetLocale")));

                // The core's edits show once confirmed; cancelled ones are dropped.
                pane.Model.Add(new ReportItem { Title = "Profit & Loss" });
                // Edits from the core wait for ChangeConfirmed; RemoveAll followed by
                // ChangeCancelled is dropped, so the later confirm keeps the report.
                Assert.Empty(pane.Model.Reports);
                pane.Model.ChangeConfirmed();
                pane.Model.RemoveAll();
                pane.Model.ChangeCancelled();
                pane.Model.ChangeConfirmed();
                Assert.Equal("Profit & Loss", pane.Model.Reports.Single().Title);
            }
            using (new CoreStandIn("Country=US", "Locale=0"))
            {
                var pane = new ReportsPaneViewModel(new ReportsPaneModel());
                Assert.Equal("Run Favorite Reports", pane.ItemName);
                Assert.Equal("Customize Reports", pane.LinkText);
                Assert.Equal("Report Center", pane.ReportCentreText);
            }
        }
    }
}
