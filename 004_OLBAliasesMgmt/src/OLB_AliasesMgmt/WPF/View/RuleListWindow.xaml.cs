using System.Windows;
using OLB_AliasesMgmt.WPF.ViewModel;

namespace OLB_AliasesMgmt.WPF.View
{
    /// <summary>
    /// The renaming rules list: filter by account, add, edit, delete. Closing it tells the core.
    /// </summary>
    public partial class RuleListWindow : Window
    {
        public RuleListWindow(RuleListViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            Closed += (s, e) => viewModel.CloseRulesWindow();
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
