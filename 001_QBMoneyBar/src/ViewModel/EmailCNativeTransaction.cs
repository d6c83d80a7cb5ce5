namespace QBMoneyBar.ViewModel
{
    using ManagedCommon.Utils.Tracing;
    using QBMoneyBar.Items;
    using System.Runtime.InteropServices;
    using System.Windows;
    using ManagedCommon.Utils;
    using QBMoneyBar.Utils;

    /// <summary>
    /// The marshalled layout passes the record ids as a SafeArray of 32-bit ints and the types as a
    /// SafeArray of BSTRs.
    /// </summary>
    internal struct EmailCNativeTransaction
    {        
        // NOTE: This array is (or should) always array of 32bit. The order should be
        // dbRecordId, dbRecordId, dbRecordId, ...., dbRecordId
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_I4)]
        public int[] mDBRecordIds;
        /// <summary>
        /// Kept separately from the array, so whoever fills the struct sets it along with
        /// mDBRecordIds.
        /// </summary>
        public int mDBRecordIdCount;

        /// <summary>
        /// This specifies that all the record ids given belongs to the given transaction type only. 
        /// (To reduce the P/Invoke cost to its minimum)
        /// </summary>
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)]
        public string[] mTransactionTypes;
        /// <summary>
        /// Kept separately from the array, so it is set along with mTransactionTypes.
        /// </summary>
        public int mTransactionTypeCount;
    };
}
