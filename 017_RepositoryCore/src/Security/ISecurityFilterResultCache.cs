/*
 * Declares a cache of security filter outcomes keyed by entity id and a SecurityFilterContext,
 * with per-app engine resource privileges cached beside them. Reads go through GetResults and
 * GetEngineResourcePrivileges, and writes go through the CacheResult overloads and
 * CacheEngineResourcePrivileges. Three members clear entries, one of them by user id. It also maps
 * security entities to long sequence numbers and back.
 */
using Garvovex.Sense.ExtendedFramework.Extensions;
using Repository.Core.Repository.Notification;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Util;
using Garvovex.Sense.Logging;
using Repository.Core.Resource.Support;
using Garvovex.Sense.Common;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Linq;
using System.Threading;

namespace Repository.Core.Security
{
    public interface ISecurityFilterResultCache
    {
        CacheType CacheType { get; }
        CacheInfo CacheInfo { get; }
        void InvalidateCache();
        SecurityFilterResults GetResults<T>(Guid entityId, SecurityFilterContext context) where T : IPersistableObject;
        /// <summary>
        /// Stores one action's outcome, while the overload below stores several at once. Both
        /// record related entities as type and id pairs.
        /// </summary>
        void CacheResult<T>(Guid entityId, SecurityFilterContext context, SecurityActions action, bool result, List<Tuple<Type, Guid>> relatedEntities) where T : IPersistableObject;
        void CacheResult<T>(Guid entityId, SecurityFilterContext context, Dictionary<SecurityActions, bool> results, List<Tuple<Type, Guid>> relatedEntities) where T : IPersistableObject;
        List<EngineResourcePrivileges> GetEngineResourcePrivileges(Guid appId, SecurityFilterContext context);
        void CacheEngineResourcePrivileges(Guid appId, SecurityFilterContext context, List<EngineResourcePrivileges> engineResourcePrivileges);
        void InvalidateCacheByUser(Guid userId);
        bool CacheEnabled<T>() where T : IPersistableObject;
        void InvalidateCache(string reason);
        SecurityFilterContext GetContext(Guid userId, string environmentKey);
        long GetSecurityEntitySequence(SecurityEntity securityEntity);
        SecurityEntity GetSecurityentityBySeq(long entitySeq);
        void Dispose();
    }
}
