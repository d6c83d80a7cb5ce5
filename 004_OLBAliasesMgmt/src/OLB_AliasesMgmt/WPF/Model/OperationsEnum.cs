namespace OLB_AliasesMgmt.WPF.Model
{
    /// <summary>
    /// The kind of a rule row.
    /// </summary>
    public enum OperationsEnum
    {
        Cond_Description,
        Cond_Payment,
        Cond_Deposits,
        Act_Rename,
        Act_Categorize
    }
}
