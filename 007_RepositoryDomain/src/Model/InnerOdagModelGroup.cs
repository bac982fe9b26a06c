/*
 * Holds a model group record: audit fields, an owning user, name, description, a status and a list
 * of links, each property behind a setter that throws once Immutable is set. The owner is stored
 * as OwnerId plus the _owner object, and the links as OdagLinksIds plus the _OdagLinks list. A
 * frozen instance resolves both from _cache by id, while a mutable one returns the stored objects.
 * ToMutable copies a frozen group into an editable one.
 */
namespace Repository.Domain.Model
{
	using Logging;
	using Extensions;
	using System;
	using System.Collections.Generic;
	using Newtonsoft.Json;
	using Garvovex.Sense.ExtendedFramework;

	public class InnerOdagModelGroup : AbstractRepositoryRootObject
	{
		public bool Immutable = false;
		public Domain.Model.Interfaces.ICachedEntity _cache;

		//########################### ID

		public Guid _id;
		public override Guid ID
		{
			get { return _id; }
			set
			{
				if (Immutable)
				{
					throw InMemorySetException("OdagModelGroup", "id");
				}

				_id = value;
			}
		}
		//////########################### CreatedDate

		public DateTime _createdDate = DateTimeUtilities.SQLMinValue;
		public override DateTime CreatedDate
		{
			get { return _createdDate; }
			set
			{
				if (Immutable)
				{
					throw InMemorySetException("OdagModelGroup", "createdDate");
				}

				_createdDate = value;
			}
		}
		//////########################### ModifiedDate

		public DateTime _modifiedDate = DateTimeUtilities.SQLMinValue;
		public override DateTime ModifiedDate
		{
			get { return _modifiedDate; }
			set
			{
				if (Immutable)
				{
					throw InMemorySetException("OdagModelGroup", "modifiedDate");
				}

				_modifiedDate = value;
			}
		}
		//////########################### ModifiedByUserName

		public string _modifiedByUserName = "";
		public override string ModifiedByUserName
		{
			get { return _modifiedByUserName; }
			set
			{
				if (Immutable)
				{
					throw InMemorySetException("OdagModelGroup", "modifiedByUserName");
				}

				_modifiedByUserName = value;
			}
		}
		//////########################### Owner

		public Guid OwnerId; // id column
		/// <summary>
		/// Changes OwnerId directly when it differs, with no Immutable check and no update of
		/// _owner.
		/// </summary>
		public void OwnerIdSetId(Guid id) // intended for logic purpose
		{
			if (OwnerId != id) { OwnerId = id; }
		}
		public User _owner; public virtual User Owner
		{
			get
			{
				if (Immutable) { return _cache.Get<User>(OwnerId); }
				else { return _owner; }
			}
			set
			{
				if (Immutable)
				{
					throw InMemorySetException("OdagModelGroup", "owner");
				}

				_owner = value;
			}
		}
		//////########################### Name

		public string _name = ""; public virtual string Name
		{
			get { return _name; }
			set
			{
				if (Immutable)
				{
					throw InMemorySetException("OdagModelGroup", "name");
				}

				_name = value;
			}
		}
		//////########################### Description

		public string _description = ""; public virtual string Description
		{
			get { return _description; }
			set
			{
				if (Immutable)
				{
					throw InMemorySetException("OdagModelGroup", "description");
				}

				_description = value;
			}
		}
		//////########################### OdagModelGroupStatus
		public OdagEngineGroupStatusEnum _odagModelGroupStatus = OdagEngineGroupStatusEnum.active; public virtual OdagEngineGroupStatusEnum OdagModelGroupStatus
		{
			// The status uses OdagEngineGroupStatusEnum, the same enum as the engine group, and
			// starts as active.
			get { return _odagModelGroupStatus; }
			set
			{
				if (Immutable)
				{
					throw InMemorySetException("OdagModelGroup", "odagModelGroupStatus");
				}

				_odagModelGroupStatus = value;
			}
		}

		//////########################### OdagLinks
		public List<OdagLink> _OdagLinks; public virtual List<OdagLink> OdagLinks
		{
			get
			{
				if (Immutable)
				{
					List<OdagLink> value;
					// The lookup runs under a lock on OdagLinksIds, the same object the add and
					// delete methods lock, so it sees a whole list of ids.
					lock (OdagLinksIds)
					{
						value = _cache.Get<OdagLink>((OdagLinksIds));
					}
					return value;
				}
				else { return _OdagLinks; }
			}
			set
			{
				if (Immutable)
				{
					throw InMemorySetException("OdagModelGroup", "OdagLinks");
				}

				_OdagLinks = value;
			}
		}
		public void OdagLinksIdsAddId(Guid id)  // intended for generated code
		{
			lock (OdagLinksIds)
			{
				// Duplicates are ignored: Add runs only when Contains is false, so adding one id
				// twice leaves a single entry.
				if (!OdagLinksIds.Contains((id))) { OdagLinksIds.Add(id); }
			}
		}
		public void OdagLinksIdsDeleteId(Guid id) // intended for generated code
		{
			lock (OdagLinksIds)
			{
				// Deleting an id that is not present changes nothing.
				if (OdagLinksIds.Contains((id))) { OdagLinksIds.Remove(id); }
			}
		}

		/// <summary>
		/// Holds the ids behind OdagLinks on a frozen instance. This class never creates it, so it
		/// must be assigned before any of the lock sites run.
		/// </summary>
		public IList<Guid> OdagLinksIds; // mapped perperty

		#region ToMutable / Constructor

		public InnerOdagModelGroup()
		{
			// _OdagLinks and OdagLinksIds get no value here and stay null until assigned.
			_id = new Guid();
			_createdDate = DateTimeUtilities.SQLMinValue;
			_modifiedDate = DateTimeUtilities.SQLMinValue;
			_modifiedByUserName = "";
			_name = "";
			_description = "";
			this._odagModelGroupStatus = OdagEngineGroupStatusEnum.active;
		}

		public InnerOdagModelGroup ToMutable()
		{
			if (!this.Immutable) { return this; }

			// Unlike InnerOdagLink.ToMutable, the links are not made mutable one by one: OdagLinks
			// is assigned whatever list the getter returns, which on a frozen source comes from
			// the cache. Owner is resolved only for a non-empty OwnerId, with ?. mapping a cache
			// miss to null.
			InnerOdagModelGroup output = new InnerOdagModelGroup
			{
				_cache = this._cache,
				ID = this.ID,
				CreatedDate = this.CreatedDate,
				ModifiedDate = this.ModifiedDate,
				ModifiedByUserName = this.ModifiedByUserName,
				Owner = (this.OwnerId != Guid.Empty ? this.Owner?.ToMutable() : null),
				Name = this.Name,
				Description = this.Description,
				OdagModelGroupStatus = this.OdagModelGroupStatus,
				OdagLinks = this.OdagLinks,
				Privileges = this.Privileges,
				Immutable = false
			};
			return output;
		}

		#endregion Mutable / Constructor

		#region GetterMethods

        /// <summary>
        /// Returns Guid.Empty for any property name.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            return Guid.Empty;
        }

		public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
		{
            return new List<Tuple<Type, Guid>>();
		}
		#endregion
	}
}
