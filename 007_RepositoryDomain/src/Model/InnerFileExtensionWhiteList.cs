/*
 * Holds one whitelist record in one of two modes, chosen by the Immutable flag. While Immutable is
 * false, each property reads and writes its backing field. Once it is true, every setter throws,
 * and each related-object list is rebuilt on every read by passing its Guid list to the shared
 * _cache. Id lists change only through the AddId/DeleteId helpers, which lock the list itself; the
 * cached getters hold the same lock while they resolve. ToMutable turns an immutable instance into
 * a writable copy that holds resolved object lists in place of the Id lists.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Xml.Serialization;

using Garvovex.RulesEngine;
using Repository.Domain;



namespace Repository.Domain.Model {
	public class InnerFileExtensionWhiteList : AbstractRepositoryRootObject {
		public bool Immutable;
		public global::Repository.Domain.Model.Interfaces.ICachedEntity _cache;
		public Guid _id;
		public DateTime _createdDate;
		public DateTime _modifiedDate;
		public String _modifiedByUserName;
		public ContentLibraryType _libraryType;
		public bool _isDefault;
		public bool _modifiedByCustomer;

		/// <summary>
		/// The constructor does not create the Id lists, so they must be assigned before any AddId,
		/// DeleteId or immutable getter runs, because lock on a null reference throws. The list
		/// object itself is the monitor, so assigning a new list while other threads still hold the
		/// old one puts them on different locks.
		/// </summary>
		public IList<Guid> FileExtensionsIds;		public List<FileExtension> _fileExtensions;
		public List<AppContent> _AppContents;
		public IList<Guid> AppContentsIds;
		public List<ContentLibrary> _ContentLibrarys;
		public IList<Guid> ContentLibrarysIds;
		public List<Extension> _Extensions;
		public IList<Guid> ExtensionsIds;
		public List<SharedContent> _SharedContents;
		public IList<Guid> SharedContentsIds;
		/// <summary>
		/// Every property below follows this pattern: when Immutable is set, the setter throws the
		/// exception that InMemorySetException builds from the entity and field names.
		/// </summary>
		public override Guid ID {
			get { return _id; }
			set {
				if (Immutable)
				throw InMemorySetException("FileExtensionWhiteList", "id");
				_id = value;
			}
		}
		public override DateTime CreatedDate {
			get { return _createdDate; }
			set {
				if (Immutable)
				throw InMemorySetException("FileExtensionWhiteList", "createdDate");
				_createdDate = value;
			}
		}
		public override DateTime ModifiedDate {
			get { return _modifiedDate; }
			set {
				if (Immutable)
				throw InMemorySetException("FileExtensionWhiteList", "modifiedDate");
				_modifiedDate = value;
			}
		}
		public override String ModifiedByUserName {
			get { return _modifiedByUserName; }
			set {
				if (Immutable)
				throw InMemorySetException("FileExtensionWhiteList", "modifiedByUserName");
				_modifiedByUserName = value;
			}
		}
		public virtual ContentLibraryType LibraryType {
			get { return _libraryType; }
			set {
				if (Immutable)
				throw InMemorySetException("FileExtensionWhiteList", "libraryType");
				_libraryType = value;
			}
		}
		public virtual bool IsDefault {
			get { return _isDefault; }
			set {
				if (Immutable)
				throw InMemorySetException("FileExtensionWhiteList", "isDefault");
				_isDefault = value;
			}
		}
		public virtual bool ModifiedByCustomer {
			get { return _modifiedByCustomer; }
			set {
				if (Immutable)
				throw InMemorySetException("FileExtensionWhiteList", "modifiedByCustomer");
				_modifiedByCustomer = value;
			}
		}
		/// <summary>
		/// Adds the id only if it is absent, so two calls with the same Guid leave one entry. The
		/// check and the add share one lock, so two threads cannot both insert it.
		/// </summary>
		public void FileExtensionsIdsAddId(Guid id)
		{
			lock (FileExtensionsIds) {
				if (!FileExtensionsIds.Contains(id)) {
					FileExtensionsIds.Add(id);
				}
			}
		}

		/// <summary>
		/// Removing an id that is not present does nothing.
		/// </summary>
		public void FileExtensionsIdsDeleteId(Guid id)
		{
			lock (FileExtensionsIds) {
				if (FileExtensionsIds.Contains(id)) {
					FileExtensionsIds.Remove(id);
				}
			}
		}

		/// <summary>
		/// In immutable mode the list is rebuilt from the cache on each read, under the Id list's
		/// lock so that a concurrent add or delete cannot change it mid-read. In mutable mode the
		/// backing list itself is returned, so callers edit it directly.
		/// </summary>
		public virtual List<FileExtension> FileExtensions {
			get {
				List<FileExtension> result;
				if (Immutable) {
					lock (FileExtensionsIds) {
						result = _cache.Get<FileExtension>(FileExtensionsIds);
					}
					return result;
				}
				return _fileExtensions;

			}
			set {
				if (Immutable)
					throw InMemorySetException("FileExtensionWhiteList", "fileExtensions");
				_fileExtensions = value;
			}
		}

		public virtual List<AppContent> AppContents {
			get {
				List<AppContent> result;
				if (Immutable) {
					lock (AppContentsIds) {
						result = _cache.Get<AppContent>(AppContentsIds);
					}
					return result;
				}
				return _AppContents;

			}
			set {
				if (Immutable)
					throw InMemorySetException("FileExtensionWhiteList", "AppContents");
				_AppContents = value;
			}
		}

		public void AppContentsIdsAddId(Guid id)
		{
			lock (AppContentsIds) {
				if (!AppContentsIds.Contains(id)) {
					AppContentsIds.Add(id);
				}
			}
		}

		public void AppContentsIdsDeleteId(Guid id)
		{
			lock (AppContentsIds) {
				if (AppContentsIds.Contains(id)) {
					AppContentsIds.Remove(id);
				}
			}
		}

		public virtual List<ContentLibrary> ContentLibrarys {
			get {
				List<ContentLibrary> result;
				if (Immutable) {
					lock (ContentLibrarysIds) {
						result = _cache.Get<ContentLibrary>(ContentLibrarysIds);
					}
					return result;
				}
				return _ContentLibrarys;

			}
			set {
				if (Immutable)
					throw InMemorySetException("FileExtensionWhiteList", "ContentLibrarys");
				_ContentLibrarys = value;
			}
		}

		public void ContentLibrarysIdsAddId(Guid id)
		{
			lock (ContentLibrarysIds) {
				if (!ContentLibrarysIds.Contains(id)) {
					ContentLibrarysIds.Add(id);
				}
			}
		}

		public void ContentLibrarysIdsDeleteId(Guid id)
		{
			lock (ContentLibrarysIds) {
				if (ContentLibrarysIds.Contains(id)) {
					ContentLibrarysIds.Remove(id);
				}
			}
		}

		public virtual List<Extension> Extensions {
			get {
				List<Extension> result;
				if (Immutable) {
					lock (ExtensionsIds) {
						result = _cache.Get<Extension>(ExtensionsIds);
					}
					return result;
				}
				return _Extensions;

			}
			set {
				if (Immutable)
					throw InMemorySetException("FileExtensionWhiteList", "Extensions");
				_Extensions = value;
			}
		}

		public void ExtensionsIdsAddId(Guid id)
		{
			lock (ExtensionsIds) {
				if (!ExtensionsIds.Contains(id)) {
					ExtensionsIds.Add(id);
				}
			}
		}

		public void ExtensionsIdsDeleteId(Guid id)
		{
			lock (ExtensionsIds) {
				if (ExtensionsIds.Contains(id)) {
					ExtensionsIds.Remove(id);
				}
			}
		}

		public virtual List<SharedContent> SharedContents {
			get {
				List<SharedContent> result;
				if (Immutable) {
					lock (SharedContentsIds) {
						result = _cache.Get<SharedContent>(SharedContentsIds);
					}
					return result;
				}
				return _SharedContents;

			}
			set {
				if (Immutable)
					throw InMemorySetException("FileExtensionWhiteList", "SharedContents");
				_SharedContents = value;
			}
		}

		public void SharedContentsIdsAddId(Guid id)
		{
			lock (SharedContentsIds) {
				if (!SharedContentsIds.Contains(id)) {
					SharedContentsIds.Add(id);
				}
			}
		}

		public void SharedContentsIdsDeleteId(Guid id)
		{
			lock (SharedContentsIds) {
				if (SharedContentsIds.Contains(id)) {
					SharedContentsIds.Remove(id);
				}
			}
		}

		/// <summary>
		/// Only _fileExtensions gets an empty list here, and ToMutable depends on that when it adds
		/// to it. The other object lists and all Id lists stay null.
		/// </summary>
		public InnerFileExtensionWhiteList() {
			_id = default(Guid);
			_createdDate = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
			_modifiedDate = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
			_modifiedByUserName = "";
			_fileExtensions = new List<FileExtension>();
		}
		public InnerFileExtensionWhiteList ToMutable() {
			// An already mutable instance is returned itself, not copied, so edits to the result
			// change the caller's object.
			if (!Immutable) return this;
			var result = new InnerFileExtensionWhiteList();
			result._cache = _cache;

			// These setters succeed because a new instance starts with Immutable false.
			result.ID = ID;
			result.CreatedDate = CreatedDate;
			result.ModifiedDate = ModifiedDate;
			result.ModifiedByUserName = ModifiedByUserName;
			result.LibraryType = LibraryType;
			result.IsDefault = IsDefault;
			result.ModifiedByCustomer = ModifiedByCustomer;
			// Each FileExtension is resolved from the cache and converted with its own ToMutable,
			// so the copy's elements are writable too.
			foreach (var m in this.FileExtensions) {
				result.FileExtensions.Add(m.ToMutable());
			}
			// These lists are assigned exactly as the cache returns them, with their elements left
			// unconverted. The Id lists are not copied.
			result.AppContents = AppContents;
			result.ContentLibrarys = ContentLibrarys;
			result.Extensions = Extensions;
			result.SharedContents = SharedContents;
			result.Privileges = Privileges;
			result.Immutable = false;
			return result;
		}
		/// <summary>
		/// Returns Guid.Empty for any property name, so no related object is ever reported.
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
