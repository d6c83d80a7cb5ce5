using QBMoneyBar.Commands;

namespace QBMoneyBar.DataAccess
{
  using System;

  /// <summary>
  /// Money bar Entity Data.
  /// </summary>
  public interface IQBMoneyBarEntityData
  {
    /// <summary>
    /// load the money bar entity data
    /// </summary>
    void LoadMoneyBarEntityData();

    /// <summary>
    /// To Load All Transaction
    /// </summary>
    event EventHandler<QBMoneyBarAllTransactionLoadCmdArgs> AllTransactionLoadCommand;
  }
}
