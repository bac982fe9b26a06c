/*
 * Holds a link record: audit fields, owner and template app references, descriptive strings, a
 * script hash, a status, and a list of model groups, all behind setters that throw once Immutable
 * is set. A single reference is stored as an id column plus an object field, and the model groups
 * as ModelGroupsIds plus the _modelGroups list. A frozen instance answers the reference properties
 * from _cache using the ids, and a mutable one from the object fields. ToMutable rebuilds an
 * editable copy, making the referenced objects and each model group mutable in turn.
 */
namespace Repository.Domain.Model
{
	using Logging;
	using Extensions;
	using System;
	using System.Collections.Generic;
	using Newtonsoft.Json;
	using Garvovex.Sense.ExtendedFramework;

	public class InnerOdagLink : AbstractRepositoryRootObject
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
					throw InMemorySetException("OdagLink", "id");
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
					throw InMemorySetException("OdagLink", "createdDate");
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
					throw InMemorySetException("OdagLink", "modifiedDate");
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
					throw InMemorySetException("OdagLink", "modifiedByUserName");
				}

				_modifiedByUserName = value;
			}
		}
		//////########################### Owner

		public Guid OwnerId; // id column
		/// <summary>
		/// Writes the id column only when it changes and skips the Immutable check. The _owner
		/// field is left as it is.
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
					throw InMemorySetException("OdagLink", "owner");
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
					throw InMemorySetException("OdagLink", "name");
				}

				_name = value;
			}
		}
		//////########################### IsView

		public bool _isView = false; public virtual bool IsView
		{
			get { return _isView; }
			set
			{
				if (Immutable)
				{
					throw InMemorySetException("OdagLink", "isView");
				}

				_isView = value;
			}
		}
		//////########################### TemplateApp

		public Guid TemplateAppId; // id column
		/// <summary>
		/// Follows the same rule as OwnerIdSetId: it updates TemplateAppId alone, with no Immutable
		/// guard and no change to _templateApp.
		/// </summary>
		public void TemplateAppIdSetId(Guid id) // intended for logic purpose
		{
			if (TemplateAppId != id) { TemplateAppId = id; }
		}
		public App _templateApp; public virtual App TemplateApp
		{
			get
			{
				// A frozen link resolves the template from the cache by TemplateAppId on each
				// read.
				if (Immutable) { return _cache.Get<App>(TemplateAppId); }
				else { return _templateApp; }
			}
			set
			{
				if (Immutable)
				{
					throw InMemorySetException("OdagLink", "templateApp");
				}

				_templateApp = value;
			}
		}
		//////########################### TemplateAppOrigName

		public string _templateAppOrigName = ""; public virtual string TemplateAppOrigName
		{
			get { return _templateAppOrigName; }
			set
			{
				if (Immutable)
				{
					throw InMemorySetException("OdagLink", "templateAppOrigName");
				}

				_templateAppOrigName = value;
			}
		}
		//////########################### LoadScriptHash

		public long _loadScriptHash = 0; public virtual long LoadScriptHash
		{
			get { return _loadScriptHash; }
			set
			{
				if (Immutable)
				{
					throw InMemorySetException("OdagLink", "loadScriptHash");
				}

				_loadScriptHash = value;
			}
		}
		//////########################### RowEstExpr

		public string _rowEstExpr = ""; public virtual string RowEstExpr
		{
			get { return _rowEstExpr; }
			set
			{
				if (Immutable)
				{
					throw InMemorySetException("OdagLink", "rowEstExpr");
				}

				_rowEstExpr = value;
			}
		}
		//////########################### OdagLinkStatus
		public OdagLinkStatusEnum _odagLinkStatus = OdagLinkStatusEnum.active; public virtual OdagLinkStatusEnum OdagLinkStatus
		{
			get { return _odagLinkStatus; }
			set
			{
				if (Immutable)
				{
					throw InMemorySetException("OdagLink", "odagLinkStatus");
				}

				_odagLinkStatus = value;
			}
		}

		//////########################### Bindings

		public string _bindings = ""; public virtual string Bindings
		{
			get { return _bindings; }
			set
			{
				if (Immutable)
				{
					throw InMemorySetException("OdagLink", "bindings");
				}

				_bindings = value;
			}
		}
		//////########################### Properties

		public string _properties = ""; public virtual string Properties
		{
			get { return _properties; }
			set
			{
				if (Immutable)
				{
					throw InMemorySetException("OdagLink", "properties");
				}

				_properties = value;
			}
		}
		//////########################### ModelGroups

		public void ModelGroupsIdsAddId(Guid id)  // intended for generated code
		{
			// Locks on the id list itself, the same object the ModelGroups getter locks, so a
			// cache lookup never sees a half-made change. Adding an id twice leaves one entry,
			// because Add runs only when Contains is false.
			lock (ModelGroupsIds)
			{
				if (!ModelGroupsIds.Contains((id))) { ModelGroupsIds.Add(id); }
			}
		}
		public void ModelGroupsIdsDeleteId(Guid id) // intended for generated code
		{
			lock (ModelGroupsIds)
			{
				// Removing an id that is not in the list does nothing.
				if (ModelGroupsIds.Contains((id))) { ModelGroupsIds.Remove(id); }
			}
		}

		/// <summary>
		/// Holds the ids behind ModelGroups on a frozen instance. Neither this class nor the
		/// constructor creates it, so it must be assigned before the add, delete or frozen-getter
		/// paths run, since they lock on it.
		/// </summary>
		public IList<Guid> ModelGroupsIds; // mapped perperty
		public List<OdagModelGroup> _modelGroups = new List<OdagModelGroup>();
		public virtual List<OdagModelGroup> ModelGroups
		{
			get
			{
				if (Immutable)
				{
					List<OdagModelGroup> value;
					// The lock covers only the cache lookup; the returned list is used outside it.
					lock (ModelGroupsIds)
					{
						value = _cache.Get<OdagModelGroup>((ModelGroupsIds));
					}
					return value;
				}
				else { return _modelGroups; }
			}
			set
			{
				if (Immutable)
				{
					throw InMemorySetException("OdagLink", "modelGroups");
				}

				_modelGroups = value;
			}
		}

        #region ToMutable / Constructor

        public InnerOdagLink()
		{
			_id = new Guid();
			_createdDate = DateTimeUtilities.SQLMinValue;
			_modifiedDate = DateTimeUtilities.SQLMinValue;
			_modifiedByUserName = "";
			_name = "";
			_isView = false;
			_templateAppOrigName = "";
			_loadScriptHash = 0;
			_rowEstExpr = "";
			this._odagLinkStatus = OdagLinkStatusEnum.active;
			_bindings = "";
			_properties = "";
			// ToMutable depends on this list existing, because it adds each copied model group to
			// output.ModelGroups.
			_modelGroups = new List<OdagModelGroup>();
		}

		public InnerOdagLink ToMutable()
		{
			if (!this.Immutable) { return this; }

			// Here Privileges and Immutable are set after the initializer, once the model groups
			// are added. The copy is already unfrozen, so its setters and its ModelGroups getter
			// work on the new object's own fields.
			InnerOdagLink output = new InnerOdagLink
			{
				_cache = this._cache,
				ID = this.ID,
				CreatedDate = this.CreatedDate,
				ModifiedDate = this.ModifiedDate,
				ModifiedByUserName = this.ModifiedByUserName,
				Owner = (this.OwnerId != Guid.Empty ? this.Owner?.ToMutable() : null),
				Name = this.Name,
				IsView = this.IsView,
				TemplateApp = (this.TemplateAppId != Guid.Empty ? this.TemplateApp?.ToMutable() : null),
				TemplateAppOrigName = this.TemplateAppOrigName,
				LoadScriptHash = this.LoadScriptHash,
				RowEstExpr = this.RowEstExpr,
				OdagLinkStatus = this.OdagLinkStatus,
				Bindings = this.Bindings,
				Properties = this.Properties
			};

			// On a frozen source, this.ModelGroups comes from the cache by ModelGroupsIds. Each
			// entry is made mutable and appended to the copy's own list, which the constructor
			// created empty. Example: if the lookup returns two groups, output.ModelGroups ends up
			// with two mutable groups.
			foreach (OdagModelGroup child in this.ModelGroups)
			{
				output.ModelGroups.Add(child.ToMutable());
			}
			output.Privileges = this.Privileges;
			output.Immutable = false;
			return output;
		}

		#endregion Mutable / Constructor

		#region GetterMethods

        /// <summary>
        /// Returns Guid.Empty for any name, including the owner and template app properties.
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
