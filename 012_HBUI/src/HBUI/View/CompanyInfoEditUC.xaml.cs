/*
 * Code-behind for a WPF user control that edits company details. On load it binds to the shared
 * CompanyInfoEditViewModel.Instance, and on unload it releases that view model. A list selection
 * picks which one of five panels is shown. Key handlers keep a multi-line text box to four lines
 * and move the caret across its two-character line breaks. The combo handlers push each new
 * selection to the view model explicitly, and link clicks are handed to Process.Start.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Diagnostics;
using System.Windows.Navigation;

using HBUI.ViewModel;

namespace HBUI.View
{
    /// <summary>
    /// Interaction logic for CompanyInfoEditUC.xaml
    /// </summary>
    public partial class CompanyInfoEditUC : UserControl
    {
        #region Defined Methods

        /// <summary>
        /// The Loaded and Unloaded handlers are attached once, here, so they run again each time
        /// the control enters or leaves the visual tree.
        /// </summary>
        public CompanyInfoEditUC()
        {
            InitializeComponent();

            this.Unloaded += new RoutedEventHandler(CompanyInfoEditUC_Unloaded);
            this.Loaded += new RoutedEventHandler(CompanyInfoEditUC_Loaded);
        }

        private void CompanyInfoEditUC_Loaded(object sender, RoutedEventArgs e)
        {
            // Instance is read on every load rather than once in the constructor, so a reload
            // picks up whatever instance is current at that moment.
            this.DataContext = CompanyInfoEditViewModel.Instance;
        }

        /// <summary>
        /// The shared view model is cleaned up on unload; the handlers stay attached, so the next
        /// load takes a fresh instance. DataContext is cleared last so bindings let go of the
        /// released instance.
        /// </summary>
        private void CompanyInfoEditUC_Unloaded(object sender, RoutedEventArgs e)
        {
            CompanyInfoEditViewModel.Cleanup();
            this.DataContext = null;
        }

        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, which falls to the default branch and
            // leaves the panels as they were.
            int selectedIndex = (sender as ListBox).SelectedIndex;

            // The index follows the list order: 0 contact, 1 legal, 2 identification, 3 report, 4
            // payroll tax. Exactly one panel is made Visible, and Hidden keeps the others' layout
            // space so the area does not resize when switching.
            switch (selectedIndex)
            {
                case 0:
                    {
                        ContactInformationTab.Visibility = Visibility.Visible;
                        LegalInformationTab.Visibility = Visibility.Hidden;
                        CompanyIdentificationTab.Visibility = Visibility.Hidden;
                        ReportInformationTab.Visibility = Visibility.Hidden;
                        PayrollTaxInformationTab.Visibility = Visibility.Hidden;
                        break;
                    }

                case 1:
                    {
                        ContactInformationTab.Visibility = Visibility.Hidden;
                        LegalInformationTab.Visibility = Visibility.Visible;
                        CompanyIdentificationTab.Visibility = Visibility.Hidden;
                        ReportInformationTab.Visibility = Visibility.Hidden;
                        PayrollTaxInformationTab.Visibility = Visibility.Hidden;
                        break;
                    }

                case 2:
                    {
                        ContactInformationTab.Visibility = Visibility.Hidden;
                        LegalInformationTab.Visibility = Visibility.Hidden;
                        CompanyIdentificationTab.Visibility = Visibility.Visible;
                        ReportInformationTab.Visibility = Visibility.Hidden;
                        PayrollTaxInformationTab.Visibility = Visibility.Hidden;
                        break;
                    }

                case 3:
                    {
                        ContactInformationTab.Visibility = Visibility.Hidden;
                        LegalInformationTab.Visibility = Visibility.Hidden;
                        CompanyIdentificationTab.Visibility = Visibility.Hidden;
                        ReportInformationTab.Visibility = Visibility.Visible;
                        PayrollTaxInformationTab.Visibility = Visibility.Hidden;
                        break;
                    }

                case 4:
                    {
                        ContactInformationTab.Visibility = Visibility.Hidden;
                        LegalInformationTab.Visibility = Visibility.Hidden;
                        CompanyIdentificationTab.Visibility = Visibility.Hidden;
                        ReportInformationTab.Visibility = Visibility.Hidden;
                        PayrollTaxInformationTab.Visibility = Visibility.Visible;
                        break;
                    }


                default:
                    break;
            }
        }

        /// <summary>
        /// Preview handlers run before the TextBox's own key handling, so setting Handled stops the
        /// Return from being inserted.
        /// </summary>
        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            TextBox txtBox = sender as TextBox;
            if (txtBox != null)
            {
                // When the box already shows four lines or more, Return does not insert a new
                // line. It only moves the caret to the start of the next line, or does nothing on
                // the last line, so the address cannot grow past four lines.
                if (txtBox.LineCount >= 4)
                {
                    if (e.Key == Key.Return)
                    {
                        int lineIndex = txtBox.GetLineIndexFromCharacterIndex(txtBox.SelectionStart);
                        if (lineIndex + 1 != txtBox.LineCount)
                        {
                            int newCurrentPosition = txtBox.GetCharacterIndexFromLineIndex(lineIndex + 1);
                            txtBox.Select(newCurrentPosition, 0);
                        }
                        e.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Key up fires after the TextBox has already acted on the key down. Each arrow branch then
        /// places the caret itself, with a zero-length Select that also collapses any selection.
        /// </summary>
        private void TextBox_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                TextBox txtBox = sender as TextBox;
                if (txtBox != null)
                {
                    // On Left the caret moves one more character left, or two when it sits at a
                    // line start. For example, in "ab\r\ncd" a caret at 4 lands at 2, the end of
                    // "ab", instead of between CR and LF.
                    if (e.Key == Key.Left)
                    {
                        int currentPosition = txtBox.SelectionStart;
                        if (currentPosition == 0)
                        {
                            // At position 0 there is nothing to the left, and returning here also
                            // avoids a negative index in Select.
                            return;
                        }
                        int lineIndex = txtBox.GetLineIndexFromCharacterIndex(txtBox.SelectionStart);
                        int newCurrentPosition = txtBox.GetCharacterIndexFromLineIndex(lineIndex);
                        if (newCurrentPosition == currentPosition)
                        {
                            txtBox.Select(currentPosition - 2, 0);
                        }
                        else
                        {
                            txtBox.Select(currentPosition - 1, 0);
                        }
                        e.Handled = true;
                    }
                    else if (e.Key == Key.Right)
                    {
                        // The TextBox's own move on key down already stepped right, over a line
                        // break pair as one, so the caret stays where it is.
                        e.Handled = true;
                    }
                    else if (e.Key == Key.Up)
                    {
                        // On Up the column within the current line is kept. If the previous line
                        // is shorter, the caret clamps to that line's end.
                        int lineIndex = txtBox.GetLineIndexFromCharacterIndex(txtBox.SelectionStart);
                        if (lineIndex != 0)
                        {
                            int currentLineStartIndex = txtBox.GetCharacterIndexFromLineIndex(lineIndex);
                            int currentPosition = txtBox.SelectionStart - currentLineStartIndex;

                            int previousLineStartIndex = txtBox.GetCharacterIndexFromLineIndex(lineIndex - 1);
                            // The previous line is never the last one, so it always ends in a
                            // two-character break, which is subtracted. Example: previous line
                            // "abc\r\n" gives length 3, so a caret at column 5 lands after "c".
                            int previousLineLength = txtBox.GetLineLength(lineIndex - 1) - 2;

                            if (previousLineLength > currentPosition)
                            {
                                txtBox.Select(previousLineStartIndex + currentPosition, 0);
                            }
                            else
                            {
                                txtBox.Select(previousLineStartIndex + previousLineLength, 0);
                            }
                        }
                        e.Handled = true;
                    }
                    else if (e.Key == Key.Down)
                    {
                        int lineIndex = txtBox.GetLineIndexFromCharacterIndex(txtBox.SelectionStart);
                        // On the last line Down does nothing beyond marking the key handled.
                        if (lineIndex + 1 != txtBox.LineCount)
                        {
                            int currentLineStartIndex = txtBox.GetCharacterIndexFromLineIndex(lineIndex);
                            int currentPosition = txtBox.SelectionStart - currentLineStartIndex;

                            int nextLineStartIndex = txtBox.GetCharacterIndexFromLineIndex(lineIndex + 1);
                            int nextLineLength = txtBox.GetLineLength(lineIndex + 1);
                            // Only lines before the last carry a trailing break. The last line's
                            // full length is already its text length, so 2 is subtracted only when
                            // the next line is not the last.
                            if (lineIndex + 1 != txtBox.LineCount - 1)
                            {
                                nextLineLength -= 2;
                            }

                            if (nextLineLength > currentPosition)
                            {
                                txtBox.Select(nextLineStartIndex + currentPosition, 0);
                            }
                            else
                            {
                                txtBox.Select(nextLineStartIndex + nextLineLength, 0);
                            }
                        }
                        e.Handled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Error("HomeBase Error : " + ex.Message);
            }
        }

        //State combo is not bind directly with model bcz when viewModel is not active and CI gets changed through FF the combo box are able to match with CI
        //for filling custom data but if we do not unbinded it will uncommit changes.
        private void StateCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The source is written only when an item was added. A selection cleared to nothing
            // leaves the view model's value untouched.
            if (e.AddedItems.Count > 0)
            {
                // The binding is read from the named SelectedStateCombo, not from sender, and
                // UpdateSource copies its current SelectedItem into the bound property.
                var txtBindExpr = SelectedStateCombo.GetBindingExpression(ComboBox.SelectedItemProperty);
                txtBindExpr.UpdateSource();
            }
        }

        //same reason as for state combo.
        private void CountryCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count > 0)
            {
                // Same pattern as the state combo, reading the binding from the named
                // SelectedCountryCombo.
                var txtBindExpr = SelectedCountryCombo.GetBindingExpression(ComboBox.SelectedItemProperty);
                txtBindExpr.UpdateSource();
            }
        }

        private void Link_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                // The link's URI string is handed to Process.Start so the system opens it.
                Process.Start(e.Uri.ToString());

            }
            catch (Exception ex)
            {
                // A failure to launch is only traced. The user sees no message and the control
                // keeps running.
                ManagedCommon.Utils.Tracing.TraceMessage.Error("HomeBase : Launching of browser failed : " + ex.Message);
            }
        }

        private void RIIT_ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Same pattern as the state and country combos: when an item is added, the current
            // SelectedItem of RIIT_ComboBox is written to its bound source.
            if (e.AddedItems.Count > 0)
            {
                var txtBindExpr = RIIT_ComboBox.GetBindingExpression(ComboBox.SelectedItemProperty);
                txtBindExpr.UpdateSource();
            }
        }
        #endregion

    }
}
