/*
 * Base for rule condition rows; its constructor tags each row with RulePartEnum.Condition.
 */
using OLB_AliasesMgmt.WPF.Resources;


namespace OLB_AliasesMgmt.WPF.Model
{
    public class ConditionBase : RuleBase
    {
        public ConditionBase()
        {
             CurrentOperationType = new OperationType(RulePartEnum.Condition);
        }
    }
}
