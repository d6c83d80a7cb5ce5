/* Stand-in for the native core's FeaturesBridge.DLL (the host, which is not here): the exports that
 * the left pane's Do Today alerts (006 AlertsAndNotifications) call. Requests and the reminder count
 * are logged; queries answer from the settings file: CompanyFileName, MaintenanceAlertsCount,
 * BackupState (the number of the backup state, -1 when unset) and IDPEnabled. The real core answers LoadTodayDate and
 * LoadDueTxnData by calling the pane back; here the host's window does that from its samples. */
#include "bridge.h"
#include <stdint.h>
#include <strings.h>

FB_EXPORT void LoadTodayDate(void)
{
    fb_log("LoadTodayDate()");
}

FB_EXPORT void LoadDueTxnData(int64_t txnId)
{
    fb_log("LoadDueTxnData(%lld)", (long long)txnId);
}

FB_EXPORT char *GetCompanyFileName(void)
{
    char *value = fb_get_dup("CompanyFileName", "");
    fb_log("GetCompanyFileName() = %s", value);
    return value;
}

FB_EXPORT int GetAvailableMaintenanceAlertsCount(void)
{
    int count = fb_get_int("MaintenanceAlertsCount", 0);
    fb_log("GetAvailableMaintenanceAlertsCount() = %d", count);
    return count;
}

FB_EXPORT int GetBackupState(void)
{
    int state = fb_get_int("BackupState", -1);
    fb_log("GetBackupState() = %d", state);
    return state;
}

FB_EXPORT int IsIDPEnabled(void)
{
    return fb_flag("IsIDPEnabled", "IDPEnabled", "false");
}

/* BackgroundWorkerWrapper; DBInterface's GetDBConnectionString is moneybar.c's. */
FB_EXPORT void DelayUpdateReminder(int count)
{
    fb_log("DelayUpdateReminder(%d)", count);
}
