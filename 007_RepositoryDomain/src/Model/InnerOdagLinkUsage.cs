/*
 * Records one use of a link: which OdagLink and which selection app were involved, plus the app's
 * original name, an OriginalApp flag and a script hash. Every setter throws once Immutable is set.
 * Link and SelectionApp each pair an id column with an object field. A frozen instance looks them
 * up in _cache by id, and a mutable one returns the field. ToMutable copies a frozen usage into an
 * editable one and makes both references mutable as well.
 */
namespace Repository.Domain.Model
{
	using Logging;
	using Extensions;
	using System;
	using System.Collections.Generic;
	using Newtonsoft.Json;
	using Garvovex.Sense.ExtendedFramework;

	public class InnerOdagLinkUsage : AbstractRepositoryRootObject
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
					throw InMemorySetException("OdagLinkUsage", "id");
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
					throw InMemorySetException("OdagLinkUsage", "createdDate");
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
					throw InMemorySetException("OdagLinkUsage", "modifiedDate");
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
					throw InMemorySetException("OdagLinkUsage", "modifiedByUserName");
				}

				_modifiedByUserName = value;
			}
		}
		//////########################### Link

		public Guid LinkId; // id column
		/// <summary>
		/// Updates LinkId only, and only if it differs. There is no Immutable check, and _link is
		/// untouched.
		/// </summary>
		public void LinkIdSetId(Guid id) // intended for logic purpose
		{
			if (LinkId != id) { LinkId = id; }
		}
		public OdagLink _link; public virtual OdagLink Link
		{
			get
			{
				// When frozen, the link is fetched from the cache by LinkId on each read, so
				// _cache must be set. When mutable, the stored _link object is returned.
				if (Immutable) { return _cache.Get<OdagLink>(LinkId); }
				else { return _link; }
			}
			set
			{
				if (Immutable)
				{
					throw InMemorySetException("OdagLinkUsage", "link");
				}

				_link = value;
			}
		}
		//////########################### SelectionApp

		public Guid SelectionAppId; // id column
		/// <summary>
		/// Applies the same rule as LinkIdSetId to SelectionAppId.
		/// </summary>
		public void SelectionAppIdSetId(Guid id) // intended for logic purpose
		{
			if (SelectionAppId != id) { SelectionAppId = id; }
		}
		public App _selectionApp; public virtual App SelectionApp
		{
			get
			{
				if (Immutable) { return _cache.Get<App>(SelectionAppId); }
				else { return _selectionApp; }
			}
			set
			{
				if (Immutable)
				{
					throw InMemorySetException("OdagLinkUsage", "selectionApp");
				}

				_selectionApp = value;
			}
		}
		//////########################### SelectionAppOrigName

		public string _selectionAppOrigName = ""; public virtual string SelectionAppOrigName
		{
			get { return _selectionAppOrigName; }
			set
			{
				if (Immutable)
				{
					throw InMemorySetException("OdagLinkUsage", "selectionAppOrigName");
				}

				_selectionAppOrigName = value;
			}
		}
		//////########################### OriginalApp

		public bool _originalApp = false; public virtual bool OriginalApp
		{
			get { return _originalApp; }
			set
			{
				if (Immutable)
				{
					throw InMemorySetException("OdagLinkUsage", "originalApp");
				}

				_originalApp = value;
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
					throw InMemorySetException("OdagLinkUsage", "loadScriptHash");
				}

				_loadScriptHash = value;
			}
		}

		#region ToMutable / Constructor

		public InnerOdagLinkUsage()
		{
			// LinkId and SelectionAppId get no value, so both stay Guid.Empty, which ToMutable
			// treats as no reference.
			_id = new Guid();
			_createdDate = DateTimeUtilities.SQLMinValue;
			_modifiedDate = DateTimeUtilities.SQLMinValue;
			_modifiedByUserName = "";
			_selectionAppOrigName = "";
			_originalApp = false;
			_loadScriptHash = 0;
		}

		public InnerOdagLinkUsage ToMutable()
		{
			if (!this.Immutable) { return this; }

			// Each reference is looked up only when its id is non-empty, and ?. maps a missing
			// cache entry to null. Example: with LinkId set and SelectionAppId empty, the copy
			// gets a mutable Link and SelectionApp = null. Immutable = false comes last, after the
			// setters that need the new object unfrozen.
			InnerOdagLinkUsage output = new InnerOdagLinkUsage
			{
				_cache = this._cache,
				ID = this.ID,
				CreatedDate = this.CreatedDate,
				ModifiedDate = this.ModifiedDate,
				ModifiedByUserName = this.ModifiedByUserName,
				Link = (this.LinkId != Guid.Empty ? this.Link?.ToMutable() : null),
				SelectionApp = (this.SelectionAppId != Guid.Empty ? this.SelectionApp?.ToMutable() : null),
				SelectionAppOrigName = this.SelectionAppOrigName,
				OriginalApp = this.OriginalApp,
				LoadScriptHash = this.LoadScriptHash,
				Privileges = this.Privileges,
				Immutable = false
			};
			return output;
		}

		#endregion Mutable / Constructor

		#region GetterMethods

        /// <summary>
        /// Always returns Guid.Empty, even for the link or selection app properties.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            return Guid.Empty;
        }

		/// <summary>
		/// Returns a new empty list on each call.
		/// </summary>
		public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
		{
            return new List<Tuple<Type, Guid>>();
		}
		#endregion
	}
}
