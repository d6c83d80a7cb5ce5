/*
 * Drives the income tracker screen. It exposes bindable state and commands for a transaction grid
 * whose rows live in the shared QBMoneyBarDataRepository singleton, and it forwards user actions
 * to the host through ProxyToQb. Picking a block (all, invoices, overdue, paid, estimates, sales
 * orders) sets the repository's CurrentView; SetType, SetStatus and SetDateType then rebuild the
 * three filter combo lists and reset their positions. Picks in those combos turn a view, a type
 * position and a status position into a FilterCriteria in the repository's filterValue, after
 * which ApplyFilterCriteria and RefreshAllTransactionCollection re-filter the grid. Type positions
 * shift with whether estimates and sales orders are enabled, so SetType, SetStatus,
 * ChangeSelectedType and ChangeTxnStatus must stay in step. XML strings from the host fill the
 * customer list and the transaction rows, and the grid selection drives the context menu and batch
 * menu states.
 */
#region namespace references
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Xml.Linq;
using QBMoneyBar.Commands;
using QBMoneyBar.DataAccess.QBMoneyBarEntityFactory;
using QBMoneyBar.Model;
using QBMoneyBar.Utils;
using QBMoneyBar1;
using ManagedCommon.Utils;
using ManagedCommon.Utils.Tracing;
#endregion


namespace QBMoneyBar.ViewModel
{
    /// <summary>
    /// QBMoneyBarViewModal - ViewModel for the MoneyBar (IncomeTracker) View
    /// </summary>
    public partial class QBMoneyBarViewModal : INotifyPropertyChanged
    {
        #region Private Constant Members
        /// <summary>
        /// Commands that open an existing record. string.Format fills {0} with the row's TransId,
        /// so an invoice row with TransId 57 gives qbw:invoice?MasterRecordNumber=57. The statement
        /// charge form has a second variant that appends &amp;print=1, and IndividualPrintCommand
        /// uses it to open and print in one step.
        /// </summary>
        const string kQBCommandOpenInvoice = "qbw:invoice?MasterRecordNumber={0}";
        const string kQBCommandOpenEstimate = "qbw:estimate?MasterRecordNumber={0}";
        const string kQBCommandOpenReceivePayment = "qbw:recvpmts?MasterRecordNumber={0}";
        const string kQBCommandOpenSalesOrder = "qbw:salesordermenu?MasterRecordNumber={0}";
        const string kQBCommandOpenStatmentChange = "qbw:statement_charges?MasterRecordNumber={0}";
        const string kQBCommandOpenStatmentChargeAndPrint = "qbw:statement_charges?MasterRecordNumber={0}&print=1";
        const string kQBCommandOpenCreditMemo = "qbw:creditmemo?MasterRecordNumber={0}";
        const string kQBCommandOpenSalesReceipt = "qbw:cashsale?MasterRecordNumber={0}";

        /// <summary>
        /// The same forms with no record number. The Launch*FormCommand methods send these from the
        /// Manage Transaction menu to start a blank transaction of that kind.
        /// </summary>
        const string kQBCommandNewInvoice = "qbw:invoice" ;
        const string kQBCommandNewEstimate = "qbw:estimate";
        const string kQBCommandNewReceivePayment = "qbw:recvpmts";
        const string kQBCommandNewSalesOrder = "qbw:salesordermenu";
        const string kQBCommandNewStatmentChange = "qbw:statement_charges";
        const string kQBCommandNewCreditMemo = "qbw:creditmemo";
        const string kQBCommandNewSalesReceipt = "qbw:cashsale";

        /// <summary>
        /// Command names passed to OnExecuteAppCommandMoneybarBar together with the selected row's
        /// Type and TransId.
        /// </summary>
        const string kQBMenuCmdTxnHistory = "TransHistory";
        const string kQBMenuCmdTxnJrnl =  "TransJournal";

        /// <summary>
        /// Constant returned unchanged by GetHapID.
        /// </summary>
        const string kHapId = "HAP_INCOME_TRACKER";

        #endregion

        #region Private fields

        /// <summary>
        /// Backing field for selectedItem. The property setter, not this field, keeps the context
        /// menu flags and the individual print and email flags in step, so new code should write
        /// through the property.
        /// </summary>
        QBAllIncomeTransactionEntity _selctedItem;
        /// <summary>
        /// Last non-null strings picked in the status and type combos. ChangeTxnStatus and
        /// ChangeSelectedType branch on the numeric positions, not on these strings.
        /// </summary>
        string SelectedProperty, SelectedType;
        /// <summary>
        /// Positions in the status, type and date combos. SetStatus, SetType and SetDateType each
        /// rebuild their list and reset the matching position to 0, so a position only has meaning
        /// against the list built for the current view and feature flags.
        /// </summary>
        int _selectedindex, _indexforselectedtype, _indexforSelectedDateType;

        /// <summary>
        /// Backing strings for context and batch menu states. They hold WPF Visibility names such
        /// as "Visible", "Collapsed" or "Hidden", which bindings convert to Visibility values.
        /// </summary>
        string ConvertToInvoicesCtxtMenuStat, ReceivePayCtxtMenuStat, ConvertToSOCtxtMenuStat, _batchPrintSOVisibility,
               UpdateStatusCtxtMenuStat, BatchEstimateCtxtMenuStat, EmailStatementChargesCtxtMenuVisibility;
        private bool _Isduedatevisible;
        private bool _Ismemovisible;
        private bool _Isagingvisible;
        private bool _Isphonenumbervisible;
        private bool _isBatchPrintInvoicesEnabled;
        private bool _isMarkAsInactiveEnabled;
        private bool _isBatchPrintCreditMemosEnabled;
        private bool _isBatchPrintSalesReceiptEnabled;
        private bool _isBatchPrintSalesOrderEnabled;
        /// <summary>
        /// BatchPrintMenuSelection sets these from the selected rows, and EnableBatchPrintItems
        /// turns them into the Is*Enabled menu flags. The scan must run before the enable step, or
        /// the flags reflect an older selection.
        /// </summary>
        public bool isBatchPrintInvoicesPresent;
        public bool isBatchPrintCreditMemosPresent;
        public bool isBatchPrintSalesReceiptPresent;
        public bool isBatchPrintSalesOrderPresent;
        private string _daterange;

        private string _salesOrderVisibility;
        /// <summary>
        /// Feature flags read once from the proxy in the constructor. Apart from driving the
        /// visibility strings, IsSOEnabled and IsEstEnabled decide how many entries SetType puts
        /// before Invoices, and so how every type position is read.
        /// </summary>
        private bool IsSOEnabled;

        private string _estimatesVisibility;
        private bool IsEstEnabled;

        private string _unbilledLabelVisibility;

        private bool _isBatchEmailEnabled;
        private bool _isInduvidualPrintEnabled;
        private bool _isInduvidualEmailEnabled;
        public String _selectedComboItem;

        /// <summary>
        /// Show all button state, plus a flag that ShowAllTransaction holds true only while it
        /// resets the screen.
        /// </summary>
        private bool _isShowAllButtonVisible;
        private bool _isShowAllButtonClicked;

        private bool _isUnAppliedPaymentVisible;
        private bool _isOpenBalanceVisible;

        private bool _isTypeUnAppliedPaymentVisible;
        private bool _isTypePaymentVisible;

        /// <summary>
        /// Hold the last menu text picked. The matching properties always hand an empty string back
        /// to the view.
        /// </summary>
        private string _selectedComboItemBatchAction;
        private string _selectedComboItemManagedTransaction;

        private bool _batchActionMenuItemDropDownOpen;
        private bool _managedTransactionMenuDropDownOpen;

        private string _agingHeader;
        private string _creditMemoHeader;

        /// <summary>
        /// One proxy instance is used for every host call made by this view model.
        /// BatchEmailCommand creates its own separate instance.
        /// </summary>
        ManagedCommon.Utils.ProxyToQb _proxyToQb;

        /// <summary>
        /// Raw XML from the host. The customer XML is parsed as soon as it is set; the
        /// add/update/delete XML is only parsed when AddUpdateDeleteCustomerName is called.
        /// </summary>
        private string _allCustomerNameXML;
        private string _addUpdateDeleteCustomerNameXML;
        public QBMoneyBarDataRepository _dataRepository;
        /// <summary>
        /// Created by Instance on first read. The constructor does not assign it, so a view model
        /// built with new is separate from Instance.
        /// </summary>
        public static QBMoneyBarViewModal _instance;
        private string _QBMoneyBarXML;
        private List<string> _QBMoneyBarList;

        private string _customerText;
        /// <summary>
        /// Numbering starts at 1, so the int codes 1, 2 and 3 passed to AddUpdateDeleteCustomerName
        /// cast straight to Add, Update and Delete.
        /// </summary>
        public enum CustomerOperation {Add = 1, Update, Delete};
        /// <summary>
        /// Menu entries whose display text comes from GetBatchActionOptions and
        /// ManagedTransactionOptions. The menu setters compare the picked text with those strings.
        /// </summary>
        public enum BatchActionItems { BatchActions, PrintSelected, Invoices, SalesOrders, SalesReceipt, CreditMemos, MarkAsInactive }
        public enum ManagedTransactionItems { ManageTransaction, CreateNew, Estimates, SalesOrders, Invoices, SalesReceipt, StatementCharges, ReceivePayments, EditHighlightedRow }
        /// <summary>
        /// The status, type and date combobox lists.
        /// </summary>
        ObservableCollection<String> TxnStatus, TxnType, DateType;
        /// <summary>
        /// Row position in the transaction grid and position in the customer combo. Customer
        /// position 0 is the synthetic "All" entry that AllCustomerNameXML puts first.
        /// </summary>
        private int _indexForSelectedTrans;
        private int _indexForSelectedCus;
        #endregion // Private fields

        #region public data members
        /// <summary>
        /// Enum order is not combo order, because SetType adds entries conditionally. For example,
        /// Invoices sits at position 3 with both estimates and sales orders on, at 2 with only one
        /// of them, and at 1 with neither. GetNameTxnTypeEnum supplies each value's display text.
        /// </summary>
        public enum txnTypeAsEnum{All, Estimates, SalesOrders, Invoices, StatementCharges, CreditNotesRefunds, CreditMemosRefunds, UnappliedPayments, ReceivedPayments, SalesReceipts}
        #endregion

        #region Constructor

        /// <summary>
        /// QBMoneyBarViewModal
        /// </summary>
        public QBMoneyBarViewModal()
        {
            // The repository is a shared singleton. Most members below use
            // QBMoneyBarDataRepository.Instance directly rather than this field.
            _dataRepository = QBMoneyBarDataRepository.Instance;
            _QBMoneyBarList = new List<string>();

            _proxyToQb = new ManagedCommon.Utils.ProxyToQb();       // Make a synchronous call to the QB server object

            // These two auto properties raise no change notification. Bindings see the values set
            // here.
            NumberOfUnbilledTimeCosts = "0 UNBILLED ITEMS";
            UnbilledTimeCostsContent = "0";

            // The visibility strings bind directly, while IsSOEnabled and IsEstEnabled keep the
            // booleans that later decide the layout of the type combo and its filter mapping.
            IsSOEnabled = _proxyToQb.IsSalesOrderEnabled();
            if(IsSOEnabled)
                IsSalesOrderEnabled = "Visible";
            else 
                IsSalesOrderEnabled = "Collapsed";

            IsEstEnabled = _proxyToQb.GetIsEstimatingEnabled(); 
            if(IsEstEnabled)
                IsEstimatesEnabled = "Visible";
            else
                IsEstimatesEnabled = "Collapsed";

            // The shared area for estimates and sales orders collapses only when both features are
            // off.
            if(!IsEstEnabled && !IsSOEnabled)
                IsSOAndEstCollapsed = "Collapsed";
            else
                IsSOAndEstCollapsed = "Visible";

            // Multi-user mode uses "Hidden" rather than "Collapsed", which in WPF keeps the
            // element's layout space. IsMultiUserMode raises no notification, so this is its only
            // assignment in the class.
            if (_proxyToQb.IsMultiUserMode() == true)
                IsMultiUserMode = "Visible";
            else
                IsMultiUserMode = "Hidden";

            // Initialize the combobox contents for Status, Type and DateType.
            TxnStatus = new ObservableCollection<String>();
            // The three collections must exist before the Set* calls below, which Clear and refill
            // them in place.
            TxnType = new ObservableCollection<String>();
            DateType = new ObservableCollection<String>();
                   
            // The Set* calls below branch on CurrentView and dateFilter, so both must be set
            // first. The screen starts in the all transactions view with no date filter.
            QBMoneyBarDataRepository.Instance.CurrentView = MoneyBarView.MoneyBar_AllTransaction;
            QBMoneyBarDataRepository.Instance.dateFilter = DateFilter.Filter_By_All;

            // SetStatus reads IndexForSelectedType, still 0 here, so the status list starts as
            // All, Open, Overdue, Paid. SetDateType assigns 0 to IndexForSelectedDateType, whose
            // setter already calls SetDateFilter, SetDateRange and SetDataGridIndex. As a result,
            // the repository's date filter is applied during construction.
            SetStatus();
            SetType();
            SetDateType();
            SetDateRange();

          
            // Column flags for the all transactions view. The customer combo then goes back to
            // "All" and the grid back to its first row.
            ShowHideColumns();
            SetCustomerComboBoxIndex();
            SetDataGridIndex();

            // A UK country setting gets the ageing spelling and credit note wording.
            // CreditMemoHeader is also the menu text that the batch and manage transaction setters
            // match for credit memos, so the menus follow the same wording.
            if (_proxyToQb.IsCountryUK() == true)
            {
                AgingHeader = "AGEING";
                CreditMemoHeader = "Credit Notes/Refunds";
            }
            else
            {
                AgingHeader = "AGING";
                CreditMemoHeader = "Credit Memos/Refunds";
            }
            // The button starts hidden because every combo is at position 0.
            Isshowallbuttonvisible = false;

            Tracking.TrackEvent(Constant.TrackingCode.IncomeTracker_Loaded);
        }
        #endregion

        #region Accessors / Modifiers

        //Gets the data repository for QB.
        public QBMoneyBarDataRepository DataRepository
        {
            get { return _dataRepository; }
            set { _dataRepository = value; }
        }


        // The Customer Filter used to select and pass the value to MoneyBar View Modal
        public QBAllCustomerNameEntity SearchString
        {
            // The customer object lives on the repository, so every reader of CustomerSearch sees
            // the same instance.
            get {return QBMoneyBarDataRepository.Instance.CustomerSearch; }
            set 
            { 
                QBAllCustomerNameEntity customer = value;
                QBMoneyBarDataRepository.Instance.CustomerSearch = customer;                
                // For sub-level customers, CustomerName is overwritten with the full name on the
                // shared entity itself. From then on both names read the same for that customer.
                if (customer != null && customer.Sublevel > 0)
                {
                    customer.CustomerName = customer.CustomerFullName;

                }

                // The change is raised before filtering starts, so the view is notified even if a
                // repository call below throws.
                OnPropertyChanged("SearchString");

                // IsCustomerFilterApplied reads SearchString back from the repository, which now
                // holds customer, so customer is non-null whenever the first branch runs. Any
                // exception from the repository calls is logged and swallowed, and the grid keeps
                // whatever state it reached at the failure.
                try
                {
                    if (IsCustomerFilterApplied())
                    {
                        Isshowallbuttonvisible = true;

                        QBMoneyBarDataRepository.Instance.SearchCustomer(customer.CustomerFullName);
                        QBMoneyBarDataRepository.Instance.ApplyFilterCriteria(true);
                        QBMoneyBarDataRepository.Instance.RefreshAllTransactionCollection();
                    }
                    else
                    {
                        // With "All" picked at position 0: if the show all button is hidden, no
                        // other filter is active and the whole screen resets through
                        // ShowAllTransaction. Otherwise the remaining filters are applied again
                        // without the customer.
                        if (IndexForSelectedCus == 0)
                        {
                            if (Isshowallbuttonvisible == false)
                            {
                                ShowAllTransaction();
                            }
                            else
                            {
                                QBMoneyBarDataRepository.Instance.ApplyFilterCriteria(true);
                                QBMoneyBarDataRepository.Instance.RefreshAllTransactionCollection();
                            }
                        }
                    }
                    // The grid goes back to row 0. In the all transactions view, the show all
                    // button is then worked out again from the four combo positions.
                    SetDataGridIndex();

                    if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_AllTransaction)
                        HideShowAllButton();
                }
                catch (Exception ex)
                {
                    TraceMessage.Error("Exception caught in Customer Search: " + ex.Message);
                }
            }
        }
        
        /// selectedItem property is used to enable or disable context menu and context menu item
        /// options that have to displayed
        public QBAllIncomeTransactionEntity selectedItem
        {
            get
            {
                // The getter has a side effect. Whenever it finds no selection, it collapses the
                // context menu entries and disables individual print and email. Many commands read
                // selectedItem, so they can trigger this reset too.
                if (_selctedItem == null)
                {
                    ConvertToInvoicesSelected = "Collapsed";
                    ConvertToSOSelected = "Collapsed";
                    UpdateStatusSelected = "Collapsed";
                    ReceivePaymentSelected = "Collapsed";
                    EmailStatementChargesVisibility = "Visible";

                    IsInduvidualPrintEnabled = false;
                    IsInduvidualEmailEnabled = false;
                }
                return _selctedItem;
            }
            set
            {
                _selctedItem = value;
                // Each transaction Type string sets a fixed pattern of flags, matched exactly and
                // case-sensitively. An "Estimate" row shows Convert to Invoice and Update Status,
                // plus Convert to Sales Order only when sales orders are enabled, while an
                // "Invoice" row shows only Receive Payment. A Type not listed here leaves every
                // flag as the previous selection left it.
                if (_selctedItem != null)
                {
                    if (_selctedItem.Type == "Invoice")
                    {
                        IsInduvidualPrintEnabled = true;
                        IsInduvidualEmailEnabled = true;

                        ConvertToInvoicesSelected = "Collapsed";
                        EmailStatementChargesVisibility = "Visible";
                        ReceivePaymentSelected = "Visible";
                        ConvertToSOSelected = "Collapsed";
                        UpdateStatusSelected = "Collapsed";
                    }
                    else if (_selctedItem.Type == "Estimate")
                    {
                        IsInduvidualPrintEnabled = true;
                        IsInduvidualEmailEnabled = true;

                        ConvertToInvoicesSelected = "Visible";
                        EmailStatementChargesVisibility = "Visible";
                        UpdateStatusSelected = "Visible";
                        ReceivePaymentSelected = "Collapsed";

                        if (IsSOEnabled)
                            ConvertToSOSelected = "Visible";
                        else
                            ConvertToSOSelected = "Collapsed";
                    }
                    else if (_selctedItem.Type == "Stmt Charge")
                    {
                        // Statement charges are the only type that collapses
                        // EmailStatementChargesVisibility.
                        IsInduvidualPrintEnabled = true;
                        IsInduvidualEmailEnabled = true;

                        EmailStatementChargesVisibility = "Collapsed";
                        ReceivePaymentSelected = "Collapsed";
                        ConvertToInvoicesSelected = "Collapsed";
                        ConvertToSOSelected = "Collapsed";
                        UpdateStatusSelected = "Collapsed";
                    }
                    else if (_selctedItem.Type == "Sales Receipt" || _selctedItem.Type == "Payment" ||
                             _selctedItem.Type == "Credit Memo" || _selctedItem.Type == "Credit Note")
                    {
                        IsInduvidualPrintEnabled = true;
                        IsInduvidualEmailEnabled = true;

                        EmailStatementChargesVisibility = "Visible";
                        ReceivePaymentSelected = "Collapsed";
                        ConvertToInvoicesSelected = "Collapsed";
                        ConvertToSOSelected = "Collapsed";
                        UpdateStatusSelected = "Collapsed";
                    }
                    else if (_selctedItem.Type == "Sales Order")
                    {
                        // Sales orders offer Convert to Invoice, but not Convert to Sales Order,
                        // Update Status or Receive Payment.
                        IsInduvidualPrintEnabled = true;
                        IsInduvidualEmailEnabled = true;

                        EmailStatementChargesVisibility = "Visible";
                        ReceivePaymentSelected = "Collapsed";
                        ConvertToInvoicesSelected = "Visible";
                        ConvertToSOSelected = "Collapsed";
                        UpdateStatusSelected = "Collapsed";
                    }
                }
                else
                {
                    // Clearing the selection gives the same state the getter applies when it reads
                    // null.
                    ConvertToInvoicesSelected = "Collapsed";
                    ConvertToSOSelected = "Collapsed";
                    UpdateStatusSelected = "Collapsed";
                    ReceivePaymentSelected = "Collapsed";
                    EmailStatementChargesVisibility = "Visible";

                    IsInduvidualPrintEnabled = false;
                    IsInduvidualEmailEnabled = false;
                }
                OnPropertyChanged("selectedItem");
            }
        }


        /// <summary>
        /// QBMoneyBarList property containing list of all transactions
        /// </summary>
        public List<string> QBMoneyBarList
        {
            // The list is created empty in the constructor, and this getter always returns that
            // same instance.
            get { return _QBMoneyBarList; }
        }

        /// <summary>
        /// Static instance of QBMoneyBarViewModel
        /// </summary>
        public static QBMoneyBarViewModal Instance
        {
            get
            {
                // Lazy creation on first read. The constructor queries the proxy several times and
                // builds every combo list, so the first access carries that cost.
                if (_instance == null)
                    _instance = new QBMoneyBarViewModal();
                return _instance;
            }
        }
         
        /// <summary>
        /// Property to Get/Set the data collection
        /// </summary>
        public ObservableCollection<QBAllCustomerNameEntity> QBAllCsutomerDatacollection
        {
            // Passes straight through to the repository's customer list. AllCustomerNameXML fills
            // that list, and BatchEmailCommand searches it by full name for record numbers.
            get { return QBMoneyBarDataRepository.Instance.QBAllCustomerNameEntityList; }
            set { QBMoneyBarDataRepository.Instance.QBAllCustomerNameEntityList = value; }
        }

        // Code for Customer Combobox

        public String Cutomercombotext
        {
            get { return _customerText; }
            set
            {
                _customerText = value;
                OnPropertyChanged("Cutomercombotext");
            }
        }
        // To store the selected index of the Transaction from collection
        /// </summary>
        public int IndexForSelectedTrans
        {
            // SetDataGridIndex resets this to 0 after each filter change, view switch or page of
            // filtering.
            get { return _indexForSelectedTrans; }
            set{ _indexForSelectedTrans = value; OnPropertyChanged("IndexForSelectedTrans");}
        }
  
        ///<summary>
        /// To store the selected Customer from collection
        /// </summary>
        public int IndexForSelectedCus
        {
            get { return _indexForSelectedCus; }
            set
            {
                // WPF selectors report -1 when nothing is selected. That is mapped to 0, the "All"
                // entry, so every test for 0 treats no selection as no customer filter.
                if (value == -1)
                    value = 0;

                _indexForSelectedCus = value;
                OnPropertyChanged("IndexForSelectedCus");
            }
        }


        /// <summary>
        /// Returns the Income Tracker HAP ID for WunderBar. 
        /// </summary>
        /// <returns>Returns string kHapId</returns>
        public string GetHapID()
        {
            return kHapId;
        }
        
        /// <summary>
        /// List of All income transaction to show in MoneyBar 
        /// </summary>
        public ObservableCollection<QBAllIncomeTransactionEntity> QBAllIncomeTransactionEntityList
        {
            // Both collection properties pass through to the repository. The batch commands in
            // this class scan the cache list for rows with Isselected set.
            get { return QBMoneyBarDataRepository.Instance.QBAllIncomeTransactionEntityCol; }
            set { QBMoneyBarDataRepository.Instance.QBAllIncomeTransactionEntityCol = value; }
        }

        /// <summary>
        /// List used to temporarily cache all transaction retrieved from QB to be shown in MoneyBar 
        /// </summary>
        public ObservableCollection<QBAllIncomeTransactionEntity> QBAllIncomeTransactionEntityCachecollection
        {
            get { return QBMoneyBarDataRepository.Instance.QBAllIncomeTransactionEntityCollectionCacheList; }
            set { QBMoneyBarDataRepository.Instance.QBAllIncomeTransactionEntityCollectionCacheList = value; }
        }

        /// <summary>
        /// Property to Get/Set status of income transaction, Used to populate data in grid TxnStatus combobox
        /// </summary>
        public ObservableCollection<String> QBTxnStatus
        {
            // Replacing a list raises a notification here. SetStatus, SetType and SetDateType
            // instead clear and refill the current instance, which ObservableCollection reports by
            // itself.
            get { return TxnStatus; }
            set 
            { 
                TxnStatus = value;
                OnPropertyChanged("QBTxnStatus"); 
            }
        }

        /// <summary>
        /// Property to Get/Set type of transaction, Used to populate data in gtid txnType combobox
        /// </summary>
        public ObservableCollection<String> QBTxnType
        {
            get { return TxnType; }
            set 
            { 
                TxnType = value;
                OnPropertyChanged("QBTxnType"); 
            }
        }

        /// <summary>
        /// Property to Get/Set Date to filter transactions
        /// </summary>
        public ObservableCollection<String> QBDateType
        {
            get { return DateType; }
            set { DateType = value; OnPropertyChanged("QBDateType"); }
        }
         
        /// <summary>
        /// Property to Get/Set Property Selected from combobox
        /// </summary>
        public string QBSelectedProperty
        {
            get { return SelectedProperty; }
            set
            {
                // A null, such as a combo can report while its list is being cleared, is ignored
                // so that it does not re-run the filter. ChangeTxnStatus reads SelectedIndex
                // rather than this string, so SelectedIndex must already hold the new position
                // when this setter runs.
                if (value != null)
                {
                    SelectedProperty = value;
                    ChangeTxnStatus();
                    
                    OnPropertyChanged("QBSelectedProperty");
                }
            }
        }

        /// <summary>
        /// Property to Get/Set txnType(Estimate/Invoice/Statement Charge/Credit Memo, Payments/Sales Receipts)
        /// </summary>
        public string SelectedItemType
        {
            get { return SelectedType; }
            set
            {
                // Same null rule as QBSelectedProperty. ChangeSelectedType branches on
                // IndexForSelectedType, not on this text.
                if (value != null)
                {
                    SelectedType = value;
                    ChangeSelectedType();
                    OnPropertyChanged("SelectedItemType");
                }
            }
        }

        /// <summary>
        /// Property to Get/Set Date range
        /// </summary>
        public string DateRange
        {
            get
            {
                return _daterange;
            }
            set
            {
                // Null is ignored. SetDateRange writes a single space rather than null when no
                // date filter is set.
                if (value != null)
                {
                    _daterange = value;
                    OnPropertyChanged("DateRange");
                }
            }
        }

        /// <summary>
        /// Property to Get/Set Display Range for pagination in the Transaction List
        /// </summary>
        public int DisplayRange
        {
            // Read from the repository's paging start index. The setter stores nothing and only
            // raises the change, just as PreviousCommand and NextCommand do after moving a page.
            get { return QBMoneyBarDataRepository.Instance.TransactionViewCollectionObject.StartIndex; }
            set { OnPropertyChanged("DisplayRange"); }
        }

        /// <summary>
        /// Property to Show/Hide due date depending upon the transaction selected for viewing.
        /// </summary>
        public bool Isduedatevisible
        {
            // Set per view by ShowHideColumns.
            get { return this._Isduedatevisible; }
            set
            {
                this._Isduedatevisible = value;
                this.OnPropertyChanged("Isduedatevisible"); 
            }
        }

        /// <summary>
        /// Property to Show/Hide memo column depending upon the transaction selected for viewing.
        /// </summary>
        public bool Ismemovisible
        {
            get { return this._Ismemovisible; }
            set
            {
                this._Ismemovisible = value;
                this.OnPropertyChanged("Ismemovisible");
            }
        }
        /// <summary>
        /// Visible whenever any combo is off position 0 (see HideShowAllButton). It is also forced
        /// visible after a block command moves away from the all transactions view.
        /// </summary>
        public bool Isshowallbuttonvisible
        {
            get { return this._isShowAllButtonVisible; }
            set
            {
                this._isShowAllButtonVisible = value;
                this.OnPropertyChanged("Isshowallbuttonvisible");
            }  
        }
        public bool IsShowAllButtonClicked
        {
            get { return this._isShowAllButtonClicked; }
            set
            {
                this._isShowAllButtonClicked = value;
                this.OnPropertyChanged("IsShowAllButtonClicked");
            }
        }
        /// <summary>
        /// Property to Show/Hide aging column depending upon the transaction selected for viewing.
        /// </summary>
        public string AgingHeader
        {
            // Holds AGING or AGEING, chosen in the constructor from the proxy's country check.
            get { return _agingHeader; }
            set
            {
                this._agingHeader = value;
                this.OnPropertyChanged("AgingHeader");
            }
        }

        public string CreditMemoHeader
        {
            get { return _creditMemoHeader; }
            set
            {
                this._creditMemoHeader = value;
                this.OnPropertyChanged("CreditMemoHeader");
            }
        }

        public String SelectedComboItem
        {
            get
            {
                // The getter always returns "Select", so a picked action is never kept as the
                // bound value and each pick acts once.
                _selectedComboItem = "Select";
                return _selectedComboItem;
            }
            set
            {
                // The picked text is compared exactly with the context menu labels, and text that
                // matches none runs no command. NotifyActionItemsOnSelectionChanged is then called
                // on the selected row in every case.
                if (value == "Convert to Invoice")
                {
                    CreateInvoiceCommand();
                }
                else if (value == "Convert to Sales Order")
                {
                    ConvertToSalesOrderCommand();
                }
                else if (value == "Mark as Inactive")
                {
                    UdateEstimateStatusCommand();
                }
                else if (value == "Print")
                {
                    IndividualPrintCommand();
                }
                else if (value == "Email")
                {
                    IndividualEmailCommand();
                }
                else if (value == "Receive Payment")
                {
                    RecievePayementCommand();
                }
                selectedItem.NotifyActionItemsOnSelectionChanged();
            }
        }

        /// <summary>
        /// Property to Show/Hide aging column depending upon the transaction selected for viewing.
        /// </summary>
        public bool Isagingvisible
        {
            get { return this._Isagingvisible; }
            set
            {
                this._Isagingvisible = value;
                this.OnPropertyChanged("Isagingvisible"); 
            }
        }


        /// <summary>
        /// Property to Show/Hide phone number depending upon the transaction selected for viewing.
        /// </summary>
        public bool Isphonenumbervisible
        {
            get { return this._Isphonenumbervisible; }
            set
            {
                this._Isphonenumbervisible = value;
                this.OnPropertyChanged("Isphonenumbervisible"); 
            }
        }

        /// <summary>
        /// Property to Show/Hide print/email depending upon the transaction selected for viewing.
        /// </summary>
        public bool IsInduvidualPrintEnabled
        {
            get { return this._isInduvidualPrintEnabled; }
            set
            {
                this._isInduvidualPrintEnabled = value;
                this.OnPropertyChanged("IsInduvidualPrintEnabled");
            }
        }


        /// <summary>
        /// Shown only in the Paid view. ShowHideColumns always sets IsOpenBalanceVisible to the
        /// opposite, so only one of the two columns shows at a time.
        /// </summary>
        public bool IsUnAppliedPaymentVisible
        { get { return this._isUnAppliedPaymentVisible; } set { this._isUnAppliedPaymentVisible = value; OnPropertyChanged("IsUnAppliedPaymentVisible"); } }

        public bool IsOpenBalanceVisible
        { get { return this._isOpenBalanceVisible; } set { this._isOpenBalanceVisible = value; OnPropertyChanged("IsOpenBalanceVisible"); } } 
       

        /// <summary>
        /// BatchPrintMenuSelection sets this from IsSOEnabled each time the batch menu opens.
        /// </summary>
        public string BatchPrintSOVisibility
        {
            get { return this._batchPrintSOVisibility; }
            set { this._batchPrintSOVisibility = value; OnPropertyChanged("BatchPrintSOVisibility"); }
        }
        /// <summary>
        /// Property to Show/Hide print/email depending upon the transaction selected for viewing.
        /// </summary>
        public bool IsInduvidualEmailEnabled
        {
            get { return this._isInduvidualEmailEnabled; }
            set
            {
                this._isInduvidualEmailEnabled = value;
                this.OnPropertyChanged("IsInduvidualEmailEnabled");
            }
        }
        /// <summary>
        /// The batch print enable flags below are reset and set by EnableBatchPrintItems on each
        /// menu opening.
        /// </summary>
        public bool IsBatchPrintInvoicesEnabled
        {
            get { return this._isBatchPrintInvoicesEnabled; }
            set
            {
                this._isBatchPrintInvoicesEnabled = value;
                this.OnPropertyChanged("IsBatchPrintInvoicesEnabled");
            }
        }
        public bool IsBatchEmailEnabled
        {
            get { return this._isBatchEmailEnabled; }
            set
            {
                this._isBatchEmailEnabled = value;
                this.OnPropertyChanged("IsBatchEmailEnabled");
            }
        }

        public bool IsBatchPrintCreditMemosEnabled
        {
            get { return this._isBatchPrintCreditMemosEnabled; }
            set
            {
                this._isBatchPrintCreditMemosEnabled = value;
                this.OnPropertyChanged("IsBatchPrintCreditMemosEnabled");
            }
        } 

        public bool IsBatchPrintSalesReceiptEnabled
        {
            get { return this._isBatchPrintSalesReceiptEnabled; }
            set
            {
                this._isBatchPrintSalesReceiptEnabled = value;
                this.OnPropertyChanged("IsBatchPrintSalesReceiptEnabled");
            }
        }
        public bool IsBatchPrintSalesOrderEnabled
        {
            get { return this._isBatchPrintSalesOrderEnabled; }
            set
            {
                this._isBatchPrintSalesOrderEnabled = value;
                this.OnPropertyChanged("IsBatchPrintSalesOrderEnabled");
            }
        }
        /// <summary>
        /// Fixed text and a fixed count. Unlike NumberOfUnbilledTimeCosts and
        /// UnbilledTimeCostsContent, these getters never change.
        /// </summary>
        public string NumberOfUnbilleditems { get { return "0 UNBILLED ITEMS"; } }
        public bool IsMarkAsInactiveEnabled
        {
            get { return this._isMarkAsInactiveEnabled; }
            set 
            { 
                this._isMarkAsInactiveEnabled = value;
                this.OnPropertyChanged("IsMarkAsInactiveEnabled");
            }
        }

        public string UnbilledContent { get { return "0"; } }
          
        /// <summary>
        /// Type column flags. ShowHideColumns always sets IsTypePaymentsVisible to the opposite of
        /// IsTypeUnAppliedPaymentVisible.
        /// </summary>
        public bool IsTypePaymentsVisible
        {
            get { return _isTypePaymentVisible; }
            set 
            { 
                _isTypePaymentVisible = value;
                OnPropertyChanged("IsTypePaymentsVisible");
            }
        }

        public bool IsTypeUnAppliedPaymentVisible
        {
            get { return _isTypeUnAppliedPaymentVisible; }
            set
            {
                _isTypeUnAppliedPaymentVisible = value;
                OnPropertyChanged("IsTypeUnAppliedPaymentVisible");
            }
        }
        /// <summary>
        /// Status combo position, stored plainly. ChangeTxnStatus reads it when QBSelectedProperty
        /// changes, and SetStatus resets it to 0.
        /// </summary>
        public int SelectedIndex
        {
            get { return this._selectedindex; }
            set { this._selectedindex = value; this.OnPropertyChanged("SelectedIndex"); }
        }
         
        /// <summary>
        /// Type combo position, stored plainly. SetType resets it to 0, and ChangeSelectedType,
        /// SetStatus and ChangeTxnStatus all read it.
        /// </summary>
        public int IndexForSelectedType
        {
            get { return this._indexforselectedtype; }
            set { this._indexforselectedtype = value; this.OnPropertyChanged("IndexForSelectedType"); }
        }

        /// <summary>
        /// Unlike the other index setters, this one acts. It passes the new date position to the
        /// repository's SetDateFilter with the filtered customer's full name, or with an empty name
        /// when the customer combo is at "All". SetDateType also assigns 0 here, so rebuilding the
        /// date list applies the date filter again. The range label and grid row are then
        /// refreshed.
        /// </summary>
        public int IndexForSelectedDateType
        {
            get { return this._indexforSelectedDateType; }
            set 
            {
                _indexforSelectedDateType = value;
                if (SearchString != null && IndexForSelectedCus != 0 )
                {                    
                    QBMoneyBarDataRepository.Instance.SetDateFilter(value, SearchString.CustomerFullName);
                  
                }
                else
                    QBMoneyBarDataRepository.Instance.SetDateFilter(value, "");
                
                if(QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_AllTransaction)
                    HideShowAllButton();

                SetDateRange(); 
                SetDataGridIndex();
                OnPropertyChanged("IndexForSelectedDateType"); 
            }
        }

        #endregion

        #region Utility Functions
        /// <summary>
        /// Utility function that returns the state of the cusomter filter.
        /// </summary>
        /// <returns>Boolean</returns>
        bool IsCustomerFilterApplied()
        {
            // A customer filter is in force only with a customer object, a non-empty full name and
            // a combo position other than 0, the "All" entry.
            return ((SearchString != null) && !string.IsNullOrEmpty(SearchString.CustomerFullName) &&
                (this.IndexForSelectedCus != 0));
        }
        /// <summary>
        /// Method to determine show all button visibility
        /// </summary>
        public void HideShowAllButton()
        {
            // Visible as soon as any of type, date, status or customer is off position 0. For
            // example, picking "Today" (date position 2) on its own shows the button.
            if (this.IndexForSelectedType == 0 && IndexForSelectedDateType == 0 && SelectedIndex == 0 && this.IndexForSelectedCus == 0)
                Isshowallbuttonvisible = false;
            else
                Isshowallbuttonvisible = true;

        }
        /// <summary>
        /// Call when the selected item in the Txn Type combobox changes.
        /// </summary>
        public void ChangeSelectedType()
        {
            // SetStatus rebuilds the status list for the new type position and resets
            // SelectedIndex to 0, so a type change always starts from the first status entry.
            SetStatus();

            // This test sees filterValue before it is updated below, which is the previous type's
            // filter. Rebuilding the date list here also resets the date position to 0 through
            // IndexForSelectedDateType.
            if (QBMoneyBarDataRepository.Instance.filterValue == FilterCriteria.FILTER_BY_ALL_RECIEVEPAYMENT ||
                 QBMoneyBarDataRepository.Instance.filterValue == FilterCriteria.FILTER_BY_ALL_SALESRECEIPT )
                SetDateType();

            // Each block below maps a type position to a FilterCriteria for the current view. In
            // the all transactions view the mapping follows the flag-dependent order of SetType.
            // The sales order and estimate views are named in no block, so filterValue stays
            // unchanged for them.
            if (this.IndexForSelectedType == 0)
            {
                if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_AllTransaction) 
                    QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_TXN;
                else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_Invoice)
                    QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_INVOICESBLOCK;
                else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_Paid)
                    QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_PAID_INVOICE;
                else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_Overdueinvoice)
                    QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_Txn;
            }
            // Position 1 is the first optional entry: Estimates if enabled, otherwise Sales Orders
            // if enabled, otherwise Invoices. In the Paid view it is Received Payments; in the
            // invoice and overdue views it is Invoices.
            if (this.IndexForSelectedType == 1)
            {
                if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_AllTransaction)
                {
                    if (IsEstEnabled)
                        QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_ESTIMATE;
                    else if (IsSOEnabled)
                        QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_SALES_ORDER;
                    else
                        QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_INVOICE;
                }
                else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_Paid)
                    QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_RECIEVEPAYMENT;
                else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_Invoice)
                    QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_INVOICE;
                else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_Overdueinvoice)
                    QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_INVOICES;
            }

            // Worked case for position 2: with only sales orders on, the list reads All, Sales
            // Orders, Invoices, so position 2 maps to FILTER_BY_ALL_INVOICE.
            if (this.IndexForSelectedType == 2)
            {
                if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_AllTransaction)
                {
                    if (IsSOEnabled && IsEstEnabled)
                        QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_SALES_ORDER;
                    else if (IsEstEnabled || IsSOEnabled)
                        QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_INVOICE;
                    else
                        QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_STATEMENTCHARGES;
                }
                else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_Paid)
                    QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_SALESRECEIPT;
                else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_Invoice)
                    QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_STATEMENTCHARGES;
                else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_Overdueinvoice)
                    QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_STATEMENTCHARGES;
            }
            if (this.IndexForSelectedType == 3)
            {
                if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_AllTransaction)
                {
                    if (IsEstEnabled && IsSOEnabled)
                        QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_INVOICE;
                    else if (IsEstEnabled || IsSOEnabled)
                        QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_STATEMENTCHARGES;
                    else
                        QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_CREDITMEMO;
                }
                else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_Invoice)
                    QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_CREDITMEMO;
                else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_Overdueinvoice)
                    QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_CREDITMEMO;
            }
            // From here the invoice and overdue views run out of entries. The invoice view has
            // five, ending at Unapplied Payments, and the overdue view has four.
            if (this.IndexForSelectedType == 4)
            {
                if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_AllTransaction)
                {
                    if (IsEstEnabled && IsSOEnabled) 
                        QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_STATEMENTCHARGES;
                    else if (IsEstEnabled || IsSOEnabled)
                        QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_CREDITMEMO;
                    else
                        QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_UNAPPLIEDPAYMENT;
                }
                else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_Invoice)
                    QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_UNAPPLIEDPAYMENT;
            }
            if (this.IndexForSelectedType == 5)
            {
                if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_AllTransaction)
                {
                    if (IsEstEnabled && IsSOEnabled)
                        QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_CREDITMEMO;
                    else if (IsEstEnabled || IsSOEnabled)
                        QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_UNAPPLIEDPAYMENT;
                    else
                        QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_RECIEVEPAYMENT;
                }
            }
            if (this.IndexForSelectedType == 6)
            {
                if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_AllTransaction)
                {
                    if (IsEstEnabled && IsSOEnabled)
                        QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_UNAPPLIEDPAYMENT;
                    else if (IsEstEnabled || IsSOEnabled)
                        QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_RECIEVEPAYMENT;
                    else
                        QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_SALESRECEIPT;
                }
            }
            // Received Payments and Sales Receipts at positions 5 and 6 get the same date list as
            // at positions 7 and 8.
            if ((this.IndexForSelectedType == 5 || this.IndexForSelectedType == 6) &&
                (QBMoneyBarDataRepository.Instance.filterValue == FilterCriteria.FILTER_BY_ALL_RECIEVEPAYMENT ||
                 QBMoneyBarDataRepository.Instance.filterValue == FilterCriteria.FILTER_BY_ALL_SALESRECEIPT))
                SetDateType();
            // Position 7 is Received Payments with both features on and Sales Receipts with one
            // on. Both kinds get the single "Last 30 days" date entry, so the date list is
            // rebuilt.
            if (this.IndexForSelectedType == 7)
            {
                if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_AllTransaction)
                {
                    if (IsEstEnabled && IsSOEnabled)
                        QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_RECIEVEPAYMENT;
                    else
                        QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_SALESRECEIPT;
                }

                SetDateType();
            }
            else if (this.IndexForSelectedType == 8)
            {
                // Position 8 exists only with both features on, as Sales Receipts.
                if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_AllTransaction)
                {
                    QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_SALESRECEIPT;

                    SetDateType();
                }
            }
            // With filterValue chosen, columns are set for the view, the repository re-filters and
            // refreshes the grid collection, and the grid returns to row 0.
            ShowHideColumns();
            QBMoneyBarDataRepository.Instance.ApplyFilterCriteria(true); 
            {
                QBMoneyBarDataRepository.Instance.RefreshAllTransactionCollection();
                SetDataGridIndex();

                // When the repository is on the 30-day date filter, the date list is rebuilt for
                // the new filterValue. This brings back the full list when leaving a payment type
                // for any other type, and resets the date position to 0.
                if (QBMoneyBarDataRepository.Instance.dateFilter == DateFilter.Filter_By_30days)
                {
                    SetDateType();
                }
            }

            // Outside the all transactions view, the button keeps the state the block command gave
            // it.
            if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_AllTransaction)
                HideShowAllButton();
        }

        /// <summary>
        /// Method that returns the string value for transaction types
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public string GetNameTxnTypeEnum(txnTypeAsEnum type)
        {
            // Display text for each type; SetType builds the combo from these. A value not listed
            // gives an empty string.
            switch (type)
            {
                case txnTypeAsEnum.All:
                    return "All";
                case txnTypeAsEnum.CreditMemosRefunds:
                    return "Credit Memos/Refunds";
                case txnTypeAsEnum.CreditNotesRefunds:
                    return "Credit Notes/Refunds";
                case txnTypeAsEnum.Estimates:
                    return "Estimates";
                case txnTypeAsEnum.Invoices:
                    return "Invoices";
                case txnTypeAsEnum.ReceivedPayments:
                    return "Received Payments";
                case txnTypeAsEnum.SalesOrders:
                    return "Sales Orders";
                case txnTypeAsEnum.SalesReceipts:
                    return "Sales Receipts";
                case txnTypeAsEnum.StatementCharges:
                    return "Statement Charges";
                case txnTypeAsEnum.UnappliedPayments:
                    return "Unapplied Payments";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Method that returns the string value for batch action options
        /// </summary>
        /// <param name="items"></param>
        /// <returns></returns>
        public string GetBatchActionOptions(BatchActionItems items)
        {
            switch (items)
            {
                case BatchActionItems.BatchActions:
                    return "Batch Actions";
                case BatchActionItems.PrintSelected:
                    return "Print Selected";
                case BatchActionItems.Invoices:
                    return "Invoices";
                case BatchActionItems.SalesOrders:
                    return "Sales Orders";
                case BatchActionItems.SalesReceipt:
                    return "Sales Receipts";
                // The batch action setter does not match this text for credit memos; it compares
                // with CreditMemoHeader instead.
                case BatchActionItems.CreditMemos:
                    return "Credit Memos";
                case BatchActionItems.MarkAsInactive:
                    return "Mark As Inactive";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Method that returns the string value for managed transactions options
        /// </summary>
        /// <param name="items"></param>
        /// <returns></returns>
        public string ManagedTransactionOptions(ManagedTransactionItems items)
        {
            switch (items)
            {
                case ManagedTransactionItems.ManageTransaction:
                    return "Manage Transaction";
                case ManagedTransactionItems.CreateNew:
                    return "Create New";
                case ManagedTransactionItems.Estimates:
                    return "Estimates";
                case ManagedTransactionItems.Invoices:
                    return "Invoices";
                case ManagedTransactionItems.SalesOrders:
                    return "Sales Orders";
                case ManagedTransactionItems.SalesReceipt:
                    return "Sales Receipts";
                case ManagedTransactionItems.StatementCharges:
                    return "Statement Charges";
                case ManagedTransactionItems.ReceivePayments:
                    return "Receive Payments";
                case ManagedTransactionItems.EditHighlightedRow:
                    return "Edit Highlighted Row";
                default:
                    return string.Empty;
            }
        }

        public bool BatchActionMenuDropDownOpen
        {
            get
            {
                return _batchActionMenuItemDropDownOpen;
            }
            set
            {
                _batchActionMenuItemDropDownOpen = value;

                // Opening the drop-down scans the selected rows again through
                // BatchPrintMenuSelectionList, so the enabled items match the selection at that
                // moment. The notifications that follow make the view re-read BatchEstimateEnable,
                // whose field HideBatchEstimateOption writes without raising a change, and
                // SelectedComboItemBatchAction, which always reads empty.
                if (_batchActionMenuItemDropDownOpen == true)
                    this.BatchPrintMenuSelectionList.Execute(this);

                OnPropertyChanged("BatchEstimateEnable");
                OnPropertyChanged("BatchPrintSOVisibility");
                OnPropertyChanged("SelectedComboItemBatchAction");
                OnPropertyChanged("BatchActionMenuDropDownOpen");
            }
        }

        public bool ManagedTransactionMenuDropDownOpen
        {
            get
            {
                return _managedTransactionMenuDropDownOpen;
            }
            set
            {
                // Raising EditHighlightedRow on every open or close lets the menu re-read whether
                // a row is selected.
                _managedTransactionMenuDropDownOpen = value;
                OnPropertyChanged("EditHighlightedRow");
                OnPropertyChanged("SelectedComboItemManagedTransaction");
                OnPropertyChanged("ManagedTransactionMenuDropDownOpen");
            }
        }


        public string SelectedComboItemBatchAction
        {
            get 
            {
                // Always empty, so each pick acts as a one-shot command and the same entry can be
                // picked again straight away.
                return string.Empty; 
            }
            set
            {
                _selectedComboItemBatchAction = value;

                // Exact text match against the batch menu labels. Credit memos are compared with
                // CreditMemoHeader, so the label is "Credit Notes/Refunds" under a UK setting and
                // "Credit Memos/Refunds" otherwise. Mark as inactive is matched as "Mark As
                // Inactive".
                if (GetBatchActionOptions(BatchActionItems.Invoices) == value)
                    this.BatchPrintInvoices.Execute(this); 
                else if (GetBatchActionOptions(BatchActionItems.SalesOrders) == value)
                    this.BatchPrintSalesOrders.Execute(this); 
                else if (GetBatchActionOptions(BatchActionItems.SalesReceipt) == value)
                    this.BatchPrintSalesReceipt.Execute(this); 
                else if (this.CreditMemoHeader == value)
                    this.BatchPrintCreditMemos.Execute(this);
                else if (GetBatchActionOptions(BatchActionItems.MarkAsInactive) == value)
                    this.BatchMarkAsInactive.Execute(this);
                // Raising the property after the action makes the view read the empty getter value
                // again.
                NotifyPropertyChanged("SelectedComboItemBatchAction");
            }
        }

        public string SelectedComboItemManagedTransaction
        {
            get
            {
                return string.Empty; 
            }
            set
            {
                _selectedComboItemManagedTransaction = value;

                // Each menu text starts a new form of that kind through a qbw: command, with
                // credit memos again matched through CreditMemoHeader. "Edit Highlighted Row"
                // opens the selected row's own form, and text matching no entry does nothing.
                if (ManagedTransactionOptions(ManagedTransactionItems.Estimates) == value)
                    LaunchEstimateForm.Execute(this); 
                else if (ManagedTransactionOptions(ManagedTransactionItems.SalesOrders) == value)
                    LaunchSalesOrderForm.Execute(this); 
                else if (ManagedTransactionOptions(ManagedTransactionItems.Invoices) == value)
                    LaunchInvoiceForm.Execute(this); 
                else if (ManagedTransactionOptions(ManagedTransactionItems.SalesReceipt) == value)
                    LaunchCashsaleForm.Execute(this); 
                else if (ManagedTransactionOptions(ManagedTransactionItems.StatementCharges) == value)
                    LaunchStateChargesForm.Execute(this);
                else if (ManagedTransactionOptions(ManagedTransactionItems.ReceivePayments) == value)
                    LaunchApppayForm.Execute(this); 
                else if (this.CreditMemoHeader == value)
                    LaunchCreditmemoForm.Execute(this);
                else if (ManagedTransactionOptions(ManagedTransactionItems.EditHighlightedRow) == value)
                    LaunchEditSelectedTrans.Execute(this);

                NotifyPropertyChanged("SelectedComboItemManagedTransaction");
            }
        }


        /// <summary>
        /// Call Back method called when selction changes.
        /// </summary>
        public void ChangeTxnStatus()
        {
            // SelectedIndex is the position in the list that SetStatus built for the current type.
            // Position 0 is the list's first entry and restores the type's base filter; for type 0
            // in the all transactions view, that is FILTER_BY_ALL_TXN.
            if (this.SelectedIndex == 0)
            {
                if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_AllTransaction)
                {
                    // Three copies of the type-position map, one per feature combination, each
                    // matching the order in which SetType adds entries.
                    if (IsEstEnabled && IsSOEnabled)
                    {
                        if (IndexForSelectedType == 0)
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_TXN;
                        else if (IndexForSelectedType == 1)
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_ESTIMATE;
                        else if (IndexForSelectedType == 2)
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_SALES_ORDER;
                        else if (IndexForSelectedType == 3)
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_INVOICE;
                        else if (IndexForSelectedType == 4)
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_STATEMENTCHARGES;
                        else if (IndexForSelectedType == 5)
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_CREDITMEMO;
                        else if (IndexForSelectedType == 6)
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_UNAPPLIEDPAYMENT;
                        else if (IndexForSelectedType == 7)
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_RECIEVEPAYMENT;
                        else if (IndexForSelectedType == 8)
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_SALESRECEIPT;
                    }
                    else if (IsEstEnabled || IsSOEnabled)
                    {
                        if (IndexForSelectedType == 0)
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_TXN;
                        else if (IndexForSelectedType == 1)
                        {
                            if (IsEstEnabled) 
                                QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_ESTIMATE;
                            else if (IsSOEnabled) 
                                QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_SALES_ORDER;
                        }
                        else if (IndexForSelectedType == 2)
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_INVOICE;
                        else if (IndexForSelectedType == 3)
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_STATEMENTCHARGES;
                        else if (IndexForSelectedType == 4)
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_CREDITMEMO;
                        else if (IndexForSelectedType == 5)
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_UNAPPLIEDPAYMENT;
                        else if (IndexForSelectedType == 6)
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_RECIEVEPAYMENT;
                        else if (IndexForSelectedType == 7)
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_SALESRECEIPT;
                    }
                    else
                    {
                        // With neither optional feature on, the type positions are those SetType
                        // produces with both features off.
                        if (IndexForSelectedType == 0)
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_TXN;
                        else if (IndexForSelectedType == 1)
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_INVOICE;
                        else if (IndexForSelectedType == 2)
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_STATEMENTCHARGES;
                        else if (IndexForSelectedType == 3)
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_CREDITMEMO;
                        else if (IndexForSelectedType == 4)
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_UNAPPLIEDPAYMENT;
                        else if (IndexForSelectedType == 5)
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_RECIEVEPAYMENT;
                        else if (IndexForSelectedType == 6)
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_SALESRECEIPT;
                    }
                }
                else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_Invoice)
                {
                    if (IndexForSelectedType == 0)
                        QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_INVOICESBLOCK;
                    else if (IndexForSelectedType == 1)
                        QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_INVOICE;
                    else if (IndexForSelectedType == 2)
                        QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_STATEMENTCHARGES;
                    else if (IndexForSelectedType == 3)
                        QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_CREDITMEMO;
                    else if (IndexForSelectedType == 4)
                        QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_UNAPPLIEDPAYMENT;
                }
            }
            else if (this.SelectedIndex == 1)
            {
                // Status position 1 reads "Overdue" in the two-entry Open, Overdue lists, so
                // invoice-like types map to their overdue filters. In type 0's four-entry list it
                // reads "Open", which gives FILTER_BY_ALL_OPENTXN.
                if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_Invoice)
                {
                    if (IndexForSelectedType == 0)
                        QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_Txn;
                    else if (IndexForSelectedType == 1)
                        QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_INVOICES;
                    else if (IndexForSelectedType == 2)
                        QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_STATEMENTCHARGES;
                    else if (IndexForSelectedType == 3)
                        QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_CREDITMEMO;
                }
                if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_AllTransaction)
                {
                    if(IndexForSelectedType == 0)
                        QBMoneyBarDataRepository.Instance.filterValue =FilterCriteria.FILTER_BY_ALL_OPENTXN;
                    // The type positions that get an Open, Overdue list shift with the feature
                    // flags: 3 to 5 with both on, 2 to 4 with one on, and 1 to 3 with neither.
                    if (IsEstEnabled && IsSOEnabled)
                    {
                        if (IndexForSelectedType == 3)
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_INVOICES;
                        else if (IndexForSelectedType == 4)
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_STATEMENTCHARGES;
                        else if (IndexForSelectedType == 5)
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_CREDITMEMO;
                    }
                    else if(IsEstEnabled || IsSOEnabled)
                    {
                        if (IndexForSelectedType == 2)
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_INVOICES;
                        else if (IndexForSelectedType == 3)
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_STATEMENTCHARGES;
                        else if (IndexForSelectedType == 4)
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_CREDITMEMO;
                    }
                    else
                    {
                        if (IndexForSelectedType == 1)
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_INVOICES;
                        if (IndexForSelectedType == 2)
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_STATEMENTCHARGES;
                        if (IndexForSelectedType == 3)
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_CREDITMEMO;
                    }
                }
            }
            else if (this.SelectedIndex == 2)
            {
                // Status position 2 is "Overdue" in type 0's four-entry list, which maps to
                // FILTER_BY_OVERDUE_Txn.
                if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_AllTransaction)
                {
                    if (IsEstEnabled && IsSOEnabled)
                    {
                        if (IndexForSelectedType == 0)
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_Txn;
                        if (IndexForSelectedType == 3)
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_INVOICES;
                        if (IndexForSelectedType == 4)
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_STATEMENTCHARGES;
                        if (IndexForSelectedType == 5)
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_CREDITMEMO;
                    }
                    else if (IsEstEnabled || IsSOEnabled)
                    {
                        if (IndexForSelectedType == 0)
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_Txn;
                        if (IndexForSelectedType == 2)
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_INVOICES;
                        if (IndexForSelectedType == 3)
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_STATEMENTCHARGES;
                        if (IndexForSelectedType == 4)
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_CREDITMEMO;
                    }
                    else
                    {
                        if (IndexForSelectedType == 0)
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_Txn;
                        if (IndexForSelectedType == 1)
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_INVOICES;
                        if (IndexForSelectedType == 2)
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_STATEMENTCHARGES;
                        if (IndexForSelectedType == 3)
                            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_CREDITMEMO;
                    } 
                }
            }
            else if (this.SelectedIndex == 3)
            {
                // Position 3 is "Paid", present only in type 0's list in the all transactions
                // view.
                if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_AllTransaction)
                    QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_PAID_INVOICE;
            }

            // Whatever filterValue now holds is applied, the grid collection is refreshed and the
            // grid moves to row 0. A position pair not covered above keeps the previous
            // filterValue.
            QBMoneyBarDataRepository.Instance.ApplyFilterCriteria(true);

            {
                QBMoneyBarDataRepository.Instance.RefreshAllTransactionCollection();
                SetDataGridIndex();
            }

            if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_AllTransaction)
                HideShowAllButton();

        }


        /// <summary>
        /// Used for notifing the value change
        /// <param name="propertyName"></param>
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            // Raises PropertyChanged when there is a subscriber. NotifyPropertyChanged further
            // down does the same, and both are in use.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region Command handling

        //*******************************  Creating Command  *******************************
        /// <summary>
        /// Command to set the Batch action menu options based on the selection
        /// </summary>
        public ICommand BatchPrintMenuSelectionList
        {
            // Each command getter returns a new DelegatedCommand wrapping its handler, so every
            // read gives a distinct instance.
            get { return new DelegatedCommand(BatchPrintMenuSelection); }        
        }

        /// <summary>
        /// Batchprint Command to print invoices selected
        /// </summary>
        public ICommand BatchPrintInvoices
        {
            get { return new DelegatedCommand(BatchPrintCommandInvoices); }
        }

        /// <summary>
        /// Batchprint Command to print credit memo selected
        /// </summary>
        public ICommand BatchPrintCreditMemos
        {
            get { return new DelegatedCommand(BatchPrintCommandCreditMemos); }
        }

        /// <summary>
        /// Batchprint Command to print sales order selected
        /// </summary>
        public ICommand BatchPrintSalesOrders
        {
            get { return new DelegatedCommand(BatchPrintCommandSalesOrder); }
        }

        /// <summary>
        /// Batchprint Command to print sales receipts selected
        /// </summary>
        public ICommand BatchPrintSalesReceipt
        {
            get { return new DelegatedCommand(BatchPrintCommandSalesReceipt); }
        }

        /// <summary>
        /// Create Invocie Command - command to invoke the estimates or sales Order
        /// </summary>
        public ICommand CreateInvoice
        {
            get { return new DelegatedCommand(CreateInvoiceCommand); }
        }

        /// <summary>
        /// Command to recieve payments form the selected invoice
        /// </summary>
        public ICommand RecievePayment
        {
            get { return new DelegatedCommand(RecievePayementCommand); }
        }

        /// <summary>
        /// Comman clicked to print the transaction individually.
        /// </summary>
        public ICommand IndividualPrint
        {
            get { return new DelegatedCommand(IndividualPrintCommand); }
        }

        /// <summary>
        /// Command clicked to email the transaction individually.
        /// </summary>
        public ICommand IndividualEmail
        {
            get { return new DelegatedCommand(IndividualEmailCommand); }
        }

        /// <summary>
        ///Command Add new notes to the customer
        /// </summary>
        public ICommand NewNotes
        {
            get { return new DelegatedCommand(NewNotesCommand); }
        }
            
        /// <summary>
        /// Command to Show the Prvious set of transactions
        /// </summary>
        public ICommand Previous
        {
            get { return new DelegatedCommand(PreviousCommand); }
        }

        /// <summary>
        /// Command to Show the next set of transactions
        /// </summary>
        public ICommand Next
        {
            get { return new DelegatedCommand(NextCommand); }
        }

        /// <summary>
        /// Command to the batchemail the selcted transactions
        /// </summary>
        public ICommand BatchEmail
        {
            get { return new DelegatedCommand(BatchEmailCommand); }
        }


        /// <summary>
        /// Command to filter estimate transactions
        /// </summary>
        public ICommand AllEstimateTxn
        {
            get { return new DelegatedCommand(GetAllEstimateTxn); }
        }

        /// <summary>
        /// Command to filter sales order transactions
        /// </summary>
        public ICommand AllSalesOrderTxn
        {
            get { return new DelegatedCommand(GetSalesOrderTxn); }
        }

        /// <summary>
        /// Command to filter invoice transactions
        /// </summary>
        public ICommand AllInvoiceTxn
        {
            get { return new DelegatedCommand(GetAllInvoiceTxn); }
        }

        /// <summary>
        /// Command to filter paid transactions
        /// </summary>
        public ICommand PaidTxn
        {
            get { return new DelegatedCommand(GetAllPaidTxn); }
        }

        /// <summary>
        /// Command to filter overdue transactions
        /// </summary>
        public ICommand OverdueInvoices
        {
            get { return new DelegatedCommand(GetOverdueInvoices); }
        }

        /// <summary>
        /// Reload transactions to keep moneybar synchronized
        /// </summary>
        public ICommand Refreshtransaction
        {
            get { return new DelegatedCommand(RefreshTransaction); }
        }

        /// <summary>
        /// Reloads the data only. Unlike RefreshAllTransaction, it leaves the view, combos and
        /// columns as they are.
        /// </summary>
        private void RefreshTransaction()
        {
            QBMoneyBarEstimateEntityData.LoadMoneyBarEntityData();
        }
         
        /// <summary>
        /// Command to Execute on selection of ConvertToInvoices in Context menu       
        /// </summary>
        public ICommand ConvertToInvoices
        {
            get { return new DelegatedCommand(CreateInvoiceCommand); }
        }

        /// <summary>
        /// Command to Execute on selection of ConvertToSalesOrder in Context menu
        /// </summary>
        public ICommand ConvertToSalesOrder
        {
            get { return new DelegatedCommand(ConvertToSalesOrderCommand); }
        }
        /// <summary>
        /// Command to Execute on selection of UpdateStatus in Context menu
        /// </summary>
        public ICommand UpdateStatusCommand
        {
            get { return new DelegatedCommand(UdateEstimateStatusCommand); }
        }

        /// <summary>
        /// Command to Execute on selection of ShowAll in the Show all button
        /// </summary>
        public ICommand ShowAllTxn
        {
            get { return new DelegatedCommand(ShowAllTransaction); }
        }

        /// <summary>
        /// Command to Execute on selection of Mark as Inactive in Batch Print menu
        /// </summary>
        public ICommand BatchMarkAsInactive
        {
            get { return new DelegatedCommand(BatchMarkAsInactiveCmd); }
        }

        public ICommand EditCustomerJob
        {
            // The second delegate requires a selected row before the command can run, and the
            // handler also checks for one.
            get { return new DelegatedCommand(EditCustomerJobCmd, MenuItemCommandCanExecute); }
        }

        private void EditCustomerJobCmd()
        {
            if (selectedItem != null)
            {
                // The row's TransId is what gets passed to the customer edit dialog call.
                _proxyToQb.EditCustomerDlg(selectedItem.TransId);
            }
        }
        /// <summary>
        /// Writes the backing field directly, without a change event. The value reaches the view
        /// when BatchActionMenuDropDownOpen raises BatchEstimateEnable. "Hidden" keeps the layout
        /// space in WPF.
        /// </summary>
        private void HideBatchEstimateOption(bool bHide)
        {
            if (bHide)
            {
                BatchEstimateCtxtMenuStat = "Hidden";
            }
            else
            {
                BatchEstimateCtxtMenuStat = "Visible";
            }
        }

        private void ShowAllTransaction()
        {
            // Full reset to the default screen. It sets the all transactions view and
            // FILTER_BY_ALL_TXN, rebuilds each combo list at position 0, sets columns, and returns
            // the grid to row 0 and the customer to "All". IsShowAllButtonClicked is true only for
            // the length of this sequence.
            IsShowAllButtonClicked = true;

            QBMoneyBarDataRepository.Instance.CurrentView = MoneyBarView.MoneyBar_AllTransaction;
            QBMoneyBarDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_TXN;
            SetType();
            SetDateType();
            SetDateRange();
            SetStatus();
            ShowHideColumns();
            SetDataGridIndex();
            Isshowallbuttonvisible = false;
            IsShowAllButtonClicked = false;
            SetCustomerComboBoxIndex();
            Tracking.TrackEvent(Constant.TrackingCode.ShowAllButton_Clicked);
            // Finally clears the repository's SelectAll flag.
            QBMoneyBarDataRepository.Instance.SelectAll = false;

        }

        public ICommand RefreshTrans
        {
            get { return new DelegatedCommand(RefreshAllTransaction); }
        }

        public ICommand TransHistory
        {
            get { return new DelegatedCommand(TransactionHistoryCommandExecute, MenuItemCommandCanExecute); }
        }

        public ICommand TransJournal
        {
            get { return new DelegatedCommand(TransactionJournalCommandExecute, MenuItemCommandCanExecute); }
        }

        private void TransactionHistoryCommandExecute()
        {
            // This relies on MenuItemCommandCanExecute having required a selected row, because
            // selectedItem is read here without a check.
            _proxyToQb.OnExecuteAppCommandMoneybarBar(kQBMenuCmdTxnHistory, selectedItem.Type, selectedItem.TransId);
            Tracking.TrackEvent(Constant.TrackingCode.TransactionHistoryFromIncomeTracker_Clicked);
        }

        private void TransactionJournalCommandExecute()
        {
            _proxyToQb.OnExecuteAppCommandMoneybarBar(kQBMenuCmdTxnJrnl, selectedItem.Type, selectedItem.TransId);
            Tracking.TrackEvent(Constant.TrackingCode.TransactionJournalFromIncomeTracker_Clicked);
        }


        public bool EditHighlightedRow
        {
            get 
            {
                // True whenever a row is selected. Reading selectedItem runs its getter, which
                // collapses the context menu entries when nothing is selected.
                if (selectedItem != null)
                    return true;

                return false;
            }
        }

        private bool MenuItemCommandCanExecute()
        {
            bool retVal;
            if (this.selectedItem != null)
                retVal = true;
            else
                retVal = false;
            return retVal;
        }

        private void RefreshAllTransaction()
        {
            // Reloads the data and returns to the all transactions view with rebuilt combos.
            // Unlike ShowAllTransaction, it does not set filterValue.
            QBMoneyBarEstimateEntityData.LoadMoneyBarEntityData();
            QBMoneyBarDataRepository.Instance.CurrentView = MoneyBarView.MoneyBar_AllTransaction;
            SetType();
            SetDateType();
            SetDateRange();
            SetStatus();
            ShowHideColumns();
            SetDataGridIndex();
            Isshowallbuttonvisible = false;
        }

        /// <summary>
        /// Command to update the status of the selelcted item
        /// </summary>
        private  void UdateEstimateStatusCommand()
        {
            // Starts true, so with no selection nothing is sent and no failure message appears.
            // Otherwise the proxy's result decides whether the message shows.
            bool bConvert = true;
            if (selectedItem != null)
                bConvert = _proxyToQb.SetEstimateToInActive(selectedItem.TransId);

            if (bConvert == false)
                MessageBox.Show("Failed to change the selected transaction to \"Inactive \" ");

        }

        /// <summary>
        /// Command to convert the transaction to sales order
        /// </summary>
        private void ConvertToSalesOrderCommand()
        {
            if (selectedItem != null)
                _proxyToQb.ConvertEstimateToSalesOrder(selectedItem.TransId);
        }

        /// <summary>
        /// Loads and shows the overdue invoices
        /// </summary>
        private void GetOverdueInvoices()
        {
            // The block commands share one pattern. Each resets the customer combo to "All", loads
            // that block's rows, sets CurrentView, rebuilds columns and combos for the view, and
            // shows the show all button because the view is no longer the default one.
            SetCustomerComboBoxIndex();

            QBMoneyBarEstimateEntityData.LoadAllOverdueInvoices();
            QBMoneyBarDataRepository.Instance.CurrentView = MoneyBarView.MoneyBar_Overdueinvoice;

            ShowHideColumns();
            SetType();
            SetDateType();
            SetDateRange();
            SetStatus();
            SetDataGridIndex();
            Isshowallbuttonvisible = true;
            Tracking.TrackEvent(Constant.TrackingCode.OverdueBlock_Clicked);

        }

        /// <summary>
        /// Loads and shows the estimates
        /// </summary>
        private void GetAllEstimateTxn()
        {
            SetCustomerComboBoxIndex();

            QBMoneyBarEstimateEntityData.LoadAllEstimates();
            QBMoneyBarDataRepository.Instance.CurrentView = MoneyBarView.MoneyBar_Estimate;

            ShowHideColumns();
            this.IndexForSelectedType = 3;
            SetType();
            SetStatus();
            SetDateType();
            SetDateRange();
            SetDataGridIndex();
            Isshowallbuttonvisible = true;            
            Tracking.TrackEvent(Constant.TrackingCode.EstimateBlock_Clicked);
        }

        /// <summary>
        /// Loads and shows the sales orders
        /// </summary>
        private void GetSalesOrderTxn()
        {
            SetCustomerComboBoxIndex();
            QBMoneyBarEstimateEntityData.LoadAllSalesOrder();
            QBMoneyBarDataRepository.Instance.CurrentView = MoneyBarView.MoneyBar_SalesOrder;

            this.IndexForSelectedType = 2;   //sales Order when clicked on the transaction block.
            SetStatus();
            SetType();
            ShowHideColumns();
            SetDateType();
            SetDateRange();
            SetDataGridIndex();
            Isshowallbuttonvisible = true;
            Tracking.TrackEvent(Constant.TrackingCode.SalesOrderBlock_Clicked);
        }

        /// <summary>
        /// Loads and shows the invoices
        /// </summary>
        private void GetAllInvoiceTxn()
        {
            SetCustomerComboBoxIndex();
            QBMoneyBarEstimateEntityData.LoadAllInvoices();
            QBMoneyBarDataRepository.Instance.CurrentView = MoneyBarView.MoneyBar_Invoice;

            // SetStatus runs while this is still 1, so the invoice view's status list becomes
            // Open, Overdue; SetType then resets the position to 0.
            this.IndexForSelectedType = 1;   //Invoice when clicked on the transaction block.
            SetStatus();
            SetType();
            ShowHideColumns();
            SetDateType();
            SetDateRange();
            SetDataGridIndex();
            Isshowallbuttonvisible = true;
            Tracking.TrackEvent(Constant.TrackingCode.InvoiceBlock_Clicked);

        }

        /// <summary>
        /// Loads and shows the paid transactions
        /// </summary>
        private void GetAllPaidTxn()
        {  
            SetCustomerComboBoxIndex(); 
            // The Paid block sets CurrentView before loading, while the other blocks set it after.
            QBMoneyBarDataRepository.Instance.CurrentView = MoneyBarView.MoneyBar_Paid;
            QBMoneyBarEstimateEntityData.LoadAllPaidTxn();
            SetStatus();
            SetType();
            ShowHideColumns();
            SetDateType();
            SetDateRange();
            SetDataGridIndex();
            Isshowallbuttonvisible = true;
            Tracking.TrackEvent(Constant.TrackingCode.PaidBlock_Clicked);
        }

        #endregion

        //*******************************  Helper methods for Commands *******************************
        // These methods will get filtered transactions to be displayed in MoneyBarView.

        //These method finally raise notifications to DataRepositroy ViewCollection data.
        // This viewCollection is bidned with the datagrid and thus is able to reflect the change
        // on UI
        #region Helper methods for Commands
        #region Command handling business logic

        /// <summary>
        /// Show/Hides columns depending on the Income&Expense transaction selected
        /// </summary>
        public void ShowHideColumns()
        {
            // Sets each column flag from CurrentView, and a view not listed leaves the flags as
            // they were. Each open balance and payments-type flag is always the inverse of its
            // unapplied counterpart, so each pair shows exactly one column.
            if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_Paid)
            {
                Isduedatevisible = false;
                Ismemovisible = true;
                Isagingvisible = false;
                Isphonenumbervisible = false;

                IsUnAppliedPaymentVisible = true; IsOpenBalanceVisible = !IsUnAppliedPaymentVisible;
                IsTypeUnAppliedPaymentVisible = false; IsTypePaymentsVisible = !IsTypeUnAppliedPaymentVisible;
            }
            else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_Invoice)
            {
                Isduedatevisible = true;
                Ismemovisible = false;
                Isagingvisible = true;
                Isphonenumbervisible = false;

                IsUnAppliedPaymentVisible = false; IsOpenBalanceVisible = !IsUnAppliedPaymentVisible;
                IsTypeUnAppliedPaymentVisible = true; IsTypePaymentsVisible = !IsTypeUnAppliedPaymentVisible;
            }
            else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_Overdueinvoice)
            {
                Isduedatevisible = true;
                Ismemovisible = false;
                Isagingvisible = true;
                Isphonenumbervisible = true;

                IsUnAppliedPaymentVisible = false; IsOpenBalanceVisible = !IsUnAppliedPaymentVisible;
                IsTypeUnAppliedPaymentVisible = false; IsTypePaymentsVisible = !IsTypeUnAppliedPaymentVisible;              
            }
            else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_Estimate)
            {
                Isduedatevisible = false;
                Ismemovisible = false;
                Isagingvisible = false;
                Isphonenumbervisible = false;

                IsUnAppliedPaymentVisible = false; IsOpenBalanceVisible = !IsUnAppliedPaymentVisible;
                IsTypeUnAppliedPaymentVisible = false; IsTypePaymentsVisible = !IsTypeUnAppliedPaymentVisible;
            }
            else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_AllTransaction)
            {
                Isduedatevisible = true;
                Ismemovisible = false;
                Isagingvisible = false;
                Isphonenumbervisible = false;

                IsUnAppliedPaymentVisible = false; IsOpenBalanceVisible = !IsUnAppliedPaymentVisible;
                IsTypeUnAppliedPaymentVisible = true; IsTypePaymentsVisible = !IsTypeUnAppliedPaymentVisible;
            }
            else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_SalesOrder)
            {
                Isduedatevisible = true;
                Ismemovisible = false;
                Isagingvisible = false;
                Isphonenumbervisible = false;

                IsUnAppliedPaymentVisible = false; IsOpenBalanceVisible = !IsUnAppliedPaymentVisible;
                IsTypeUnAppliedPaymentVisible = false; IsTypePaymentsVisible = !IsTypeUnAppliedPaymentVisible;
            }

            // The batch estimate option is visible only in the estimate view.
            if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_Estimate)
                HideBatchEstimateOption(false);
            else
                HideBatchEstimateOption(true);
        }

       #endregion
        /// <summary>
        /// Sets the customer combo box index
        /// </summary>
        public void SetCustomerComboBoxIndex()
        {
            // Position 0 is the synthetic "All" customer, and the setter raises a change.
            this.IndexForSelectedCus = 0;
        }

        /// <summary>
        /// Sets the data grid index.
        /// </summary>
        public void SetDataGridIndex()
        {
            this.IndexForSelectedTrans = 0;
        }


        /// <summary>
        /// Sets Status of transaction.
        /// depending on the selected transaction type(Invoice, Estimate etc.)
        /// </summary>
        public void SetStatus()
        {
            // Clears the list and resets the status position before refilling. Type 0 gets All,
            // Open, Overdue, Paid. Estimates and sales orders get Open; invoices, statement
            // charges and credit memos get Open, Overdue; unapplied payments, received payments
            // and sales receipts get Paid.
            QBTxnStatus.Clear();
            this.SelectedIndex = 0;

            if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_AllTransaction)
            {
                if (this.IndexForSelectedType == 0)
                {
                    TxnStatus.Add("All");
                    TxnStatus.Add("Open");
                    TxnStatus.Add("Overdue");
                    TxnStatus.Add("Paid");
                }

                // Positions shift with the feature flags just as in SetType. For example, with
                // only estimates on, position 1 is Estimates (Open) and positions 2 to 4 are
                // Invoices through the credit entry (Open, Overdue).
                if (IsSOEnabled && IsEstEnabled)
                {
                    if (this.IndexForSelectedType == 1 || this.IndexForSelectedType == 2)
                    {
                        TxnStatus.Add("Open");
                    }
                    else if (this.IndexForSelectedType == 3 || this.IndexForSelectedType == 4 || this.IndexForSelectedType == 5)
                    {
                        TxnStatus.Add("Open");
                        TxnStatus.Add("Overdue");
                    }
                    else if (this.IndexForSelectedType == 6 || this.IndexForSelectedType == 7 || this.IndexForSelectedType == 8)
                    {
                        TxnStatus.Add("Paid");
                    }
                }
                else if (IsSOEnabled || IsEstEnabled)
                {
                    if (this.IndexForSelectedType == 1)
                    {
                        TxnStatus.Add("Open");
                    }
                    else if (this.IndexForSelectedType == 2 || this.IndexForSelectedType == 3 || this.IndexForSelectedType == 4)
                    {
                        TxnStatus.Add("Open");
                        TxnStatus.Add("Overdue");
                    }
                    else if (this.IndexForSelectedType == 5 || this.IndexForSelectedType == 6 || this.IndexForSelectedType == 7)
                    {
                        TxnStatus.Add("Paid");
                    }
                }
                else
                {
                    if (this.IndexForSelectedType == 1 || this.IndexForSelectedType == 2 || this.IndexForSelectedType == 3)
                    {
                        TxnStatus.Add("Open");
                        TxnStatus.Add("Overdue");
                    }
                    else if (this.IndexForSelectedType == 4 || this.IndexForSelectedType == 5 || this.IndexForSelectedType == 6)
                    {
                        TxnStatus.Add("Paid");
                    }
                }
            }
            else
            {
                if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_Invoice)
                {
                    // In the invoice view, position 4 is Unapplied Payments, which gets "Paid".
                    if (this.IndexForSelectedType != 4)
                    {
                        TxnStatus.Add("Open");
                        TxnStatus.Add("Overdue");
                    }
                    else
                        TxnStatus.Add("Paid");
                }
                else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_Paid)
                {
                    TxnStatus.Add("Paid");
                }
                else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_SalesOrder)
                {
                    TxnStatus.Add("Open");
                }
                else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_Estimate)
                {
                    TxnStatus.Add("Open");
                }
                else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_Overdueinvoice)
                {
                    // The overdue view offers only "Overdue"; a view not listed gets an empty
                    // status list.
                    TxnStatus.Add("Overdue");
                }
            }
        }

       
        /// <summary>
        /// Sets the txnType based on the DateFilter Selected
        /// </summary>
        public void SetDateType()
        {
            // Setting the date position to 0 runs its setter before the new list is filled. That
            // setter applies the repository date filter for position 0 and refreshes the range
            // text.
            QBDateType.Clear();
            this.IndexForSelectedDateType = 0;
            // Received payments, sales receipts and the Paid view get one entry, "Last 30 days".
            // Every other case gets 25 entries starting with "All". The UK setting uses Financial
            // wording and others use Fiscal at the same positions, so a position means the same
            // period either way.
            if (QBMoneyBarDataRepository.Instance.filterValue == FilterCriteria.FILTER_BY_ALL_SALESRECEIPT ||
                QBMoneyBarDataRepository.Instance.filterValue == FilterCriteria.FILTER_BY_ALL_RECIEVEPAYMENT ||
                QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_Paid)
            {
                QBDateType.Add("Last 30 days");
            }
            else
            {
                  QBDateType.Add("All");
                  QBDateType.Add("Last 90 Days");
                  QBDateType.Add("Today");
                  QBDateType.Add("This Week");
                  QBDateType.Add("This Week-to-date");
                  QBDateType.Add("This Month");
                  QBDateType.Add("This Month-to-date");
                if(_proxyToQb.IsCountryUK() == true)
                {
                    QBDateType.Add("This Financial Quarter");
                    QBDateType.Add("This Financial Quarter-to-date");
                    QBDateType.Add("This Financial Year");
                    QBDateType.Add("This Financial Year-to-date");
                }
                else
                {
                    QBDateType.Add("This Fiscal Quarter");
                    QBDateType.Add("This Fiscal Quarter-to-date");
                    QBDateType.Add("This Fiscal Year");
                    QBDateType.Add("This Fiscal Year-to-date");
                }
                  QBDateType.Add("Yesterday");
                  QBDateType.Add("Last Week");
                  QBDateType.Add("Last Week-to-date");
                  QBDateType.Add("Last Month");
                  QBDateType.Add("Last Month-to-date");
                if (_proxyToQb.IsCountryUK() == true)
                {
                    QBDateType.Add("Last Financial Quarter");
                    QBDateType.Add("Last Financial Quarter-to-date");
                    QBDateType.Add("Last Financial Year");
                    QBDateType.Add("Last Financial Year-to-date");
                }
                else
                {
                    QBDateType.Add("Last Fiscal Quarter");
                    QBDateType.Add("Last Fiscal Quarter-to-date");
                    QBDateType.Add("Last Fiscal Year");
                    QBDateType.Add("Last Fiscal Year-to-date");
                }
                  QBDateType.Add("Next Week");
                  QBDateType.Add("Next 4 Weeks");
                  QBDateType.Add("Next Month");
                if (_proxyToQb.IsCountryUK() == true)
                {
                    QBDateType.Add("Next Financial Quarter");
                    QBDateType.Add("Next Financial Year");
                }
                else
                {
                    QBDateType.Add("Next Fiscal Quarter");
                    QBDateType.Add("Next Fiscal Year");
                }
            }
        }

        /// <summary>
        /// set the Date Range String
        /// </summary> 
        public void SetDateRange()
        {
            // Formats the repository's from and to dates with the current culture's short date
            // pattern (M/d/yyyy under en-US) and joins them as "from - to". With Filter_By_All the
            // text is a single space.
            if (QBMoneyBarDataRepository.Instance.dateFilter != DateFilter.Filter_By_All)
            {
                string todate, fromdate;

                DateTime higherrange = QBMoneyBarDataRepository.Instance.GetToDate();
                todate = higherrange.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
                fromdate = QBMoneyBarDataRepository.Instance.GetFromDate().ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
                DateRange = fromdate + " - " + todate;
            }
            else
                DateRange = " ";
        }

        /// <summary>
        /// Sets the type.
        /// </summary>
        public void SetType()
        {
            // Clears the list, resets the type position to 0, then adds the entries for the view.
            // The all transactions view has 7 entries, plus one each for estimates and sales
            // orders when enabled. The invoice view has 5, the overdue view 4 and the paid view 3,
            // and the sales order and estimate views have one each.
            QBTxnType.Clear();
            this.IndexForSelectedType = 0;
            if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_AllTransaction)
            {
                QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.All));
                if (IsEstEnabled)
                    QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.Estimates));
                if (IsSOEnabled)
                    QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.SalesOrders));
                QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.Invoices));
                QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.StatementCharges));

                // The credit entry text depends on the country check, while its position stays the
                // same.
                if (_proxyToQb.IsCountryUK() == true)
                    QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.CreditNotesRefunds));
                else
                    QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.CreditMemosRefunds));

                 QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.UnappliedPayments));
                  QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.ReceivedPayments));
                  QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.SalesReceipts));
            }
            else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_Invoice)
            {
                QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.All));
                QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.Invoices));
                QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.StatementCharges));

                if (_proxyToQb.IsCountryUK() == true)
                    QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.CreditNotesRefunds));
                else
                    QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.CreditMemosRefunds));

                QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.UnappliedPayments));
            }
            else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_Overdueinvoice)
            {
                QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.All));
                QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.Invoices));
                QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.StatementCharges));
                if (_proxyToQb.IsCountryUK() == true)
                    QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.CreditNotesRefunds));
                else
                    QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.CreditMemosRefunds));
            }
            else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_Paid)
            {
                QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.All));
                QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.ReceivedPayments));
                QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.SalesReceipts));
            }
            else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_SalesOrder)
            {
                QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.SalesOrders));
            }
            else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_Estimate)
            {
                QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.Estimates)); 
            }
        }

        /// <summary>
        /// Enable or Disable Rows of the Batch Print Menu as per entries present in Data Grid
        /// </summary>
        public void EnableBatchPrintItems()
        {
            // Starts with every batch print item disabled, then enables only kinds that have a
            // selected row and belong to the current view. The invoice and overdue views allow
            // invoices and credit memos, Paid allows sales receipts and the sales order view
            // allows sales orders. The all transactions view allows all four, and the estimate
            // view allows none.
            IsBatchPrintInvoicesEnabled = false;
            IsBatchPrintCreditMemosEnabled = false;
            IsBatchPrintSalesReceiptEnabled = false;
            IsBatchPrintSalesOrderEnabled = false;

            if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_AllTransaction)
            {
                if (isBatchPrintInvoicesPresent)
                    IsBatchPrintInvoicesEnabled = true;

                if (isBatchPrintCreditMemosPresent)
                    IsBatchPrintCreditMemosEnabled = true;

                if (isBatchPrintSalesReceiptPresent)
                    IsBatchPrintSalesReceiptEnabled = true;

                if (isBatchPrintSalesOrderPresent)
                    IsBatchPrintSalesOrderEnabled = true;


            }
            else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_Invoice)
            {
                if (isBatchPrintInvoicesPresent)
                    IsBatchPrintInvoicesEnabled = true;
                if (isBatchPrintCreditMemosPresent)
                    IsBatchPrintCreditMemosEnabled = true;
                IsBatchPrintSalesReceiptEnabled = false;
                IsBatchPrintSalesOrderEnabled = false;
            }


            else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_Overdueinvoice)
            {
                if (isBatchPrintInvoicesPresent)
                    IsBatchPrintInvoicesEnabled = true;
                if (isBatchPrintCreditMemosPresent)
                    IsBatchPrintCreditMemosEnabled = true;
                IsBatchPrintSalesReceiptEnabled = false;
                IsBatchPrintSalesOrderEnabled = false;
            }
            else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_Paid)
            {
                IsBatchPrintInvoicesEnabled = false;
                IsBatchPrintCreditMemosEnabled = false;
                if (isBatchPrintSalesReceiptPresent)
                    IsBatchPrintSalesReceiptEnabled = true;
                IsBatchPrintSalesOrderEnabled = false;
            }
            else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_SalesOrder)
            {
                IsBatchPrintInvoicesEnabled = false;
                IsBatchPrintCreditMemosEnabled = false;
                IsBatchPrintSalesReceiptEnabled = false;
                if (isBatchPrintSalesOrderPresent)
                    IsBatchPrintSalesOrderEnabled = true;
            }
            else if (QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_Estimate)
            {
                IsBatchPrintInvoicesEnabled = false;
                IsBatchPrintCreditMemosEnabled = false;
                IsBatchPrintSalesReceiptEnabled = false;
                IsBatchPrintSalesOrderEnabled = false;
            }
        }

        #region Command Implementations

        /// <summary>
        /// Command - Callback method for Command NewNotes.
        /// </summary>
        private void NewNotesCommand()
        {
            // Notes are added by the row's customer Name, not by its TransId.
            if (selectedItem != null)
                _proxyToQb.AddNewNotes(selectedItem.Name);
        }
        
        /// <summary>
        /// Command - Callback Method for Command Previous. 
        /// </summary>
        private void PreviousCommand()
        {
            // Moves the repository to the previous page, then raises DisplayRange so the view
            // re-reads StartIndex.
            QBMoneyBarDataRepository.Instance.ShowPreviousSet();
            OnPropertyChanged("DisplayRange");
        }
        
        /// <summary>
        /// Command - Callback Method for Command Next. 
        /// </summary>
        private void NextCommand()
        {
            // Moves the repository to the next page and raises DisplayRange the same way.
            QBMoneyBarDataRepository.Instance.ShowNextSet();
            OnPropertyChanged("DisplayRange");
        }
        
        /// <summary>
        /// Command - Callback Method for Command MarkAsInactive. 
        /// </summary>
        private void BatchMarkAsInactiveCmd()
        {
            // Gathers the ids of every selected row in the cache list first, then sends each one
            // to SetEstimateToInActive. A failed id shows a message and the loop moves on, so one
            // failure does not stop the rest.
            List<int> selectedIds = new List<int>();
            foreach (QBAllIncomeTransactionEntity transactionEntity in QBMoneyBarDataRepository.Instance.QBAllIncomeTransactionEntityCollectionCacheList)
            {
                if (transactionEntity != null && transactionEntity.Isselected == true)
                {
                    selectedIds.Add(transactionEntity.TransId); 
                }
            }
            foreach (int transId in selectedIds)
            {
                bool bConvert = _proxyToQb.SetEstimateToInActive(transId);             
                if (bConvert == false)
                    MessageBox.Show("Failed to set estimate as inactive");
            }
        }
        
        /// <summary>
        /// Command - Callback Method for the Command BatchEmail
        /// </summary>
        private void BatchEmailCommand()
        {
                ProxyToQb proQb = new ProxyToQb();

                // The LINQ queries here are deferred, so each Count() and foreach re-reads the
                // cache list. Only rows whose Email equals the empty string count as missing; a
                // null Email does not.
                var selectedTransactions =
           from transactionEnt in
               QBMoneyBarDataRepository.Instance.QBAllIncomeTransactionEntityCollectionCacheList
           where transactionEnt.Isselected == true && transactionEnt.Email == string.Empty 
           select transactionEnt;
               
                // Loops until no selected row lacks an email. Cancelling the dialog returns at
                // once, and then nothing is emailed at all.
                while (selectedTransactions.Count() !=0)
                {
                    // The missing-email list is rebuilt from scratch on each pass.
                    QBMoneyBarDataRepository.Instance.QBMissingEmailIdList.Clear();
                    foreach (QBAllIncomeTransactionEntity qbTransactionEnt in selectedTransactions)
                    {
                        QBMissingEmailIdStructure missingEmailIdStruct = new QBMissingEmailIdStructure();
                        // The customer record number is found by matching the row's Name against
                        // CustomerFullName in the customer list.
                        missingEmailIdStruct.CustID = (from X in QBAllCsutomerDatacollection
                                                       where X.CustomerFullName == qbTransactionEnt.Name
                                                       select X).FirstOrDefault().RecNum;
                        missingEmailIdStruct.CustomerName = qbTransactionEnt.Name;
                        missingEmailIdStruct.EmailId = qbTransactionEnt.Email;
                        // IndexOf returns -1 when the list has no entry for this customer yet
                        // (FirstOrDefault gives null). Each customer therefore appears once, even
                        // when several of its rows are selected.
                        int existingIndex = QBMoneyBarDataRepository.Instance.QBMissingEmailIdList.IndexOf
                            ((from x in QBMoneyBarDataRepository.Instance.QBMissingEmailIdList
                              where x.CustomerName == missingEmailIdStruct.CustomerName
                              select x).FirstOrDefault());
                        if (existingIndex == -1)
                            QBMoneyBarDataRepository.Instance.QBMissingEmailIdList.Add(missingEmailIdStruct);
                    }

                    //Display Windows form for getting the missing EmailIds of the records with blank EmailIds
                    MissingEmailID MissingEmail = new MissingEmailID();
                    MissingEmail.DataContext = new MissingEmailIDViewModel();
                    WindowInteropHelper helper = new WindowInteropHelper(MissingEmail);
                    // Setting the owner handle ties the WPF dialog to the host window held in
                    // QBParent while it is shown modally.
                    helper.Owner = QBMoneyBarDataRepository.Instance.QBParent;

                    MissingEmail.ShowDialog();

                    // Only non-empty addresses entered in the dialog are written back to their
                    // customers, through this method's own proxy instance.
                    if (MissingEmail.DialogResult == true)
                    {
                        foreach (QBMissingEmailIdStructure MissingEmailIdStruct in QBMoneyBarDataRepository.Instance.QBMissingEmailIdList)
                        {
                            if (string.IsNullOrEmpty(MissingEmailIdStruct.EmailId) == false)
                            {
                                proQb.SetEmailIdForCustomer(MissingEmailIdStruct.CustID, MissingEmailIdStruct.EmailId);                                
                            }
                        }
                    }
                    else
                    {
                        return;
                    }
                    // The query is rebuilt, and the next pass checks again whether selected rows
                    // still show an empty Email.
                    selectedTransactions =
                    from transactionEnt in
                        QBMoneyBarDataRepository.Instance.QBAllIncomeTransactionEntityCollectionCacheList
                    where transactionEnt.Isselected == true && transactionEnt.Email == string.Empty
                    select transactionEnt;
                }

                // Once every selected row carries an email, the batch email dialog opens if any
                // row is selected. Exceptions from it go to the trace output.
                selectedTransactions =
                    from transactionEnt in
                        QBMoneyBarDataRepository.Instance.QBAllIncomeTransactionEntityCollectionCacheList
                    where transactionEnt.Isselected == true
                    select transactionEnt;
                
                if (selectedTransactions.Count() != 0)
                {
                    try
                    {
                        BatchEmailView batchEmail = new BatchEmailView();
                        WindowInteropHelper helper = new WindowInteropHelper(batchEmail);
                        helper.Owner = QBMoneyBarDataRepository.Instance.QBParent;

                        batchEmail.ShowDialog();
                    }
                    catch (Exception e)
                    {
                        System.Diagnostics.Trace.WriteLine(e.ToString());
                    }
                }   
        }

        /// <summary>
        /// Command - Callback Method for batchrecieve payement
        /// </summary>
        private void RecievePayementCommand()
        {
            // Receive payment gets both the row's TransId and its customer Name.
            if (selectedItem != null)
                _proxyToQb.ConvertInvoicetoRecvPayment(selectedItem.TransId, selectedItem.Name);
        }

        /// <summary>
        /// Command - Callback Method for individual print.
        /// </summary>
        private void IndividualPrintCommand()
        {
            if (selectedItem != null)
            {
                // "Payment" rows use the receive-payments print call. Statement charges, compared
                // in upper case, open through the print variant of the qbw: command: TransId 12
                // gives qbw:statement_charges?MasterRecordNumber=12&print=1. Every other type uses
                // the generic print call, and the tracking event fires even with no selection.
                if (selectedItem.Type == "Payment")
                    _proxyToQb.PrintIndividualTransactionRecievePayments(selectedItem.TransId);
                else if (selectedItem.Type.ToUpper() == "STMT CHARGE")
                {
                    string cmdString = string.Format(kQBCommandOpenStatmentChargeAndPrint, selectedItem.TransId);
                    _proxyToQb.OnExecuteQBCommandQBMoneyBar(cmdString);
                }
                else
                    _proxyToQb.PrintIndividualTransaction(selectedItem.TransId);
            }
            Tracking.TrackEvent(Constant.TrackingCode.IndividualPrint_Clicked);
        }

        /// <summary>
        /// Command - Callback Method for individual email.
        /// </summary>
        private void IndividualEmailCommand()
        {
            if (selectedItem != null)
                _proxyToQb.EmailIndividualTransaction(selectedItem.TransId);
            Tracking.TrackEvent(Constant.TrackingCode.IndividualEmail_Clicked);
        }

        /// <summary>
        /// Command - Callback Method for batchprint menu selection
        /// </summary>
        private void BatchPrintMenuSelection()
        {
            // Runs each time the batch menu opens. All presence flags start false and are set from
            // the selected rows of the cache list. Any selected row turns on batch email, invoices
            // and credit memos mark their print kinds, estimates enable Mark as Inactive, and
            // sales orders and sales receipts mark theirs.
            isBatchPrintInvoicesPresent = false;
            isBatchPrintCreditMemosPresent = false;
            isBatchPrintSalesOrderPresent = false;
            isBatchPrintSalesReceiptPresent = false;
            IsBatchEmailEnabled = false ;
            IsMarkAsInactiveEnabled = false;                

            if (IsSOEnabled)
                BatchPrintSOVisibility = "Visible";
            else
                BatchPrintSOVisibility = "Collapsed";
                        

            foreach (QBAllIncomeTransactionEntity transactionEntity in QBMoneyBarDataRepository.Instance.QBAllIncomeTransactionEntityCollectionCacheList)
            {
                if (transactionEntity.Isselected)
                {
                    IsBatchEmailEnabled = true;
                    // Two separate chains, so one row can count once in the invoice/credit memo
                    // chain and once in the estimate/sales order/sales receipt chain.
                    if(transactionEntity.IsInvoice)
                        isBatchPrintInvoicesPresent = true;
                    else if (transactionEntity.IsCreditMemo)
                        isBatchPrintCreditMemosPresent = true;

                    if(transactionEntity.IsEstimate)
                        IsMarkAsInactiveEnabled = true;
                    else if (transactionEntity.IsSalesOrder)
                        isBatchPrintSalesOrderPresent = true;
                    else if(transactionEntity.IsSalesReceipt)
                        isBatchPrintSalesReceiptPresent = true;
                }
            }
            
            // Presence flags are complete at this point, so the view-specific enabling can be
            // applied.
            EnableBatchPrintItems();
          
            Tracking.TrackEvent(Constant.TrackingCode.BatchActionButton_Clicked);
        }

        /// <summary>
        /// Command - Callback method to Batch Print Invoices from the All Transactions Collection
        /// </summary>
        private void BatchPrintCommandInvoices()
        {
            // Collects the ids of selected invoices from the cache list into one string, each id
            // followed by "%": ids 12 and 40 give "12%40%". With none selected, an empty string is
            // still sent. Type code 0 marks invoices; credit memos use 1, sales orders 2 and sales
            // receipts 3.
            bool isSelected = false;
            bool isInvoice = false;
            short sTransType = 0; // Invoice
            string sStrTransIds = string.Empty;

            foreach (QBAllIncomeTransactionEntity transactionEntity in QBMoneyBarDataRepository.Instance.QBAllIncomeTransactionEntityCollectionCacheList)
            {
                isInvoice = transactionEntity.IsInvoice;
                if (isInvoice)
                {
                    isSelected = transactionEntity.Isselected;
                    if (isSelected)
                    {
                        sStrTransIds = sStrTransIds + transactionEntity.TransId.ToString() + "%";
                    }
                }
            }
            _proxyToQb.BatchPrintTransaction(sStrTransIds, sTransType);
            Tracking.TrackEvent(Constant.TrackingCode.BatchActionInvoiceButton_Clicked);
        }

        /// <summary>
        /// Command - Callback method to Batch Print CreditMemos from the All Transactions Collection
        /// </summary>
        private void BatchPrintCommandCreditMemos()
        {
            // Same id string as for invoices, built from credit memo rows only and sent with type
            // code 1.
            bool isSelected = false;
            bool isCreditMemo = false;
            short sTransType = 1; // CreditMemo
            string sStrTransIds = string.Empty;

            foreach (QBAllIncomeTransactionEntity transactionEntity in QBMoneyBarDataRepository.Instance.QBAllIncomeTransactionEntityCollectionCacheList)
            {
                isCreditMemo = transactionEntity.IsCreditMemo;
                if (isCreditMemo)
                {
                    isSelected = transactionEntity.Isselected;
                    if (isSelected)
                    {
                        sStrTransIds = sStrTransIds + transactionEntity.TransId.ToString() + "%";
                    }
                }
            }
            _proxyToQb.BatchPrintTransaction(sStrTransIds, sTransType);
            Tracking.TrackEvent(Constant.TrackingCode.BatchActionCreditMemoButton_Clicked);
        }

        /// <summary>
        /// Command - Callback method to Batch Print Sales Orders from the All Transactions Collection
        /// </summary>
        private void BatchPrintCommandSalesOrder()
        {
            // Same id string, built from sales order rows only and sent with type code 2.
            bool isSelected = false;
            bool isSalesOrder = false;
            short sTransType = 2; // SalesOrder
            string sStrTransIds = string.Empty;

            foreach (QBAllIncomeTransactionEntity transactionEntity in QBMoneyBarDataRepository.Instance.QBAllIncomeTransactionEntityCollectionCacheList)
            {
                isSalesOrder = transactionEntity.IsSalesOrder;
                if (isSalesOrder)
                {
                    isSelected = transactionEntity.Isselected;
                    if (isSelected)
                    {
                        sStrTransIds = sStrTransIds + transactionEntity.TransId.ToString() + "%";
                    }
                }
            }
            _proxyToQb.BatchPrintTransaction(sStrTransIds, sTransType);
            Tracking.TrackEvent(Constant.TrackingCode.BatchActionSalesOrderButton_Clicked);
        }

        /// <summary>
        /// Command - Callback method to Batch Print Sales Receipts from the All Transactions Collection
        /// </summary>
        private void BatchPrintCommandSalesReceipt()
        {
            // Same id string, built from sales receipt rows only and sent with type code 3.
            bool isSelected = false;
            bool isSalesReceipt = false;
            string sStrTransIds = string.Empty;
            short sTransType = 3; //SalesReceipt

            foreach (QBAllIncomeTransactionEntity transactionEntity in QBMoneyBarDataRepository.Instance.QBAllIncomeTransactionEntityCollectionCacheList)
            {
                isSalesReceipt = transactionEntity.IsSalesReceipt;
                if (isSalesReceipt)
                {
                    isSelected = transactionEntity.Isselected;
                    if (isSelected)
                    {
                        sStrTransIds = sStrTransIds + transactionEntity.TransId.ToString() + "%";
                    }
                }
            }
            _proxyToQb.BatchPrintTransaction(sStrTransIds, sTransType);
            Tracking.TrackEvent(Constant.TrackingCode.BatchActionSalesReceiptButton_Clicked);
        }

        /// <summary>
        /// Command - Callback method that handlesCreate Invoice.
        /// </summary>
        private void CreateInvoiceCommand()
        {
            // Sales orders and estimates each have their own conversion call. Any other type sends
            // nothing, yet the tracking event is still recorded.
            if (selectedItem != null)
            {
                if (selectedItem.Type == "Sales Order")
                {
                    _proxyToQb.ConvertSalesOrderToInvoice(selectedItem.TransId);
                }
                else if (selectedItem.Type == "Estimate")
                {
                    _proxyToQb.ConvertEstimateToInvoice(selectedItem.TransId);
                }
            }
            Tracking.TrackEvent(Constant.TrackingCode.CreateInvoice_Clicked);
        }

        #endregion

        #endregion

        // This data is fetched from XML (at runtime after initialize) & 
        // set in MoneyBarViewModal for view updations

        #region Accessors/Modifiers


        /// <summary>
        /// Property to Get/Set all Customer name XML as String
        /// </summary>
        public string AllCustomerNameXML
        {
            get
            {
                return _allCustomerNameXML;
            }
            set
            {
                _allCustomerNameXML = value;
                // A null value is stored without touching the list. Otherwise the list is emptied
                // and the synthetic "All" entry with RecNum 0 goes in first, which is why customer
                // position 0 means no filter.
                if (_allCustomerNameXML != null)
                {
                    // Remove all the previous entry from QBMoneyBarEntitylist
                    QBMoneyBarDataRepository.Instance.QBAllCustomerNameEntityList.Clear();
                    QBAllCustomerNameEntity allCustomer = new QBAllCustomerNameEntity
                    {
                        CustomerName = "All",
                        CustomerFullName = "All",
                        EmailId = "",
                        RecNum = 0,
                        ParentId = 0,
                        Sublevel = 0,
                        PhoneNumber = ""

                    };
                    QBMoneyBarDataRepository.Instance.AddAllCustomerData(allCustomer);
                    // No exception handling here. Malformed XML, a missing child element (Element
                    // returns null, so .Value throws) or a non-numeric RecNum, ParentID or
                    // SubLevel throws to the caller, and the customers added so far stay in the
                    // list.
                    XDocument xDoc = XDocument.Parse(_allCustomerNameXML);
                    foreach (XElement itemElement in xDoc.Descendants("AllCustomerData"))
                    {
                        foreach (XElement itemEle in xDoc.Descendants("AllCustomerName"))
                        {
                            // Each AllCustomerName element supplies seven fields, and the element
                            // names are matched case-sensitively.
                            QBAllCustomerNameEntity customer = new QBAllCustomerNameEntity
                            {
                                CustomerName = itemEle.Element("QBCustomerName").Value,
                                CustomerFullName = itemEle.Element("QBCustomerFullName").Value, 
                                EmailId = itemEle.Element("EmailId").Value,
                                RecNum = Convert.ToInt32(itemEle.Element("RecNum").Value),
                                ParentId = Convert.ToInt32(itemEle.Element("ParentID").Value),
                                Sublevel = Convert.ToInt32(itemEle.Element("SubLevel").Value),
                                PhoneNumber = itemEle.Element("PhoneNumber").Value

                            };
                            
                            QBMoneyBarDataRepository.Instance.AddAllCustomerData(customer);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Property to Get/Set Add/Update/Delete  customer name XML as String
        /// </summary>
        public string AddUpdateDeleteCustomerXml
        {
            get
            {
                return _addUpdateDeleteCustomerNameXML;
            }
            set
            {
                _addUpdateDeleteCustomerNameXML = value;
            }
        }

        /// <summary>
        /// Add delete update customer data based on the operation.
        /// </summary>
        /// <param name="Operation">The operation code.</param>
        public void AddUpdateDeleteCustomerName(int Operation)
        {
            // Reads the XML stored earlier through AddUpdateDeleteCustomerXml, so that property
            // must be set before the call. Every customer element in it gets the same operation,
            // and a code other than 1, 2 or 3 matches no case and does nothing. Parse or
            // conversion errors are logged and end the method, with earlier elements already
            // applied.
            try
            {
                if (!string.IsNullOrEmpty(AddUpdateDeleteCustomerXml))
                {
                    XDocument xDoc = XDocument.Parse(AddUpdateDeleteCustomerXml);
                    foreach (XElement itemElement in xDoc.Descendants("AllCustomerData"))
                    {
                        foreach (XElement itemEle in xDoc.Descendants("AllCustomerName"))
                        {
                            QBAllCustomerNameEntity customer = new QBAllCustomerNameEntity
                            {
                                CustomerName = itemEle.Element("QBCustomerName").Value,
                                CustomerFullName = itemEle.Element("QBCustomerFullName").Value,
                                EmailId = itemEle.Element("EmailId").Value,
                                RecNum = Convert.ToInt32(itemEle.Element("RecNum").Value),
                                ParentId = Convert.ToInt32(itemEle.Element("ParentID").Value),
                                Sublevel = Convert.ToInt32(itemEle.Element("SubLevel").Value),
                                PhoneNumber = itemEle.Element("PhoneNumber").Value

                            };

                            CustomerOperation ops = (CustomerOperation)Operation;

                            switch (ops)
                            {
                                case CustomerOperation.Add:
                                    QBMoneyBarDataRepository.Instance.AddCustomerData(customer);
                                    break;
                                case CustomerOperation.Update:
                                    QBMoneyBarDataRepository.Instance.UpdateCustomerData( customer);
                                    break;
                                case CustomerOperation.Delete:
                                    QBMoneyBarDataRepository.Instance.DeleteCustomerData(customer);
                                    break;
                            } 
                        }
                    }
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error("Exception in AddUpdateDeleteCustomerName function." + e.Message);
            }
        }

        /// <summary>
        /// Property to Get/Set MoneyBar data
        /// </summary>
        public string MoneyBarXML
        {
            get
            {
                return _QBMoneyBarXML;
            }
            set
            {
                try
                {
                    // Stores the text, then builds one row per QBAllTxnData element and passes it
                    // to AddAllTxnData; nothing is cleared first. Any exception, including one
                    // from a null value, is logged with its stack trace, and rows built before the
                    // failure stay added.
                    _QBMoneyBarXML = value;

                    XDocument xDoc = XDocument.Parse(_QBMoneyBarXML);

                    foreach (XElement itemElement in xDoc.Descendants("AllTxnList"))
                    {
                        foreach (XElement itemEle in xDoc.Descendants("QBAllTxnData"))
                        {
                            // QBNoPost is false only for the exact text "false"; "False" or any
                            // other text gives true. Unparsable amounts become 0 and an unparsable
                            // transaction date becomes DateTime.MinValue, while DueDate keeps the
                            // nullable result. New rows start active and not fully invoiced.
                            QBAllIncomeTransactionEntity qbIncomeTransaction = new QBAllIncomeTransactionEntity
                            {
                                TransId = Convert.ToInt32(itemEle.Element("TransactionId").Value),
                                Type = itemEle.Element("QBTransactionView").Value,
                                Name = itemEle.Element("QBCustName").Value,
                                Num = itemEle.Element("DocNum").Value,
                                NoPost = (itemEle.Element("QBNoPost").Value == "false" ? false : true),
                                Paid = itemEle.Element("Paid").Value,
                                Total = DecimalConverterUtil.TryParse(itemEle.Element("QBAmount").Value).HasValue ? DecimalConverterUtil.TryParse(itemEle.Element("QBAmount").Value).Value : 0,
                                AmountDue = DecimalConverterUtil.TryParse(itemEle.Element("BalanceDue").Value).HasValue ? DecimalConverterUtil.TryParse(itemEle.Element("BalanceDue").Value).Value : 0,
                                Date = DateTimeConverterUtil.TryParse(itemEle.Element("QBTransactionDate").Value).HasValue ? DateTimeConverterUtil.TryParse(itemEle.Element("QBTransactionDate").Value).Value : DateTime.MinValue,
                                DueDate = DateTimeConverterUtil.TryParse(itemEle.Element("QBDueDate").Value),
                                Status = itemEle.Element("QBStatus").Value,
                                SentStatus = itemEle.Element("SentStatus").Value,
                                Aging = IntConverter.TryParse(itemEle.Element("Aging").Value),
                                Memo = itemEle.Element("Memo").Value,
                                PhoneNumber = itemEle.Element("PhoneNumber").Value,
                                Email = itemEle.Element("EmailId").Value,
                                IsActive = true,
                                IsFullyInvoiced = false
                            };

                            AddAllTxnData(qbIncomeTransaction);
                        }
                    }
                }
                catch (Exception e)
                {
                    TraceMessage.Error("Error Occured at Conversion of XmltoIncometracerTransactionobject " + e.Message);
                    TraceMessage.Error(e.StackTrace);
                }
            }
        }

        /// <summary>
        /// Add the transaction data to the repository.
        /// </summary>
        /// <param name="QBIncomeTransaction">The QB income transaction.</param>
        public void AddAllTxnData(QBAllIncomeTransactionEntity QBIncomeTransaction)
        {
            // Single forwarding point that hands each new row to the repository.
            QBMoneyBarDataRepository.Instance.AddTxnData(QBIncomeTransaction);
        }

        #endregion

        #region Command Definations

        /// <summary>
        /// Command for open Invoice form
        /// </summary>
        public ICommand LaunchInvoiceForm
        {
            get
            {
                return new DelegatedCommand(LaunchInvoiceFormCommand); 
            }
        }

        /// <summary>
        /// Command for open invoice form
        /// </summary>
        void LaunchInvoiceFormCommand()
        {
            // Opens a blank invoice form. It records the same tracking code as
            // CreateInvoiceCommand.
            _proxyToQb.OnExecuteQBCommandQBMoneyBar(kQBCommandNewInvoice);
            Tracking.TrackEvent(Constant.TrackingCode.CreateInvoice_Clicked);
        }

        /// <summary>
        /// Command for open Sales Order form
        /// </summary>
        public ICommand LaunchSalesOrderForm
        {
            get
            {
                return new DelegatedCommand(LaunchSalesOrderFormCommand);
            }
        }

        /// <summary>
        /// Command for open Sales Order form
        /// </summary>
        void LaunchSalesOrderFormCommand()
        {
            _proxyToQb.OnExecuteQBCommandQBMoneyBar(kQBCommandNewSalesOrder);
            Tracking.TrackEvent(Constant.TrackingCode.CreateSalesOrder_Clicked);
        }

        /// <summary>
        /// Command for open cash sale(SalesReceipt) form
        /// </summary>
        public ICommand LaunchCashsaleForm
        {
            get
            {
                return new DelegatedCommand(LaunchCashsaleFormCommand);
            }
        }

        /// <summary>
        /// Command for open cashsale(SalesReceipt) form
        /// </summary>
        void LaunchCashsaleFormCommand()
        {
            _proxyToQb.OnExecuteQBCommandQBMoneyBar(kQBCommandNewSalesReceipt);
            Tracking.TrackEvent(Constant.TrackingCode.CreateSalesReceipt_Clicked);
        }

        /// <summary>
        /// Command for open statement charge form
        /// </summary>
        public ICommand LaunchStateChargesForm
        {
            get
            {
                return new DelegatedCommand(LaunchStateChargesFormCommand);
            }
        }

        /// <summary>
        /// Command for open statement charge form
        /// </summary>
        void LaunchStateChargesFormCommand()
        {
            _proxyToQb.OnExecuteQBCommandQBMoneyBar(kQBCommandNewStatmentChange);
            Tracking.TrackEvent(Constant.TrackingCode.CreateStatementCharges_Clicked);
        }

        /// <summary>
        /// Command for open ApPay(Receive Payment) form
        /// </summary>
        public ICommand LaunchApppayForm
        {
            get
            {
                return new DelegatedCommand(LaunchApppayFormCommand);
            }
        }

        /// <summary>
        /// Command for open ApPay(Receive Payment) form
        /// </summary>
        void LaunchApppayFormCommand()
        {
            _proxyToQb.OnExecuteQBCommandQBMoneyBar(kQBCommandNewReceivePayment);
            Tracking.TrackEvent(Constant.TrackingCode.CreateReceivePayments_Clicked);
        }

        /// <summary>
        /// Command for open Creditmemo form
        /// </summary>
        public ICommand LaunchCreditmemoForm
        {
            get
            {
                return new DelegatedCommand(LaunchCreditmemoFormCommand);
            }
        }

        /// <summary>
        /// Command for open Creditmemo form
        /// </summary>
        void LaunchCreditmemoFormCommand()
        {
            _proxyToQb.OnExecuteQBCommandQBMoneyBar(kQBCommandNewCreditMemo);
            Tracking.TrackEvent(Constant.TrackingCode.CreateCreditMemo_Clicked);
        }

        /// <summary>
        /// Command for open Estimate form
        /// </summary>
        public ICommand LaunchEstimateForm
        {
            get
            {
                return new DelegatedCommand(LaunchEstimateFormCommand);
            }
        }

        /// <summary>
        /// Command for open Estimate form
        /// </summary>
        void LaunchEstimateFormCommand()
        {
            _proxyToQb.OnExecuteQBCommandQBMoneyBar(kQBCommandNewEstimate);
            Tracking.TrackEvent(Constant.TrackingCode.CreateEstimate_Clicked);
        }

        public ICommand LaunchEditSelectedTrans
        {
            // Requires a selected row, because the handler reads selectedItem without a check.
            get { return new DelegatedCommand(LaunchEditSelectedTransCommandExecute, MenuItemCommandCanExecute); }
        }

        /// <summary>
        /// Command for open Selected Type  form
        /// </summary>
        void LaunchEditSelectedTransCommandExecute()
        {
            // Picks the open-record command for the row's Type and fills in its TransId, with
            // Credit Memo and Credit Note sharing one command. A Type not listed leaves the string
            // empty, and the proxy still receives that empty command.
            string cmdString = "";
            int transId = selectedItem.TransId;

            switch (selectedItem.Type)
            {
                case "Invoice":
                    cmdString = string.Format(kQBCommandOpenInvoice, transId); 
                    break;
                case "Estimate":
                    cmdString = string.Format(kQBCommandOpenEstimate, transId); 
                    break;
                case "Sales Order":
                    cmdString = string.Format(kQBCommandOpenSalesOrder, transId);
                    break;
                case "Payment":
                    cmdString = string.Format( kQBCommandOpenReceivePayment, transId);
                    break;
                case "Sales Receipt":
                    cmdString = string.Format(kQBCommandOpenSalesReceipt, transId);
                    break;
                case "Credit Memo":
                case "Credit Note":
                    cmdString = string.Format(kQBCommandOpenCreditMemo, transId);
                    break;
                case "Stmt Charge":
                    cmdString = string.Format(kQBCommandOpenStatmentChange, transId);
                    break;
                default:
                    break;
            }
            _proxyToQb.OnExecuteQBCommandQBMoneyBar(cmdString);
        }

        /// <summary>
        /// Event Handle for property change
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Property get called to notify changes
        /// </summary>
        protected virtual void NotifyPropertyChanged(String propName)
        {
            // Behaves the same as OnPropertyChanged. Being virtual, it lets a subclass hook only
            // the notifications raised through this path.
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }

        /// <summary>
        /// Plain auto properties with no change event. The constructor gives them their only values
        /// in this class.
        /// </summary>
        public string NumberOfUnbilledTimeCosts { get; set; }

        public string UnbilledTimeCostsContent { get; set; }

        /// <summary>
        /// Visibility strings derived from the feature flags in the constructor.
        /// </summary>
        public string IsSalesOrderEnabled
        {
            get { return _salesOrderVisibility; }
            set
            {
                _salesOrderVisibility = value;
                OnPropertyChanged("IsSalesOrderEnabled");
            }
        }

        public string IsEstimatesEnabled
        {
            get { return _estimatesVisibility; }
            set
            {
                _estimatesVisibility = value;
                OnPropertyChanged("IsEstimatesEnabled");
            }
        }

        /// <summary>
        /// "Collapsed" only when both estimates and sales orders are off.
        /// </summary>
        public string IsSOAndEstCollapsed
        {
            get { return _unbilledLabelVisibility; }
            set
            {
                _unbilledLabelVisibility = value;
                OnPropertyChanged("IsSOAndEstCollapsed");
            }
        }

        public string IsMultiUserMode { get; set; }


        /// <summary>
        /// Context menu visibility strings written by selectedItem, each setter raising its own
        /// change.
        /// </summary>
        public string ConvertToInvoicesSelected
        {
            get { return this.ConvertToInvoicesCtxtMenuStat; }
            set
            {
                this.ConvertToInvoicesCtxtMenuStat = value;
                OnPropertyChanged("ConvertToInvoicesSelected");
            }
        }

        public string ReceivePaymentSelected
        {
            get { return this.ReceivePayCtxtMenuStat; }
            set
            {
                this.ReceivePayCtxtMenuStat = value;
                OnPropertyChanged("ReceivePaymentSelected");
            }
        }
        public string ConvertToSOSelected
        {
            get { return this.ConvertToSOCtxtMenuStat; }
            set
            {
                this.ConvertToSOCtxtMenuStat = value;
                OnPropertyChanged("ConvertToSOSelected");
            }
        }

        public string EmailStatementChargesVisibility
        {
            get { return this.EmailStatementChargesCtxtMenuVisibility; }
            set
            {
                this.EmailStatementChargesCtxtMenuVisibility = value;
                OnPropertyChanged("EmailStatementChargesVisibility");
            }
        }

        public string UpdateStatusSelected
        {
            get { return this.UpdateStatusCtxtMenuStat; }
            set
            {
                this.UpdateStatusCtxtMenuStat = value;
                OnPropertyChanged("UpdateStatusSelected");
            }
        }

        /// <summary>
        /// HideBatchEstimateOption writes the field without a notification, while this setter
        /// raises one.
        /// </summary>
        public string BatchEstimateEnable
        {
            get { return this.BatchEstimateCtxtMenuStat; }
            set
            {
                this.BatchEstimateCtxtMenuStat = value;
                OnPropertyChanged("BatchEstimateEnable");
            }
        }

        public ICommand SkypeCall
        {
            get
            {
                return new DelegatedCommand(MakeASkypeCall);
            }
        }

        private void MakeASkypeCall()
        {
            try
            {
                // Process.Start hands the skype: URI to the shell, which opens whatever handler is
                // registered for that scheme. A missing handler or any other start failure is
                // reported in a message box instead of being thrown.
                Process.Start("skype:examplesupport?call");
            }
            catch (Exception exception)
            {
                MessageBox.Show("Error while making skype call: " + exception.Message);
            }
        }
        #endregion
    }

}
