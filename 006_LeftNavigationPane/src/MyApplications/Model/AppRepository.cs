using System.Linq;
using LeftNavigationPane.MyApplications.ViewModel;
using ManagedCommon.Utils;

namespace LeftNavigationPane.MyApplications.Model
{
    public static class AppRepository
    {
        /// <summary>
        /// Hands the core the subscribed apps of the current login state (their master app ids,
        /// comma-separated), which its ACE expressions read.
        /// </summary>
        public static void UpdateACEVariables()
        {
            ILoginStateContext context = LoginStateFactory.GetCurrentContext();
            if (context == null || context.State == null || context.State.SubscribedApps == null)
                return;
            new ProxyToQb().UpdateACEVariables(string.Join(",", context.State.SubscribedApps.Select(app => app.MasterAppId)));
        }
    }
}
