using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Web;
using System.Windows.Input;
using System.Windows.Interop;
using Intuit.IntuitSyncManager.SyncServicesConfig;
using LeftNavigationPane.MyApplications.Model;
using LeftNavigationPane.MyApplications.View;
using LeftNavigationPane.QBShortCuts.Model;
using ManagedCommon.QBEnvironment;
using ManagedCommon.Utils;
using ManagedCommon.Utils.Tracing;

namespace LeftNavigationPane.MyApplications.ViewModel
{
    /// <summary>
    /// A state with a known user and tokens (signed in, or remembered): the app list, the app
    /// services' tokens and launches, sync and sign-out.
    /// </summary>
    public class SignedInLikeState : LoginState
    {
        private const string IAMHydrationKey = "IAMHydration";
        private const string IAMHydrationProductionUrl = "https://accounts.example/v1/hydration";

        protected ProxyToQb m_ProxyToQB = new ProxyToQb();

        // The pane's commands, set by the states that offer them.
        protected ICommand _openMyAppCommand;
        protected ICommand _openRecoAppCommand;
        protected ICommand _accountSettingsCommand;
        protected ICommand _openAppCenterCommand;
        protected ICommand _syncNowCommand;
        protected ObservableCollectionEx<ShortcutItem> _currentShortcutsAppList = new ObservableCollectionEx<ShortcutItem>();

        // The app services, from the QBEnvironment settings (else production).
        protected string appUrl = EnvConfig.Current[SyncService.GetAppAPI];
        protected string tokenUrl = EnvConfig.Current[SyncService.GetTokenAPI];
        protected string hydrateUrl = EnvConfig.Current[SyncService.HydrateAPI];
        protected string trackUrl = EnvConfig.Current[SyncService.QBTrackAPI];
        protected string IAMHydrationUrl = ReadIAMHydrationUrl();

        // The app-list request and the worker that sends it.
        protected string requestStr;
        protected BackgroundWorker bgWorker = new BackgroundWorker();

        // The app card: the page it shows, its accept button and the user's answer.
        protected string RecoAppActivationUrl;
        protected string RecoAppButtonName;
        protected bool IsAppLaunchAgree;

        public SignedInLikeState(ILoginStateContext stateContext)
            : base(stateContext)
        {
        }

        private static string ReadIAMHydrationUrl()
        {
            QBEnvironment environment = QBEnvironment.CreateQBEnvironment();
            string url = environment != null ? environment.ReadBaseURLForKey(IAMHydrationKey) : string.Empty;
            return string.IsNullOrEmpty(url) ? IAMHydrationProductionUrl : url;
        }

        public void OnSignOutCommandExecuted(object parameter)
        {
            QIMWrapper.SignOut();
            HandleState();
        }

        protected void HandleSyncNowCommand()
        {
            QIMWrapper.StartSync();
        }

        protected void HandleManageAccountSettings()
        {
            LaunchAppsForAppContext(null, SessionAppContext.AccountMgmt);
        }

        /// <summary>
        /// Starts loading the app list; states without one have nothing to load.
        /// </summary>
        public virtual void PopulateAppList()
        {
        }

        public virtual void LaunchConflictResolutionToolWithHydration(LaunchType urlLaunchType)
        {
        }

        /// <summary>
        /// Reloads the app list when the refresh timer asks for it.
        /// </summary>
        public override void Refresh()
        {
            if (isRefreshMandatory)
            {
                isRefreshMandatory = false;
                lastRefreshTime = DateTime.Now.Ticks;
                PopulateAppList();
            }
        }

        /// <summary>
        /// After a launch or purchase the app list may change soon: the next refreshes come at the
        /// short interval again.
        /// </summary>
        protected void SetNextRefreshTime()
        {
            lastRefreshTime = DateTime.Now.Ticks;
            refreshCount = 0;
            refreshIntervalSeconds = nextRefreshIntervalSeconds = MyAppsMetadata._RefreshAppsSecondIntervalSeconds;
            if (m_context.Timer != null)
                m_context.Timer.Interval = TimeSpan.FromSeconds(MyAppsMetadata._RefreshAppsSecondIntervalSeconds);
        }

        protected string PrepareRequest()
        {
            return XmlParser.GetXmlPacket(new AppListRequest { RealmId = QIMWrapper.GetRealmId(), CompanyType = CompanyDesc.QBD });
        }

        protected void ExecuteAsync(DoWorkEventHandler doWork, RunWorkerCompletedEventHandler completed, BackgroundWorker worker)
        {
            worker.DoWork += doWork;
            worker.RunWorkerCompleted += completed;
            worker.RunWorkerAsync();
        }

        protected void ReleaseAsync(DoWorkEventHandler doWork, RunWorkerCompletedEventHandler completed, BackgroundWorker worker)
        {
            worker.DoWork -= doWork;
            worker.RunWorkerCompleted -= completed;
        }

        /// <summary>
        /// Takes the app list from the app services' reply and, when it changed, tells the login
        /// context (HomeBase's tiles follow it).
        /// </summary>
        protected void BuildUI(string response)
        {
            AppListResponse apps = XmlParser.GetXmlDeserializedObject<AppListResponse>(response);
            ApplicationInfo[] subscribed = apps.SubscribedApps ?? new ApplicationInfo[0];
            ApplicationInfo[] recommended = apps.RecoApps ?? new ApplicationInfo[0];
            bool subscribedChanged = !SameApps(SubscribedApps, subscribed);
            bool changed = subscribedChanged || !SameApps(RecoApps, recommended);
            SubscribedApps = subscribed;
            RecoApps = recommended;
            if (changed && m_context != null && m_context.AppChangeCallBack != null)
            {
                m_context.AppChangeCallBack(subscribedChanged);
            }
        }

        private static bool SameApps(IEnumerable<ApplicationInfo> before, IEnumerable<ApplicationInfo> after)
        {
            return before != null && before.Select(app => app.MasterAppId + "/" + app.RealmId).SequenceEqual(after.Select(app => app.MasterAppId + "/" + app.RealmId));
        }

        protected Dictionary<string, string> GetDictionaryForAppContext(ApplicationInfo appInfo, SessionAppContext appContext)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string> { { MyAppsMetadata._AppContext, appContext.ToString() } };
            if (appInfo != null)
            {
                parameters[MyAppsMetadata._MasterAppId] = appInfo.MasterAppId;
                if (!string.IsNullOrEmpty(appInfo.AppId))
                    parameters[MyAppsMetadata._AppId] = appInfo.AppId;
            }
            parameters[MyAppsMetadata._RealmId] = appInfo != null && !string.IsNullOrEmpty(appInfo.RealmId) ? appInfo.RealmId : QIMWrapper.GetRealmId();
            return parameters;
        }

        protected string BuildGetTokenRequest(Dictionary<string, string> parameters)
        {
            return tokenUrl + (tokenUrl.Contains("?") ? "&" : "?") + string.Join("&", parameters.Select(p => p.Key + "=" + Uri.EscapeDataString(p.Value ?? "")));
        }

        /// <summary>
        /// GETs the URL signed with the user's tokens; "" when it fails.
        /// </summary>
        protected string SendGetRequestandGetToken(string requestUrl)
        {
            try
            {
                Dictionary<string, string> oAuthParams = new Dictionary<string, string>
                {
                    { MyAppsMetadata._xoauth_opaque_token, QIMWrapper.GetOpaqueToken() },
                    { MyAppsMetadata._xoauth_license_number, licenseNumber }
                };
                return new SetUp.Utils.OAuthWebRequestProcessor(QIMWrapper.GetOauthToken()).SendWebRequest(requestUrl, "GET", string.Empty, oAuthParams);
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Exception in SendGetRequestandGetToken: " + ex);
                return string.Empty;
            }
        }

        protected TokenResponse GetTokenResponse(string response)
        {
            return XmlParser.GetXmlDeserializedObject<TokenResponse>(response);
        }

        /// <summary>
        /// The core's browser command for the hydrate URL with the (URL-encoded) token.
        /// </summary>
        protected string BuildHydratedQBCommand(string token, LaunchType urlLaunchType)
        {
            string command = "qbw:browser?url=" + hydrateUrl + token + "&browserSize=fullClient&HideURL=y&unique=y";
            return urlLaunchType == LaunchType.EXTERNAL_BROWSER ? command + "&external=Y" : command;
        }

        /// <summary>
        /// Gets a token for the app (or none) in the given context and opens it in the core's browser.
        /// </summary>
        protected void LaunchAppsForAppContext(ApplicationInfo appInfo, SessionAppContext appContext)
        {
            string response = SendGetRequestandGetToken(BuildGetTokenRequest(GetDictionaryForAppContext(appInfo, appContext)));
            if (!string.IsNullOrEmpty(response))
            {
                string token = HttpUtility.UrlEncode(GetTokenResponse(response).Token);
                m_ProxyToQB.ExecQBCommand(BuildHydratedQBCommand(token, LaunchType.INTERNAL_BROWSER));
            }
        }

        /// <summary>
        /// Tells the app services that the user declined the app card in this context.
        /// </summary>
        protected void TrackServerSide(string appContext, string masterAppId)
        {
            SendGetRequestandGetToken(trackUrl + "?Event=AppCardDeclined&" + MyAppsMetadata._AppContext + "=" + Uri.EscapeDataString(appContext ?? "") +
                                      "&" + MyAppsMetadata._MasterAppId + "=" + Uri.EscapeDataString(masterAppId ?? ""));
        }

        /// <summary>
        /// Shows the app card (RecoAppActivationUrl, with RecoAppButtonName to accept) over the
        /// product's window; IsAppLaunchAgree tells whether the user accepted.
        /// </summary>
        protected void LaunchWPFWindow()
        {
            AppCardWindow card = new AppCardWindow(RecoAppActivationUrl, RecoAppButtonName);
            new WindowInteropHelper(card).Owner = m_context.ParentHwnd;
            IsAppLaunchAgree = card.ShowDialog() == true;
        }
    }
}
