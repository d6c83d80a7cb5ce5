/*
 * Runs an app command described by IPPCommandData and decides, per context, whether sign-in must
 * come first. The base InvokeCommand executes at once unless forceauth is set. In that case
 * ExecuteCommand is handed to the current login context as a StateOperation, to run in the SIGNIN
 * state. ExecuteCommand gets an IIPPAppBaseState from IPPStateFactory and runs either its IAM
 * command or its normal command, based on the hydration context. User command contexts run a
 * pre-sign-in step first, and only the user-defined context overrides the hydration URL fetch.
 */
using System.Web;
using LeftNavigationPane.MyApplications.Model;
using LeftNavigationPane.MyApplications.ViewModel;
using ManagedCommon.Utils.Tracing;

namespace LeftNavigationPane.Utils
{
    public class IPPCommandContext
    {
        /// <summary>
        /// Public and shared by every subclass, which pass it to IPPStateFactory.
        /// </summary>
        public IPPCommandData m_ippAppData;

        public IPPCommandContext(IPPCommandData data)
        {
            m_ippAppData = data;
        }

        /// <summary>
        /// Invokes App based on context either immediately or after signin
        /// </summary>
        protected void RequiresSignIn()
        {
            StateOperation op = new StateOperation(ExecuteCommand);

            // Whether the operation runs at once or only after sign-in is decided by the login
            // context, not here.
            LoginStateFactory.GetCurrentContext().PerformOperation(op, LeftNavigationPane.MyApplications.Model.IAMLoginState.SIGNIN);
        }

        /// <summary>
        /// Executes command upon success of login and invoke workflow accordingly
        /// </summary>
        public virtual void InvokeCommand()
        {
            // This is true only when the query held forceauth=true.
            if (m_ippAppData.m_forceauth == true)
            {
                RequiresSignIn();
                return;
            }

            ExecuteCommand();
        }

        protected virtual void ExecuteCommand()
        {
             // A new state is created on every call, from the login context current at that
             // moment.
             IIPPAppBaseState state = IPPStateFactory.GetInstance(m_ippAppData, LoginStateFactory.GetCurrentContext());

            // In the IAM hydration case the normal command is not run.
            if ( m_ippAppData.m_hydrationContext == HydrationContext.IAMHydration )
            {
                state.ExecuteIAMCommand();
                return;
            }

            state.ExecuteCommand();
        }

        public virtual void FetchHydrationURL(out string strHydratedUrl)
        {
            // Only IPPUserDefinedContext overrides this, so every other context yields the empty
            // string.
            strHydratedUrl = string.Empty;
        }
    }

    public class IPPUserCommandContext : IPPCommandContext
    {
        public IPPUserCommandContext(IPPCommandData data)
            : base(data)
        {
        }

        public override void InvokeCommand()
        {
            // forceauth is not checked here. Sign-in goes ahead whenever the pre-sign-in command
            // returns true, and nothing more happens when it returns false.
            if ( ExecutePreSignIn() )
                RequiresSignIn();
        }

        public bool ExecutePreSignIn()
        {
            IIPPAppBaseState state = IPPStateFactory.GetInstance( m_ippAppData, LoginStateFactory.GetCurrentContext() );
            return state.ExecutePreSignInCommand();
        }
    }

    /// <summary>
    /// AppCenterContext, AppLaunchContext and AccountMgmtContext keep the base behaviour unchanged.
    /// </summary>
    public class AppCenterContext : IPPCommandContext
    {

        public AppCenterContext(IPPCommandData data)
            : base(data)
        {
        }
    }

    public class AppLaunchContext : IPPCommandContext
    {
        public AppLaunchContext(IPPCommandData data)
            : base(data)
        {
        }
    }

    public class AccountMgmtContext : IPPCommandContext
    {
        public AccountMgmtContext(IPPCommandData data)
            : base(data)
        {
        }
    }

    public class AppActivationContext : IPPUserCommandContext
    {
        public AppActivationContext(IPPCommandData data)
            : base(data)
        {
        }


    }

    public class AppPurchaseContext : IPPUserCommandContext
    {
        public AppPurchaseContext(IPPCommandData data)
            : base(data)
        {
        }


    }

    public class IPPUserDefinedContext : IPPCommandContext
    {
        public IPPUserDefinedContext(IPPCommandData data)
            : base(data)
        {
        }
        
        public override void FetchHydrationURL(out string strHydratedUrl)
        {
            IIPPAppBaseState state = IPPStateFactory.GetInstance(m_ippAppData, LoginStateFactory.GetCurrentContext() );
            strHydratedUrl = string.Empty;
            // The out value set here is whatever the state produces.
            state.FetchHydratedUrl( out strHydratedUrl );
        }
    }
}
