namespace Intuit.IntuitSyncManager.SyncManagerServiceCommonTypes
{
    /// <summary>
    /// The signed-in user's OAuth 1.0a keys and tokens for the online services.
    /// </summary>
    public class OAuthCredentials
    {
        public string ConsumerKey { get; set; }

        public string ConsumerKeySecret { get; set; }

        public string AccessKey { get; set; }

        public string AccessKeySecret { get; set; }
    }
}
