/* Stand-in for the native core's FeaturesBridge.DLL (the host, which is not here): the exports that
 * HomeBase (012, 014) and the left pane's My Apps (006) call through ManagedCommon's ProxyToQb and
 * their own P/Invokes. Commands and tracking are logged; queries answer from the settings file:
 * Country, Locale, SampleCompany, UserHasPermissionForEdit, QBInstallDate. The product is never
 * activated. */
#include "bridge.h"
#include <stdint.h>
#include <stddef.h>
#include <strings.h>

/* ProxyToQb (ManagedCommon) */
FB_EXPORT void TrackLeftNavWPFStringEvents(const char *eventData)
{
    fb_log("TrackLeftNavWPFStringEvents(%s)", eventData);
}

FB_EXPORT void LaunchQBInternalBrowser(const char *url, const char *postData)
{
    fb_log("LaunchQBInternalBrowser(%s, %s)", url, postData);
}

FB_EXPORT void UpdateACEVariables(const char *subscribedApps)
{
    fb_log("UpdateACEVariables(%s)", subscribedApps);
}

/* Country=CA or Country=UK */
FB_EXPORT int IsCountryCAUK(void)
{
    char country[16];
    fb_get("Country", "US", country, sizeof country);
    int result = strcasecmp(country, "CA") == 0 || strcasecmp(country, "UK") == 0;
    fb_log("IsCountryCAUK() = %s", result ? "true" : "false");
    return result;
}

FB_EXPORT int GetLocale(void)
{
    int locale = fb_get_int("Locale", 0);
    fb_log("GetLocale() = %d", locale);
    return locale;
}

FB_EXPORT void LoadFavoriteReports(void)
{
    fb_log("LoadFavoriteReports()");
}

FB_EXPORT void LaunchAddFavoriteReports(void)
{
    fb_log("LaunchAddFavoriteReports()");
}

/* 006 Utils/FeaturesBridge.cs */
FB_EXPORT void TrackFormObjEvent(uint64_t code)
{
    fb_log("TrackFormObjEvent(%llu)", (unsigned long long)code);
}

FB_EXPORT void TrackCustomizeViewBalancesEvents(uint64_t code)
{
    fb_log("TrackCustomizeViewBalancesEvents(%llu)", (unsigned long long)code);
}

/* 012 HomeBase: HomeBaseViewModel, HomeBaseView and HBUI.Utils.ProxyToQB */
FB_EXPORT char *GetQBInstallDate(void)
{
    char *value = fb_get_dup("QBInstallDate", "");
    fb_log("GetQBInstallDate() = %s", value);
    return value;
}

/* The product's main window: there is none here. */
FB_EXPORT void *GetQBMainWindow(void)
{
    fb_log("GetQBMainWindow()");
    return NULL;
}

FB_EXPORT void NotifyWPFWindow(void *wnd, int id, int modal)
{
    fb_log("NotifyWPFWindow(%p, %d, %s)", wnd, id, modal ? "true" : "false");
}

FB_EXPORT void AboutDoTechSupportBox(int type)
{
    fb_log("AboutDoTechSupportBox(%d)", type);
}

/* The product's activation: the stand-in holds no licence, so the product is never activated. */
FB_EXPORT int IsProductActivated(void)
{
    fb_log("IsProductActivated() = false");
    return 0;
}

FB_EXPORT int IsUserHasPermissionForEdit(void)
{
    return fb_flag("IsUserHasPermissionForEdit", "UserHasPermissionForEdit", "false");
}

FB_EXPORT void TrackQBHomeBaseEvents(int code)
{
    fb_log("TrackQBHomeBaseEvents(%d)", code);
}

/* 012 HomeBaseView and 014 IPPMyAppWrapper */
FB_EXPORT int IsSampleCoFile(void)
{
    return fb_flag("IsSampleCoFile", "SampleCompany", "false");
}

FB_EXPORT void TrackHomeBaseIPPApps(const char *eventData)
{
    fb_log("TrackHomeBaseIPPApps(%s)", eventData);
}
