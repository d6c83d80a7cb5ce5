/*
 * Counts the reminder items a user has switched on. It turns an XML preference document into one
 * SQL Anywhere query that sums one sub-query per enabled section. CountReminderTxList drives the
 * flow: BuildQueryString gets a Reminders object from GetReminderPrefs and builds the sum, and the
 * text is executed on the connection opened by InitializeDBInterface. The parsing, building and
 * counting steps log and swallow their own exceptions, so a parse or query failure shows up as a
 * count of 0. Callers open with InitializeDBInterface, count, then call ReleaseDBInterface. The
 * classes below are the deserialization targets, one per reminder section.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using ManagedCommon.Utils;
using ManagedCommon.Utils.Tracing;

namespace LeftNavigationPane.AlertsAndNotifications.DataAccess
{
    class DBInterface
    {
        /// <summary>
        /// A new instance is created on each InitializeDBInterface call, and ReleaseDBInterface
        /// sets it to null.
        /// </summary>
        private SqlAnywhereDBInterface _dbConnection;

        [DllImport("FeaturesBridge.DLL")]
        public static extern string GetDBConnectionString();

        private Boolean CreateDBConnection()
        {
            String connectStr = String.Empty;

            //connect to database
            _dbConnection = new SqlAnywhereDBInterface();

            //Retrieve connection string
            connectStr = GetDBConnectionString();
            // Pooling is turned off so that Disconnect and Dispose close the physical connection
            // instead of returning it to the provider's pool.
            connectStr = connectStr + ";Pooling=false";

            // Connect to DB
            return _dbConnection.Connect(connectStr);
        }

        /// <summary>
        /// Returns false when the connection cannot be opened; Connect logs the error instead of
        /// letting it reach the caller.
        /// </summary>
        public Boolean InitializeDBInterface()
        {
            return CreateDBConnection();
        }

        /// <summary>
        /// Closes and then disposes the connection; InitializeDBInterface must run again before
        /// another count.
        /// </summary>
        public void ReleaseDBInterface()
        {
            _dbConnection.Disconnect();
            _dbConnection.Dispose();
            _dbConnection = null;
        }

        /// <summary>
        /// Returns 0 when no preferences parse, when no query text results, or when the query gives
        /// no integer.
        /// </summary>
        public int CountReminderTxList(string xmlReminderPref)
        {
            int reminderTxListCount = 0;

            try
            {
                String queryBuilderString = String.Empty;
                String queryResultCount = String.Empty;

                queryBuilderString = BuildQueryString(xmlReminderPref);

                if (!String.IsNullOrEmpty(queryBuilderString))
                {
                    //execute query
                    queryResultCount = _dbConnection.ExecuteQuery(queryBuilderString);
                    // The query yields a single SumCount column. ExecuteQuery returns its
                    // first-row value as text, or an empty string on failure, and converting an
                    // empty string throws into the catch below, leaving 0.
                    reminderTxListCount = Convert.ToInt32(queryResultCount);
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Error in CountReminderTxList method " + ex.ToString());
            }

            return reminderTxListCount;
        }

        /// <summary>
        /// Produces one SELECT that adds up a sub-query per enabled section, or an empty string
        /// when the preferences are missing or cannot be parsed.
        /// </summary>
        private String BuildQueryString(string xmlReminderPref)
        {
            StringBuilder queryStringBuilder = new StringBuilder();

            try
            {
                Reminders currentReminder = GetReminderPrefs(xmlReminderPref);

                if (currentReminder != null)
                {
                    // Example: with only BillsToPay and UndepositedFunds set to 1, the text
                    // becomes "Select ( " + the bills query filled with its DueDate + " + " + the
                    // undeposited funds query + " + " + " 0 ) as SumCount". The closing 0 absorbs
                    // the last plus. With nothing enabled the text is "Select (  0 ) as SumCount",
                    // which counts 0.
                    queryStringBuilder.Append("Select ( ");

                    //Enabled
                    if (Convert.ToInt32(currentReminder.BillsToPay.Prefs) == 1)
                    {
                        //Append Query string
                        queryStringBuilder.Append(String.Format(SQLqueries.BillsToPayQuery, currentReminder.BillsToPay.DueDate));
                        queryStringBuilder.Append(" + ");
                    }

                    // Prefs is compared as a number: 1 enables the section and any other number
                    // disables it. A null Prefs converts to 0 and so disables the section, while
                    // non-numeric text throws into the catch below.
                    if (Convert.ToInt32(currentReminder.InvoicesDue.Prefs) == 1)
                    {
                        // DueDate is substituted into the query template's format placeholder by
                        // String.Format.
                        queryStringBuilder.Append(String.Format(SQLqueries.InvoicesDueQuery, currentReminder.InvoicesDue.DueDate));
                        queryStringBuilder.Append(" + ");
                    }

                    if (Convert.ToInt32(currentReminder.UndepositedFunds.Prefs) == 1)
                    {
                        // Undeposited funds, cash sales, sales orders and purchase orders take no
                        // due date, so their DueDate values are not read.
                        queryStringBuilder.Append(SQLqueries.UndepositedFundsQuery);
                        queryStringBuilder.Append(" + ");
                    }

                    if (Convert.ToInt32(currentReminder.ChecksToPrint.Prefs) == 1)
                    {
                        queryStringBuilder.Append(String.Format(SQLqueries.ChecksToPrint, currentReminder.ChecksToPrint.DueDate));
                        queryStringBuilder.Append(" + ");
                    }

                    if (Convert.ToInt32(currentReminder.PaychecksToPrint.Prefs) == 1)
                    {
                        queryStringBuilder.Append(String.Format(SQLqueries.PaychecksToPrint, currentReminder.PaychecksToPrint.DueDate));
                        queryStringBuilder.Append(" + ");
                    }



                    if (Convert.ToInt32(currentReminder.InvoicesToPrint.Prefs) == 1)
                    {
                        queryStringBuilder.Append(String.Format(SQLqueries.InvoicesToPrint, currentReminder.InvoicesToPrint.DueDate));
                        queryStringBuilder.Append(" + ");
                    }

                    if (Convert.ToInt32(currentReminder.CashSalesToPrint.Prefs) == 1)
                    {
                        queryStringBuilder.Append(SQLqueries.CashSalesToPrint);
                        queryStringBuilder.Append(" + ");
                    }

                    if (Convert.ToInt32(currentReminder.SalesOrderToPrint.Prefs) == 1)
                    {
                        queryStringBuilder.Append(SQLqueries.SalesOrderToPrint);
                        queryStringBuilder.Append(" + ");
                    }

                    if (Convert.ToInt32(currentReminder.PurchaseOrderToPrint.Prefs) == 1)
                    {
                        queryStringBuilder.Append(SQLqueries.PurchaseOrderToPrint);
                        queryStringBuilder.Append(" + ");
                    }

                    if (Convert.ToInt32(currentReminder.OpenAuth.Prefs) == 1)
                    {
                        queryStringBuilder.Append(String.Format(SQLqueries.OpenAuthToCapture, currentReminder.OpenAuth.DueDate));
                        queryStringBuilder.Append(" + ");
                    }

                    //Default query ends
                    queryStringBuilder.Append(" 0 ) as SumCount ");
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Error in BuildQueryString method " + ex.ToString());
            }

            return queryStringBuilder.ToString();
        }

        /// <summary>
        /// Returns null for a null or empty string or when deserialization fails; that makes
        /// BuildQueryString return an empty query.
        /// </summary>
        private Reminders GetReminderPrefs(string xmlReminderPref)
        {
            Reminders currentReminder = null;
            try
            {
                if (!String.IsNullOrEmpty(xmlReminderPref))
                {
                    currentReminder = XmlParser.GetXmlDeserializedObject<Reminders>(xmlReminderPref);
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Error in GetReminderPrefs method " + ex.ToString());
            }

            return currentReminder;
        }
    }

    #region Reminders Class Helper

    /// <summary>
    /// Deserialization target for the reminder preference XML: one property per section, each
    /// holding a Prefs flag and a DueDate string.
    /// </summary>
    [Serializable]
    public class Reminders
    {
        BillsToPay _billsToPay;
        InvoicesDue _invoicesDue;
        UndepositedFunds _undepositedFunds;
        ChecksToPrint _checksToPrint;
        PaychecksToPrint _paychecksToPrint;
        InvoicesToPrint _invoicesToPrint;
        CashSalesToPrint _cashSalesToPrint;
        SalesOrderToPrint _salesOrderToPrint;
        PurchaseOrderToPrint _purchaseOrderToPrint;
        OpenAuth _openAuth;

        public BillsToPay BillsToPay
        {
            get
            {
                return _billsToPay;
            }

            set
            {
                _billsToPay = value;
            }
        }

        public InvoicesDue InvoicesDue
        {
            get
            {
                return _invoicesDue;
            }

            set
            {
                _invoicesDue = value;
            }
        }

        public UndepositedFunds UndepositedFunds
        {
            get
            {
                return _undepositedFunds;
            }

            set
            {
                _undepositedFunds = value;
            }
        }

        public ChecksToPrint ChecksToPrint
        {
            get
            {
                return _checksToPrint;
            }

            set
            {
                _checksToPrint = value;
            }
        }

        public PaychecksToPrint PaychecksToPrint
        {
            get
            {
                return _paychecksToPrint;
            }

            set
            {
                _paychecksToPrint = value;
            }
        }

        public InvoicesToPrint InvoicesToPrint
        {
            get
            {
                return _invoicesToPrint;
            }

            set
            {
                _invoicesToPrint = value;
            }
        }

        public CashSalesToPrint CashSalesToPrint
        {
            get
            {
                return _cashSalesToPrint;
            }

            set
            {
                _cashSalesToPrint = value;
            }
        }

        public SalesOrderToPrint SalesOrderToPrint
        {
            get
            {
                return _salesOrderToPrint;
            }

            set
            {
                _salesOrderToPrint = value;
            }
        }

        public PurchaseOrderToPrint PurchaseOrderToPrint
        {
            get
            {
                return _purchaseOrderToPrint;
            }

            set
            {
                _purchaseOrderToPrint = value;
            }
        }

        public OpenAuth OpenAuth
        {
            get
            {
                return _openAuth;
            }

            set
            {
                _openAuth = value;
            }
        }
    }

    [Serializable]
    public class BillsToPay
    {
        /// <summary>
        /// Read as an integer by BuildQueryString; 1 enables the section.
        /// </summary>
        public String Prefs { get; set; }
        /// <summary>
        /// Text substituted into this section's query template.
        /// </summary>
        public String DueDate { get; set; }
    }

    [Serializable]
    public class InvoicesDue
    {
        public String Prefs { get; set; }
        public String DueDate { get; set; }
    }

    [Serializable]
    public class UndepositedFunds
    {
        public String Prefs { get; set; }
        public String DueDate { get; set; }
    }

    [Serializable]
    public class ChecksToPrint
    {
        public String Prefs { get; set; }
        public String DueDate { get; set; }
    }

    [Serializable]
    public class PaychecksToPrint
    {
        public String Prefs { get; set; }
        public String DueDate { get; set; }
    }

    [Serializable]
    public class InvoicesToPrint
    {
        public String Prefs { get; set; }
        public String DueDate { get; set; }
    }

    [Serializable]
    public class CashSalesToPrint
    {
        public String Prefs { get; set; }
        public String DueDate { get; set; }
    }

    [Serializable]
    public class SalesOrderToPrint
    {
        public String Prefs { get; set; }
        public String DueDate { get; set; }
    }

    [Serializable]
    public class PurchaseOrderToPrint
    {
        public String Prefs { get; set; }
        public String DueDate { get; set; }
    }

    [Serializable]
    public class OpenAuth
    {
        public String Prefs { get; set; }
        public String DueDate { get; set; }
    }

    #endregion
}
