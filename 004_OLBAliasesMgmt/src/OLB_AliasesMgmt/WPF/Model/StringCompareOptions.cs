namespace OLB_AliasesMgmt.WPF.Model
{
    /// <summary>
    /// The type of DescriptionCondition.CompareOption, which nothing reads or sets.
    /// </summary>
    public enum StringCompareOptions
    {
    }
}
