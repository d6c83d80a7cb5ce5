using System;

namespace WpfQBMailEdit
{
    /// <summary>
    /// Tells the editor's listeners about a file the user attached: its size in bytes.
    /// </summary>
    public class WPFMailCmdArgs : EventArgs
    {
        public WPFMailCmdArgs(double fileSize)
        {
            FileSize = fileSize;
        }

        public double FileSize { get; private set; }
    }
}
