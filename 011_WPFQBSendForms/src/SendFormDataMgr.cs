/*
 * Holds the rows of the send-forms list, keeps a running total of their file sizes, and builds the
 * wait-time text shown before sending. AddToCollection adds each row's Msg[0].FileSize to
 * TotalFileSize, and ClearCollection resets the rows, the total and the size text together. Rows
 * raise their commands through the static QBSendFormCmd event via ExecuteQBSendFormCmd, so the
 * event's handlers receive commands from every row without holding a reference to the row. Bound
 * properties report changes through BusinessBase's NotifyPropertyChanged so the view refreshes.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using System.Collections.ObjectModel;
using ManagedCommon.BusienssObjects;
using WpfQBMailEdit;
using System.Linq;



namespace WPFQBSendForms
{
    public class SendFormDataMgr : BusinessBase
    {
        /// <summary>
        /// Command codes carried in QBSendFormCmdArgs._ID. SendFormInfo raises 1, 2 and 13 from its
        /// checkbox setter, and the event handler decides what each code does.
        /// </summary>
        public const int SENDFORM_CHECKBOX_CLICK = 1;
        public const int SENDFORM_CHECKBOX_UNCHECK_CLICK = 2;
        public const int SENDFORM_SEND_NOW = 3;
        public const int SENDFORM_ALLCHECKBOX_CHECK = 4;
        public const int SENDFORM_REMOVE = 5;
        public const int SENDFORM_ALLCHECKBOX_UNCHECK = 6;
        public const int SENDFORM_CANCEL = 7;
        public const int SENDFORM_COLUMN_SORTING = 8;
        public const int SENDFORM_HELP = 9;
        public const int SENDFORM_MESSAGE_SELECTED = 10;
        public const int SENDFORM_MESSAGE_UNSELECTED = 11;
        public const int SENDFORM_EXIT = 12;
        public const int SENDFORM_CHECKBOX_ALLCHECK = 13;
        public const int SENDFORM_DELAYED_MU_MSG = 14;

        /// <summary>
        /// SFCalculateTimetoSendFiles compares this with the first message's MaxFileSize, and at or
        /// above it no estimate is shown.
        /// </summary>
        public const int MAPIMAXEMAILFILESIZE = 25;

        public const int COL_SEND_FORMS_DATE = 17335;
        public const int COL_SEND_FORMS_TYPE = 17336;
        public const int COL_SEND_FORMS_NUM = 17337;
        public const int COL_SEND_FORMS_NAME = 17338;
        public const int COL_SEND_FORMS_AMOUNT = 17339;

        /// <summary>
        /// Static, so any SendFormInfo row can raise it. Handlers accept or reject a command by
        /// writing args._result.
        /// </summary>
        public static event EventHandler<QBSendFormCmdArgs> QBSendFormCmd;
		
        public ObservableCollection<SendFormInfo> SendFormInfoObj { get; set; }

        private double _totalFileSize;
        private string _SFfileSizeText;
        private Visibility _timeEstimatePanelVisibility;

        public SendFormDataMgr()
        {
            SendFormInfoObj = new ObservableCollection<SendFormInfo>();
            _totalFileSize = 0;
            _SFfileSizeText = string.Empty;
        }

        /// <summary>
        /// Invokes the event directly and synchronously, so a handler must be subscribed before any
        /// row raises a command. args._result is already set when this returns.
        /// </summary>
        public static void ExecuteQBSendFormCmd(QBSendForm sender, QBSendFormCmdArgs args)
        {
            QBSendFormCmd(sender, args);
        }

        /// <summary>
        /// Returns a copy, so callers can iterate it while the bound collection changes.
        /// </summary>
        public List<SendFormInfo> GetSendFormInfoList()
        {
            return new List<SendFormInfo>(SendFormInfoObj);
        }

        public double TotalFileSize
        {
            get { return _totalFileSize; }
            set
            {
                _totalFileSize = value;
                NotifyPropertyChanged("TotalFileSize");
            }
        }

        public string SFfileSizeText
        {
            get { return _SFfileSizeText; }
            set
            {
                _SFfileSizeText = value;
                NotifyPropertyChanged("SFfileSizeText");
            }
        }
        /// <summary>
        /// Unlike the other setters, this one notifies only when the value actually changes.
        /// </summary>
        public Visibility TimeEstimatePanelVisibility
        {
            get { return _timeEstimatePanelVisibility; }
            set
            {
                if (value != _timeEstimatePanelVisibility)
                {
                    _timeEstimatePanelVisibility = value;
                    NotifyPropertyChanged("TimeEstimatePanelVisibility");
                }
            }
        }


        /// <summary>
        /// The row must have at least one message, or ElementAt(0) throws. Only Msg[0].FileSize is
        /// counted, because that entry holds the row's size total.
        /// </summary>
        public void AddToCollection(SendFormInfo row)
        {
            SendFormInfoObj.Add(row);
            TotalFileSize = TotalFileSize + row.Msg.ElementAt(0).FileSize;
        }

        /// <summary>
        /// An empty list skips the resets, so no change notifications are raised.
        /// </summary>
        public void ClearCollection()
        {
            if (SendFormInfoObj.Count > 0)
            {
                SendFormInfoObj.Clear();
                TotalFileSize = 0;
                SFfileSizeText = string.Empty;
            }
        }

        /// <summary>
        /// Returns one of four texts. Zero emails gives a no-selection message, and a first-message
        /// MaxFileSize at or above MAPIMAXEMAILFILESIZE gives empty text with the panel hidden. A
        /// small job gives a fixed one-minute message, and anything else gives an estimate of 0.06
        /// s per KB plus 9 s per email. The panel is made visible first, so only the size-limit
        /// branch hides it.
        /// </summary>
        public string SFCalculateTimetoSendFiles(int emailCount, double fileSize)
        {
            string strRemainingTime = string.Empty;
            //Email Count refers to the number of attachments which have to be sent, has more significance than just number of emails
            fileSize = fileSize / 1000; // 1 -> 1 KB

            TimeEstimatePanelVisibility = Visibility.Visible;

            if (0 == emailCount)
            {
                strRemainingTime = "No email is selected to send";
                return strRemainingTime;
            }

            // Only the first message of the first row is checked. The value stays 0 when there are
            // no rows or no messages, and then the size-limit branch is skipped.
            double singleMaxFileSize = 0;
            if ((SendFormInfoObj.Count > 0) && (SendFormInfoObj[0].Msg.Count > 0))
            {
                singleMaxFileSize = SendFormInfoObj[0].Msg[0].MaxFileSize;
            }

            if (singleMaxFileSize >= MAPIMAXEMAILFILESIZE)
            {
                TimeEstimatePanelVisibility = Visibility.Hidden;
                strRemainingTime = "";
                return strRemainingTime;
            }
            //Rule- If total file size is less than or equal to 1 MB and attachements are less than 6  
            if ((fileSize <= 1024) && (emailCount <= 5))
            {
                strRemainingTime = "You won't be able to use QuickBooks for 1 minute after clicking Send Now";
            }
            else
            {
                // 0.06 sec to send 1 kb- thumb rule, remaining time mentioned in seconds.
                double transferSeconds = fileSize * 0.06;

                // Example: 2,048,000 bytes and 6 emails gives 2048 KB. That is 122.88 s, rounded
                // to 123, plus 54, which makes 177 s. The text becomes "You won't be able to use
                // QuickBooks for 2 min after clicking Send Now". Six emails alone are enough to
                // leave the one-minute rule.
                decimal totalSeconds = Convert.ToDecimal(transferSeconds);
                // Math.Round on a decimal uses banker's rounding, so an exact half second rounds
                // to the even neighbour.
                totalSeconds = Math.Round(totalSeconds, 0);
                totalSeconds += emailCount * 9; // 9 sec is total time to open QBMailEdit, compose email and cicking on send button


                //Rounding Off
                try
                {
                    // Splits the total into days, hours and minutes. Any remainder under a minute
                    // is dropped once the total reaches 60 s.
                    decimal wholeSeconds = Math.Floor(totalSeconds);
                    int days = (int)(Math.Floor(wholeSeconds / (24 * 60 * 60)));
                    int hour = (int)Math.Floor(((wholeSeconds - days * (24 * 60 * 60)) / (60 * 60)));
                    int minutes = (int)Math.Floor(((wholeSeconds - days * (24 * 60 * 60) - hour * 60 * 60) / 60));

                    // Each unit follows the larger ones; under 60 seconds the seconds are given.
                    if (days > 0)
                    {
                        strRemainingTime = " " + days.ToString() + " day";
                    }

                    if (hour > 0)
                    {
                        strRemainingTime += " " + hour.ToString() + " hour";
                    }
                    if (minutes > 0)
                    {
                        strRemainingTime += " " + minutes.ToString() + " min";     
                    }
                    // This assigns rather than appends, because below 60 s the day, hour and
                    // minute parts are all still empty.
                    if (wholeSeconds < 60)
                    {
                        strRemainingTime = " " + wholeSeconds.ToString() + " sec";
                    }

                    strRemainingTime = "You won't be able to use QuickBooks for" + strRemainingTime;
                    strRemainingTime = strRemainingTime + " after clicking Send Now";
                }
                catch (Exception)
                {
                    throw;
                }
            }
            return strRemainingTime;
        }

        /// <summary>
        /// Resets the message held in the static QBMailEdit.msg field, not any state of this
        /// manager.
        /// </summary>
        public void ClearMessage()
        {
            WpfQBMailEdit.QBMailEdit.msg.ResetEmailMessage();
        }
    }
}
