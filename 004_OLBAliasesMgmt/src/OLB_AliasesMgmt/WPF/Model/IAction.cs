namespace OLB_AliasesMgmt.WPF.Model
{
    /// <summary>
    /// Marks a rule's action.
    /// </summary>
    public interface IAction
    {
    }
}
