using LeftNavigationPane.MyApplications.Model;

namespace LeftNavigationPane.MyApplications.ViewModel
{
    /// <summary>
    /// A remembered user whose sign-in has lapsed: sync and sign-out work as when signed in, account
    /// settings wait for a fresh sign-in.
    /// </summary>
    public class StrongHintState : SignedInLikeState
    {
        public StrongHintState(ILoginStateContext stateContext)
            : base(stateContext)
        {
            CurrentState = IAMLoginState.STRONGHINT;
        }

        public void OnAccountSettingsCommandExecuted(object parameter)
        {
            m_context.PerformOperation(HandleManageAccountSettings, IAMLoginState.SignIn);
        }

        public void OnSyncNowCommandExecuted(object parameter)
        {
            HandleSyncNowCommand();
        }
    }
}
