/*
 * Lists income tracker filter choices as short values numbered from 0 in declaration order.
 */
namespace QBMoneyBar.Model
{
  /// <summary>
  /// Enum for filter criteria for Income Tracker
  /// </summary>
  public enum FilterCriteria : short
  {
    FILTER_BY_ALL_TXN,
    FILTER_BY_ALL_OPENTXN,
    FILTER_BY_ALL_INVOICE,
    FILTER_BY_ALL_ESTIMATE,
    FILTER_BY_SALES_ORDER,
    FILTER_BY_OVERDUE_Txn,

    //Sub Status
    FILTER_BY_PENDING_INVOICE,
    /// <summary>
    /// Implicit numbering continues here: FILTER_BY_VOID_INVOICE is 7, so inserting members above
    /// shifts every later value.
    /// </summary>
    FILTER_BY_VOID_INVOICE,
    FILTER_BY_PAID_INVOICE,
    FILTER_BY_ALL_SALESRECEIPT,
    FILTER_BY_ALL_CREDITMEMO,
    FILTER_BY_ALL_STATEMENTCHARGES,
    FILTER_BY_ALL_RECIEVEPAYMENT,
    FILTER_BY_ALL_INVOICESBLOCK,
    FILTER_BY_OVERDUE_INVOICES,
    FILTER_BY_OVERDUE_CREDITMEMO,
    FILTER_BY_UNAPPLIEDPAYMENT,
    FILTER_BY_OVERDUE_STATEMENTCHARGES,
  }
}
