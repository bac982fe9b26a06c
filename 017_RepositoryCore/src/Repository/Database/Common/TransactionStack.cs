/*
 * Tracks nested transactions as a stack whose top is the current transaction. New transactions
 * come from the injected provider. GetOrAdd reuses the top transaction when there is one and only
 * adds its flags, so callers share a single transaction instead of nesting. Commit and Rollback
 * act only on the top transaction, identified by ID, and pop it only when IsOutOfGenerations is
 * true after the call, so a transaction obtained several times stays current across inner commits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Repository.Core.Exceptions;
using Repository.Domain.Model.Synchronization;
using Repository.Core.Repository.Common;

namespace Repository.Core.Repository.Database.Common
{
    class TransactionStack : ITransactionStack
    {
        private readonly Func<TransactionType, TransactionObject, ITransaction> _transactionProvider;
        private readonly Stack<ITransaction> _stack;

        public TransactionStack(Func<TransactionType, TransactionObject, ITransaction> transactionProvider)
        {
            _transactionProvider = transactionProvider;
            _stack = new Stack<ITransaction>();
        }

        public ITransaction GetOrAdd(TransactionType transactionType, TransactionObject transactionObject, TransactionFlags flags)
        {
            if (!_stack.Any())
            {
                return Add(transactionType, transactionObject, flags);
            }

            var existing = _stack.Peek();
            existing.Set(flags);
            return existing;
        }

        public ITransaction Add(TransactionType transactionType, TransactionObject transactionObject, TransactionFlags flags)
        {
            var newTransaction = _transactionProvider(transactionType, transactionObject);
            _stack.Push(newTransaction);
            // Flags are set after the push, so the new transaction is already current when Set
            // runs.
            newTransaction.Set(flags);
            return newTransaction;
        }

        public void Commit(ITransaction transaction)
        {
            // An empty stack, or a top transaction with a different ID, throws before anything is
            // committed.
            if (!_stack.Any() || _stack.Peek().ID != transaction.ID)
            {
                throw new NotInTransactionException();
            }

            transaction.Commit();

            if (transaction.IsOutOfGenerations)
            {
                _stack.Pop();
            }
        }

        /// <summary>
        /// The transaction's Rollback runs in the finally block even when the check throws
        /// NotInTransactionException, and that exception still propagates afterwards; the Any guard
        /// keeps Pop from throwing on an empty stack.
        /// </summary>
        public void Rollback(ITransaction transaction)
        {
            try
            {
                if (!_stack.Any() || _stack.Peek().ID != transaction.ID)
                {
                    throw new NotInTransactionException();
                }
            }
            finally
            {
                transaction.Rollback();

                if (transaction.IsOutOfGenerations && _stack.Any())
                {
                    _stack.Pop();
                }
            }
        }

        public ITransaction GetCurrentTransaction()
        {
            if (_stack.Any())
            {
                return _stack.Peek();
            }
            throw new NotInTransactionException();
        }

        public bool HasCurrentTransaction()
        {
            return _stack.Any();
        }
    }
}
