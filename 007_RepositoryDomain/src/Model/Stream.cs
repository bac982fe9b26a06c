using System.Runtime.Serialization;
using System;
using System.Collections.Generic;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;
using Repository.Domain.Attributes;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;
using System.ComponentModel;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.RulesEngine;
using Garvovex.RulesEngine.Interfaces;

namespace Repository.Domain.Model {

	[global::Repository.Domain.Attributes.Resource(Name = "Stream", FullName = "Stream", Operations = Operations.All)]
	[AllowedSecurityActions((long)(SecurityActions.Create | SecurityActions.Read | SecurityActions.Update | SecurityActions.Delete))]
	[DataContract]
	public class Stream : AbstractRepositoryRootObject, ICopyable<Stream>, IValidatable<Stream>, ICustomPropertiesObject, ICustomPropertyResourceObject, IOwnedObject, IOwnedResourceObject, IRebuildableEntity
	{
		private InnerStream innerObj;

		private global::Repository.Domain.Model.Interfaces.ICachedEntity _cache
		{
			get => innerObj._cache;
			set => innerObj._cache = value;
		}

		public void CheckIsMutable()
		{
			if (this.innerObj.Immutable)
				throw new InvalidOperationException("Immutable object is not abled to be updated.");
		}

		[global::System.ComponentModel.DataAnnotations.Key]
		[global::Repository.Domain.Attributes.StandardProperty]
		[DataMember(Name="id")]
		[InCondensed]
		public override Guid ID {
			get => innerObj.ID;
			// Every setter lazily creates the inner object and swaps an immutable inner for a
			// mutable copy before writing, so assigning to a cached instance never alters the
			// shared cached state.
			set
			{
				if (innerObj == null)
					innerObj = new InnerStream();
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();
				innerObj.ID = value;
			}
		}

		[Required]
		[global::Repository.Domain.Attributes.StandardProperty]
		[DataMember(Name="createdDate")]
		[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		public override DateTime CreatedDate {
			get => innerObj.CreatedDate;
			set
			{
				if (innerObj == null)
					innerObj = new InnerStream();
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();
				innerObj.CreatedDate = value;
			}
		}

		[Required]
		[global::Repository.Domain.Attributes.StandardProperty]
		[DataMember(Name="modifiedDate")]
		[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		public override DateTime ModifiedDate {
			get => innerObj.ModifiedDate;
			set
			{
				if (innerObj == null)
					innerObj = new InnerStream();
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();
				innerObj.ModifiedDate = value;
			}
		}

		[Required]
		[MaxLength]
		[global::Repository.Domain.Attributes.StandardProperty]
		[DataMember(Name="modifiedByUserName")]
		[DefaultValue("")]
		public override string ModifiedByUserName {
			get => innerObj.ModifiedByUserName;
			set
			{
				if (innerObj == null)
					innerObj = new InnerStream();
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();
				innerObj.ModifiedByUserName = value;
			}
		}

		public void CustomPropertiesIdsAddId(Guid id) => innerObj.CustomPropertiesIdsAddId(id);
		public void CustomPropertiesIdsDeleteId(Guid id) => innerObj.CustomPropertiesIdsDeleteId(id);

		[global::Repository.Domain.Attributes.Child]
		[DataMember(Name="customProperties")]
		public virtual System.Collections.Generic.List<CustomPropertyValue> CustomProperties {
			get => innerObj.CustomProperties;
			set
			{
				if (innerObj == null)
					innerObj = new InnerStream();
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();
				innerObj.CustomProperties = value;
			}
		}


		public void OwnerIdSetId(Guid id) => innerObj.OwnerIdSetId(id);

		[Reference]
		[SecurityAccessible]
		[DataMember(Name="owner")]
		public virtual User Owner {
			get => innerObj.Owner;
			set
			{
				if (innerObj == null)
					innerObj = new InnerStream();
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();
				innerObj.Owner = value;
			}
		}

		[SecurityAccessible]
		[InCondensed]
		[Required]
		[DefaultValue("")]
		[MaxLength(200)]
		[DataMember(Name="name")]
		public virtual string Name {
			get => innerObj.Name;
			set
			{
				if (innerObj == null)
					innerObj = new InnerStream();
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();
				innerObj.Name = value;
			}
		}

		public void TagsIdsAddId(Guid id) => innerObj.TagsIdsAddId(id);
		public void TagsIdsDeleteId(Guid id) => innerObj.TagsIdsDeleteId(id);

		[Reference]
		[IsOptional]
		[DataMember(Name="tags")]
		public virtual List<Tag> Tags {
			get => innerObj.Tags;
			set
			{
				if (innerObj == null)
					innerObj = new InnerStream();
				if (innerObj.Immutable)
					innerObj = innerObj.ToMutable();
				innerObj.Tags = value;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Stream" /> class.
		/// </summary>
		public Stream() {
			innerObj = new InnerStream();
			this.ID = default(Guid);
			this.CreatedDate = DateTimeUtilities.SQLMinValue;
			this.ModifiedDate = DateTimeUtilities.SQLMinValue;
			this.ModifiedByUserName = "";
			this.CustomProperties = new List<CustomPropertyValue>();
			this.Name = "";
			this.Tags = new List<Tag>();
		}

		public Stream(IRepositoryObject repositoryObject):this(false)
		{
			this.Copy(repositoryObject, this);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Stream" /> class.
		/// </summary>
		/// <param name="populateExtensively">If True populate all collection with one instance</param>
		public Stream(bool populateExtensively)
			: this() {
				Init(false);		
				if (populateExtensively) {
					this.CustomProperties.Add(new CustomPropertyValue(populateExtensively));
					this.Owner = new User();
					this.Tags.Add(new Tag());
				}
		}


		public void CopyFrom(Stream source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
			// Passing -1 for both depths copies the whole graph; 0 copies scalars only and leaves
			// references cleared and collections empty.
			source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, target: this);
		}  

		public Stream GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
			return this.GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
		}

		public Stream GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
		{
			return this.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
		}

		// This overload with [ModelInstanceCache, target] is internal since it contains cache management internals
		internal Stream GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, Stream target = null)
		{
			// Only give target to the first level, else an updated object will be returned if there is a circular dependency
			var newInstance = target ?? new Stream();
			// Scalar fields

			if (includeStandardProperties)
			{
				newInstance.ID = this.ID;
				newInstance.CreatedDate = this.CreatedDate;
				newInstance.ModifiedDate = this.ModifiedDate;
				newInstance.ModifiedByUserName = this.ModifiedByUserName;
			}
			newInstance.Name = this.Name;
			
			// Single references
			newInstance.Owner = refDepth == 0 ? null : instanceCache.GetOrAdd(this.Owner, dst => this.Owner?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst));
			// Lists of references (do not copy child collections inside references)
			newInstance.Tags = (refDepth == 0 ? null : this.Tags?.Select(src => instanceCache.GetOrAdd(src, dst => src.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst))).ToList()) ?? new List<Tag>();
			// Lists of children
			newInstance.CustomProperties = (childDepth == 0 ? null : this.CustomProperties?.Select(x => x.GetScalarCopy(instanceCache, includeStandardProperties, refDepth, childDepth - 1)).ToList()) ?? new List<CustomPropertyValue>();

			return newInstance;
		}

		/// <summary>
		/// Copies all properties
		/// </summary>
		/// <returns>Copied object</returns>
		public global::Repository.Domain.Model.Stream GetFullCopy() {
			var newObj = new global::Repository.Domain.Model.Stream{
				ID = this.ID,
				CreatedDate = this.CreatedDate,
				ModifiedDate = this.ModifiedDate,
				ModifiedByUserName = this.ModifiedByUserName
			};

			newObj.CustomProperties.AddRange(this.CustomProperties);
			newObj.Owner = this.Owner;
			newObj.Name = this.Name;
			newObj.Tags.AddRange(this.Tags);
			newObj.Privileges = this.Privileges;

			return newObj;
		}

		/// <summary>
		/// Creates an immutable Stream instance with ids in collections instead of 
		/// child instances and references replaced with their ids. This is used for storage
		/// in the InMemory backing.
		/// </summary>
		/// <param name="includeNavigational">if set to <c>true</c> include collection of ids and id for single references.</param>
		/// <exception cref="InvalidOperationException"></exception>
		/// <returns></returns>
		public Stream ToImmutable(ICachedEntity cache, bool includeNavigational = true)
		{
			// The immutable form is shared, so an already-immutable instance is returned as is
			// rather than copied.
			if (this.innerObj.Immutable)
				return this;
			// An immutable instance needs a cache to resolve ids back into objects; either the
			// argument or the current cache must be present.
			if (cache == null && this._cache == null)
				throw InMemoryMissingCacheObjectException(nameof(Stream));
			var newObj = new Stream();
			newObj.innerObj = new InnerStream();
			newObj.innerObj._cache = cache ?? this._cache;
			newObj.ID = this.ID;
			newObj.CreatedDate = this.CreatedDate;
			newObj.ModifiedDate = this.ModifiedDate;
			newObj.ModifiedByUserName = this.ModifiedByUserName;
			
			// Collections and the owner are stored as ids only, so a null list gives an empty id
			// list and a null owner leaves OwnerId unset.
			newObj.innerObj.CustomPropertiesIds = new List<Guid>();
			if (!this.innerObj.Immutable) {
				if (this.CustomProperties != null)
					newObj.innerObj.CustomPropertiesIds.AddRange(this.CustomProperties.Select(x => x.ID));
			} else {
				newObj.innerObj.CustomPropertiesIds.AddRange(this.innerObj.CustomPropertiesIds);
			}

			if (!this.innerObj.Immutable) {
				if (this.Owner != null)
					newObj.innerObj.OwnerId = this.Owner.ID;
			} else {
				newObj.innerObj.OwnerId = this.innerObj.OwnerId;			
			}
				
			newObj.innerObj.Name = this.Name;
			
			newObj.innerObj.TagsIds = new List<Guid>();
			if (!this.innerObj.Immutable) {
				if (this.Tags != null)
					newObj.innerObj.TagsIds.AddRange(this.Tags.Select(x => x.ID));
			} else {
				newObj.innerObj.TagsIds.AddRange(this.innerObj.TagsIds);
			}
			// Set last, because the setters above would otherwise swap the inner object for a
			// mutable copy while it is being filled.
			newObj.innerObj.Immutable = true;
			return newObj;
		}

		/// <summary>
		/// Creates a mutable copy of an immutable stream object.
		/// </summary>
		/// <returns></returns>
		public Stream ToMutable() => this.innerObj.Immutable == false ? this : new Stream { innerObj = this.innerObj.ToMutable()};

		/// <summary>
		/// Creates a simple copy of the inner object reference only. This can be used
		/// to create a new Stream with the same Inner object as the cache.
		/// </summary>
		/// <returns></returns>
		public Stream GetCopyFromCache() => new Stream { innerObj = this.innerObj };

		/// <summary>
		/// Sync only navigational properties that are present in the source Object.
		/// </summary>
		/// <param name="source">Object containing properties to be synced.</param>
		public void CopyNavigationalProperties (object source) {
			if (source == null) return;
			var obj = (Stream)source;
	
		}

		/// <summary>
		/// Syncs the 'parent' child/reference relations from the parent instance to the related cached child and ref instances.
		/// </summary>
		/// <param name="syncActionType"></param>
		public void SyncRelatedCache(SyncActionType syncActionType)
		{
			// Works from the stored id lists, which only the immutable form fills, so calling it
			// on a mutable instance is rejected.
			if (innerObj.Immutable == false) throw new Exception("Invalid operation. SyncRelatedCache for " + nameof(Stream) + " is only for cached objects.");
			if (_cache == null) throw new Exception("Object not in cache.");
			// Custom property values hold a single back-reference to their stream, so Delete
			// clears it to Guid.Empty rather than removing one id.
			foreach(var id in this.innerObj.CustomPropertiesIds) {
				var related = _cache.Get<CustomPropertyValue>(id);
				// Ids whose object is not in the cache are skipped instead of failing the whole
				// sync.
				if (related == null) continue;
				switch (syncActionType)
				{
					case SyncActionType.Add:
						related.StreamIdSetId(this.ID);break;
					case SyncActionType.Delete:
						related.StreamIdSetId(Guid.Empty);break;
				}
			}
			// Tags keep a list of stream ids, so the relation is added or removed by this stream's
			// id.
			foreach(var id in this.innerObj.TagsIds) {
				var related = _cache.Get<Tag>(id);
				if (related == null) continue;
				switch (syncActionType)
				{
					case SyncActionType.Add:
						related.StreamsIdsAddId(this.ID);break;
					case SyncActionType.Delete:
						related.StreamsIdsDeleteId(this.ID);break;
				}
			}

		}

		/// <summary>
		/// Keeps cached custom property values in step with this stream: Add inserts missing ones,
		/// Update rewrites current ones and removes those no longer present, Delete removes all.
		/// </summary>
		public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
		{
			var obj = (Stream)entityObject;
			switch (syncActionType)
			{
				case SyncActionType.Add:
					foreach (var child in obj.CustomProperties)
					{
						if (cache.Get<CustomPropertyValue>(child.ID) == null)
							cache.Add(child);
					}
					break;
				case SyncActionType.Update:
					IList<Guid> existingIds = new List<Guid>();
					foreach (var child in obj.CustomProperties)
					{
						cache.Update(child);
						existingIds.Add(child.ID);
					}
					// Without the stored object there is nothing to compare against, so no
					// removals happen on Update.
					if (dbObject != null)
					{
						var dbStream = (Stream)dbObject;
						// Example: stored children with ids A, B, C and current children A, C give
						// removedIds = [B].
						var removedIds = dbStream.CustomProperties.Where(x => !existingIds.Contains(x.ID)).Select(x => x.ID).ToList();
						foreach (var id in removedIds)
						{
							cache.Delete<CustomPropertyValue>(id);
						}
					}
					break;
				case SyncActionType.Delete:
					foreach (var child in obj.CustomProperties)
					{
						if (cache.Get<CustomPropertyValue>(child.ID) != null)
							cache.Delete<CustomPropertyValue>(child.ID);
					}
					break;
			}

		}

		public override Guid GetRelatedObjectID(string propertyName)
		{
			if (propertyName == "Owner") {
				if (this.Owner != null)
					return this.Owner.ID;
			}
			return Guid.Empty;
		}

		/// <summary>
		/// Returns a list of tuples with references.
		/// Reference type and ID.
		/// </summary>
		/// <returns>List of references</returns>
		public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities() {
			// Tags are not listed here; only custom property values and the owner count as
			// security relations.
			var relations = new List<Tuple<Type, Guid>>();
			if (this.CustomProperties != null) {
				relations.AddRange(this.CustomProperties.Select(x => new Tuple<Type, Guid>(typeof(CustomPropertyValue), x.ID)));
			}
			if (this.Owner != null) {
				relations.Add(new Tuple<Type, Guid>(typeof(User), this.Owner.ID));
			}
			return relations;
		}

		public override System.Collections.Generic.IDictionary<string, string> GetPropertyValues()
		{
			var dictionary = new System.Collections.Generic.Dictionary<string, string>();
			dictionary.Add("ID", ID.ToString());
			// Fixed-format stamps make dates compare as strings; SQLMinValue renders as
			// 17530101T000000.000000.
			dictionary.Add("CreatedDate", CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			dictionary.Add("ModifiedDate", ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			dictionary.Add("ModifiedByUserName", ModifiedByUserName ?? string.Empty);
			dictionary.Add("Name", Name ?? string.Empty);
			// A missing owner yields an empty string, keeping the key present in every result.
			dictionary.Add("Owner.ID", Owner != null ? Owner.ID.ToString() : string.Empty);
			return dictionary;
		}

		public override System.Guid GetSingleReferenceID(string referenceName)
		{
			if (referenceName.Equals("Owner")) {
				if (Owner != null)
					return Owner.ID;
			}
			return Guid.Empty;
		}

		public override void Init(bool initOptional) {
		}

		public override bool Equals(object obj) {
			// Equality adds only Name to the base comparison; other fields and collections are
			// ignored.
			if (obj is global::Repository.Domain.Model.Stream compareObj && base.Equals(compareObj))
				return Name != null ? Name.Equals(compareObj.Name) : compareObj.Name == null;
			return false;
		}

		public override int GetHashCode() {
			// Example: a null Name contributes 0, leaving the base hash unchanged.
			return base.GetHashCode() ^ 397 * (Name != null ? Name.GetHashCode() : 0);
		}

		/// <summary>
		/// Checks if the object is valid in the given context by calling the supplied Validator object. 
		/// </summary>
		/// <param name="validator">The validator to use to check the object.</param>
		/// <returns>True if the object is valid, False otherwise.</returns>
		public bool Validate(IValidator<Stream> validator, ValidatorPersistenceOperation operation, out System.Collections.Generic.IEnumerable<IBrokenRule> brokenRules) {
			// A null validator throws instead of reporting the object as valid.
			if (validator == null)
				throw new ArgumentNullException(nameof(validator));
			return validator.IsValid(this, operation, out brokenRules);
		}

		/// <summary>
		/// Identifies this Repository with a new GUID. CreatedDate and ModifiedDate are also updated.
		/// Performs a cascade operation, so any children are also identified.
		/// </summary>
		public override void Identify() {
			// Children get new identities too, so a copied stream does not share ids with the
			// original's custom property values.
			base.Identify();
			foreach (var pt in this.CustomProperties) {
				pt.Identify();
			}
		}

		/// <summary>
		/// Sets the created/modified date and modified/created by user name.
		/// </summary>
		/// <param name="modifyDate">New date to use</param>
		/// <param name="modifyDateFlag">ModifiedDate or CreatedDate, default is ModifiedDate</param>
		public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate) {
			base.ModifyDate(modifyDate, modifyDateFlag);

			// Children are stamped with the same date and flag so parent and children stay
			// consistent.
			foreach (var t in this.CustomProperties)
					t.ModifyDate(modifyDate, modifyDateFlag);
			}

		/// <summary>
		/// Sets the ModifiedByUserName
		/// </summary>
		/// <param name="modifiedByUserName">new ModifiedByUserName</param>
		public override void ModifyUserName(string modifiedByUserName) {
			base.ModifyUserName(modifiedByUserName);

			foreach (var t in this.CustomProperties)
					t.ModifyUserName(modifiedByUserName);
			}

			void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
			{
			// Invariant lower-casing makes the match case-insensitive without depending on the
			// current culture; other names are ignored.
			propertyName = propertyName.ToLower(System.Globalization.CultureInfo.InvariantCulture);
			if (propertyName == "owner")
				this.Owner = (global::Repository.Domain.Model.User)singleChildOrRef;
		}

	}
}
