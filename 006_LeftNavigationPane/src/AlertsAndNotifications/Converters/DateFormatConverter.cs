/*
 * Formats a year-month-day string for display in the current thread's short date pattern, for
 * one-way bindings only. A value that splits into three dash-separated numbers becomes that date,
 * any other split gives today's date, and null gives an empty string.
 */
using System;
using System.Linq;
using System.Windows.Data;
using System.Globalization;
using System.Threading;

namespace LeftNavigationPane.AlertsAndNotifications.Converters
{
    class DateFormatConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string StrReturnValue = string.Empty;
            // The culture passed in by the binding is replaced, so the output follows the thread's
            // culture instead.
            culture = Thread.CurrentThread.CurrentCulture;
            if (value != null)
            {
            	string[] StrDateValues = (value as string).Split('-');
                if (StrDateValues.Count() == 3)
                {
                    // Parts are read in year, month, day order; a non-numeric part or an
                    // out-of-range month or day throws here.
                    DateTime dt = new DateTime(System.Convert.ToInt32(StrDateValues[0]), System.Convert.ToInt32(StrDateValues[1]), System.Convert.ToInt32(StrDateValues[2]));
                    StrReturnValue = dt.ToString(culture.DateTimeFormat.ShortDatePattern);
                }
                else
                {
                    StrReturnValue = DateTime.Now.ToString(culture.DateTimeFormat.ShortDatePattern);
                }
            }
            return StrReturnValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
