/*
 * Defines a repository entity whose values all live in a private InnerTempContent holder, with the
 * outer class acting as a wrapper around either a mutable holder or an immutable, cache-linked
 * one. Every property setter follows one pattern: create the holder if missing, replace an
 * immutable holder with its ToMutable result, then write, so setters on a cached wrapper do not
 * throw. ToImmutable builds the cached form and stores only the owner's ID, while ToMutable and
 * GetCopyFromCache hand out new wrappers around existing holders. The GetScalarCopy overloads and
 * CopyFrom all end in one internal method whose depth counters decide whether Owner is copied.
 * GetPropertyValues, Equals and GetHashCode flatten and compare the scalar fields.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Dynamic;
using System.Runtime.Serialization;
using Garvovex.RulesEngine;
using Garvovex.RulesEngine.Interfaces;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;

#endregion

namespace Repository.Domain.Model
{
	#region Namespaces

	#endregion

	#region Class comment

	/// <summary>
	/// Description: TempContent
	/// </summary>
	[DataContract]
	[BaseObjectType(typeof (IStaticContentReferenceBase))]
	[Resource(
		Name = @"TempContent",
		Operations = Operations.Update | Operations.Get | Operations.GetAll | Operations.Delete |
		             Operations.Add, FullName = @"TempContent")]
	[AllowedSecurityActions((long)(SecurityActions.Create | SecurityActions.ChangeOwner | SecurityActions.Read | SecurityActions.Update | SecurityActions.Delete))]
	public class TempContent : AbstractRepositoryRootObject, ICopyable<TempContent>, IValidatable<TempContent>,
	                           IStaticContentReferenceBase, IOwnedObject, IRebuildableEntity
	{
		#region CacheConcurrency

		/// <summary>
		/// Holds every field value plus the Immutable flag and cache link; several wrappers can
		/// point at one holder, as GetCopyFromCache shows, so reassigning this field affects only
		/// this wrapper.
		/// </summary>
		private InnerTempContent innerObj;

		/// <summary>
		/// The cache link is stored on the holder, not the wrapper, so wrappers sharing a holder
		/// see the same cache.
		/// </summary>
		private ICachedEntity _cache
		{
			get => innerObj._cache;
			set => innerObj._cache = value;
		}

		/// <summary>
		/// Throws for a wrapper whose holder is immutable; the property setters do not call it and
		/// instead swap in a mutable holder, so callers wanting a hard failure must call this
		/// first.
		/// </summary>
		public void CheckIsMutable()
		{
			if (innerObj.Immutable)
			{
				throw new InvalidOperationException("Immutable object is not abled to be updated.");
			}
		}

		#endregion

		#region Standard Props

		[Key]
		[StandardProperty]
		[InCondensed]
		[DataMember(Name = "id")]
		public override Guid ID
		{
			get { return innerObj.ID; }
			set
			{
				// Same three steps in every setter below: ensure a holder, replace an immutable
				// one with innerObj.ToMutable(), then write; because only this wrapper's field is
				// reassigned, other wrappers on the old holder keep it.
				if (innerObj == null)
				{
					innerObj = new InnerTempContent();
				}
				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}

				innerObj.ID = value;
			}
		}

		[Required]
		[StandardProperty]
		[DataMember(Name = "createdDate")]
		[DefaultValue(typeof (DateTime), "01/01/1753 00:00:00")]
		public override DateTime CreatedDate
		{
			get { return innerObj.CreatedDate; }
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerTempContent();
				}
				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}

				innerObj.CreatedDate = value;
			}
		}

		[Required]
		[StandardProperty]
		[DataMember(Name = "modifiedDate")]
		[DefaultValue(typeof (DateTime), "01/01/1753 00:00:00")]
		public override DateTime ModifiedDate
		{
			get { return innerObj.ModifiedDate; }
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerTempContent();
				}
				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}

				innerObj.ModifiedDate = value;
			}
		}

		[Required]
		[StandardProperty]
		[MaxLength]
		[DataMember(Name = "modifiedByUserName")]
		[DefaultValue("")]
		public override string ModifiedByUserName
		{
			get { return innerObj.ModifiedByUserName; }
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerTempContent();
				}
				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}

				innerObj.ModifiedByUserName = value;
			}
		}

		/// <summary>
		/// Forwards straight to the holder, skipping the null check and mutable swap that the Owner
		/// setter performs.
		/// </summary>
		public void OwnerIdSetId(Guid id) { innerObj.OwnerIdSetId(id); }

		[Reference]
		[SecurityAccessible]
		[DataMember(Name = "owner")]
		public virtual User Owner
		{
			get { return innerObj.Owner; }
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerTempContent();
				}
				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}

				innerObj.Owner = value;
			}
		}

		[Required]
		[DataMember(Name = "expirationDate")]
		[DefaultValue(typeof (DateTime), "01/01/1753 00:00:00")]
		public virtual DateTime ExpirationDate
		{
			get { return innerObj.ExpirationDate; }
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerTempContent();
				}
				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}

				innerObj.ExpirationDate = value;
			}
		}

		[IsOptional]
		[DataMember(Name = "serveOnce")]
		[DefaultValue(false)]
		public virtual bool ServeOnce
		{
			get { return innerObj.ServeOnce; }
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerTempContent();
				}
				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}

				innerObj.ServeOnce = value;
			}
		}

		[IsOptional]
		[SecurityAccessible]
		[MaxLength(255)]
		[DataMember(Name = "anonymousOwnerUserId")]
		[DefaultValue("")]
		public virtual string AnonymousOwnerUserId
		{
			get { return innerObj.AnonymousOwnerUserId; }
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerTempContent();
				}
				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}

				innerObj.AnonymousOwnerUserId = value;
			}
		}

		[IsOptional]
		[InCondensed]
		[MaxLength]
		[DataMember(Name = "dataLocation")]
		[DefaultValue("")]
		public virtual string DataLocation
		{
			get { return innerObj.DataLocation; }
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerTempContent();
				}
				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}

				innerObj.DataLocation = value;
			}
		}

		[IsOptional]
		[DataMember(Name = "blobId")]
		public virtual Guid BlobId
		{
			get { return innerObj.BlobId; }
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerTempContent();
				}
				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}

				innerObj.BlobId = value;
			}
		}

		/// <summary>
		/// -1 is the starting value, given both by this attribute and by the parameterless
		/// constructor.
		/// </summary>
		[IsOptional]
		[DataMember(Name = "size")]
		[DefaultValue(-1)]
		public virtual Int64 Size
		{
			get { return innerObj.Size; }
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerTempContent();
				}
				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}

				innerObj.Size = value;
			}
		}

		[IsOptional]
		[MaxLength]
		[DataMember(Name = "fileName")]
		[DefaultValue("")]
		public virtual string FileName
		{
			get { return innerObj.FileName; }
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerTempContent();
				}
				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}

				innerObj.FileName = value;
			}
		}

		[Required]
		[DataMember(Name = "staticContentDataType")]
		[DefaultValue(StaticContentDataTypeEnum.File)]
		public virtual StaticContentDataTypeEnum StaticContentDataType
		{
			get { return innerObj.StaticContentDataType; }
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerTempContent();
				}
				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}

				innerObj.StaticContentDataType = value;
			}
		}

		[Required]
		[InCondensed]
		[MaxLength]
		[DataMember(Name = "logicalPath")]
		[DefaultValue("")]
		public virtual string LogicalPath
		{
			get { return innerObj.LogicalPath; }
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerTempContent();
				}
				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}

				innerObj.LogicalPath = value;
			}
		}

		[IsOptional]
		[InCondensed]
		[MaxLength]
		[DataMember(Name = "externalPath")]
		[DefaultValue("")]
		public virtual string ExternalPath
		{
			get { return innerObj.ExternalPath; }
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerTempContent();
				}
				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}

				innerObj.ExternalPath = value;
			}
		}

		[IsOptional]
		[SecurityAccessible]
		[DataMember(Name = "cachePolicy")]
		public virtual CachePolicyEnum CachePolicy
		{
			get { return innerObj.CachePolicy; }
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerTempContent();
				}
				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}

				innerObj.CachePolicy = value;
			}
		}

		[Required]
		[InCondensed]
		[DataMember(Name = "serveOptions")]
		[DefaultValue(0)]
		public virtual long ServeOptions
		{
			get { return innerObj.ServeOptions; }
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerTempContent();
				}
				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}

				innerObj.ServeOptions = value;
			}
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Base constructor to allow ObjectInstancing
		/// </summary>
		public TempContent()
		{
			// Creating the holder first means each setter below skips its null branch and writes
			// into this fresh, mutable holder.
			innerObj = new InnerTempContent();

			ID = default (Guid);

			// DateTime.MinValue is out of range for SQL DateTime, so
			// use 1/1/1753.
			CreatedDate = DateTimeUtilities.SQLMinValue;
			ModifiedDate = DateTimeUtilities.SQLMinValue;

			ModifiedByUserName = "";
			// ExpirationDate also starts at the SQL minimum rather than DateTime.MinValue, for the
			// same range reason.
			ExpirationDate = DateTimeUtilities.SQLMinValue;
			ServeOnce = false;
			AnonymousOwnerUserId = "";
			DataLocation = "";
			Size = -1;
			FileName = "";
			StaticContentDataType = StaticContentDataTypeEnum.File;
			LogicalPath = "";
			ExternalPath = "";
			ServeOptions = 0L;
		}

		/// <summary>
		/// Chains through this(false), so defaults are set and Init runs before Copy is handed the
		/// given object; Owner is not preallocated because populateExtensively is false.
		/// </summary>
		public TempContent(IRepositoryObject repositoryObject)
			: this(false)
		{
			Copy(repositoryObject, this);
		}

		public TempContent(bool populateExtensively)
			: this()
		{
			// Init has an empty body in this class, so this call changes nothing here.
			Init(false);

			if (populateExtensively)
			{
				// Only this path gives the entity a non-null Owner at construction; otherwise the
				// constructors leave Owner unset.
				Owner = new User();
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Copies into this instance by having source write into it as the target. With
		/// includeRefsAndChildren true both depths are -1, which never reaches 0 as it is
		/// decremented (-1, -2, ...), so Owner is followed without a depth limit; with false they
		/// are 0 and this.Owner is set to null.
		/// </summary>
		public void CopyFrom(TempContent source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
			source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0,
				includeRefsAndChildren ? -1 : 0, this);
		}

		public TempContent GetScalarCopy(
			bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
			return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
		}

		/// <summary>
		/// A fresh ModelInstanceCache per call means separate top-level copy calls never share
		/// copied instances.
		/// </summary>
		public TempContent GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
		{
			return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth, null);
		}

		/// <summary>
		/// Writes into target when given, else into a new TempContent; ID, dates and modifier name
		/// are copied only on request, so a new target otherwise keeps a default ID and SQL-minimum
		/// dates.
		/// </summary>
		internal TempContent GetScalarCopy(ModelInstanceCache instanceCache,
			bool includeStandardProperties, int refDepth, int childDepth, TempContent target = null)
		{
			TempContent tempContent = target ?? new TempContent();

			if (includeStandardProperties)
			{
				tempContent.ID = ID;
				tempContent.CreatedDate = CreatedDate;
				tempContent.ModifiedDate = ModifiedDate;
				tempContent.ModifiedByUserName = ModifiedByUserName;
			}
			tempContent.ExpirationDate = ExpirationDate;
			tempContent.ServeOnce = ServeOnce;
			tempContent.AnonymousOwnerUserId = AnonymousOwnerUserId;
			tempContent.DataLocation = DataLocation;
			tempContent.BlobId = BlobId;
			tempContent.Size = Size;
			tempContent.FileName = FileName;
			tempContent.StaticContentDataType = StaticContentDataType;
			tempContent.LogicalPath = LogicalPath;
			tempContent.ExternalPath = ExternalPath;
			tempContent.CachePolicy = CachePolicy;
			tempContent.ServeOptions = ServeOptions;
			// refDepth 0 sets the target's Owner to null. Otherwise the owner is copied through
			// instanceCache with refDepth reduced by one, so refDepth 2 hands User.GetScalarCopy a
			// refDepth of 1; the same cache object is passed down to the nested copy. Owner?.
			// keeps the lambda from throwing when Owner is null.
			tempContent.Owner = refDepth == 0
				                    ? null
				                    : instanceCache.GetOrAdd(Owner, dst => Owner?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst));

			return tempContent;
		}

		/// <summary>
		/// Unlike GetScalarCopy this assigns the same Owner object reference and also carries
		/// Privileges, so the copy and the original share one Owner instance.
		/// </summary>
		public TempContent GetFullCopy()
		{
			return new TempContent
			       {
				       ID = ID,
				       CreatedDate = CreatedDate,
				       ModifiedDate = ModifiedDate,
				       ModifiedByUserName = ModifiedByUserName,
				       Owner = Owner,
				       ExpirationDate = ExpirationDate,
				       ServeOnce = ServeOnce,
				       AnonymousOwnerUserId = AnonymousOwnerUserId,
				       DataLocation = DataLocation,
				       BlobId = BlobId,
				       Size = Size,
				       FileName = FileName,
				       StaticContentDataType = StaticContentDataType,
				       LogicalPath = LogicalPath,
				       ExternalPath = ExternalPath,
				       CachePolicy = CachePolicy,
				       ServeOptions = ServeOptions,
				       Privileges = Privileges
			       };
		}

		public TempContent ToImmutable(ICachedEntity cache, bool includeNavigational = true)
		{
			// Already-cached wrappers are returned as they are, with no new holder and no change
			// of cache.
			if (innerObj.Immutable)
			{
				return this;
			}

			// A cache is mandatory: the argument is used first, and the cache on this wrapper's
			// own holder is the fallback.
			if (cache == null && _cache == null)
			{
				throw InMemoryMissingCacheObjectException(nameof (TempContent));
			}

			// The parameterless constructor's holder is replaced at once, so the result starts
			// from a fresh holder with only the fields written below.
			TempContent newObj = new TempContent();
			newObj.innerObj = new InnerTempContent();
			newObj.innerObj._cache = cache ?? _cache;
			// These four go through the setters, which write straight into the new holder because
			// its Immutable flag is still false at this point.
			newObj.ID = ID;
			newObj.CreatedDate = CreatedDate;
			newObj.ModifiedDate = ModifiedDate;
			newObj.ModifiedByUserName = ModifiedByUserName;
			// Only the owner's ID is stored in the cached form, not the User object; when Owner is
			// null, OwnerId is not assigned.
			if (!innerObj.Immutable)
			{
				if (Owner != null)
				{
					newObj.innerObj.OwnerId = Owner.ID;
				}
			}
			else
			{
				newObj.innerObj.OwnerId = innerObj.OwnerId;
			}
			// The remaining fields are written directly onto the holder, bypassing the setters.
			newObj.innerObj.ExpirationDate = ExpirationDate;
			newObj.innerObj.ServeOnce = ServeOnce;
			newObj.innerObj.AnonymousOwnerUserId = AnonymousOwnerUserId;
			newObj.innerObj.DataLocation = DataLocation;
			newObj.innerObj.BlobId = BlobId;
			newObj.innerObj.Size = Size;
			newObj.innerObj.FileName = FileName;
			newObj.innerObj.StaticContentDataType = StaticContentDataType;
			newObj.innerObj.LogicalPath = LogicalPath;
			newObj.innerObj.ExternalPath = ExternalPath;
			newObj.innerObj.CachePolicy = CachePolicy;
			newObj.innerObj.ServeOptions = ServeOptions;
			// Set last so that none of the setter calls above meets an immutable holder and swaps
			// it for a mutable one.
			newObj.innerObj.Immutable = true;
			return newObj;
		}
		public TempContent ToMutable()
		{
			// A mutable wrapper returns itself, so callers may get the same instance back rather
			// than a copy.
			if (!innerObj.Immutable)
			{
				return this;
			}
			// The object initializer runs the parameterless constructor first; its holder and
			// defaults are then discarded by this assignment.
			return new TempContent { innerObj = innerObj.ToMutable() };
		}
		public TempContent GetCopyFromCache()
		{
			// Returns a second wrapper on the same holder: reads see identical values, and a
			// setter call on either wrapper replaces only that wrapper's holder when it is
			// immutable.
			return new TempContent { innerObj = innerObj };
		}


		public void CopyNavigationalProperties(object source)
		{
			if (source == null)
			{
				return;
			}

			// A non-null source that is not a TempContent makes this cast throw
			// InvalidCastException.
			TempContent src = (TempContent) source;
		}

		public void SyncRelatedCache(SyncActionType syncActionType)
		{
			// Checks preconditions only: the wrapper must hold an immutable holder and that holder
			// must carry a cache, otherwise a plain Exception is thrown.
			if (!innerObj.Immutable)
			{
				throw new Exception("Invalid operation. SyncRelatedCache for TempContent is only for cached objects.");
			}
			if (_cache == null)
			{
				throw new Exception("Object not in cache.");
			}
		}

		public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
		{

		}

		#endregion

		#region Dependency Injection Methods

		public override Guid GetRelatedObjectID(string propertyName)
		{
			// Only the exact, case-sensitive name Owner is recognised; any other name, including
			// null, or a null Owner yields an empty Guid.
			if (propertyName == "Owner")
			{
				if (Owner != null)
				{
					return Owner.ID;
				}
			}
			return new Guid();
		}

        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            var relatedEntities = new List<Tuple<Type, Guid>>();
            // Yields an empty list when there is no owner, otherwise exactly one (User, owner ID)
            // pair.
            if (Owner != null)
            {
                relatedEntities.Add(new Tuple<Type, Guid>(typeof(User), Owner.ID));
            }
            return relatedEntities;
        }

		public override IDictionary<string, string> GetPropertyValues()
		{
			// Dates use the custom format yyyyMMddTHHmmss.ffffff, where T is copied literally, so
			// 1 January 1753 at midnight becomes 17530101T000000.000000; null strings become empty
			// strings, so every value in the map is non-null.
			Dictionary<string, string> properties = new Dictionary<string, string>
			                                        {
				                                        { "ID", ID.ToString() },
				                                        { "CreatedDate", CreatedDate.ToString("yyyyMMddTHHmmss.ffffff") },
				                                        { "ModifiedDate", ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff") },
				                                        { "ModifiedByUserName", ModifiedByUserName ?? string.Empty },
				                                        { "ExpirationDate", ExpirationDate.ToString("yyyyMMddTHHmmss.ffffff") },
				                                        { "ServeOnce", ServeOnce.ToString() },
				                                        { "AnonymousOwnerUserId", AnonymousOwnerUserId ?? string.Empty },
				                                        { "DataLocation", DataLocation ?? string.Empty },
				                                        { "BlobId", BlobId.ToString() },
				                                        { "Size", Size.ToString() },
				                                        { "FileName", FileName ?? string.Empty },
				                                        { "LogicalPath", LogicalPath ?? string.Empty },
				                                        { "ExternalPath", ExternalPath ?? string.Empty },
				                                        { "ServeOptions", ServeOptions.ToString() },

				                                        // Only include the single reference property IDs and not the navigational property
				                                        { "Owner.ID", Owner != null ? Owner.ID.ToString() : string.Empty },
			                                        };

			return properties;
		}

		public override Guid GetSingleReferenceID(string referenceName)
		{
			// Same lookup as GetRelatedObjectID, but calling Equals on referenceName means a null
			// name throws NullReferenceException instead of returning an empty Guid.
			if (referenceName.Equals("Owner"))
			{
				if (Owner != null)
				{
					return Owner.ID;
				}
			}
			return new Guid();
		}

		/// <summary>
		/// Has no body for this type, so the initOptional argument has no effect.
		/// </summary>
		public override void Init(bool initOptional)
		{
		}

		#endregion

		#region Access Control Methods

		#endregion

		#region Identity, Equals...

		public override bool Equals(object obj)
		{
			TempContent temp = obj as TempContent;
			// base.Equals is checked first for the inherited part; then each of this type's scalar
			// fields is compared in turn, with strings compared ordinally and two nulls counted as
			// equal. Owner takes no part in equality.
			if ((temp != null) && base.Equals(temp))
			{
				if (ExpirationDate.Equals(temp.ExpirationDate))
				{
					if (ServeOnce.Equals(temp.ServeOnce))
					{
						if (AnonymousOwnerUserId == null ? temp.AnonymousOwnerUserId == null : AnonymousOwnerUserId.Equals(temp.AnonymousOwnerUserId))
						{
							if (DataLocation == null ? temp.DataLocation == null : DataLocation.Equals(temp.DataLocation))
							{
								if (BlobId.Equals(temp.BlobId))
								{
									if (Size.Equals(temp.Size))
									{
										if (FileName == null ? temp.FileName == null : FileName.Equals(temp.FileName))
										{
											if (StaticContentDataType.Equals(temp.StaticContentDataType))
											{
												if (LogicalPath == null ? temp.LogicalPath == null : LogicalPath.Equals(temp.LogicalPath))
												{
													if (ExternalPath == null ? temp.ExternalPath == null : ExternalPath.Equals(temp.ExternalPath))
													{
														if (CachePolicy.Equals(temp.CachePolicy))
														{
															if (ServeOptions.Equals(temp.ServeOptions))
															{
																return true;
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
			return false;
		}

		public override int GetHashCode()
		{
			// Multiplication binds tighter than ^, so each field hash is multiplied by 397 on its
			// own and the products are XORed; the fields hashed are the ones Equals compares, so
			// equal objects hash equally provided the base parts agree.
			return base.GetHashCode() ^
			       ExpirationDate.GetHashCode() * 397 ^
			       ServeOnce.GetHashCode() * 397 ^
			       (AnonymousOwnerUserId == null ? 0 : AnonymousOwnerUserId.GetHashCode()) * 397 ^
			       (DataLocation == null ? 0 : DataLocation.GetHashCode()) * 397 ^
			       BlobId.GetHashCode() * 397 ^
			       Size.GetHashCode() * 397 ^
			       (FileName == null ? 0 : FileName.GetHashCode()) * 397 ^
			       StaticContentDataType.GetHashCode() * 397 ^
			       (LogicalPath == null ? 0 : LogicalPath.GetHashCode()) * 397 ^
			       (ExternalPath == null ? 0 : ExternalPath.GetHashCode()) * 397 ^
			       CachePolicy.GetHashCode() * 397 ^
			       ServeOptions.GetHashCode() * 397;
		}

		#endregion

		#region Validation

		public bool Validate(
			IValidator<TempContent> validator,
			ValidatorPersistenceOperation operation,
			out IEnumerable<IBrokenRule> brokenRules)
		{
			// A null validator throws ArgumentNullException; otherwise the result and broken rules
			// come straight from validator.IsValid.
			if (validator == null)
			{
				throw new ArgumentNullException(@"validator");
			}

			return validator.IsValid(this, operation, out brokenRules);
		}

		#endregion

		/// <summary>
		/// Adds nothing to the base behaviour; the ModifyDate and ModifyUserName overrides below
		/// likewise only call through to the base class.
		/// </summary>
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

		#region IRebuildable Pattern

		void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
		{
			// Lower-casing with the invariant culture makes Owner, owner and OWNER all match.
			propertyName = propertyName.ToLower(System.Globalization.CultureInfo.InvariantCulture);
			if (propertyName == "owner")
			{
				// Any other property name is ignored silently; a value that is not a User throws
				// InvalidCastException, while null clears Owner through the normal setter.
				Owner = (User) singleChildOrRef;
			}
		}
		#endregion
	}
	#endregion
}
