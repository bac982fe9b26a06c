/*
 * Wraps a server node role (standard audit fields, a Definition value and a navigational list of
 * ServerNodeConfiguration objects) around an inner state object that holds every value and an
 * Immutable flag. Public setters write through to that object, creating it if null and replacing
 * an immutable one with its ToMutable result first. ToImmutable freezes a copy that keeps the
 * configurations only as a list of IDs, and the IdsAddId and IdsDeleteId methods edit that ID list
 * on the inner object. Scalar copies never carry the configuration list, while full copies share
 * the same list instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Garvovex.Sense.ExtendedFramework;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Garvovex.Sense.ExtendedFramework.Extensions;

namespace Repository.Domain.Model
{
	[global::Repository.Domain.Attributes.Resource(Name = "ServerNodeRole", FullName = "ServerNodeRole", Operations = global::Repository.Domain.Attributes.Operations.Add | global::Repository.Domain.Attributes.Operations.Get | global::Repository.Domain.Attributes.Operations.Update | global::Repository.Domain.Attributes.Operations.Delete)]
	[global::Repository.Domain.Attributes.AllowedSecurityActions((long)(SecurityActions.Create | SecurityActions.Read | SecurityActions.Update | SecurityActions.Delete))]
	[DataContract]
	public class ServerNodeRole : AbstractRepositoryRootObject,
		ICopyable<ServerNodeRole>,
		IValidatable<ServerNodeRole>
		, IRebuildableEntity
	{	
		/// <summary>
		/// Sole holder of state; GetCopyFromCache creates wrappers that share it.
		/// </summary>
		private InnerServerNodeRole innerObj;
		private ICachedEntity _cache
		{
			get
			{
				return innerObj._cache;
			}
			set
			{
				innerObj._cache = value;
			}
		}
		/// <summary>
		/// Throws on an immutable inner object, whereas the setters swap it for a mutable one
		/// instead.
		/// </summary>
		public void CheckIsMutable()
		{
			if (innerObj.Immutable)
			{
				throw new InvalidOperationException("Immutable object is not abled to be updated.");
			}
		}
		[global::Repository.Domain.Attributes.StandardProperty]
		[Key]
		[InCondensed]
		[DataMember(Name = "id")]
		public override Guid ID
		{
			get
			{
				return innerObj.ID;
			}
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerServerNodeRole();
				}
				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}
				innerObj.ID = value;
			}
		}

		[Required]
		[global::Repository.Domain.Attributes.StandardProperty]
		[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		[DataMember(Name = "createdDate")]
		public override DateTime CreatedDate
		{
			get
			{
				return innerObj.CreatedDate;
			}
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerServerNodeRole();
				}
				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}
				innerObj.CreatedDate = value;
			}
		}

		[Required]
		[global::Repository.Domain.Attributes.StandardProperty]
		[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		[DataMember(Name = "modifiedDate")]
		public override DateTime ModifiedDate
		{
			get
			{
				return innerObj.ModifiedDate;
			}
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerServerNodeRole();
				}
				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}
				innerObj.ModifiedDate = value;
			}
		}

		[Required]
		[global::Repository.Domain.Attributes.StandardProperty]
		[MaxLength]
		[DefaultValue("")]
		[DataMember(Name = "modifiedByUserName")]
		public override string ModifiedByUserName
		{
			get
			{
				return innerObj.ModifiedByUserName;
			}
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerServerNodeRole();
				}
				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}
				innerObj.ModifiedByUserName = value;
			}
		}

		[global::Repository.Domain.Attributes.IsOptional]
		[InCondensed]
		[DataMember(Name = "definition")]
		public virtual DefinitionEnum Definition
		{
			get
			{
				return innerObj.Definition;
			}
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerServerNodeRole();
				}
				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}
				innerObj.Definition = value;
			}
		}

		[global::Repository.Domain.Attributes.Navigational]
		public virtual List<ServerNodeConfiguration> ServerNodeConfigurations
		{
			get
			{			
				return innerObj.ServerNodeConfigurations;
			}
			// Stores the given list instance itself, so any caller holding the same list sees
			// later changes.
			set
			{
			
				if (innerObj == null)
				{
					innerObj = new InnerServerNodeRole();
				}
				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}
				innerObj.ServerNodeConfigurations = value;
			}
		}

		/// <summary>
		/// Edits the inner object's configuration ID list directly, with none of the null or
		/// immutability handling the setters do.
		/// </summary>
		public void ServerNodeConfigurationsIdsAddId(Guid id)
		{
			innerObj.ServerNodeConfigurationsIdsAddId(id);
		}

		public void ServerNodeConfigurationsIdsDeleteId(Guid id)
		{
			innerObj.ServerNodeConfigurationsIdsDeleteId(id);
		}
		
		/// <summary>
		/// Starts with an empty configuration list, so the getter returns a list rather than null
		/// unless null is assigned later.
		/// </summary>
		public ServerNodeRole()
		{
			innerObj = new InnerServerNodeRole();
			ID = default(Guid);
			CreatedDate = DateTimeUtilities.SQLMinValue;
			ModifiedDate = DateTimeUtilities.SQLMinValue;
			ModifiedByUserName = "";
			ServerNodeConfigurations = new List<ServerNodeConfiguration>();
		}

		public ServerNodeRole(IRepositoryObject repositoryObject)
			: this(false)		
		{
			Copy(repositoryObject, this);		
		}

		/// <summary>
		/// populateExtensively has no effect here and Init is empty, so this only runs the default
		/// constructor.
		/// </summary>
		public ServerNodeRole(bool populateExtensively)
			: this()
		{			
			Init(false);
		}

		/// <summary>
		/// Copies source's scalar fields into this instance; because GetScalarCopy ignores both
		/// depths, includeRefsAndChildren brings over no configurations.
		/// </summary>
		public void CopyFrom(ServerNodeRole source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{			
		  	source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);						
		}

		public ServerNodeRole GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{			
			return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
		}

		public ServerNodeRole GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
		{			
			return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
		}

		/// <summary>
		/// Definition is always copied and standard properties only on request. The configuration
		/// list is always replaced by a new empty list, whatever refDepth, childDepth or the cache
		/// hold, so a target passed in loses its existing list.
		/// </summary>
		internal ServerNodeRole GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, ServerNodeRole target = null)
		{			
			var newServerNodeRole = target ?? new ServerNodeRole();
			if (includeStandardProperties)
			{
				newServerNodeRole.ID = ID;
				newServerNodeRole.CreatedDate = CreatedDate;
				newServerNodeRole.ModifiedDate = ModifiedDate;
				newServerNodeRole.ModifiedByUserName = ModifiedByUserName;
			}
			newServerNodeRole.Definition = Definition;
			newServerNodeRole.ServerNodeConfigurations = new List<ServerNodeConfiguration>();
			return newServerNodeRole;
		}

		/// <summary>
		/// Assigns the same List instance, so adding to or removing from one copy's list shows up
		/// in the other.
		/// </summary>
		public ServerNodeRole GetFullCopy()
		{
			var copy = new ServerNodeRole();
			copy.ID = ID;
			copy.CreatedDate = CreatedDate;
			copy.ModifiedDate = ModifiedDate;
			copy.ModifiedByUserName = ModifiedByUserName;
			copy.Definition = Definition;
			copy.ServerNodeConfigurations = ServerNodeConfigurations;
			copy.Privileges = Privileges;	
			return copy;
		}

		/// <summary>
		/// Returns an already-immutable instance unchanged and needs a cache from the argument or
		/// the existing handle, with the argument winning. Standard properties pass through the
		/// setters while the new inner object is mutable. Definition is written to the inner object
		/// directly, and Immutable is set last so that no setter swaps the frozen inner object.
		/// </summary>
		public ServerNodeRole ToImmutable(ICachedEntity cache, bool includeNavigational = true)
		{
			if (innerObj.Immutable)
			{
				return this;
			}
			if (cache == null && _cache == null)
			{				
				throw InMemoryMissingCacheObjectException("ServerNodeRole");				
			}
			
			var immutable = new ServerNodeRole();
			immutable.innerObj = new InnerServerNodeRole();
			immutable.innerObj._cache = cache != null ? cache : _cache;
			immutable.ID = ID;
			immutable.CreatedDate = CreatedDate;
			immutable.ModifiedDate = ModifiedDate;
			immutable.ModifiedByUserName = ModifiedByUserName;
			immutable.innerObj.Definition = this.Definition;
			// The ID list is always created, so a frozen role has an empty list rather than null
			// when includeNavigational is false or the configuration list is null. Example:
			// configurations with IDs A and B become [A, B]; a null element in the list would
			// throw inside Select.
			immutable.innerObj.ServerNodeConfigurationsIds = new List<Guid>();
			if (includeNavigational)
			{
				if (!innerObj.Immutable)
				{					
					if (ServerNodeConfigurations!=null)	immutable.innerObj.ServerNodeConfigurationsIds.AddRange(ServerNodeConfigurations.Select(x=>x.ID));					
				}
				else
				{
					immutable.innerObj.ServerNodeConfigurationsIds.AddRange(innerObj.ServerNodeConfigurationsIds);				
				}			
			}
			
			immutable.innerObj.Immutable = true;
			return immutable;
		}
		public ServerNodeRole ToMutable()
		{
			if(!innerObj.Immutable)
			{
				return this;
			}			
			return new ServerNodeRole(){innerObj = innerObj.ToMutable() };			
		}
		public ServerNodeRole GetCopyFromCache()
		{			
			return new ServerNodeRole(){innerObj = innerObj };			
		}		

		/// <summary>
		/// Takes over the source's list instance, not a copy; a source of another type throws on
		/// the cast.
		/// </summary>
		public void CopyNavigationalProperties(object source)
        {                        
            if (source != null)
            {
                var origininal = (ServerNodeRole) source;
                ServerNodeConfigurations = origininal.ServerNodeConfigurations;
            }
        }

		/// <summary>
		/// Only checks that this is a frozen, cached instance and throws otherwise; no related
		/// entry is updated.
		/// </summary>
		public void SyncRelatedCache(global::Repository.Domain.Model.Interfaces.SyncActionType syncActionType)
        {
			if (!innerObj.Immutable)
			{
				throw new Exception("Invalid operation. SyncRelatedCache for ServerNodeRole is only for cached objects.");
			}
			if (_cache == null)
            {
				throw new Exception("Object not in cache.");
            }					
		}

        #region Cache

		/// <summary>
		/// Empty: no child relations are cached for this type.
		/// </summary>
		public void CacheChildRelation(object entityObject,
			global::Repository.Domain.Model.Interfaces.ICachedEntity cache,
			global::Repository.Domain.Model.Interfaces.SyncActionType syncActionType, object dbObject)
		{			
		}

        #endregion

        #region IRepositoryObject

        /// <summary>
        /// No reference properties are looked up, so every name returns Guid.Empty;
        /// GetSingleReferenceID below behaves the same way.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName)
		{
			switch (propertyName)
			{
				default:
					return Guid.Empty;
			}
		}

		public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
		{
			return new List<Tuple<Type, Guid>>
			{
			};
		}

		/// <summary>
		/// Only ID and the audit fields are reported; Definition and the configuration list are
		/// left out. Dates use six fractional digits.
		/// </summary>
		public override IDictionary<string, string> GetPropertyValues()
		{
			var properties = new Dictionary<string, string>();
			properties.Add("ID", ID.ToString());
			properties.Add("CreatedDate", CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			properties.Add("ModifiedDate", ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			properties.Add("ModifiedByUserName", ModifiedByUserName ?? string.Empty);			
			return properties;
		}

		public override Guid GetSingleReferenceID(string referenceName)
		{
			switch (referenceName)
			{
				default:
					return Guid.Empty;
			}
		}

		public override void Init(bool initOptional)
		{			
		}

		#endregion

		#region Compare

		/// <summary>
		/// Adds Definition to the base comparison; the configuration list plays no part.
		/// </summary>
		public override bool Equals(Object obj)
		{
			var serverNodeRole = obj as ServerNodeRole;
			return serverNodeRole != null && base.Equals(serverNodeRole) &&  Definition.Equals(serverNodeRole.Definition);
		}

		/// <summary>
		/// Multiplication binds before XOR, so only the Definition hash is scaled by 397 before it
		/// is combined with the base hash.
		/// </summary>
		public override int GetHashCode()
		{
			return base.GetHashCode() ^ Definition.GetHashCode() * 397;
		}

		#endregion
		#region Validate

		/// <summary>
		/// A null validator throws; otherwise the validator decides the result and fills
		/// brokenRules.
		/// </summary>
		public bool Validate(IValidator<ServerNodeRole> validator, ValidatorPersistenceOperation operation, out System.Collections.Generic.IEnumerable<IBrokenRule> brokenRules)
		{
			if (validator == null)
			{
				throw new ArgumentNullException("validator");
			}
			return validator.IsValid(this, operation, out brokenRules);
		}

		#endregion
		public override void Identify()
		{
			 base.Identify();
		}

		public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
		{
			base.ModifyDate(modifyDate, modifyDateFlag);
		}

		public override void ModifyUserName(string modifiedByUserName)
		{			
			base.ModifyUserName(modifiedByUserName);						
		}

		/// <summary>
		/// Empty: this type has no single child or reference to rebuild, so every call is ignored.
		/// </summary>
		void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
		{
		}
	}
}
