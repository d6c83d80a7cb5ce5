namespace OLB_AliasesMgmt.WPF.Model
{
    /// <summary>
    /// What the rule details window does with its rule; the name starts the window's title.
    /// </summary>
    public enum RuleOperation
    {
        Add,
        Edit
    }
}
