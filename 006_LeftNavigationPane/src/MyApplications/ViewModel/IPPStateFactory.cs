using LeftNavigationPane.Utils;

namespace LeftNavigationPane.MyApplications.ViewModel
{
    public static class IPPStateFactory
    {
        /// <summary>
        /// The state that runs one app command in the given login context.
        /// </summary>
        public static IIPPAppBaseState GetInstance(IPPCommandData data, ILoginStateContext context)
        {
            return new IPPAuthGrantedState(context, data);
        }
    }
}
