using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Dynamic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using System.Xml.XPath;
using Newtonsoft.Json;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;
using Repository.Domain.Attributes;
namespace Repository.Domain.Model
{
	/// <summary>
	/// Class Tag. A tag used to label and categorize other repository objects.

	/// </summary>
	[Attributes.Resource(Name="Tag", FullName="Tag",Operations =Attributes.Operations.All)]
	[AllowedSecurityActions(15L)]
	[DataContract]
	public class Tag : AbstractRepositoryRootObject
		, ICopyable<Tag>
		, IValidatable<Tag>
		,IRebuildableEntity
	{
		#region Fields

		private InnerTag innerObj;

		/// <summary>
		/// The cache reference lives on the inner object, so any Tag that shares an inner object
		/// also shares its cache.
		/// </summary>
		private ICachedEntity _cache{get{return innerObj._cache;}set{innerObj._cache = value;}}

		/// <summary>
		/// Checks the inner object for mutability.

		/// </summary>
		/// <exception cref="System.InvalidOperationException">Immutable object is not abled to be updated.</exception>
		public void CheckIsMutable()
		{
			// Throws for instances produced by ToImmutable. Callers that need to write must obtain
			// one through ToMutable first.
			if(innerObj.Immutable)throw new InvalidOperationException("Immutable object is not abled to be updated.");
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the unique ID of the object. If the value is null, an ID value will 
		/// be assigned when the object is added to the repository
		/// </summary>
		/// <value>The unique record identifier.</value>
		[StandardProperty]
		[Key]
		[InCondensed]
		[DataMember(Name="id")]
		public override System.Guid ID 
		{ 
			get
			{
				return innerObj.ID;
			}
			set
			{
				if(innerObj==null)innerObj=new InnerTag();
				// This is copy-on-write. An immutable inner object is swapped for a mutable copy
				// before the write, so a cached instance shared by other Tags is never changed.
				// The getter relies on innerObj already being set and throws
				// NullReferenceException if it is not.
				if(innerObj.Immutable)innerObj=innerObj.ToMutable();
				innerObj.ID=value;
			}
		}

		/// <summary>
		/// Gets or sets the date this object was initially created.
		/// </summary>
		/// <value>Date created.</value>
		[StandardProperty]
		[Required]
		[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		[DataMember(Name="createdDate")]
		public override System.DateTime CreatedDate 
		{ 
			get
			{
				return innerObj.CreatedDate;
			}
			set
			{
				if(innerObj==null)innerObj=new InnerTag();
				if(innerObj.Immutable)innerObj=innerObj.ToMutable();
				innerObj.CreatedDate=value;
			}
		}

		/// <summary>
		/// Gets or sets the date this object was last modified.
		/// </summary>
		/// <value>Date modified.</value>
		[StandardProperty]
		[Required]
		[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		[DataMember(Name="modifiedDate")]
		public override System.DateTime ModifiedDate 
		{ 
			get
			{
				return innerObj.ModifiedDate;
			}
			set
			{
				if(innerObj==null)innerObj=new InnerTag();
				if(innerObj.Immutable)innerObj=innerObj.ToMutable();
				innerObj.ModifiedDate=value;
			}
		}

		/// <summary>
		/// Gets or sets the name of the user who last modified this object.
		/// </summary>
		/// <value>Name of the modified by user.</value>
		[StandardProperty]
		[Required]
		[DefaultValue("")]
		[MaxLength]
		[DataMember(Name="modifiedByUserName")]
		public override string ModifiedByUserName 
		{ 
			get
			{
				return innerObj.ModifiedByUserName;
			}
			set
			{
				if(innerObj==null)innerObj=new InnerTag();
				if(innerObj.Immutable)innerObj=innerObj.ToMutable();
				innerObj.ModifiedByUserName=value;
			}
		}

		#region Scalar properties

		/// <summary>
		/// Gets or Sets the name of the tag.
		/// </summary>
		[InCondensed]
		[Required]
		[DefaultValue("")]
		[MaxLength(255)]
        [DataMember(Name="name")]
		public virtual System.String Name
		{
			get
			{
				return innerObj.Name;
			}
			set
			{
				if(innerObj==null)innerObj=new InnerTag();
				if(innerObj.Immutable)innerObj=innerObj.ToMutable();
				innerObj.Name=value;
			}
		}
		#endregion

		#region Navigational properties

		/// <summary>
		/// Gets or sets the list of Apps that are tagged with this tag.
		/// </summary>
		[Navigational]
		public virtual System.Collections.Generic.List<App> Apps
		{
			get
			{
				return innerObj.Apps;
			}
			set
			{
				if(innerObj==null)innerObj=new InnerTag();
				if(innerObj.Immutable)innerObj=innerObj.ToMutable();
				innerObj.Apps=value;
			}
		}		
		public void AppsIdsAddId(System.Guid id) 
		{
			// This forwards straight to the inner object without the mutability check or copy that
			// the property setters perform.
			innerObj.AppsIdsAddId(id);
		}
		public void AppsIdsDeleteId(System.Guid id) 
		{
			innerObj.AppsIdsDeleteId(id);
		}

		/// <summary>
		/// Gets or sets the list of Appobjects that are tagged with this tag.
		/// </summary>
		[Navigational]
		public virtual System.Collections.Generic.List<AppObject> AppObjects
		{
			get
			{
				return innerObj.AppObjects;
			}
			set
			{
				if(innerObj==null)innerObj=new InnerTag();
				if(innerObj.Immutable)innerObj=innerObj.ToMutable();
				innerObj.AppObjects=value;
			}
		}		
		public void AppObjectsIdsAddId(System.Guid id) 
		{
			innerObj.AppObjectsIdsAddId(id);
		}
		public void AppObjectsIdsDeleteId(System.Guid id) 
		{
			innerObj.AppObjectsIdsDeleteId(id);
		}

		/// <summary>
		/// Gets or sets the list of Contentlibrary that are tagged with this tag.
		/// </summary>
		[Navigational]
		public virtual System.Collections.Generic.List<ContentLibrary> ContentLibrarys
		{
			get
			{
				return innerObj.ContentLibrarys;
			}
			set
			{
				if(innerObj==null)innerObj=new InnerTag();
				if(innerObj.Immutable)innerObj=innerObj.ToMutable();
				innerObj.ContentLibrarys=value;
			}
		}		
		public void ContentLibrarysIdsAddId(System.Guid id) 
		{
			innerObj.ContentLibrarysIdsAddId(id);
		}
		public void ContentLibrarysIdsDeleteId(System.Guid id) 
		{
			innerObj.ContentLibrarysIdsDeleteId(id);
		}

		/// <summary>
		/// Gets or sets the list of Dataconnection that are tagged with this tag.
		/// </summary>
		[Navigational]
		public virtual System.Collections.Generic.List<DataConnection> DataConnections
		{
			get
			{
				return innerObj.DataConnections;
			}
			set
			{
				if(innerObj==null)innerObj=new InnerTag();
				if(innerObj.Immutable)innerObj=innerObj.ToMutable();
				innerObj.DataConnections=value;
			}
		}		
		public void DataConnectionsIdsAddId(System.Guid id) 
		{
			innerObj.DataConnectionsIdsAddId(id);
		}
		public void DataConnectionsIdsDeleteId(System.Guid id) 
		{
			innerObj.DataConnectionsIdsDeleteId(id);
		}

		/// <summary>
		/// Gets or sets the list of Extensions that are tagged with this tag.
		/// </summary>
		[Navigational]
		public virtual System.Collections.Generic.List<Extension> Extensions
		{
			get
			{
				return innerObj.Extensions;
			}
			set
			{
				if(innerObj==null)innerObj=new InnerTag();
				if(innerObj.Immutable)innerObj=innerObj.ToMutable();
				innerObj.Extensions=value;
			}
		}		
		public void ExtensionsIdsAddId(System.Guid id) 
		{
			innerObj.ExtensionsIdsAddId(id);
		}
		public void ExtensionsIdsDeleteId(System.Guid id) 
		{
			innerObj.ExtensionsIdsDeleteId(id);
		}

		/// <summary>
		/// Gets or sets the list of ServerNodeConfigurations that are tagged with this tag.
		/// </summary>
		[Navigational]
		public virtual System.Collections.Generic.List<ServerNodeConfiguration> ServerNodeConfigurations
		{
			get
			{
				return innerObj.ServerNodeConfigurations;
			}
			set
			{
				if(innerObj==null)innerObj=new InnerTag();
				if(innerObj.Immutable)innerObj=innerObj.ToMutable();
				innerObj.ServerNodeConfigurations=value;
			}
		}		
		public void ServerNodeConfigurationsIdsAddId(System.Guid id) 
		{
			innerObj.ServerNodeConfigurationsIdsAddId(id);
		}
		public void ServerNodeConfigurationsIdsDeleteId(System.Guid id) 
		{
			innerObj.ServerNodeConfigurationsIdsDeleteId(id);
		}

		/// <summary>
		/// Gets or sets the list of EngineServices that are tagged with this tag.
		/// </summary>
		[Navigational]
		public virtual System.Collections.Generic.List<EngineService> EngineServices
		{
			get
			{
				return innerObj.EngineServices;
			}
			set
			{
				if(innerObj==null)innerObj=new InnerTag();
				if(innerObj.Immutable)innerObj=innerObj.ToMutable();
				innerObj.EngineServices=value;
			}
		}		
		public void EngineServicesIdsAddId(System.Guid id) 
		{
			innerObj.EngineServicesIdsAddId(id);
		}
		public void EngineServicesIdsDeleteId(System.Guid id) 
		{
			innerObj.EngineServicesIdsDeleteId(id);
		}

		/// <summary>
		/// Gets or sets the list of PrintingServices that are tagged with this tag.
		/// </summary>
		[Navigational]
		public virtual System.Collections.Generic.List<PrintingService> PrintingServices
		{
			get
			{
				return innerObj.PrintingServices;
			}
			set
			{
				if(innerObj==null)innerObj=new InnerTag();
				if(innerObj.Immutable)innerObj=innerObj.ToMutable();
				innerObj.PrintingServices=value;
			}
		}		
		public void PrintingServicesIdsAddId(System.Guid id) 
		{
			innerObj.PrintingServicesIdsAddId(id);
		}
		public void PrintingServicesIdsDeleteId(System.Guid id) 
		{
			innerObj.PrintingServicesIdsDeleteId(id);
		}

		/// <summary>
		/// Gets or sets the list of ProxyServices that are tagged with this tag.
		/// </summary>
		[Navigational]
		public virtual System.Collections.Generic.List<ProxyService> ProxyServices
		{
			get
			{
				return innerObj.ProxyServices;
			}
			set
			{
				if(innerObj==null)innerObj=new InnerTag();
				if(innerObj.Immutable)innerObj=innerObj.ToMutable();
				innerObj.ProxyServices=value;
			}
		}		
		public void ProxyServicesIdsAddId(System.Guid id) 
		{
			innerObj.ProxyServicesIdsAddId(id);
		}
		public void ProxyServicesIdsDeleteId(System.Guid id) 
		{
			innerObj.ProxyServicesIdsDeleteId(id);
		}

		/// <summary>
		/// Gets or sets the list of VirtualProxyConfigs that are tagged with this tag.
		/// </summary>
		[Navigational]
		public virtual System.Collections.Generic.List<VirtualProxyConfig> VirtualProxyConfigs
		{
			get
			{
				return innerObj.VirtualProxyConfigs;
			}
			set
			{
				if(innerObj==null)innerObj=new InnerTag();
				if(innerObj.Immutable)innerObj=innerObj.ToMutable();
				innerObj.VirtualProxyConfigs=value;
			}
		}		
		public void VirtualProxyConfigsIdsAddId(System.Guid id) 
		{
			innerObj.VirtualProxyConfigsIdsAddId(id);
		}
		public void VirtualProxyConfigsIdsDeleteId(System.Guid id) 
		{
			innerObj.VirtualProxyConfigsIdsDeleteId(id);
		}

		/// <summary>
		/// Gets or sets the list of RepositoryServices that are tagged with this tag.
		/// </summary>
		[Navigational]
		public virtual System.Collections.Generic.List<RepositoryService> RepositoryServices
		{
			get
			{
				return innerObj.RepositoryServices;
			}
			set
			{
				if(innerObj==null)innerObj=new InnerTag();
				if(innerObj.Immutable)innerObj=innerObj.ToMutable();
				innerObj.RepositoryServices=value;
			}
		}		
		public void RepositoryServicesIdsAddId(System.Guid id) 
		{
			innerObj.RepositoryServicesIdsAddId(id);
		}
		public void RepositoryServicesIdsDeleteId(System.Guid id) 
		{
			innerObj.RepositoryServicesIdsDeleteId(id);
		}

		/// <summary>
		/// Gets or sets the list of ExternalProgramTasks that are tagged with this tag.
		/// </summary>
		[Navigational]
		public virtual System.Collections.Generic.List<ExternalProgramTask> ExternalProgramTasks
		{
			get
			{
				return innerObj.ExternalProgramTasks;
			}
			set
			{
				if(innerObj==null)innerObj=new InnerTag();
				if(innerObj.Immutable)innerObj=innerObj.ToMutable();
				innerObj.ExternalProgramTasks=value;
			}
		}		
		public void ExternalProgramTasksIdsAddId(System.Guid id) 
		{
			innerObj.ExternalProgramTasksIdsAddId(id);
		}
		public void ExternalProgramTasksIdsDeleteId(System.Guid id) 
		{
			innerObj.ExternalProgramTasksIdsDeleteId(id);
		}

		/// <summary>
		/// Gets or sets the list of ReloadTasks that are tagged with this tag.
		/// </summary>
		[Navigational]
		public virtual System.Collections.Generic.List<ReloadTask> ReloadTasks
		{
			get
			{
				return innerObj.ReloadTasks;
			}
			set
			{
				if(innerObj==null)innerObj=new InnerTag();
				if(innerObj.Immutable)innerObj=innerObj.ToMutable();
				innerObj.ReloadTasks=value;
			}
		}		
		public void ReloadTasksIdsAddId(System.Guid id) 
		{
			innerObj.ReloadTasksIdsAddId(id);
		}
		public void ReloadTasksIdsDeleteId(System.Guid id) 
		{
			innerObj.ReloadTasksIdsDeleteId(id);
		}

		/// <summary>
		/// Gets or sets the list of SchedulerServices that are tagged with this tag.
		/// </summary>
		[Navigational]
		public virtual System.Collections.Generic.List<SchedulerService> SchedulerServices
		{
			get
			{
				return innerObj.SchedulerServices;
			}
			set
			{
				if(innerObj==null)innerObj=new InnerTag();
				if(innerObj.Immutable)innerObj=innerObj.ToMutable();
				innerObj.SchedulerServices=value;
			}
		}		
		public void SchedulerServicesIdsAddId(System.Guid id) 
		{
			innerObj.SchedulerServicesIdsAddId(id);
		}
		public void SchedulerServicesIdsDeleteId(System.Guid id) 
		{
			innerObj.SchedulerServicesIdsDeleteId(id);
		}

		/// <summary>
		/// Gets or sets the list of UserSyncTasks that are tagged with this tag.
		/// </summary>
		[Navigational]
		public virtual System.Collections.Generic.List<UserSyncTask> UserSyncTasks
		{
			get
			{
				return innerObj.UserSyncTasks;
			}
			set
			{
				if(innerObj==null)innerObj=new InnerTag();
				if(innerObj.Immutable)innerObj=innerObj.ToMutable();
				innerObj.UserSyncTasks=value;
			}
		}		
		public void UserSyncTasksIdsAddId(System.Guid id) 
		{
			innerObj.UserSyncTasksIdsAddId(id);
		}
		public void UserSyncTasksIdsDeleteId(System.Guid id) 
		{
			innerObj.UserSyncTasksIdsDeleteId(id);
		}

		/// <summary>
		/// Gets or sets the list of SharedContents that are tagged with this tag.
		/// </summary>
		[Navigational]
		public virtual System.Collections.Generic.List<SharedContent> SharedContents
		{
			get
			{
				return innerObj.SharedContents;
			}
			set
			{
				if(innerObj==null)innerObj=new InnerTag();
				if(innerObj.Immutable)innerObj=innerObj.ToMutable();
				innerObj.SharedContents=value;
			}
		}		
		public void SharedContentsIdsAddId(System.Guid id) 
		{
			innerObj.SharedContentsIdsAddId(id);
		}
		public void SharedContentsIdsDeleteId(System.Guid id) 
		{
			innerObj.SharedContentsIdsDeleteId(id);
		}

		/// <summary>
		/// Gets or sets the list of Streams that are tagged with this tag.
		/// </summary>
		[Navigational]
		public virtual System.Collections.Generic.List<Stream> Streams
		{
			get
			{
				return innerObj.Streams;
			}
			set
			{
				if(innerObj==null)innerObj=new InnerTag();
				if(innerObj.Immutable)innerObj=innerObj.ToMutable();
				innerObj.Streams=value;
			}
		}		
		public void StreamsIdsAddId(System.Guid id) 
		{
			innerObj.StreamsIdsAddId(id);
		}
		public void StreamsIdsDeleteId(System.Guid id) 
		{
			innerObj.StreamsIdsDeleteId(id);
		}

		/// <summary>
		/// Gets or sets the list of SystemRules that are tagged with this tag.
		/// </summary>
		[Navigational]
		public virtual System.Collections.Generic.List<SystemRule> SystemRules
		{
			get
			{
				return innerObj.SystemRules;
			}
			set
			{
				if(innerObj==null)innerObj=new InnerTag();
				if(innerObj.Immutable)innerObj=innerObj.ToMutable();
				innerObj.SystemRules=value;
			}
		}		
		public void SystemRulesIdsAddId(System.Guid id) 
		{
			innerObj.SystemRulesIdsAddId(id);
		}
		public void SystemRulesIdsDeleteId(System.Guid id) 
		{
			innerObj.SystemRulesIdsDeleteId(id);
		}

		/// <summary>
		/// Gets or sets the list of Users that are tagged with this tag.
		/// </summary>
		[Navigational]
		public virtual System.Collections.Generic.List<User> Users
		{
			get
			{
				return innerObj.Users;
			}
			set
			{
				if(innerObj==null)innerObj=new InnerTag();
				if(innerObj.Immutable)innerObj=innerObj.ToMutable();
				innerObj.Users=value;
			}
		}		
		public void UsersIdsAddId(System.Guid id) 
		{
			innerObj.UsersIdsAddId(id);
		}
		public void UsersIdsDeleteId(System.Guid id) 
		{
			innerObj.UsersIdsDeleteId(id);
		}

		/// <summary>
		/// Gets or sets the list of Userdirectory that are tagged with this tag.
		/// </summary>
		[Navigational]
		public virtual System.Collections.Generic.List<UserDirectory> UserDirectorys
		{
			get
			{
				return innerObj.UserDirectorys;
			}
			set
			{
				if(innerObj==null)innerObj=new InnerTag();
				if(innerObj.Immutable)innerObj=innerObj.ToMutable();
				innerObj.UserDirectorys=value;
			}
		}		
		public void UserDirectorysIdsAddId(System.Guid id) 
		{
			innerObj.UserDirectorysIdsAddId(id);
		}
		public void UserDirectorysIdsDeleteId(System.Guid id) 
		{
			innerObj.UserDirectorysIdsDeleteId(id);
		}

		/// <summary>
		/// Gets or sets the list of WebExtensionLibrarys that are tagged with this tag.
		/// </summary>
		[Navigational]
		public virtual System.Collections.Generic.List<WebExtensionLibrary> WebExtensionLibrarys
		{
			get
			{
				return innerObj.WebExtensionLibrarys;
			}
			set
			{
				if(innerObj==null)innerObj=new InnerTag();
				if(innerObj.Immutable)innerObj=innerObj.ToMutable();
				innerObj.WebExtensionLibrarys=value;
			}
		}		
		public void WebExtensionLibrarysIdsAddId(System.Guid id) 
		{
			innerObj.WebExtensionLibrarysIdsAddId(id);
		}
		public void WebExtensionLibrarysIdsDeleteId(System.Guid id) 
		{
			innerObj.WebExtensionLibrarysIdsDeleteId(id);
		}

		/// <summary>
		/// Gets or sets the list of Widgets that are tagged with this tag.
		/// </summary>
		[Navigational]
		public virtual System.Collections.Generic.List<Widget> Widgets
		{
			get
			{
				return innerObj.Widgets;
			}
			set
			{
				if(innerObj==null)innerObj=new InnerTag();
				if(innerObj.Immutable)innerObj=innerObj.ToMutable();
				innerObj.Widgets=value;
			}
		}		
		public void WidgetsIdsAddId(System.Guid id) 
		{
			innerObj.WidgetsIdsAddId(id);
		}
		public void WidgetsIdsDeleteId(System.Guid id) 
		{
			innerObj.WidgetsIdsDeleteId(id);
		}
		#endregion

		#endregion
		#region Constructors
		
		/// <summary>
		/// Initializes a new instance of the <see cref="Tag"/> class.
		/// </summary>
		public Tag()
		{
			// This must come first. Every property setter and getter below goes through innerObj.
			innerObj = new InnerTag();
			// Set defaults
			ID=default(System.Guid);
			CreatedDate=DateTimeUtilities.SQLMinValue;
			ModifiedDate=DateTimeUtilities.SQLMinValue;
			ModifiedByUserName="";
			
			// Non-scalar defaults
			Name="" ;
			// Each relation starts as an empty list rather than null, so callers can add to it
			// without a null check.
			Apps=new System.Collections.Generic.List<App>();
			AppObjects=new System.Collections.Generic.List<AppObject>();
			ContentLibrarys=new System.Collections.Generic.List<ContentLibrary>();
			DataConnections=new System.Collections.Generic.List<DataConnection>();
			Extensions=new System.Collections.Generic.List<Extension>();
			ServerNodeConfigurations=new System.Collections.Generic.List<ServerNodeConfiguration>();
			EngineServices=new System.Collections.Generic.List<EngineService>();
			PrintingServices=new System.Collections.Generic.List<PrintingService>();
			ProxyServices=new System.Collections.Generic.List<ProxyService>();
			VirtualProxyConfigs=new System.Collections.Generic.List<VirtualProxyConfig>();
			RepositoryServices=new System.Collections.Generic.List<RepositoryService>();
			ExternalProgramTasks=new System.Collections.Generic.List<ExternalProgramTask>();
			ReloadTasks=new System.Collections.Generic.List<ReloadTask>();
			SchedulerServices=new System.Collections.Generic.List<SchedulerService>();
			UserSyncTasks=new System.Collections.Generic.List<UserSyncTask>();
			SharedContents=new System.Collections.Generic.List<SharedContent>();
			Streams=new System.Collections.Generic.List<Stream>();
			SystemRules=new System.Collections.Generic.List<SystemRule>();
			Users=new System.Collections.Generic.List<User>();
			UserDirectorys=new System.Collections.Generic.List<UserDirectory>();
			WebExtensionLibrarys=new System.Collections.Generic.List<WebExtensionLibrary>();
			Widgets=new System.Collections.Generic.List<Widget>();
			
			
			

		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Tag"/> class
		/// by copying the basic (shallow) properties of 
		/// an existing <see cref="IRepositoryObject"/> instance.
		/// Used for Inheritance support
		/// </summary>
		/// <param name="repositoryObject">The repository object.</param>
		public Tag(IRepositoryObject repositoryObject) : this (false)
		{
			// The this(false) chain runs the default constructor first, so innerObj and the empty
			// lists exist before Copy is called.
			this.Copy(repositoryObject, this);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Tag" /> class.
		/// </summary>
		/// <param name="populateExtensively">if set to <c>true</c> populate all relations.
		public Tag(bool populateExtensively):this()
		{
			// Init is always called with false here, and the flag passed to this constructor is
			// not forwarded.
			Init(false);
		}

		#endregion Constructors
		#region Copy methods

		/// <summary>
		/// Copies values from existing instance.
		/// </summary>
		/// <param name="source">Source instance</param>
		/// <param name="includeStandardProperties">if set to <c>true</c> also copy Standard Properties.
		/// <param name="includeRefsAndChildren">Include refs and children</param>
		public void CopyFrom(Tag source, bool includeStandardProperties = false,bool includeRefsAndChildren = false)
		{
			// A depth of -1 is passed when refs and children are requested and 0 otherwise. The
			// copy is written into this instance, which then acts as the target.
			source.GetScalarCopy(new ModelInstanceCache(),includeStandardProperties, includeRefsAndChildren ? -1 :0, includeRefsAndChildren ? -1 :0, this);
		}

		/// <summary>
		/// Gets a deep copy of the object - Only references and children. 
		/// No recursive search
		/// </summary>
		/// <param name="includeStandardProperties">Flag to force copy standard props</param>
		/// <param name="includeRefsAndChildren">Flag to include refs and children</param>
		/// <returns></returns>
		public Tag GetScalarCopy(bool includeStandardProperties = false,bool includeRefsAndChildren = false)
		{
			// true maps to depth -1 and false to depth 0, for both the reference depth and the
			// child depth.
			return GetScalarCopy(includeStandardProperties,includeRefsAndChildren ? -1 :0, includeRefsAndChildren ? -1 :0);
		}

		/// <summary>
		/// Gets the scalar copy.
		/// </summary>
		/// <param name="includeStandardProperties">Flag to force copy standard props</param>
		/// <param name="refDepth">The reference depth.</param>
		/// <param name="childDepth">The child depth.</param>
		/// <returns></returns>
		public Tag GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
		{
			// A fresh ModelInstanceCache is used for each call, so nothing is shared between
			// separate copy operations.
			return GetScalarCopy(new ModelInstanceCache(),includeStandardProperties, refDepth,childDepth,null);
		}

		/// <summary>
		/// Gets the scalar copy.
		/// </summary>
		/// <param name="instanceCache">Model instance cache used for populating a cross removed model graphs.</param>
		/// <param name="includeStandardProperties">Flag to force copy standard props</param>
		/// <param name="refDepth">The reference depth.</param>
		/// <param name="childDepth">The child depth.</param>
		/// <param name="target">The target.</param>
		/// <returns></returns>
		internal Tag GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth,int childDepth, Tag target = null)
		{
			// Create target if null
			var retVal = target == null ? new Tag() : target;

			// Copy standard props - if requested
			if(includeStandardProperties)
			{
				retVal.ID=this.ID;
				retVal.CreatedDate=this.CreatedDate;
				retVal.ModifiedDate=this.ModifiedDate;
				retVal.ModifiedByUserName=this.ModifiedByUserName;
			}

			// Default scalar props
			
			retVal.Name = Name;
			

			// Default to mutable and empty


			retVal.Apps=new System.Collections.Generic.List<App>();
			// These lists are always replaced with new empty ones, whatever refDepth and
			// childDepth are. Any relations already on a supplied target are cleared.
			retVal.AppObjects=new System.Collections.Generic.List<AppObject>();
			retVal.ContentLibrarys=new System.Collections.Generic.List<ContentLibrary>();
			retVal.DataConnections=new System.Collections.Generic.List<DataConnection>();
			retVal.Extensions=new System.Collections.Generic.List<Extension>();
			retVal.ServerNodeConfigurations=new System.Collections.Generic.List<ServerNodeConfiguration>();
			retVal.EngineServices=new System.Collections.Generic.List<EngineService>();
			retVal.PrintingServices=new System.Collections.Generic.List<PrintingService>();
			retVal.ProxyServices=new System.Collections.Generic.List<ProxyService>();
			retVal.VirtualProxyConfigs=new System.Collections.Generic.List<VirtualProxyConfig>();
			retVal.RepositoryServices=new System.Collections.Generic.List<RepositoryService>();
			retVal.ExternalProgramTasks=new System.Collections.Generic.List<ExternalProgramTask>();
			retVal.ReloadTasks=new System.Collections.Generic.List<ReloadTask>();
			retVal.SchedulerServices=new System.Collections.Generic.List<SchedulerService>();
			retVal.UserSyncTasks=new System.Collections.Generic.List<UserSyncTask>();
			retVal.SharedContents=new System.Collections.Generic.List<SharedContent>();
			retVal.Streams=new System.Collections.Generic.List<Stream>();
			retVal.SystemRules=new System.Collections.Generic.List<SystemRule>();
			retVal.Users=new System.Collections.Generic.List<User>();
			retVal.UserDirectorys=new System.Collections.Generic.List<UserDirectory>();
			retVal.WebExtensionLibrarys=new System.Collections.Generic.List<WebExtensionLibrary>();
			retVal.Widgets=new System.Collections.Generic.List<Widget>();
			

			return retVal;
		}

		/// <summary>
		/// Gets a copy with all properties filled.
		/// </summary>
		/// <returns><see cref="Tag"/>.</returns>
		public Tag GetFullCopy()
		{
			// The navigational lists and Privileges are assigned by reference, not cloned. Adding
			// to a list on the copy also changes this instance.
			return new Tag
			{
				ID = ID,
				CreatedDate = CreatedDate,
				ModifiedDate = ModifiedDate,
				ModifiedByUserName = ModifiedByUserName,
				
				Name = Name,
				Apps = 	Apps,
				AppObjects = 	AppObjects,
				ContentLibrarys = 	ContentLibrarys,
				DataConnections = 	DataConnections,
				Extensions = 	Extensions,
				ServerNodeConfigurations = 	ServerNodeConfigurations,
				EngineServices = 	EngineServices,
				PrintingServices = 	PrintingServices,
				ProxyServices = 	ProxyServices,
				VirtualProxyConfigs = 	VirtualProxyConfigs,
				RepositoryServices = 	RepositoryServices,
				ExternalProgramTasks = 	ExternalProgramTasks,
				ReloadTasks = 	ReloadTasks,
				SchedulerServices = 	SchedulerServices,
				UserSyncTasks = 	UserSyncTasks,
				SharedContents = 	SharedContents,
				Streams = 	Streams,
				SystemRules = 	SystemRules,
				Users = 	Users,
				UserDirectorys = 	UserDirectorys,
				WebExtensionLibrarys = 	WebExtensionLibrarys,
				Widgets = 	Widgets,
				
				Privileges = Privileges
			};
		}

		/// <summary>
		/// Returns an immutable copy of this entity. The instance returned will be a
		/// deep copy containing the current cache state.
		/// </summary>
		/// <returns>Immutable entity object.</returns>
		public Tag ToImmutable(ICachedEntity cache, bool includeNavigational = true)
		{
			// If already immutable return this
			if (innerObj.Immutable) return this;

			// Default cache to inner object
			if (cache == null && _cache == null) throw InMemoryMissingCacheObjectException("Tag");

			// The default constructor fills in defaults, and the next line then discards its inner
			// object. Only the values copied below end up on the result.
			var retVal = new Tag();
				retVal.innerObj = new InnerTag();

				// Default cache if not supplied
				retVal.innerObj._cache = cache ?? _cache;

				// Copy standard props

				retVal.ID=this.ID;
				// These setters run while the new inner object is still mutable. If Immutable were
				// set first, each setter would swap in a mutable copy and lose the flag.
				retVal.CreatedDate=this.CreatedDate;
				retVal.ModifiedDate=this.ModifiedDate;
				retVal.ModifiedByUserName=this.ModifiedByUserName;

				// Default scalar props
				
					retVal.innerObj.Name = this.innerObj.Name;
					
				
				// Default to mutable and empty

				retVal.innerObj.AppsIds=new System.Collections.Generic.List<System.Guid>();
				retVal.innerObj.AppObjectsIds=new System.Collections.Generic.List<System.Guid>();
				retVal.innerObj.ContentLibrarysIds=new System.Collections.Generic.List<System.Guid>();
				retVal.innerObj.DataConnectionsIds=new System.Collections.Generic.List<System.Guid>();
				retVal.innerObj.ExtensionsIds=new System.Collections.Generic.List<System.Guid>();
				retVal.innerObj.ServerNodeConfigurationsIds=new System.Collections.Generic.List<System.Guid>();
				retVal.innerObj.EngineServicesIds=new System.Collections.Generic.List<System.Guid>();
				retVal.innerObj.PrintingServicesIds=new System.Collections.Generic.List<System.Guid>();
				retVal.innerObj.ProxyServicesIds=new System.Collections.Generic.List<System.Guid>();
				retVal.innerObj.VirtualProxyConfigsIds=new System.Collections.Generic.List<System.Guid>();
				retVal.innerObj.RepositoryServicesIds=new System.Collections.Generic.List<System.Guid>();
				retVal.innerObj.ExternalProgramTasksIds=new System.Collections.Generic.List<System.Guid>();
				retVal.innerObj.ReloadTasksIds=new System.Collections.Generic.List<System.Guid>();
				retVal.innerObj.SchedulerServicesIds=new System.Collections.Generic.List<System.Guid>();
				retVal.innerObj.UserSyncTasksIds=new System.Collections.Generic.List<System.Guid>();
				retVal.innerObj.SharedContentsIds=new System.Collections.Generic.List<System.Guid>();
				retVal.innerObj.StreamsIds=new System.Collections.Generic.List<System.Guid>();
				retVal.innerObj.SystemRulesIds=new System.Collections.Generic.List<System.Guid>();
				retVal.innerObj.UsersIds=new System.Collections.Generic.List<System.Guid>();
				retVal.innerObj.UserDirectorysIds=new System.Collections.Generic.List<System.Guid>();
				retVal.innerObj.WebExtensionLibrarysIds=new System.Collections.Generic.List<System.Guid>();
				retVal.innerObj.WidgetsIds=new System.Collections.Generic.List<System.Guid>();
				
					if(includeNavigational)
					{
						// When the source is mutable, IDs are read from the loaded entity lists. A
						// null list adds no IDs and leaves the target list empty rather than null.
						if(!innerObj.Immutable)
						{
								if(Apps != null) retVal.innerObj.AppsIds.AddRange(Apps.Select(x=>x.ID));
						}
						else
						{
						   retVal.innerObj.AppsIds.AddRange(innerObj.AppsIds);
						}
					}	
					if(includeNavigational)
					{
						if(!innerObj.Immutable)
						{
								if(AppObjects != null) retVal.innerObj.AppObjectsIds.AddRange(AppObjects.Select(x=>x.ID));
						}
						else
						{
						   retVal.innerObj.AppObjectsIds.AddRange(innerObj.AppObjectsIds);
						}
					}	
					if(includeNavigational)
					{
						if(!innerObj.Immutable)
						{
								if(ContentLibrarys != null) retVal.innerObj.ContentLibrarysIds.AddRange(ContentLibrarys.Select(x=>x.ID));
						}
						else
						{
						   retVal.innerObj.ContentLibrarysIds.AddRange(innerObj.ContentLibrarysIds);
						}
					}	
					if(includeNavigational)
					{
						if(!innerObj.Immutable)
						{
								if(DataConnections != null) retVal.innerObj.DataConnectionsIds.AddRange(DataConnections.Select(x=>x.ID));
						}
						else
						{
						   retVal.innerObj.DataConnectionsIds.AddRange(innerObj.DataConnectionsIds);
						}
					}	
					if(includeNavigational)
					{
						if(!innerObj.Immutable)
						{
								if(this.Extensions != null) retVal.innerObj.ExtensionsIds.AddRange(this.Extensions.Select(x=>x.ID));
						}
						else
						{
						   retVal.innerObj.ExtensionsIds.AddRange(innerObj.ExtensionsIds);
						}
					}	
					if(includeNavigational)
					{
						if(!innerObj.Immutable)
						{
								if(ServerNodeConfigurations != null) retVal.innerObj.ServerNodeConfigurationsIds.AddRange(ServerNodeConfigurations.Select(x=>x.ID));
						}
						else
						{
						   retVal.innerObj.ServerNodeConfigurationsIds.AddRange(innerObj.ServerNodeConfigurationsIds);
						}
					}	
					if(includeNavigational)
					{
						if(!innerObj.Immutable)
						{
								if(EngineServices != null) retVal.innerObj.EngineServicesIds.AddRange(EngineServices.Select(x=>x.ID));
						}
						else
						{
						   retVal.innerObj.EngineServicesIds.AddRange(innerObj.EngineServicesIds);
						}
					}	
					if(includeNavigational)
					{
						if(!innerObj.Immutable)
						{
								if(PrintingServices != null) retVal.innerObj.PrintingServicesIds.AddRange(PrintingServices.Select(x=>x.ID));
						}
						else
						{
						   retVal.innerObj.PrintingServicesIds.AddRange(innerObj.PrintingServicesIds);
						}
					}	
					if(includeNavigational)
					{
						if(!innerObj.Immutable)
						{
								if(ProxyServices != null) retVal.innerObj.ProxyServicesIds.AddRange(ProxyServices.Select(x=>x.ID));
						}
						else
						{
						   retVal.innerObj.ProxyServicesIds.AddRange(innerObj.ProxyServicesIds);
						}
					}	
					if(includeNavigational)
					{
						if(!innerObj.Immutable)
						{
								if(VirtualProxyConfigs != null) retVal.innerObj.VirtualProxyConfigsIds.AddRange(VirtualProxyConfigs.Select(x=>x.ID));
						}
						else
						{
						   retVal.innerObj.VirtualProxyConfigsIds.AddRange(innerObj.VirtualProxyConfigsIds);
						}
					}	
					if(includeNavigational)
					{
						if(!innerObj.Immutable)
						{
								if(RepositoryServices != null) retVal.innerObj.RepositoryServicesIds.AddRange(RepositoryServices.Select(x=>x.ID));
						}
						else
						{
						   retVal.innerObj.RepositoryServicesIds.AddRange(innerObj.RepositoryServicesIds);
						}
					}	
					if(includeNavigational)
					{
						if(!innerObj.Immutable)
						{
								if(ExternalProgramTasks != null) retVal.innerObj.ExternalProgramTasksIds.AddRange(ExternalProgramTasks.Select(x=>x.ID));
						}
						else
						{
						   retVal.innerObj.ExternalProgramTasksIds.AddRange(innerObj.ExternalProgramTasksIds);
						}
					}	
					if(includeNavigational)
					{
						if(!innerObj.Immutable)
						{
								if(ReloadTasks != null) retVal.innerObj.ReloadTasksIds.AddRange(ReloadTasks.Select(x=>x.ID));
						}
						else
						{
						   retVal.innerObj.ReloadTasksIds.AddRange(innerObj.ReloadTasksIds);
						}
					}	
					if(includeNavigational)
					{
						if(!innerObj.Immutable)
						{
								if(SchedulerServices != null) retVal.innerObj.SchedulerServicesIds.AddRange(SchedulerServices.Select(x=>x.ID));
						}
						else
						{
						   retVal.innerObj.SchedulerServicesIds.AddRange(innerObj.SchedulerServicesIds);
						}
					}	
					if(includeNavigational)
					{
						if(!innerObj.Immutable)
						{
								if(UserSyncTasks != null) retVal.innerObj.UserSyncTasksIds.AddRange(UserSyncTasks.Select(x=>x.ID));
						}
						else
						{
						   retVal.innerObj.UserSyncTasksIds.AddRange(innerObj.UserSyncTasksIds);
						}
					}	
					if(includeNavigational)
					{
						if(!innerObj.Immutable)
						{
								if(SharedContents != null) retVal.innerObj.SharedContentsIds.AddRange(SharedContents.Select(x=>x.ID));
						}
						else
						{
						   retVal.innerObj.SharedContentsIds.AddRange(innerObj.SharedContentsIds);
						}
					}	
					if(includeNavigational)
					{
						if(!innerObj.Immutable)
						{
								if(Streams != null) retVal.innerObj.StreamsIds.AddRange(Streams.Select(x=>x.ID));
						}
						else
						{
						   retVal.innerObj.StreamsIds.AddRange(innerObj.StreamsIds);
						}
					}	
					if(includeNavigational)
					{
						if(!innerObj.Immutable)
						{
								if(SystemRules != null) retVal.innerObj.SystemRulesIds.AddRange(SystemRules.Select(x=>x.ID));
						}
						else
						{
						   retVal.innerObj.SystemRulesIds.AddRange(innerObj.SystemRulesIds);
						}
					}	
					if(includeNavigational)
					{
						if(!innerObj.Immutable)
						{
								if(Users != null) retVal.innerObj.UsersIds.AddRange(Users.Select(x=>x.ID));
						}
						else
						{
						   retVal.innerObj.UsersIds.AddRange(innerObj.UsersIds);
						}
					}	
					if(includeNavigational)
					{
						if(!innerObj.Immutable)
						{
								if(UserDirectorys != null) retVal.innerObj.UserDirectorysIds.AddRange(UserDirectorys.Select(x=>x.ID));
						}
						else
						{
						   retVal.innerObj.UserDirectorysIds.AddRange(innerObj.UserDirectorysIds);
						}
					}	
					if(includeNavigational)
					{
						if(!innerObj.Immutable)
						{
								if(WebExtensionLibrarys != null) retVal.innerObj.WebExtensionLibrarysIds.AddRange(WebExtensionLibrarys.Select(x=>x.ID));
						}
						else
						{
						   retVal.innerObj.WebExtensionLibrarysIds.AddRange(innerObj.WebExtensionLibrarysIds);
						}
					}	
					if(includeNavigational)
					{
						if(!innerObj.Immutable)
						{
								if(Widgets != null) retVal.innerObj.WidgetsIds.AddRange(Widgets.Select(x=>x.ID));
						}
						else
						{
						   retVal.innerObj.WidgetsIds.AddRange(innerObj.WidgetsIds);
						}
					}	
				

			// Flag as immutable
			retVal.innerObj.Immutable = true;
			// Immutable is set only after every property and ID list has been filled, so the
			// writes above go straight to retVal's own inner object.
			return retVal;
		}

		/// <summary>
		/// Returns a mutable copy of this entity. The instance returned will be a
		/// deep copy containing the current cache state.
		/// </summary>
		/// <returns>Mutable entity object.</returns>
		public Tag ToMutable()
		{
			// If already mutable return this
			if (!innerObj.Immutable) return this;

			// Create new outer obj
			var retVal = new Tag()
			{
				innerObj = innerObj.ToMutable()
			};
			// The outer Tag is new and its inner object comes from InnerTag.ToMutable, so this
			// instance keeps its immutable inner object unchanged.
			return retVal;
		}

		/// <summary>
		/// Returns a copy of this entity using the inner cache as the object to copy from.
		/// </summary>
		/// <returns>Mutable entity object.</returns>
		public Tag GetCopyFromCache()
		{
			// The copy shares the same inner object, including its Immutable flag and cache. A
			// setter called on the copy replaces only the copy's inner object when it is
			// immutable. On a mutable shared inner object, it changes both Tags.
			return new Tag
			{
				innerObj = innerObj
			};
		}

		#endregion Copy methods
		#region Relationship copy methods

		public void CopyNavigationalProperties(object source)
		{
			if (source != null)
			{
				// A non-null source that is not a Tag throws InvalidCastException. The lists are
				// assigned by reference, so both Tags then hold the same List instances.
				var typedSource = (Tag) source;
				Apps = typedSource.Apps; 
				AppObjects = typedSource.AppObjects; 
				ContentLibrarys = typedSource.ContentLibrarys; 
				DataConnections = typedSource.DataConnections; 
				Extensions = typedSource.Extensions; 
				ServerNodeConfigurations = typedSource.ServerNodeConfigurations; 
				EngineServices = typedSource.EngineServices; 
				PrintingServices = typedSource.PrintingServices; 
				ProxyServices = typedSource.ProxyServices; 
				VirtualProxyConfigs = typedSource.VirtualProxyConfigs; 
				RepositoryServices = typedSource.RepositoryServices; 
				ExternalProgramTasks = typedSource.ExternalProgramTasks; 
				ReloadTasks = typedSource.ReloadTasks; 
				SchedulerServices = typedSource.SchedulerServices; 
				UserSyncTasks = typedSource.UserSyncTasks; 
				SharedContents = typedSource.SharedContents; 
				Streams = typedSource.Streams; 
				SystemRules = typedSource.SystemRules; 
				Users = typedSource.Users; 
				UserDirectorys = typedSource.UserDirectorys; 
				WebExtensionLibrarys = typedSource.WebExtensionLibrarys; 
				Widgets = typedSource.Widgets; 
			}
		}

		#endregion Relationship copy methods
		#region In memory Cache sync methods


		public void SyncRelatedCache(SyncActionType syncActionType)
		{
			// The immutability check runs before the cache check. A mutable Tag always fails with
			// the first message, even when it has no cache.
			if(!innerObj.Immutable)throw new Exception("Invalid operation. SyncRelatedCache for Tag is only for cached objects.");
			if(_cache==null)throw new Exception("Object not in cache.");

		}

		/// <summary>
		/// Caches the child relation.
		/// </summary>
		/// <param name="entityObject">The entity object.</param>
		/// <param name="cache">The cache.</param>
		/// <param name="syncActionType">Type of the sync action.</param>
		/// <param name="dbObject">The db object.</param>
		public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
		{
		}

		public override Guid GetRelatedObjectID(string propertyName)
		{
			// Tag has no single-valued references, so Guid.Empty is returned for every property
			// name.
			return Guid.Empty;
		}

		#endregion In memory Cache sync methods
		#region IRepositoryObject methods
		#region IGenericAudit members
		/// <summary>
		/// Gets the security related entities.
		/// </summary>
		public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
		{
			// Always an empty list, so no other entity's security is affected by this Tag through
			// this method.
			return new List<Tuple<Type, Guid>>();
		}

		/// <summary>
		/// Gets an audit copy of the object.
		/// </summary>
		/// <returns>Dictionary&lt;System.String, System.String&gt;.</returns>
		public override IDictionary<string, string> GetPropertyValues()
		{
			var retVal = new Dictionary<string, string>();
			retVal.Add("ID",this.ID.ToString());
			// The format keeps microseconds and uses no separators. For example, 1753-01-01
			// 00:00:00 becomes "17530101T000000.000000".
			retVal.Add("CreatedDate",this.CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			retVal.Add("ModifiedDate",this.ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			// Null values are written as empty strings, so the dictionary never holds a null
			// value.
			retVal.Add("ModifiedByUserName",this.ModifiedByUserName ?? string.Empty);

			
				retVal.Add("Name",this.Name ?? string.Empty);

			return retVal;
		}

		#endregion
		public override Guid GetSingleReferenceID(string referenceName)
		{
			// No single-reference names exist on Tag, so the result is always Guid.Empty.
			return Guid.Empty;
		}
		#endregion
		#region IInitialisable Members

		/// <summary>
		/// Inits the core.
		/// </summary>
		/// <param name="initOptional">Initialize optional relations</param>
		public  override void Init(bool initOptional)
		{
		}

		#endregion

		#region Equals and hashcode overrides

		/// <summary>
		/// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
		/// </summary>
		/// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
		/// <returns>
		///   <c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals(object obj)
		{
			var source = obj as Tag;

			if(source != null)
			{
				if(!base.Equals(source)) return false;
				// The base comparison must pass first. Name is then compared with string.Equals,
				// which is ordinal and case-sensitive, so "Prod" and "prod" are different.
				if (Name != null) return Name.Equals(source.Name);
				// Two null names count as equal. A null name never equals a non-null one.
				return source.Name == null;
			}
			return false;
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>
		/// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
		/// </returns>
		public override int GetHashCode()
		{
			// Name's hash is multiplied by 397 before the XOR, so swapping values with the base
			// hash changes the result. Equal objects hash alike because only base state and Name
			// take part, matching Equals.
			return base.GetHashCode() ^
				(((Name != null ? Name.GetHashCode() : 0) * 397));
		}

		#endregion 

		#region IValidatable Members

		/// <summary>
		/// Determines whether [is valid] [the specified validator].
		/// </summary>
		/// <param name="validator">The validator.</param>
		/// <param name="operation">The operation.</param>
		/// <param name="brokenRules">The rule violations.</param>
		/// <returns><c>true</c> if [is valid] [the specified validator]; otherwise, <c>false</c>.</returns>
		/// <exception cref="System.ArgumentNullException">validator;Validator cannot be null.</exception>
		public bool Validate(IValidator<Tag> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
		{
			// A null validator throws before any rule runs, so brokenRules is never left
			// unassigned by a silent return.
			if (validator == null) throw new ArgumentNullException("validator");
			return validator.IsValid(this, operation, out brokenRules);
		}

		#endregion

		public override void Identify() {

            base.Identify();

		}

		public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate) {

            base.ModifyDate(modifyDate, modifyDateFlag);


		}

		public override void ModifyUserName(string modifiedByUserName) {

            base.ModifyUserName(modifiedByUserName);

		}

	    void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
	    {
	    }
	}
}
