/*
 * Maps the parsed context of an IPPCommandData to the IPPCommandContext subclass that runs it.
 */
namespace LeftNavigationPane.Utils
{
    public class IPPCommandFactory
    {
        public static IPPCommandContext GetInstance(IPPCommandData ippData)
        {
            IPPCommandContext context = null;

            // Five named contexts get their own class. UserDefined and every other value,
            // including an undefined number, get IPPUserDefinedContext, so the result is never
            // null.
            switch (ippData.m_context)
            {
                case Context.AppCenter:
                    context = new AppCenterContext(ippData);
                     break;
                case Context.AppLaunch:
                    context = new AppLaunchContext(ippData);
                     break;
                case Context.AccountMgmt:
                    context = new AccountMgmtContext(ippData);
                     break;
                case Context.AppActivation:
                    context = new AppActivationContext(ippData);
                     break;
                case Context.AppPurchase:
                    context = new AppPurchaseContext(ippData);
                     break;
                
                case Context.UserDefined:
                default:
                    context = new IPPUserDefinedContext( ippData );
                    break;
            }

            return context;
        }
    }
}
