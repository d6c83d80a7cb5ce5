namespace LeftNavigationPane.Balances.Model
{
    /// <summary>
    /// An account of the balances list, as the core hands it in.
    /// </summary>
    public class AccountDetails
    {
    }
}
