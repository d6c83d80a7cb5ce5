/*
 * Action row that sets the category for matched transactions, exchanged with the generated
 * TxnMappingRulesTxnMappingRuleAction type, where ComboText carries the value. Every constructor
 * runs Initialize, which builds the option list through ActionBase.InitBase and preselects the
 * second option. SelectedAction then drives the rename and categorize flags that the UI binds to.
 */
using ManagedCommon.BusienssObjects;
using OLB_AliasesMgmt.WPF.Model.Generated;


namespace OLB_AliasesMgmt.WPF.Model
{
    public class CategorizeAction : ActionBase, IAction
    {
        #region PrivateMember

        private ActionOption _selectedAction;
        
        #endregion
        #region Constructors

        public CategorizeAction(int indexInList)
        {            
            Initialize();
            CurrentOperationType.IndexInCurrentList = indexInList;
        }

        public CategorizeAction(string accountName, int indexInList)
        {
            Initialize();
            ComboText = accountName;
            CurrentOperationType.IndexInCurrentList = indexInList;
        }
        
        public CategorizeAction()
        {
            Initialize();
        }

        /// <summary>
        /// A null action leaves ComboText at its empty-string default.
        /// </summary>
        public CategorizeAction(TxnMappingRulesTxnMappingRuleAction action)
        {
            Initialize();
            if (action != null)
            {
                ComboText = action.value;
            }

        }

        public TxnMappingRulesTxnMappingRuleAction GetXmlObject()
        {
            return new TxnMappingRulesTxnMappingRuleAction()
                                {
                                    value = this.ComboText,
                                    type = "Categorize"
                                };
        }

      

        #endregion
        
        #region Methods

        /// <summary>
        /// Requires at least two action options in the repository; otherwise ActionOptions[1]
        /// throws. The field is written directly, bypassing the SelectedAction setter. That is why
        /// the flags are set by hand below, to categorize, whatever that option's name is.
        /// </summary>
        public void Initialize()
        {
            InitBase();         
            _selectedAction = ActionOptions[1];
            ActionOptionsView.MoveCurrentTo(_selectedAction);
            ActionOptionsView.Refresh();
            NotifyPropertyChanged("ActionOptionsView");            
            ShowMinusButton = false;               
            ShowANDLabel = false;
            CurrentOperationType.EnumRulePartSubType = OperationsEnum.Act_Categorize;
            CategorizeActionSelected = true;
            RenameActionSelected = false;

        }
        /// <summary>
        /// Same as GetXmlObject(), but with the caller's type string in place of "Categorize".
        /// </summary>
        public TxnMappingRulesTxnMappingRuleAction GetXmlObject(string actionType)
        {
            return new TxnMappingRulesTxnMappingRuleAction()
            {
                value = this.ComboText,
                type = actionType
            };
        }
     

        #region Publics

        /// <summary>
        /// Clears both flags, then sets at most one by substring match on the option name, checking
        /// Rename first. A name containing neither leaves both flags false. Assigning null throws
        /// on ActionOptionName. IntermediateTextLabel is raised here because it is derived from
        /// RenameActionSelected.
        /// </summary>
        public ActionOption SelectedAction
        {
            get { return _selectedAction; }
            set
            {
                if (_selectedAction != value)
                {
                    CategorizeActionSelected = false;
                    RenameActionSelected = false;

                    _selectedAction = value;
                    //For Enabling or Disabling the TextBox...
                    if (_selectedAction.ActionOptionName.Contains("Rename"))
                    {
                        RenameActionSelected = true;
                    }
                    else if (_selectedAction.ActionOptionName.Contains("Categorize"))
                    {
                        CategorizeActionSelected = true;
                    }
                    ActionOptionsView.MoveCurrentTo(_selectedAction);
                    ActionOptionsView.Refresh();

                    NotifyPropertyChanged("ActionOptionsView");
                    NotifyPropertyChanged("SelectedAction");
                    NotifyPropertyChanged("IntermediateTextLabel");
                }

            }
        }
        #endregion
        #endregion
    }
}
