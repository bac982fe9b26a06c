// Stand-in for the maker's Garvovex.RulesEngine.RulesEngineContextSettings: what one kind of rules (security,
// licence, sync, generic) is evaluated with.
using System;
using System.Collections.Generic;
using Garvovex.RulesEngine.Interfaces;

namespace Garvovex.RulesEngine
{
    public class RulesEngineContextSettings
    {
        public RulesEngineContextSettings(string category, string subjectName, Type subjectType, IDictionary<string, long> actionMap, IModelRegistry modelRegistry)
            : this(category, subjectName, subjectType, actionMap, modelRegistry, false, null)
        {
        }

        public RulesEngineContextSettings(string category, string subjectName, Type subjectType, IDictionary<string, long> actionMap,
            IModelRegistry modelRegistry, bool isEvaluationAuditLoggingOn, IResourceObjectFetcher resourceObjectFetcher)
        {
            Category = category;
            SubjectName = subjectName;
            SubjectType = subjectType;
            ActionMap = actionMap;
            ModelRegistry = modelRegistry;
            IsEvaluationAuditLoggingOn = isEvaluationAuditLoggingOn;
            ResourceObjectFetcher = resourceObjectFetcher;
        }

        /// <summary>The SystemRule category whose rules apply (Security, License, Sync, Generic).</summary>
        public string Category { get; }

        /// <summary>The name rules use for the subject: user, node or subject.</summary>
        public string SubjectName { get; }

        public Type SubjectType { get; set; }

        /// <summary>Action name to action bit, for HasPrivilege("name").</summary>
        public IDictionary<string, long> ActionMap { get; }

        public IModelRegistry ModelRegistry { get; }

        public bool IsEvaluationAuditLoggingOn { get; }

        /// <summary>Loads the objects behind references a rule follows; none: the references are read as they are.</summary>
        public IResourceObjectFetcher ResourceObjectFetcher { get; }
    }
}
