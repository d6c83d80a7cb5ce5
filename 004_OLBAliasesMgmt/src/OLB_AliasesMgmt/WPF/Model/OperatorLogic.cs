namespace OLB_AliasesMgmt.WPF.Model
{
    /// <summary>
    /// How a condition joins the next one. OR is the zero value: new description conditions are
    /// joined by "or".
    /// </summary>
    public enum OperatorLogic
    {
        OR,
        AND
    }
}
