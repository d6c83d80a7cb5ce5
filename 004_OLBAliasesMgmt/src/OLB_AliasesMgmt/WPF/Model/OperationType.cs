/*
 * Holds one rule part's kind, its operation subtype and its position in the rules list, for
 * binding in the user interface. Each setter raises a change notification named after its
 * property, and only when the new value differs from the stored one.
 */
using ManagedCommon.BusienssObjects;
using OLB_AliasesMgmt.WPF.Resources;

namespace OLB_AliasesMgmt.WPF.Model
{
    public class OperationType : BusinessBase
    {
        /// <summary>
        /// The kind is assigned through the property setter, so a notification is raised only when
        /// rulePart differs from the enum's default value.
        /// </summary>
        public OperationType(RulePartEnum rulePart)
        {
            this.EnumRulePartType = rulePart;
        }

        #region Properties
        private RulePartEnum _enumRulePartType;
        private OperationsEnum _enumRulePartSubType;

        public RulePartEnum EnumRulePartType
        {
            get { return this._enumRulePartType; }
            set
            {
                // The equality guard keeps repeated assignments of the same value from raising
                // redundant notifications to bound views.
                if (value != this._enumRulePartType)
                {
                    this._enumRulePartType = value;
                    NotifyPropertyChanged("EnumRulePartType");
                }
            }
        }

        public OperationsEnum EnumRulePartSubType
        {
            get { return this._enumRulePartSubType; }
            set
            {
                if (value != this._enumRulePartSubType)
                {
                    this._enumRulePartSubType = value;
                    NotifyPropertyChanged("EnumRulePartSubType");
                }
            }
        }

        /// <summary>
        /// The index if this object inside the observablecollection being used by the Rules GUI.
        /// </summary>
        private int _indexInCurrentList;
        public int IndexInCurrentList
        {
            get { return this._indexInCurrentList; }
            set
            {
                if (value != this._indexInCurrentList)
                {
                    this._indexInCurrentList = value;
                    NotifyPropertyChanged("IndexInCurrentList");
                }
            }
        }
        #endregion
    }
}
