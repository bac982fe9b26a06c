/*
 * Holds shared names for the rules engine: the root admin role, rule categories, rule kinds, and
 * the privilege masks. It also holds one RulesEngineContextSettings per category. Each settings
 * object pairs its category with the name and type of the subject that rules see. It also carries
 * a map from each action name to its numeric value, built from that category's action helper when
 * the type initializes.
 */
using System;
using System.Linq;
using Garvovex.RulesEngine;
using Repository.Domain;
using Repository.Domain.Model;
using Repository.Domain.Util;

namespace Repository.Core.Security
{
    public static class SecurityConstants
    {
        public const string CUSTOM_PROPERTY_PREFIX            = "@";
        public const string ROOT_ADMIN_ROLE_NAME              = "RootAdmin";
        /// <summary>
        /// A mask with the low 32 bits set (4294967295), stored in a long; NO_PRIVILEGES is the
        /// empty mask.
        /// </summary>
        public const long   ALL_PRIVILEGES                    = UInt32.MaxValue;
        public const long   NO_PRIVILEGES                     = 0;

        public const string RULE_CATEGORY_SECURITY            = "Security";
        public const string RULE_CATEGORY_LICENSE             = "License";
        public const string RULE_CATEGORY_SYNC                = "Sync";
        public const string RULE_CATEGORY_GENERIC             = "Generic";

        public const string GENERIC_RULE_SUBCATEGORY_SYSTEM_NOTIFICATION = "SystemNotification";

        public const string READONLY_RULE                     = "ReadOnly";
        public const string DEFAULT_RULE                      = "Default";
        public const string CUSTOM_RULE                       = "Custom";

        public const string QMCSECTION_CERTIFICATES           = "GARVORASection_Certificates";

        /// <summary>
        /// Security rules evaluate a User subject named user. The map keys are the action names
        /// from ToString, and the values are those actions cast to long.
        /// </summary>
        public static RulesEngineContextSettings SecurityRulesEngineConfiguration =
            new RulesEngineContextSettings(RULE_CATEGORY_SECURITY, "user", typeof (User),
                SecurityActionHelper.AllActions.ToDictionary(t => t.ToString(), t => (long) t), ModelRegistry.ModelRegistryWrapper);

        /// <summary>
        /// License rules use the same user subject as security rules but take their actions from
        /// LicenseActionHelper.
        /// </summary>
        public static RulesEngineContextSettings LicenseRulesEngineConfiguration =
            new RulesEngineContextSettings(RULE_CATEGORY_LICENSE, "user", typeof(User),
                LicenseActionHelper.AllActions.ToDictionary(t => t.ToString(), t => (long)t),
                ModelRegistry.ModelRegistryWrapper);

	    /// <summary>
	    /// Sync rules name their subject node and type it as ServerNodeConfiguration instead of
	    /// User.
	    /// </summary>
	    public static RulesEngineContextSettings SyncRulesEngineConfiguration =
		    new RulesEngineContextSettings(RULE_CATEGORY_SYNC, "node", typeof (ServerNodeConfiguration),
			    SyncActionHelper.AllActions.ToDictionary(t => t.ToString(), t => (long) t), ModelRegistry.ModelRegistryWrapper);

        /// <summary>
        /// Generic rules name their subject "subject" and pass no subject type.
        /// </summary>
        public static RulesEngineContextSettings GenericRulesEngineConfiguration =
            new RulesEngineContextSettings(RULE_CATEGORY_GENERIC, "subject", null, 
                GenericRuleActionHelper.AllActions.ToDictionary(t => t.ToString(), t => (long)t), ModelRegistry.ModelRegistryWrapper);
	}
}
