/*
 * Looks up the rule ids tied to repository objects, either as one flat sequence for a list or as a
 * map from each item to its own ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvovex.RulesEngine.Cache;
using Repository.Domain;
using Repository.Domain.Model.Interfaces;
using Garvovex.Sense.ExtendedFramework.Extensions;

namespace Repository.Core.Security.RulesEngine
{
    public interface IAssociatedRulesUtil
    {
        IEnumerable<Guid> GetAssociatedRuleIds<T>(IList<T> items) where T : IRepositoryObject;
        IDictionary<T, IEnumerable<Guid>> GetAssociatedRuleIdsMap<T>(IEnumerable<T> items) where T : IRepositoryObject;
    }
}
