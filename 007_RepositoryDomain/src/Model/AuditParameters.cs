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
	/// Parameters used to limit the scope of an audit request.
	/// </summary>
	[DataContract]
	[Resource(Name = "AuditParameters", FullName = "AuditParameters", Operations = Operations.All)]
	public partial class AuditParameters : AbstractSchemaPathObject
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
        
		/// <summary>
		/// Indicate if rule that don't grant privileges should be included in the audit output.
		/// </summary>
		[DataMember(Name ="includeNonGrantingRules")]
		public bool IncludeNonGrantingRules { get; set; }

        #region Constructors

        /// <summary>
        /// All filters start empty and every skip and take count starts at zero.
        /// </summary>
        public AuditParameters()
		{
            ResourceType = "";
            ResourceFilter = "";
            UserFilter = "";
            EnvironmentAttributes = "";
            UserSkip = 0;
            // The take counts default to zero, so what a zero take means is left to the code that
            // reads these parameters.
            UserTake = 0;
            ResourceSkip = 0;
            ResourceTake = 0;
            // Rules that grant nothing are left out unless a caller sets this to true.
            IncludeNonGrantingRules = false;

		}

		/// <summary>
		/// Starts from the defaults above, then copies the stored item over them.
		/// </summary>
		public AuditParameters(IRepositoryObject repositoryObject) : this(false)
		{
			Copy(repositoryObject, this);
		}

		/// <summary>
		/// There are no navigation objects here, so the flag is ignored.
		/// </summary>
		public AuditParameters(bool populateExtensively) : this()
		{
			Init(false);
        }

		#endregion Constructors

		#region Init methods

			/// <summary>
			/// Empty body; it exists only so every constructor has a common Init call.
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
