using System.Data.Entity.ModelConfiguration;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Repository.Domain.Attributes;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Repository.Domain.Model.Interfaces;
using Garvovex.Sense.ExtendedFramework.Extensions;
using System.Data.Entity;
using Repository.Domain.Logging;
using System.Data.Entity.Infrastructure;
using Repository.Domain.Exceptions;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.RulesEngine;

namespace Repository.Domain.Model
{
	/// <summary>
	/// Parameters used to preview the new rule impact.
	/// </summary>
	[DataContract]
	[Resource(Name = "AuditPreviewParameters", FullName = "AuditPreviewParameters", Operations = Operations.All)]
	public partial class AuditPreviewParameters : AbstractSchemaPathObject
	{    
		/// <summary>
		/// The resource type to audit. For example, to return the audit information for all apps, you would enter "App". You can get the list of valid resource types using GET /v1/resourcetypes.
		/// </summary>
		[DataMember(Name ="resourceType")]
		public string ResourceType { get; set; }
        
		/// <summary>
		/// LDAP filter expression used to filter resources to audit against
		/// </summary>
		[DataMember(Name ="resourceFilter")]
		public string ResourceFilter { get; set; }
        
		/// <summary>
		/// LDAP filter expression to filter subjects to audit for
		/// </summary>
		[DataMember(Name ="userFilter")]
		public string UserFilter { get; set; }
        
		/// <summary>
		/// JSON-formatted string of name-value pairs representing environment attributes to use for the rule application.
		/// </summary>
		[DataMember(Name ="environmentAttributes")]
		public string EnvironmentAttributes { get; set; }
        
		/// <summary>
		/// The rule's condition.
		/// </summary>
		[DataMember(Name ="ruleConditions")]
		public string RuleConditions { get; set; }
        
		/// <summary>
		/// An integer bitmask representing the actions to check. See the Actions enumeration for exact values.<br/>
		/// For example, to check *read* and *update* privileges, use 3 as the actions parameter value.
		/// </summary>
		[DataMember(Name ="actions")]
		public long Actions { get; set; }
        
		/// <summary>
		/// Used for pagination. Accepts an integer value indicating the number of resources to skip before returning results.
		/// </summary>
		[DataMember(Name ="userSkip")]
		public int UserSkip { get; set; }
        
		/// <summary>
		/// Used for pagination. Accepts an integer value indicating the maximum number of resources to include in the return.
		/// </summary>
		[DataMember(Name ="userTake")]
		public int UserTake { get; set; }
        
		/// <summary>
		/// Used for pagination. Accepts an integer value indicating the number of resources to skip before returning results.
		/// </summary>
		[DataMember(Name ="resourceSkip")]
		public int ResourceSkip { get; set; }
        
		/// <summary>
		/// Used for pagination. Accepts an integer value indicating the maximum number of resources to include in the return.
		/// </summary>
		[DataMember(Name ="resourceTake")]
		public int ResourceTake { get; set; }

        #region Constructors

        /// <summary>
        /// All strings default to "" and all paging counts to 0.
        /// </summary>
        public AuditPreviewParameters()
		{
            ResourceType = "";
            ResourceFilter = "";
            UserFilter = "";
            EnvironmentAttributes = "";
            // An empty condition is the default; the rule preview needs a caller to supply the
            // conditions.
            RuleConditions = "";
            UserSkip = 0;
            UserTake = 0;
            ResourceSkip = 0;
            // Actions is not set here, so it keeps its language default of zero, meaning no action
            // bits are set.
            ResourceTake = 0;

		}

		/// <summary>
		/// Defaults are set first, then the stored item's values are copied over them.
		/// </summary>
		public AuditPreviewParameters(IRepositoryObject repositoryObject) : this(false)
		{
			Copy(repositoryObject, this);
		}

		/// <summary>
		/// This type has no navigation objects, so the flag has no effect.
		/// </summary>
		public AuditPreviewParameters(bool populateExtensively) : this()
		{
			Init(false);
        }

		#endregion Constructors

		#region Init methods

			/// <summary>
			/// Empty body; the call in the constructor has no effect.
			/// </summary>
			public void Init(bool initOptional)
			{
			}


		#endregion Init methods

		#region Navigation properties




		#endregion Navigation properties

		#region Navigation properties representation

		#region GetNavigationUris
				#endregion GetNavigationUris

        #endregion Navigation properties representation

    }
}
