using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

namespace WpfQBMailEdit
{
    /// <summary>
    /// The mail editor: edits the one shared message, msg, which its users fill before showing it
    /// and read back after.
    /// </summary>
    public partial class QBMailEdit : UserControl
    {
        public static EmailMessage msg = new EmailMessage();

        /// <summary>
        /// Raised when the user attaches a file, with the file's size.
        /// </summary>
        public static event EventHandler<WPFMailCmdArgs> EmailBrowseClick;

        public QBMailEdit()
        {
            InitializeComponent();
            DataContext = msg;
        }

        private void Attach_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            if (dialog.ShowDialog() == true)
            {
                double size = new FileInfo(dialog.FileName).Length;
                msg.FileList.Add(new FSItemVM() { AttachmentType = AttachmentType.File, DisplayName = dialog.FileName });
                msg.FileSize = msg.FileSize + size;
                EmailBrowseClick?.Invoke(this, new WPFMailCmdArgs(size));
            }
        }
    }
}
