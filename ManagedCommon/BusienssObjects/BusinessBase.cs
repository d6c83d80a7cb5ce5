using System.ComponentModel;

namespace ManagedCommon.BusienssObjects
{
    /// <summary>
    /// Base of the bindable business objects.
    /// </summary>
    public class BusinessBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void NotifyPropertyChanged(string propertyName)
        {
            // With no subscribers nothing is raised. Subclasses may override to do more.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
