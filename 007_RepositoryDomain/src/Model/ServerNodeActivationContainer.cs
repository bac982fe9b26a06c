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
	/// A server node activation container.
	/// </summary>
	[DataContract]
	[Resource(Name="ServerNodeActivationContainer", FullName="ServerNodeActivationContainer", Operations=Operations.All)]
	public class ServerNodeActivationContainer : AbstractSchemaPathObject
	{
		/// <summary>
		/// The ID of the RIM node configuration to activate with.
		/// </summary>
		[DataMember(Name="rimNodeConfigurationId", IsRequired=false)]
		[Garvovex.Sense.ExtendedFramework.Attributes.InCondensed]
		public Guid RimNodeConfigurationId { get; set; }

		/// <summary>
		/// The host name of the RIM node to activate on.
		/// 	Will be ignored if the central node option is chosen.
		/// </summary>
		[DataMember(Name="rimNodeHostName", IsRequired=false)]
		[Garvovex.Sense.ExtendedFramework.Attributes.InCondensed]
		public string RimNodeHostName { get; set; }

		/// <summary>
		/// The host name of the central node to activate on.
		/// 	If left empty or null, the RIM node will be used for activation.
		/// </summary>
		[DataMember(Name="centralNodeHostName", IsRequired=false)]
		[Garvovex.Sense.ExtendedFramework.Attributes.InCondensed]
		public string CentralNodeHostName { get; set; }

		/// <summary>
		/// Base constructor.
		/// </summary>
		public ServerNodeActivationContainer()
		{
			// Both host names default to empty. An empty CentralNodeHostName is documented to mean
			// the RIM node is used for activation.
			this.RimNodeHostName = "";
			// Setting any central host name here makes RimNodeHostName ignored, per the member's
			// own description.
			this.CentralNodeHostName = "";
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		public ServerNodeActivationContainer(IRepositoryObject repositoryObject) : this(populateExtensively:false)
		{
			// Copy runs after the defaults, so a copied central host name decides which node is
			// used.
			this.Copy(repositoryObject, this);
		
		}

		/// <summary>
		/// Pre-populating constructor.
		/// </summary>
		public ServerNodeActivationContainer(bool populateExtensively) : this()
		{
			// No child objects; RimNodeConfigurationId stays the zero Guid unless set.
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
