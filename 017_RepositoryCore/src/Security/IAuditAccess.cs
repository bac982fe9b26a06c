/*
 * Evaluates rules for a user, environment and repository resource, returning rules-engine results.
 * The second overload evaluates a given set of parsed rules.
 */
using Garvovex.RulesEngine.Cache;
using Garvovex.RulesEngine.DataContracts;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using System.Collections.Generic;

namespace Repository.Core.Security
{
    public interface IAuditAccess
    {
        IEnumerable<RulesEngineEvaluationResult> AuditAccess(User user, Environment environment, IRepositoryObject resource);

        IEnumerable<RulesEngineEvaluationResult> AuditAccess(User user, Environment environment, IRepositoryObject resource, IEnumerable<ParsedRule> rules);
    }
}
