/*
 * Declares a rule engine that reports allowed actions on a resource as a long bit mask and lists
 * rights per subject.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Repository.Domain.Util;
using Garvovex.RulesEngine;
using Garvovex.RulesEngine.Cache;
using Garvovex.RulesEngine.Interfaces;
using Garvovex.RulesEngine.RuleParsing;

namespace Repository.Core.Security.RulesEngine
{
    public interface IGenericRuleEngine
    {
        long GetAllowedActions(IResourceObject resource, Environment environment);
        /// <summary>
        /// privilegesFilter defaults to 0xffffffff, with all 32 low bits set.
        /// </summary>
        IEnumerable<Tuple<IResourceObject, long>> GetSubjectRights(Dictionary<Type, List<IResourceObject>> subjectMap, IResourceObject resource, string resourceType, long privilegesFilter = 0xffffffffL);
    }
}
