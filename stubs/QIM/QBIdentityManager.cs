// Stand-in for the product's sign-in service, SetUp.QIM's identity manager; not the real service.
// It keeps the user's sign-in in the "Key=Value" file that QIM_SETTINGS names (QIM.ini beside this
// assembly when unset), read on every call: Started, SignedIn, StrongHint (a remembered user who
// must sign in again), CatchAll (the account needs the catch-all flow), IPPUp (true when unset),
// UserName, FirstName, LastName, IsAdmin, LastSyncTime, SyncSetup, OpaqueToken, RealmId and the
// tokens ConsumerKey, ConsumerSecret, AccessToken, AccessSecret. No file, or Started unset, means
// the service has not started. Sign-in, sign-out and sync write the file back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Intuit.IntuitSyncManager.SyncManagerServiceCommonTypes;

namespace SetUp.QIM
{
    public class QBIdentityManager
    {
        private static readonly QBIdentityManager instance = new QBIdentityManager();

        // The app list reads the file on a background thread while sign-in and sign-out write it.
        private static readonly object fileLock = new object();

        public static QBIdentityManager Instance
        {
            get { return instance; }
        }

        private static string SettingsPath
        {
            get { return Environment.GetEnvironmentVariable("QIM_SETTINGS") ?? Path.Combine(Path.GetDirectoryName(typeof(QBIdentityManager).Assembly.Location), "QIM.ini"); }
        }

        private static Dictionary<string, string> Read()
        {
            Dictionary<string, string> settings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            lock (fileLock)
            {
                if (File.Exists(SettingsPath))
                {
                    foreach (string line in File.ReadAllLines(SettingsPath).Where(l => l.Contains('=')))
                        settings[line.Substring(0, line.IndexOf('=')).Trim()] = line.Substring(line.IndexOf('=') + 1).Trim();
                }
            }
            return settings;
        }

        private static void Write(params string[] changes)
        {
            lock (fileLock)
            {
                Dictionary<string, string> settings = Read();
                for (int i = 0; i < changes.Length; i += 2)
                    settings[changes[i]] = changes[i + 1];
                File.WriteAllLines(SettingsPath, settings.Select(s => s.Key + "=" + s.Value));
            }
        }

        private static string Get(string key)
        {
            string value;
            return Read().TryGetValue(key, out value) ? value : string.Empty;
        }

        private static bool Flag(string key)
        {
            return Get(key).Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        public bool IsStarted
        {
            get { return File.Exists(SettingsPath) && Flag("Started"); }
        }

        public bool IsSignedIn
        {
            get { return Flag("SignedIn"); }
        }

        public bool IsStrongHint
        {
            get { return !IsSignedIn && Flag("StrongHint"); }
        }

        public bool IsCatchAllRequired
        {
            get { return !IsSignedIn && Flag("CatchAll"); }
        }

        public bool IsIPPUp
        {
            get { return !Get("IPPUp").Equals("false", StringComparison.OrdinalIgnoreCase); }
        }

        public bool IsSyncSetup
        {
            get { return Flag("SyncSetup"); }
        }

        /// <summary>
        /// The user's name, admin flag and tokens are known while signed in or remembered.
        /// </summary>
        private bool HasUser
        {
            get { return IsSignedIn || IsStrongHint; }
        }

        public string UserName
        {
            get { return HasUser ? Get("UserName") : string.Empty; }
        }

        public string FirstName
        {
            get { return HasUser ? Get("FirstName") : string.Empty; }
        }

        public string LastName
        {
            get { return HasUser ? Get("LastName") : string.Empty; }
        }

        public bool IsAdmin
        {
            get { return HasUser && Flag("IsAdmin"); }
        }

        public string LastSyncTime
        {
            get { return Get("LastSyncTime"); }
        }

        public string OpaqueToken
        {
            get { return HasUser ? Get("OpaqueToken") : string.Empty; }
        }

        public string RealmId
        {
            get { return Get("RealmId"); }
        }

        /// <summary>
        /// Null unless a user is signed in or remembered.
        /// </summary>
        public OAuthCredentials GetOauthTokens()
        {
            if (!HasUser)
                return null;
            return new OAuthCredentials { ConsumerKey = Get("ConsumerKey"), ConsumerKeySecret = Get("ConsumerSecret"), AccessKey = Get("AccessToken"), AccessKeySecret = Get("AccessSecret") };
        }

        /// <summary>
        /// True when the tokens of a signed-in or remembered user are there.
        /// </summary>
        public bool LoadIPPCredentials()
        {
            OAuthCredentials tokens = GetOauthTokens();
            return tokens != null && !string.IsNullOrEmpty(tokens.AccessKey);
        }

        /// <summary>
        /// Signs in the account the file names; false when it names none.
        /// </summary>
        public bool SignIn()
        {
            if (string.IsNullOrEmpty(Get("UserName")))
                return false;
            Write("SignedIn", "true", "StrongHint", "false", "CatchAll", "false");
            return true;
        }

        /// <summary>
        /// The catch-all flow (shown over the owner window) ends with the account signed in.
        /// </summary>
        public bool CatchAll(IntPtr owner)
        {
            return SignIn();
        }

        public void SignOut()
        {
            Write("SignedIn", "false", "StrongHint", "false");
        }

        public void StartSync()
        {
            Write("SyncSetup", "true", "LastSyncTime", DateTime.Now.ToString("g"));
        }
    }
}
