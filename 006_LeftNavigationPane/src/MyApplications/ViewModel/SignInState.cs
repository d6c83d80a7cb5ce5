/*
 * Provides the signed-in behaviour of the My Applications pane. Constructing the state marks it
 * SIGNIN, creates the DelegateCommand handlers and the App Center shortcut, and starts a
 * background fetch of the app list. Clicks on subscribed and recommended apps are tracked, then
 * checked for connectivity and server availability. The app is then either launched directly or
 * shown in a consent window built from a hydrated token URL; agreement starts sync if needed and
 * launches it. The app list is posted on a background worker through PostRequestAndGetResponse
 * and, on completion, turned into UI by BuildUI.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using ManagedCommon.Commands;
using ManagedCommon.Utils.Tracing;
using LeftNavigationPane.MyApplications.Model;
using System.Web;
using ManagedCommon.Utils;
using System.ComponentModel;
using System.Windows.Threading;


namespace LeftNavigationPane.MyApplications.ViewModel
{
    public class SignInState : SignedInLikeState
    {
        
        #region Action Delegate
        private static Action ar;        
        #endregion        

        #region Public methods

        /// <summary>
        /// Each construction starts a fetch when IPP is up; PopulateAppList does not start one when
        /// bgWorker is already busy.
        /// </summary>
        public SignInState(ILoginStateContext stateContext)
            : base(stateContext)
        {
            CurrentState = IAMLoginState.SIGNIN;
            this.Initialize();
            PopulateAppList();
        }
        
        

        
        #endregion Public methods

        

        #region Private methods
        /// <summary>
        /// Each call appends one App Center shortcut item to _currentShortcutsAppList; the other
        /// fields only receive their command handlers.
        /// </summary>
        private void Initialize()
        {
            _openMyAppCommand = new DelegateCommand<object>(this.OnOpenMyAppCommandExecuted);
            _openRecoAppCommand = new DelegateCommand<object>(this.OnOpenRecoAppCommandExecuted);
            _accountSettingsCommand = new DelegateCommand<object>(this.OnAccountSettingsCommandExecuted);
            _currentShortcutsAppList.Add(new LeftNavigationPane.QBShortCuts.Model.ShortcutItem { Title = "App Center", Image = "/LeftNavigationPane;component/MyApplications/Resources/Images/MyApps_AppCenter.png" });
            _openAppCenterCommand = new DelegateCommand<object>(this.OnAppCenterCommandExecuted);
            _syncNowCommand = new DelegateCommand<object>(this.OnSyncNowCommandExecuted);
        }

        /// <summary>
        /// Tracks and syncs without the connectivity and server checks that the account settings
        /// command uses.
        /// </summary>
        public void OnSyncNowCommandExecuted(object parameter)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("MyApps Event=SyncNow");
            sb.Append(" Source=AccountProfileButton State=SignIn");
            m_ProxyToQB.TrackLeftNavWPFStringEvents(sb.ToString());

            HandleSyncNowCommand();
        }

        /// <summary>
        /// The event is tracked only after both checks pass or their dialogs allow going on, so a
        /// declined dialog leaves no tracking.
        /// </summary>
        public void OnAccountSettingsCommandExecuted(object parameter)
        {
            if (QIMWrapper.IsInternetConnectionAvailable() || ShowOfflineDialog())
            {
                if (QIMWrapper.IsIPPUp() || ShowServerDownDialog())
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Append("MyApps Event=ManageAccountSettings");
                    sb.Append(" Source=AccountProfileButton State=SignIn");
                    m_ProxyToQB.TrackLeftNavWPFStringEvents(sb.ToString());

                    HandleManageAccountSettings();
                }
            }
        }

        /// <summary>
        /// parameter must be an ApplicationInfo: the tracking string dereferences it outside any
        /// try, so null or another type throws here. Tracking comes before
        /// HandleSubscribedAppClick, so it is sent even if the launch later stops at a dialog.
        /// </summary>
        public override void OnOpenMyAppCommandExecuted(object parameter)
        {
            ApplicationInfo appInfo = parameter as ApplicationInfo;
            StringBuilder sb = new StringBuilder();
            sb.Append("MyApps Event=SubscribedAppClicked");
            sb.Append(" State=SignIn MasterAppId=");
            sb.Append(appInfo.MasterAppId);
            sb.Append(" AppTitle=");
            sb.Append(appInfo.AppName);
            sb.Append(" AppId=");
            sb.Append(appInfo.AppId);
            m_ProxyToQB.TrackLeftNavWPFStringEvents(sb.ToString());

            this.HandleSubscribedAppClick(appInfo);
        }

        /// <summary>
        /// Has the same precondition as OnOpenMyAppCommandExecuted; this event carries no AppId.
        /// </summary>
        public override void OnOpenRecoAppCommandExecuted(object parameter)
        {
            ApplicationInfo appInfo = parameter as ApplicationInfo;
            StringBuilder sb = new StringBuilder();
            sb.Append("MyApps Event=RecoAppClicked");
            sb.Append(" ");
            sb.Append("State=SignIn");
            sb.Append(" MasterAppId=");
            sb.Append(appInfo.MasterAppId);
            sb.Append(" AppTitle=");
            sb.Append(appInfo.AppName);
            m_ProxyToQB.TrackLeftNavWPFStringEvents(sb.ToString());

            this.HandleRecommendedAppClick(appInfo);
        }

        /// <summary>
        /// An app without a realm id goes through activation. A token is requested with the
        /// AppActivation context, and the consent window shows hydrateUrl plus the encoded token.
        /// On agreement, sync is started if not set up, the app is launched with the AppLaunch
        /// context, and SetNextRefreshTime runs; a decline is tracked server side. An app with a
        /// realm id is launched with the AppLaunch context and no window.
        /// </summary>
        public void HandleSubscribedAppClick(ApplicationInfo appInfo)
        {
            try
            {
                if (appInfo.KickStarterApp)
                {
                    HandleRecommendedAppClick(appInfo); /* KickStarterApps are treated as recommended apps*/
                }                
                else
                {

                    if (QIMWrapper.IsInternetConnectionAvailable() || ShowOfflineDialog())
                    {
                        if (QIMWrapper.IsIPPUp() || ShowServerDownDialog())
                        {
                            if ( string.IsNullOrEmpty(appInfo.RealmId))
                            {
                                string getRequestString = BuildGetTokenRequest(GetDictionaryForAppContext(appInfo, SessionAppContext.AppActivation));
                                string tokenResponse = SendGetRequestandGetToken(getRequestString);
                                
                                if (!string.IsNullOrEmpty(tokenResponse))
                                {
                                    TokenResponse response = GetTokenResponse(tokenResponse);
                                    string token = HttpUtility.UrlEncode(response.Token);
                                    RecoAppActivationUrl = hydrateUrl + token;
                                    RecoAppButtonName = MyAppsMetadata._SubscribedAppWPFButtonName;
                                    LaunchWPFWindow();
                                    
                                    if (IsAppLaunchAgree)
                                    {                                        
                                        // Server availability is checked again after the window,
                                        // and a declined server-down dialog skips the launch even
                                        // though the user agreed.
                                        if (QIMWrapper.IsIPPUp() || ShowServerDownDialog())
                                        {
                                            if (!QIMWrapper.IsSyncSetup()) QIMWrapper.StartSync();
                                            LaunchAppsForAppContext(appInfo, SessionAppContext.AppLaunch);
                                            SetNextRefreshTime();
                                        }                                          
                                    }

                                    if (!IsAppLaunchAgree)
                                         TrackServerSide(SessionAppContext.AppActivation.ToString(), appInfo.MasterAppId);
                                    // Reset after every window so the next click starts from false
                                    // and does not reuse this answer.
                                    IsAppLaunchAgree = false;
                                }
                            }
                            else
                            {    
                                LaunchAppsForAppContext(appInfo, SessionAppContext.AppLaunch);
                            }
                        }
                    }                    
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Error in HandleSubscribedAppClick Method" + ex);
            }
        }

        /// <summary>
        /// Recommended apps, and kick-starter subscribed apps, always get the consent window. The
        /// token is requested with the AppCard context, agreement launches with the AppPurchase
        /// context, and a decline is tracked as AppPurchase. An empty token reply ends the click
        /// with no window.
        /// </summary>
        public void HandleRecommendedAppClick(ApplicationInfo appInfo)
        {

            try
            {
                if (QIMWrapper.IsInternetConnectionAvailable() || ShowOfflineDialog())
                {

                    if (QIMWrapper.IsIPPUp() || ShowServerDownDialog())
                    {
                        string getRequestString = BuildGetTokenRequest(GetDictionaryForAppContext(appInfo, SessionAppContext.AppCard));
                        string tokenResponse = SendGetRequestandGetToken(getRequestString);
                        if (!string.IsNullOrEmpty(tokenResponse))
                        {
                            TokenResponse response = GetTokenResponse(tokenResponse);
                            string token = HttpUtility.UrlEncode(response.Token);
                            RecoAppActivationUrl = hydrateUrl + token;
                            RecoAppButtonName = MyAppsMetadata._RecoAppWPFButtonName;
                            LaunchWPFWindow();            

                            if (IsAppLaunchAgree)
                            {
                                if (QIMWrapper.IsIPPUp() || ShowServerDownDialog())
                                {
                                    if (!QIMWrapper.IsSyncSetup()) QIMWrapper.StartSync();
                                    LaunchAppsForAppContext(appInfo, SessionAppContext.AppPurchase);
                                    SetNextRefreshTime();
                                }                                
                            }

                            if (!IsAppLaunchAgree)
                                TrackServerSide(SessionAppContext.AppPurchase.ToString(), appInfo.MasterAppId);
                            IsAppLaunchAgree = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Error in HandleRecommendedAppClick:" + ex);
            }

        }

        /// <summary>
        /// Requests a token with the ConflictResolution context and no app, then executes the
        /// command from BuildHydratedQBCommand. HttpUtility.UrlEncode returns null for a null
        /// token, so a reply without a token executes nothing. No connectivity dialogs are shown
        /// here.
        /// </summary>
        public override void LaunchConflictResolutionToolWithHydration(LaunchType urlLaunchType)
        {
            try
            {
                var proxyToQB = new ProxyToQb();
                string callStr = BuildGetTokenRequest(GetDictionaryForAppContext(null, SessionAppContext.ConflictResolution));
                string response = SendGetRequestandGetToken(callStr);

                if (!string.IsNullOrEmpty(response))
                {
                    var tokenResponse = GetTokenResponse(response);
                    string token = HttpUtility.UrlEncode(tokenResponse.Token);
                    
                    if (!string.IsNullOrEmpty(token))
                    {                    
                        proxyToQB.ExecQBCommand(BuildHydratedQBCommand(token, urlLaunchType));
                    }
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Error in LaunchConflictResolutionToolWithHydration" + ex);
            }
        }

        /// <summary>
        /// Launch App Center for online and offline mode
        /// </summary>
        /// <param name="parameter"></param>
        public override void OnAppCenterCommandExecuted(object parameter)
        {
            // Needs both a connection and IPP up; otherwise the offline app store command runs,
            // with no dialogs.
            if (QIMWrapper.IsInternetConnectionAvailable() && QIMWrapper.IsIPPUp())
            {                
                string appCenterCommand = "qbw:ippappaccess?context=Unknown&urllaunchtype=INTERNAL_BROWSER&forceauth=false&nexturl=/go/qbapps_lnav_inR4";                
                // The modal flag is added only when the current login context reports IsModalWin.
                if (LoginStateFactory.GetCurrentContext().IsModalWin)
                {
                    appCenterCommand += "&modal=y";
                }
                new ProxyToQb().ExecQBCommand(appCenterCommand);
                return;
            }
            new ProxyToQb().ExecQBCommand("qbw:appstorecmd?src=lnav_offline");
        }

        /// <summary>
        /// requestStr is rebuilt on each call, before the busy check; when bgWorker is already
        /// running, no new fetch starts, and when IPP is down nothing is requested.
        /// </summary>
        public override void PopulateAppList()
        {
            try
            {
                // If Ipp is Up, make the call other wise skip the call;
                if (QIMWrapper.IsIPPUp())
                {
                    requestStr = PrepareRequest();
                    if (!bgWorker.IsBusy)
                    {
                        ExecuteAsync(DoWork, RunWorkerCompleted, bgWorker);
                    }
                }
                
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Error in PopulateAppList method:" + ex);
            }
        }

        #region BACKGROUND OPERATIONS
        /// <summary>
        /// DoWork Function
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                TraceMessage.Info("MyApplications DoWork for SignIn state Initialize Begins ...");
                // Ticks are 100-nanosecond units, so a difference of 25,000,000 ticks is traced as
                // 2,500 ms.
                Int64 xBeginTime = DateTime.Now.Ticks;

                string responseString = PostRequestAndGetResponse();

                Int64 xEndTime = DateTime.Now.Ticks;
                TimeSpan TimeElapsed = new TimeSpan(xEndTime - xBeginTime);
                double xTimeTaken = TimeElapsed.TotalMilliseconds;
                TraceMessage.Info("MyApplications DoWork for SignIn state Completed Initialize Ends ... time taken" + xTimeTaken);

                e.Result = responseString;
            }
            catch (Exception ex)
            {
                // The result is either the response string or the caught exception;
                // RunWorkerCompleted tells them apart by type.
                e.Result = ex;
                TraceMessage.Error("Error in DoWork function:" + ex);
            }
        }

        /// <summary>
        /// RunWorkerCompleted Function
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Only SystemException-derived results are rejected here. Any other non-string
                // result becomes null through as and is skipped by the empty check, so nothing is
                // built.
                if (!(e.Result is SystemException))
                {
                    string responseString = e.Result as string;
                    Int64 xBeginTime = DateTime.Now.Ticks;
                    TraceMessage.Info("MyApplications SignIn state RunWorkerCompleted Initialize Begins...");
                    if (!string.IsNullOrEmpty(responseString))
                    {
                        BuildUI(responseString);
                        // UpdateACEVariables is queued with BeginInvoke on
                        // Dispatcher.CurrentDispatcher, so it runs later and not inside this
                        // handler.
                        Dispatcher.CurrentDispatcher.BeginInvoke((Action) (()=> { AppRepository.UpdateACEVariables(); }));
                    }
                    Int64 xEndTime = DateTime.Now.Ticks;
                    TimeSpan TimeElapsed = new TimeSpan(xEndTime - xBeginTime);
                    double xTimeTaken = TimeElapsed.TotalMilliseconds;

                    TraceMessage.Info("MyApplications SignIn state RunWorkerCompleted Initialize Ends ... time taken" + xTimeTaken);
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Error in RunWorkerCompleted:" + ex);
            }
            finally
            {
                // Placed in finally so the release happens after success, after an exception
                // result, and after a failure in BuildUI.
                ReleaseAsync(DoWork, RunWorkerCompleted, bgWorker);
            }
        
        }
        #endregion

        #endregion Private methods


        #region Public Functions

        /// <summary>
        /// Posts requestStr as XML to appUrl with the opaque token and license number as OAuth
        /// parameters; DoWork calls it. Exceptions are traced and an empty string is returned,
        /// which RunWorkerCompleted skips.
        /// </summary>
        public string PostRequestAndGetResponse()
        {

            string responseString = string.Empty;
            try
            {
                Dictionary<string, string> oAuthParams = new Dictionary<string, string>();
                oAuthParams.Add(MyAppsMetadata._xoauth_opaque_token, QIMWrapper.GetOpaqueToken());
                oAuthParams.Add(MyAppsMetadata._xoauth_license_number, LoginState.licenseNumber);

                SetUp.Utils.OAuthWebRequestProcessor webRequestHandler = new SetUp.Utils.OAuthWebRequestProcessor(QIMWrapper.GetOauthToken());
                responseString = webRequestHandler.PostWebRequestForXmlContentType(appUrl, requestStr, oAuthParams);

            }
            catch (Exception ex)
            {
                TraceMessage.Error(ex.ToString());
            }

            return responseString;
        }

        #endregion

        
    }
}
