/*
 * Condition row that matches a transaction description. It keeps the text to match, the chosen
 * match option from the repository list, and the AND/OR link to the next condition, and it
 * converts to and from TxnMappingRulesTxnMappingRuleCondition with type "Description". Initialize
 * builds a private copy of the repository's option list with its own view and picks the current
 * option: either the first one or the one named by DescriptionRule. Constructors that take a rule
 * set DescriptionRule before calling Initialize, so the lookup sees it. The XML conversion reads
 * SelectedDescriptionRule, not DescriptionRule.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using ManagedCommon.BusienssObjects;
using OLB_AliasesMgmt.WPF.Model.Generated;
using OLB_AliasesMgmt.WPF.Resources;
using DisplayStringResources = OLB_AliasesMgmt.WPF.Resources.DisplayStringResources;


namespace OLB_AliasesMgmt.WPF.Model
{
    public class DescriptionCondition : ConditionBase, ICondition
    {
        #region PrivateMembers

        private string _descriptionRule;
        private ObservableCollection<DesciptionRuleOption> _descriptionRuleOptions;
        private string _descriptionToMatch = string.Empty;
        private DesciptionRuleOption _selectedDescriptionRule;
        private StringCompareOptions compareOption;

        #endregion
        
        #region Publics

        public string DescriptionTextLabel
        {
            get
            {
                return DisplayStringResources.RuleList_DataGridRuleDescriptionHeader.ToUpper();
            }
           
        }

        public string LabelTextOR
        {
            get
            {
                return DisplayStringResources.RuleList_DescriptionConditionOperatorAny.ToUpper();
            }
        }

        /// <summary>
        /// Null is stored as an empty string, and other values are trimmed. The change check
        /// compares the raw value with the stored trimmed one. So with "abc" stored, assigning "
        /// abc " still stores "abc" and raises the notification.
        /// </summary>
        public string DescriptionToMatch
        {
            
            get { return _descriptionToMatch; }
            set
            {
                if (value != _descriptionToMatch)
                {
                    if (value == null) 
                    {
                        _descriptionToMatch = string.Empty;
                    }
                    else
                    {
                        _descriptionToMatch = value.Trim();
                    }
                    NotifyPropertyChanged("DescriptionToMatch");
                }
            }
        }

        public string DescriptionRule
        {
            get { return _descriptionRule; }
            set
            {
                if (value != _descriptionRule)
                {
                    _descriptionRule = value;
                    NotifyPropertyChanged("DescriptionRule");
                }
            }
        }
        public ObservableCollection<DesciptionRuleOption> DescriptionRuleOptions
        {
            get
            {
                return _descriptionRuleOptions;
            }
            set
            {
                if (_descriptionRuleOptions != value)
                {
                    _descriptionRuleOptions = value;
                    NotifyPropertyChanged("DescriptionRuleOptions");
                }
            }
        }

        public ListCollectionView DescriptionRuleOptionsView
        {            
            get;
            set;
        }        
        
        /// <summary>
        /// Moves the view's current item to the new option so bound selectors follow it;
        /// DescriptionRule is not updated.
        /// </summary>
        public DesciptionRuleOption SelectedDescriptionRule
        {
            get { return _selectedDescriptionRule; }
            set
            {
                if (_selectedDescriptionRule != value)
                {
                    _selectedDescriptionRule = value;
                    DescriptionRuleOptionsView.MoveCurrentTo(_selectedDescriptionRule);
                    DescriptionRuleOptionsView.Refresh();
                    NotifyPropertyChanged("DescriptionRuleOptionsView");
                    NotifyPropertyChanged("SelectedDescriptionRule");
                }

            }
        }
        #endregion
        /// <summary>
        /// Raises the notification on every set, even when the value is unchanged.
        /// </summary>
        public StringCompareOptions CompareOption
        {
            get { return compareOption; }
            set
            {
                compareOption = value;
                NotifyPropertyChanged("CompareOption");
            }
        }

        #region Constructors

        /// <summary>
        /// Sets the options field directly, so only DescriptionRuleOptionsView is announced, not
        /// DescriptionRuleOptions. Calling it again replaces the list and the view with fresh
        /// copies.
        /// </summary>
        public void Initialize()
        {
            ShowMinusButton = false;
            ShowORLabel = false;
            _descriptionRuleOptions =
                new ObservableCollection<DesciptionRuleOption>(NewRuleRepository.Instance.DescriptionRuleOptions);
            DescriptionRuleOptionsView =
                new ListCollectionView(_descriptionRuleOptions);
            
            // With an empty rule the first option is picked, so the repository list must not be
            // empty. Otherwise the first option whose name compares equal is picked. With no
            // match, the previous selection stays, which is null on a new object.
            if(string.IsNullOrEmpty(DescriptionRule))
            {
                _selectedDescriptionRule = DescriptionRuleOptions[0];
            }
            else
            {
                foreach (var option in DescriptionRuleOptions)
                {
                    if (option.DescriptionRuleOptionName.CompareTo(DescriptionRule) == 0)
                    {
                        _selectedDescriptionRule = option;
                        break;
                    }
                }
            }

            
                        DescriptionRuleOptionsView.MoveCurrentTo(_selectedDescriptionRule);
                        DescriptionRuleOptionsView.Refresh();
            NotifyPropertyChanged("DescriptionRuleOptionsView");
        }


        /// <summary>
        /// indexInList is recorded after Initialize, and this constructor starts with the first
        /// option selected.
        /// </summary>
        public DescriptionCondition(int indexInList)
        {
            Initialize();
            CurrentOperationType.EnumRulePartSubType = OperationsEnum.Cond_Description;
            CurrentOperationType.IndexInCurrentList = indexInList;                                                     
        }
        
        public DescriptionCondition(string rule, string descToMatch, int indexInList)
        {
            DescriptionRule = rule;
            DescriptionToMatch = descToMatch;
            Initialize();
            CurrentOperationType.EnumRulePartSubType = OperationsEnum.Cond_Description;
            CurrentOperationType.IndexInCurrentList = indexInList;                    
        }

        public DescriptionCondition(string rule, string descToMatch, OperatorLogic logic, int indexInList)
        {
            DescriptionRule = rule;
            DescriptionToMatch = descToMatch;
            NextRuleOperator = logic;
            Initialize();
            CurrentOperationType.EnumRulePartSubType = OperationsEnum.Cond_Description;
            CurrentOperationType.IndexInCurrentList = indexInList;                        
        }
        /// <summary>
        /// Initialize runs first with no DescriptionRule and selects the first option; the XML
        /// fields then override it. condition.NextLogicalOperator and condition.operation must be
        /// non-null here, because Equals and ToUpper are called on them.
        /// </summary>
        public DescriptionCondition(TxnMappingRulesTxnMappingRuleCondition condition)
        {
            Initialize();
            CurrentOperationType.EnumRulePartSubType = OperationsEnum.Cond_Description;
            if (condition != null)
            {
                DescriptionToMatch = condition.value;
                NextRuleOperator = condition.NextLogicalOperator.Equals("AND") ? OperatorLogic.AND : OperatorLogic.OR;

                // The operation is upper-cased and compared exactly, so operation "abc" matches
                // only an option named "ABC". With no match the selection becomes null.
                SelectedDescriptionRule = _descriptionRuleOptions.FirstOrDefault(
                    q => q.DescriptionRuleOptionName == condition.operation.ToUpper());
            }
        } 

        #endregion

        public DescriptionCondition()
        {
            Initialize();
        }

        /// <summary>
        /// SelectedDescriptionRule must be non-null here. Any operator other than AND is written as
        /// "OR".
        /// </summary>
        public TxnMappingRulesTxnMappingRuleCondition GetXmlObject()
        {
            return new TxnMappingRulesTxnMappingRuleCondition()
            {
                value = this.DescriptionToMatch,
                NextLogicalOperator = this.NextRuleOperator == OperatorLogic.AND ? "AND" : "OR",
                operation = this.SelectedDescriptionRule.DescriptionRuleOptionName,
                type = "Description"
            };
        }

 
    }
}
