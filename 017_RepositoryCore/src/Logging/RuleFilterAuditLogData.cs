/*
 * Records one rules-engine filtering pass over a resource type, rather than a single rule verdict,
 * as a log record with named extra columns. The constructor flattens the set of rules into joined
 * strings for their conditions, filters and names, takes the category from the first rule, and
 * serializes only the user, node, resource and environment globals. Like the evaluation record, it
 * stops at the first exception and keeps whatever columns were already written.
 */
using Newtonsoft.Json.Serialization;
using Garvovex.RulesEngine.Interfaces;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.Common.Serialization;
using Garvovex.Sense.Common.Serialization.ContractResolver;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Repository.Core.Logging
{
    /// <summary>
    /// Provides audit logging for resource filtering via the rule engine
    /// </summary>
    internal class RuleFilterAuditLogData : LogData
    {
        #region Constructors

        public RuleFilterAuditLogData(string tracevalue, string filter, Dictionary<string, object> globals, IEnumerable<string> preParsedCondition, IEnumerable<IRulesEngineRule> rules, Type resourceType, string action, long context)
            : base(string.Empty, _additionalRuleColumns)
        {
            try
            {
                this[FILTER] = filter;
                this[PREPARSED_CONDITION] = String.Join(",", preParsedCondition);
                // Rule, RuleName and the pre-parsed conditions are comma-joined, while resource
                // filters use "+,+" instead: two rules with filters "a" and "b" give "a+,+b".
                this[RULE] = string.Join(",", rules.Select(r => r.Rule));
                this[RESOURCE_FILTER] = string.Join("+,+", rules.Select(r => r.ResourceFilter));
                this[NAME] = String.Join(",", rules.Select(r => r.Name));
                this[RESOURCETYPE] = resourceType.Name;
                // The raw context bitmask is written as an invariant-culture number, e.g. 12
                // becomes "12", unlike the evaluation record, which maps it to an enum name.
                this[CONTEXT] = context.ToString(CultureInfo.InvariantCulture);
                this[ACTIONS] = action;
                // Only the first rule's category is logged; with no rules, First throws, so
                // Category, RuleEvalTraceValue and Parameters stay unset while the earlier columns
                // are already filled.
                var category = rules.Select(r => r.Category).First();
                this[CATEGORY] = category;
                this[TRACE_VALUE] = tracevalue;

                var serializer = new JSONSerializer();

                // This is the same case-insensitive filter as in the evaluation record: only user,
                // node, resource and environment entries reach the serialized parameters.
                var allowed = globals.Where(keyValuePair => _allowedGlobals.Contains(keyValuePair.Key, StringComparer.OrdinalIgnoreCase));
                Dictionary<string, object> parameters = allowed.ToDictionary(keyValuePair => keyValuePair.Key, keyValuePair => keyValuePair.Value);

                this[PARAMETERS] = serializer.Serialize(parameters, parameters.GetType(), new FullContractResolver(new TypeResolver()));
            }
            catch
            {
                //If something went wrong even before we come to evaluating the rule do not break.
                //We try best to provide some as much information as we managed to get.
            }
        }

        public RuleFilterAuditLogData()
            : base(null, _additionalRuleColumns)
        {
        }

        #endregion

        #region Private members

        /// <summary>
        /// Eleven column names, one for each key the constructor writes.
        /// </summary>
        private static readonly string[] _additionalRuleColumns = new[] { FILTER,
            PREPARSED_CONDITION,
            RULE,
            RESOURCE_FILTER,
            NAME,
            RESOURCETYPE,
            CONTEXT,
            ACTIONS,
            CATEGORY, TRACE_VALUE, PARAMETERS};

        /// <summary>
        /// These key strings match the evaluation record's, so shared columns such as RuleName and
        /// Category carry the same names in both kinds of record.
        /// </summary>
        private const string TRACE_VALUE = "RuleEvalTraceValue";
        private const string FILTER = "Filter";
        private const string CATEGORY = "Category";
        private const string NAME = "RuleName";
        private const string RESOURCE_FILTER = "ResourceFilter";
        private const string PREPARSED_CONDITION = "PreparsedConditon";
        private const string RULE = "SourceRule";
        private const string ACTIONS = "Actions";
        private const string CONTEXT = "Context";
        private const string RESOURCETYPE = "ResourceType";
        private const string PARAMETERS = "Parameters";

        private static readonly List<string> _allowedGlobals = new List<string> { "user", "node", "resource", "environment" };

        #endregion
    }
}
