using LeftNavigationPane.MyApplications.Model;

namespace LeftNavigationPane.MyApplications.ViewModel
{
    /// <summary>
    /// The account needs the sign-in service's catch-all flow before it can sign in.
    /// </summary>
    public class CatchAllState : LoginState
    {
        public CatchAllState(ILoginStateContext stateContext)
            : base(stateContext)
        {
            CurrentState = IAMLoginState.CATCHALL;
        }

        public void OnCatchAllCommandExecuted(object parameter)
        {
            if (QIMWrapper.CallCatchAll(m_context.ParentHwnd))
                HandleState();
        }
    }
}
