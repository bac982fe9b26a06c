/*
 * Holds one change-notification registration record: audit fields, service, topic, entity type and
 * three filter values. Each value sits behind a property whose setter throws once Immutable is
 * set. The public backing fields can still be written directly, and the constructor uses them to
 * reset every value to its default. ToMutable gives an editable instance from a frozen one by
 * copying every property into a fresh object whose setters still accept values. The record keeps
 * no related-object ids, so both getter overrides return empty results.
 */
namespace Repository.Domain.Model
{
	using Logging;
	using Extensions;
	using System;
	using System.Collections.Generic;
	using Newtonsoft.Json;
	using Garvovex.Sense.ExtendedFramework;

	public class InnerMqChangeNotificationRegistration : AbstractRepositoryRootObject
	{
		/// <summary>
		/// Freezes the instance when true, after which every property setter below throws instead
		/// of assigning. The field itself is public and has no check, so any caller can switch it
		/// either way.
		/// </summary>
		public bool Immutable = false;
		/// <summary>
		/// ToMutable passes this along unchanged, so the copy shares the same cache. This class
		/// never reads from it itself.
		/// </summary>
		public Domain.Model.Interfaces.ICachedEntity _cache;

		//########################### ID

		public Guid _id;
		public override Guid ID
		{
			get { return _id; }
			set
			{
				// Every setter has this guard: the exception built by InMemorySetException names
				// the entity and the property, and the stored value is left as it was.
				if (Immutable)
				{
					throw InMemorySetException("MqChangeNotificationRegistration", "id");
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
					throw InMemorySetException("MqChangeNotificationRegistration", "createdDate");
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
					throw InMemorySetException("MqChangeNotificationRegistration", "modifiedDate");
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
					throw InMemorySetException("MqChangeNotificationRegistration", "modifiedByUserName");
				}

				_modifiedByUserName = value;
			}
		}
		//////########################### ServiceName

		public string _serviceName = ""; public virtual string ServiceName
		{
			get { return _serviceName; }
			set
			{
				if (Immutable)
				{
					throw InMemorySetException("MqChangeNotificationRegistration", "serviceName");
				}

				_serviceName = value;
			}
		}
		//////########################### Topic

		public string _topic = ""; public virtual string Topic
		{
			get { return _topic; }
			set
			{
				if (Immutable)
				{
					throw InMemorySetException("MqChangeNotificationRegistration", "topic");
				}

				_topic = value;
			}
		}
		//////########################### EntityTypeName

		public string _entityTypeName = ""; public virtual string EntityTypeName
		{
			get { return _entityTypeName; }
			set
			{
				if (Immutable)
				{
					throw InMemorySetException("MqChangeNotificationRegistration", "entityTypeName");
				}

				_entityTypeName = value;
			}
		}
		//////########################### FilterChangeType
		public ChangeType _filterChangeType = ChangeType.Undefined; public virtual ChangeType FilterChangeType
		{
			get { return _filterChangeType; }
			set
			{
				if (Immutable)
				{
					throw InMemorySetException("MqChangeNotificationRegistration", "filterChangeType");
				}

				_filterChangeType = value;
			}
		}

		//////########################### FilterEntityId
		public Guid _filterEntityId = Guid.Parse("00000000-0000-0000-0000-000000000000"); public virtual Guid FilterEntityId
		{
			get { return _filterEntityId; }
			set
			{
				if (Immutable)
				{
					throw InMemorySetException("MqChangeNotificationRegistration", "filterEntityId");
				}

				_filterEntityId = value;
			}
		}
		//////########################### FilterChangedPropertyName

		public string _filterChangedPropertyName = null; public virtual string FilterChangedPropertyName
		{
			// Unlike the other string fields, this one starts as null rather than an empty string,
			// so readers must handle null.
			get { return _filterChangedPropertyName; }
			set
			{
				if (Immutable)
				{
					throw InMemorySetException("MqChangeNotificationRegistration", "filterChangedPropertyName");
				}

				_filterChangedPropertyName = value;
			}
		}

		#region ToMutable / Constructor

		public InnerMqChangeNotificationRegistration()
		{
			// new Guid() is Guid.Empty. Each assignment repeats its field initializer, so a new
			// instance is mutable and holds only defaults.
			_id = new Guid();
			_createdDate = DateTimeUtilities.SQLMinValue;
			_modifiedDate = DateTimeUtilities.SQLMinValue;
			_modifiedByUserName = "";
			_serviceName = "";
			_topic = "";
			_entityTypeName = "";
			this._filterChangeType = ChangeType.Undefined;
			this._filterEntityId = Guid.Parse("00000000-0000-0000-0000-000000000000");
			this._filterChangedPropertyName = null;
		}

		public InnerMqChangeNotificationRegistration ToMutable()
		{
			// An already mutable instance is returned as the same reference, not copied, so edits
			// to the result change the original.
			if (!this.Immutable) { return this; }

			// The new object starts unfrozen and Immutable = false comes last, so every setter in
			// the initializer succeeds. _cache and Privileges are carried across by plain
			// assignment.
			InnerMqChangeNotificationRegistration output = new InnerMqChangeNotificationRegistration()
			{
				_cache = this._cache,
				ID = this.ID,
				CreatedDate = this.CreatedDate,
				ModifiedDate = this.ModifiedDate,
				ModifiedByUserName = this.ModifiedByUserName,
				ServiceName = this.ServiceName,
				Topic = this.Topic,
				EntityTypeName = this.EntityTypeName,
				FilterChangeType = this.FilterChangeType,
				FilterEntityId = this.FilterEntityId,
				FilterChangedPropertyName = this.FilterChangedPropertyName,
				Privileges = this.Privileges,
				Immutable = false
			};
			return output;
		}

		#endregion Mutable / Constructor

		#region GetterMethods

        /// <summary>
        /// Returns Guid.Empty for every property name, since this entity holds no related-object
        /// ids.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            return Guid.Empty;
        }

		/// <summary>
		/// Builds a new empty list on each call, so a caller that adds to it does not affect later
		/// results.
		/// </summary>
		public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
		{
            return new List<Tuple<Type, Guid>>();
		}
		#endregion
	}
}
