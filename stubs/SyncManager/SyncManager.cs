// Stand-in for the Sync Manager service (a separate service, not here) and for the set-up
// library's check of it. Both answer from the settings file that the environment variable
// SYNCMANAGER_SETTINGS names (SyncManager.ini in the working folder when unset): one line per
// company file in sync, "CompanyFile=ErrorMessage", the message empty when its last sync went well.
using System;
using System.Collections.Generic;
using System.IO;

namespace Intuit.IntuitSyncManager.SyncManagerServiceConsumer
{
    /// <summary>
    /// What the Sync Manager knows of a company file.
    /// </summary>
    public class SyncFileInfo
    {
        public string ErrorMessage { get; set; }
    }

    /// <summary>
    /// The client of the Sync Manager service.
    /// </summary>
    public class SyncManagerServiceClient : IDisposable
    {
        /// <summary>
        /// Null when the file is not in sync.
        /// </summary>
        public SyncFileInfo GetFileInfo(string companyFile)
        {
            string message;
            return SyncSettings.Read().TryGetValue(companyFile, out message) ? new SyncFileInfo { ErrorMessage = message } : null;
        }

        public void Dispose()
        {
        }
    }

    static class SyncSettings
    {
        public static Dictionary<string, string> Read()
        {
            var files = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            string path = Environment.GetEnvironmentVariable("SYNCMANAGER_SETTINGS");
            path = string.IsNullOrEmpty(path) ? "SyncManager.ini" : path;
            if (File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    int separator = line.IndexOf('=');
                    if (separator > 0)
                        files[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
                }
            }
            return files;
        }
    }
}

namespace SetUp.IPPAPIs
{
    using Intuit.IntuitSyncManager.SyncManagerServiceConsumer;

    public static class IPPOperationMgr
    {
        /// <summary>
        /// True when the company file is set up for sync.
        /// </summary>
        public static bool IsAlreadyInSync(string companyFile)
        {
            return companyFile != null && SyncSettings.Read().ContainsKey(companyFile);
        }
    }
}
