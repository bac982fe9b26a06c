namespace Repository.Domain.Model
{
	using global::Repository.Domain.Attributes;
	using global::Repository.Domain.Model.Interfaces;
	using System;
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
	[Resource(Name="ServerNodeResultContainer", FullName="ServerNodeResultContainer", Operations=Operations.All)]
	public class ServerNodeResultContainer : AbstractSchemaPathObject
	{
		/// <summary>
		/// A server node configuration that can be activated from the shared persistence.
		/// </summary>
		[DataMember(Name="configuration", IsRequired=false)]
		public virtual ServerNodeConfiguration Configuration { get; set; }

		/// <summary>
		/// ID of repository service configuration.
		/// </summary>
		[DataMember(Name="repositoryServiceID", IsRequired=false)]
		public System.Guid RepositoryServiceID { get; set; }

		/// <summary>
		/// ID of engine service configuration.
		/// </summary>
		[DataMember(Name="engineServiceID", IsRequired=false)]
		public System.Guid EngineServiceID { get; set; }

		/// <summary>
		/// ID of proxy service configuration.
		/// </summary>
		[DataMember(Name="proxyServiceID", IsRequired=false)]
		public System.Guid ProxyServiceID { get; set; }

		/// <summary>
		/// ID of scheduler service configuration.
		/// </summary>
		[DataMember(Name="schedulerServiceID", IsRequired=false)]
		public System.Guid SchedulerServiceID { get; set; }

		/// <summary>
		/// ID of printing service configuration.
		/// </summary>
		[DataMember(Name="printingServiceID", IsRequired=false)]
		public System.Guid PrintingServiceID { get; set; }

		/// <summary>
		/// Base constructor.
		/// </summary>
		public ServerNodeResultContainer()
		{
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		public ServerNodeResultContainer(IRepositoryObject repositoryObject) : this(populateExtensively:false)
		{
			// All service IDs stay the zero Guid and Configuration stays null until copied or set.
			this.Copy(repositoryObject, this);
		
		}

		/// <summary>
		/// Pre-populating constructor.
		/// </summary>
		public ServerNodeResultContainer(bool populateExtensively) : this()
		{
			// Init does nothing with false.
			Init(initOptional:false);
			if (populateExtensively)
			{ 
				// Only the configuration gets a sample instance; the ID fields keep zero Guids.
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
