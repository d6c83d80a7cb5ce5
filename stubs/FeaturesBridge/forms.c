/* Stand-in for the native core's FeaturesBridge.DLL (the host, which is not here): the exports that
 * 015 QBFormNavBar's FormsFeaturesBridge declares for the form ribbons. Commands and notifications are
 * logged; queries are logged with their answer, read from the settings: GetQBDataPrivateProfileInt
 * reads "Section/Key" (0 when unset), the BOOL queries read IsAccountantCopy, PrintCreditMemoStatus,
 * HasAttachments and IsPrefQBMail ("true" or not), the strings read IPNEmail and IPDSearchTransURL. */
#include "bridge.h"
#include <stdio.h>
#include <stdlib.h>
#include <strings.h>

static char *logged_string(const char *export_name, const char *setting)
{
    char *result = fb_get_dup(setting, "");
    fb_log("%s() = %s", export_name, result);
    return result;
}

FB_EXPORT int GetQBDataPrivateProfileInt(const char *section, const char *key)
{
    char name[512];
    snprintf(name, sizeof name, "%s/%s", section, key);
    int result = fb_get_int(name, 0);
    fb_log("GetQBDataPrivateProfileInt(%s, %s) = %d", section, key, result);
    return result;
}

FB_EXPORT void OnExecuteQBCommandQBFormNavBar(const char *cmd)
{
    fb_log("OnExecuteQBCommandQBFormNavBar(%s)", cmd);
}

FB_EXPORT void OnExecuteDelayedQBCommandQBFormNavBar(const char *cmd)
{
    fb_log("OnExecuteDelayedQBCommandQBFormNavBar(%s)", cmd);
}

FB_EXPORT void OnExecutePropertyChangedQBFormNavBar(const char *propertyValue, const char *propertyName)
{
    fb_log("OnExecutePropertyChangedQBFormNavBar(%s, %s)", propertyValue, propertyName);
}

FB_EXPORT void OnExecuteMenuAppMsgQBFormNavBar(const char *cmd)
{
    fb_log("OnExecuteMenuAppMsgQBFormNavBar(%s)", cmd);
}

FB_EXPORT void HandlePTxnBtn(const char *pTxnBtnName)
{
    fb_log("HandlePTxnBtn(%s)", pTxnBtnName);
}

FB_EXPORT void HandleTxnBtn(const char *txnBtnName)
{
    fb_log("HandleTxnBtn(%s)", txnBtnName);
}

FB_EXPORT void OnFormResizeOnRibbonExpandCollapse(int isMinimizedRibbon)
{
    fb_log("OnFormResizeOnRibbonExpandCollapse(%s)", isMinimizedRibbon ? "true" : "false");
}

FB_EXPORT void HandlePaymentToolBarBtn(const char *toolBarBtnName)
{
    fb_log("HandlePaymentToolBarBtn(%s)", toolBarBtnName);
}

FB_EXPORT void HandleSalesToolBarBtn(const char *toolBarBtnName)
{
    fb_log("HandleSalesToolBarBtn(%s)", toolBarBtnName);
}

FB_EXPORT void OnSuperMaxMode(int isSuperMaxMode)
{
    fb_log("OnSuperMaxMode(%s)", isSuperMaxMode ? "true" : "false");
}

FB_EXPORT int IsAccountantCopy(void)
{
    return fb_flag("IsAccountantCopy", "IsAccountantCopy", "false");
}

FB_EXPORT int GetPrintCreditMemoStatus(void)
{
    return fb_flag("GetPrintCreditMemoStatus", "PrintCreditMemoStatus", "false");
}

FB_EXPORT char *GetIPNEmail(void)
{
    return logged_string("GetIPNEmail", "IPNEmail");
}

FB_EXPORT int GetHasAttachments(void)
{
    return fb_flag("GetHasAttachments", "HasAttachments", "false");
}

FB_EXPORT char *GetIPDSearchTransURL(void)
{
    return logged_string("GetIPDSearchTransURL", "IPDSearchTransURL");
}

FB_EXPORT void TrackRibbonEvents(unsigned long long code)
{
    fb_log("TrackRibbonEvents(%llu)", code);
}

FB_EXPORT int IsPrefQBMail(void)
{
    return fb_flag("IsPrefQBMail", "IsPrefQBMail", "false");
}

FB_EXPORT void RibbonTabSelectionChanged(void)
{
    fb_log("RibbonTabSelectionChanged()");
}
