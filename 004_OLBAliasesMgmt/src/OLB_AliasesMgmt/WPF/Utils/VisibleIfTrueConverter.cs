using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace OLB_AliasesMgmt.WPF.Utils
{
    /// <summary>
    /// Shows an element for true and hides it for false, keeping its room, so the "or" labels and
    /// minus buttons of the rule rows stay in line.
    /// </summary>
    public class VisibleIfTrueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool && (bool)value ? Visibility.Visible : Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
