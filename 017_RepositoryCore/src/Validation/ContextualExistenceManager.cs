using System;
using Repository.Core.Repository.Common;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;

namespace Repository.Core.Validation
{
    /// <summary>
    /// Detects if items are added or deleted in the current transaction
    /// else it consults with the global repository object state
    /// </summary>
    internal class ContextualExistenceManager : IExistenceManager
    {
        private readonly ITransactionUtility _transactionUtility;
        private readonly IExistenceManager _globalExistenceManager;

        public ContextualExistenceManager(ITransactionUtility transactionUtility, IExistenceManager globalExistenceManager)
        {
            _transactionUtility = transactionUtility;
            _globalExistenceManager = globalExistenceManager;
        }

        /// <summary>
        /// State from the current transaction takes precedence, so an item added or deleted in it
        /// is judged before the change reaches the global cache.
        /// </summary>
        public bool Exists<T>(Guid id) where T : class, IValidatable<T>, IRepositoryObject
        {
            if (_transactionUtility.IsInTransaction)
            {
                switch (_transactionUtility.GetItemState<T>(id))
                {
                    case TransactionItemState.Added:
                        return true;
                    case TransactionItemState.Deleted:
                        return false;
                    // Items unchanged in the transaction, and any call made outside a transaction,
                    // fall through to the global manager.
                    default:
                        break;
                }
            }
            
            // else consult global change tracking context
            return _globalExistenceManager.Exists<T>(id);
        }
    }
}
