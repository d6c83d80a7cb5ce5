/*
 * Turns the sign-in service's condition into a login state object and remembers which login
 * context asked. LoginStateManager reads the condition, GetInstance builds the matching state
 * class, and LoginState.HandleState links the two by replacing the context's state whenever the
 * reading differs from it.
 */
using LeftNavigationPane.MyApplications.Model;
using SetUp.QIM;

namespace LeftNavigationPane.MyApplications.ViewModel
{
    /// <summary>
    /// Builds the login state object for a state and keeps the login context: the context that
    /// last asked for a state (HomeBase's view model) is the current one.
    /// </summary>
    public static class LoginStateFactory
    {
        private static readonly LoginStateManager stateManager = new LoginStateManager();
        private static ILoginStateContext currentContext;

        public static ILoginStateContext GetCurrentContext()
        {
            return currentContext;
        }

        public static LoginStateManager GetStateManager()
        {
            return stateManager;
        }

        public static LoginState GetInstance(ILoginStateContext context, IAMLoginState state)
        {
            // Set before the switch, so even the default case makes this context the one that
            // GetCurrentContext returns.
            currentContext = context;
            switch (state)
            {
                case IAMLoginState.SIGNIN:
                    return new SignInState(context);
                case IAMLoginState.STRONGHINT:
                    return new StrongHintState(context);
                case IAMLoginState.SIGNOUT:
                    return new SignOutState(context);
                case IAMLoginState.CATCHALL:
                    return new CatchAllState(context);
                case IAMLoginState.OFFLINE:
                    return new OfflineState(context);
                // Any other state gets the base LoginState, which has no apps and opens the App
                // Center in its offline form.
                default:
                    return new LoginState(context);
            }
        }
    }

    /// <summary>
    /// Reads the login state from the sign-in service and the network.
    /// </summary>
    public class LoginStateManager
    {
        public IAMLoginState GetCurrentState()
        {
            QBIdentityManager identityManager = QBIdentityManager.Instance;
            // The checks run in order and the first that holds decides. For example, with no
            // connection, a signed-in user still gets DirectToOfflineDialog.
            if (!identityManager.IsStarted)
                return IAMLoginState.StartState;
            if (!QIMWrapper.IsInternetConnectionAvailable())
                return IAMLoginState.DirectToOfflineDialog;
            if (identityManager.IsSignedIn)
                return IAMLoginState.LoggedIn;
            if (identityManager.IsCatchAllRequired)
                return IAMLoginState.DirectToCatchAll;
            if (identityManager.IsStrongHint)
                return IAMLoginState.CallSignInAPI;
            return IAMLoginState.LoggedOut;
        }
    }
}
