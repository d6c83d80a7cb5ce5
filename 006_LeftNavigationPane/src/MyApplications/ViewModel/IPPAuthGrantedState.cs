/*
 * Carries out one app-access command for a signed-in user, driven by the IPPCommandData passed to
 * the constructor. ExecutePreSignInCommand shows the app card for purchase and activation contexts
 * and returns whether the user agreed. ExecuteCommand logs a tracking event and then either
 * launches the app or runs a generic command. Launching asks the token service for a token,
 * URL-encodes it, and hands a qbw:browser command to ProxyToQb. ExecuteIAMCommand and
 * FetchHydratedUrl instead ask the IAM hydration service to turn the command's URL into a hydrated
 * URL. The handlers catch and trace their own exceptions rather than throwing them.
 */
using ManagedCommon.Utils;
using ManagedCommon.Utils.Tracing;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using System.Web.Script.Serialization;
using LeftNavigationPane.MyApplications.Model;
using LeftNavigationPane.Utils;

namespace LeftNavigationPane.MyApplications.ViewModel
{
    /// <summary>
    /// Adds only the m_commandData field to what it inherits; the dialogs, the consent window, the
    /// token URLs and IsAppLaunchAgree come from SignInState and its bases.
    /// </summary>
    public class IPPAuthGrantedState : SignInState, IIPPAppBaseState
    {

        /// <summary>
        /// Set once by the constructor but changed afterwards: the launch paths add parameters to
        /// it with AddParam before building requests from it.
        /// </summary>
        protected IPPCommandData m_commandData;

        public IPPAuthGrantedState(ILoginStateContext context, IPPCommandData data) : base(context)
        {
            m_commandData = data;
        }

        /// <summary>
        /// Returns true only when the command may go on: AppPurchase and AppActivation defer to
        /// LaunchAppCard, while UserDefined, AppLaunch and every other context, including AppCenter
        /// and AccountMgmt, return false without showing anything.
        /// </summary>
        public bool ExecutePreSignInCommand()
        {
            switch (m_commandData.m_context)
            {
                case LeftNavigationPane.Utils.Context.AppPurchase:
                case LeftNavigationPane.Utils.Context.AppActivation:
                    return LaunchAppCard();
                case LeftNavigationPane.Utils.Context.UserDefined:
                case LeftNavigationPane.Utils.Context.AppLaunch:
                default:
                    return false;
            }
        }

        public void ExecuteCommand()
        {
            // Tracking runs before dispatch and swallows its own errors, so a failed lookup or
            // tracking call does not stop the launch.
            LogCommand();
            // Purchase and activation go through the connectivity and realm checks of
            // HandleAppCommand. Launch, app center, account and user-defined contexts skip those
            // checks and go straight to the token or QB-command path. Any other context does
            // nothing.
            switch (m_commandData.m_context)
            {
                case LeftNavigationPane.Utils.Context.AppPurchase:
                case LeftNavigationPane.Utils.Context.AppActivation:
                    HandleAppCommand();
                    break;
                case LeftNavigationPane.Utils.Context.AppLaunch:
                case LeftNavigationPane.Utils.Context.AppCenter:
                case LeftNavigationPane.Utils.Context.AccountMgmt:
                case LeftNavigationPane.Utils.Context.UserDefined:
                    HandleGenericCommand();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Opens m_strAppUrl either as given or after hydration. Non-https URLs are used unchanged;
        /// https URLs are first sent to the IAM hydration service, and an empty reply falls back to
        /// the raw URL. In every case m_Isredirect chooses between executing a qbw:browser command
        /// from BuildQBCommandForUrl and opening the URL through ProxyToQb.LaunchQBInternalBrowser.
        /// </summary>
        public void ExecuteIAMCommand()
        {
            // This guard also keeps IsHttps from seeing an empty string, on which its Substring
            // call would throw.
            if (string.IsNullOrEmpty(m_commandData.m_strAppUrl))
            {
                TraceMessage.Error("Error in IAMHydration: Empty url");
                return;
            }
            try
            {
                ProxyToQb proxyToQB = new ProxyToQb();
                // IsHttps throws for a non-empty URL that has no colon; the catch below traces
                // that, and nothing opens.
                if (!IsHttps(m_commandData.m_strAppUrl))
                {
                    if (m_commandData.m_Isredirect)
                    {
                        string hydratedQBCommand = this.BuildQBCommandForUrl(m_commandData.m_strAppUrl);
                        proxyToQB.ExecQBCommand(hydratedQBCommand);
                    }
                    else
                    {
                        proxyToQB.LaunchQBInternalBrowser(m_commandData.m_strAppUrl, string.Empty);
                    }
                }
                else
                {
                    // The request is built by GetTokenRequest with IAMHydrationUrl as its base,
                    // unlike FetchHydratedUrl, which builds its own target_url query.
                    string strGetTokenRequest = m_commandData.GetTokenRequest(IAMHydrationUrl);
                    string tokenResponse = SendGetRequest(strGetTokenRequest);
                    // SendGetRequest returns an empty string on failure, so the else branch covers
                    // both a failed call and an empty reply and uses the unhydrated URL.
                    if (!string.IsNullOrEmpty(tokenResponse))
                    {
                        JavaScriptSerializer JSONDeSerializer = new JavaScriptSerializer();
                        // Only hydrationURL is read from the JSON; a reply without that key leaves
                        // it null.
                        HydrationResponse hydration = JSONDeSerializer.Deserialize<HydrationResponse>(tokenResponse);
                        if (m_commandData.m_Isredirect)
                        {
                            // The raw JSON response is passed in, not hydration; this overload
                            // parses it again for hydrationURL.
                            string hydratedQBCommand = this.BuildQBCommand(tokenResponse);
                            proxyToQB.ExecQBCommand(hydratedQBCommand);
                        }
                        else
                        {
                            proxyToQB.LaunchQBInternalBrowser(hydration.hydrationURL, string.Empty);
                        }
                    }
                    else
                    {
                        if (m_commandData.m_Isredirect)
                        {
                            string hydratedQBCommand = this.BuildQBCommandForUrl(m_commandData.m_strAppUrl);
                            proxyToQB.ExecQBCommand(hydratedQBCommand);
                        }
                        else
                        {
                            proxyToQB.LaunchQBInternalBrowser(m_commandData.m_strAppUrl, string.Empty);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Error in IAMHydration: " + ex);
            }
        }


        /// <summary>
        /// Returns the hydrated URL instead of opening it. strHydratedUrl is assigned on every
        /// path: it gets the hydrated URL when the status equals MyAppsMetadata._httpStatusOK or
        /// _httpStatusFoundrorRedirect, and an empty string otherwise, including for an empty input
        /// URL or any exception.
        /// </summary>
        public void FetchHydratedUrl(out string strHydratedUrl)
        {
            if (string.IsNullOrEmpty(m_commandData.m_strAppUrl))
            {
                TraceMessage.Error("Error in IAMHydration: Empty url");
                strHydratedUrl = string.Empty;
                return;
            }
            try
            {
                string strGetTokenRequest = IAMHydrationUrl + "?target_url=" + HttpUtility.UrlEncode(m_commandData.m_strAppUrl);
                // SendGetRequest sets this to Unauthorized again before sending and returns an
                // empty string on exceptions, so the check below sees only what the web request
                // handler reported.
                HttpStatusCode responseStatusCode = HttpStatusCode.Unauthorized;
                string tokenResponse = SendGetRequest(strGetTokenRequest, ref responseStatusCode);
                // Status codes are compared as integers with the two MyAppsMetadata constants; any
                // other code yields an empty URL, even if a body came back.
                if (MyAppsMetadata._httpStatusOK == Convert.ToInt32(responseStatusCode) || MyAppsMetadata._httpStatusFoundrorRedirect == Convert.ToInt32(responseStatusCode))
                {
                    JavaScriptSerializer JSONDeSerializer = new JavaScriptSerializer();
                    HydrationResponse hydration = JSONDeSerializer.Deserialize<HydrationResponse>(tokenResponse);
                    strHydratedUrl = hydration.hydrationURL;
                }
                else
                {
                    strHydratedUrl = string.Empty;
                }
            }
            catch (Exception ex)
            {
                strHydratedUrl = string.Empty;
                TraceMessage.Error("Error in IAMHydration: " + ex);
            }
        }

        /// <summary>
        /// JavaScriptSerializer fills the public field from the hydrationURL key of the service
        /// reply; a reply without that key leaves it null.
        /// </summary>
        private struct HydrationResponse
        {
            public string hydrationURL;
        }

        /// <summary>
        /// Asks the user to confirm before launching an app that has no realm. It returns true at
        /// once when the subscribed app already has a realm id. When the app has no realm and
        /// m_strAppUrl is set, it returns the answer from the consent window. It returns false when
        /// the offline or server-down dialog is declined, when the URL is empty, or on any
        /// exception. A declined answer is reported through TrackServerSide with the context name
        /// and MasterAppId.
        /// </summary>
        public bool LaunchAppCard()
        {
            try
            {
                // The || short-circuits, so the offline dialog appears only when there is no
                // connection, and its result decides whether to go on; the server-down check below
                // works the same way.
                if (QIMWrapper.IsInternetConnectionAvailable() || ShowOfflineDialog())
                {
                    if (QIMWrapper.IsIPPUp() || ShowServerDownDialog())
                    {
                        // HasNoRealmId also returns true when the app is not among the subscribed
                        // apps, so an unknown app gets the consent window.
                        if (HasNoRealmId())
                        {
                            if (!string.IsNullOrEmpty(m_commandData.m_strAppUrl))
                            {
                                RecoAppActivationUrl = m_commandData.m_strAppUrl;
                                RecoAppButtonName = m_commandData.m_strAction;
                                LaunchWPFWindow();
                                // IsAppLaunchAgree is read right after LaunchWPFWindow returns;
                                // this method does not assign it.
                                if (!IsAppLaunchAgree)
                                {
                                    TrackServerSide(m_commandData.m_contextName, m_commandData.GetStringValue("MasterAppId"));
                                }

                                return IsAppLaunchAgree;
                            }
                        }
                        else
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Error in LaunchAppCard: " + ex);
            }
            return false;
        }

        /// <summary>
        /// Launches a purchase or activation command after the same online, server and realm checks
        /// as LaunchAppCard, but without the consent window. For an app without a realm it also
        /// starts sync when sync is not set up, and calls SetNextRefreshTime after launching. For
        /// an app with a realm it only launches. Nothing launches when the app has no realm and
        /// m_strAppUrl is empty.
        /// </summary>
        public void HandleAppCommand()
        {            
            try
            {
                    if (QIMWrapper.IsInternetConnectionAvailable() || ShowOfflineDialog())
                    {
                        if (QIMWrapper.IsIPPUp() || ShowServerDownDialog())
                        {
                            if (HasNoRealmId())
                            {
                                if (!string.IsNullOrEmpty(m_commandData.m_strAppUrl))
                                {
                                    if (QIMWrapper.IsIPPUp() || ShowServerDownDialog())
                                    {
                                        if (!QIMWrapper.IsSyncSetup()) QIMWrapper.StartSync();
                                        this.LaunchAppsForAppContext();
                                        SetNextRefreshTime();
                                    }
                                }
                            }
                            else
                            {
                                this.LaunchAppsForAppContext();
                            }
                        }
                    }

            }
            catch (Exception ex)
            {
                TraceMessage.Error("Error in HandleAppCommand: " + ex);
            }
        }

        /// <summary>
        /// Runs commands whose contexts need no realm or consent checks; its steps are the same as
        /// those of LaunchAppsForAppContext.
        /// </summary>
        private void HandleGenericCommand()
        {
          try
            {
                // Execute QBCommand in case if it is HydratedQBCommand
                if (m_commandData.m_urlLaunchType == LaunchType.QBCMD)
                {
                    this.HandleQBCommandCase();
                }
                else
                {
                    // The context name, then the app and realm ids, are added first so they are on
                    // m_commandData when GetTokenRequest builds the request.
                    m_commandData.AddParam(MyAppsMetadata._AppContext, m_commandData.m_contextName);
                    AddAppIdAndRealmIdIfAvailable();
                    string strGetTokenRequest = m_commandData.GetTokenRequest(tokenUrl);
                    string tokenResponse = SendGetRequest(strGetTokenRequest);
                    if (!string.IsNullOrEmpty(tokenResponse))
                    {
                        var response = GetTokenResponse(tokenResponse);
                        // The token is URL-encoded because BuildQBCommand appends it to hydrateUrl
                        // inside the url= value of a qbw: command. An empty reply skips the launch
                        // entirely.
                        string token = HttpUtility.UrlEncode(response.Token);
                        string hydratedQBCommand = this.BuildQBCommand(token, m_commandData.m_urlLaunchType);
                        new ProxyToQb().ExecQBCommand(hydratedQBCommand);
                    }
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Error in HandleAppPurchase: " + ex);
            }

        }

        /// <summary>
        /// Used by both branches of HandleAppCommand. QBCMD launch types run HandleQBCommandCase;
        /// all other types fetch a token from tokenUrl and execute the hydrated browser command.
        /// </summary>
        private void LaunchAppsForAppContext()
        {
            try
            {
                // Execute QBCommand in case if it is HydratedQBCommand
                if (m_commandData.m_urlLaunchType == LaunchType.QBCMD)
                {
                    this.HandleQBCommandCase();
                }
                else
                {
                    m_commandData.AddParam(MyAppsMetadata._AppContext, m_commandData.m_contextName);
                    AddAppIdAndRealmIdIfAvailable();
                    string strGetTokenRequest = m_commandData.GetTokenRequest(tokenUrl);
                    string tokenResponse = SendGetRequest(strGetTokenRequest);
                    if (!string.IsNullOrEmpty(tokenResponse))
                    {
                        var response = GetTokenResponse(tokenResponse);
                        string token = HttpUtility.UrlEncode(response.Token);
                        string hydratedQBCommand = this.BuildQBCommand(token, m_commandData.m_urlLaunchType);
                        new ProxyToQb().ExecQBCommand(hydratedQBCommand);
                    }
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Error in LaunchAppsForAppContext:" + ex);
            }
        }

        /// <summary>
        /// Looks up the subscribed app whose MasterAppId matches the command's, using the current
        /// login context's state rather than this instance. Returns null when the id is empty, no
        /// apps are loaded, or none match. The cast throws if the current state is not a
        /// SignInState, and SingleOrDefault throws when two apps share the id; the callers' catch
        /// blocks handle both.
        /// </summary>
        private ApplicationInfo GetAppInfoForIPPCommand()
        {
            SignInState signInState = (SignInState)LoginStateFactory.GetCurrentContext().State;
            string strMasterAppID = m_commandData.GetStringValue(MyAppsMetadata._MasterAppId);
            if (!string.IsNullOrEmpty(strMasterAppID) && signInState.SubscribedApps != null)
            {
                return signInState.SubscribedApps.Where(x => x.MasterAppId == strMasterAppID).SingleOrDefault();
            }
            return null;
        }

        /// <summary>
        /// Returns false only when the matching subscribed app has a non-empty RealmId. A missing
        /// app, an empty realm, or any exception during the lookup yields true.
        /// </summary>
        protected virtual bool HasNoRealmId()
        {
            try
            {
                ApplicationInfo appInfo = GetAppInfoForIPPCommand();
                if (appInfo != null)
                {
                    return string.IsNullOrEmpty(appInfo.RealmId);
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Warning("Error while reading RealmId in StrongHintState::HasNoRealmId" + ex);
            }
            return true;
        }

        /// <summary>
        /// Sends one tracking string for activation, purchase and account contexts. For example, an
        /// AppPurchase for app title Books with MasterAppId 7 and AppId 9 sends "ippappaccess
        /// Event=SubscribedAppClicked State=SignIn MasterAppId=7 AppTitle=Books AppId=9".
        /// Activation omits AppId, and neither event is sent when the app is not among the
        /// subscribed apps.
        /// </summary>
        private void LogCommand()
        {
            switch (m_commandData.m_context)
            {                
                case LeftNavigationPane.Utils.Context.AppActivation:
                    try
                    {
                        ApplicationInfo appInfo = GetAppInfoForIPPCommand();
                        if (appInfo != null)
                        {
                            StringBuilder sb = new StringBuilder();
                            sb.Append("ippappaccess");
                            sb.Append(" Event=");
                            sb.Append("RecoAppClicked");
                            sb.Append(" ");
                            sb.Append("State=SignIn");
                            sb.Append(" MasterAppId=");
                            sb.Append(appInfo.MasterAppId);
                            sb.Append(" AppTitle=");
                            sb.Append(appInfo.AppName);
                            m_ProxyToQB.TrackLeftNavWPFStringEvents(sb.ToString());
                        }
                    }
                    catch (Exception ex)
                    {
                        // Tracking failures are traced at Info level only and do not stop the
                        // command.
                        TraceMessage.Info("Error while tracking AppActivation" + ex);
                    }
                    break;
                case LeftNavigationPane.Utils.Context.AppPurchase:
                    try
                    {
                        ApplicationInfo appInfo = GetAppInfoForIPPCommand();
                        if (appInfo != null)
                        {
                            StringBuilder sb = new StringBuilder();
                            sb.Append("ippappaccess");
                            sb.Append(" Event=");
                            sb.Append("SubscribedAppClicked");
                            sb.Append(" ");
                            sb.Append("State=SignIn");
                            sb.Append(" MasterAppId=");
                            sb.Append(appInfo.MasterAppId);
                            sb.Append(" AppTitle=");
                            sb.Append(appInfo.AppName);
                            sb.Append(" AppId=");
                            sb.Append(appInfo.AppId);                            
                            m_ProxyToQB.TrackLeftNavWPFStringEvents(sb.ToString());
                        }
                    }
                    catch (Exception ex)
                    {
                        TraceMessage.Info("Error while tracking AppPurchase" + ex);
                    }
                    break;
                case LeftNavigationPane.Utils.Context.AccountMgmt:
                    try
                    {
                        StringBuilder sb = new StringBuilder();
                        sb.Append("ippappaccess");
                        sb.Append(" Event=");
                        sb.Append("ManageAccountSettings");
                        sb.Append(" Source=AccountProfileButton State=SignIn");
                        m_ProxyToQB.TrackLeftNavWPFStringEvents(sb.ToString());
                    }
                    catch (Exception ex)
                    {
                        TraceMessage.Info("Error while tracking AccountMgmt" + ex);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Builds the browser command for a token-based launch. The token must already be
        /// URL-encoded, since it is appended as is. For example, with m_IsModal set, an external
        /// launch type and token abc, the url= value is hydrateUrl followed by abc, and the suffix
        /// is
        /// &amp;browserSize=fullClient&amp;HideURL=y&amp;unique=y&amp;modal=y&amp;center=y&amp;external=Y.
        /// </summary>
        public string BuildQBCommand(string token, LaunchType launchType)
        {
            string hydratedUrl = hydrateUrl + token;
            StringBuilder qbCommand = new StringBuilder();
            qbCommand.Append("qbw:browser?url=");
            qbCommand.Append(hydratedUrl);
            qbCommand.Append("&browserSize=fullClient");
            qbCommand.Append("&HideURL=y");
            qbCommand.Append("&unique=y");
            if (m_commandData.m_IsModal)
            {
                qbCommand.Append("&modal=y");
                qbCommand.Append("&center=y");
            }

            if (launchType == LaunchType.EXTERNAL_BROWSER)
            {
                qbCommand.Append("&external=Y");
            }
            return qbCommand.ToString();
        }

        /// <summary>
        /// Executes a ready-made QB command instead of fetching a token. The context, app id and
        /// realm id are added to m_commandData, GetTokenRequest builds the command string with
        /// m_QBCmd as its base, and an empty result executes nothing.
        /// </summary>
        private void HandleQBCommandCase()
        {
            try
            {
                m_commandData.AddParam(MyAppsMetadata._AppContext, m_commandData.m_contextName);
                AddAppIdAndRealmIdIfAvailable();
                string qbCommand = m_commandData.GetTokenRequest(m_commandData.m_QBCmd);
                if (!string.IsNullOrEmpty(qbCommand))
                {
                    new ProxyToQb().ExecQBCommand(qbCommand);
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Error in HandleQBCommmandCase" + ex);
            }
        }

        /// <summary>
        /// Sends a GET through OAuthWebRequestProcessor with the opaque token and license number as
        /// extra OAuth parameters. Any exception is traced and yields an empty string, which
        /// callers treat as no response.
        /// </summary>
        protected string SendGetRequest(string requestUrl)
        {
            string responseStr = string.Empty;
            try
            {
                Dictionary<string, string> oAuthParams = new Dictionary<string, string>();
                oAuthParams.Add(MyAppsMetadata._xoauth_opaque_token, QIMWrapper.GetOpaqueToken());
                oAuthParams.Add(MyAppsMetadata._xoauth_license_number, LoginState.licenseNumber);

                SetUp.Utils.OAuthWebRequestProcessor webRequestHandler = new SetUp.Utils.OAuthWebRequestProcessor(QIMWrapper.GetOauthToken());
                responseStr = webRequestHandler.SendWebRequest(requestUrl, "GET", string.Empty, oAuthParams);

            }
            catch (Exception e)
            {
                TraceMessage.Error("Exception in SendGetRequest method:" + e);
            }
            return responseStr;
        }

        /// <summary>
        /// When the command's MasterAppId matches a subscribed app, adds that app's AppId and
        /// RealmId (which may be empty) and stops. Otherwise it adds only the realm id from
        /// QIMWrapper.GetRealmId. An exception is traced as a warning, and any parameter added
        /// before it stays on m_commandData.
        /// </summary>
        protected void AddAppIdAndRealmIdIfAvailable()
        {
            try
            {
                SignInState signInState = (SignInState)LoginStateFactory.GetCurrentContext().State;
                string strMasterAppID = m_commandData.GetStringValue(MyAppsMetadata._MasterAppId);
                if (!string.IsNullOrEmpty(strMasterAppID) && signInState.SubscribedApps != null)
                {
                    ApplicationInfo appInfo = signInState.SubscribedApps.Where(x => x.MasterAppId == strMasterAppID).SingleOrDefault();
                    if (appInfo != null)
                    {
                        m_commandData.AddParam(MyAppsMetadata._AppId, appInfo.AppId);
                        m_commandData.AddParam(MyAppsMetadata._RealmId, appInfo.RealmId);
                        return;
                    }
                }

                m_commandData.AddParam(MyAppsMetadata._RealmId, QIMWrapper.GetRealmId());
            }
            catch (Exception ex)
            {
                TraceMessage.Warning("Error while reading AppID in SignInState::AddAppIdAndRealmIdIfAvailable" + ex);
            }
        }

        private string BuildQBCommand(string tokenResponse)
        {
            JavaScriptSerializer JSONDeSerializer = new JavaScriptSerializer();
            HydrationResponse hydration = JSONDeSerializer.Deserialize<HydrationResponse>(tokenResponse);
            return BuildQBCommandForUrl(hydration.hydrationURL);
        }

        private string BuildQBCommandForUrl(string url)
        {
            StringBuilder qbCommand = new StringBuilder();
            qbCommand.Append("qbw:browser?url=");
            qbCommand.Append(url);
            qbCommand.Append("&browserSize=fullClient");
            qbCommand.Append("&HideURL=y");
            qbCommand.Append("&modal=y");
            if (m_commandData.m_urlLaunchType == LaunchType.EXTERNAL_BROWSER)
            {
                qbCommand.Append("&external=Y");
            }
            return qbCommand.ToString();
        }

        private bool IsHttps(string url)
        {
            string scheme = url.Substring(0, url.IndexOf(':'));
            if (scheme.ToLower() == MyAppsMetadata._https)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sends the same request as the other overload and also reports the HTTP status through
        /// responseStatusCode. The status is set to Unauthorized first, so a call that throws
        /// before the handler reports a status leaves Unauthorized.
        /// </summary>
        protected string SendGetRequest(string requestUrl, ref HttpStatusCode responseStatusCode)
        {
            responseStatusCode = System.Net.HttpStatusCode.Unauthorized;
            string responseStr = string.Empty;
            try
            {
                Dictionary<string, string> oAuthParams = new Dictionary<string, string>();
                oAuthParams.Add(MyAppsMetadata._xoauth_opaque_token, QIMWrapper.GetOpaqueToken());
                oAuthParams.Add(MyAppsMetadata._xoauth_license_number, LoginState.licenseNumber);

                SetUp.Utils.OAuthWebRequestProcessor webRequestHandler = new SetUp.Utils.OAuthWebRequestProcessor(QIMWrapper.GetOauthToken());
                responseStr = webRequestHandler.SendWebRequest(requestUrl, "GET", string.Empty, oAuthParams, ref responseStatusCode);

            }
            catch (Exception e)
            {
                TraceMessage.Error("Exception in SendGetRequest method:" + e);
            }
            return responseStr;
        }
    }
}
