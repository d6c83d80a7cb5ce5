namespace OLB_AliasesMgmt.WPF.Model
{
    /// <summary>
    /// The kind of a rule row. Cond_Description is the zero value, the kind of a description
    /// condition loaded from XML, whose constructor sets none.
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
