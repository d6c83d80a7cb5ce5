/*
 * Holds one customer row for data binding: name, full name, email, phone, a record number and the
 * ParentId/Sublevel pair. Most setters raise PropertyChanged under the property's own name so
 * bound views refresh. ToString flattens the key fields into one string.
 */
using System.ComponentModel;
using ManagedCommon.Utils;

namespace QBMoneyBar.Model
{
   public class QBAllCustomerNameEntity : INotifyPropertyChanged
    {
       ProxyToQb _proxyToQb = null;
       public QBAllCustomerNameEntity()
       {
           _proxyToQb = new ProxyToQb();
       }
       string _customerName = string.Empty;
       public string CustomerName
       {
           get
           {
               return _customerName;
           }
           set
           {
               _customerName = value;
               OnPropertyChanged("CustomerName");
           }
       }

       /// <summary>
       /// Unlike the other setters, this one raises no PropertyChanged, so a bound view keeps
       /// showing the old address until it reads the property again.
       /// </summary>
       string _emailId = string.Empty;
       public string EmailId
       {
           get
           {
               return _emailId;
           }
           set
           {
               _emailId = value;
           }
       }


       int _recNum = 0;
       public int RecNum
       {
           get
           {
               return _recNum;
           }
           set
           {
               _recNum = value;
               OnPropertyChanged("RecNum");
           }
       }

       string _customerFullName = string.Empty;
       public string CustomerFullName
       {
           get
           {
               return _customerFullName;
           }
           set
           {
               _customerFullName = value;
               OnPropertyChanged("CustomerFullName");
           }
       }

       int _parentId = 0;
       public int ParentId
       {
           get
           {
               return _parentId;
           }
           set
           {
               _parentId = value;
               OnPropertyChanged("ParentId");
           }
       }

       int _sublevel = 0;
       public int Sublevel
       {
           get
           {
               return _sublevel;
           }
           set
           {
               _sublevel = value;
               OnPropertyChanged("Sublevel");
           }
       }
       string _phoneNumber = string.Empty;
       public string PhoneNumber
       {
           get{
               return _phoneNumber;
           }
           set
           {
               _phoneNumber = value;
               OnPropertyChanged("PhoneNumber");
           }
       }

       /// <summary>
       /// Joins the fields with labels but no separators. For example, CustomerName "Shop",
       /// CustomerFullName "Shop:East", RecNum 5, ParentId 2 and Sublevel 1 give
       /// "ShopShop:EastRecNum5ParentID2SubLevel1".
       /// </summary>
       public override string ToString()
       {
           return _customerName + _customerFullName + "RecNum" + RecNum + "ParentID" + ParentId + "SubLevel" + Sublevel ;
       }

       public event PropertyChangedEventHandler PropertyChanged;

       /// <summary>
       /// Does nothing when no handler is attached. Otherwise it passes the given name through
       /// unchanged, so the name must match the property name exactly for bindings to pick it up.
       /// </summary>
       protected void OnPropertyChanged(string propertyName)
       {
           if (null != PropertyChanged)
           {
               PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
           }
       }

    }
}
