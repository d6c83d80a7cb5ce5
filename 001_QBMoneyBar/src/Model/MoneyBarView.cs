namespace QBMoneyBar.Model
{
  #region Enums

  /// <summary>
  /// Money bar has views, this temporarily defines those views.
  /// </summary>
  public enum MoneyBarView : short
  {
    /// <summary>
    /// MoneyBar_AllTransaction is 0 and the default. The refresh handler checks for it.
    /// </summary>
    MoneyBar_AllTransaction,
    MoneyBar_Invoice,
    MoneyBar_Estimate,
    MoneyBar_SalesOrder,
    MoneyBar_Paid,
    MoneyBar_Overdueinvoice,
  }

  #endregion
}
