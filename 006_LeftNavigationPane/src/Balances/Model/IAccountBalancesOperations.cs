/*
 * Declares the operations a balances model accepts: add, delete or update one AccountDetails
 * entry, or clear all.
 */
using System.Collections.Concurrent;
using ManagedCommon.Utils.Tracing;

namespace LeftNavigationPane.Balances.Model
{
    public interface IAccountBalancesOperations
    {
        void Add(AccountDetails details);
        void Delete(AccountDetails details);
        void Update(AccountDetails details);
        void ClearAll();
    }

}
