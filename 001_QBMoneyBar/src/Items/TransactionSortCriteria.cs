/*
 * Names two transaction orderings: by balance or creation date.
 */
namespace QBMoneyBar.Items
{
  public enum TransactionSortCriteria
  {
    Balance,
    CreateDate,
  }
}
