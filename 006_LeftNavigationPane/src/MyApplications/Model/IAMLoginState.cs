namespace LeftNavigationPane.MyApplications.Model
{
    public enum IAMLoginState
    {
        /// <summary>
        /// SIGNIN is the state in which deferred commands run.
        /// </summary>
        SIGNIN, STRONGHINT, SIGNOUT, CATCHALL, OFFLINE,

        /// <summary>
        /// The state manager's state before sign-in has started.
        /// </summary>
        StartState,

        // The other names that the parts use for the same states.
        LoggedIn = SIGNIN, SignIn = SIGNIN, SignInState = SIGNIN,
        CallSignInAPI = STRONGHINT, StrongHint = STRONGHINT, StrongHintState = STRONGHINT,
        LoggedOut = SIGNOUT, PromptSigninState = SIGNOUT,
        DirectToCatchAll = CATCHALL,
        DirectToOfflineDialog = OFFLINE, Offline = OFFLINE
    }
}
