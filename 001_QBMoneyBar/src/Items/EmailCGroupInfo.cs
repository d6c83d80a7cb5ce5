/*
 * Models one email group and the transactions it will send. TransactionItem holds one transaction
 * with paired string and typed accessors, plus a selection flag that starts true. EmailCGroupInfo
 * copies its addresses from an EmailCInfo and owns an ObservableCollection of these items wrapped
 * by a ListCollectionView. It keeps a running total amount and min/max aging, number and create
 * date as callers feed each transaction to UpdateMinMaxTotal. AddTransactionItem subscribes the
 * group to each item's PropertyChanged, so a selection change becomes a "GroupTransactionsChanged"
 * notification; bulk selection batches these through mPreventSpuriousUpdates. Selected items drive
 * AttachmentList and TransactionsToSend, and TransactionItemSort orders the view by amount or
 * create date.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

using QBMoneyBar.Utils;

namespace QBMoneyBar.Items
{
    public sealed class TransactionItem : EmailBaseItem
    {
        private EmailCGroupInfo mOwnerGroup;
        private String mId;
        private String mTxnType;
        private String mNum;
        private DateTime mCreateDate;
        private decimal mAmount;
        private String mName;
        private int? mAging;
        private String mAttachmentName;
        private bool mIsSelected;

        /// <summary>
        /// Every new item starts selected, so a group sends all its transactions until the user
        /// clears some. The AttachmentList argument is stored as the item's single AttachmentName,
        /// and Aging is kept only in the private field.
        /// </summary>
        public TransactionItem(EmailCGroupInfo OwnerGroup, string id, string Name, string TxnType, string Num, DateTime CreateDate, decimal Amount, int? Aging, string AttachmentList)
        {
            mOwnerGroup = OwnerGroup;
            mId = id;
            mName = Name;
            mTxnType = TxnType;
            mNum = Num;
            mCreateDate = CreateDate;
            mAmount = Amount;
            mAging = Aging;
            mAttachmentName = AttachmentList;
            mIsSelected = true;
        }

        public EmailCGroupInfo OwnerGroup
        {
            get { return mOwnerGroup; }
            set { mOwnerGroup = value; }
        }

        public String IdAsString
        {
            get { return mId; }
            set { mId = value; }
        }

        /// <summary>
        /// Falls back to 0 whenever IntConverter.TryParse returns null for the stored id, so 0
        /// cannot be told apart from an unreadable id. The private setter writes back the
        /// IntConverter.Convert form.
        /// </summary>
        public int IdAsInt
        {
            get
            {
                int? retval = IntConverter.TryParse(mId);
                return retval == null ? 0 : (int)retval;
            }
            private set { mId = IntConverter.Convert(value); }
        }

        public String TxnType
        {
            get { return mTxnType; }
            set { mTxnType = value; }
        }

        public String NumAsString
        {
            get { return mNum; }
            set { mNum = value; }
        }

        /// <summary>
        /// Reads this item's own number mNum, not a group maximum; a null parse result gives 0.
        /// </summary>
        public int MaxNumAsInt
        {
            get
            {
                int? retval = IntConverter.TryParse(mNum);
                return retval == null ? 0 : (int)retval;
            }
            private set { mNum = IntConverter.Convert(value); }
        }

        /// <summary>
        /// Returns a string date...whose format is determined by the client machine's locale.
        /// </summary>
        public String CreateDateAsString
        {
            get { return DateTimeConverterUtil.Convert(mCreateDate); }
            // The parse result is cast straight to DateTime, so text that makes TryParse yield
            // null throws here instead of leaving the old date in place.
            set { mCreateDate = (DateTime)DateTimeConverterUtil.TryParse(value); }
        }
        public DateTime CreateDateAsDate
        {
            get { return mCreateDate; }
            set { mCreateDate = value; }
        }

        public String AmountAsString
        {
            get { return DecimalConverterUtil.Convert(mAmount); }
            set
            {
                // Text that does not parse sets the amount to 0 rather than keeping the previous
                // value.
                decimal? toDecimal = DecimalConverterUtil.TryParse(value);
                mAmount = toDecimal == null ? 0M : (decimal)toDecimal;
            }
        }
        public decimal AmountAsDecimal
        {
            get { return mAmount; }
            set { mAmount = value; }
        }

        public String Name
        {
            get { return mName; }
            set { mName = value; }
        }

        public String AttachmentName
        {
            get { return mAttachmentName; }
            set { mAttachmentName = value; }
        }

        /// <summary>
        /// Nullable so that a bound check box may pass null; null is ignored and leaves the flag as
        /// it was, and the getter never returns null. Each non-null assignment raises a
        /// notification, even when the value is unchanged, and the owning group forwards it.
        /// </summary>
        public bool? TransactionItemSelected
        {
            get { return mIsSelected; }
            set
            {
                if (value != null)
                {
                    mIsSelected = (bool)value;
                    NotifyPropertyChanged("TransactionItemSelected");
                }
            }
        }
    }

    public sealed partial class EmailCGroupInfo : EmailBaseItem
    {
        private Brush mcustNameBrush;

        private String mName;
        private String mToAddress;
        private String mFromAddress;
        private String mCCAddresses;
        private String mBccAddresses;
        private String mSalutation;
        
        /// <summary>
        /// Both stay null until UpdateMinMaxAging sees the first non-null aging.
        /// </summary>
        private int? mMaxAging;        
        private int? mMinAging;
        private decimal mAmount;
        /// <summary>
        /// Both stay null until UpdateMinMaxNum meets the first number that IntConverter.TryParse
        /// can read.
        /// </summary>
        private String mMaxNum;
        private String mMinNum;        
        /// <summary>
        /// Both start at DateTime.MinValue; UpdateMinMaxCreateDate treats that value as "no minimum
        /// yet".
        /// </summary>
        private DateTime mMinCreateDate;
        private DateTime mMaxCreateDate;        
        private bool mIsSelected;
        private int memailCGroupNumber;

        private ObservableCollection<TransactionItem> mTransactionItemCollection;
        private ListCollectionView mTransactionItemCollectionView;
        private String mSubject;
        private String mBody;
        /// <summary>
        /// True only while SelectAllTransactions changes every item, so
        /// TransactionItem_PropertyChanged stays silent during that loop.
        /// </summary>
        private bool mPreventSpuriousUpdates;

        /// <summary>
        /// The view wraps this same collection instance, so items added later through
        /// AddTransactionItem appear in it. The summary fields start empty and fill only through
        /// the Update methods.
        /// </summary>
        public EmailCGroupInfo(EmailCInfo from, int emailCGroupNumber)
        {
            mToAddress = from.ToAddress;
            mFromAddress = from.FromAddress;
            mCCAddresses = from.CCAddresses;
            mBccAddresses = from.BccAddresses;
            mSalutation = from.Salutation;
            mName = from.Name;

            mSubject = String.Empty;
            mBody = String.Empty;
            
            mMaxAging = null;
            mMinAging = null;
            mAmount = 0M;
            mTransactionItemCollection = new ObservableCollection<TransactionItem>();
            mTransactionItemCollectionView = new ListCollectionView(mTransactionItemCollection);
            memailCGroupNumber = emailCGroupNumber;
            mPreventSpuriousUpdates = false;
            mcustNameBrush = Brushes.Black;
        }

        public Brush CustNameBrush
        {
            get { return mcustNameBrush; }
            set
            {
                mcustNameBrush = value;
                NotifyPropertyChanged("CustNameBrush");
            }
        }

        public String Name
        {
            get { return mName; }
            set { mName = value; }
        }

        public String ToAddress
        {
            get { return mToAddress; }
            set { mToAddress = value; }
        }

        public String FromAddress
        {
            get { return mFromAddress; }
            set { mFromAddress = value; }
        }

        public String CCAddresses
        {
            get { return mCCAddresses; }
            set { mCCAddresses = value; }
        }

        public String BccAddresses
        {
            get { return mBccAddresses; }
            set { mBccAddresses = value; }
        }
        
        public String Subject
        {
            get { return mSubject; }
            set { mSubject = value; }
        }

        public String Body
        {
            get { return mBody; }
            set { mBody = value; }
        }

        public String Salutation
        {
            get { return mSalutation; }
            set { mSalutation = value; }
        }

        /// <summary>
        /// Built fresh on each read from the selected items, in collection insertion order rather
        /// than the view's sort order. Duplicate and null attachment names are kept as they are.
        /// </summary>
        public List<String> AttachmentList
        {
            get
            {
                List<String> returnList = new List<String>();
                foreach (TransactionItem item in mTransactionItemCollection)
                {
                    if (item.TransactionItemSelected == true)
                        returnList.Add(item.AttachmentName);
                }
                return returnList;
            }
        }
        public int EmailGroupNumber
        {
            get { return memailCGroupNumber; }
        }

        /// <summary>
        /// This method writes the email delimited string for the event handler to make use of .
        /// </summary>
        public String DelimitedStringForEmail
        {
            get { return DelimitedStringGenerator.GenerateDelimitedStringForEmailGroup(this); }
        }



        /// <summary>
        /// This is the number of transactions that are selected by the user to send, based on the
        /// check-box state, in the Email Details DataGrid.
        /// </summary>
        public int TransactionsToSend
        {
            get
            {
                int returnVal = 0;
                // An empty collection returns 0 without running the query.
                if (0 < this.TotalTransactions)
                {
                    returnVal = (this.mTransactionItemCollection
                        .Where(q => q.TransactionItemSelected == true)).Count();
                }
                return returnVal;
            }
        }


        /// <summary>
        /// This is the total number of transactions found in the Email Details DataGrid.
        /// </summary>
        public int TotalTransactions
        {
            get
            {
                return mTransactionItemCollection.Count();
            }
        }

        public bool? EmailGroupSelected
        {
            get { return mIsSelected; }
            set
            {
                if (value != null)
                {
                    mIsSelected = (bool)value;
                    NotifyPropertyChanged("EmailGroupSelected");
                }
            }
        }

        public bool? SelectAllTransactions
        {
            // True when every item is selected, which includes an empty collection (0 == 0); false
            // as soon as one item is cleared; never null.
            get { return (mTransactionItemCollection.Where(q => q.TransactionItemSelected == true))
                .Count() == mTransactionItemCollection.Count; }
            set
            {
                if (value != null)
                {
                    // Without this flag each item change would raise its own group notification.
                    // With it, selecting 20 items raises a single notification after the loop.
                    mPreventSpuriousUpdates = true;
                    foreach (TransactionItem item in mTransactionItemCollection)
                        item.TransactionItemSelected = value.Value;
                    mPreventSpuriousUpdates = false;
                    // Raises "GroupTransactionsChanged", the same name that single-item changes
                    // use, rather than "SelectAllTransactions".
                    NotifyPropertyChanged("GroupTransactionsChanged");                    
                }
            }
        }
        
        

        public String MaxAgingAsString 
        {
            // Convert.ToString of a null aging gives an empty string. The private setter stores
            // null for text that IntConverter.TryParse cannot read.
            get { return Convert.ToString(mMaxAging); }
            private set { mMaxAging = IntConverter.TryParse(value);  }
        }

        public int? MaxAgingAsInt
        {
            get { return mMaxAging; }
            set { mMaxAging = value; }
        }

        public String MinAgingAsString
        {
            get { return Convert.ToString(mMinAging); }
            private set { mMinAging = IntConverter.TryParse(value); }
        }

        public int? MinAgingAsInt
        {
            get { return mMinAging; }
            set { mMinAging = value; }
        }

        

        /// <summary>
        /// Grows through UpdateTotalAmount; the public setter overwrites the running sum.
        /// </summary>
        public decimal TotalAmountAsDecimal
        {
            get { return mAmount; }
            set { mAmount = value; }
        }

        public String TotalAmountAsString
        {
            get { return DecimalConverterUtil.Convert(mAmount); }
            set
            {
                decimal? toDecimal = DecimalConverterUtil.TryParse(value);
                mAmount = toDecimal == null ? 0M : (decimal)toDecimal;
            }
        }


        public String MaxNumAsString
        {
            get { return mMaxNum; }
            set { mMaxNum = value; }
        }

        /// <summary>
        /// Returns 0 while no number has been recorded or while mMaxNum does not parse.
        /// </summary>
        public int MaxNumAsInt
        {
            get
            {
                int? retval = IntConverter.TryParse(mMaxNum);
                return retval == null ? 0 : (int)retval;
            }
            private set { mMaxNum = IntConverter.Convert(value); }
        }

        public String MinNumAsString
        {
            get { return mMinNum; }
            set { mMinNum = value; }
        }

        public int MinNumAsInt
        {
            get 
            {
                int? retval = IntConverter.TryParse(mMinNum);
                return retval == null ? 0 : (int)retval;
            }
            private set { mMinNum = IntConverter.Convert(value); }
        }

        /// <summary>
        /// Returns a string date...whose format is determined by the client machine's locale.
        /// </summary>
        public String MinCreateDateAsString
        {
            get { return DateTimeConverterUtil.Convert(mMinCreateDate); }
            // Same direct cast as the item's date setter: a null parse result throws.
            set { mMinCreateDate = (DateTime)DateTimeConverterUtil.TryParse(value); }
        }
        public DateTime MinCreateDateAsDate
        {
            get { return mMinCreateDate; }
            set { mMinCreateDate = value; }
        }


        /// <summary>
        /// Returns a string date...whose format is determined by the client machine's locale.
        /// </summary>
        public String MaxCreateDateAsString
        {
            get { return DateTimeConverterUtil.Convert(mMaxCreateDate); }
            set { mMaxCreateDate = (DateTime)DateTimeConverterUtil.TryParse(value); }
        }

        public DateTime MaxCreateDateAsDate
        {
            get { return mMaxCreateDate; }
            set { mMaxCreateDate = value; }
        }



        /// <summary>
        /// Exposes the view that the two sort methods reorder; the underlying collection keeps its
        /// insertion order.
        /// </summary>
        public CollectionView EmailCTransactionCollectionView
        {
            get { return mTransactionItemCollectionView; }
        }
        public ObservableCollection<TransactionItem> EmailCTransactionCollection
        {
            get { return mTransactionItemCollection; }
        }

        /// <summary>
        /// This method is called from the DA when it does 'paging' over
        /// all the transactions for a given customer with emailproblems.
        /// </summary>
        public void AddTransactionItem(
            EmailCGroupInfo OwnerGroup,
            string id, 
            string Name,
            string TxnType, 
            string Num,             
            DateTime CreateDate, 
            decimal Amount, 
            int? Aging,
            string AttachmentList)
        {
            TransactionItem item;
            mTransactionItemCollection.Add(item = new TransactionItem(
                OwnerGroup, 
                id, 
                Name,
                TxnType, 
                Num, 
                CreateDate, 
                Amount, 
                Aging,
                AttachmentList));
            // Subscribing lets selection changes on this item reach the group. Items added
            // straight to EmailCTransactionCollection skip this subscription, and totals are not
            // updated here.
            item.PropertyChanged += new PropertyChangedEventHandler(TransactionItem_PropertyChanged);
        }


        /// <summary>
        /// This method is called by the DA when it is parsing emails with problems.  It is called after the subject and body
        /// for all transactions have been parsed.
        /// </summary>

        public void UpdateMinMaxTotal(DateTime createDate, decimal amount, int? aging, string num)
        {
            // Folds one transaction into the group summary. Each of the four steps reads and
            // writes only its own fields, so their order does not matter.
            this.UpdateMinMaxCreateDate(createDate);
            this.UpdateTotalAmount(amount);
            this.UpdateMinMaxAging(aging);
            this.UpdateMinMaxNum(num);
        }

        /// <summary>
        /// This method is called from the DA when it does paging, and calculates the total amount outstanding
        /// for the current fetch from the database.
        /// </summary>
        public void UpdateTotalAmount(decimal curTransactionAmount)
        {
            // A plain running sum that is never reset, so feeding the same transaction twice
            // counts it twice.
            this.TotalAmountAsDecimal += curTransactionAmount;
        }

        /// <summary>
        /// This method does paging...from the DA...and sets the max/min aging for the current fetch
        /// from the database
        /// </summary>
        public void UpdateMinMaxAging(int? curTransactionAging)
        {
            // Trace with agings 30, null, 10, 45. The 30 sets both values, because the later
            // comparisons against the captured nulls are false. The null is skipped, 10 lowers the
            // minimum, and 45 raises the maximum, ending at 10 and 45.
            int? minVal = this.mMinAging;
            int? maxVal = this.mMaxAging;

            if (curTransactionAging != null)
            {
                if (minVal == null)
                    this.mMinAging = (int)curTransactionAging;
                if (maxVal == null)
                    this.mMaxAging = (int)curTransactionAging;

                if (curTransactionAging < minVal)
                    this.mMinAging = curTransactionAging;
                if (curTransactionAging > maxVal)
                    this.mMaxAging = curTransactionAging;
            }
        }


        public void UpdateMinMaxNum(string curTransactionNum)
        {
            // Values compare as integers after parsing, so "98" ranks below "105". The first
            // readable number is stored in IntConverter.Convert form, and later winners keep their
            // raw text. Numbers for which TryParse returns null are skipped, so the sequence
            // "105", "98" ends with min "98" and max "105".
            int? curVal = IntConverter.TryParse(curTransactionNum);
            int? maxVal = IntConverter.TryParse(this.mMaxNum);
            int? minVal = IntConverter.TryParse(this.mMinNum);
            
            
            if (curVal != null)
            {
                
                if (minVal == null)
                    this.mMinNum = IntConverter.Convert((int)curVal);
                if (maxVal == null)
                    this.mMaxNum = IntConverter.Convert((int)curVal);

                if (curVal < minVal)
                    this.mMinNum = curTransactionNum;
                if (curVal > maxVal)
                    this.mMaxNum = curTransactionNum;
            }
        }

        public void UpdateMinMaxCreateDate(DateTime createDate)
        {
            DateTime maxCreateDate = this.mMaxCreateDate;
            DateTime minCreateDate = this.mMinCreateDate;

            // MinValue counts as "no minimum yet", so the first date always becomes the minimum.
            // The maximum also starts at MinValue, so any later date exceeds it.
            if (createDate < minCreateDate || minCreateDate == DateTime.MinValue)
                this.MinCreateDateAsDate = createDate;
            if (createDate > maxCreateDate)
                this.MaxCreateDateAsDate = createDate;

        }

        public void SortTransactionItemCollectionOnBalance(bool Ascending)
        {
            ListSortDirection dir = ListSortDirection.Ascending;
            // False maps to Descending; any other value keeps Ascending.
            if (!Ascending)
                dir = ListSortDirection.Descending;        

            ListCollectionView view = (ListCollectionView)CollectionViewSource.GetDefaultView(mTransactionItemCollectionView);
            TransactionItemSort sortComparer = new TransactionItemSort(dir, TransactionSortCriteria.Balance);
            // Assigning CustomSort replaces any earlier comparer on the view, so only the most
            // recently chosen sort applies.
            view.CustomSort = sortComparer;            
            mTransactionItemCollectionView.Refresh();
            
        }

        public void SortTransactionItemCollectionOnCreateDate(bool Ascending)
        {
            ListSortDirection dir = ListSortDirection.Ascending;
            if (!Ascending)
                dir = ListSortDirection.Descending;        

            ListCollectionView view = (ListCollectionView)CollectionViewSource.GetDefaultView(mTransactionItemCollectionView);
            TransactionItemSort sortComparer = new TransactionItemSort(dir, TransactionSortCriteria.CreateDate);
            
            // Same as the balance sort, but compares CreateDateAsDate.
            view.CustomSort = sortComparer;            
            mTransactionItemCollectionView.Refresh();
            
        }
        
        /// <summary>
        /// This method puts a 'pass through' binding on the transaction item bool properties, so that the Email 
        /// details datagrid has a notification mechanism.
        /// </summary>
        private void TransactionItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only selection changes are forwarded, and only outside a SelectAllTransactions loop.
            if (e.PropertyName == "TransactionItemSelected")
            {
                if (this.mPreventSpuriousUpdates == false)
                    NotifyPropertyChanged("GroupTransactionsChanged");                
            }
        }

    }

    /// <summary>
    /// Orders TransactionItem objects by one column for a ListCollectionView's CustomSort.
    /// Descending order swaps the operands, so amounts 5 and 10 give -1 when ascending and 1 when
    /// descending.
    /// </summary>
    public class TransactionItemSort : System.Collections.IComparer
    {
        private ListSortDirection _Direction;
        
        /// <summary>
        /// The secondary sort column.
        /// </summary>
        private TransactionSortCriteria _Column;

        #region Methods

        public TransactionItemSort(ListSortDirection direction, TransactionSortCriteria column)
        {
            _Direction = direction;     // Set Direction
            _Column = column;           // Set Sort Value
        }

        #endregion
        #region Properties

        /// <summary>
        /// Gets the current set sort direction.
        /// </summary>
        public ListSortDirection Direction
        {
            get { return _Direction; }
            private set { _Direction = value; }
        }


        /// <summary>
        /// Gets the column for this secondary sort object instance.
        /// </summary>
        public TransactionSortCriteria Column
        {
            get { return _Column; }
            private set { _Column = value; }
        }

        #endregion

        #region IComparer Members

        /// <summary>
        /// Compares two doubles.
        /// </summary>
        private int DoubleCompare(Double d1, Double d2)
        {
            return Direction == ListSortDirection.Ascending
                ? d1.CompareTo(d2)
                : d2.CompareTo(d1);
        }

        private int DecimalCompare(Decimal d1, Decimal d2)
        {
            return Direction == ListSortDirection.Ascending
                ? d1.CompareTo(d2)
                : d2.CompareTo(d1);
        }

        private int DateTimeCompare(DateTime d1, DateTime d2)
        {
            return Direction == ListSortDirection.Ascending
                ? d1.CompareTo(d2)
                : d2.CompareTo(d1);
        }

        /// <summary>
        /// Compares two transaction items on the sort column.
        /// </summary>

        public int Compare(object x, object y)
        {
            // Both arguments must be TransactionItem; any other type makes the casts throw
            // InvalidCastException.
            TransactionItem first = (TransactionItem)x;
            TransactionItem second = (TransactionItem)y;
            switch (Column)
            {
                case TransactionSortCriteria.Balance:
                    return DecimalCompare(first.AmountAsDecimal, second.AmountAsDecimal);
                case TransactionSortCriteria.CreateDate:
                    return DateTimeCompare(first.CreateDateAsDate, second.CreateDateAsDate);
                // Any other criterion returns 0, which treats all items as equal.
                default:
                    return 0;
            }
        }

        #endregion
    }
}
