namespace Intuit.IntuitSyncManager.SyncManagerServiceCommonTypes
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// A sync progress update that the sync manager sends to its clients through the callback
    /// contract.
    /// </summary>
    [DataContract]
    public class SyncProgressEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Why the sync manager is shutting down, as sent to its clients through the callback contract.
    /// </summary>
    [DataContract]
    public enum SyncManagerShutDownReason
    {
    }
}
