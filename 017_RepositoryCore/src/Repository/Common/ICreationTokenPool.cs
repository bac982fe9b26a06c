using System;

namespace Repository.Core.Repository.Common
{
    /// <summary>
    /// Interface to ensure only one transaction with the same co-relational id goes through at the same time.
    /// Queries with the same id will be mutually exclusive, preventing duplicates from occuring from difference sources of easier migration when filters don't apply.
    /// </summary>
    public interface ICreationTokenPool
    {
        /// <summary>
        /// Attempts to acquire a token. Returns true if it succeeds, false if it fails.
        /// </summary>
        bool AcquireToken(Guid id, Guid transactionID);

        /// <summary>
        /// Releases the token. Should be executed after the caller in Acquire has been successful.
        /// Reason it is a separate method is so that other transaction items can look at the id alone, without having to know the type of the entity.
        /// </summary>
        void ReleaseToken(Guid id, Guid transactionID);
    }
}
