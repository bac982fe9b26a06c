/*
 * Turns the outcome of a single rules-engine evaluation into a log record whose extra columns
 * describe the rule, its verdict and the objects it was checked against. The constructor reads the
 * result's source rule and container, the pre-parsed condition, and the globals with their types,
 * and writes each value into a named column from the static column list passed to the base class.
 * Actions are decoded from a bitmask by a helper chosen from the rule category, and only the user,
 * node, resource and environment globals are serialized to JSON. Any exception stops filling at
 * that point and is swallowed, so a partly filled record still results.
 */
using Newtonsoft.Json.Serialization;
using Garvovex.RulesEngine.DataContracts;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.Common.Serialization;
using Garvovex.Sense.Common.Serialization.ContractResolver;
using Repository.Domain.Model;
using Repository.Domain.Util;
using Repository.Core.Security.RulesEngine;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Repository.Core.Logging
{
    public class RuleEvaluationAuditLogData : LogData
    {
        #region Constructors

        /// <summary>
        /// The static column array is already initialized when this runs, because static fields are
        /// set up before any instance constructor, so it can be handed to the base constructor.
        /// </summary>
        public RuleEvaluationAuditLogData(string tracevalue, RulesEngineEvaluationResult result, string preParsedCondition, Dictionary<string, object> globals, Dictionary<string, Type> globalTypes)
            : base(string.Empty, _additionalRuleColumns)
        {
            // Columns are set in order, and an exception ends the sequence, so every column after
            // the failing step is never assigned; for example a user global without an ID member
            // makes the dynamic lookup throw and leaves Actions, Disabled, Context,
            // RuleEvalTraceValue and Parameters unset.
            try
            {
                this[ALLOWED] = result.Allowed.ToString();
                this[EVALUATIONSTATE] = Enum.GetName(typeof(EvaluationStateEnum), result.RulesEngineEvaluationState);
                this[ERRORMESSAGE] = result.ErrorMessage;
                this[CATEGORY] = result.RuleContainer.SourceRule.Category;
                this[RESOURCE_FILTER] = result.RuleContainer.SourceRule.ResourceFilter;                
                this[PREPARSED_CONDITION] = preParsedCondition;
                this[RULE] = result.RuleContainer.SourceRule.Rule;
                this[NAME] = result.RuleContainer.SourceRule.Name;

                // Stays empty for any category other than the three matched exactly below, e.g.
                // "security" in lower case, because a string switch compares ordinally and
                // case-sensitively.
                var actions = string.Empty;

                switch (result.RuleContainer.SourceRule.Category)
                {
                    case "Security":
                        actions = String.Join(", ", SecurityActionHelper.BitmaskToStrings(result.RuleContainer.ActionsBitMask));
                        break;
                    case "Sync":
                        actions = String.Join(", ", SyncActionHelper.BitmaskToStrings(result.RuleContainer.ActionsBitMask));
                        break;
                    case "License":
                        actions = String.Join(", ", LicenseActionHelper.BitmaskToStrings(result.RuleContainer.ActionsBitMask));
                        break;
                }

                Type resourceType;

                // The type recorded here comes from globalTypes, not from the resource object
                // itself, and only its short Name is kept, without the namespace.
                if (globalTypes.TryGetValue(RESOURCE_GLOBAL, out resourceType))
                {
                    this[RESOURCETYPE] = resourceType.Name;
                }

                // A user global wins over a node global: if both keys exist, TargetType is "user"
                // and the node is ignored, matching the order of the TargetId lookup below.
                if (globalTypes.ContainsKey(USER_GLOBAL))
                {
                    this[TARGETTYPE] = USER_GLOBAL;
                }
                else if (globalTypes.ContainsKey(NODE_GLOBAL))
                {
                    this[TARGETTYPE] = NODE_GLOBAL;
                }

                // ID is resolved at run time through dynamic binding, so the object must expose an
                // ID member; if it does not, the binder throws and the catch ends filling here.
                if (globals.TryGetValue(USER_GLOBAL, out object user))
                {
                    this[TARGETID] = ((dynamic)user).ID.ToString();
                }
                else if (globals.TryGetValue(NODE_GLOBAL, out object node))
                {
                    this[TARGETID] = ((dynamic)node).ID.ToString();
                }

                if (globals.TryGetValue(RESOURCE_GLOBAL, out object resource))
                {
                    this[RESOURCEID] = ((dynamic)resource).ID.ToString();
                }

                this[ACTIONS] = actions;
                this[DISABLED] = result.RuleContainer.SourceRule.Disabled.ToString();
                // The context bitmask is mapped by RulesEngineExtension to a RuleContextEnum
                // value; Enum.GetName returns null when that value has no named member, so the
                // column then holds null.
                this[CONTEXT] = Enum.GetName(typeof(RuleContextEnum), RulesEngineExtension.MapSecurityRulesContext(result.RuleContainer.ContextBitMask));
                this[TRACE_VALUE] = tracevalue;

                var serializer = new JSONSerializer();

                // Keys are matched case-insensitively, so an entry keyed "User" or "ENVIRONMENT"
                // is kept, while any other global is left out of the logged parameters.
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

        /// <summary>
        /// Builds a record with the same column set but no values; it differs from the main
        /// constructor only in passing null instead of an empty string as the first base argument.
        /// </summary>
        public RuleEvaluationAuditLogData()
            : base(null, _additionalRuleColumns)
        {
        }

        #endregion

        #region Constants

        /// <summary>
        /// Every key the constructor writes appears in this list of 17 column names, so a new
        /// column must be added both here and as a constant below.
        /// </summary>
        private static readonly string[] _additionalRuleColumns = new[]
            {
                CATEGORY,
                NAME,
                ALLOWED,
                RESOURCE_FILTER,
                PREPARSED_CONDITION,
                RULE,
                ACTIONS,
                DISABLED,
                CONTEXT,
                EVALUATIONSTATE,
                ERRORMESSAGE,
                RESOURCETYPE,
                RESOURCEID,
                TARGETTYPE,
                TARGETID,
                TRACE_VALUE,
                PARAMETERS
            };

        private const string TRACE_VALUE = "RuleEvalTraceValue";
        private const string ALLOWED = "Allowed";
        private const string EVALUATIONSTATE = "EvaluationState";
        private const string ERRORMESSAGE = "ErrorMessage";
        private const string CATEGORY = "Category";
        private const string NAME = "RuleName";
        private const string RESOURCE_FILTER = "ResourceFilter";
        private const string PREPARSED_CONDITION = "PreparsedConditon";
        private const string RULE = "SourceRule";
        private const string ACTIONS = "Actions";
        private const string DISABLED = "Disabled";
        private const string CONTEXT = "Context";
        private const string RESOURCETYPE = "ResourceType";
        private const string RESOURCEID = "ResourceId";
        private const string TARGETTYPE = "TargetType";
        private const string TARGETID = "TargetId";
        private const string PARAMETERS = "Parameters";

        /// <summary>
        /// Keys looked up in the globals and globalTypes dictionaries; environment is used only to
        /// let that global through the parameter filter.
        /// </summary>
        private const string USER_GLOBAL = "user";
        private const string NODE_GLOBAL = "node";
        private const string RESOURCE_GLOBAL = "resource";
        private const string ENVIRONMENT_GLOBAL = "environment";

        private static readonly List<string> _allowedGlobals = new List<string> { USER_GLOBAL, NODE_GLOBAL, RESOURCE_GLOBAL, ENVIRONMENT_GLOBAL };

        #endregion
    }
}
