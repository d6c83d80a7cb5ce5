/* Stand-in for the native core's FeaturesBridge.DLL (the host, which is not here): the exports that
 * 001 QBMoneyBar (the Income Tracker) calls through ProxyToQb and its own P/Invokes (TrackFormObjEvent
 * is in homebase.c). Each logs its call; the feature flags, the answers and the company database's
 * connection string come from the settings file (Country, IsSalesOrderEnabled, GetIsEstimatingEnabled, IsMultiUserMode,
 * SetEstimateToInActive, EmailCInfoXML, DBConnectionString). */
#include "bridge.h"
#include <string.h>
#include <strings.h>

FB_EXPORT int IsCountryUK(void)
{
    char country[16];
    fb_get("Country", "US", country, sizeof country);
    int result = strcasecmp(country, "UK") == 0;
    fb_log("IsCountryUK() = %s", result ? "true" : "false");
    return result;
}
FB_EXPORT int IsSalesOrderEnabled(void) { return fb_flag("IsSalesOrderEnabled", "IsSalesOrderEnabled", "true"); }
FB_EXPORT int GetIsEstimatingEnabled(void) { return fb_flag("GetIsEstimatingEnabled", "GetIsEstimatingEnabled", "true"); }
FB_EXPORT int IsMultiUserMode(void) { return fb_flag("IsMultiUserMode", "IsMultiUserMode", "false"); }

FB_EXPORT int SetEstimateToInActive(int transactionId)
{
    int result = fb_get_bool("SetEstimateToInActive", "true");
    fb_log("SetEstimateToInActive(%d) = %s", transactionId, result ? "true" : "false");
    return result;
}

FB_EXPORT void TrackTimeSpentOnIncomeTracker(const char *timeSpent) { fb_log("TrackTimeSpentOnIncomeTracker(%s)", timeSpent); }
FB_EXPORT void EditCustomerDlg(int id) { fb_log("EditCustomerDlg(%d)", id); }
FB_EXPORT void ConvertEstimateToSalesOrder(int id) { fb_log("ConvertEstimateToSalesOrder(%d)", id); }
FB_EXPORT void ConvertEstimateToInvoice(int id) { fb_log("ConvertEstimateToInvoice(%d)", id); }
FB_EXPORT void ConvertSalesOrderToInvoice(int id) { fb_log("ConvertSalesOrderToInvoice(%d)", id); }
FB_EXPORT void PrintIndividualTransaction(int id) { fb_log("PrintIndividualTransaction(%d)", id); }
FB_EXPORT void PrintIndividualTransactionRecievePayments(int id) { fb_log("PrintIndividualTransactionRecievePayments(%d)", id); }
FB_EXPORT void EmailIndividualTransaction(int id) { fb_log("EmailIndividualTransaction(%d)", id); }
FB_EXPORT void AddNewNotes(const char *customerName) { fb_log("AddNewNotes(%s)", customerName); }
FB_EXPORT void OnExecuteQBCommandQBMoneyBar(const char *cmd) { fb_log("OnExecuteQBCommandQBMoneyBar(%s)", cmd); }
FB_EXPORT void AcceptQBMoneyBarEmailCSubscriptions(void) { fb_log("AcceptQBMoneyBarEmailCSubscriptions()"); }

FB_EXPORT void OnExecuteAppCommandMoneybarBar(const char *command, const char *type, int id)
{
    fb_log("OnExecuteAppCommandMoneybarBar(%s, %s, %d)", command, type, id);
}

FB_EXPORT void ConvertInvoicetoRecvPayment(int id, const char *customerName)
{
    fb_log("ConvertInvoicetoRecvPayment(%d, %s)", id, customerName);
}

/* The core gives the customer's transactions the new address and hands them back to the panel;
 * here the host's handler does that part. */
typedef void (*email_id_handler)(int customerId, const char *emailId);
static email_id_handler email_id_handler_set;

FB_EXPORT void SetEmailIdForCustomer(int customerId, const char *emailId)
{
    fb_log("SetEmailIdForCustomer(%d, %s)", customerId, emailId);
    if (email_id_handler_set)
        email_id_handler_set(customerId, emailId);
}

/* Not the core's: the host (HBUtility's main window) sets the handler of SetEmailIdForCustomer here. */
FB_EXPORT void SetEmailIdForCustomerHandler(email_id_handler handler)
{
    fb_log("SetEmailIdForCustomerHandler()");
    email_id_handler_set = handler;
}

FB_EXPORT void BatchPrintTransaction(const char *transactionIds, short transactionType)
{
    fb_log("BatchPrintTransaction(%s, %d)", transactionIds, transactionType);
}

/* The marshalled EmailCNativeTransaction: the record ids and the types, each a SAFEARRAY with its
 * count; the stand-in logs the counts and answers the e-mail details XML from the settings. */
struct email_c_native_transaction {
    void *record_ids;
    int record_id_count;
    void *transaction_types;
    int transaction_type_count;
};

FB_EXPORT char *GetEmailInfoFrom(const struct email_c_native_transaction *transactions)
{
    fb_log("GetEmailInfoFrom(%d, %d)", transactions ? transactions->record_id_count : 0,
           transactions ? transactions->transaction_type_count : 0);
    return fb_get_dup("EmailCInfoXML", "");
}

/* The company database's connection string, e.g. "UID=dba;PWD=sql;DBF=/path/company.db". */
FB_EXPORT char *GetDBConnectionString(void)
{
    fb_log("GetDBConnectionString()");
    return fb_get_dup("DBConnectionString", "");
}
