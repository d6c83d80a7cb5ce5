/*
 * Holds summary figures for the income side: a count and a preformatted amount string for open
 * invoices, estimates, items paid in the last 30 days, sales orders and overdue invoices. Each
 * count setter stores the number and raises PropertyChanged for its matching Display* property,
 * which appends a fixed caption on read. Amount setters take text already formatted by the caller
 * and raise a change under their own name.
 */
using System;
using System.Windows;
using ManagedCommon.Utils;
using System.ComponentModel;

namespace QBMoneyBar.Model
{
    public class TransactionAmountCounts:INotifyPropertyChanged
    {

        int _invoiceCount = 0;

        public int InvoiceCount
        {
            get
            {
                return _invoiceCount;
            }
            set
            {
                _invoiceCount = value;
                // The notification names DisplayInvoiceCount, not InvoiceCount, so a binding to
                // the caption refreshes while a binding to the raw count does not.
                NotifyPropertyChanged("DisplayInvoiceCount");
            }
        }

        public string DisplayInvoiceCount
        {
            get
            {
                // Built on each read; for example, InvoiceCount 3 gives "3 OPEN INVOICES".
                return _invoiceCount.ToString() + " OPEN INVOICES";
            }
        }

        /// <summary>
        /// Stored as given, with no parsing or formatting here, so the caller decides the currency
        /// symbol and decimals.
        /// </summary>
        string _invoiceAmount = string.Empty;
        public string InvoiceAmount
        {
            get
            {
                return _invoiceAmount;
            }
            set
            {
                _invoiceAmount = value;
                NotifyPropertyChanged("InvoiceAmount");
            }
        }

        int _estimatesCount = 0;
        public int EstimateCount
        {
            get
            {
                return _estimatesCount;
            }
            set
            {
                _estimatesCount = value;
                NotifyPropertyChanged("DisplayEstimateCount");
            }
        }

        public string DisplayEstimateCount
        {
            get
            {
                // EstimateCount 0 reads as "0 ESTIMATES". The caption has no singular form, so 1
                // reads as "1 ESTIMATES".
                return _estimatesCount.ToString() + " ESTIMATES";
            }
        }
        string _estimatesAmount = string.Empty;
        public string EstimateAmount
        {
            get
            {
                return _estimatesAmount;
            }
            set
            {
                _estimatesAmount = value;
                NotifyPropertyChanged("EstimateAmount");
            }
        }

        int _paidItemCount = 0;
        public int PaidItemCount
        {
            get
            {
                return _paidItemCount;
            }
            set
            {
                _paidItemCount = value;
                NotifyPropertyChanged("DisplayPaidItemCount");
            }
        }

        public string DisplayPaidItemCount
        {
            get
            {
                // The 30-day window is only caption text; this class does no date filtering.
                return _paidItemCount.ToString() + " PAID LAST 30 DAYS";
            }
        }
        string _paidItemAmount = string.Empty;
        /// <summary>
        /// The property is named PaiditemAmount with a lower-case i, and the change notification
        /// uses that exact spelling.
        /// </summary>
        public string PaiditemAmount
        {
            get
            {
                return _paidItemAmount;
            }
            set
            {
                _paidItemAmount = value;
                NotifyPropertyChanged("PaiditemAmount");
            }
        }

        int _salesOrdersCount = 0;
        public int SalesOrderCount
        {
            get
            {
                return _salesOrdersCount;
            }
            set
            {
                _salesOrdersCount = value;
                NotifyPropertyChanged("DisplaySalesOrderCount");
            }
        }

        public string DisplaySalesOrderCount
        {
            get
            {
                // For example, SalesOrderCount 12 reads as "12 SALES ORDERS".
                return _salesOrdersCount.ToString() + " SALES ORDERS";
            }
        }
        string _salesOrderAmount = string.Empty;
        public string SalesOrderAmount
        {
            get
            {
                return _salesOrderAmount;
            }
            set
            {
                _salesOrderAmount = value;
                NotifyPropertyChanged("SalesOrderAmount");
            }
        }

        int _overDueInvoicesCount = 0;
        public int OverDueInvoicesCount
        {
            get
            {
                return _overDueInvoicesCount;
            }
            set
            {
                _overDueInvoicesCount = value;
                // As with the other counts, only the caption property is announced.
                NotifyPropertyChanged("DisplayOverDueInvoicesCount");
            }
        }
        public string DisplayOverDueInvoicesCount
        {
            get
            {
                return _overDueInvoicesCount.ToString() + " OVERDUE";
            }
        }
        string _overDueInvoicesAmount = string.Empty;
        public string OverDueInvoicesAmount
        {
            get
            {
                return _overDueInvoicesAmount;
            }
            set
            {
                _overDueInvoicesAmount = value;
                NotifyPropertyChanged("OverDueInvoicesAmount");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Virtual, so a subclass can extend notification. With no handler attached it does
        /// nothing; otherwise it passes the name through unchanged.
        /// </summary>
        protected virtual void NotifyPropertyChanged(String propName)
        {
            if (this.PropertyChanged != null)     
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));

        }
    }
}
