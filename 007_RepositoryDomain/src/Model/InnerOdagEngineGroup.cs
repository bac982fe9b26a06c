/*
 * Holds an engine group record: audit fields, an owning user, name, description and status, each
 * behind a setter that throws once Immutable is set. The owner is kept twice, as OwnerId (the id
 * column) and as the _owner object. A frozen instance resolves Owner from _cache by OwnerId, while
 * a mutable one returns the stored object. ToMutable turns a frozen instance into an editable copy
 * and makes the owner mutable too.
 */
namespace Repository.Domain.Model
{
	using Logging;
	using Extensions;
	using System;
	using System.Collections.Generic;
	using Newtonsoft.Json;
	using Garvovex.Sense.ExtendedFramework;

	public class InnerOdagEngineGroup : AbstractRepositoryRootObject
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
					throw InMemorySetException("OdagEngineGroup", "id");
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
					throw InMemorySetException("OdagEngineGroup", "createdDate");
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
					throw InMemorySetException("OdagEngineGroup", "modifiedDate");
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
					throw InMemorySetException("OdagEngineGroup", "modifiedByUserName");
				}

				_modifiedByUserName = value;
			}
		}
		//////########################### Owner

		public Guid OwnerId; // id column
		/// <summary>
		/// Assigns only when the id differs, writing the field directly with no Immutable check.
		/// _owner is not touched, so OwnerId and Owner can disagree on a mutable instance.
		/// </summary>
		public void OwnerIdSetId(Guid id) // intended for logic purpose
		{
			if (OwnerId != id) { OwnerId = id; }
		}
		public User _owner; public virtual User Owner
		{
			get
			{
				// A frozen instance reads through the cache on every access, so the result follows
				// the cache rather than _owner. _cache must be set before this branch runs.
				if (Immutable) { return _cache.Get<User>(OwnerId); }
				else { return _owner; }
			}
			set
			{
				if (Immutable)
				{
					throw InMemorySetException("OdagEngineGroup", "owner");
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
					throw InMemorySetException("OdagEngineGroup", "name");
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
					throw InMemorySetException("OdagEngineGroup", "description");
				}

				_description = value;
			}
		}
		//////########################### OdagEngineGroupStatus
		public OdagEngineGroupStatusEnum _odagEngineGroupStatus = OdagEngineGroupStatusEnum.active; public virtual OdagEngineGroupStatusEnum OdagEngineGroupStatus
		{
			get { return _odagEngineGroupStatus; }
			set
			{
				if (Immutable)
				{
					throw InMemorySetException("OdagEngineGroup", "odagEngineGroupStatus");
				}

				_odagEngineGroupStatus = value;
			}
		}

		#region ToMutable / Constructor

		public InnerOdagEngineGroup()
		{
			_id = new Guid();
			_createdDate = DateTimeUtilities.SQLMinValue;
			_modifiedDate = DateTimeUtilities.SQLMinValue;
			_modifiedByUserName = "";
			_name = "";
			_description = "";
			this._odagEngineGroupStatus = OdagEngineGroupStatusEnum.active;
		}

		public InnerOdagEngineGroup ToMutable()
		{
			// A mutable instance comes back as the same reference.
			if (!this.Immutable) { return this; }

			// OwnerId is checked before Owner is read, so an empty id never reaches the cache
			// lookup, and ?. turns a cache miss into a null owner. Example: with OwnerId empty,
			// Owner is set to null without calling _cache.
			InnerOdagEngineGroup output = new InnerOdagEngineGroup
			{
				_cache = this._cache,
				ID = this.ID,
				CreatedDate = this.CreatedDate,
				ModifiedDate = this.ModifiedDate,
				ModifiedByUserName = this.ModifiedByUserName,
				Owner = (this.OwnerId != Guid.Empty ? this.Owner?.ToMutable() : null),
				Name = this.Name,
				Description = this.Description,
				OdagEngineGroupStatus = this.OdagEngineGroupStatus,
				Privileges = this.Privileges,
				Immutable = false
			};
			return output;
		}

		#endregion Mutable / Constructor

		#region GetterMethods

        /// <summary>
        /// Returns Guid.Empty for whatever property name is passed, even "Owner". OwnerId is not
        /// consulted.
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
