using System;
using System.Net;
using Intuit.IntuitSyncManager.SyncManagerServiceCommonTypes;
using SetUp.QIM;

namespace LeftNavigationPane.MyApplications.Model
{
    /// <summary>
    /// The My Apps parts' access to the sign-in service (the identity manager) and the network.
    /// </summary>
    public static class QIMWrapper
    {
        private const string ConnectionCheckHost = "www.google.com";

        /// <summary>
        /// True when a well-known host name resolves.
        /// </summary>
        public static bool IsInternetConnectionAvailable()
        {
            try
            {
                Dns.GetHostEntry(ConnectionCheckHost);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool IsIPPUp()
        {
            return QBIdentityManager.Instance.IsIPPUp;
        }

        public static bool IsSyncSetup()
        {
            return QBIdentityManager.Instance.IsSyncSetup;
        }

        public static void StartSync()
        {
            QBIdentityManager.Instance.StartSync();
        }

        public static string GetOpaqueToken()
        {
            return QBIdentityManager.Instance.OpaqueToken;
        }

        /// <summary>
        /// Null when no user is signed in or remembered.
        /// </summary>
        public static OAuthCredentials GetOauthToken()
        {
            return QBIdentityManager.Instance.GetOauthTokens();
        }

        public static string GetRealmId()
        {
            return QBIdentityManager.Instance.RealmId;
        }

        /// <summary>
        /// Runs the catch-all sign-in flow over the given window; true when it signed the user in.
        /// </summary>
        public static bool CallCatchAll(IntPtr parentHwnd)
        {
            return QBIdentityManager.Instance.CatchAll(parentHwnd);
        }

        /// <summary>
        /// True when the user signed in.
        /// </summary>
        public static bool CallSignIn()
        {
            return QBIdentityManager.Instance.SignIn();
        }

        public static void SignOut()
        {
            QBIdentityManager.Instance.SignOut();
        }

        public static void LoadIPPCredentials()
        {
            if (!QBIdentityManager.Instance.LoadIPPCredentials())
                ManagedCommon.Utils.Tracing.TraceMessage.Error("QIMWrapper: no IPP credentials after sign-in");
        }

        public static string GetSignedInUserName()
        {
            return QBIdentityManager.Instance.UserName;
        }

        public static string GetLastSyncTime()
        {
            return QBIdentityManager.Instance.LastSyncTime;
        }

        public static bool IsAdminUser()
        {
            return QBIdentityManager.Instance.IsAdmin;
        }

        public static string GetUserFirstName()
        {
            return QBIdentityManager.Instance.FirstName;
        }

        public static string GetUserLastName()
        {
            return QBIdentityManager.Instance.LastName;
        }
    }
}
