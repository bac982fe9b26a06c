    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Garvovex.Sense.ExtendedFramework;
    using Newtonsoft.Json;
    using Repository.Domain.Model.Interfaces;
    
namespace Repository.Domain.Model
{
    /// <summary>
    /// Wrapper class that allows the generation of an immutable version of this class
    /// The ToMutable() method delivers a mutable version of itself.
    /// </summary>
    public class InnerFileExtension : AbstractRepositoryRootObject
    {
	/// <summary>
        /// Flag if the object is Immutable or Mutable (false == mutable; true == immutable)
        /// </summary>
        public Boolean Immutable;
        /// <summary>
        /// Cache used to resolve the mime type and white lists while read-only.
        /// </summary>
        public global::Repository.Domain.Model.Interfaces.ICachedEntity _cache;
	/// <summary>
        /// ID of the entity
        /// </summary>
        public System.Guid _id;
	/// <summary>
        /// Created Date of the entity
        /// </summary>
        public System.DateTime _createdDate;
	/// <summary>
        /// Date the entity was modified for the last time
        /// </summary>
        public System.DateTime _modifiedDate;
	/// <summary>
        /// User that modified the entity for the last time
        /// </summary>
        public string _modifiedByUserName;
        public string _name;
	/// <summary>
        /// the ID of the related hibernating MimeType
        /// </summary>
        public System.Guid MimeTypeId;
        /// <summary>
        /// Holds the mime type only for a mutable instance. A read-only instance resolves
        /// MimeTypeId through the cache.
        /// </summary>
        public MimeType _mimeType;
	/// <summary>
        /// Relation between FileExtension and FileExtensionWhiteList
        /// </summary>
        public List<FileExtensionWhiteList> _FileExtensionWhiteLists;
        /// <summary>
        /// Ids resolved by the FileExtensionWhiteLists getter on a read-only instance. The list
        /// also serves as the lock object for that getter and for its add and delete methods.
        /// </summary>
        public IList<System.Guid> FileExtensionWhiteListsIds;
	
	
	/// <summary>
        /// ID of the entity
        /// </summary>
        public override System.Guid ID
        {
            get { return _id; }
            set
            {
                // Same guard as every setter here. Writes to a read-only instance throw.
                if (this.Immutable) { throw InMemorySetException("FileExtension", "id"); }
                _id = value;
            }
        }
	/// <summary>
        /// Created Date of the entity
        /// </summary>
        public override System.DateTime CreatedDate
        {
            get { return _createdDate; }
            set
            {
                if (this.Immutable) { throw InMemorySetException("FileExtension", "createdDate"); }
                _createdDate = value;
            }
        }
	/// <summary>
        /// Date the entity was modified for the last time
        /// </summary>
        public override System.DateTime ModifiedDate
        {
            get { return _modifiedDate; }
            set
            {
                if (this.Immutable) { throw InMemorySetException("FileExtension", "modifiedDate"); }
                _modifiedDate = value;
            }
        }
	/// <summary>
        /// User that modified the entity for the last time
        /// </summary>
        public override string ModifiedByUserName
        {
            get { return _modifiedByUserName; }
            set
            {
                if (this.Immutable) { throw InMemorySetException("FileExtension", "modifiedByUserName"); }
                _modifiedByUserName = value;
            }
        }
    
	
	/// <summary>
        /// Property Name to be modified
        /// </summary>
        public virtual string Name
        {
         
            get
            {
                return this._name;
            }
            set
            {
                if (this.Immutable) { throw InMemorySetException("FileExtension", "name"); }
                this._name = value;
            }
        }
	
	
	/// <summary>
	/// Changes only the id. A mutable instance's MimeType object is left as is.
	/// </summary>
	public void MimeTypeIdSetId(System.Guid id)
        {
            if (this.MimeTypeId != id)
            {
                this.MimeTypeId = id;
            }
         }
	
	
	
	
	/// <summary>
        /// the hibernating MimeType
        /// </summary>
        public virtual MimeType MimeType
        {
            get
            {
                // Read-only instances resolve the mime type from the cache on each read.
                return this.Immutable ? _cache.Get<MimeType>(this.MimeTypeId) : this._mimeType;
            }
            set
            {
                if (this.Immutable) { throw InMemorySetException("FileExtension", "mimeType"); }
                this._mimeType = value;
            }
        }
	
	
	/// <summary>
        /// Relation between FileExtension and FileExtensionWhiteList
        /// </summary>
        public virtual List<FileExtensionWhiteList> FileExtensionWhiteLists
        {
            get
            {
                // While mutable, this returns the backing list, which the constructor leaves null.
                if (!this.Immutable) { return this._FileExtensionWhiteLists; }
                lock (FileExtensionWhiteListsIds) {
                    // The lock keeps the id list stable during the cache lookup.
                    return _cache.Get<FileExtensionWhiteList>(this.FileExtensionWhiteListsIds);
                }
            }
            set
            {
                if (this.Immutable) { throw InMemorySetException("FileExtension", "FileExtensionWhiteLists"); }
                this._FileExtensionWhiteLists = value;
            }
        }
	
	/// <summary>
	/// Adds the id at most once. Deleting an absent id is a no-op.
	/// </summary>
	public void FileExtensionWhiteListsIdsAddId(System.Guid id)
        {lock (FileExtensionWhiteListsIds) {
            if (!this.FileExtensionWhiteListsIds.Contains(id))
            {
                this.FileExtensionWhiteListsIds.Add(id);
            }
         }}
        public void FileExtensionWhiteListsIdsDeleteId(System.Guid id)
        {lock (FileExtensionWhiteListsIds) {
            if (this.FileExtensionWhiteListsIds.Contains(id))
            {
                this.FileExtensionWhiteListsIds.Remove(id);
            }
         }}
	
	
	
	/// <summary>
	/// The name starts empty and dates start at SQLMinValue. The white list collections are not
	/// created.
	/// </summary>
	public InnerFileExtension () {
            this._id = new System.Guid();
            this._createdDate = DateTimeUtilities.SQLMinValue;
            this._modifiedDate = DateTimeUtilities.SQLMinValue;
            this._modifiedByUserName = "";
            this._name = "";
        }
	
	
	
	/// <summary>
        /// Returns the mutable version of the class.
        /// </summary>
        /// <returns>The mutable version of the class.</returns>
        public InnerFileExtension ToMutable()
        {
            // Mutable instances are returned unchanged.
            if (!this.Immutable) { return this; }
           
            // The mime type is copied as mutable only when its id is non-empty. The white lists
            // are assigned as the cache returns them.
            var returnValue =  new InnerFileExtension
            {
                _cache = this._cache,
                ID = this.ID,
                CreatedDate = this.CreatedDate,
                ModifiedDate = this.ModifiedDate,
                ModifiedByUserName = this.ModifiedByUserName,
                Name = this.Name,
                MimeType = this.MimeTypeId != System.Guid.Empty ?  this.MimeType?.ToMutable() : null,
                FileExtensionWhiteLists = this.FileExtensionWhiteLists,

                Privileges = this.Privileges,
                Immutable = false
            };
	    
            return returnValue;
        }

        /// <summary>
        /// Every property name yields Guid.Empty.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            switch (propertyName)
            {
                default:
                    return Guid.Empty;
            }
        }

        /// <summary>
        /// A new empty list is returned on each call.
        /// </summary>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            return new List<Tuple<Type, Guid>>();
        }
    }
}
