namespace HBServiceEngine
{
    // A loader class should impliment an interface directly to initiate service instance intantiations
    public interface IQBServiceCreator
    {
        /// <summary>
        /// Called once per loaded DLL. The loader finds the implementation by the type name
        /// HBAttachServices.ServiceCreator.
        /// </summary>
        IQBService CreateService();
    }
}
