namespace Repository.Domain.Model
{
	using global::Repository.Domain.Attributes;
	using global::Repository.Domain.Model.Interfaces;
	using System;
	using System.CodeDom.Compiler;
	using System.Collections.Generic;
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
	/// A server node registration container, containing the configurations to save to the shared persistence.
	/// </summary>
	[DataContract]
	[Resource(Name="ServerNodeRegistrationContainer", FullName="ServerNodeRegistrationContainer", Operations=Operations.All)]
	public class ServerNodeRegistrationContainer : AbstractSchemaPathObject
	{
		/// <summary>
		/// The configuration describing how this node should be deployed, as a RIM node.
		/// </summary>
		[DataMember(Name="rimNodeConfiguration", IsRequired=false)]
		public virtual ServerNodeConfiguration RimNodeConfiguration { get; set; }

		/// <summary>
		/// The configuration describing how this node should be deployed, as a central node.
		/// </summary>
		[DataMember(Name="centralNodeConfiguration", IsRequired=false)]
		public virtual ServerNodeConfiguration CentralNodeConfiguration { get; set; }

		/// <summary>
		/// A list of server node configurations that should be saved to the shared persistence.
		/// </summary>
		[DataMember(Name="serverNodeConfigurations", IsRequired=false)]
		public virtual List<ServerNodeConfiguration> ServerNodeConfigurations { get; set; }

		/// <summary>
		/// A list of tags to use on the nodes.
		/// </summary>
		[DataMember(Name="tags", IsRequired=false)]
		public virtual List<Tag> Tags { get; set; }

		/// <summary>
		/// A list of custom property definitions to use for the nodes.
		/// </summary>
		[DataMember(Name="customPropertyDefinitions", IsRequired=false)]
		public virtual List<CustomPropertyDefinition> CustomPropertyDefinitions { get; set; }

		/// <summary>
		/// Optional repository service configuration to be used when saving the nodes.
		/// </summary>
		[DataMember(Name="repositoryService", IsRequired=false)]
		public virtual RepositoryService RepositoryService { get; set; }

		/// <summary>
		/// Optional engine service configuration to be used when saving the nodes.
		/// </summary>
		[DataMember(Name="engineService", IsRequired=false)]
		public virtual EngineService EngineService { get; set; }

		/// <summary>
		/// Optional proxy service configuration to be used when saving the nodes.
		/// </summary>
		[DataMember(Name="proxyService", IsRequired=false)]
		public virtual ProxyService ProxyService { get; set; }

		/// <summary>
		/// Optional printing service configuration to be used when saving the nodes.
		/// </summary>
		[DataMember(Name="printingService", IsRequired=false)]
		public virtual PrintingService PrintingService { get; set; }

		/// <summary>
		/// Optional scheduler service configuration to be used when saving the nodes.
		/// </summary>
		[DataMember(Name="schedulerService", IsRequired=false)]
		public virtual SchedulerService SchedulerService { get; set; }

		/// <summary>
		/// Optional list of virtual proxies configuration to be saved.
		/// </summary>
		[DataMember(Name="virtualProxies", IsRequired=false)]
		public virtual List<VirtualProxyConfig> VirtualProxies { get; set; }

		/// <summary>
		/// A list of system rules to be saved.
		/// </summary>
		[DataMember(Name="systemRules", IsRequired=false)]
		public virtual List<SystemRule> SystemRules { get; set; }

		/// <summary>
		/// A list of service accounts and their roles to be saved.
		/// </summary>
		[DataMember(Name="serviceAccounts", IsRequired=false)]
		public virtual List<User> ServiceAccounts { get; set; }

		/// <summary>
		/// Configuration objects that go with the node (merge fields, site security, user lock, audit and document
		/// location configurations), the security rules to upsert, further custom properties, extensions and imported
		/// apps and content libraries, and the IDs of the default configuration objects to sync.
		/// </summary>
		[DataMember(Name="mergeFields", IsRequired=false)]
		public virtual List<MergeField> MergeFields { get; set; }

		[DataMember(Name="defaultSiteSecurityConfiguration", IsRequired=false)]
		public virtual DefaultSiteSecurityConfiguration DefaultSiteSecurityConfiguration { get; set; }

		[DataMember(Name="userLockConfigurations", IsRequired=false)]
		public virtual List<UserLockConfiguration> UserLockConfigurations { get; set; }

		[DataMember(Name="auditConfigurations", IsRequired=false)]
		public virtual List<AuditConfiguration> AuditConfigurations { get; set; }

		[DataMember(Name="documentLocationConfigurations", IsRequired=false)]
		public virtual List<DefaultConfigurationObject> DocumentLocationConfigurations { get; set; }

		[DataMember(Name="ruleContainer", IsRequired=false)]
		public virtual RegistrationRuleContainer RuleContainer { get; set; }

		[DataMember(Name="customProperties", IsRequired=false)]
		public virtual List<CustomPropertyDefinition> CustomProperties { get; set; }

		[DataMember(Name="extensions", IsRequired=false)]
		public virtual List<Extension> Extensions { get; set; }

		[DataMember(Name="fullAppImports", IsRequired=false)]
		public virtual List<App> FullAppImports { get; set; }

		[DataMember(Name="appImports", IsRequired=false)]
		public virtual List<App> AppImports { get; set; }

		[DataMember(Name="contentLibraryImports", IsRequired=false)]
		public virtual List<ContentLibrary> ContentLibraryImports { get; set; }

		[DataMember(Name="defaultConfigurationObjectIds", IsRequired=false)]
		public virtual List<Guid> DefaultConfigurationObjectIds { get; set; }

		/// <summary>
		/// Base constructor.
		/// </summary>
		public ServerNodeRegistrationContainer()
		{
			// Every list member starts empty so callers can add to it without null checks.
			this.ServerNodeConfigurations = new List<ServerNodeConfiguration>();
			this.Tags = new List<Tag>();
			this.CustomPropertyDefinitions = new List<CustomPropertyDefinition>();
			this.VirtualProxies = new List<VirtualProxyConfig>();
			this.SystemRules = new List<SystemRule>();
			// Single-service members and the two node configurations are not set here and stay
			// null, marking them as not supplied.
			this.ServiceAccounts = new List<User>();
			this.MergeFields = new List<MergeField>();
			this.UserLockConfigurations = new List<UserLockConfiguration>();
			this.AuditConfigurations = new List<AuditConfiguration>();
			this.DocumentLocationConfigurations = new List<DefaultConfigurationObject>();
			this.RuleContainer = new RegistrationRuleContainer();
			this.CustomProperties = new List<CustomPropertyDefinition>();
			this.Extensions = new List<Extension>();
			this.FullAppImports = new List<App>();
			this.AppImports = new List<App>();
			this.ContentLibraryImports = new List<ContentLibrary>();
			this.DefaultConfigurationObjectIds = new List<Guid>();
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		public ServerNodeRegistrationContainer(IRepositoryObject repositoryObject) : this(populateExtensively:false)
		{
			// Copy runs after the empty lists exist and replaces them with the source values.
			this.Copy(repositoryObject, this);
		
		}

		/// <summary>
		/// Pre-populating constructor.
		/// </summary>
		public ServerNodeRegistrationContainer(bool populateExtensively) : this()
		{
			// Init with false leaves the optional service configurations null.
			Init(initOptional:false);
			if (populateExtensively)
			{ 
				// Pre-population fills every member: both node configurations, one entry in each
				// list and one of each service, so the whole object graph is non-null.
				RimNodeConfiguration = new ServerNodeConfiguration();
				CentralNodeConfiguration = new ServerNodeConfiguration();
				ServerNodeConfigurations.Add(new ServerNodeConfiguration());
				Tags.Add(new Tag());
				CustomPropertyDefinitions.Add(new CustomPropertyDefinition());
				// These services are documented as optional; they are created here only for the
				// sample instance.
				RepositoryService = new RepositoryService();
				EngineService = new EngineService();
				ProxyService = new ProxyService();
				PrintingService = new PrintingService();
				SchedulerService = new SchedulerService();
				VirtualProxies.Add(new VirtualProxyConfig());
				SystemRules.Add(new SystemRule());
				ServiceAccounts.Add(new User());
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
