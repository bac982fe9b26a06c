/*
 * Represents one custom property value as a thin wrapper around an InnerCustomPropertyValue that
 * holds all of its state. Every property getter reads from that inner object, and every public
 * property setter first makes sure it exists and, when it is flagged immutable, swaps in a mutable
 * copy before writing. ToImmutable builds a cache-bound immutable snapshot that keeps related
 * objects only as IDs, while ToMutable and GetCopyFromCache turn such a snapshot back into a
 * usable wrapper. The GetScalarCopy overloads and CopyFrom copy Value and, on request, the
 * standard fields and the Definition reference to a chosen depth, always clearing the navigational
 * links. SyncRelatedCache keeps the cached CustomPropertyDefinition's list of value IDs in step
 * when an immutable instance is added or deleted.
 */
using Newtonsoft.Json;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Repository.Domain.Model
{
	/// <summary>
	/// Serialized by data contract with lowercase member names; AnalyticConnection is named as the
	/// root object type, and the allowed security actions are Read, Update, Delete and Export,
	/// combined into one flag value and cast to long.
	/// </summary>
	[DataContract]
	[RootObjectType(typeof(AnalyticConnection))]
	[Resource(Name = "CustomPropertyValue", FullName = "CustomPropertyValue", Operations = Operations.All)]
	[AllowedSecurityActions((long)(SecurityActions.Read | SecurityActions.Update | SecurityActions.Delete | SecurityActions.Export))]
	public class CustomPropertyValue : AbstractRepositoryObject, ICopyable<CustomPropertyValue>, IValidatable<CustomPropertyValue>, IRebuildableEntity
	{
		/// <summary>
		/// Holds all of this wrapper's state. Several wrappers can point at the same inner object,
		/// because GetCopyFromCache shares it; the property setters therefore replace it with a
		/// mutable copy instead of writing into it while it is immutable.
		/// </summary>
		private InnerCustomPropertyValue innerObj;
		/// <summary>
		/// The cache reference lives on the inner object, so it travels with it whenever the inner
		/// object is shared. ToImmutable sets it on the snapshot, and SyncRelatedCache reads it to
		/// find the related definition.
		/// </summary>
		private ICachedEntity _cache
		{
			get
			{
				return this.innerObj._cache;
			}
			set
			{
				this.innerObj._cache = value;
			}
		}

		/// <summary>
		/// Lets callers reject writes up front. The property setters never throw on an immutable
		/// instance; they copy instead, so this check is the only place here that turns
		/// immutability into an InvalidOperationException.
		/// </summary>
		public void CheckIsMutable()
		{
			if (this.innerObj.Immutable)
			{
				throw new InvalidOperationException("Immutable object is not abled to be updated.");
			}
		}

		[InCondensed]
		[Key]
		[StandardProperty]
		[DataMember(Name = "id")]
		public override Guid ID
		{
			get
			{
				return this.innerObj.ID;
			}
			// Every public setter below follows this copy-on-write sequence: create the inner
			// object if it is missing, then, if it is immutable, replace the reference with
			// innerObj.ToMutable() before assigning. The replacement changes only this wrapper's
			// reference, so another wrapper or cache entry holding the old immutable inner object
			// still points at it. The getters have no null check and read innerObj directly.
			set
			{
				if (this.innerObj == null)
				{
					this.innerObj = new InnerCustomPropertyValue();
				}
				if (this.innerObj.Immutable)
				{
					this.innerObj = this.innerObj.ToMutable();
				}
				this.innerObj.ID = value;
			}
		}

		/// <summary>
		/// Set by the Entity Framework with an applied default SQL server value in the database.
		/// </summary>
		[Required]
		[StandardProperty]
		[DataMember(Name = "createdDate")]
		[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		public override DateTime CreatedDate
		{
			get
			{
				return this.innerObj.CreatedDate;
			}
			set
			{
				if (this.innerObj == null)
				{
					this.innerObj = new InnerCustomPropertyValue();
				}
				if (this.innerObj.Immutable)
				{
					this.innerObj = this.innerObj.ToMutable();
				}
				this.innerObj.CreatedDate = value;
			}
		}

		[Required]
		[StandardProperty]
		[DataMember(Name = "modifiedDate")]
		[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		public override DateTime ModifiedDate
		{
			get
			{
				return this.innerObj.ModifiedDate;
			}
			set
			{
				if (this.innerObj == null)
				{
					this.innerObj = new InnerCustomPropertyValue();
				}
				if (this.innerObj.Immutable)
				{
					this.innerObj = this.innerObj.ToMutable();
				}
				this.innerObj.ModifiedDate = value;
			}
		}

		[Required]
		[MaxLength]
		[StandardProperty]
		[DataMember(Name = "modifiedByUserName")]
		[DefaultValue("")]
		public override string ModifiedByUserName
		{
			get
			{
				return this.innerObj.ModifiedByUserName;
			}
			set
			{
				if (this.innerObj == null)
				{
					this.innerObj = new InnerCustomPropertyValue();
				}
				if (this.innerObj.Immutable)
				{
					this.innerObj = this.innerObj.ToMutable();
				}
				this.innerObj.ModifiedByUserName = value;
			}
		}

		/// <summary>
		/// Value is the payload of the custom property. The Required and MaxLength(1024) attributes
		/// are only metadata for validation or storage; the setter below assigns any string, null
		/// or longer ones included, without checking.
		/// </summary>
		[Required]
		[InCondensed]
		[MaxLength(1024)]
		[DataMember(Name = "value")]
		[DefaultValue("")]
		public virtual string Value
		{
			get
			{
				return this.innerObj.Value;
			}
			set
			{
				if (this.innerObj == null)
				{
					this.innerObj = new InnerCustomPropertyValue();
				}
				if (this.innerObj.Immutable)
				{
					this.innerObj = this.innerObj.ToMutable();
				}
				this.innerObj.Value = value;
			}
		}

		/// <summary>
		/// Unlike the property setters, the IdSetId methods pass the ID straight to the inner
		/// object, with no null check and without the copy-on-write step; how the inner object
		/// records the ID is left to its own method.
		/// </summary>
		public void DefinitionIdSetId(Guid id)
		{
			this.innerObj.DefinitionIdSetId(id);
		}

		/// <summary>
		/// The single reference this value is tied to. It is the only relation that GetScalarCopy
		/// can copy, that GetPropertyValues, GetRelatedObjectID and GetSingleReferenceID report,
		/// and that SetSingleChildOrRef can set.
		/// </summary>
		[Reference]
		[DataMember(Name = "definition")]
		public virtual CustomPropertyDefinition Definition
		{
			get
			{
				return this.innerObj.Definition;
			}
			set
			{
				if (this.innerObj == null)
				{
					this.innerObj = new InnerCustomPropertyValue();
				}
				if (this.innerObj.Immutable)
				{
					this.innerObj = this.innerObj.ToMutable();
				}
				this.innerObj.Definition = value;
			}
		}

		/// <summary>
		/// The navigational properties from here down to Widget all follow the same wrapper
		/// pattern. GetScalarCopy always nulls them, GetFullCopy and CopyNavigationalProperties
		/// pass the same instances across, and ToImmutable keeps only their IDs, and only when
		/// includeNavigational is true.
		/// </summary>
		[Navigational]
		public virtual AnalyticConnection AnalyticConnection
		{
			get
			{
				return this.innerObj.AnalyticConnection;
			}
			set
			{
				if (this.innerObj == null)
				{
					this.innerObj = new InnerCustomPropertyValue();
				}
				if (this.innerObj.Immutable)
				{
					this.innerObj = this.innerObj.ToMutable();
				}
				this.innerObj.AnalyticConnection = value;
			}
		}

		/// <summary>
		/// Like DefinitionIdSetId, this and each IdSetId method below forwards the ID to the
		/// matching method on the inner object without the copy-on-write step.
		/// </summary>
		public void AnalyticConnectionIdSetId(Guid id)
		{
			this.innerObj.AnalyticConnectionIdSetId(id);
		}

		[Navigational]
		public virtual AppContentQuota AppContentQuota
		{
			get
			{
				return this.innerObj.AppContentQuota;
			}
			set
			{
				if (this.innerObj == null)
				{
					this.innerObj = new InnerCustomPropertyValue();
				}
				if (this.innerObj.Immutable)
				{
					this.innerObj = this.innerObj.ToMutable();
				}
				this.innerObj.AppContentQuota = value;
			}
		}

		public void AppContentQuotaIdSetId(Guid id)
		{
			this.innerObj.AppContentQuotaIdSetId(id);
		}

		[Navigational]
		public virtual App App
		{
			get
			{
				return this.innerObj.App;
			}
			set
			{
				if (this.innerObj == null)
				{
					this.innerObj = new InnerCustomPropertyValue();
				}
				if (this.innerObj.Immutable)
				{
					this.innerObj = this.innerObj.ToMutable();
				}
				this.innerObj.App = value;
			}
		}

		public void AppIdSetId(Guid id)
		{
			this.innerObj.AppIdSetId(id);
		}

		[Navigational]
		public virtual ContentLibrary ContentLibrary
		{
			get
			{
				return this.innerObj.ContentLibrary;
			}
			set
			{
				if (this.innerObj == null)
				{
					this.innerObj = new InnerCustomPropertyValue();
				}
				if (this.innerObj.Immutable)
				{
					this.innerObj = this.innerObj.ToMutable();
				}
				this.innerObj.ContentLibrary = value;
			}
		}

		public void ContentLibraryIdSetId(Guid id)
		{
			this.innerObj.ContentLibraryIdSetId(id);
		}

		[Navigational]
		public virtual DataConnection DataConnection
		{
			get
			{
				return this.innerObj.DataConnection;
			}
			set
			{
				if (this.innerObj == null)
				{
					this.innerObj = new InnerCustomPropertyValue();
				}
				if (this.innerObj.Immutable)
				{
					this.innerObj = this.innerObj.ToMutable();
				}
				this.innerObj.DataConnection = value;
			}
		}

		public void DataConnectionIdSetId(Guid id)
		{
			this.innerObj.DataConnectionIdSetId(id);
		}

		[Navigational]
		public virtual Extension Extension
		{
			get
			{
				return this.innerObj.Extension;
			}
			set
			{
				if (this.innerObj == null)
				{
					this.innerObj = new InnerCustomPropertyValue();
				}
				if (this.innerObj.Immutable)
				{
					this.innerObj = this.innerObj.ToMutable();
				}
				this.innerObj.Extension = value;
			}
		}

		public void ExtensionIdSetId(Guid id)
		{
			this.innerObj.ExtensionIdSetId(id);
		}

		[Navigational]
		public virtual ServerNodeConfiguration ServerNodeConfiguration
		{
			get
			{
				return this.innerObj.ServerNodeConfiguration;
			}
			set
			{
				if (this.innerObj == null)
				{
					this.innerObj = new InnerCustomPropertyValue();
				}
				if (this.innerObj.Immutable)
				{
					this.innerObj = this.innerObj.ToMutable();
				}
				this.innerObj.ServerNodeConfiguration = value;
			}
		}

		public void ServerNodeConfigurationIdSetId(Guid id)
		{
			this.innerObj.ServerNodeConfigurationIdSetId(id);
		}

		[Navigational]
		public virtual EngineService EngineService
		{
			get
			{
				return this.innerObj.EngineService;
			}
			set
			{
				if (this.innerObj == null)
				{
					this.innerObj = new InnerCustomPropertyValue();
				}
				if (this.innerObj.Immutable)
				{
					this.innerObj = this.innerObj.ToMutable();
				}
				this.innerObj.EngineService = value;
			}
		}

		public void EngineServiceIdSetId(Guid id)
		{
			this.innerObj.EngineServiceIdSetId(id);
		}

		[Navigational]
		public virtual PrintingService PrintingService
		{
			get
			{
				return this.innerObj.PrintingService;
			}
			set
			{
				if (this.innerObj == null)
				{
					this.innerObj = new InnerCustomPropertyValue();
				}
				if (this.innerObj.Immutable)
				{
					this.innerObj = this.innerObj.ToMutable();
				}
				this.innerObj.PrintingService = value;
			}
		}

		public void PrintingServiceIdSetId(Guid id)
		{
			this.innerObj.PrintingServiceIdSetId(id);
		}

		[Navigational]
		public virtual ProxyService ProxyService
		{
			get
			{
				return this.innerObj.ProxyService;
			}
			set
			{
				if (this.innerObj == null)
				{
					this.innerObj = new InnerCustomPropertyValue();
				}
				if (this.innerObj.Immutable)
				{
					this.innerObj = this.innerObj.ToMutable();
				}
				this.innerObj.ProxyService = value;
			}
		}

		public void ProxyServiceIdSetId(Guid id)
		{
			this.innerObj.ProxyServiceIdSetId(id);
		}

		[Navigational]
		public virtual VirtualProxyConfig VirtualProxyConfig
		{
			get
			{
				return this.innerObj.VirtualProxyConfig;
			}
			set
			{
				if (this.innerObj == null)
				{
					this.innerObj = new InnerCustomPropertyValue();
				}
				if (this.innerObj.Immutable)
				{
					this.innerObj = this.innerObj.ToMutable();
				}
				this.innerObj.VirtualProxyConfig = value;
			}
		}

		public void VirtualProxyConfigIdSetId(Guid id)
		{
			this.innerObj.VirtualProxyConfigIdSetId(id);
		}

		[Navigational]
		public virtual RepositoryService RepositoryService
		{
			get
			{
				return this.innerObj.RepositoryService;
			}
			set
			{
				if (this.innerObj == null)
				{
					this.innerObj = new InnerCustomPropertyValue();
				}
				if (this.innerObj.Immutable)
				{
					this.innerObj = this.innerObj.ToMutable();
				}
				this.innerObj.RepositoryService = value;
			}
		}

		public void RepositoryServiceIdSetId(Guid id)
		{
			this.innerObj.RepositoryServiceIdSetId(id);
		}

		[Navigational]
		public virtual ExternalProgramTask ExternalProgramTask
		{
			get
			{
				return this.innerObj.ExternalProgramTask;
			}
			set
			{
				if (this.innerObj == null)
				{
					this.innerObj = new InnerCustomPropertyValue();
				}
				if (this.innerObj.Immutable)
				{
					this.innerObj = this.innerObj.ToMutable();
				}
				this.innerObj.ExternalProgramTask = value;
			}
		}

		public void ExternalProgramTaskIdSetId(Guid id)
		{
			this.innerObj.ExternalProgramTaskIdSetId(id);
		}

		[Navigational]
		public virtual ReloadTask ReloadTask
		{
			get
			{
				return this.innerObj.ReloadTask;
			}
			set
			{
				if (this.innerObj == null)
				{
					this.innerObj = new InnerCustomPropertyValue();
				}
				if (this.innerObj.Immutable)
				{
					this.innerObj = this.innerObj.ToMutable();
				}
				this.innerObj.ReloadTask = value;
			}
		}

		public void ReloadTaskIdSetId(Guid id)
		{
			this.innerObj.ReloadTaskIdSetId(id);
		}

		[Navigational]
		public virtual SchedulerService SchedulerService
		{
			get
			{
				return this.innerObj.SchedulerService;
			}
			set
			{
				if (this.innerObj == null)
				{
					this.innerObj = new InnerCustomPropertyValue();
				}
				if (this.innerObj.Immutable)
				{
					this.innerObj = this.innerObj.ToMutable();
				}
				this.innerObj.SchedulerService = value;
			}
		}

		public void SchedulerServiceIdSetId(Guid id)
		{
			this.innerObj.SchedulerServiceIdSetId(id);
		}

		[Navigational]
		public virtual UserSyncTask UserSyncTask
		{
			get
			{
				return this.innerObj.UserSyncTask;
			}
			set
			{
				if (this.innerObj == null)
				{
					this.innerObj = new InnerCustomPropertyValue();
				}
				if (this.innerObj.Immutable)
				{
					this.innerObj = this.innerObj.ToMutable();
				}
				this.innerObj.UserSyncTask = value;
			}
		}

		public void UserSyncTaskIdSetId(Guid id)
		{
			this.innerObj.UserSyncTaskIdSetId(id);
		}

		[Navigational]
		public virtual SharedContent SharedContent
		{
			get
			{
				return this.innerObj.SharedContent;
			}
			set
			{
				if (this.innerObj == null)
				{
					this.innerObj = new InnerCustomPropertyValue();
				}
				if (this.innerObj.Immutable)
				{
					this.innerObj = this.innerObj.ToMutable();
				}
				this.innerObj.SharedContent = value;
			}
		}

		public void SharedContentIdSetId(Guid id)
		{
			this.innerObj.SharedContentIdSetId(id);
		}

		/// <summary>
		/// Stream resolves to a type from this namespace or the imported ones, not
		/// System.IO.Stream, since System.IO is not imported in this file.
		/// </summary>
		[Navigational]
		public virtual Stream Stream
		{
			get
			{
				return this.innerObj.Stream;
			}
			set
			{
				if (this.innerObj == null)
				{
					this.innerObj = new InnerCustomPropertyValue();
				}
				if (this.innerObj.Immutable)
				{
					this.innerObj = this.innerObj.ToMutable();
				}
				this.innerObj.Stream = value;
			}
		}

		public void StreamIdSetId(Guid id)
		{
			this.innerObj.StreamIdSetId(id);
		}

		[Navigational]
		public virtual SystemNotification SystemNotification
		{
			get
			{
				return this.innerObj.SystemNotification;
			}
			set
			{
				if (this.innerObj == null)
				{
					this.innerObj = new InnerCustomPropertyValue();
				}
				if (this.innerObj.Immutable)
				{
					this.innerObj = this.innerObj.ToMutable();
				}
				this.innerObj.SystemNotification = value;
			}
		}

		public void SystemNotificationIdSetId(Guid id)
		{
			this.innerObj.SystemNotificationIdSetId(id);
		}

		[Navigational]
		public virtual User User
		{
			get
			{
				return this.innerObj.User;
			}
			set
			{
				if (this.innerObj == null)
				{
					this.innerObj = new InnerCustomPropertyValue();
				}
				if (this.innerObj.Immutable)
				{
					this.innerObj = this.innerObj.ToMutable();
				}
				this.innerObj.User = value;
			}
		}

		public void UserIdSetId(Guid id)
		{
			this.innerObj.UserIdSetId(id);
		}

		[Navigational]
		public virtual WebExtensionLibrary WebExtensionLibrary
		{
			get
			{
				return this.innerObj.WebExtensionLibrary;
			}
			set
			{
				if (this.innerObj == null)
				{
					this.innerObj = new InnerCustomPropertyValue();
				}
				if (this.innerObj.Immutable)
				{
					this.innerObj = this.innerObj.ToMutable();
				}
				this.innerObj.WebExtensionLibrary = value;
			}
		}

		public void WebExtensionLibraryIdSetId(Guid id)
		{
			this.innerObj.WebExtensionLibraryIdSetId(id);
		}

		[Navigational]
		public virtual Widget Widget
		{
			get
			{
				return this.innerObj.Widget;
			}
			set
			{
				if (this.innerObj == null)
				{
					this.innerObj = new InnerCustomPropertyValue();
				}
				if (this.innerObj.Immutable)
				{
					this.innerObj = this.innerObj.ToMutable();
				}
				this.innerObj.Widget = value;
			}
		}

		public void WidgetIdSetId(Guid id)
		{
			this.innerObj.WidgetIdSetId(id);
		}

		#region Properties
		/// <summary>
		/// Constructor
		/// </summary>
		public CustomPropertyValue()
		{
			// Creating the inner object first means the setters below never take their null
			// branch; each default then passes through the same setter path as any later
			// assignment.
			this.innerObj = new InnerCustomPropertyValue();
			this.ID = default(Guid);
			this.CreatedDate = DateTimeUtilities.SQLMinValue;
			this.ModifiedDate = DateTimeUtilities.SQLMinValue;
			this.ModifiedByUserName = "";
			this.Value = "";
		}

		/// <summary>
		/// Copy Constructor
		/// </summary>
		public CustomPropertyValue(IRepositoryObject repositoryObject) : this(false)
		{
			// Runs this(false), which in turn runs the parameterless constructor, before base.Copy
			// fills this instance from the given object, so the defaults stay in place for
			// anything base.Copy leaves untouched.
			base.Copy(repositoryObject, this);
		}

        public CustomPropertyValue(bool populateExtensively) : this() 
        {
            // Init does nothing in this class, so only the populateExtensively branch changes
            // state: it attaches a newly constructed CustomPropertyDefinition.
            Init(false);

            if (populateExtensively)
            {
                Definition = new CustomPropertyDefinition();
            }
        }

		/// <summary>
		/// Copy source into current instance, including scalar properties. For standard properties, set 
		/// includeStandardProperties to true. If references and children heirarchy are to be copied set 
		/// includeRefsAndChildren to true.
		/// </summary>
		public void CopyFrom(CustomPropertyValue source, bool includeStandardProperties = false, 
			bool includeRefsAndChildren = false 
		)
		{
			// Reuses the internal GetScalarCopy with this instance as the target, so data flows
			// from source into this. A true includeRefsAndChildren becomes depth -1 and false
			// becomes 0, and each call gets a fresh ModelInstanceCache. A null source throws
			// NullReferenceException on this call.
			source.GetScalarCopy(new ModelInstanceCache(),
				includeStandardProperties: includeStandardProperties,
				refDepth: includeRefsAndChildren ? -1 : 0,
				childDepth: includeRefsAndChildren ? -1 : 0,
				target: this
			);
		}

		/// <summary>
		/// Returns a copy of current instance including scalar properties. For standard properties, set 
		/// includeStandardProperties to true. If references and children heirarchy are to be copied set 
		/// includeRefsAndChildren to true.
		/// </summary>
		/// <returns>CustomPropertyValue</returns>
		public CustomPropertyValue GetScalarCopy(bool includeStandardProperties = false,
			bool includeRefsAndChildren = false) 
		{
			// Maps the flag to depths: true gives -1 for both the reference and child depth, false
			// gives 0, which stops at the scalar values.
			return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0,
				includeRefsAndChildren ? -1 : 0);
		}

		/// <summary>
		/// Copy scalar properties up to a certain depth of reference and child relationships to (target==null ? a new instance 
		/// of CustomPropertyValue : target). The includeStandardProperties flag refers to ID, CreatedDate, ModifiedDate, 
		/// ModifiedByUserName properties and is required to be set explicitly.
		/// </summary>
		/// <returns>CustomPropertyValue</returns>
		public CustomPropertyValue GetScalarCopy(bool includeStandardProperties, int refDepth,
			int childDepth)
		{
			// Starts each copy with its own ModelInstanceCache and no target, so a newly allocated
			// CustomPropertyValue is returned.
			return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
		}

		internal CustomPropertyValue GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth,
			int childDepth, CustomPropertyValue target = null)
		{
			// With a target, the copy overwrites that object instead of allocating one. All writes
			// go through its public setters, so a target holding an immutable inner object gets a
			// mutable inner copy before the first write.
			var copy = (target == null ? new CustomPropertyValue() : target);
			// Standard properties are copied only on request; otherwise a new copy keeps its
			// constructor defaults, and a passed target keeps its own ID, dates and user name.
			if (includeStandardProperties)
			{
				copy.ID = this.ID;
				copy.CreatedDate = this.CreatedDate;
				copy.ModifiedDate = this.ModifiedDate;
				copy.ModifiedByUserName = this.ModifiedByUserName;
			}

			copy.Value = this.Value;

			// Depth zero drops the reference. Otherwise the definition copy comes from
			// instanceCache.GetOrAdd, given the source definition and a factory that copies into
			// the supplied dst with refDepth decremented and childDepth unchanged. Example:
			// refDepth 1 copies Definition with refDepth 0 for its own references; refDepth -1
			// goes to -2, -3 and so on and never meets the zero test here. The null-conditional
			// call yields null when Definition is null.
			copy.Definition = refDepth == 0 ? null : instanceCache.GetOrAdd(
				this.Definition,
				dst => Definition?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst));

			// Navigational relations are cleared regardless of the depths passed, so even a
			// full-depth copy carries none of these links.
			copy.AnalyticConnection = null;
			copy.AppContentQuota = null;
			copy.App = null;
			copy.ContentLibrary = null;
			copy.DataConnection = null;
			copy.Extension = null;
			copy.ServerNodeConfiguration = null;
			copy.EngineService = null;
			copy.PrintingService = null;
			copy.ProxyService = null;
			copy.VirtualProxyConfig = null;
			copy.RepositoryService = null;
			copy.ExternalProgramTask = null;
			copy.ReloadTask = null;
			copy.SchedulerService = null;
			copy.UserSyncTask = null;
			copy.SharedContent = null;
			copy.Stream = null;
			copy.SystemNotification = null;
			copy.User = null;
			copy.WebExtensionLibrary = null;
			copy.Widget = null;

			return copy;
		}

		/// <summary>
		/// Returns a deep copy of all scalar, reference and children properties. Use with caution since this is a 
		/// resource consuming operation.
		/// </summary>
		/// <returns>CustomPropertyValue</returns>
		public CustomPropertyValue GetFullCopy()
		{
			// The object initializer runs after the parameterless constructor, so its defaults are
			// replaced at once. Related objects are assigned as the same instances, not cloned, so
			// the result shares Definition and every navigational object with this instance.
			return new CustomPropertyValue
			{
				ID = this.ID,
				CreatedDate = this.CreatedDate,
				ModifiedDate = this.ModifiedDate,
				ModifiedByUserName = this.ModifiedByUserName,
				Value = this.Value,
				Definition = this.Definition,
				AnalyticConnection = this.AnalyticConnection
				, AppContentQuota = this.AppContentQuota
				, App = this.App
				, ContentLibrary = this.ContentLibrary
				, DataConnection = this.DataConnection
				, Extension = this.Extension
				, ServerNodeConfiguration = this.ServerNodeConfiguration
				, EngineService = this.EngineService
				, PrintingService = this.PrintingService
				, ProxyService = this.ProxyService
				, VirtualProxyConfig = this.VirtualProxyConfig
				, RepositoryService = this.RepositoryService
				, ExternalProgramTask = this.ExternalProgramTask
				, ReloadTask = this.ReloadTask
				, SchedulerService = this.SchedulerService
				, UserSyncTask = this.UserSyncTask
				, SharedContent = this.SharedContent
				, Stream = this.Stream
				, SystemNotification = this.SystemNotification
				, User = this.User
				, WebExtensionLibrary = this.WebExtensionLibrary
				, Widget = this.Widget
			};
		}

		/// <summary>
		/// Returns an immutable copy of current instance in which all standard view properties are of a 
		/// type which are recognized by CanChange as 'immutable types' and the rest are deep copies. The parameters cache and
		/// the flags includeNavigational, refDepth and childDepth specify how the copy is created. 
		/// 
		/// By default the immutable copy created will be:
		/// 
		/// - Cached in the specified cache (or in the current instance cache if cache is null)
		/// 
		/// - A complete deep copy with all its references (is this is the uppermost object in the 
		///	graph) and standard properties set (ID, CreatedDate and ModifiedDate). If it is not the
		///	uppermost object in the graph, then all properties other than the navigational ones are
		///	copied from cache.
		///	
		///	You are allowed to set different depths to limit navigational relationships including children and reference 
		///	relationships. To make a scalar only copy set includeNavigational to false and refDepth and childDepth to 0. 
		///	
		///	A negative number for any of includeNavigational, refDepth or childDepth means to include all 
		///	navigational properties and traverse the full graph to copy the whole object graph.
		///	Caution: This is a resource consuming operation and should be used only when it is really needed.
		///
		///	-	BEWARE: All immutable complex properties are copies themselves and bring a 'full' copy of the 
		///	referenced instance. They share the same cache. So, ... even if you forget to explicitly set 
		/// includeNavigational is false and refDepth and childDepth is 0, these complex properties all are immutable 
		/// copies of themselves and will be properly cached.
		/// </summary>
		/// <returns>Immutable copy of CustomPropertyValue</returns>
		public CustomPropertyValue ToImmutable(ICachedEntity cache, bool includeNavigational = true)
		{
			// An already immutable instance is its own snapshot and is returned as is; the cache
			// argument is then ignored.
			if (innerObj.Immutable)
			{
				return this;
			}
			// A snapshot must be bound to a cache: the argument takes priority and this instance's
			// own cache is the fallback. With neither, the exception built by
			// InMemoryMissingCacheObjectException is thrown.
			if (cache == null && _cache == null)
			{
				throw InMemoryMissingCacheObjectException("CustomPropertyValue");
			}
			// The parameterless constructor builds and fills an inner object that is discarded on
			// the next line, so the snapshot gets a fresh inner object of its own rather than
			// sharing this one.
			CustomPropertyValue customPropertyValueCopy = new CustomPropertyValue();
			// Here we need exceptionally to use InnerCustomPropertyValue 
			customPropertyValueCopy.innerObj = new InnerCustomPropertyValue();
			customPropertyValueCopy.innerObj._cache = cache ?? _cache;
			// These writes go through the setters while the new inner object is still mutable, so
			// none of them triggers a copy; Value is written straight to the inner object.
			customPropertyValueCopy.ID = this.ID;
			customPropertyValueCopy.CreatedDate = this.CreatedDate;
			customPropertyValueCopy.ModifiedDate = this.ModifiedDate;
			customPropertyValueCopy.ModifiedByUserName = this.ModifiedByUserName;
			customPropertyValueCopy.innerObj.Value = this.Value;
			if (!this.innerObj.Immutable)
			{
				// The snapshot keeps only the ID of each related object. A null Definition leaves
				// DefinitionId at whatever value the new inner object starts with.
				if (this.Definition != null)
				{
					customPropertyValueCopy.innerObj.DefinitionId = this.Definition.ID;
				}
			}
			else
			{
				customPropertyValueCopy.innerObj.DefinitionId = this.innerObj.DefinitionId;
			}
			// With includeNavigational false the snapshot keeps no navigational IDs at all, while
			// the Definition ID above is kept either way. Each block below records a related
			// object's ID only when that object is set.
			if (includeNavigational)
			{
				if (!this.innerObj.Immutable)
				{
					if (this.AnalyticConnection != null)
					{
						customPropertyValueCopy.innerObj.AnalyticConnectionId = this.AnalyticConnection.ID;
					}
				}
				else
				{
					customPropertyValueCopy.innerObj.AnalyticConnectionId = this.innerObj.AnalyticConnectionId;
				}
				if (!this.innerObj.Immutable)
				{
					if (this.AppContentQuota != null)
					{
						customPropertyValueCopy.innerObj.AppContentQuotaId = this.AppContentQuota.ID;
					}
				}
				else
				{
					customPropertyValueCopy.innerObj.AppContentQuotaId = this.innerObj.AppContentQuotaId;
				}
				if (!this.innerObj.Immutable)
				{
					if (this.App != null)
					{
						customPropertyValueCopy.innerObj.AppId = this.App.ID;
					}
				}
				else
				{
					customPropertyValueCopy.innerObj.AppId = this.innerObj.AppId;
				}
				if (!this.innerObj.Immutable)
				{
					if (this.ContentLibrary != null)
					{
						customPropertyValueCopy.innerObj.ContentLibraryId = this.ContentLibrary.ID;
					}
				}
				else
				{
					customPropertyValueCopy.innerObj.ContentLibraryId = this.innerObj.ContentLibraryId;
				}
				if (!this.innerObj.Immutable)
				{
					if (this.DataConnection != null)
					{
						customPropertyValueCopy.innerObj.DataConnectionId = this.DataConnection.ID;
					}
				}
				else
				{
					customPropertyValueCopy.innerObj.DataConnectionId = this.innerObj.DataConnectionId;
				}
				if (!this.innerObj.Immutable)
				{
					if (this.Extension != null)
					{
						customPropertyValueCopy.innerObj.ExtensionId = this.Extension.ID;
					}
				}
				else
				{
					customPropertyValueCopy.innerObj.ExtensionId = this.innerObj.ExtensionId;
				}
				if (!this.innerObj.Immutable)
				{
					if (this.ServerNodeConfiguration != null)
					{
						customPropertyValueCopy.innerObj.ServerNodeConfigurationId = this.ServerNodeConfiguration.ID;
					}
				}
				else
				{
					customPropertyValueCopy.innerObj.ServerNodeConfigurationId = this.innerObj.ServerNodeConfigurationId;
				}
				if (!this.innerObj.Immutable)
				{
					if (this.EngineService != null)
					{
						customPropertyValueCopy.innerObj.EngineServiceId = this.EngineService.ID;
					}
				}
				else
				{
					customPropertyValueCopy.innerObj.EngineServiceId = this.innerObj.EngineServiceId;
				}
				if (!this.innerObj.Immutable)
				{
					if (this.PrintingService != null)
					{
						customPropertyValueCopy.innerObj.PrintingServiceId = this.PrintingService.ID;
					}
				}
				else
				{
					customPropertyValueCopy.innerObj.PrintingServiceId = this.innerObj.PrintingServiceId;
				}
				if (!this.innerObj.Immutable)
				{
					if (this.ProxyService != null)
					{
						customPropertyValueCopy.innerObj.ProxyServiceId = this.ProxyService.ID;
					}
				}
				else
				{
					customPropertyValueCopy.innerObj.ProxyServiceId = this.innerObj.ProxyServiceId;
				}
				if (!this.innerObj.Immutable)
				{
					if (this.VirtualProxyConfig != null)
					{
						customPropertyValueCopy.innerObj.VirtualProxyConfigId = this.VirtualProxyConfig.ID;
					}
				}
				else
				{
					customPropertyValueCopy.innerObj.VirtualProxyConfigId = this.innerObj.VirtualProxyConfigId;
				}
				if (!this.innerObj.Immutable)
				{
					if (this.RepositoryService != null)
					{
						customPropertyValueCopy.innerObj.RepositoryServiceId = this.RepositoryService.ID;
					}
				}
				else
				{
					customPropertyValueCopy.innerObj.RepositoryServiceId = this.innerObj.RepositoryServiceId;
				}
				if (!this.innerObj.Immutable)
				{
					if (this.ExternalProgramTask != null)
					{
						customPropertyValueCopy.innerObj.ExternalProgramTaskId = this.ExternalProgramTask.ID;
					}
				}
				else
				{
					customPropertyValueCopy.innerObj.ExternalProgramTaskId = this.innerObj.ExternalProgramTaskId;
				}
				if (!this.innerObj.Immutable)
				{
					if (this.ReloadTask != null)
					{
						customPropertyValueCopy.innerObj.ReloadTaskId = this.ReloadTask.ID;
					}
				}
				else
				{
					customPropertyValueCopy.innerObj.ReloadTaskId = this.innerObj.ReloadTaskId;
				}
				if (!this.innerObj.Immutable)
				{
					if (this.SchedulerService != null)
					{
						customPropertyValueCopy.innerObj.SchedulerServiceId = this.SchedulerService.ID;
					}
				}
				else
				{
					customPropertyValueCopy.innerObj.SchedulerServiceId = this.innerObj.SchedulerServiceId;
				}
				if (!this.innerObj.Immutable)
				{
					if (this.UserSyncTask != null)
					{
						customPropertyValueCopy.innerObj.UserSyncTaskId = this.UserSyncTask.ID;
					}
				}
				else
				{
					customPropertyValueCopy.innerObj.UserSyncTaskId = this.innerObj.UserSyncTaskId;
				}
				if (!this.innerObj.Immutable)
				{
					if (this.SharedContent != null)
					{
						customPropertyValueCopy.innerObj.SharedContentId = this.SharedContent.ID;
					}
				}
				else
				{
					customPropertyValueCopy.innerObj.SharedContentId = this.innerObj.SharedContentId;
				}
				if (!this.innerObj.Immutable)
				{
					if (this.Stream != null)
					{
						customPropertyValueCopy.innerObj.StreamId = this.Stream.ID;
					}
				}
				else
				{
					customPropertyValueCopy.innerObj.StreamId = this.innerObj.StreamId;
				}
				if (!this.innerObj.Immutable)
				{
					if (this.SystemNotification != null)
					{
						customPropertyValueCopy.innerObj.SystemNotificationId = this.SystemNotification.ID;
					}
				}
				else
				{
					customPropertyValueCopy.innerObj.SystemNotificationId = this.innerObj.SystemNotificationId;
				}
				if (!this.innerObj.Immutable)
				{
					if (this.User != null)
					{
						customPropertyValueCopy.innerObj.UserId = this.User.ID;
					}
				}
				else
				{
					customPropertyValueCopy.innerObj.UserId = this.innerObj.UserId;
				}
				if (!this.innerObj.Immutable)
				{
					if (this.WebExtensionLibrary != null)
					{
						customPropertyValueCopy.innerObj.WebExtensionLibraryId = this.WebExtensionLibrary.ID;
					}
				}
				else
				{
					customPropertyValueCopy.innerObj.WebExtensionLibraryId = this.innerObj.WebExtensionLibraryId;
				}
				if (!this.innerObj.Immutable)
				{
					if (this.Widget != null)
					{
						customPropertyValueCopy.innerObj.WidgetId = this.Widget.ID;
					}
				}
				else
				{
					customPropertyValueCopy.innerObj.WidgetId = this.innerObj.WidgetId;
				}
			}
			// Immutable is set last because every property setter replaces an immutable inner
			// object with a mutable copy; flagging it earlier would send the writes above to a
			// different inner object than the one in the returned snapshot.
			customPropertyValueCopy.innerObj.Immutable = true;

			return customPropertyValueCopy;
		}

		/// <summary>
		/// Returns a mutable copy of current instance
		/// </summary>
		/// <returns>Mutable copy of CustomPropertyValue</returns>
		public CustomPropertyValue ToMutable()
		{
			// A mutable instance is returned as is, so callers get the same object back rather
			// than a separate copy.
			if (!innerObj.Immutable)
			{
				return this;
			}

			// The wrapper's constructor first builds and fills its own inner object, which the
			// initializer then replaces with the mutable copy produced by the inner ToMutable.
			var mutableCopy = new CustomPropertyValue { innerObj = this.innerObj.ToMutable() };

			return mutableCopy;
		}

		/// <summary>
		/// Returns a mutable copy of current immutable instance. It is used to effectively return 
		/// a cached instance without the need to traverse the object graph.
		/// It is important to be only used by the Cache system.
		/// </summary>
		/// <returns>Mutable copy of CustomPropertyValue</returns>
		public CustomPropertyValue GetCopyFromCache()
		{
			// The new wrapper shares this instance's inner object rather than copying it, so it
			// stays flagged immutable and reading it costs only the wrapper allocation. The first
			// setter call on it swaps in a mutable copy, leaving the shared inner object to the
			// cache.
			return new CustomPropertyValue { innerObj = this.innerObj };
		}

		/// <summary>
		/// Assignes navigational objects with a source object navigational objects
		/// </summary>
		/// <param name="source"></param>
		public void CopyNavigationalProperties(object source)
		{
			// A null source is ignored, and a source of another type throws InvalidCastException
			// from the cast. Only the navigational references are copied, each through the
			// copy-on-write setters; Definition and the scalar fields are left as they are.
			if (source != null)
			{
				CustomPropertyValue sourceCopy = (CustomPropertyValue)source;
				this.AnalyticConnection = sourceCopy.AnalyticConnection;
				this.AppContentQuota = sourceCopy.AppContentQuota;
				this.App = sourceCopy.App;
				this.ContentLibrary = sourceCopy.ContentLibrary;
				this.DataConnection = sourceCopy.DataConnection;
				this.Extension = sourceCopy.Extension;
				this.ServerNodeConfiguration = sourceCopy.ServerNodeConfiguration;
				this.EngineService = sourceCopy.EngineService;
				this.PrintingService = sourceCopy.PrintingService;
				this.ProxyService = sourceCopy.ProxyService;
				this.VirtualProxyConfig = sourceCopy.VirtualProxyConfig;
				this.RepositoryService = sourceCopy.RepositoryService;
				this.ExternalProgramTask = sourceCopy.ExternalProgramTask;
				this.ReloadTask = sourceCopy.ReloadTask;
				this.SchedulerService = sourceCopy.SchedulerService;
				this.UserSyncTask = sourceCopy.UserSyncTask;
				this.SharedContent = sourceCopy.SharedContent;
				this.Stream = sourceCopy.Stream;
				this.SystemNotification = sourceCopy.SystemNotification;
				this.User = sourceCopy.User;
				this.WebExtensionLibrary = sourceCopy.WebExtensionLibrary;
				this.Widget = sourceCopy.Widget;
			}
		}

		public void SyncRelatedCache(SyncActionType syncActionType)
		{
			// Only immutable snapshots are accepted, since the relation is read from the stored
			// DefinitionId rather than from a Definition object.
			if (!innerObj.Immutable)
			{
				throw new Exception("Invalid operation. SyncRelatedCache for CustomPropertyValue is only for cached objects.");
			}

			if (_cache == null)
			{
				throw new Exception(
					"Object not in cache.");
			}


			// The definition is looked up in this instance's cache by DefinitionId; if it is not
			// cached, nothing is updated.
			var CustomPropertyDefinition = _cache.Get<CustomPropertyDefinition>(innerObj.DefinitionId);
			if (CustomPropertyDefinition != null)
			{
				// Add registers this value's ID with the definition and Delete removes it; any
				// other action type changes nothing.
				if (syncActionType == SyncActionType.Add)
				{
					CustomPropertyDefinition.CustomPropertyValuesIdsAddId(this.ID);
				}
				else if (syncActionType == SyncActionType.Delete)
				{
					CustomPropertyDefinition.CustomPropertyValuesIdsDeleteId(this.ID);
				}
			}


		}

		/// <summary>
		/// Cache child relationship
		/// </summary>
		public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
		{

		}

		/// <summary>
		/// Return the ID of the related object with name propertyName
		/// </summary>
		/// <param name="propertyName"></param>
		/// <returns>Guid</returns>
		public override Guid GetRelatedObjectID(string propertyName)
		{
			// Only the exact, case-sensitive name "Definition" is recognized; any other name, a
			// null name, or a missing definition gives Guid.Empty.
			if (propertyName == "Definition" && this.Definition != null)
				return this.Definition.ID;

			return Guid.Empty;
		}

		public override System.Collections.Generic.List<Tuple<System.Type, Guid>> GetSecurityRelatedEntities()
		{
			// No related entities are reported for security checks. A new empty list is returned
			// on each call, so a caller that adds to it affects no other caller.
			return new System.Collections.Generic.List<Tuple<System.Type, Guid>>();
		}

		/// <summary>
		/// Return a dictionary of all properties of the current object with their values
		/// </summary>
		/// <returns>IDictionary</returns>
		public override System.Collections.Generic.IDictionary<string, string> GetPropertyValues()
		{
			// Builds six entries in a fixed order. Dates use a sortable pattern: four-digit year,
			// month, day, a literal T, 24-hour hours, minutes, seconds, then a dot and six
			// fractional digits. Null strings and a missing definition become empty strings rather
			// than null.
			var properties = new System.Collections.Generic.Dictionary<string, string> ();
			properties.Add("ID", this.ID.ToString());
			properties.Add("CreatedDate", this.CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			properties.Add("ModifiedDate", this.ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			properties.Add("ModifiedByUserName", this.ModifiedByUserName ?? string.Empty);
			properties.Add("Value", this.Value ?? string.Empty);
			properties.Add("Definition.ID", this.Definition != null ? this.Definition.ID.ToString() : string.Empty);
			return properties;
		}

		/// <summary>
		/// Gets the ID of the Single Reference 
		/// </summary>
		/// <param name="referenceName"></param>
		/// <returns>Guid</returns>
		public override Guid GetSingleReferenceID(string referenceName)
		{
			// Same rule as GetRelatedObjectID, except that calling Equals on the argument throws
			// NullReferenceException for a null name instead of returning Guid.Empty.
			if (referenceName.Equals("Definition") && Definition != null)
			{
				return Definition.ID;
			}

			return Guid.Empty;
		}

		/// <summary>
		/// This operation is called by the Data Layer to set Optional properties for a specific Entity Model
		/// Entity Models that have optional properties override this operation and specifies which properties need to be set
		/// </summary>
		/// <param name="initOptional"></param>
		public override void Init(bool initOptional)
		{
        }

        /// <summary>
        /// Checks Equality by comparing all properties of the objects
        /// </summary>
        /// <param name="obj"></param>
        /// <returns>bool</returns>
        public override bool Equals(object obj)
		{
			// Equal only when the other object is a CustomPropertyValue, the base comparison
			// holds, and Value matches by ordinal string comparison, with two null values counting
			// as equal. Definition and the navigational properties play no part.
			var other = obj as CustomPropertyValue;

			return (other != null) && base.Equals(other) &&
				(this.Value != null ? this.Value.Equals(other.Value) : other.Value == null)
	;
		}

		public override int GetHashCode()
		{
			unchecked
			{
				// Mixes the base hash with Value's hash times 397; unchecked lets the product wrap
				// instead of throwing in a checked context. A null Value adds 0 and leaves the
				// base hash, and equal Values give equal hashes, as Equals requires.
				int value = base.GetHashCode();
				value = value ^ ((this.Value != null ? this.Value.GetHashCode() : 0) * 397);
				return value;
			}
		}

		public bool Validate(IValidator<CustomPropertyValue> validator, ValidatorPersistenceOperation operation,
			out System.Collections.Generic.IEnumerable<IBrokenRule> brokenRules)
		{
			// A null validator is rejected at once; otherwise the result and the broken rules come
			// entirely from the validator.
			if (validator == null)
				throw new System.ArgumentNullException("validator");

			return validator.IsValid(this, operation, out brokenRules);
		}

		#endregion

		#region AbstractRepositoryObject
		/// <summary>
		/// Generates a Unique Identifier if no Id found
		/// </summary>
		public override void Identify()
		{
			// Adds nothing to the base behaviour; the override only keeps the member in this
			// class.
			base.Identify();
		}

		/// <summary>
		/// Used to Modify The Created or Modified DateTime property
		/// </summary>
		/// <param name="modifyDate"></param>
		/// <param name="modifyDateFlag"></param>
		public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag =
			ModifyDateFlag.ModifiedDate)
		{
			// Forwards to the base; with no flag given, the ModifiedDate flag is passed.
			base.ModifyDate(modifyDate, modifyDateFlag);
		}

		/// <summary>
		/// Modifies the ModifiedByUserName property
		/// </summary>
		/// <param name="modifiedByUserName"></param>
		public override void ModifyUserName(string modifiedByUserName)
		{
			// Forwards the user name to the base unchanged.
			base.ModifyUserName(modifiedByUserName);
		}


		void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
		{
			// Lowercasing with the invariant culture makes the match case-insensitive and
			// independent of the current culture, so "Definition" and "DEFINITION" both reach the
			// branch. A null name throws, and unknown names are silently ignored.
			propertyName = propertyName.ToLower(System.Globalization.CultureInfo.InvariantCulture);
			if (propertyName == "definition")
			{
				// The cast throws InvalidCastException for an object of another type, while null
				// is accepted and clears the reference through the copy-on-write setter.
				this.Definition = (CustomPropertyDefinition)singleChildOrRef;
				return;
			}
		}
		#endregion

	}
}
