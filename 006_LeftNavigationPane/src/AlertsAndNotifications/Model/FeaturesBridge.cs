using System.Runtime.InteropServices;

namespace LeftNavigationPane.AlertsAndNotifications.Model
{
    /// <summary>
    /// The core's calls for the Do Today pane. LoadTodayDate and LoadDueTxnData ask the core to
    /// call the pane back through IAlertAndNotificationOperations (SetDateToday, Add); -1 asks for
    /// every due transaction.
    /// </summary>
    class FEATURESBRIDGE
    {
        [DllImport("FeaturesBridge.DLL")]
        public static extern void LoadTodayDate();

        [DllImport("FeaturesBridge.DLL")]
        public static extern void LoadDueTxnData(long txnId);

        [DllImport("FeaturesBridge.DLL")]
        [return: MarshalAs(UnmanagedType.LPStr)]
        public static extern string GetCompanyFileName();

        [DllImport("FeaturesBridge.DLL")]
        public static extern int GetAvailableMaintenanceAlertsCount();

        /// <summary>
        /// The number of one of the pane model's BackupState values.
        /// </summary>
        [DllImport("FeaturesBridge.DLL")]
        public static extern int GetBackupState();

        [DllImport("FeaturesBridge.DLL")]
        public static extern bool IsIDPEnabled();
    }
}
