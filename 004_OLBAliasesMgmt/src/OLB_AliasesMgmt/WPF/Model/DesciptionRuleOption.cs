/*
 * Bindable pair of an integer id and a display name for one way of matching a description, built
 * by the repository from numbered resources. Each setter notifies listeners only when its value
 * changes.
 */
using ManagedCommon.BusienssObjects;




namespace OLB_AliasesMgmt.WPF.Model
{
    public class DesciptionRuleOption : BusinessBase
    {
        #region PrivateMembers
        private int _id;        
        private string _descriptionRuleOptionName;        
        #endregion        

        #region Publics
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
        /// <summary>
        /// DescriptionCondition looks options up by this name and takes the first match, so a
        /// duplicated name hides the later option.
        /// </summary>
        public string DescriptionRuleOptionName
        {
            get { return _descriptionRuleOptionName; }          
            set
            {
                if (_descriptionRuleOptionName != value)
                {
                    _descriptionRuleOptionName = value;
                    NotifyPropertyChanged("DescriptionRuleOptionName");
                }
            }            
        }
        #endregion
    }

}
