/*
 * Hands out ITransaction instances created from a type, a TransactionObject and flags, takes them
 * back for Commit or Rollback, and reports the current one.
 */
using Repository.Domain.Model.Synchronization;

namespace Repository.Core.Repository.Common
{
    public interface ITransactionStack
    {
        ITransaction GetOrAdd(TransactionType transactionType, TransactionObject transactionObject, TransactionFlags flags);
        ITransaction Add(TransactionType transactionType, TransactionObject transactionObject, TransactionFlags flags);
        void Commit(ITransaction transaction);
        void Rollback(ITransaction transaction);
        ITransaction GetCurrentTransaction();
        bool HasCurrentTransaction();
    }
}
