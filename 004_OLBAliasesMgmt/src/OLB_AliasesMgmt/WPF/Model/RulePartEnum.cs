namespace OLB_AliasesMgmt.WPF.Model
{
    /// <summary>
    /// Whether a rule row is a condition or an action.
    /// </summary>
    public enum RulePartEnum
    {
        Condition,
        Action
    }
}
