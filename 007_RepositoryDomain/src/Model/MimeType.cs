/*
 * Defines a mime type entity whose public properties are thin wrappers over a private inner object
 * that holds all of its state and can be flagged immutable. Setters work copy-on-write: when the
 * inner object is immutable, they swap in the mutable copy returned by its ToMutable before
 * assigning. ToImmutable builds a cached snapshot that keeps related file extensions only as IDs.
 * ToMutable and GetCopyFromCache wrap or re-wrap the inner object, and the GetScalarCopy overloads
 * copy scalar values into a new or given instance. Equality, hashing and the string property map
 * are built from the same scalar fields.
 */
using Repository.Domain.Attributes;
using Repository.Domain.Exceptions;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Util;
using Repository.Domain.Validation;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Garvovex.Sense.ExtendedFramework.Extensions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Runtime.Serialization;

namespace Repository.Domain.Model
{
	/// <summary>MimeType</summary>
	[DataContract]
	[Resource(Name = "MimeType", FullName = "MimeType", Operations = (Operations.All))]
	[AllowedSecurityActions(15L)]
	public class MimeType : AbstractRepositoryRootObject, ICopyable<MimeType>, IValidatable<MimeType>, IRebuildableEntity
	{

		/// <summary>
		/// ID
		/// <para>unique identity for an instance of a concept. May be system assigned and guaranteed unique or may be explictly assigned. May be immutable or mutable depending upon use. May be hierarchical. The only thing guaranteed is uniqueness.</para>
		/// </summary>
		[Key]
		[InCondensed]
		[DataMember(Name = "id")]
		[StandardProperty]
		public override Guid ID 
		{ 
			get { return innerObj.ID; }
			set {
				// Creates the inner object if it is missing. If the inner object is immutable,
				// this wrapper switches to the object returned by ToMutable and leaves the old one
				// in place for any other wrapper that still holds it.
				if (innerObj == null) innerObj = new InnerMimeType();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
				innerObj.ID = value;
			}
		}

		/// <summary>
		/// CreatedDate
		/// <para>The date the entity was created. Must have an assigned date value even if the object is transient</para>
		/// </summary>
		[Required]
		[DataMember(Name = "createdDate")]
		[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		[StandardProperty]
		public override DateTime CreatedDate 
		{ 
			get { return innerObj.CreatedDate; }
			set {
				if (innerObj == null) innerObj = new InnerMimeType();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
				innerObj.CreatedDate = value;
			}
		}

		/// <summary>
		/// ModifiedDate
		/// <para>The date of the last modification of the object. Must have an assigned date value even if the entity is a transient entity</para>
		/// </summary>
		[Required]
		[DataMember(Name = "modifiedDate")]
		[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		[StandardProperty]
		public override DateTime ModifiedDate 
		{ 
			get { return innerObj.ModifiedDate; }
			set {
				if (innerObj == null) innerObj = new InnerMimeType();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
				innerObj.ModifiedDate = value;
			}
		}

		/// <summary>
		/// ModifiedByUserName
		/// <para>User who made the last change to this entity. Must be an assigned value even for transient objects.</para>
		/// </summary>
		[Required]
		[MaxLength]
		[DataMember(Name = "modifiedByUserName")]
		[DefaultValue("")]
		[StandardProperty]
		public override String ModifiedByUserName 
		{ 
			get { return innerObj.ModifiedByUserName; }
			set {
				if (innerObj == null) innerObj = new InnerMimeType();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
				innerObj.ModifiedByUserName = value;
			}
		}

		/// <summary>
		/// Mime
		/// <para>List of mime-types and the corresponding file extensions that the system utilizes.</para>
		/// </summary>
		[Required]
		[MaxLength]
		[DataMember(Name = "mime")]
		[InCondensed]
		[DefaultValue("")]
		public virtual String Mime 
		{ 
			get { return innerObj.Mime; }
			set {
				if (innerObj == null) innerObj = new InnerMimeType();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
				innerObj.Mime = value;
			}
		}

		/// <summary>
		/// Extensions
		/// </summary>
		[NotMapped]
		[IsOptional]
		[MaxLength]
		[DataMember(Name = "extensions")]
		[InCondensed]
		[DefaultValue("")]
		public virtual String Extensions 
		{ 
			get { return innerObj.Extensions; }
			// Unlike the other setters, this writes straight to the current inner object without
			// creating it or switching to a mutable copy.
			set { innerObj.Extensions = value; }
		}

		/// <summary>
		/// AdditionalHeaders
		/// <para>Additional headers to be added to the given Mime-Type.</para>
		/// </summary>
		[IsOptional]
		[MaxLength]
		[DataMember(Name = "additionalHeaders")]
		[InCondensed]
		[DefaultValue("")]
		public virtual String AdditionalHeaders 
		{ 
			get { return innerObj.AdditionalHeaders; }
			set {
				if (innerObj == null) innerObj = new InnerMimeType();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
				innerObj.AdditionalHeaders = value;
			}
		}

		/// <summary>
		/// Binary
		/// </summary>
		[IsOptional]
		[DataMember(Name = "binary")]
		[InCondensed]
		[DefaultValue(false)]
		public virtual Boolean Binary 
		{ 
			get { return innerObj.Binary; }
			set {
				if (innerObj == null) innerObj = new InnerMimeType();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
				innerObj.Binary = value;
			}
		}

		/// <summary>
		/// Holds every property value, the cache link and the immutable flag; the wrapper itself
		/// keeps no other state.
		/// </summary>
		private InnerMimeType innerObj;
		private ICachedEntity _cache
		{
			get { return innerObj._cache; }
			set { innerObj._cache = value; }
		}

		[Navigational]
		public virtual List<FileExtension> FileExtensions 
		{ 
			get { return innerObj.FileExtensions; }
			set {
				if (innerObj == null) innerObj = new InnerMimeType();
				if (innerObj.Immutable) innerObj = innerObj.ToMutable();
				innerObj.FileExtensions = value;
			}
		}
		/// <summary>
		/// Passes straight to the inner object, without the copy-on-write step the property setters
		/// use.
		/// </summary>
		public void FileExtensionsIdsAddId(Guid id) {
			innerObj.FileExtensionsIdsAddId(id);
		}
		public void FileExtensionsIdsDeleteId(Guid id) {
			innerObj.FileExtensionsIdsDeleteId(id);
		}

		/// <summary>
		/// Each value goes through its setter, so the inner object is mutable and every field
		/// starts at its declared default, with an empty list rather than null for FileExtensions.
		/// </summary>
		public MimeType() {
			innerObj = new InnerMimeType();
			ID = default(Guid);
			CreatedDate = DateTimeUtilities.SQLMinValue;
			ModifiedDate = DateTimeUtilities.SQLMinValue;
			ModifiedByUserName = "";
			Mime = "";
			Extensions = "";
			AdditionalHeaders = "";
			Binary = false;
			FileExtensions = new List<FileExtension>();
		}

		/// <summary>
		/// Runs this(false), which runs the parameterless constructor and then Init(false), a no-op
		/// for this type, before base.Copy fills values from repositoryObject.
		/// </summary>
		public MimeType(IRepositoryObject repositoryObject) : this(false) {
			base.Copy(repositoryObject, this);
		}

		public MimeType(bool populateExtensively) : this() {
			Init(false);
		}

        #region ICopyable

		public void CopyFrom(MimeType source, bool includeStandardProperties = false, bool includeRefsAndChildren = false) {
			// True maps both depths to -1 and false maps them to 0. The GetScalarCopy shown here
			// reads neither the depths nor the cache, and it writes into this instance as the
			// target.
			source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
		}

		public MimeType GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false) {
			return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
		}

		public MimeType GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth) {
			return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth, null);
		}

		internal MimeType GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, MimeType target = null) {
			// Standard properties are copied only on request, and FileExtensions is always reset
			// to a new empty list, so a scalar copy never shares or carries the source's related
			// items.
			MimeType f = target ?? new MimeType();
			if (includeStandardProperties) {
				f.ID = ID;
				f.CreatedDate = CreatedDate;
				f.ModifiedDate = ModifiedDate;
				f.ModifiedByUserName = ModifiedByUserName;
			}
			f.Mime = Mime;
			f.Extensions = Extensions;
			f.AdditionalHeaders = AdditionalHeaders;
			f.Binary = Binary;
			f.FileExtensions = new List<FileExtension>();
			return f;
		}

		public MimeType GetFullCopy() {
			// Also copies the standard properties and Privileges, and assigns the same
			// FileExtensions list reference, so adding to the copy's list changes the source's
			// list too.
			return new MimeType {
				ID = ID,
				CreatedDate = CreatedDate,
				ModifiedDate = ModifiedDate,
				ModifiedByUserName = ModifiedByUserName,
				Mime = Mime,
				Extensions = Extensions,
				AdditionalHeaders = AdditionalHeaders,
				Binary = Binary,
				FileExtensions = FileExtensions,
				Privileges = Privileges
			};
		}

		public MimeType ToImmutable(ICachedEntity cache, bool includeNavigational = true) {
			// An already immutable instance is returned as is. A cache passed in wins over the
			// existing one, and having neither throws.
			if (innerObj.Immutable) return this;
			if (cache == null && _cache == null) throw InMemoryMissingCacheObjectException("MimeType");
			MimeType f = new MimeType();
			f.innerObj = new InnerMimeType();
			f.innerObj._cache = cache ?? _cache;
			// The public setters are usable here only because the new inner object is still
			// mutable; had the flag been set earlier, each setter would swap in a mutable copy.
			f.ID = ID;
			f.CreatedDate = CreatedDate;
			f.ModifiedDate = ModifiedDate;
			f.ModifiedByUserName = ModifiedByUserName;
			f.innerObj.Mime = Mime;
			f.innerObj.AdditionalHeaders = AdditionalHeaders;
			f.innerObj.Binary = Binary;
			// Related entities are kept only as IDs. With includeNavigational false, the ID list
			// is empty rather than null.
			f.innerObj.FileExtensionsIds = new List<Guid>();
			if (includeNavigational) {
				if (FileExtensions != null) {
					f.innerObj.FileExtensionsIds.AddRange(FileExtensions.Select(x => x.ID));
				}
			}
			// Set last so none of the assignments above trigger the copy-on-write path.
			f.innerObj.Immutable = true;
			return f;
		}

		public MimeType ToMutable() {
			// A mutable instance returns itself; otherwise a new wrapper holds the mutable form of
			// the inner object.
			if (!innerObj.Immutable) return this;
			return new MimeType { innerObj = innerObj.ToMutable() };
		}

		public MimeType GetCopyFromCache() {
			// The new wrapper shares the same inner object. A setter on it swaps only its own
			// inner object when that object is immutable.
			return new MimeType { innerObj = innerObj };
		}

		public void CopyNavigationalProperties(object source) {
			if (source != null) {
				MimeType f = (MimeType)source;
				// A null source is ignored, and a source of another type makes the cast throw. The
				// list reference is shared, not copied.
				FileExtensions = f.FileExtensions;
			}
		}

		public void SyncRelatedCache(SyncActionType syncActionType) {
			// Only enforces that this is an immutable, cached instance; beyond these checks, it
			// does nothing for this type.
			if (!innerObj.Immutable) throw new Exception("Invalid operation. SyncRelatedCache for MimeType is only for cached objects.");
			if (_cache == null) throw new Exception("Object not in cache.");
		}

		public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject) {
		}

		/// <summary>
		/// This method checks to see if this entity is mutable. If it is, no problem but if it is not an InvalidOperationException is thrown.
		/// </summary>
		/// <exception cref="InvalidOperationException">Thrown if this entity is immutable.</exception>
		public void CheckIsMutable() {
			if (innerObj.Immutable) throw new InvalidOperationException("Immutable object is not abled to be updated.");
		}

		#endregion ICopyable

		public override Guid GetRelatedObjectID(string propertyName) {
			// This type has no single references, so every property name yields Guid.Empty.
			return Guid.Empty;
		}

		public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities() {
			return new List<Tuple<Type, Guid>>();
		}

		public override IDictionary<string, string> GetPropertyValues() {
			// Dates are written as year, month and day, a literal T, then hours, minutes and
			// seconds, a dot and six fractional digits. Null strings become empty, Binary becomes
			// "True" or "False", and Extensions and FileExtensions are left out.
			Dictionary<string, string> t = new Dictionary<string, string>();
			t.Add("ID", ID.ToString());
			t.Add("CreatedDate", CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			t.Add("ModifiedDate", ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			t.Add("ModifiedByUserName", ModifiedByUserName ?? string.Empty);
			t.Add("Mime", Mime ?? string.Empty);
			t.Add("AdditionalHeaders", AdditionalHeaders ?? string.Empty);
			t.Add("Binary", Binary.ToString());
			return t;
		}

		public override Guid GetSingleReferenceID(string referenceName) {
			return Guid.Empty;
		}

		public override void Init(bool initOptional) {
		}

		public override bool Equals(object obj) {
			MimeType f = obj as MimeType;
			// The string comparisons are ordinal and case-sensitive, so "text/html" and
			// "Text/HTML" differ, and a null value matches only null. FileExtensions is not
			// compared.
			return f != null && base.Equals(f)
				&& (Mime == null ? f.Mime == null : Mime.Equals(f.Mime))
				&& (Extensions == null ? f.Extensions == null : Extensions.Equals(f.Extensions))
				&& (AdditionalHeaders == null ? f.AdditionalHeaders == null : AdditionalHeaders.Equals(f.AdditionalHeaders))
				&& Binary.Equals(f.Binary);
		}

		public override int GetHashCode() {
			// Multiplication binds tighter than XOR, so each term is multiplied by 397 before the
			// terms are combined; Binary true adds 1 * 397 = 397, and false adds 0.
			return base.GetHashCode()
				^ (Mime != null ? Mime.GetHashCode() : 0) * 397
				^ (Extensions != null ? Extensions.GetHashCode() : 0) * 397
				^ (AdditionalHeaders != null ? AdditionalHeaders.GetHashCode() : 0) * 397
				^ Binary.GetHashCode() * 397;
		}

		public bool Validate(IValidator<MimeType> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules) {
			// Validation is left entirely to the given validator, which also supplies the broken
			// rules.
			if (validator == null) throw new ArgumentNullException("validator");
			return validator.IsValid(this, operation, out brokenRules);
		}

		public override void Identify() {
			base.Identify();
		}

		public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate) {
			base.ModifyDate(modifyDate, modifyDateFlag);
		}

		public override void ModifyUserName(string modifiedByUserName) {
			base.ModifyUserName(modifiedByUserName);
		}

		/// <summary>
		/// This type has no single child or reference properties, so nothing is set.
		/// </summary>
		void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef) {
		}
	}
}
