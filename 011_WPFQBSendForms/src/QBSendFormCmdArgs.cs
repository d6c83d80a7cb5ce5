/*
 * Carries a row index and a command code to QBSendFormCmd handlers, which report back through
 * _result.
 */
using System;

namespace WPFQBSendForms
{
    public class QBSendFormCmdArgs : EventArgs
    {
        public int _selectedItem;
        public int _ID;
        public int _result;

        public QBSendFormCmdArgs(int value, int command)
        {
            _selectedItem = value;
            _ID = command;
        }
    }
}
