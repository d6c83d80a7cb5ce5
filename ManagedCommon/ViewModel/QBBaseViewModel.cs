using System.ComponentModel;

namespace ManagedCommon.ViewModel
{
    /// <summary>
    /// Base of the product's view models.
    /// </summary>
    public class QBBaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
