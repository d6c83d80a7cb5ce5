/*
 * Declares the pieces the sign-in flow shares. StateOperation is the parameterless work that an
 * ILoginStateContext runs through PerformOperation in a requested IAMLoginState.
 * ILoginStateContext also exposes the current LoginState, the parent window handle and a
 * dispatcher timer. IIPPAppBaseState is the per-app state whose commands IPPCommandContext
 * invokes.
 */
using System;


namespace LeftNavigationPane.MyApplications.ViewModel
{
    public delegate void StateOperation();

    public enum SessionAppContext
    {
        AppCenter, AppCard, AppActivation, AppPurchase, AppLaunch, AccountMgmt, ConflictResolution, Unknown
    }

    public interface ILoginStateContext
    {
        LoginState   State { get; set; }
        IntPtr                          ParentHwnd{ get; }
        System.Windows.Threading.DispatcherTimer Timer{ get; }
        /// <summary>
        /// Performs operation in signin,signout and stronghint states.
        /// </summary>
        /// <param name="operation">Operation</param>
        /// <param name="opState">State in which to perform operation</param>
        void PerformOperation(StateOperation operation, LeftNavigationPane.MyApplications.Model.IAMLoginState opState);
        NotifyAppChangeDelegate AppChangeCallBack { get; set; }
        bool IsModalWin { get; set; }
    }

    public interface IIPPAppBaseState
    {
        bool ExecutePreSignInCommand();
        void ExecuteCommand();
        void ExecuteIAMCommand();
        void FetchHydratedUrl(out string strHydratedUrl);
    }

    public delegate void NotifyAppChangeDelegate(bool isSubscribedAppChanged);
}
