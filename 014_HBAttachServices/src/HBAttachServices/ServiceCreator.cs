using HBServiceEngine;
using ManagedCommon.Utils.Tracing;
using HBIpp;

namespace HBAttachServices
{
    /// <summary>
    /// This class has the IPP service creator method. 
    /// </summary>
    public class ServiceCreator : IQBServiceCreator
    {
        /// <summary>
        /// Each call returns a new wrapper, and every wrapper's constructor registers its own
        /// handler on the shared login context.
        /// </summary>
        public IQBService CreateService()
        {
            return new IPPMyAppWrapper();
        }
    }
}
