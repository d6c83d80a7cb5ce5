/*
 * Carries a customer's ID, name and email address as a simple row for binding; the setters store
 * values without raising PropertyChanged.
 */
using System.ComponentModel;
using ManagedCommon.Utils;

namespace QBMoneyBar.Model
{
    public class QBMissingEmailIdStructure : INotifyPropertyChanged
    {
        ProxyToQb _proxyToQb = null;
        public QBMissingEmailIdStructure()
        {
            _proxyToQb = new ProxyToQb();
        }

        string _CustomerName = string.Empty;
        public string CustomerName
        {
            get
            {
                return _CustomerName;
            }
            set
            {
                _CustomerName = value;
            }
        }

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
        int _CustID;
        public int CustID
        {
            get
            {
                return _CustID;
            }
            set
            {
                _CustID = value;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the given name when at least one handler is attached, and
        /// does nothing otherwise. No setter in this class calls it, so bound views are not told
        /// about later changes.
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
