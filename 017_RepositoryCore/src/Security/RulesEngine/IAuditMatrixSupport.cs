using System;
using System.Collections.Generic;
using Garvovex.RulesEngine.Cache;
using Repository.Domain.Model.Interfaces;

namespace Repository.Core.Security.RulesEngine
{
    /// <summary>
    /// A rule engine whose rights the audit matrix can be built from: for each resource, the
    /// rights a subject gets (the security, license and sync rule engines).
    /// </summary>
    public interface IAuditMatrixSupport
    {
        IEnumerable<Tuple<IRepositoryObject, long, long, long>> GetRightsForResources(IEnumerable<IRepositoryObject> resources, Type resourceType, long actions, IRepositoryObject subject, Environment environment, ParsedRule previewRule = null, ICachingResourceObjectFetcher resourceObjectFetcher = null);
    }
}
