using System.Collections.ObjectModel;
using ManagedCommon.BusienssObjects;

namespace WpfQBMailEdit
{
    /// <summary>
    /// Where an attachment in the editor's list comes from.
    /// </summary>
    public enum AttachmentType
    {
        File,
        MoneyBar
    }

    /// <summary>
    /// One attachment in the editor's list.
    /// </summary>
    public class FSItemVM : BusinessBase
    {
        public AttachmentType AttachmentType { get; set; }

        public string DisplayName { get; set; }
    }

    /// <summary>
    /// The message the editor shows and edits: addresses, subject, text and attachments, with the
    /// attachments' size in bytes and the largest size (in MB) the mail system takes.
    /// </summary>
    public class EmailMessage : BusinessBase
    {
        private string _from = string.Empty;
        private string _to = string.Empty;
        private string _sub = string.Empty;
        private string _text = string.Empty;
        private double _fileSize;

        public EmailMessage()
        {
            FileList = new ObservableCollection<FSItemVM>();
        }

        public string From
        {
            get { return _from; }
            set { _from = value; NotifyPropertyChanged("From"); }
        }

        public string To
        {
            get { return _to; }
            set { _to = value; NotifyPropertyChanged("To"); }
        }

        public string Sub
        {
            get { return _sub; }
            set { _sub = value; NotifyPropertyChanged("Sub"); }
        }

        public string Text
        {
            get { return _text; }
            set { _text = value; NotifyPropertyChanged("Text"); }
        }

        public ObservableCollection<FSItemVM> FileList { get; private set; }

        public double FileSize
        {
            get { return _fileSize; }
            set { _fileSize = value; NotifyPropertyChanged("FileSize"); }
        }

        public double MaxFileSize { get; set; }

        /// <summary>
        /// Empties the message for the next one; the size limit stays.
        /// </summary>
        public void ResetEmailMessage()
        {
            From = string.Empty;
            To = string.Empty;
            Sub = string.Empty;
            Text = string.Empty;
            FileList.Clear();
            FileSize = 0;
        }
    }
}
