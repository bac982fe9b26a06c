namespace Repository.Domain.Model
{
	using global::Repository.Domain.Attributes;
	using global::Repository.Domain.Model.Interfaces;
	using System.CodeDom.Compiler;
	using System.ComponentModel.DataAnnotations;
	using System.Diagnostics.CodeAnalysis;
	using System.Linq;
	using System.Linq.Expressions;
	using System.Runtime.Serialization;
	using System.Security.Principal;
	using Newtonsoft.Json;
	using Newtonsoft.Json.Converters;
	using Newtonsoft.Json.Linq;
	using Newtonsoft.Json.Schema;
	using Newtonsoft.Json.Serialization;


	/// <summary>
	/// A set of privileges on a resource, when combined with other privileges make a privilege set for that resource.
	/// </summary>
	[DataContract]
	[Resource(Name="ResourcePrivileges", FullName="ResourcePrivileges", Operations=Operations.All)]
	public class ResourcePrivileges : AbstractSchemaPathObject
	{
		/// <summary>
		/// The resource this privilege set belongs to.
		/// </summary>
		[DataMember(Name="resource", IsRequired=false)]
		[Garvovex.Sense.ExtendedFramework.Attributes.InCondensed]
		public string Resource { get; set; }

		/// <summary>
		/// Specifies if it's possible to create the associated resource type.
		/// </summary>
		[DataMember(Name="canCreate", IsRequired=false)]
		[Garvovex.Sense.ExtendedFramework.Attributes.InCondensed]
		public bool CanCreate { get; set; }

		/// <summary>
		/// Base constructor.
		/// </summary>
		public ResourcePrivileges()
		{
			// Resource defaults to an empty string so a new instance never carries a null
			// resource; CanCreate defaults to false.
			this.Resource = "";
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		public ResourcePrivileges(IRepositoryObject repositoryObject) : this(populateExtensively:false)
		{
			// Copy runs after the defaults, so source values win over the empty string.
			this.Copy(repositoryObject, this);
		
		}

		/// <summary>
		/// Pre-populating constructor.
		/// </summary>
		public ResourcePrivileges(bool populateExtensively) : this()
		{
			// Nothing here has child objects, so pre-population adds nothing beyond the defaults.
			Init(initOptional:false);
		}


		/// <summary>
		/// Helper method to initialize optional complex type instances.
		/// </summary>
		public void Init(bool initOptional) 
		{
		}
	}
}
