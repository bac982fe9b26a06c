/*
 * Holds one shared content record in one of two modes set by the public Immutable flag. With the
 * flag false, every property reads and writes its own backing field, and related objects sit in
 * plain lists and references. With it true, every setter throws the exception built by
 * InMemorySetException, and each related property is looked up from _cache on every read, using
 * OwnerId, WhiteListId or one of the four id lists. ToMutable turns an immutable instance into an
 * editable copy whose related items are converted by their own ToMutable. The id-list helpers and
 * the cache lookups lock the same list objects.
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
public class InnerSharedContent : AbstractRepositoryRootObject
{
    //ivars
    public  bool Immutable; public global::Repository.Domain.Model.Interfaces.ICachedEntity _cache; public System.Guid _id; public System.DateTime _createdDate; public System.DateTime _modifiedDate; public string _modifiedByUserName; public System.Collections.Generic.IList<System.Guid> CustomPropertiesIds; public System.Collections.Generic.List<global::Repository.Domain.Model.CustomPropertyValue> _customProperties; public System.Guid OwnerId; public global::Repository.Domain.Model.User _owner; public string _name; public string _type; public string _description; public string _uri; public System.Collections.Generic.IList<System.Guid> TagsIds; public System.Collections.Generic.List<global::Repository.Domain.Model.Tag> _tags; public System.Guid WhiteListId; public global::Repository.Domain.Model.FileExtensionWhiteList _whiteList; public System.Collections.Generic.IList<System.Guid> ReferencesIds; public System.Collections.Generic.List<global::Repository.Domain.Model.StaticContentReference> _references; public System.Collections.Generic.IList<System.Guid> MetaDataIds; public System.Collections.Generic.List<global::Repository.Domain.Model.SharedContentMetaData> _metaData;
	/// <summary>
/// Gets or sets the  Id of the SharedContent. 
/// </summary>
        [System.ComponentModel.DataAnnotations.Key]
        public override  System.Guid ID
        {
            get { return _id; }
            // The throw is the only guard. The assignment on the next line sits outside the if, so
            // in mutable mode it always runs. Every setter in this class follows the same pattern.
            set {
			if (Immutable)
				throw InMemorySetException("SharedContent", "id" );
				_id = value; }
        }
	/// <summary>
/// Gets or sets the creation date of the SharedContent. 
/// This information is read only 
/// </summary>
        public override  System.DateTime CreatedDate
        {
            get { return _createdDate; }
            set {
			if (Immutable)
				throw InMemorySetException("SharedContent", "createdDate" );
				_createdDate = value; }
        }
	/// <summary>
/// Gets or sets the value that holds information about when the  SharedContent instance was last changed
/// </summary>
        public override  System.DateTime ModifiedDate
        {
            get { return _modifiedDate; }
            set {
			if (Immutable)
				throw InMemorySetException("SharedContent", "modifiedDate" );
				_modifiedDate = value; }
        }
	/// <summary>
/// Gets or sets the value that that holds the Windows user that last changed the SharedContent instance.
/// </summary>
        public override  string ModifiedByUserName
        {
            get { return _modifiedByUserName; }
            set {
			if (Immutable)
				throw InMemorySetException("SharedContent", "modifiedByUserName" );
				_modifiedByUserName = value; }
        }
        
        /// <summary>
        /// Adds the id only when it is absent, so this method never puts a duplicate in the list.
        /// The list must already be assigned: the constructor does not create it, and locking a
        /// null reference throws ArgumentNullException.
        /// </summary>
        public void CustomPropertiesIdsAddId( System.Guid id )
        {
		// Locks the list itself, the same object the CustomProperties getter locks, so a cache
		// lookup never reads the list halfway through a change.
		lock (CustomPropertiesIds)
			{
			if (!CustomPropertiesIds.Contains(id))
			    CustomPropertiesIds.Add(id);
			}
        }
        /// <summary>
        /// Removing an absent id does nothing, so calling this twice for the same id is harmless.
        /// </summary>
        public void CustomPropertiesIdsDeleteId( System.Guid id)
        {
		lock (CustomPropertiesIds)
			{
			if (CustomPropertiesIds.Contains(id))
			    CustomPropertiesIds.Remove(id);
			}
        }

		/// <summary>
/// Gets or sets the CustomProperties of the SharedContent
/// </summary>
		[Newtonsoft.Json.JsonIgnoreAttribute]
        
        public virtual  List<global::Repository.Domain.Model.CustomPropertyValue> CustomProperties
        {
            get { 
List<global::Repository.Domain.Model.CustomPropertyValue> L;

// Immutable mode asks _cache for the items named by CustomPropertiesIds on every read, so ids
// added or deleted through the helpers above show up on the next read. Mutable mode returns the
// backing list itself, which ToMutable and other callers edit in place.
if (Immutable)
{
  lock (CustomPropertiesIds)
	{
	L = _cache.Get<global::Repository.Domain.Model.CustomPropertyValue>(CustomPropertiesIds);
	}
  return(L); }
else
    return _customProperties; }
            // Replacing the list does not touch CustomPropertiesIds, so in mutable mode the list
            // and the id list are kept separately.
            set {
			if (Immutable)
				throw InMemorySetException("SharedContent", "customProperties" );
				_customProperties = value; }
        }

        /// <summary>
        /// Writes OwnerId only when it differs, and the end value is the same either way. It
        /// neither checks Immutable nor changes _owner, so it also works on an immutable instance.
        /// </summary>
        public void OwnerIdSetId( System.Guid id)
        {
			if (OwnerId != id)  {
             OwnerId = id;
			}
        }

    	/// <summary>
/// Gets or sets the  Owner of the SharedContent. 
/// </summary>
		[Newtonsoft.Json.JsonIgnoreAttribute]
		
[System.ComponentModel.DataAnnotations.Schema.ForeignKey("OwnerId")]		
		
        public virtual  global::Repository.Domain.Model.User Owner
        {
            // Immutable mode resolves the owner from the cache by OwnerId on each read. Mutable
            // mode returns _owner and ignores OwnerId.
            get { if (Immutable) return _cache.Get<User>(OwnerId); else return _owner; }
            set {
			if (Immutable)
				throw InMemorySetException("SharedContent", "owner" );
			else
			 _owner = value; }
        }

	/// <summary>
/// Gets or sets the  Name of the SharedContent. 
/// </summary>
        
        public virtual  System.String Name
        {
            get { return _name; }
            set {
			if (Immutable)
				throw InMemorySetException("SharedContent", "name" );
				_name = value; }
        }

	/// <summary>
/// Gets or sets the  Type of the SharedContent. 
/// </summary>
        
        public virtual  System.String Type
        {
            get { return _type; }
            set {
			if (Immutable)
				throw InMemorySetException("SharedContent", "type" );
				_type = value; }
        }

	/// <summary>
/// Gets or sets the  Description of the SharedContent. 
/// </summary>
        
        public virtual  System.String Description
        {
            get { return _description; }
            set {
			if (Immutable)
				throw InMemorySetException("SharedContent", "description" );
				_description = value; }
        }

	/// <summary>
/// Gets or sets the  Uri of the SharedContent. 
/// </summary>
        
        public virtual  System.String Uri
        {
            get { return _uri; }
            set {
			if (Immutable)
				throw InMemorySetException("SharedContent", "uri" );
				_uri = value; }
        }
        
        public void TagsIdsAddId( System.Guid id )
        {
		// Uses the same duplicate-free add as the custom property ids, locked on TagsIds to match
		// the Tags getter.
		lock (TagsIds)
			{
			if (!TagsIds.Contains(id))
			    TagsIds.Add(id);
			}
        }
        public void TagsIdsDeleteId( System.Guid id)
        {
		lock (TagsIds)
			{
			if (TagsIds.Contains(id))
			    TagsIds.Remove(id);
			}
        }

		/// <summary>
/// Gets or sets the Tags of the SharedContent
/// </summary>
		[Newtonsoft.Json.JsonIgnoreAttribute]
        
        public virtual  List<global::Repository.Domain.Model.Tag> Tags
        {
            get { 
List<global::Repository.Domain.Model.Tag> L;

if (Immutable)
{
  lock (TagsIds)
	{
	L = _cache.Get<global::Repository.Domain.Model.Tag>(TagsIds);
	}
  return(L); }
else
    return _tags; }
            set {
			if (Immutable)
				throw InMemorySetException("SharedContent", "tags" );
				_tags = value; }
        }

        /// <summary>
        /// Like OwnerIdSetId, this changes only the id, not _whiteList, and ignores the Immutable
        /// flag.
        /// </summary>
        public void WhiteListIdSetId( System.Guid id)
        {
			if (WhiteListId != id)  {
             WhiteListId = id;
			}
        }

    	/// <summary>
/// Gets or sets the  WhiteList of the SharedContent. 
/// </summary>
		[Newtonsoft.Json.JsonIgnoreAttribute]
		
[System.ComponentModel.DataAnnotations.Schema.ForeignKey("WhiteListId")]		
		
        public virtual  global::Repository.Domain.Model.FileExtensionWhiteList WhiteList
        {
            // Follows the same split as Owner: immutable mode keys the cache by WhiteListId, and
            // mutable mode uses the _whiteList field.
            get { if (Immutable) return _cache.Get<FileExtensionWhiteList>(WhiteListId); else return _whiteList; }
            set {
			if (Immutable)
				throw InMemorySetException("SharedContent", "whiteList" );
			else
			 _whiteList = value; }
        }
        
        public void ReferencesIdsAddId( System.Guid id )
        {
		// The References and MetaData id helpers below follow the same lock-and-check pattern as
		// the other id lists.
		lock (ReferencesIds)
			{
			if (!ReferencesIds.Contains(id))
			    ReferencesIds.Add(id);
			}
        }
        public void ReferencesIdsDeleteId( System.Guid id)
        {
		lock (ReferencesIds)
			{
			if (ReferencesIds.Contains(id))
			    ReferencesIds.Remove(id);
			}
        }

		/// <summary>
/// Gets or sets the References of the SharedContent
/// </summary>
		[Newtonsoft.Json.JsonIgnoreAttribute]
        
        public virtual  List<global::Repository.Domain.Model.StaticContentReference> References
        {
            get { 
List<global::Repository.Domain.Model.StaticContentReference> L;

if (Immutable)
{
  lock (ReferencesIds)
	{
	L = _cache.Get<global::Repository.Domain.Model.StaticContentReference>(ReferencesIds);
	}
  return(L); }
else
    return _references; }
            set {
			if (Immutable)
				throw InMemorySetException("SharedContent", "references" );
				_references = value; }
        }
        
        public void MetaDataIdsAddId( System.Guid id )
        {
		lock (MetaDataIds)
			{
			if (!MetaDataIds.Contains(id))
			    MetaDataIds.Add(id);
			}
        }
        public void MetaDataIdsDeleteId( System.Guid id)
        {
		lock (MetaDataIds)
			{
			if (MetaDataIds.Contains(id))
			    MetaDataIds.Remove(id);
			}
        }

		/// <summary>
/// Gets or sets the MetaData of the SharedContent
/// </summary>
		[Newtonsoft.Json.JsonIgnoreAttribute]
        
        public virtual  List<global::Repository.Domain.Model.SharedContentMetaData> MetaData
        {
            get { 
List<global::Repository.Domain.Model.SharedContentMetaData> L;

if (Immutable)
{
  lock (MetaDataIds)
	{
	L = _cache.Get<global::Repository.Domain.Model.SharedContentMetaData>(MetaDataIds);
	}
  return(L); }
else
    return _metaData; }
            set {
			if (Immutable)
				throw InMemorySetException("SharedContent", "metaData" );
				_metaData = value; }
        }

        /// <summary>
        /// A new instance starts mutable, with empty strings and empty backing lists, so ToMutable
        /// can add to the copy's lists straight away. The id lists, OwnerId, WhiteListId and _cache
        /// keep their type defaults.
        /// </summary>
        public InnerSharedContent (): base()   
		{
		_id = new System.Guid() ;
		_createdDate = DateTimeUtilities.SQLMinValue;
		_modifiedDate = DateTimeUtilities.SQLMinValue;
		_modifiedByUserName = "";
		_customProperties = new List<global::Repository.Domain.Model.CustomPropertyValue>();
		_name = "";
		_type = "";
		_description = "";
		_uri = "";
		_tags = new List<Tag>();
		_references = new List<global::Repository.Domain.Model.StaticContentReference>();
		_metaData = new List<global::Repository.Domain.Model.SharedContentMetaData>();
		}

        /// <summary>
        /// Returns this when the instance is already mutable, so the result is not always a
        /// separate object. Otherwise it builds a new instance. Each value is read through this
        /// instance's getters, which go to the cache, and written through the copy's setters, which
        /// accept writes because the copy is still mutable.
        /// </summary>
        public InnerSharedContent ToMutable()
        {
            if (!Immutable)
			{
			return this;
			}
            InnerSharedContent result = new InnerSharedContent ();
            // The copy shares the same cache object rather than a copy of it.
            result._cache = this._cache;
			result.ID = ID;
			result.CreatedDate = CreatedDate;
			result.ModifiedDate = ModifiedDate;
			result.ModifiedByUserName = ModifiedByUserName;
			// Each cached custom property is converted by its own ToMutable and added to the list
			// the constructor created. For example, three cached values give three new mutable
			// values in result.CustomProperties. The copy's CustomPropertiesIds is not filled.
			foreach(var itemCustomProperties in CustomProperties)
                {
				result.CustomProperties.Add(itemCustomProperties.ToMutable());
				}
			// An OwnerId left at its default skips the lookup and leaves the copy's owner null. A
			// cache lookup that returns null also yields null.
			if (OwnerId != System.Guid.Empty)
			{
				var OwnerVar = Owner;
				result.Owner = OwnerVar == null ? (null) : OwnerVar.ToMutable();
			}
			result.Name = Name;
			result.Type = Type;
			result.Description = Description;
			result.Uri = Uri;
			// Tags, References and MetaData are copied the same way, item by item into the copy's
			// own lists.
			foreach(var itemTags in Tags)
                {
				result.Tags.Add(itemTags.ToMutable());
				}
			if (WhiteListId != System.Guid.Empty)
			{
				var WhiteListVar = WhiteList;
				result.WhiteList = WhiteListVar == null ? (null) : WhiteListVar.ToMutable();
			}
			foreach(var itemReferences in References)
                {
				result.References.Add(itemReferences.ToMutable());
				}
			foreach(var itemMetaData in MetaData)
                {
				result.MetaData.Add(itemMetaData.ToMutable());
				}
			result.Privileges = Privileges;
			// The flag is set last. If it were true any earlier, each setter above would throw.
			result.Immutable = false;
            return result;
        }
        
/// <summary>
/// Returns the empty Guid for every property name.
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
