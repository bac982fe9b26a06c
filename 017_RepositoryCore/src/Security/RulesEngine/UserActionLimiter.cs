/*
 * Narrows security actions according to the license context of the request environment. Both
 * public methods first map the environment to a limiter type. The Unit and Analyzer contexts
 * select the Analyzer limits, and every other context selects None, which restricts nothing. Under
 * Analyzer, the registered full name of the resource type picks a fixed action set: apps get Read,
 * Publish and Fetch; app objects get all actions only for snapshots, bookmarks and stories,
 * otherwise Read; OdagLink and OdagLinkUsage get Read; all other types are unrestricted.
 */
using System.Diagnostics.CodeAnalysis;
using Garvovex.RulesEngine.Interfaces;
using Garvovex.Sense.Communication.Communication.Security;
using Repository.Domain;
using Repository.Domain.Model;

namespace Repository.Core.Security.RulesEngine
{
    [SuppressMessage("ReSharper", "SwitchStatementMissingSomeCases")]
    internal class UserActionLimiter:IUserActionLimiter
    {
        /// <summary>
        /// None means unrestricted. Analyzer applies the per-type table in AnalyzerAllowedActions.
        /// </summary>
        enum LimiterType
        {
            None,
            Analyzer
        }

        /// <summary>
        /// Returns the allowed set as a bitmask, using the resourceType given by the caller rather
        /// than the runtime type of the resource.
        /// </summary>
        public long AllowedPrivileges(System.Type resourceType, IResourceObject resource, Environment environment)
        {
            var limiterType = ActionLimiterType(environment);
            switch (limiterType)
            {
                case LimiterType.None:
                    return (long)SecurityActions.All;
                default:
                    return GetAllowedPrivileges(limiterType, resourceType, resource);
            }
        }

        /// <summary>
        /// Intersects the requested actions with the allowed set, so this can only clear bits.
        /// Example: under Analyzer, Read|Update on an "App" gives Read. When a limiter applies, the
        /// type comes from resource.GetType(), so resource must not be null.
        /// </summary>
        public SecurityActions RemoveProhibitedActions(SecurityActions actions, IResourceObject resource, Environment environment)
        {
            var limiterType = ActionLimiterType(environment);
            switch (limiterType)
            {
                case LimiterType.None:
                    return actions;
                default:
                    return actions & GetAllowedActions(limiterType, resource.GetType(), resource);
            }
        }

        private LimiterType ActionLimiterType(Environment environment)
        {
            var licenseContext = environment.GetLicenseContext();
            switch (licenseContext)
            {
                // The Unit and Analyzer license contexts share the same limits.
                case SecurityHeaderHelper.LicenseContextEnum.Unit:
                case SecurityHeaderHelper.LicenseContextEnum.Analyzer:
                    return LimiterType.Analyzer;
                default:
                    return LimiterType.None;
            }
        }

        private static long GetAllowedPrivileges(LimiterType limiterType, System.Type resourceType,
            IResourceObject resource)
        {
            return (long)GetAllowedActions(limiterType, resourceType, resource);
        }

        private static SecurityActions GetAllowedActions(LimiterType limiterType, System.Type resourceType,
            IResourceObject resource)
        {
            string resourceTypeName;
            // Any exception from the type-name lookup results in no restriction.
            try
            {
                resourceTypeName = ModelRegistry.LookupResourceFullName(resourceType);
            }
            catch
            {
                return SecurityActions.All;
            }

            if (limiterType == LimiterType.Analyzer)
            {
                return AnalyzerAllowedActions(resourceTypeName, resource);
            }

            return SecurityActions.All;
        }

        private static SecurityActions AnalyzerAllowedActions(string resourceTypeName, IResourceObject resource)
        {
            switch (resourceTypeName)
            {
                case "App":
                    return SecurityActions.Read | SecurityActions.Publish | SecurityActions.Fetch;
                case "App.Object":
                    // If the resource is null or not an AppObject, type is null and falls through
                    // to the default, Read.
                    string type = (resource as AppObject)?.ObjectType;
                    switch (type)
                    {
                        // Only these three object types keep full actions; every other object type
                        // is read-only.
                        case "snapshot":
                        case "bookmark":
                        case "story":
                            return SecurityActions.All;
                        default:
                            return SecurityActions.Read;
                    }
                case "OdagLink":
                case "OdagLinkUsage":
                    return SecurityActions.Read;
                default:
                    return SecurityActions.All;
            }
        }
    }
}
