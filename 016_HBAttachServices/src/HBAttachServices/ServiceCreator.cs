using HBServiceEngine;
namespace HBAttachServices
{
    /// <summary>
    /// Service creator interface class implementation
    /// </summary>
    public class ServiceCreator : IQBServiceCreator
    {
        /// <summary>
        /// Always returns a new GenericServicesServiceImpl, whose loading starts on a timer after
        /// construction.
        /// </summary>
        public IQBService CreateService()
        {
            return new GenericServices.GenericServicesServiceImpl();
        }
    }
}
