using System.Collections.ObjectModel;

namespace ManagedCommon.Utils
{
    /// <summary>
    /// The product's bindable collection.
    /// </summary>
    public class ObservableCollectionEx<T> : ObservableCollection<T>
    {
    }
}
