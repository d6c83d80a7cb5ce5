/*
 * Base view-model for one action row of a rule. It holds the action choices copied from the
 * repository, a collection view over them for binding, the free text typed in the row's combo box,
 * and two flags saying whether the row renames or categorizes. Derived classes call InitBase
 * before touching ActionOptions or ActionOptionsView. Every setter raises NotifyPropertyChanged
 * with its own name only when the value actually changes.
 */
using System.Collections.ObjectModel;
using System.Windows.Data;
using System.Xml.Serialization;
using ManagedCommon.BusienssObjects;
using OLB_AliasesMgmt.WPF.Resources;


namespace OLB_AliasesMgmt.WPF.Model
{
    public class ActionBase : RuleBase
    {
        #region PrivateMembers

        private ObservableCollection<ActionOption> _actionOptions;
        private string _comboText = string.Empty;
        private bool _renameActionSelected;
        private bool _categorizeActionSelected;

        #endregion

        #region Publics

        public ObservableCollection<ActionOption> ActionOptions
        {
            get { return _actionOptions; }
            set
            {
                if (_actionOptions == value) return;
                _actionOptions = value;
                NotifyPropertyChanged("ActionOptions");
            }
        }

        public ListCollectionView ActionOptionsView
        {
            get;
            set;
        }

        /// <summary>
        /// Copies the repository's current ActionOptions into a fresh collection, so each row gets
        /// its own view and current item while sharing the option objects. PopulateStaticLists must
        /// have run first, because a null source makes the collection constructor throw.
        /// </summary>
        public void InitBase()
        {
            ActionOptions =
                new ObservableCollection<ActionOption>(NewRuleRepository.Instance.ActionOptions);
            ActionOptionsView =
                new ListCollectionView(ActionOptions);            
        }
           
        public bool RenameActionSelected
        {
            get
            {
                return _renameActionSelected;
            }
            set
            {
                if (_renameActionSelected != value)
                {
                    _renameActionSelected = value;
                    NotifyPropertyChanged("RenameActionSelected");
                }
            }
        }
         
        public bool CategorizeActionSelected
        {
            get{ return _categorizeActionSelected; }
            set
            {
                if (_categorizeActionSelected != value)
                {
                    _categorizeActionSelected = value;
                    NotifyPropertyChanged("CategorizeActionSelected");
                }
            }
        }
                
        public string ComboText
        {
            get { return _comboText; }
            set
            {
                if (value != _comboText)
                {
                    _comboText = value;
                    NotifyPropertyChanged("ComboText");
                }
            }
        }

        public string LabelTextAND
        {
            get
            {
                return Resources.DisplayStringResources.RuleList_DescriptionConditionOperatorAnd.ToUpper();
            }
           
        }

        /// <summary>
        /// Reads RenameActionSelected on every get. Changing that flag does not notify this
        /// property, so whoever flips it must also raise IntermediateTextLabel, as
        /// CategorizeAction.SelectedAction does.
        /// </summary>
        public string IntermediateTextLabel
        {
            get
            {
                if (RenameActionSelected)
                {
                    return Resources.DisplayStringResources.RulesDetails_PayeeRenameLabel.ToUpper();
                }
                else
                {
                    return Resources.DisplayStringResources.RulesDetails_CateogorizeLabel.ToUpper();
                }
            }
        }
        #endregion

        /// <summary>
        /// Runs after RuleBase's constructor and marks the row with RulePartEnum.Action before
        /// derived constructors set its sub-type.
        /// </summary>
        public ActionBase()
        {
            CurrentOperationType = new OperationType(RulePartEnum.Action );
        }
    }
}
