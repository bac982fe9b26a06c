/*
 * Holds a file reference record (location, size, hash, sync direction and file type) plus four
 * related-object collections, in writable or immutable form as chosen by the Immutable flag. In
 * writable form the properties use their backing fields. In immutable form every setter throws,
 * and each collection getter resolves its Guid list through _cache while holding a lock on that
 * list. Ids are added and removed only through the AddId/DeleteId pairs, which skip duplicates and
 * missing entries. ToMutable produces a writable copy when one is needed.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Xml.Serialization;

using Garvovex.RulesEngine;
using Repository.Domain;



namespace Repository.Domain.Model {
	public class InnerFileReference : AbstractRepositoryRootObject {
		public bool Immutable;
		public global::Repository.Domain.Model.Interfaces.ICachedEntity _cache;
		public Guid _id;
		public DateTime _createdDate;
		public DateTime _modifiedDate;
		public String _modifiedByUserName;
		public String _location;
		public long _size;
		public string _hash;
		public SyncDirectionEnum _syncDirection;
		public FileTypeEnum _fileType;

		public List<AppDataSegment> _AppDataSegments;
		/// <summary>
		/// The Id lists are never created in this class, so they must be assigned before any AddId,
		/// DeleteId or immutable getter locks on them.
		/// </summary>
		public IList<Guid> AppDataSegmentsIds;
		public List<AppInternal> _AppInternals;
		public IList<Guid> AppInternalsIds;
		public List<AppObject> _AppObjects;
		public IList<Guid> AppObjectsIds;
		public List<StaticContentReference> _StaticContentReferences;
		public IList<Guid> StaticContentReferencesIds;
		/// <summary>
		/// Each setter below throws the exception that InMemorySetException builds when Immutable
		/// is true, and otherwise stores the value.
		/// </summary>
		public override Guid ID {
			get { return _id; }
			set {
				if (Immutable)
				throw InMemorySetException("FileReference", "id");
				_id = value;
			}
		}
		public override DateTime CreatedDate {
			get { return _createdDate; }
			set {
				if (Immutable)
				throw InMemorySetException("FileReference", "createdDate");
				_createdDate = value;
			}
		}
		public override DateTime ModifiedDate {
			get { return _modifiedDate; }
			set {
				if (Immutable)
				throw InMemorySetException("FileReference", "modifiedDate");
				_modifiedDate = value;
			}
		}
		public override String ModifiedByUserName {
			get { return _modifiedByUserName; }
			set {
				if (Immutable)
				throw InMemorySetException("FileReference", "modifiedByUserName");
				_modifiedByUserName = value;
			}
		}
		public virtual String Location {
			get { return _location; }
			set {
				if (Immutable)
				throw InMemorySetException("FileReference", "location");
				_location = value;
			}
		}
		public virtual long Size {
			get { return _size; }
			set {
				if (Immutable)
				throw InMemorySetException("FileReference", "size");
				_size = value;
			}
		}
		public virtual string Hash {
			get { return _hash; }
			set {
				if (Immutable)
				throw InMemorySetException("FileReference", "hash");
				_hash = value;
			}
		}
		public virtual SyncDirectionEnum SyncDirection {
			get { return _syncDirection; }
			set {
				if (Immutable)
				throw InMemorySetException("FileReference", "syncDirection");
				_syncDirection = value;
			}
		}
		public virtual FileTypeEnum FileType {
			get { return _fileType; }
			set {
				if (Immutable)
				throw InMemorySetException("FileReference", "fileType");
				_fileType = value;
			}
		}

		/// <summary>
		/// When immutable, the cache is queried on every read, so two reads can return different
		/// list instances. When mutable, the backing field is returned, and it stays null until
		/// something assigns it.
		/// </summary>
		public virtual List<AppDataSegment> AppDataSegments {
			get {
				List<AppDataSegment> result;
				if (Immutable) {
					lock (AppDataSegmentsIds) {
						result = _cache.Get<AppDataSegment>(AppDataSegmentsIds);
					}
					return result;
				}
				return _AppDataSegments;

			}
			set {
				if (Immutable)
					throw InMemorySetException("FileReference", "AppDataSegments");
				_AppDataSegments = value;
			}
		}

		/// <summary>
		/// Does nothing if the id is already present. The check and the add run under one lock, so
		/// concurrent callers cannot create a duplicate.
		/// </summary>
		public void AppDataSegmentsIdsAddId(Guid id)
		{
			lock (AppDataSegmentsIds) {
				if (!AppDataSegmentsIds.Contains(id)) {
					AppDataSegmentsIds.Add(id);
				}
			}
		}

		/// <summary>
		/// A missing id is ignored, so deleting twice is harmless.
		/// </summary>
		public void AppDataSegmentsIdsDeleteId(Guid id)
		{
			lock (AppDataSegmentsIds) {
				if (AppDataSegmentsIds.Contains(id)) {
					AppDataSegmentsIds.Remove(id);
				}
			}
		}

		public virtual List<AppInternal> AppInternals {
			get {
				List<AppInternal> result;
				if (Immutable) {
					lock (AppInternalsIds) {
						result = _cache.Get<AppInternal>(AppInternalsIds);
					}
					return result;
				}
				return _AppInternals;

			}
			set {
				if (Immutable)
					throw InMemorySetException("FileReference", "AppInternals");
				_AppInternals = value;
			}
		}

		public void AppInternalsIdsAddId(Guid id)
		{
			lock (AppInternalsIds) {
				if (!AppInternalsIds.Contains(id)) {
					AppInternalsIds.Add(id);
				}
			}
		}

		public void AppInternalsIdsDeleteId(Guid id)
		{
			lock (AppInternalsIds) {
				if (AppInternalsIds.Contains(id)) {
					AppInternalsIds.Remove(id);
				}
			}
		}

		public virtual List<AppObject> AppObjects {
			get {
				List<AppObject> result;
				if (Immutable) {
					lock (AppObjectsIds) {
						result = _cache.Get<AppObject>(AppObjectsIds);
					}
					return result;
				}
				return _AppObjects;

			}
			set {
				if (Immutable)
					throw InMemorySetException("FileReference", "AppObjects");
				_AppObjects = value;
			}
		}

		public void AppObjectsIdsAddId(Guid id)
		{
			lock (AppObjectsIds) {
				if (!AppObjectsIds.Contains(id)) {
					AppObjectsIds.Add(id);
				}
			}
		}

		public void AppObjectsIdsDeleteId(Guid id)
		{
			lock (AppObjectsIds) {
				if (AppObjectsIds.Contains(id)) {
					AppObjectsIds.Remove(id);
				}
			}
		}

		public virtual List<StaticContentReference> StaticContentReferences {
			get {
				List<StaticContentReference> result;
				if (Immutable) {
					lock (StaticContentReferencesIds) {
						result = _cache.Get<StaticContentReference>(StaticContentReferencesIds);
					}
					return result;
				}
				return _StaticContentReferences;

			}
			set {
				if (Immutable)
					throw InMemorySetException("FileReference", "StaticContentReferences");
				_StaticContentReferences = value;
			}
		}

		public void StaticContentReferencesIdsAddId(Guid id)
		{
			lock (StaticContentReferencesIds) {
				if (!StaticContentReferencesIds.Contains(id)) {
					StaticContentReferencesIds.Add(id);
				}
			}
		}

		public void StaticContentReferencesIdsDeleteId(Guid id)
		{
			lock (StaticContentReferencesIds) {
				if (StaticContentReferencesIds.Contains(id)) {
					StaticContentReferencesIds.Remove(id);
				}
			}
		}

		/// <summary>
		/// Size starts at -1 and SyncDirection at BiDirectional. FileType is not set here and keeps
		/// its enum default, and none of the collections or Id lists are created.
		/// </summary>
		public InnerFileReference() {
			_id = default(Guid);
			_createdDate = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
			_modifiedDate = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
			_modifiedByUserName = "";
			_location = "";
			_size = -1L;
			_hash = "";
			_syncDirection = SyncDirectionEnum.BiDirectional;

		}
		public InnerFileReference ToMutable() {
			// A writable instance is handed back unchanged, not cloned.
			if (!Immutable) return this;
			// The initializer runs each setter on a new instance whose Immutable is still false,
			// so none of them throws, and Immutable = false comes last. The collections are taken
			// as the cache returns them, with their elements not converted, and the Id lists of
			// the copy stay null.
			var result = new InnerFileReference{
				_cache = _cache,

				ID = ID,
				CreatedDate = CreatedDate,
				ModifiedDate = ModifiedDate,
				ModifiedByUserName = ModifiedByUserName,
				Location = Location,
				Size = Size,
				Hash = Hash,
				SyncDirection = SyncDirection,
				FileType = FileType,
				AppDataSegments = AppDataSegments,
				AppInternals = AppInternals,
				AppObjects = AppObjects,
				StaticContentReferences = StaticContentReferences,
				Privileges = Privileges,
				Immutable = false};
			return result;
		}
		/// <summary>
		/// Returns Guid.Empty whatever property name is passed.
		/// </summary>
		public override Guid GetRelatedObjectID(string propertyName) {
			return Guid.Empty;
		}

		/// <summary>
		/// Each call returns a new empty list.
		/// </summary>
		public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
		{
			return new List<Tuple<Type, Guid>>();
		}
	}
}
