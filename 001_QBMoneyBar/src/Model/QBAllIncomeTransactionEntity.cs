/*
 * Represents one income-side transaction row, such as an invoice, estimate, sales order, sales
 * receipt, payment, credit memo or note, or statement charge, for display and selection in a list.
 * Raw values are set through plain properties or through the *AsString properties, which format
 * and parse via DateTimeConverterUtil and DecimalConverterUtil and fall back to defaults on bad
 * input. Most flags and dates are computed on each read from the Type string, which the setter may
 * rewrite for UK companies. The AmountDue setter depends on Type and Paid already being set, and
 * changing Isselected calls back into QBMoneyBarDataRepository to resync the header checkbox.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using ManagedCommon.Utils;
using System.Windows.Data;
using QBMoneyBar.Utils;

namespace QBMoneyBar.Model
{
    public class QBAllIncomeTransactionEntity : INotifyPropertyChanged
    {
       /// <summary>
       /// Queried for whether the company is UK-based (in the Type setter) and whether sales orders
       /// are enabled (in GetActionItems).
       /// </summary>
       ProxyToQb _proxyToQb = null;
       

       public QBAllIncomeTransactionEntity()
      {
          _proxyToQb = new ProxyToQb();
      }

       int _TransId = 0;
       public int TransId
       {
           get
           {
               return _TransId;
           }
           set
           {
               _TransId = value;
           }
       }



       DateTime _Date = DateTime.MinValue;
       public DateTime Date
       {
           get
           {
              
               return _Date;
           }
           set
           {
               _Date = value;
           }
       }
       /// <summary>
       /// Reading formats Date through DateTimeConverterUtil. Writing parses the text, and anything
       /// unparseable stores DateTime.MinValue rather than keeping the old value.
       /// </summary>
       public string DateAsString
       {
           get
           {
               return DateTimeConverterUtil.Convert(_Date);
           }
           set
           {
               
               DateTime? date = DateTimeConverterUtil.TryParse(value);
               _Date = date.HasValue ? date.Value : DateTime.MinValue;
           }
       }

       string _Type = string.Empty;
       public string Type
       {
           get
           {
               return _Type;
           }
           set
           {
               // When ProxyToQb reports a UK company, the label "Credit Memo" is stored as "Credit
               // Note"; every other value is kept as given. That is why IsCreditMemo and the other
               // credit checks accept both spellings.
               if ((_proxyToQb.IsCountryUK()) && (value == "Credit Memo"))
               { _Type = "Credit Note"; }
               else
               { _Type = value; }
           }
       }

       string _UnAppliedPaymentsConverter = string.Empty;
       public string UnAppliedPaymentsConverter
       {
           get
           {
               return _UnAppliedPaymentsConverter;
           }
           set
           {
               _UnAppliedPaymentsConverter = value;
           }
       }

       string _Num = string.Empty;
       public string Num
       {
           get
           {
               return _Num;
           }
           set
           {
               _Num = value;
           }
       }

       bool _NoPost = false;
       public bool NoPost
       {
           get
           {
               return _NoPost;
           }
           set
           {
               _NoPost = value;
           }
       }

       string _Name = string.Empty;
       public string Name
       {
           get
           {
               return _Name;
           }
           set
           {
               _Name = value;
           }
       }

       /// <summary>
       /// Starts at DateTime.MinValue, not null, so the DueDate ?? fallbacks below only apply after
       /// DueDate is set to null. That happens, for instance, when DueDateAsString receives
       /// unparseable text.
       /// </summary>
       DateTime? _DueDate = DateTime.MinValue;
       public DateTime? DueDate
       {
           get
           {
               return _DueDate;
           }
           set
           {
               _DueDate = value;
           }
       }

       /// <summary>
       /// A null DueDate reads as an empty string. On write, text that fails to parse clears
       /// DueDate to null instead of keeping the old value.
       /// </summary>
       public string DueDateAsString
       {
           get
           {
               string result = string.Empty;
               if (_DueDate.HasValue)
               {
                   result = DateTimeConverterUtil.Convert(_DueDate.Value);
               }
               return result;
           }
           set
           {
               DateTime? date = DateTimeConverterUtil.TryParse(value);
               if (date.HasValue)
               {
                   _DueDate = DateTimeConverterUtil.TryParse(value).Value;
               }
               else
               {
                   _DueDate = null;
               }
           }
       }

       decimal _AmountDue = 0;
       public decimal AmountDue
       {
           // An unpaid payment is one whose Type is exactly "Payment" and whose Paid is exactly
           // "false", both compared case-sensitively. For such a row the stored amount is forced
           // negative and written back to the field, so a stored 150 reads as -150; other rows
           // return the amount unchanged.
           get
           {
               if (Type == "Payment" && Paid == "false")
               {
                   _AmountDue = - Math.Abs(_AmountDue);
               }
               return _AmountDue;
           }
           set
           {
               // The side effects use Type and Paid as they stand at the moment of assignment, so
               // those two must be set first. UnAppliedPayment is reset to 0, and for an unpaid
               // payment it receives the value as given, before the getter's sign change.
               // UnAppliedPaymentsConverter becomes "Unapplied Payments" for such rows and the raw
               // type label otherwise.
               _AmountDue = value;
               UnAppliedPayment = 0;
               if (Type == "Payment" && Paid == "false")
               {
                   UnAppliedPayment = value;
                   UnAppliedPaymentsConverter = "Unapplied Payments";
               }
               else
               {
                   UnAppliedPaymentsConverter = _Type;
               }
           }
       }

       decimal _UnAppliedPayment = 0;
       public decimal UnAppliedPayment
       {
           get
           {
               return _UnAppliedPayment;
           }
           set
           {
               _UnAppliedPayment = value;
           }
       }

       /// <summary>
       /// Reading goes through the AmountDue getter, so unpaid payments format as negative. Writing
       /// goes through the AmountDue setter, using 0 for unparseable text, so the unapplied-payment
       /// fields are updated too.
       /// </summary>
       public string AmountDueAsString
       {
           get
           {
               return DecimalConverterUtil.Convert(AmountDue);
           }
           set
           {
               AmountDue = DecimalConverterUtil.TryParse(value).HasValue ? DecimalConverterUtil.TryParse(value).Value : 0;
           }
       }



       decimal _Total = 0;
       public decimal Total
       {
           get
           {
               return _Total;
           }
           set
           {
               _Total = value;
           }
       }
       public string TotalAsString
       {
           get
           {
               return DecimalConverterUtil.Convert(_Total);
           }
           set
           {
               // Unlike AmountDueAsString, this writes the field directly; text that fails to
               // parse stores 0.
               _Total = DecimalConverterUtil.TryParse(value).HasValue ? DecimalConverterUtil.TryParse(value).Value : 0;

           }
       }

       string _Status = string.Empty;
       
       public string Status
       {
           get
          {
               return _Status;
           }
           set
          {
               _Status = value;
           }
       }

       int? _Aging = null;
       public int? Aging
       {
           get
           {
               return _Aging;
           }
           set
           {
               _Aging = value;
           }
       }

       public string AgingAsString
       {
           get
           {
               // Convert.ToString of a null Aging yields an empty string, so rows without aging
               // display blank.
               return Convert.ToString(_Aging);
           }
           set
           {
               _Aging = IntConverter.TryParse(value);
           }

       }

       string _Memo = string.Empty;
       public string Memo
       {
           get
           {
               return _Memo;
           }
           set
           {
               _Memo = value;
           }
       }


       string _Phonenumber = string.Empty;
       public string PhoneNumber
       {
           get
           {
               return _Phonenumber;
           }
           set
           {
               _Phonenumber = value;
           }
       }

       string _EmailId = string.Empty;
       public string Email
       {
           get
           {
               return _EmailId;
           }
           set
           {
               _EmailId = value;
           }
       }

       /// <summary>
       /// This and the other type checks below compare the upper-cased Type against fixed labels,
       /// so they ignore the case of the stored value.
       /// </summary>
       public bool IsInvoice
       {
           get
           {    
               if (Type.ToUpper() == "INVOICE")
               {
                   return true;
               }
               else
               {
                   return false;
               }
           }
       }

      public bool IsCreditMemo
       {
          get
          {
              if (Type.ToUpper() == "CREDIT MEMO" || Type.ToUpper() == "CREDIT NOTE")
              {
                  return true;
              }
              else
              {
                  return false;
              }
          }
       }

       public bool IsStatementCharges
       {
           get
           {
               if (Type.ToUpper() == "STMT CHARGE")
               {
                   return true;
               }
               else
               {
                   return false;
               }
           }
       }

      public bool IsPayment
      {
          get
          {
              if (Type.ToUpper() == "PAYMENT")
              {
                  return true;
              }
              else
              {
                  return false;
              }
          }
      }
     
      /// <summary>
      /// Builds the action choices for the row's type on every call, asking ProxyToQb each time
      /// whether sales orders are enabled. For an estimate with sales orders enabled the list is
      /// Select, Convert to Invoice, Convert to Sales Order, Mark as Inactive, Print, Email;
      /// without them the sales-order entry is dropped. Types not matched here, such as an empty
      /// Type, get an empty list.
      /// </summary>
      private CollectionView GetActionItems()
      {
          bool isEnabledSalesOrderBasedOnAccount = _proxyToQb.IsSalesOrderEnabled();
          IList<string> items = new List<string>();

          if (Type.ToUpper() == "ESTIMATE")
          {
              items.Add("Select");
              items.Add("Convert to Invoice");

              if (isEnabledSalesOrderBasedOnAccount)
              {
                  items.Add("Convert to Sales Order");
              }
              items.Add("Mark as Inactive");
              items.Add("Print");
              items.Add("Email");
          }
          else if (Type.ToUpper() == "INVOICE")
          {
              items.Add("Select");
              items.Add("Receive Payment");
              items.Add("Print");
              items.Add("Email");
          }
          else if (Type.ToUpper() == "SALES RECEIPT" || Type.ToUpper() == "PAYMENT" || Type.ToUpper() == "CREDIT MEMO" || Type.ToUpper() == "CREDIT NOTE")
          {
              items.Add("Select");
              items.Add("Print");
              items.Add("Email");

          }
          else if (Type.ToUpper() == "STMT CHARGE")
          {
              items.Add("Select");
              items.Add("Print");
          }
          else if (Type.ToUpper() == "SALES ORDER")
          {
              items.Add("Select");
              items.Add("Convert to Invoice");
              items.Add("Print");
              items.Add("Email");
          }
          return new CollectionView(items);
      }

      /// <summary>
      /// Returns a newly built CollectionView on each read rather than a cached one.
      /// NotifyActionItemsOnSelectionChanged raises the change that makes bindings read it again.
      /// </summary>
      public CollectionView ActionItems
      {
          get
          {
              return GetActionItems();
          }
      }

      bool _isselected;
      public bool Isselected
      {
          get
          {
              return _isselected;
          }
          set
          {
              // Every assignment, even one that leaves the value the same, asks the shared
              // repository to resync the header checkbox before bindings are notified.
              _isselected = value;
              QBMoneyBarDataRepository.Instance.HeaderCheckBoxSync();
              OnPropertyChanged("Isselected");
          }

      }

     // for Estimates actions

      public bool IsEstimate
      {
          get
          {
              if (Type.ToUpper() == "ESTIMATE")
              {
                  return true;
              }
              else
              {
                  return false;
              }
          }
      }

      public DateTime DueDateTime
      {
          get
          {
              // For invoices, credit memos or notes, and statement charges, this returns DueDate,
              // or Date when DueDate is null. Every other type gets the current time, evaluated at
              // each read.
              if (Type.ToUpper() == "INVOICE" || Type.ToUpper() == "CREDIT MEMO" || Type.ToUpper() == "STMT CHARGE" || Type.ToUpper() == "CREDIT NOTE")
              {
                  return DueDate ?? Date;
              }
              else
              {
                  return DateTime.Now;
              }
          }
      }

      public DateTime DueDateTimeForInvoice
      {
          get
          {
              // Unlike DueDateTime, a null DueDate on an invoice falls back to the current time,
              // not to Date.
              if (Type.ToUpper() == "INVOICE")
              {
                  return DueDate ?? DateTime.Now;
              }
              else
              {
                  return DateTime.Now;
              }
          }
      }
      public DateTime DueDateTimeForCreditMemo
      {
          get
          {
              if (Type.ToUpper() == "CREDIT MEMO" || Type.ToUpper() == "CREDIT NOTE")
              {
                  return DueDate ?? DateTime.Now;
              }
              else
              {
                  return DateTime.Now;
              }
          }
      }
      public DateTime DueDateTimeForStatementCharges
      {
          get
          {
              // Statement charges fall back to Date when DueDate is null, matching DueDateTime.
              if (Type.ToUpper() == "STMT CHARGE")
              {
                  return DueDate ?? Date;
              }
              else
              {
                  return DateTime.Now;
              }
          }
      }


      string _SentStatus = string.Empty;
      public string SentStatus
      {
          get
          {
              return _SentStatus;
          }
          set
          {
              _SentStatus = value;
          }
      }

      /// <summary>
      /// Held as text. Only the exact string "true" makes Ispaid true, and only "false" triggers
      /// the unpaid-payment handling in AmountDue, so any other value, such as an empty string,
      /// counts as neither.
      /// </summary>
      string _Paid = string.Empty;
      public string Paid
      {
          get
          {
              return _Paid;
          }
          set
          {
              _Paid = value;
          }
      }
      
      public bool Ispaid
      {
          get
          {
              if (Paid == "true")
              {
                  return true;
              }
              else
              {
                  return false;
              }
          }
      }

      bool _isActive;
      public bool IsActive
      {
          get
          {
              return _isActive;
          }
          set
          {
              _isActive = value;
          }
      }

      bool _isFullyInvoiced = false;
      public bool IsFullyInvoiced
      {
          get
          {
              return _isFullyInvoiced;
          }
          set
          {
              _isFullyInvoiced = value;
          }
      }

      public bool IsSalesReceipt
      {
          get
          {
              if (Type.ToUpper() == "SALES RECEIPT")
              {
                  return true;
              }
              else
              {
                  return false;
              }
          }
      }

      /// <summary>
      /// Same test as IsPayment.
      /// </summary>
      public bool IsRecievePayment
      {
          get
          {
              if (Type.ToUpper() == "PAYMENT")
              {
                  return true;
              }
              else
              {
                  return false;
              }
          }
      }
      public bool IsSalesOrder
      {
          get
          {
              if (Type.ToUpper() == "SALES ORDER")
              {
                  return true;
              }
              else
              {
                  return false;
              }
          }
      }
      /// <summary>
      /// Read-only alias of Date.
      /// </summary>
      public DateTime TransactionDate
      {
          get
          {
              return Date;
          }
      }

      
      public event PropertyChangedEventHandler PropertyChanged;

      /// <summary>
      /// Only Isselected and NotifyActionItemsOnSelectionChanged raise this event; the other
      /// setters change values silently.
      /// </summary>
      protected void OnPropertyChanged(string propertyName)
      {
          if (null != PropertyChanged)
          {
              PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
          }
      }

      /// <summary>
      /// Raises the ActionItems change so bindings call the getter again and receive a newly built
      /// list.
      /// </summary>
      public void NotifyActionItemsOnSelectionChanged()
      {
          OnPropertyChanged("ActionItems");
      }
     
    }
}
