namespace QBMoneyBar.Commands
{
  /// <summary>
  /// Various commands of QBMoneyBar.
  /// </summary>
  public enum CommandKind
  {
    /// <summary>
    /// Zero is also the default value of an unset CommandKind.
    /// </summary>
    ExecuteQBCommand = 0
  }
}
