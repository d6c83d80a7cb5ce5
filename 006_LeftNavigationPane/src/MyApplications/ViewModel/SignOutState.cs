using LeftNavigationPane.MyApplications.Model;

namespace LeftNavigationPane.MyApplications.ViewModel
{
    /// <summary>
    /// No user is signed in: the Sign In command starts the sign-in.
    /// </summary>
    public class SignOutState : LoginState
    {
        public SignOutState(ILoginStateContext stateContext)
            : base(stateContext)
        {
            CurrentState = IAMLoginState.SIGNOUT;
        }

        public void OnSignInCommandExecuted(object parameter)
        {
            if (QIMWrapper.CallSignIn())
                HandleState();
        }
    }
}
