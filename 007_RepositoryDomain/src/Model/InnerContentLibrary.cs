#if !CLIENT
using System.Xml.Serialization;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Garvovex.Sense.Common;
using Newtonsoft.Json.Linq;
using Repository.Domain.Model.Interfaces;
using Garvovex.Sense.ExtendedFramework;
using System.Data.Entity;
using System;
#endif


#if !CLIENT
namespace Repository.Domain.Model
{
    public class InnerContentLibrary : AbstractRepositoryRootObject {
		public  bool Immutable;
		public  ICachedEntity _cache;
		public  Guid _id;
		public  DateTime _createdDate;
		public  DateTime _modifiedDate;
		public  string _modifiedByUserName;
		public  IList<Guid> CustomPropertiesIds;
		public  List<CustomPropertyValue> _customProperties;
		public  Guid OwnerId;
		public  User _owner;
		public  string _name;
		public  string _type;
		public  IList<Guid> TagsIds;
		public  List<Tag> _tags;
		public  Guid WhiteListId;
		public  FileExtensionWhiteList _whiteList;
		public  IList<Guid> ReferencesIds;
		public  List<StaticContentReference> _references;
		public override  System.Guid ID { 
            get
            {
			     return _id;;
			}
			set {
				if (Immutable) {
					throw InMemorySetException("ContentLibrary", "id");
				}
				_id = value;
			}
		}
        public override  System.DateTime CreatedDate { 
            get
            {
			     return _createdDate;;
			}
			set {
				if (Immutable) {
					throw InMemorySetException("ContentLibrary", "createdDate");
				}
				_createdDate = value;
			}
		}
        public override  System.DateTime ModifiedDate { 
            get
            {
			     return _modifiedDate;;
			}
			set {
				if (Immutable) {
					throw InMemorySetException("ContentLibrary", "modifiedDate");
				}
				_modifiedDate = value;
			}
		}
        public override  string ModifiedByUserName { 
            get
            {
			     return _modifiedByUserName;;
			}
			set {
				if (Immutable) {
					throw InMemorySetException("ContentLibrary", "modifiedByUserName");
				}
				_modifiedByUserName = value;
			}
		}
		public  void CustomPropertiesIdsAddId(Guid id) {
			lock(CustomPropertiesIds) {
				if(!CustomPropertiesIds.Contains(id)) {
					CustomPropertiesIds.Add(id);
				}
			}
		}
		public  void CustomPropertiesIdsDeleteId(Guid id) {
			lock(CustomPropertiesIds) {
				if(CustomPropertiesIds.Contains(id)) {
					CustomPropertiesIds.Remove(id);
				}
			}
		}
        public virtual  List<CustomPropertyValue> CustomProperties { 
            get
            {
			    if(Immutable) {
					lock(CustomPropertiesIds) {
						return _cache.Get<CustomPropertyValue>(CustomPropertiesIds);
					}
				}else{
			     	return _customProperties;
				}
			}
			set {
				if (Immutable) {
					throw InMemorySetException("ContentLibrary", "customProperties");
				}
				_customProperties = value;
			}
		}
		public  void OwnerIdSetId(Guid id) {
			if (OwnerId != id) {
				OwnerId = id;
			}
		}
        public virtual  User Owner { 
            get
            {
			    if(Immutable) {
					return _cache.Get<User>(OwnerId);
				}else{
			     	return _owner;
				}
			}
			set {
				if (Immutable) {
					throw InMemorySetException("ContentLibrary", "owner");
				}
				_owner = value;
			}
		}
        public virtual  string Name { 
            get
            {
			     return _name;;
			}
			set {
				if (Immutable) {
					throw InMemorySetException("ContentLibrary", "name");
				}
				_name = value;
			}
		}
        public virtual  string Type { 
            get
            {
			     return _type;;
			}
			set {
				if (Immutable) {
					throw InMemorySetException("ContentLibrary", "type");
				}
				_type = value;
			}
		}
		public  void TagsIdsAddId(Guid id) {
			lock(TagsIds) {
				if(!TagsIds.Contains(id)) {
					TagsIds.Add(id);
				}
			}
		}
		public  void TagsIdsDeleteId(Guid id) {
			lock(TagsIds) {
				if(TagsIds.Contains(id)) {
					TagsIds.Remove(id);
				}
			}
		}
        public virtual  List<Tag> Tags { 
            get
            {
			    if(Immutable) {
					lock(TagsIds) {
						return _cache.Get<Tag>(TagsIds);
					}
				}else{
			     	return _tags;
				}
			}
			set {
				if (Immutable) {
					throw InMemorySetException("ContentLibrary", "tags");
				}
				_tags = value;
			}
		}
		public  void WhiteListIdSetId(Guid id) {
			if (WhiteListId != id) {
				WhiteListId = id;
			}
		}
        public virtual  FileExtensionWhiteList WhiteList { 
            get
            {
			    if(Immutable) {
					return _cache.Get<FileExtensionWhiteList>(WhiteListId);
				}else{
			     	return _whiteList;
				}
			}
			set {
				if (Immutable) {
					throw InMemorySetException("ContentLibrary", "whiteList");
				}
				_whiteList = value;
			}
		}
		public  void ReferencesIdsAddId(Guid id) {
			lock(ReferencesIds) {
				if(!ReferencesIds.Contains(id)) {
					ReferencesIds.Add(id);
				}
			}
		}
		public  void ReferencesIdsDeleteId(Guid id) {
			lock(ReferencesIds) {
				if(ReferencesIds.Contains(id)) {
					ReferencesIds.Remove(id);
				}
			}
		}
        public virtual  List<StaticContentReference> References { 
            get
            {
			    if(Immutable) {
					lock(ReferencesIds) {
						return _cache.Get<StaticContentReference>(ReferencesIds);
					}
				}else{
			     	return _references;
				}
			}
			set {
				if (Immutable) {
					throw InMemorySetException("ContentLibrary", "references");
				}
				_references = value;
			}
		}
		public InnerContentLibrary() {
			_id = new Guid();
			_createdDate = DateTimeUtilities.SQLMinValue;
			_modifiedDate = DateTimeUtilities.SQLMinValue;
			_modifiedByUserName = "";
			_customProperties = new List<CustomPropertyValue>();
			_name = "";
			_type = "Media";
			_tags = new List<Tag>();
			_references = new List<StaticContentReference>();
		}
		public InnerContentLibrary ToMutable() {
			if(!Immutable) {
				return this;
			}
			var copy = new InnerContentLibrary();
			copy._cache = this._cache;
			copy.ID = this.ID;
			copy.CreatedDate = this.CreatedDate;
			copy.ModifiedDate = this.ModifiedDate;
			copy.ModifiedByUserName = this.ModifiedByUserName;
			foreach (var _customproperties in this.CustomProperties) {
				copy.CustomProperties.Add(_customproperties.ToMutable());
			}
			if (OwnerId != Guid.Empty) {
				var owner = this.Owner;
				copy.Owner = owner == null ? default(User) : owner.ToMutable();
			}
			copy.Name = this.Name;
			copy.Type = this.Type;
			foreach (var _tags in this.Tags) {
				copy.Tags.Add(_tags.ToMutable());
			}
			if (WhiteListId != Guid.Empty) {
				var whitelist = this.WhiteList;
				copy.WhiteList = whitelist == null ? default(FileExtensionWhiteList) : whitelist.ToMutable();
			}
			foreach (var _references in this.References) {
				copy.References.Add(_references.ToMutable());
			}
			copy.Privileges = this.Privileges;
			copy.Immutable = false;
			return copy;
		}

        public override Guid GetRelatedObjectID(string propertyName) {
			return Guid.Empty;
        }
    	public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities() {
			return new List<Tuple<Type, Guid>>();
    	}
	}
}
#endif
