/*
 * Code-behind for a dialog whose DataContext must be a MissingEmailIDViewModel. Each handler casts
 * the DataContext and calls SetFocusOnItem, so the grid's second column goes into edit.
 * ContentRendered passes true first, which arms the view model; mouse and selection events before
 * that point do nothing. OK closes the dialog with DialogResult true.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;


namespace QBMoneyBar
{
    /// <summary>
    /// Interaction logic for MissingEmailID.xaml
    /// </summary>
    public partial class MissingEmailID : Window
    {  
        public MissingEmailID()
        {
            InitializeComponent();
            
        }
                
        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // When the window was shown with ShowDialog, this makes ShowDialog return true.
            this.DialogResult = true;            
            this.Close();
        }

        private void Window_ContentRendered(object sender, EventArgs e)
        {
           
            ((QBMoneyBar.ViewModel.MissingEmailIDViewModel)this.DataContext).SetFocusOnItem(this.dataGrid, true);
        }

        private void dataGrid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ((QBMoneyBar.ViewModel.MissingEmailIDViewModel)this.DataContext).SetFocusOnItem(sender as DataGrid);
        }

        private void dataGrid_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            ((QBMoneyBar.ViewModel.MissingEmailIDViewModel)this.DataContext).SetFocusOnItem(sender as DataGrid);
        }

        private void dataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ((QBMoneyBar.ViewModel.MissingEmailIDViewModel)this.DataContext).SetFocusOnItem(sender as DataGrid);
        }      
    }
}
