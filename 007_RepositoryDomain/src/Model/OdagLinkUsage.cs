/*
 * Models one usage record that ties an OdagLink to a selection App and carries the usage's own
 * scalar values. Every property reads and writes a shared inner object that also holds an
 * Immutable flag and a cache. Each setter first swaps an immutable inner object for the result of
 * its ToMutable. Copies come three ways: GetScalarCopy walks references to a chosen depth,
 * GetFullCopy shares the referenced objects, and ToImmutable builds a cached form that keeps only
 * the reference IDs. The record's key is the pair of Link ID and SelectionApp ID.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;

using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;

using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;

using Garvovex.RulesEngine;

namespace Repository.Domain.Model {
	/// <summary>
	/// ODAG Link element usages
	/// </summary>
	[Resource(Name = "OdagLinkUsage",
		FullName = "OdagLinkUsage",
		Operations = Operations.All)]
	[AllowedSecurityActions((long)(SecurityActions.Read | SecurityActions.Update | SecurityActions.Delete))]
	[DataContract]
	public class OdagLinkUsage : AbstractRepositoryRootObject, ICopyable<OdagLinkUsage>, IValidatable<OdagLinkUsage>, IKeyedObject<OdagLinkUsage>, IRebuildableEntity
	{
		/// <summary>
		/// Holds every property value plus the Immutable flag and cache; GetCopyFromCache and
		/// ToMutable build wrappers around an existing inner object, so the wrapper itself keeps no
		/// state of its own.
		/// </summary>
		private InnerOdagLinkUsage innerObj;
		/// <summary>
		/// Forwards to the inner object, so the cache reference travels with whatever inner object
		/// the wrapper currently holds.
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
		/// Throws instead of swapping; the property setters do not call this and swap to a mutable
		/// inner object themselves.
		/// </summary>
		public void CheckIsMutable()
		{
			if (innerObj.Immutable)
			{
				throw new System.InvalidOperationException("Immutable object is not abled to be updated.");
			}
		}
		/// <summary>
		/// Gets or sets the ID.
		/// </summary>
		[Key]
		[InCondensedAttribute]
		[StandardProperty]
		[DataMember(Name="id")]
		public override Guid ID {
			get { return innerObj.ID; }
			// Every setter follows this pattern: create the inner object if absent, replace an
			// immutable one with its ToMutable result, then write.
			set { if (innerObj == null) { innerObj = new InnerOdagLinkUsage(); } if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); } innerObj.ID = value; }
		}
		/// <summary>
		/// Gets or sets the CreatedDate.
		/// </summary>
		[Required]
		[StandardProperty]
		[DataMember(Name="createdDate")]
		[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		public override DateTime CreatedDate {
			get { return innerObj.CreatedDate; }
			set { if (innerObj == null) { innerObj = new InnerOdagLinkUsage(); } if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); } innerObj.CreatedDate = value; }
		}
		/// <summary>
		/// Gets or sets the ModifiedDate.
		/// </summary>
		[Required]
		[StandardProperty]
		[DataMember(Name="modifiedDate")]
		[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		public override DateTime ModifiedDate {
			get { return innerObj.ModifiedDate; }
			set { if (innerObj == null) { innerObj = new InnerOdagLinkUsage(); } if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); } innerObj.ModifiedDate = value; }
		}
		/// <summary>
		/// Gets or sets the ModifiedByUserName.
		/// </summary>
		[Required]
		[StandardProperty]
		[MaxLength]
		[DataMember(Name="modifiedByUserName")]
		[DefaultValue("")]
		public override String ModifiedByUserName {
			get { return innerObj.ModifiedByUserName; }
			set { if (innerObj == null) { innerObj = new InnerOdagLinkUsage(); } if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); } innerObj.ModifiedByUserName = value; }
		}
		/// <summary>
		/// Forwards straight to the inner object without the null or immutable checks the property
		/// setters perform.
		/// </summary>
		public void LinkIdSetId(System.Guid id)
		{
			innerObj.LinkIdSetId(id);
		}
		[Reference()]
		[Index()]
		[SecurityAccessible]
		[DataMember(Name="link")]
		public virtual OdagLink Link
		{
		  get { return innerObj.Link; }
		  set { if (innerObj == null) { innerObj = new InnerOdagLinkUsage(); } if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); } innerObj.Link = value; }
		}
		
		public void SelectionAppIdSetId(System.Guid id)
		{
			innerObj.SelectionAppIdSetId(id);
		}
		[Reference()]
		[Index()]
		[InCondensedAttribute]
		[SecurityAccessible]
		[DataMember(Name="selectionApp")]
		public virtual App SelectionApp
		{
		  get { return innerObj.SelectionApp; }
		  set { if (innerObj == null) { innerObj = new InnerOdagLinkUsage(); } if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); } innerObj.SelectionApp = value; }
		}
		/// <summary>
		/// Gets or sets the SelectionAppOrigName.
		/// </summary>
		[IsOptional]
		[InCondensedAttribute]
		[MaxLength(255)]
		[DataMember(Name="selectionAppOrigName")]
		[DefaultValue("")]
		public virtual String SelectionAppOrigName {
			get { return innerObj.SelectionAppOrigName; }
			set { if (innerObj == null) { innerObj = new InnerOdagLinkUsage(); } if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); } innerObj.SelectionAppOrigName = value; }
		}
		/// <summary>
		/// Gets or sets the OriginalApp.
		/// </summary>
		[Required]
		[InCondensedAttribute]
		[SecurityAccessible]
		[DataMember(Name="originalApp")]
		[DefaultValue(false)]
		public virtual Boolean OriginalApp {
			get { return innerObj.OriginalApp; }
			set { if (innerObj == null) { innerObj = new InnerOdagLinkUsage(); } if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); } innerObj.OriginalApp = value; }
		}
		/// <summary>
		/// Gets or sets the LoadScriptHash.
		/// </summary>
		[IsOptional]
		[DataMember(Name="loadScriptHash")]
		[DefaultValue(0)]
		public virtual Int64 LoadScriptHash {
			get { return innerObj.LoadScriptHash; }
			set { if (innerObj == null) { innerObj = new InnerOdagLinkUsage(); } if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); } innerObj.LoadScriptHash = value; }
		}
		/// <summary>
		/// create instance of object
		/// </summary>
		public OdagLinkUsage() : base()
		{
			// Defaults match the DefaultValue attributes, except the dates use
			// DateTimeUtilities.SQLMinValue rather than DateTime.MinValue.
			innerObj = new InnerOdagLinkUsage();
			this.ID = default(Guid);
			this.CreatedDate = DateTimeUtilities.SQLMinValue;
			this.ModifiedDate = DateTimeUtilities.SQLMinValue;
			this.ModifiedByUserName = "";
			this.SelectionAppOrigName = "";
			this.OriginalApp = false;
			this.LoadScriptHash = 0L;
		}
		/// <summary>
		/// create instance from existing repository object
		/// </summary>
		public OdagLinkUsage(IRepositoryObject repositoryObject) : this(false)
		{
			// Chains through this(false) so Init runs before the base Copy fills this instance
			// from the source.
			Copy(repositoryObject, this);
		}
		public OdagLinkUsage(bool populateExtensively) : this()
		{
			// Init is empty in this class, so the call has no effect here.
			this.Init(false);
			if (populateExtensively)
			{
				// Empty reference objects let code that dereferences Link or SelectionApp, such as
				// GetKeyAsUniqueString, run on a fresh instance.
				this.Link = new OdagLink();
				this.SelectionApp = new App();
			}
		}

		public void CopyFrom(OdagLinkUsage source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
			// Writes into this instance; true maps to depth -1, which decrements to -2, -3 and so
			// on and never reaches the 0 stop, while false maps to 0.
			source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
		}

		public OdagLinkUsage GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
			return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
		}

		public OdagLinkUsage GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
		{
			return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth, null);
		}

		/// <summary>
		/// With refDepth 1, Link is copied through OdagLink.GetScalarCopy at refDepth 0, so the
		/// copy's own references end up null; the one instanceCache is passed down every level so
		/// all GetOrAdd calls share it.
		/// </summary>
		internal OdagLinkUsage GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, OdagLinkUsage target = null)
		{
			OdagLinkUsage newObj = target ?? new OdagLinkUsage();
			if(includeStandardProperties)
			{
				newObj.ID = this.ID;
				newObj.CreatedDate = this.CreatedDate;
				newObj.ModifiedDate = this.ModifiedDate;
				newObj.ModifiedByUserName = this.ModifiedByUserName;
			}
			newObj.SelectionAppOrigName = this.SelectionAppOrigName;
			newObj.OriginalApp = this.OriginalApp;
			newObj.LoadScriptHash = this.LoadScriptHash;
			// At refDepth 0 the references are set to null even on a supplied target, so CopyFrom
			// without references clears the target's Link and SelectionApp. A null source
			// reference yields null through the ?. operator.
			newObj.Link = refDepth == 0 ? null : instanceCache.GetOrAdd<OdagLink>(this.Link, dst => this.Link?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth-1, childDepth, dst));
			newObj.SelectionApp = refDepth == 0 ? null : instanceCache.GetOrAdd<App>(this.SelectionApp, dst => this.SelectionApp?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth-1, childDepth, dst));
			
			return newObj;
		}

		/// <summary>
		/// Gets a copy of all properties, sharing the referenced objects.
		/// </summary>
		public OdagLinkUsage GetFullCopy()
		{
			// The object initializer runs after the default constructor, overwriting its defaults;
			// Link, SelectionApp and Privileges are the same instances as the source's.
			return new OdagLinkUsage {
				ID = this.ID,
				CreatedDate = this.CreatedDate,
				ModifiedDate = this.ModifiedDate,
				ModifiedByUserName = this.ModifiedByUserName,
				Link = this.Link,
				SelectionApp = this.SelectionApp,
				SelectionAppOrigName = this.SelectionAppOrigName,
				OriginalApp = this.OriginalApp,
				LoadScriptHash = this.LoadScriptHash,
				Privileges = this.Privileges,
			};
		}

		public OdagLinkUsage ToImmutable(global::Repository.Domain.Model.Interfaces.ICachedEntity cache, bool includeNavigational = true)
		{
		    // An already immutable instance is returned as is, with no new cache assigned.
		    if (innerObj.Immutable)
				return this;

			// A cache must come from the argument or from this object; the argument wins when both
			// exist.
			if (cache == null && this._cache == null)
				throw InMemoryMissingCacheObjectException("OdagLinkUsage");

			// The constructor's inner object is discarded right away so the target starts from a
			// fresh one that receives the chosen cache.
			OdagLinkUsage target = new OdagLinkUsage();
						target.innerObj = new InnerOdagLinkUsage();
			target.innerObj._cache = cache ?? _cache;
			// These go through the property setters, which works only because the target's inner
			// object is still mutable at this point.
			target.ID = this.ID;
			target.CreatedDate = this.CreatedDate;
			target.ModifiedDate = this.ModifiedDate;
			target.ModifiedByUserName = this.ModifiedByUserName;
			
			if (innerObj.Immutable == false)
			{
				// References are stored only as IDs; a null Link leaves LinkId at whatever the new
				// inner object holds.
				if (this.Link != null)
					target.innerObj.LinkId = this.Link.ID;
			}
			else
			{
				target.innerObj.LinkId = this.innerObj.LinkId;
			}
			
			if (innerObj.Immutable == false)
			{
				if (this.SelectionApp != null)
					target.innerObj.SelectionAppId = this.SelectionApp.ID;
			}
			else
			{
				target.innerObj.SelectionAppId = this.innerObj.SelectionAppId;
			}
			
			// Written to the inner object directly rather than through the setters.
			target.innerObj.SelectionAppOrigName = this.SelectionAppOrigName;
			target.innerObj.OriginalApp = this.OriginalApp;
			target.innerObj.LoadScriptHash = this.LoadScriptHash;

			// Set last, since setters called on the target after this would swap it back to a
			// mutable inner object.
			target.innerObj.Immutable = true;
			return target;
		}
		public OdagLinkUsage ToMutable()
		{
			// Mutable instances return themselves; otherwise a new wrapper takes the inner
			// object's mutable form.
			return (innerObj.Immutable) ? new OdagLinkUsage { innerObj = this.innerObj.ToMutable() } : this;
		}
		public OdagLinkUsage GetCopyFromCache() {
			// The new wrapper shares this inner object, so while that object is mutable, writes
			// through either wrapper show in both.
			return new OdagLinkUsage { innerObj = this.innerObj };
		}
		
		public void CopyNavigationalProperties(object source)
		{
			if (source != null)
			{
				OdagLinkUsage local = (OdagLinkUsage)source;
			}
		}
		
		public void SyncRelatedCache(global::Repository.Domain.Model.Interfaces.SyncActionType syncActionType)
		{
			// Checks run in order: the object must be immutable, then it must have a cache; beyond
			// these checks nothing is done.
			if (innerObj.Immutable == false) throw new Exception("Invalid operation. SyncRelatedCache for OdagLinkUsage is only for cached objects.");
			if (this._cache == null) throw new Exception("Object not in cache.");
		}
		public void CacheChildRelation(object entityObject, global::Repository.Domain.Model.Interfaces.ICachedEntity cache, global::Repository.Domain.Model.Interfaces.SyncActionType syncActionType, object dbObject)
		{
		}
		/// <summary>
        /// Returns the related object ID for the given property. Returns Guid.Empty if the relation does not exist
        /// </summary>
        /// <param name="propertyName">Name of the property whose object's ID is going to be returned</param>
		public override Guid GetRelatedObjectID(String propertyName)
		{
			// Names match case-sensitively; an unknown name or a null reference falls through to
			// Guid.Empty.
			switch(propertyName) {
			case "Link":
				if (this.Link != null)
					return this.Link.ID;
				break;
		
			case "SelectionApp":
				if (this.SelectionApp != null)
					return this.SelectionApp.ID;
				break;
			}
			return Guid.Empty;
		}
	
	    /// <summary>
        /// Returns the ID and Type of the parent object used directly to define access rights
        /// </summary>
		public override List<Tuple<System.Type, Guid>> GetSecurityRelatedEntities()
		{
			// Yields zero, one or two entries, Link before SelectionApp, skipping null references.
			List<Tuple<System.Type, Guid>> ret = new List<Tuple<System.Type, Guid>>();
					
			if (this.Link != null) {
				ret.Add(new Tuple<System.Type, Guid>(typeof(OdagLink), this.Link.ID));
			}
			
			if (this.SelectionApp != null) {
				ret.Add(new Tuple<System.Type, Guid>(typeof(App), this.SelectionApp.ID));
			}
					
			return ret;
		}
		public override IDictionary<String, String> GetPropertyValues()
		{
			// Dates use a fixed pattern, so for example noon on 5 March 2020 becomes
			// 20200305T120000.000000; null strings and missing references become empty strings,
			// and booleans give "True" or "False".
			IDictionary<String, String> ret = new Dictionary<String, String>();
			ret.Add("ID", this.ID.ToString());
			ret.Add("CreatedDate", this.CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			ret.Add("ModifiedDate", this.ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			ret.Add("ModifiedByUserName", this.ModifiedByUserName == null ? String.Empty : this.ModifiedByUserName);
			ret.Add("SelectionAppOrigName", this.SelectionAppOrigName == null ? String.Empty : this.SelectionAppOrigName);
			ret.Add("OriginalApp", this.OriginalApp.ToString());
			ret.Add("LoadScriptHash", this.LoadScriptHash.ToString());
			ret.Add("Link.ID", this.Link != null ? this.Link.ID.ToString() : String.Empty);
			ret.Add("SelectionApp.ID", this.SelectionApp != null ? this.SelectionApp.ID.ToString() : String.Empty);
						return ret;
		}

		/// <summary>
        /// Get the ID of a 1-to-1 relation. If it is not set, Guid.Empty is returned.
        /// </summary>
        /// <param name="referenceName">Name of the 1-to-1 relation whose parent object's ID is going to be returned.</param>
		public override Guid GetSingleReferenceID(String referenceName)
		{
		    // Matching is case-sensitive; a null referenceName throws NullReferenceException.
		    if (referenceName.Equals("Link") && this.Link != null)
				return this.Link.ID;
			if (referenceName.Equals("SelectionApp") && this.SelectionApp != null)
				return this.SelectionApp.ID;
			return Guid.Empty;
		}

		/// <summary>
        /// Method to initialize object defaults and optional 1-1 relation instances
        /// </summary>
        /// <param name="initOptional">Indicates if optional 1-to-1 relations are initialized too.</param>
		public override void Init(bool initOptional)
		{
		}
		/// <summary>
		/// Determines object value equality.
		/// </summary>
		public override Boolean Equals(object obj)
		{
			// Besides base.Equals, only the three non-standard scalars are compared; Link and
			// SelectionApp are not compared here.
			OdagLinkUsage objectToCompare = obj as OdagLinkUsage;
			return objectToCompare != null
				&& base.Equals(objectToCompare)
			    && (this.SelectionAppOrigName == null ? objectToCompare.SelectionAppOrigName == null : this.SelectionAppOrigName.Equals(objectToCompare.SelectionAppOrigName))
				&& this.OriginalApp.Equals(objectToCompare.OriginalApp)
				&& this.LoadScriptHash.Equals(objectToCompare.LoadScriptHash)
			;
		}
		/// <summary>
		/// Overload for hashing purposes.
		/// </summary>
		public override Int32 GetHashCode()
		{
			// Multiplication binds tighter than XOR, so each field hash is multiplied by 397
			// before being XORed; OriginalApp true contributes 1 * 397.
			return base.GetHashCode()
			    ^ (this.SelectionAppOrigName != null ? this.SelectionAppOrigName.GetHashCode() : 0) * 397
				^ this.OriginalApp.GetHashCode() * 397
				^ this.LoadScriptHash.GetHashCode() * 397
			;
		}

		/// <summary>
		/// Validation interface implementation
		/// </summary>
		public bool Validate(IValidator<OdagLinkUsage> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
		{
			// A missing validator fails before any rule runs.
			if (validator == null) {
				throw new ArgumentNullException("validator");
			}

			return validator.IsValid(this, operation, out brokenRules);
		}
		/// <summary>
		/// These overrides only delegate to the base implementations.
		/// </summary>
		public override void Identify()
		{
			base.Identify();
		}
		public override void ModifyDate(System.DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
		{
			base.ModifyDate(modifyDate, modifyDateFlag);
		}
		public override void ModifyUserName(String modifiedByUserName)
		{
			base.ModifyUserName(modifiedByUserName);
		}
		public Expression<Func<OdagLinkUsage, bool>> GetKeyExpression()
		{
					    // this.Link.ID and this.SelectionApp.ID are read when the expression is
					    // evaluated or translated, not when it is built, so this object's
					    // references must be set by then or a NullReferenceException follows.
					    return x => x.Link != null && x.Link.ID == this.Link.ID && x.SelectionApp != null && x.SelectionApp.ID == this.SelectionApp.ID;
		}
		public string GetKeyAsUniqueString()
		{
			// Both references must be non-null; for IDs A and B the result is A, then "\n\t\n",
			// then B, then "\n\t\n".
			return this.Link.ID.ToString() + "\n\t\n" + this.SelectionApp.ID.ToString() + "\n\t\n";
		}
		void global::Repository.Domain.Model.Interfaces.IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
		{
		    // Lower-casing makes this match case-insensitive, unlike GetRelatedObjectID; unknown
		    // names are ignored and a value of the wrong type throws InvalidCastException.
		    switch(propertyName.ToLower(System.Globalization.CultureInfo.InvariantCulture))
			{
				case "link": this.Link = (OdagLink)singleChildOrRef; break;
				case "selectionapp": this.SelectionApp = (App)singleChildOrRef; break;
				default : break;
			}
		}
	}
}
