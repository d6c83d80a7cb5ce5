using System.Windows;

namespace ManagedCommon.Model
{
    /// <summary>
    /// The product's message box: a text, a caption and the buttons, answering which was pressed.
    /// </summary>
    public static class CustomMessageBox
    {
        public static MessageBoxResult Show(string text, string caption, MessageBoxButton button)
        {
            return MessageBox.Show(text, caption, button);
        }
    }
}
