using System.Windows.Controls;

namespace QBMoneyBar.Controls
{
    /// <summary>
    /// The filter bar's combo box.
    /// </summary>
    public class EnhancedComboBox : ComboBox
    {
    }

    /// <summary>
    /// The transaction and missing e-mail grids.
    /// </summary>
    public class EnhancedDataGrid : DataGrid
    {
    }

    /// <summary>
    /// A drop-down of actions: choosing an item runs it, through the bound selected value.
    /// </summary>
    public class EnhancedComboBoxSplitButtons : ComboBox
    {
    }
}

namespace QBMoneyBar.Controls
{
    using System.Windows;

    /// <summary>
    /// Hands the view's DataContext to what is outside its visual tree, such as grid columns.
    /// </summary>
    public class BindingProxy : Freezable
    {
        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register("Data", typeof(object), typeof(BindingProxy));

        public object Data
        {
            get { return GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }

        protected override Freezable CreateInstanceCore()
        {
            return new BindingProxy();
        }
    }
}
