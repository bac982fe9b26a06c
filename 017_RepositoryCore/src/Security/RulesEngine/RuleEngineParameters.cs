using System;
using System.Collections.Generic;
using Garvovex.RulesEngine;
using Garvovex.RulesEngine.Interfaces;
using Garvovex.RulesEngine.RuleParsing;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Repository.Domain.Model;
using Repository.Domain;

namespace Repository.Core.Security.RulesEngine
{
    /// <summary>
    /// Holds one rule request and mirrors each of its parts into Globals, which is the dictionary
    /// the rule expressions read.
    /// </summary>
    public abstract class RuleEngineParameters<T> where T : IResourceObject
    {
        private readonly string _subjectKey;
        private Environment _environment;
        private IResourceObject _resource;
        private Type _resourceClassType;
        private T _subject;
        private string _resourceTypeName;
        private long _ruleContext;

        /// <summary>
        /// An object containing all data for a rule engine request.
        /// </summary>
        /// <param name="subject">The entity that us performing the action.</param>
        /// <param name="resourceType">The entity that we are performing the action on.</param>
        /// <param name="environment">Environment of the action request.</param>
        /// <param name="subjectKey">The expression key for the subject object.</param>
        protected RuleEngineParameters(T subject, Type resourceType, Environment environment, string subjectKey)
        {
            Globals = new Dictionary<string, object>();
            _subjectKey = subjectKey;

            // An interface cannot name the concrete type, so the type is resolved later from the
            // assigned Resource.
            if (!resourceType.IsInterface)
            {
                _resourceClassType = resourceType;
            }

            // Environment is assigned before Subject, and its setter also fills RuleContext and
            // "@context". Every setter stores into Globals, so Globals is created first.
            Environment = environment;
            Subject = subject;
        }

        /// <summary>
        /// The environment to use for rules engine requests.
        /// Will set the @context global to the return value of
        /// Environment.GetRuleContext.
        /// </summary>
        public Environment Environment
        {
            get { return _environment; }

            set
            {
                _environment = value;

                // This is set as a global that can be referenced in rules expression:
                // e.g. @context = GetContext
                Globals["environment"] = _environment;
                // Converts the enum to a bitmask. For example, Both becomes 3.
                RuleContext = _environment.GetRuleContext().MapSecurityRulesContext();
            }
        }

        /// <summary>
        /// An object containing global objects to use in rule evaluation.
        /// </summary>
        public Dictionary<string, object> Globals { get; }

        /// <summary>
        /// The value of the environment's rule context.
        /// </summary>
        public long RuleContext
        {
            get { return _ruleContext; }
            set
            {
                _ruleContext = value;
                Globals["@context"] = _ruleContext;
            }
        }

        /// <summary>
        /// The resource to determine access for.
        /// </summary>
        public IResourceObject Resource
        {
            get { return _resource; }
            set
            {
                _resource = value;
                Globals["resource"] = _resource;
            }
        }

        /// <summary>
        /// The subject to determine access for.
        /// </summary>
        public T Subject
        {
            get { return _subject; }
            set
            {
                _subject = value;
                // The global's key depends on the subclass (security, license or sync), so rules
                // reference the subject under that name.
                Globals[_subjectKey] = _subject;
            }
        }

        public Type GetResourceType()
        {
            if (_resourceClassType != null)
            {
                return _resourceClassType;
            }

            if (_resource == null)
            {
                // Reached only when the constructor was given an interface and Resource is still
                // null.
                throw new InvalidOperationException("The resource type cannot used since the type is an interface and the resource has not been set.");
            }

            // Cached, so a later Resource of another concrete class still reports the first type.
            _resourceClassType = _resource.GetType();
            return _resourceClassType;
        }

        private string GetResourceTypeName()
        {
            // The type name is computed once and then reused for every later resource key.
            return _resourceTypeName ??
                   (_resourceTypeName = ResourceKey.GetResourceTypeNamePoco(ModelRegistry.ModelRegistryWrapper, GetResourceType()));
        }

        public string GetResourceKey()
        {
            return ResourceKey.GetResourceKey(_resource, GetResourceTypeName());
        }

        public override bool Equals(object obj)
        {
            // We can safely typecast as base class due to limitation of
            // constructor to RuleEngineParameters
            var parameters = obj as RuleEngineParameters<T>;

            if (parameters == null) return false;

            // Throws when either side has no Subject or Resource set. Equality and hashing use the
            // same four values.
            return parameters.Subject.ID == Subject.ID &&
                    parameters.Environment.Equals(Environment) &&
                    parameters.Resource.ID.Equals(Resource.ID) &&
                    parameters.RuleContext == RuleContext;
        }

        public override int GetHashCode()
        {
            // Inspired by http://stackoverflow.com/a/263416
            return
                (Environment.GetHashCode().AsInvariant() 
                 + Subject.ID.ToString() + Resource.ID.ToString() + RuleContext.AsInvariant()).GetHashCode();
        }
    }

    public class SecurityRuleEngineParameters : RuleEngineParameters<User>
    {
        public SecurityRuleEngineParameters(User user, Type resourceType, Environment environment) :
            base(user, resourceType, environment, SecurityConstants.SecurityRulesEngineConfiguration.SubjectName)
        {
        }
    }

    public class LicenseRuleEngineParameters : RuleEngineParameters<User>
    {
        public LicenseRuleEngineParameters(User user, Type resourceType, Environment environment) :
            base(user, resourceType, environment, SecurityConstants.LicenseRulesEngineConfiguration.SubjectName)
        {
        }
    }

    public class SyncRuleEngineParameters : RuleEngineParameters<ServerNodeConfiguration>
    {
        public SyncRuleEngineParameters(ServerNodeConfiguration serverNodeConfiguration, Type resourceType, Environment environment) :
            base(serverNodeConfiguration, resourceType, environment, SecurityConstants.SyncRulesEngineConfiguration.SubjectName)
        {
        }
    }
}
