namespace QBMoneyBar.Compare
{
  /// <summary>
  /// Enum type defines the sorting criterias for EstimateTransaction
  /// </summary>
  public enum SortCriteria
  {
    /// <summary>
    /// Implicit values run from 0 to 3 in declaration order. Reordering the members renumbers them.
    /// </summary>
    Name,
    Balance,
    Date,
    Num,
  }
}
