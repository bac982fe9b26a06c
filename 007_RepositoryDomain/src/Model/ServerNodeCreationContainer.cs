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
	/// A server node creation container.
	/// </summary>
	[DataContract]
	[Resource(Name="ServerNodeCreationContainer", FullName="ServerNodeCreationContainer", Operations=Operations.All)]
	public class ServerNodeCreationContainer : AbstractSchemaPathObject
	{
		/// <summary>
		/// A server node configuration that can be activated from the shared persistence.
		/// </summary>
		[DataMember(Name="configuration", IsRequired=false)]
		public virtual ServerNodeConfiguration Configuration { get; set; }

		/// <summary>
		/// Base constructor.
		/// </summary>
		public ServerNodeCreationContainer()
		{
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		public ServerNodeCreationContainer(IRepositoryObject repositoryObject) : this(populateExtensively:false)
		{
			// Configuration stays null unless copied or pre-populated, since the base constructor
			// leaves it unset.
			this.Copy(repositoryObject, this);
		
		}

		/// <summary>
		/// Pre-populating constructor.
		/// </summary>
		public ServerNodeCreationContainer(bool populateExtensively) : this()
		{
			// Init does nothing with false.
			Init(initOptional:false);
			if (populateExtensively)
			{ 
				// Only the extensive option creates a sample configuration.
				Configuration = new ServerNodeConfiguration();
			}
		}


		/// <summary>
		/// Helper method to initialize optional complex type instances.
		/// </summary>
		public void Init(bool initOptional) 
		{
		}
	}
}
