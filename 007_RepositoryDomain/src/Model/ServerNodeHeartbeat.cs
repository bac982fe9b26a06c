/*
 * Wraps a heartbeat record (its standard audit fields, a Timestamp and one reference to a
 * ServerNodeConfiguration) around an inner state object that holds every value and an Immutable
 * flag. Every public setter writes through to that inner object. It first creates the inner object
 * if it is null, and replaces it with the result of its ToMutable if it is immutable, so a write
 * never lands on a frozen inner instance. ToImmutable builds a frozen form that keeps only the
 * configuration's ID plus a cache handle, and SyncRelatedCache later uses that ID and cache to add
 * or remove this heartbeat's ID on the cached configuration. The copy methods differ in how far
 * the reference is followed and whether it is shared or copied.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Garvovex.Sense.ExtendedFramework;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;
using Garvovex.Sense.ExtendedFramework.Attributes;

namespace Repository.Domain.Model
{
	[global::Repository.Domain.Attributes.Resource(Name = "ServerNodeHeartbeat", FullName = "ServerNodeHeartbeat", Operations = global::Repository.Domain.Attributes.Operations.Add | global::Repository.Domain.Attributes.Operations.Get | global::Repository.Domain.Attributes.Operations.Update | global::Repository.Domain.Attributes.Operations.Delete)]
	[global::Repository.Domain.Attributes.AllowedSecurityActions((long)(SecurityActions.Create | SecurityActions.Read | SecurityActions.Update | SecurityActions.Delete))]
	[DataContract]
	public class ServerNodeHeartbeat : AbstractRepositoryRootObject,
		ICopyable<ServerNodeHeartbeat>,
		IValidatable<ServerNodeHeartbeat>
		, IRebuildableEntity
	{	
		/// <summary>
		/// Holds all state; the wrapper keeps no other fields, so two wrappers sharing one inner
		/// object (see GetCopyFromCache) read and write the same values.
		/// </summary>
		private InnerServerNodeHeartbeat innerObj;
		/// <summary>
		/// The cache handle lives on the inner object, so it goes with that object whenever
		/// ToMutable or GetCopyFromCache swaps or shares innerObj.
		/// </summary>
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
		/// Throws rather than switching to a mutable inner object, unlike the property setters,
		/// which quietly replace an immutable inner object.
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
			// Same pattern in every setter: create the inner object if null, swap an immutable one
			// for its ToMutable result, then write; setting a value on a frozen wrapper therefore
			// makes this wrapper mutable instead of failing.
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerServerNodeHeartbeat();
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
					innerObj = new InnerServerNodeHeartbeat();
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
					innerObj = new InnerServerNodeHeartbeat();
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
					innerObj = new InnerServerNodeHeartbeat();
				}
				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}
				innerObj.ModifiedByUserName = value;
			}
		}

		/// <summary>
		/// Passes the ID straight to the inner object, without the null or immutability handling
		/// that the setters perform.
		/// </summary>
		public void ServerNodeConfigurationIdSetId(Guid id)
		{
			innerObj.ServerNodeConfigurationIdSetId(id);
		}
		[global::Repository.Domain.Attributes.Reference]		
		[DataMember(Name = "serverNodeConfiguration")]
		public virtual ServerNodeConfiguration ServerNodeConfiguration
		{
			get
			{			
				return innerObj.ServerNodeConfiguration;
			}
			set
			{
			
				if (innerObj == null)
				{
					innerObj = new InnerServerNodeHeartbeat();
				}
				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}
				innerObj.ServerNodeConfiguration = value;
			}
		}

		[global::Repository.Domain.Attributes.IsOptional]
		[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		[DataMember(Name = "timestamp")]
		public virtual DateTime Timestamp
		{
			get
			{
				return innerObj.Timestamp;
			}
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerServerNodeHeartbeat();
				}
				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}
				innerObj.Timestamp = value;
			}
		}

		/// <summary>
		/// Defaults are assigned through the public setters on the freshly created inner object;
		/// the configuration reference is left unset.
		/// </summary>
		public ServerNodeHeartbeat()
		{
			innerObj = new InnerServerNodeHeartbeat();
			ID = default(Guid);
			CreatedDate = DateTimeUtilities.SQLMinValue;
			ModifiedDate = DateTimeUtilities.SQLMinValue;
			ModifiedByUserName = "";
			Timestamp = DateTimeUtilities.SQLMinValue;
		}

		/// <summary>
		/// Runs the (false) constructor for defaults, then lets the base Copy fill this instance
		/// from repositoryObject.
		/// </summary>
		public ServerNodeHeartbeat(IRepositoryObject repositoryObject)
			: this(false)		
		{
			Copy(repositoryObject, this);		
		}

		/// <summary>
		/// Init is empty in this class; populateExtensively only adds an empty
		/// ServerNodeConfiguration so the reference is not null.
		/// </summary>
		public ServerNodeHeartbeat(bool populateExtensively)
			: this()
		{			
			Init(false);
			if (populateExtensively)
			{
				ServerNodeConfiguration = new ServerNodeConfiguration();
			}
		}

		/// <summary>
		/// Copies source into this instance. True maps both depths to -1, which GetScalarCopy never
		/// counts down to 0, so the reference is followed without limit; false maps to 0, which
		/// leaves the reference null.
		/// </summary>
		public void CopyFrom(ServerNodeHeartbeat source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{			
		  	source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);						
		}

		public ServerNodeHeartbeat GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{			
			return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
		}

		public ServerNodeHeartbeat GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
		{			
			return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
		}

		/// <summary>
		/// Timestamp is always copied; ID and audit fields are copied only when
		/// includeStandardProperties is set. Example: refDepth 1 copies the configuration and
		/// passes refDepth 0 on, so that copy's own references stay null; refDepth 0 sets the
		/// reference to null here. The same instanceCache is handed down so nested copies made in
		/// one call share it, and target lets CopyFrom fill an existing object.
		/// </summary>
		internal ServerNodeHeartbeat GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, ServerNodeHeartbeat target = null)
		{			
			var newServerNodeHeartbeat = target ?? new ServerNodeHeartbeat();
			if (includeStandardProperties)
			{
				newServerNodeHeartbeat.ID = ID;
				newServerNodeHeartbeat.CreatedDate = CreatedDate;
				newServerNodeHeartbeat.ModifiedDate = ModifiedDate;
				newServerNodeHeartbeat.ModifiedByUserName = ModifiedByUserName;
			}
			newServerNodeHeartbeat.Timestamp = Timestamp;
			newServerNodeHeartbeat.ServerNodeConfiguration = refDepth == 0 ? null : instanceCache.GetOrAdd(ServerNodeConfiguration,dst => ServerNodeConfiguration?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst));
			return newServerNodeHeartbeat;
		}

		/// <summary>
		/// Unlike GetScalarCopy, this assigns the same ServerNodeConfiguration object rather than a
		/// copy, and it also carries Privileges.
		/// </summary>
		public ServerNodeHeartbeat GetFullCopy()
		{
			var copy = new ServerNodeHeartbeat();
			copy.ID = ID;
			copy.CreatedDate = CreatedDate;
			copy.ModifiedDate = ModifiedDate;
			copy.ModifiedByUserName = ModifiedByUserName;
			copy.ServerNodeConfiguration = ServerNodeConfiguration;
			copy.Timestamp = Timestamp;
			copy.Privileges = Privileges;	
			return copy;
		}

		/// <summary>
		/// An already-immutable instance is returned as is. A cache must come from the argument or
		/// the existing handle, and the argument wins. Standard properties go through the setters
		/// while the new inner object is still mutable; Immutable is set only at the end, because a
		/// setter on an immutable inner object would swap it for a mutable one.
		/// </summary>
		public ServerNodeHeartbeat ToImmutable(ICachedEntity cache, bool includeNavigational = true)
		{
			if (innerObj.Immutable)
			{
				return this;
			}
			if (cache == null && _cache == null)
			{				
				throw InMemoryMissingCacheObjectException("ServerNodeHeartbeat");				
			}
			
			var immutable = new ServerNodeHeartbeat();
			immutable.innerObj = new InnerServerNodeHeartbeat();
			immutable.innerObj._cache = cache != null ? cache : _cache;
			immutable.ID = ID;
			immutable.CreatedDate = CreatedDate;
			immutable.ModifiedDate = ModifiedDate;
			immutable.ModifiedByUserName = ModifiedByUserName;
			if (!innerObj.Immutable)
			{							
				// Only the configuration's ID is stored, not the object; a null reference leaves
				// the ID unset.
				if (ServerNodeConfiguration!=null)
				{
					immutable.innerObj.ServerNodeConfigurationId = ServerNodeConfiguration.ID;					
				}
			}
			else
			{
			  immutable.innerObj.ServerNodeConfigurationId = innerObj.ServerNodeConfigurationId;
			}

			immutable.innerObj.Timestamp = Timestamp;
			immutable.innerObj.Immutable = true;
			return immutable;
		}
		/// <summary>
		/// Returns this when already mutable; otherwise returns a new wrapper around the inner
		/// object's ToMutable result, leaving the frozen instance untouched.
		/// </summary>
		public ServerNodeHeartbeat ToMutable()
		{
			if(!innerObj.Immutable)
			{
				return this;
			}			
			return new ServerNodeHeartbeat(){innerObj = innerObj.ToMutable() };			
		}
		/// <summary>
		/// Shares innerObj rather than copying it, so both wrappers see the same state and cache
		/// handle.
		/// </summary>
		public ServerNodeHeartbeat GetCopyFromCache()
		{			
			return new ServerNodeHeartbeat(){innerObj = innerObj };			
		}		

		/// <summary>
		/// Only casts the source and copies nothing; a non-null source of another type throws
		/// InvalidCastException.
		/// </summary>
		public void CopyNavigationalProperties(object source)
        {                        
            if (source != null)
            {
                var origininal = (ServerNodeHeartbeat) source;
            }
		}

		/// <summary>
		/// Allowed only on a frozen instance that has a cache. Looks up the configuration by the
		/// stored ID and adds or removes this heartbeat's ID in its heartbeat ID list. Nothing
		/// happens if the configuration is not in the cache, or if the action is neither Add nor
		/// Delete.
		/// </summary>
		public void SyncRelatedCache(global::Repository.Domain.Model.Interfaces.SyncActionType syncActionType)
        {
			if (!innerObj.Immutable)
			{
				throw new Exception("Invalid operation. SyncRelatedCache for ServerNodeHeartbeat is only for cached objects.");
			}
			if (_cache == null)
            {
				throw new Exception("Object not in cache.");
            }
			
			var serverNodeConfiguration = _cache.Get<ServerNodeConfiguration>(innerObj.ServerNodeConfigurationId);
			if (serverNodeConfiguration != null)
            {
                switch (syncActionType)
                {
					case (SyncActionType.Add):
						serverNodeConfiguration.ServerNodeHeartbeatsIdsAddId(this.ID);						
						break;					
					case (SyncActionType.Delete):
						serverNodeConfiguration.ServerNodeHeartbeatsIdsDeleteId(this.ID);						
						break;					
				}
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
        /// Name matching is exact and case-sensitive; any other name, or an unset reference, yields
        /// Guid.Empty.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName)
		{
			switch (propertyName)
			{
				case "ServerNodeConfiguration":
				   return ServerNodeConfiguration == null ? Guid.Empty : ServerNodeConfiguration.ID;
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
		/// Dates use a fixed pattern with six fractional digits, so two values that differ only in
		/// the seventh tick digit give the same string; a missing reference becomes an empty
		/// string.
		/// </summary>
		public override IDictionary<string, string> GetPropertyValues()
		{
			var properties = new Dictionary<string, string>();
			properties.Add("ID", ID.ToString());
			properties.Add("CreatedDate", CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			properties.Add("ModifiedDate", ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			properties.Add("ModifiedByUserName", ModifiedByUserName ?? string.Empty);			
			properties.Add("Timestamp", Timestamp.ToString("yyyyMMddTHHmmss.ffffff"));
			properties.Add("ServerNodeConfiguration.ID", ServerNodeConfiguration != null ? ServerNodeConfiguration.ID.ToString() : string.Empty);
			return properties;
		}

		/// <summary>
		/// referenceName must not be null, since Equals is called on it.
		/// </summary>
		public override Guid GetSingleReferenceID(string referenceName)
		{
			if (referenceName.Equals("ServerNodeConfiguration") && ServerNodeConfiguration != null)
			{
				return ServerNodeConfiguration.ID;
			}
			return Guid.Empty;
		}

		public override void Init(bool initOptional)
		{			
		}

		#endregion

		#region Compare

		/// <summary>
		/// Adds Timestamp to the base comparison; the configuration reference is not compared.
		/// </summary>
		public override bool Equals(Object obj)
		{
			var serverNodeHeartbeat = obj as ServerNodeHeartbeat;
			return serverNodeHeartbeat != null && base.Equals(serverNodeHeartbeat) &&  Timestamp.Equals(serverNodeHeartbeat.Timestamp);
		}

		/// <summary>
		/// Multiplication binds before XOR, so only the Timestamp hash is scaled by 397 before it
		/// is combined with the base hash.
		/// </summary>
		public override int GetHashCode()
		{
			return base.GetHashCode() ^ Timestamp.GetHashCode() * 397;
		}

		#endregion
		#region Validate

		/// <summary>
		/// A null validator throws; otherwise the validator decides the result and fills
		/// brokenRules.
		/// </summary>
		public bool Validate(IValidator<ServerNodeHeartbeat> validator, ValidatorPersistenceOperation operation, out System.Collections.Generic.IEnumerable<IBrokenRule> brokenRules)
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
		/// The name match ignores case through invariant lower-casing, and other names are ignored;
		/// a value that is not a ServerNodeConfiguration throws on the cast.
		/// </summary>
		void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
		{
			propertyName = propertyName.ToLower(CultureInfo.InvariantCulture);
			if (propertyName == "servernodeconfiguration"){this.ServerNodeConfiguration = (ServerNodeConfiguration)singleChildOrRef;}
		}
	}
}
