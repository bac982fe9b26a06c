/*
 * Holds one static content reference in a mutable or an immutable mode chosen by the Immutable
 * flag. In mutable mode, the scalar fields and the five collections (Files, AppContents,
 * ContentLibrarys, Extensions and SharedContents) are read and written directly. In immutable
 * mode, every setter throws the exception built by InMemorySetException, and each collection is
 * looked up from _cache by its matching id list on every read. Each id list has duplicate-free add
 * and delete helpers that lock the list, the same lock the getters take. ToMutable builds an
 * editable copy that converts files but passes the other collections through.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Linq;
using Garvovex.Sense.ExtendedFramework;
using System.Linq.Expressions;
using System.Data.Entity;
using System.Data.Entity.Infrastructure.Annotations;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Core.Common.CommandTrees;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using System.Data.Entity.Infrastructure;
using System.Data.SqlClient;
using Newtonsoft.Json;
using Repository.Domain;
using System.ComponentModel.DataAnnotations.Schema;
using Repository.Domain;
using Repository.Domain.Exceptions;
using Garvovex.Sense.UserDirectoryConnector;

namespace Repository.Domain.Model
{
    /// <summary>
    /// Inner class that expose internal properties that are virtualized (and thus has internal references in them which limits mockablity)
    /// </summary>   
public class InnerStaticContentReference : AbstractRepositoryRootObject
{
    //ivars
    public  bool Immutable; public global::Repository.Domain.Model.Interfaces.ICachedEntity _cache; public System.Guid _id; public System.DateTime _createdDate; public System.DateTime _modifiedDate; public string _modifiedByUserName; public global::Repository.Domain.Model.CreationTypeEnum _creationType; public global::Repository.Domain.Model.StaticContentSecurityTypeEnum _staticContentSecurityType; public System.Collections.Generic.IList<System.Guid> FilesIds; public System.Collections.Generic.List<global::Repository.Domain.Model.FileReference> _files; public System.String _dataLocation; public System.Guid _blobId; public System.Int64 _size; public System.String _fileName; public global::Repository.Domain.Model.StaticContentDataTypeEnum _staticContentDataType; public System.String _logicalPath; public System.String _externalPath; public global::Repository.Domain.Model.CachePolicyEnum _cachePolicy; public System.Int64 _serveOptions; public System.Collections.Generic.List<global::Repository.Domain.Model.AppContent> _AppContents; public System.Collections.Generic.IList<System.Guid> AppContentsIds; public System.Collections.Generic.List<global::Repository.Domain.Model.ContentLibrary> _ContentLibrarys; public System.Collections.Generic.IList<System.Guid> ContentLibrarysIds; public System.Collections.Generic.List<global::Repository.Domain.Model.Extension> _Extensions; public System.Collections.Generic.IList<System.Guid> ExtensionsIds; public System.Collections.Generic.List<global::Repository.Domain.Model.SharedContent> _SharedContents; public System.Collections.Generic.IList<System.Guid> SharedContentsIds;
	/// <summary>
/// Gets or sets the  Id of the StaticContentReference. 
/// </summary>
        [System.ComponentModel.DataAnnotations.Key]
        public override  System.Guid ID
        {
            get { return _id; }
            // As in every setter here, the throw is the only guard. The assignment below runs
            // whenever Immutable is false.
            set {
			if (Immutable)
				throw InMemorySetException("StaticContentReference", "id" );
				_id = value; }
        }
	/// <summary>
/// Gets or sets the creation date of the StaticContentReference. 
/// This information is read only 
/// </summary>
        public override  System.DateTime CreatedDate
        {
            get { return _createdDate; }
            set {
			if (Immutable)
				throw InMemorySetException("StaticContentReference", "createdDate" );
				_createdDate = value; }
        }
	/// <summary>
/// Gets or sets the value that holds information about when the  StaticContentReference instance was last changed
/// </summary>
        public override  System.DateTime ModifiedDate
        {
            get { return _modifiedDate; }
            set {
			if (Immutable)
				throw InMemorySetException("StaticContentReference", "modifiedDate" );
				_modifiedDate = value; }
        }
	/// <summary>
/// Gets or sets the value that that holds the Windows user that last changed the StaticContentReference instance.
/// </summary>
        public override  string ModifiedByUserName
        {
            get { return _modifiedByUserName; }
            set {
			if (Immutable)
				throw InMemorySetException("StaticContentReference", "modifiedByUserName" );
				_modifiedByUserName = value; }
        }
	/// <summary>
/// Gets or sets the  CreationType of the StaticContentReference. 
/// </summary>
        
        public virtual  global::Repository.Domain.Model.CreationTypeEnum CreationType
        {
            get { return _creationType; }
            set {
			if (Immutable)
				throw InMemorySetException("StaticContentReference", "creationType" );
				_creationType = value; }
        }

	/// <summary>
/// Gets or sets the  StaticContentSecurityType of the StaticContentReference. 
/// </summary>
        
        public virtual  global::Repository.Domain.Model.StaticContentSecurityTypeEnum StaticContentSecurityType
        {
            get { return _staticContentSecurityType; }
            set {
			if (Immutable)
				throw InMemorySetException("StaticContentReference", "staticContentSecurityType" );
				_staticContentSecurityType = value; }
        }
        
        /// <summary>
        /// Adds the id only if it is not already present. The constructor does not create FilesIds,
        /// so it must be assigned first, because a lock on null throws ArgumentNullException.
        /// </summary>
        public void FilesIdsAddId( System.Guid id )
        {
		lock (FilesIds)
			{
			if (!FilesIds.Contains(id))
			    FilesIds.Add(id);
			}
        }
        /// <summary>
        /// An id that is not in the list is ignored.
        /// </summary>
        public void FilesIdsDeleteId( System.Guid id)
        {
		lock (FilesIds)
			{
			if (FilesIds.Contains(id))
			    FilesIds.Remove(id);
			}
        }

		/// <summary>
/// Gets or sets the Files of the StaticContentReference
/// </summary>
		[Newtonsoft.Json.JsonIgnoreAttribute]
        
        public virtual  List<global::Repository.Domain.Model.FileReference> Files
        {
            get { 
List<global::Repository.Domain.Model.FileReference> L;

// Immutable mode fetches the files named by FilesIds from _cache on each read. It holds the same
// lock as the add and delete helpers, so the id list cannot change mid-lookup. Mutable mode
// returns _files, the list that ToMutable fills.
if (Immutable)
{
  lock (FilesIds)
	{
	L = _cache.Get<global::Repository.Domain.Model.FileReference>(FilesIds);
	}
  return(L); }
else
    return _files; }
            // Assigning a new list leaves FilesIds as it is, because this setter does not keep the
            // two in step.
            set {
			if (Immutable)
				throw InMemorySetException("StaticContentReference", "files" );
				_files = value; }
        }
	/// <summary>
/// Gets or sets the  DataLocation of the StaticContentReference. 
/// </summary>
        
        public virtual  System.String DataLocation
        {
            get { return _dataLocation; }
            set {
			if (Immutable)
				throw InMemorySetException("StaticContentReference", "dataLocation" );
				_dataLocation = value; }
        }

	/// <summary>
/// Gets or sets the  BlobId of the StaticContentReference. 
/// </summary>
        
        public virtual  System.Guid BlobId
        {
            get { return _blobId; }
            set {
			if (Immutable)
				throw InMemorySetException("StaticContentReference", "blobId" );
				_blobId = value; }
        }

	/// <summary>
/// Gets or sets the  Size of the StaticContentReference. 
/// </summary>
        
        public virtual  System.Int64 Size
        {
            // Size accepts any Int64. A fresh instance reports -1 here, which is distinct from a
            // size of zero.
            get { return _size; }
            set {
			if (Immutable)
				throw InMemorySetException("StaticContentReference", "size" );
				_size = value; }
        }

	/// <summary>
/// Gets or sets the  FileName of the StaticContentReference. 
/// </summary>
        
        public virtual  System.String FileName
        {
            get { return _fileName; }
            set {
			if (Immutable)
				throw InMemorySetException("StaticContentReference", "fileName" );
				_fileName = value; }
        }

	/// <summary>
/// Gets or sets the  StaticContentDataType of the StaticContentReference. 
/// </summary>
        
        public virtual  global::Repository.Domain.Model.StaticContentDataTypeEnum StaticContentDataType
        {
            get { return _staticContentDataType; }
            set {
			if (Immutable)
				throw InMemorySetException("StaticContentReference", "staticContentDataType" );
				_staticContentDataType = value; }
        }

	/// <summary>
/// Gets or sets the  LogicalPath of the StaticContentReference. 
/// </summary>
        
        public virtual  System.String LogicalPath
        {
            get { return _logicalPath; }
            set {
			if (Immutable)
				throw InMemorySetException("StaticContentReference", "logicalPath" );
				_logicalPath = value; }
        }

	/// <summary>
/// Gets or sets the  ExternalPath of the StaticContentReference. 
/// </summary>
        
        public virtual  System.String ExternalPath
        {
            get { return _externalPath; }
            set {
			if (Immutable)
				throw InMemorySetException("StaticContentReference", "externalPath" );
				_externalPath = value; }
        }

	/// <summary>
/// Gets or sets the  CachePolicy of the StaticContentReference. 
/// </summary>
        
        public virtual  global::Repository.Domain.Model.CachePolicyEnum CachePolicy
        {
            get { return _cachePolicy; }
            set {
			if (Immutable)
				throw InMemorySetException("StaticContentReference", "cachePolicy" );
				_cachePolicy = value; }
        }

	/// <summary>
/// Gets or sets the  ServeOptions of the StaticContentReference. 
/// </summary>
        
        public virtual  System.Int64 ServeOptions
        {
            // ServeOptions is stored as given, with no range check, and it starts at 0.
            get { return _serveOptions; }
            set {
			if (Immutable)
				throw InMemorySetException("StaticContentReference", "serveOptions" );
				_serveOptions = value; }
        }
        
        /// <summary>
        /// Unlike Files, the constructor creates neither this list nor the three below it. In
        /// mutable mode the getter therefore returns null until a list is assigned.
        /// </summary>
        public virtual List<global::Repository.Domain.Model.AppContent> AppContents
        {
			get {List<global::Repository.Domain.Model.AppContent> L;
			if (Immutable)
			{
			  // Takes the same lock as AppContentsIdsAddId and AppContentsIdsDeleteId, so the
			  // cache reads a stable id list.
			  lock (AppContentsIds)
				{
				L = _cache.Get<global::Repository.Domain.Model.AppContent>(AppContentsIds);
				}
			  return(L); 
		}
		else
			return _AppContents;
			}
			// Throws in immutable mode. Otherwise it replaces the list without touching
			// AppContentsIds.
			set {
			if (Immutable)
				throw InMemorySetException("StaticContentReference", "AppContents" );
			_AppContents = value;
			}
        }
        /// <summary>
        /// Adds without duplicates under the list's lock. AppContentsIds must be assigned before
        /// the first call.
        /// </summary>
        public void AppContentsIdsAddId( System.Guid id )
        {
		lock (AppContentsIds)
			{
			if (!AppContentsIds.Contains(id))
			    AppContentsIds.Add(id);
			}
        }
        /// <summary>
        /// An id that is not in the list is ignored.
        /// </summary>
        public void AppContentsIdsDeleteId( System.Guid id)
        {
		lock (AppContentsIds)
			{
			if (AppContentsIds.Contains(id))
			    AppContentsIds.Remove(id);
			}
        }
        
        /// <summary>
        /// Follows the same two-mode pattern as AppContents, keyed by ContentLibrarysIds, and is
        /// null in mutable mode until assigned.
        /// </summary>
        public virtual List<global::Repository.Domain.Model.ContentLibrary> ContentLibrarys
        {
			get {List<global::Repository.Domain.Model.ContentLibrary> L;
			if (Immutable)
			{
			  lock (ContentLibrarysIds)
				{
				L = _cache.Get<global::Repository.Domain.Model.ContentLibrary>(ContentLibrarysIds);
				}
			  return(L); 
		}
		else
			return _ContentLibrarys;
			}
			set {
			if (Immutable)
				throw InMemorySetException("StaticContentReference", "ContentLibrarys" );
			_ContentLibrarys = value;
			}
        }
        /// <summary>
        /// The add and delete helpers for ContentLibrarysIds follow the same lock-and-check rule as
        /// the other id lists.
        /// </summary>
        public void ContentLibrarysIdsAddId( System.Guid id )
        {
		lock (ContentLibrarysIds)
			{
			if (!ContentLibrarysIds.Contains(id))
			    ContentLibrarysIds.Add(id);
			}
        }
        public void ContentLibrarysIdsDeleteId( System.Guid id)
        {
		lock (ContentLibrarysIds)
			{
			if (ContentLibrarysIds.Contains(id))
			    ContentLibrarysIds.Remove(id);
			}
        }
        
        /// <summary>
        /// Follows the same two-mode pattern, keyed by ExtensionsIds, and is null in mutable mode
        /// until assigned.
        /// </summary>
        public virtual List<global::Repository.Domain.Model.Extension> Extensions
        {
			get {List<global::Repository.Domain.Model.Extension> L;
			if (Immutable)
			{
			  lock (ExtensionsIds)
				{
				L = _cache.Get<global::Repository.Domain.Model.Extension>(ExtensionsIds);
				}
			  return(L); 
		}
		else
			return _Extensions;
			}
			set {
			if (Immutable)
				throw InMemorySetException("StaticContentReference", "Extensions" );
			_Extensions = value;
			}
        }
        public void ExtensionsIdsAddId( System.Guid id )
        {
		lock (ExtensionsIds)
			{
			if (!ExtensionsIds.Contains(id))
			    ExtensionsIds.Add(id);
			}
        }
        public void ExtensionsIdsDeleteId( System.Guid id)
        {
		lock (ExtensionsIds)
			{
			if (ExtensionsIds.Contains(id))
			    ExtensionsIds.Remove(id);
			}
        }
        
        /// <summary>
        /// Follows the same two-mode pattern, keyed by SharedContentsIds, and is null in mutable
        /// mode until assigned.
        /// </summary>
        public virtual List<global::Repository.Domain.Model.SharedContent> SharedContents
        {
			get {List<global::Repository.Domain.Model.SharedContent> L;
			if (Immutable)
			{
			  lock (SharedContentsIds)
				{
				L = _cache.Get<global::Repository.Domain.Model.SharedContent>(SharedContentsIds);
				}
			  return(L); 
		}
		else
			return _SharedContents;
			}
			set {
			if (Immutable)
				throw InMemorySetException("StaticContentReference", "SharedContents" );
			_SharedContents = value;
			}
        }
        /// <summary>
        /// Uses the same duplicate-free add, and the lock matches the SharedContents getter.
        /// </summary>
        public void SharedContentsIdsAddId( System.Guid id )
        {
		lock (SharedContentsIds)
			{
			if (!SharedContentsIds.Contains(id))
			    SharedContentsIds.Add(id);
			}
        }
        public void SharedContentsIdsDeleteId( System.Guid id)
        {
		lock (SharedContentsIds)
			{
			if (SharedContentsIds.Contains(id))
			    SharedContentsIds.Remove(id);
			}
        }

        /// <summary>
        /// Starts mutable, with empty strings, an empty Files list, creation type Added, data type
        /// File, size -1 and serve options 0. The other four collections, all id lists, BlobId, the
        /// security type, the cache policy and _cache keep their type defaults.
        /// </summary>
        public InnerStaticContentReference (): base()   
		{
		_id = new System.Guid() ;
		_createdDate = DateTimeUtilities.SQLMinValue;
		_modifiedDate = DateTimeUtilities.SQLMinValue;
		_modifiedByUserName = "";
		_creationType = CreationTypeEnum.Added;
		_files = new List<global::Repository.Domain.Model.FileReference>();
		_dataLocation = "";
		_size = -1;
		_fileName = "";
		_staticContentDataType = StaticContentDataTypeEnum.File;
		_logicalPath = "";
		_externalPath = "";
		_serveOptions = 0;
		}

        /// <summary>
        /// Returns this when already mutable, so callers must not assume a separate object.
        /// Otherwise it copies each value into a new instance. Values are read through this
        /// instance's getters, which read collections from the cache, and written through the new
        /// instance's setters, which accept writes because it is still mutable.
        /// </summary>
        public InnerStaticContentReference ToMutable()
        {
            if (!Immutable)
			{
			return this;
			}
            InnerStaticContentReference result = new InnerStaticContentReference ();
            // The copy shares the same cache object.
            result._cache = this._cache;
			result.ID = ID;
			result.CreatedDate = CreatedDate;
			result.ModifiedDate = ModifiedDate;
			result.ModifiedByUserName = ModifiedByUserName;
			result.CreationType = CreationType;
			result.StaticContentSecurityType = StaticContentSecurityType;
			// Each cached file is converted by its own ToMutable and added to the Files list the
			// constructor created. For example, two cached file references give two new mutable
			// items.
			foreach(var itemFiles in Files)
                {
				result.Files.Add(itemFiles.ToMutable());
				}
			result.DataLocation = DataLocation;
			result.BlobId = BlobId;
			result.Size = Size;
			result.FileName = FileName;
			result.StaticContentDataType = StaticContentDataType;
			result.LogicalPath = LogicalPath;
			result.ExternalPath = ExternalPath;
			result.CachePolicy = CachePolicy;
			result.ServeOptions = ServeOptions;
			// These four collections are assigned as they are, not converted. The copy holds the
			// list the cache returned and the same items, while Files above gets a new list of
			// mutable items. The copy's id lists are not filled.
			result.AppContents = AppContents;
			result.ContentLibrarys = ContentLibrarys;
			result.Extensions = Extensions;
			result.SharedContents = SharedContents;
			// Privileges is carried over by plain assignment.
			result.Privileges = Privileges;
			// Set last. If the flag were true any earlier, each setter above would throw.
			result.Immutable = false;
            return result;
        }
        
/// <summary>
/// Returns the empty Guid whatever property name is passed.
/// </summary>
public override Guid GetRelatedObjectID(string propertyName)
{
return System.Guid.Empty;
}
				/// <summary>
		/// Returns list of entities which are associated with entity for rules evaluation
		/// </summary>
		/// <returns>list of entities</returns>
		public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities ()
		        {				return new List<Tuple<Type, Guid>>();
		        }
    }
}
