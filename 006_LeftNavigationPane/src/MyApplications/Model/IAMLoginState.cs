namespace LeftNavigationPane.MyApplications.Model
{
    public enum IAMLoginState
    {
        /// <summary>
        /// SIGNIN is the state in which deferred commands run.
        /// </summary>
        SIGNIN, STRONGHINT, SIGNOUT, CATCHALL, OFFLINE
    }
}
