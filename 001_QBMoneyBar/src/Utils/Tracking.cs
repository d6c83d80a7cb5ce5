/*
 * Reports feature-usage events to the native FeaturesBridge.DLL. TrackEvent casts a TrackingCode
 * to ulong and passes it to the P/Invoke export TrackFormObjEvent. It catches any exception, such
 * as a DllNotFoundException when the library cannot be loaded, and writes it to the debug trace so
 * a tracking failure does not reach the caller. The same library also exposes
 * GetDBConnectionString.
 */
using System.Runtime.InteropServices;
using System;

using ManagedCommon.Utils.Tracing;

namespace QBMoneyBar.Utils
{
    class Constant
    {
        public Constant()
        {}

        // These value are use to track information required to measure the usage of features 
        public enum TrackingCode : ulong
        {
            /// <summary>
            /// Later members count up by one from 151, so EstimateBlock_Clicked is 152 and
            /// TransactionHistoryFromIncomeTracker_Clicked is 178. Inserting or reordering members
            /// changes every code after that point.
            /// </summary>
            IncomeTracker_Loaded = 151,
            EstimateBlock_Clicked,
            InvoiceBlock_Clicked,
            SalesOrderBlock_Clicked,
            OverdueBlock_Clicked,
            PaidBlock_Clicked,
            BatchActionInvoiceButton_Clicked,
            ActionButton_Clicked,
            BatchActionCreditMemoButton_Clicked,
            BatchActionSalesOrderButton_Clicked,
            BatchActionSalesReceiptButton_Clicked,
            BatchActionButton_Clicked,
            ShowAllButton_Clicked,
            CustomerComboBox_Clicked,
            TypeComboBox_Clicked,
            StatusComboBox_Clicked,
            DateFilterComboBox_Clicked,
            IndividualPrint_Clicked,
            IndividualEmail_Clicked,
            CreateInvoice_Clicked,
            CreateEstimate_Clicked,
            CreateSalesOrder_Clicked,
            CreateSalesReceipt_Clicked,
            CreateStatementCharges_Clicked,
            CreateReceivePayments_Clicked,
            CreateCreditMemo_Clicked,
            TransactionJournalFromIncomeTracker_Clicked,
            TransactionHistoryFromIncomeTracker_Clicked,
        }
    }

    class FEATURESBRIDGE
    {
        [DllImport("FeaturesBridge.DLL")]
        public static extern void TrackFormObjEvent(ulong code);

        /// <summary>
        /// The company database's connection string, as the core gives it.
        /// </summary>
        [DllImport("FeaturesBridge.DLL")]
        public static extern string GetDBConnectionString();
    }

    class Tracking
    {
        public Tracking()
        {}

        public static void TrackEvent(Constant.TrackingCode code)
        {
            try
            {
                FEATURESBRIDGE.TrackFormObjEvent((ulong)code);
            }
            catch(Exception ex)
            {
                // The exception is only logged; the caller gets no signal that the event was not
                // recorded.
                TraceMessage.Debug(ex.ToString());
            }
        }
    }
}
