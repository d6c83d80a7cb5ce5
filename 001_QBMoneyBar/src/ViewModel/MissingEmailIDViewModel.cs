/*
 * Backs the missing-email-ID dialog. The collection property reads and writes
 * QBMoneyBarDataRepository.Instance.QBMissingEmailIdList directly and raises no change
 * notification when set. SetFocusOnItem focuses the grid and starts editing column index 1. The
 * first call, with Rendered true from ContentRendered, sets contentRendered, and later calls act
 * only while that flag is set.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

using QBMoneyBar.Model;

using System.Windows.Controls;

namespace QBMoneyBar.ViewModel
{
    internal class MissingEmailIDViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            // Copying to a local keeps the null check and the call on the same delegate even if a
            // subscriber detaches in between.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
                
        public ObservableCollection<QBMissingEmailIdStructure> QBMissingEmailIDCache
        {
            get { return QBMoneyBarDataRepository.Instance.QBMissingEmailIdList; }
            set
            {
                QBMoneyBarDataRepository.Instance.QBMissingEmailIdList = value;
            }
        }
        
        public bool contentRendered;

        public MissingEmailIDViewModel() : base()
        {
            this.contentRendered = false;
        }

        public void SetFocusOnItem(DataGrid dataGrid, bool Rendered = false)
        {
            if (Rendered)
            {
                this.contentRendered = true;
                dataGrid.Focus();
                // Uses the first row, so the grid needs at least one item and two columns;
                // otherwise the indexers throw.
                dataGrid.CurrentCell = new DataGridCellInfo(dataGrid.Items[0], dataGrid.Columns[1]);
                dataGrid.BeginEdit();
            }
            else
            {
                // A null grid (a sender that is not a DataGrid), no selected row, or a call before
                // rendering leaves focus as it is.
                if (dataGrid != null && dataGrid.SelectedItem != null && this.contentRendered)
                {
                    dataGrid.Focus();
                    dataGrid.CurrentCell = new DataGridCellInfo(dataGrid.SelectedItem, dataGrid.Columns[1]);
                    dataGrid.BeginEdit();
                }
            }
        }
    }
}
