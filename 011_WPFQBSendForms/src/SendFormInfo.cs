/*
 * Represents one row of the send-forms list: transaction fields bound to the view, a checked flag,
 * and the email messages for that transaction. Msg[0] carries the row's size total, which
 * SendFormDataMgr reads and OnEmailBrowseClick grows as files are added. Checking or unchecking
 * through Data_Check does not take effect directly. It raises a command on SendFormDataMgr's
 * static event and keeps the change only if the handler's result allows it. Active sets the same
 * flag without that round trip.
 */
using System.Collections.Generic;
using System.IO;

using System.Collections.ObjectModel;
using System.Linq;
using ManagedCommon.BusienssObjects;
using WpfQBMailEdit;



namespace WPFQBSendForms
{
    public class SendFormInfo : BusinessBase
    {

        private string _Type;
        private string _No;
        private string _Date;
        private string _Name;
        private string _Amount;
        private string _Method;
        private bool _Ischecked;
        private int _Index;
        private bool _fileSizeExeedMsg;

        public ObservableCollection<EmailMessage> Msg { get; set; }

        public SendFormInfo()
        {
            _Type = string.Empty;
            _No = string.Empty;
            _Date = string.Empty;
            _Name = string.Empty;
            _Amount = string.Empty;
            _Method = string.Empty;
            _Ischecked = false;
            _Index = 0;
            Msg = new ObservableCollection<EmailMessage>();  //At index 0 - Cloud File Information. From index 1 - All Email Attachments which are available in Transaction
            _fileSizeExeedMsg = false;
        }

        public List<EmailMessage> GetEmailMessageList()
        {
            return new List<EmailMessage>(Msg);
        }

        /// <summary>
        /// Msg must hold at least one message, or ElementAt(0) throws. The size is added onto the
        /// same entry that SendFormDataMgr.AddToCollection sums.
        /// </summary>
        internal void OnEmailBrowseClick(object sender, WPFMailCmdArgs e)
        {
            //Extra attachment sizes will be caluclated at the index 0's FileSize, which basically represents the cloud files size in case of cloud settings
            Msg.ElementAt(0).FileSize = Msg.ElementAt(0).FileSize + e.FileSize;
        }

        /// <summary>
        /// Writes the flag without asking the handler. It also notifies Data_Check, because both
        /// properties read the same field.
        /// </summary>
        public bool Active
        {
            get { return _Ischecked; }
            set
            {
                _Ischecked = value;
                NotifyPropertyChanged("Active");
                NotifyPropertyChanged("Data_Check");
            }
        }

        public int Data_Index
        {
            get { return _Index; }
            set
            {
                _Index = value;
                NotifyPropertyChanged("Data_Index");
            }
        }

        public bool FileSizeExeedMsg
        {
            get { return _fileSizeExeedMsg; }
            set
            {
                _fileSizeExeedMsg = value;
                NotifyPropertyChanged("FileSizeExeedMsg");
            }
        }

        public string Data_Type
        {
            get { return _Type; }
            set
            {
                _Type = value;
                NotifyPropertyChanged("Data_Type");
            }
        }

        /// <summary>
        /// When true, Data_Check takes the select-all path: checking sends
        /// SENDFORM_CHECKBOX_ALLCHECK, and unchecking is ignored.
        /// </summary>
        public bool Data_CheckAll { get; set; }

        public bool Data_Check
        {
            get { return _Ischecked; }
            set
            {
                // Single-click path, taken only for a real change while select-all is off.
                if ((_Ischecked != value) && (false == Data_CheckAll))
                {
                    QBSendFormCmdArgs arg;
                    if (value)
                    {
                        arg = new QBSendFormCmdArgs(Data_Index, SendFormDataMgr.SENDFORM_CHECKBOX_CLICK);
                    }
                    else
                    {
                        arg = new QBSendFormCmdArgs(Data_Index, SendFormDataMgr.SENDFORM_CHECKBOX_UNCHECK_CLICK);
                    }
                    // The handler runs synchronously, so arg._result is set before the check
                    // below.
                    SendFormDataMgr.ExecuteQBSendFormCmd(null, arg);

                    // Any result of 0 or more accepts the change. A negative result leaves the
                    // flag unchanged and raises no notification.
                    if (arg._result >= 0)
                    {   // Query succeeded, continue, else cancel the update.
                        _Ischecked = value;
                        NotifyPropertyChanged("Data_Check");
                        NotifyPropertyChanged("Active");
                    }
                }
                else if (Data_CheckAll)
                {
                    // In select-all mode, setting true sends the command even when the row is
                    // already checked.
                    if (value)
                    {
                        QBSendFormCmdArgs arg;
                        arg = new QBSendFormCmdArgs(Data_Index, SendFormDataMgr.SENDFORM_CHECKBOX_ALLCHECK);
                        SendFormDataMgr.ExecuteQBSendFormCmd(null, arg);

                        // This is stricter than the single-click path: only a result of exactly 1
                        // applies the check.
                        if (arg._result == 1)
                        {   // Query succeeded, continue, else cancel the update.
                            _Ischecked = value;
                            NotifyPropertyChanged("Data_Check");
                            NotifyPropertyChanged("Active");
                        }
                    }
                }
            }
        }

        public string Data_No
        {
            get { return _No; }
            set
            {
                _No = value;
                NotifyPropertyChanged("Data_No");
            }
        }

        public string Data_Date
        {
            get { return _Date; }
            set
            {
                _Date = value;
                NotifyPropertyChanged("Data_Date");
            }
        }

        public string Data_Name
        {
            get { return _Name; }
            set
            {
                _Name = value;
                NotifyPropertyChanged("Data_Name");
            }
        }

        public string Data_Amount
        {
            get { return _Amount; }
            set
            {
                _Amount = value;
                NotifyPropertyChanged("Data_Amount");
            }
        }

        public string Data_Method
        {
            get { return _Method; }
            set
            {
                _Method = value;
                NotifyPropertyChanged("Data_Method");
            }
        }

        /// <summary>
        /// Appends in call order, so the first message added becomes Msg[0], the entry that carries
        /// the size total.
        /// </summary>
        public void AddMgs(EmailMessage message)
        {
            Msg.Add(message);
        }
    }
}
