using System;
using System.Collections.Generic;
using System.Windows;
using LeftNavigationPane.MyApplications.Model;
using ManagedCommon.Utils;

namespace LeftNavigationPane.MyApplications.ViewModel
{
    /// <summary>
    /// A login state of the My Apps pane and HomeBase: the state the sign-in service is in, its
    /// apps and its commands. This base is the state before sign-in has started, with no apps.
    /// </summary>
    public class LoginState
    {
        /// <summary>
        /// The product's licence number, sent with every app service request.
        /// </summary>
        public static string licenseNumber = string.Empty;

        // The app-list refresh schedule that the login context's timer keeps (see SetNextRefreshTime).
        public static long lastRefreshTime;
        public static int refreshIntervalSeconds = MyAppsMetadata._RefreshAppsSecondIntervalSeconds;
        public static int nextRefreshIntervalSeconds = MyAppsMetadata._RefreshAppsSecondIntervalSeconds;
        public static int refreshCount;
        public static bool isRefreshMandatory;

        protected ILoginStateContext m_context;

        public LoginState(ILoginStateContext stateContext)
        {
            m_context = stateContext;
            CurrentState = IAMLoginState.StartState;
        }

        public IAMLoginState CurrentState { get; protected set; }

        public IEnumerable<ApplicationInfo> SubscribedApps { get; protected set; }

        public IEnumerable<ApplicationInfo> RecoApps { get; protected set; }

        /// <summary>
        /// Moves the context to the state the sign-in service is in now, when it differs.
        /// </summary>
        public void HandleState()
        {
            IAMLoginState state = LoginStateFactory.GetStateManager().GetCurrentState();
            if (state != CurrentState)
            {
                m_context.State = LoginStateFactory.GetInstance(m_context, state);
            }
        }

        /// <summary>
        /// Reloads the app list when a refresh is due; states without apps have nothing to reload.
        /// </summary>
        public virtual void Refresh()
        {
        }

        /// <summary>
        /// Tells the user there is no internet connection; true when they try again and it is back.
        /// </summary>
        public bool ShowOfflineDialog()
        {
            MessageBoxResult result = MessageBox.Show("You're not connected to the internet. Check your connection, then click OK to try again.",
                                                      "No internet connection", MessageBoxButton.OKCancel, MessageBoxImage.Warning);
            return result == MessageBoxResult.OK && QIMWrapper.IsInternetConnectionAvailable();
        }

        /// <summary>
        /// Tells the user the app services are down; true when they try again and they are up.
        /// </summary>
        public bool ShowServerDownDialog()
        {
            MessageBoxResult result = MessageBox.Show("The app services aren't available right now. Click OK to try again.",
                                                      "Service unavailable", MessageBoxButton.OKCancel, MessageBoxImage.Warning);
            return result == MessageBoxResult.OK && QIMWrapper.IsIPPUp();
        }

        /// <summary>
        /// Without a signed-in user the App Center opens in its offline form.
        /// </summary>
        public virtual void OnAppCenterCommandExecuted(object parameter)
        {
            new ProxyToQb().ExecQBCommand("qbw:appstorecmd?src=lnav_offline");
        }

        public virtual void OnOpenMyAppCommandExecuted(object parameter)
        {
        }

        public virtual void OnOpenRecoAppCommandExecuted(object parameter)
        {
        }
    }
}
