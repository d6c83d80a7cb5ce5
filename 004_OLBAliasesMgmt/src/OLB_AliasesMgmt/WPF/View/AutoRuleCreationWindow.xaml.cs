using System.Windows;
using OLB_AliasesMgmt.WPF.ViewModel;

namespace OLB_AliasesMgmt.WPF.View
{
    /// <summary>
    /// The suggested rules, each with a tick. Only the create and don't-create commands close it:
    /// they set AutoCreateCanBeClosed first, and any other close is refused.
    /// </summary>
    public partial class AutoRuleCreationWindow : Window
    {
        public AutoRuleCreationWindow(RuleListViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            Closing += (s, e) => e.Cancel = !viewModel.AutoCreateCanBeClosed;
        }
    }
}
