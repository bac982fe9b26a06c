/*
 * Defines a repository entity whose state lives entirely in an inner object that can be flagged
 * immutable. Every property setter works copy-on-write: if the inner object is immutable, the
 * setter swaps in the result of its ToMutable before writing, so the flagged instance is never
 * written through this wrapper. ToImmutable builds a cached snapshot that keeps the owner and the
 * links as IDs instead of objects, and it needs a cache, either passed in or already held. The
 * copy methods produce scalar copies whose reference depth is controlled by a counter and a
 * per-call ModelInstanceCache.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.RulesEngine.Interfaces;
using Repository.Domain.Attributes;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Garvovex.RulesEngine;
using Garvovex.Sense.ExtendedFramework;

namespace Repository.Domain.Model
{
	[DataContract]
	[Resource(Name="OdagModelGroup", FullName="OdagModelGroup", Operations=global::Repository.Domain.Attributes.Operations.All)]
	[AllowedSecurityActions(79)]
	public class OdagModelGroup : AbstractRepositoryRootObject, ICopyable<OdagModelGroup>, IValidatable<OdagModelGroup>, IOwnedObject, IOwnedResourceObject, IRebuildableEntity
	{
		/// <summary>
		/// Forwards to the inner object, so the cache travels with it; wrappers that share one
		/// inner object also share its cache.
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
		/// Holds every field value and the immutable flag; the parameterless constructor creates it
		/// before any setter runs.
		/// </summary>
		private InnerOdagModelGroup innerObj;
		

		/// <summary>
		/// Nothing in this class calls this; the setters swap in a mutable inner object instead of
		/// throwing.
		/// </summary>
		public void CheckIsMutable()
		{
				if (innerObj.Immutable)
			{
								throw new InvalidOperationException("Immutable object is not abled to be updated.");
			}
		}
		
		[DataMember(Name="id")]
		[Key]
		[InCondensed]
		[StandardProperty]
		public override Guid ID
		{
			get
			{
							return innerObj.ID;
			}
			set
			{
				// This guard lets a setter run when no constructor ran, as with DataContract
				// deserialization, which does not call constructors; the getters have no such
				// guard.
				if (innerObj == null)
				{
					innerObj = new InnerOdagModelGroup();
				}
				// Copy-on-write: the wrapper's reference is replaced, so other wrappers holding
				// the old immutable inner object keep seeing the old values.
				if (innerObj.Immutable)
				{
									innerObj = innerObj.ToMutable();
				}
				   innerObj.ID = value;
			}
		}
		/// <summary>
		/// The DefaultValue attribute is only metadata; the constructor sets the actual starting
		/// value from DateTimeUtilities.SQLMinValue.
		/// </summary>
		[DataMember(Name="createdDate")]
		[Required]
		[StandardProperty]
		[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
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
					innerObj = new InnerOdagModelGroup();
				}
				if (innerObj.Immutable)
				{
									innerObj = innerObj.ToMutable();
				}
				   innerObj.CreatedDate = value;
			}
		}
		[DataMember(Name="modifiedDate")]
		[Required]
		[StandardProperty]
		[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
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
					innerObj = new InnerOdagModelGroup();
				}
				if (innerObj.Immutable)
				{
									innerObj = innerObj.ToMutable();
				}
				   innerObj.ModifiedDate = value;
			}
		}
		[DataMember(Name="modifiedByUserName")]
		[Required]
		[StandardProperty]
		[MaxLength]
		[DefaultValue("")]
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
					innerObj = new InnerOdagModelGroup();
				}
				if (innerObj.Immutable)
				{
									innerObj = innerObj.ToMutable();
				}
				   innerObj.ModifiedByUserName = value;
			}
		}
		
		/// <summary>
		/// Writes straight to the current inner object, without the copy-on-write swap the setters
		/// perform.
		/// </summary>
		public void OwnerIdSetId(Guid id)
		{
						innerObj.OwnerIdSetId(id);
		}
		
		[DataMember(Name="owner")]
		[Reference]
		[InCondensed]
		[SecurityAccessible]
		public virtual User Owner
		{
			get
			{
							return innerObj.Owner;
			}
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerOdagModelGroup();
				}
				if (innerObj.Immutable)
				{
									innerObj = innerObj.ToMutable();
				}
				   innerObj.Owner = value;
			}
		}
		[DataMember(Name="name")]
		[Required]
		[InCondensed]
		[SecurityAccessible]
		[MaxLength(255)]
		[DefaultValue("")]
		public virtual string Name
		{
			get
			{
							return innerObj.Name;
			}
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerOdagModelGroup();
				}
				if (innerObj.Immutable)
				{
									innerObj = innerObj.ToMutable();
				}
				   innerObj.Name = value;
			}
		}
		[DataMember(Name="description")]
		[IsOptional]
		[MaxLength(512)]
		[DefaultValue("")]
		public virtual string Description
		{
			get
			{
							return innerObj.Description;
			}
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerOdagModelGroup();
				}
				if (innerObj.Immutable)
				{
									innerObj = innerObj.ToMutable();
				}
				   innerObj.Description = value;
			}
		}
		[DataMember(Name="odagModelGroupStatus")]
		[IsOptional]
		[InCondensed]
		[SecurityAccessible]
		[DefaultValue(OdagEngineGroupStatusEnum.active)]
		public virtual OdagEngineGroupStatusEnum OdagModelGroupStatus
		{
			get
			{
							return innerObj.OdagModelGroupStatus;
			}
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerOdagModelGroup();
				}
				if (innerObj.Immutable)
				{
									innerObj = innerObj.ToMutable();
				}
				   innerObj.OdagModelGroupStatus = value;
			}
		}
		
		/// <summary>
		/// Has no DataMember attribute, so the DataContract serializer leaves it out.
		/// </summary>
		[Navigational]
		public virtual List<OdagLink> OdagLinks
		{
			get
			{
							return innerObj.OdagLinks;
			}
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerOdagModelGroup();
				}
				if (innerObj.Immutable)
				{
									innerObj = innerObj.ToMutable();
				}
				   innerObj.OdagLinks = value;
			}
		}
		
		public void OdagLinksIdsAddId(Guid id)
		{
						innerObj.OdagLinksIdsAddId(id);
		}
		
		public void OdagLinksIdsDeleteId(Guid id)
		{
						innerObj.OdagLinksIdsDeleteId(id);
		}
		

		/// <summary>
		/// Each assignment goes through its setter; the inner object is fresh and mutable, so no
		/// swap happens.
		/// </summary>
		public OdagModelGroup()
		{
			innerObj = new InnerOdagModelGroup();
			ID = default(Guid);
			CreatedDate = DateTimeUtilities.SQLMinValue;
			ModifiedDate = DateTimeUtilities.SQLMinValue;
			ModifiedByUserName = "";
			Name = "";
			Description = "";
			OdagModelGroupStatus = OdagEngineGroupStatusEnum.active;
			OdagLinks = new List<OdagLink>();
		}
		
		/// <summary>
		/// Chains through this(false), which runs the parameterless constructor and then
		/// Init(false), which is empty here.
		/// </summary>
		public OdagModelGroup(IRepositoryObject repositoryObject)
			: this(false)
		{
						Copy(repositoryObject, this);
		}
		
		/// <summary>
		/// With populateExtensively, Owner starts as an empty User instead of null.
		/// </summary>
		public OdagModelGroup(bool populateExtensively)
			: this()
		{
						Init(false);
			if (populateExtensively)
			{
									Owner = new User();
			}
		}
		
		/// <summary>
		/// Fills this instance from source; true maps both depths to -1, false maps them to 0.
		/// </summary>
		public void CopyFrom(OdagModelGroup source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
						source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, (includeRefsAndChildren ? -1 : 0), (includeRefsAndChildren ? -1 : 0), this);
		}
		
		public OdagModelGroup GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
						return GetScalarCopy(includeStandardProperties, (includeRefsAndChildren ? -1 : 0), (includeRefsAndChildren ? -1 : 0));
		}
		
		public OdagModelGroup GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
		{
						return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth, null);
		}
		
		/// <summary>
		/// refDepth 0 sets Owner to null; otherwise the owner is copied with refDepth - 1, so
		/// refDepth 1 copies the owner asking for depth 0, and -1 decrements to -2 and never
		/// reaches 0. OdagLinks is always reset to an empty list whatever childDepth is; childDepth
		/// is only passed on to the owner copy.
		/// </summary>
		internal OdagModelGroup GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, OdagModelGroup target = null)
		{
			OdagModelGroup dst = target ?? new OdagModelGroup();
			if (includeStandardProperties)
			{
				dst.ID = ID;
				dst.CreatedDate = CreatedDate;
				dst.ModifiedDate = ModifiedDate;
				dst.ModifiedByUserName = ModifiedByUserName;
			}
			dst.Name = Name;
			dst.Description = Description;
			dst.OdagModelGroupStatus = OdagModelGroupStatus;
			dst.Owner = ((refDepth != 0) ? instanceCache.GetOrAdd(Owner, delegate(User child)
			{
				Owner?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, child);
			}) : null);
			dst.OdagLinks = new List<OdagLink>();
			return dst;
		}
		
		/// <summary>
		/// Assigns references, so the copy shares the same Owner object, OdagLinks list and
		/// Privileges value as this instance.
		/// </summary>
		public OdagModelGroup GetFullCopy()
		{
			return new OdagModelGroup
			{
				ID = ID,
				CreatedDate = CreatedDate,
				ModifiedDate = ModifiedDate,
				ModifiedByUserName = ModifiedByUserName,
				Owner = Owner,
				Name = Name,
				Description = Description,
				OdagModelGroupStatus = OdagModelGroupStatus,
				OdagLinks = OdagLinks,
				Privileges = Privileges
			};
		}
		
		/// <summary>
		/// Returns this unchanged when already immutable, so later changes to the returned object
		/// and to this are the same object.
		/// </summary>
		public OdagModelGroup ToImmutable(ICachedEntity cache, bool includeNavigational = true)
		{
			if (innerObj.Immutable)
			{
				return this;
			}
			// A snapshot needs a cache: either the argument or the one already on the inner
			// object.
			if (cache == null && _cache == null)
			{
							throw InMemoryMissingCacheObjectException("OdagModelGroup");
			}
			OdagModelGroup odagModelGroup = new OdagModelGroup();
			odagModelGroup.innerObj = new InnerOdagModelGroup();
			// The argument takes precedence over the cache already held.
			odagModelGroup.innerObj._cache = ((cache != null) ? cache : _cache);
			odagModelGroup.ID = ID;
			odagModelGroup.CreatedDate = CreatedDate;
			odagModelGroup.ModifiedDate = ModifiedDate;
			odagModelGroup.ModifiedByUserName = ModifiedByUserName;
			if (!innerObj.Immutable)
			{
				if (Owner != null)
				{
					// Only the owner's ID is kept; a null Owner leaves OwnerId at its default.
					odagModelGroup.innerObj.OwnerId = Owner.ID;
				}
			}
			else
			{
				odagModelGroup.innerObj.OwnerId = innerObj.OwnerId;
			}
			odagModelGroup.innerObj.Name = Name;
			odagModelGroup.innerObj.Description = Description;
			odagModelGroup.innerObj.OdagModelGroupStatus = OdagModelGroupStatus;
			// Always a fresh list, left empty when includeNavigational is false.
			odagModelGroup.innerObj.OdagLinksIds = new List<Guid>();
			if (includeNavigational)
			{
				if (!innerObj.Immutable)
				{
					if (OdagLinks != null)
					{
						odagModelGroup.innerObj.OdagLinksIds.AddRange(OdagLinks.Select((OdagLink x) => x.ID));
					}
				}
				else
				{
					odagModelGroup.innerObj.OdagLinksIds.AddRange(innerObj.OdagLinksIds);
				}
			}
			// The flag is set last; until then the new inner object is mutable, so the setter
			// calls above wrote to it without swapping.
			odagModelGroup.innerObj.Immutable = true;
			return odagModelGroup;
		}
		
		/// <summary>
		/// Returns this when already mutable; otherwise wraps a mutable version of the inner object
		/// in a new instance.
		/// </summary>
		public OdagModelGroup ToMutable()
		{
			if (!innerObj.Immutable)
			{
				return this;
			}
			OdagModelGroup odagModelGroup = new OdagModelGroup();
			odagModelGroup.innerObj = innerObj.ToMutable();
			return odagModelGroup;
		}
		
		/// <summary>
		/// The new wrapper shares the same inner object, so both see the same values, cache and
		/// immutable flag until one of them swaps via a setter.
		/// </summary>
		public OdagModelGroup GetCopyFromCache()
		{
			OdagModelGroup odagModelGroup = new OdagModelGroup();
			odagModelGroup.innerObj = innerObj;
			return odagModelGroup;
		}
		
		
		/// <summary>
		/// Throws InvalidCastException if source is not an OdagModelGroup; the link list reference
		/// is shared, not copied.
		/// </summary>
		public void CopyNavigationalProperties(object source)
		{
			if (source != null)
			{
				OdagModelGroup p = (OdagModelGroup)source;
				OdagLinks = p.OdagLinks;
			}
		}
		
		/// <summary>
		/// Only checks that this is an immutable object holding a cache; nothing is synced beyond
		/// that.
		/// </summary>
		public void SyncRelatedCache(SyncActionType syncActionType)
		{
			if (!innerObj.Immutable)
			{
							throw new Exception("Invalid operation. SyncRelatedCache for OdagModelGroup is only for cached objects.");
			}
			if (_cache == null)
			{
							throw new Exception("Object not in cache.");
			}
		}
		
		public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
		{
		}
		
		/// <summary>
		/// Matches "Owner" exactly and case-sensitively; any other name, or a null Owner, gives
		/// Guid.Empty.
		/// </summary>
		public override Guid GetRelatedObjectID(string propertyName)
		{
			if (propertyName == "Owner" && Owner != null)
			{
							return Owner.ID;
			}
			return Guid.Empty;
		}
		
		/// <summary>
		/// Lists the owner as a User resource when set; otherwise the list is empty.
		/// </summary>
		public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
		{
			List<Tuple<Type, Guid>> resourceIds = new List<Tuple<Type, Guid>>();
			if (Owner != null)
			{
							resourceIds.Add(new Tuple<Type, Guid>(typeof(User), Owner.ID));
			}
			return resourceIds;
		}
		
		/// <summary>
		/// Status and links are not included; a null Owner gives an empty "Owner.ID" entry.
		/// </summary>
		public override IDictionary<string, string> GetPropertyValues()
		{
			Dictionary<string, string> propertyValues = new Dictionary<string, string>();
			propertyValues.Add("ID", ID.ToString());
			// The T in the pattern is not a format specifier, so it is copied literally between
			// date and time; the fraction has six digits.
			propertyValues.Add("CreatedDate", CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			propertyValues.Add("ModifiedDate", ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			propertyValues.Add("ModifiedByUserName", ModifiedByUserName ?? string.Empty);
			propertyValues.Add("Name", Name ?? string.Empty);
			propertyValues.Add("Description", Description ?? string.Empty);
			propertyValues.Add("Owner.ID", (Owner != null) ? Owner.ID.ToString() : string.Empty);
			return propertyValues;
		}
		
		public override Guid GetSingleReferenceID(string referenceName)
		{
			if (referenceName.Equals("Owner"))
			{
				if (Owner != null)
				{
									return Owner.ID;
				}
			}
			return Guid.Empty;
		}
		
		public override void Init(bool initOptional)
		{
		}
		
		/// <summary>
		/// Equality covers the base comparison plus Name, Description and status; Owner and
		/// OdagLinks are ignored.
		/// </summary>
		public override bool Equals(object obj)
		{
			OdagModelGroup p = obj as OdagModelGroup;
			if (p != null)
			{
				if (base.Equals(p))
				{
					if ((Name == null) ? (p.Name == null) : Name.Equals(p.Name))
					{
						if ((Description == null) ? (p.Description == null) : Description.Equals(p.Description))
						{
							return OdagModelGroupStatus.Equals(p.OdagModelGroupStatus);
						}
					}
				}
			}
			return false;
		}
		
		public override int GetHashCode()
		{
			// Uses the same fields as Equals, so equal objects hash alike; because each field is
			// multiplied by 397 before XOR, swapping the Name and Description values gives the
			// same hash.
			return ((((base.GetHashCode() ^ (((Name != null) ? Name.GetHashCode() : 0) * 397)) ^ (((Description != null) ? Description.GetHashCode() : 0) * 397)) ^ (OdagModelGroupStatus.GetHashCode() * 397)));
		}
		
		/// <summary>
		/// A null validator throws; otherwise the validator's result and broken rules are returned
		/// unchanged.
		/// </summary>
		public bool Validate(IValidator<OdagModelGroup> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
		{
			if (validator == null)
			{
							throw new ArgumentNullException("validator");
			}
			return validator.IsValid(this, operation, out brokenRules);
		}
		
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
		
		void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
		{
			// Lower-casing with the invariant culture makes "Owner" and "OWNER" match alike; other
			// names are ignored, and a value that is not a User throws InvalidCastException.
			propertyName = propertyName.ToLower(CultureInfo.InvariantCulture);
			if (propertyName == "owner")
			{
							Owner = (User)singleChildOrRef;
			}
		}
	}
}
