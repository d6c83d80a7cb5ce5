using ManagedCommon.BusienssObjects;

namespace ManagedCommon.ViewModel
{
    /// <summary>
    /// Base of the product's view models: bindable like the business objects.
    /// </summary>
    public class QBBaseViewModel : BusinessBase
    {
    }
}
