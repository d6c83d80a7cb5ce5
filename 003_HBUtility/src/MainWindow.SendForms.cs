using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using WpfQBMailEdit;
using WPFQBSendForms;

namespace HBUtility
{
    /// <summary>
    /// "Send forms": the host's part of the send-forms screen. It adds the rows of sendforms.txt
    /// beside the exe (after a header line, one tab-separated row a line: type, number, date, name,
    /// amount, method, address, subject, attachment size in bytes, the mail system's limit in MB),
    /// accepts each command the screen sends, puts a selected row's message in the mail editor and
    /// takes a removed row off the list.
    /// </summary>
    public partial class MainWindow
    {
        private SendFormDataMgr _sendForms;

        private void SendForms_Click(object sender, RoutedEventArgs e)
        {
            _sendForms = new SendFormDataMgr();
            string[] lines = File.ReadAllLines(BesideExe("sendforms.txt"));
            for (int i = 1; i < lines.Length; i++)
            {
                string[] field = lines[i].Split('\t');
                EmailMessage message = new EmailMessage() { To = field[6], Sub = field[7], FileSize = double.Parse(field[8]), MaxFileSize = double.Parse(field[9]) };
                SendFormInfo row = new SendFormInfo()
                {
                    Data_Index = i - 1, Data_Type = field[0], Data_No = field[1], Data_Date = field[2],
                    Data_Name = field[3], Data_Amount = field[4], Data_Method = field[5],
                    FileSizeExeedMsg = message.FileSize / 1000 / 1024 > message.MaxFileSize
                };
                row.AddMgs(message);
                _sendForms.AddToCollection(row);
            }
            SendFormDataMgr.QBSendFormCmd += SendForms_Cmd;
            new QBSendForm(_sendForms) { Owner = this }.ShowDialog();
            SendFormDataMgr.QBSendFormCmd -= SendForms_Cmd;
        }

        private void SendForms_Cmd(object sender, QBSendFormCmdArgs e)
        {
            if (e._ID == SendFormDataMgr.SENDFORM_MESSAGE_SELECTED)
            {
                EmailMessage message = _sendForms.GetSendFormInfoList().First(row => row.Data_Index == e._selectedItem).Msg[0];
                QBMailEdit.msg.To = message.To;
                QBMailEdit.msg.Sub = message.Sub;
                QBMailEdit.msg.MaxFileSize = message.MaxFileSize;
            }
            else if (e._ID == SendFormDataMgr.SENDFORM_REMOVE)
            {
                List<SendFormInfo> rows = _sendForms.GetSendFormInfoList();
                _sendForms.ClearCollection();
                foreach (SendFormInfo row in rows.Where(row => row.Data_Index != e._selectedItem))
                {
                    _sendForms.AddToCollection(row);
                }
            }
            e._result = 1;
        }
    }
}
