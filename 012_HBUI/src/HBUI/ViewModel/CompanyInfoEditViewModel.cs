using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using ManagedCommon.BusienssObjects;
using ManagedCommon.Commands;

namespace HBUI.ViewModel
{
    /// <summary>
    /// The company information edit form's data: the address from the company information the core
    /// handed HomeBase, the state, country and report (first month of the fiscal year) choices, and
    /// Auto Fill, which picks the state and country named in the address.
    /// </summary>
    public class CompanyInfoEditViewModel : BusinessBase
    {
        private static CompanyInfoEditViewModel instance;

        private string _address;
        private string _selectedState;
        private string _selectedCountry;
        private string _selectedReportItem;

        private CompanyInfoEditViewModel()
        {
            States = new List<string> { "AL", "AK", "AZ", "AR", "CA", "CO", "CT", "DE", "DC", "FL", "GA", "HI", "ID", "IL", "IN", "IA", "KS", "KY", "LA",
                                        "ME", "MD", "MA", "MI", "MN", "MS", "MO", "MT", "NE", "NV", "NH", "NJ", "NM", "NY", "NC", "ND", "OH", "OK", "OR",
                                        "PA", "RI", "SC", "SD", "TN", "TX", "UT", "VT", "VA", "WA", "WV", "WI", "WY" };
            Countries = new List<string> { "USA", "Canada", "UK" };
            ReportItems = CultureInfo.CurrentCulture.DateTimeFormat.MonthNames.Where(m => m.Length > 0).ToList();
            AutoFillCommand = new DelegateCommand<object>(OnAutoFill);
            CompanyInfo company = HomeBaseViewModel.Instance._cmpInfo;
            Address = company != null ? company.CompAddr : string.Empty;
        }

        public static CompanyInfoEditViewModel Instance
        {
            get { return instance ?? (instance = new CompanyInfoEditViewModel()); }
        }

        /// <summary>
        /// Drops the form's data; the next Instance reads the company information again.
        /// </summary>
        public static void Cleanup()
        {
            instance = null;
        }

        public List<string> States { get; private set; }

        public List<string> Countries { get; private set; }

        public List<string> ReportItems { get; private set; }

        public ICommand AutoFillCommand { get; private set; }

        public string Address
        {
            get { return _address; }
            set { _address = value; NotifyPropertyChanged("Address"); }
        }

        public string SelectedState
        {
            get { return _selectedState; }
            set { _selectedState = value; NotifyPropertyChanged("SelectedState"); }
        }

        public string SelectedCountry
        {
            get { return _selectedCountry; }
            set { _selectedCountry = value; NotifyPropertyChanged("SelectedCountry"); }
        }

        public string SelectedReportItem
        {
            get { return _selectedReportItem; }
            set { _selectedReportItem = value; NotifyPropertyChanged("SelectedReportItem"); }
        }

        /// <summary>
        /// Picks the state and the country that the address names, e.g. "Springfield, IL 62701".
        /// </summary>
        private void OnAutoFill(object parameter)
        {
            string[] words = (Address ?? string.Empty).Split(new[] { ' ', ',', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            string state = words.LastOrDefault(w => States.Contains(w));
            string country = words.LastOrDefault(w => Countries.Contains(w));
            if (state != null)
                SelectedState = state;
            if (country != null || state != null)
                SelectedCountry = country ?? "USA";
        }
    }
}
