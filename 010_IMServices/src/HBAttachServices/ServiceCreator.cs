/*
 * Gives the service engine a new IMServices.IMServiceWrapper on each CreateService call.
 */
using HBServiceEngine;
using IMServices;

namespace HBAttachServices
{
    public class ServiceCreator : IQBServiceCreator
    {
        public IQBService CreateService()
        {
            return new IMServices.IMServiceWrapper();
        }
    }
}
