/*
 * Declares helper members for access-type requests: the local server node id, a UTC clock, logging
 * of denied or unavailable access, a user-sync check, verifying an access type for a user, and
 * choosing between two results.
 */
using System;
using System.Collections.Generic;
using Garvovex.Sense.Common.Logging;
using Repository.Core.Resource.Support;
using Repository.Domain.Model;

namespace Repository.Core.Licensing.AccessTypes
{
    public interface IAccessTypeUtil
    {
        string LocalServerNodeId { get; }

        DateTime UtcNow { get; }

        /// <summary>
        /// useCase is optional and defaults to UseCase.DefaultUseCase, so most callers can leave it
        /// out.
        /// </summary>
        void LogAccessDenied(Guid accessId, AccessTypeRequest request, int sessionCount, AccessTypeEnum accessType, UseCase useCase = UseCase.DefaultUseCase);

        void LogNoAvailableAccess(AccessTypeRequest request, IEnumerable<AccessTypeEnum> requestedAccessTypes);

        bool CouldDependOnUserSync();

        bool VerifyAccessType(User currentUser, AccessTypeEnum accessType);

        AccessTypeResultWrapper ChooseMostSpecificResult(AccessTypeResultWrapper thisResult, AccessTypeResultWrapper thatResult);
    }
}
