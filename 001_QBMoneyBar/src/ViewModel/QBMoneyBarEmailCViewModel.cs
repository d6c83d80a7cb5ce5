/*
 * Drives a dialog that groups the selected income transactions by customer name and asks a native
 * proxy for email details on up to five customers at a time. It exposes the resulting groups,
 * status counters, mutually exclusive sort toggles and the Send/Cancel commands for binding. When
 * the view loads, StartGettingEmailInfo resets all state and fills the name-to-transactions map
 * from repository entries flagged as selected. It then passes each fetched customer's first
 * transaction to the proxy in an unmanaged block and adds one email group per customer fetched.
 * The single instance owns the collection, its view, the map and the counters. Every error path
 * and every close empties them through ResetState.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media;
using DataRepository = QBMoneyBar.Model.QBMoneyBarDataRepository;
using QBMoneyBar.Utils;
using QBMoneyBar.Items;
using ManagedCommon.Utils;
using ManagedCommon.ViewModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Data;
using QBMoneyBar.Model;
using System.Windows.Input;
using Commands = QBMoneyBar.Commands;
using WpfQBMailEdit;
using System.Xml;

namespace QBMoneyBar.ViewModel
{
    /// <summary>
    /// Singleton viewmodel class
    /// </summary>
    public sealed class QBMoneyBarEmailCViewModel : QBBaseViewModel
    {
        #region Data members

        /// <summary>
        /// Raised when QBMoneyBar EmailC command is excuted from the view.
        /// </summary>
        public event EventHandler<Commands.EmailCCommandsEventArgs> QBMoneyBarEmailCCommandExecuted;

        /// <summary>
        /// Status counters: groups with at least one transaction to send, the sum of transactions
        /// to send, and the total number of transactions. UpdateCounter adds to them and
        /// UpdateCounters rebuilds them.
        /// </summary>
        private int mEmailsCToSend;
        private int mTransactionsToSend;
        private int mTotalTransactions;
        /// <summary>
        /// Sort toggles: true sorts ascending, false descending, and null means this column is not
        /// the active sort. After any setter receives a value, only that one flag is non-null.
        /// </summary>
        private bool? mSortOnNameAscending;
        private bool? mSortOnNumAscending;
        private bool? mSortOnDateAscending;
        private bool? mSortOnAmountAscending;
        /// <summary>
        /// Reference to QBMoneyBarEmailCModelXML model.
        /// </summary>
        private QBMoneyBarEmailCModelXML mModel;
        /// <summary>
        /// Singleton handle to QBMoneyBarEmailCViewModel ViewModel.
        /// </summary>
        private static QBMoneyBarEmailCViewModel _ViewModel;
        /// <summary>
        /// Observable collection for view binding.
        /// </summary>
        private ObservableCollectionEx<EmailCGroupInfo> mEmailCGroupInfoCollection;
        /// <summary>
        /// Collection view Object for sorting of observable collection.
        /// </summary>
        private ListCollectionView mEmailCGroupInfoCollectionView;
        /// <summary>
        /// Contains Map of customer record id and transactions
        /// </summary>
        private Dictionary<string, List<QBAllIncomeTransactionEntity>> mCustomerTransactionIdsMap;
        /// <summary>
        /// Selected Email Customer for viewing details.
        /// </summary>
        private EmailCGroupInfo mcurrentSelectedEmailCGroupInfo;
        /// <summary>
        /// Customers being processed in current go
        /// </summary>
        private int mCustomersInCurrentFetchCyle;
        /// <summary>
        /// Flag for managing state of Cancel button. It is true when Data is loaded succesfully.
        /// </summary>
        private bool mcanBeClosed;
        /// <summary>
        /// Reference to ProxyToQb.
        /// </summary>
        private ProxyToQb mproxyToQb;

        /// <summary>
        /// Store Delegated command handler for Send Now button
        /// </summary>
        private ICommand mSendNowHandler;
        /// <summary>
        /// Store Delegated command handler for Cancel button
        /// </summary>
        private ICommand mCancelHandler;

        #endregion

        #region Construction
        /// <summary>
        /// Returns the singleton instance of ViewModel
        /// </summary>
        public static QBMoneyBarEmailCViewModel Instance
        {
            // Created lazily on first access, so the constructor and proxy subscription run only
            // once the dialog first asks for the instance.
            get
            {
                if (_ViewModel == null)
                {
                    _ViewModel = new QBMoneyBarEmailCViewModel();
                    // The proxy subscription runs after _ViewModel is assigned, so anything that
                    // reaches Instance during it gets this same object instead of constructing
                    // another.
                    _ViewModel.AcceptSubscriptions();
                }
                return _ViewModel;
            }
        }

        /// <summary>
        /// If construction throws, the exception is rethrown and _ViewModel stays null, so the next
        /// Instance access tries again from scratch.
        /// </summary>
        private QBMoneyBarEmailCViewModel()
        {
            try
            {
                mModel = QBMoneyBarEmailCModelXML.Instance;
                mEmailCGroupInfoCollection = new ObservableCollectionEx<EmailCGroupInfo>();
                // Sorting is applied to this view, which wraps the collection, so the underlying
                // collection keeps its insertion order.
                mEmailCGroupInfoCollectionView = new ListCollectionView(mEmailCGroupInfoCollection);
                mCustomerTransactionIdsMap = new Dictionary<string, List<QBAllIncomeTransactionEntity>>();
                mcurrentSelectedEmailCGroupInfo = null;
                mproxyToQb = new ProxyToQb();
                mSendNowHandler = new Commands.DelegatedCommand(SendNowImpl);
                mCancelHandler = new Commands.DelegatedCommand(CancelImpl);
                // Counters start at zero, the sort flags at null and the close flag at false,
                // without raising change notifications.
                ResetCountersAndFlags();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
                ResetState();
                throw;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns ObservableCollection of EmailCGroupInfo objects
        /// </summary>
        public ObservableCollectionEx<EmailCGroupInfo> EmailCGroupInfoCollection
        {
            get { return mEmailCGroupInfoCollection; }
        }

        /// <summary>
        /// The ListCollectionView is exposed as a CollectionView, and this is what the sort helpers
        /// receive.
        /// </summary>
        public CollectionView EmailCGroupInfoCollectionView
        {
            get { return mEmailCGroupInfoCollectionView; }
        }

        /// <summary>
        /// EmailsCToSend status bar count
        /// </summary>
        public int EmailsCToSend
        {
            get { return mEmailsCToSend; }
            set
            {
                mEmailsCToSend = value;
                NotifyPropertyChanged("EmailsCToSend");
            }
        }

        /// <summary>
        /// TransactionsToSend status bar count
        /// </summary>
        public int TransactionsToSend
        {
            get { return mTransactionsToSend; }
            set
            {
                mTransactionsToSend = value;
                NotifyPropertyChanged("TransactionsToSend");
            }
        }

        /// <summary>
        /// TotalTransactions status bar count
        /// </summary>
        public int TotalTransactions
        {
            get { return mTotalTransactions; }
            set
            {
                mTotalTransactions = value;
                NotifyPropertyChanged("TotalTransactions");
            }
        }

        /// <summary>
        /// For Select all checkbox in Header template
        /// </summary>
        public bool? SelectAllTransactions
        {
            // Returns true when every transaction is marked to send, including the empty case
            // where both counts are 0, and it never returns null. The setter stores nothing; it
            // pushes the value to each group, and their change events re-raise this property
            // through EmailCGroupInfo_PropertyChanged.
            get { return (mTransactionsToSend == mTotalTransactions); }
            set
            {
                foreach (EmailCGroupInfo emailCGroup in mEmailCGroupInfoCollection)
                {
                    emailCGroup.SelectAllTransactions = value;
                }
            }
        }

        /// <summary>
        /// Setting a value notifies, clears the other three flags with notifications, sorts the
        /// groups by Name and then sorts each group's transactions by Amount descending. Setting
        /// null only clears this flag and leaves the current view order in place. Any error is
        /// logged and the whole state is reset, which empties the dialog.
        /// </summary>
        public bool? SortOnName
        {
            get { return mSortOnNameAscending; }
            set
            {
                try
                {
                    mSortOnNameAscending = value;
                    NotifyPropertyChanged("SortOnName");
                    if (mSortOnNameAscending.HasValue)
                    {
                        mSortOnDateAscending = null;
                        NotifyPropertyChanged("SortOnDate");
                        mSortOnAmountAscending = null;
                        NotifyPropertyChanged("SortOnAmount");

                        mSortOnNumAscending = null;
                        NotifyPropertyChanged("SortOnNum");

                        SortEmailCGroupInfo(EmailCGroupInfoCollectionView, "Name", value.Value);
                        SortEmailCGroupInfoTransactions(EmailCGroupInfoCollectionView, "Amount", false); // sort transactions.amount descending order
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.ToString());
                    ResetState();
                }
            }
        }

        /// <summary>
        /// Same pattern as SortOnName, but groups are sorted on "Num" while transactions within
        /// each group stay in Amount-descending order.
        /// </summary>
        public bool? SortOnNum
        {
            get { return mSortOnNumAscending; }
            set
            {
                try
                {
                    this.mSortOnNumAscending = value;
                    NotifyPropertyChanged("SortOnNum");
                    if (mSortOnNumAscending.HasValue)
                    {
                        mSortOnDateAscending = null;
                        NotifyPropertyChanged("SortOnDate");
                        mSortOnAmountAscending = null;
                        NotifyPropertyChanged("SortOnAmount");

                        mSortOnNameAscending = null;
                        NotifyPropertyChanged("SortOnName");

                        SortEmailCGroupInfo(EmailCGroupInfoCollectionView, "Num", value.Value);
                        SortEmailCGroupInfoTransactions(EmailCGroupInfoCollectionView, "Amount", false); // sort transactions.amount descending order
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.ToString());
                    ResetState();
                }
            }
        }

        /// <summary>
        /// Same pattern as SortOnName, but groups are sorted on "Date" while transactions within
        /// each group stay in Amount-descending order.
        /// </summary>
        public bool? SortOnDate
        {
            get { return mSortOnDateAscending; }
            set
            {
                try
                {
                    this.mSortOnDateAscending = value;
                    NotifyPropertyChanged("SortOnDate");
                    if (mSortOnDateAscending.HasValue)
                    {
                        mSortOnNumAscending = null;
                        NotifyPropertyChanged("SortOnNum");
                        mSortOnAmountAscending = null;
                        NotifyPropertyChanged("SortOnAmount");

                        mSortOnNameAscending = null;
                        NotifyPropertyChanged("SortOnName");

                        SortEmailCGroupInfo(EmailCGroupInfoCollectionView, "Date", value.Value);
                        SortEmailCGroupInfoTransactions(EmailCGroupInfoCollectionView, "Amount", false); // sort transactions.amount descending order
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.ToString());
                    ResetState();
                }
            }
        }

        /// <summary>
        /// Unlike the other toggles, this one also sorts the transactions inside each group by
        /// Amount in the same direction as the groups.
        /// </summary>
        public bool? SortOnAmount
        {
            get { return mSortOnAmountAscending; }
            set
            {
                try
                {
                    this.mSortOnAmountAscending = value;
                    NotifyPropertyChanged("SortOnAmount");
                    if (mSortOnAmountAscending.HasValue)
                    {
                        mSortOnNumAscending = null;
                        NotifyPropertyChanged("SortOnNum");
                        mSortOnDateAscending = null;
                        NotifyPropertyChanged("SortOnDate");

                        mSortOnNameAscending = null;
                        NotifyPropertyChanged("SortOnName");

                        SortEmailCGroupInfo(EmailCGroupInfoCollectionView, "Amount", value.Value);
                        // For example, false sorts groups by descending amount and each group's
                        // transactions by descending amount as well.
                        SortEmailCGroupInfoTransactions(EmailCGroupInfoCollectionView, "Amount", value.Value);
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.ToString());
                    ResetState();
                }
            }
        }

        /// <summary>
        /// Only a non-null value that differs from the current selection is handled, so assigning
        /// null is ignored. After the swap, the new selection turns white if its EmailGroupSelected
        /// is true, and every group whose EmailGroupSelected is false turns black. Other groups
        /// keep their current brush.
        /// </summary>
        public EmailCGroupInfo EmailGroupItemSelected
        {
            get { return mcurrentSelectedEmailCGroupInfo; }
            set
            {
                if (value != null && mcurrentSelectedEmailCGroupInfo != value)
                {
                    try
                    {
                        // The field is passed by ref, so the helper itself replaces the current
                        // selection.
                        ActiveItemChangeImpl.HandleActiveItemChange(ref mcurrentSelectedEmailCGroupInfo, value);

                        if (mcurrentSelectedEmailCGroupInfo != null)
                        {
                            if (mcurrentSelectedEmailCGroupInfo.EmailGroupSelected == true)
                            {
                                mcurrentSelectedEmailCGroupInfo.CustNameBrush = Brushes.White;
                            }
                        }

                        foreach (EmailCGroupInfo emailCGroup in EmailCGroupInfoCollection)
                        {
                            if ((emailCGroup.EmailGroupSelected == false))
                            {
                                emailCGroup.CustNameBrush = Brushes.Black;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.ToString());
                        ResetState();
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilt by the helper on every read. Nothing is cached here.
        /// </summary>
        public List<EmailCInfo> EmailCInfoCollection
        {
            get { return EmailItemsImpl.GetEmailItems(); }
        }

        /// <summary>
        /// For Send now button
        /// </summary>
        public ICommand SendNow
        {
            get { return mSendNowHandler; }
        }

        /// <summary>
        /// For Cancel button
        /// </summary>
        public ICommand Cancel
        {
            get { return mCancelHandler; }
        }

        /// <summary>
        /// Stores the Customers and its transaction being processed.
        /// </summary>
        public Dictionary<string, List<QBAllIncomeTransactionEntity>> CustomerTransactionIdsMap
        {
            // Returns the live map itself, so callers see, and can change, the same dictionary the
            // fetch uses.
            get { return mCustomerTransactionIdsMap; }
        }

        #endregion

        #region Methods Called By View

        /// <summary>
        /// Called when view has been loaded.
        /// </summary>
        public void OnViewLoadComplete()
        {
            // Loading the view starts a full fetch cycle.
            StartGettingEmailInfo();
        }

        /// <summary>
        /// Called when view has been unloaded.
        /// </summary>
        public void OnViewUnLoadComplete()
        {
            // Unloading empties the collection and map, unhooks group handlers and zeroes the
            // counters.
            ResetState();
        }

        /// <summary>
        /// Entry point for fetching EmailCInfo.
        /// </summary>
        public void StartGettingEmailInfo()
        {
            try
            {
                // StoreSelectedTransactions also resets, so the map always starts empty before it
                // is refilled.
                ResetState();
                StoreSelectedTransactions();
                // Only the first five customers in the map are sent to the proxy in one call.
                GetEmailInfoForRemainingTransactions();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
                ResetState();
            }
        }

        /// <summary>
        /// Builds a QBEmailInfoCollection root element. A single QBEmailInfo child is added only
        /// when a group whose EmailGroupNumber matches the argument exists and has a non-zero
        /// TransactionsToSend; otherwise the result is the empty root. Children are always written
        /// in the order To, From, CC, BCC, Salutation, Subject, Body.
        /// </summary>
        public string XMLForTransactionsToBeEmailed(int CustomerRecordNumber)
        {
            XMLCreator xmlCreator = new XMLCreator();
            XmlElement QBEmailInfoCollection = null;
            // The assignment inside the call creates the root, keeps a reference to it and appends
            // it to the document in one step.
            xmlCreator.AddNodeToDocument(QBEmailInfoCollection = xmlCreator.CreateNode("QBEmailInfoCollection"));
            EmailCGroupInfo CustomerEmailGroupInfo = GetEmailCGroupForCustomer(CustomerRecordNumber);

            if (CustomerEmailGroupInfo != null && CustomerEmailGroupInfo.TransactionsToSend != 0)
            {
                XmlElement QBEmailInfo = xmlCreator.CreateNode("QBEmailInfo");
                
                XmlElement QBEmailToAddress = xmlCreator.CreateNode("QBEmailToAddress");
                xmlCreator.SetNodeValue(QBEmailToAddress, CustomerEmailGroupInfo.ToAddress);
                
                XmlElement QBEmailFromAddress = xmlCreator.CreateNode("QBEmailFromAddress");
                xmlCreator.SetNodeValue(QBEmailFromAddress, CustomerEmailGroupInfo.FromAddress);
                
                XmlElement QBEmailCCAddresses = xmlCreator.CreateNode("QBEmailCCAddresses");
                xmlCreator.SetNodeValue(QBEmailCCAddresses, CustomerEmailGroupInfo.CCAddresses);
                
                XmlElement QBEmailBCCAddresses = xmlCreator.CreateNode("QBEmailBCCAddresses");
                xmlCreator.SetNodeValue(QBEmailBCCAddresses, CustomerEmailGroupInfo.BccAddresses);
                
                XmlElement QBEmailSalutation = xmlCreator.CreateNode("QBEmailSalutation");
                xmlCreator.SetNodeValue(QBEmailSalutation, CustomerEmailGroupInfo.Salutation);
                
                XmlElement QBEmailSubject = xmlCreator.CreateNode("QBEmailSubject");
                xmlCreator.SetNodeValue(QBEmailSubject, CustomerEmailGroupInfo.Subject);
                
                XmlElement QBEmailBody = xmlCreator.CreateNode("QBEmailBody");
                xmlCreator.SetNodeValue(QBEmailBody, CustomerEmailGroupInfo.Body);

                xmlCreator.AddNodeToNode(QBEmailInfo, QBEmailToAddress);
                xmlCreator.AddNodeToNode(QBEmailInfo, QBEmailFromAddress);
                xmlCreator.AddNodeToNode(QBEmailInfo, QBEmailCCAddresses);
                xmlCreator.AddNodeToNode(QBEmailInfo, QBEmailBCCAddresses);
                xmlCreator.AddNodeToNode(QBEmailInfo, QBEmailSalutation);
                xmlCreator.AddNodeToNode(QBEmailInfo, QBEmailSubject);
                xmlCreator.AddNodeToNode(QBEmailInfo, QBEmailBody);
                xmlCreator.AddNodeToNode(QBEmailInfoCollection, QBEmailInfo);
                //attachment list ignored
            }

            return xmlCreator.ToString();
        }

        /// <summary>
        /// Returns true only when the proxy was actually called, meaning at least one selected
        /// transaction existed, and the map is non-empty afterwards. If nothing is selected, it
        /// returns false without adding groups. Any exception resets the state and returns false.
        /// </summary>
        public bool GetEmailInfoForRemainingTransactions()
        {
            bool ret = false;
            try
            {
                if (GetEmailInfoForSelectedTransactions())
                {
                    PopulateEmailCItems();
                    // This double negation is simply Count != 0.
                    ret = ((mCustomerTransactionIdsMap.Count == 0) == false);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
                ResetState();
            }
            return ret;
        }

        /// <summary>
        /// Calls PROXY AcceptQBMoneyBarEmailCSubscriptions method, this internally makes proxy to accept QBMoneyBarEmailC ViewModel subscriptions.
        /// </summary>
        public void AcceptSubscriptions()
        {
            // Delegates to the proxy created in the constructor, so it must run after
            // construction, as Instance does.
            mproxyToQb.AcceptQBMoneyBarEmailCSubscriptions();
        }

        /// <summary>
        /// Copies the current group's From, To, Body and Subject into the editor and replaces the
        /// editor's file list with MoneyBar attachment items named after the group's attachments.
        /// It requires a current selection because the field is dereferenced directly. CC, BCC and
        /// salutation are not passed to the editor.
        /// </summary>
        public void SetEmailSettingsIntoEditor(EmailMessage settings)
        {
            settings.From = mcurrentSelectedEmailCGroupInfo.FromAddress;
            settings.To = mcurrentSelectedEmailCGroupInfo.ToAddress;
            settings.Text = mcurrentSelectedEmailCGroupInfo.Body;
            settings.Sub = mcurrentSelectedEmailCGroupInfo.Subject;
            settings.FileList.Clear();
            List<String> attachmentList = mcurrentSelectedEmailCGroupInfo.AttachmentList;
            foreach (string attachment in attachmentList)
            {
                settings.FileList.Add(new FSItemVM() { AttachmentType = AttachmentType.MoneyBar, DisplayName = attachment });
            }
        }

        /// <summary>
        /// Writes the editor's From, To, Text and Sub back into the current group, which must be
        /// non-null. Attachments are not read back; the editor's file list is just cleared.
        /// </summary>
        public void GetEmailSettingsFromEditor(EmailMessage settings)
        {
            mcurrentSelectedEmailCGroupInfo.FromAddress = settings.From;
            mcurrentSelectedEmailCGroupInfo.ToAddress = settings.To;
            mcurrentSelectedEmailCGroupInfo.Body = settings.Text;
            mcurrentSelectedEmailCGroupInfo.Subject = settings.Sub;
            settings.FileList.Clear();
        }

        #endregion

        #region Methods Called by MoneyBarEmailC Implementation Classes

        public void RegisterForEmailGroupInfoNotifications(EmailCGroupInfo emailCGroupInfo)
        {
            // ResetStorage removes this handler only from groups that are in the collection, so a
            // group registered but never added keeps its subscription.
            emailCGroupInfo.PropertyChanged += new PropertyChangedEventHandler(EmailCGroupInfo_PropertyChanged);
        }

        public void AddEmailCGroupInfoToCollection(EmailCGroupInfo emailCGroupInfo)
        {
            mEmailCGroupInfoCollection.Add(emailCGroupInfo);
        }

        /// <summary>
        /// Adds one group's numbers to the totals through the property setters, so each addition
        /// raises a notification. For example, a group with 3 of 5 transactions to send adds 1 to
        /// EmailsCToSend, 3 to TransactionsToSend and 5 to TotalTransactions. A group with 0 to
        /// send adds nothing to EmailsCToSend.
        /// </summary>
        public void UpdateCounter(EmailCGroupInfo emailGroup)
        {
            int transactionsToSend = 0;
            EmailsCToSend += ((transactionsToSend = emailGroup.TransactionsToSend) != 0) ? 1 : 0;
            TransactionsToSend += transactionsToSend;
            
            TotalTransactions += emailGroup.TotalTransactions;
        }

        /// <summary>
        /// The backing fields are zeroed directly without notifications, and notifications come
        /// only from the per-group additions. With an empty collection the counters drop to zero
        /// but the view is not told.
        /// </summary>
        public void UpdateCounters()
        {
            mEmailsCToSend = 0;
            mTransactionsToSend = 0;
            mTotalTransactions = 0;
            foreach (EmailCGroupInfo emailGroup in mEmailCGroupInfoCollection)
            {
                UpdateCounter(emailGroup);
            }
        }

        /// <summary>
        /// Swaps the current selection through the same helper as EmailGroupItemSelected, but
        /// without that setter's brush updates.
        /// </summary>
        public void HandleActiveItemSelectionChange(EmailCGroupInfo newEmailCGroupInfo)
        {
           ActiveItemChangeImpl.HandleActiveItemChange(ref mcurrentSelectedEmailCGroupInfo, newEmailCGroupInfo);
        }

        /// <summary>
        /// The completion work lives in the helper class.
        /// </summary>
        public void FinishedDataLoading()
        {
            DataLoadFinishedImpl.DataLoadFinished();
        }

        public void RaisePropertyChangedNotification(string PropertyName)
        {
            NotifyPropertyChanged(PropertyName);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// The repository's full transaction list; StoreSelectedTransactions filters it by the
        /// Isselected flag.
        /// </summary>
        private List<QBAllIncomeTransactionEntity> MoneyBarTransactionList
        {
            get { return DataRepository.Instance.QBAllIncomeTransactionEntityList; }
        }

        /// <summary>
        /// Takes the first transaction of each customer, at most five, in dictionary enumeration
        /// order. As a side effect it sets mCustomersInCurrentFetchCyle to the number taken, which
        /// PopulateEmailCItems later uses. For example, 7 customers give 5 transactions and a count
        /// of 5, while 2 customers give 2.
        /// </summary>
        private List<QBAllIncomeTransactionEntity> TransactionsForNativeTransition
        {
            get
            {
                int totalCustomers = mCustomerTransactionIdsMap.Count;
                mCustomersInCurrentFetchCyle = 0;
                List<QBAllIncomeTransactionEntity> transactionsToReturn = new List<QBAllIncomeTransactionEntity>();

                while ((mCustomersInCurrentFetchCyle < totalCustomers) && (mCustomersInCurrentFetchCyle < 5))
                {
                    // Each list is non-empty because StoreSelectedTransactions creates a list only
                    // when adding to it, so First() has an element.
                    transactionsToReturn.Add(mCustomerTransactionIdsMap.ElementAt(mCustomersInCurrentFetchCyle).Value.First());
                    mCustomersInCurrentFetchCyle++;
                }
                //Currently loading only 5 customers as popup size seems inconsistent for more customers.

                return transactionsToReturn;
            }
        }
        /// <summary>
        /// Builds the struct handed to native code: parallel arrays of transaction ids and types
        /// plus their counts. Each count is incremented once per transaction taken.
        /// </summary>
        private EmailCNativeTransaction IdsForNativeTransition
        {
            get
            {
                EmailCNativeTransaction emailCNativeTransaction = new EmailCNativeTransaction();
                ArrayList dbRecordIds = new ArrayList();
                ArrayList transactionTypes = new ArrayList();
                // Reading TransactionsForNativeTransition once here is what resets and sets
                // mCustomersInCurrentFetchCyle.
                foreach (QBAllIncomeTransactionEntity transaction in TransactionsForNativeTransition)
                {
                    dbRecordIds.Add(transaction.TransId);
                    emailCNativeTransaction.mDBRecordIdCount = emailCNativeTransaction.mDBRecordIdCount + 1;
                    transactionTypes.Add(transaction.Type);
                    emailCNativeTransaction.mTransactionTypeCount = emailCNativeTransaction.mTransactionTypeCount + 1;
                }
                // The ArrayLists are converted to typed arrays through OfType.
                emailCNativeTransaction.mDBRecordIds = dbRecordIds.OfType<int>().ToArray();
                emailCNativeTransaction.mTransactionTypes = transactionTypes.OfType<string>().ToArray();
                return emailCNativeTransaction;
            }
        }

        /// <summary>
        /// Invokes Proxy for getting EmailInfo.
        /// </summary>
        private Boolean GetEmailInfoForSelectedTransactions()
        {
            bool ret = false;
            EmailCNativeTransaction emailCNativeTransaction = IdsForNativeTransition;
            // With no selected transactions the count is 0, so the proxy is skipped and false is
            // returned.
            if (emailCNativeTransaction.mDBRecordIdCount > 0)
            {
                // The struct is copied into a freshly allocated unmanaged block, so StructureToPtr
                // has no old contents to release, hence false. The block is freed as soon as
                // GetEmailInfoFrom returns, so the pointer is only valid during that call.
                int SizeOfStructure = Marshal.SizeOf(typeof(EmailCNativeTransaction));
                IntPtr StructureIntPtr = Marshal.AllocHGlobal(SizeOfStructure);
                Marshal.StructureToPtr(emailCNativeTransaction, StructureIntPtr, false);

                mproxyToQb.GetEmailInfoFrom(StructureIntPtr);

                Marshal.FreeHGlobal(StructureIntPtr);
                StructureIntPtr = IntPtr.Zero;
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// Populates EmailCInfo for customers.
        /// </summary>
        private bool PopulateEmailCItems()
        {
            // Adds one email item per customer sent in this cycle. AddEmailItem takes no
            // arguments, so the helper decides which customer each call is for.
            EmailCGroupInfoAddImpl emailCGroupInfoAddImpl = new EmailCGroupInfoAddImpl();
            for (int index = 0; index < mCustomersInCurrentFetchCyle; index++)
            {
                emailCGroupInfoAddImpl.AddEmailItem();
            }
            // The count is cleared after use so a later populate without a new fetch adds nothing.
            // The method always returns true.
            mCustomersInCurrentFetchCyle = 0;
            return true;
        }

        /// <summary>
        /// Sort Email Group based on Criteria.
        /// </summary>
        /// <param name="cv"></param>
        /// <param name="CriteriaString"></param>
        /// <param name="Ascending"></param>
        private void SortEmailCGroupInfo(CollectionView cv, string CriteriaString, bool Ascending)
        {
            SortEmailCGroupInfoImpl.Sort(cv, CriteriaString, Ascending);
        }

        /// <summary>
        /// Sorting the transactions based on Criteria
        /// </summary>
        /// <param name="cv"></param>
        /// <param name="CriteriaString"></param>
        /// <param name="Ascending"></param>
        /// <remarks></remarks>
        private void SortEmailCGroupInfoTransactions(CollectionView cv, string CriteriaString, bool Ascending)
        {
            SortEmailCGroupInfoTransactionsImpl.Sort(cv, CriteriaString, Ascending);
        }

        /// <summary>
        /// Stores selected transactions for which emails are to be fetched.
        /// </summary>
        private void StoreSelectedTransactions()
        {
            // Resets first, which clears the map, then groups every selected transaction by
            // customer Name, keeping repository order within each list. For example, selected A1,
            // B1, A2 give {A: [A1, A2], B: [B1]}. Customers with the same Name share one entry.
            ResetState();
            foreach (QBAllIncomeTransactionEntity transaction in MoneyBarTransactionList)
            {
                if (transaction.Isselected)
                {
                    if (mCustomerTransactionIdsMap.ContainsKey(transaction.Name) == false)
                    {
                        mCustomerTransactionIdsMap[transaction.Name] = new List<QBAllIncomeTransactionEntity>();
                    }
                    mCustomerTransactionIdsMap[transaction.Name].Add(transaction);
                }
            }
        }

        /// <summary>
        /// After the helper handles a group's change, the header checkbox is told to re-read
        /// SelectAllTransactions.
        /// </summary>
        void EmailCGroupInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            EmailCGroupInfoPropertyChangeImpl.EmailCGroupInfoPropertyChange(sender, e);
            NotifyPropertyChanged("SelectAllTransactions");
        }

        /// <summary>
        /// Prepares the MoneyBarEmailC for showing new transactions
        /// </summary>
        private void ResetStorage()
        {
            // Empties the map, then unhooks every group's handler, empties the collection and
            // drops any custom sort on the view. The collection steps are skipped when it is
            // already empty.
            if (mCustomerTransactionIdsMap.Count() > 0)
            {
                mCustomerTransactionIdsMap.Clear();
            }
            if (mEmailCGroupInfoCollection.Count() > 0)
            {
                foreach (EmailCGroupInfo emailCGroup in mEmailCGroupInfoCollection)
                {
                    // Removing with a new delegate instance works because delegates compare equal
                    // when they share the same target and method.
                    emailCGroup.PropertyChanged -= new PropertyChangedEventHandler(EmailCGroupInfo_PropertyChanged);
                }
                mEmailCGroupInfoCollection.Clear();
                mEmailCGroupInfoCollectionView.CustomSort = null;
            }
        }

        private EmailCGroupInfo GetEmailCGroupForCustomer(int CustomerRecordNumber)
        {
            // Returns the first group whose EmailGroupNumber matches, or null when none matches.
            return (mEmailCGroupInfoCollection.Where(x => x.EmailGroupNumber == CustomerRecordNumber)).FirstOrDefault();
        }

        /// <summary>
        /// Fields are written directly, so bound views get no change notifications from this reset.
        /// </summary>
        private void ResetCountersAndFlags()
        {
            mcurrentSelectedEmailCGroupInfo = null;
            mSortOnNameAscending = null;
            mSortOnNumAscending = null;
            mSortOnDateAscending = null;
            mSortOnAmountAscending = null;
            mTotalTransactions = 0;
            mTransactionsToSend = 0;
            mEmailsCToSend = 0;
            mCustomersInCurrentFetchCyle = 0;
            mcanBeClosed = false;
        }
        /// <summary>
        /// Counters and flags are reset before storage, and this is the recovery step used by every
        /// catch block in the class.
        /// </summary>
        private void ResetState()
        {
            ResetCountersAndFlags();
            ResetStorage();
        }

        private void SendNowImpl()
        {
            try
            {
                // Any failure while sending is logged, and the dialog state is emptied.
                EmailCSendingImpl.Send();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
                ResetState();
            }
        }

        private void CancelImpl()
        {
            try
            {
                // The CanBeClosed setter does the closing work, including the reset.
                CanBeClosed = true;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
                ResetState();
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// The setter ignores its value and always sets true, notifies, then calls ResetState,
        /// which sets the field back to false without a second notification. Listeners reading
        /// CanBeClosed inside the change notification see true; afterwards the getter returns
        /// false.
        /// </summary>
        public bool CanBeClosed
        {
            get { return mcanBeClosed; }
            set
            {
                mcanBeClosed = true;
                NotifyPropertyChanged("CanBeClosed");
                ResetState();
            }
        }
        #endregion

        internal void RaiseCommandExecuted(object item, Commands.CommandKind command)
        {
            // With no subscribers nothing is raised. The item is passed as the sender, together
            // with the command kind.
            if (QBMoneyBarEmailCCommandExecuted != null)
            {
                QBMoneyBarEmailCCommandExecuted(item, new Commands.EmailCCommandsEventArgs(command));
            }
        }

    }
}
