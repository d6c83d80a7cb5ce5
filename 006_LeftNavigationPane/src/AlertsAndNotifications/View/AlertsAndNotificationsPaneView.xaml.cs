using System;
using System.Windows;
using System.Windows.Controls;
using LeftNavigationPane.AlertsAndNotifications.Model;

namespace LeftNavigationPane.AlertsAndNotifications.View
{
    /// <summary>
    /// The Do Today pane over its AlertsAndNotificationsPaneModel (the DataContext): it loads the
    /// due transactions and To-Dos when first shown, reads the sync, backup and maintenance
    /// status, rebuilds the model when the core's date changes, and launches the conflict tool when
    /// the core asks for it while the pane is loaded.
    /// </summary>
    public partial class AlertsAndNotificationsPaneView : UserControl
    {
        public AlertsAndNotificationsPaneView()
        {
            InitializeComponent();
        }

        private AlertsAndNotificationsPaneModel Model
        {
            get { return DataContext as AlertsAndNotificationsPaneModel; }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (Model == null)
            {
                return;
            }
            Model.DateHasChanged -= Model_DateHasChanged;
            Model.DateHasChanged += Model_DateHasChanged;
            Model.MaintenanceAlertEventHandler -= Model_StatusChanged;
            Model.MaintenanceAlertEventHandler += Model_StatusChanged;
            Model.LaunchConflictResolutionToolFromOutsideEventHandler -= Model_LaunchConflictResolutionTool;
            Model.LaunchConflictResolutionToolFromOutsideEventHandler += Model_LaunchConflictResolutionTool;
            Model.LoadData();
            ShowStatus();
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            if (Model != null)
            {
                Model.LaunchConflictResolutionToolFromOutsideEventHandler -= Model_LaunchConflictResolutionTool;
            }
        }

        /// <summary>
        /// The core asks for the conflict tool: its item runs as a click on it does.
        /// </summary>
        private void Model_LaunchConflictResolutionTool(object sender, EventArgs e)
        {
            Model.ExecuteQBCommand.Execute(Model.ConflictResolutionToolList[0]);
        }

        private void Model_DateHasChanged(object sender, EventArgs e)
        {
            Model.Cleanup();
            Model.Initialize();
            Model.LoadData();
            ShowStatus();
        }

        private void Model_StatusChanged(object sender, EventArgs e)
        {
            ShowStatus();
        }

        private void ShowStatus()
        {
            Model.Errormessage = Model.GetSyncError() ?? string.Empty;
            Model.IsErrVisible = Model.Errormessage.Length > 0;
            Model.OLBUErrorMessage = Model.GetOnlineBackupError();
            int count = Model.GetAvailableMaintenanceAlertsCount();
            Model.IsMaintenanceAlertAvailable = count > 0 ? count.ToString() : string.Empty;
            // The badge setter raises no change notification; setting the urgent flag again does.
            Model.IsUrgentAlertAvailable = Model.IsUrgentAlertAvailable;
        }
    }
}
