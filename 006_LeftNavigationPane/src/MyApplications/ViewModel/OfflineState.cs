using LeftNavigationPane.MyApplications.Model;

namespace LeftNavigationPane.MyApplications.ViewModel
{
    /// <summary>
    /// There is no internet connection: the command shows the offline dialog and moves on once the
    /// connection is back.
    /// </summary>
    public class OfflineState : LoginState
    {
        public OfflineState(ILoginStateContext stateContext)
            : base(stateContext)
        {
            CurrentState = IAMLoginState.OFFLINE;
        }

        public void OnOfflineDialogCommandExecuted(object parameter)
        {
            if (ShowOfflineDialog())
                HandleState();
        }
    }
}
