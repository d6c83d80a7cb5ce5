/*
 * Models a rule condition that compares a transaction amount. It holds the amount text and an
 * operation string and converts to and from the generated TxnMappingRulesTxnMappingRuleCondition
 * type. Every constructor hides the minus button and the OR label and tags the condition as
 * Cond_Payment. ConditionBase's constructor has already created CurrentOperationType, which is why
 * the sub-type can be set directly.
 */
using ManagedCommon.BusienssObjects;
using OLB_AliasesMgmt.WPF.Resources;
using OLB_AliasesMgmt.WPF.Model.Generated;


namespace OLB_AliasesMgmt.WPF.Model
{
    public class AmountCondition : ConditionBase, ICondition
    {
        #region PrivateMembers

                private string _amountToMatch;
                private string _amountRule;
                TxnMappingRulesTxnMappingRuleCondition condition;

        #endregion

        #region Publics

        public string AmountToMatch
        {
            get { return _amountToMatch; }
            set
            {
                if (_amountToMatch != value)
                {
                    _amountToMatch = value;
                    NotifyPropertyChanged("AmountToMatch");
                }
            }
        }

        public string AmountRule
        {
            get { return _amountRule; }
            set
            {
                if (value != _amountRule)
                {
                    _amountRule = value;
                    NotifyPropertyChanged("AmountRule");
                }
            }
        }

        #endregion

        public AmountCondition(int indexInList)
        {
            ShowMinusButton = false;
            ShowORLabel = false;
            CurrentOperationType.EnumRulePartSubType = OperationsEnum.Cond_Payment;
        }

        public AmountCondition(string amountToMatch, string rule)
        {
            AmountToMatch = amountToMatch;
            AmountRule = rule;
            ShowMinusButton = false;
            ShowORLabel = false;
            CurrentOperationType.EnumRulePartSubType = OperationsEnum.Cond_Payment;
            
        }

        public AmountCondition(string amountToMatch, string rule, OperatorLogic logic)
        {
            AmountToMatch = amountToMatch;
            AmountRule = rule;
            NextRuleOperator = logic;
            ShowMinusButton = false;
            ShowORLabel = false;
            CurrentOperationType.EnumRulePartSubType = OperationsEnum.Cond_Payment;


        }
        /// <summary>
        /// Only an exact, case-sensitive "AND" maps to OperatorLogic.AND; "and", "OR", null or any
        /// other text becomes OR. The condition itself must be non-null, because its fields are
        /// read before the constructor body runs.
        /// </summary>
        public AmountCondition(TxnMappingRulesTxnMappingRuleCondition condition)
            : this(condition.value, condition.operation, condition.NextLogicalOperator == "AND" ? OperatorLogic.AND : OperatorLogic.OR)
        {
            
        }

        /// <summary>
        /// Writes the amount and operation back unchanged, with type "Payment". OR is written for
        /// any operator other than AND, so an incoming "and" comes back as "OR".
        /// </summary>
        public TxnMappingRulesTxnMappingRuleCondition GetXmlObject()
        {
            return new TxnMappingRulesTxnMappingRuleCondition()
            {
                value = this.AmountToMatch,
                NextLogicalOperator = this.NextRuleOperator == OperatorLogic.AND ? "AND" : "OR",
                operation = this.AmountRule,
                type = "Payment"
            };
        }
    }
}
