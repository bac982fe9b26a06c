/*
 * A repository entity whose state lives entirely in a wrapped InnerWidget; each property getter
 * reads that inner object, and each setter first creates it if absent and swaps an immutable inner
 * object for a mutable one before writing. ToImmutable builds a cache-backed form that keeps
 * related objects as IDs rather than object references. SyncRelatedCache and CacheChildRelation
 * then keep the related entries of an ICachedEntity in line with the widget. Copies come in two
 * kinds: GetScalarCopy, with reference and child depths and a shared ModelInstanceCache, and
 * GetFullCopy, which copies one level. Equality, hashing and the key expression are built from the
 * scalar fields, and ExternalId serves as the lookup key.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;
using Garvovex.RulesEngine;
using Garvovex.RulesEngine.Interfaces;
using Garvovex.Sense.Common;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.ExtendedFramework.Attributes;


namespace Repository.Domain.Model
{
	/// <summary>
	/// The class is a thin facade over innerObj, so replacing innerObj (as ToImmutable, ToMutable
	/// and GetCopyFromCache do) changes everything the instance reports in one step.
	/// </summary>
	[DataContract]
	[Resource(Name="Widget", FullName="Widget", Operations=(Attributes.Operations)65472)]
	[AllowedSecurityActions(79L)]
	public class Widget
			: AbstractRepositoryRootObject
			, ICopyable<Widget>, IValidatable<Widget>, ICustomPropertiesObject, ICustomPropertyResourceObject,
			  IOwnedObject, IOwnedResourceObject, IKeyedObject<Widget>, IRebuildableEntity
	{
		/// <summary>
		/// Holds every value the properties expose; GetCopyFromCache hands this same instance to a
		/// second Widget, so both wrappers then read one shared inner object.
		/// </summary>
		private InnerWidget innerObj;
		/// <summary>
		/// The cache reference is stored on the inner object, so it travels with innerObj and is
		/// shared by any wrapper sharing that inner object.
		/// </summary>
		private ICachedEntity _cache
		{
			get { return innerObj._cache; }
			set { innerObj._cache = value; }
		}
	
		/// <summary>
		/// Property setters never throw on an immutable inner object; they detach to a mutable copy
		/// instead, so callers that must refuse the change have to call this check themselves
		/// first.
		/// </summary>
		public void CheckIsMutable()
		{
			if (innerObj.Immutable)
			{
				throw new InvalidOperationException("Immutable object is not abled to be updated.");
			}
		}

		/// <summary>
		/// Declared as the key and included in the condensed form; the getter and setter follow the
		/// same pattern as every property below.
		/// </summary>
		[Key]
		[InCondensed]
		[StandardProperty]
		[DataMember(Name="id")]
		public override Guid ID 
		{
			get
			{
					return innerObj.ID;
				
			}
			// Setter pattern repeated by every property in this class: ensure innerObj exists,
			// make it mutable if needed, then write the value.
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerWidget();
				}

				// The replacement comes from innerObj.ToMutable(), so this wrapper stops pointing
				// at the immutable inner object and the write lands only in the new one.
				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}			

					innerObj.ID = value;

			  }
		}

		[Required]
		[StandardProperty]
		[DataMember(Name="createdDate")]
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
					innerObj = new InnerWidget();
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
		[DataMember(Name="modifiedDate")]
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
					innerObj = new InnerWidget();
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
		[DataMember(Name="modifiedByUserName")]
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
					innerObj = new InnerWidget();
				}

				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}			

					innerObj.ModifiedByUserName = value;

			  }
		}

		/// <summary>
		/// Writes straight into the inner object's ID list without the mutable swap the setters
		/// perform, so on an immutable or shared inner object the change is visible to every
		/// wrapper holding it.
		/// </summary>
		public void CustomPropertiesIdsAddId(Guid id)
		{
			innerObj.CustomPropertiesIdsAddId(id);
		}	
		
		public void CustomPropertiesIdsDeleteId(Guid id)
		{
		    innerObj.CustomPropertiesIdsDeleteId(id);
		}					
		
		/// <summary>
		/// Marked as a child: the widget owns these values, so CacheChildRelation adds, updates and
		/// deletes them in the cache, and Identify, ModifyDate and ModifyUserName cascade into
		/// them.
		/// </summary>
		[Child]
		[DataMember(Name="customProperties")]
		public virtual List<CustomPropertyValue> CustomProperties 
		{
			get
			{
					return innerObj.CustomProperties;
				
			}
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerWidget();
				}

				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}			

						innerObj.CustomProperties = value;
				
			  }
		}

		/// <summary>
		/// Sets the owner ID on the inner object directly, bypassing the Owner setter and its
		/// mutable swap.
		/// </summary>
		public void OwnerIdSetId(Guid id)
		{
			innerObj.OwnerIdSetId(id);
		}	
		
		/// <summary>
		/// A reference rather than a child: ToImmutable keeps only its ID, and GetScalarCopy
		/// follows it only while refDepth is not zero.
		/// </summary>
		[Reference]
		[SecurityAccessible]
		[DataMember(Name="owner")]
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
					innerObj = new InnerWidget();
				}

				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}			

					innerObj.Owner = value;

			  }
		}

		[Required]
		[InCondensed]
		[SecurityAccessible]
		[MaxLength(200)]
		[DataMember(Name="name")]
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
					innerObj = new InnerWidget();
				}

				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}			

					innerObj.Name = value;

			  }
		}

		/// <summary>
		/// Like the custom-property ID methods, these edit the inner Tags ID list in place.
		/// </summary>
		public void TagsIdsAddId(Guid id)
		{
			innerObj.TagsIdsAddId(id);
		}	
		
		public void TagsIdsDeleteId(Guid id)
		{
		    innerObj.TagsIdsDeleteId(id);
		}					
		
		/// <summary>
		/// Optional reference list; SyncRelatedCache registers this widget's ID in each cached
		/// Tag's widget list.
		/// </summary>
		[Reference]
		[IsOptional]
		[DataMember(Name="tags")]
		public virtual List<Tag> Tags 
		{
			get
			{
					return innerObj.Tags;
				
			}
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerWidget();
				}

				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}			

						innerObj.Tags = value;
				
			  }
		}

		/// <summary>
		/// Carries no DataMember, while Assets below is NotMapped but serialized; GetPropertyValues
		/// reports this string under both the Assets and AssetsString keys.
		/// </summary>
		[MaxLength]
		[DefaultValue("")]
		public string AssetsString 
		{
			get
			{
					return innerObj.AssetsString;
				
			}
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerWidget();
				}

				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}			

					innerObj.AssetsString = value;

			  }
		}

		/// <summary>
		/// The array form of the assets; it is copied by scalar and full copies and stored directly
		/// in the immutable inner object.
		/// </summary>
		[IsOptional]
		[NotMapped]
		[MaxLength]
		[DataMember(Name="assets")]
		[DefaultValue(new string[] {})]
		public virtual string[] Assets 
		{
			get
			{
					return innerObj.Assets;
				
			}
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerWidget();
				}

				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}			

					innerObj.Assets = value;

			  }
		}

		[IsOptional]
		[InCondensed]
		[MaxLength]
		[DataMember(Name="description")]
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
					innerObj = new InnerWidget();
				}

				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}			

					innerObj.Description = value;

			  }
		}

		[Required]
		[InCondensed]
		[MaxLength]
		[DataMember(Name="version")]
		[DefaultValue("")]
		public virtual string Version 
		{
			get
			{
					return innerObj.Version;
				
			}
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerWidget();
				}

				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}			

					innerObj.Version = value;

			  }
		}

		[Required]
		[MaxLength]
		[DataMember(Name="author")]
		[DefaultValue("")]
		public virtual string Author 
		{
			get
			{
					return innerObj.Author;
				
			}
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerWidget();
				}

				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}			

					innerObj.Author = value;

			  }
		}

		public void LibraryIdSetId(Guid id)
		{
			innerObj.LibraryIdSetId(id);
		}	
		
		[Reference]
		[InCondensed]
		[SecurityAccessible]
		[DataMember(Name="library")]
		public virtual WebExtensionLibrary Library 
		{
			get
			{
					return innerObj.Library;
				
			}
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerWidget();
				}

				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}			

					innerObj.Library = value;

			  }
		}

		[IsOptional]
		[MaxLength]
		[DataMember(Name="contact")]
		[DefaultValue("")]
		public virtual string Contact 
		{
			get
			{
					return innerObj.Contact;
				
			}
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerWidget();
				}

				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}			

					innerObj.Contact = value;

			  }
		}

		[IsOptional]
		[MaxLength]
		[DataMember(Name="contributors")]
		[DefaultValue("")]
		public virtual string Contributors 
		{
			get
			{
					return innerObj.Contributors;
				
			}
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerWidget();
				}

				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}			

					innerObj.Contributors = value;

			  }
		}

		public void ExtensionTypeIdSetId(Guid id)
		{
			innerObj.ExtensionTypeIdSetId(id);
		}	
		
		[Reference]
		[InCondensed]
		[SecurityAccessible]
		[DataMember(Name="extensionType")]
		public virtual WebExtensionType ExtensionType 
		{
			get
			{
					return innerObj.ExtensionType;
				
			}
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerWidget();
				}

				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}			

					innerObj.ExtensionType = value;

			  }
		}

		[IsOptional]
		[MaxLength]
		[DataMember(Name="predecessor")]
		[DefaultValue("")]
		public virtual string Predecessor 
		{
			get
			{
					return innerObj.Predecessor;
				
			}
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerWidget();
				}

				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}			

					innerObj.Predecessor = value;

			  }
		}

		/// <summary>
		/// Indexed and required because GetKeyExpression and GetKeyAsUniqueString identify a widget
		/// by this value.
		/// </summary>
		[Required]
		[Index]
		[InCondensed]
		[MaxLength]
		[DataMember(Name="externalId")]
		[DefaultValue("")]
		public virtual string ExternalId 
		{
			get
			{
					return innerObj.ExternalId;
				
			}
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerWidget();
				}

				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}			

					innerObj.ExternalId = value;

			  }
		}

		[IsOptional]
		[InCondensed]
		[MaxLength]
		[DataMember(Name="image")]
		[DefaultValue("")]
		public virtual string Image 
		{
			get
			{
					return innerObj.Image;
				
			}
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerWidget();
				}

				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}			

					innerObj.Image = value;

			  }
		}

		/// <summary>
		/// The only scalar value type apart from the standard dates; Equals and GetHashCode compare
		/// it directly rather than through a null check.
		/// </summary>
		[Required]
		[InCondensed]
		[DataMember(Name="released")]
		[DefaultValue(false)]
		public virtual bool Released 
		{
			get
			{
					return innerObj.Released;
				
			}
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerWidget();
				}

				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}			

					innerObj.Released = value;

			  }
		}

		[IsOptional]
		[MaxLength]
		[DataMember(Name="metaData")]
		[DefaultValue("")]
		public virtual string MetaData 
		{
			get
			{
					return innerObj.MetaData;
				
			}
			set
			{
				if (innerObj == null)
				{
					innerObj = new InnerWidget();
				}

				if (innerObj.Immutable)
				{
					innerObj = innerObj.ToMutable();
				}			

					innerObj.MetaData = value;

			  }
		}


		/// <summary>
		/// Every value is assigned through its setter so a new widget starts with empty strings,
		/// empty lists and an empty asset array; Owner, Library and ExtensionType are not assigned
		/// here.
		/// </summary>
		public Widget()
		{
			innerObj = new InnerWidget();
			ID = new Guid();
			CreatedDate = DateTimeUtilities.SQLMinValue;
			ModifiedDate = DateTimeUtilities.SQLMinValue;
			ModifiedByUserName = string.Empty;
			CustomProperties = new List<CustomPropertyValue>();
			Name = string.Empty;
			Tags = new List<Tag>();
			Assets = new string[] {};
			Description = string.Empty;
			Version = string.Empty;
			Author = string.Empty;
			Contact = string.Empty;
			Contributors = string.Empty;
			Predecessor = string.Empty;
			ExternalId = string.Empty;
			Image = string.Empty;
			Released = false;
			MetaData = string.Empty;
		}

        /// <summary>
        /// Runs the Widget(false) chain first, then fills this instance from repositoryObject with
        /// the inherited Copy.
        /// </summary>
        public Widget(IRepositoryObject repositoryObject) : this(false) {
            Copy(repositoryObject, this);
        }

			/// <summary>
			/// Init is an empty override in this class; with populateExtensively true, one new
			/// CustomPropertyValue (given the same flag) and one Tag are added, and Owner, Library
			/// and ExtensionType are set to new objects, so no navigation is left empty.
			/// </summary>
			public Widget(bool populateExtensively) : this()
			{
				Init(false);
				
				if (populateExtensively)
				{
										CustomProperties.Add(new CustomPropertyValue(populateExtensively));
										Owner = new User();
										Tags.Add(new Tag());
										Library = new WebExtensionLibrary();
										ExtensionType = new WebExtensionType();
				}
			}

        /// <summary>
        /// Copies in the opposite direction: the source writes into this instance through the
        /// target parameter; true maps both depths to -1, false to 0.
        /// </summary>
        public void CopyFrom(Widget source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
        }

        public Widget GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
        }

        /// <summary>
        /// Starts a fresh ModelInstanceCache for each top-level call, so instances are reused only
        /// within one copy operation.
        /// </summary>
        public Widget GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
        {
            return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
        }

        /// <summary>
        /// Depths count down one per level, and 0 stops: with refDepth 1 the clone's Owner is
        /// copied with refDepth 0, so that Owner's own references come back null. With -1 the count
        /// goes -2, -3 and never reaches 0, so references are followed at every level, and the same
        /// instanceCache is passed to each nested call.
        /// </summary>
        internal Widget GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, Widget target = null)
        {
            // When a target is given the values are written into it, and standard properties are
            // overwritten only if includeStandardProperties is true.
            var clone = target ?? new Widget();
            if (includeStandardProperties)
            {
                clone.ID = this.ID;
                clone.CreatedDate = this.CreatedDate;
                clone.ModifiedDate = this.ModifiedDate;
                clone.ModifiedByUserName = this.ModifiedByUserName;
            }
			clone.Name = Name;
			clone.Assets = Assets;
			clone.Description = Description;
			clone.Version = Version;
			clone.Author = Author;
			clone.Contact = Contact;
			clone.Contributors = Contributors;
			clone.Predecessor = Predecessor;
			clone.ExternalId = ExternalId;
			clone.Image = Image;
			clone.Released = Released;
			clone.MetaData = MetaData;
			// With refDepth 0 the reference is set to null; otherwise the copy is obtained through
			// instanceCache.GetOrAdd, with a delegate that copies into the supplied destination at
			// one less depth.
			clone.Owner = refDepth == 0 ? null : instanceCache.GetOrAdd(Owner, 
                dst => Owner?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst));
			// The trailing ?? new List<Tag>() means the clone's Tags is never null: with refDepth
			// 0 or null source Tags it becomes an empty list.
			clone.Tags = (refDepth == 0 ? null : Tags?.Select(src => instanceCache.GetOrAdd(src,
                dst => src.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst))).ToList()) ?? new List<Tag>();
			clone.Library = refDepth == 0 ? null : instanceCache.GetOrAdd(Library, 
                dst => Library?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst));
			clone.ExtensionType = refDepth == 0 ? null : instanceCache.GetOrAdd(ExtensionType, 
                dst => ExtensionType?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst));
			// Children use childDepth minus one but keep refDepth unchanged, and like Tags fall
			// back to an empty list.
			clone.CustomProperties = (childDepth == 0 ? null : this.CustomProperties
				?.Select(x => x.GetScalarCopy(instanceCache, includeStandardProperties, refDepth, childDepth - 1)).ToList()) ?? new List<CustomPropertyValue>();

			return clone;
        }		
        

        /// <summary>
        /// A one-level copy: the clone's lists are new lists from the constructor that receive the
        /// same elements through AddRange, and Owner, Library and ExtensionType are assigned the
        /// values this instance reports; Privileges is copied as well.
        /// </summary>
        public Widget GetFullCopy()
        {
            var clone = new Widget
            {
                ID = this.ID,
                CreatedDate = this.CreatedDate,
                ModifiedDate = this.ModifiedDate,
                ModifiedByUserName = this.ModifiedByUserName,
            };
            clone.CustomProperties.AddRange(CustomProperties);
            clone.Owner = this.Owner;
            clone.Name = Name;
            clone.Tags.AddRange(Tags);
            clone.Assets = Assets;
            clone.Description = Description;
            clone.Version = Version;
            clone.Author = Author;
            clone.Library = this.Library;
            clone.Contact = Contact;
            clone.Contributors = Contributors;
            clone.ExtensionType = this.ExtensionType;
            clone.Predecessor = Predecessor;
            clone.ExternalId = ExternalId;
            clone.Image = Image;
            clone.Released = Released;
            clone.MetaData = MetaData;
            clone.Privileges = Privileges;

			return clone;
        }

        /// <summary>
        /// An already immutable widget is returned as is. Otherwise a new widget is built whose
        /// inner object holds related objects only as IDs, and it is marked immutable at the end.
        /// </summary>
        public Widget ToImmutable(ICachedEntity cache, bool includeNavigational = true)
        {
			if (innerObj.Immutable)
			{
				return this;
			}
			else
			{
				// A cache is required: either the argument or the one already on this inner
				// object, with the argument taking precedence on the next lines.
				if (cache == null && _cache == null)
				{
					throw InMemoryMissingCacheObjectException("Widget");
				}

				// The standard properties are set through the setters while the new inner object
				// is still mutable, so they are written in place rather than triggering a swap.
				var immutableObj = new Widget();
				immutableObj.innerObj = new InnerWidget();
				immutableObj.innerObj._cache = cache ?? _cache;
				immutableObj.ID = this.ID;
				immutableObj.CreatedDate = this.CreatedDate;
				immutableObj.ModifiedDate = this.ModifiedDate;
				immutableObj.ModifiedByUserName = this.ModifiedByUserName;
				// Each child becomes its ID in the same order; for example, two custom properties
				// give a two-element ID list, and a null list leaves it empty.
				immutableObj.innerObj.CustomPropertiesIds = new List<Guid>();
							 								if (!innerObj.Immutable)
								{
									if (CustomProperties != null)
									    immutableObj.innerObj.CustomPropertiesIds.AddRange(this.CustomProperties.Select(x => x.ID));
								}
								else
				    immutableObj.innerObj.CustomPropertiesIds.AddRange(innerObj.CustomPropertiesIds);
									// When Owner is null, OwnerId is not assigned and keeps the
									// new inner object's value; Library and ExtensionType below
									// follow the same rule.
									if (!innerObj.Immutable)
				    					{
												    if (Owner != null){
													    immutableObj.innerObj.OwnerId = Owner.ID;
												    }
					    }
					    else
					    {
					        immutableObj.innerObj.OwnerId = innerObj.OwnerId;
					    }
				immutableObj.innerObj.Name = Name;
				immutableObj.innerObj.TagsIds = new List<Guid>();
							 								if (!innerObj.Immutable)
								{
									if (Tags != null)
									    immutableObj.innerObj.TagsIds.AddRange(this.Tags.Select(x => x.ID));
								}
								else
				    immutableObj.innerObj.TagsIds.AddRange(innerObj.TagsIds);
									immutableObj.innerObj.Assets = Assets;
				immutableObj.innerObj.Description = Description;
				immutableObj.innerObj.Version = Version;
				immutableObj.innerObj.Author = Author;
									if (!innerObj.Immutable)
				    					{
												    if (Library != null){
													    immutableObj.innerObj.LibraryId = Library.ID;
												    }
					    }
					    else
					    {
					        immutableObj.innerObj.LibraryId = innerObj.LibraryId;
					    }
				immutableObj.innerObj.Contact = Contact;
				immutableObj.innerObj.Contributors = Contributors;
									if (!innerObj.Immutable)
				    					{
												    if (ExtensionType != null){
													    immutableObj.innerObj.ExtensionTypeId = ExtensionType.ID;
												    }
					    }
					    else
					    {
					        immutableObj.innerObj.ExtensionTypeId = innerObj.ExtensionTypeId;
					    }
				immutableObj.innerObj.Predecessor = Predecessor;
				immutableObj.innerObj.ExternalId = ExternalId;
				immutableObj.innerObj.Image = Image;
				immutableObj.innerObj.Released = Released;
				immutableObj.innerObj.MetaData = MetaData;

				// The flag is set last because any setter called after it would replace innerObj
				// through ToMutable and lose the cache and IDs assigned above.
				immutableObj.innerObj.Immutable = true;

				return immutableObj;
			}
        }

        /// <summary>
        /// Leaves the immutable original untouched and returns a new wrapper around
        /// innerObj.ToMutable(); a widget that is already mutable is returned as is.
        /// </summary>
        public Widget ToMutable()
        {
            if (!innerObj.Immutable)
            {
                return this;
            }

            var mutableWidget = new Widget();
            // Replaces the inner object the constructor just built, so the constructor's default
            // values are discarded.
            mutableWidget.innerObj = innerObj.ToMutable();
            return mutableWidget;
        }

		/// <summary>
		/// The new wrapper shares this inner object rather than copying it; its setters detach it
		/// only if the inner object is immutable.
		/// </summary>
		public Widget GetCopyFromCache()
		{
            var latestCopy = new Widget();
            latestCopy.innerObj = innerObj;
            return latestCopy;
        }

        /// <summary>
        /// Returns at once on null; any other source is cast to Widget, so a source of another type
        /// raises InvalidCastException, and no property is assigned.
        /// </summary>
        public void CopyNavigationalProperties(object source)
        {
            if (source == null) return;

            var entity = (Widget)source;
        }

		/// <summary>
		/// Only for immutable widgets that hold a cache; each related object found in the cache is
		/// told to link (Add) or unlink (Delete) this widget, other action types change nothing,
		/// and IDs missing from the cache are skipped.
		/// </summary>
		public void SyncRelatedCache(SyncActionType syncActionType)
		{
            if (!innerObj.Immutable)
				throw new Exception($"Invalid operation. SyncRelatedCache for {nameof(Widget)} is only for cached objects.");

            if (_cache == null)
				throw new Exception("Object not in cache.");

						// The loop variable is an ID from the stored list, not the
						// CustomProperties list itself.
						foreach (var CustomProperties in innerObj.CustomPropertiesIds)
			{
			    var related = _cache.Get<CustomPropertyValue>(CustomProperties);

				if (related != null)
				{
				    // A custom property points to one widget, so Add sets its WidgetId to this ID
				    // and Delete clears it to Guid.Empty, whereas Tag, Library and ExtensionType
				    // keep lists of widget IDs.
				    if (syncActionType == SyncActionType.Add)
				    	related.WidgetIdSetId(ID);
				    else if (syncActionType == SyncActionType.Delete) 
						related.WidgetIdSetId(Guid.Empty);
				}
			}
						foreach (var Tags in innerObj.TagsIds)
			{
			    var related = _cache.Get<Tag>(Tags);

				if (related != null)
				{
				    if (syncActionType == SyncActionType.Add)
		    				related.WidgetsIdsAddId(this.ID);
		    			else if (syncActionType == SyncActionType.Delete)
		    				related.WidgetsIdsDeleteId(this.ID);
				}
			}
						{
				// Library and ExtensionType are single references, so each needs one lookup by the
				// stored ID instead of a loop.
				var related = _cache.Get<WebExtensionLibrary>(innerObj.LibraryId);
				if (related != null)
				
				{
				    if (syncActionType == SyncActionType.Add)
		    				related.WidgetsIdsAddId(this.ID);
		    			else if (syncActionType == SyncActionType.Delete)
		    				related.WidgetsIdsDeleteId(this.ID);
				}
			}
						{
				var related = _cache.Get<WebExtensionType>(innerObj.ExtensionTypeId);
				if (related != null)
				
				{
				    if (syncActionType == SyncActionType.Add)
		    				related.WidgetsIdsAddId(this.ID);
		    			else if (syncActionType == SyncActionType.Delete)
		    				related.WidgetsIdsDeleteId(this.ID);
				}
			}
		}        
		
		/// <summary>
		/// Keeps the cached CustomPropertyValue children in step with the widget, using the cache
		/// argument rather than the widget's own cache.
		/// </summary>
		public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
        {
            var entity = (Widget)entityObject;			
			switch(syncActionType)
			{
			    // Add inserts only children the cache does not already contain, so repeating it
			    // does not add duplicates.
			    case SyncActionType.Add:
			        foreach (var CustomProperties in entity.CustomProperties)
                    {
						if (cache.Get<CustomPropertyValue>(CustomProperties.ID) == null)
							cache.Add(CustomProperties);
					}
			        break;
				// Update refreshes every current child and records its ID, so removed children can
				// be found afterwards.
				case SyncActionType.Update:
				    IList<Guid> existingIds = new List<Guid>();					
					foreach (var CustomProperties in entity.CustomProperties)
                    {
						cache.Update(CustomProperties);
						existingIds.Add(CustomProperties.ID);
					}
					// dbObject is the earlier state: if it had children A and B and the entity now
					// has A and C, A and C are updated and B is deleted; without dbObject nothing
					// is deleted.
					if (dbObject != null)
					{
						foreach (var id in ((Widget)dbObject).CustomProperties.Where(x => !existingIds.Contains(x.ID)).Select(x => x.ID).ToList())
						{
							cache.Delete<CustomPropertyValue>(id);
						}
					}
					break;
				// Delete removes only children that are found in the cache.
				case SyncActionType.Delete:
					foreach (var CustomProperties in entity.CustomProperties)
                    {
						if (cache.Get<CustomPropertyValue>(CustomProperties.ID) != null)
							cache.Delete<CustomPropertyValue>(CustomProperties.ID);
					}
					break;
			    default:
			        break;
			}
        }

        /// <summary>
        /// Case-sensitive and limited to the three single references; Tags, an unknown name or an
        /// unset reference all return Guid.Empty.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            switch (propertyName)
            {
				case "Owner":				
					if (Owner != null)
					{
						return Owner.ID;
					}
					break;
				case "Library":				
					if (Library != null)
					{
						return Library.ID;
					}
					break;
				case "ExtensionType":				
					if (ExtensionType != null)
					{
						return ExtensionType.ID;
					}
					break;
                default:
                    break;				
            }

            return Guid.Empty;
        }

        /// <summary>
        /// Lists the child custom properties first, then Owner, Library and ExtensionType when set;
        /// Tags is not included.
        /// </summary>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            List<Tuple<Type, Guid>> relatedSecurityEntities = new List<Tuple<Type, Guid>>();
			
			if (CustomProperties != null)
			{
				relatedSecurityEntities.AddRange(CustomProperties.Select(x => new Tuple<Type, Guid>(typeof(CustomPropertyValue), x.ID)));
			} 			
			if (Owner != null)
			{
				relatedSecurityEntities.Add(new Tuple<Type, Guid>(typeof(User), Owner.ID));
			} 
			if (Library != null)
			{
				relatedSecurityEntities.Add(new Tuple<Type, Guid>(typeof(WebExtensionLibrary), Library.ID));
			} 
			if (ExtensionType != null)
			{
				relatedSecurityEntities.Add(new Tuple<Type, Guid>(typeof(WebExtensionType), ExtensionType.ID));
			} 
			
            return relatedSecurityEntities;
        }

        /// <summary>
        /// Builds a flat string map with one key per scalar value; null strings become empty, so
        /// every key is always present.
        /// </summary>
        public override IDictionary<string, string> GetPropertyValues()
        {
            var propertyValues = new Dictionary<string, string>();

            propertyValues.Add("ID", ID.ToString());
            // The format keeps fractions down to microseconds and uses a fixed-width,
            // separator-free layout for date and time.
            propertyValues.Add("CreatedDate", CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            propertyValues.Add("ModifiedDate", ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            propertyValues.Add("ModifiedByUserName", ModifiedByUserName ?? string.Empty);
            propertyValues.Add("Name", Name ?? string.Empty);
            // The Assets key reports AssetsString rather than the array, so both keys hold the
            // same text.
            propertyValues.Add("Assets", AssetsString ?? string.Empty);
            propertyValues.Add("AssetsString", AssetsString ?? string.Empty);
            propertyValues.Add("Description", Description ?? string.Empty);
            propertyValues.Add("Version", Version ?? string.Empty);
            propertyValues.Add("Author", Author ?? string.Empty);
            propertyValues.Add("Contact", Contact ?? string.Empty);
            propertyValues.Add("Contributors", Contributors ?? string.Empty);
            propertyValues.Add("Predecessor", Predecessor ?? string.Empty);
            propertyValues.Add("ExternalId", ExternalId ?? string.Empty);
            propertyValues.Add("Image", Image ?? string.Empty);
            propertyValues.Add("Released", Released.ToString());
            propertyValues.Add("MetaData", MetaData ?? string.Empty);
			// References contribute only their ID, under a dotted key, and an empty string when
			// unset.
			propertyValues.Add("Owner.ID", Owner != null ? Owner.ID.ToString() : string.Empty);
			propertyValues.Add("Library.ID", Library != null ? Library.ID.ToString() : string.Empty);
			propertyValues.Add("ExtensionType.ID", ExtensionType != null ? ExtensionType.ID.ToString() : string.Empty);
			
            return propertyValues; 
        }

        /// <summary>
        /// Gives the same results as GetRelatedObjectID but tests the names one by one; a null
        /// referenceName throws because Equals is called on it.
        /// </summary>
        public override Guid GetSingleReferenceID(string referenceName)
		{
			if (referenceName.Equals("Owner") && Owner != null)
			{
				return Owner.ID;
			} 
			if (referenceName.Equals("Library") && Library != null)
			{
				return Library.ID;
			} 
			if (referenceName.Equals("ExtensionType") && ExtensionType != null)
			{
				return ExtensionType.ID;
			} 
			
			return Guid.Empty;
		}        


		#region Implement INitializable interface
        
		/// <summary>
		/// Empty here, so the Init(false) call in the Widget(bool) constructor has no effect.
		/// </summary>
		public override void Init(bool initOptional)
        {
        }
        
		#endregion

		/// <summary>
		/// After base.Equals, compares the scalar strings with ordinal string equality, treating
		/// two nulls as equal, and then Released; Assets, ModifiedByUserName and all navigations
		/// are not compared.
		/// </summary>
		public override bool Equals(object obj)
		{
			var other = obj as Widget;
			if (other != null && base.Equals(other))
			{
				if (this.Name == null ? other.Name == null : this.Name.Equals(other.Name))
				{
					if (this.Description == null ? other.Description == null : this.Description.Equals(other.Description))
					{
						if (this.Version == null ? other.Version == null : this.Version.Equals(other.Version))
						{
							if (this.Author == null ? other.Author == null : this.Author.Equals(other.Author))
							{
								if (this.Contact == null ? other.Contact == null : this.Contact.Equals(other.Contact))
								{
									if (this.Contributors == null ? other.Contributors == null : this.Contributors.Equals(other.Contributors))
									{
										if (this.Predecessor == null ? other.Predecessor == null : this.Predecessor.Equals(other.Predecessor))
										{
											if (this.ExternalId == null ? other.ExternalId == null : this.ExternalId.Equals(other.ExternalId))
											{
												if (this.Image == null ? other.Image == null : this.Image.Equals(other.Image))
												{
													if (this.Released.Equals(other.Released))
													{
														if (this.MetaData == null ? other.MetaData == null : this.MetaData.Equals(other.MetaData))													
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
			return false;
		}

		/// <summary>
		/// Each field hash (0 for null) is multiplied by 397 before the XOR, since * binds tighter
		/// than ^; the fields match those Equals compares.
		/// </summary>
		public override int GetHashCode()
		{
			return base.GetHashCode() 
			^ (Name != null ? Name.GetHashCode() : 0) * 397 				^ (Description != null ? Description.GetHashCode() : 0) * 397 				^ (Version != null ? Version.GetHashCode() : 0) * 397 				^ (Author != null ? Author.GetHashCode() : 0) * 397 				^ (Contact != null ? Contact.GetHashCode() : 0) * 397 				^ (Contributors != null ? Contributors.GetHashCode() : 0) * 397 				^ (Predecessor != null ? Predecessor.GetHashCode() : 0) * 397 				^ (ExternalId != null ? ExternalId.GetHashCode() : 0) * 397 				^ (Image != null ? Image.GetHashCode() : 0) * 397 
				^ Released.GetHashCode() * 397 				^ (MetaData != null ? MetaData.GetHashCode() : 0) * 397 			;
		}

		/// <summary>
		/// A null validator throws ArgumentNullException; otherwise the result and brokenRules come
		/// straight from validator.IsValid for this operation.
		/// </summary>
		public bool Validate(
			  IValidator<Widget> validator
			, ValidatorPersistenceOperation operation
			, out IEnumerable<IBrokenRule> brokenRules)
		{
			if(validator == null) throw new ArgumentNullException(nameof(validator));
			return validator.IsValid(this, operation, out brokenRules);
		}
		
        /// <summary>
        /// Runs the base identification first, then each owned custom property; referenced objects
        /// such as Tags and Owner are not touched.
        /// </summary>
        public override void Identify()
        {
            base.Identify();
			
            foreach(var dumCustomProperties in this.CustomProperties)
            {
                dumCustomProperties.Identify();
            }
		}
		
		/// <summary>
		/// Applies the same date and flag to the widget and to every owned custom property, so
		/// children stay in step with their parent.
		/// </summary>
		public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
        {
            base.ModifyDate(modifyDate, modifyDateFlag);
			
            foreach(var dumCustomProperties in this.CustomProperties)
            {
                dumCustomProperties.ModifyDate(modifyDate, modifyDateFlag);
            }

		}
		
		/// <summary>
		/// Cascades the user name to owned children only, as ModifyDate does.
		/// </summary>
		public override void ModifyUserName(string modifiedByUserName)
        {
            base.ModifyUserName(modifiedByUserName);
			
            foreach(var dumCustomProperties in this.CustomProperties)
            {
                dumCustomProperties.ModifyUserName(modifiedByUserName);
            }

		}

	    /// <summary>
	    /// Matches ExternalId case-insensitively, so "ABC" matches "abc". The lambda captures this
	    /// rather than the current string, so a later change to ExternalId changes what the
	    /// expression matches.
	    /// </summary>
	    public System.Linq.Expressions.Expression<Func<Widget, bool>> GetKeyExpression()
	    {
            return x => x.ExternalId.ToLower().Equals(this.ExternalId.ToLower());
	    }
		
		/// <summary>
		/// Unlike the key expression this keeps case: an ExternalId of "abc" gives "abc\n\t\n".
		/// </summary>
		public string GetKeyAsUniqueString()
		{
			return string.Concat(this.ExternalId.ToString(), "\n\t", "\n"); 
		}

        /// <summary>
        /// Lets a rebuilder assign one reference by name; the value is cast to the property's type,
        /// so a wrong type throws InvalidCastException, and unknown names are ignored.
        /// </summary>
        void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
        {
            // Lower-casing with the invariant culture makes "Owner", "owner" and "OWNER" all reach
            // the same case regardless of the current culture.
            propertyName = propertyName.ToLower(System.Globalization.CultureInfo.InvariantCulture);
		   
            switch (propertyName)
			{
			   		   case "owner":
			   {
				   Owner = (User)singleChildOrRef;
			   }
                   break;			   
		   		   case "library":
			   {
				   Library = (WebExtensionLibrary)singleChildOrRef;
			   }
                   break;			   
		   		   case "extensiontype":
			   {
				   ExtensionType = (WebExtensionType)singleChildOrRef;
			   }
                   break;			   
		   			}
        }
    }	
}
