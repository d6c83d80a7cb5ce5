namespace OLB_AliasesMgmt.WPF.Model
{
    /// <summary>
    /// Marks a rule's condition.
    /// </summary>
    public interface ICondition
    {
    }
}
