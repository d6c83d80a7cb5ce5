using System.Windows;
using System.Windows.Controls;
using QBFormNavBar.Model;

namespace QBFormNavBar
{
    /// <summary>
    /// The ribbon view of a form. The BaseRibbonControl that it is given makes itself the view's
    /// DataContext; the view shows that ribbon's entries (collapsed ones hidden) and hands a clicked
    /// entry to its Connect2Bridge.
    /// </summary>
    public partial class CommonControls : UserControl
    {
        public CommonControls()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Takes the entries when the view is shown, by which time the form's ribbon is built.
        /// </summary>
        private void CommonControls_Loaded(object sender, RoutedEventArgs e)
        {
            entries.ItemsSource = ((BaseRibbonControl)DataContext).Controls;
        }

        private void Entry_Click(object sender, RoutedEventArgs e)
        {
            var data = (ControlData)((FrameworkElement)sender).DataContext;
            data.Connect2Bridge(data);
        }
    }
}
