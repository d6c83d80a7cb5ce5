/*
 * Runs the send-forms window, where each check, selection, sort and button becomes a numbered
 * command for SendFormDataMgr.ExecuteQBSendFormCmd. The command carries a row index, or -1 for the
 * whole form. A negative result means the host refused, and the window then restores the check
 * box, keeps the current sort or stays open. The attachment total and the send-time estimate are
 * recomputed from the checked rows after each check change and each change of TotalFileSize.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using WpfQBMailEdit;

namespace WPFQBSendForms
{
    /// <summary>
    /// The send-forms screen: the host's rows with their check boxes, the attachment size and the
    /// time-to-send estimate, the mail editor for the selected row, and the command buttons. Every
    /// check, selection and command goes to the host through SendFormDataMgr.ExecuteQBSendFormCmd.
    /// </summary>
    public partial class QBSendForm : Window
    {
        private readonly SendFormDataMgr _dataMgr;
        /// <summary>
        /// The row whose message the mail editor shows, or null when no row is selected.
        /// </summary>
        private SendFormInfo _mailRow;
        /// <summary>
        /// The last sorted header and its arrow, kept so the next click can remove the arrow and
        /// flip the direction.
        /// </summary>
        private GridViewColumnHeader _sortHeader;
        private SendFormSortAdorner _sortAdorner;

        public QBSendForm(SendFormDataMgr dataMgr)
        {
            InitializeComponent();
            _dataMgr = dataMgr;
            DataContext = _dataMgr;
            _dataMgr.PropertyChanged += DataMgr_PropertyChanged;
            QBMailEdit.EmailBrowseClick += MailEdit_EmailBrowseClick;
        }

        /// <summary>
        /// The host writes its answer into args._result, which is read back after the call.
        /// </summary>
        private int ExecuteCmd(int value, int command)
        {
            QBSendFormCmdArgs args = new QBSendFormCmdArgs(value, command);
            SendFormDataMgr.ExecuteQBSendFormCmd(this, args);
            return args._result;
        }

        private void UpdateSizeAndTime()
        {
            // For example, a TotalFileSize of 2,500,000 shows as 2,500 KB.
            _dataMgr.SFfileSizeText = "Total size of attachments: " + (_dataMgr.TotalFileSize / 1000).ToString("N0") + " KB";
            int count = 0;
            double size = 0;
            foreach (SendFormInfo row in _dataMgr.SendFormInfoObj)
            {
                if (row.Data_Check)
                {
                    // Every message of a checked row counts toward the number, but only the first
                    // message's size is added.
                    count += row.Msg.Count;
                    size += row.Msg[0].FileSize;
                }
            }
            txtTimeEstimate.Text = _dataMgr.SFCalculateTimetoSendFiles(count, size);
        }

        private void DataMgr_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "TotalFileSize")
            {
                UpdateSizeAndTime();
            }
        }

        private void MailEdit_EmailBrowseClick(object sender, WPFMailCmdArgs e)
        {
            // A file attached in the editor goes with the row whose message it shows.
            if (_mailRow != null)
            {
                _mailRow.OnEmailBrowseClick(sender, e);
                // Adding to TotalFileSize lets DataMgr_PropertyChanged refresh the totals when the
                // manager reports that change.
                _dataMgr.TotalFileSize = _dataMgr.TotalFileSize + e.FileSize;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            UpdateSizeAndTime();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // The handlers are detached before the exit command, so neither runs against the
            // closed window.
            QBMailEdit.EmailBrowseClick -= MailEdit_EmailBrowseClick;
            _dataMgr.PropertyChanged -= DataMgr_PropertyChanged;
            ExecuteCmd(-1, SendFormDataMgr.SENDFORM_EXIT);
        }

        private void RowCheck_Click(object sender, RoutedEventArgs e)
        {
            // The binding has already handed the box to Data_Check, which asked the host.
            UpdateSizeAndTime();
        }

        private void AllCheck_Click(object sender, RoutedEventArgs e)
        {
            bool check = chkAll.IsChecked == true;
            // On refusal the box goes back to its earlier state and no row changes.
            if (ExecuteCmd(-1, check ? SendFormDataMgr.SENDFORM_ALLCHECKBOX_CHECK : SendFormDataMgr.SENDFORM_ALLCHECKBOX_UNCHECK) < 0)
            {
                chkAll.IsChecked = !check;
                return;
            }
            foreach (SendFormInfo row in _dataMgr.SendFormInfoObj)
            {
                // Data_CheckAll is true only while Data_Check is set. Unchecking all clears Active
                // instead of Data_Check.
                if (check)
                {
                    row.Data_CheckAll = true;
                    row.Data_Check = true;
                    row.Data_CheckAll = false;
                }
                else
                {
                    row.Active = false;
                }
            }
            UpdateSizeAndTime();
        }

        private void Forms_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The rows leaving the selection are reported and the message is cleared before the
            // new row is reported.
            foreach (SendFormInfo row in e.RemovedItems)
            {
                ExecuteCmd(row.Data_Index, SendFormDataMgr.SENDFORM_MESSAGE_UNSELECTED);
                _dataMgr.ClearMessage();
            }
            _mailRow = lstForms.SelectedItem as SendFormInfo;
            if (_mailRow != null)
            {
                ExecuteCmd(_mailRow.Data_Index, SendFormDataMgr.SENDFORM_MESSAGE_SELECTED);
            }
        }

        private void ColumnHeader_Click(object sender, RoutedEventArgs e)
        {
            GridViewColumnHeader header = e.OriginalSource as GridViewColumnHeader;
            // A header needs an int Tag naming its column for the host, and the host can refuse
            // the sort.
            if ((header == null) || !(header.Tag is int) || (ExecuteCmd((int)header.Tag, SendFormDataMgr.SENDFORM_COLUMN_SORTING) < 0))
            {
                return;
            }
            ListSortDirection direction = ListSortDirection.Ascending;
            if (_sortHeader != null)
            {
                AdornerLayer.GetAdornerLayer(_sortHeader).Remove(_sortAdorner);
                // A second click on the ascending header sorts descending, and any other click,
                // including one on a descending header, sorts ascending.
                if ((_sortHeader == header) && (_sortAdorner.Direction == ListSortDirection.Ascending))
                {
                    direction = ListSortDirection.Descending;
                }
            }
            ICollectionView view = CollectionViewSource.GetDefaultView(_dataMgr.SendFormInfoObj);
            view.SortDescriptions.Clear();
            // The sort uses the property path of the column's DisplayMemberBinding.
            view.SortDescriptions.Add(new SortDescription(((Binding)header.Column.DisplayMemberBinding).Path.Path, direction));
            _sortHeader = header;
            _sortAdorner = new SendFormSortAdorner(header, direction);
            AdornerLayer.GetAdornerLayer(header).Add(_sortAdorner);
        }

        private void SendNow_Click(object sender, RoutedEventArgs e)
        {
            // The window closes only when the host accepts.
            if (ExecuteCmd(-1, SendFormDataMgr.SENDFORM_SEND_NOW) >= 0)
            {
                Close();
            }
        }

        private void Remove_Click(object sender, RoutedEventArgs e)
        {
            // Without a selected row, Remove sends nothing.
            if (_mailRow != null)
            {
                ExecuteCmd(_mailRow.Data_Index, SendFormDataMgr.SENDFORM_REMOVE);
            }
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            if (ExecuteCmd(-1, SendFormDataMgr.SENDFORM_CANCEL) >= 0)
            {
                Close();
            }
        }

        private void Help_Click(object sender, RoutedEventArgs e)
        {
            ExecuteCmd(-1, SendFormDataMgr.SENDFORM_HELP);
        }
    }
}
