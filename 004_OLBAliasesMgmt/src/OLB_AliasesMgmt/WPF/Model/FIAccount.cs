/*
 * Plain data holder for a financial-institution account name and number, plus a mapped account
 * name and a type string. It builds a display string from the name and number and raises no change
 * notifications.
 */
using OLB_AliasesMgmt.WPF.Model.Generated;
using System.ComponentModel;

namespace OLB_AliasesMgmt.WPF.Model
{
    //Model class to track the Fi Accounts along with the QB Category to which it is Mapped...
    public class FIAccount
    {        
        #region PrivateMembers

        string accountTypeString = null;
        string fiAccountName = string.Empty;
        string qbAccountName = string.Empty;
        string accountNumber = string.Empty;
              
        #endregion
        #region Contructors

        public FIAccount()
        {

        }

        public FIAccount(string fiAccntName, string fiAccntNumber)
        {
            fiAccountName = fiAccntName;
            accountNumber = fiAccntNumber;
        }

        #endregion

        /// <summary>
        /// Returns "name (number)" whenever the number is not the empty string; for example,
        /// "Checking" and "1234" give "Checking (1234)". It returns just the name when the number
        /// is empty. A null number is not empty, so it yields "Checking ()".
        /// </summary>
        public string AccountNameDisplay
        {
           get
            {
                if (accountNumber != string.Empty)
                {
                    return string.Format("{0} ({1})", fiAccountName, accountNumber);
                }
                return fiAccountName;
            }
        }

        public string FIAccountName
        {
            get { return fiAccountName; }
            set { fiAccountName = value; }
        }

        public string QBAccountName
        {
            get { return qbAccountName; }
            set{qbAccountName = value;}
        }

        public string AccountNumber
        {
            get { return accountNumber; }
            set { accountNumber = value; }
        }

        public string AccountTypeString
        {
            get { return accountTypeString; }
            set { accountTypeString = value; }
        }       
    }
}
