using System;
using System.IO;
using System.Linq;
using LeftNavigationPane.AlertsAndNotifications.Model;
using LeftNavigationPane.Reports.Model;
using LeftNavigationPane.Reports.ViewModel;
using Microsoft.Win32;
using Xunit;

namespace Enterprise.Tests
{
    /// <summary>
    /// 006 left navigation pane: the Do Today model and the favourite reports view model, with the
    /// core stand-in. Their views (WPF UserControls) do not load under Mono.
    /// </summary>
    public class LeftNavigationTests
    {
        private static QBTransaction Txn(long id, QBTransactionTYPE type, string due)
        {
            return new QBTransaction { TxnId = id, TxnType = type, Name = "Name " + id, DueDate = DateTime.Parse(due) };
        }

        private static string[] Tree(AlertsAndNotificationsPaneModel model)
        {
            return model.TxnStates.SelectMany(s => s.TxnTypes.Select(t => s.Title + "/" + t.Title + ":" + string.Join(",", t.Transactions.Select(x => x.TxnId)))).ToArray();
        }

        [Fact]
        public void DueTransactionsFromTheCoreAreGroupedByTypeAndSortedByDueDate()
        {
            using (var core = new CoreStandIn())
            {
                var model = new AlertsAndNotificationsPaneModel();
                model.Initialize();
                Assert.Equal(new[] { "Transactions Due", "To Do" }, model.TxnStates.Select(s => s.Title));
                Assert.Contains("LoadTodayDate()", core.Log);

                Assert.True(model.Add(Txn(1, QBTransactionTYPE.BILL, "2026-12-20")));
                Assert.True(model.Add(Txn(2, QBTransactionTYPE.BILL, "2026-12-15")));
                Assert.True(model.Add(Txn(3, QBTransactionTYPE.INVOICE, "2026-12-18")));
                Assert.False(model.Add(Txn(4, QBTransactionTYPE.ESTIMATE, "2026-12-18")));
                Assert.False(model.Add(Txn(0, QBTransactionTYPE.BILL, "2026-12-18")));
                Assert.False(model.Add(new QBTransaction { TxnId = 5, TxnType = QBTransactionTYPE.BILL }));
                Assert.False(model.Add(null));
                Assert.Equal(new[] { "Transactions Due/Bills:2,1", "Transactions Due/Invoices:3" }, Tree(model));

                // Adding an id again replaces it in place; an update moves it by its new due date.
                Assert.True(model.Add(Txn(2, QBTransactionTYPE.BILL, "2026-12-30")));
                Assert.Equal("Transactions Due/Bills:2,1", Tree(model)[0]);
                Assert.True(model.Update(Txn(2, QBTransactionTYPE.BILL, "2026-12-30")));
                Assert.Equal("Transactions Due/Bills:1,2", Tree(model)[0]);

                Assert.True(model.Delete(Txn(3, QBTransactionTYPE.INVOICE, "2026-12-18")));
                Assert.False(model.Delete(Txn(3, QBTransactionTYPE.INVOICE, "2026-12-18")));
                Assert.Equal(new[] { "Transactions Due/Bills:1,2" }, Tree(model));

                model.Cleanup();
                Assert.Empty(model.TxnStates);
            }
        }

        [Fact]
        public void TheFirstDateIsKeptAndALaterOneReportsTheChange()
        {
            var model = new AlertsAndNotificationsPaneModel();
            int changes = 0;
            model.DateHasChanged += (s, e) => changes++;

            Assert.False(model.SetDateToday(null));
            Assert.True(model.SetDateToday("2026-12-14"));
            Assert.True(model.SetDateToday("2026-12-14"));
            Assert.Equal(0, changes);
            Assert.True(model.SetDateToday("2026-12-15"));
            Assert.Equal(1, changes);
            Assert.Equal("2026-12-14", model.DateToday);

            model.RemoveAll();
            Assert.True(model.SetDateToday("2026-12-15"));
            Assert.Equal("2026-12-15", model.DateToday);
            Assert.Equal(1, changes);
        }

        [Fact]
        public void OnlineBackupErrorFollowsTheCoreAndTheBackupTimes()
        {
            const string keyPath = @"Software\Intuit\IntuitDataProtect";
            using (var core = new CoreStandIn("IDPEnabled=true", "BackupState=6"))
            {
                var model = new AlertsAndNotificationsPaneModel();
                try
                {
                    // BUS_IDP_BackupOld with no backup time in the registry.
                    Registry.CurrentUser.DeleteSubKeyTree(keyPath, false);
                    Assert.Equal("Last online backup too old", model.GetOnlineBackupError());

                    using (RegistryKey key = Registry.CurrentUser.CreateSubKey(keyPath))
                        key.SetValue("LastBackupTime", DateTime.Today.AddDays(-5).ToString());
                    Assert.Equal("Last backup 5 days old", model.GetOnlineBackupError());

                    // BUS_IDP_Cancelled_BackupOld reads only the last successful time.
                    File.WriteAllLines(core.SettingsPath, new[] { "IDPEnabled=true", "BackupState=16" });
                    Assert.Equal("Last online backup too old", model.GetOnlineBackupError());
                    using (RegistryKey key = Registry.CurrentUser.CreateSubKey(keyPath))
                        key.SetValue("LastSuccessfulBackupTime", DateTime.Today.AddDays(-1).ToString());
                    Assert.Equal("Last backup a day old", model.GetOnlineBackupError());

                    // BUS_IDP_TokensExpired re-points the backup shortcut; the next state resets it.
                    File.WriteAllLines(core.SettingsPath, new[] { "IDPEnabled=true", "BackupState=17" });
                    Assert.Equal("Backup re-login required", model.GetOnlineBackupError());
                    Assert.Equal("qbw:olbu_login", model.QBShortcutsList2[0].QbCommand);
                    File.WriteAllLines(core.SettingsPath, new[] { "IDPEnabled=true", "BackupState=2" });
                    Assert.Equal("Last online backup failed", model.GetOnlineBackupError());
                    Assert.Equal("qbw:olbu_openolbu", model.QBShortcutsList2[0].QbCommand);

                    // Without online backup only an expired subscription is told.
                    File.WriteAllLines(core.SettingsPath, new[] { "IDPEnabled=false", "BackupState=2" });
                    Assert.Equal("", model.GetOnlineBackupError());
                    File.WriteAllLines(core.SettingsPath, new[] { "IDPEnabled=false", "BackupState=18" });
                    Assert.Equal("Online backup expired", model.GetOnlineBackupError());
                    Assert.Equal("qbw:olbu_setup", model.QBShortcutsList2[0].QbCommand);
                }
                finally
                {
                    Registry.CurrentUser.DeleteSubKeyTree(keyPath, false);
                }
            }
        }

        [Fact]
        public void SyncErrorComesFromTheSyncManagerForACompanyFileInSync()
        {
            string settings = Path.GetTempFileName();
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
                model.ExecuteQBCommand.Execute(model.QBShortcutsList[1]);
                model.ExecuteQBCommand.Execute(model.MaintenanceAlertShortcutList[0]);
                model.ExecuteQBCommand.Execute(model.ConflictResolutionToolList[0]);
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

                Assert.Equal(3, model.GetAvailableMaintenanceAlertsCount());
                model.SetMaintenanceAlertErrorBadge(true, true);
                Assert.Equal(1, badges);
                Assert.True(model.IsAnyMaintenanceAlertAvailable && model.IsUrgentAlertAvailable);

                model.SetConflictResolutionToolInfo("2 sync conflicts", "qbw:conflict_tool", "Resolve conflicts", 2, 1);
                Assert.Equal(1, conflicts);
                Assert.Equal("Resolve conflicts", model.ConflictResolutionToolList[0].Title);
                model.ExecuteQBCommand.Execute(model.ConflictResolutionToolList[0]);
                Assert.Contains("ExecQBCommand(qbw:conflict_tool)", core.Log);

                model.Cleanup();
                Assert.Equal("", model.ConflictToolText);
                Assert.Equal(0, model.ShowTabIcon);
            }
        }

        [Fact]
        public void FavouriteReportsPaneFollowsTheCountryAndLaunchesTheCustomizeLinks()
        {
            using (var core = new CoreStandIn("Country=UK", "Locale=2"))
            {
                var pane = new ReportsPaneViewModel(new ReportsPaneModel());
                Assert.Equal("Run Favourite Reports", pane.ItemName);
                Assert.Equal("Customise Reports", pane.LinkText);
                Assert.Equal("Report Centre", pane.ReportCentreText);

                pane.Initialize();
                pane.LaunchCustomizeReportsPane.Execute("ReportCenter");
                pane.LaunchCustomizeReportsPane.Execute(null);
                Assert.Equal(new[] { "LoadFavoriteReports()", "ExecQBCommand(qbw:ReportNavigator)", "LaunchAddFavoriteReports()" },
                             core.Log.Where(line => !line.StartsWith("IsCountryCAUK") && !line.StartsWith("GetLocale")));

                // The core's edits show once confirmed; cancelled ones are dropped.
                pane.Model.Add(new ReportItem { Title = "Profit & Loss" });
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
