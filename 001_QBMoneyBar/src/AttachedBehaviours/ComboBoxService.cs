/*
 * Opens the drop-down of a ComboBox when a plain key is pressed on it. The static constructor
 * registers one class handler for PreviewKeyDown on the whole ComboBox type; that handler opens a
 * closed drop-down and consumes the key. The static constructor runs when a static member of this
 * class is first used, such as the read-only attached property, so combo boxes get this behaviour
 * only after that point.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace QBMoneyBar.AttachedBehaviours
{
    class ComboBoxService
    {
        public static readonly DependencyPropertyKey PreviewKeyDownKey = DependencyProperty.RegisterAttachedReadOnly(
            "PreviewKeyDown",
            typeof(bool),
            typeof(ComboBoxService),
            new PropertyMetadata(false));

        public static readonly DependencyProperty PreviewKeyDownProperty = PreviewKeyDownKey.DependencyProperty;

        static ComboBoxService()
        {
            // Passing true makes the handler also run for key presses that another handler has
            // already marked handled.
            EventManager.RegisterClassHandler(typeof(ComboBox), UIElement.PreviewKeyDownEvent, new KeyEventHandler(Combobox_PreviewKeyDownEvent), true);
        }
        [AttachedPropertyBrowsableForType(typeof(ComboBox))]
        public static bool GetPreviewKeyDown(ComboBox target)
        {
            return (bool)target.GetValue(PreviewKeyDownProperty);
        }

        public static void Combobox_PreviewKeyDownEvent(object sender, KeyEventArgs e)
        {
            // Tab, any modifier combination, Up and Left pass through unchanged, so focus movement
            // and shortcuts keep working.
            if (e.Key == Key.Tab || Keyboard.Modifiers != ModifierKeys.None || e.Key == Key.Up || e.Key == Key.Left)
                return;

            if (sender is ComboBox)
            {
                ComboBox combobox = sender as ComboBox;

                if (!combobox.IsDropDownOpen)
                {
                    combobox.IsDropDownOpen = true;
                    // The key is consumed only when it opened the drop-down; once the drop-down is
                    // open, keys reach the ComboBox normally.
                    e.Handled = true;
                }
            }
        }

        public static void SetPreviewKeyDown(ComboBox target, bool value)
        {
            // Writing needs the key because the property is registered read-only.
            target.SetValue(PreviewKeyDownKey, value);
        }        
    }
}
