using System.ComponentModel;
using ManagedCommon.BusienssObjects;

namespace LeftNavigationPane.LeftPaneCommon.ViewModel
{
    /// <summary>
    /// Base of a pane of the left navigation pane: its title and image (a pack URI), loaded by
    /// Initialize and released by Cleanup, and a worker for loading off the UI thread.
    /// </summary>
    public abstract class PaneItemViewModel : BusinessBase
    {
        private string _itemName = string.Empty;
        private string _itemImage = string.Empty;
        protected readonly BackgroundWorker _worker = new BackgroundWorker();

        public string ItemName
        {
            get { return _itemName; }
            set
            {
                _itemName = value;
                NotifyPropertyChanged("ItemName");
            }
        }

        public string ItemImage
        {
            get { return _itemImage; }
            set
            {
                _itemImage = value;
                NotifyPropertyChanged("ItemImage");
            }
        }

        public abstract void Initialize();

        public abstract void Cleanup();

        /// <summary>
        /// Detaches a finished load's handlers from the worker.
        /// </summary>
        protected void ReleaseAsync(DoWorkEventHandler doWork, RunWorkerCompletedEventHandler completed)
        {
            _worker.DoWork -= doWork;
            _worker.RunWorkerCompleted -= completed;
        }
    }
}
