/*
 * Holds a widget entity that works in two modes, chosen by the Immutable field. While mutable,
 * properties read and write their backing fields, and related objects are held directly. Once
 * Immutable is set, every setter throws, and related objects are looked up from the shared entity
 * cache on each read, using the Id fields and Id lists. ToMutable turns an immutable instance back
 * into an editable deep copy and makes each related object mutable too. The fields are public, so
 * code that writes them directly bypasses the Immutable check.
 */
namespace Repository.Domain.Model
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Garvovex.Sense.ExtendedFramework;
    using Garvovex.RulesEngine.Interfaces;
    using global::Repository.Domain.Model.Interfaces;

    public class InnerWidget : AbstractRepositoryRootObject
    {
        /// <summary>
        /// Nothing in this class sets this to true. While it is true, _cache and the Id lists must
        /// be set, because the related-object getters read through them.
        /// </summary>
        public bool Immutable;
        public ICachedEntity _cache;
        public Guid _id;
        public DateTime _createdDate;
        public DateTime _modifiedDate;
        public string _modifiedByUserName;
        /// <summary>
        /// This list is also the lock object for its add, delete and cached read. The constructor
        /// leaves it null, and a lock on null throws ArgumentNullException, so it must be assigned
        /// before any of those calls.
        /// </summary>
        public IList<Guid> CustomPropertiesIds;
        public List<CustomPropertyValue> _customProperties;
        public Guid OwnerId;
        public User _owner;
        public string _name;
        public IList<Guid> TagsIds;
        public List<Tag> _tags;
        /// <summary>
        /// Holds Assets joined with the separator ":,:" and is read and written through
        /// AssetsString and Assets.
        /// </summary>
        private string _assets;
        public string _description;
        public string _version;
        public string _author;
        public Guid LibraryId;
        public WebExtensionLibrary _library;
        public string _contact;
        public string _contributors;
        public Guid ExtensionTypeId;
        public WebExtensionType _extensionType;
        public string _predecessor;
        public string _externalId;
        public string _image;
        public bool _released;
        public string _metaData;

        /// <summary>
        /// ID and the other plain value properties follow this pattern: the getter returns the
        /// field, and the setter throws the exception built by InMemorySetException while Immutable
        /// is true, e.g. "Updating immutable Widget.id is not allowed."
        /// </summary>
        public override Guid ID
        {
            get { return _id; }
            set
            {
                if (Immutable) {
                    throw InMemorySetException("Widget", "id");
                }

                _id = value;
            }
        }

        public override DateTime CreatedDate
        {
            get { return _createdDate; }
            set
            {
                if (Immutable) {
                    throw InMemorySetException("Widget", "createdDate");
                }

                _createdDate = value;
            }
        }

        public override DateTime ModifiedDate
        {
            get { return _modifiedDate; }
            set
            {
                if (Immutable) {
                    throw InMemorySetException("Widget", "modifiedDate");
                }

                _modifiedDate = value;
            }
        }

        public override string ModifiedByUserName
        {
            get { return _modifiedByUserName; }
            set
            {
                if (Immutable) {
                    throw InMemorySetException("Widget", "modifiedByUserName");
                }

                _modifiedByUserName = value;
            }
        }
        
        /// <summary>
        /// Keeps the list free of duplicates. It does not check Immutable, so on an immutable
        /// widget it changes what CustomProperties returns from the cache.
        /// </summary>
        public void CustomPropertiesIdsAddId(Guid id)
        {
            lock (CustomPropertiesIds) {
                if (!CustomPropertiesIds.Contains(id)) {
                    CustomPropertiesIds.Add(id);
                }
            }
        }

        public void CustomPropertiesIdsDeleteId(Guid id)
        {
            lock (CustomPropertiesIds) {
                if (CustomPropertiesIds.Contains(id)) {
                    CustomPropertiesIds.Remove(id);
                }
            }
        }
        /// <summary>
        /// When immutable, this returns a list fetched from _cache for the current ids, taken under
        /// the same lock as the add and delete methods so the ids cannot change mid-read. When
        /// mutable, it returns the backing list itself, so callers, ToMutable among them, can add
        /// to it in place.
        /// </summary>
        public virtual List<CustomPropertyValue> CustomProperties
        {
            get { 
                if (Immutable) {
                    List<CustomPropertyValue> result;
                    lock(CustomPropertiesIds) {
                        result = _cache.Get<CustomPropertyValue>(CustomPropertiesIds);
                    }
                    return result;
                }


                return _customProperties; }
            set
            {
                if (Immutable) {
                    throw InMemorySetException("Widget", "customProperties");
                }

                _customProperties = value;
            }
        }

        /// <summary>
        /// Sets only the id that Owner reads in immutable mode. It is not checked against Immutable
        /// and does not touch _owner.
        /// </summary>
        public void OwnerIdSetId(Guid id)
        {
            if (OwnerId != id) {
                OwnerId = id;
            }
        }
        /// <summary>
        /// The two modes use separate state: setting Owner on a mutable widget leaves OwnerId
        /// unchanged, and OwnerId only affects reads while Immutable is true.
        /// </summary>
        public virtual User Owner
        {
            get { 
                if (Immutable) {
                    return _cache.Get<User>(OwnerId);
                }

                return _owner;
            }
            set
            {
                if (Immutable) {
                    throw InMemorySetException("Widget", "owner");
                }

                _owner = value;
            }
        }

        public virtual string Name
        {
            get { return _name; }
            set
            {
                if (Immutable) {
                    throw InMemorySetException("Widget", "name");
                }

                _name = value;
            }
        }
        
        /// <summary>
        /// Applies the same duplicate-free, locked handling as the custom-property id list to
        /// TagsIds.
        /// </summary>
        public void TagsIdsAddId(Guid id)
        {
            lock (TagsIds) {
                if (!TagsIds.Contains(id)) {
                    TagsIds.Add(id);
                }
            }
        }

        public void TagsIdsDeleteId(Guid id)
        {
            lock (TagsIds) {
                if (TagsIds.Contains(id)) {
                    TagsIds.Remove(id);
                }
            }
        }
        /// <summary>
        /// Resolved like CustomProperties: from _cache by TagsIds when Immutable, otherwise the
        /// backing list.
        /// </summary>
        public virtual List<Tag> Tags
        {
            get { 
                if (Immutable) {
                    List<Tag> result;
                    lock(TagsIds) {
                        result = _cache.Get<Tag>(TagsIds);
                    }
                    return result;
                }


                return _tags; }
            set
            {
                if (Immutable) {
                    throw InMemorySetException("Widget", "tags");
                }

                _tags = value;
            }
        }

        /// <summary>
        /// The raw joined form of Assets. Its setter is the only place the Immutable check for
        /// assets happens.
        /// </summary>
        public string AssetsString
        {
            get { return _assets; }
            set
            {
                if (Immutable) {
                    throw InMemorySetException("Widget", "assets");
                }

                _assets = value;
            }
        }
        /// <summary>
        /// Example: "a.js:,:b.css" reads as ["a.js", "b.css"]. Empty entries are dropped, so
        /// writing ["a", "", "b"] and reading it back gives ["a", "b"], and an element containing
        /// ":,:" comes back split. Writing a null array makes String.Join throw
        /// ArgumentNullException.
        /// </summary>
        public virtual string[] Assets
        {
            get { return AssetsString.Split(new string[] { ":,:" }, StringSplitOptions.RemoveEmptyEntries).ToArray(); }
            set { AssetsString = String.Join(":,:", value); }
        }

        public virtual string Description
        {
            get { return _description; }
            set
            {
                if (Immutable) {
                    throw InMemorySetException("Widget", "description");
                }

                _description = value;
            }
        }

        public virtual string Version
        {
            get { return _version; }
            set
            {
                if (Immutable) {
                    throw InMemorySetException("Widget", "version");
                }

                _version = value;
            }
        }

        public virtual string Author
        {
            get { return _author; }
            set
            {
                if (Immutable) {
                    throw InMemorySetException("Widget", "author");
                }

                _author = value;
            }
        }

        /// <summary>
        /// Same as OwnerIdSetId, for the id that Library reads through in immutable mode.
        /// </summary>
        public void LibraryIdSetId(Guid id)
        {
            if (LibraryId != id) {
                LibraryId = id;
            }
        }
        /// <summary>
        /// Looks up the cache by LibraryId while Immutable, otherwise returns the field set through
        /// the setter.
        /// </summary>
        public virtual WebExtensionLibrary Library
        {
            get { 
                if (Immutable) {
                    return _cache.Get<WebExtensionLibrary>(LibraryId);
                }

                return _library; }
            set
            {
                if (Immutable) {
                    throw InMemorySetException("Widget", "library");
                }

                _library = value;
            }
        }

        public virtual string Contact
        {
            get { return _contact; }
            set
            {
                if (Immutable) {
                    throw InMemorySetException("Widget", "contact");
                }

                _contact = value;
            }
        }

        public virtual string Contributors
        {
            get { return _contributors; }
            set
            {
                if (Immutable) {
                    throw InMemorySetException("Widget", "contributors");
                }

                _contributors = value;
            }
        }

        /// <summary>
        /// Same as OwnerIdSetId, for ExtensionType.
        /// </summary>
        public void ExtensionTypeIdSetId(Guid id)
        {
            if (ExtensionTypeId != id) {
                ExtensionTypeId = id;
            }
        }
        public virtual WebExtensionType ExtensionType
        {
            get { 
                if (Immutable) {
                    return _cache.Get<WebExtensionType>(ExtensionTypeId);
                }

                return _extensionType; }
            set
            {
                if (Immutable) {
                    throw InMemorySetException("Widget", "extensionType");
                }

                _extensionType = value;
            }
        }

        public virtual string Predecessor
        {
            get { return _predecessor; }
            set
            {
                if (Immutable) {
                    throw InMemorySetException("Widget", "predecessor");
                }

                _predecessor = value;
            }
        }

        public virtual string ExternalId
        {
            get { return _externalId; }
            set
            {
                if (Immutable) {
                    throw InMemorySetException("Widget", "externalId");
                }

                _externalId = value;
            }
        }

        public virtual string Image
        {
            get { return _image; }
            set
            {
                if (Immutable) {
                    throw InMemorySetException("Widget", "image");
                }

                _image = value;
            }
        }

        public virtual bool Released
        {
            get { return _released; }
            set
            {
                if (Immutable) {
                    throw InMemorySetException("Widget", "released");
                }

                _released = value;
            }
        }

        public virtual string MetaData
        {
            get { return _metaData; }
            set
            {
                if (Immutable) {
                    throw InMemorySetException("Widget", "metaData");
                }

                _metaData = value;
            }
        }

        
        /// <summary>
        /// new Guid() is Guid.Empty, so the base Identify will assign a fresh ID. Strings and lists
        /// start empty, while _cache, the Id lists and the Id fields stay unset. Joining the empty
        /// array makes the assets string "", which Assets reads as an empty array.
        /// </summary>
        public InnerWidget() {
            _id = new Guid();
            _createdDate = DateTimeUtilities.SQLMinValue;
            _modifiedDate = DateTimeUtilities.SQLMinValue;
            _modifiedByUserName = "";
            _customProperties = new List<CustomPropertyValue>();
            _name = "";
            _tags = new List<Tag>();
            _assets = String.Join(":,:", new string[] {});
            _description = "";
            _version = "";
            _author = "";
            _contact = "";
            _contributors = "";
            _predecessor = "";
            _externalId = "";
            _image = "";
            _released = false;
            _metaData = "";
        }

        /// <summary>
        /// Reads every value through the getters, so an immutable source yields its cache-resolved
        /// related objects. It writes them through the new widget's setters, which is allowed
        /// because the new widget starts mutable. Collection items are appended to the lists the
        /// constructor created, each turned mutable. The Id fields and Id lists are not carried
        /// over, so the copy holds its references only as objects.
        /// </summary>
        public InnerWidget ToMutable() {
            // If this infact a mutable object return this.
            if (!Immutable) {
                return this; 
            }

            InnerWidget result = new InnerWidget();

            // Copy EntityCache
            result._cache = _cache;

            result.ID = ID;
            result.CreatedDate = CreatedDate;
            result.ModifiedDate = ModifiedDate;
            result.ModifiedByUserName = ModifiedByUserName;
            foreach(CustomPropertyValue customProperties in CustomProperties) {
                result.CustomProperties.Add(customProperties.ToMutable());
            }
            // A reference is copied only when its id is set, and ?. leaves the copy's reference
            // null when the getter returns null.
            if (OwnerId != Guid.Empty) {
                result.Owner=Owner?.ToMutable();
            }
            result.Name = Name;
            foreach(Tag tags in Tags) {
                result.Tags.Add(tags.ToMutable());
            }
            result.Assets = Assets;
            result.Description = Description;
            result.Version = Version;
            result.Author = Author;
            if (LibraryId != Guid.Empty) {
                result.Library=Library?.ToMutable();
            }
            result.Contact = Contact;
            result.Contributors = Contributors;
            if (ExtensionTypeId != Guid.Empty) {
                result.ExtensionType=ExtensionType?.ToMutable();
            }
            result.Predecessor = Predecessor;
            result.ExternalId = ExternalId;
            result.Image = Image;
            result.Released = Released;
            result.MetaData = MetaData;
            // Privileges is assigned by reference, so both widgets share one array.
            result.Privileges = Privileges;

            result.Immutable = false;
            return result;
        }
        
        
        /// <summary>
        /// Unsupported on this type: callers get NotSupportedException, as with
        /// GetSingleReferenceID below.
        /// </summary>
        public override System.Collections.Generic.IDictionary<string, string> GetPropertyValues()
        {
            throw new System.NotSupportedException();
        }
        
        public override System.Guid GetSingleReferenceID(string referenceName)
        {
            throw new System.NotSupportedException();
        }
        
        /// <summary>
        /// No property maps to a related object id here: every name gives Guid.Empty, and the
        /// security list below is a new empty list on each call.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            return Guid.Empty;
        }
        public override System.Collections.Generic.List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            return new System.Collections.Generic.List<Tuple<Type, Guid>>();
        }
    }
    
}
