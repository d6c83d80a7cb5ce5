/*
 * Gives the view and view model a static entry into loading the panel's data and closing it. Every
 * call goes through the Data property to the shared instance, so this class holds no state of its
 * own.
 */
namespace QBMoneyBar.DataAccess.QBMoneyBarEntityFactory
{
    /// <summary>
    /// The static form in which the view and view model call the data-access façade: each member
    /// forwards to the shared DataAccess.QBMoneyBarEstimateEntityData instance.
    /// </summary>
    public static class QBMoneyBarEstimateEntityData
    {
        /// <summary>
        /// Reads Instance on each access rather than keeping a reference.
        /// </summary>
        private static DataAccess.QBMoneyBarEstimateEntityData Data
        {
            get { return DataAccess.QBMoneyBarEstimateEntityData.Instance; }
        }

        public static void LoadMoneyBarEntityData() { Data.LoadMoneyBarEntityData(); }

        public static void LoadMoneyBarCustomerData() { Data.LoadMoneyBarCustomerData(); }

        /// <summary>
        /// Passes the instance's result back unchanged to the caller.
        /// </summary>
        public static bool LoadRemainingMoneybarGridData() { return Data.LoadRemainingMoneybarGridData(); }

        public static void LoadAllEstimates() { Data.LoadAllEstimates(); }

        public static void LoadAllInvoices() { Data.LoadAllInvoices(); }

        public static void LoadAllPaidTxn() { Data.LoadAllPaidTxn(); }

        public static void LoadAllOverdueInvoices() { Data.LoadAllOverdueInvoices(); }

        public static void LoadAllSalesOrder() { Data.LoadAllSalesOrder(); }

        public static void CloseMoneybar() { Data.CloseMoneybar(); }

        public static void ReleaseMoneyBarEntityFactory() { Data.ReleaseMoneyBarEntityFactory(); }
    }
}
