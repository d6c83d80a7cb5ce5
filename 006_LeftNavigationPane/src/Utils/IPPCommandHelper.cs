/*
 * Entry points that parse a raw command string and pick its context through IPPCommandFactory,
 * then either run the command or return the hydrated URL.
 */
using ManagedCommon.Utils.Tracing;

namespace LeftNavigationPane.Utils
{
    public class IPPCommandHelper
    {
        public static void InvokeIPPAppCommandHandler(string strUrlParams)
        {
            IPPCommandData ippData = new IPPCommandData(strUrlParams);
            
            IPPCommandContext context = IPPCommandFactory.GetInstance(ippData);
            context.InvokeCommand();
        }

        public static string GetHydrationURLFromIAM(string strUrlParams)
        {
            IPPCommandData ippData = new IPPCommandData(strUrlParams);
            string hydratedURL = string.Empty;
            IPPCommandContext context = IPPCommandFactory.GetInstance(ippData);
            // Only a user-defined context fills this; every other context returns the empty
            // string.
            context.FetchHydrationURL( out hydratedURL );
            return hydratedURL;
        }
    }
}
