using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using iAnywhere.Data.SQLAnywhere;
using LeftNavigationPane.AlertsAndNotifications.Model;
using LeftNavigationPane.AlertsAndNotifications.View;
using LeftNavigationPane.LeftPaneCommon.ViewModel;
using LeftNavigationPane.Reports.Model;
using LeftNavigationPane.Reports.View;
using LeftNavigationPane.Reports.ViewModel;
using ManagedCommon.Utils;

namespace HBUtility
{
    /// <summary>
    /// The host's part for the left navigation pane (006): the Do Today pane and the favourite
    /// reports pane side by side. As the core does, it pushes the due transactions (the sample
    /// DueTransactions.xml beside the exe), gives today's date and asks for the reminder count
    /// with the reminder preferences (ReminderPrefs.xml), and hands in the favourite reports
    /// (FavoriteReports.txt, title and command per line). The company database is the Income
    /// Tracker's, with the sample rows of LeftNavigationCompany.sql.
    /// </summary>
    public partial class MainWindow
    {
        private AlertsAndNotificationsPaneModel _doTodayModel;

        private void LeftNavigation_Click(object sender, RoutedEventArgs e)
        {
            if (_doTodayModel != null)
            {
                _doTodayModel.DataAboutToCloseSystem();
                _doTodayModel.Cleanup();
            }
            LeftNavPaneBuilder.ParentHwnd = new WindowInteropHelper(this).Handle;
            BuildIncomeTrackerDatabase();
            using (SAConnection connection = new SAConnection("DBF=" + IncomeTrackerDatabase))
            using (SACommand command = connection.CreateCommand())
            {
                connection.Open();
                command.CommandText = File.ReadAllText(BesideExe("LeftNavigationCompany.sql"));
                command.ExecuteNonQuery();
            }

            _doTodayModel = new AlertsAndNotificationsPaneModel();
            _doTodayModel.Initialize();
            foreach (QBTransaction txn in XmlParser.GetXmlDeserializedObject<List<QBTransaction>>(File.ReadAllText(BesideExe("DueTransactions.xml"))))
            {
                _doTodayModel.Add(txn);
            }
            _doTodayModel.SetDateToday(DateTime.Today.ToString("yyyy-M-d"));
            _doTodayModel.FetchTxListReminderCount(File.ReadAllText(BesideExe("ReminderPrefs.xml")));

            var reports = new ReportsPaneViewModel(new ReportsPaneModel());
            reports.Initialize();
            // The core answers LoadFavoriteReports by handing in the favourite reports and confirming.
            reports.Model.RemoveAll();
            foreach (string[] report in File.ReadAllLines(BesideExe("FavoriteReports.txt")).Select(line => line.Split('\t')))
            {
                reports.Model.Add(new ReportItem { Title = report[0], QbCommand = report.Length > 1 ? report[1] : string.Empty });
            }
            reports.Model.ChangeConfirmed();

            var panes = new StackPanel { Orientation = Orientation.Horizontal };
            panes.Children.Add(new AlertsAndNotificationsPaneView { DataContext = _doTodayModel, Width = 420 });
            panes.Children.Add(new ReportsPaneView { DataContext = reports, Width = 240 });
            contentArea.Navigate(panes);
        }
    }
}
