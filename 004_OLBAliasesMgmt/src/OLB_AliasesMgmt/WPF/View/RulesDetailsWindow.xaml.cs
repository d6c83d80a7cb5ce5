using System.ComponentModel;
using System.Windows;
using OLB_AliasesMgmt.WPF.ViewModel;

namespace OLB_AliasesMgmt.WPF.View
{
    /// <summary>
    /// Adds or edits the view model's CurrentRuleModel. Only Save and Cancel close it: they set
    /// CanBeClosed, and any other close is refused while it is false.
    /// </summary>
    public partial class RulesDetailsWindow : Window
    {
        private readonly RuleListViewModel _viewModel;

        public RulesDetailsWindow(RuleListViewModel viewModel)
        {
            InitializeComponent();
            _viewModel = viewModel;
            DataContext = viewModel;
            viewModel.PropertyChanged += ViewModel_PropertyChanged;
            Closing += (s, e) => e.Cancel = !viewModel.CanBeClosed;
            Closed += (s, e) => viewModel.PropertyChanged -= ViewModel_PropertyChanged;
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CanBeClosed" && _viewModel.CanBeClosed)
            {
                Close();
            }
        }
    }
}
