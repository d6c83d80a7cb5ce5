/*
 * Code-behind for the reports pane: it builds the XAML content and handles mouse-wheel scrolling
 * itself.
 */
using System.Windows;
using System.Windows.Controls;
using LeftNavigationPane.LeftPaneCommon.ViewModel;
using LeftNavigationPane.Reports.ViewModel;
using System.Windows.Input;


namespace LeftNavigationPane.Reports.View
{
    /// <summary>
    /// Interaction logic for ReportsPaneView.xaml
    /// </summary>
    public partial class ReportsPaneView : UserControl
    {
        public ReportsPaneView()
        {
            InitializeComponent();
        }

        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer scv = (ScrollViewer)sender;
            // Delta is positive when the wheel turns away from the user, so subtracting it scrolls
            // up; one standard notch of 120 moves the offset by 120. Setting Handled stops the
            // default wheel scrolling from running as well.
            scv.ScrollToVerticalOffset(scv.VerticalOffset - e.Delta);
            e.Handled = true;
        }		
    }
}
