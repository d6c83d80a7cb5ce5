/*
 * Bindable pair of an integer id and a display name for one action choice; each setter notifies
 * listeners only when its value changes.
 */
using ManagedCommon.BusienssObjects;


namespace OLB_AliasesMgmt.WPF.Model
{
    public class ActionOption : BusinessBase
    {
        #region PrivateMembers
        private int _id;
        private string _actionOptionName;

        #endregion


        #region Publics
        /// <summary>
        /// Id keeps the resource index the option was built from, so ids in the filtered repository
        /// list can skip numbers.
        /// </summary>
        public int Id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    _id = value;
                    NotifyPropertyChanged("Id");
                }
            }
        }

        public string ActionOptionName
        {
            get{ return _actionOptionName; }
            set
            {
                if (_actionOptionName != value)
                {
                    _actionOptionName = value;
                    NotifyPropertyChanged("ActionOptionName");
                }
            }
        }
        #endregion
    }
}
