namespace Intuit.IntuitSyncManager.SyncManagerServiceCommonTypes.Interfaces
{
    using System.Security.Permissions;
    using System.ServiceModel;

    /// <summary>
    /// Service contract for the sync manager communicating with the coponents
    /// </summary>
    public interface ISyncManagerServiceCallback
    {
        /// <summary>
        /// Callback registered by the client with the sync manager to communicate sync progress, to clients
        /// </summary>
        /// <param name="syncProgressInfo">Sync progress update</param>
        [OperationContract(IsOneWay = true)]
        void OnUpdateReceived(SyncProgressEventArgs syncProgressInfo);

        /// <summary>
        /// If the Sync manager is shutting down this callback will be invoked
        /// </summary>
        /// <param name="reason">reason to shutdown</param>
        [OperationContract(IsOneWay = true)]
        void OnSyncManagerShuttingDown(SyncManagerShutDownReason reason);
    }
}
