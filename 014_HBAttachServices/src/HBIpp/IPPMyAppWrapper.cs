/*
 * Lists app tiles for one service and opens the app behind a clicked tile, using the sign-in data
 * held by the shared login state context. GetServiceMetaData builds the tile list in a fixed
 * order: subscribed apps, then recommended apps, then a fixed App Center tile. It returns an empty
 * list when IsSampleCoFile reports true. Execute passes a tile's sub type id to Buy, which checks
 * it against the App Center id and then against the MasterAppId of subscribed and recommended
 * apps, sends a tracking event through the native bridge and runs the matching command. The
 * constructor and GetLoginState register NotifyAppChangeHandler on the shared context, so app
 * changes push a rebuilt tile list through m_callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HBServiceEngine;
using LeftNavigationPane.MyApplications.ViewModel;
using LeftNavigationPane.MyApplications.Model;
using ManagedCommon.Utils.Tracing;
using System.Runtime.InteropServices;

namespace HBIpp
{
    /// <summary>
    /// This class implements HomeBase IQBService interface. It talks to MyApp view model to get the apps information.
    /// </summary>
    public class IPPMyAppWrapper : BasicServiceImpl
    {
        /// <summary>
        /// Native bridge check; when it returns true, GetServiceMetaData skips all login state work
        /// and returns no tiles.
        /// </summary>
        [DllImport("FeaturesBridge.DLL", CharSet = CharSet.Ansi)]
        public static extern bool IsSampleCoFile();

        /// <summary>
        /// Takes a free-text event string; Buy sends one per successful launch, naming the app and,
        /// for listed apps, whether it was subscribed or recommended.
        /// </summary>
        [DllImport("FeaturesBridge.DLL", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern void TrackHomeBaseIPPApps(string eventData);

        /// <summary>
        /// Sub type id of the App Center tile. GetOtherRecommendedApps stamps it on that tile, and
        /// Buy compares against it before the sign-in state checks, so App Center still opens while
        /// sign-in is being prompted or started.
        /// </summary>
        string M_APPCHILD_ID_APPCENTER = "$AppsIPP$AppCenter$";

        /// <summary>
        /// Constructor
        /// </summary>
        public IPPMyAppWrapper()
        {
            // set service Id value
            this.SERVICEID = "AppsIPP";

            // Registering here lets app change notifications reach this instance. If no context
            // exists yet, nothing is registered until GetLoginState runs in a sign-in or strong
            // hint state and registers the handler.
            ILoginStateContext loginStateContext = LoginStateFactory.GetCurrentContext();
            if (loginStateContext != null)
            {
                loginStateContext.AppChangeCallBack = NotifyAppChangeHandler;
            }
        }

        /// <summary>
        /// It launches the corresponding IPP home.
        /// </summary>
        /// <param name="AppIdSubType">Sub type id (eg. autDrivingRight) </param>
        private SERVICE_STATUS Buy(string AppIdSubType)
        {
            // Captured before anything can throw, so the finally block restores a known value even
            // on early failure. With no login context there is nothing to save or restore.
            bool wasModalWin = false;
            ILoginStateContext context = LoginStateFactory.GetCurrentContext();
            try
            {
                // Before initiate call, store oldvalue..
                wasModalWin = context != null && context.IsModalWin;

                // A null state (always so without a context) returns before IsModalWin is
                // touched; the finally block still writes back the captured value.
                LoginState loginstate = GetLoginState();
                if (loginstate == null)
                {
                    return SERVICE_STATUS.NOTHING_TODO;
                }

                // Now make a false call. This is only for avoid signout.
                LoginStateFactory.GetCurrentContext().IsModalWin = true;

                // Exact string match against the App Center id. It needs only a non-null login
                // state, not a signed-in one, which is why it comes before the state checks below.
                if (AppIdSubType == M_APPCHILD_ID_APPCENTER)
                {
                    TraceMessage.Info(" IPP:Buy - App Center clicked");
                    string eventData = string.Format("HomeBase UI: MainApp = IPP, AppName = App Center");
                    TrackHomeBaseIPPApps(eventData);
                    loginstate.OnAppCenterCommandExecuted(null);
                    return SERVICE_STATUS.LAUNCHED_SUCCESSFULLY;
                }

                // Both early returns report the sign-in situation without launching anything. The
                // subscribed and recommended lookups run only in other states.
                if (loginstate.CurrentState == IAMLoginState.PromptSigninState)
                {
                    return SERVICE_STATUS.SIGNIN_REQUIRED;
                }

                if (loginstate.CurrentState == IAMLoginState.StartState)
                {
                    return SERVICE_STATUS.SIGNING_IN;
                }
                
                // Check Subscribed apps
                if (loginstate.SubscribedApps != null)
                {
                    // Subscribed apps are searched first. An id that appears in both lists
                    // therefore opens as subscribed and returns OPENED_SUCCESSFULLY rather than
                    // LAUNCHED_SUCCESSFULLY.
                    foreach (ApplicationInfo item in loginstate.SubscribedApps)
                    {
                        if (item.MasterAppId == AppIdSubType)
                        {
                            TraceMessage.Info(" IPP:Buy - My App clicked");
                            string eventData = string.Format("HomeBase UI: MainApp = IPP, AppName = {0}, State = Subscribed", item.AppName);
                            TrackHomeBaseIPPApps(eventData);
                            loginstate.OnOpenMyAppCommandExecuted(item);
                            return SERVICE_STATUS.OPENED_SUCCESSFULLY;
                        }
                    }
                }

                // Check recommended apps
                if (loginstate.RecoApps != null)
                {
                    foreach (ApplicationInfo item in loginstate.RecoApps)
                    {
                        if (item.MasterAppId == AppIdSubType)
                        {
                            TraceMessage.Info(" IPP:Buy - Recommended App clicked");
                            string eventData = string.Format("HomeBase UI: MainApp = IPP, AppName = {0}, State = Recommended", item.AppName);
                            TrackHomeBaseIPPApps(eventData);
                            loginstate.OnOpenRecoAppCommandExecuted(item);
                            return SERVICE_STATUS.LAUNCHED_SUCCESSFULLY;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error(" IPP:Buy error : " + ex.ToString());
                // Rethrow keeps the stack trace; the finally block still runs first.
                throw;
            }
            finally
            {
                // Restore the value stored before the call.
                // And this point the global variable is true for avoiding signout action. So set it back.
                if (context != null)
                    context.IsModalWin = wasModalWin;
            }

            // Reached when the id matches neither the App Center id nor any listed app, or when
            // both app lists are null. By this point the finally block has already restored
            // IsModalWin.
            TraceMessage.Error(" IPP:Buy error : Unable to get App Info.");
            return SERVICE_STATUS.NOT_AUTHORIZED;
        }

        private LoginState GetLoginState()
        {
            LoginState loginState = null;

            // The state manager's state chooses the branch, but both branches read the LoginState
            // from the same current context. The branch only decides whether the change callback
            // is re-registered and what gets traced.
            IAMLoginState currentState = LoginStateFactory.GetStateManager().GetCurrentState();

            switch (currentState)
            {
                case IAMLoginState.SignInState:
                case IAMLoginState.StrongHintState:
                    {
                        // It is okay to share the global LoginStateContext for Sign In and Strong Hint state.
                        ILoginStateContext loginStateContext = LoginStateFactory.GetCurrentContext();
                        if (loginStateContext != null)
                        {
                            loginState = loginStateContext.State;
                            // Delegate equality compares the target and the method. A handler
                            // already bound to this instance compares equal and is left in place,
                            // while a handler for another instance or method is replaced.
                            if (loginStateContext.AppChangeCallBack != new NotifyAppChangeDelegate(NotifyAppChangeHandler))
                            {
                                loginStateContext.AppChangeCallBack = NotifyAppChangeHandler;
                            }
                        }
                        TraceMessage.Info("IPP state from HomeBase: SignIN or StrongHint state");
                        break;
                    }

                default:
                    {
                        ILoginStateContext loginStateContext = LoginStateFactory.GetCurrentContext();
                        if (loginStateContext != null)
                        {
                            // Get the base login state.
                            loginState = loginStateContext.State;
                        }
                        TraceMessage.Info("IPP state from HomeBase: Sign out state");
                        break;
                    }
            }

            // A null result is only traced. Callers handle it: Buy returns NOTHING_TODO, and the
            // list builders return empty lists.
            if (loginState == null)
            {
                TraceMessage.Error("IPP state from HomeBase: Sign is null");
            }

            return loginState;
        }

        private void NotifyAppChangeHandler(bool isSubscribedAppChanged)
        {
            TraceMessage.Info("BEGIN IPP:NotifyAppChangeHandler ");

            // With no callback set, the notification is dropped. Otherwise the whole tile list is
            // rebuilt, so an exception from GetServiceMetaData propagates out of this handler.
            if (m_callback != null)
            {
                m_callback(this.GetServiceMetaData());
            }

            TraceMessage.Info("End IPP:NotifyAppChangeHandler ");
        }

        /// <summary>
        /// It returns the tiles' metadata. This should be called if a update on service's subscribed apps is received.
        /// </summary>
        public override List<srvMetaData> GetServiceMetaData()
        {
            TraceMessage.Info("BEGIN IPP:GetServiceMetaData ");

            List<srvMetaData> metadata = new List<srvMetaData>();
            // A sample file yields an empty list without reading the login state.
            if (!IsSampleCoFile())
            {
                try
                {
                    LoginState loginState = GetLoginState();

                    // Each helper returns an empty list for a null login state. A null state
                    // therefore still produces exactly one tile, the App Center.
                    List<srvMetaData> subscribedApps = GetSubscribedApps(loginState);

                    List<srvMetaData> recommendedApps = GetRecommendedApps(loginState);

                    List<srvMetaData> otherRecommendedApps = GetOtherRecommendedApps();

                    metadata.AddRange(subscribedApps);

                    metadata.AddRange(recommendedApps);

                    metadata.AddRange(otherRecommendedApps);
                }
                catch (Exception ex)
                {
                    // Only the exception message is traced here, and the rethrow keeps the
                    // original stack trace for the caller.
                    TraceMessage.Error("Error in GetServiceMetaData. Error:" + ex.Message);
                    throw;
                }
            }
            TraceMessage.Info("END IPP:GetServiceMetaData ");
            return metadata;
        }

        public override SERVICE_STATUS Execute(string AppChildId)
        {
            // A null id is traced as an error but still goes to Buy. There it fails the App Center
            // check and is compared with MasterAppId like any other id.
            if(AppChildId != null)
            {
                TraceMessage.Info("IPP:Execute Child App Id : " + AppChildId);
            }

            else
            {
                TraceMessage.Error("IPP:Execute - Child APP Id is null");
            }

            return Buy(AppChildId);
        }

        /// <summary>
        /// Get the Subscribed apps
        /// </summary>
        /// <param name="loginState"></param>
        /// <returns></returns>
        private List<srvMetaData> GetSubscribedApps(LoginState loginState)
        {
            // Returns a new empty list rather than null, so callers can pass the result straight
            // to AddRange.
            List<srvMetaData> metadata = new List<srvMetaData>();

            if (loginState == null)
            {
                return metadata;
            }

            if (loginState.SubscribedApps != null)
            {
                foreach (ApplicationInfo appItem in loginState.SubscribedApps)
                {
                    srvMetaData appMetaData = new srvMetaData();
                    appMetaData.serviceID = this.SERVICEID;
                    appMetaData.subTypeID = appItem.MasterAppId;
                    appMetaData.srvText4Image = appItem.AppName;
                    appMetaData.srvTextunderImage = appItem.AppName;
                    // Every tile built here gets LOW priority, the same as recommended and App
                    // Center tiles, so the list order comes only from the order in which the lists
                    // are appended.
                    appMetaData.priority = APP_PRIORITY.LOW;
                    // Subscribed tiles use the subscribed icon path, and isSubscribed true marks
                    // them apart from recommended tiles that share the same fields.
                    appMetaData.srvIcon = appItem.SubscribedAppIconPath;
                    appMetaData.isSubscribed = true;
                    metadata.Add(appMetaData);
                }
            }

            TraceMessage.Info("Subscribed App Count:" + metadata.Count);
            return metadata;
        }

        /// <summary>
        /// Get the Recommended apps
        /// </summary>
        /// <param name="loginState"></param>
        /// <returns></returns>
        private List<srvMetaData> GetRecommendedApps(LoginState loginState)
        {
            List<srvMetaData> metadata = new List<srvMetaData>();

            if (loginState == null)
            {
                return metadata;
            }

            if (loginState.RecoApps != null)
            {
                // Builds one tile per recommended app, with the same field mapping as subscribed
                // tiles. The MasterAppId becomes the subTypeID that Buy later matches.
                foreach (ApplicationInfo appItem in loginState.RecoApps)
                {
                     srvMetaData appMetaData = new srvMetaData();
                     appMetaData.serviceID = this.SERVICEID;
                     appMetaData.subTypeID = appItem.MasterAppId;
                     appMetaData.srvText4Image = appItem.AppName;
                     appMetaData.srvTextunderImage = appItem.AppName;
                     appMetaData.priority = APP_PRIORITY.LOW;
                     // Recommended tiles take the recommended icon path and isSubscribed false.
                     // These two fields are the only differences from a subscribed tile.
                     appMetaData.srvIcon = appItem.RecommendedAppIconPath;
                     appMetaData.isSubscribed = false;
                     metadata.Add(appMetaData);
                }
            }

            TraceMessage.Info("Recommended App Count:" + metadata.Count);
            return metadata;
        }

        /// <summary>
        /// Prepares the IPP Meta data.
        /// </summary>
        private List<srvMetaData> GetOtherRecommendedApps()
        {
            List<srvMetaData> metadata = new List<srvMetaData>();

            srvMetaData appCenterMetaData = new srvMetaData();

            appCenterMetaData.serviceID = this.SERVICEID;
            appCenterMetaData.subTypeID = M_APPCHILD_ID_APPCENTER;
            appCenterMetaData.srvText4Image = "App Center";
            appCenterMetaData.srvTextunderImage = "Find more business solutions";
            appCenterMetaData.priority = APP_PRIORITY.LOW;
            // Resource path inside the HBIpp assembly, unlike app tiles, whose icon paths come
            // from the login state.
            appCenterMetaData.srvIcon = "/HBIpp;component/res/AppStore.col.ico";
            appCenterMetaData.isSubscribed = false;

            metadata.Add(appCenterMetaData);

            return metadata;
        }
    }
}
