/*
 * Works out each sync service's URL afresh on every read: first the QBEnvironment setting keyed by
 * the service's name, then the built-in production table. Nothing is cached, so a changed setting
 * shows on the next read.
 */
namespace Intuit.IntuitSyncManager.SyncServicesConfig
{
    using System.Collections.Generic;

    /// <summary>
    /// The URL of each sync service: the QBEnvironment setting named like the service (for example
    /// "GetTokenAPI=http://127.0.0.1:8112/token"), else the production URL, else "".
    /// </summary>
    public class EnvConfig
    {
        private static readonly EnvConfig current = new EnvConfig();

        private static readonly Dictionary<SyncService, string> productionUrls = new Dictionary<SyncService, string>
        {
            { SyncService.IDSBase, "https://services.example/" },
            { SyncService.GetAppAPI, "https://appcenter.example/api/v1/apps" },
            { SyncService.GetTokenAPI, "https://appcenter.example/api/v1/token" },
            { SyncService.HydrateAPI, "https://appcenter.example/hydrate?token=" },
            { SyncService.QBTrackAPI, "https://appcenter.example/api/v1/track" },
        };

        public static EnvConfig Current
        {
            get { return current; }
        }

        public string this[SyncService service]
        {
            get
            {
                ManagedCommon.QBEnvironment.QBEnvironment environment = ManagedCommon.QBEnvironment.QBEnvironment.CreateQBEnvironment();
                // ToString gives the enum member's name, so renaming a SyncService member changes
                // the setting key it reads.
                string url = environment != null ? environment.ReadBaseURLForKey(service.ToString()) : string.Empty;
                if (string.IsNullOrEmpty(url))
                {
                    // For a service missing from the table, TryGetValue sets url to null, and the
                    // return below turns that null into "".
                    productionUrls.TryGetValue(service, out url);
                }
                return url ?? string.Empty;
            }
        }
    }
}
