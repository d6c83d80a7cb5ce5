/*
 * Models a rule action that renames a payee or, depending on the chosen option, categorizes. Every
 * constructor runs Initialize, which selects the first entry of ActionOptions and marks rename as
 * chosen. Changing SelectedAction later resets both flags and sets one from the option's name.
 * GetXmlObject turns the action back into its XML form, carrying ComboText as the value.
 */
using System;
using System.Linq;
using OLB_AliasesMgmt.WPF.Resources;
using OLB_AliasesMgmt.WPF.Model.Generated;
using ManagedCommon.Utils;

namespace OLB_AliasesMgmt.WPF.Model
{
    public class RenamePayeeAction : ActionBase, IAction
    {
        public RenamePayeeAction(int indexInList)
            : base()
        {
            this.Initialize();
            // The list index is set after Initialize. A constructor given no index leaves it at
            // whatever it already holds.
            this.CurrentOperationType.IndexInCurrentList = indexInList;
        }
        public RenamePayeeAction(String payeeName, int indexInList) : base()
        {
            this.Initialize();
            this.ComboText = payeeName;
            this.CurrentOperationType.IndexInCurrentList = indexInList;
        }

        public RenamePayeeAction()
            : base()
        {
            this.Initialize();
        }

        public RenamePayeeAction(TxnMappingRulesTxnMappingRuleAction action)
            : base()
        {
            this.Initialize();
            // A null action still yields an initialized object, with ComboText left as Initialize
            // leaves it.
            if (action != null)
            {
                ComboText = action.value;
            }
        }

        /// <summary>
        /// The type string comes from the caller, so the emitted type is not fixed to rename.
        /// </summary>
        public TxnMappingRulesTxnMappingRuleAction GetXmlObject(string actionType)
        {
            return new TxnMappingRulesTxnMappingRuleAction()
                {
                    value = this.ComboText,
                    type = actionType
                };
        }

        /// <summary>
        /// Declared with new, this hides the base Initialize rather than overriding it. A call
        /// through an ActionBase reference does not reach this method.
        /// </summary>
        new public void Initialize()
        {
            this.InitBase();
            // The field is assigned directly, bypassing the SelectedAction setter. For that reason
            // the rename and categorize flags are set explicitly below instead of being derived
            // from the option name.
            this._selectedAction = ActionOptions[0];

            this.ActionOptionsView.MoveCurrentTo(_selectedAction);
            this.ActionOptionsView.Refresh();
            this.NotifyPropertyChanged("ActionOptionsView");

            this.ShowMinusButton = false;
            this.ShowANDLabel = false;
            this.CurrentOperationType.EnumRulePartSubType = OperationsEnum.Act_Rename;
            this.CategorizeActionSelected = false;
            this.RenameActionSelected = true;
        }

        private ActionOption _selectedAction;
        public ActionOption SelectedAction
        {
            get { return this._selectedAction; }
            set
            {
                if (_selectedAction != value)
                {
                    // Both flags are cleared first, so an option whose name contains neither
                    // "Rename" nor "Categorize" leaves both false.
                    this.CategorizeActionSelected = false;
                    this.RenameActionSelected = false;
                    this._selectedAction = value;
                    // The match is a case-sensitive substring test. If a name contains both words,
                    // rename takes precedence.
                    if (this._selectedAction.ActionOptionName.Contains("Rename"))
                    {
                        this.RenameActionSelected = true;
                    }
                    else if (this._selectedAction.ActionOptionName.Contains("Categorize"))
                    {
                        this.CategorizeActionSelected = true;
                    }
                    this.ActionOptionsView.MoveCurrentTo(_selectedAction);
                    this.ActionOptionsView.Refresh();
                    this.NotifyPropertyChanged("ActionOptionsView");
                    this.NotifyPropertyChanged("SelectedAction");
                    this.NotifyPropertyChanged("IntermediateTextLabel");
                    
                }
            }
        }

    }
}
