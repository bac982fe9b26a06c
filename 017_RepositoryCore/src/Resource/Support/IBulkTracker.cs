/*
 * Records which ids have bulk operations under way, with add, remove and query calls keyed by
 * Guid.
 */
using System;

namespace Repository.Core.Resource.Support
{
    public interface IBulkTracker
    {
        bool HasOngoingBulkOperations(Guid id);

        void AddBulkOperation(Guid id);

        void RemoveBulkOperation(Guid id);
    }
}
