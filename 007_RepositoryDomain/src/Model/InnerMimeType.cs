/*
 * Describes a MIME type: a mime string, an extensions string, additional headers, a binary flag,
 * and a collection of file extension objects. The Immutable flag decides where FileExtensions
 * comes from. While it is false, the stored list is returned. While it is true, the list is a
 * cache lookup of FileExtensionsIds through _cache, and every guarded setter throws. The
 * collection getter and the add and delete helpers all lock on the id list, so reads and edits of
 * it do not overlap. ToMutable copies a read-only instance into an editable one.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.ComponentModel.DataAnnotations.Schema;
using Garvovex.Sense.ExtendedFramework;

namespace Repository.Domain.Model
{ 
    public class InnerMimeType : AbstractRepositoryRootObject
    { 	 
	    public bool Immutable;
	    public global::Repository.Domain.Model.Interfaces.ICachedEntity _cache;
	    public System.Guid _id;
	    public System.DateTime _createdDate;
	    public System.DateTime _modifiedDate;
	    public string _modifiedByUserName;
	    public string _mime;
	    public string _extensions;
	    public string _additionalHeaders;
	    public bool _binary;
	    public System.Collections.Generic.List<FileExtension> _FileExtensions;
	    /// <summary>
	    /// The constructor does not create this list, and locking on null throws. It must be
	    /// assigned before either helper runs or FileExtensions is read on an immutable instance.
	    /// </summary>
	    public System.Collections.Generic.IList<System.Guid> FileExtensionsIds;
	    public override System.Guid ID
	    {
		    get { 
			    return _id; 
		    }
		    set
		    {
			    if(Immutable)
			    {
				    throw InMemorySetException("MimeType", "id");
			    }			
			    _id = value;
		    }
	    }
	    public override System.DateTime CreatedDate
	    {
		    get { 
			    return _createdDate; 
		    }
		    set
		    {
			    if(Immutable)
			    {
				    throw InMemorySetException("MimeType", "createdDate");
			    }			
			    _createdDate = value;
		    }
	    }
	    public override System.DateTime ModifiedDate
	    {
		    get { 
			    return _modifiedDate; 
		    }
		    set
		    {
			    if(Immutable)
			    {
				    throw InMemorySetException("MimeType", "modifiedDate");
			    }			
			    _modifiedDate = value;
		    }
	    }
	    public override string ModifiedByUserName
	    {
		    get { 
			    return _modifiedByUserName; 
		    }
		    set
		    {
			    if(Immutable)
			    {
				    throw InMemorySetException("MimeType", "modifiedByUserName");
			    }			
			    _modifiedByUserName = value;
		    }
	    }
	    public virtual string Mime
	    {
		    get { 
			    return _mime; 
		    }
		    set
		    {
			    if(Immutable)
			    {
				    throw InMemorySetException("MimeType", "mime");
			    }			
			    _mime = value;
		    }
	    }
	    /// <summary>
	    /// Unlike the other properties, this setter skips the Immutable check and writes even on a
	    /// read-only instance.
	    /// </summary>
	    public virtual string Extensions
	    {
		    get { 
			    return _extensions; 
		    }
		    set
		    {
			    _extensions = value;
		    }
	    }
	    public virtual string AdditionalHeaders
	    {
		    get { 
			    return _additionalHeaders; 
		    }
		    set
		    {
			    if(Immutable)
			    {
				    throw InMemorySetException("MimeType", "additionalHeaders");
			    }			
			    _additionalHeaders = value;
		    }
	    }
	    public virtual bool Binary
	    {
		    get { 
			    return _binary; 
		    }
		    set
		    {
			    if(Immutable)
			    {
				    throw InMemorySetException("MimeType", "binary");
			    }			
			    _binary = value;
		    }
	    }
	    /// <summary>
	    /// For an immutable instance, each read runs a fresh lookup under the id list's lock, so
	    /// repeated reads reflect ids added or removed in between.
	    /// </summary>
	    public virtual List<FileExtension> FileExtensions
	    {
		    get {
				if(Immutable)
				{
					List<FileExtension> list;
					lock(FileExtensionsIds)
					{
						list = _cache.Get<FileExtension>(FileExtensionsIds);
					}
					return(list);
				}
				else 
				{
				return _FileExtensions; 
				}
		    }
		    set
		    {
			    if(Immutable)
			    {
				    throw InMemorySetException("MimeType", "FileExtensions");
			    }			
			    _FileExtensions = value;
		    }
	    }
		/// <summary>
		/// An id already present is ignored, which keeps the ids unique.
		/// </summary>
		public void FileExtensionsIdsAddId(System.Guid id)
		{
			lock(FileExtensionsIds)
			{
				if(!FileExtensionsIds.Contains(id))
				{
					FileExtensionsIds.Add(id);
				}
			}
		}

		/// <summary>
		/// An absent id is left alone, so deleting the same id twice has the same effect as
		/// deleting it once.
		/// </summary>
		public void FileExtensionsIdsDeleteId(System.Guid id)
		{
			lock(FileExtensionsIds)
			{
				if(FileExtensionsIds.Contains(id))
				{
					FileExtensionsIds.Remove(id);
				}
			}
		}
	


        /// <summary>
        /// Each string starts empty and _binary starts false. The file extension list and the id
        /// list stay null.
        /// </summary>
        public            
	    InnerMimeType()
        {
            _id = default(System.Guid);
		    _createdDate = DateTimeUtilities.SQLMinValue;
		    _modifiedDate = DateTimeUtilities.SQLMinValue;
		    _modifiedByUserName = "";
		    _mime = "";
		    _extensions = "";
		    _additionalHeaders = "";
		    _binary = false;
	    }
				/// <summary>
				/// Returns this when already mutable. Otherwise the copy's FileExtensions gets the
				/// list from the cache lookup, its elements are not converted through ToMutable,
				/// and FileExtensionsIds is not carried over.
				/// </summary>
				public InnerMimeType ToMutable()
			{
				if(!Immutable)
				{
					return(this);
				}
				var mutable = new InnerMimeType() {
				_cache = _cache,
				ID = ID,
				CreatedDate = CreatedDate,
				ModifiedDate = ModifiedDate,
				ModifiedByUserName = ModifiedByUserName,
				Mime = Mime,
				Extensions = Extensions,
				AdditionalHeaders = AdditionalHeaders,
				Binary = Binary,
				FileExtensions = FileExtensions,
				Privileges = Privileges,
				Immutable = false};
				return mutable;
			}
	
		/// <summary>
		/// Always returns Guid.Empty.
		/// </summary>
		public override Guid GetRelatedObjectID(string propertyName)
		{
			return Guid.Empty;
		}

		public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
		{
			return new List<Tuple<Type, Guid>>();
		}
    } 
}
